/*
 * Nested page classes of LeaguePageManager for the team-position, rival battle record, friend
 * request confirm, mask and matching screens. Each page is switched on by its isOnTransitMode
 * check and reads its widgets through lgpm properties. The record page requests the friend list in
 * Start and fills its labels and scroll list in SetPage. The confirm page stores a FriendListItem
 * in Open, transits, then in Update opens a dialog that sends or cancels a friend request and
 * handles each returned status. The matching page runs Initialize on its first active Update, then
 * UpdateMatching every frame, moving through StartMatching, the matching effect, StartBattle, the
 * start APIs and the SetupBattle coroutine that loads the battle scene, sharing its flags and
 * mpb.ed.isMatched across those steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Net;

public partial class LeaguePageManager : ManagerPageBase {

	/// <summary>
	/// リーグチーム編成画面ページ
	/// </summary>
	public partial class PageLeagueChangeTeamPosition : PageBase {
		public PageLeagueChangeTeamPosition(ManagerPageBase mpb, Transform root) : base(mpb, root) {}
		/// <summary>
		/// Resolved through lgpm on every access, so the page keeps no field of its own for the
		/// team data.
		/// </summary>
		DataPageLeagueBrigadeTeam dataPageLeagueBrigadeTeam { get { return lgpm.dataPageLeagueBrigadeTeam; } }

		/// <summary>
		/// 終了.
		/// </summary>
		public override void End() {
			base.End();
			// Runs after base.End, so leaving either team-position mode always turns the
			// change-position mask off.
			dataPageLeagueBrigadeTeam.SetChangePositionMask(false);		// ポジションチェンジマスク.
		}

		/// <summary>
		/// 更新.
		/// </summary>
		public override void Update() {
			base.Update();
		}

		/// <summary>
		/// 遷移モードを判定する.
		/// </summary>
		/// <returns><c>true</c>, if on transit mode was ised, <c>false</c> otherwise.</returns>
		/// <param name="transitMode">Transit mode.</param>
		public override bool isOnTransitMode(TransitMode transitMode) {
			// Both the normal and the locked team-position modes keep this page on.
			return transitMode == TransitMode.League_ChangeTeamPosition || TransitMode.League_ChangeTeamPositionLocked == transitMode;
		}
	}


	/// <summary>
	/// リーグ好敵手対戦履歴データ.
	/// </summary>
	[Serializable]
	public class DataPageLeagueFriendBattleMatchingRecord {
		public InfiniteScrollLeagueFriendBattleMatchingRecordList scrollList;	// 無限スクロールリスト.
		public UILabel battleCountLabel;	// 対戦回数ラベル.
		public UILabel winCountLabel;		// 勝利数ラベル.
		public UILabel loseCountLabel;		// 敗北数ラベル.
		public CommonButtonSetting recordSeasonButton;	// シーズン表示ボタン.
		/// <summary>
		/// SetPage activates this only when the record list has no entries, whatever the season
		/// display state.
		/// </summary>
		public GameObject nonPeriodicRoot;	// シーズン表示でない時の大枠.
	}


    /// <summary>
	/// リーグ好敵手対戦履歴画面
    /// </summary>
    [Serializable]
    public class PageLeagueFriendBattleRecordMatching : PageLeagueScrollBase {

        public PageLeagueFriendBattleRecordMatching(ManagerPageBase mpb, Transform root) : base(mpb, root) {
        }

		// データ群
		private DataPageLeagueFriendBattleMatchingRecord dataPageLeagueFriendBattleMatchingRecord {get{return lgpm.dataPageLeagueFriendBattleMatchingRecord;}}	// リーグ好敵手対戦履歴画面データ

		/// <summary>
		/// Start this instance.
		/// </summary>
		public override void Start() {
			base.Start();
			mpb.ed.friendListType = ExternalData.FriendListType.LeagueRecordMatching;
			// friendListType is set before the request. The callback acts only on failure: any
			// status other than OK opens the NetworkConflict dialog, whose confirm reloads the
			// boot scene at Boot_Top. On OK nothing further happens here.
			SingleObject<NetworkManager>.instance.FriendList((CommonData res) => {
				StatusCode statusCode = (StatusCode)res.status_code;
				switch (statusCode) {
				case StatusCode.OK:
					break;
				default:
					cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, delegate(Action dialogYes) {
						dialogYes();
						SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false, null);
					});
					break;
				}
			});
		}

		/// <summary>
		/// 遷移モードを判定する.
		/// </summary>
		/// <returns><c>true</c>, if on transit mode was ised, <c>false</c> otherwise.</returns>
		/// <param name="transitMode">Transit mode.</param>
		public override bool isOnTransitMode(TransitMode transitMode) {
			// Besides its own mode, the page also stays on for the team-detail friend battle list
			// and for the friend request confirm mode, so it remains active while
			// PageLeagueFriendRequestConfirm is shown.
			return TransitMode.League_FriendBattleRecordMatching == transitMode || TransitMode.League_TeamDetailFriendListFriendBattle == transitMode || TransitMode.League_FriendRequestConfirm == transitMode;
		}

		/// <summary>
		/// Sets the page.
		/// </summary>
		protected override void SetPage() {
			// PageLeagueFriendRequestConfirm switches friendListType to Request, so it is set back
			// here each time the list is built.
			mpb.ed.friendListType = ExternalData.FriendListType.LeagueRecordMatching;
			dataPageLeagueFriendBattleMatchingRecord.scrollList.Initialize(mpb.ed.leagueFriendBattleRecordMatchingInfos);
			// ラベルセット.
			uint winCount = mpb.ed.selectedLeagueFriendBattleWinCount;
			uint loseCount = mpb.ed.selectedLeagueFriendBattleLoseCount;
			uint drawCount = mpb.ed.selectedLeagueFriendBattleDrawCount;
			// Draws count toward the total but get no label of their own: 5 wins, 3 losses and 2
			// draws show 10 battles. In the default unchecked context, a sum past uint.MaxValue
			// wraps around.
			uint battleCount = winCount + loseCount + drawCount;
			dataPageLeagueFriendBattleMatchingRecord.battleCountLabel.text = battleCount.ToString();
			dataPageLeagueFriendBattleMatchingRecord.winCountLabel.text = winCount.ToString();
			dataPageLeagueFriendBattleMatchingRecord.loseCountLabel.text = loseCount.ToString();
			// 対戦履歴0件時オブジェクト表示.
			dataPageLeagueFriendBattleMatchingRecord.nonPeriodicRoot.SetActive(mpb.ed.leagueFriendBattleRecordMatchingInfos.Count == 0);  
			// The header always receives League_FriendBattleRecordMatching, even when the page is
			// on through one of the other two modes.
			lgpm.pageLeagueRecordHeader.SetLeagueRecordHeader(TransitMode.League_FriendBattleRecordMatching);
		}

		/// <summary>
		/// Updates the scroll list.
		/// </summary>
		public void UpdateScrollList() {
			// Refreshes the existing list without calling Initialize again; friendListType is
			// reset first for the same reason as in SetPage.
			mpb.ed.friendListType = ExternalData.FriendListType.LeagueRecordMatching;
			dataPageLeagueFriendBattleMatchingRecord.scrollList.UpdateList();
		}
    }


    /// <summary>
    /// リーグ好敵手対戦履歴確認画面ページ
    /// </summary>
    [Serializable]
    public class PageLeagueFriendRequestConfirm : PageBase {

		// 汎用.
		private bool isOK;
		/// <summary>
		/// Set only by Open. Update dereferences it without a null check, so Open must run before
		/// this page turns on.
		/// </summary>
		private FriendListItem friendListItem;

		public PageLeagueFriendRequestConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) {
        }

		/// <summary>
		/// Start this instance.
		/// </summary>
		public override void Start() {
			base.Start();
		}

		/// <summary>
		/// 更新.
		/// </summary>
		public override void Update() {
			base.Update();
			// Dialog work runs only when both isOnChanged and isOn are true. Otherwise only the
			// base update runs.
			if(isOnChanged == false || isOn == false) {
				return;
			}
			var fd = friendListItem.friendData;
			// The player's name fills the placeholder of the language entry used as the dialog
			// body.
			var message = string.Format(mpb.ed.GetLanguageData("system_458"), fd.player_name);
			// Kept in a local so the response callbacks below can gray out its request button
			// after the reply arrives.
			var rfr = friendListItem.resultFriendRequest;
			// ボタンを表示.
			if(isOK) {
				cm.OpenCommonFriendDialog(fd, mpb.ed.GetLanguageData("system_134"), message, mpb.ed.GetLanguageData("ui_other_0053"), mpb.ed.GetLanguageData("ui_other_0052"), (System.Action friendDialogClose) => {

					var lstIds = new List<UInt64>();
					lstIds.Add(fd.player_id);
					// The close action may be null, so it is only invoked when present. It runs
					// before the network call so the friend dialog is gone while the request is
					// pending.
					if (friendDialogClose != null) {
						friendDialogClose();
					}
					// OK, AlreadyFriendRequest and AlreadyFriend gray out the request button. The
					// four Full* statuses only show their dialog, and any unknown status sends the
					// player back to the boot scene.
					mpb.ed.nm.Request(fd.player_id, delegate(CommonData res) {
						StatusCode statusCode = (StatusCode)res.status_code;
						switch (statusCode) {
						case StatusCode.OK:
							rfr.CbsResultFriendRequestButton.ChangeGrayOutMode(true);
							cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendRequestApply, delegate(Action closeDialog) {
								closeDialog();
								mpb.ed.friendListType = ExternalData.FriendListType.Request;
								// 申請一覧から通常のフレンドリストから好敵手対戦履歴を再度開いた時は、申請一覧に戻る.
								if (mpb.ed.transitParam.scene == SceneList.SceneFriend.ToStringFromEnum()) {
									mpb.sm.GetNowSceneCache().leaguePageManager.ResetLeagueRecordMatching();
								}
							}, fd.player_name);
							break;
						case StatusCode.AlreadyFriendRequest:
							rfr.CbsResultFriendRequestButton.ChangeGrayOutMode(true);
							cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendAlreadyRequest, delegate(Action closeDialog) {
								// CloseConfirmDialog gives all non-OK, non-default statuses the
								// same close, list type switch and reset.
								CloseConfirmDialog(closeDialog);
							}, string.Empty);
							break;
						case StatusCode.AlreadyFriend:
							rfr.CbsResultFriendRequestButton.ChangeGrayOutMode(true);
							cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendAlready, delegate(Action closeDialog) {
								CloseConfirmDialog(closeDialog);
							}, string.Empty);
							break;
						case StatusCode.FullMyFriendList:
							cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullMyFriendList, delegate(Action closeDialog) {
								CloseConfirmDialog(closeDialog);
							}, string.Empty);
							break;
						case StatusCode.FullMyFriendRequestList:
							cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullMyFriendRequestList, delegate(Action closeDialog) {
								CloseConfirmDialog(closeDialog);
							}, string.Empty);
							break;
						case StatusCode.FullPartnerFriendList:
							cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullPartnerFriendList, delegate(Action closeDialog) {
								CloseConfirmDialog(closeDialog);
							}, string.Empty);
							break;
						case StatusCode.FullPartnerFriendAcceptList:
							cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullPartnerFriendRequestList, delegate(Action closeDialog) {
								CloseConfirmDialog(closeDialog);
							}, string.Empty);
							break;
						default:
							cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, delegate(Action dialogYes) {
								dialogYes();
								SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false, null);
							});
							break;
						}
					});
				}, (System.Action friendDialogClose) => {
					if (friendDialogClose != null) {
						friendDialogClose();
					}
					mpb.sm.GetNowSceneCache().leaguePageManager.OpenLeagueRecordMatching();
				}, false);
			} else {

				cm.OpenCommonFriendDialog(fd, mpb.ed.GetLanguageData("ui_friend_0014"), mpb.ed.GetLanguageData("system_56"), mpb.ed.GetLanguageData("ui_other_0053"), mpb.ed.GetLanguageData("ui_other_0052"), (System.Action friendDialogClose) => {

					var lstIds = new List<UInt64>();
					lstIds.Add(fd.player_id);
					if (friendDialogClose != null) {
						friendDialogClose();
					}
					// The single player id is passed as a one-element array.
					mpb.ed.nm.Cancel(1, lstIds.ToArray(), delegate(CommonData res) {
						switch( (StatusCode)res.status_code ) {
						case StatusCode.OK:
							cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendRequestCancel, delegate(Action closeDialog) {
								closeDialog();
								mpb.ed.friendListType = ExternalData.FriendListType.Request;
								mpb.sm.GetNowSceneCache().leaguePageManager.ResetLeagueRecordMatching();
							});
							break;
						case StatusCode.AlreadyFriend:
							// A cancel that finds the player already a friend shows
							// Friend_Irreversible, then resets the same way as a successful
							// cancel.
							cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.Friend_Irreversible, delegate(Action closeDialog) {
								closeDialog();
								mpb.ed.friendListType = ExternalData.FriendListType.Request;
								mpb.sm.GetNowSceneCache().leaguePageManager.ResetLeagueRecordMatching();
							});
							break;
						default:
							cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, delegate(Action dialogYes) {
								dialogYes();
								SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false, null);
							});
							break;
						}
					});
				}, (System.Action friendDialogClose) => {
					if (friendDialogClose != null) {
						friendDialogClose();
					}
					mpb.sm.GetNowSceneCache().leaguePageManager.OpenLeagueRecordMatching();
				}, false);
			}
		}

		/// <summary>
		/// Closes the confirm dialog.
		/// </summary>
		/// <param name="closeDialog">Close dialog.</param>
		private void CloseConfirmDialog(Action closeDialog) {
			// The dialog is closed before the list type change and the record page reset.
			closeDialog();
			// 申請一覧切り替えログフラグ　エラー時はログ出力しない.
			mpb.ed.friendListType = ExternalData.FriendListType.Request;
			// 好敵手対戦履歴画面再読込み
			mpb.sm.GetNowSceneCache().leaguePageManager.ResetLeagueRecordMatching();
		}

		/// <summary>
		/// 遷移モードを判定する.
		/// </summary>
		/// <returns><c>true</c>, if on transit mode was ised, <c>false</c> otherwise.</returns>
		/// <param name="transitMode">Transit mode.</param>
		public override bool isOnTransitMode(TransitMode transitMode) {
			// Unlike the record page, this page is on only for its own mode.
			return TransitMode.League_FriendRequestConfirm == transitMode;
		}

		/// <summary>
		/// 開く.
		/// </summary>
		public void Open(FriendListItem friendListItem, bool isOK) {
			// Both fields are stored before TransitTo, so Update finds them set once the page
			// turns on.
			this.isOK = isOK;
			this.friendListItem = friendListItem;
			mpb.sm.TransitTo(TransitMode.League_FriendRequestConfirm, false, false);
		}
    }


	/// <summary>
	/// リーグマスクデータ.
	/// </summary>
	[Serializable]
	public class DataPageLeagueMask {
		/// <summary>
		/// Toggled only by PageLeagueMask.Update.
		/// </summary>
		public GameObject maskRoot;	// マスク.
	}


	/// <summary>
	/// リーグマスク
	/// </summary>
	[Serializable]
	public class PageLeagueMask : PageBase {
		/// <summary>
		/// マスク制御ページコンストラクタ
		/// </summary>
		/// <param name="mpb">Mpb</param>
		/// <param name="root">Root</param>
		public PageLeagueMask(ManagerPageBase mpb, Transform root) : base(mpb, root) {
		}
		// データ群
		private DataPageLeagueMask dataPageLeagueMask {get{return lgpm.dataPageLeagueMask;}}	// リーグマスクデータ

		/// <summary>
		/// 更新.
		/// </summary>
		public override void Update() {
			base.Update();
			if(isOnChanged == false || isOn == false) {
				return;
			}
			// The mask follows nowScene.to rather than the mode passed to isOnTransitMode. For
			// example, League_TeamDetailFriendList turns the mask on, while League_BrigadeTeam
			// with isStartBattleEffect keeps the page on but the mask off.
			var iomask = false;
			var tm = (TransitMode)mpb.sm.nowScene.to;
			switch(tm) {
			case TransitMode.League_Top:
			case TransitMode.League_TopNotAchieved:
			case TransitMode.League_TopNotAchievedDescription:
			case TransitMode.League_TopAchievementBeginner:
			case TransitMode.League_TopLocked:
			case TransitMode.League_TopUnlock:
			case TransitMode.League_BrigadeTeam:
			case TransitMode.League_BrigadeTeamLocked:
				// マスク非表示.
				iomask = false;
				break;
			default:
				// マスク表示.
				iomask = true;
				break;
			}
			dataPageLeagueMask.maskRoot.SetActive(iomask);
		}

		/// <summary>
		/// 遷移モードを判定する.
		/// </summary>
		/// <returns><c>true</c>, if on transit mode was ised, <c>false</c> otherwise.</returns>
		/// <param name="transitMode">Transit mode.</param>
		public override bool isOnTransitMode(TransitMode transitMode) {
			// The five top and brigade modes turn the page on only while isStartBattleEffect is
			// true; the team-detail modes turn it on unconditionally. League_TopNotAchieved and
			// its description and beginner variants appear in Update's hide list but never turn
			// the page on here.
			return ((transitMode == TransitMode.League_Top && mpb.leaguePageManager.isStartBattleEffect)
					|| (transitMode == TransitMode.League_TopLocked && mpb.leaguePageManager.isStartBattleEffect)
					|| (transitMode == TransitMode.League_TopUnlock && mpb.leaguePageManager.isStartBattleEffect)
					|| (transitMode == TransitMode.League_BrigadeTeam && mpb.leaguePageManager.isStartBattleEffect)
					|| (transitMode == TransitMode.League_BrigadeTeamLocked && mpb.leaguePageManager.isStartBattleEffect)
					|| transitMode == TransitMode.League_TeamDetailFriendList
					|| transitMode == TransitMode.League_TeamDetailRankingTitleTotal
					|| transitMode == TransitMode.League_TeamDetailRankingTitleMy
					|| transitMode == TransitMode.League_TeamDetailRankingWorldTotal
					|| transitMode == TransitMode.League_TeamDetailRankingWorldFriend
					|| transitMode == TransitMode.League_TeamDetailRankingWorldMy
					|| transitMode == TransitMode.League_TeamDetailRankingWorldRecordTotal
					|| transitMode == TransitMode.League_TeamDetailRankingWorldRecordFriend
					|| transitMode == TransitMode.League_TeamDetailRankingWorldRecordMy
					|| transitMode == TransitMode.League_TeamDetailFriendBattle
					|| transitMode == TransitMode.League_TeamDetailFriendListFriendBattle);
		}
	}


	/// <summary>
	/// リーグマッチングデータ.
	/// </summary>
	[Serializable]
	public class DataPageLeagueMatching {
		/// <summary>
		/// Start deactivates this each time the matching page starts.
		/// </summary>
		public GameObject debugRoot;	// デバッグルート.
		public UIInput debugSeasonIdInput;	// デバッグ用 シーズンIDインプット.
		public UIInput debugTitleIdInput;	// デバッグ用 称号IDインプット.
		public UIInput debugTotalLevelInput;	// デバッグ用 総合レベルインプット.
		public UIInput debugWinningStreak;		// デバッグ用 連勝数インプット.
		public UILabel debugMatchingInfoLabel;	// debug用マッチング情報ラベル.
		/// <summary>
		/// StartBattle deactivates this before any battle setup begins.
		/// </summary>
		public GameObject indicatorObject;	// インディケーターオブジェクト.
	}


	/// <summary>
	/// リーグマッチングページ
	/// </summary>
	[Serializable]
	public class PageLeagueMatching : PageBase {

		/// <summary>
		/// 要求したAPI
		/// </summary>
		private enum RequestedAPI {
			/// <summary>
			/// Left as None until a start API returns OK. A timeout after matching while still None
			/// is treated as a failure.
			/// </summary>
			None,
			Host,
			Guest,
		}

		/// <summary>
		/// Cleared in Start and set in Initialize, so each start of the page runs Initialize once
		/// on its first active Update.
		/// </summary>
		private bool isInitialized = false;
		/// <summary>
		/// Set when CheckConnectMulti returns false. It blocks all later matching updates until
		/// Start and Initialize clear it.
		/// </summary>
		private bool isDisconnect = false;
		/// <summary>
		/// Set by StartMatching or by a successful CPU host start. It switches UpdateMatching to
		/// the post-match branch, which waits for the "Rpr" sync key or the timeout.
		/// </summary>
		private bool isMatched = false;
		/// <summary>
		/// True from StartMatching until the "Rpr" key or the timeout, and only then does
		/// matchedTime grow. The CPU path leaves it false, so no timeout applies there.
		/// </summary>
		private bool isRequestAPI = false;
		/// <summary>
		/// Seconds of frame time accumulated since matching, compared against
		/// LeagueTimeoutAfterMatchingSec.
		/// </summary>
		private float matchedTime = 0f;
		private RequestedAPI requestedAPI = RequestedAPI.None;

		/// <summary>
		/// マッチング画面ページコンストラクタ
		/// </summary>
		/// <param name="mpb">Mpb</param>
		/// <param name="root">Root</param>
		public PageLeagueMatching(ManagerPageBase mpb, Transform root) : base(mpb, root) {
		}
		// データ群
		private DataPageLeagueMatching dataPageLeagueMatching {get{return lgpm.dataPageLeagueMatching;}}				// リーグマッチングデータ
		// サービス
		private ExitGames.Client.MultiplayCode.MultiplayManager mm {get{return SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance;}}

		/// <summary>
		/// 開始イベント
		/// </summary>
		public override void Start() {
			base.Start();
			// Paired with the disable in End, so the footer collider is on only while this page
			// runs.
			cm.pageManager.dataPageCommon.FooterColliderEnable(true);
			isInitialized = false;
			dataPageLeagueMatching.debugRoot.SetActive(false);
		}

		/// <summary>
		/// Ends this instance.
		/// </summary>
		public override void End() {
			base.End();
			cm.pageManager.dataPageCommon.FooterColliderEnable(false);
		}
		/// <summary>
		/// 更新イベント
		/// </summary>
		public override void Update() {
			base.Update();
			if(isOn == false) {
				return;
			}
			if(isInitialized == false) {
				// Deferred to Update so the flags reset only once the page is actually on.
				Initialize();
			}
			if(isInitialized == false || isDisconnect == true) {
				return;
			}
			// While the tutorial shows a description page, its description click event is fired
			// each frame of matching.
			if(SingleObject<TutorialManager>.isInstance) {
				if(SingleObject<TutorialManager>.instance.IsOpenDescriptionPage()) {
					SingleObject<TutorialManager>.instance.tpm.OnClickDescriptionEvent();
				}
			}
			UpdateMatching();
		}

		/// <summary>
		/// 遷移モードを判定する.
		/// </summary>
		/// <returns><c>true</c>, if on transit mode was ised, <c>false</c> otherwise.</returns>
		/// <param name="transitMode">Transit mode.</param>
		public override bool isOnTransitMode(TransitMode transitMode) {
			return TransitMode.League_Matching == transitMode;
		}

		/// <summary>
		/// 初期化処理
		/// </summary>
		private void Initialize() {
			// UpdateMatching returns early while isFailed is true, and every teardown path sets
			// it. Without this reset, a value left over from an earlier stop would halt the new
			// matching.
			mm.isFailed = false; // ここにないとフリーズする.
			isInitialized = true;
			isDisconnect = false;
			isMatched = false;
			isRequestAPI = false;
			matchedTime = 0f;
			requestedAPI = RequestedAPI.None;
			// マッチング.
			mpb.ed.isMatched = false;
			mpb.um.leaguefilter.Initialize();
			// マッチング画面オープン.
			cm.OpenLeagueMatching(lgpm.OnClickMatching_CancelMatchingButton);

			// マッチングフェーズインターバル更新.
			mm.UpdateLeagueMatchingPhaseInterval();
		}

		/// <summary>
		/// マッチング更新
		/// </summary>
		private void UpdateMatching() {
			// When CheckConnectMulti returns false, matching stops for this page run. Its callback
			// either tears down the connection and loads the title scene if a match was already
			// made, or returns to League_Top if not.
			if (mpb.um.CheckConnectMulti(() => {
				if (mpb.ed.isMatched) {
					mpb.ed.isMatched = false;
					mm.SetUpdateCallback(null);
					mm.ConnectStop();
					mm.isFailed = true;
					mm.ClearSync();
					mpb.sm.LoadScene(SceneList.SceneTitle, TransitMode.Title_Title, false, false, null);
				} else {
					mpb.sm.TransitTo(TransitMode.League_Top, false, false);
				}
			}) == false) {
				isDisconnect = true;
				return;
			}

			if(mm.isFailed) {
				return;
			}
			// After a match, only the "Rpr" sync key or the timeout can move on. The early return
			// keeps the pre-match room and lobby checks from running again.
			if(isMatched) {
				if(mm.LocalPlayer.SyncKey == "Rpr") {
					isRequestAPI = false;
					mm.ClearSync();
					mpb.StartCoroutine(SetupBattle());
				}
				if(isRequestAPI) {
					matchedTime += Time.deltaTime;
					// At roughly 60 frames per second and a 10-second limit, this fires after
					// about 600 frames. With Host or Guest recorded, battle setup proceeds anyway;
					// with None, the connection is torn down and the failure dialog opens.
					if(matchedTime >= mm.LeagueTimeoutAfterMatchingSec) {
						isRequestAPI = false;
						switch(requestedAPI) {
						case RequestedAPI.Host:
						case RequestedAPI.Guest:
							mpb.StartCoroutine(SetupBattle());
							break;
						default:
							mm.SetUpdateCallback(null);
							mm.ConnectStop();
							mm.isFailed = true;
							mpb.ed.isMatched = false;
							OpenConnectOutDialog();
							break;
						}
					}
				}
				return;
			}

			// While in a room with one player or fewer, matching is abandoned with the
			// connection-out dialog.
			if(mpb.um.isInRoom && SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance.PlayerCountInRoom <= 1) {
				mm.SetUpdateCallback(null);
				mm.ConnectStop();
				mm.isFailed = true;
				OpenConnectOutDialog();

				return;
			}

            // ルーム移動チェック.
            if (mm.CurrentPlayerState >= ExitGames.Client.MultiplayCode.MultiplayPlayer.ActionStateCode.Entering) {
				if (mm.Client.CurrentLobby.Name.IndexOf("_RP") >= 0) {
					switch (mm.CurrentPlayerState)
					{
						case ExitGames.Client.MultiplayCode.MultiplayPlayer.ActionStateCode.Entering:
						case ExitGames.Client.MultiplayCode.MultiplayPlayer.ActionStateCode.Entered:
						case ExitGames.Client.MultiplayCode.MultiplayPlayer.ActionStateCode.InLobby:
							// ゲスト側はマッチング成立のタイミングでnotinlobby/disconnecting/disconnectedステータスへ遷移する.
							// でゲスト側のみOnLeaveRoom.
							// CPUマッチング用.
							mpb.um.CheckGuestTrueOpponent();
							// A timeout phase or a finished matching ends the search. The
							// connection is stopped before choosing between a CPU opponent and a
							// failure path.
							if (mm.IsLeagueMatchingTimeOutPhase || mpb.um.isMatchingFinished ) {
								mm.SetUpdateCallback(null);
								mm.ConnectStop();
								mm.isFailed = true;
								// CPUマッチング.
								if ( mpb.um.isMatchingCpu ) {
									// A fresh hash and CPU team data are created before the host
									// start call. The error callback clears the hash and saves
									// userInfo, so a failed start leaves no hash behind.
									mpb.ed.userInfo.hash = SystemConfig.getUniqueHashData;
									mpb.ed.CreateLeagueCPUOtherTeamData();

									mpb.nm.RtPvP2StartHost(mpb.ed.selectedCycleId, mpb.ed.selectedSeasonId, mpb.ed.otherLeagueTeam.playerID, mpb.ed.userInfo.hash, (CommonData res) => {
										if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code)) {
											// isRequestAPI stays false, so the post-match branch
											// never times out on the CPU path and waits for the
											// effect's StartBattle instead.
											mpb.ed.isMatched = isMatched = true;
											matchedTime = 0f;
											isRequestAPI = false;

											// ホスト・ゲストどちらでも出るように別に用意しておく.
											mpb.um.isStartMatchingCpu = true;
											OnDemandManager.OnDemand(OnDemandManager.OnDemandType.ToLeagueMatching, () => {
												cm.StartLeagueMatchingEffect(StartBattle);
											});
										}
									}, () => {
										mpb.ed.userInfo.hash = string.Empty;
										mpb.ed.userInfo.Save();
									});
									// Returning here skips the sync key check below for this
									// frame.
									return;
								} else {
									// マッチング失敗.
									if(mpb.um.IsMatching1stTime()) {
										if(mpb.um.isCPUTimeOut) {
											// 強制リトライ（2回目から開始）.
											mpb.um.forceCPUBattle = true;
											// 2回目マッチングにセット.
											mpb.um.SetMatching2ndTime();
											// 募集時間延長遷移.
											mpb.leaguePageManager.ToMatching2ndTime();
										} else {
											// 募集時間延長ダイアログ.
											OpenExpandSearchDialog();
										}
									} else {
										// マッチング失敗ダイアログ.
										OpenConnectOutDialog();
									}
								}
							}
							break;
					}
					// "Rph" starts matching only on the host and "Rpg" only on a non-host, so each
					// side reacts only to its own key.
					var str = mm.LocalPlayer.SyncKey;
					switch (str) {
						case "Rph":
							if (mm.IsHost) {
								StartMatching();
							}
							break;
						case "Rpg":
							if (! mm.IsHost) {
								StartMatching();
							}
							break;
					}
				}
			}
		}

		/// <summary>
		/// マッチング開始.
		/// </summary>
		private void StartMatching()
		{
			// Sets the shared flags and starts the post-match timeout. StartBattle runs only when
			// the matching effect invokes its callback.
			mm.StandbyToBattle();
			isMatched = true;
			mpb.ed.isMatched = true;
			matchedTime = 0f;
			isRequestAPI = true;

			OnDemandManager.OnDemand(OnDemandManager.OnDemandType.ToLeagueMatching, () => {
				cm.StartLeagueMatchingEffect(StartBattle);
			});
		}
			
		/// <summary>
		/// Starts the battle.
		/// </summary>
		public void StartBattle() {
			dataPageLeagueMatching.indicatorObject.SetActive(false);
			// On the CPU path the host start API was already called in UpdateMatching, so setup
			// begins directly.
			if (mpb.um.isStartMatchingCpu) {
				mpb.ed.opponentPlayerData = mpb.ed.GetOpponentPlayerData();
				mpb.StartCoroutine(SetupBattle());
			} else {
				StartBattleAPI();
			}
		}

		/// <summary>
		/// Starts the battle.
		/// </summary>
		private void StartBattleAPI() {
			// The host sends the opponent's playerID and hash; the guest saves userInfo first and
			// sends only cycle and season. On OK each records requestedAPI and requests the next
			// sync key: the host "Rpg", which UpdateMatching uses to start a non-host, and the
			// guest "Rpr", which the post-match branch waits for. Any other status changes nothing
			// here, leaving the timeout to decide.
			if(mm.IsHost) {
				mpb.nm.RtPvP2StartHost(mpb.ed.selectedCycleId, mpb.ed.selectedSeasonId, mpb.ed.otherLeagueTeam.playerID, mpb.ed.userInfo.hash, (CommonData res) => {
					if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code)) {
						mpb.ed.opponentPlayerData = mpb.ed.GetOpponentPlayerData();

						requestedAPI = RequestedAPI.Host;
						mpb.ed.SetMatchingOpponentPlayer();
						SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance.Client.SetRequestSyncSingle("Rpg", ExitGames.Client.MultiplayCode.MultiplayPlayer.ActionStateCode.InLobby);
					}
				}, ()=>{});
			} else {
				mpb.ed.userInfo.Save();
				mpb.nm.RtPvP2StartGuest(mpb.ed.selectedCycleId, mpb.ed.selectedSeasonId, (CommonData res) => {
					if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code)) {
						mpb.ed.opponentPlayerData = mpb.ed.GetOpponentPlayerData();

						requestedAPI = RequestedAPI.Guest;
						mpb.ed.SetMatchingOpponentPlayer();
						SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance.Client.SetRequestSyncSingle("Rpr", ExitGames.Client.MultiplayCode.MultiplayPlayer.ActionStateCode.InLobby);
					}
				});
			}
		}

		/// <summary>
		/// バトルセットアップ
		/// </summary>
		private IEnumerator SetupBattle()
        {
			// Opened here and closed just before the scene load, covering all map loading and
			// saves in between.
			cm.ConnectOpen();

			var missionId = mpb.ed.selectedLeagueMissionId;
			var missionInfo = mpb.ed.GetMissionInfo(missionId);

			mpb.ed.SetMissionPlayMode(ExternalData.MissionPlayMode.League);
			mpb.ed.battleMode = GameConfig.BattleMode.League;
			mpb.ed.missionId = missionId;
			mpb.ed.subMissionAchievementInfo = new ExternalData.SubMissionAchievementInfo(missionInfo.subMission);
			mpb.ed.userInfo.ResetCurrentTeamLuck();
			var mapCount = missionInfo.mapList.Count;
			var enemySetIds = new uint[mapCount];
			// Maps load one after another. Each takes the enemySetId of its map's first enemy set,
			// so three maps give a three-element array, and an empty mapList gives an empty one.
			for(var i = 0; i < mapCount; i++) {
				var wait = true;
				var mapId = missionInfo.mapList[i];
				// Copies the loop counter so each callback writes its own slot.
				var _index = i;
				yield return mpb.StartCoroutine(SingleObject<AssetBundleResource.ABRManager>.instance.LoadMapInfo(mapId, delegate(MapInfo mi) {
					enemySetIds[_index] = (uint)mi.enemySetList[0].enemySetId;
					wait = false;
				}));
				// Keeps yielding each frame until the load callback has cleared wait.
				while(wait) {
					yield return null;
				}
			}
			mpb.ed.userInfo.enemySets = enemySetIds;
			mpb.ed.userInfo.Save();
			var interruptedData = BattleInterruptedData.Load();
			interruptedData.useInterruption = false;
			// Host and guest teams are stored as units and enemies by role, whichever side the
			// local player is.
			interruptedData.startUnits = mpb.ed.GetLeagueHostTeam().teamCharacters;
			interruptedData.startEnemies = mpb.ed.GetLeagueGuestTeam().teamCharacters;
			interruptedData.map.missionId = missionId;
			interruptedData.version = SingleObject<ProjectManager>.instance.versionInfo.Version;
			interruptedData.Save();
			// マッチング受けた側が切る。切るのが遅いと、先にシーンへ移行してしまった場合は、停止する.
			cm.ConnectClose();
			// Update callbacks and sync state are cleared before the scene load so no matching
			// handler runs during the transition.
			mm.SetUpdateCallback(null);
			mm.ClearSync();
			mpb.sm.LoadScene(SceneList.SceneBattle, TransitMode.Battle_Main, false, false, null);
		}

		/// <summary>
		/// Stops the matching.
		/// </summary>
		public void StopMatching()
        {
			// マッチング確定してゲストの場合はキャンセル不可、ホストの場合は、キャンセルを許可して、
			// ルーム作成をするまでキャンセルは受けずに待つ.
			if(cm.IsMatchingTeamInitializing()) {
				return;
			}
			mm.SetUpdateCallback(null);
			mm.ConnectStop();
			mm.isFailed = true;
			cm.CloseLeagueMatching();
			mpb.sm.TransitTo(TransitMode.League_Top, false, false);
        }

		/// <summary>
		/// 接続失敗ダイアログを開く
		/// </summary>
		private void OpenConnectOutDialog() {
			// マッチング失敗時間切れの音.
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MATCHING_NG, SingleObject<ExternalData>.instance.getSEVolume, false);
			// The failure is reported on confirm. The dialog closes and returns to League_Top only
			// if the server replies OK; otherwise it stays open.
			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.LeagueConnectOut, delegate(Action closeDialog) {
				// マッチング失敗.
				mpb.nm.RtPvP2Matching(mpb.ed.selectedCycleId, mpb.ed.selectedSeasonId, NetworkManager.RtPvP2MatchingStatus.Failed, (CommonData res) => {
					if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code)) {
						closeDialog();
						mpb.sm.TransitTo(TransitMode.League_Top, false, false);
					}
				});
			});
		}

		/// <summary>
		/// 募集時間延長ダイアログ
		/// </summary>
		private void OpenExpandSearchDialog() {
			// マッチング失敗時時間切れの音.
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MATCHING_NG, SingleObject<ExternalData>.instance.getSEVolume, false);
			// The page moves to League_Top before the dialog opens. "Yes" starts the second,
			// longer search; "No" reports SearchCancel and, on OK, resets to the first attempt
			// before closing.
			mpb.sm.TransitTo(TransitMode.League_Top, false, false);
			cm.OpenCommonDialog(CommonManager.CommonDialogType.LeagueExpandSearch, (Action closeDialogYes) => {
				// YESの場合は募集時間延長.
				closeDialogYes();
				mpb.um.SetMatching2ndTime();
				// 募集時間延長遷移.
				mpb.leaguePageManager.ToMatching2ndTime();
			},(Action closeDialogNo) => {
				// NOの場合は強制マッチング終了.
				mpb.nm.RtPvP2Matching(mpb.ed.selectedCycleId, mpb.ed.selectedSeasonId, NetworkManager.RtPvP2MatchingStatus.SearchCancel, (CommonData res) => {
					if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code)) {
						mpb.um.SetMatching1stTime();
						closeDialogNo();
					}
				});
			});
		}
	}


	/// <summary>
	/// リーグ好敵手戦対戦中データ.
	/// </summary>
	[Serializable]
	public class DataPageLeagueMatchingFriendBattle {
		public UISprite maskBg;
		public UISprite startButtonSprite;
		public UITexture startButtonText;
		public BoxCollider startButtonCollider;
		public Transform myPlayerItemAnchor;
		public Transform otherPlayerItemAnchor;
		public GameObject kickButton;
		public UILabel passLabel;
		public GameObject friendListItemPrefab;
		public GameObject passwordObject;
		public GameObject AttentionLabel;
		public GameObject waitingStartObject;

		/// <summary>
		/// Clears only the label text; passwordObject's visibility is left unchanged.
		/// </summary>
		public void ResetPasswordLabel() {
			passLabel.text = string.Empty;
		}
	}
}
