/*
 * Holds state shared between screens as fields of one ExternalData object: selections made on one
 * screen (characters, tabs, league stage, season and cycle, tower stage) and results handed to the
 * next (mix, mission, league, PvP and tower results, present box data). Static read-only tables
 * map sort orders and sort types to localization keys, list each screen's sort buttons in display
 * order or as buttons to disable, and list the attribute and rarity filter buttons. The static
 * sprite file lists are built once, when the type is initialized. Most fields are public with no
 * accessors, so each keeps its initializer value until something assigns it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Net;

public partial class ExternalData : SingleObject<ExternalData>
{
	/// <summary>
	/// Starts at INVALID, so a friend list type reads as unset until one is assigned.
	/// </summary>
	public FriendListType _friendListType		= FriendListType.INVALID												;

	/// <summary>
	/// Unlike the INVALID defaults around it, the present icon type starts on a real value,
	/// Default.
	/// </summary>
	public PresentIconType _presentIconType		= PresentIconType.Default													;

	/// <summary>
	/// Starts at INVALID, so no arena deck type is chosen until one is assigned.
	/// </summary>
	public ArenaDeckType _arenaDeckType			= ArenaDeckType.INVALID													;

	/// <summary>
	/// Starts on the parameter tab until another tab location is set.
	/// </summary>
	public TabItemTypeLocation _tabItemTypeLocation		= TabItemTypeLocation.Parameter										;
	/// <summary>
	/// Starts on the parameter tab until another PvP tab location is set.
	/// </summary>
	public TabItemTypePvPLocation _tabItemTypePvPLocation	= TabItemTypePvPLocation.Parameter									;
	/// <summary>
	/// Starts true, so the first webview opening can be told apart from later ones until this is
	/// set false.
	/// </summary>
	public bool _isFirstOpenWebview		= true																				;
	// アプリ起動後の初回ユーザーデータ取得時にココにセット（ 図鑑の隠しキャラ表示判定-ユーザの経過日数 ）
	public PlayerParamInfo playerParamInfo																					;

	/// <summary>
	/// Has no initializer, so it stays null until a user info object is assigned.
	/// </summary>
	public UserInfo userInfo																								;

	/// <summary>
	/// Pairs with searchFriend below; both start at their defaults (0 and null) until a search
	/// result is stored.
	/// </summary>
	public UInt64			searchId																						;
	public FriendData		searchFriend																					;

	/// <summary>
	/// Both start at their defaults, false and 0, until assigned.
	/// </summary>
	public bool isAllCache																									;
	public int unitCount																									;

	/// <summary>
	/// Private with no accessor declared alongside it, so nothing outside this class can read or
	/// set it.
	/// </summary>
	private UInt64 _helperCharaNo																							;

	/// <summary>
	/// Null until assigned, like the event demo info on the next line.
	/// </summary>
	public SelectGashaData selectGashaData																					;
	public EventDemoInfo eventDemoInfo;
	private Skill _DummySkill;

	/// <summary>
	/// HideInInspector only hides a public field in the Unity Inspector. Unity does not serialize
	/// Dictionary fields, and these four have no initializer, so each is null until code assigns a
	/// dictionary.
	/// </summary>
	[HideInInspector]
	public Dictionary<uint, PassiveSkill> passiveSkills														;

	[HideInInspector]
	public Dictionary<uint, PassiveSkill> buddySkills														;

	[HideInInspector]
	public Dictionary<uint, PassiveSkill> fieldSkills														;

	[HideInInspector]
	public Dictionary<uint, AbilitySkill> abilitySkills														;

	#region プライベートデータ

	// アセットバンドルのリロード
	private bool				isReloadAssetBundleFirst					= false;
	// アプリ起動時にAssetBundleでResources.unloadUnusedAssets()されたかどうか
	private bool				isBootReloadInAppResource					= false;
	// ユニットのスプライトリスト（nullの場合はこの通りの物を読む）
	private static SpriteFileList ssUnitSpriteList							= new SpriteFileList(ResourceManager.SpriteTextType.Sprite);
	// ユニットのモーションリスト
	private static SpriteFileList ssUnitMotionList							= new SpriteFileList(ResourceManager.SpriteTextType.Motion);
	// ユニットのテクスチャリスト
	private static SpriteFileList ssUnitTextureList							= new SpriteFileList(ResourceManager.SpriteTextType.Texture);
	// エフェクトのスプライトリスト
	private static SpriteFileList ssEffectList								= new SpriteFileList(ResourceManager.SpriteTextType.Effect);
	// カットインのテクスチャリスト
	private static SpriteFileList ssCutInTextureList						= new SpriteFileList(ResourceManager.SpriteTextType.CutIn);
	// 背景のスプライトリスト
	private static SpriteFileList ssBgSpriteList							= new SpriteFileList(ResourceManager.SpriteTextType.Bg);

	// 各ギミックの画像リスト
	private static SpriteFileList ssGimmickSpriteList						= new SpriteFileList(ResourceManager.SpriteTextType.Gimmick);

	/// <summary>
	/// NonSerialized keeps Unity from saving this field, so it has no stored value and starts at
	/// its default.
	/// </summary>
	[NonSerialized]
	Unit _DummyUnit;

    /// <summary>
    /// Hidden in the Inspector but still a public field, so Unity can still serialize it if
    /// RankTableData is serializable.
    /// </summary>
    [HideInInspector]
	public List<RankTableData> rankTable;

	/// <summary>
	/// Private and explicitly null until a mix result is stored.
	/// </summary>
	private MixResultData	_mixResultData	= null;

	/// <summary>
	/// Both achievement indices start at 0, which is also the first index of any zero-based list
	/// they select from.
	/// </summary>
	private int _achieveCategory = 0;
	private int _achieveSelect = 0;

	/// <summary>
	/// Being const, this value is fixed when compiled and cannot be changed at run time.
	/// </summary>
	const int dropCompTrialState = 47;

	/// <summary>
	/// Both flags start false, so the telop and the beginner achievement are enabled until a flag
	/// is set.
	/// </summary>
	public bool isDisableTelop = false;
	public bool isDisableBeginnerAchievement = false;

	/// <summary>
	/// State and id of the beginner achievement popup are set together; both start at their
	/// defaults until assigned.
	/// </summary>
	public AchievementPopupState beginnerPopupState;
	public uint beginnerPopupId;

	/// <summary>
	/// Character detail state starts empty: the three character data fields and the texture are
	/// null, and the express flag is false.
	/// </summary>
	Net.CharaData		_longPressCharaDataDetail		= null;
	bool				selectCharaExpress				= false;
	public Net.CharaData _selectCharaData				= null;
	Texture2D			_selectCharaTexture				= null;
	Net.CharaData		_beforeAwakeCharaData			= null;

	/// <summary>
	/// Both callbacks are null until set, so any caller must check for null before invoking them.
	/// </summary>
	System.Action		_charaDetailNextCallback		= null;
	System.Action		_charaDetailNextUnderCallback	= null;

	/// <summary>
	/// All three character numbers start at 0, and selectDetailCharaId likewise starts at 0, so a
	/// zero reads as nothing selected.
	/// </summary>
	public ulong		selectBaseCharaNo				= 0;
	public uint			selectDetailCharaId				= 0;
	public ulong		selectDetailCharaNo				= 0;
	/// <summary>
	/// Holds where the skill viewer was opened from. It defaults to Transit_NONE when nothing
	/// sets it.
	/// </summary>
	public TransitMode skillViewerMode					= TransitMode.Transit_NONE;			///< スキルビューワー自身の遷移元を保持する
	/// <summary>
	/// Null until a unit is chosen for the skill viewer; it works with skillViewerMode above, which
	/// holds where that viewer was opened from.
	/// </summary>
	public Unit			skillViewerUnitData				= null;
	public bool isViewSSkillAfterEvo;															//アウェイクで必殺が公開されたユニットを見たか

	/// <summary>
	/// Team caches for missions, PvP, towers and leagues are created empty here, so they are never
	/// null on a new object; the three dictionaries are keyed by string and a repeated key replaces
	/// the earlier entry.
	/// </summary>
	private Dictionary<string, CharaTeamMissionData>	charaTeamMissionTemp	= new Dictionary<string, CharaTeamMissionData>();
	private Dictionary<string, CharaTeamPvPData>		charaTeamPvPTemp		= new Dictionary<string, CharaTeamPvPData>();
	private List<TowerTeamData>							charaTeamTowerTemp		= new List<TowerTeamData>();
	private Dictionary<string, CharaTeamLeagueData>		charaTeamLeagueTemp		= new Dictionary<string, CharaTeamLeagueData>();

	/// <summary>
	/// Null until a tokkou stage result is cached.
	/// </summary>
	private TokkouStageWithDate cacheIsExistTokkou = null;
	/// <summary>
	/// Private and defaults to 0 until assigned.
	/// </summary>
	private int _gashaTartgetId;

	/// <summary>
	/// Const hour and minute values, compiled into every place that reads them.
	/// </summary>
	private const int alert_g_ticket_expire_h				= 0;
	private const int alert_g_ticket_expire_m				= 0;

	public bool isOneTimeGasha							= false;	// 1回タイプのガチャであるか
	public bool isMultiGasha 							= false;	// 複数回引くことが出来るガチャであるか

	/// <summary>
	/// Also const hour and minute values, like the pair above.
	/// </summary>
	private const int alertExpire_h 					= 0;
	private const int alertExpire_m 					= 0;
	/// <summary>
	/// Readonly fixes only the list reference; entries can still be added or removed at run time.
	/// </summary>
	private static readonly List<string> bootStringTextureParams	= new List<string> {
		"PartyPlayerName",
		"PartyBossName",
		"StoryTitleArea",
		"StoryTitleNum",
		"StoryTitleName",
		"MainQuestTitleImage",
		"RaidSeekerSprite",
		"PlayerNameBoss"
	};
	
	// ダウンロードが追加された時にStringTextureUtil.SetTextureを追加しダウンロードできるようにする
	private static readonly List<string> downloadStringTextureParams = new List<string> {
		"SelectCharacterName",
		"CharaToggleText",
		"HappyTimeSeekerText"
	};

	/// <summary>
	/// Starts false.
	/// </summary>
	public bool isCharaBoost = false;													// キャラ強化中は設定

	#endregion

	#region リーグ関係

	/// <summary>
	/// League and opponent result data start null until a match result is stored.
	/// </summary>
	public LeagueResultData leagueResultData	= null;
	public Net.FriendData resultOpponentFriendData = null;
	/// <summary>
	/// Private and starts false, so no match is recorded until it is set.
	/// </summary>
	bool _isMatched = false;															// マッチングフラグ

	/// <summary>
	/// Private and null until league parameters are loaded into it.
	/// </summary>
	LeagueParamData _leagueParamData				= null;								// リーグ関連パラメータ

	/// <summary>
	/// Stage, season and title ranking ids start at 0, and the cycle id starts equal to
	/// InvalidCycleId, so a fresh object holds no valid cycle.
	/// </summary>
	public uint selectedLeagueStageId					= 0;
	public uint selectedSeasonId							= 0;
	public uint selectedCycleId						= 0;
	/// <summary>
	/// Starts on the Academy season type until another is chosen.
	/// </summary>
	public RTPvPChampSeasonData.SeasonType selectedSeasonType = RTPvPChampSeasonData.SeasonType.Academy;
	public uint selectedTitleRankingLeagueId			= 0;
	public uint selectedTitleRankingTitleId			= 0;
	/// <summary>
	/// Ranking views start on the League plate with the record display Off.
	/// </summary>
	public LeagueRankingPlateType selectedRankingPlateType = LeagueRankingPlateType.League;
	public LeagueRankingRecordType selectedRankingRecordType = LeagueRankingRecordType.Off;
	/// <summary>
	/// Starts false, so friend summon is off by default.
	/// </summary>
	public bool isFriendBattle						= false;							// フレンド召喚ON

	/// <summary>
	/// Being public const, this value is compiled into each place that reads it, so changing it
	/// needs those callers rebuilt too.
	/// </summary>
	public const int ROOM_ID_LENGTH_MAX				= 7;								// 対戦ルームIDの長さ

	public bool isChangeLeagueSeason					= false;							// クエストから遷移時にシーズンを切り替える場合 true
	private bool _isLeagueMatchingMask						= false;							// マッチング中はマスク処理を行う
	/// <summary>
	/// Equals the default of selectedCycleId, so comparing against this constant tells whether a
	/// cycle has been chosen.
	/// </summary>
	public const uint InvalidCycleId					= 0;

	#endregion

	#region ミッション報酬

	// 受け取り報酬データ
	private MailData			_selectMailData						= null;

	/// <summary>
	/// Mission, sub-mission and stamina road results all start null until a result is stored.
	/// </summary>
	public MissionResultData		missionResultData					= null;

	// サブミッションアチーブメント成功データ
	public SubMissionAchievementInfo	subMissionAchievementInfo		= null;

	// スタミナロード
	public SRoadResultData			sroadResultData					= null;

	// フレンドサポートの存在するクエスト一覧
	public uint[] interruptedEnemySets								= null;

	#endregion

	#region シリアライズ

	/// <summary>
	/// Hidden in the Inspector but still serialized as a public int; starts at 0.
	/// </summary>
	[HideInInspector]
	public int newDungeonListUpdateTime;

	/// <summary>
	/// Both revisions are public ints Unity serializes, starting at 0 until set.
	/// </summary>
	public int main_revision;
	public int assetbundle_revision;
	/// <summary>
	/// Starts at 0, the first tutorial step index.
	/// </summary>
	public int tutorialIndex                                        = 0;

	/// <summary>
	/// Nine hours thirty minutes. The field is static and not readonly, so it is shared by every
	/// instance, can be reassigned, and is not serialized by Unity despite its region.
	/// </summary>
	static TimeSpan resetTimeSpan									= new TimeSpan(9, 30, 0);

    
	/// <summary>
	/// NonSerialized, so the asset bundle reference is never saved and starts null each time.
	/// </summary>
	[NonSerialized]
	public AssetBundle missionAssetBundle								    										= null;

	#endregion

	/// <summary>
	/// Both caps are uint consts: 20000 friend points and 999 gasha tickets.
	/// </summary>
	public const uint FriendPointMaxCap = 20000;
	public const uint GashaTicektMaxCap = 999;

	#region プレゼントボックス

	// プレゼントボックス取得用データ
	public BoxData								getPresentBoxData					= null;
	/// <summary>
	/// Present box data for one box and for the full list both start null.
	/// </summary>
	public GetAllPresentBoxData					allPresentBoxListData				= null;
	#endregion

	#region ランキング関連

	public PvPResultData						 pvpResultData		= null;					// PvPの結果情報
	/// <summary>
	/// NonSerialized and set to the invalid ranking id by default, so it reads as no arena chosen
	/// until assigned.
	/// </summary>
	[NonSerialized]
	public int currentRankingArenaId	= RTPvPOpponentData.INVALID_RANKING_ID;					// ランキング閲覧前のアリーナID（表示で使うため）

	#endregion
	
	#region 与ダメ＆被ダメ数値
	/// <summary>
	/// Damage dealt and taken both start at 0.
	/// </summary>
	private int _damageTo							= 0;
	private int _damageFrom							= 0;
	#endregion
	#region ソートデータ

	/// <summary>
	/// Holds exactly two entries, ascending and descending; both values are localization keys.
	/// </summary>
	public static readonly Dictionary< InfiniteScrollItemBase.SortOrder, string > sortOrderStrings = new Dictionary< InfiniteScrollItemBase.SortOrder, string > {
		{ InfiniteScrollItemBase.SortOrder.ASCENDING,			"UnitIconDataSort.SORT_ASCENDING" },
		{ InfiniteScrollItemBase.SortOrder.DESCENDING,			"UnitIconDataSort.SORT_DESCENDING" },
	};

	/// <summary>
	/// Every value is a localization key rather than display text.
	/// TAG_UNIQUE reuses the last-login-date key (so do the tokkou list's UPDATE_ORDER and PLAY_ORDER). Sort types such as
	/// LEADER_LEVEL, FRIENDSHIP_POINT and ADD_OWNER_ORDER are listed for buttons elsewhere but have
	/// no entry, so looking them up with the indexer throws KeyNotFoundException; use TryGetValue
	/// for those.
	/// </summary>
	public static readonly Dictionary< InfiniteScrollItemBase.SortType, ExternalData.SortTypeString > sortTypeStrings = new Dictionary< InfiniteScrollItemBase.SortType, ExternalData.SortTypeString > {
			{ InfiniteScrollItemBase.SortType.RARE,				new SortTypeString("UnitIconDataSort.SORT_RARE", "UnitIconDataSort.SORT_RARE") },
			{ InfiniteScrollItemBase.SortType.CREATE_ORDER,		new SortTypeString("UnitIconDataSort.SORT_CREATE", "UnitIconDataSort.SORT_CREATE") },
			{ InfiniteScrollItemBase.SortType.ATK,				new SortTypeString("UnitIconDataSort.SORT_ATK", "UnitIconDataSort.SORT_ATK") },
			{ InfiniteScrollItemBase.SortType.HP,				new SortTypeString("UnitIconDataSort.SORT_HP", "UnitIconDataSort.SORT_HP") },
			{ InfiniteScrollItemBase.SortType.EVOLVE_COUNT,		new SortTypeString("UnitIconDataSort.SORT_EVOLVE_COUNT", "UnitIconDataSort.SORT_EVOLVE_COUNT") },
			{ InfiniteScrollItemBase.SortType.PROP_UNUSED_UNIT,	new SortTypeString("UnitIconDataSort.SORT_PROP_UNUSED_UNIT", "UnitIconDataSort.SORT_PROP_UNUSED_UNIT") },
			{ InfiniteScrollItemBase.SortType.PROP_LF_SKILL,	new SortTypeString("UnitIconDataSort.SORT_PROP_LF_SKILL", "UnitIconDataSort.SORT_PROP_LF_SKILL") },
			{ InfiniteScrollItemBase.SortType.PROP_GUERRILLA,	new SortTypeString("UnitIconDataSort.SORT_PROP_GUERRILLA", "UnitIconDataSort.SORT_PROP_GUERRILLA") },
			{ InfiniteScrollItemBase.SortType.ATTRIBUTE,		new SortTypeString("UnitIconDataSort.SORT_ATTRIBUTE", "UnitIconDataSort.SORT_ATTRIBUTE") },
			{ InfiniteScrollItemBase.SortType.SKILL_LEVEL,		new SortTypeString("UnitIconDataSort.SORT_SKILL_LV", "UnitIconDataSort.SORT_SKILL_LV") },
			{ InfiniteScrollItemBase.SortType.TRAINING,			new SortTypeString("UnitIconDataSort.SORT_TRAINING", "UnitIconDataSort.SORT_TRAINING") },
			{ InfiniteScrollItemBase.SortType.TAG_UNIQUE,		new SortTypeString("UnitIconDataSort.SORT_LAST_LOGIN_DATE", "UnitIconDataSort.SORT_LAST_LOGIN_DATE") },
			{ InfiniteScrollItemBase.SortType.UPDATE_ORDER,		new SortTypeString("UnitIconDataSort.SORT_LAST_LOGIN_DATE", "UnitIconDataSort.SORT_LAST_LOGIN_DATE") },
			{ InfiniteScrollItemBase.SortType.PLAY_ORDER,		new SortTypeString("UnitIconDataSort.SORT_LAST_LOGIN_DATE", "UnitIconDataSort.SORT_LAST_LOGIN_DATE") },
		};

	/// キャラ選択画面のソートボタン順
	public static readonly List<InfiniteScrollItemBase.SortType> sortButtonOrderOfMissionUnit = new List<InfiniteScrollItemBase.SortType> {
			InfiniteScrollItemBase.SortType.RARE,
			InfiniteScrollItemBase.SortType.CREATE_ORDER,
			InfiniteScrollItemBase.SortType.ATK,
			InfiniteScrollItemBase.SortType.HP,
			InfiniteScrollItemBase.SortType.EVOLVE_COUNT,
			InfiniteScrollItemBase.SortType.PROP_UNUSED_UNIT,
			InfiniteScrollItemBase.SortType.PROP_LF_SKILL,
			InfiniteScrollItemBase.SortType.PROP_GUERRILLA,
			InfiniteScrollItemBase.SortType.ATTRIBUTE,
		};

	/// リーグ 編成＞キャラ選択ダイアログ ソートボタン順
	public static readonly List<InfiniteScrollItemBase.SortType> sortButtonOrderOfLeagueUnit = new List<InfiniteScrollItemBase.SortType> {
			InfiniteScrollItemBase.SortType.CREATE_ORDER,
			InfiniteScrollItemBase.SortType.TAG_UNIQUE,
			InfiniteScrollItemBase.SortType.RARE,
			InfiniteScrollItemBase.SortType.ATK,
			InfiniteScrollItemBase.SortType.HP,
			InfiniteScrollItemBase.SortType.EVOLVE_COUNT,
			InfiniteScrollItemBase.SortType.PROP_UNUSED_UNIT,
			InfiniteScrollItemBase.SortType.PROP_LF_SKILL,
			InfiniteScrollItemBase.SortType.ATTRIBUTE,
		};

	/// フレンド画面のソートボタン順
	public static readonly List<InfiniteScrollItemBase.SortType> sortButtonOrderOfFriend = new List<InfiniteScrollItemBase.SortType> {
			InfiniteScrollItemBase.SortType.LEADER_LEVEL,
			InfiniteScrollItemBase.SortType.UPDATE_ORDER,
			InfiniteScrollItemBase.SortType.FRIENDSHIP_POINT,
			InfiniteScrollItemBase.SortType.ADD_OWNER_ORDER,
		};

	/// 特攻クエスト画面のソートボタン順
	public static readonly List<InfiniteScrollItemBase.SortType> sortButtonOrderOfTokkou = new List<InfiniteScrollItemBase.SortType> {
		InfiniteScrollItemBase.SortType.PLAY_ORDER,
		InfiniteScrollItemBase.SortType.UPDATE_ORDER,
	};

	/// ソートボタン非表示パターン
	public static readonly List<InfiniteScrollItemBase.SortType> disableButtonsAtCharaList = new List<InfiniteScrollItemBase.SortType> { InfiniteScrollItemBase.SortType.TAG_UNIQUE };
	/// <summary>
	/// Material, Mission, MissionGuest and League each get their own list. The last three hold the
	/// same five entries, Material's four plus UPDATE_ORDER, so a change to one does not reach the
	/// others.
	/// </summary>
	public static readonly List<InfiniteScrollItemBase.SortType> disableButtonsAtMaterial = new List<InfiniteScrollItemBase.SortType> { InfiniteScrollItemBase.SortType.TAG_UNIQUE, InfiniteScrollItemBase.SortType.PROP_UNUSED_UNIT, InfiniteScrollItemBase.SortType.PROP_LF_SKILL, InfiniteScrollItemBase.SortType.PROP_GUERRILLA };
	public static readonly List<InfiniteScrollItemBase.SortType> disableButtonsAtMission = new List<InfiniteScrollItemBase.SortType> { InfiniteScrollItemBase.SortType.TAG_UNIQUE, InfiniteScrollItemBase.SortType.PROP_UNUSED_UNIT, InfiniteScrollItemBase.SortType.PROP_LF_SKILL, InfiniteScrollItemBase.SortType.PROP_GUERRILLA, InfiniteScrollItemBase.SortType.UPDATE_ORDER };
	public static readonly List<InfiniteScrollItemBase.SortType> disableButtonsAtMissionGuest = new List<InfiniteScrollItemBase.SortType> { InfiniteScrollItemBase.SortType.TAG_UNIQUE, InfiniteScrollItemBase.SortType.PROP_UNUSED_UNIT, InfiniteScrollItemBase.SortType.PROP_LF_SKILL, InfiniteScrollItemBase.SortType.PROP_GUERRILLA, InfiniteScrollItemBase.SortType.UPDATE_ORDER };
	public static readonly List<InfiniteScrollItemBase.SortType> disableButtonsAtLeague = new List<InfiniteScrollItemBase.SortType> { InfiniteScrollItemBase.SortType.TAG_UNIQUE, InfiniteScrollItemBase.SortType.PROP_UNUSED_UNIT, InfiniteScrollItemBase.SortType.PROP_LF_SKILL, InfiniteScrollItemBase.SortType.PROP_GUERRILLA, InfiniteScrollItemBase.SortType.UPDATE_ORDER };
	/// <summary>
	/// Unlike most lists here, Album does not hide TAG_UNIQUE but does hide SKILL_LEVEL, TRAINING
	/// and UPDATE_ORDER.
	/// </summary>
	public static readonly List<InfiniteScrollItemBase.SortType> disableButtonsAtAlbum = new List<InfiniteScrollItemBase.SortType> { InfiniteScrollItemBase.SortType.PROP_UNUSED_UNIT, InfiniteScrollItemBase.SortType.PROP_LF_SKILL, InfiniteScrollItemBase.SortType.PROP_GUERRILLA, InfiniteScrollItemBase.SortType.SKILL_LEVEL, InfiniteScrollItemBase.SortType.TRAINING, InfiniteScrollItemBase.SortType.UPDATE_ORDER };
	/// <summary>
	/// Helper hides only the three PROP types and keeps TAG_UNIQUE visible.
	/// </summary>
	public static readonly List<InfiniteScrollItemBase.SortType> disableButtonsAtHelper = new List<InfiniteScrollItemBase.SortType> { InfiniteScrollItemBase.SortType.PROP_UNUSED_UNIT, InfiniteScrollItemBase.SortType.PROP_LF_SKILL, InfiniteScrollItemBase.SortType.PROP_GUERRILLA };

	#endregion

	#region フィルタ
	/// <summary>
	/// Entries keep this order, and only these five attributes get a filter button.
	/// </summary>
	public static readonly List<GameConfig.UNIT_ATTRIBUTE> filterAttributeButtonTypes = new List<GameConfig.UNIT_ATTRIBUTE> {
		GameConfig.UNIT_ATTRIBUTE.UNIT_ATTRIBUTE_SHIN,
		GameConfig.UNIT_ATTRIBUTE.UNIT_ATTRIBUTE_GI,
		GameConfig.UNIT_ATTRIBUTE.UNIT_ATTRIBUTE_TAI,
		GameConfig.UNIT_ATTRIBUTE.UNIT_ATTRIBUTE_YU,
		GameConfig.UNIT_ATTRIBUTE.UNIT_ATTRIBUTE_CHI,
	};

	/// <summary>
	/// Ordered from highest rarity to lowest, all of the normal rarity type.
	/// </summary>
	public static readonly List<RareButtonInfo> filterRareButtonInfos = new List<RareButtonInfo> {
		new RareButtonInfo( Rare.EM_AMDIS,		GameConfig.RareType.Rare ),
		new RareButtonInfo( Rare.SSR,				GameConfig.RareType.Rare ),
		new RareButtonInfo( Rare.SR,				GameConfig.RareType.Rare ),
		new RareButtonInfo( Rare.R,				GameConfig.RareType.Rare ),
		new RareButtonInfo( Rare.N,				GameConfig.RareType.Rare ),
	};
	#endregion

	#region タワー

	/// 選択中のタワーID
	public uint selectedTowerStageId = 0;
	/// <summary>
	/// Starts at INVALID, so there is no tower result until one is assigned.
	/// </summary>
	public TowerResultType towerResultType = TowerResultType.INVALID;

	/// eタワー戦闘画面から戻るときに指定
	private TowerReturnTransitMode _towerReturnTransitMode = TowerReturnTransitMode.INVALID;

	/// <summary>
	/// Starts false until the tower team is marked defeated.
	/// </summary>
	public bool isDefeatTowerTeam = false;

	#endregion
}
