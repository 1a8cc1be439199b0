/*
 * Runs the mix screen, where a base character is combined with selected material characters. Start
 * waits for common initialisation, registers the top, rare-confirm and favorite-confirm pages, and
 * transits to the first page inside the fade callback. The mix start button runs a chain of checks
 * in this order: level, favorites, ability, plus values, luck, then rare materials. Each check
 * either calls the next step directly or opens a confirmation dialog whose yes runs the next step.
 * MixStart sends the growth request, and the mixStart flag blocks material selection until
 * OnEnable clears it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MixPageManager : ManagerPageBase
{
	////////// @field public ////////

	////////// @field serialize ////////
	[SerializeField] public Transform rootPageMixTop;
	/// <summary>
	/// Root transforms handed to the page constructors in Start; each page is built on its own
	/// root.
	/// </summary>
	[SerializeField] public Transform rootPagePageMixRareConfirm;
	[SerializeField] public Transform rootPagePageMixFavoriteConfirm;

	/// <summary>
	/// These stay null until Start has seen common initialisation, so page calls made before then
	/// have nothing to act on.
	/// </summary>
	public PageMixTop pageMixTop;                        // Page
	public PageMixRareConfirm pageMixRareConfirm;
	public PageMixFavoriteConfirm pageMixFavoriteConfirm;

	////////// @field private ////////

	private bool mixStart = false;

	////////// @field public ////////
	public DataPageMixFavoriteConfirm dataPageMixFavoriteConfirm;
	public DataPageMixRareConfirm dataPageMixRareConfirm;
	/// <summary>
	/// PageMixTop reads this inspector data through its _dataPageMixTop property rather than
	/// holding its own copy.
	/// </summary>
	public DataPageMixTop dataPageMixTop;

	////////// @method public ////////
	public override void Awake() {
		base.Awake();

		// シーン遷移の設定
		SetParam(SceneList.SceneMix);
	}

	/// <summary>
	/// Runs as a coroutine that yields one frame at a time until SceneManager.isInitializeCommon is
	/// true. Only then are the pages registered, since they use shared managers. isStartDone is set
	/// here so that later OnEnable calls know the pages exist.
	/// </summary>
	private IEnumerator Start() {
		while (!SceneManager.isInitializeCommon) {
			yield return null;
		}

		// ページの登録
		pages.AddPage(pageMixTop = new PageMixTop(this, rootPageMixTop));

		pages.AddPage(pageMixRareConfirm = new PageMixRareConfirm(this, rootPagePageMixRareConfirm));

		pages.AddPage(pageMixFavoriteConfirm = new PageMixFavoriteConfirm(this, rootPagePageMixFavoriteConfirm));
		isStartDone = true;

		// フェードイン後に何かするときはここの中に入れる
		cm.SceneFadeOut(() => {
			// isReady becomes true only after this transit, inside the fade callback, so the page
			// is in place before the screen counts as ready.
			TransitPage(CheckStartTransitMode(TransitMode.Mix_Top, ed.transitParam));
			isReady = true;
		});
	}

	/// <summary>
	/// Unity calls OnEnable before Start on first activation, so isStartDone is still false then
	/// and Start handles the fade. On later re-enables, mixStart is cleared so the material buttons
	/// work again, and telops are allowed again after MixStart disabled them.
	/// </summary>
	private void OnEnable() {
		this.mixStart = false;

		ed.isDisableTelop = false;

		if(SceneManager.isInitializeCommon && isStartDone)
		{
			cm.SceneFadeOut( () =>
			{
				isReady = true;

				// 育成終了時のキャラの変化をリストに登録
				cm.CharaNextStepWindow(this);
			});
		}
	}

	////////// @event delegate ////////

	public class DataPageMixFavoriteConfirm {
		/// <summary>
		/// Holds the arguments Open receives until the page's Start forwards them to the dialog.
		/// </summary>
		public System.Action				callback		= null;

		public List<ulong>					charas			= new List<ulong>();
		public string						title			= string.Empty;
		public string						body			= string.Empty;
	}

	/// <summary>
	/// Open stores the data and transits to Mix_FavoriteConfirm; Start then reads
	/// MixFavoriteConfirm. Open must therefore run before the page starts, or that data is null.
	/// </summary>
	[System.Serializable] public class PageMixFavoriteConfirm : PageBase {
		public DataPageMixFavoriteConfirm	MixFavoriteConfirm	{ get; set; }

		public PageMixFavoriteConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) {
		}

		public override void Start() {
			base.Start();

			// Forwards to the favorite-confirm page reached through cm.pageManager, passing a
			// handler that receives the dialog's close action.
			mpb.cm.pageManager.pageMixFavoriteConfirm.Open( MixFavoriteConfirm.charas, MixFavoriteConfirm.title, MixFavoriteConfirm.body,
			(closeDialog) => {
				// The stored callback runs before the dialog closes.
				MixFavoriteConfirm.callback();

				closeDialog();
			});
		}

		public override void End() {
			base.End();
		}

		public override void Update() {
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return TransitMode.Mix_FavoriteConfirm == transitMode;
		}

		/// <summary>
		/// A new data object is built on every call so that values from an earlier opening cannot
		/// leak in. The list is stored by reference, not copied.
		/// </summary>
		public void Open(List<ulong> _charas, string _title, string _body, System.Action _callback) {
			MixFavoriteConfirm = new DataPageMixFavoriteConfirm();

			MixFavoriteConfirm.charas		= _charas;
			MixFavoriteConfirm.title			= _title;
			MixFavoriteConfirm.body			= _body;
			MixFavoriteConfirm.callback		= _callback;

			mpb.sm.TransitTo(TransitMode.Mix_FavoriteConfirm);
		}

		/// <summary>
		/// Also pushes the new on state to every attached tween and resets prevTween, so the page's
		/// tweens follow its visibility.
		/// </summary>
		protected override void OnChange(bool isOn) {
			this.isOn = isOn;
			this.prevTween = false;

			if(this.tweens != null) {
				foreach(var _tween in this.tweens) {
					_tween.isOn = this.isOn;
				}
			}
		}
	}

	/// <summary>
	/// Holds the rare-confirm arguments between Open and Start: the listed materials, texts, and
	/// one callback each for yes and no.
	/// </summary>
	public class DataPageMixRareConfirm {
		public System.Action				yesCallback		= null;
		public System.Action				noCallback		= null;

		public List<Net.CharaMaterialData>	charas			= new List<Net.CharaMaterialData>();
		public string						title			= string.Empty;
		public string						body			= string.Empty;
	}

	[System.Serializable] public class PageMixRareConfirm : PageBase {
		public DataPageMixRareConfirm		MixRareConfirm	{ get; set; }

		public PageMixRareConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) {
		}

		public override void Start() {
			base.Start();

			// Each button runs its stored callback and then the close action handed in by the
			// dialog.
			mpb.cm.pageManager.pageMixRareConfirm.Open( MixRareConfirm.charas, MixRareConfirm.title, MixRareConfirm.body,
			(closeDialogYes) => {
				MixRareConfirm.yesCallback();

				closeDialogYes();
			},
			(closeDialogNo) => {
				MixRareConfirm.noCallback();

				closeDialogNo();
			});
		}

		public override void End() {
			base.End();
		}

		public override void Update() {
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return TransitMode.Mix_RareConfirm == transitMode;
		}

		/// <summary>
		/// Same pattern as the favorite page: store a fresh data object, then transit so that Start
		/// opens the dialog with it.
		/// </summary>
		public void Open(List<Net.CharaMaterialData> _charas, string _title, string _body, System.Action _yesCallback, System.Action _noCallback) {
			MixRareConfirm = new DataPageMixRareConfirm();

			MixRareConfirm.charas		= _charas;
			MixRareConfirm.title		= _title;
			MixRareConfirm.body			= _body;
			MixRareConfirm.yesCallback	= _yesCallback;
			MixRareConfirm.noCallback	= _noCallback;

			mpb.sm.TransitTo(TransitMode.Mix_RareConfirm);
		}

		protected override void OnChange(bool isOn) {
			this.isOn = isOn;
			this.prevTween = false;

			if(this.tweens != null) {
				foreach(var _tween in this.tweens) {
					_tween.isOn = this.isOn;
				}
			}
		}
	}

	////////// page ////////
	[System.Serializable] public class DataPageMixTop {
		/// <summary>
		/// Anchor under which PageMixTop.Start creates the unit detail object.
		/// </summary>
		public Transform				unitDetailAnchor;
		public GameObject				unitDetailPrefab;
		public GameObject				unitDetailMixPrefab;
		public MixMaterialBoard 		mixMaterialBoard;
		public CommonButtonSetting 		CbsMixStartButton;
		public UILabel 					ButtonLabel;
	}
	/// <summary>
	/// Top mix page. It also counts as on for both confirm modes, so the top view stays visible
	/// under those dialogs.
	/// </summary>
	[System.Serializable] public class PageMixTop : PageBase {
		private UnitDetailInfo			unitDetailObject;

		public PageMixTop(ManagerPageBase mpb, Transform root) : base(mpb, root) {
		}

		public DataPageMixTop _dataPageMixTop {
			get {
				return mxpm.dataPageMixTop;
			}
		}

		public override void Start() {
			base.Start();

			// The unit detail object is created only on the first Start; later starts reuse it and
			// only refresh it through UpdateParam.
			if(unitDetailObject == null) {
				unitDetailObject = ResourceManager.CreateObject<UnitDetailInfo>(_dataPageMixTop.unitDetailPrefab, _dataPageMixTop.unitDetailAnchor);
			}

			UpdateParam();
		}

		/// <summary>
		/// Rebuilds the top view from ed. It clears the last mix result, clears the selection when
		/// the duplicate check fails, shows the base character, and refreshes the material board
		/// and the button state. It is called from Start and after clearing all materials.
		/// </summary>
		public void UpdateParam() {
			// mixの後処理
			mpb.ed.ResetMixResultData();

			// 素材キャラが重複している場合リセットする
			if(!mpb.ed.CheckMixBaseCharaSelectCharaListReset())
				mpb.ed.ClearAllSelectCharaData();

			// 素材キャラが押された場合変更用シーンへ
			unitDetailObject.Initialize(mpb.ed.selectCharaData, _dataPageMixTop.unitDetailMixPrefab, UnitDetailInfo.UnitDetailType.Mix);
			// Clicking the base icon opens the unit scene in Unit_MixSelect, the same target as
			// OnClickChangeButton.
			unitDetailObject.SetIconClickCallBack(true, () =>
			{
				SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneUnit, TransitMode.Unit_MixSelect);
			}, true);

			// ベースキャラ
			_dataPageMixTop.mixMaterialBoard.Initialize();

			// MIXボタンの有効無効切り替え
			if(mpb.ed.selectCharaList.Count == 0 || mpb.ed.getPlayerCoin < mpb.ed.getMixCost) {
				// Grayed out when no material is selected or coins fall short of the cost. For
				// example, 400 coins against a cost of 500 grays it; 500 against 500 leaves it
				// enabled.
				_dataPageMixTop.CbsMixStartButton.ChangeGrayOutMode(true);
			} else {
				_dataPageMixTop.CbsMixStartButton.ChangeGrayOutMode(false);
			}
		}

		public override void Update() {
			base.Update();
		}

		/// <summary>
		/// Mix_Top plus both confirm modes, so opening a confirm dialog does not hide this page.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode) {
			return TransitMode.Mix_Top == transitMode ||
				TransitMode.Mix_RareConfirm == transitMode ||
				TransitMode.Mix_FavoriteConfirm == transitMode;
		}
	}

	////////// @method public ////////
	public void OnClickChangeButton() {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		sm.LoadScene(SceneList.SceneUnit, TransitMode.Unit_MixSelect);
	}

	// 素材キャラ全解除ボタン
	public void OnClickMaterialAllClearButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		// After clearing, UpdateParam refreshes the board and regrays the start button, because
		// the selection is now empty.
		this.ed.ClearAllSelectCharaData();

		this.pageMixTop.UpdateParam();
	}

	// 素材キャラ選択ボタン
	public void OnClickSelectMaterialCharas()
	{
		// Ignored once MixStart has sent a request; OnEnable clears the flag on the next
		// activation.
		if(this.mixStart) {
			return;
		}

		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		this.sm.LoadScene(SceneList.SceneUnit, TransitMode.Unit_MixAddMulti);
	}

	/// <summary>
	/// Returns true when no favorite character is among the selected ones. Otherwise it opens the
	/// favorite dialog and returns false. That dialog's only callback closes it and reloads
	/// Mix_Top, so selected favorites end the start chain here. It plays its own select sound as
	/// well.
	/// </summary>
	private bool CheckFavoriteChara() {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		var favoriteCharas = ed.GetSelectFavoriteCharas();
		if(0 < favoriteCharas.Count) {
			pageMixFavoriteConfirm.Open(favoriteCharas, ed.GetLanguageData("common_name_248"), ed.GetLanguageData("system_560"),
			() => {
				cm.pageManager.pageMixFavoriteConfirm.Close();

				// ベース・素材選択画面へリロード
				sm.TransitTo(TransitMode.Mix_Top);
			});

			// 確認ダイアログを開く
			return false;
		}

		return true;
	}

	/// <summary>
	/// An empty list calls _successed at once and returns true. Otherwise the rare dialog opens,
	/// and the result arrives through _successed or _failed. Writing false to check changes the
	/// returned value only if the no callback runs before Open returns.
	/// </summary>
	private bool CheckSelectRareChara(List<Net.CharaMaterialData> _charas, System.Action _successed, System.Action _failed) {
		bool check = true;
		if(_charas.Count < 1)
		{
			// 確認を行わず、そのまま予定の動作
			_successed();
		}
		else
		{	
			var charaName			= ed.GetLanguageData("common_name_248");
			var dialogMessageFormat	= ed.GetLanguageData("system_791");

			// The 3 given to the message format is the same count passed to GetSelectRareMaterials
			// in OnClickMixStartButton.
			pageMixRareConfirm.Open(_charas, charaName, string.Format(dialogMessageFormat, 3),
			() => {
				_successed();
			},
			() => {
				check = false;
				_failed();
			});
		}

		return check;
	}

	/// <summary>
	/// Returns false without calling either callback when no base character is selected, which
	/// stops the chain silently. The warning shows only when both IsAbilityMax and
	/// IsOverAbilityValue are true. For example, max true but over false goes straight to
	/// _successed.
	/// </summary>
	private bool CheckCharaAbilityMax(System.Action _successed, System.Action _failed)
	{
		if (ed.selectCharaData == null)
		{
			return false;
		}
		
		bool check = true;

		// 開始前にアビリティ最大チェック(警告表示)
		bool isAbilityMax = this.ed.IsAbilityMax(ed.selectCharaData.chara_no);
		isAbilityMax &= ed.IsOverAbilityValue(ed.selectCharaData.chara_no);
		if (!isAbilityMax)
		{
			// MAXじゃない場合は、制限はありませんのでそのまま予定の動作
			_successed();
		}
		else
		{
			// 確認ダイアログから渡されるdelegates
			cm.OpenCommonDialog(CommonManager.CommonDialogType.AbilityMaxCharaMixConfirmation, (yesDialog) =>
			{
				yesDialog();
				_successed();
			}, (noDialog) =>
			{
				check = false;
				noDialog();
				_failed();
			});
		}

		return check;
	}

	/// <summary>
	/// Same shape as the ability check: a null base returns false with no callback, a character
	/// below max proceeds, and a character at max goes through the LvMax dialog.
	/// </summary>
	private bool CheckCharaLevelMax(System.Action _successed, System.Action _failed) {
		if (ed.selectCharaData == null)
		{
			return false;
		}
		
		bool check = true;

		// 開始前にレベル最大チェック(警告表示)
		bool isLevelMax = this.ed.IsLevelMax(ed.selectCharaData.chara_no);
		if(!isLevelMax)
		{
			// MAXじゃない場合は、制限はありませんのでそのまま予定の動作
			_successed();
		}
		else
		{
			// 確認ダイアログから渡されるdelegates
			cm.OpenCommonDialog(CommonManager.CommonDialogType.LvMaxCharaMixConfirmation, (yesDialog) =>
			{
				yesDialog();

				_successed();
			}, (noDialog) =>
			{
				check = false;
				noDialog();

				_failed();
			});
		}

		return check;
	}

	/// <summary>
	/// Chooses one of eight dialogs from the hp, power and _isSurvivalMax flags. All three false
	/// proceed with no dialog, and all three true fall to the final else. For example, hp true,
	/// power true and survival false opens HpPowerMaxCharaMixConfirmation. Every dialog's yes and
	/// no are wired the same way.
	/// </summary>
	private bool CheckCharaPlusMax(System.Action _successed, System.Action _failed)
	{
		if (ed.selectCharaData == null)
		{
			return false;
		}
		
		bool check = true;

		// オーバーしている値のステータスチェック(警告表示)
		bool isHpMax, isPowerMax, isMissileSpeedMax, _isSurvivalMax;
		ed.IsOverPlusValue(ed.selectCharaData.chara_no,
			out isHpMax, out isPowerMax, out isMissileSpeedMax, out _isSurvivalMax);

		// 分岐
		if (!isHpMax && !isPowerMax && !_isSurvivalMax)
		{
			// 全員警告対象じゃない場合は、制限はありませんのでそのまま予定の動作
			_successed();
		}
		else if (isHpMax && !isPowerMax && !_isSurvivalMax)
		{
			// hp警告対象場合
			cm.OpenCustumDialog(CommonManager.CommonDialogType.HpMaxCharaMixConfirmation, (yesDialog) =>
			{
				yesDialog();

				_successed();
			}, (noDialog) =>
			{
				check = false;
				noDialog();

				_failed();
			});
		}
		else if (!isHpMax && isPowerMax && !_isSurvivalMax)
		{
			// power警告対象場合
			cm.OpenCustumDialog(CommonManager.CommonDialogType.PowerMaxCharaMixConfirmation, (yesDialog) =>
			{
				yesDialog();

				_successed();
			}, (noDialog) =>
			{
				check = false;
				noDialog();

				_failed();
			});
		}
		else if (!isHpMax && !isPowerMax && _isSurvivalMax)
		{
			// speed警告対象場合
			cm.OpenCustumDialog(CommonManager.CommonDialogType.SpeedMaxCharaMixConfirmation, (yesDialog) =>
			{
				yesDialog();

				_successed();
			}, (noDialog) =>
			{
				check = false;
				noDialog();

				_failed();
			});
		}
		else if (isHpMax && isPowerMax && !_isSurvivalMax)
		{
			// hp、power警告対象場合
			cm.OpenCustumDialog(CommonManager.CommonDialogType.HpPowerMaxCharaMixConfirmation, (yesDialog) =>
			{
				yesDialog();

				_successed();
			}, (noDialog) =>
			{
				check = false;
				noDialog();

				_failed();
			});
		}
		else if (isHpMax && !isPowerMax && _isSurvivalMax)
		{
			// hp、speed警告対象場合
			cm.OpenCustumDialog(CommonManager.CommonDialogType.HpSpeedMaxCharaMixConfirmation, (yesDialog) =>
			{
				yesDialog();

				_successed();
			}, (noDialog) =>
			{
				check = false;
				noDialog();

				_failed();
			});
		}
		else if (!isHpMax && isPowerMax && _isSurvivalMax)
		{
			// power、speed警告対象場合
			cm.OpenCustumDialog(CommonManager.CommonDialogType.PowerSpeedMaxCharaMixConfirmation, (yesDialog) =>
			{
				yesDialog();

				_successed();
			}, (noDialog) =>
			{
				check = false;
				noDialog();

				_failed();
			});
		}
		else
		{
			// hp、power、speed警告対象場合
			cm.OpenCustumDialog(CommonManager.CommonDialogType.PlusMaxCharaMixConfirmation, (yesDialog) =>
			{
				yesDialog();

				_successed();
			}, (noDialog) =>
			{
				check = false;
				noDialog();

				_failed();
			});
		}

		return check;
	}

	/// <summary>
	/// isLuckMax ends up true only when the luck is both max and over. Over without max opens the
	/// LuckOver dialog, and not over proceeds. For example, max true and over false gives false and
	/// false, so it proceeds with no dialog.
	/// </summary>
	private bool CheckCharaLuckMax(System.Action _successed, System.Action _failed)
	{
		if (ed.selectCharaData == null)
		{
			return false;
		}
		
		bool check = true;

		bool isLuckMax = this.ed.IsLuckMax(ed.selectCharaData.chara_no);
		bool isLuckOver = ed.IsOverLuck(ed.selectCharaData.chara_no);

		isLuckMax &= isLuckOver;

		if (!isLuckMax)
		{
			if (!isLuckOver)
			{
				_successed();
			}
			else
			{
				// 確認ダイアログから渡されるdelegates
				cm.OpenCommonDialog(CommonManager.CommonDialogType.LuckOverCharaMixConfirmation,
				(yesDialog) =>
				{
					yesDialog();

					_successed();
				},
				(noDialog) =>
				{
					check = false;
					noDialog();

					_failed();
				});
			}
		}
		else
		{
			// 確認ダイアログから渡されるdelegates
			cm.OpenCommonDialog(CommonManager.CommonDialogType.LuckMaxCharaMixConfirmation,
			(yesDialog) =>
			{
				yesDialog();

				_successed();
			},
			(noDialog) =>
			{
				check = false;
				noDialog();

				_failed();
			});
		}

		return check;
	}

	/// <summary>
	/// Builds the check chain: each check's success lambda calls the next check, and MixStart comes
	/// last. Because dialogs resolve later, the actual progress runs through these callbacks rather
	/// than through the returned booleans.
	/// </summary>
	public void OnClickMixStartButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		if(!CheckCharaLevelMax(() => {
			if(!CheckFavoriteChara()) {
				return;
			}

			if(!CheckCharaAbilityMax(() => {
				if(!CheckCharaPlusMax(() => {
					if(!CheckCharaLuckMax(() => {
						// Rare materials are collected only once every earlier check has passed.
						var selectRareMaterials = ed.GetSelectRareMaterials(3);
						if(!CheckSelectRareChara(selectRareMaterials, () => {
							MixStart();
						},
						() => {
							// Declining any dialog in the chain comes here, or to the identical
							// handlers below. It closes the rare confirm page and transits back to
							// Mix_Top, even when the declined dialog was a common dialog.
							cm.pageManager.pageMixRareConfirm.Close();

							// ベース・素材選択画面へリロード
							sm.TransitTo(TransitMode.Mix_Top);
						})) {
							return;
						}
					},
					() => {
						cm.pageManager.pageMixRareConfirm.Close();

						// ベース・素材選択画面へリロード
						sm.TransitTo(TransitMode.Mix_Top);
					})) {
						return;
					}
				},
				() => {
					cm.pageManager.pageMixRareConfirm.Close();

					// ベース・素材選択画面へリロード
					sm.TransitTo(TransitMode.Mix_Top);
				})) {
					return;
				}
			},
			() => {
				cm.pageManager.pageMixRareConfirm.Close();

				// ベース・素材選択画面へリロード
				sm.TransitTo(TransitMode.Mix_Top);
			})) {
				return;
			}
		},
		() => {
			cm.pageManager.pageMixRareConfirm.Close();

			// ベース・素材選択画面へリロード
			sm.TransitTo(TransitMode.Mix_Top);
		})) {
			return;
		}
	}

	/// <summary>
	/// Blocks mixing while sm reports a connection as open.
	/// </summary>
	private bool IsEnableAction() {
		if(sm.isConnectOpen) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Sets mixStart and disables telops before sending, so material selection stays blocked until
	/// OnEnable. On a conflict-OK status it loads the UX view in the unit detail scene; any other
	/// status leaves the flags set and stays on this scene.
	/// </summary>
	public void MixStart() {
		// 実行可能かチェック
		if(!IsEnableAction()) {
			return;
		}

		this.mixStart = true;
		this.ed.isDisableTelop = true;

		var camp_growth_ids = new List<uint>();
		// Null entries are skipped. For example, values of A, null and B give the ids of A and B
		// only.
		foreach(var single in nm.startUpData.m_camp_growth.Values) {
			if(single == null)
				continue;
	
			camp_growth_ids.Add(single.camp_growth_id);
		}

		// 育成の実行
		this.nm.CharaGrowth(ed.selectCharaData.chara_no
			, ed.selectCharaNoList.ToArray()
			, this.ed.selectMaterialNoList
			, this.ed.getMixCost
			, camp_growth_ids.ToArray(),
			(Net.CommonData res) =>
		{
			if(NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
			{
				// UX成分表示演出へ遷移
				this.sm.LoadScene(SceneList.SceneUnitDetail, TransitMode.UnitDetail_Mix_UXView);
			}
		});
	}
}
