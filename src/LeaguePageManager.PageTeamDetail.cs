/*
 * Shows a chosen player's league team: a player card, a league plate and six unit icons. The page
 * can be opened from a friend list, a ranking list or a friend battle. Each Open method stores the
 * detail type, the FriendData and the mode to return to, then transits to a matching TeamDetail
 * mode. Start builds the views lazily and fills them from what was stored. The Close methods
 * transit back to the stored mode. The friend-request methods send a request and choose a dialog
 * from the returned status code.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Net;

public partial class LeaguePageManager
{
	/// <summary>
	/// Inspector-set prefabs, anchors and UI roots for the team detail page. unitAnchor needs at
	/// least six entries, because CreateObject indexes it from 0 to 5.
	/// </summary>
	[Serializable]
	public class DataPageLeagueTeamDetail
	{
		public GameObject friendListItemPrefab;
		public Transform friendListItemAnchor;
		public GameObject leaguePlatePrefab;
		public Transform leaguePlateAnchor;
		public GameObject unitIconBasePrefab;
		public GameObject unitIconTexturePrefab;	// ユニットアイコン画像
		public Transform[] unitAnchor;
		public UILabel requestFriendLabel;
		public GameObject friendListRoot;
		public GameObject rankingRoot;
		public CommonButtonSetting friendRequestButton;

	}
	[Serializable]
	public class PageLeagueTeamDetail : PageBase
	{
		/// <summary>
		/// Records which screen opened the detail. Start uses it to choose where the shown data
		/// comes from and which of the friend-list and ranking roots is active.
		/// </summary>
		private enum TeamDetailType
		{
			FriendList,
			Ranking,
			FriendBattle,
		}
		private TeamDetailType teamDetailType;

		/// <summary>
		/// The player whose team is shown. It is set by an Open method before the transition and
		/// read by Start and OnClickNinkaiFriendRequestOK.
		/// </summary>
		private Net.FriendData friendData;
		/// <summary>
		/// The mode to go back to on close. After a successful request,
		/// OnClickNinkaiFriendRequestOK also passes it to LoadScene.
		/// </summary>
		private TransitMode transitMode;

		/// <summary>
		/// Card created once by CreateObject. OpenFriendRequestConfirm reads the player id and name
		/// from its friendData.
		/// </summary>
		private FriendListItem friendListItem;

		/// <summary>
		/// リーグのプレート
		/// </summary>
		private LeagueLeaguePlate leaguePlate;

		/// <summary>
		/// Six icons in unitAnchor order, created once by CreateObject. Start addresses them by
		/// team slot index.
		/// </summary>
		private List<UnitIconBase> unitIconBases = new List<UnitIconBase>();

		private DataPageLeagueTeamDetail dataPageLeagueTeamDetail
		{
			get
			{
				return lgpm.dataPageLeagueTeamDetail;
			}
		}

		public PageLeagueTeamDetail(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();

			// Sets the shared friend-list type to this page. On an OK response,
			// OpenFriendRequestConfirm switches it to Request.
			mpb.ed.friendListType = ExternalData.FriendListType.LeagueTeamDetail;

			// This must run before the label and team fill below, because they use friendListItem,
			// leaguePlate and unitIconBases.
			CreateObject();

			// Coming from the friend list, including its friend-battle variant, the label is
			// empty. Otherwise it is the system_458 text formatted with the player's name.
			switch (mpb.ed.transitParamTo)
			{
				case TransitMode.League_TeamDetailFriendList:
				case TransitMode.League_TeamDetailFriendListFriendBattle:
					dataPageLeagueTeamDetail.requestFriendLabel.text = string.Empty;
					break;
				default:
					dataPageLeagueTeamDetail.requestFriendLabel.text = string.Format(mpb.ed.GetLanguageData("system_458"), friendData.player_name);
					break;
			}

			// Friend battle shows the FriendData passed in. The other types take the player from
			// the network manager's detail data.
			if (teamDetailType == TeamDetailType.FriendBattle)
			{
				friendListItem.SetFriendState(friendData);
				leaguePlate.SetLeaguePlate(friendData.rtpvp2_title_id);

				// リーグチーム編成表示
				for (int i = 0; i < friendData.charas.Length; i++)
				{
					// Charas are matched to icons by index. A null entry, or a chara_id of 0 or
					// less, empties the slot.
					if (friendData.charas[i] != null && friendData.charas[i].chara_id > 0)
					{
						unitIconBases[i].EditUnitData(false, false, false, friendData.charas[i], false, false, InfiniteScrollItemBase.SortType.Level, null, null, 1, false, true);
					}
					else
					{
						unitIconBases[i].SetEject(false);
					}
				}

				// The friend-battle detail uses the ranking layout: the ranking root is shown and
				// the friend-list root is hidden.
				dataPageLeagueTeamDetail.friendListRoot.SetActive(false);
				dataPageLeagueTeamDetail.rankingRoot.SetActive(true);
			}
			else
			{
				PlayerData pd;
				// Only the first entry of player_detail_list is used, because the loop breaks
				// after one pass. An empty list leaves every view unfilled.
				foreach (var player in mpb.nm.detailData.player_detail_list)
				{
					pd = player.Value;
					// The card is built from a new FriendData created from the detail's
					// PlayerData.
					friendListItem.SetFriendState(new FriendData(pd));
					leaguePlate.SetLeaguePlate(friendData.rtpvp2_title_id);

					// リーグチーム編成表示
					for (int i = 0; i < unitIconBases.Count; i++)
					{
						// Here all six icons are filled by slot index and each takes the slot's
						// Clone. A chara_id of 0 or less empties the slot.
						CharaData cd = friendData.charas[i];
						if (cd.chara_id > 0)
						{
							unitIconBases[i].EditUnitData(false, false, false, cd.Clone, false, false, InfiniteScrollItemBase.SortType.Level, null, null, 1, false, true);
						}
						else
						{
							unitIconBases[i].SetEject(false);
						}
					}

					switch (teamDetailType)
					{
						case TeamDetailType.FriendList:
							dataPageLeagueTeamDetail.friendListRoot.SetActive(true);
							dataPageLeagueTeamDetail.rankingRoot.SetActive(false);
							// The friend request button is grayed out when the player id belongs
							// to a tutorial CPU player.
							dataPageLeagueTeamDetail.friendRequestButton.ChangeGrayOutMode(mpb.ed.isTutorialCpuPlayer(friendData.player_id));
							break;
						case TeamDetailType.Ranking:
							dataPageLeagueTeamDetail.friendListRoot.SetActive(false);
							dataPageLeagueTeamDetail.rankingRoot.SetActive(true);
							break;
						default:
							// Both roots are hidden for any type other than FriendList and
							// Ranking.
							dataPageLeagueTeamDetail.friendListRoot.SetActive(false);
							dataPageLeagueTeamDetail.rankingRoot.SetActive(false);
							break;
					}

					// チームを変えられないように、他のパラに代入
					friendData.player_name = pd.player_name;
					friendData.chara_id = pd.chara_id;
					friendData.chara_level = pd.chara_level;

					break;
				}
			}
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// Lists every TeamDetail mode that the Open methods in this class transit to.
			return
				TransitMode.League_TeamDetailFriendList == transitMode ||
				TransitMode.League_TeamDetailRankingTitleTotal == transitMode ||
				TransitMode.League_TeamDetailRankingTitleMy == transitMode ||
				TransitMode.League_TeamDetailRankingWorldTotal == transitMode ||
				TransitMode.League_TeamDetailRankingWorldFriend == transitMode ||
				TransitMode.League_TeamDetailRankingWorldMy == transitMode ||
				TransitMode.League_TeamDetailRankingWorldRecordTotal == transitMode ||
				TransitMode.League_TeamDetailRankingWorldRecordFriend == transitMode ||
				TransitMode.League_TeamDetailRankingWorldRecordMy == transitMode ||
				TransitMode.League_TeamDetailFriendBattle == transitMode ||
				TransitMode.League_TeamDetailFriendListFriendBattle == transitMode;
		}

		/// <summary>
		/// オブジェクトを生成する
		/// </summary>
		private void CreateObject()
		{
			// Each view is created once and then reused. The null and empty checks stop repeated
			// Start calls from making duplicates.
			if (friendListItem == null)
			{
				friendListItem = ResourceManager.CreateObject<FriendListItem>(dataPageLeagueTeamDetail.friendListItemPrefab, dataPageLeagueTeamDetail.friendListItemAnchor);
			}

			if (leaguePlate == null)
			{
				leaguePlate = ResourceManager.CreateObject<LeagueLeaguePlate>(dataPageLeagueTeamDetail.leaguePlatePrefab, dataPageLeagueTeamDetail.leaguePlateAnchor);
			}

			// ユニットの表示生成
			if (unitIconBases.Count == 0)
			{
				// One icon per unitAnchor entry. Each icon gets a texture child, assigned to its
				// iconTexture.
				for (int i = 0; i < 6; i++)
				{
					UnitIconBase unitIconBase = ResourceManager.CreateObject<UnitIconBase>(dataPageLeagueTeamDetail.unitIconBasePrefab, dataPageLeagueTeamDetail.unitAnchor[i]);
					unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(dataPageLeagueTeamDetail.unitIconTexturePrefab, unitIconBase.transform);
					unitIconBases.Add(unitIconBase);
				}
			}
		}

		/// <summary>
		/// フレンドリスト詳細を開く
		/// </summary>
		public void OpenFriendListTeamDetail(FriendListItem friendListItem, TransitMode _transitMode)
		{
			// The fields are stored before the transition so that Start sees them.
			teamDetailType = TeamDetailType.FriendList;
			friendData = friendListItem.friendData;
			transitMode = _transitMode;

			// Only the two record-matching modes lead to a transition. From any other current
			// mode, the fields are set but the page does not change.
			switch (mpb.transitMode)
			{
				case TransitMode.League_RecordMatching:
					mpb.sm.TransitTo(TransitMode.League_TeamDetailFriendList);
					break;
				case TransitMode.League_FriendBattleRecordMatching:
					mpb.sm.TransitTo(TransitMode.League_TeamDetailFriendListFriendBattle);
					break;
			}
		}

		/// <summary>
		/// フレンドリスト詳細を閉じる
		/// </summary>
		public void CloseFriendListTeamDetail()
		{
			// Transits back first, then refreshes the scroll list of the page returned to,
			// choosing it by the stored mode.
			mpb.sm.TransitTo(transitMode);

			switch (transitMode)
			{
				case TransitMode.League_RecordMatching:
					mpb.leaguePageManager.pageLeagueRecordMatching.UpdateScrollList();
					break;
				case TransitMode.League_FriendBattleRecordMatching:
					mpb.leaguePageManager.pageLeagueFriendBattleRecordMatching.UpdateScrollList();
					break;
			}
		}

		/// <summary>
		/// フレンド申請のよろしいですか？ダイアログを開く（フレンド検索より）
		/// </summary>
		public void OpenFriendRequestConfirm()
		{
			// Requests friendship with the card's player. The callback maps the status code to a
			// dialog. Every dialog except the network-conflict one closes the detail when
			// dismissed.
			mpb.ed.nm.Request(friendListItem.friendData.player_id, (res) =>
			{
				switch ((StatusCode)res.status_code)
				{
					case StatusCode.OK:
						// The order on OK is: close the detail, close the dialog, then set the
						// list type to Request. In the friend scene, the cached league manager's
						// record-matching state is reset; the friend-battle variant is chosen when
						// that is the current mode.
						cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendRequestApply, (closeDialog) =>
						{
							// ※フレンド申請リストに追加していない時
							CloseFriendListTeamDetail();

							closeDialog();

							// フレンド申請リストに追加
							mpb.ed.friendListType = ExternalData.FriendListType.Request;

							if (mpb.ed.transitParam.scene == SceneList.SceneFriend.ToStringFromEnum())
							{
								switch (mpb.transitMode)
								{
									case TransitMode.League_FriendBattleRecordMatching:
										mpb.sm.GetNowSceneCache().leaguePageManager.ResetLeagueFriendBattleRecordMatching();
										break;
									default:
										mpb.sm.GetNowSceneCache().leaguePageManager.ResetLeagueRecordMatching();
										break;
								}
							}
						}, friendListItem.friendData.player_name);
						break;
					case StatusCode.AlreadyFriendRequest:
						// 既に申請済
						cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendAlreadyRequest, (closeDialog) =>
						{
							// やめておく
							CloseFriendListTeamDetail();
							closeDialog();
						}, string.Empty);
						break;
					case StatusCode.AlreadyFriend:
						cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendAlready, (closeDialog) =>
						{
							// やめておく
							CloseFriendListTeamDetail();
							closeDialog();
						}, string.Empty);
						break;
					case StatusCode.FullMyFriendList:
						// フレンド数がマックス
						cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullMyFriendList, (closeDialog) =>
						{
							// やめておく
							CloseFriendListTeamDetail();
							closeDialog();
						}, string.Empty);
						break;
					case StatusCode.FullMyFriendRequestList:
						// フレンド申請リストがマックス
						cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullMyFriendRequestList, (closeDialog) =>
						{
							// やめておく
							CloseFriendListTeamDetail();
							closeDialog();
						}, string.Empty);
						break;
					case StatusCode.FullPartnerFriendList:
						// フレンド数がマックス
						cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullPartnerFriendList, (closeDialog) =>
						{
							// やめておく
							CloseFriendListTeamDetail();
							closeDialog();
						}, string.Empty);
						break;
					case StatusCode.FullPartnerFriendAcceptList:
						// フレンド申請リストがマックス
						cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullPartnerFriendRequestList, (closeDialog) =>
						{
							// やめておく
							CloseFriendListTeamDetail();
							closeDialog();
						}, string.Empty);
						break;
					// Any status not listed opens the network-conflict dialog, which then loads
					// the boot scene at Boot_Top.
					default:
						cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, (dialogYes) =>
						{
							dialogYes();
							SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
						});
						break;
				}
			});
		}

		/// <summary>
		/// 忍界戦争の申請確認OKクリック時
		/// </summary>
		public void OnClickNinkaiFriendRequestOK()
		{
			// Shows a friend dialog with the player's name in the system_458 text. The first
			// callback confirms and sends the request; the second only closes the dialog.
			cm.OpenCommonFriendDialog(friendListItem.friendData, cm.ed.GetLanguageData("system_134"), string.Format(cm.ed.GetLanguageData("system_458"), friendData.player_name),
				cm.ed.GetLanguageData("ui_other_0053"), cm.ed.GetLanguageData("ui_other_0052"),
				(friendDialogClose) =>
				{
					List<ulong> friendIDs = new List<ulong>();
					friendIDs.Add(friendData.player_id);

					// The friend dialog is closed before the request is sent. The null check
					// allows the closer to be null.
					if (friendDialogClose != null) friendDialogClose();

					cm.ed.nm.Request(friendData.player_id, (res) =>
					{
						switch ((StatusCode)res.status_code)
						{
							case StatusCode.OK:
								cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendRequestApply, (closeDialog) =>
								{
									// フレンド申請リストがnullでないとき
									if (cm.ed.nm.requestListData != null)
									{
										// On OK the player is added to the cached request list,
										// keyed by the id as a string. The league scene then
										// reloads at the stored return mode.
										cm.ed.nm.requestListData.request_list.Add(friendData.player_id.ToString(), friendData);
									}

									closeDialog();
									SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneLeague, transitMode);
								}, friendData.player_name);
								break;
							// The error statuses from here down only close their dialog, leaving
							// the detail open.
							case StatusCode.FullMyFriendList:
								// フレンド数がマックス
								cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullMyFriendList, (closeDialog) =>
								{
									closeDialog();

								});
								break;
							case StatusCode.FullMyFriendRequestList:
								// フレンド申請リストがマックス
								cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullMyFriendRequestList, (closeDialog) =>
								{
									closeDialog();

								});
								break;
							case StatusCode.FullPartnerFriendList:
								// フレンド数がマックス
								cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullPartnerFriendList, (closeDialog) =>
								{
									closeDialog();

								});
								break;
							case StatusCode.FullPartnerFriendAcceptList:
								// フレンド申請リストがマックス
								cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullPartnerFriendRequestList, (closeDialog) =>
								{
									closeDialog();

								});
								break;
							case StatusCode.AlreadyFriendRequest:
								cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendWasAlreadyRequested, (closeDialog) =>
								{
									closeDialog();
								});
								break;
							case StatusCode.AlreadyFriend:
								cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendAlready, (closeDialog) =>
								{
									closeDialog();
								});
								break;
							// As in OpenFriendRequestConfirm, any status not listed loads the boot
							// scene.
							default:
								cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, (dialogYes) =>
								{
									dialogYes();
									SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
								});
								break;
						}
					});
				},
				(friendDialogClose) =>
				{
					if (friendDialogClose != null) friendDialogClose();
				}
			);
		}

		// ランキングの詳細を開く
		public void OpenRankingTeamDetail(LeagueRankingItem leagueRankingItem, TransitMode transitMode)
		{
			teamDetailType = TeamDetailType.Ranking;
			friendData = leagueRankingItem.friendData;
			this.transitMode = transitMode;

			// Maps each ranking list mode to its TeamDetail counterpart. For any other mode the
			// fields are set but no transition happens.
			switch (transitMode)
			{
				case TransitMode.League_RankingTitleTotal:
					mpb.sm.TransitTo(TransitMode.League_TeamDetailRankingTitleTotal);
					break;
				case TransitMode.League_RankingTitleMy:
					mpb.sm.TransitTo(TransitMode.League_TeamDetailRankingTitleMy);
					break;
				case TransitMode.League_RankingWorldTotal:
					mpb.sm.TransitTo(TransitMode.League_TeamDetailRankingWorldTotal);
					break;
				case TransitMode.League_RankingWorldFriend:
					mpb.sm.TransitTo(TransitMode.League_TeamDetailRankingWorldFriend);
					break;
				case TransitMode.League_RankingWorldMy:
					mpb.sm.TransitTo(TransitMode.League_TeamDetailRankingWorldMy);
					break;
				case TransitMode.League_RankingWorldRecordTotal:
					mpb.sm.TransitTo(TransitMode.League_TeamDetailRankingWorldRecordTotal);
					break;
				case TransitMode.League_RankingWorldRecordFriend:
					mpb.sm.TransitTo(TransitMode.League_TeamDetailRankingWorldRecordFriend);
					break;
				case TransitMode.League_RankingWorldRecordMy:
					mpb.sm.TransitTo(TransitMode.League_TeamDetailRankingWorldRecordMy);
					break;
			}
		}

		/// <summary>
		/// ランキングの詳細を閉じる
		/// </summary>
		public void CloseRankingTeamDetail()
		{
			// Goes back to the ranking mode stored by OpenRankingTeamDetail. Unlike
			// CloseFriendListTeamDetail, no list is refreshed.
			mpb.sm.TransitTo(transitMode);
		}

		/// <summary>
		/// フレンド対戦のチーム詳細を開く
		/// </summary>
		public void OpenFriendBattleTeamDetail(Net.FriendData teamFriendData)
		{
			// マッチング中は時間切れで開くので処理を弾く
			if (mpb.ed.isMatched)
			{
				return;
			}

			// The return mode is always League_MatchingFriendBattle, wherever this was called
			// from.
			teamDetailType = TeamDetailType.FriendBattle;
			friendData = teamFriendData;
			transitMode = TransitMode.League_MatchingFriendBattle;
			mpb.sm.TransitTo(TransitMode.League_TeamDetailFriendBattle);
		}
	}

}
