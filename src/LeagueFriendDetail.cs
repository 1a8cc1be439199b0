/*
 * Fills a friend-detail panel from one Net.FriendData and the Caller that opened it.
 * SetFriendDetail caches both, writes the labels and the league plate, and hides every button.
 * ResetFromCaller then turns on the buttons for that caller and builds the unit detail view. For
 * the tutorial CPU player, detail values are shown as a hyphen. The button handlers pass each
 * click on to the FriendPageManager in fpm, and do nothing while fpm is null.
 */
using UnityEngine;
// === 追加 start ===
using System;
// === 追加 end ===

/// <summary>
/// 上位リーグ：フレンド詳細画面ユーティリティクラス
/// </summary>
public class LeagueFriendDetail : LanguageUtil
{
	/// <summary>
	/// Picks which buttons ResetFromCaller shows; SetFriendDetail stores it and it is only read
	/// after DisableAllButtons has hidden everything.
	/// </summary>
	public enum Caller
	{
		FriendList,
		SerchId,
		AcceptList,
		RequestList,
		MatchingList,
		DebugAPI
	}

	public UILabel userNameLabel;
	public UILabel userRankLabel;
	public UILabel userIdLabel;
	public UILabel userLastPlayTimeLabel;
	public UISprite userFavoriteSprite;

	public Transform friendUnitDetailAnchor;
	public GameObject friendUnitDetailPrefab;

	// ボタン周りのオブジェクト（初期表示は全て非表示）
	public GameObject requestButton;	// 「申請」
	/// <summary>
	/// Grayed out by the MatchingList branch when a request must not be sent.
	/// </summary>
	public CommonButtonSetting cbsRequestButton;

	public GameObject removeButton;    // 「解除」
	/// <summary>
	/// ResetFavoriteButton grays this out whenever the favorite flag is nonzero.
	/// </summary>
	public CommonButtonSetting cbsRemoveButton;

	public GameObject requestCancelButton;	// 「申請キャンセル」
	public GameObject receiveCancelButton;	// 「キャンセル」
	public GameObject receiveOkButton;	// 「Ok」

	// リーグのプレート周り
	public GameObject leaguePlatePrefab;
	public Transform leaguePlateAnchor;
	public GameObject leagueRankText;
	public UILabel leagueRank;
	public UILabel leagueRankIsNotOpen;
	public UILabel leagueRankPoint;
	

	// リクエスト処理用のデータ
	[System.NonSerialized]
	public string acceptFriendName;
	/// <summary>
	/// Cleared to null by every SetFriendDetail call.
	/// </summary>
	[System.NonSerialized]
	public string rejectFriendName;

	/// <summary>
	/// Reset to false by every SetFriendDetail call.
	/// </summary>
	[System.NonSerialized]
	public bool openConfirmDialog;

	// キャッシュする場所とか
	private Net.FriendData friendData;
	/// <summary>
	/// Read by ResetFromCaller, so it must be assigned before that call.
	/// </summary>
	private Caller caller;

	/// <summary>
	/// Created on the first SetFriendDetail and reused afterwards, so repeated calls don't stack
	/// plates under the anchor.
	/// </summary>
	private LeagueLeaguePlate leaguePlate;
	/// <summary>
	/// Created once, like leaguePlate, and re-initialized on every call.
	/// </summary>
	private UnitDetailInfo unitDetailObject;

	[System.NonSerialized]
	public FriendPageManager fpm;

	// プロパティ ******************************
	private ExternalData ed
	{
		get { return SingleObject<ExternalData> .instance; }
	}

	

	// メソッド ******************************
	// 初期化
	void Awake()
	{
		// Clears the cached state so the lazy creation in SetFriendDetail runs on first use.
		friendData = null;
		caller = Caller.FriendList;
		leaguePlate = null;
	}

	//-----------------------------------
	//	フレンド情報のセットのメイン
	//	フレンドデータと、誰が呼んだのかのキャッシュをいとして、
	//	それぞれのラベルと、ボタンの有効の表示の
	//	メインのセット関数
	//-----------------------------------
	public void SetFriendDetail(Net.FriendData friendData, Caller caller)
	{
		// キャッシュしておく
		this.friendData = friendData;
		// Cached before ResetFromCaller runs, because it reads these fields rather than taking
		// parameters.
		this.caller = caller;
		// チュートリアル時のCPUはレイティング等の項目は非表示にする
		bool isHideItem = ed.isTutorialCpuPlayer(friendData.player_id);

		//
		//	ラベルやアイコンの設定
		//
		userNameLabel.text = friendData.player_name;
		// Rank, public ID and last-access time are all replaced by a centered "-" for the tutorial
		// CPU.
		if (isHideItem)
		{
			SetLabelDisableValue(userRankLabel);
			SetLabelDisableValue(userIdLabel);
			SetLabelDisableValue(userLastPlayTimeLabel);
		}
		else 
		{
			userRankLabel.text = friendData.player_rank.ToString();
			userIdLabel.text = friendData.public_id.ToString();
			userLastPlayTimeLabel.text = ed.GetLastTimeText(friendData.last_access_date);
		};

		// プレートの名前の設定
		if (leaguePlate == null)
		{
			// Created once; later calls only re-set the title on the same plate.
			leaguePlate = ResourceManager.CreateObject<LeagueLeaguePlate>(leaguePlatePrefab, leaguePlateAnchor);
		}
		leaguePlate.SetLeaguePlate(friendData.rtpvp2_title_id);

		// セッション中の場合のみ、順位を表示する
		if (ed.GetOpenLeagueSeasonType (ed.getLeagueOpenData) == RTPvPChampSeasonData.SeasonType.Final)
		{
			// The ranking is shown only when the open season type is Final; otherwise only the
			// not-open label is shown.
			leagueRank.gameObject.SetActive(true);
			leagueRankText.SetActive(true);
			leagueRankIsNotOpen.gameObject.SetActive(false);
			// The tutorial CPU gets "-" in the formatted text instead of its ranking.
			string rankStr = (isHideItem) ? "-" : friendData.rtpvp2_ranking.ToString();
			leagueRank.text = string.Format(ed.GetLanguageData("common_name_423"), rankStr);
		}
		else
		{
			leagueRank.gameObject.SetActive(false);
			leagueRankText.SetActive(false);
			leagueRankIsNotOpen.gameObject.SetActive(true);
			leagueRankIsNotOpen.text = ed.GetLanguageData("common_name_653");
		}

		// ポイント設定
		string rankPoint = (isHideItem) ? "-" : friendData.rtpvp2_ranking_pt.ToString();
		// Points are formatted the same way as the ranking, with "-" for the tutorial CPU.
		leagueRankPoint.text = string.Format(ed.GetLanguageData("system_664"), rankPoint);

		//
		// ボタン周りの初期化、表示
		//
		// とりあえず全ての枠を表示がしない状態にしておく
		DisableAllButtons();
		// 各呼出のボタンを表示、異状部分の調整
		ResetFromCaller();

		// ユニットのデータ周りの作成和初期化
		if (unitDetailObject == null)
		{
			unitDetailObject = ResourceManager.CreateObject<UnitDetailInfo>(friendUnitDetailPrefab, friendUnitDetailAnchor);
		}
		// The friend data is wrapped as a Net.CharaData for the detail view.
		unitDetailObject.Initialize(new Net.CharaData(friendData), UnitDetailInfo.UnitDetailType.Normal);

		// ※リクエスト処理が終了した時(OK/キャンセルが押された時で、リクエスト処理が終了した時)に値が代入される
		acceptFriendName = null;
		// These are assigned elsewhere once a request finishes, so each new friend starts with
		// them empty.
		rejectFriendName = null;
		openConfirmDialog = false;
	}

	//-----------------------------------
	//	ボタンの表示を全て隠す
	//-----------------------------------
	private void DisableAllButtons()
	{
		// Also hides the favorite sprite, so only ResetFromCaller can show it again.
		requestButton.SetActive(false);
		removeButton.SetActive(false);
		requestCancelButton.SetActive(false);
		receiveCancelButton.SetActive(false);
		receiveOkButton.SetActive(false);
		userFavoriteSprite.enabled = false;
	}

	//-----------------------------------
	//	フレンド一覧、検索一致等を行う場合
	//	リストから気に入りボタンを変更する可能性があるので
	//	気に入りボタンのみ再設定する
	//-----------------------------------
	public void ResetFavoriteButton()
	{
		// Looks up ed.selectPlayerId rather than the cached friendData, so the selected id must
		// already point at this friend. A flag of 0 gives the "off" icon and leaves the remove
		// button usable; any other value gives the "on" icon and grays the remove button out.
		Net.FriendData _friendData = ed.GetFriendData(ed.selectPlayerId);
		if(_friendData.favorite_flag == 0)
		{
			userFavoriteSprite.spriteName = "favo_friend_icon_off";
		}
		else
		{
			userFavoriteSprite.spriteName = "favo_friend_icon_on";
		}
		cbsRemoveButton.ChangeGrayOutMode(_friendData.favorite_flag != 0);


	}

	//-----------------------------------
	//	呼出しから適切なボタンを表示する
	//-----------------------------------
	private void ResetFromCaller()
	{
		// The DebugAPI caller skips the favorite lookup, so its favorite icon keeps whatever
		// sprite it had before.
		if (caller != Caller.DebugAPI)
		{
			// テスト時には気に入りボタンを変更する必要がないので
			// 呼ばないように変更
			ResetFavoriteButton();
		}

		switch (caller)
		{
			case Caller.FriendList:
			{
				// 解除ボタン表示（気に入り等のチェックはResetFavoriteButtonで行う）
				removeButton.SetActive(true);
				userFavoriteSprite.enabled = true;
				break;
			}
			case Caller.SerchId:
			{
				// フレンドステータスによって表示ボタンを変える
				switch (friendData.friend_status)
				{
				// friend_status 1 shows the remove button, 2 shows request-cancel, and any other
				// value shows the request button.
				case 1:
					// 申請済み
					removeButton.SetActive(true);
					break;
				case 2:
					// 受理待ち
					requestCancelButton.SetActive(true);
					break;
				default:
					// その他
					requestButton.SetActive(true);
					break;
				}
				break;
			}
			case Caller.AcceptList:
			{
				// 受理待ちボタン表示
				receiveCancelButton.SetActive(true);
				receiveOkButton.SetActive(true);
				break;
			}
			case Caller.RequestList:
			{
				// 申請リスト中は「申請をリセット」のみを表示
				requestCancelButton.SetActive(true);
				break;
			}
			case Caller.MatchingList:
			{
				// 対戦相手
				// CPUのフレンド申請ボタンだけ「申請不可」
				Net.FriendData oppenent_friendData = ed.GetFriendData(ed.selectPlayerId);
				if (oppenent_friendData.player_id != 0)
				{
					// 気に入り
					removeButton.SetActive(true);
					userFavoriteSprite.enabled = true;
					requestButton.SetActive(false);
				}
				else
				{
					// 申請
					userFavoriteSprite.enabled = false;
					requestButton.SetActive(true);
					removeButton.SetActive(false);
					// The request button is grayed out for the tutorial CPU, or when
					// um.isFinishLeagueResultFriendRequest is set.
					cbsRequestButton.ChangeGrayOutMode(ed.isTutorialCpuPlayer(friendData.player_id) || um.isFinishLeagueResultFriendRequest);
				}
				break;
			}

			case Caller.DebugAPI:
			{
				userFavoriteSprite.enabled = true;
				break;
			}
		}
	}

	//
	//	ハイフン表示にする
	//
	private void SetLabelDisableValue(UILabel targetLabel)
	{
		// Centers the label as well as writing "-". Nothing here restores the alignment.
		targetLabel.alignment = NGUIText.Alignment.Center;
		targetLabel.text = "-";
	}

	#region Button Event
	//-----------------------------------
	//	フレンド申請ボタン
	//-----------------------------------
	public void OnClickFriendRequest()
	{
		// Each handler below forwards to fpm only when it is set; otherwise the click is ignored.
		if(fpm != null)
		{
			// Only this handler passes the cached friend data; the other handlers call fpm without
			// arguments.
			fpm.OnClickFriendRequest(friendData);
		}
	}

	//-----------------------------------
	//	フレンド申請キャンセルボタン
	//-----------------------------------
	public void OnClickFriendRequestCancel()
	{
		if(fpm != null)
		{
			fpm.OnClickFriendRequestCancel();
		}
	}

	//-----------------------------------
	//	フレンド解除ボタン
	//-----------------------------------
    public void OnClickFriendDelete()
	{
		if(fpm != null)
		{
			fpm.OnClickFriendDelete();
		}
	}

	//-----------------------------------
	//	フレンド「気に入る」ボタン
	//-----------------------------------
	public void OnClickFriendFavorite()
	{
		if(fpm != null)
		{
			fpm.OnClickFriendFavorite();
		}
	}

	//-----------------------------------
	//	フレンド受理キャンセルボタン
	//-----------------------------------
	public void OnClickFriendAcceptCancel()
	{
		if(fpm != null)
		{
			fpm.OnClickFriendAcceptCancel();
		}
	}

	//-----------------------------------
	//	フレンド受理OKボタン
	//-----------------------------------
	public void OnClickFriendAcceptOk()
	{
		if(fpm != null)
		{
			fpm.OnClickFriendAcceptOk();
		}
	}

	#endregion
}
