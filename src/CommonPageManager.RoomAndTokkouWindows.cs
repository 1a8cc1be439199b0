/*
 * Window pages of the common page manager: the gimmick symbol viewer, the room ID or password
 * input, the item and random item lists, the room settings and the tokkou character detail and
 * list. Each Data class holds the scene objects that one page uses, reached through cpm. Each Page
 * class is a PageBase whose Open fills that data and then calls TransitPage with its own mode.
 * Start enables the system collider and End disables it again, so it stays on for as long as the
 * page is open. isOnTransitMode names the modes in which the page counts as on.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public partial class CommonPageManager : ManagerPageBase
{
	// ギミック表示ウィンドウ /////////////////////////////////////
	[System.Serializable]
	public class DataPageRoomGimmickWindow
	{
		public GameObject		gimmickSymbolPrefab;		//読み込み用マップギミックアイテムプレハブ
		public Transform		gimmickSymbolParent;		//読み込み用マップギミックアイテム親Transform

		public VirtualResolution	virtualResolution = null;
	}

	/// <summary>
	/// Builds a fresh gimmick symbol object on each Open and destroys it in End, so End relies on
	/// Open having run first.
	/// </summary>
	public class PageRoomGimmickWindow : PageBase
	{
		GimmickSymbolManager	gimmick_symbol_manager;

		public PageRoomGimmickWindow(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		DataPageRoomGimmickWindow	dataGS
		{
			get {
				return cpm.dataPageRoomGimmickWindow;
			}
		}

		public override void Start()
		{
			base.Start();
			cpm.dataPageCommon.SystemColliderEnable(true);
		}
		
		public override void End()
		{
			base.End();
			gimmick_symbol_manager.Delete();
			GameObject.Destroy(gimmick_symbol_manager.gameObject);
			cpm.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update()
		{
			base.Update();
			if (isOnChanged) {
				if (isOn) {
				}
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return transitMode == TransitMode.Common_RoomGimmickWindow || transitMode == TransitMode.Mission_PlayMode;
		}

		public void Open(uint missionId) {
			GameObject gmcSymbl = UnityEngine.Object.Instantiate(dataGS.gimmickSymbolPrefab) as GameObject;
			// Takes the parent's layer, so the symbols draw with the rest of that UI.
			gmcSymbl.layer = dataGS.gimmickSymbolParent.gameObject.layer;	

			//読み込んだアイテムの親位置を移動して表示位置を調整
			gmcSymbl.transform.parent = dataGS.gimmickSymbolParent;
			// Setting the parent keeps the world position, so local position and scale are reset
			// to put the object at the parent's origin at normal size.
			gmcSymbl.transform.localPosition = Vector3.zero;
			gmcSymbl.transform.localScale = Vector3.one;

			gimmick_symbol_manager = gmcSymbl.GetComponent<GimmickSymbolManager>();
			gimmick_symbol_manager.virtualResolution = dataGS.virtualResolution;
			gimmick_symbol_manager.InitGimmickData(missionId, true);

			// The transit comes only after the symbols are set up.
			mpb.TransitPage(TransitMode.Common_RoomGimmickWindow);
		}

		public void Close()
		{
			mpb.TransitPage(TransitMode.Common_In);
		}
	}

	// 既存部屋入室用の入力ウィンドウ /////////////////////////////////////
	[System.Serializable]
	public class DataPageRoomIDInputWindow : CommonDialogSetting
	{
		public UILabel			messageText;
		public UIInput			roomIdInput;
		public UILabel			disableLabel;
		/// <summary>
		/// Kept between calls: SetIdDisabeleLabel reuses it when it is given no new text.
		/// </summary>
		string					disableText = string.Empty;

		public string getInputRoomId
		{
			get {
				if( roomIdInput != null ) {
					return roomIdInput.value;
				}
				return null;
			}
		}

		/// <summary>
		/// Null or empty keeps the earlier text; the result comes from
		/// RoomSettingData.SetDisableLabelText, and Open uses it to show or hide disableLabel.
		/// </summary>
		public bool SetIdDisabeleLabel( string _disableText = null ) {
			if (string.IsNullOrEmpty(_disableText) == false) {
				disableText = _disableText;
			}
			return RoomSettingData.SetDisableLabelText(roomIdInput, disableLabel, string.Format(disableText));
		}

		public void ChageButtonSetting(int count = 1) {
			CommonButton[] clist = windowObject.buttons;
			if (count == 2) {
				// The buttons sit symmetrically around the centre: for example, a first button 200
				// wide gives center 132, so the buttons are placed at -132 and +132.
				int center = clist[0].baseBg.width / 2 + 32;
				clist[0].gameObject.SetActive(true);
				SetAnchorPoint(clist[0].baseBg, windowBg.transform, clist[0].originalWidth, clist[0].originalHeight,
					verticalPoint.bottom, -center, windowObject.buttonOffsetY);
				SetAnchorPoint(clist[1].baseBg, windowBg.transform, clist[1].originalWidth, clist[1].originalHeight,
					verticalPoint.bottom, center, windowObject.buttonOffsetY);
			} else {
				// Single-button mode hides clist[0] and centres clist[1].
				clist[0].gameObject.SetActive(false);
				SetAnchorPoint(clist[1].baseBg, windowBg.transform, clist[1].originalWidth, clist[1].originalHeight,
					verticalPoint.bottom, 0, windowObject.buttonOffsetY);
			}
		}
	}

	[System.Serializable]
	public class PageRoomIDInputWindow : PageBase
	{
		public PageRoomIDInputWindow(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		DataPageRoomIDInputWindow	pageRoomIDInputWindow
		{
			get {
				return cpm.dataPageRoomIDInputWindow;
			}
		}

		public override void Start()
		{
			base.Start();
			cpm.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End()
		{
			base.End();
			cpm.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update()
		{
			base.Update();

			if (isOnChanged) {
				if (isOn) {
				}
			}

			if (isTweensOnChanged) {
				if (isTweensOn() == false) {

				}
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			// The same page also serves the password input mode.
			return transitMode == TransitMode.Common_RoomIDInputWindow || transitMode == TransitMode.Common_RoomPasswordInputWindow;
		}

		///<param name="disableText"> 加えるテキストがない場合はnullか空文字を渡す　例: 部屋IDに使えない文字</param>
		public void Open(string labelText, string inputDefault, string disableText, UIInput.Validation validation, int charaLimit, Action<Action> _okCallback, Action<Action> _cancelCallback = null)
		{
			// Both wrappers clear the back-key callback before passing control on, so the back-key
			// hook is gone once the dialog answers; _okCallback must not be null.
			Action<Action> OkCallback = (Action dialog) => {
				SingleObject<SceneManager>.instance.ClearBackKeyCallback();
				_okCallback(dialog);
			};

			Action<Action> CancelCallback = null;
			if (_cancelCallback != null) {
				CancelCallback = (Action dialog) => {
					SingleObject<SceneManager>.instance.ClearBackKeyCallback();
					_cancelCallback(dialog);
				};
			}

			// The back key acts as cancel when a cancel callback exists, and as OK otherwise.
			SingleObject<SceneManager>.instance.SetBackKeyCallback(CancelCallback != null ? CancelCallback : OkCallback);

			// The window is created once and reused by later opens.
			if (pageRoomIDInputWindow.window == null) {
				pageRoomIDInputWindow.CreateWindow(
					cpm.rootPageRoomIDInputWindow,
					cpm.OnClickRoomIDInputOK,
					cpm.OnClickRoomIDInputNo,
					pageRoomIDInputWindow.messageText
				);
			}

			// With a cancel callback the dialog gets two buttons and two labels; without one, it
			// gets only the OK button.
			if (_cancelCallback != null) {
				pageRoomIDInputWindow.SetState(
					string.Empty,
					labelText,
					cm.ed.GetLanguageData("common_name_240"),
					cm.ed.GetLanguageData("common_name_449"),
					OkCallback, 
					CancelCallback, 
					false
				);
				pageRoomIDInputWindow.ChageButtonSetting(2);
			} else {
				pageRoomIDInputWindow.SetState(
					string.Empty,
					labelText,
					cm.ed.GetLanguageData("common_name_240"),
					OkCallback, false
				);
				pageRoomIDInputWindow.ChageButtonSetting(1);
			}
			pageRoomIDInputWindow.UpdateUI();

			pageRoomIDInputWindow.roomIdInput.validation = validation;
			// Integer validation brings up the number pad; any other validation brings up the
			// email keyboard.
			pageRoomIDInputWindow.roomIdInput.keyboardType = validation == UIInput.Validation.Integer ? UIInput.KeyboardType.NumberPad : UIInput.KeyboardType.EmailAddress;
			pageRoomIDInputWindow.roomIdInput.characterLimit = charaLimit;
			pageRoomIDInputWindow.roomIdInput.value = inputDefault;
			// The disable label is shown or hidden according to the result of SetIdDisabeleLabel.
			pageRoomIDInputWindow.disableLabel.enabled = pageRoomIDInputWindow.SetIdDisabeleLabel(disableText);

			mpb.TransitPage(TransitMode.Common_RoomIDInputWindow);
		}
	}
	///////////////////////////////////////// 既存部屋入室用の入力ウィンドウ

	///////////////////////////////////////// アイテム説明ウィンドウ
	[System.Serializable]
	public class CategoryButton
	{
		public UITexture labelTexture;
		public UISprite iconSprite;
		public BoxCollider collider;
		public CommonButtonSetting buttonSetting;
	}

	[System.Serializable]
	public class DataPageRoomItemWindow
	{
		public InfiniteScrollLeagueItemList list;
		public InfiniteScrollLeagueFieldItemList fieldItemList;
		public CategoryButton itemButton;
		public CategoryButton fieldButton;
		public GameObject hatena;
		public GameObject itemContents;
		public GameObject fieldContents;
		public UILabel titleText;
	}

	public class PageRoomItemWindow : PageBase
	{
		/// <summary>
		/// Items grouped by potionType, each group in rank order; SetData rebuilds it.
		/// </summary>
		List<BattleItemLeagueData.Info> itemDetailList = new List<BattleItemLeagueData.Info>();
		BattleItemLeagueData.RandomExType[] exTypes;
		List<GimmickData> useGimmickDatas = new List<GimmickData>();
		ExternalData.LeagueItemCategory pageCategory;
		uint missionId;

		public PageRoomItemWindow(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		DataPageRoomItemWindow dataItem
		{
			get {
				return cpm.dataPageRoomItemWindow;
			}
		}

		public override void Start()
		{
			base.Start();
			cpm.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End()
		{
			base.End();
			cpm.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return transitMode == TransitMode.Common_RoomItemWindow || TransitMode.Mission_PlayMode == transitMode;

		}

		public void Open(uint _missionId)
		{
			SingleObject<SceneManager>.instance.ClearBackKeyCallback();
			missionId = _missionId;
			// SetData must run first: it uses the missionId set just above, and it fills exTypes
			// and the gimmick list that the choice below reads.
			SetData();
			Reset();
			// With no items and no random types the window opens on the field tab with the item
			// tab disabled. Otherwise it opens on the item tab, and the field tab is enabled only
			// if some gimmick applies.
			if (itemDetailList.Count <= 0 && exTypes.Length <= 0) {
				SetCategory(ExternalData.LeagueItemCategory.Field, false, true);
			}else {
				SetCategory(ExternalData.LeagueItemCategory.Item, true, useGimmickDatas.Count > 0 ? true : false);
			}

			SetList();
			mpb.TransitPage(TransitMode.Common_RoomItemWindow);
		}

		void SetData()
		{
			ExternalData			ed = SingleObject<ExternalData>.instance;
			LeagueParamData			LgParam = ed.leagueParamData;
			// Falls back to an empty LeagueItemInfo when the season has none, so the loops below
			// see empty lists.
			LeagueItemInfo			itemList = ed.GetLeagueItemDatas(ed.selectedSeasonId) ?? new LeagueItemInfo();

			// The fetched items are stored on userInfo and saved before they are displayed.
			ed.userInfo.leagueItemInfo = itemList;
			ed.userInfo.Save(0);

			itemDetailList.Clear();

			foreach (BattleItemLeagueData.Info info in itemList.itemDatas) {
				// A potionType that is already listed is skipped, so each type's group is added
				// only once, at the point where its first item appears.
				List<BattleItemLeagueData.Info> tmp_i_list = itemDetailList.Where(x => x.potionType == info.potionType).ToList();
				if (tmp_i_list.Count > 0) {
					continue;
				}

				// For example, items A(rank 2), B(rank 1), A(rank 1) give the order A1, A2, B1.
				List<BattleItemLeagueData.Info> tmp_i = itemList.itemDatas.Where(x => x.potionType == info.potionType).OrderBy(a => a.rank).ToList();
				foreach (BattleItemLeagueData.Info tmp in tmp_i) {
					itemDetailList.Add(tmp);
				}
			}

			exTypes = itemList.GetExTypes();

			// The hatena object shows only when random types exist, and SetHatena moves the list
			// layout to match.
			SetHatena(exTypes.Length > 0 ? true : false);

			List<GimmickData> gmlist = ed.GetGimmickDataList();

			useGimmickDatas.Clear();
			//渡ってきたステージのidから適用したギミックのIDリストを参照するId
			//ステージは一つしか選ばれない前提です
			if( ed.mapGimmickListData.ContainsKey(missionId)) {
				// Each gimmick id of the mission is matched by typeId. Ids with no match and
				// disabled gimmicks are skipped, and an id listed twice is added twice.
				foreach (int useGimmickId in ed.mapGimmickListData[missionId]) {
					if (gmlist.Exists(gmcId => gmcId.typeId == useGimmickId)) {
						GimmickData dt = gmlist.Find(gmcId => gmcId.typeId == useGimmickId);
						if (dt.enabled == false ) continue;
						useGimmickDatas.Add(dt);
					}
				}
			}
		}

		void SetList()
		{
			switch (pageCategory) {
				case ExternalData.LeagueItemCategory.Item:
					dataItem.itemContents.SetActive(true);
					dataItem.list.Initialize(itemDetailList);
					break;
				case ExternalData.LeagueItemCategory.Field:
					dataItem.fieldContents.SetActive(true);
					dataItem.fieldItemList.Initialize(useGimmickDatas);
					break;
			}
			// The item list's scroll bar is turned on whichever tab is shown.
			dataItem.list.SetActiveScrollBar (true);
		}

		void SetHatena(bool set)
		{
			dataItem.hatena.SetActive(set);

			if (set == false) {
				UIPanel panel = dataItem.list.scrollPanel;
				// Without the hatena object the list moves up and the panel grows from 600 to 720
				// in height, keeping its width.
				dataItem.list.contents.transform.localPosition = new Vector2(0, 100);
				dataItem.list.scrollPanel.transform.localPosition = new Vector2(0, 170);
				dataItem.list.scrollPanel.SetRect(0, -180, panel.width, 720);
			} else {
				UIPanel panel = dataItem.list.scrollPanel;
				dataItem.list.contents.transform.localPosition = new Vector2(0, 0);
				dataItem.list.scrollPanel.transform.localPosition = new Vector2(0, 135);
				dataItem.list.scrollPanel.SetRect(0, -220, panel.width, 600);
			}
		}

		#region UIイベントメソッド
		/// <summary>
		/// マップギミック一覧への切り替え.
		/// </summary>
		public void ChangeToGimmick()
		{
			// A tap on the tab already shown does nothing, not even the sound.
			if (pageCategory == ExternalData.LeagueItemCategory.Field)
				return;

			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
			Reset();
			dataItem.fieldContents.SetActive(true);
			// The field list is rebuilt on every switch, while ChangeToItem shows the item list as
			// it was left.
			dataItem.fieldItemList.Initialize(useGimmickDatas);
			SetCategory(ExternalData.LeagueItemCategory.Field);
		}

		/// <summary>
		/// 報酬/消費アイテム一覧への切り替え.
		/// </summary>
		public void ChangeToItem()
		{
			if (pageCategory == ExternalData.LeagueItemCategory.Item)
				return;
			
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
			Reset();
			dataItem.itemContents.SetActive(true);
			SetCategory(ExternalData.LeagueItemCategory.Item);
		}

		void Reset()
		{
			dataItem.itemContents.SetActive(false);
			dataItem.fieldContents.SetActive(false);
		}

		void SetCategory(ExternalData.LeagueItemCategory category, bool isItemEnable = true, bool isFieldEnable = true)
		{
			pageCategory = category;
			// The chosen tab gets panelOn and the other gets panelOff; the third argument is true
			// for a tab marked not enabled through isItemEnable or isFieldEnable.
			CommonButtonSetting.ButtonType itemButtonType = category == ExternalData.LeagueItemCategory.Item ? CommonButtonSetting.ButtonType.panelOn : CommonButtonSetting.ButtonType.panelOff;
			dataItem.itemButton.buttonSetting.SetButtonType(
				itemButtonType,
				category == ExternalData.LeagueItemCategory.Item ? true : false, !isItemEnable);

			CommonButtonSetting.ButtonType fieldButtonType = category == ExternalData.LeagueItemCategory.Field ? CommonButtonSetting.ButtonType.panelOn : CommonButtonSetting.ButtonType.panelOff;
			dataItem.fieldButton.buttonSetting.SetButtonType(
				fieldButtonType,
				category == ExternalData.LeagueItemCategory.Field ? true : false, !isFieldEnable);
			ExternalData ed = SingleObject<ExternalData>.instance;
			// The title text comes from a different language key for each tab.
			if (category == ExternalData.LeagueItemCategory.Item)
				dataItem.titleText.text = ed.GetLanguageData("system_983");
			else
				dataItem.titleText.text = ed.GetLanguageData("common_name_565");
		}
		#endregion
	}
	/////////////////////////////////////////////// アイテム説明ウィンドウ


	// ランダムアイテム説明ウィンドウ /////////////////////////////////////
	[System.Serializable]
	public class DataPageRoomRandomItemWindow
	{
		public InfiniteScrollLeagueRandomItemList list;
	}

	public class PageRoomRandomItemWindow : PageBase
	{
		List<BattleItemLeagueData.ExTypeContains> exTypeList = new List<BattleItemLeagueData.ExTypeContains>();

		public PageRoomRandomItemWindow(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		DataPageRoomRandomItemWindow	dataItem
		{
			get {
				return cpm.dataPageRoomRandomItemWindow;
			}
		}

		public override void Start()
		{
			base.Start();
			cpm.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End()
		{
			base.End();
			cpm.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update()
		{
			base.Update();
			if (isOnChanged) {
				if (isOn) {
				}
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return transitMode == TransitMode.Common_RoomRandomItemWindow || transitMode == TransitMode.Mission_PlayMode;
		}

		public void Open()
		{
			ExternalData			ed = SingleObject<ExternalData>.instance;
			LeagueParamData			LgParam = ed.leagueParamData;
			// Reads the open league season, not the selected season that the item window uses.
			LeagueItemInfo			l_param = ed.GetLeagueItemDatas(ed.getOpenLeagueSeasonId);
			BattleItemLeagueData.RandomExType[] randomExType = l_param.GetExTypes();
			exTypeList.Clear();
			for (int i = 0; i < randomExType.Length; i++) {
				// Each random type is looked up by its integer value in the league item data, and
				// the list keeps the order that GetExTypes gives.
				BattleItemLeagueData.ExTypeContains exTypeContains = LgParam.itemData.GetExContains((int)randomExType [i]);
				exTypeList.Add(exTypeContains);
			}
			dataItem.list.Initialize(exTypeList);
			mpb.TransitPage(TransitMode.Common_RoomRandomItemWindow);
		}

		public void Close()
		{
			// Closing returns to the item window, which opened this one.
			mpb.TransitPage(TransitMode.Common_RoomItemWindow);
		}
	}


	/////////////////////////////////////////////// ランダムアイテム説明ウィンドウ


	// 対戦部屋 入室できる条件 ///////////////////////////////////
	[System.Serializable]
	public class DataPageRoomSettingWindow : CommonDialogSetting
	{
		public CommonButtonSetting		roomIdOnButton;
		public CommonButtonSetting		roomIdOffButton;
		public UIInput					roomIdInput;
		public UILabel					roomIdDisableLabel;
		public BoxCollider				roomIdCollider;

		public CommonButtonSetting		passwordOnButton;
		public CommonButtonSetting		passwordOffButton;
		public UIInput					passwordInput;
		public UILabel					passwordDisableLabel;
		public BoxCollider				passwordCollider;

		public UIInput					commentInput;
		public UILabel					commentDisableLabel;

		[HideInInspector]
		public bool						isRoomIdEnabele;
		[HideInInspector]
		public bool						isPasswordEnabele;
	
		/// <summary>
		/// Takes a snapshot of the current inputs and flags as a new RoomSettingData.
		/// </summary>
		public RoomSettingData GetSettingData() {
			return new RoomSettingData(isRoomIdEnabele, roomIdInput.value, isPasswordEnabele, passwordInput.value, commentInput.value);
		}

		public bool SetIdDisabeleLabel() {
			return RoomSettingData.SetDisableLabelText(roomIdInput, roomIdDisableLabel, string.Format(ed.GetLanguageData("system_78"), 5));
		}

		public bool SetPasswordDisabeleLabel() {
			return RoomSettingData.SetDisableLabelText(passwordInput, passwordDisableLabel, string.Format(ed.GetLanguageData("system_33"), 5));
		}
	}

	[System.Serializable]
	public class PageRoomSettingWindow : PageBase
	{
		public RoomSettingData localRoomSetting;

		public PageRoomSettingWindow(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		DataPageRoomSettingWindow	pageRoomSettingWindow
		{
			get {
				return cpm.dataPageRoomSettingWindow;
			}
		}

		public override void Start()
		{
			base.Start();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);

			//一度保存されたら、二度目以降はそれを使い回し、コールしてない時はnullが入っているので、
			if (mpb.ed.userInfo.roomSetting == null) {
				// Only on the first Start; later Starts reuse the saved setting.
				mpb.ed.userInfo.roomSetting = cm.pageManager.dataPageRoomSettingWindow.GetSettingData();		//初回の為
			}

			// Set once from userInfo.roomSetting and kept by later Starts.
			if (localRoomSetting == null ) localRoomSetting = mpb.ed.userInfo.roomSetting;

			pageRoomSettingWindow.roomIdInput.value = localRoomSetting.roomId;
			pageRoomSettingWindow.passwordInput.value = localRoomSetting.password;
			pageRoomSettingWindow.commentInput.value = localRoomSetting.comment;

			// Order matters: SetRommIdState reads isPasswordEnabele, which SetPasswordState sets
			// first.
			SetPasswordState( localRoomSetting.isPassword );
			SetRommIdState( localRoomSetting.isRoom );
			pageRoomSettingWindow.roomIdInput.enabled = true;
			pageRoomSettingWindow.roomIdCollider.enabled = true;
			pageRoomSettingWindow.passwordInput.enabled = true;
			pageRoomSettingWindow.passwordCollider.enabled = true;

		}

		public override void End()
		{
			base.End();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update()
		{
			base.Update();
			if (isOnChanged) {
				if (isOn) {
				}
			}

			if (isTweensOnChanged) {
				if (isTweensOn() == false) {
				}
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return transitMode == TransitMode.Common_RoomSettingWindow;
		}
		
		public void Open()
		{
			// The window is created and labelled only on the first open; later opens just transit.
			if (pageRoomSettingWindow.window == null) {
				pageRoomSettingWindow.CreateWindow(
					cpm.rootPageRoomSettingWindow,
					cpm.OnClickRoomSettingOK
				);
				pageRoomSettingWindow.SetState(
					string.Empty,
					string.Empty,
					cm.ed.GetLanguageData("common_name_240"),
					null, false
				);
				pageRoomSettingWindow.commentDisableLabel.text = string.Format(mpb.ed.GetLanguageData("system_61"), 20);

				pageRoomSettingWindow.UpdateUI();
			}

			mpb.TransitPage(TransitMode.Common_RoomSettingWindow);
		}

		//Roomの公開非公開と、TextBoxの表示を変更
		public void SetRommIdState( bool isOn ) {
			pageRoomSettingWindow.isRoomIdEnabele = isOn;

			pageRoomSettingWindow.roomIdOnButton.SetButtonType(isOn ? CommonButtonSetting.ButtonType.panelOn : CommonButtonSetting.ButtonType.panelOff, isOn);
			pageRoomSettingWindow.roomIdOffButton.SetButtonType(!isOn ? CommonButtonSetting.ButtonType.panelOn : CommonButtonSetting.ButtonType.panelOff, !isOn);

			pageRoomSettingWindow.roomIdInput.label.enabled = isOn;
			bool b = pageRoomSettingWindow.SetIdDisabeleLabel();
			// With the room closed the disable label always shows; with it open, the label shows
			// only when SetIdDisabeleLabel returns true.
			pageRoomSettingWindow.roomIdDisableLabel.enabled = isOn ? b : true;

			// A closed room greys out both password buttons and hides the password input label.
			pageRoomSettingWindow.passwordOnButton.ChangeGrayOutMode(!isOn);
			pageRoomSettingWindow.passwordOffButton.ChangeGrayOutMode(!isOn);

			bool p = pageRoomSettingWindow.SetPasswordDisabeleLabel();
			if (isOn) {
				// With the room open, the password label shows only when a password is on and p is
				// false; the disable label shows in every other case.
				pageRoomSettingWindow.passwordInput.label.enabled = pageRoomSettingWindow.isPasswordEnabele & !p;
				pageRoomSettingWindow.passwordDisableLabel.enabled = pageRoomSettingWindow.isPasswordEnabele & !p ? false : true;
			} else {
				pageRoomSettingWindow.passwordInput.label.enabled = false;
				pageRoomSettingWindow.passwordDisableLabel.enabled = true;
			}
		}

		//対戦のパスワードをかけるか、かけないか設定
		public void SetPasswordState( bool isOn ) {
			pageRoomSettingWindow.isPasswordEnabele = isOn;
			pageRoomSettingWindow.passwordOnButton.SetButtonType(isOn ? CommonButtonSetting.ButtonType.panelOn : CommonButtonSetting.ButtonType.panelOff, isOn);
			pageRoomSettingWindow.passwordOffButton.SetButtonType(!isOn ? CommonButtonSetting.ButtonType.panelOn : CommonButtonSetting.ButtonType.panelOff, !isOn);

			bool b = pageRoomSettingWindow.SetPasswordDisabeleLabel();
			// Password on: the input label shows and the disable label follows b. Password off:
			// the input label follows b and the disable label shows.
			pageRoomSettingWindow.passwordInput.label.enabled = isOn ? true : b;
			pageRoomSettingWindow.passwordDisableLabel.enabled = isOn ? b : true;
		}
	}
	/////////////////////////////////////////////// 対戦部屋作成条件

	// 時限特攻キャラクター詳細ウィンドウ /////////////////////////////////////
	[System.Serializable]
	public class DataPageTokkouCharaDetail
	{
		public InfScrlTCharaDetail infScrlTCharaDetailPrefab;
		public Transform infScrlParent;
		public UILabel validDate;
		public UILabel validPlace;
		public TCharaListItem TCharaItem;
		public UILabel listNo;
		public GameObject arrow;
		public Tween pageTween;
	}

	[System.Serializable]
	public class PageTokkouCharaDetail : PageBase
	{
		InfScrlTCharaDetail infScrlTCharaDetail;
		ExternalData.TokkouInfoWithDate tokkouDetail;
		UnitIconBase unitIcon;
		[NonSerialized]
		public int listNo = 0;
		/// <summary>
		/// listNo value that marks a detail opened from the news; it hides the page counter and the
		/// arrow.
		/// </summary>
		public const int NewsListNo = -1;

		/// <summary>
		/// The mode given to Open; the back key uses it to choose where to return.
		/// </summary>
		TransitMode transitMode;

		string validPlaceFormat = "system_959";

		public PageTokkouCharaDetail(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		DataPageTokkouCharaDetail	dataTokkouCharaDetail
		{
			get {
				return cpm.dataPageTokkouCharaDetail;
			}
		}

		public ExternalData.TokkouInfoWithDate TokkouDetail
		{
			get {
				return tokkouDetail;
			}
		}

		ExternalData ed {
			get {
				return SingleObject<ExternalData>.instance;
			}
		}

		public override void Start()
		{
			base.Start();
			cpm.dataPageCommon.SystemColliderEnable(true);

			SingleObject<SceneManager>.instance.ClearBackKeyCallback();
			// The back key closes the dialog first, then reopens the tokkou list or the news
			// stage, depending on the mode that Open recorded.
			Action<Action> backKeyCallback = (dialog) => {
				dialog();

				switch (transitMode) {
					case TransitMode.Common_TokkouCharaDetail:
						cm.OpenTokkouCharaListWithDetail(false);
						break;

					case TransitMode.Common_NewsTokkouCharaDetail:
						cm.OpenNewsTokkouCharaStage(null);
						break;
				}
			};
			SingleObject<SceneManager>.instance.SetBackKeyCallback(backKeyCallback);
		}

		public void Initialize(ExternalData.TokkouInfoWithDate tokkouDetail)
		{
			// The scroll list is created once and reinitialised on every call.
			if (infScrlTCharaDetail == null) {
				infScrlTCharaDetail = ResourceManager.CreateObject<InfScrlTCharaDetail>(dataTokkouCharaDetail.infScrlTCharaDetailPrefab.gameObject, dataTokkouCharaDetail.infScrlParent);
			}
			infScrlTCharaDetail.Initialize(tokkouDetail);

			dataTokkouCharaDetail.TCharaItem.SetItem(tokkouDetail.unit, tokkouDetail.param.GetValidTokkouType());

			DateTime endDate = tokkouDetail.endDate;

			// An end date that never expires hides the date. Any other end date goes through
			// TimeUtility.CalcTimeDifference before its parts are formatted.
			if (ed.IsForeverTime(endDate)) {
				// 時限特攻の表示を消す
				dataTokkouCharaDetail.validDate.gameObject.SetActive(false);
			} else {
				endDate = TimeUtility.CalcTimeDifference(endDate);

				dataTokkouCharaDetail.validDate.gameObject.SetActive(true);
				dataTokkouCharaDetail.validDate.text = mpb.ed.GetLimitTokkouTime(endDate.Year, endDate.Month, endDate.Day, endDate.Hour, endDate.Minute, endDate.Second);
			}

			dataTokkouCharaDetail.validPlace.text = string.Format(ed.GetLanguageData(validPlaceFormat), ed.GetLanguageData(tokkouDetail.tokkouStageData.stageName));

			// For example, listNo 0 with three characters in the stage shows 1/3 and the arrow;
			// with only one character the arrow hides.
			if (listNo > NewsListNo) {
				if (ed.tokkouCharaInStage.Count <= 1) {
					dataTokkouCharaDetail.arrow.SetActive(false);
				} else {
					dataTokkouCharaDetail.arrow.SetActive(true);
				}
				dataTokkouCharaDetail.listNo.gameObject.SetActive(true);
				dataTokkouCharaDetail.listNo.text = string.Format("{0}/{1}", listNo + 1, ed.tokkouCharaInStage.Count);
			} else {
				dataTokkouCharaDetail.arrow.SetActive(false);
				dataTokkouCharaDetail.listNo.gameObject.SetActive(false);
			}
		}

		public override void Update()
		{
			base.Update();

			if (isOn) {
				if (isOnChanged) {
					// Initialize runs each time the page turns on, using the detail that Open set.
					Initialize(tokkouDetail);
					SetCollider();
				}
			}
		}

		public override void End()
		{
			base.End();
			cpm.dataPageCommon.SystemColliderEnable(false);
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return transitMode == TransitMode.Common_TokkouCharaDetail || transitMode == TransitMode.Common_NewsTokkouCharaDetail;
		}

		public void Open(TransitMode _transitMode, ExternalData.TokkouInfoWithDate _tokkouInfo, int _listNo)
		{
			listNo = _listNo;
			tokkouDetail = _tokkouInfo;

			mpb.TransitPage(transitMode = _transitMode);
		}

		public void Close()
		{
			// Close goes by the manager's current mode, while the back key goes by the mode stored
			// in Open.
			switch (mpb.transitMode) {
				case TransitMode.Common_TokkouCharaDetail:
					cm.OpenTokkouCharaListWithDetail(false);
					break;

				case TransitMode.Common_NewsTokkouCharaDetail:
					cm.OpenNewsTokkouCharaStage(null);
					break;
			}
		}

		void SetCollider()
		{
			// The table cannot scroll until the page tween has finished coming in.
			infScrlTCharaDetail.scrollList.table.SetMoving(false);
			dataTokkouCharaDetail.pageTween.callWhenTweenIn = delegate {
				infScrlTCharaDetail.scrollList.table.SetMoving(true);
			};
		}
	}
	/////////////////////////////////////////////// 時限特攻キャラクター詳細ウィンドウ


	// 時限特攻キャラクター一覧ウィンドウ /////////////////////////////////////
	[System.Serializable]
	public class DataPageTokkouCharaList
	{
		public InfScrlTChara infScrlTCharaWithDetailPrefab;
		public InfScrlTChara infScrlTCharaWithStagePrefab;
		public Transform infScrlTCharaParent;
		public UILabel validPlace;
		public Tween pageTween;
	}

	[System.Serializable]
	public partial class PageTokkouCharaList : PageBase
	{
		InfScrlTChara infScrlTChara;
		bool isInitialize = false;

		TransitMode transitMode;

		public PageTokkouCharaList(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		DataPageTokkouCharaList	dataTokkouCharaList
		{
			get {
				return cpm.dataPageTokkouCharaList;
			}
		}
	}
	/////////////////////////////////////////////// 時限特攻キャラクター一覧ウィンドウ
}
