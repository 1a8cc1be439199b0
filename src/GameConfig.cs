/*
 * Collects the game's shared fixed values: limits and counts, screen positions and scales, NGUI
 * depths, sound, sprite and text-key names, rarity-keyed cost tables, and the enums that name
 * modes, item types and layers. Nearly all of it is data read by other code. The only logic is the
 * item icon lookup: GetPresentItemIconName and GetPointItemIconName each hand one of two
 * PresentItemType tables to GetItemIconName, which asks the ExternalData singleton for an icon id
 * and fills that table's format template, and CustomPointItemIcon then sets and sizes an NGUI
 * UISprite. const values are copied into compiled callers, so a change reaches only code that is
 * rebuilt. static readonly fields are set once when the type initialises, but readonly fixes only
 * the reference, so List, Dictionary and array contents stay writable and are shared by every
 * reader.
 */
using UnityEngine;
using System.Collections.Generic;

//-----------------------------------------------------------
//	ゲームで共通で利用する固定値を設定しています
//-----------------------------------------------------------
public class GameConfig
{
	// バナータイプ定義
	public enum BannerType :int
	{
		Title	= 1 ,
		Home = 2 ,
		StoryMission = 3 ,
		EventMission = 4 ,
		HardMission = 5 ,
		TowerMission = 6 ,
		League = 7 ,
		GashaBanner = 8 ,
		GashaTopBanner = 9 ,
		/// <summary>
		/// Values skip 10 and 11 and later jump to 200, so casting an int such as 10 to BannerType
		/// gives a value with no named member, for which Enum.IsDefined returns false.
		/// </summary>
		RtPvPChamp		= 12 ,
		NekoBaaLimited	= 13 ,
		HomeBg		= 200 ,
	}

	//無限連フレンド検索ソート番号
	public const uint GASHA_FRIEND_SORT_NO = 99;
	//1ページに表示するレアリティ数
	public const int FILTER_RARE_MAX = 6;
	//かけら交換所ショップ内のマネーMAX値
	public const int StartBonusItemId = 10000;
	public const int MaxTradeGemShop = 99;
	
	// 各種数値・最大数
	public const int UNIT_RARE_MAX = 10;
	public const int UNIT_TYPE_MAX = 22;
	/// <summary>
	/// LOCATION_UNIT_MAX (5) plus LOCATION_FRIEND_UNIT_MAX (1) gives 6, the same as
	/// TEAM_MEMBER_MAX, but these are separate literals, so changing one does not move the others.
	/// </summary>
	public const int LOCATION_UNIT_MAX = 5;
	public const int LOCATION_FRIEND_UNIT_MAX = 1;
	/// <summary>
	/// TOWER_BRIGADE_UNIT_MAX and LEAGUE_BRIGADE_UNIT_MAX are defined as this constant, so changing
	/// it resizes both brigades; the six-entry TowerAutoBrigadeIndices array does not follow such a
	/// change.
	/// </summary>
	public const int TEAM_MEMBER_MAX = 6;
	public const uint PVP_MISSION_ID = 1;					// PvPで利用するミッションのID
	/// <summary>
	/// PVP_STAMINA_MAX is uint while PVP_POINT_MAX is int, and C# promotes arithmetic that mixes
	/// int and uint to long.
	/// </summary>
	public const uint PVP_STAMINA_MAX = 3;					// PvPで利用するスタミナの最大値
	public const int PVP_POINT_MAX = 3;						// PvPの最大ポイント数
	public const int PVP_LOCATION_UNIT_MAX = 3;				// PvPチーム最大メンバー数
	/// <summary>
	/// 600 seconds is ten minutes.
	/// </summary>
	public const int RECOVER_STAMINA_TIME = 600;			// スタミナ回復時間(単位：秒)
	public const int MaxUnits = 4;
	/// <summary>
	/// Both invalid markers are -1 and typed int, so they cannot be stored in the uint ids used
	/// elsewhere in this class without a cast.
	/// </summary>
	public const int InvalidUnitId = -1;	//無効なユニットId
	public const int InvalidUnitLv = -1;    //無効なユニットLv
	/// <summary>
	/// Holds 5, the same count that UNIT_ATTRIBUTE_MAX computes from the UNIT_ATTRIBUTE enum; this
	/// one is a literal, so adding an attribute member updates only the computed value.
	/// </summary>
	public const int AttributeType = 5;		//属性

	public const int UNIT_SELL_COUNT_MAX = 20;				// 売却画面最大売却数
	public const int UNIT_MIX_COUNT_MAX = 10;				// 合成画面最大合成数
	/// <summary>
	/// Equals UNIT_SELL_COUNT_MAX (20), while the mix limit just above is 10.
	/// </summary>
	public const int UNIT_MATERIAL_SELECT_MAX = 20;			// 合成・売却吐きだし時の最大数
	
	/// <summary>
	/// 999999 is the largest value that fits in six decimal digits; UNIT_MATERIAL_COUNT_MAX below
	/// does the same for three digits.
	/// </summary>
	public const int FRIEND_POINT_MAX = 999999;
	public const int YEN_MAX = 999999;
	public const int ABILITY_COUNT_MAX = 10;					//アビリティ付与最大数
	public const int MAIL_TEXT_LENGTH_MAX = 256;				//お問い合わせメールメッセージの最大文字数
	public const int UNIT_MATERIAL_COUNT_MAX = 999;
	public const int UNIT_MATERIAL_LIST_MAX = 500;				//所持キャラ一覧表示
	/// <summary>
	/// These three factors, like the defaults below, lie in the 0 to 1 range that Unity's
	/// AudioSource.volume accepts.
	/// </summary>
	public const float BGM_VOLUME = 0.45f;						// BGM再生時のボリューム調整
	public const float SE_VOLUME = 0.6f;						// SE再生時のボリューム調整
	public const float VOICE_VOLUME = 1.0f;						// VOICE再生時のボリューム調整
	
	/// <summary>
	/// All three user volume defaults sit at 1.0, the top of that range.
	/// </summary>
	public const float DEFAULT_VOLUME_BGM = 1.0f;				// BGM音量デフォルト値
	public const float DEFAULT_VOLUME_SE = 1.0f;				// SE音量デフォルト値
	public const float DEFAULT_VOLUME_VOICE = 1.0f;				// VOICE音量デフォルト値
	public const int DEFAULT_OPTION = 1023;                     // オプション既定値
	
	public const int DEFAULT_UNIT_LIST_MAX = 50;			// 育成キャラ一覧画面初期表示件数
	public const int FRIEND_LIST_MAX = 50;					// フレンド情報一覧画面初期表示件数
	public const int MAIL_PROTECT_MAX = 20;					// メール保護済み状態
	public const int MAIL_HEAD_LENGTH = 14;					// "★[桃]通知"の長さ

	// 指定のキャラクタIDはタイトルのキャラクタを表示する
	public const uint DEBUG_CHARA_ID = 500000 ;
	
	// UnitIconの長押し判定に使用
	public const bool UNIT_ICON_LONG_PRESS_YES = true;
	/// <summary>
	/// Names for the two bool values, so that call sites passing a long-press flag read as YES or
	/// NO rather than a bare true or false.
	/// </summary>
	public const bool UNIT_ICON_LONG_PRESS_NO = false;
	
	// アセットバンドルのキャッシュ無効フラグ
	public const bool IS_ASSETBUNDLE_NO_CACHE = false;

	//キャラ画像Offset
	public const float DETAIL_CARD_IMAGE_HEIGHT = 90f;
	/// <summary>
	/// DETAIL_CARD_IMAGE_HEIGHT (90) is also the y of UNIT_DETAIL_POSITION further down, so
	/// changing it moves that popup position as well.
	/// </summary>
	public const float OTHER_CARD_IMAGE_HEIGHT = -50f;
	//キャラ画像倍率
	public const float DETAIL_CARD_IMAGE_SCALE = 0.85f;
	/// <summary>
	/// Scale factors above 1 enlarge the card image and factors below 1 shrink it: home shows it at
	/// 1.3 times, the detail view at 0.85 and gasha at 0.8.
	/// </summary>
	public const float HOME_CARD_IMAGE_SCALE = 1.3f;
	public const float GASHA_CARD_IMAGE_SCALE = 0.8f;
	/// <summary>
	/// Card images are square at 1331 by 1331, while the home background is 750 by 1334 and the PvP
	/// navi image 250 by 400.
	/// </summary>
	public const int CARD_IMAGE_SIZE_WIDTH = 1331;
	public const int CARD_IMAGE_SIZE_HEIGHT = 1331;
	public const int HOMEBG_IMAGE_SIZE_WIDTH = 750;
	public const int HOMEBG_IMAGE_SIZE_HEIGHT = 1334;
	public const int PVP_NAVI_IMAGE_SIZE_WIDTH = 250;
	public const int PVP_NAVI_IMAGE_SIZE_HEIGHT = 400;
	
	//チーム変更ポップアップで外すボタンのシーケンス番号
	public const int DELETE_BUTTON_SEQNO = 0;
	public const int PLAYER_ID_COMMA_LENGTH = 3;

	//バナー自動送りの待ち時間
	public const int HOME_BANNER_TIME = 300;
	public const int GASHA_BANNER_TIME = 480;

	//チュートリアルで強制的に表示する2体のキャラID
	public const uint TUTORIAL_SUPPORT_CHARA_ID1 = 10496;
	public const uint TUTORIAL_SUPPORT_CHARA_ID2 = 10023;

	//チュートリアルで強制的に表示する2体の称号ID
	public const uint TUTORIAL_SUPPORT_TITLE_ID1 = 10496;
	/// <summary>
	/// The title ids repeat the tutorial chara ids above value for value, 10496 and 10023.
	/// </summary>
	public const uint TUTORIAL_SUPPORT_TITLE_ID2 = 10023;
	
	//チュートリアルガイド演出でボタン無効。時間が来たら有効になる
	public const float TUTORIAL_WAIT_TIME = 0.5f;

	// 自分のプレイヤー名最大文字数
	public const int PLAYER_NAME_MAX = 8;
	// ログインボーナス獲得日数
	public const int LOGIN_BONUS_MAX = 5;

	// 汎用レイヤー遷移マスク表示時間
	public const float COMMON_LAYER_TRANSIT_MASK_TIME = 0.1f;
	// 汎用 チャクラ上昇キャラ表示部分
	public const int CHARA_TYPE_COUNT_MAX = 5;
	//決定／キャンセルボタンの待ち時間
	public const float NOTIFICATION_DIALOG_BUTTON_WAIT = 1.0f;	

	
	// ミッションのドロップ率表示のダウンロードアイコンオフセット値
	public const int BATTLE_DROP_RARES = 99;

	/// <summary>
	/// These Vector3 fields are static but neither const nor readonly, so an assignment anywhere
	/// replaces the value every later reader sees; Vector3 is a struct, so a reader that changes x
	/// on its own copy leaves the field untouched.
	/// </summary>
	public static Vector3 TEAM_COST_ANCHOR_POSITION			= new Vector3(-250.0f, 375.0f, 0.0f);	// コスト表示開始地点(仮)
	public static Vector3 TEAM_HP_ANCHOR_POSITION				= new Vector3(100.0f, 375.0f, 0.0f);	// HP表示開始地点(仮)
	
	// インフォメーション表示位置
	public static Vector3 SCROLL_OBJECT_PARENT_POSITION = new Vector3(0f, 60.0f, 0f);
	/// <summary>
	/// The _MULTI twins sit lower on y than the plain positions (-450 against -428 for the OK
	/// button, -382 against -347 for the drop rate), and the guest drop rate sits highest at -300.
	/// </summary>
	public static Vector3 OK_BUTTON_POSITION = new Vector3(0f, -428, 0f);
	public static Vector3 OK_BUTTON_POSITION_MULTI = new Vector3(0f, -450, 0f);
	public static Vector3 DROP_RATE_POSITION = new Vector3(0f, -347, 0f);
	public static Vector3 DROP_RATE_POSITION_MULTI = new Vector3(0f, -382, 0f);
	public static Vector3 DROP_RATE_POSITION_GUEST = new Vector3(0f, -300, 0f);
	public static Vector3 MULTI_ROOM_ID = new Vector3(140f, 300, 0f);
	public static Vector3 MULTI_ROOM_PASSEWORD = new Vector3(282f, 300, 0f);
	/// <summary>
	/// Takes the x of MULTI_ROOM_PASSEWORD (282) rather than that of MULTI_ROOM_ID (140); all three
	/// room fields share y 300.
	/// </summary>
	public static Vector3 MULTI_ROOM_ID_ONLY = new Vector3(282f, 300, 0f);

	// 合成関連
	public const float MIX_ATTR1_BONUS = 1.5f;
	/// <summary>
	/// Both attribute bonuses are the same 1.5 factor.
	/// </summary>
	public const float MIX_ATTR2_BONUS = 1.5f;
	public const float MIX_EXP_TRANS_VALUE = 0.25f;
	public const int MIX_COST = 100;
	public const int EVOLVE_COST = 100;
	/// <summary>
	/// CanBlazingEvolveLevel is a uint 100, while MIX_COST and EVOLVE_COST hold the same 100 as
	/// int.
	/// </summary>
	public const uint CanBlazingEvolveLevel = 100;
	public const uint CHECK_MIX_CHARA_RARE = 3;

	//マルチ部屋一覧
	public static readonly int MULTI_ROOM_LIST_MAX = 20;
	// 一覧内で隣接する部屋が何個同じ地形にあるか
	public static readonly int MULTI_ROOM_LIST_OVERLAP = 4;
	
	public const int UNIT_BATTLE_ICON_SIZE = 110;								// 戦闘時ユニットアイコンのサイズ
	
	/// <summary>
	/// static readonly rather than const, so callers read the current value at run time instead of
	/// a value copied in when they were compiled.
	/// </summary>
	public static readonly int ASSET_BUNDLE_VERSION = 1;
	/// <summary>
	/// Each path is the assetbundlelistbin folder followed by the matching NAME, and each holds one
	/// {0} item for string.Format; formatting ASSET_BUNDLE_DATA_NAME with 1 gives
	/// assetbundlelist_1.bytes.
	/// </summary>
	public static readonly string ASSET_BUNDLE_DATA_PATH = "assetbundlelistbin/assetbundlelist_{0}.bytes";
	public static readonly string ASSET_BUNDLE_DATA_NAME = "assetbundlelist_{0}.bytes";
	public static readonly string ASSET_BUNDLE_FIRST_DATA_PATH = "assetbundlelistbin/assetbundlelist_first_{0}.bytes";
	public static readonly string ASSET_BUNDLE_FIRST_DATA_NAME = "assetbundlelist_first_{0}.bytes";

	// 闘魂ランキングフレーム画像名
	public const string LEAGUE_RANKING_FRAME = "userinfo_list_frame_{0:D2}";
	public const uint BEGINNER_ACHIEVEMENT_COMPLETE = 1009;
	public const int EndOfAcademyTitleId = 2;
	/// <summary>
	/// Like LEAGUE_RANKING_FRAME above, {0:D2} pads to two digits, so 3 gives
	/// item_userinfo_list_frame_03, and a three-digit number such as 100 is kept whole, not cut.
	/// </summary>
	public const string LEAGUE_RANKING_FRAME_ICON = "item_userinfo_list_frame_{0:D2}";

	// 表示データなし時の文字列
	public const string UNIT_DATA_NONE = "-";
	/// <summary>
	/// Every placeholder is the same "-" string, but each screen has its own constant, so one
	/// marker can change without touching the others.
	/// </summary>
	public const string PVP_RANKING_EMPTY = "-";
	public const string MULTI_PLAYER_NAME_EMPTY = "-";
	public const string ROOM_ID_EMPTY = "-";
	public const string ROOM_PASSWORD_EMPTY = "-";
	public const string PVP_HOUR_EMPTY = "-";
	public const string MISSION_NAME_NONE = "-";
	public const string LEAGUE_RESULT_DETAIL_EMPTY = "-";

	public const bool CONFIRM_WINDOW_NOWPAGE_CLOSE = true;
	public const int PLAYER_AGE_CHECK_VALUE = 20;
	public const int GASHA_BACKGROUND_DEFAULT_DEPTH = 5;
	/// <summary>
	/// 90 is also the first key above 10 in the rarity tables such as rarePlusSValues,
	/// mainRareBgNameList and dropIconList.
	/// </summary>
	public const int CHARA_RARE_LEGEND = 90;
	public const int USE_CONTINE_JEWEL = 1;

	//キャラ詳細ポップアップ
	public static Vector3 UNIT_DETAIL_POSITION			= new Vector3(0, DETAIL_CARD_IMAGE_HEIGHT, 0);
	/// <summary>
	/// UNIT_DETAIL_POSITION just above takes DETAIL_CARD_IMAGE_HEIGHT as its y; the pickup variant
	/// sits lower at y 30.
	/// </summary>
	public static Vector3 UNIT_DETAIL_PICKP_POSITION	= new Vector3( 0, 30, 0 );
	/// <summary>
	/// z is 0, which flattens that axis, while the pickup scale below keeps Vector3.one.
	/// </summary>
	public static Vector3 UNIT_DETAIL_SCALE 			= new Vector3( 0.95f, 0.95f, 0.00f );
	public static Vector3 UNIT_DETAIL_PICKP_SCALE 		= Vector3.one;

	// 基本ユニット管理ID
	public const int UNIT_ICON_DEPTH					= 75;									// ユニットアイコンの基本の深度

	// ステージ管理ID
	public const int STAGE_BANNER_DEPTH					= 20;									// ステージバナーの深度

	// チュートリアル定数
	public const uint OPEN_TUTORIAL_START				= 0;
	/// <summary>
	/// START and END span 0 to 255, the full range of a byte, although both are typed uint.
	/// </summary>
	public const uint OPEN_TUTORIAL_END					= 255;

	/// <summary>
	/// In .NET custom date formats "/" is replaced by the current culture's date separator, and
	/// "\n" here is a real newline, so the PvP and NEKOBAA formats put the time on a second line;
	/// every format except the league one starts with a space.
	/// </summary>
	public const string PVP_OPEN_TIME_FORMAT_TOSTRING	= " yyyy/MM/dd\nHH:mm";					// PvPの開催時間文字列
	public const string TOWER_OPEN_TIME_FORMAT_TOSTRING			= " yyyy/MM/dd HH:mm";					// 極限Lv開催時間文字列
	public const string LEAGUE_OPEN_TIME_FORMAT_TOSTRING		= "yyyy/MM/dd HH:mm";					// 闘魂開催時間文字列
	public const string GASHA_OPEN_TIME_FORMAT_TOSTRING			= " yyyy/MM/dd HH:mm";					// 開催時間文字列
	public const string NEKOBAA_SELL_TIME_FORMAT_TOSTRING		= " yyyy/MM/dd\nHH:mm";					//ネコばあ開催時間文字列
	
	/// <summary>
	/// Three list items are shown at once, and a move waits two frames.
	/// </summary>
	public const int TEAM_SCROLL_LIST_ITEM_MAX			= 3;									// チーム情報画面のスクロールリスト一度に表示する項目数
	public const int TEAM_SCROLL_LIST_STATIC_FRAMES		= 2;									// チーム情報画面のスクロールリスト移動時の待ちフレーム数
	public const int UNIT_BATTLE_ICON_DEPTH				= -20;									// 戦闘時ユニットアイコンの深度

	/// <summary>
	/// Battle icons rest at depth -20 and rise to 10 while dragged; in NGUI a higher depth draws in
	/// front, so a dragged icon covers the others.
	/// </summary>
	public const int UNIT_BATTLE_ICON_DRAG_DEPTH		=	10;										// 戦闘時ユニットアイコンをドラッグした時の深度
	public const int UNIT_BATTLE_ICON_DRAG_LENGTH		=	10;
	public const int UNIT_BATTLE_ICON_DRAG_MAX			=	50;
	/// <summary>
	/// The front and back drag scales differ: 1.28 against 2.0.
	/// </summary>
	public const float UNIT_BATTLE_ICON_DRAG_FRONT_SCALE = 1.28f;
	public const float UNIT_BATTLE_ICON_DRAG_BACK_SCALE = 2.0f;

	//Webviewのウィンドウサイズ
	public const int WEB_VIEW_WINDOW_WIDTH = 680;
	/// <summary>
	/// The news view keeps the same width of 680 and is taller than the common 650, at 810.
	/// </summary>
	public const int WEB_VIEW_WINDOW_HEIGHT = 650;
	public const int WEB_VIEW_WINDOW_HEIGHT_NEWS = 810;
	/// <summary>
	/// The template holds seven format items, {0} to {6}, so string.Format needs at least seven
	/// arguments or it throws FormatException; Format does not URL-encode the values it inserts.
	/// </summary>
	public const string WEB_VIEW_COMMON_HEADER_PARAMS = "platform={0}&region={1}&tz={2}&language={3}&app_package_id={4}&country={5}&player_id={6}";

	// 極限Lv定数
	public const uint TOWER_STAMINA_MAX					= 3;					// 極限Lvで利用するスタミナの最大値
	/// <summary>
	/// Three tower teams of TOWER_BRIGADE_UNIT_MAX (6) each allow 18 units in all.
	/// </summary>
	public const int TOWER_TEAM_MAX						= 3;					// 極限Lv隊の数
	public const int TOWER_BRIGADE_UNIT_MAX				= TEAM_MEMBER_MAX;	// 極限Lv部隊あたりの最大人数
	public const int TOWER_SCROLL_LIST_ITEM_MAX			= 3;					// 極限Lv情報画面のスクロールリスト一度に表示する項目数
	/// <summary>
	/// Lists each slot from 0 to 5 exactly once, even slots first and then odd, which gives six
	/// entries for a brigade of six; as a readonly array, only the reference is fixed and its
	/// elements can still be written.
	/// </summary>
	public static readonly int[] TowerAutoBrigadeIndices =  { 0, 2, 4, 1, 3, 5 };	// 自動編成のときのキャラ配置

	// 闘魂定数
	public const uint LEAGUE_STAMINA_MAX					= 5;					// 闘魂で利用するスタミナの最大値
	public const int LEAGUE_BRIGADE_UNIT_MAX				= TEAM_MEMBER_MAX;	// 闘魂部隊あたりの最大人数
	public const int LEAGUE_SCROLL_LIST_ITEM_MAX			= 3;					// 闘魂情報画面のスクロールリスト一度に表示する項目数
	/// <summary>
	/// Unity Color components run from 0 to 1, and the three-argument constructor sets alpha to 1.
	/// </summary>
	public static readonly Color LEAGUE_UNIT_DETAIL_BG_COLOR = new Color(1f, 0.705f, 0.215f);	// キャラ詳細背景カラー
	
	// サブミッションの達成チェック演出マーク時間
	public const float SubMissionStampAnimationWaitTime = 0.5f;
	// ミッションデバック
	public const uint MISSION_DEBUG_MISSION = 1000;

	/// <summary>
	/// Multiplayer and sub-missions are both capped at 3.
	/// </summary>
	public const int MULTI_PLAY_USER_MAX = 3;					// マルチプレイの最大人数
	public const int SUB_MISSION_MAX = 3;						// サブミッションの最大数
	
	// チュートリアル(ミッションID)
	public static List<int> TutorialMissionIds = new List<int> { 100001, 100002 };

	// チュートリアル最終カウント
	public const int TUTORIAL_Last_Count = 6;
	// チュートリアルMAX時のインフォメーションインデックス取得用
	public const int TUTORIAL_MAX_COUNT = 7;

	// レイヤーごとの深度
	public const int LAYER_DEPTH_UILayer = 99;
	/// <summary>
	/// These depths pair by name with ObjectLayer members, for example LAYER_DEPTH_Wipe with
	/// WipeLayer. Several share a value: CommonLayer and StoryLayer at 50, AppOverLayer and
	/// PurchaseTopLayer at 95, SystemDialogLayer and WebviewLayer at 100, and AppMainLayer,
	/// AppNaviLayer and Bg at 0. These numbers alone do not order layers that share a depth.
	/// </summary>
	public const int LAYER_DEPTH_LastLayer = -80;
	public const int LAYER_DEPTH_CommonLayer = 50;
	public const int LAYER_DEPTH_SystemLayer = 96;
	public const int LAYER_DEPTH_AppBackLayer = -20;
	public const int LAYER_DEPTH_AppMainLayer = 0;
	public const int LAYER_DEPTH_StoryLayer = 50;
	public const int LAYER_DEPTH_AppTopLayer = 30;
	public const int LAYER_DEPTH_SystemTextLayer = 70;
	public const int LAYER_DEPTH_MaskLayer = 90;
	public const int LAYER_DEPTH_TutorialLayer = 98;
	public const int LAYER_DEPTH_BgObjectLayer = 20;
	public const int LAYER_DEPTH_AppOverLayer = 95;
	public const int LAYER_DEPTH_PurchaseLayer = 72;
	public const int LAYER_DEPTH_OverTopLayer = 97;
	public const int LAYER_DEPTH_AppNaviLayer = 0;
	public const int LAYER_DEPTH_PurchaseTopLayer = 95;
	/// <summary>
	/// SystemDialogLayer and WebviewLayer hold the highest depth, 100, and LastLayer holds the
	/// lowest, -80.
	/// </summary>
	public const int LAYER_DEPTH_SystemDialogLayer = 100;
	public const int LAYER_DEPTH_Bg = 0;
	public const int LAYER_DEPTH_AppOverObjectLayer = 80;
	public const int LAYER_DEPTH_AppObjectTopLayer = 85;
	public const int LAYER_DEPTH_WebviewLayer = 100;
	public const int LAYER_DEPTH_Wipe = 89;

	// 購入・プレゼント関連
	public const int PURCHASE_JEWEL_MAX_COUNT = 1000;
	/// <summary>
	/// 9999 is the largest four-digit count, while a single receive is capped at 80.
	/// </summary>
	public const int PRESENT_BOX_MAX_VIEW_COUNT = 9999;
	public const int PRESENT_GET_MAX_COUNT = 80;

	// 無限連関連
	public const int GASHA_BACKGROUND_SIZE = 400;
	public const int FRIEND_GASHA_MULTI_COUNT = 10;
	public const uint DEBUG_ALBUM_CHARA_ID = 0;

	// 画像名プレフィックス
	public const string IMG_STORY_BANNER_PREFIX = "img_story_banner_";
	/// <summary>
	/// Each image prefix ends in an underscore.
	/// </summary>
	public const string IMG_EVENT_BANNER_PREFIX = "img_event_banner_";
	public const string IMG_TOWER_BANNER_PREFIX = "img_tower_banner_";
	public const string IMG_LEAGUE_BANNER_PREFIX = "img_league_banner_";
	public const string IMG_GAIDEN_BANNER_PREFIX = "img_gaiden_banner_";
	public const string IMG_TOKKO_BANNER_PREFIX = "img_tokko_banner_";
	public const string IMG_CARD_PREFIX = "img_card_";
	public const string IMG_ICON_PREFIX = "img_icon_";
	public const string IMG_THUMNAIL_PREFIX = "img_chakraicon_";
	public const string IMG_GIMMICKICON_PREFIX = "img_gimmicksymbol_";
	public const string IMG_TRIAL_LIST_PREFIX = "trial_list_category_chara_";

	// BGM名
	public const string BGM_HOME_AUDIO = "bgm_1_menu_home";
	public const string BGM_TITLE_AUDIO = "BGM_2_tittle";
	public const string BGM_PVP_MENU_AUDIO = "bgm_3_menu_pvp";
	public const string BGM_PVP_BATTLE_AUDIO = "bgm_4_battle_pvp";
	public const string BGM_BATTLE_NOEMAL_AUDIO = "bgm_5_battle_normal";
	public const string BGM_BATTLE_EVENT_AUDIO = "bgm_012_battle_event";
	public const string BGM_BATTLE_BOSS_AUDIO = "bgm_6_battle_boss";
	public const string BGM_GASHA_AUDIO = "bgm_7_gasha";
	/// <summary>
	/// Holds the same name as BGM_HOME_AUDIO, so the tower menu and home refer to one clip.
	/// </summary>
	public const string BGM_TOWER_MENU_AUDIO = "bgm_1_menu_home";
	public const string BGM_TOWER_BATTLE_AUDIO = "BGM_013_battle_shinobi";
	public const string BGM_TOWER_BOSS_AUDIO = "BGM_013_battle_shinobi_boss";
	public const string BGM_LEAGUE_MENU_AUDIO = "BGM_014_butou_top";
	public const string BGM_LEAGUE_BATTLE_AUDIO = "BGM_014_battle_butou";
	public const string BGM_LEAGUE_BATTLE_AUDIO_PRO = "BGM_014_battle_butou_rank";
	/// <summary>
	/// Repeats BGM_LEAGUE_BATTLE_AUDIO, just as EXHIBITION below repeats the PRO name.
	/// </summary>
	public const string BGM_LEAGUE_BATTLE_AUDIO_ACADEMYorFRIENDBATTLE = "BGM_014_battle_butou";
	public const string BGM_LEAGUE_BATTLE_AUDIO_EXHIBITION = "BGM_014_battle_butou_rank";
	public const string BGM_LEAGUE_BATTLE_AUDIO_PRELIM = "BGM_016_rtpvp_preliminary";
	public const string BGM_LEAGUE_BATTLE_AUDIO_FINAL = "BGM_016_rtpvp_gokage";

	// SE名
	public const string SE_SELECT_AUDIO = "SE_1_menu_slct";
	public const string SE_MODE_CHANGE_AUDIO = "SE_2_menu_fix";
	public const string SE_CANCEL_AUDIO = "SE_3_menu_cancel";
	public const string SE_FOOTER_AUDIO = "SE_4_menu_footer";
	public const string SE_FLICK_AUDIO = "SE_5_menu_flick";
	public const string SE_GAUGE_AUDIO = "SE_6_menu_gauge";
	public const string SE_ITEMGET_AUDIO = "SE_7_item_get";
	public const string SE_CUPIN_AUDIO = "SE_78_gasha_cupin";
	public const string SE_DESTRUCT_AUDIO = "SE_79_gasha_destruct";
	public const string SE_QUAKE01A_AUDIO = "SE_80_gasha_quake_01_a";
	public const string SE_QUAKE01B_AUDIO = "SE_81_gasha_quake_01_b";
	public const string SE_QUAKE02A_AUDIO = "SE_82_gasha_quake_02_a";
	public const string SE_QUAKE02B_AUDIO = "SE_83_gasha_quake_02_b";
	public const string SE_GASHA_SMOKEA_AUDIO = "SE_84_gasha_smoke_a";
	public const string SE_GASHA_SMOKEB_AUDIO = "SE_85_gasha_smoke_b";
	public const string SE_CHAR_OPEN_AUDIO = "SE_88_char_open";
	public const string SE_GET_RARE_AUDIO = "SE_89_get_rare";
	public const string SE_GET_FIRST_AUDIO = "JG_1_feature_chara";
	public const string SE_RANK_UP_AUDIO = "JG_2_levelup";
	public const string SE_EVOLVE_AUDIO = "JG_6_Revolution";
	public const string SE_MIX_AUDIO = "JG_5_evolution";
	public const string SE_SPACIAL_REWARD = "SE_103_special_reward";
	public const string SE_TAB_CHOICE = "SE_100_choice";
	public const string SE_LOGIN_MARK = "SE_101_login_mark";
	public const string SE_SUB_MISSION_ClEAR = "SE_102_clear_submission";
	public const string SE_TURN_CHANGE_AUDIO = "SE_12_cutin_sys";
	public const string SE_CHAEA_ACTIVE_AUDIO = "SE_9_lockon_1";
	public const string SE_CHAEA_TAP_AUDIO = "SE_11_btl_ui";
	public const string SE_LOCKON_AUDIO = "SE_8_lockin";
	public const string SE_SELECT_ENTRY_AUDIO = "SE_10_lockon_2";
	public const string SE_FIELDSKILL_ON_AUDIO = "SE_57_escape_1";
	/// <summary>
	/// ON and OFF refer to the same clip name.
	/// </summary>
	public const string SE_FIELDSKILL_OFF_AUDIO = "SE_57_escape_1";
	public const string SE_SKILL_MODE_ON_AUDIO = "SE_32_skill_on";
	public const string SE_SSKILL_MODE_ON_AUDIO = "SE_34_s_skill_on_2";
	public const string SE_BUDDY_CHANGE_AUDIO = "SE_86_buddy_change";
	public const string SE_SKILL_CUTIN_AUDIO = "SE_13_cutin_skill";
	public const string SE_BOSS_AVOID_AUDIO = "SE_14_avoid";
	public const string SE_BOSS_AWAKE_AUDIO = "SE_15_boss_caution";
	public const string SE_GET_HEAL_ITEM_AUDIO = "SE_22_heal";
	public const string SE_ABILITY_AUDIO = "SE_106_ability";
	public const string SE_MULTI_ADD_MEMBER_AUDIO = "SE_107_matching";
	public const string SE_CONNECTSKILL_NOTICE_AUDIO = "SE_97_link_start";
	public const string SE_MATCHING_OK_AUDIO = "SE_64_byakugan";
	/// <summary>
	/// Reuses the clip name of SE_CANCEL_AUDIO.
	/// </summary>
	public const string SE_MATCHING_NG_AUDIO = "SE_3_menu_cancel";

	// PvPランキング表示用名前定義   
	public static readonly Dictionary<int, string> regionNameList = new Dictionary<int, string>
	{
		{1, "国内"},
		{2, "海外"},
		{3, "海外"},
	};

	// 各種画像名。
	public const string UNIT_DETAIL_FAVORITE_ON		= "charadetail_rock_btn_on";
	/// <summary>
	/// favoriteIconName further down maps state 0 to this OFF sprite and state 1 to the ON sprite
	/// above.
	/// </summary>
	public const string UNIT_DETAIL_FAVORITE_OFF	= "charadetail_rock_btn_off";

	// ミッション　難易度名定義
	public static readonly List<string> missionDifficultyName = new List<string>
	{
		"D", 
		"C" , 
		"B" , 
		"A",
		"S",
		"SS" , 
		"SS",
		"SS" ,
		"SS" , 
		"SS"
	};


	// ローディング時に表示するダウンロードの準備中！まで長い時のteap
	public static readonly List<string> downLoadTipsTitleList = new List<string>
	{
		"downlode_8" ,
		"downlode_9" ,
		"downlode_10" ,
		"downlode_11" , 
		"downlode_12" , 
		"downlode_13" , 
		"downlode_14" ,
		"downlode_18" ,
		"downlode_19" ,
		"downlode_20" ,
		"downlode_21" 
	};

	/// <summary>
	/// Holds 11 keys, the same count as downLoadTipsTitleList, so any index valid in one list is
	/// valid in the other.
	/// </summary>
	public static readonly List<string> downLoadTipsTextList = new List<string>
	{
		"downlode_1" ,
		"downlode_2" ,
		"downlode_3" ,
		"downlode_4" , 
		"downlode_5" , 
		"downlode_6" , 
		"downlode_7" ,
		"downlode_15" ,
		"downlode_16" ,
		"downlode_17" ,
		"downlode_22" 
	};

	public const int RELEASE_SHOP_MENU_ID_RECOVERY_PVP = 2;	// リカバリーＰｖＰ開放されているＩＤ
	public static readonly List<string> releaseOtherMenuList = new List<string>
	{
		("common_name_35"), 
		("common_name_280"),
		("common_name_281"), 
		("common_name_282"), 
		("common_name_288"),
		("common_name_283"),
		("common_name_284"),
		("common_name_286"),
		("system_570"),
		("common_name_285"),
		("system_571"), 
		("common_name_287")
	};


	/// <summary>
	/// Twelve icon names, the same count as releaseOtherMenuList, so an index valid in one list is
	/// valid in the other.
	/// </summary>
	public static readonly List<string> releaseOtherMenuIconList = new List<string>
	{
		("list_icon_setting"),
		("list_icon_support"),
		("list_icon_help"),
		("list_icon_possession"),	
		("list_icon_dates"),
		("list_icon_rename"),
		("list_icon_backup"),
		("list_icon_terms"),
		("list_icon_privacy"),
		("list_icon_copyright"),
		("list_icon_license"),
		("list_icon_return_title"),
	};

	// 開放されてる商品コードのリスト
	public static readonly List<string> releasejewelShopList = new List<string>
	{
		"" , "" , "" ,"" ,"" , ""
	};

	// 商品ロゴ画像名
	public static readonly string jewelPurchaseIconName = "item_jewel_icon_{0:D2}";

	// レア度フィルタを解除・決定に必要なチャクラ値
	public const int LimitedGemIdNone = 0;	//Gem_Limitedに設定される値で何もなしを表したいときに使用
	/// <summary>
	/// This table and the A, D, luck and SP tables below share the same 21 keys, 0 to 10 and 90 to
	/// 99. For rarity 4 they give S 100, A 50, D 0, luck 60 and SP 20. A key outside that set, such
	/// as 11 or 89, is absent: the Dictionary indexer would throw KeyNotFoundException, and
	/// TryGetValue returns false.
	/// </summary>
	public static readonly Dictionary<int , uint> rarePlusSValues = new Dictionary<int , uint>
	{
		{ 0 , 0 } , 
		{ 1 , 30 } , 
		{ 2 , 40 } , 
		{ 3 , 50 } , 
		{ 4 , 100 } , 
		{ 5 , 200 } ,
		{ 6 , 300 } , 
		{ 7 , 500 } , 
		{ 8 , 500 } , 
		{ 9 , 500 } , 
		{ 10 , 500 },
		{ 90 , 500 } , 
		{ 91 , 500 } , 
		{ 92 , 500 } , 
		{ 93 , 500 } , 
		{ 94 , 500 } , 
		{ 95 , 500 } , 
		{ 96 , 500 } , 
		{ 97 , 500 } , 
		{ 98 , 500 } , 
		{ 99 , 500 } ,		
	};

	/// <summary>
	/// A values are half the S values for keys 1 to 4 and then fall further behind, reaching 150
	/// against 500 from key 7 upward.
	/// </summary>
	public static readonly Dictionary<int, uint> rarePlusAValues = new Dictionary<int, uint>
	{
		{ 0 , 0 } , 
		{ 1 , 15 } , 
		{ 2 , 20 } , 
		{ 3 , 25 } , 
		{ 4 , 50 } , 
		{ 5 , 75 } ,
		{ 6 , 100 } , 
		{ 7 , 150 } , 
		{ 8 , 150 } , 
		{ 9 , 150 } , 
		{ 10 , 150 },
		{ 90 , 150 } , 
		{ 91 , 150 } , 
		{ 92 , 150 } , 
		{ 93 , 150 } , 
		{ 94 , 150 } , 
		{ 95 , 150 } , 
		{ 96 , 150 } , 
		{ 97 , 150 } , 
		{ 98 , 150 } , 
		{ 99 , 150 } ,		
	};
	
	/// <summary>
	/// Every key maps to 0.
	/// </summary>
	public static readonly Dictionary<int, uint> rarePlusDValues = new Dictionary<int, uint>
	{
		{ 0 , 0 } , 
		{ 1 , 0 } , 
		{ 2 , 0 } , 
		{ 3 , 0 } , 
		{ 4 , 0 } , 
		{ 5 , 0 } ,
		{ 6 , 0 } , 
		{ 7 , 0 } , 
		{ 8 , 0 } , 
		{ 9 , 0 } , 
		{ 10 , 0 },
		{ 90 , 0 } , 
		{ 91 , 0 } , 
		{ 92 , 0 } , 
		{ 93 , 0 } , 
		{ 94 , 0 } , 
		{ 95 , 0 } , 
		{ 96 , 0 } , 
		{ 97 , 0 } , 
		{ 98 , 0 } , 
		{ 99 , 0 } ,		
	};

	/// <summary>
	/// Luck rises to 99 at key 6 and stays there for every higher key, matching cLuckMaxValue (99)
	/// below.
	/// </summary>
	public static readonly Dictionary<int, uint> rareLuckValues = new Dictionary<int, uint>
	{
		{ 0 , 0 } , 
		{ 1 , 15 } , 
		{ 2 , 20 } , 
		{ 3 , 40 } , 
		{ 4 , 60 } , 
		{ 5 , 80 } ,
		{ 6 , 99 } , 
		{ 7 , 99 } , 
		{ 8 , 99 } , 
		{ 9 , 99 } , 
		{ 10 , 99 },
		{ 90 , 99 } , 
		{ 91 , 99 } , 
		{ 92 , 99 } , 
		{ 93 , 99 } , 
		{ 94 , 99 } , 
		{ 95 , 99 } , 
		{ 96 , 99 } , 
		{ 97 , 99 } , 
		{ 98 , 99 } , 
		{ 99 , 99 } ,		
	};

	//神までのレア度について
	public static readonly Dictionary<int, uint> rarePlusSPValues = new Dictionary<int, uint>
	{
		{ 0 , 0 } , 
		{ 1 , 5 } , 
		{ 2 , 10 } , 
		{ 3 , 15 } , 
		{ 4 , 20 } , 
		{ 5 , 25 } ,
		{ 6 , 30 } , 
		{ 7 , 30 } , 
		{ 8 , 30 } , 
		{ 9 , 30 } , 
		{ 10 , 30 },
		{ 90 , 30 } , 
		{ 91 , 30 } , 
		{ 92 , 30 } , 
		{ 93 , 30 } , 
 		{ 94 , 30 } , 
		{ 95 , 30 } , 
		{ 96 , 30 } , 
		{ 97 , 30 } , 
		{ 98 , 30 } , 
		{ 99 , 30 } ,		
	};
	
	// 幸運encounterの最大値
	public const uint cLuckMaxValue = 99;

	// ロケーション表示位置
	public static readonly Dictionary<int , float> LocationPosition = new Dictionary<int , float>
	{
		{ 0 , 0 } , 
		{ 1 , 80 } , 
		{ 2 , 160 } , 
		{ 3 , 240 } , 
		{ 4 , 320 } , 
		{ 5 , 400 } ,
	};

	// ロケーション表示位置 - PvP専用
	public static readonly Dictionary<int , float> LocationPvPPosition= new Dictionary<int , float>
	{
		{ 0 , 45 } , 
		{ 1 , 163 } , 
		{ 2 , 281 } , 
	};
	
	// ロケーション表示位置 - 極限Lv専用
	public static readonly Dictionary<int , float> LocationTowerPosition = new Dictionary<int , float>
	{
		{ 0 , 0 } , 
		{ 1 , 80 } , 
		{ 2 , 160 } , 
		{ 3 , 240 } , 
		{ 4 , 320 } , 
		{ 5 , 400 } ,
	};

	// ロケーション表示位置 - リーグ専用
	public static readonly Dictionary<int , float> LocationLeaguePosition = new Dictionary<int , float>
	{
		{ 0 , 0 } , 
		{ 1 , 80 } , 
		{ 2 , 160 } , 
		{ 3 , 240 } , 
		{ 4 , 320 } , 
		{ 5 , 400 } ,
	};

	// レアリティによって表示する背景の名前
	public static readonly Dictionary<int, string> mainRareBgNameList = new Dictionary<int, string>
	{
		{ 0, ""}, 
		{ 1, "charaicon_r01_bg"}, 
		{ 2, "charaicon_r02_bg"}, 
		{ 3, "charaicon_r03_bg"}, 
		{ 4, "charaicon_r04_bg"}, 
		{ 5, "charaicon_r05_bg"}, 
		{ 6, "charaicon_r06_bg"},
		{ 7, "charaicon_r07_bg"}, 
		{ 8, "charaicon_r08_bg"},
		{ 9, "charaicon_r09_bg"},
		{ 90, "charaicon_r90_bg"},
	};

	/// <summary>
	/// The frame names are the background names above without _bg. Both tables hold keys 0 to 9 and
	/// 90, so key 10 and keys 91 to 99, which the value tables carry, are absent here.
	/// </summary>
	public static readonly Dictionary<int, string> mainRareFrameNameList = new Dictionary<int, string>
	{
		{ 0, ""}, 
		{ 1, "charaicon_r01"}, 
		{ 2, "charaicon_r02"}, 
		{ 3, "charaicon_r03"}, 
		{ 4, "charaicon_r04"}, 
		{ 5, "charaicon_r05"}, 
		{ 6, "charaicon_r06"},
		{ 7, "charaicon_r07"}, 
		{ 8, "charaicon_r08"},
		{ 9, "charaicon_r09"},
		{ 90, "charaicon_r90"},
	};
	
	/// <summary>
	/// Text names exist only for keys 0 to 6, so a rarity of 7 or 90 has no entry.
	/// </summary>
	public static readonly Dictionary<int, string> mainRareTextNameList = new Dictionary<int, string>
	{
		{ 0, ""}, 
		{ 1, "charaicon_r01_txt"}, 
		{ 2, "charaicon_r02_txt"}, 
		{ 3, "charaicon_r03_txt"}, 
		{ 4, "charaicon_r04_txt"}, 
		{ 5, "charaicon_r05_txt"}, 
		{ 6, "charaicon_r06_txt"},
	};
	
	/// <summary>
	/// Appending this suffix to the key-6 text name gives charaicon_r06_txt_blazing, the one named
	/// entry of rareBlazingFrameNameList below.
	/// </summary>
	public static readonly string mainRareTextNameAddBlazing = "_blazing";

	//キャラ詳細の属性アイコン
	public static readonly Dictionary<int, string> mainAttrIconLargeNameList = new Dictionary<int, string>
	{
		{ (int)UNIT_ATTRIBUTE.UNIT_ATTRIBUTE_NONE, ""}, 
		{ (int)UNIT_ATTRIBUTE.UNIT_ATTRIBUTE_SHIN, "00_IcomZokuseiLarge_shin"}, 
		{ (int)UNIT_ATTRIBUTE.UNIT_ATTRIBUTE_GI, "00_IcomZokuseiLarge_gi"}, 
		{ (int)UNIT_ATTRIBUTE.UNIT_ATTRIBUTE_TAI, "00_IcomZokuseiLarge_tai"}, 
		{ (int)UNIT_ATTRIBUTE.UNIT_ATTRIBUTE_YU, "00_IcomZokuseiLarge_yu"}, 
		{ (int)UNIT_ATTRIBUTE.UNIT_ATTRIBUTE_CHI, "00_IcomZokuseiLarge_chi"}, 
		{ 6, "00_IcomZokuseiLarge_mu"}, 
	};

	// 闘魂ランキング フレーム
	public static readonly Dictionary<uint , string> leagueRankingFrameNameList = new Dictionary<uint , string>
	{
		{ 0 , "common_name_765" } , 
		{ 1 , "common_name_764" } , 
		{ 2 , "common_name_763" } , 
		{ 3 , "common_name_762" } , 
		{ 4 , "common_name_761" } , 
		{ 5 , "common_name_760" } , 
	};

	// キャラ詳細の属性アイコン
	public static readonly Dictionary<int, string> mainAttrIconNameList = new Dictionary<int, string>
	{
		{ (int)UNIT_ATTRIBUTE.UNIT_ATTRIBUTE_NONE, ""}, 
		{ (int)UNIT_ATTRIBUTE.UNIT_ATTRIBUTE_SHIN, "06_IcomZokusei_shin"}, 
		{ (int)UNIT_ATTRIBUTE.UNIT_ATTRIBUTE_GI, "06_IcomZokusei_gi"}, 
		{ (int)UNIT_ATTRIBUTE.UNIT_ATTRIBUTE_TAI, "06_IcomZokusei_tai"}, 
		{ (int)UNIT_ATTRIBUTE.UNIT_ATTRIBUTE_YU, "06_IcomZokusei_yu"}, 
		{ (int)UNIT_ATTRIBUTE.UNIT_ATTRIBUTE_CHI, "06_IcomZokusei_chi"}, 
	};

	/// <summary>
	/// Holds the same names as mainRareTextNameList, key for key.
	/// </summary>
	public static readonly Dictionary<int, string> rareFrameNameList = new Dictionary<int, string>
	{
		{ 0, ""}, 
		{ 1, "charaicon_r01_txt"}, 
		{ 2, "charaicon_r02_txt"}, 
		{ 3, "charaicon_r03_txt"}, 
		{ 4, "charaicon_r04_txt"}, 
		{ 5, "charaicon_r05_txt"}, 
		{ 6, "charaicon_r06_txt"},
	};

	/// <summary>
	/// Only key 6 maps to a sprite name.
	/// </summary>
	public static readonly Dictionary<int, string> rareBlazingFrameNameList = new Dictionary<int, string>
	{
		{ 0, ""}, 
		{ 1, ""}, 
		{ 2, ""}, 
		{ 3, ""}, 
		{ 4, ""}, 
		{ 5, ""}, 
		{ 6, "charaicon_r06_txt_blazing"},
	};

	// ミッションランク
	public static readonly Dictionary<int, string> missionRankNameList = new Dictionary<int, string>
	{
		{ 0, string.Empty }, 
		{ 1, "05_Text_Level_D" },
		{ 2, "05_Text_Level_C" }, 
		{ 3, "05_Text_Level_B" },
		{ 4, "05_Text_Level_A" }, 
		{ 5, "05_Text_Level_S" }, 
	};

	
	// ミッションのドロップ率表示のダウンロードアイコン
	public static readonly Dictionary<int, string> dropIconList = new Dictionary<int, string>
	{
		{ 1, "00_IconNinfuda_r01" } , 
		{ 2, "00_IconNinfuda_r02" } , 
		{ 3, "00_IconNinfuda_r03" } , 
		{ 4, "00_IconNinfuda_r04" } , 
		{ 5, "00_IconNinfuda_r05" } , 
		{ 6, "00_IconNinfuda_r06" } , 
		{ 7, "00_IconNinfuda_r07" } , 
		{ 8, "00_IconNinfuda_r08" } , 
		{ 9, "00_IconNinfuda_r09" } , 
		{ 90, "00_IconNinfuda_r90" } , 
		{ 91, "00_IconNinfuda_r91" } , 
		{ 92, "00_IconNinfuda_r92" } , 
		{ 93, "00_IconNinfuda_r93" } , 
		{ 94, "00_IconNinfuda_r94" } , 
		{ 95, "00_IconNinfuda_r95" } , 
		{ 96, "00_IconNinfuda_r96" } , 
		{ 97, "00_IconNinfuda_r97" } , 
		{ 98, "00_IconNinfuda_r98" } , 
		{ 99, "00_IconNinfuda_r99" } , 
	};

	// お気に入り種別(アプリケーション定数定義：内部値=enumName:list_category=key)
	public static readonly Dictionary<byte , ushort> favoriteType= new Dictionary<byte , ushort>
	{
		{ 0 , 2 } , 
		{ 1 , 1 } , 
	};

	// お気に入り状態ごとのアイコン名
	public static readonly Dictionary<byte , string> favoriteIconName = new Dictionary<byte , string>
	{
		{0 , UNIT_DETAIL_FAVORITE_OFF}, 
		{1 , UNIT_DETAIL_FAVORITE_ON}, 
	};

	/// <summary>
	/// Private, so it is reached only through GetPresentItemIconName. It shares its eleven keys
	/// with itemValueIconNameList. The GashaTicket, Gem_Limited and LotteryTicket entries are
	/// format templates with a zero-padded number item, {0:D4} or {0:D3}, that GetItemIconName
	/// fills.
	/// </summary>
	private static readonly Dictionary<PresentItemType , string> presentItemIconNameList = new Dictionary<PresentItemType , string>
	{
		{ PresentItemType.None, string.Empty }, 
		{ PresentItemType.Charactor, string.Empty }, 
		{ PresentItemType.Jewel, "item_jewel_icon" }, 
		{ PresentItemType.Gem, "item_granny_cat_coin_icon_01" }, 
		{ PresentItemType.Gem_Rare, "item_trials_coin_icon" }, 
		{ PresentItemType.Gem_Special, "item_ninkai_coin_icon02" }, 
		{ PresentItemType.Coin, "item_money_icon" }, 
		{ PresentItemType.FriendPoint, "item_friendpoint_icon" },
		{ PresentItemType.GashaTicket , "item_ticket_{0:D4}"} ,
		{ PresentItemType.Gem_Limited , "item_granny_cat_coin_icon_limited_{0:D3}"} ,
		{ PresentItemType.LotteryTicket , "item_lottery_ticket_{0:D4}"} ,
	};

	// アイテム所持数アイコン
	public static readonly Dictionary<PresentItemType , string> itemValueIconNameList= new Dictionary<PresentItemType , string>
	{
		{ PresentItemType.None, string.Empty }, 
		{ PresentItemType.Charactor, "exp_icon" }, 
		{ PresentItemType.Jewel, "jewel_icon" }, 
		{ PresentItemType.Gem, "granny_cat_coin_icon_01" }, 
		{ PresentItemType.Gem_Rare, "trials_coin_icon" }, 
		{ PresentItemType.Gem_Special, "ninkai_coin_icon02" }, 
		{ PresentItemType.Coin, "money_icon" }, 
		{ PresentItemType.FriendPoint, "friendpoint_icon" },
		{ PresentItemType.GashaTicket , "gasha_ticket_icon_{0:D4}"},
		{ PresentItemType.Gem_Limited , "granny_cat_coin_icon_limited_{0:D3}"},
		{ PresentItemType.LotteryTicket , "lottery_ticket_icon_{0:D4}" },
	};

	// プレゼントアイテムのアイコン名取得
	public static string GetPresentItemIconName(PresentItemType type , uint seq_id = 0)
	{
		// seq_id defaults to 0 and affects the result only for the three template types.
		return GetItemIconName(presentItemIconNameList , type , seq_id);
	}

	// アイテム所持数アイコン名取得
	public static string GetPointItemIconName(PresentItemType type , uint seq_id = 0)
	{
		// Same lookup against itemValueIconNameList, so for one type the two methods differ only
		// in the name returned; Jewel gives jewel_icon here and item_jewel_icon from
		// GetPresentItemIconName.
		return GetItemIconName(itemValueIconNameList , type , seq_id);
	}

	// アイテム所持数アイコンの表示調整
	public static void CustomPointItemIcon(UISprite icon , PresentItemType type , string spriteName)
	{
		// The sprite name is set first, so MakePixelPerfect below sizes the widget to the new
		// sprite rather than the old one.
		icon.spriteName = spriteName;
		if (type == PresentItemType.Jewel)
		{
			// Jewel keeps the sprite's own pixel size, and the next line multiplies the
			// transform's current local scale by 0.9; because that is a multiplication, the result
			// depends on the scale the transform already had.
			icon.MakePixelPerfect();
			icon.cachedTransform.localScale *= 0.9f;
		}
		else
		{
			// Every other type gets a fixed 36 by 36 widget, whatever the sprite's own size.
			icon.width = icon.height = 36;
		}
	}

	public static string GetItemIconName(Dictionary<PresentItemType , string> nameList , PresentItemType type , uint seq_id)
	{
		// A type missing from the table, such as an int cast to PresentItemType outside its
		// members, returns string.Empty instead of throwing.
		if (!nameList.ContainsKey(type))
		{
			return string.Empty;
		}
		// The id data comes from the SingleObject<ExternalData> instance; when that instance is
		// null, the stored entry is returned without formatting by the last line.
		ExternalData externalData = SingleObject<ExternalData>.instance;
		if (externalData != null)
		{
			// Types outside the three cases keep iconId 0, and their entries hold no format item,
			// so string.Format returns them unchanged.
			int iconId = 0;
			switch (type)
			{
			case PresentItemType.GashaTicket:
				// seq_id is passed unchanged to each ExternalData getter.
				iconId = externalData.GetGashaTicketIconId(seq_id);
				break;
			case PresentItemType.Gem_Limited:
				iconId = externalData.GetGemLimitedIconId(seq_id);
				break;
			case PresentItemType.LotteryTicket:
				iconId = externalData.GetLotteryTicketIconId(seq_id);
				break;
			}
			// For example, GashaTicket with icon id 7 in itemValueIconNameList gives
			// gasha_ticket_icon_0007, and Gem_Limited with 12 gives
			// granny_cat_coin_icon_limited_012; D4 and D3 pad with zeros but never cut longer
			// numbers, so 12345 stays five digits.
			return string.Format(nameList[type] , iconId);
		}
		return nameList[type];
	}

	// ドロップ確認画面表示名定義
	public enum DropCompleteSpriteType :int
	{
		/// <summary>
		/// Values run from 1 to 9; the sprite table below holds a name for each of them.
		/// </summary>
		NormalMissionCheck = 1,			// 通常ミッション画面 : ボスドロップ表示
		NormalMissionUncheck = 2,		// 通常ミッション画面 : 未達成ドロップ表示
		LuckBoxClose = 3,				// 幸運箱 閉じた状態
		LuckBoxOpen = 4,				// 幸運箱 開けた状態
		NormalCheck = 5,				// 通常ミッションチェック部分の表示
		NormalUncheck = 6,
		LuckCheck = 7,					
		LuckUncheck = 8,
		DropRateBg = 9,					// テキスト背景
	}
	/// <summary>
	/// NormalMissionCheck and NormalCheck map to the same sprite name.
	/// </summary>
	public static readonly Dictionary<DropCompleteSpriteType , string> dropCompleteSpriteName = new Dictionary<DropCompleteSpriteType , string>
	{
		{DropCompleteSpriteType.NormalMissionCheck , "drop_check_normal_on"} , 
		{DropCompleteSpriteType.NormalMissionUncheck , "drop_check_normal_incomplete"} , 
		{DropCompleteSpriteType.LuckBoxClose , "drop_luck_icon_off"} , 
		{DropCompleteSpriteType.LuckBoxOpen , "drop_luck_icon_on"} , 
		{DropCompleteSpriteType.NormalCheck , "drop_check_normal_on"} , 
		{DropCompleteSpriteType.NormalUncheck , "drop_check_normal_off"} , 
		{DropCompleteSpriteType.LuckCheck , "drop_check_luck_on"} , 
		{DropCompleteSpriteType.LuckUncheck , "drop_check_luck_off"} , 
		{ DropCompleteSpriteType.DropRateBg, "drop_common_box" },
	};

	
	// 各キャラ表示位置
	public const int forward = 1;
	/// <summary>
	/// friendLocation (5) equals LOCATION_UNIT_MAX and the last key of LocationPosition, whose
	/// value there is 400; noLocation (0) is that table's first key.
	/// </summary>
	public const int friendLocation = 5;
	public const int noLocation = 0;
	
	// ミッションチーム表示Ｉｎｄｅｘ定義
	public const int MISSION_TEAM_LOCATION_1ST = 1;
	/// <summary>
	/// Mission slots run from 1 to 6, matching TEAM_MEMBER_MAX.
	/// </summary>
	public const int MISSION_TEAM_LOCATION_2ND = 2;
	public const int MISSION_TEAM_LOCATION_3RD = 3;
	public const int MISSION_TEAM_LOCATION_4TH = 4;
	public const int MISSION_TEAM_LOCATION_5TH = 5;
	public const int MISSION_TEAM_LOCATION_6TH = 6;

	// PvPチーム表示Ｉｎｄｅｘ定義
	public const int PVP_TEAM_LOCATION_1ST = 1;
	/// <summary>
	/// PvP slots stop at 3, matching PVP_LOCATION_UNIT_MAX.
	/// </summary>
	public const int PVP_TEAM_LOCATION_2ND = 2;
	public const int PVP_TEAM_LOCATION_3RD = 3;

	// 極限Lvチーム表示Ｉｎｄｅｘ定義
	public const int TOWER_TEAM_LOCATION_1ST = 1;
	/// <summary>
	/// Tower slots run from 1 to 6, matching TOWER_BRIGADE_UNIT_MAX.
	/// </summary>
	public const int TOWER_TEAM_LOCATION_2ND = 2;
	public const int TOWER_TEAM_LOCATION_3RD = 3;
	public const int TOWER_TEAM_LOCATION_4TH = 4;
	public const int TOWER_TEAM_LOCATION_5TH = 5;
	public const int TOWER_TEAM_LOCATION_6TH = 6;

	// 闘魂チーム表示Ｉｎｄｅｘ定義
	public const int LEAGUE_TEAM_LOCATION_1ST = 1;
	/// <summary>
	/// League slots run from 1 to 6, matching LEAGUE_BRIGADE_UNIT_MAX.
	/// </summary>
	public const int LEAGUE_TEAM_LOCATION_2ND = 2;
	public const int LEAGUE_TEAM_LOCATION_3RD = 3;
	public const int LEAGUE_TEAM_LOCATION_4TH = 4;
	public const int LEAGUE_TEAM_LOCATION_5TH = 5;
	public const int LEAGUE_TEAM_LOCATION_6TH = 6;
	
	// 戦闘モード
	public enum BattleMode :int
	{
		/// <summary>
		/// Later members count on from 1, so PvP is 2, Multi 3, Tower 4 and League 5.
		/// </summary>
		Normal	= 1,
		PvP		,
		Multi	,
		Tower,
		League,
		
	} ;
	
	public enum BattleType :int
	{
		Battle	= 1,
		/// <summary>
		/// Counts on from Battle, so Boss is 2.
		/// </summary>
		Boss	,
	} ;
	
	// ステージカテゴリ
	public enum StageCategory
	{
		/// <summary>
		/// Starts at 0, unlike BattleMode, and each value is written out, so reordering the members
		/// keeps their numbers.
		/// </summary>
		Story = 0 , 
		Event = 1 , 
		StoryHard = 2 , 
		SRoad = 3 , 
		Trial = 4,
		League = 5,
		Arena = 6,
		SideStory = 7,
		SideStoryHard = 8,
		RTPvPChamp = 9,
	}

	//無限連カテゴリ
	public enum GashaCategory
	{
		/// <summary>
		/// None (0) marks a gasha that is not shown; the other categories run from 1 to 6.
		/// </summary>
		None = 0,			//表示なし
		Single =1,			//無限連
		StepUp =2,			//ダブルステップアップ
		Limited =3,			//期間限定
		Friend = 4,			//フレンド招待
		Ticket = 5,			//フレンドチケット
		EventOneMulti = 6,	//イベント無限連
	}

	// ホームのリールボタン種別
	public enum HomeReelButtonTypes
	{
		/// <summary>
		/// None takes -1, so Story keeps 0 and the other buttons keep 1 to 5.
		/// </summary>
		None = -1,
		Story = 0,
		Event = 1,
		Trial = 2,
		PvP = 3,
		SRoad = 4,
		League = 5,
	}

	/// <summary>
	/// NONE is 0 and the five attributes follow as 1 to 5. UNIT_ATTRIBUTE_MAX below counts the
	/// members and subtracts one, giving 5, so adding a member raises it. The large attribute icon
	/// table also holds key 6, which no member here names.
	/// </summary>
	public enum UNIT_ATTRIBUTE
	{
		UNIT_ATTRIBUTE_NONE = 0 ,		// 無属性				
		UNIT_ATTRIBUTE_SHIN ,			// 属性 － 真
		UNIT_ATTRIBUTE_GI ,				// 属性 － 義
		UNIT_ATTRIBUTE_TAI ,			// 属性 － 体
		UNIT_ATTRIBUTE_YU ,				// 属性 － 勇
		UNIT_ATTRIBUTE_CHI ,			// 属性 － 知
	}

	//属性の最大数
	public static readonly int UNIT_ATTRIBUTE_MAX = System.Enum.GetValues(typeof(UNIT_ATTRIBUTE)).Length - 1;

	// ダウンロード画像スライド
	public const float DOWNLOAD_IMAGE_AUTO_MOVE = 4f;
	/// <summary>
	/// Each paging indicator is an on/off sprite pair, with a separate pair for the gasha banner.
	/// </summary>
	public const string DOWNLOAD_IMAGE_ICON_ON = "slide_paging_on";
	public const string DOWNLOAD_IMAGE_ICON_OFF = "slide_paging_off";
	public const string GASHABANNERNEXT_ICON_ON = "slide_paging_02_on";
	public const string GASHABANNERNEXT_ICON_OFF = "slide_paging_02_off";

	// キャンペーン表示設定
	public static readonly Dictionary<GrowthCampaignType , CampaignItemBase.UIInfoBase> growthCampaignUIList = new Dictionary<GrowthCampaignType , CampaignItemBase.UIInfoBase>
	{
		{ GrowthCampaignType.SuccessUpCampaign , new CampaignItemBase.UIInfoBase(new Color(1f, 0.5411765f, 0.4509804f), "campaign_9", 24, UILabel.LanguageFontType.SubFont, FontStyle.Normal, null) } ,
		{ GrowthCampaignType.CostCutCampaign , new CampaignItemBase.UIInfoBase(new Color(0.972549f, 0.96862745f, 0.5372549f), "campaign_15", 24, UILabel.LanguageFontType.SubFont, FontStyle.Normal, null) } ,
		{ GrowthCampaignType.MixDecisionHugeSuccess , new CampaignItemBase.UIInfoBase(new Color(1f, 0.5411765f, 0.4509804f), "campaign_28", 24, UILabel.LanguageFontType.SubFont, FontStyle.Normal, null) } ,
	};

	/// <summary>
	/// Each campaign entry builds one CampaignItemBase.UIInfoBase from a Color, a string, a number,
	/// a UILabel font type, a FontStyle and an optional CampaignItemBase.Gradation, passed as null
	/// where none is used. The growth list above uses SubFont, Normal and 24, while this list and
	/// the mission and real-time PvP lists use MainFont, Italic and 22.
	/// </summary>
	public static readonly Dictionary<PvPCampaignType , CampaignItemBase.UIInfoBase> pvpCampaignUIList = new Dictionary<PvPCampaignType , CampaignItemBase.UIInfoBase>
	{
		{ PvPCampaignType.GetPointCampaign , new CampaignItemBase.UIInfoBase(new Color(1f, 0.5411765f, 0.4509804f), "campaign_27", 22, UILabel.LanguageFontType.MainFont, FontStyle.Italic, null) } ,
	};

	public static readonly Dictionary<MissionCampaignType , CampaignItemBase.UIInfoBase> missionCampaignUIList = new Dictionary<MissionCampaignType , CampaignItemBase.UIInfoBase>
	{
		{ MissionCampaignType.StaminaHalfCampaign , new CampaignItemBase.UIInfoBase(new Color(0.972549f, 0.96862745f, 0.5372549f), "campaign_1", 22, UILabel.LanguageFontType.MainFont, FontStyle.Italic, null) } ,
		{ MissionCampaignType.DropCampaign , new CampaignItemBase.UIInfoBase(new Color(1f, 0.5411765f, 0.4509804f), "campaign_2", 22, UILabel.LanguageFontType.MainFont, FontStyle.Italic, null) } ,
		{ MissionCampaignType.ExpCampaign , new CampaignItemBase.UIInfoBase(new Color(1f, 0.5411765f, 0.4509804f), "campaign_3", 22, UILabel.LanguageFontType.MainFont, FontStyle.Italic, null) } ,
		{ MissionCampaignType.CoinCampaign , new CampaignItemBase.UIInfoBase(new Color(1f, 0.5411765f, 0.4509804f), "campaign_4", 22, UILabel.LanguageFontType.MainFont, FontStyle.Italic, null) } ,
		{ MissionCampaignType.FriendPointCampaign , new CampaignItemBase.UIInfoBase(new Color(1f, 0.5411765f, 0.4509804f), "campaign_13", 22, UILabel.LanguageFontType.MainFont, FontStyle.Italic, null) } ,
		{ MissionCampaignType.CharaExpCampaign , new CampaignItemBase.UIInfoBase(new Color(1f, 0.5411765f, 0.4509804f), "campaign_29", 22, UILabel.LanguageFontType.MainFont, FontStyle.Italic, null) } ,
		{ MissionCampaignType.TrialCoinCampaign , new CampaignItemBase.UIInfoBase(new Color(1f, 0.5411765f, 0.4509804f), "campaign_40", 22, UILabel.LanguageFontType.MainFont, FontStyle.Italic, null) } ,
	};

	public static readonly Dictionary<RtPvP2CampaignType , CampaignItemBase.UIInfoBase> rtpvpCampaignUIList = new Dictionary<RtPvP2CampaignType , CampaignItemBase.UIInfoBase>
	{
		{ RtPvP2CampaignType.GetTitlePointCampaign , new CampaignItemBase.UIInfoBase(new Color(1f, 0.5411765f, 0.4509804f), "campaign_36", 22, UILabel.LanguageFontType.MainFont, FontStyle.Italic, null) } ,
		{ RtPvP2CampaignType.GetRankPointCampaign , new CampaignItemBase.UIInfoBase(new Color(1f, 0.5411765f, 0.4509804f), "campaign_35", 22, UILabel.LanguageFontType.MainFont, FontStyle.Italic, null) } ,
		{ RtPvP2CampaignType.GetSpecialGemCampaign , new CampaignItemBase.UIInfoBase(new Color(1f, 0.5411765f, 0.4509804f), "campaign_38", 22, UILabel.LanguageFontType.MainFont, FontStyle.Italic, null) } ,
		{ RtPvP2CampaignType.GetPlayerExpCampaign , new CampaignItemBase.UIInfoBase(new Color(1f, 0.5411765f, 0.4509804f), "common_name_779", 22, UILabel.LanguageFontType.MainFont, FontStyle.Italic, null) } ,
	};

	/// <summary>
	/// The jewel and nekobaa lists are the only ones that pass a Gradation, built from two Colors.
	/// </summary>
	public static readonly Dictionary<jewelCampaignType , CampaignItemBase.UIInfoBase> jewelCampaignUIList = new Dictionary<jewelCampaignType , CampaignItemBase.UIInfoBase>
	{
		{ jewelCampaignType.Campaign , new CampaignItemBase.UIInfoBase(new Color(1f, 1f, 1f), "common_name_537", 26, UILabel.LanguageFontType.SubFont, FontStyle.Normal, new CampaignItemBase.Gradation(new Color(1f, 1f, 0f), new Color(0.4f, 0.93333334f, 1f))) } ,
		{ jewelCampaignType.Sale , new CampaignItemBase.UIInfoBase(new Color(1f, 1f, 1f), "common_name_541", 26, UILabel.LanguageFontType.SubFont, FontStyle.Normal, new CampaignItemBase.Gradation(new Color(1f, 1f, 0f), new Color(1f, 0.2f, 0.33333334f))) } ,
	};

	public static readonly Dictionary<limitedNekobaaCampaignType , CampaignItemBase.UIInfoBase> limitedNekobaaCampaignUIList = new Dictionary<limitedNekobaaCampaignType , CampaignItemBase.UIInfoBase>
	{
		{ limitedNekobaaCampaignType.Sale , new CampaignItemBase.UIInfoBase(new Color(1f, 1f, 1f), "common_name_629", 26, UILabel.LanguageFontType.SubFont, FontStyle.Normal, new CampaignItemBase.Gradation(new Color(1f, 1f, 0f), new Color(1f, 0.2f, 0.33333334f))) } ,
	};

	public static readonly Dictionary<nekobaaCampaignType , CampaignItemBase.UIInfoBase> nekobaaCampaignUIList = new Dictionary<nekobaaCampaignType , CampaignItemBase.UIInfoBase>
	{
		{ nekobaaCampaignType.Sale , new CampaignItemBase.UIInfoBase(new Color(1f, 1f, 1f), "common_name_536", 24, UILabel.LanguageFontType.SubFont, FontStyle.Italic, new CampaignItemBase.Gradation(new Color(1f, 1f, 0.47058824f), new Color(1f, 0.78431374f, 0f))) } ,
	};

	// 限界突破・ステータス低下表示カラー
	public static readonly Color ExLimitNowColor = new Color(0.9882353f, 0.3372549f, 0.41568628f);
	/// <summary>
	/// The slash colour is plain white; the other two are tints.
	/// </summary>
	public static readonly Color ExLimitSlashColor = new Color(1f, 1f, 1f);
	public static readonly Color DownColor = new Color(0.6156863f, 0.8f, 0.8784314f);
	public static readonly string DownColorCode = "[9DCCE0FF]";

	// レアリティアイコン名
	public static readonly string RareIconNameEnable = "reality_icon";
	/// <summary>
	/// Enabled, blank and blazing rarity icons use separate sprites.
	/// </summary>
	public static readonly string RareIconNameDisable = "reality_icon_blank";
	public static readonly string RareIconNameBlazing = "reality_icon_blazing";

	// フィルタのレアリティ文字画像名
	public static readonly Dictionary<int, string> filterRareTextNameList = new Dictionary<int, string>
	{
		{ 1, "filter_btn_r01_txt"}, 
		{ 2, "filter_btn_r02_txt"}, 
		{ 3, "filter_btn_r03_txt"}, 
		{ 4, "filter_btn_r04_txt"}, 
		{ 5, "filter_btn_r05_txt"}, 
		{ 6, "filter_btn_r06_txt"},
	};

	/// <summary>
	/// Only key 6 has a blazing filter text, the same single key that holds a name in
	/// rareBlazingFrameNameList.
	/// </summary>
	public static readonly Dictionary<int, string> filterBlazingTextNameList = new Dictionary<int, string>
	{
		{ 6, "filter_btn_r06_blazing_txt"},
	};

	//Smallの通知アイコンの色
	public static readonly Color32 localNotificationSmallIconColor = new Color32(1, 1, 1, 255);
	//Bigの通知アイコンの名前
	public static readonly string localNotificationBigIconName = "app_icon";

	// キャラクタタイプ
	public enum CharaType
	{
		/// <summary>
		/// Chara is 0, and every other member sits from 90 to 97.
		/// </summary>
		Chara = 0 , 				// キャラ
		Mix = 90 , 					// 合成
		Evolve = 91 , 				// 進化合成
		Coin = 92 , 				// 神託合成
		Plus = 93 , 					// 初神化
		ExLimit = 94 , 				// 限界突破合成
		AbilityUp = 95,				// アビリティ付与合成
		GrowthCharaType = 96 ,		// 合成可能キャラ
		LuckUp = 97,				// 幸運値上昇合成
	}

	//進化タイプ
	public enum EvolveType
	{
		/// <summary>
		/// Exlimit jumps to 999, leaving 4 to 998 unnamed.
		/// </summary>
		None = 0,//通常
		Evolve = 1,//進化
		Blazing = 2,//神化
		Revert = 3,//神化以下
		Exlimit = 999,//限界突破
	}

	public enum RareType
	{
		/// <summary>
		/// Normal rarity is 0 and blazing rarity is 1.
		/// </summary>
		Rare = 0,		// 通常レアリティ
		Blazing = 1,	// 神化レアリティ
	}

	//お気に入り種別(アプリケーション定数定義：内部値=enumName:list_category=key)
	public enum FriendListFavoriteType
	{
		/// <summary>
		/// favoriteType turns the 0/1 state used by favoriteIconName into these values: 0 gives 2
		/// (Off) and 1 gives 1 (On).
		/// </summary>
		On = 1 ,	//登録下値はオフで始まるので既存データに合わせる
		Off = 2 ,	//登録下値はオフで始まるので既存データに合わせる
	}

	//依頼取り消し待ちリスト一括取り消し
	public enum FriendListRequestCancelType
	{
		/// <summary>
		/// One is 1 and All is 2.
		/// </summary>
		One = 1 ,
		All = 2 ,				
	}

	/// <summary>
	/// Runs from 1 to 7, and missionCampaignUIList holds an entry for each member.
	/// </summary>
	public enum MissionCampaignType
	{
		StaminaHalfCampaign = 1,		// スタミナ半減キャンペーン
		DropCampaign,					// ドロップキャンペーン
		ExpCampaign,					// 経験値キャンペーン
		CoinCampaign,					// コインキャンペーン
		FriendPointCampaign,			// フレンドポイントキャンペーン
		CharaExpCampaign,				// キャラ経験値キャンペーン
		TrialCoinCampaign,				// 御影石キャンペーン
	}
	/// <summary>
	/// Runs from 1 to 4, and rtpvpCampaignUIList holds an entry for each member.
	/// </summary>
	public enum RtPvP2CampaignType
	{
		GetTitlePointCampaign = 1 ,		// 勝利時獲得決闘 Pt 増加 
		GetRankPointCampaign ,			// 勝利時獲得ランキング Pt 増加
		GetSpecialGemCampaign ,			// 勝利時獲得かけら増加
		GetPlayerExpCampaign ,			// 勝利時獲得コーチ Lv 増加
	}

	/// <summary>
	/// The single member is 1 and is the only key of pvpCampaignUIList.
	/// </summary>
	public enum PvPCampaignType
	{
		GetPointCampaign = 1,	// 奪取Pt増加
	}
	
	/// <summary>
	/// Runs from 1 to 3, and growthCampaignUIList holds an entry for each member.
	/// </summary>
	public enum GrowthCampaignType
	{
		SuccessUpCampaign = 1 ,		// 成功確率上昇キャンペーン
		CostCutCampaign ,			// コスト削減キャンペーン
		MixDecisionHugeSuccess ,	// 合成大成功キャンペーン
	}
	/// <summary>
	/// Sale is 0 and Campaign is 1; jewelCampaignUIList lists Campaign first, but dictionary keys
	/// do not depend on that order.
	/// </summary>
	public enum jewelCampaignType : int
	{
		Sale = 0,
		Campaign = 1,
	}

	/// <summary>
	/// Both nekobaa enums have only Sale, at 0.
	/// </summary>
	public enum limitedNekobaaCampaignType : int
	{
		Sale = 0,
	}

	public enum nekobaaCampaignType
	{
		Sale = 0,					// セールキャンペーン
	}

	// ボーナスタイプ
	public enum PresentItemType
	{
		/// <summary>
		/// Runs from 0 to 10, and both item icon tables hold every member.
		/// </summary>
		None = 0 , 
		Charactor ,			//キャラの経験値
		Jewel ,				//初神結晶
		Gem ,				//チャクラ
		Gem_Rare ,			//御影石
		Gem_Special,		//神託
		Coin,				//銭
		FriendPoint,		//フレンドポイント
		GashaTicket ,		//無限連ステップアップ券
		Gem_Limited,		//期間限定チャクラ
		LotteryTicket,		//抽選チケット
	} ;
	
	/// <summary>
	/// None to League count from 0 to 3, and Limited jumps to 999.
	/// </summary>
	public enum JewelShopType
	{
		None = 0,
		Nekobaa,
		Trial,
		League,
		Limited = 999,
	}

	// 商品のセール種別 (sale_flag): 0 は通常、それ以外はセール対象
	public enum SaleJewelShop
	{
		/// <summary>
		/// Only 0 is named, so any other sale_flag value cast to this enum has no named member.
		/// </summary>
		NORMAL = 0,
	}

	// 経過日数の区切り
	public enum ActiveDay
	{
		ShopNew = 7,		// 配信日からこの日数未満の商品はNEW
	}
	
   public enum InfomationType
	{
		/// <summary>
		/// None is 0, Important 1 and Event 2.
		/// </summary>
		None = 0 , 
		Important = 1 ,
		Event = 2 ,
	}

	// 闘魂の棄権種別
	public enum LeagueGiveupType
	{
		/// <summary>
		/// Giveup here is 1, while LeagueResultType.Giveup below is 4; the two enums number the
		/// same name differently.
		/// </summary>
		None = 0,
		Giveup = 1,
		Disconnect = 2,
	}

	// 闘魂の結果種別
	public enum LeagueResultType
	{
		/// <summary>
		/// Results run from 1 to 4, with no member at 0.
		/// </summary>
		Win = 1,
		Lose = 2,
		Draw = 3,
		Giveup = 4,
	}

	// PvPの結果種別
	public enum PvPResultType
	{
		/// <summary>
		/// Only Win (1) and Lose (2) exist for PvP.
		/// </summary>
		Win = 1,
		Lose = 2,
	}

	// リージョン
	public enum RegionList
	{
		/// <summary>
		/// Values 1 to 3 are the keys of regionNameList, which gives 2 and 3 the same label.
		/// </summary>
		Tokyo = 1,
		Virginia = 2,
		SaoPaulo = 3,
	}

	public enum StoryMode
	{
		/// <summary>
		/// Epilogue and Talk count on from 1, as 2 and 3.
		/// </summary>
		Prologue = 1 , 
		Epilogue , 
		Talk , 
	}
	//サブミッションの条件タイプ
	public enum SubMissionConditionType
	{
		/// <summary>
		/// Members count from 0, so the NoUse entries hold 18 to 21 and keep Affiliation at 22,
		/// HitCount at 23, KillEnemySynchroCount at 24 and Max at 25; removing or inserting a
		/// member before Max would shift every later value.
		/// </summary>
		CharaDead = 0,			//キャラが１体もやられていない
		Continue,				//コンテニューせず
		SkillUsed,				//スキル発動なし
		TurnCount,				//ターン数达成
		HealUsed,				//回复使用なし
		Damage,					//ダメージ制限
		SSkillUsed,				//SPスキル使用なし
		Disease,				//氏たキャラの数
		TypeLimited,			//攻撃種別制限
		AttrLimited,			//属性
		CharaCost,				//キャラ配置中にHPが无くなったキャラがコスト制限内
		TeamCost,				//パーティのコストの合计が制限内
		ComboLastAttack,		//コンボ最后の攻撃でトドメをさす
		MultiPlay,				//マルチ参戦
		SkillLastAttack,		//スキルLast攻撃でトドメをさす
		AllDestroyEnemy,		//敵をすべて壊す
		Sex,					//性別
		SetCharaCount,			//配置したキャラ数
		NoUse,					//利用予定なし
		NoUse2,					//利用予定なし
		NoUse3,					//利用予定なし
		NoUse4,					//利用予定なし
		Affiliation,			//忍法派
		HitCount,               //アニメキャラ毎のコンボ点数用
		KillEnemySynchroCount, //Ｌボスの部分シンクロキャンセルに対応する達成回数
		Max,
		BossAttack,	// ボスへの攻撃種別(Maxの値を変えないためMaxの後)
	}
	//サブミッションの条件演算子タイプ　※各、条件タイプ毎で指定できる演算子が異なる
	public enum SubMissionSignType
	{
		/// <summary>
		/// Operators run from 0 to 4 in the order listed.
		/// </summary>
		Same = 0,			//等しい
		UnderMore,			//以下
		TopMore,			//より大きい
		LessThan,			//未満
		OrMore,				//以上
	}

	public enum FinalStatus : int
	{
		/// <summary>
		/// Complete is 1, between the two not-achieved states at 0 and 2.
		/// </summary>
		NotAchievedTitle = 0 ,		// 未挑戦、未達成
		Complete = 1 ,				// 達成
		NotAchievedJoin = 2 ,		// ジョイン未
	}

	public enum ObjectLayer
	{
		/// <summary>
		/// Values are Unity layer numbers: 5 is Unity's built-in UI layer, and 8 to 29 lie in the
		/// user-layer range, which starts at 8 and ends at 31. Each member has a LAYER_DEPTH_
		/// constant of matching name above.
		/// </summary>
		UILayer = 5 ,
		LastLayer = 8 , 
		CommonLayer = 9 , 
		SystemLayer = 10 , 
		AppBackLayer = 11 , 
		AppMainLayer = 12 , 
		StoryLayer = 13 , 
		AppTopLayer = 14 , 
		SystemTextLayer = 15 , 
		MaskLayer = 16 , 
		TutorialLayer = 17 , 
		BgObjectLayer = 18 ,
		AppOverLayer = 19 , 
		PurchaseLayer = 20 ,
		OverTopLayer = 21 , 
		AppNaviLayer = 22 , 	// 現状未使用（デフォルトのままで良い物）
		PurchaseTopLayer = 23 ,
		SystemDialogLayer = 24 ,
		Bg = 25 ,
		AppOverObjectLayer = 26 ,
		AppObjectTopLayer = 27 ,
		WebviewLayer = 28 ,//webviewレイヤー					
		WipeLayer = 29 ,//Wipeレイヤー					
	}

	// デバッグ機能キャラクターメニューのmenuId (PlayerParamInfo.m_debugCharaList)
	public enum UnitMenu
	{
		/// <summary>
		/// Menu ids count from 0 to 7 in the order listed.
		/// </summary>
		ALL_CHARA = 0 ,
		RET_CHARA ,
		ALL_CHARA_ONE_PIECE ,
		ALL_CHARA_ONE_PIECE_TOKKOU_MAX ,
		ONE_CHARA_TOKKOU_MAX ,
		ONE_CHARA_CHARA_LV_RANDOM ,
		MOD_CHARA ,
		MOD_CHARA_BOOK ,
	}

	// デバッグ機能ダイアログメニューのmenuId (PlayerParamInfo.m_debugDialogList)
	public enum DialogIndex
	{
		/// <summary>
		/// Dialog ids count from 0 to 8 in the order listed.
		/// </summary>
		Normal_MedalLottery = 0 ,
		SelectionFrameWindow ,
		LeagueResetWindow ,
		Seanson_Home ,
		Seanson_Update ,
		Seanson_UpdateAppStart ,
		League_ResetExplanWindow ,
		League_SeasonResultYetWindow ,
		League_SeasonReward ,
	}
}
