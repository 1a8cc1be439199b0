/*
 * Runs the evolve scene, which serves four evolve types (normal, blazing, revert and ex-limit)
 * through one top page and one rare-material confirm page. transitTable maps each type to three
 * transit modes indexed by transitIndex. Those pages work out the active type by matching
 * ed.transitParam.to against a row of this table. Clicking the evolve button either starts the
 * server request at once or first opens the confirm page when rare materials would be consumed,
 * and that page's yes callback runs the same start method. EvolveStart and ExceedLimitStart refuse
 * to run while a connection is open or while ed.isDisableTelop is set. On a conflict-ok response
 * they load the unit detail scene in the type's detail mode.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class EvolvePageManager : ManagerPageBase {
	
	/// <summary>
	/// Indexes into each transitTable row: Top, rare-material Confirm, and the Detail mode loaded
	/// after a successful request.
	/// </summary>
	public enum transitIndex {
		Top,
		Confirm,
		Detail,
	}
	
	public Transform rootPageEvolveTop = null;
	public Transform rootPageEvolveRareConfirm = null;
	private PageEvolveRareConfirm pageEvolveRareConfirm = null;
	
	public static readonly Dictionary<GameConfig.EvolveType, TransitMode[]> transitTable = new Dictionary<GameConfig.EvolveType, TransitMode[]> {
		{ GameConfig.EvolveType.Evolve, new TransitMode[] {
			TransitMode.Evolve_Top,
			TransitMode.Evolve_RareConfirm,
			TransitMode.UnitDetail_Evolve_UXView,
		}},
		{ GameConfig.EvolveType.Blazing, new TransitMode[] {
			TransitMode.BlazingEvolve_Top,
			TransitMode.BlazingEvolve_RareConfirm,
			TransitMode.UnitDetail_BlazingEvolve_UXView,
		}},
		{ GameConfig.EvolveType.Revert, new TransitMode[] {
			TransitMode.RevertEvolve_Top,
			TransitMode.RevertEvolve_RareConfirm,
			TransitMode.UnitDetail_RevertEvolve_UXView,
		}},
		{ GameConfig.EvolveType.Exlimit, new TransitMode[] {
			TransitMode.ExceedLimit_Top,
			TransitMode.ExceedLimit_RareConfirm,
			TransitMode.UnitDetail_ExceedLimit_UXView,
		}}
	};
	
	/// <summary>
	/// The coroutine waits one frame at a time until common initialization finishes. Pages are
	/// registered before isStartDone is set, so OnEnable, which on first activation runs before
	/// Start, cannot transit to a page that is not yet registered.
	/// </summary>
	IEnumerator Start () {
		while(!SceneManager.isInitializeCommon)
			yield return null;
		pages.AddPage(new PageEvolveTop(this, rootPageEvolveTop));
		pages.AddPage(pageEvolveRareConfirm = new PageEvolveRareConfirm(this, rootPageEvolveRareConfirm));
		isStartDone = true;
		cm.SceneFadeOut(delegate() {
			// isReady is set only after the fade completes and the page transit has been
			// requested.
			TransitPage(CheckStartTransitMode(TransitMode.Evolve_Top, ed.transitParam));
			isReady = true;
		});
	}
	
	public override void Awake () { 
		base.Awake ();
		SetParam(SceneList.SceneEvolve);
	}

	private void OnEnable () {
		// Clearing the flag on every enable re-arms EvolveStart and ExceedLimitStart, which set it
		// and then return early while it stays set.
		ed.isDisableTelop = false;

		// This handles re-enabling after the first Start; on first activation isStartDone is still
		// false and Start does the fade and transit itself.
		if (SceneManager.isInitializeCommon && isStartDone)
		{
			cm.SceneFadeOut(delegate() {
				TransitPage(CheckStartTransitMode(TransitMode.Evolve_Top, ed.transitParam));
				isReady = true;
			});
		}
	}
	
	public DataPageEvolveRareConfirm dataPageEvolveRareConfirm;
	public DataPageEvolveTop dataPageEvolveTop;
	
	/// <summary>
	/// Carries the arguments of PageEvolveRareConfirm.Open to its Start, which runs after the
	/// transit. The constructor repeats the field defaults.
	/// </summary>
	public class DataPageEvolveRareConfirm {
		public List<Net.CharaMaterialData> charas = new List<Net.CharaMaterialData>();
		public string title = string.Empty;
		public string body = string.Empty;
		public Action yesCallback = null;
		public Action noCallback = null;
		public DataPageEvolveRareConfirm () {
			charas = new List<Net.CharaMaterialData>();
			title = string.Empty;
			body = string.Empty;
			yesCallback = null;
			noCallback = null;
		}
	}
	
	[System.Serializable]
	public class PageEvolveRareConfirm : PageBase {
		public PageEvolveRareConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) {}
		
		public DataPageEvolveRareConfirm EvolveRareConfirm { get; set; }
		
		/// <summary>
		/// Start reads EvolveRareConfirm, so the page must be reached through Open, which fills it
		/// in before transiting.
		/// </summary>
		public override void Start () {
			base.Start();
			mpb.cm.pageManager.pageMixRareConfirm.Open(EvolveRareConfirm.charas, EvolveRareConfirm.title, EvolveRareConfirm.body
				, delegate(Action closeDialogYes) {
					EvolveRareConfirm.yesCallback();
					closeDialogYes();
			}, delegate(Action closeDialogNo) {
				EvolveRareConfirm.noCallback();
				closeDialogNo();
			});
		}
		
		public override void End () {
			base.End();
		}
		
		public override void Update () {
			base.Update();
		}
		
		public override bool isOnTransitMode (TransitMode transitMode) {
			return transitMode == TransitMode.Evolve_RareConfirm
					|| transitMode == TransitMode.BlazingEvolve_RareConfirm
					|| transitMode == TransitMode.RevertEvolve_RareConfirm
					|| transitMode == TransitMode.ExceedLimit_RareConfirm;
		}

		/// <summary>
		/// Stores the dialog data and then transits to the Confirm mode of _type. The dictionary
		/// indexer throws for a type that has no row, such as None.
		/// </summary>
		public void Open(List<Net.CharaMaterialData> _charas, string _title, string _body, GameConfig.EvolveType _type, Action _yesCallback, Action _noCallback) {
			EvolveRareConfirm = new DataPageEvolveRareConfirm();
			EvolveRareConfirm.charas = _charas;
			EvolveRareConfirm.title = _title;
			EvolveRareConfirm.body = _body;
			EvolveRareConfirm.yesCallback = _yesCallback;
			EvolveRareConfirm.noCallback = _noCallback;
			mpb.sm.TransitTo(transitTable[_type][(int)transitIndex.Confirm]);
		}
		
		/// <summary>
		/// Pushes the new on-state to every tween of the page and clears prevTween.
		/// </summary>
		protected override void OnChange (bool isOn) {
			this.isOn = isOn;
			prevTween = false;
			if(tweens != null)
				foreach(Tween t in tweens)
					t.isOn = this.isOn;
		}
	}
	
	[System.Serializable]
	public class DataPageEvolveTop {
		public Transform beforeUnitDetailAnchor;
		public Transform afterUnitDetailAnchor;
		public GameObject unitDetailPrefab;
		public GameObject unitDetailExLimitPrefab;
		public EvolveMaterialBoard evolveMaterialBoard;
		public CommonButtonSetting CbsEvolveStartButton;
	}
	
	[System.Serializable]
	public class PageEvolveTop : PageBase {
		private UnitDetailInfo beforeUnitDetailObject;
		private UnitDetailInfo afterUnitDetailObject;
		
		public PageEvolveTop(ManagerPageBase mpb, Transform root) : base(mpb, root) {}
		
		public DataPageEvolveTop _dataPageEvolveTop {
			get	{ return epm.dataPageEvolveTop;	}
		}
		
		/// <summary>
		/// Finds the type whose Top mode equals transitParam.to. If no row matches, Initialize is
		/// skipped and the page keeps whatever it showed before.
		/// </summary>
		public override void Start () {
			base.Start();
			foreach(KeyValuePair<GameConfig.EvolveType, TransitMode[]> _ in transitTable) {
				if((uint)_.Value[(int)transitIndex.Top] == mpb.ed.transitParam.to) {
					Initialize(_.Key);
					break;
				}
			}
		}
		
		public override void Update () {
			base.Update();
		}
		
		/// <summary>
		/// The top page also stays on in every RareConfirm mode, so it remains active underneath
		/// the confirm dialog.
		/// </summary>
		public override bool isOnTransitMode (TransitMode transitMode) {
			return transitMode == TransitMode.Evolve_Top
					|| transitMode == TransitMode.ExceedLimit_Top
					|| transitMode == TransitMode.BlazingEvolve_Top
					|| transitMode == TransitMode.RevertEvolve_Top
					|| transitMode == TransitMode.Evolve_RareConfirm
					|| transitMode == TransitMode.BlazingEvolve_RareConfirm
					|| transitMode == TransitMode.RevertEvolve_RareConfirm
					|| transitMode == TransitMode.ExceedLimit_RareConfirm;
		}
		
		/// <summary>
		/// The two detail widgets are created on first use and reused on later calls.
		/// </summary>
		public void Initialize (GameConfig.EvolveType evoType) {
			if(beforeUnitDetailObject == null)
				beforeUnitDetailObject = ResourceManager.CreateObject<UnitDetailInfo>(_dataPageEvolveTop.unitDetailPrefab, _dataPageEvolveTop.beforeUnitDetailAnchor);
			if(afterUnitDetailObject == null)
				afterUnitDetailObject = ResourceManager.CreateObject<UnitDetailInfo>(_dataPageEvolveTop.unitDetailPrefab, _dataPageEvolveTop.afterUnitDetailAnchor);
			
			beforeUnitDetailObject.Initialize(mpb.ed.selectCharaData, afterUnitDetailObject, null, UnitDetailInfo.UnitDetailType.Normal);

			// This looks up the selected chara's own unit data. Its evoId, evo2Id or degId
			// supplies the id of the result, and its recipe getters supply the materials.
			Unit afterEvoUnit = mpb.ed.GetUnit(mpb.ed.selectCharaData.chara_id, GameConfig.BattleMode.Normal);
			Net.CharaData afterCharaData = mpb.ed.selectCharaData.Clone;
			uint[] evoRecipeMaterials = null;
			bool isExLimit = false;
			uint evoMinLevel = 1;
			
			// Each case sets the preview data, the minimum level and the recipe. Evolve resets the
			// result to level 1 and needs the unit's max level. Blazing and Revert need level 100.
			// Ex-limit keeps the id, raises exlimit_count and takes its recipe from the selected
			// chara.
			switch(evoType) {
				case GameConfig.EvolveType.Evolve:
					afterCharaData.chara_id = afterEvoUnit.evoId;
					afterCharaData.chara_level = 1;
					evoMinLevel = afterEvoUnit.GetMaxLevel(mpb.ed.selectCharaData);
					evoRecipeMaterials = afterEvoUnit.GetRecipe();
					break;
				case GameConfig.EvolveType.Blazing:
					afterCharaData.chara_id = afterEvoUnit.evo2Id;
					evoMinLevel = 100;
					evoRecipeMaterials = afterEvoUnit.GetRecipe2();
					break;
				case GameConfig.EvolveType.Revert:
					afterCharaData.chara_id = afterEvoUnit.degId;
					evoMinLevel = 100;
					evoRecipeMaterials = afterEvoUnit.GetRecipe3();
					break;
				case GameConfig.EvolveType.Exlimit:
					afterCharaData.exlimit_count++;
					evoMinLevel = afterEvoUnit.GetMaxLevel(mpb.ed.selectCharaData);
					evoRecipeMaterials = afterEvoUnit.GetExLimitRecipe(mpb.ed.selectCharaData);
					isExLimit = true;
					break;
			}

			// Revert shares the BlazingEvoAfter detail type. Ex-limit uses its own prefab and the
			// ExLimitAfter type.
			if(!isExLimit) {
				UnitDetailInfo.UnitDetailType unitType = UnitDetailInfo.UnitDetailType.None;
				switch(evoType) {
					case GameConfig.EvolveType.Evolve:
						unitType = UnitDetailInfo.UnitDetailType.EvoAfter;
						break;
					case GameConfig.EvolveType.Blazing:
						unitType = UnitDetailInfo.UnitDetailType.BlazingEvoAfter;
						break;
					case GameConfig.EvolveType.Revert:
						unitType = UnitDetailInfo.UnitDetailType.BlazingEvoAfter;
						break;
				}
				afterUnitDetailObject.Initialize(afterCharaData, unitType);
			}
			else
				afterUnitDetailObject.Initialize(afterCharaData, _dataPageEvolveTop.unitDetailExLimitPrefab, UnitDetailInfo.UnitDetailType.ExLimitAfter);
			
			// Ex-limit has a single cost, while the other types look up their cost by type.
			uint evoCost = isExLimit ? mpb.ed.getExceedLimitCost : mpb.ed.getEvolveCost(evoType);

			bool isEligible = _dataPageEvolveTop.evolveMaterialBoard.Initialize(mpb.ed.selectCharaData, evoCost, evoRecipeMaterials);
			
			// The blocking reasons are checked in a fixed order: level, then materials, then
			// coins. Only the first failing one sets the label. For example, a chara below the
			// level that also lacks coins shows only the level message. The button is enabled only
			// when all three checks pass.
			if (mpb.ed.selectCharaData.chara_level < evoMinLevel) {
				_dataPageEvolveTop.CbsEvolveStartButton.SetLabelText(mpb.ed.GetLanguageData("comnon_name_493"));
				_dataPageEvolveTop.CbsEvolveStartButton.ChangeGrayOutMode(true);
			}
			else if (!isEligible) {
				_dataPageEvolveTop.CbsEvolveStartButton.SetLabelText(mpb.ed.GetLanguageData("comnon_name_495"));
				_dataPageEvolveTop.CbsEvolveStartButton.ChangeGrayOutMode(true);
			}
			else if (mpb.ed.getPlayerCoin < evoCost) {
				_dataPageEvolveTop.CbsEvolveStartButton.SetLabelText(mpb.ed.GetLanguageData("comnon_name_494"));
				_dataPageEvolveTop.CbsEvolveStartButton.ChangeGrayOutMode(true);
			}
			else {
				if (!isExLimit)
					_dataPageEvolveTop.CbsEvolveStartButton.SetLabelText(mpb.ed.GetLanguageData("common_name_369"));
				else
					_dataPageEvolveTop.CbsEvolveStartButton.SetLabelText(mpb.ed.GetLanguageData("common_name_539"));

				_dataPageEvolveTop.CbsEvolveStartButton.ChangeGrayOutMode(false);
			}
		}
	}
	
	public void OnClickEvolveButton () {
		SingleObject<AudioManager> .instance.SE_UI_play (AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData> .instance.getSEVolume);
		Net.CharaData selectCharaData = ed.selectCharaData;
		
		// A missing selection, or a chara id below 1, shows the data-update dialog and reloads the
		// boot scene instead of evolving.
		if (selectCharaData == null || selectCharaData.chara_id < 1) {
			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.GameDataUpdate, delegate(Action closeDialogOK)
			{
				closeDialogOK();
				sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
			});
			return;
		}
		
		// The type is taken from the current mode matching either the Top or the Confirm column.
		// If neither matches, evoType stays None.
		TransitMode nowTransit = (TransitMode)ed.transitParam.to;
		GameConfig.EvolveType evoType = GameConfig.EvolveType.None;
		foreach(KeyValuePair<GameConfig.EvolveType, TransitMode[]> _ in transitTable)
			if(_.Value[(int)transitIndex.Top] == nowTransit || _.Value[(int)transitIndex.Confirm] == nowTransit) {
				evoType = _.Key;
				break;
			}
		
		if(evoType == GameConfig.EvolveType.Exlimit) {
			// The same 3 passed to the rare-material lookup is formatted into the dialog body. An
			// empty list skips the dialog entirely.
			List<Net.CharaMaterialData> charas = ed.GetExLimitRareMaterialCharas(selectCharaData, 3);
			if (charas.Count < 1) {
				ExceedLimitStart(selectCharaData);
			} else {
				string title = ed.GetLanguageData("common_name_248");
				string body = string.Format(ed.GetLanguageData("system_792"), 3);
				pageEvolveRareConfirm.Open(charas, title, body, evoType,
				                           delegate() {
					ExceedLimitStart(selectCharaData);
				}, delegate() {
					cm.pageManager.pageMixRareConfirm.Close();
					sm.TransitTo(nowTransit);
				});
			}
		}
		else {
			List<Net.CharaMaterialData> charas = ed.GetEvolveRareMaterialCharas(selectCharaData.chara_id, evoType, 3);
			if (charas.Count < 1) {
				EvolveStart(selectCharaData.chara_id, evoType);
			} else {
				string _body = string.Empty;
				// The body key depends on the type. Blazing and Revert share one key.
				switch(evoType) {
					case GameConfig.EvolveType.Evolve:
						_body = "system_482";
						break;
					case GameConfig.EvolveType.Blazing:
					case GameConfig.EvolveType.Revert:
						_body = "system_868";
						break;
				}

				string body = string.Format(ed.GetLanguageData(_body), 3);
				string title = ed.GetLanguageData("common_name_248");
				pageEvolveRareConfirm.Open(charas, title, body, evoType, delegate() {
					EvolveStart(selectCharaData.chara_id, evoType);
				}, delegate() {
					cm.pageManager.pageMixRareConfirm.Close();
					sm.TransitTo(nowTransit);
				});
			}
		}
	}

	/// <summary>
	/// The guards run in order: a connection is open, then a request is already pending. The flag
	/// is set before the unit lookup and the network call, so repeated clicks cannot send a second
	/// request.
	/// </summary>
	private void EvolveStart(uint charaId, GameConfig.EvolveType evoType) {
		if (!IsEnableAction())
			return;
		
		if (ed.isDisableTelop)
			return;
		
		ed.isDisableTelop = true;

		Unit unit = ed.GetUnit(charaId, GameConfig.BattleMode.Normal);
		if (unit == null)
			return;

		uint cost = ed.getEvolveCost(evoType);
		TransitMode detailTransit = transitTable[evoType][(int)transitIndex.Detail];

		// Units that can battle use CharaAwake, keyed by chara_no with the evolve type passed as a
		// number. Other units use CharaAwakeMaterial, keyed by chara_id.
		if (unit.CanBattle) {
			nm.CharaAwake((uint)evoType, ed.selectCharaData.chara_no, ed.GetEvolveRecipeMaterials(charaId, evoType), cost, delegate(Net.CommonData res) {
				// Only a conflict-ok status moves on to the detail scene in this type's Detail
				// mode.
				if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code)) {
					sm.LoadScene(SceneList.SceneUnitDetail, detailTransit);
				}
			});
		} else {
			nm.CharaAwakeMaterial(ed.selectCharaData.chara_id, ed.GetEvolveRecipeMaterials(charaId, evoType), cost, delegate(Net.CommonData res) {
				if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code)) {
					sm.LoadScene(SceneList.SceneUnitDetail, detailTransit);
				}
			});
		}
	}

	/// <summary>
	/// Returns false while sm reports an open connection, which blocks both start methods.
	/// </summary>
	private bool IsEnableAction() {
		if (sm.isConnectOpen) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Uses the same guard order as EvolveStart. UnitDetail_ExceedLimit_UXView is the Detail entry
	/// of the Exlimit row.
	/// </summary>
	private void ExceedLimitStart(Net.CharaData baseCharaData) {
		if (!IsEnableAction())
			return;
		
		if (ed.isDisableTelop)
			return;
		
		ed.isDisableTelop = true;
		nm.CharaExLimit(ed.selectCharaData.chara_no, ed.GetExLimitMaterialCharas(baseCharaData), ed.getExceedLimitCost, delegate(Net.CommonData res) {
			if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code)) {
				sm.LoadScene(SceneList.SceneUnitDetail, TransitMode.UnitDetail_ExceedLimit_UXView);
			}
		});
	}
	
	public void OnClickEvolveConfirmOk () {}
	public void OnClickEvolveCancel() {}
}
