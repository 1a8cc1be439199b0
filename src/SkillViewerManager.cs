/*
 * Previews one unit's skill animation against a target unit and then leaves the scene once the
 * animation and any knockback have finished. Start wires the sound, shake and hit-stop callbacks
 * and queues Load. RoutineUpdate runs queued load coroutines only after the wipe-in has finished.
 * Load and PlayMotion build the units and leave one-shot delegates (markerStart, cutinLabelCall)
 * for UpdateView to consume. Each LateUpdate, UpdateView passes a fixed chain of gates before the
 * units advance: load queue empty, wipe-out done, marker fade, cut-in label, hit-stop, cut-in
 * playback. Hit callbacks share timeStop, lastStand and blowT with UpdateView.
 */
using GameBattle;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public class SkillViewerManager : MonoBehaviour
{
	#region property
	private SpriteResourceManager srm {
		get {
			return SingleObject<SpriteResourceManager>.instance;
		}
	}
	private UnitSpriteCreate usc {
		get {
			return SingleObject<UnitSpriteCreate>.instance;
		}
	}
	private EffectSpriteCreate esc {
		get {
			return SingleObject<EffectSpriteCreate>.instance;
		}
	}
	private ExternalData ed {
		get {
			return SingleObject<ExternalData>.instance;
		}
	}
	private AssetBundleResource.ABRManager abrm {
		get {
			return SingleObject<AssetBundleResource.ABRManager>.instance;
		}
	}
	private ResourceManager rm {
		get {
			return SingleObject<ResourceManager>.instance;
		}
	}
	private Transform _cachedTransform;
	private Transform cachedTransform {
		get {
			// Unity's bool test on the object also treats a destroyed Transform as missing, so the
			// cache is refetched in that case.
			if (!_cachedTransform) {
				_cachedTransform = transform;
			}
			return _cachedTransform;
		}
	}
	private GameObject _cachedGameObject;
	private GameObject cachedGameObject {
		get {
			if (!_cachedGameObject) {
				_cachedGameObject = gameObject;
			}
			return _cachedGameObject;
		}
	}
	#endregion
	public Transform panelCenterRoot;
	public Transform zoomRoot;
	public Transform noZoomRoot;
	public UITexture textureBg;
	public UIPanel hudPanel;
	public UIPanel bgPanel;
	public VirtualResolution vr;
	public BattleRangeBlock rangeBlockPrefab;
	public CutInLabel cutinLabelPrefab;
	public BattleHelpMessage helpMsg;
	/// <summary>
	/// Characters draw at 3050, range blocks at 3055, cut-ins at 3150 and the wipe from 3350, so
	/// each group stacks above the previous one.
	/// </summary>
	private const int CHARA_RENDER_QUEUE = 3050;
	private const int CUTIN_RENDER_QUEUE = 3150;
	private const int viewLayer = 12;
	public static SkillViewerManager instance;
	private BattleScreenManager screenMng = new BattleScreenManager();
	private SpriteUnitController controller;
	private SpriteUnitController hitCtrl;
	private int mapBgId;
	private uint enemyId;
	private Unit unit;
	private bool isFirstCutIn;
	private SpriteEffectController cutin;
	private CriMovieViewer movie;
	private ActionManager.SecretPhase cutinPhase;
	private MarkerManager markerMng = new MarkerManager();
	private Queue<IEnumerator> loadQueue = new Queue<IEnumerator>();
	private BattleWipe wipe;
	private Skill ex0, ex1;
	private bool noHit;
	private System.Action exitCall;
	/// <summary>
	/// While true, UpdateView puts the target back into its stand pose whenever its animation
	/// stops. The last hit and HitPlayCallback clear it.
	/// </summary>
	private bool lastStand = true;
	private System.Action markerStart;
	private System.Action cutinLabelCall;
	private bool isBlow;
	private bool isBlowTag;
	private Vector2 blowVector = Vector2.zero;
	private Vector2 hitMountLocalPosition = Vector2.zero;
	/// <summary>
	/// PlayMotion sets the easing and start value. Setting next to 1 starts the knockback, and
	/// UpdateView scales blowVector by its current value. Exit waits for isEnd.
	/// </summary>
	private GameUtility.CLerp blowT = 0.6f;
	private SkillViewerPageManager svpm;
	/// <summary>
	/// Passed by ref to PlayEffectLabelNext, so the count carries over from one hit to the next.
	/// </summary>
	private int hitC;
	private bool isCreating;
	/// <summary>
	/// Hit-stop seconds still to run. data.stop keeps the larger value, so an overlapping shorter
	/// stop can't cut a longer one short.
	/// </summary>
	private float timeStop;
	#region 全体通知コールバック
	// キャラクター用ヒットフレームコールバック
	private bool HitCallback(SpriteUserSettingManager.HitType hitType, string endLabel, bool hitLast)
	{
		// Returns false without a target, or when PlayMotion found no damage-type script entry, so
		// a pure support skill shows no reaction.
		if (hitCtrl == null) {
			return false;
		}
		if (noHit) {
			return false;
		}
		hitCtrl.PlayHit(endLabel, !hitLast);
		// The knockback starts at the last hit only when the animation has no blow tags. With
		// tags, the blow callback set in Load starts it instead.
		if (hitLast && isBlow && !isBlowTag) {
			blowT.next = 1f;
		}
		lastStand = !hitLast;
		// The effect name is chosen by indexing the table with the hit type, and it is spawned
		// only if the effect system knows that name.
		var ef = SpriteUserSettingManager.cHitEfNames[(int)hitType];
		if (esc.IsEffect(ef)) {
			var h = esc.CreateEffect(ef);
			h.SetLayer(viewLayer);
			h.SetRenderQueue(CHARA_RENDER_QUEUE);
			h.parentLink = hitCtrl;
			// Parenting to the waist keeps the effect on the target while it moves or is knocked
			// back.
			h.cachedTransform.parent = hitCtrl.waistTransform;
			h.cachedTransform.localPosition = Vector3.back;
			h.cachedTransform.localScale = Vector3.one;
			h.PlayEffectLabelNext(ref hitC);
			h.SetPlayEndDestroy(true);
		}
		return true;
	}
	// キャラクター用ヒットフレームコールバック
	private void HitPlayCallback(string endLabel, float startTime, float stopTime)
	{
		hitCtrl.PlayHit(endLabel, startTime, stopTime);
		// Stops UpdateView from replacing this timed hit motion with the stand pose.
		lastStand = false;
	}
	public void SafeShakeRight(float shakeScalar, float shakeSpeed, float shakeTime)
	{
		screenMng.SetScreenShake(Vector2.right * shakeScalar, Vector2.right * shakeSpeed, shakeTime);
	}
	public void SafeShakeUp(float shakeScalar, float shakeSpeed, float shakeTime)
	{
		screenMng.SetScreenShake(Vector2.up * shakeScalar, Vector2.up * shakeSpeed, shakeTime);
	}
	public void SafeShakeVector(float shakeScalar, float shakeSpeed, float shakeTime)
	{
		// Random.value adds 0 to 1 separately on each axis, so the two axes shake at slightly
		// different speeds.
		var vec = new Vector2(shakeSpeed + UnityEngine.Random.value, shakeSpeed + UnityEngine.Random.value);
		screenMng.SetScreenShake(Vector2.one * shakeScalar, vec, shakeTime);
	}
	public void SafeFollowConvertToPoint(ref Vector2 point)
	{
		screenMng.FollowConvertToPoint(ref point);
	}
	#endregion
	// マーカー用コールバック
	private BattleRangeBlock CreateUIRangeBlock()
	{
		// Created hidden under the panel centre. Its queue of 3055 places it above characters and
		// below cut-ins.
		var rtn = (BattleRangeBlock)Instantiate(rangeBlockPrefab);
		rtn.cachedGameObject.SetActive(false);
		rtn.renderQueue = 3055;
		rtn.cachedGameObject.layer = viewLayer;
		GameUtility.SetTransIdentity(rtn.cachedTransform, panelCenterRoot);
		return rtn;
	}
	// カットインラベル作製コールバック
	private CutInLabel CreateCutInLabel()
	{
		var l = (CutInLabel)Instantiate(cutinLabelPrefab);
		GameUtility.SetTransIdentity(l.transform, hudPanel.cachedTransform);
		l.enabled = true;
		return l;
	}
	#region method
	void Awake()
	{
		// RoutineUpdate loops while this is set. Clearing it in OnDestroy ends that loop.
		instance = this;
	}
	void OnDestroy()
	{
		if (controller) {
			Destroy(controller.gameObject);
		}
		if (hitCtrl) {
			Destroy(hitCtrl.gameObject);
		}
		SpriteUserSettingManager.Reset();
		screenMng.Destroy();
		markerMng.Destroy();
		if (rangeBlockPrefab) {
			rangeBlockPrefab.FreeTexture();
		}
		rangeBlockPrefab = null;
		cutinLabelPrefab = null;
		// The background texture is unloaded explicitly, then the reference is dropped.
		var tex = textureBg.mainTexture;
		if (tex) {
			UnityEngine.Resources.UnloadAsset(tex);
		}
		textureBg.mainTexture = tex = null;
		instance = null;
		// Tears down the effect, unit and sprite singletons' objects together with this viewer.
		Destroy(esc.GetGameObject());
		Destroy(usc.GetGameObject());
		Destroy(srm.GetGameObject());
	}
	void Start()
	{
		GameUtility.mirrorWorld = false;
		svpm = GetComponent<SkillViewerPageManager>();
		// Held in a field so UpdateView can call it once and then null it.
		exitCall = Exit;
		mapBgId = ed.playerParamInfo.skillViewBgId;
		enemyId = ed.playerParamInfo.skillViewEnemyId;
		if (bgPanel) {
			bgPanel.sortingOrder = GameUtility.GetOrderLayerValue(GameUtility.OrderLayer.Ground);
		}
		// Started before anything is queued. It idles until Load is enqueued at the end of Start.
		StartCoroutine(RoutineUpdate());
		#region wipe
		wipe = new GameObject("wipe", typeof(BattleWipe)).GetComponent<BattleWipe>();
		GameUtility.SetTransIdentity(wipe.cacheTrans, cachedTransform);
		wipe.vrRoot = vr;
		wipe.cacheObject.layer = viewLayer;
		wipe.startRenderQueue = 3350;
		// Loading waits for this wipe-in to end. UpdateView plays the wipe-out only after loading
		// finishes.
		wipe.WipeIn(0.1f);
		#endregion
		// ユーザー用コールバック作製
		{
			var data = new SpriteUserSettingManager.UserDataCallback();
			var am = SingleObject<AudioManager>.instance;
			data.hit = (string hit_se) => {
				// The third argument is randomised between 0.8 and 1.2 on every hit.
				am.SEPlay(hit_se, ed.getSEVolume, UnityEngine.Random.Range(0.8f, 1.2f));
			};
			data.voice = (string voice) => {
				am.VoicePlay(voice, ed.getVoiceVolume);
			};
			data.se = (string se) => {
				am.SEPlay(se, ed.getSEVolume);
			};
			data.stop = (float time) => {
				timeStop = Mathf.Max(timeStop, time);
			};
			data.shake = (float s, float c, float t) => {
				screenMng.SetScreenShake(Vector2.one * s, new Vector2(c + UnityEngine.Random.value, c + UnityEngine.Random.value), t);
			};
			data.shakeVertical = (float s, float c, float t) => {
				screenMng.SetScreenShake(Vector2.up * s, Vector2.up * c, t);
			};
			data.shakeHorizon = (float s, float c, float t) => {
				screenMng.SetScreenShake(Vector2.right * s, Vector2.right * c, t);
			};
			SpriteUserSettingManager.SetUserDataCallback(data);
		}
		esc.LoadLocalEffects();
		screenMng.Initialize();
		screenMng.SetRoot(zoomRoot);
		markerMng.Initialize();
		// Front and back blocks come from the same factory.
		markerMng.SetCreateFrontBlockCall(() => {
			return CreateUIRangeBlock();
		});
		markerMng.SetCreateBackBlockCall(() => {
			return CreateUIRangeBlock();
		});
		loadQueue.Enqueue(Load());
	}
	IEnumerator RoutineUpdate()
	{
		// Steps the head coroutine by hand and yields each Current, so nested StartCoroutine waits
		// still block. The coroutine is dequeued only after it finishes, which keeps UpdateView
		// idle while it runs. If the wipe-out has already finished when work is queued, the wipe
		// comes back in first.
		while (instance) {
			if (0 < loadQueue.Count) {
				if (wipe.isWipeInEnd) {
					SingleObject<CommonManager>.instance.ConnectOpen();
					var rout = loadQueue.Peek();
					while (rout.MoveNext()) {
						yield return rout.Current;
					}
					loadQueue.Dequeue();
					SingleObject<CommonManager>.instance.ConnectClose();
				} else if (wipe.isWipeOutEnd) {
					wipe.WipeIn(0.5f);
				}
			}
			yield return null;
		}
	}
	// ロード
	IEnumerator Load()
	{
		// Makes UpdateView return at once until every unit and effect exists.
		isCreating = true;
		{
			var success = false;
			yield return StartCoroutine(abrm.LoadMapObjTextureCoroutine(mapBgId, (var) => {
				textureBg.mainTexture = var;
				success = true;
			}));
			// Waits until the callback has delivered the texture, even if the load coroutine
			// returns earlier.
			while (!success) {
				yield return null;
			}
		}
		textureBg.color = GameUtility.cBlindColor;
		unit = ed.skillViewerUnitData;
		ex0 = ed.GetSkill(unit.skillId);
		// The second skill is used only when the unit has a nonzero sSkillId and the page manager
		// isn't in its skill-viewer mode. A non-null ex1 selects the secret path in PlayMotion.
		ex1 = unit.sSkillId != 0 && !svpm.IsUseSkillViewer() ? ed.GetSkill(unit.sSkillId) : null;
		var order = ex1 != null ? GameUtility.OrderCreate(unit, ex0, ex1) : GameUtility.OrderCreate(unit, ex0);
		var hitOrder = GameUtility.OrderCreate(ed.GetUnit(enemyId));
		// Both orders are queued here so that srm.LoadAll further down loads their resources
		// before CreateUnit.
		usc.AddLoadList(order);
		usc.AddLoadList(hitOrder);
		if (ex1 != null && ed.isViewSSkillAfterEvo) {
			// 限界覚醒発動表示
			helpMsg.FreeWord(string.Format(ed.GetLanguageData("system_679"), unit.rare), true);
		}
		// Cleared whether or not the message was shown, so it appears at most once.
		ed.isViewSSkillAfterEvo = false;
		{
			// The old interrupted-battle record is destroyed, and a new one is saved whose only
			// start unit is the viewed unit.
			Net.BattleInterruptedData.Destroy();
			yield return null;
			var iD = Net.BattleInterruptedData.Load();
			var unitCharaData = new Net.CharaData();
			unitCharaData.chara_id = unit.id;
			iD.startUnits = new Net.CharaData[]{ unitCharaData };
			iD.Save();
		}
		// カットインムービーロード
		yield return StartCoroutine(OnDemandManager.LoadCriMovie(this));
		// リソースロード
		yield return StartCoroutine(srm.LoadAll());
		controller = usc.CreateUnit(order);
		hitCtrl = usc.CreateUnit(hitOrder);
		// Without a controller, Load ends with isCreating still true, so UpdateView keeps
		// returning early.
		if (controller == null) {
			yield break;
		}
		ControllerSetUp(controller, true);
		// The target is set up inactive. PlayMotion activates it unless the skill targets the
		// user.
		ControllerSetUp(hitCtrl, false);
		controller.SetExIndex(0, false);
		controller.SetTarget(new SpriteUserSettingManager.ICallObject[] { hitCtrl });
		if (hitCtrl) {
			hitCtrl.parentLink = controller;
			// Both the unit-based and the motion-based hit callbacks lead to HitCallback.
			hitCtrl.SetHitCallBack((CharacterUnit u, SpriteUserSettingManager.HitType hit, string end, bool last) => HitCallback(hit, end, last));
			hitCtrl.SetHitMotionCallBack(HitCallback);
			hitCtrl.SetHitPlayCallBack(HitPlayCallback);
			hitCtrl.SetBlowCallBack(() => { if (isBlow) { blowT.next = 1f; } });
		}
		yield return StartCoroutine(esc.SystemLoad());
		yield return StartCoroutine(PlayMotion());
		yield return null;
		{
			// Moves both units left by half the waist's x so the pair sits around the centre. For
			// example, waist x 0.4 moves both by -0.2. The target's shifted local position becomes
			// the knockback origin.
			var waistP = controller.waistPosition;
			waistP.x *= 0.5f;
			waistP.y = 0f;
			waistP.z = 0f;
			controller.cachedTransform.position -= waistP;
			if (hitCtrl) {
				hitCtrl.cachedTransform.position -= waistP;
				hitCtrl.cachedTransform.localPosition += Vector3.forward;
				hitMountLocalPosition = hitCtrl.cachedTransform.localPosition;
			}
		}
		isCreating = false;
	}
	void ControllerSetUp(SpriteUnitController ctrl, bool enable)
	{
		// A null or destroyed controller is skipped. Load passes hitCtrl through here before its
		// own null check.
		if (!ctrl) {
			return;
		}
		ctrl.cachedTransform.parent = panelCenterRoot;
		ctrl.SetLayer(viewLayer);
		ctrl.SetRenderQueue(CHARA_RENDER_QUEUE);
		ctrl.cachedTransform.localPosition = Vector3.zero;
		ctrl.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
		ctrl.SetActive(enable);
	}
	IEnumerator PlayMotion()
	{
		controller.SetCutInCallBack(null);
		controller.show = true;
		isFirstCutIn = false;
		var isSecret = ex1 != null;
		var cutinCall = !isSecret ? new System.Action(CutIn) : new System.Action(SecretCutIn);
		var exId = !isSecret ? 0 : 1;
		var ex = !isSecret ? ex0 : ex1;
		var voice = !isSecret ? unit.skillVoice : unit.sSkillVoice;
		var range = ed.GetCircleData(ex.circleId);
		blowT.easing = GameUtility.EaseOutQuint;
		blowT.start = 0f;
		// Starts true and stays true unless at least one script entry is a damage, special-damage,
		// killer or bad-attack hit.
		noHit = true;
		var isGimmick = false;
		foreach (var script in new BattleScript.Param(ex.script)) {
			switch (script.hitType) {
			case BattleScript.ComHitType.Damage:
			case BattleScript.ComHitType.SpecialDamage:
			case BattleScript.ComHitType.Killer:
			case BattleScript.ComHitType.BadAttack:
				noHit = false;
				break;
			default:
				break;
			}
			// True if any entry is a gimmick. The marker then gets false for its last argument.
			isGimmick |= script.isGimmick;
		}
		controller.SetReverse(IsReverse(range));//コントローラが扇型に合わせて反転するか
		controller.SetExIndex(exId, false);
		controller.SetVoice(new string[]{ voice });
		yield return null;
		// The ex animation is registered before Load_Effect so that the effect load includes it.
		var exRef = controller.GetExAnimation();
		exRef.owner = controller;
		usc.AddLoadEx(exRef);
		// スキルロード
		yield return StartCoroutine(srm.Load_Effect());
		controller.PlayEx_Action();
		// Started and then paused at once. Only the final stage of UpdateView unpauses it.
		controller.Pause(true);
		// ヒットコントローラ初期化
		if (hitCtrl) {
			hitCtrl.show = true;
			hitCtrl.SetAttach(null);
			// The target faces the opposite way from the user.
			hitCtrl.SetReverse(!controller.GetReverse());
			hitCtrl.SetActive(ex.targetType != Skill.TargetType.Self);
			hitCtrl.PlayStand();
		}
		var udd = controller.GetCurrentAnimDetail();
		// When the animation has cut-in frames, the controller fires the cut-in at that frame. The
		// local cutinCall is nulled so the label callback doesn't fire it a second time.
		if (udd != null && 0 < udd.cutinCount) {
			controller.SetCutInCallBack(cutinCall);
			cutinCall = null;
		}
		// Selects who starts the knockback: the blow callback when the animation has blow tags,
		// otherwise the last hit.
		isBlowTag = udd != null && 0 < udd.blowCount;
		cutinLabelCall = () => {
			if (cutinCall != null) {
				cutinCall();
			}
			var label = CreateCutInLabel();
			label.SetText(ed.GetLanguageData(ex.langNameID));
			label.Initialize();
			label.AutoDestroy();
			label.AutoPlay(false);
		};
		// A make-motion fixes the camera 75 units to the right after a zoom reset. Other motions
		// follow the unit's camera transform.
		if (controller.isExMakeMotion()) {
			screenMng.ZoomReset();
			screenMng.SetFollowTo(Vector2.right * 75f);
		} else {
			screenMng.SetTargetFollowRoot(controller.cameraTransform, controller.cameraTransform);
		}
		markerStart = () => {
			// The waist position is scaled by half the virtual screen height, mapped through the
			// current follow, flattened to y = 0 and offset to the screen centre.
			Vector2 toPoint = controller.waistPosition * SystemConfig.virtualScreenHeight * 0.5f;
			screenMng.FollowConvertToPoint(ref toPoint);
			toPoint.y = 0f;
			toPoint += GameUtility.cCenterOffset;
			var lm = markerMng.GetMarker();
			lm.topView = true;
			lm.blockTexType = ex1 == null ? BattleRangeBlock.TextureType.Normal : BattleRangeBlock.TextureType.Enemy;
			lm.AddRangeCircle_Simple(toPoint, range, 1f, !isGimmick);
			// Fades only ranges with a width. UpdateView holds everything while the fade-out
			// plays.
			if (0 < range.width) {
				lm.StartFadeOut();
			}
			isBlow = 0 < range.blowProbability;
			if (isBlow) {
				// The blow vector is computed from the target's position and the same position
				// with x mirrored.
				var pp = hitCtrl.cachedTransform.localPosition.FlipY();
				var ep = hitCtrl.cachedTransform.localPosition.FlipY();
				ep.x = -ep.x;
				blowVector = range.PointToBlowVector(ep, pp).FlipY();
			}
		};
	}
	void CutIn()
	{
		// Only the first call per PlayMotion builds a cut-in.
		if (isFirstCutIn) {
			return;
		}
		// The rare icon takes priority. If neither icon nor effect is present, no cut-in is shown
		// and UpdateView goes straight to the unit.
		if (controller.rareCutInIcon && esc.IsEffect("cutin_3")) {
			cutin = esc.CreateEffect("cutin_3");
			cutin.TextureChange(1, controller.rareCutInIcon);
		} else if (controller.cutInIcon && esc.IsEffect("Cutin_1")) {
			cutin = esc.CreateEffect("Cutin_1");
			cutin.TextureChange(0, controller.cutInIcon);
		}
		if (cutin) {
			cutin.SetLayer(viewLayer);
			cutin.cachedTransform.parent = noZoomRoot;
			cutin.cachedTransform.localPosition = Vector3.zero;
			cutin.cachedTransform.localScale = Vector3.one;
			cutin.SetRenderQueue(CUTIN_RENDER_QUEUE);
			cutin.SetPlayEndDestroy(true);
			// Created hidden and paused. UpdateView shows and unpauses it once the earlier gates
			// have passed.
			cutin.SetActive(false);
			cutin.Pause(true);
			cutin.PlayEffect();
		}
		isFirstCutIn = true;
	}
	void SecretCutIn()
	{
		if (isFirstCutIn) {
			return;
		}
		var scale = Vector3.one;
		// The movie cut-in needs the effect, a criId and an existing usm file. Otherwise it falls
		// back to the icon cut-in.
		if (esc.IsEffect("Cutin_2") && !string.IsNullOrEmpty(unit.criId) && CriMovieManager.ExistUsm(unit.criId + ".usm")) {
			cutinPhase = ActionManager.SecretPhase.Start;
			cutin = esc.CreateEffect("Cutin_2");
			scale = GameUtility.FitScaleScreenWidth();
			movie = new GameObject("movie", typeof(CriMovieViewer)).GetComponent<CriMovieViewer>();
			movie.startingRenderQueue = CUTIN_RENDER_QUEUE;
			movie.cacheObj.layer = viewLayer;
			movie.SetMoviePath(CriMovieManager.GetUsmPath() + unit.criId + ".usm");
			movie.PlayMovie();
			movie.movieScale.y = 2f;
			// The movie stays paused until the effect's Start section has finished in UpdateView.
			movie.PlayPause(true);
			movie.SetParent(cutin.GetBoneNode("cri").cachedTransform, -1f);
			cutin.PlayEffect(string.Empty, "Start");
		} else if (controller.cutInIcon && esc.IsEffect("cutin_4")) {
			cutin = esc.CreateEffect("cutin_4");
			cutin.TextureChange(0, controller.cutInIcon);
			cutin.TextureChange(1, controller.rareCutInIcon);
			cutin.TextureChange(2, controller.chainIcon);
			cutin.PlayEffect();
			// This variant removes itself at play end. The movie variant is destroyed in the End
			// phase instead.
			cutin.SetPlayEndDestroy(true);
		}
		if (cutin) {
			cutin.SetLayer(viewLayer);
			cutin.cachedTransform.parent = noZoomRoot;
			cutin.cachedTransform.localPosition = Vector3.zero;
			cutin.cachedTransform.localScale = scale;
			cutin.SetRenderQueue(CUTIN_RENDER_QUEUE);
			cutin.SetActive(false);
			cutin.Pause(true);
		}
		isFirstCutIn = true;
	}
	bool IsReverse(CircleData range)
	{
		// Reversed when the circle sits at or right of x = 0.
		var reverse = 0 <= range.circleOffsetX;
		switch (range.type) {
		case 0:
			// For type 0 centred with param under 360, the result follows the angle instead. 90
			// clamps to 90 and gives true. 270 clamps to 180 and gives false. -30 clamps to 0 and
			// gives false.
			if (range.circleOffsetX == 0 && range.param < 360) {
				return range.circleAngle == Mathf.Clamp(range.circleAngle, 0, 180);
			}
			return reverse;
		default:
			return reverse;
		}
	}
	void LateUpdate()
	{
		UpdateView();
		SpriteController.LastUpdateController();
	}
	void UpdateView()
	{
		if (isCreating) {
			return;
		}
		if (controller == null) {
			return;
		}
		// Paused first, so every early return below leaves the user frozen for that frame.
		controller.Pause(true);
		if (0 < loadQueue.Count) {
			return;
		}
		// After loading, starts the wipe-out once the wipe-in has ended, then waits for it to
		// finish.
		if (!wipe.isWipeOutEnd) {
			if (wipe.isWipeInEnd) {
				wipe.WipeOut(1f);
			}
			return;
		}
		if (markerStart != null) {
			markerStart();
			markerStart = null;
		}
		if (markerMng.GetMarker().isFadeOutAnimation()) {
			markerMng.Update(true);
			return;
		}
		if (cutinLabelCall != null) {
			cutinLabelCall();
			cutinLabelCall = null;
		}
		if (0f < timeStop) {
			timeStop -= Time.deltaTime;
			return;
		}
		// While a cut-in object exists the units don't advance. The movie goes through its phases:
		// Start waits for the intro and then plays Start to End while resuming the movie. Loop
		// runs until the movie ends and then plays End. End waits, then destroys both the movie
		// and the cut-in, so the next frame moves on.
		if (cutin) {
			cutin.SetActive(true);
			cutin.Pause(false);
			if (movie) {
				switch (cutinPhase) {
				case ActionManager.SecretPhase.Start:
					if (cutin.isPlay()) {
						return;
					}
					cutin.PlayEffect("Start", "End", true, false);
					cutinPhase = ActionManager.SecretPhase.Loop;
					if (movie) {
						movie.PlayPause(false);
					}
					break;
				case ActionManager.SecretPhase.Loop:
					if (!movie || movie.IsPlayEnd()) {
						cutin.PlayEffect("End", string.Empty);
						cutinPhase = ActionManager.SecretPhase.End;
						break;
					}
					movie.PlayPause(false);
					break;
				case ActionManager.SecretPhase.End:
					if (cutin.isPlay()) {
						return;
					}
					Destroy(movie.cacheObj);
					Destroy(cutin.cachedGameObject);
					cutinPhase = ActionManager.SecretPhase.Exit;
					break;
				case ActionManager.SecretPhase.Exit:
					break;
				}
			}
			return;
		}
		controller.Pause(false);
		controller.BattleLateUpdate();
		if (hitCtrl) {
			hitCtrl.BattleUpdate();
			hitCtrl.BattleLateUpdate();
			if (!hitCtrl.isPlay() && lastStand) {
				hitCtrl.PlayStand();
			}
			if (!blowT.isEnd) {
				// The target's position is the mount position plus blowVector scaled by blowT's
				// current value.
				blowT.time = 1f;
				hitCtrl.cachedTransform.localPosition = hitMountLocalPosition + blowVector * (float)blowT;
			}
		}
		// The scene exits only when the user's animation has stopped and the knockback has ended.
		// exitCall is then nulled so it runs only once.
		if (!controller.isPlay() && blowT.isEnd && exitCall != null) {
			exitCall();
			exitCall = null;
		}
		screenMng.Update();
		markerMng.Update(true);
	}
	void Exit()
	{
		// Clears the viewer mode before leaving, so the next scene doesn't open the viewer again.
		ed.skillViewerMode = TransitMode.Transit_NONE;
		SingleObject<SceneManager>.instance.LoadScene(null);
	}
	#endregion
}
