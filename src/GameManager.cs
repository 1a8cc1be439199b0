/*
 * Holds the battle scene's shared state in one part of a partial MonoBehaviour: scene references,
 * unit, item and gimmick lists, pause flags, HP counters and a set of per-concern manager objects
 * created with the instance. Unit queries read through process, the battle process accessor, and
 * most of them fall back to empty or default results when it is null. Every random helper and
 * CreateMT draws from the single generator rMT, so it has to be assigned before any of them runs.
 * Helpers convert positions between map space, a screen-centred area and a 32-unit item grid.
 * Factory methods build sprites, labels, textures and SpriteStudio controllers under container
 * roots, using viewLayer and the render queue values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public partial class GameManager : MonoBehaviour
{
	//===========================================
	//
	//		member
	//
	//===========================================
	private static GameManager _instance = null;
	/// <summary>
	/// Reads the static _instance field without creating anything, so it returns null while that
	/// field is unassigned.
	/// </summary>
	public static GameManager instance { get { return _instance; } }

	private static Action eaq;

	/// <summary>
	/// Source of the prefabs, parent roots and map used by every factory and lazy property below;
	/// they dereference it with no null check, so it must be set before any of them runs.
	/// </summary>
	private GameReferenceContainer _container = null;
	public GameReferenceContainer container { get { return _container; } }

	/// <summary>
	/// Each read forwards to SingleObject&lt;T&gt;.instance instead of caching the result in a
	/// field.
	/// </summary>
	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	public CommonManager cm { get { return SingleObject<CommonManager>.instance; } }

	public AudioManager audioMng { get { return SingleObject<AudioManager>.instance; } }

	private BattleViewerSetting _viewer = null;

	private BattlePageManager _bpMng = null;
	public BattlePageManager bpMng { get { return _bpMng; } }

	private CriAudioManager criAudioMng = null;

	private SpriteResourceManager srm = null;

	private UnitSpriteCreate usc = null;

	private EffectSpriteCreate esc = null;

	private BattleInfoConnecter connecter = null;

	private Net.BattleInterruptedData interruptedData = null;

	private BattleHelpMessage helpMsg = null;

	private BattleHelpMessage nextTap = null;

	private BattleTutorialManager tutorialMng = null;

	private BattleMultiStampMenu multiStampMenu = null;

	/// <summary>
	/// Layer given to created textures, SpriteStudio controllers, field spots and gimmick effects;
	/// CreateItemSprite sets a fixed layer on its panel instead.
	/// </summary>
	public int viewLayer { get; private set; }

	private Queue<IEnumerator> loadQueue = new Queue<IEnumerator>();

	private IBattleProcessAccessor process = null;

	private MapManager mapManager = new MapManager();
	public MapManager mapMng { get { return mapManager; } }
	public int mapIndex { get { return mapManager.mapIndex; } }

	/// <summary>
	/// Null when no interrupted data is held; otherwise the startUnits array stored in it.
	/// </summary>
	public Net.CharaData[] interruptedStartUnits { get { return interruptedData != null ? interruptedData.startUnits : null; } }

	public float screenRate = 1.0f;

	private Transform _cachedTransform = null;
	/// <summary>
	/// Fetches transform once and returns the stored reference on later reads.
	/// </summary>
	public Transform cachedTransform {
		get {
			if (_cachedTransform == null) {
				_cachedTransform = transform;
			}
			return _cachedTransform;
		}
	}

	/// <summary>
	/// Same lazy caching as cachedTransform, applied to gameObject.
	/// </summary>
	private GameObject _cachedGameObject = null;
	public GameObject cachedGameObject {
		get {
			if (_cachedGameObject == null) {
				_cachedGameObject = gameObject;
			}
			return _cachedGameObject;
		}
	}

	private List<CharacterUnit> tempUnitUpdate = new List<CharacterUnit>();
	private Queue<CharacterUnit.MoveUnitData> moveUnits = new Queue<CharacterUnit.MoveUnitData>();
	private BetterList<CharacterUnit.IUnitData> unitAction = new BetterList<CharacterUnit.IUnitData>();
	private Queue<CharacterUnit> pushUnits = new Queue<CharacterUnit>();

	private List<BattleFieldItem> cards = new List<BattleFieldItem>();
	private List<int> dropsFloor = new List<int>();
	private List<int> drops = new List<int>();

	// ギミック
	private BetterList<Gimmick.IGimmick> gimmicks = new BetterList<Gimmick.IGimmick>();
	private GimmickViewer _gimmickView = null;
	/// <summary>
	/// Built on first read under container.panelBgRoot, one render queue above renderQueue_bgPanel,
	/// so container, viewLayer and the render queues must be set by then; later reads return the
	/// same viewer.
	/// </summary>
	public GimmickViewer gimmickView { get {
			if (_gimmickView != null) {
				return _gimmickView;
			}

			GimmickViewer.Config viewConfig = new GimmickViewer.Config();
			viewConfig.parent = container.panelBgRoot;
			viewConfig.layer = viewLayer;
			viewConfig.renderQueue = renderQueue_bgPanel + 1;
			_gimmickView = GimmickViewer.Create(viewConfig);
			return _gimmickView;
		} }

	private BetterList<ILostData> lostObjects = new BetterList<ILostData>();
	private BetterList<ITask> startTasks = new BetterList<ITask>();
	private BetterList<ITask> taskList = new BetterList<ITask>();

	// 後方SpriteStudio背景
	private SpriteStudioForUnity.SSController _backSprite = null;
	/// <summary>
	/// Created on first read under panelCenterRoot at depth 100 and given the BackUnder sorting
	/// order; frontSprite uses depth -100 and keeps the controller's default order.
	/// </summary>
	private SpriteStudioForUnity.SSController backSprite {
		get {
			if (_backSprite != null) {
				return _backSprite;
			}

			_backSprite = CreateSSController(container.panelCenterRoot, 100.0f);
			_backSprite.SetSortingOrder(GameBattle.GameUtility.GetOrderLayerValue(GameBattle.GameUtility.OrderLayer.BackUnder));
			return _backSprite;
		}
	}

	private int dropCount = 0;

	// 前方SpriteStudio背景
	private SpriteStudioForUnity.SSController _frontSprite = null;
	private SpriteStudioForUnity.SSController frontSprite {
		get {
			if (_frontSprite != null) {
				return _frontSprite;
			}

			_frontSprite = CreateSSController(container.panelCenterRoot, -100.0f);
			return _frontSprite;
		}
	}

	private int[] dropRares = new int[0x63];

	private bool gimmickDead = false;

	private bool sendedGiveup = false;

	/// <summary>
	/// Starts true; isAlreadyOndemand returns its negation, so it reads false until ondemand is
	/// cleared.
	/// </summary>
	private bool ondemand = true;

	private UnitSpriteCreate.OrderInfo[] cachedAIOrderList = new UnitSpriteCreate.OrderInfo[0];

	private bool call_continue = false;

	public float ScreenWidth { get { return SystemConfig.virtualScreenWidth; } }

	public float ScreenHeight { get { return SystemConfig.virtualScreenHeight; } }

	private int[] hitEfCount = new int[5];

	/// <summary>
	/// Both icon rects are centred on the origin: this one spans -75..75 on each axis, backIconArea
	/// spans -42..42 horizontally and -48..48 vertically.
	/// </summary>
	private Rect frontIconArea = new Rect(-75.0f, -75.0f, 150.0f, 150.0f);

	private Rect backIconArea = new Rect(-42.0f, -48.0f, 84.0f, 96.0f);

	private Vector3 centerTopScreenOffset = new Vector3(0.0f, 187.0f, -10.0f);

	private bool call_gameover = false;

	private bool call_giveup = false;

	private SpriteEffectController floorEffect = null;

	private bool bossEvent = false;

	/// <summary>
	/// Exposed through invWidth and invHeight; CreateGimmickEffect multiplies the flipped y by
	/// invHeight to derive z.
	/// </summary>
	private Vector2 invScreen;
	public float invHeight { get { return invScreen.y; } }
	public float invWidth { get { return invScreen.x; } }

	private float timeStop = 0.0f;

	private bool updatePause = false;
	private bool updateUnderPause = false;
	private bool updateAuto = false;
	private bool eventPause = false;

	private int unitCurrentUniqueId = 0;

	private int emActionIdx = 0;
	private int emActionLen = 0;

	private BattleWipe wipe = null;

	private SpriteEffectController healEffect = null;
	private SpriteEffectController finishEffect = null;

	private CharacterUnit touchBuddyUnit = null;
	private Vector2 touchBuddyP = Vector2.zero;

	private bool isDialog = false;

	private EntangledInt currentHP;
	private EntangledInt currentMaxHP;
	private EntangledInt maxDamage;

	private float touchHoldTime = 0.0f;

	private Utility.RandomMT pushRMT = null;

	private int hitCount = 0;
	private SpriteEffectController chainHitEf = null;

	private bool isBuddyChange = false;
	private bool isCharaDetail = false;

	private int loadProgressCurrent = 0;
	private int loadProgressMax = 1;

	private bool blind = false;

	private BossBattleManager bossBattleManager = null;

	private bool isFirstDisconnectCheck = true;

	private BossBoostData friendBossBoost = new BossBoostData();
	private BossBoostData enemyBossBoost = new BossBoostData();

	private List<Func<bool>> syncStopper = new List<Func<bool>>();
	private List<Action> syncActions = new List<Action>();

	private ActionManager actionMng = new ActionManager();
	private MarkerManager markerMng = new MarkerManager();
	private BattleTouchManager touchMng = new BattleTouchManager();
	private BattleLabelManager labelMng = new BattleLabelManager();
	private BattleWaveManager waveMng = new BattleWaveManager();
	private BattleChangeManager changeMng = new BattleChangeManager();
	private BattleClearManager clearMng = new BattleClearManager();
	private BattleFailedManager failedMng = new BattleFailedManager();
	private BattleScreenManager screenMng = new BattleScreenManager();
	private BattleTimeManager timeMng = new BattleTimeManager();
	private BattleBoostManager boostMng = new BattleBoostManager();
	private BattleItemManager itemMng = new BattleItemManager();
	private BattleConnectManager connectMng = new BattleConnectManager();

	public List<SpecialAttackInputParam> interrputedTokkouList = new List<SpecialAttackInputParam>();

	private string _collaboPrefix = string.Empty;
	public string collaboPrefix { get { return _collaboPrefix; } }

	/// <summary>
	/// Base queues per panel; factories add small offsets, such as +1 over bgPanel for the gimmick
	/// viewer, +2 over centerPanel for field spots and +5 over whatever queue CreateUIRangeBlock is
	/// given.
	/// </summary>
	public int renderQueue_bgPanel { get; private set; }
	public int renderQueue_centerPanel { get; private set; }
	public int renderQueue_topPanel { get; private set; }
	public int renderQueue_hudUnderPanel { get; private set; }
	public int renderQueue_hudPanel { get; private set; }
	public int renderQueue_unitPanel { get; private set; }

	public Net.ExcludeDropGemData[] excludeGems {
		get {
			List<Net.ExcludeDropGemData> edgList = new List<Net.ExcludeDropGemData>();
			return edgList.ToArray();
		}
	}

	/// <summary>
	/// Builds the enemy ids of each mission drop entry that are still not dropped. It copies each
	/// entry's enemy list, then removes ids for every recorded drop. dropsFloor and drops are read
	/// as parallel lists with the same count, and each dropsFloor value must be a valid index into
	/// ed.missionDrops.
	/// </summary>
	public Net.ExcludeDropUnitData[] excludeDrops {
		get {
			// edUnitsClones
			int maxLen = ed.missionDrops.Count;
			List<uint>[] edUnitsClones = new List<uint>[maxLen];
			for (int mi = maxLen - 1; 0 <= mi; --mi) {
				edUnitsClones[mi] = new List<uint>(ed.missionDrops[mi].enemy);
			}

			for (int di = dropsFloor.Count - 1; 0 <= di; --di) {
				// The stored drop value is one lower than the enemy id, so a drop of 2 on floor 0
				// turns floor 0's list {3, 5} into {5}. List.Remove takes out only the first
				// match, so an id listed twice needs two drops to vanish.
				edUnitsClones[dropsFloor[di]].Remove((uint)(drops[di] + 1));
			}

			List<Net.ExcludeDropUnitData> edudList = new List<Net.ExcludeDropUnitData>();
			for (int mi = 0; mi < maxLen; ++mi) {
				List<uint> l = edUnitsClones[mi];
				// 0は無視
				if (l.Count == 0) {
					continue;
				}

				Net.ExcludeDropUnitData edud = new Net.ExcludeDropUnitData();
				edud.map_id = ed.missionDrops[mi].map_id;
				edud.enemy = l.ToArray();
				edudList.Add(edud);
			}

			return edudList.ToArray();
		}
	}

	public bool isSendGiveUp {
		get {
			return sendedGiveup;
		}
		set {
			sendedGiveup = value;
		}
	}

	public bool isAlreadyOndemand {
		get {
			return !ondemand;
		}
	}

	/// <summary>
	/// Yields from the live gimmicks list rather than a copy, one element per step.
	/// </summary>
	private System.Collections.Generic.IEnumerable<Gimmick.IGimmick> getGimmickList {
		get {
			foreach (Gimmick.IGimmick g in this.gimmicks) {
				yield return g;
			}
		}
	}

	//===========================================
	//
	//		battle
	//
	//===========================================
	public GameConfig.BattleMode battleMode { get; private set; }

	public int unitPvPLength { get; private set; }

	/// <summary>
	/// Never below 1: gives 1 when process is null or when its maxCombo is 0 or negative.
	/// </summary>
	public int getMaxCombo {
		get {
			return process != null ? Mathf.Max(1, process.maxCombo) : 1;
		}
	}

	/// <summary>
	/// Clamps process.turn to at least 1; unlike getMaxCombo it has no null fallback, so process
	/// must be set.
	/// </summary>
	public int getTurn {
		get {
			return Mathf.Max(1, process.turn);
		}
	}

	public ResultCode resultCode {
		get {
			return process.resultCode;
		}
	}

	/// <summary>
	/// Casts process.phase to Phase, and returns the enum's default value when no process is set.
	/// </summary>
	public Phase GetPhase {
		get {
			return process != null ? (Phase)process.phase : default(Phase);
		}
	}

	/// <summary>
	/// Concatenates the given sequences lazily in argument order, so each source is enumerated only
	/// when the caller reaches it.
	/// </summary>
	private IEnumerable<CharacterUnit> __getUnits__(params IEnumerable<CharacterUnit>[] routs)
	{
		foreach(IEnumerable<CharacterUnit> rout in routs) {
			foreach(CharacterUnit u in rout) {
				yield return u;
			}
		}
	}

	/// <summary>
	/// Differs from GetAliveAllUnits only in the sources: GetAllMyUnits passes false to
	/// GetMountUnits and GetAllEmUnits skips the isAlive filter.
	/// </summary>
	private IEnumerable<CharacterUnit> GetAllUnits()
	{
		return __getUnits__(GetAllMyUnits(), GetAllEmUnits());
	}

	private IEnumerable<CharacterUnit> GetAliveAllUnits()
	{
		return __getUnits__(GetMyUnits(), GetEmUnits());
	}

	private IEnumerable<CharacterUnit> GetMyUnits()
	{
		// Passes a null deck to GetMountUnits when there is no process; the true flag is what
		// separates this from GetAllMyUnits.
		foreach(CharacterUnit u in BuddyUnit.GetMountUnits(process != null ? process.deck : null, true)) {
			yield return u;
		}
	}

	private IEnumerable<CharacterUnit> GetAllMyUnits()
	{
		foreach(CharacterUnit u in BuddyUnit.GetMountUnits(process != null ? process.deck : null, false)) {
			yield return u;
		}
	}

	private IEnumerable<CharacterUnit> GetEmUnits()
	{
		if(process == null) {
			yield break;
		}
		// Yields nothing without a process. The isAlive filter runs lazily, per element, so a unit
		// that dies before the caller reaches it is skipped.
		foreach(CharacterUnit u in process.enemies.Where(e => e.isAlive)) {
			yield return u;
		}
	}

	private IEnumerable<CharacterUnit> GetAllEmUnits()
	{
		if(process == null) {
			yield break;
		}
		foreach(CharacterUnit u in process.enemies) {
			yield return u;
		}
	}

	private IEnumerable<CharacterUnit> GetFrontUnits()
	{
		// Uses the front units of both decks when a process exists, and the parameterless
		// BuddyUnit overload otherwise.
		return process != null ? BuddyUnit.GetFrontUnits(process.deck, process.deck2) : BuddyUnit.GetFrontUnits();
	}

	private IEnumerable<CharacterUnit> GetBackUnits()
	{
		return process != null ? BuddyUnit.GetBackUnits(process.deck, process.deck2) : BuddyUnit.GetFrontUnits();
	}

	private IEnumerable<CharacterUnit> GetAllMyUnitPlate()
	{
		return BuddyUnit.GetBuddyUnits(process != null ? process.deck : null);
	}

	private IEnumerable<CharacterUnit> GetAllEmUnitPlate()
	{
		// Reads deck2, the deck this class treats as the enemy side, against deck for the player
		// side.
		return BuddyUnit.GetBuddyUnits(process != null ? process.deck2 : null);
	}

	private Utility.RandomMT rMT;

	public Utility.RandomMT CreateMT() {
		// Seeds a new generator with the next 32-bit value from rMT, so each call advances rMT by
		// one draw.
		return new Utility.RandomMT(rMT.GenrandInt32());
	}

	// 乱数を生成する
	public int RandomRange(int min, int max) {
		int result = min;
		// When min >= max it returns min without drawing, so an empty or inverted range leaves
		// rMT's sequence untouched.
		if(min < max) {
			result = rMT.Next(min, max);
		}

		return result;
	}

	// 乱数を生成する
	public float RandomRange(float min, float max) {
		// Always draws one value, even when min equals max. Example: min 2, max 4 and a draw of
		// 0.5 give 2 + 0.5 * 2 = 3; with min 4, max 2 the negative span gives a result between 2
		// and 4.
		float result = min+(rMT.NextFloat()*(max - min));

		return result;
	}

	public float RandomValue {
		get {
			float val = rMT.NextFloat();
			return val;
		}
	}

	public bool RandomBool {
		get {
			bool val = rMT.NextBool();
			return val;
		}
	}


	// 発動率チェック
	private int turnRand = 0;
	/// <summary>
	/// Compares the value drawn on the previous call, not a fresh one, against rate scaled to
	/// 0..9999, then draws the next value. turnRand starts at 0, so the first call always succeeds
	/// for any rate above 0. With rate 0.25 the check passes when the stored value is below 2500.
	/// </summary>
	public bool IsTurnRandCheck(float rate) {

		int _rand = turnRand;

		// 発動チェックに使う乱数を生成しておく
		turnRand = RandomRange(0,10000);

		// A rate of 0 never passes; a rate of 1 or more always passes.
		return (_rand < (int)((float)rate*10000.0f));
	}

	// バグ記録の制限
	[System.Diagnostics.Conditional("DEBUG_ROM")]
	[System.Diagnostics.Conditional("CHECK_ROM")]
	[System.Diagnostics.Conditional("STAGING_ROM")]
	public void debugPublic_Addlog(string log)
	{
	}

	/// <summary>
	/// Moves mapArea from corner-based to screen-centred coordinates by subtracting half the
	/// virtual screen, then clamps each axis into it. Example: a 640-wide screen with mapArea.x 20
	/// and width 600 gives area.x -300, so x is clamped to -300..300.
	/// </summary>
	private static Vector2 PositionToInMapArea(Vector2 position)
	{
		Rect area = mapArea;
		area.x -= SystemConfig.virtualScreenWidth * 0.5f;
		area.y -= SystemConfig.virtualScreenHeight * 0.5f;
		position.x = Mathf.Clamp(position.x, area.xMin, area.xMax);
		position.y = Mathf.Clamp(position.y, area.yMin, area.yMax);
		return position;
	}

	private Vector2 MoveAreaPoint(CharacterUnit unit, Vector2 basePoint)
	{
		Vector2 unitPosition = unit.mapPosition;
		// Passes map.MoveCircle the unit position shifted by halfScreen and cMapGridOffset, the
		// offset toward basePoint and the unit radius, then adds the returned vector to the
		// current position and clamps the result into the map area.
		return PositionToInMapArea(unitPosition + container.map.MoveCircle(unitPosition + halfScreen + GameBattle.GameUtility.cMapGridOffset, basePoint - unitPosition, unit.radius));
	}

	/// <summary>
	/// Inverse of AreaCenterToMap: one adds mapArea's corner minus half the virtual screen, the
	/// other subtracts it. With width 640 and mapArea.x 20 the x offset is -300, so map x 100
	/// becomes -200.
	/// </summary>
	private static Vector2 MapToAreaCenter(Vector2 position)
	{
		position.x = position.x + (-SystemConfig.virtualScreenWidth * 0.5f + mapArea.x);
		position.y = position.y + (-SystemConfig.virtualScreenHeight * 0.5f + mapArea.y);
		return position;
	}

	private static Vector2 AreaCenterToMap(Vector2 position)
	{
		position.x = position.x - (-SystemConfig.virtualScreenWidth * 0.5f + mapArea.x);
		position.y = position.y - (-SystemConfig.virtualScreenHeight * 0.5f + mapArea.y);
		return position;
	}

	/// <summary>
	/// Removes the same offset as AreaCenterToMap, then scales into 32-unit cells. x gets +32
	/// before the division, matching the -32 in SetItemPoint, while y does not; integer division
	/// truncates toward zero. Example: x 37.5 gives 37.5 / 1.171875 = 32, then (32 + 32) / 32 = 2.
	/// </summary>
	private static IVector2 AreaCenterToMapGrid(Vector2 position)
	{
		position.x = position.x - (-SystemConfig.virtualScreenWidth * 0.5f + mapArea.x);
		position.y = position.y - (-SystemConfig.virtualScreenHeight * 0.5f + mapArea.y);

		int gridX = ((int)(position.x / 1.171875f) + 32) / 32;
		int gridY = (int)(position.y / 1.640625f) / 32;
		return new IVector2(gridX, gridY);
	}

	/// <summary>
	/// Keeps the status's fixed x and y unless randPos is set. It then scans the inner cells 1..20
	/// of a 22 by 22 grid, drops cells the map marks as hit and cells already holding an item, and
	/// picks one at random. If no cell is left, the fixed x and y stay.
	/// </summary>
	private Vector2 SetItemPoint(BattleItemManager.ItemStatus iStatus)
	{
		int x = iStatus.x;
		int y = iStatus.y;
		int margin = 1;
		if(iStatus.randPos) {
			List<IVector2> freeGrids = new List<IVector2>();
			for(int gy = margin; gy < 22 - margin; ++gy) {
				for(int gx = margin; gx < 22 - margin; ++gx) {
					if(!IsHitItemOnMap(gx, gy)) {
						freeGrids.Add(new IVector2(gx, gy));
					}
				}
			}

			List<IVector2> itemGrids = new List<IVector2>();
			foreach(BattleFieldItem item in itemMng) {
				itemGrids.Add(AreaCenterToMapGrid(item.mapPosition));
			}

			freeGrids.RemoveAll((IVector2 pos) => {
				foreach(IVector2 itemGrid in itemGrids) {
					if(itemGrid.x == pos.x && itemGrid.y == pos.y) {
						return true;
					}
				}
				return false;
			});

			if(freeGrids.Count > 0) {
				IVector2 grid = freeGrids[RandomRange(0, freeGrids.Count)];
				x = grid.x * 32;
				y = grid.y * 32;
			}
		}

		// Converts grid*32 units back to area-centred space. Grid (2, 3) gives x 64, y 96, then
		// (32 * 1.171875, 96 * 1.640625) = (37.5, 157.5) before the offset, and
		// AreaCenterToMapGrid maps that back to (2, 3).
		return MapToAreaCenter(new Vector2((x - 32) * 1.171875f, y * 1.640625f));
	}

	/// <summary>
	/// Item cells are 32 units but the hit grid is 64, so two item cells share one hit cell: gx 4
	/// and 5 both test hit column 2, since 4*32/64 = 2 and 5*32/64 truncates to 2.
	/// </summary>
	private bool IsHitItemOnMap(int x, int y)
	{
		int hitGridSize = 64;
		int hitX = x * 32 / hitGridSize;
		int hitY = y * 32 / hitGridSize;
		return container.map.isHit(hitX, hitY);
	}

	/// <summary>
	/// True only when updatePause is set and the process is not networked, so a network battle
	/// ignores the flag. process is dereferenced only once the flag is set.
	/// </summary>
	public bool IsUpdatePause()
	{
		if(!this.updatePause) {
			return false;
		}
		return !process.isNetwork;
	}

	private void SetUpdatePause(bool pause)
	{
		this.updatePause = pause;
		// Passes the effective pause state to actionMng rather than the raw flag, so pausing
		// during a network battle leaves actions running.
		this.actionMng.ActionPauseUpdate(this.IsUpdatePause());
	}

	public Vector2 GetDropPoint()
	{
		// Scales dropRoot's world position on both axes by half the virtual screen height.
		return this._container.dropRoot.position * (SystemConfig.virtualScreenHeight * 0.5f);
	}

	/// <summary>
	/// Builds a frame from the gauge frame prefab and a front unit: a gauge instance with a T
	/// component added, parented under the frame and placed relative to parentFrame. With
	/// isBackCreate a second unit is placed relative to the frame's underFrame at 0.64 scale. Both
	/// units are bound to the same BuddyUnit, and Setup runs last, after front and back are
	/// assigned.
	/// </summary>
	private BuddyUnit CreateBuddyUnit<T>(Transform parentFrame, bool isBackCreate = true) where T : CharacterUnit
	{
		BuddyUnit ubm = new BuddyUnit();

		ubm.frame = UnityEngine.Object.Instantiate<UnitBattleGuageFrame>(container.unitBattleGaugeFramePrefab);
		ubm.frame.cachedTransform.parent = parentFrame;
		ubm.frame.cachedTransform.localPosition = Vector3.zero;
		ubm.frame.cachedTransform.localScale = Vector3.one;
		ubm.frame.SetCloudParent(parentFrame);

		CharacterUnit unit;
		UnitBattleGuage ubg;
		ubg = UnityEngine.Object.Instantiate<UnitBattleGuage>(container.unitBattleGuagePrefab);
		unit = ubg.cachedGameObject.AddComponent<T>();
		ubg.cachedTransform.parent = ubm.frame.cachedTransform;

		GameBattle.GameUtility.SetTransFakeIdentity(ubg.cachedTransform, parentFrame);
		ubg.cachedTransform.localScale = Vector3.one;

		// front and startFront begin as the same unit, and back and startBack likewise below.
		ubm.front = ubm.startFront = unit;
		unit.SetBattleGauge(ubm, ubg, ubm.frame);
		unit.SetCurrentBuddy(ubm);

		if(isBackCreate == true) {
			ubg = UnityEngine.Object.Instantiate<UnitBattleGuage>(container.unitBattleGuagePrefab);
			unit = ubg.cachedGameObject.AddComponent<T>();
			ubg.cachedTransform.parent = ubm.frame.cachedTransform;

			GameBattle.GameUtility.SetTransFakeIdentity(ubg.cachedTransform, ubm.frame.underFrame);
			ubg.cachedTransform.localScale = Vector3.one * 0.6400f;

			ubm.back = ubm.startBack = unit;
			unit.SetBattleGauge(ubm, ubg, ubm.frame);
			unit.SetCurrentBuddy(ubm);
		}

		ubm.Setup();

		return ubm;
	}

	private BattleFieldSpot CreateFieldSpot()
	{
		// Placed under panelHudUnderRoot, 100 units back on z and two queues above the center
		// panel.
		BattleFieldSpot s = new GameObject("fieldSpot", typeof(BattleFieldSpot)).GetComponent<BattleFieldSpot>();
		Transform t = (s as Component).transform;
		t.parent = container.panelHudUnderRoot;
		t.localScale = Vector3.one;
		t.localRotation = Quaternion.identity;
		t.localPosition = Vector3.back * 100.0f;

		s.renderQueue = renderQueue_centerPanel + 2;
		s.gameObject.layer = viewLayer;

		return s;
	}

	private SpriteStudioForUnity.SSController CreateSSController(Transform parent, float depth)
	{
		SpriteStudioForUnity.SSController ssCtrl = new GameObject("ssCtrl", typeof(SpriteStudioForUnity.SSController)).GetComponent<SpriteStudioForUnity.SSController>();
		ssCtrl.cachedTransform.parent = parent;
		ssCtrl.cachedTransform.localPosition = Vector3.zero;
		ssCtrl.cachedTransform.localRotation = Quaternion.identity;
		ssCtrl.cachedTransform.localScale = Vector3.one;
		ssCtrl.SetLayer(viewLayer);
		ssCtrl.depth = depth;

		return ssCtrl;
	}

	private UISprite CreateUISprite(Transform parent, UIAtlas atlas)
	{
		UISprite spr = UnityEngine.Object.Instantiate<UISprite>(container.battlePrefab);
		spr.cachedGameObject.SetActive(false);
		spr.cachedTransform.parent = parent;
		spr.cachedTransform.localScale = Vector3.one;
		if(atlas != null) {
			spr.atlas = atlas;
		}

		return spr;
	}

	private UITexture CreateUITexture(Transform parent, bool startActive)
	{
		UITexture texture = new GameObject("texture", typeof(UITexture)).GetComponent<UITexture>();
		if(startActive == false) {
			texture.cachedGameObject.SetActive(false);
		}
		texture.cachedTransform.parent = parent;
		texture.cachedGameObject.layer = viewLayer;
		texture.cachedTransform.localScale = Vector3.one;

		return texture;
	}

	private UISprite CreateItemSprite()
	{
		// Each call creates its own panel under panelCenterRoot with an explicit render queue
		// starting at renderQueue_centerPanel, so each item sprite gets a separate panel.
		UIPanel itemPanel = new GameObject("itemPanel", typeof(UIPanel)).GetComponent<UIPanel>();
		itemPanel.cachedTransform.parent = container.panelCenterRoot;
		itemPanel.cachedTransform.localPosition = Vector3.zero;
		itemPanel.cachedTransform.localScale = Vector3.one;
		itemPanel.cachedTransform.localRotation = Quaternion.identity;
		itemPanel.cachedGameObject.layer = 12;
		itemPanel.renderQueue = UIPanel.RenderQueue.Explicit;
		itemPanel.startingRenderQueue = renderQueue_centerPanel;
		itemPanel.generateNormals = true;

		return CreateUISprite(itemPanel.cachedTransform, container.commonAtlas2Prefab);
	}

	private UISprite CreateCommonUISprite(Transform parent)
	{
		return CreateUISprite(parent, container.commonAtlasPrefab);
	}

	private UISprite CreateUIArrow(Transform parent, string spriteName)
	{
		UISprite spr = CreateUISprite(parent, null);
		spr.spriteName = spriteName;
		spr.pivot = UIWidget.Pivot.Left;
		spr.type = UIBasicSprite.Type.Sliced;

		return spr;
	}

	private BattleRangeBlock CreateUIRangeBlock(UIPanel panel, int renderQueue)
	{
		// Adds 5 to the given queue and copies the panel's layer rather than using viewLayer.
		BattleRangeBlock s = UnityEngine.Object.Instantiate<BattleRangeBlock>(container.rangeBlockPrefab);
		s.cachedGameObject.SetActive(false);
		s.renderQueue = renderQueue + 5;
		s.cachedGameObject.layer = panel.cachedGameObject.layer;
		GameBattle.GameUtility.SetTransIdentity(s.cachedTransform, panel.cachedTransform);

		return s;
	}

	private UILabel CreateUILabel(Transform parent)
	{
		UILabel label = UnityEngine.Object.Instantiate<UILabel>(container.commonLabelPrefab);
		label.cachedGameObject.SetActive(false);
		label.cachedTransform.parent = parent;
		label.cachedTransform.localScale = Vector3.one;

		return label;
	}

	private UILabel CreateFieldSkillLabel(Transform parent)
	{
		UILabel label = UnityEngine.Object.Instantiate<UILabel>(container.fieldSkillLabelPrefab);
		label.cachedGameObject.SetActive(false);
		label.cachedTransform.parent = parent;
		label.cachedTransform.localScale = Vector3.one;
		// Raises depth by 10 over the prefab's value; CreateConnectLabel does the same.
		label.depth += 10;

		return label;
	}

	private UILabel CreateConnectLabel(Transform parent)
	{
		UILabel label = UnityEngine.Object.Instantiate<UILabel>(container.connectLabelPrefab);
		label.cachedGameObject.SetActive(false);
		label.cachedTransform.parent = parent;
		label.cachedTransform.localScale = Vector3.one;
		label.depth += 10;

		return label;
	}

	private UITexture CreateWhiteBoard(Transform parentPanel)
	{
		// Draws a white square at depth -1000 so other widgets on the panel sit above it.
		UITexture texture = CreateUITexture(parentPanel, true);
		texture.mainTexture = Texture2D.whiteTexture;
		texture.depth = -1000;
		texture.shader = Shader.Find("NT/Custom/ParticleVtxColor");

		// Sizes the square from the larger of the device and virtual height-to-width ratios times
		// the virtual width, so it covers either shape. Example: ratios 2.2 and 1.775 with width
		// 640 give 2.2 * 640 = 1408 per side.
		float size = Mathf.Max(Screen.height / (float)Screen.width, SystemConfig.virtualScreenHeight / SystemConfig.virtualScreenWidth) * SystemConfig.virtualScreenWidth;
		texture.width = (int)size;
		texture.height = (int)size;

		texture.cachedGameObject.SetActive(true);

		return texture;
	}

	private MapObjSort CreateGimmickEffect(int mapGimmickId, Vector2 mapPosition)
	{
		// Registers a sort object in mapObjGimmicks whether or not an effect exists for the id.
		MapObjSort s = GameObjectExtension.Instantiate<MapObjSort>(container.mapObjSortSpriteStudioPrefab, container.mapInCharaRoot);
		s.mapGimmickId = mapGimmickId;
		s.layer = MapObj.Layer.BackSort;
		s.format = MapObj.Format.SpriteStudio;
		s.cachedGameObject.SetLayerRecursively(viewLayer);
		s.cachedTransform.localScale = Vector3.one;

		Vector3 position;
		// Flips y for local space and sets z from that flipped y times invHeight times 100; x is
		// flipped too when mirrorWorld is on. Example: mapPosition (10, 200) with invHeight 0.001
		// gives (10, -200, -20).
		position = s.mapPosition = mapPosition;
		position.y = -position.y;
		position.z = position.y * invHeight * 100.0f;
		if(GameBattle.GameUtility.mirrorWorld) {
			position.x = -position.x;
		}
		s.cachedTransform.localPosition = position;

		// The effect is optional. When one is returned, it is parented to the sort object, its
		// "node" bone is hidden, SSControllerMapTransfer is sent to it and PlayEffectLabelNext is
		// called with a throwaway ref counter.
		SpriteEffectController delegateEffect = esc.CreateGimmickEffect(mapGimmickId);
		if(delegateEffect != null) {
			s.effect = delegateEffect;
			delegateEffect.cachedTransform.parent = s.cachedTransform;
			delegateEffect.cachedTransform.localPosition = Vector3.zero;
			delegateEffect.cachedTransform.localScale = Vector3.one;
			delegateEffect.SetLayer(viewLayer);
			delegateEffect.SetRenderQueue(renderQueue_centerPanel);
			delegateEffect.SetActive(true);
			delegateEffect.SetNoCache();

			SpriteStudioForUnity.SSPart part = delegateEffect.GetBoneNode("node");
			if(part != null) {
				part.cachedGameObject.SetActive(false);
			}

			delegateEffect.SendConstroller(SSControllerMapTransfer);

			int _dummy = 0;
			delegateEffect.PlayEffectLabelNext(ref _dummy, true, true);
		}

		mapManager.mapObjGimmicks.Add(s);

		return s;
	}
}
