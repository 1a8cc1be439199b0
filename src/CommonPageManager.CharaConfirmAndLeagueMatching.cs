/*
 * Defines four dialog pages of the common page manager: a frame-change notice, a character-list
 * confirmation, a next-step evolution explanation and the league matching screen. Each page pairs
 * a PageBase subclass with a serializable data object that it reads through a property on cpm, so
 * widgets, windows and icons persist between openings. A page is shown by calling mpb.TransitPage
 * with its own TransitMode, and its isOnTransitMode override tells the manager which modes keep it
 * on. Most pages also register a back-key callback with SceneManager, and several toggle the
 * common system collider in Start and End.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Net;

public partial class CommonPageManager : ManagerPageBase {
	#region フレームインフォ変更確認ウィンドウ
	public partial class PageChangeFrameInfoWindow : PageBase{
		public PageChangeFrameInfoWindow(ManagerPageBase mpb, Transform root)
			: base(mpb, root){}
		
		/// <summary>
		/// Reads the data object held by the CommonPageManager, so the created window survives
		/// between openings and is built only once.
		/// </summary>
		private DataPageChangeFrameInfoWindow pageChangeFrameInfoWindow{
			get{return cpm.dataPageChangeFrameInfoWindow;}
		}
		
		#region implements
		public override void Start(){
			base.Start();
			
			// Enables the common system collider while the window is active; End disables it
			// again, so the two calls must stay paired.
			cpm.dataPageCommon.SystemColliderEnable(true);
		}
		
		public override void End(){
			base.End();
			
			cpm.dataPageCommon.SystemColliderEnable(false);
		}
		
		public override void Update(){
			base.Update();
			
			// Both checks have empty bodies, so Update effectively runs only the base behaviour.
			if(isOnChanged && isOn){}
			if(isTweensOnChanged && !isTweensOn()){}
		}
		
		/// <summary>
		/// The page is on only in Common_ChangeFrameInfoWindow; any other transit mode turns it
		/// off.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode){
			return TransitMode.Common_ChangeFrameInfoWindow == transitMode;
		}
		#endregion implements
		
		/// <summary>
		/// Shared opening path: the window and the friend list item are created lazily and reused,
		/// the item is filled with the player's name and current leader plus the new frame id, and
		/// the OK handler is bound to the back key before the transit. When _isCloseNowPage is
		/// true, the current scene page is first moved to Transit_NONE.
		/// </summary>
		private void OpenCommon(bool _isCloseNowPage){
			if(pageChangeFrameInfoWindow.window == null)pageChangeFrameInfoWindow.CreateWindow(cpm.rootPageChangeFrameInfoWindow, cpm.OnClickChangeFrameInfoOk, null, pageChangeFrameInfoWindow.messageText);
			
			if(friendItem == null){
				friendItem = ResourceManager.CreateObject<FriendListItem>(pageChangeFrameInfoWindow.friendListitemPrefab, pageChangeFrameInfoWindow.friendListitemAnchor);
			}
			Net.FriendData friendData = new Net.FriendData(mpb.ed.getPlayerName, mpb.ed.getCurrentTeamLeaderData);
			// Overrides the frame id so the preview card shows the frame currently held in frame
			// info data, not one carried by the leader data.
			friendData.rtpvp2_frame_id = mpb.ed.getFrameInfoData.frame_id;
			friendItem.SetChangeFrameState(friendData);
			
			if(_isCloseNowPage)mpb.sm.GetNowSceneCache().TransitPage(TransitMode.Transit_NONE);
			
			pageChangeFrameInfoWindow.UpdateUI();

			//戻るキー設定.
			SingleObject<SceneManager>.instance.SetBackKeyCallback((Action dialog) => {
				SingleObject<CommonManager>.instance.pageManager.OnClickChangeFrameInfoOk ();
			});

			mpb.TransitPage(TransitMode.Common_ChangeFrameInfoWindow);
		}

		public void Open(Net.RtPvP2FrameInfoData _frameInfoData, System.Action _callback){
			// A ranking of 0 is shown as "-"; for example a ranking of 12 becomes "12".
			string ranking = (_frameInfoData.ranking != 0) ? _frameInfoData.ranking.ToString() : "-";
			// frame_id is used directly as an index into leagueRankingFrameNameList, so it must
			// lie within that list's range.
			string frame_name = mpb.ed.GetLanguageData(GameConfig.leagueRankingFrameNameList[_frameInfoData.frame_id]);

			string int_bonus = (_frameInfoData.ranking == 0) ? string.Format(mpb.ed.GetLanguageData("system_880"), ranking, frame_name) : string.Format(mpb.ed.GetLanguageData("system_880"), ranking, frame_name);

			// Empty title, the formatted ranking text as body and one button label; the button
			// action closes the dialog and then calls _callback, which must not be null.
			pageChangeFrameInfoWindow.SetState(
				string.Empty,
				int_bonus,
				mpb.ed.GetLanguageData("common_name_372"),
				(System.Action closeDialog) => {
					closeDialog.Invoke();
					_callback.Invoke();
				},
				false);

			// Passing false leaves the current scene page untouched underneath the window.
			OpenCommon(false);
		}

		public void Close(){
			// Returns the common layer to Common_In, which turns this page off through
			// isOnTransitMode.
			mpb.TransitPage(TransitMode.Common_In);
		}
	}
	#endregion

	#region キャラクター確認ウィンドウ
    /// <summary>
    /// Inspector-bound widgets for a confirmation dialog that lists character icons in a grid and
    /// grows its background by one cell height per extra row.
    /// </summary>
    [Serializable]
	public class DataPageCharaListConfirm : CommonDialogSetting {
		public UILabel windowLabel;

		public GameObject unitIconPrefab;
		public GameObject unitIconTexturePrefab;

		public UIGrid grid;

		/// <summary>
		/// Background height captured in CreateWindow before any growth; Initialize always starts
		/// from it, so repeated openings do not stack extra rows. It stays 0 if Initialize runs
		/// before CreateWindow.
		/// </summary>
		int originHeight;

		/// <summary>
		/// Rebuilds the grid for a list of character ids: old icons are removed, the background is
		/// resized for the row count, new icons are created and the grid is repositioned.
		/// </summary>
		public virtual void Initialize(List<ulong> _charaList, UISprite bg){
			grid.enabled = true;
			List<Transform> list = grid.GetChildList();
			foreach(Transform t in list){
				// Detaching before Destroy removes the child immediately, since Destroy only takes
				// effect at the end of the frame; otherwise Reposition would still lay out the old
				// icons.
				t.parent = null;
				GameObject.Destroy(t.gameObject);
			}

			// Rows are rounded up; with 7 characters and maxPerLine 5, ceil(1.4) gives 2 rows, so
			// the background becomes originHeight plus one cellHeight. An empty list gives 0 rows
			// and keeps originHeight.
			int lineCount = Mathf.CeilToInt((float)_charaList.Count / (float)grid.maxPerLine);
			if(lineCount <= 1)
				bg.height = originHeight;
			else
				bg.height = originHeight + (int)((lineCount - 1) * grid.cellHeight);

			CreateIconForGrid (_charaList);
			grid.Reposition ();
		}
		/// <summary>
		/// Same rebuild as the id overload, but for material entries, which may be null.
		/// </summary>
		public virtual void Initialize(List<CharaMaterialData> _charaList, UISprite bg){
			grid.enabled = true;
			List<Transform> list = grid.GetChildList();
			foreach(Transform t in list){
				t.parent = null;
				GameObject.Destroy(t.gameObject);
			}

			int lineCount = Mathf.CeilToInt((float)_charaList.Count / (float)grid.maxPerLine);
			if(lineCount <= 1)
				bg.height = originHeight;
			else
				bg.height = originHeight + (int)((lineCount - 1) * grid.cellHeight);

			CreateIconForGrid (_charaList);
			grid.Reposition ();
		}

		/// <summary>
		/// One icon per id, scaled to 0.9. Ids are turned into string keys for userCharas; an owned
		/// character is drawn from the user's data, and an unknown id gets an ejected (empty) icon.
		/// </summary>
		protected void CreateIconForGrid(List<ulong> _charaList){
			for (int i = 0; i < _charaList.Count; ++i) {
				UnitIconBase unitIcon = ResourceManager.CreateObject<UnitIconBase> (unitIconPrefab, grid.transform);
				unitIcon.iconTexture = ResourceManager.CreateObject<UITexture> (unitIconTexturePrefab, unitIcon.transform);

				string charaId = _charaList [i].ToString ();
				if(ed.userCharas.ContainsKey(charaId))
					unitIcon.EditUnitData (true, true, false, ed.userCharas[charaId], false);
				else
					unitIcon.SetEject(false);

				unitIcon.transform.localScale = new Vector3 (0.9f, 0.9f);
			}
		}
		/// <summary>
		/// A null entry gives an ejected icon. Otherwise the player's own character found by
		/// chara_no is preferred, and when none is found a fresh CharaData built from chara_id is
		/// shown, so the icon still appears for a character the player lacks.
		/// </summary>
		protected void CreateIconForGrid(List<CharaMaterialData> _charaList){
			for (int i = 0; i < _charaList.Count; ++i) {
				UnitIconBase unitIcon = ResourceManager.CreateObject<UnitIconBase> (unitIconPrefab, grid.transform);
				unitIcon.iconTexture = ResourceManager.CreateObject<UITexture> (unitIconTexturePrefab, unitIcon.transform);

				CharaMaterialData material = _charaList[i];
				if(material != null){
					Net.CharaData characterdata = ed.GetPlayerCharaData(material.chara_no);
					if(characterdata != null)
						unitIcon.EditUnitData (true, true, false, characterdata, false);
					else
						unitIcon.EditUnitData (true, true, false, new Net.CharaData(material.chara_id), false);
				}
				else
					unitIcon.SetEject(false);

				unitIcon.transform.localScale = new Vector3 (0.9f, 0.9f);
			}
		}

		/// <summary>
		/// Records the untouched background height, builds the base window with the title label and
		/// buttons, then anchors the body label to the background so it follows the height changes
		/// made in Initialize.
		/// </summary>
		public CommonDialogBase CreateWindow(Transform root, System.Action onYesClick, System.Action onNoClick = null) {
			originHeight = windowBg.height;
			this.CreateWindow(root, windowLabel);
			CreateButton(onYesClick, onNoClick);
			bodyLabel.SetAnchor (windowBg.gameObject.transform);
			bodyLabel.ResetAnchors ();
			bodyLabel.UpdateAnchors ();
			return windowObject;
		}
	}

	public class PageCharaListConfirm : PageBase{
		public PageCharaListConfirm(ManagerPageBase mpb, Transform root)
			: base(mpb, root){}
		
		public DataPageCharaListConfirm pageCharaListConfirm{
			get{return cpm.dataPageCharaListConfirm;}
		}

		#region implements
		public override void Start(){
			base.Start();
			
			// Toggles the same system collider as the other pages, reached through the
			// CommonManager singleton instead of cpm.
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
		}
		
		public override void End(){
			base.End();
			
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
		}
		
		public override void Update(){
			base.Update();
			
			if(isOnChanged && isOn){}
			if(isTweensOnChanged && !isTweensOn()){}
		}
		
		public override bool isOnTransitMode(TransitMode transitMode){
			return TransitMode.Common_CharaListConfirm == transitMode;
		}
		#endregion implements
		
		/// <summary>
		/// Wraps both callbacks so either one first clears the back-key callback; the back key is
		/// bound to the No path, so pressing back counts as declining. Both callbacks must be
		/// non-null. The window is created on first use, SetState runs before Initialize fills the
		/// grid, and the transit comes last.
		/// </summary>
		public void Open(List<ulong> _charas, string _title, string _body, System.Action<System.Action> _yesCallback, System.Action<System.Action> _noCallback){
			Action<Action> yesAct = new Action<Action>((Action dialog) => {
				SingleObject<SceneManager>.instance.ClearBackKeyCallback();
				_yesCallback(dialog);
			});
			Action<Action> noAct = new Action<Action>((Action dialog) => {
				SingleObject<SceneManager>.instance.ClearBackKeyCallback();
				_noCallback(dialog);
			});
			
			SingleObject<SceneManager>.instance.SetBackKeyCallback(noAct);
			
			if(pageCharaListConfirm.window == null)pageCharaListConfirm.CreateWindow(cpm.rootPageCharaListConfirm, cpm.OnClickCharaListConfirmOk, cpm.OnClickCharaListConfirmNo);
			pageCharaListConfirm.SetState(_title,
			                              _body,
			                              null,
			                              null,
			                              yesAct,
			                              noAct);
			pageCharaListConfirm.Initialize(_charas, pageCharaListConfirm.windowBg);

			pageCharaListConfirm.UpdateUI();
			mpb.TransitPage(TransitMode.Common_CharaListConfirm);
		}
		
		/// <summary>
		/// Same flow as the id overload, with the grid filled from material entries.
		/// </summary>
		public void Open(List<CharaMaterialData> _charas, string _title, string _body, System.Action<System.Action> _yesCallback, System.Action<System.Action> _noCallback){
			Action<Action> yesAct = new Action<Action>((Action dialog) => {
				SingleObject<SceneManager>.instance.ClearBackKeyCallback();
				_yesCallback(dialog);
			});
			Action<Action> noAct = new Action<Action>((Action dialog) => {
				SingleObject<SceneManager>.instance.ClearBackKeyCallback();
				_noCallback(dialog);
			});
			
			SingleObject<SceneManager>.instance.SetBackKeyCallback(noAct);
			
			if(pageCharaListConfirm.window == null)pageCharaListConfirm.CreateWindow(cpm.rootPageCharaListConfirm, cpm.OnClickCharaListConfirmOk, cpm.OnClickCharaListConfirmNo);
			pageCharaListConfirm.SetState(_title,
			                              _body,
			                              null,
			                              null,
			                              yesAct,
			                              noAct);
			pageCharaListConfirm.Initialize(_charas, pageCharaListConfirm.windowBg);

			pageCharaListConfirm.UpdateUI();
			mpb.TransitPage(TransitMode.Common_CharaListConfirm);
		}
		
		public void Close(){
			mpb.TransitPage(TransitMode.Common_In);
		}
	}
	#endregion

	#region 段階次進化説明ダイアログ
    /// <summary>
    /// Widgets for two layouts: a one-branch dialog with a single text, and a two-branch dialog
    /// with two texts and three button labels. The three UnitIconBase fields hold the icons that
    /// Open creates, and nextStepWindowType records the type last opened.
    /// </summary>
    [Serializable]
	public class DataPageCharaNextStepWindow {
        public Transform            oneDialog_IconAnchor;
        public Transform            oneDialog_NowIconAnchor;
        public Transform            oneDialog_NextIconAnchor;
		public UILabel oneDialog_Name;
		public UILabel oneDialog_Secondname;
		public UILabel oneDialog_Text;
		public GameObject oneDialog_Icon;
		public GameObject oneDialog_EvolveIcon;
		public GameObject	oneBranchDialogObj;

        public Transform            twoDialog_IconAnchor;
        public Transform            twoDialog_NowIconAnchor;
        public Transform            twoDialog_NextIconAnchor;
		public UILabel twoDialog_Name;
		public UILabel twoDialog_Secondname;
		public UILabel twoDialog_Text;
		public UILabel twoDialog_SecondText;
		public UILabel twoDialog_EvolveButtonText;
		public UILabel twoDialog_ExceedButtonText;
		public UILabel twoDialog_NotMoveButtonText;
		public GameObject twoDialog_Icon;
		public GameObject twoDialog_EvolveIcon;
		public GameObject	twoBranchDialogObj;
		
		public GameObject	unitIconBasePrefab;
		public GameObject	unitIconTexturePrefab;
		public GameObject	pageCharaNextStepWindowObj;
		
		public UnitIconBase	unitIcon;
		public UnitIconBase	nowUnitIcon;
		public UnitIconBase	nextUnitIcon;
		public CommonPageManager.NextStepWindowType	nextStepWindowType;
	}

	[Serializable]
	public class PageCharaNextStepWindow : PageBase{
		public PageCharaNextStepWindow(ManagerPageBase mpb, Transform root)
			: base(mpb, root){}
		
		private DataPageCharaNextStepWindow pageCharaNextStepWindow{
			get{return cpm.dataPageCharaNextStepWindow;}
		}
		
		#region implements
		public override void Start(){
			base.Start();
			
			cpm.dataPageCommon.SystemColliderEnable(true);
		}
		
		public override void End(){
			base.End();
			
			cpm.dataPageCommon.SystemColliderEnable(false);
		}
		
		public override void Update(){
			base.Update();
			
			if(isOnChanged && isOn){}
			// Once the page's tweens have stopped after a change, and only while the CommonManager
			// instance exists, the page manager's close routine is called.
			if(isTweensOnChanged && !isTweensOn() && SingleObject<CommonManager>.isInstance){
				cm.pageManager.CharaNextStepWindowClose();
			}
		}
		
		public override bool isOnTransitMode(TransitMode transitMode){
			return TransitMode.Common_CharaNextStepWindow == transitMode;
		}
		#endregion implements
		/// <summary>
		/// Transits to this page, fills the labels of both layouts, chooses the target unit by
		/// window type, creates the icons for the matching layout and activates that layout.
		/// _charadata must be non-null, as its chara_id and level are read directly.
		/// </summary>
		public void Open(CommonPageManager.NextStepWindowType _nextStepWindowType, CharaData _charadata, System.Action _okCallback, System.Action _noCallback) {
			// The back-key action clears the back-key callback and then invokes _noCallback.
			System.Action okAct = new System.Action(() => {
				SingleObject<SceneManager>.instance.ClearBackKeyCallback();
				_noCallback();
			});
			mpb.TransitPage(TransitMode.Common_CharaNextStepWindow);
			// Both start as the same unit; targetUnit is replaced below according to the window
			// type.
			Unit unit         = mpb.ed.GetUnit(_charadata.chara_id, GameConfig.BattleMode.Normal);
			Unit targetUnit   = mpb.ed.GetUnit(_charadata.chara_id, GameConfig.BattleMode.Normal);

			SingleObject<SceneManager>.instance.SetBackKeyCallback(okAct);
			
			pageCharaNextStepWindow.oneDialog_Text.text = GetCharaNextStepWindowText(_nextStepWindowType);
			pageCharaNextStepWindow.oneDialog_Name.text = mpb.ed.GetLanguageData(unit.langId);
			pageCharaNextStepWindow.oneDialog_Secondname.text = mpb.ed.GetLanguageData(unit.langId2);
			pageCharaNextStepWindow.twoDialog_Text.text = GetCharaNextStepWindowText(CommonPageManager.NextStepWindowType.Evolve2Exceed);
			pageCharaNextStepWindow.twoDialog_SecondText.text = GetCharaNextStepWindowText(CommonPageManager.NextStepWindowType.ExceedLimit);
			pageCharaNextStepWindow.twoDialog_Name.text = mpb.ed.GetLanguageData(unit.langId);
			pageCharaNextStepWindow.twoDialog_Secondname.text = mpb.ed.GetLanguageData(unit.langId2);
			pageCharaNextStepWindow.twoDialog_EvolveButtonText.text = mpb.ed.GetLanguageData("system_1067");
			pageCharaNextStepWindow.twoDialog_ExceedButtonText.text = mpb.ed.GetLanguageData("system_1068");
			pageCharaNextStepWindow.twoDialog_NotMoveButtonText.text = mpb.ed.GetLanguageData("system_1071");
			pageCharaNextStepWindow.nextStepWindowType = _nextStepWindowType;

			// Set only for Evolve, Evolve2 and Deg; it selects the before/after icon group in the
			// one-branch layout.
			bool isEvolSetting = false;
			switch(_nextStepWindowType) {
			case CommonPageManager.NextStepWindowType.Evolve:
				targetUnit = mpb.ed.GetUnit(targetUnit.evoId,GameConfig.BattleMode.Normal);
				isEvolSetting = true;
				break;
			case CommonPageManager.NextStepWindowType.Evolve2:
				targetUnit	= mpb.ed.GetUnit(targetUnit.evo2Id,GameConfig.BattleMode.Normal);
				isEvolSetting = true;
				break;
			case CommonPageManager.NextStepWindowType.Deg:
				targetUnit	= mpb.ed.GetUnit(targetUnit.degId,GameConfig.BattleMode.Normal);
				isEvolSetting = true;
				break;
			case CommonPageManager.NextStepWindowType.DegExceed:
			case CommonPageManager.NextStepWindowType.Evolve2Exceed:
				// Both exceed types target the deg form when the unit has one and the second
				// evolution otherwise.
				targetUnit  = (targetUnit.IsDegEnabled) ? mpb.ed.GetUnit(targetUnit.degId, GameConfig.BattleMode.Normal) : mpb.ed.GetUnit(targetUnit.evo2Id, GameConfig.BattleMode.Normal);
				break;
			}
			// Two-branch layout: three icons are created, the character itself, its current form
			// and its target form. The current and main icons receive clones of _charadata, and
			// the target icon gets a CharaData built from the target unit with the current level
			// copied.
			if(_nextStepWindowType == CommonPageManager.NextStepWindowType.Evolve2Exceed
				|| _nextStepWindowType == CommonPageManager.NextStepWindowType.DegExceed){
				pageCharaNextStepWindow.nowUnitIcon       = ResourceManager.CreateObject<UnitIconBase>(pageCharaNextStepWindow.unitIconBasePrefab, pageCharaNextStepWindow.twoDialog_NowIconAnchor);
				pageCharaNextStepWindow.nowUnitIcon.iconTexture = ResourceManager.CreateObject<UITexture>(pageCharaNextStepWindow.unitIconTexturePrefab, pageCharaNextStepWindow.nowUnitIcon.transform);
				
				pageCharaNextStepWindow.nextUnitIcon       = ResourceManager.CreateObject<UnitIconBase>(pageCharaNextStepWindow.unitIconBasePrefab, pageCharaNextStepWindow.twoDialog_NextIconAnchor);
				pageCharaNextStepWindow.nextUnitIcon.iconTexture = ResourceManager.CreateObject<UITexture>(pageCharaNextStepWindow.unitIconTexturePrefab, pageCharaNextStepWindow.nextUnitIcon.transform);
				pageCharaNextStepWindow.unitIcon       = ResourceManager.CreateObject<UnitIconBase>(pageCharaNextStepWindow.unitIconBasePrefab, pageCharaNextStepWindow.twoDialog_IconAnchor);
				pageCharaNextStepWindow.unitIcon.iconTexture = ResourceManager.CreateObject<UITexture>(pageCharaNextStepWindow.unitIconTexturePrefab, pageCharaNextStepWindow.unitIcon.transform);
				var d = new CharaData(targetUnit);
				d.chara_level = _charadata.chara_level;
				if(_nextStepWindowType == CommonPageManager.NextStepWindowType.Evolve2
				   || _nextStepWindowType == CommonPageManager.NextStepWindowType.Deg)
				{
					d.chara_level = _charadata.chara_level;
				}
				pageCharaNextStepWindow.unitIcon.EditUnitData(true, true, false, _charadata.Clone, false, false, InfiniteScrollItemBase.SortType.NextStepDialog);
				pageCharaNextStepWindow.nowUnitIcon.EditUnitData(true, true, false, _charadata.Clone, false, false, InfiniteScrollItemBase.SortType.NextStepDialog);
				pageCharaNextStepWindow.nextUnitIcon.EditUnitData(true, true, false, d.Clone, false, false, InfiniteScrollItemBase.SortType.NextStepDialog);
			}else{
				// One-branch layout: the evolve group is shown only when isEvolSetting is true;
				// activeSelf then reflects that SetActive, choosing between a before/after pair
				// and a single icon.
				pageCharaNextStepWindow.oneDialog_Icon.SetActive(!isEvolSetting);
				pageCharaNextStepWindow.oneDialog_EvolveIcon.SetActive(isEvolSetting);
				if(pageCharaNextStepWindow.oneDialog_EvolveIcon.activeSelf){
					pageCharaNextStepWindow.unitIcon       = ResourceManager.CreateObject<UnitIconBase>(pageCharaNextStepWindow.unitIconBasePrefab, pageCharaNextStepWindow.oneDialog_NowIconAnchor);
					pageCharaNextStepWindow.unitIcon.iconTexture = ResourceManager.CreateObject<UITexture>(pageCharaNextStepWindow.unitIconTexturePrefab, pageCharaNextStepWindow.unitIcon.transform);
					
					pageCharaNextStepWindow.nextUnitIcon       = ResourceManager.CreateObject<UnitIconBase>(pageCharaNextStepWindow.unitIconBasePrefab, pageCharaNextStepWindow.oneDialog_NextIconAnchor);
					pageCharaNextStepWindow.nextUnitIcon.iconTexture = ResourceManager.CreateObject<UITexture>(pageCharaNextStepWindow.unitIconTexturePrefab, pageCharaNextStepWindow.nextUnitIcon.transform);
					// The target CharaData takes the current level only for Evolve2 and Deg; for
					// Evolve it keeps whatever level the new CharaData(targetUnit) holds.
					var d = new CharaData(targetUnit);
					if(_nextStepWindowType == CommonPageManager.NextStepWindowType.Evolve2
					   || _nextStepWindowType == CommonPageManager.NextStepWindowType.Deg)
					{
						d.chara_level = _charadata.chara_level;
					}
					pageCharaNextStepWindow.unitIcon.EditUnitData(true, true, false, _charadata.Clone, false, false, InfiniteScrollItemBase.SortType.NextStepDialog);
					pageCharaNextStepWindow.nextUnitIcon.EditUnitData(true, true, false, d.Clone, false, false, InfiniteScrollItemBase.SortType.NextStepDialog);
				}else {
					pageCharaNextStepWindow.unitIcon       = ResourceManager.CreateObject<UnitIconBase>(pageCharaNextStepWindow.unitIconBasePrefab, pageCharaNextStepWindow.oneDialog_IconAnchor);
					pageCharaNextStepWindow.unitIcon.iconTexture = ResourceManager.CreateObject<UITexture>(pageCharaNextStepWindow.unitIconTexturePrefab, pageCharaNextStepWindow.unitIcon.transform);
					// The single icon receives _charadata itself rather than a clone.
					pageCharaNextStepWindow.unitIcon.EditUnitData(true, true, false, _charadata, false, false, InfiniteScrollItemBase.SortType.NextStepDialog);
				}
			}
			// Activates the layout matching the type, so only one of the two dialogs is ever
			// visible.
			if(_nextStepWindowType == CommonPageManager.NextStepWindowType.Evolve2Exceed
				|| _nextStepWindowType == CommonPageManager.NextStepWindowType.DegExceed){
				pageCharaNextStepWindow.oneBranchDialogObj.SetActive(false);
				pageCharaNextStepWindow.twoBranchDialogObj.SetActive(true);
			}else {
				pageCharaNextStepWindow.oneBranchDialogObj.SetActive(true);
				pageCharaNextStepWindow.twoBranchDialogObj.SetActive(false);
			}
		}

		/// <summary>
		/// Maps a window type to its language text; Evolve2 and Deg share one text, and any type
		/// not listed, such as DegExceed, yields string.Empty.
		/// </summary>
		public string GetCharaNextStepWindowText(CommonPageManager.NextStepWindowType _nextStepWindowType) {
			switch(_nextStepWindowType) {
			case CommonPageManager.NextStepWindowType.EvolveMix:		return mpb.ed.GetLanguageData("system_1064");
			case CommonPageManager.NextStepWindowType.ExceedLimitMix:	return mpb.ed.GetLanguageData("system_1066");
			case CommonPageManager.NextStepWindowType.Evolve:		return mpb.ed.GetLanguageData("system_1062");
			case CommonPageManager.NextStepWindowType.Evolve2:
			case CommonPageManager.NextStepWindowType.Deg:		return mpb.ed.GetLanguageData("system_1063");
			case CommonPageManager.NextStepWindowType.Evolve2Exceed:	return mpb.ed.GetLanguageData("system_1072");
			case CommonPageManager.NextStepWindowType.ExceedLimit:		return mpb.ed.GetLanguageData("system_1065");
			}

			return string.Empty;
		}
	}
	#endregion

	#region リーグマッチング中

    /// <summary>
    /// Anchors and prefabs for the player, opponent and VS panels of the matching screen, plus the
    /// cancel button and note label. cancelHandler is set by Open and hidden from the inspector.
    /// </summary>
    [Serializable]
	public class DataPageCommonLeagueMatching {
		public Transform matchingVsAnchor;
		public Transform myPlayerAnchor;
		public Transform otherPlayerAnchor;

		public GameObject matchingVsPrefab;
		public GameObject matchingMyPlayerPrefab;
		public GameObject matchingOtherPlayerPrefab;
		public GameObject noteLabel;
		public GameObject cancelButton;

		public Tween pageTween;

		[HideInInspector] public Action cancelHandler = null;
	}
	[Serializable]
	public partial class PageCommonLeagueMatching : PageBase{
		/// <summary>
		/// isOpen is set by Open and cleared by Close and widens isOnTransitMode; isInitialized
		/// makes Update build the panels once after each Open; isMatched keeps the cancel button
		/// hidden after a match; effectCoroutine lets Close stop the running effect.
		/// </summary>
		private bool isOpen = false;
		private bool isInitialized = false;
		private bool isMatched = false;
		private Coroutine effectCoroutine = null;

		private LeagueMatchingPlayer myMatchingPlayer = null;
		private LeagueMatchingPlayer otherMatchingPlayer = null;
		private LeagueMatchingVS matchingVs = null;

		private DataPageCommonLeagueMatching dataCommonLeagueMatching{
			get{return cpm.dataPageCommonLeagueMatching;}
		}

		public PageCommonLeagueMatching(ManagerPageBase mpb, Transform root)
			: base(mpb, root){}
		
		#region implements
		public override void Start(){
			base.Start();

			// When the page finishes tweening in, the common system mask is turned off.
			dataCommonLeagueMatching.pageTween.callWhenTweenIn = delegate() {
				cm.pageManager.dataPageCommon.systemMask.enabled = false;
			};
		}
		
		public override void End(){
			base.End();
		}
		
		public override void Update(){
			base.Update();

			// Building is deferred from Open to the first Update in which the page is on.
			if(isOn && !isInitialized){
				Initialize ();
			}

			// The cancel button appears only outside friend battles, after the player's own panel
			// has finished and before a match is found; the activeSelf check makes this run once.
			if(!mpb.ed.isFriendBattle && myMatchingPlayer != null && myMatchingPlayer.IsFinished() && !isMatched && !dataCommonLeagueMatching.cancelButton.activeSelf){
				dataCommonLeagueMatching.cancelButton.SetActive(true);
			}

			// When the next scene is the battle scene, the VS panel is switched to battle wait,
			// the note is shown and CleanCharacterCard starts; the IsBattleWait check keeps this
			// to one run.
			if(mpb.ed.transitParam.scene == SceneList.SceneBattle.ToStringFromEnum() && matchingVs != null && !matchingVs.IsBattleWait()){
				matchingVs.ChangeBattleWait();
				dataCommonLeagueMatching.noteLabel.SetActive(true);

				mpb.StartCoroutine(CleanCharacterCard());
			}
		}
		
		public override bool isOnTransitMode(TransitMode transitMode){
			// While open and heading to the battle scene or to one of three listed transit
			// targets, the page also stays on in Common_Connecting and Common_In, so those layers
			// do not hide it; otherwise only Common_LeagueMatching keeps it on.
			if (mpb.ed.transitParam.scene == SceneList.SceneBattle.ToStringFromEnum() ||
				mpb.ed.transitParam.to == 3703 ||
				mpb.ed.transitParam.to == 3736 ||
				mpb.ed.transitParam.to == 3803) {

				if(isOpen){
					return transitMode == TransitMode.Common_LeagueMatching
						|| transitMode == TransitMode.Common_Connecting
						|| TransitMode.Common_In == transitMode;
				}
			}
			return TransitMode.Common_LeagueMatching == transitMode;
		}
		#endregion implements

		public bool isMyTeamFinished(){
			// Returns false until Initialize has created the player's panel.
			if(myMatchingPlayer != null && myMatchingPlayer.IsFinished()){
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reports true until both player panels exist and neither is still initializing.
		/// </summary>
		public bool isTeamInitializing(){
			if(myMatchingPlayer == null || otherMatchingPlayer == null){
				return true;
			}

			if(myMatchingPlayer.IsInitializing() || otherMatchingPlayer.IsInitializing()){
				return true;
			}

			return false;
		}

		/// <summary>
		/// Resets the match state, hides the cancel button and note, clears the three anchors, and
		/// instantiates the player, opponent and VS prefabs under them. Only the player's panel and
		/// the VS panel are initialized with the player's team; the opponent panel waits for
		/// PlayMatchingEffect.
		/// </summary>
		public void Initialize(){
			isInitialized = true;
			isMatched = false;
			effectCoroutine = null;

			dataCommonLeagueMatching.cancelButton.SetActive(false);
			dataCommonLeagueMatching.noteLabel.SetActive(false);

			NGUITools.DestroyChildren(dataCommonLeagueMatching.myPlayerAnchor);
			NGUITools.DestroyChildren(dataCommonLeagueMatching.otherPlayerAnchor);
			NGUITools.DestroyChildren(dataCommonLeagueMatching.matchingVsAnchor);

			GameObject o1 = GameObject.Instantiate(dataCommonLeagueMatching.matchingMyPlayerPrefab);
			Transform t1 = o1.transform;
			// Setting parent keeps the world position, so local position and scale are reset
			// afterwards to sit the panel on its anchor.
			t1.parent = dataCommonLeagueMatching.myPlayerAnchor;
			t1.localPosition = Vector3.zero;
			t1.localScale = Vector3.one;
			myMatchingPlayer = o1.GetComponent<LeagueMatchingPlayer>();

			GameObject o2 = GameObject.Instantiate(dataCommonLeagueMatching.matchingOtherPlayerPrefab);
			Transform t2 = o2.transform;
			t2.parent = dataCommonLeagueMatching.otherPlayerAnchor;
			t2.localPosition = Vector3.zero;
			t2.localScale = Vector3.one;
			otherMatchingPlayer = o2.GetComponent<LeagueMatchingPlayer>();

			GameObject o3 = GameObject.Instantiate(dataCommonLeagueMatching.matchingVsPrefab);
			Transform t3 = o3.transform;
			t3.parent = dataCommonLeagueMatching.matchingVsAnchor;
			t3.localPosition = Vector3.zero;
			t3.localScale = Vector3.one;
			matchingVs = o3.GetComponent<LeagueMatchingVS>();

			myMatchingPlayer.Initialize(mpb.ed.myLeagueTeam);
			matchingVs.Initialize(mpb.ed.myLeagueTeam);
		}

		/// <summary>
		/// Stores the cancel handler and clears isInitialized so the next Update rebuilds the
		/// panels after the transit.
		/// </summary>
		public void Open(Action handler){
			isOpen = true;
			isInitialized = false;
			dataCommonLeagueMatching.cancelHandler = handler;
			mpb.TransitPage(TransitMode.Common_LeagueMatching);
		}
		
		public void Close(){
			// Cleared first so isOnTransitMode falls back to Common_LeagueMatching alone.
			isOpen = false;

			// The transit happens only while the page is on; the effect coroutine is stopped and
			// its handle cleared before object cleanup starts.
			if(isOn){
				mpb.TransitPage(TransitMode.Common_None);
			}
			if(effectCoroutine != null){
				mpb.StopCoroutine(effectCoroutine);
				effectCoroutine = null;
			}

			mpb.StartCoroutine(CleanAllObject());
		}

		/// <summary>
		/// Plays the match sound at the configured SE volume, marks the match so Update no longer
		/// shows the cancel button, hides the button and keeps the coroutine handle for Close.
		/// </summary>
		public void StartEffect(Action callback){
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MATCHING_OK, SingleObject<ExternalData>.instance.getSEVolume);

			isMatched = true;
			dataCommonLeagueMatching.cancelButton.SetActive(false);
			effectCoroutine = mpb.StartCoroutine(PlayMatchingEffect(callback));
		}

		/// <summary>
		/// Initializes the opponent panel and VS panel with the opponent team, waits frame by frame
		/// until both player panels have finished and the VS panel is ready, plays the VS
		/// animation, waits for it to end, then runs callback if given. Initialize must have run
		/// first, as the panel fields are dereferenced here.
		/// </summary>
		public IEnumerator PlayMatchingEffect(Action callback){
			otherMatchingPlayer.Initialize(mpb.ed.otherLeagueTeam);
			matchingVs.SetOtherPlayer(mpb.ed.otherLeagueTeam);

			while(!myMatchingPlayer.IsFinished() || !otherMatchingPlayer.IsFinished() || !matchingVs.IsReady()){
				yield return null;
			}

			matchingVs.PlayVs();

			while(!matchingVs.IsFinished()){
				yield return null;
			}

			if(callback != null){
				callback();
			}
		}
	}
	#endregion
}
