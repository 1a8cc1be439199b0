/*
 * Runs the mail box scene. Awake registers SceneMailBox. Start waits for common initialization,
 * registers four pages and, after the scene fade, transits to the mode that CheckStartTransitMode
 * returns for MailBox_MailEdit and ed.transitParam. Button handlers read and write fields on ed
 * such as mailText, friendListType and selectMailData, and most of them end by calling
 * sm.LoadScene, often only after a dialog answer or a network reply. Each nested page claims
 * transit modes through isOnTransitMode: PageMailDetail fills the detail labels in Update when it
 * is switched on, and PageMailEdit fills the stage, mail text and room labels in Start.
 */
using Net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// メールボックス（メール作成・メール詳細）のページを管理する
/// 関連するScene：
/// SceneFriend(招待メールの一覧表示)
/// </summary>
public class MailBoxPageManager : ManagerPageBase
{
	/// <summary>
	/// Root transforms passed to the page constructors in Start, one for each page.
	/// </summary>
	public Transform rootPageMailBoxTop;
	public Transform rootPageMailEdit;
	public Transform rootPageMailEditTop;
	public Transform rootPageMailDetail;
	//メール文入力欄
	public UILabel mailLabel;
	//ステージ情報表示
	public UILabel mailStageLabel;

	/// <summary>
	/// MailDetail
	/// </summary>
	public DataPageMailDetail dataPageMailDetail;
	/// <summary>
	/// Detail-page widgets, written by PageMailDetail.Update and SetMailDetailButtonState when the
	/// detail page is switched on.
	/// </summary>
	[Serializable]
	public class DataPageMailDetail
	{
		//名前
		public UILabel userName;
		//メッセージ
		public GameObject mailMessage;
		//メール内容
		public UILabel mailStageMessage;
		//鍵ボタン
		public CommonButtonSetting LockButton;
		//scroll
		public UIScrollView mailScrollView;
		//Romm情報
		public UILabel roomId;
		public UILabel roomPass;
		//削除ボタン
		public CommonButtonSetting CbsDeleteButton;
	}

	/// <summary>
	/// Edit
	/// </summary>
	public DataPageMailEdit dataPageMailEdit;
	/// <summary>
	/// Edit-page widgets; PageMailEdit.Start writes the room ID and password through SetRoomData.
	/// </summary>
	[Serializable]
	public class DataPageMailEdit
	{
		//房番号
		public UILabel idLabel;
		//Pass
		public UILabel pwLabel;
		//ScrollView
		public UIScrollView mailScrollView;

		/// <summary>
		/// A null or empty value shows "-" rather than a blank label, and the two labels are set
		/// independently, so a room without a password shows its ID and "-".
		/// </summary>
		public void SetRoomData(string _roomId, string _roomPass)
		{
			if (string.IsNullOrEmpty(_roomId))
			{
				idLabel.text = "-";
			}else
			{
				idLabel.text = _roomId;
			}
			if (string.IsNullOrEmpty(_roomPass))
			{
				pwLabel.text = "-";
			}else
			{
				pwLabel.text = _roomPass;
			}
		}
	}

	public override void Awake()
	{
		base.Awake();
		this.SetParam(SceneList.SceneMailBox);
	}

	/// <summary>
	/// Yields one frame at a time until SceneManager.isInitializeCommon is set. isStartDone is
	/// raised only after all four pages are added, so OnEnable, which checks it, cannot transit
	/// before the pages exist.
	/// </summary>
	IEnumerator Start()
	{
		while( !SceneManager.isInitializeCommon ) yield return null;
		pages.AddPage( new PageMailBoxTop( this, this.rootPageMailBoxTop ) );
		pages.AddPage( new PageMailEdit( this, this.rootPageMailEdit ) );
		pages.AddPage( new PageMailEditTop(this, this.rootPageMailEditTop) );
		pages.AddPage( new PageMailDetail( this, this.rootPageMailDetail ) );
		isStartDone = true;

		// isReady is set only inside the fade callback, after TransitPage has been called.
		cm.SceneFadeOut( () =>{
			TransitPage(CheckStartTransitMode(TransitMode.MailBox_MailEdit, ed.transitParam));
			this.isReady = true;
			});
	}

	/// <summary>
	/// Unity calls OnEnable before Start on the first activation, while isStartDone is still false,
	/// so this branch only repeats the fade and start transit when the object is enabled again
	/// later.
	/// </summary>
	void OnEnable()
	{
		if (SceneManager.isInitializeCommon && isStartDone)
		{
			cm.SceneFadeOut(() =>
			{
				TransitPage(CheckStartTransitMode(TransitMode.MailBox_MailEdit, ed.transitParam));
				this.isReady = true;
			});
		}
	}

	/// <summary>
	/// メールの文入力
	/// </summary>
	public void OnChangeMailEdit()
	{
		// Above 256 bytes by NetworkManager.LenByte, drops only the last character per call and
		// copies the trimmed text to ed.mailText. Under the limit ed.mailText is not touched here;
		// OnClickNextButton copies the label later.
		if (NetworkManager.LenByte(mailLabel.text) > 256)
		{
			string mailMess = mailLabel.text.Remove(mailLabel.text.Length - 1);
			mailLabel.text = mailMess;
			ed.mailText = mailMess;
		}
	}

	public void OnClickCancelButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		cm.OpenCommonDialog(CommonManager.CommonDialogType.MailCancel,
			(closeDialogYes) =>
			{
				// The draft is cleared only once Yes confirms the cancel; No leaves it as typed.
				ed.mailText = string.Empty;
				mailLabel.text = string.Empty;
				// Solo loads SceneFriend with Friend_Top_Support and MultiGuest loads
				// SceneLocation with the guest standby mode. MultiHost calls the LoadScene
				// overload that takes only a null Action. Any other mode loads SceneFriend with
				// Friend_Top_MailBox.
				switch (ed.GetMissionPlayMode())
				{
					case ExternalData.MissionPlayMode.Solo:
						//フレンド申請からの入力場合は、フレンドに戻る
						sm.LoadScene(SceneList.SceneFriend, TransitMode.Friend_Top_Support, false, false, null);
						break;
					case ExternalData.MissionPlayMode.MultiHost:
						sm.LoadScene((Action)null);
						break;
					case ExternalData.MissionPlayMode.MultiGuest:
						sm.LoadScene(SceneList.SceneLocation, TransitMode.Location_Top_mission_Guest_standby, false, false, null);
						break;
					default:
						//メールボックスから入力した場合
						sm.LoadScene(SceneList.SceneFriend, TransitMode.Friend_Top_MailBox, false, false, null);
						break;
				}
				// The dialog is closed only after the scene load has been requested.
				closeDialogYes();
			},
			(closeDialogNo) =>
			{
				closeDialogNo();
				return;
			});
	}

	public void OnClickNextButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// The label text goes into ed.mailText and friendListType becomes FriendInviteMailList
		// before any scene load is requested; the default branch also leaves friendListType at
		// that value.
		string mailText = mailLabel.text;
		ed.mailText = mailText;
		//ここでフレンドリストにジャンプ
		ed.friendListType = ExternalData.FriendListType.FriendInviteMailList;

		// Solo, MultiHost and MultiGuest all load Friend_Top_FriendInviteMailList; only the
		// default case opens Friend_Top_MailBox.
		switch (ed.GetMissionPlayMode())
		{
		case ExternalData.MissionPlayMode.Solo:
			//フレンド申請からの入力場合は、フレンドに戻る
			sm.LoadScene(SceneList.SceneFriend, TransitMode.Friend_Top_FriendInviteMailList, false, false, null);
			break;
		case ExternalData.MissionPlayMode.MultiHost:
			sm.LoadScene(SceneList.SceneFriend, TransitMode.Friend_Top_FriendInviteMailList, false, false, null);
			break;
		case ExternalData.MissionPlayMode.MultiGuest:
			sm.LoadScene(SceneList.SceneFriend, TransitMode.Friend_Top_FriendInviteMailList, false, false, null);
			break;
		default:
			//メールボックスから入力した場合
			sm.LoadScene(SceneList.SceneFriend, TransitMode.Friend_Top_MailBox, false, false, null);
			break;
		}
	}

	public void OnClickMailDetailMissionJump()
	{
		// When the selected mail's mission_id is 0, nothing happens, not even the sound.
		var mailData = ed.selectMailData;
		if (mailData.mission_id > 0)
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
			nm.TapMulti(NetworkManager.TapMultiScene.mail_guest_start, (res) =>
			{
				// A response that IsConflictResponseOk rejects ends the callback before any
				// selection state changes.
				if (!NetworkManager.IsConflictResponseOk((StatusCode)res.status_code)) return;

			//次ページに遷移
			var stage = ed.GetCacheStageData(mailData.mission_id);
			// The stage is copied into selectMissionData before the missionInfoList check, so a
			// mission missing from that list still updates the stage but loads no scene.
			ed.userInfo.selectMissionData.SetStageData(
			stage.id,
			stage.publicID,
			stage.langStageNameId,
			stage.name,
			(GameConfig.StageCategory)stage.category);

				if (ed.missionInfoList.ContainsKey(mailData.mission_id))
				{
					var mission = ed.missionInfoList[mailData.mission_id];
					ed.userInfo.selectMissionData.SetMissionData(
					(int)mailData.mission_id,
					ed.IsMissionClear(mailData.mission_id),
					mission.publicID,
					ed.GetLanguageData(mission.langMissionTitleId),
					ed.GetSubMissionProgress(mailData.mission_id));

					ed.SetMissionPlayMode(ExternalData.MissionPlayMode.MultiGuest);
					// Marks the connection as started from mail, clears isFailed and stamps
					// lastStateChange with Environment.TickCount (milliseconds since system start)
					// before the location scene loads.
					SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance.connectCaller =
					ExitGames.Client.MultiplayCode.MultiplayManager.CallerType.Mail;
					SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance.isFailed = false;

					SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance.LocalPlayer.lastStateChange =
					System.Environment.TickCount;
					if (!string.IsNullOrEmpty(mailData.cluster_name))
					{
						//インゲームで打ち込まれているとは思うが念のため代入
						SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance.regionCode = mailData.cluster_name;
					}
					sm.LoadScene(SceneList.SceneLocation, TransitMode.Location_Top_mission_Guest_Setting, false, false, null);
				}
			});
		}
	}

	/// <summary>
	/// MailDetailの鍵ボタン
	/// </summary>
	public void OnMailDetailLockButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// map carries the action sent to Protect: 1 when protect_flag is 0, and 2 otherwise.
		uint map = 0;
		if (ed.selectMailData.protect_flag == 0)
		{
			map = 1;
			// The cap is checked only when protecting. With getProtectMailNum at 20 or more, the
			// MailProtectMax dialog opens and no request is sent; unprotecting never reaches this
			// check.
			if (ed.getProtectMailNum >= 20)
			{
				cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.MailProtectMax, (closeDialog) =>
				{
					closeDialog();
				});
				return;
			}
		}else
		{
			map = 2;
		}
		// A non-OK status opens NetworkConflict and loads SceneBoot with Boot_Top on Yes.
		// protect_flag changes only after an OK reply.
		ed.nm.Protect(map, ed.selectMailData.mail_no, (result) =>
		{
			StatusCode responseStatus = (StatusCode)result.status_code;
			if (responseStatus != StatusCode.OK)
			{
				cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, (dialogYes) =>
				{
					//yes
					dialogYes();
					SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
				});
				return;
			}

			// Mirrors the request locally: 0 becomes 1 and any nonzero value becomes 0, then the
			// mail box list is loaded.
			if (ed.selectMailData.protect_flag == 0)
			{
				ed.selectMailData.protect_flag = 1;
			}else
			{
				ed.selectMailData.protect_flag = 0;
			}
			ed.friendListType = ExternalData.FriendListType.MailBox;
			sm.LoadScene(SceneList.SceneFriend, TransitMode.Friend_Top_MailBox);
		});
	}

	/// <summary>
	/// MailDetailの戻るボタン
	/// </summary>
	public void OnMailDetailBackButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// Sets friendListType to MailBox before loading Friend_Top_MailBox, as the lock and delete
		// handlers also do.
		ed.friendListType = ExternalData.FriendListType.MailBox;
		sm.LoadScene(SceneList.SceneFriend, TransitMode.Friend_Top_MailBox);
	}

	/// <summary>
	/// MailDetailの削除ボタン
	/// </summary>
	public void OnMailDetailDeleteButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		
		// Only the selected mail goes into the list, which is passed to MailDelete as an array;
		// the request is sent only after Yes.
		List<ulong> ids = new List<ulong>();
		ids.Add(ed.selectMailData.mail_no);

		cm.OpenCommonDialog(CommonManager.CommonDialogType.MailDeleteConfirm,
			(closeDialogYes) =>
			{
				ed.nm.MailDelete(ids.ToArray(), (result) =>
				{
					StatusCode responseStatus = (StatusCode)result.status_code;
					// Failures are handled as in the lock button: NetworkConflict, then SceneBoot
					// on Yes. Success returns to the mail box list.
					if (responseStatus != StatusCode.OK)
					{
						cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, (dialogYes) =>
						{
					//yes
					dialogYes();
							SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
						});
						return;
					}

					ed.friendListType = ExternalData.FriendListType.MailBox;
					sm.LoadScene(SceneList.SceneFriend, TransitMode.Friend_Top_MailBox);
				});
			},
			(closeDialogNo) =>
			{
				closeDialogNo();
				return;
			});
	}

	/// <summary>
	/// MailDetail
	/// </summary>
	private class PageMailDetail : PageBase
	{
		public PageMailDetail( ManagerPageBase mpb, Transform root )
			: base( mpb, root )
		{
		}
		DataPageMailDetail _pageMailDetail
		{
			get
			{
				return mbpm.dataPageMailDetail;
			}
		}
		public override void Start()
		{
			base.Start();
		}
		public override void Update()
		{
			base.Update();
			// Runs only on a frame where both isOnChanged and isOn are true, and fills the detail
			// labels from ed.selectMailData.
			if( isOnChanged && this.isOn ) {
				MailData data = mpb.ed.selectMailData;
				// player_list is looked up with the partner ID converted to a string.
				_pageMailDetail.userName.text = mpb.ed.nm.mailListData.player_list[data.partner_player_id.ToString()].player_name;

				// A UILabel, and further down a BoxCollider, are added to mailMessage when it
				// lacks them.
				UILabel messageLabel = _pageMailDetail.mailMessage.GetComponent<UILabel>();
				if( messageLabel == null )
				{
					messageLabel = _pageMailDetail.mailMessage.AddComponent<UILabel>();
				}
				messageLabel.text = mpb.ed.ConvertMailMessage(data.message);
				// MakePixelPerfect runs before the collider is sized, so the width and height read
				// below match the new text.
				messageLabel.MakePixelPerfect();

				//ミッション情報の表示
				var stage = mpb.ed.GetCacheStageData(data.mission_id);
				var mission = mpb.ed.GetMissionInfo(data.mission_id);
				string langStageName = mpb.ed.GetLanguageData(stage.langStageNameId);
				string langMissionName = mpb.ed.GetLanguageData(mission.langMissionTitleId);
				// missionDifficultyName is indexed by mission.difficulty, and the result fills the
				// last bracketed slot of mainText.
				string lankiMissionName = GameConfig.missionDifficultyName[mission.difficulty];
				string langDifficultyName = string.Empty;

				GameConfig.StageCategory category = (GameConfig.StageCategory)stage.category;
				// Story and SideStory use common_name_375 and their Hard variants use
				// common_name_376, each followed by "/". Any other category leaves the prefix
				// empty. With prefix P and difficulty D, the last line reads "P/[D]", or only
				// "[D]" when the prefix is empty.
				switch (category)
				{
					case GameConfig.StageCategory.Story:
						langDifficultyName = mpb.ed.GetLanguageData("common_name_375") + "/";
						break;
					case GameConfig.StageCategory.StoryHard:
						langDifficultyName = mpb.ed.GetLanguageData("common_name_376") + "/";
						break;
					case GameConfig.StageCategory.SideStory:
						langDifficultyName = mpb.ed.GetLanguageData("common_name_375") + "/";
						break;
					case GameConfig.StageCategory.SideStoryHard:
						langDifficultyName = mpb.ed.GetLanguageData("common_name_376") + "/";
						break;
					default:
						langDifficultyName = string.Empty;
						break;
				}

				// Builds three bracketed headings, each followed by a newline and its value:
				// system_642 with the stage name, system_643 with the mission name, and system_644
				// with the category text and the bracketed difficulty.
				string mainText = string.Format("[{0}]\n{1}\n[{2}]\n{3}\n[{4}]\n{5}[{6}]",
					mpb.ed.GetLanguageData("system_642"), langStageName,
					mpb.ed.GetLanguageData("system_643"), langMissionName,
					mpb.ed.GetLanguageData("system_644"), langDifficultyName, lankiMissionName);
				_pageMailDetail.mailStageMessage.text = mainText;

				//スクロール用のコライダーをラベルの大きさに合わせる
				BoxCollider bc = _pageMailDetail.mailMessage.GetComponent<BoxCollider>();
				if (bc == null)
				{
					bc = _pageMailDetail.mailMessage.AddComponent<BoxCollider>();
				}
				bc.center = Vector3.zero;
				bc.size = new Vector3(messageLabel.width, messageLabel.height);

				_pageMailDetail.mailScrollView.ResetPosition();

				//Roomの情報を乗っける
				_pageMailDetail.roomId.text = data.room_id.IndexOf("_") == 0 ? "-" : data.room_id;
				_pageMailDetail.roomPass.text = string.IsNullOrEmpty(data.room_pass) ? "-" : data.room_pass;
				

				//ロックボタンの表示
				SetMailDetailButtonState();
				// The mail is marked read through its mail_no each time this block runs.
				mpb.ed.SetMailReaded(mpb.ed.selectMailData.mail_no);
			}
		}
		/// <summary>
		/// Only MailBox_MailDetail selects this page.
		/// </summary>
		public override bool isOnTransitMode( TransitMode transitMode )
		{
			return transitMode == TransitMode.MailBox_MailDetail;
		}

		/// <summary>
		/// MailDetail内の各ボタンの表示
		/// </summary>
		public void SetMailDetailButtonState()
		{
			int showButtonFlag;
			// A protect_flag of 0 passes false to ChangeGrayOutMode on the delete button and
			// labels the lock button with common_name_448; any nonzero flag passes true and uses
			// common_name_505.
			if (mpb.ed.selectMailData.protect_flag == 0)
			{
				showButtonFlag = 0;
			}
			else
			{
				showButtonFlag = 1;
			}

			bool isOpenLockButton = showButtonFlag == 0 ? false : true;
			_pageMailDetail.CbsDeleteButton.ChangeGrayOutMode(isOpenLockButton);
			if (!isOpenLockButton)
			{
				_pageMailDetail.LockButton.SetLabelText(mpb.ed.GetLanguageData("common_name_448"));
			}
			else
			{
				_pageMailDetail.LockButton.SetLabelText(mpb.ed.GetLanguageData("common_name_505"));
			}
		}
	}

	/// <summary>
	/// ページ「メールボックストップ」
	/// </summary>
	private class PageMailBoxTop : PageBase
	{
		/// <summary>
		/// Claims only MailBox_Top and adds no behavior beyond PageBase; PageMailEditTop also
		/// claims that mode.
		/// </summary>
		public PageMailBoxTop( ManagerPageBase mpb, Transform root )
			: base( mpb, root )
		{
		}

		public override void Start()
		{
			base.Start();
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode( TransitMode transitMode )
		{
			return TransitMode.MailBox_Top == transitMode;
		}
	}

	/// <summary>
	/// ページ「メール作成」
	/// </summary>
	private class PageMailEdit : PageBase {
		public PageMailEdit( ManagerPageBase mpb, Transform root )
			: base( mpb, root )
		{
		}

		private  DataPageMailEdit pageMailEditData
		{
			get
			{
				return mbpm.dataPageMailEdit;
			}
		}
		public override void Start()
		{
			base.Start();
			string roomId = string.Empty;
			string roomPass = string.Empty;

			// Room data is read only when roomSetting exists. The ID needs isRoom, and the
			// password needs both isPassword and isRoom; values that stay empty show "-" through
			// SetRoomData.
			if (mpb.ed.userInfo.roomSetting != null)
			{
				if (mpb.ed.userInfo.roomSetting.isRoom)
				{
					roomId = mpb.ed.userInfo.roomSetting.roomId;
				}
				if (mpb.ed.userInfo.roomSetting.isPassword && mpb.ed.userInfo.roomSetting.isRoom)
				{
					roomPass = mpb.ed.userInfo.roomSetting.password;
				}
			}

			//ステージ情報の表示
			var mailStageLabel = this.mbpm.mailStageLabel;
			// Unlike the detail page, the stage is looked up by the category and stage_id held in
			// selectMissionData, not by mission ID.
			int _stageId = mpb.ed.userInfo.selectMissionData.stage_id;
			int _category = mpb.ed.userInfo.selectMissionData.category;
			uint _missionId = (uint)mpb.ed.userInfo.selectMissionData.mission_id;
			StageData stage = mpb.ed.GetStageData((GameConfig.StageCategory)_category, _stageId);
			MissionInfo mission = mpb.ed.GetMissionInfo(_missionId);
			string langStageName = mpb.ed.GetLanguageData(stage.langStageNameId);
			string langMissionName = mpb.ed.GetLanguageData(mission.langMissionTitleId);
			string lankiMissionName = GameConfig.missionDifficultyName[mission.difficulty];
			// Gets the same category prefix as PageMailDetail; with no default case, other
			// categories append nothing.
			StringBuilder langDifficultyName = CYSAREX.Utility.getBuilderInstance();
			GameConfig.StageCategory category = (GameConfig.StageCategory)stage.category;
			switch (category)
			{
				case GameConfig.StageCategory.Story:
					langDifficultyName.Append(mpb.ed.GetLanguageData("common_name_375"));
					langDifficultyName.Append("/");
					break;
				case GameConfig.StageCategory.StoryHard:
					langDifficultyName.Append(mpb.ed.GetLanguageData("common_name_376"));
					langDifficultyName.Append("/");
					break;
				case GameConfig.StageCategory.SideStory:
					langDifficultyName.Append(mpb.ed.GetLanguageData("common_name_375"));
					langDifficultyName.Append("/");
					break;
				case GameConfig.StageCategory.SideStoryHard:
					langDifficultyName.Append(mpb.ed.GetLanguageData("common_name_376"));
					langDifficultyName.Append("/");
					break;
			}

			// Same layout as the mainText on the detail page.
			string mainText = string.Format("[{0}]\n{1}\n[{2}]\n{3}\n[{4}]\n{5}[{6}]",
				mpb.ed.GetLanguageData("system_642"), langStageName,
				mpb.ed.GetLanguageData("system_643"), langMissionName,
				mpb.ed.GetLanguageData("system_644"), langDifficultyName.ToString(), lankiMissionName);
			mailStageLabel.text = mainText;
			mailStageLabel.text = mainText;

			//Text情報の復旧
			var mailLabel = this.mbpm.mailLabel;
			// The label is filled through ConvertMailMessage from playerParamInfo.sendMailId, not
			// from ed.mailText, which OnClickNextButton writes.
			string mailText = mpb.ed.ConvertMailMessage(mpb.ed.playerParamInfo.sendMailId);
			mailLabel.text = mailText;

			//房情報を書き出す
			pageMailEditData.SetRoomData(roomId, roomPass);
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode( TransitMode transitMode )
		{
			return transitMode == TransitMode.MailBox_MailEdit;
		}
	}

	/// <summary>
	/// ページ「メール編集」
	/// </summary>
	private class PageMailEditTop : PageBase
	{
		public PageMailEditTop(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
		}

		public override void Update()
		{
			base.Update();
		}

		/// <summary>
		/// Matches four modes, so PageMailBoxTop also claims MailBox_Top and PageMailEdit also
		/// claims MailBox_MailEdit.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			//ミッションのMailEditで入る場合がある
			return transitMode == TransitMode.MailBox_Top || transitMode == TransitMode.MailBox_MailEdit || transitMode == TransitMode.MailBox_MailEdit_Mission_Host || transitMode == TransitMode.MailBox_MailEditTop;
		}
	}
}
