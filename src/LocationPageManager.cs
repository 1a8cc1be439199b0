/*
 * Drives the location scene, where the player views mission teams, rearranges units and prepares
 * solo or multiplayer missions. LocationPageManager builds the decks and list items in Awake, then
 * registers nested page objects once common initialization is done. Each page claims a set of
 * TransitMode values through isOnTransitMode, so changing the transit target turns pages on and
 * off. PageLocationTop is the main page: Start lays out the screen for the current target, and
 * Update polls the multiplayer manager to create or join rooms, refresh the standby member list
 * and react to disconnects, kicks or deleted rooms. The smaller pages show confirm dialogs for
 * those outcomes, and PageLocationTopReload bounces back into a top mode. Shared state lives in
 * ExternalData (transit target, selected mission, teams) and the MultiplayManager singleton, whose
 * isFailed flag, once set, stops CheckLeaveRoom from reacting again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Net;
using ExitGames.Client.MultiplayCode;

/// <summary>
/// Scene manager that owns the decks, the three roll-list items and the page objects below, and
/// handles the buttons wired to it; nested pages reach it through lpm and reach their widgets
/// through the DataPage objects it holds.
/// </summary>
public class LocationPageManager : ManagerPageBase {

	[System.Serializable]
	public class PageLocationConnectOut : PageBase {
		public PageLocationConnectOut(ManagerPageBase mpb, Transform root)
			: base(mpb, root) { }
		public override void Start() {
			base.Start();
			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.MultiConnectOut, ((closeDialog) => {
				closeDialog();
				SingleObject<MultiplayManager>.instance.ConnectStop();
				if (lpm.ed.GetMissionPlayMode() == ExternalData.MissionPlayMode.MultiHost) {
					lpm.sm.LoadScene(SceneList.SceneLocation, TransitMode.Location_Top_mission_Host_Setting);
				} else {
					lpm.sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
				}
			}));
		}

		public override void End() {
			base.End();
		}

		public override void Update() {
			base.Update();
		}

		/// <summary>
		/// PageLocationTop.CheckDisconnect and CheckLeaveRoom move here.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode) {
			return TransitMode.Location_ConnectOut == transitMode;
		}

		public void Open() {
			mpb.TransitPage(TransitMode.Location_ConnectOut);
		}
	}

	[System.Serializable]
	public class PageLocationCostOver : PageBase {
		public PageLocationCostOver(ManagerPageBase mpb, Transform root)
			: base(mpb, root) { }
		public override void Start() {
			base.Start();
		}

		public override void End() {
			base.End();
		}

		public override void Update() {
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return TransitMode.Location_CostOver == transitMode;
		}

		public void Open() {
			mpb.TransitPage(TransitMode.Location_CostOver);
		}
	}

	[System.Serializable]
	public class PageLocationGuestRoomBreakUp : PageBase {
		public PageLocationGuestRoomBreakUp(ManagerPageBase mpb, Transform root)
			: base(mpb, root) { }
		public override void Start() {
			base.Start();
			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.MultiGuestRoomBreakUp, ((closeDialog) => {
				closeDialog();
				lpm.sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
			}));
		}

		public override void End() {
			base.End();
		}

		public override void Update() {
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return TransitMode.Location_GuestRoomBreakUp == transitMode;
		}

		public void Open() {
			mpb.TransitPage(TransitMode.Location_GuestRoomBreakUp);
		}
	}

	[System.Serializable]
	public class PageLocationHostRoomBreakUp : PageBase {
		public PageLocationHostRoomBreakUp(ManagerPageBase mpb, Transform root)
			: base(mpb, root) { }
		public override void Start() {
			base.Start();
			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.MultiHostRoomBreakUp, ((closeDialog) => {
				closeDialog();
				SingleObject<MultiplayManager>.instance.ConnectStop();
				lpm.sm.LoadScene(SceneList.SceneLocation, TransitMode.Location_Top_mission_Host_Setting);
			}));
		}

		public override void End() {
			base.End();
		}

		public override void Update() {
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return TransitMode.Location_HostRoomBreakUp == transitMode;
		}

		public void Open() {
			mpb.TransitPage(TransitMode.Location_HostRoomBreakUp);
		}
	}

	[System.Serializable]
	public class PageLocationRoomKickOut : PageBase {
		public PageLocationRoomKickOut(ManagerPageBase mpb, Transform root)
			: base(mpb, root) { }
		public override void Start() {
			base.Start();
			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.LocationMultiKickout, ((closeDialog) => {
				closeDialog();
				lpm.OnClickOkButton();
			}));
		}

		public override void End() {
			base.End();
		}

		public override void Update() {
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return TransitMode.Location_Kickout == transitMode;
		}

		public void Open() {
			mpb.TransitPage(TransitMode.Location_Kickout);
		}
	}

	[System.Serializable]
	public class SubMissionObject {
		public UISprite SubMissionStateSprite;
		public UISprite SubMissionStateNumSprite;
		public UILabel SubMissionLabel;
	}
	[System.Serializable]
	public class DataPageLocationSubMission : CommonDialogSetting {
		public DG.Tweening.Tween dialogTween;
		public CommonMissionSpacialRewardItems missionSpacialRewardItems;
	}
	[System.Serializable]
	public class PageLocationSubMission : PageBase {
		public PageLocationSubMission(ManagerPageBase mpb, Transform root)
			: base(mpb, root) { }
		private DataPageLocationSubMission _dataPageSubMission { get { return lpm.dataPageSubMission; } }

		public override void Start() {
			base.Start();
			// The null check means window creation, title text and reward setup run only on the
			// first Start; later opens keep the reward icons built for the mission that was
			// selected then.
			if (_dataPageSubMission.window == null) {
				_dataPageSubMission.CreateWindow(lpm.rootPageLocationSubMission, lpm.OnClickSubMissionOk, null, null);
				_dataPageSubMission.SetState(mpb.ed.GetLanguageData("common_name_57"), string.Empty, string.Empty, null, false);
				_dataPageSubMission.UpdateUI();

				// Rewards are keyed by the mission_id in userInfo.selectMissionData, and the
				// MissionInfo passed alongside is looked up from that same id.
				var missionData = mpb.ed.userInfo.selectMissionData;
				_dataPageSubMission.missionSpacialRewardItems.Initialize((uint)missionData.mission_id, SingleObject<ExternalData>.instance.GetMissionInfo((uint)missionData.mission_id));

				// Each reward icon gets an alpha tween registered with the dialog.
				foreach (var icon in _dataPageSubMission.missionSpacialRewardItems.rewardIconParent) {
					_dataPageSubMission.AddTweenAlpha(icon.gameObject);
				}
			}
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End() {
			base.End();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update() {
			base.Update();

			// As a multiplayer guest it checks um.CheckReceiveMissionDataGuest every frame and
			// starts the mission when it returns true, the same as the guest standby poll on the
			// top page, so this dialog being open does not hold the guest back.
			if (lpm.ed.GetMissionPlayMode() == ExternalData.MissionPlayMode.MultiGuest) {
				if(mpb.um.CheckReceiveMissionDataGuest())
					lpm.OnClickMissionStartButton();
			}

		}

		/// <summary>
		/// PageLocationTop also returns true for all five of these modes, so both pages match while
		/// the dialog is shown.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode) {
			return transitMode == TransitMode.Location_SubMission
				|| transitMode == TransitMode.Location_SubMission_Mission_Solo
				|| transitMode == TransitMode.Location_SubMission_Mission_Host
				|| transitMode == TransitMode.Location_SubMission_Mission_Guest_mode
					|| TransitMode.Location_SubMission_Mission_Guest == transitMode;
		}
	}

	[System.Serializable]
	public class DataPageLocationTop {
		public LocationRollListAdviser rollListAdviser;
		public BoxCollider rollListAdviserCollider;
		public Transform locationListContents;
		public GameObject locationListItemPrefab;

		public UniversalClippingPanel clippingPanel;

		public GameObject StageInfo;
		public GameObject missionSubjectPrefab;
		public Transform missionSubjectParent;
		/// <summary>
		/// Filled at runtime by CreateMissionListItemObject and reused after that.
		/// </summary>
		[HideInInspector]public MissionSubject missionSubject;
		public GameObject SubMissionButton;
		public UISprite[] SubMissionStateSprite;

		public GameObject RoomSettingInfo;
		public GameObject RoomSettingButton;
		public GameObject MailSendButton;
		public GameObject RoomId;
		public UILabel RoomIdValue;
		public GameObject Password;
		public UILabel PasswordValue;

		public GameObject UnitPositionChangeButton;
		public CommonButtonSetting CbsUnitPositionChangeButton;
		public GameObject UnitMemberAllChageButton;
		public CommonButtonSetting CbsUnitMemberAllChageButton;
		public GameObject UnitPositionDecisionButton;
		public CommonButtonSetting CbsUnitPositionDecisionButton;
		public GameObject MissionStartButtonSolo;
		[System.Serializable]
		public class MissionStartButtonSetting
		{
			public BoxCollider collider;
			public UISprite bg;
			public UILabel staminaValue;
			public UITexture stringTexture;
			public UISprite staminaIcon;
			public UILabel staminaLabel;
		}
		public MissionStartButtonSetting MsbsMissionStartButtonSolo;
		public GameObject MissionStartButtonMulti;
		public MissionStartButtonSetting MsbsMissionStartButtonMulti;
		public GameObject OkButton;

		public BoxCollider mask;
		public UISprite maskSprite;

		/// <summary>
		/// Room size the host saw at the last reload; PageLocationTop sets it to 0 when the page
		/// turns on and compares against it to decide whether to vibrate.
		/// </summary>
		public int beforeMemberCount;

		public GameObject dropRateSolo;
		public UILabel dropRateSoloValue;
		public UISprite dropRateSoloBoxSprite;

		public GameObject helperInfo;
		public Transform helperIconAnchor;
		public GameObject unitIconPrefab;
		public GameObject unitIconTexturePrefab;

		/// <summary>
		/// Creates the mission subject view under missionSubjectParent on first use, then moves
		/// that parent to posY and loads the mission data into the view. If creation returns null,
		/// nothing is moved or set.
		/// </summary>
		public void CreateMissionListItemObject(SelectMissionData _selectMissionData, float posY) {
			if (missionSubject == null) {
				missionSubject = ResourceManager.CreateObject<MissionSubject>(missionSubjectPrefab, missionSubjectParent);
			}
			if (missionSubject != null) {
				Vector3 pos = missionSubjectParent.localPosition;
				pos.y = posY;
				missionSubjectParent.localPosition = pos;

				missionSubject.SetMissionData(_selectMissionData);
			}
		}

		/// <summary>
		/// Shows or hides the room ID/password block; when hidden nothing else changes. When shown,
		/// it moves the block to posY and shifts ID and password right if either button is visible.
		/// Example: isSettingButton true puts RoomId at x 35 and Password at 235; with no buttons
		/// they sit at -100 and 100.
		/// </summary>
		public void SetRoomSettingInfo(bool isActive, bool isSettingButton = false, bool isSendMailButton = false, float posY = 310){
			RoomSettingInfo.SetActive(isActive);
			if(!isActive)return;

			Vector3 v = RoomSettingInfo.transform.localPosition;
			v.y = posY;
			RoomSettingInfo.transform.localPosition = v;

			RoomSettingButton.SetActive(isSettingButton);
			MailSendButton.SetActive(isSendMailButton);
			RoomId.SetActive(true);
			Password.SetActive(true);

			float tmpX = 0;
			tmpX = isSettingButton||isSendMailButton ? 35 : -100;

			var vRid = RoomId.transform.localPosition;
			vRid.x = tmpX;
			RoomId.transform.localPosition = vRid;

			var vPas = Password.transform.localPosition;
			vPas.x = tmpX + 200;
			Password.transform.localPosition = vPas;
		}

		/// <summary>
		/// Lays out the bottom button row. The left and right slot positions and sizes depend on
		/// the requested layout: OK button, mission start (multi standby or solo), or neither. The
		/// position-change and decision buttons share the left slot and never show together, since
		/// the change button hides whenever _isDecisionButton is true; the all-change button takes
		/// the right slot. The OK button's position comes from GameConfig, not from the slots.
		/// </summary>
		public void SetLocationButtonPositions(bool _isMultiStandby, bool _isOKButton, bool _isMissionStartButton = false, bool _isSettingButtons = true, bool _isDecisionButton = false) {

			Vector3 buttonLPos, buttonRPos;
			Vector2 buttonLSize = new Vector2(235, 87);
			Vector2 buttonRSize = new Vector2(235, 87);

			// OK layout puts the slots at x ±245; mission start at ±275, with the multi row lower
			// at y -450 and the solo buttons narrowed from 235 to 190 wide; otherwise ±175.
			if (_isOKButton) {
				buttonRPos = new Vector3(245, -428, 0);
				buttonLPos = new Vector3(-245, -428, 0);
			} else if (_isMissionStartButton) {
				UILabel labelStamina;
				if (_isMultiStandby) {
					buttonRPos = new Vector3(275, -450, 0);
					buttonLPos = new Vector3(-275, -450, 0);
					labelStamina = MsbsMissionStartButtonMulti.staminaValue;
					//うるさく計算しているので、いじるポイント(倍率とかいじる場合)
					MsbsMissionStartButtonMulti.stringTexture.width = 293;
					MsbsMissionStartButtonMulti.stringTexture.height = 52;

				} else {
					buttonRPos = new Vector3(275, -428, 0);
					buttonLPos = new Vector3(-275, -428, 0);
					buttonLSize = new Vector2(190, 87);
					buttonRSize = new Vector2(190, 87);
					labelStamina = MsbsMissionStartButtonSolo.staminaValue;
				}

				// Stamina cost of the mission in ed.missionId. During a half-stamina campaign for
				// the stage it shows half the cost rounded down inside an NGUI color tag, so
				// stamina 15 shows 7; otherwise the full cost with a leading space.
				var ed = SingleObject<ExternalData>.instance;
				if (labelStamina != null) {
					var missionInfo = ed.GetMissionInfo(ed.missionId);
					if (ed.IsStaminaHalfCampaign((uint)ed.stageId)) {
						labelStamina.text = string.Format("[9DCCE0]{0}[-]", Mathf.FloorToInt(missionInfo.stamina / 2.0f));
					} else {
						labelStamina.text = string.Format(" {0}", missionInfo.stamina);
					}
				}
			} else {
				buttonRPos = new Vector3(175, -428, 0);
				buttonLPos = new Vector3(-175, -428, 0);
			}

			OkButton.SetActive(_isOKButton);
			OkButton.gameObject.transform.localPosition = ((!_isMultiStandby) ? GameConfig.OK_BUTTON_POSITION : GameConfig.OK_BUTTON_POSITION_MULTI);

			// When _isMissionStartButton is true exactly one start button shows, picked by
			// _isMultiStandby; otherwise neither shows.
			MissionStartButtonSolo.SetActive(_isMissionStartButton && _isMultiStandby == false);
			MissionStartButtonMulti.SetActive(_isMissionStartButton && _isMultiStandby == true);

			UnitPositionChangeButton.SetActive(_isSettingButtons && !_isDecisionButton);
			UnitPositionChangeButton.gameObject.transform.localPosition = buttonLPos;
			CbsUnitPositionChangeButton.ResetSize((int)buttonLSize.x, (int)buttonLSize.y);
			UnitMemberAllChageButton.SetActive(_isSettingButtons);
			UnitMemberAllChageButton.gameObject.transform.localPosition = buttonRPos;
			CbsUnitMemberAllChageButton.ResetSize((int)buttonRSize.x, (int)buttonRSize.y);

			UnitPositionDecisionButton.SetActive(_isDecisionButton);
			UnitPositionDecisionButton.gameObject.transform.localPosition = buttonLPos;
			CbsUnitPositionDecisionButton.ResetSize((int)buttonLSize.x, (int)buttonLSize.y);
		}
	}
	[System.Serializable]
	public class PageLocationTop : PageBase {

		/// <summary>
		/// Helper icon built lazily by SetHelperInfo; helperUnitId remembers which character it
		/// shows, so the icon is refilled only when the helper changes.
		/// </summary>
		private UnitIconBase helperUnitIcon;
		private uint helperUnitId;

		/// <summary>
		/// Set once CreateRoom succeeds, so UpdateSettingHost does not try to create a second room
		/// while still in the lobby.
		/// </summary>
		private bool isCreateRoom;
		/// <summary>
		/// Guards the one-time move to standby after the room has been entered.
		/// </summary>
		private bool toStandby;
		/// <summary>
		/// Set by UpdateStandby when the member list differs from the deck and cleared after the
		/// reload; while true, UpdateStandby returns at once.
		/// </summary>
		private bool doReload;
		/// <summary>
		/// Requested static flag for the roll list panel and the frames left before it is applied;
		/// see RequestWidgetsAreStatic.
		/// </summary>
		private bool widgetsAreStatic;
		private int widgetsAreStaticDelay;
		/// <summary>
		/// Environment.TickCount at the first frame a disconnect was seen, or 0 while connected.
		/// </summary>
		private int disconnectTick;
		/// <summary>
		/// Team number the drop rate was last computed for; at -1 the first solo or host setting
		/// Update differs from it and recomputes.
		/// </summary>
		private int currentTeamNo = -1;

		public PageLocationTop(ManagerPageBase mpb, Transform root)
			: base(mpb, root) { }
		private DataPageLocationTop _dataPageLocationTop { get { return lpm.dataPageLocationTop; } }

		/// <summary>
		/// Layout comes first, then the mask the change-position page shows is cleared, then
		/// setting modes reset connection state before StartMultiMode sets the flags and start
		/// buttons.
		/// </summary>
		public override void Start() {
			base.Start();
			ChangePageLocationMode();
			_dataPageLocationTop.mask.enabled = false;
			_dataPageLocationTop.maskSprite.alpha = 0f;
			switch ((TransitMode)(int)mpb.ed.transitParam.to)
			{
			// Entering a setting mode stops any open connection, discards the stored leave cause
			// and clears isFailed, so a failure from an earlier room is not handled again here.
			case TransitMode.Location_Top_mission_Host_Setting:
			case TransitMode.Location_Top_mission_Guest_Setting:
			case TransitMode.Location_Top_mission_Guest_mode_Setting:
				{
					SingleObject<MultiplayManager>.instance.ConnectStop();
					SingleObject<MultiplayManager>.instance.GetAndResetLeaveCause();
					SingleObject<MultiplayManager>.instance.isFailed = false;
				}
				break;
			}
			StartMultiMode();
			SetDropRate();

			// The panel starts non-static; from then on, the roll list's item callback requests
			// whatever static state it reports, applied after a two-frame delay.
			RequestWidgetsAreStatic(false);
			_dataPageLocationTop.rollListAdviser.SetItemCallback((isStatic) =>
				RequestWidgetsAreStatic(isStatic, 2));
		}

		public override void End() {
			base.End();
			_dataPageLocationTop.mask.enabled = false;
			_dataPageLocationTop.maskSprite.alpha = 0f;
		}

		/// <summary>
		/// Resets the per-visit flags and points the roll list at the current mission team, e.g.
		/// team number 1 is index 0. For host standby the start button is enabled only with two or
		/// more players in the room; for solo setting it is always enabled and the friend list type
		/// is set to friend selection. Clipping mode is Base for standby and multiplayer
		/// sub-mission targets, None otherwise.
		/// </summary>
		private void StartMultiMode() {
			mpb.um.isChangePlayerList = false;
			mpb.um.isClickStandbyOk = false;
			isCreateRoom = false;
			toStandby = false;
			doReload = false;

			int defaultIndex = mpb.ed.getCurrentMissionTeamNo - 1;
			_dataPageLocationTop.rollListAdviser.Initialize(defaultIndex);

			var transitMode = (TransitMode)(int)mpb.ed.transitParam.to;
			switch (transitMode) {
			case TransitMode.Location_Top_mission_Host_standby:
				SetMissionStartButtonActive((SingleObject<MultiplayManager>.instance.PlayerCountInRoom >= 2));
				_dataPageLocationTop.clippingPanel.ChangeMode(UniversalClippingPanel.Mode.Base);
				break;
			case TransitMode.Location_Top_mission_Guest_standby:
			case TransitMode.Location_Top_mission_Guest_mode_standby:
			case TransitMode.Location_SubMission_Mission_Host:
			case TransitMode.Location_SubMission_Mission_Guest:
			case TransitMode.Location_SubMission_Mission_Guest_mode:
				_dataPageLocationTop.clippingPanel.ChangeMode(UniversalClippingPanel.Mode.Base);
				break;
			case TransitMode.Location_Top_mission_Solo_Setting:
				mpb.ed.friendListType = ExternalData.FriendListType.FriendSelect;
				SetMissionStartButtonActive(true);
				_dataPageLocationTop.clippingPanel.ChangeMode(UniversalClippingPanel.Mode.None);
				break;
			default:
				_dataPageLocationTop.clippingPanel.ChangeMode(UniversalClippingPanel.Mode.None);
				break;
			}
		}

		/// <summary>
		/// On the frame the page turns on, beforeMemberCount is set to 0, so the first host reload
		/// compares the room size against zero.
		/// </summary>
		public override void Update() {
			UpdateWidgetsAreStatic();
			base.Update();
			if (isOnChanged && isOn) {
				_dataPageLocationTop.beforeMemberCount = 0;
			}
			if (isTweensOnChanged && !isTweensOn()) {
			}

			// Targets not listed here, such as Location_Top or the change-position modes, do no
			// per-frame work.
			switch ((TransitMode)(int)mpb.ed.transitParam.to) {
			// Solo and host setting recompute the drop rate only when the team number changes;
			// host setting also refreshes the ID and password every frame and drives room
			// creation.
			case TransitMode.Location_Top_mission_Solo_Setting:
				if (currentTeamNo != mpb.ed.getCurrentMissionTeamNo) {
					currentTeamNo = mpb.ed.getCurrentMissionTeamNo;
					SetDropRate();
				}
				break;
			case TransitMode.Location_Top_mission_Host_Setting:
				if(currentTeamNo != mpb.ed.getCurrentMissionTeamNo) {
					currentTeamNo = mpb.ed.getCurrentMissionTeamNo;
					SetDropRate();
				}
				SetIdAndPass(true);
				UpdateSettingHost();
				break;
			// Guest setting modes handle joining through a mail invite and recompute the drop rate
			// every frame.
			case TransitMode.Location_Top_mission_Guest_Setting:
			case TransitMode.Location_Top_mission_Guest_mode_Setting:
				UpdateSettingGuest();
				SetDropRate();
				break;
			// Standby modes poll the room and recompute the drop rate every frame; the guest
			// variant first checks whether the mission should start.
			case TransitMode.Location_Top_mission_Host_standby:
				UpdateStandby();
				SetDropRate();
				break;
			case TransitMode.Location_Top_mission_Guest_standby:
			case TransitMode.Location_Top_mission_Guest_mode_standby:
				UpdateStandbyGuest();
				SetDropRate();
				break;
			}
		}

		/// <summary>
		/// Covers every top, change-position, standby and sub-mission mode, so this page stays
		/// matched while the change-position and sub-mission pages are on.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode) {
			return transitMode == TransitMode.Location_Top
				|| transitMode == TransitMode.Location_Top_mission_Solo_Setting
				|| transitMode == TransitMode.Location_Top_mission_Host_Setting
				|| transitMode == TransitMode.Location_Top_mission_Guest_Setting
				|| transitMode == TransitMode.Location_Top_mission_Guest_mode_Setting
				|| transitMode == TransitMode.Location_Top_mission_Host_standby
				|| transitMode == TransitMode.Location_Top_mission_Guest_standby
				|| transitMode == TransitMode.Location_Top_mission_Guest_mode_standby
				|| transitMode == TransitMode.Location_Top_ChangePosition
				|| transitMode == TransitMode.Location_Top_ChangePosition_mission_Solo_Setting
				|| transitMode == TransitMode.Location_Top_ChangePosition_mission_Host_Setting
				|| transitMode == TransitMode.Location_Top_ChangePosition_mission_Guest_Setting
				|| transitMode == TransitMode.Location_Top_ChangePosition_mission_Guest_mode_Setting
				|| transitMode == TransitMode.Location_Top_mission_Host_standby
				|| transitMode == TransitMode.Location_Top_mission_Guest_standby
				|| transitMode == TransitMode.Location_Top_mission_Guest_mode_standby
				|| transitMode == TransitMode.Location_SubMission
				|| transitMode == TransitMode.Location_SubMission_Mission_Solo
				|| transitMode == TransitMode.Location_SubMission_Mission_Host
				|| transitMode == TransitMode.Location_SubMission_Mission_Guest_mode
					|| TransitMode.Location_SubMission_Mission_Guest == transitMode;
		}

		/// <summary>
		/// Turning static off takes effect at once; turning it on waits delay frames, counted down
		/// by UpdateWidgetsAreStatic. A request with isStatic false stores a delay of 0, so nothing
		/// is applied later and the panel stays non-static.
		/// </summary>
		private void RequestWidgetsAreStatic(bool isStatic, int delay = 0) {
			// WidgetsAreStaticの切り替わった直後はセーフエリアを取れないので、一瞬解除して計算させる
			_dataPageLocationTop.rollListAdviser.panel.widgetsAreStatic = false;
			widgetsAreStatic = isStatic;
			widgetsAreStaticDelay = (isStatic ? delay : 0);
		}
		/// <summary>
		/// Counts down the delay and applies the stored flag on the frame it reaches zero, so a
		/// delay of 2 applies on the second Update after the request. When the base's prevTween
		/// differs from the current tween activity, it requests static while a tween is active and
		/// non-static otherwise, again with a two-frame delay.
		/// </summary>
		private void UpdateWidgetsAreStatic() {
			if (widgetsAreStaticDelay > 0) {
				if (--widgetsAreStaticDelay == 0) {
					_dataPageLocationTop.rollListAdviser.panel.widgetsAreStatic = widgetsAreStatic;
				}
			}
			if (prevTween != isTweenActive()) {
				RequestWidgetsAreStatic(isTweenActive(), 2);
			}
		}

		/// <summary>
		/// Sets the location tab to Parameter, refreshes the tabs and then, with the roll list
		/// panel disabled, sets up the current top mode: scroll offset, deck types, whether the
		/// roll list can be dragged, room info, button row, stage info and helper info. Each
		/// change-position mode mirrors its normal mode but locks the roll list and shows the
		/// decision button. The panel is enabled again at the end.
		/// </summary>
		public void ChangePageLocationMode() {
			mpb.ed.tabItemTypeLocation = ExternalData.TabItemTypeLocation.Parameter;
			lpm.SetTabsState();
			_dataPageLocationTop.rollListAdviser.panel.enabled = false;
			switch ((TransitMode)(int)mpb.ed.transitParam.to) {
			// Plain team view: no mission or room info, helper info shown.
			case TransitMode.Location_Top:
				lpm.SetScrollViewY(-40);
				lpm.SetDeckMembers();
				lpm.SetRollListEnable(true);
				_dataPageLocationTop.SetRoomSettingInfo(false);
				_dataPageLocationTop.SetLocationButtonPositions(false, false, false, true, false);
				_dataPageLocationTop.CbsUnitMemberAllChageButton.ChangeGrayOutMode(false);
				SetStageInfo(false);
				SetHelperInfo(true);
				break;
			case TransitMode.Location_Top_ChangePosition:
				lpm.SetScrollViewY(-40);
				lpm.SetDeckMembers();
				lpm.SetRollListEnable(false);
				_dataPageLocationTop.SetRoomSettingInfo(false);
				_dataPageLocationTop.UnitPositionChangeButton.SetActive(true);
				_dataPageLocationTop.SetLocationButtonPositions(false, false, false, true, true);
				_dataPageLocationTop.UnitMemberAllChageButton.SetActive(true);
				SetStageInfo(false);
				SetHelperInfo(true);
				break;
			// Solo setting shows the stage info at y 310 and the solo start button with its
			// stamina cost.
			case TransitMode.Location_Top_mission_Solo_Setting:
				lpm.SetScrollViewY(-50);
				lpm.SetDeckMembers();
				lpm.SetRollListEnable(true);
				_dataPageLocationTop.SetRoomSettingInfo(false);
				_dataPageLocationTop.SetLocationButtonPositions(false, false, true, true, false);
				SetStageInfo(true, 310);
				SetHelperInfo(false);
				break;
			case TransitMode.Location_Top_ChangePosition_mission_Solo_Setting:
				lpm.SetScrollViewY(-50);
				lpm.SetDeckMembers();
				lpm.SetRollListEnable(false);
				_dataPageLocationTop.SetRoomSettingInfo(false);
				_dataPageLocationTop.SetLocationButtonPositions(false, false, true, true, true);
				SetStageInfo(true, 310);
				SetHelperInfo(false);
				break;
			// Host setting resets the multiplayer player list, shows the room info with its
			// setting button and the OK button, and fills in the host's room ID and password.
			case TransitMode.Location_Top_mission_Host_Setting:
				mpb.ed.InitializeMultiPlayerList();
				lpm.SetScrollViewY(-50);
				lpm.SetDeckMembers();
				lpm.SetRollListEnable(true);
				_dataPageLocationTop.SetRoomSettingInfo(true, true, false, 310);
				_dataPageLocationTop.SetLocationButtonPositions(false, true, false, true, false);
				SetStageInfo(false);
				SetIdAndPass(true);
				SetHelperInfo(false);
				break;
			case TransitMode.Location_Top_ChangePosition_mission_Host_Setting:
				mpb.ed.InitializeMultiPlayerList();
				lpm.SetScrollViewY(-50);
				lpm.SetDeckMembers();
				lpm.SetRollListEnable(false);
				_dataPageLocationTop.SetRoomSettingInfo(true, true, false, 310);
				_dataPageLocationTop.SetLocationButtonPositions(false, true, false, true, true);
				SetStageInfo(false);
				SetIdAndPass(true);
				SetHelperInfo(false);
				break;
			// Guest setting shows the OK button but neither room nor stage info.
			case TransitMode.Location_Top_mission_Guest_Setting:
			case TransitMode.Location_Top_mission_Guest_mode_Setting:
				lpm.SetScrollViewY(0);
				lpm.SetDeckMembers();
				lpm.SetRollListEnable(true);
				_dataPageLocationTop.SetRoomSettingInfo(false);
				_dataPageLocationTop.SetLocationButtonPositions(false, true, false, true, false);
				SetStageInfo(false);
				SetHelperInfo(false);
				break;
			case TransitMode.Location_Top_ChangePosition_mission_Guest_Setting:
			case TransitMode.Location_Top_ChangePosition_mission_Guest_mode_Setting:
				lpm.SetScrollViewY(0);
				lpm.SetDeckMembers();
				lpm.SetRollListEnable(false);
				_dataPageLocationTop.SetRoomSettingInfo(false);
				_dataPageLocationTop.SetLocationButtonPositions(false, true, false, true, true);
				SetStageInfo(false);
				SetHelperInfo(false);
				break;
			// Host standby switches the decks to the multiplayer display, locks the roll list,
			// shows room info lower at y 230 with the mail button, the multi start button, and
			// stage info at y 328.
			case TransitMode.Location_Top_mission_Host_standby:
				lpm.SetScrollViewY(-140);
				lpm.SetMultiStanByTeam();
				lpm.SetRollListEnable(false);
				_dataPageLocationTop.SetRoomSettingInfo(true, false, true, 230);
				_dataPageLocationTop.SetLocationButtonPositions(true, false, true, false, false);
				SetStageInfo(true, 328);
				SetIdAndPass(true);
				SetHelperInfo(false);
				break;
			// Guest standby matches host standby without the mail and start buttons;
			// SetIdAndPass(false) takes the ID and password from the joined lobby and room.
			case TransitMode.Location_Top_mission_Guest_standby:
			case TransitMode.Location_Top_mission_Guest_mode_standby:
				lpm.SetScrollViewY(-140);
				lpm.SetMultiStanByTeam();
				lpm.SetRollListEnable(false);
				_dataPageLocationTop.SetRoomSettingInfo(true, false, false, 230);
				_dataPageLocationTop.SetLocationButtonPositions(true, false, false, false, false);
				SetStageInfo(true, 328);
				SetIdAndPass(false);
				SetHelperInfo(false);
				break;
			}
			_dataPageLocationTop.rollListAdviser.panel.enabled = true;
		}

		/// <summary>
		/// Shows or hides the stage info and sub-mission button together and, when shown, moves
		/// both to posY. For guest standby the selected mission is first rebuilt from the current
		/// room: the room info parsed from the room name gives stage and mission ids, whose stage
		/// and mission data are then written into userInfo.selectMissionData.
		/// </summary>
		private void SetStageInfo(bool _isStageInfo, float posY = 0) {
			_dataPageLocationTop.StageInfo.SetActive(_isStageInfo);
			_dataPageLocationTop.SubMissionButton.SetActive(_isStageInfo);

			if (!_isStageInfo) return;

			if (mpb.ed.transitParam.to == (uint)TransitMode.Location_Top_mission_Guest_standby ||
	    	    mpb.ed.transitParam.to == (uint)TransitMode.Location_Top_mission_Guest_mode_standby)
			{
				MultiplayManager.RoomInfoData roomInfo = new MultiplayManager.RoomInfoData();
				MultiplayManager.GetRoomInfoDataFromName(SingleObject<MultiplayManager>.instance.CurrentRoom.Name, roomInfo);
				GameConfig.StageCategory stageCategory = mpb.ed.GetStageCategoryId(roomInfo.stageId);
				StageData stageData = mpb.ed.GetStageData(stageCategory, roomInfo.stageId);
				MissionInfo missionInfo = mpb.ed.GetMissionInfo(roomInfo.missionId);
				mpb.ed.userInfo.selectMissionData.SetStageData(
				roomInfo.stageId,
				stageData.publicID,
				stageData.name,
				mpb.ed.GetLanguageData(stageData.langStageNameId),
				stageCategory);
				mpb.ed.userInfo.selectMissionData.SetMissionData(
				(int)roomInfo.missionId,
				mpb.ed.IsMissionClear(roomInfo.missionId),
				stageData.publicID,
				mpb.ed.GetLanguageData(missionInfo.langMissionTitleId),
				mpb.ed.GetSubMissionProgress(roomInfo.missionId),
				false);
			}
			
			_dataPageLocationTop.CreateMissionListItemObject(mpb.ed.userInfo.selectMissionData, posY);
			Vector3 subV = _dataPageLocationTop.SubMissionButton.transform.localPosition;
			subV.y = posY;
			_dataPageLocationTop.SubMissionButton.transform.localPosition = subV;
		}

		/// <summary>
		/// Host: with no room both fields show "-", and the password also shows "-" unless a
		/// password is set; a null roomSetting leaves both empty. Guest: a lobby ID starting with
		/// an underscore, or an empty password, shows "-". Last, any room ID with an underscore
		/// anywhere shows "-", e.g. "ab_1" becomes "-".
		/// </summary>
		private void SetIdAndPass(bool isHost) {
			string roomId = string.Empty;
			string password = string.Empty;

			if (isHost) {
				RoomSettingData roomSetting = lpm.ed.userInfo.roomSetting;
				if (roomSetting != null) {
					roomId = (!roomSetting.isRoom ? "-" : roomSetting.roomId);
					password = (!(roomSetting.isPassword && roomSetting.isRoom) ? "-" : roomSetting.password);
				}
			}
			else {
				roomId = (SingleObject<MultiplayManager>.instance.LobbyId.IndexOf("_") == 0) ? "-" : SingleObject<MultiplayManager>.instance.LobbyId;
				password = (SingleObject<MultiplayManager>.instance.RoomPassword == string.Empty) ? "-" : SingleObject<MultiplayManager>.instance.RoomPassword;
			}

			_dataPageLocationTop.RoomIdValue.text = (roomId.IndexOf("_") >= 0) ? "-" : roomId;
			_dataPageLocationTop.PasswordValue.text = password;
		}

		/// <summary>
		/// Enables or greys out both start buttons at once: colliders follow _enabled, sprites and
		/// textures are gray when disabled and white when enabled, and the solo stamina labels
		/// change through SetLabelActive.
		/// </summary>
		public void SetMissionStartButtonActive(bool _enabled){
			_dataPageLocationTop.MsbsMissionStartButtonMulti.collider.enabled = _enabled;
			_dataPageLocationTop.MsbsMissionStartButtonMulti.bg.color = !_enabled ? Color.gray : Color.white;
			_dataPageLocationTop.MsbsMissionStartButtonMulti.stringTexture.color = !_enabled ? Color.gray : Color.white;

			_dataPageLocationTop.MsbsMissionStartButtonSolo.collider.enabled = _enabled;
			_dataPageLocationTop.MsbsMissionStartButtonSolo.bg.color = !_enabled ? Color.gray : Color.white;
			_dataPageLocationTop.MsbsMissionStartButtonSolo.stringTexture.color = !_enabled ? Color.gray : Color.white;
			_dataPageLocationTop.MsbsMissionStartButtonSolo.staminaIcon.color = !_enabled ? Color.gray : Color.white;

			SetLabelActive(_dataPageLocationTop.MsbsMissionStartButtonSolo.staminaValue, _enabled);
			SetLabelActive(_dataPageLocationTop.MsbsMissionStartButtonSolo.staminaLabel, _enabled);
		}

		/// <summary>
		/// Both states keep a black Outline8 effect; disabled uses gray text with an effect
		/// distance of 1, enabled uses white text with a distance of 2.
		/// </summary>
		private void SetLabelActive(UILabel label, bool _enabled) {
			if (!_enabled) {
				label.color = Color.gray;
				label.effectStyle = UILabel.Effect.Outline8;
				label.effectColor = new Color(0, 0, 0);
				label.effectDistance = new Vector2(1, 1);
			}
			else {
				label.color = Color.white;
				label.effectStyle = UILabel.Effect.Outline8;
				label.effectColor = new Color(0, 0, 0);
				label.effectDistance = new Vector2(2, 2);
			}
		}

		/// <summary>
		/// Shows the luck drop rate box. It hides the box when the mission's drop-complete data
		/// lists no luck rewards; otherwise it combines the mission's base rate with the team's
		/// luck bonus, formats the result and places the box by transit target.
		/// </summary>
		private void SetDropRate() {
			var missionInfo = mpb.ed.GetMissionInfo(mpb.ed.missionId);
			// A missing missionInfo or missionDropComplete does not hide the box; it only leaves
			// the base rate at 0.
			if (missionInfo != null && missionInfo.missionDropComplete != null && missionInfo.missionDropComplete.luckDropRewards.Count == 0) {
				_dataPageLocationTop.dropRateSolo.SetActive(false);
				return;
			}

			int luckDropRate = 0;
			// Guest_Setting and its change-position twin pass a base rate of 0 to
			// GetTotalLuckDropRate; the Guest_mode setting targets take the mission's base rate
			// like the others.
			switch ((TransitMode)(int)mpb.ed.transitParam.to) {
			case TransitMode.Location_Top_mission_Guest_Setting:
			case TransitMode.Location_Top_ChangePosition_mission_Guest_Setting:
				break;
			default:
				if (missionInfo != null && missionInfo.missionDropComplete != null) {
					// This reads missionDropComplete only when it exists, as line 737 does.
					luckDropRate = missionInfo.missionDropComplete.luckDropRate;
				}
				break;
			}
			int currentLuckDropRate = GetCurrentLuckDropRate();
			int totalLuckDropRate = mpb.ed.GetTotalLuckDropRate(luckDropRate, currentLuckDropRate);
			// The total is in tenths of a percent: 125 gives 125 % 10 = 5, so one decimal and
			// "12.5%"; 120 gives "12%".
			bool value0 = (totalLuckDropRate % 10 == 0);
			string dropRate = string.Format((!value0) ? "{0:f1}%" : "{0:f0}%", totalLuckDropRate / 10.0f);

			// The box sprite is one of two sprite types, chosen by whether drop_luck_flag is set
			// in the mission's drop-complete data; missing data counts as not set.
			int dropCompleteFlag = 0;
			ExternalData.DropCompleteData dropCompleteData = mpb.ed.GetMissionDropCompleteData(mpb.ed.missionId);
			if (dropCompleteData != null) {
				dropCompleteFlag = ((!dropCompleteData.drop_luck_flag) ? 0 : 1);
			}
			bool isClear = (dropCompleteFlag == 1);

			// Solo and host setting plus solo sub-mission targets use the standard position, guest
			// settings the guest position, and standby or multiplayer sub-mission targets the
			// multi position; any other target, such as Location_Top, hides the box.
			switch ((TransitMode)(int)mpb.ed.transitParam.to) {
			case TransitMode.Location_Top_mission_Solo_Setting:
			case TransitMode.Location_Top_mission_Host_Setting:
			case TransitMode.Location_Top_ChangePosition_mission_Solo_Setting:
			case TransitMode.Location_Top_ChangePosition_mission_Host_Setting:
			case TransitMode.Location_SubMission:
			case TransitMode.Location_SubMission_Mission_Solo:
				_dataPageLocationTop.dropRateSolo.SetActive(true);
				_dataPageLocationTop.dropRateSolo.transform.localPosition =  GameConfig.DROP_RATE_POSITION;
				_dataPageLocationTop.dropRateSoloValue.text = dropRate;
				_dataPageLocationTop.dropRateSoloBoxSprite.spriteName = GameConfig.dropCompleteSpriteName[(GameConfig.DropCompleteSpriteType)((!isClear) ? 8 : 7)];
				_dataPageLocationTop.dropRateSoloBoxSprite.MakePixelPerfect();
				break;
			case TransitMode.Location_Top_mission_Guest_Setting:
			case TransitMode.Location_Top_mission_Guest_mode_Setting:
			case TransitMode.Location_Top_ChangePosition_mission_Guest_Setting:
			case TransitMode.Location_Top_ChangePosition_mission_Guest_mode_Setting:
				_dataPageLocationTop.dropRateSolo.SetActive(true);
				_dataPageLocationTop.dropRateSolo.transform.localPosition = GameConfig.DROP_RATE_POSITION_GUEST;
				_dataPageLocationTop.dropRateSoloValue.text = dropRate;
				_dataPageLocationTop.dropRateSoloBoxSprite.spriteName = GameConfig.dropCompleteSpriteName[(GameConfig.DropCompleteSpriteType)((!isClear) ? 8 : 7)];
				_dataPageLocationTop.dropRateSoloBoxSprite.MakePixelPerfect();
				break;
			case TransitMode.Location_Top_mission_Host_standby:
			case TransitMode.Location_Top_mission_Guest_standby:
			case TransitMode.Location_Top_mission_Guest_mode_standby:
			case TransitMode.Location_SubMission_Mission_Host:
			case TransitMode.Location_SubMission_Mission_Guest:
			case TransitMode.Location_SubMission_Mission_Guest_mode:
				_dataPageLocationTop.dropRateSolo.SetActive(true);
				_dataPageLocationTop.dropRateSolo.transform.localPosition = GameConfig.DROP_RATE_POSITION_MULTI;
				_dataPageLocationTop.dropRateSoloValue.text = dropRate;
				_dataPageLocationTop.dropRateSoloBoxSprite.spriteName = GameConfig.dropCompleteSpriteName[(GameConfig.DropCompleteSpriteType)((!isClear) ? 8 : 7)];
				_dataPageLocationTop.dropRateSoloBoxSprite.MakePixelPerfect();
				break;
			default:
				_dataPageLocationTop.dropRateSolo.SetActive(false);
				break;
			}
		}

		/// <summary>
		/// Sums ExternalData.GetLuckDropRate over every luck value the current team reports for
		/// this transit target; an empty team gives 0.
		/// </summary>
		private int GetCurrentLuckDropRate() {
			int num = 0;
			Dictionary<string, uint> currentTeamLucks = mpb.ed.GetCurrentTeamLucks((TransitMode)(int)mpb.ed.transitParam.to);
			foreach (uint num2 in currentTeamLucks.Values) {
				num += ExternalData.GetLuckDropRate(num2);
			}
			return num;
		}

		/// <summary>
		/// Shows the helper panel only when asked. The icon and its texture are created the first
		/// time, and the unit data is applied again only when the helper's chara_id differs from
		/// the one last shown.
		/// </summary>
		private void SetHelperInfo(bool isEnabled) {
			_dataPageLocationTop.helperInfo.SetActive(isEnabled);
			if(!isEnabled) return;

			if (helperUnitIcon == null) {
				helperUnitIcon = ResourceManager.CreateObject<UnitIconBase>(_dataPageLocationTop.unitIconPrefab, _dataPageLocationTop.helperIconAnchor);
				helperUnitIcon.iconTexture = ResourceManager.CreateObject<UITexture>(_dataPageLocationTop.unitIconTexturePrefab, helperUnitIcon.transform);
			}

			var helper = mpb.ed.getHelperCharaData;
			if (helper.chara_id != helperUnitId) {
				helperUnitIcon.EditUnitData(true, true, false, helper, false, false, InfiniteScrollItemBase.SortType.None, null, null,1,false,true,-1);
				helperUnitId = helper.chara_id;
			}
		}

		/// <summary>
		/// Guest setting poll, active only when the connection was started from a mail. A set
		/// isFailed just resets the caller to Default, which ends this poll. Once the player has
		/// pressed standby OK, CheckConnectMulti must pass; it is given a callback that loads the
		/// home scene.
		/// </summary>
		public void UpdateSettingGuest() {
			if (SingleObject<MultiplayManager>.instance.connectCaller != MultiplayManager.CallerType.Mail) return;

			if (SingleObject<MultiplayManager>.instance.isFailed) {
				SingleObject<MultiplayManager>.instance.connectCaller = MultiplayManager.CallerType.Default;
				return;
			}
			if (mpb.um.isClickStandbyOk && !mpb.um.CheckConnectMulti(() => {
				mpb.sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
			}, true)) {
				return;
			}

			// In the lobby, once CheckRoomList passes, it looks for the room whose player_id
			// matches the mail's partner and joins it with the mail's room password. A failed join
			// stops the connection and reports the stored leave cause; no match stops it and
			// reports NotExist.
			if (SingleObject<MultiplayManager>.instance.CurrentPlayerState == MultiplayPlayer.ActionStateCode.InLobby) {
				if (mpb.um.CheckRoomList(() => {
					mpb.sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
					SingleObject<MultiplayManager>.instance.ConnectStop();
				})) {
					MailData selectMailData = mpb.ed.selectMailData;
					ulong playerId = selectMailData.partner_player_id;

					Dictionary<string, ExitGames.Client.Photon.LoadBalancing.RoomInfo> roomInfoList = SingleObject<MultiplayManager>.instance.RoomInfoList;
					bool isFind = false;
					MultiplayManager.RoomInfoData roomData;
					foreach (ExitGames.Client.Photon.LoadBalancing.RoomInfo info in roomInfoList.Values) {
						roomData = MultiplayManager.GetRoomInfoData(info);
						if (roomData.player_id == playerId) {
							isFind = true;
							if (SingleObject<MultiplayManager>.instance.JoinRoom(info, selectMailData.room_pass)) {
								SingleObject<CommonManager>.instance.ConnectOpen();
							}
							else {
								SingleObject<MultiplayManager>.instance.ConnectStop();
								mpb.um.FailedJoinRoom(SingleObject<MultiplayManager>.instance.GetAndResetLeaveCause());
							}
						}
					}
					if (!isFind) {
						SingleObject<MultiplayManager>.instance.ConnectStop();
						mpb.um.FailedJoinRoom(MultiplayClient.LeaveCause.NotExist);
					}
				}
				return;
			}

			// Outside the lobby, when um allows the move to guest standby, the caller is reset and
			// the page re-enters through the reload page.
			if (mpb.um.IsTransitToGuestStandby()) {
				SingleObject<MultiplayManager>.instance.connectCaller = MultiplayManager.CallerType.Default;
				lpm.ReloadLocationTop(TransitMode.Location_Top_mission_Guest_standby);
			}
		}

		/// <summary>
		/// Host setting poll. It waits for standby OK, no recorded failure and a passing connection
		/// check. In the lobby it creates the room once, with a password only when both isRoom and
		/// isPassword are set, plus rank, frame, a clone of the team leader's data and the selected
		/// stage and mission. A failed create, or still being in the lobby after a successful one,
		/// reports failure, and StartMultiMode clears isClickStandbyOk, so nothing more happens
		/// until OK is pressed again.
		/// </summary>
		public void UpdateSettingHost() {
			if (!mpb.um.isClickStandbyOk) return;
			if (SingleObject<MultiplayManager>.instance.isFailed) return;
			if (!mpb.um.CheckConnectMulti()) return;

			if (SingleObject<MultiplayManager>.instance.CurrentPlayerState == MultiplayPlayer.ActionStateCode.InLobby) {
				if (!isCreateRoom) {
					string password = (!(lpm.ed.userInfo.roomSetting.isRoom && lpm.ed.userInfo.roomSetting.isPassword)) ? string.Empty : lpm.ed.userInfo.roomSetting.password;
					uint rank = lpm.ed.getPlayerRank;
					uint frameId = lpm.ed.getFrameInfoData.frame_id;
					Net.CharaData charaData = lpm.ed.getCurrentTeamLeaderData.Clone;
					if (SingleObject<MultiplayManager>.instance.CreateRoom(rank, charaData, 3, password, lpm.ed.userInfo.roomSetting.comment, lpm.ed.stageId, lpm.ed.stageTypeIndex, lpm.ed.missionId, frameId, lpm.ed.getTeamTrendPoint, charaData.grade)) {
						lpm.ed.userInfo.selectMissionData.InitInvitedFriends();
						isCreateRoom = true;
					}
					else {
						mpb.um.FailedCreateRoom();
						StartMultiMode();
					}
				}
				else {
					isCreateRoom = false;
					mpb.um.FailedCreateRoom();
					StartMultiMode();
				}
			}
			else if (SingleObject<MultiplayManager>.instance.CurrentPlayerState == MultiplayPlayer.ActionStateCode.Entered && !toStandby) {
				toStandby = true;
				if (cm.pageManager.pageConnecting.isOn)
					cm.ConnectClose();
				switch (mpb.ed.GetMissionPlayMode()) {
				case ExternalData.MissionPlayMode.None:
					lpm.ReloadLocationTop(TransitMode.Location_Top);
					break;
				case ExternalData.MissionPlayMode.Solo:
					lpm.ReloadLocationTop(TransitMode.Location_Top_mission_Solo_Setting);
					break;
				case ExternalData.MissionPlayMode.MultiHost:
					lpm.ReloadLocationTop(TransitMode.Location_Top_mission_Host_standby);
					break;
				case ExternalData.MissionPlayMode.MultiGuest:
					// A guest picks between the plain and mode standby by comparing the raw
					// transit target with a fixed value.
					if (mpb.ed.transitParam.to == 1503) {
						lpm.ReloadLocationTop(TransitMode.Location_Top_mission_Guest_standby);
					}
					else {
						lpm.ReloadLocationTop(TransitMode.Location_Top_mission_Guest_mode_standby);
					}
					break;
				}
			}
		}

		/// <summary>
		/// Guest standby: a true CheckReceiveMissionDataGuest starts the mission; otherwise the
		/// shared standby poll runs.
		/// </summary>
		private void UpdateStandbyGuest() {
			if (mpb.um.CheckReceiveMissionDataGuest()) {
				lpm.OnClickMissionStartButton();
			}
			else {
				UpdateStandby();
			}
		}

		/// <summary>
		/// Standby poll. It stops while a reload is pending, while disconnected, and when
		/// CheckLeaveRoom has moved to a failure page. Otherwise it compares the multiplayer name
		/// list with the current deck row by row, stores the new list in the deck, and reloads when
		/// any name differed.
		/// </summary>
		private void UpdateStandby() {
			if (doReload) return;
			if (CheckDisconnect()) return;
			if (!CheckLeaveRoom()) {
				// The current team number picks the deck, e.g. team 2 uses locationDecks[1]; the
				// comparison needs the client's indexed players and a master player to exist.
				int roomIndex = lpm.ed.getCurrentMissionTeamNo - 1;
				int num = 0;
				List<PlayerData> multiPlayerNameList = lpm.ed.getMultiPlayerNameList;

				if (SingleObject<MultiplayManager>.instance.Client.IndexedPlayers != null && SingleObject<MultiplayManager>.instance.MasterPlayer != null) {
					LocationDeck deck = lpm.locationDecks[roomIndex];
					for (int n = 0; n < deck.playerDatas.Count; n++) {
						// The row comparison runs only when the list's first row names the room
						// master (the host's list has come). Until then the loop stops at once and
						// the list is replaced without a reload; the list that comes after the page
						// was drawn differs from the deck and reloads it.
						if (n == 0 && multiPlayerNameList[n].player_name != SingleObject<MultiplayManager>.instance.MasterPlayer.Name) {
							break;
						}
						if (multiPlayerNameList[n].player_name != deck.playerDatas[n].player_name) {
							doReload = true;
						}
						if (multiPlayerNameList[n].player_name != "-") {
							num++;
						}
					}
					deck.playerDatas = multiPlayerNameList;
				}

				// isChangePlayerList and doReload are cleared once the reload has run, so the next
				// frame compares against the list just stored.
				if (doReload) {
					mpb.um.isChangePlayerList = false;
					ReloadLocationTop();
					doReload = false;
				}
			}
		}

		/// <summary>
		/// For a host it vibrates and plays the join sound only when the room has more players than
		/// at the last reload, e.g. 1 to 2 but not 2 to 2 or 3 to 2; it then stores the count and
		/// enables the start button from two players up. Every caller then gets the standby team
		/// display and a new drop rate.
		/// </summary>
		private void ReloadLocationTop() {
			if (mpb.ed.GetMissionPlayMode() == ExternalData.MissionPlayMode.MultiHost) {
				int memberCount = SingleObject<MultiplayManager>.instance.PlayerCountInRoom;
				if (memberCount > _dataPageLocationTop.beforeMemberCount) {
					Handheld.Vibrate();
					SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MULTI_ADD_MEMBER_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
				}
				_dataPageLocationTop.beforeMemberCount = memberCount;

				SetMissionStartButtonActive((SingleObject<MultiplayManager>.instance.PlayerCountInRoom >= 2));
			}

			lpm.SetMultiStanByTeam();
			SetDropRate();
		}

		/// <summary>
		/// Returns true while disconnected, which pauses standby polling. The first disconnected
		/// frame stores the tick; once more than 16000 ms of TickCount have passed, it moves to the
		/// connect-out page and sets isFailed. Any connected frame resets the tick to 0.
		/// </summary>
		public bool CheckDisconnect() {
			if (SingleObject<MultiplayManager>.instance.CurrentPlayerState == MultiplayPlayer.ActionStateCode.Disconnect) {
				if (disconnectTick == 0) {
					disconnectTick = System.Environment.TickCount;
				}
				if (System.Environment.TickCount - disconnectTick > 16000) {
					mpb.sm.TransitTo(TransitMode.Location_ConnectOut);
					SingleObject<MultiplayManager>.instance.isFailed = true;
				}
				return true;
			}
			disconnectTick = 0;
			return false;
		}

		/// <summary>
		/// Acts only when no failure is recorded and the player is not in the room. In a
		/// disconnected, connecting or entering state left for a cause other than MySelf, it moves
		/// to the connect-out page; otherwise a Deleted cause opens the guest break-up page, and a
		/// Kicked cause stores the current mode in um.atKicked and opens the kick-out page, both
		/// stopping the connection. Each path sets isFailed, so later calls return false at once.
		/// </summary>
		public bool CheckLeaveRoom() {
			if (!SingleObject<MultiplayManager>.instance.isFailed && SingleObject<MultiplayManager>.instance.CurrentPlayerState != MultiplayPlayer.ActionStateCode.Entered) {
				if (SingleObject<MultiplayManager>.instance.CurrentPlayerState == MultiplayPlayer.ActionStateCode.Disconnect
					|| SingleObject<MultiplayManager>.instance.CurrentPlayerState == MultiplayPlayer.ActionStateCode.Connecting
					|| SingleObject<MultiplayManager>.instance.CurrentPlayerState == MultiplayPlayer.ActionStateCode.Entering) {
					if (SingleObject<MultiplayManager>.instance.LastLeaveCause != MultiplayClient.LeaveCause.MySelf) {
						mpb.sm.TransitTo(TransitMode.Location_ConnectOut);
						SingleObject<MultiplayManager>.instance.isFailed = true;
						return true;
					}
				}
				switch (SingleObject<MultiplayManager>.instance.LastLeaveCause) {
				case MultiplayClient.LeaveCause.Deleted:
					mpb.sm.TransitTo(TransitMode.Location_GuestRoomBreakUp);
					SingleObject<MultiplayManager>.instance.ConnectStop();
					SingleObject<MultiplayManager>.instance.isFailed = true;
					return true;
				case MultiplayClient.LeaveCause.Kicked:
					mpb.um.atKicked = (TransitMode)(int)lpm.ed.transitParam.to;
					mpb.sm.TransitTo(TransitMode.Location_Kickout);
					SingleObject<MultiplayManager>.instance.ConnectStop();
					SingleObject<MultiplayManager>.instance.isFailed = true;
					return true;
				}
			}
			return false;
		}
	}

	[System.Serializable]
	public class PageLocationTopChangePosition : PageBase {
		public PageLocationTopChangePosition(ManagerPageBase mpb, Transform root)
			: base(mpb, root) { }
		private DataPageLocationTop _dataPageLocationTop { get { return lpm.dataPageLocationTop; } }

		public override void Start() {
			base.Start();
			lpm.SetDeckMemberSingle(true);
			_dataPageLocationTop.mask.enabled = true;
			_dataPageLocationTop.maskSprite.alpha = 0.5f;
		}

		public override void End() {
			base.End();
		}

		public override void Update() {
			base.Update();
			if (isOnChanged && isOn) {
			}
			if (isTweensOnChanged && !isTweensOn()) {
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return transitMode == TransitMode.Location_Top_ChangePosition
				|| transitMode == TransitMode.Location_Top_ChangePosition_mission_Solo_Setting
				|| transitMode == TransitMode.Location_Top_ChangePosition_mission_Host_Setting
				|| transitMode == TransitMode.Location_Top_ChangePosition_mission_Guest_Setting
					|| TransitMode.Location_Top_ChangePosition_mission_Guest_mode_Setting == transitMode;
		}

		/// <summary>
		/// Opening goes to the reload page, which then moves to whatever backTransitMode already
		/// holds.
		/// </summary>
		public void Open() {
			mpb.TransitPage(TransitMode.Location_TopReload);
		}
	}

	[System.Serializable]
	public class PageLocationTopReload : PageBase {
		public PageLocationTopReload(ManagerPageBase mpb, Transform root)
			: base(mpb, root) { }
		private DataPageLocationTop _dataPageLocationTop { get { return lpm.dataPageLocationTop; } }

		public override void Start() {
			base.Start();
		}

		public override void End() {
			base.End();
		}

		public override void Update() {
			base.Update();
			if (isOnChanged && isOn) {
				mpb.sm.TransitTo(lpm.backTransitMode);
			}
			if (isTweensOnChanged && !isTweensOn()) {
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return TransitMode.Location_TopReload == transitMode;
		}

		public void Open(TransitMode _mode) {
			lpm.backTransitMode = _mode;
			mpb.TransitPage(TransitMode.Location_TopReload);
		}
	}

	/// <summary>
	/// One deck per mission team, built in Awake and indexed by team number minus 1.
	/// </summary>
	public List<LocationDeck> locationDecks = new List<LocationDeck>();
	/// <summary>
	/// The three roll-list items created in Awake.
	/// </summary>
	public List<LocationListItem> locationListItems = new List<LocationListItem>();

	public int editTeam;

	public Transform rootPageLocationTop;
	private PageLocationTop pageLocationTop;
	public Transform rootPageLocationTopReload;
	private PageLocationTopReload pageLocationTopReload;

	public Transform rootPageLocationSubMission;
	public DataPageLocationSubMission dataPageSubMission;
	public Transform rootPageLocationHostRoomBreakUp;
	public Transform rootPageLocationGuestRoomBreakUp;
	public Transform rootPageLocationConnectOut;
	public Transform rootPageLocationRoomKickOut;
	public Transform rootPageLocationTopChangePosition;

	/// <summary>
	/// Target for PageLocationTopReload, written by its Open and read on its next Update.
	/// </summary>
	public TransitMode backTransitMode;

	private InputManager _im;

	/// <summary>
	/// Creates the InputManager on first use, or whenever the cached reference tests false, and
	/// caches the instance.
	/// </summary>
	private InputManager im {
		get {
			if (!_im) {
				InputManager.Create();
				_im = InputManager.getInstance;
			}
			return _im;
		}
	}

	public DataPageLocationTop dataPageLocationTop;

	/// <summary>
	/// SetParam registers the scene, then one LocationDeck is made per entry in
	/// u_chara_team_mission, then three list items are placed one itemSize apart along x (0,
	/// itemSize, 2 × itemSize), each told its manager and index.
	/// </summary>
	public override void Awake() {
		base.Awake();
		SetParam(SceneList.SceneLocation);

		for (int i = 0; i < ed.userInfo.playerData.u_chara_team_mission.Count; ++i) {
			locationDecks.Add(new LocationDeck(i));
		}

		for (int i = 0; i < 3; i++) {
			GameObject obj = GameObject.Instantiate(dataPageLocationTop.locationListItemPrefab) as GameObject;
			Transform t = obj.transform;
			t.parent = dataPageLocationTop.locationListContents;
			t.localScale = Vector3.one;
			t.localPosition = new Vector3(i * dataPageLocationTop.rollListAdviser.itemSize, 0);
			LocationListItem item = obj.GetComponent<LocationListItem>();
			item._mpb = this;
			item.itemIndex = i;
			locationListItems.Add(item);
		}
	}

	/// <summary>
	/// Waits frame by frame until common initialization is done, then registers every page; only
	/// the top and reload pages are kept in fields because the manager calls them later. After
	/// isStartDone, the scene fades and the start mode is chosen from the transit parameters with
	/// Location_Top passed in; isReady is set once that transit is requested.
	/// </summary>
	private IEnumerator Start() {
		while (!SceneManager.isInitializeCommon) yield return null;

		pages.AddPage(pageLocationTop = new PageLocationTop(this, rootPageLocationTop));
		pages.AddPage(pageLocationTopReload = new PageLocationTopReload(this, rootPageLocationTopReload));
		pages.AddPage(new PageLocationSubMission(this, rootPageLocationSubMission));
		pages.AddPage(new PageLocationHostRoomBreakUp(this, rootPageLocationHostRoomBreakUp));
		pages.AddPage(new PageLocationGuestRoomBreakUp(this, rootPageLocationGuestRoomBreakUp));
		pages.AddPage(new PageLocationConnectOut(this, rootPageLocationConnectOut));
		pages.AddPage(new PageLocationRoomKickOut(this, rootPageLocationRoomKickOut));
		pages.AddPage(new PageLocationTopChangePosition(this, rootPageLocationTopChangePosition));
		isStartDone = true;

		cm.SceneFadeOut(() => {
			TransitPage(CheckStartTransitMode(TransitMode.Location_Top, ed.transitParam));
			isReady = true;
		});
	}

	/// <summary>
	/// When the object is enabled again after Start finished, the fade and start transit run again;
	/// before that the guards skip it, because Start does the first transit itself.
	/// </summary>
	void OnEnable() {
		if (SceneManager.isInitializeCommon && isStartDone) {
			cm.SceneFadeOut(() => {
				TransitPage(CheckStartTransitMode(TransitMode.Location_Top, ed.transitParam));
				isReady = true;
			});
		}
	}

	/// <summary>
	/// Drags the first selected unit icon: while im.Action is neither Touch nor End it moves by
	/// im.Move with y negated, then is clamped to the area spanned by the current deck's unit
	/// anchors. In change-position modes the icon also gets a Rigidbody without gravity, added only
	/// if none is present. A null first entry is removed, one per frame.
	/// </summary>
	protected override void Update() {
		base.Update();
		// 一番上にあるユニットをドラッグ
		if (ed.GetSelectUnitIconBases.Count > 0) {
			var showingUnit = ed.GetSelectUnitIconBases[0];
			if (showingUnit != null) {
				if (im.Action != InputManager.TouchAction.Touch && im.Action != InputManager.TouchAction.End) {
					showingUnit.cachedTransform.localPosition += new Vector3(im.Move.x, -im.Move.y);
					{
						var pos = showingUnit.transform.position;
						showingUnit.cachedTransform.position = ClipUnitIconPosition(pos);
					}
				}
			
				if (transitMode == TransitMode.Location_Top_ChangePosition
				    || transitMode == TransitMode.Location_Top_ChangePosition_mission_Guest_Setting
				    || transitMode == TransitMode.Location_Top_ChangePosition_mission_Guest_mode_Setting
				    || transitMode == TransitMode.Location_Top_ChangePosition_mission_Host_Setting
				    || transitMode == TransitMode.Location_Top_ChangePosition_mission_Solo_Setting) {
					if (!showingUnit.GetComponent<Rigidbody>()) {
						var rigid = showingUnit.cachedGameObject.AddComponent<Rigidbody>();
						rigid.useGravity = false;
					}
				}
			} else {
				ed.GetSelectUnitIconBases.RemoveAt(0);
			}
		}
	}

	public void SetScrollViewY(float y) {
		dataPageLocationTop.rollListAdviser.SetScrollViewY(y);
	}

	/// <summary>
	/// Sets every deck's type from the transit target: plain, host and guest setting use decks
	/// without the friend, solo modes with the friend, and the multiplayer change-position settings
	/// the standby type; other targets keep their type. The roll list items are then reset.
	/// </summary>
	public void SetDeckMembers() {
		for (int i = 0; i < locationDecks.Count; ++i) {
			switch ((TransitMode)(int)ed.transitParam.to) {
			case TransitMode.Location_Top:
			case TransitMode.Location_Top_mission_Host_Setting:
			case TransitMode.Location_Top_mission_Guest_Setting:
			case TransitMode.Location_Top_mission_Guest_mode_Setting:
			case TransitMode.Location_Top_ChangePosition:
				locationDecks[i].deckType = LocationDeck.DeckType.DeckMembersWithoutFriend;
				continue;
			case TransitMode.Location_Top_mission_Solo_Setting:
			case TransitMode.Location_Top_ChangePosition_mission_Solo_Setting:
				locationDecks[i].deckType = LocationDeck.DeckType.DeckMembersWithFriend;
				continue;
			case TransitMode.Location_Top_ChangePosition_mission_Host_Setting:
			case TransitMode.Location_Top_ChangePosition_mission_Guest_Setting:
			case TransitMode.Location_Top_ChangePosition_mission_Guest_mode_Setting:
				locationDecks[i].deckType = LocationDeck.DeckType.MultiStandby;
				break;
			}
		}
		dataPageLocationTop.rollListAdviser.ResetAllItems();
	}

	/// <summary>
	/// Like SetDeckMembers, except that the multiplayer change-position settings use decks without
	/// the friend and the three standby modes use the standby type.
	/// </summary>
	public void SetDeckMemberSingle(bool _isChangePosition=false) {
		for (int i = 0; i < locationDecks.Count; ++i) {
			switch ((TransitMode)(int)ed.transitParam.to) {
			case TransitMode.Location_Top:
			case TransitMode.Location_Top_mission_Host_Setting:
			case TransitMode.Location_Top_mission_Guest_Setting:
			case TransitMode.Location_Top_mission_Guest_mode_Setting:
			case TransitMode.Location_Top_ChangePosition:
			case TransitMode.Location_Top_ChangePosition_mission_Host_Setting:
			case TransitMode.Location_Top_ChangePosition_mission_Guest_Setting:
			case TransitMode.Location_Top_ChangePosition_mission_Guest_mode_Setting:
				locationDecks[i].deckType = LocationDeck.DeckType.DeckMembersWithoutFriend;
				continue;
			case TransitMode.Location_Top_mission_Solo_Setting:
			case TransitMode.Location_Top_ChangePosition_mission_Solo_Setting:
				locationDecks[i].deckType = LocationDeck.DeckType.DeckMembersWithFriend;
				continue;
			case TransitMode.Location_Top_mission_Host_standby:
			case TransitMode.Location_Top_mission_Guest_standby:
			case TransitMode.Location_Top_mission_Guest_mode_standby:
				locationDecks[i].deckType = LocationDeck.DeckType.MultiStandby;
				break;
			}
		}
		dataPageLocationTop.rollListAdviser.ResetAllItems();
	}

	/// <summary>
	/// Gives every deck the standby type and the list returned by ed.getMultiPlayerNameList, then
	/// resets the roll list items.
	/// </summary>
	public void SetMultiStanByTeam() {
		for (int i = 0; i < locationDecks.Count; ++i) {
			locationDecks[i].deckType = LocationDeck.DeckType.MultiStandby;
			locationDecks[i].playerDatas = ed.getMultiPlayerNameList;
		}
		dataPageLocationTop.rollListAdviser.ResetAllItems();
	}

	/// <summary>
	/// A running tutorial always locks the roll list; otherwise its collider and scroll view follow
	/// the argument.
	/// </summary>
	public void SetRollListEnable(bool _isEnable) {
		if (SingleObject<TutorialManager>.instance.isTutorialPlay)
			_isEnable = false;
		dataPageLocationTop.rollListAdviserCollider.enabled = _isEnable;
		dataPageLocationTop.rollListAdviser.scrollView.GetComponent<UIScrollView>().enabled = _isEnable;
	}

	public void SetTabsState() {
		for (int i = 0; i < locationListItems.Count; ++i) {
			locationListItems[i].UpdateTabType();
		}
	}

	#region On Click

	/// <summary>
	/// Ignored while an achievement telop is reserved; otherwise opens the sub-mission mode
	/// matching the play mode. A guest picks between the two guest modes by comparing the raw
	/// transit target with a fixed value.
	/// </summary>
	public void OnClickSubMissionButton() {
		if (SingleObject<TutorialManager>.instance.IsReserveAchievementTelop()) return;
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		 
		switch (ed.GetMissionPlayMode()) {
		case ExternalData.MissionPlayMode.Solo:
			sm.TransitTo(TransitMode.Location_SubMission_Mission_Solo);
			break;
		case ExternalData.MissionPlayMode.MultiGuest:
			if (ed.transitParam.to == 1507)
				sm.TransitTo(TransitMode.Location_SubMission_Mission_Guest_mode);
			else
				sm.TransitTo(TransitMode.Location_SubMission_Mission_Guest);
			break;
		case ExternalData.MissionPlayMode.MultiHost:
			sm.TransitTo(TransitMode.Location_SubMission_Mission_Host);
			break;
		default:
			sm.TransitTo(TransitMode.Location_SubMission);
			break;
		}
	}

	/// <summary>
	/// Returns from the sub-mission dialog to the matching setting or standby mode; with no play
	/// mode it turns on the plain top page directly instead of going through the scene manager.
	/// </summary>
	public void OnClickSubMissionOk() {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		switch (ed.GetMissionPlayMode()) {
		case ExternalData.MissionPlayMode.Solo:
			sm.TransitTo(TransitMode.Location_Top_mission_Solo_Setting);
			break;
		case ExternalData.MissionPlayMode.MultiGuest:
			if (ed.transitParam.to == 1519)
				sm.TransitTo(TransitMode.Location_Top_mission_Guest_mode_standby);
			else
				sm.TransitTo(TransitMode.Location_Top_mission_Guest_standby);
			break;
		case ExternalData.MissionPlayMode.MultiHost:
			sm.TransitTo(TransitMode.Location_Top_mission_Host_standby);
			break;
		default:
			TransitPage(TransitMode.Location_Top);
			break;
		}
	}

	public void OnClickRoomSettingButton() {
		if (SingleObject<TutorialManager>.instance.IsReserveAchievementTelop()) return;
		cm.pageManager.OnClickRoomSetting();
	}

	public void OnClickMailSendButton() {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		sm.LoadScene(SceneList.SceneMailBox, TransitMode.MailBox_MailEdit);
	}

	/// <summary>
	/// Saves the team first if it changed: the roll list sets its team offset index, the mission
	/// teams are sent, and only a response the cost check accepts caches and saves them before
	/// um.SetupBattleOkMulti runs. An unchanged team goes straight to it. The error callback is
	/// empty, so a failed send leaves the page as it was.
	/// </summary>
	public void OnClickOkButton() {
		if (SingleObject<TutorialManager>.instance.IsReserveAchievementTelop()) return;
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		if (ed.ModifiedCharaTeamMissionData()) {
			StartCoroutine(dataPageLocationTop.rollListAdviser.SetTeamOffsetIndex(()=>{
				nm.TeamMission(ed.userInfo.playerData.u_chara_team_mission, (res) => {
					if(NetworkManager.IsTeamMissionCostResponseOk((StatusCode)res.status_code))
					{
						ed.CacheCharaTeamMissionData();
						ed.userInfo.Save();
						ed.isMemberChange = false;
						um.SetupBattleOkMulti();
					}
				}, text => {	
					});
			}));
		}
		else {
			um.SetupBattleOkMulti();
		}
	}

	public void SetMissionStartButtonActive(bool enabled) {
		pageLocationTop.SetMissionStartButtonActive(enabled);
	}

	/// <summary>
	/// A full character list stops here. In multiplayer a confirm dialog starts the mission on yes
	/// and moves to host standby on no; solo starts at once.
	/// </summary>
	public void OnClickMissionTeamConfirmationButton() {
		if (SingleObject<TutorialManager>.instance.IsReserveAchievementTelop()) return;
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);

		if (um.CheckCharaListFull()) return;
		if (ed.GetMissionPlayMode() != ExternalData.MissionPlayMode.Solo) {
			cm.OpenCommonDialog(CommonManager.CommonDialogType.MultiMissionTeamConfirmation, (closeDialogYes) =>
			{
				closeDialogYes();
				OnClickMissionStartButton();
			}, (closeDialogNo) =>
			{
				closeDialogNo();
				sm.TransitTo(TransitMode.Location_Top_mission_Host_standby);
			});
		}
		else {
			OnClickMissionStartButton();
		}
	}

	/// <summary>
	/// Blocked while the roll list reports isRollListStatic. Uses the same save-before-start flow
	/// as OnClickOkButton, then StartBattleSolo dispatches by play mode.
	/// </summary>
	public void OnClickMissionStartButton() {
		if (SingleObject<TutorialManager>.instance.IsReserveAchievementTelop()) return;
		if (dataPageLocationTop.rollListAdviser.isRollListStatic) return;
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);

		if (ed.ModifiedCharaTeamMissionData()) {
			StartCoroutine(dataPageLocationTop.rollListAdviser.SetTeamOffsetIndex(()=>{
				nm.TeamMission(ed.userInfo.playerData.u_chara_team_mission, (res) => {
					if(NetworkManager.IsTeamMissionCostResponseOk((StatusCode)res.status_code))
					{
						ed.CacheCharaTeamMissionData();
						ed.userInfo.Save();
						ed.isMemberChange = false;
						StartBattleSolo();
					}
				}, text => {	
					});
			}));
		}
		else {
			StartBattleSolo();
		}
	}

	/// <summary>
	/// Hands the start to um by play mode; solo is refused while
	/// sm.IsCurrentTeamCostOverMissionStart is true, and play mode None does nothing.
	/// </summary>
	private void StartBattleSolo() {
		switch (ed.GetMissionPlayMode()) {
		case ExternalData.MissionPlayMode.Solo:
			if (sm.IsCurrentTeamCostOverMissionStart) return;
			um.OnClickSelectMissionStageSolo();
			break;
		case ExternalData.MissionPlayMode.MultiHost:
			um.OnClickSelectMissionStageMultiHost();
			break;
		case ExternalData.MissionPlayMode.MultiGuest:
			um.OnClickSelectMissionStageMultiGuest();
			break;
		}
	}

	/// <summary>
	/// Toggles between each top mode and its change-position twin, locking the roll list on the way
	/// in and unlocking it on the way out through the callback given to TransitTo. Ignored while
	/// the roll list's spring panel is enabled.
	/// </summary>
	public void OnClickUnitPositionChangeButton() {
		if (SingleObject<TutorialManager>.instance.IsReserveAchievementTelop()) return;
		if (dataPageLocationTop.rollListAdviser.springPanel.enabled) return;
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		switch (transitMode) {
		case TransitMode.Location_Top_ChangePosition:
			sm.TransitTo(TransitMode.Location_Top, () => SetRollListEnable(true));
			break;
		case TransitMode.Location_Top_ChangePosition_mission_Guest_Setting:
			sm.TransitTo(TransitMode.Location_Top_mission_Guest_Setting, () => SetRollListEnable(true));
			break;
		case TransitMode.Location_Top_ChangePosition_mission_Guest_mode_Setting:
			sm.TransitTo(TransitMode.Location_Top_mission_Guest_mode_Setting, () => SetRollListEnable(true));
			break;
		case TransitMode.Location_Top_ChangePosition_mission_Host_Setting:
			sm.TransitTo(TransitMode.Location_Top_mission_Host_Setting, () => SetRollListEnable(true));
			break;
		case TransitMode.Location_Top_ChangePosition_mission_Solo_Setting:
			sm.TransitTo(TransitMode.Location_Top_mission_Solo_Setting, () => SetRollListEnable(true));
			break;
		case TransitMode.Location_Top:
			sm.TransitTo(TransitMode.Location_Top_ChangePosition, () => SetRollListEnable(false));
			break;
		case TransitMode.Location_Top_mission_Guest_Setting:
			sm.TransitTo(TransitMode.Location_Top_ChangePosition_mission_Guest_Setting, () => SetRollListEnable(false));
			break;
		case TransitMode.Location_Top_mission_Guest_mode_Setting:
			sm.TransitTo(TransitMode.Location_Top_ChangePosition_mission_Guest_mode_Setting, () => SetRollListEnable(false));
			break;
		case TransitMode.Location_Top_mission_Host_Setting:
			sm.TransitTo(TransitMode.Location_Top_ChangePosition_mission_Host_Setting, () => SetRollListEnable(false));
			break;
		case TransitMode.Location_Top_mission_Solo_Setting:
			sm.TransitTo(TransitMode.Location_Top_ChangePosition_mission_Solo_Setting, () => SetRollListEnable(false));
			break;
		}
	}

	public void OnClickUnitMemberAllChangeButton() {
		if (SingleObject<TutorialManager>.instance.IsReserveAchievementTelop()) return;
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		um.OnClickUnitMemberAllChangeButton();
	}

	/// <summary>
	/// Closing a multiplayer notice: a host reloads the location scene in host setting mode, solo
	/// players and guests go home, and play mode None does nothing.
	/// </summary>
	public void OnClickMultiDialogOkButton() {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		switch (ed.GetMissionPlayMode()) {
		case ExternalData.MissionPlayMode.Solo:
		case ExternalData.MissionPlayMode.MultiGuest:
			sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
			break;
		case ExternalData.MissionPlayMode.MultiHost:
			sm.LoadScene(SceneList.SceneLocation, TransitMode.Location_Top_mission_Host_Setting);
			break;
		}
	}

	/// <summary>
	/// Only plays the select sound.
	/// </summary>
	public void OnClickCostOver() {
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
	}

	/// <summary>
	/// Collects the units and character data of every list item showing the current deck and opens
	/// the team connect-skill window with them.
	/// </summary>
	public void OnClickConnectSkillButton() {
		if (SingleObject<TutorialManager>.instance.IsReserveAchievementTelop()) return;
		List<Unit> unitList = new List<Unit>();
		int deckIndex = dataPageLocationTop.rollListAdviser.GetDeckIndex();
		List<Net.CharaData> currentTeamCharaDatas = new List<Net.CharaData>();
		foreach (LocationListItem locationListItem in locationListItems) {
			if (locationListItem.deckIndex == deckIndex) {
				foreach (LocationListItemUnit itemUnit in locationListItem.itemUnits) {
					unitList.Add(itemUnit.unit);
					currentTeamCharaDatas.Add(itemUnit.chara);
				}
			}
		}

		cm.OpenNested1Window(CommonManager.CommonNestedWindowType.TeamConnectSkillDetail,
			(closeDialog) =>
		{
			closeDialog();
		}, unitList, CommonManager.TeamConnectSkillDetailType.TeamAll, currentTeamCharaDatas);
	}
	public void OnClickHelperChangeButton() {
		if (SingleObject<TutorialManager>.instance.IsReserveAchievementTelop()) return;
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		sm.LoadScene(SceneList.SceneFriend, TransitMode.Friend_HelperSetting_Location);
	}
	public void OnClickHelperIcon() {
		if (SingleObject<TutorialManager>.instance.IsReserveAchievementTelop()) return;
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		ed.SetLongPressCharaDataDetail(ed.getHelperCharaData);
		sm.LoadScene(SceneList.SceneUnitDetail, TransitMode.UnitDetail_Status);
	}

	#endregion
	/// <summary>
	/// Re-enters a top mode through PageLocationTopReload.
	/// </summary>
	public void ReloadLocationTop(TransitMode _mode) {
		pageLocationTopReload.Open(_mode);
	}

	/// <summary>
	/// Clamps a world position to the rectangle spanned by the current deck's unit anchors, x
	/// between vec4.x and vec4.z, y between vec4.y and vec4.w. Example: anchors spanning x -2..2
	/// and y 0..1 turn (3, -1) into (2, 0). If no list item shows the current deck, the position
	/// comes back unchanged.
	/// </summary>
	private Vector3 ClipUnitIconPosition(Vector3 position) {
		int currentIndex = dataPageLocationTop.rollListAdviser.GetDeckIndex();
		foreach (LocationListItem item in locationListItems) {
			if (item.deckIndex == currentIndex) {
				Vector4 vec4 = new Vector4(float.MaxValue, float.MaxValue, float.MinValue, float.MinValue);
				foreach (LocationListItemUnit unit in item.itemUnits) {
					if (unit.unitIconAnchor.transform.position.x < vec4.x) vec4.x = unit.unitIconAnchor.transform.position.x;
					if (unit.unitIconAnchor.transform.position.x > vec4.z) vec4.z = unit.unitIconAnchor.transform.position.x;
					if (unit.unitIconAnchor.transform.position.y < vec4.y) vec4.y = unit.unitIconAnchor.transform.position.y;
					if (unit.unitIconAnchor.transform.position.y > vec4.w) vec4.w = unit.unitIconAnchor.transform.position.y;
				}
				position.x = Mathf.Clamp(position.x, vec4.x, vec4.z);
				position.y = Mathf.Clamp(position.y, vec4.y, vec4.w);
				break;
			}
		}
		return position;
	}
}
