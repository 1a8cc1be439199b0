/*
 * Holds the game's tunable player, battle, lobby and menu settings as one serializable object,
 * with defaults in field initializers and lookups built on them. Rank-dependent numbers come from
 * rankRanges: GetExp, GetStamina and GetCost each pick a table type, and GetValue finds the range
 * that holds the rank. MakeFilterMask turns a filter string into bit masks, and MakeFilterText
 * turns those masks back into display text through the index-guarded name getters. The menu
 * properties build a fresh list on every read and drop entries meant for the other region via
 * SystemConfig.isJapanRom; some of them also consult the ExternalData singleton. Clone copies a
 * selection of arrays and lists, so those can be edited on the copy without touching the original.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The field initializers below are only defaults, because serialized data stored for this object
/// can replace any public field. Fields without an initializer start at the type's default, such as
/// 0, false or null, until that data supplies a value.
/// </summary>
[System.Serializable]
public class PlayerParamInfo
{
    /// <summary>
    /// スタミナ回復速度（1スタミナ回復するのに必要な、現実時間[秒]）
    /// </summary>
    public int	  secondPerStamina = 60;

    /// <summary>
    /// 闘技場チケット回復時間[sec]
    /// </summary>
    public int secondPerArenaTicket = 3600;

    /// <summary>
    /// 天守閣チケット回復時間[sec]
    /// </summary>
    public int secondPerTowerTicket = 3600;

    /// <summary>
    /// 指輪合成時の、指輪獲得ポイント
    /// </summary>
    public int mixRingPerLevel = 100;

    /// <summary>
    /// 究極指輪の指輪換算係数
    /// </summary>
    public int ultimateEvoRingCoef = 100;

    public int degDefaultRing = 100;

    /// <summary>
    /// フレンド１ガシャにつき必要なフレンドポイント
    /// </summary>
    public int friendPointPerGacha = 100;

    /// <summary>
    /// レア忍スカウトに必要な石の数
    /// </summary>
    public int  gemPerRareGacha = 5;
    public int gemPerEventGacha = 5;

    /// <summary>
    /// スキル消費IPを必要IPの除算値
    /// </summary>
    public int abilityCostDownRate = 10;

    /// <summary>
    /// スキル消費IP軽減率テーブル
    /// </summary>
    public int[] abiCostDownRate = new int[11];

    public float gridSize = 75f;
    public float attrTwice = 1.5f;
    public float attrAlleviate = 0.5f;
    public float criticalRate = 1.5f;

    /// <summary>
    /// スキル参照用ステージ背景ID
    /// 110101 = ST大戦船
    /// </summary>
    public int skillViewBgId = 110101;

    /// <summary>
    /// スキル参考用敵キャラID
    /// 11262 = マイト・ガイ
    /// </summary>
    public uint skillViewEnemyId = 11262;

    /// <summary>
    /// コロシアムルール判定用バージョン
    /// </summary>
    public int ruleVersion = 2;

    /// <summary>
    /// PvP世界ランキング報酬でページャーを使用するかどうか
    /// </summary>
    public bool usePvPGlobalRankingReward = true;

    /// <summary>
    /// バナーの画像管理を差し替えるかどうかのフラグ
    /// </summary>
    public string useDownLoadBannerFormat = "img_event_banner_{0:D5}";

    /// <summary>
    /// 無幻城のバナー画像管理を切り替えるかどうかのフラグ
    /// </summary>
    public string useDownLoadTowerBannerFormat = "img_tower_banner_{0:D5}";

    /// <summary>
    /// 試練バナーの差し替えフォーマット
    /// </summary>
    public string useDownLoadLeagueBannerFormat = "img_league_banner_{0:D5}";

    /// <summary>
    /// DLバナーを使用できるかどうかのフラグ
    /// </summary>
    public bool isUseDownLoadEventBanner;

    /// <summary>
    /// サイドストーリー内容を切り替えるかどうかのフラグ
    /// </summary>
    public bool isJapanSideStory = true;

    /// <summary>
    /// 海外でのサイドストーリー内容を切り替えるかどうかのフラグ
    /// </summary>
    public bool isOverseasSideStory;

    /// <summary>
    /// 解析タグ
    /// </summary>
    public List<TrackEventTag> trackEventTags = new List<TrackEventTag>();

    /// <summary>
    /// GrowthPush情報：開発
    /// </summary>
    public GrowthPushInfo		debugJapanPushInfo		= new GrowthPushInfo();

    /// <summary>
    /// GrowthPush情報：リリース
    /// </summary>
    public GrowthPushInfo releaseJapanPushInfo = new GrowthPushInfo();

    /// <summary>
    /// GrowthPush情報：開発
    /// </summary>
    public GrowthPushInfo debugGlobalPushInfo = new GrowthPushInfo();

    /// <summary>
    /// GrowthPush情報：リリース
    /// </summary>
    public GrowthPushInfo releaseGlobalPushInfo = new GrowthPushInfo();

    /// <summary>
    /// お知らせ等に使用するメッセージリスト
    /// </summary>
    public List<string> mailMessageList = new List<string> { string.Empty, "system_641" };

    /// <summary>
    /// レビューキャンペーン用ミッション
    /// </summary>
    public uint reviewMissionId = 100104;

    /// <summary>
    /// フレンド申請メール
    /// </summary>
    public string sendMailId = "1";

    /// <summary>
    /// 利用規約
    /// </summary>
    public string agreementURL = "http://legal.example/terms";

    /// <summary>
    /// プライバシーポリシー
    /// </summary>
    public string privacyPolicyURL = "http://legal.example/privacy";

    /// <summary>
    /// 受取可能メール数
    /// </summary>
    public int	maxMailSolt;

    /// <summary>
    /// 所持可能フレンドポイント
    /// </summary>
    public int	maxFriendPoint;

    /// <summary>
    /// 所持可能ガシャチケット
    /// </summary>
    public int	maxGashaTicket;

    /// <summary>
    /// 所持可能お金
    /// </summary>
    public int	maxMoney;

    /// <summary>
    /// 所持可能守護石
    /// </summary>
    public int maxJewel;

    /// <summary>
    /// 所持可能ガシャストーン
    /// </summary>
    public int maxGem;

    /// <summary>
    /// TSTロビーに表示するキャラクターの編成上限数
    /// </summary>
    public int TSTlobbyCount = 1;

    /// <summary>
    /// STGロビーに表示するキャラクターの編成上限数
    /// </summary>
    public int STGlobbyCount = 1;

    /// <summary>
    /// CHKロビーに表示するキャラクターの編成上限数
    /// </summary>
    public int CHKlobbyCount = 1;

    /// <summary>
    /// BNEロビーに表示するキャラクターの編成上限数
    /// </summary>
    public int BNElobbyCount = 1;

    /// <summary>
    /// ガシャバナーの自動スクロールタイミングの時間
    /// </summary>
    public float gashaBannerTime = 1.5f;

    /// <summary>
    /// プレイヤー忍ランクによる各種パラメータの変化定義
    /// </summary>
    public List<RankRange> rankRanges = new List<RankRange>();

    /// <summary>
    /// 四輝光/伍影錬成参加可能な行動力範囲
    /// </summary>
    public List<MultiFloorRange> multiFloorRange = new List<MultiFloorRange>();

    /// <summary>
    /// 上位化限定素材テーブル
    /// </summary>
    public ExLimitMaterialTable exLimitMatTable = new ExLimitMaterialTable();

    /// <summary>
    /// Returns endRank of the last range, so the last entry must be the highest one, which fits the
    /// front-to-back scan in GetValue. An empty rankRanges makes the indexer throw.
    /// </summary>
    public int maxRank
    {
        get { return rankRanges[rankRanges.Count - 1].endRank; }
    }

    /// <summary>
    /// Uses table type 0 of the matching RankRange. GetStamina and GetCost work the same way with
    /// types 1 and 2, so all three depend on each RankRange exposing at least three tables.
    /// </summary>
    public int GetExp(uint rank)
    {
        return GetValue(0, rank);
    }

    public int GetStamina(uint rank)
    {
        return GetValue(1, rank);
    }

    public int GetCost(uint rank)
    {
        return GetValue(2, rank);
    }

    /// <summary>
    /// Scans rankRanges front to back and stops at the first range whose endRank is at or above
    /// rank. The ranges must be listed in ascending order for each rank to land in its own range. A
    /// rank above every endRank, or an empty list, yields 0.
    /// </summary>
    public int GetValue(int type, uint rank)
    {
        for (int i = 0; i < rankRanges.Count; ++i)
        {
            // The cast makes the comparison unsigned, so an endRank of -1 becomes uint.MaxValue
            // and would catch every rank that reaches this entry.
            if (rank <= (uint)rankRanges[i].endRank)
            {
                // Converts the overall rank into a 1-based position inside the range. With
                // startRank 11 and rank 15, the table is asked for position 15 - 11 + 1 = 5, and
                // rank 11 itself gives position 1.
                return rankRanges[i][type].GetValue((uint)(rank - rankRanges[i].startRank + 1));
            }
        }
        return 0;
    }

    /// <summary>
    /// Language ids looked up by position. Slots 0, 13 and 14 hold empty strings, so a caller
    /// reading those positions gets an empty id rather than an index error.
    /// </summary>
    public string[] stateTypeAffiliationLanguageId = {
        string.Empty,
        "system_832",
        "system_833",
        "system_834",
        "system_835",
        "system_836",
        "system_837",
        "system_838",
        "system_839",
        "system_840",
        "system_841",
        "system_861",
        "system_881",
        string.Empty,
        string.Empty
    };

    /// <summary>
    /// 属性ごとの色設定
    /// </summary>
    public Color[] attrColors;

    /// <summary>
    /// タイプごとの色設定
    /// </summary>
    public Color[] typeColors;

    /// <summary>
    /// タイプ表示文字
    /// </summary>
    public string[] typeNamesJP;

    /// <summary>
    /// 属性表示文字
    /// </summary>
    public string[] attrNamesJP;

    /// <summary>
    /// ASP振り分け
    /// </summary>
    public int[] aspFrames;

    /// <summary>
    /// Any index outside attrColors, including a negative one, falls back to Color.gray instead of
    /// throwing. GetTypeColor below guards typeColors in the same way.
    /// </summary>
    public Color GetAttrColor(int attr)
    {
        return attr < 0 || attr >= attrColors.Length ? Color.gray : attrColors[attr];
    }

    public Color GetTypeColor(int type)
    {
        return type < 0 || type >= typeColors.Length ? Color.gray : typeColors[type];
    }

    /// <summary>
    /// Forwards to the JP variant, so type names always come from typeNamesJP. GetAttrName does the
    /// same with attrNamesJP.
    /// </summary>
    public string GetTypeName(int index)
    {
        return GetTypeNameJP(index);
    }

    /// <summary>
    /// Out-of-range indexes return "?". MakeFilterText calls this for bits up to 31, so any set bit
    /// past the end of the table shows up as "?" in its text.
    /// </summary>
    public string GetTypeNameJP(int index)
    {
        return index < 0 || index >= typeNamesJP.Length ? "?" : typeNamesJP[index];
    }

    public string GetAttrName(int index)
    {
        return GetAttrNameJP(index);
    }

    public string GetAttrNameJP(int index)
    {
        return index < 0 || index >= attrNamesJP.Length ? "?" : attrNamesJP[index];
    }


    /// <summary>
    /// Clamps the index instead of rejecting it. With five frames, index -2 reads element 0 and
    /// index 9 reads element 4. The array must hold at least one entry, or the clamped index is -1.
    /// </summary>
    public int GetAspFrames(int index)
    {
        return aspFrames[Mathf.Clamp(index, 0, aspFrames.Length - 1)];
    }

    #region バフタイプ

    /// <summary>
    /// Each entry is a percentage divided by 100, which gives a multiplier: 150.00000f / 100 = 1.5.
    /// The six steps rise by about one sixth each, from about 1.1667 up to 2.0.
    /// </summary>
    public float[] AtkUpRanks = {
		116.66666f / 100.0f,
		133.33334f / 100.0f,
		150.00000f / 100.0f,
		166.66666f / 100.0f,
		183.33334f / 100.0f,
		200.00000f / 100.0f
	};
    /// <summary>
    /// Six integer steps of 1000, unlike the float multiplier tables around it. Clone copies this
    /// array into a new int array.
    /// </summary>
    public int[] BarrierRanks = {
		1000, 2000, 3000,
		4000, 5000, 6000,
	};
    /// <summary>
    /// Three fractions, 0.01, 0.02 and 0.03, written as percentages divided by 100.
    /// </summary>
    public float[] SlipRanks = {
		1.0f / 100.0f,
		2.0f / 100.0f,
		3.0f / 100.0f,
	};

    #endregion

    #region デバフタイプ

    /// <summary>
    /// Each entry is the reciprocal of the AtkUpRanks entry at the same position: 1 / 1.1666666 ≈
    /// 0.857143 and 1 / 1.5 ≈ 0.666667. The product of matching entries is about 1.0, so the two
    /// tables have to be edited together to keep that relation.
    /// </summary>
    public float[] AtkDownRanks =
	{
        // 攻撃ダウン
        85.714287f / 100.0f,
		75.000000f / 100.0f,
		66.666670f / 100.0f,
		60.000000f / 100.0f,
		54.545456f / 100.0f,
		50.000000f / 100.0f
	};
    /// <summary>
    /// Nine steps of 0.05, from 0.05 to 0.45.
    /// </summary>
    public float[] ScapeGoatRanks =
    {
        5.0f / 100.0f,
		10.0f / 100.0f,
		15.0f / 100.0f,
		20.0f / 100.0f,
		25.0f / 100.0f,
		30.0f / 100.0f,
		35.0f / 100.0f,
		40.0f / 100.0f,
		45.0f / 100.0f
	};
    /// <summary>
    /// Holds the same nine values as ScapeGoatRanks, but as a separate array, and Clone copies each
    /// of the two on its own.
    /// </summary>
    public float[] ResistRanks =
    {
        5.0f / 100.0f,
		10.0f / 100.0f,
		15.0f / 100.0f,
		20.0f / 100.0f,
		25.0f / 100.0f,
		30.0f / 100.0f,
		35.0f / 100.0f,
		40.0f / 100.0f,
		45.0f / 100.0f
	};
    /// <summary>
    /// Twenty steps of 0.05 that end at exactly 1.0 (100 / 100), which makes this the longest of
    /// these tables.
    /// </summary>
    public float[] ReliefRanks =
    {
        5.0f / 100.0f,
		10.0f / 100.0f,
		15.0f / 100.0f,
		20.0f / 100.0f,
		25.0f / 100.0f,
		30.0f / 100.0f,
		35.0f / 100.0f,
		40.0f / 100.0f,
		45.0f / 100.0f,
		50.0f / 100.0f,
		55.0f / 100.0f,
		60.0f / 100.0f,
		65.0f / 100.0f,
		70.0f / 100.0f,
		75.0f / 100.0f,
		80.0f / 100.0f,
		85.0f / 100.0f,
		90.0f / 100.0f,
		95.0f / 100.0f,
		100.0f / 100.0f,
	};
    /// <summary>
    /// Multipliers from 1.1 to 1.5 in steps of 0.1. SpdDownRanks is not their reciprocal: 0.9 sits
    /// at the same position as 1.1, and 0.9 × 1.1 = 0.99.
    /// </summary>
    public float[] SpdUpRanks = {
		110.0f / 100.0f,
		120.0f / 100.0f,
		130.0f / 100.0f,
		140.0f / 100.0f,
		150.0f / 100.0f,
	};
    public float[] SpdDownRanks = {
		90.0f / 100.0f,
		80.0f / 100.0f,
		70.0f / 100.0f,
		60.0f / 100.0f,
		50.0f / 100.0f,
	};

    #endregion

    #region バフ/デバフ

    // レベル : 1    2    3    4    5
    public float[] AdvUpRanks = {
		110.0f / 100.0f,
		120.0f / 100.0f,
		130.0f / 100.0f,
		140.0f / 100.0f,
		150.0f / 100.0f,
	};
    /// <summary>
    /// Holds the same five multipliers as AdvUpRanks in a separate array. Clone does not replace
    /// either one, so a copy shares both arrays with the original.
    /// </summary>
    public float[] AttrKillerRanks = {
		110.0f / 100.0f,
		120.0f / 100.0f,
		130.0f / 100.0f,
		140.0f / 100.0f,
		150.0f / 100.0f,
	};
    #endregion

    /// <summary>
    /// Four fractions, from 0.1 to 0.4.
    /// </summary>
    public float[] InvertHealRanks = {
        10.0f / 100.0f,
        20.0f / 100.0f,
        30.0f / 100.0f,
        40.0f / 100.0f
    };

    /// <summary>
    /// CriticalRiseRanks and CriticalDamageRanks hold the same four multipliers, 1.1 to 1.4, as
    /// separate arrays. Neither is replaced in Clone.
    /// </summary>
    public float[] CriticalRiseRanks = {
        110.0f / 100.0f,
        120.0f / 100.0f,
        130.0f / 100.0f,
        140.0f / 100.0f
    };

    public float[] CriticalDamageRanks = {
        110.0f / 100.0f,
        120.0f / 100.0f,
        130.0f / 100.0f,
        140.0f / 100.0f
    };

    /// <summary>
    /// 乱数差分値低下術の最高ランク
    /// </summary>
    public float BuildUpLimit = 0.50f;
    /// <summary>
    /// 持続回復の最大値
    /// </summary>
    public int TurnHealLimit = 10000;
    /// <summary>
    /// 鉄壁（プロテクト）の最大値
    /// </summary>
    public int ProtectMaxRank = 6;


    public int	comboChakraLine = 10;
    public int	maxBuffTurn = 99;
    /// <summary>
    /// スキル演出終了後のバトル画面の戻り時間
    /// </summary>
    public int skillMotionBack = 150;

    /// <summary>
    /// 戦闘中にマーカー配置時の表示時間
    /// </summary>
    public float pointMarkerTime = 1.5f;

    /// <summary>
    /// 戦闘中にスタンプ送信の表示時間
    /// </summary>
    public float stampTime = 2.5f;

    /// <summary>
    /// 戦闘中にスタンプ送信が可能か
    /// </summary>
    public bool isSendMarker = true;

    /// <summary>
    /// バッファランダムがターン終了で発動する頻度
    /// </summary>
    public int rndBuffChangeTurn = 3;

    /// <summary>
    /// デバッファランダムがターン終了で発動する頻度
    /// </summary>
    public int rndDebuffChangeTurn = 3;

    /// <summary>
    /// プレイヤーバグ用タゲ機能が有効かどうか
    /// </summary>
    public bool isFollowPlayer = true;

    /// <summary>
    /// エネミーバグ用タゲ機能が有効かどうか
    /// </summary>
    public bool isFollowEnemy = true;

    public int itemRangeTurn = 6;

    /// <summary>
    /// ガチャチケットアラート表示用のしきい値[sec]
    /// </summary>
    public int gashaExpireCaution = 259200;

    /// <summary>
    /// 限定忍宝玉有効期限アラート表示用のしきい値[sec]
    /// </summary>
    public int gemLimitedExpireCaution = 259200;

    /// <summary>
    /// ガシャ確率にまつわるレアシャッフル種類の定義
    /// </summary>
    public GashaSpec[] GashaSpecList = {
        new GashaSpec(95, 5, 0, 0, 0, 0, 0, 0),
        new GashaSpec(10, 90, 0, 0, 0, 0, 0, 0),
        new GashaSpec(0, 50, 30, 0, 20, 0, 0, 0),
        new GashaSpec(0, 0, 40, 10, 10, 30, 10, 0),
        new GashaSpec(0, 0, 0, 40, 0, 0, 20, 40),
        new GashaSpec(0, 0, 0, 0, 0, 0, 0, 0),
        new GashaSpec(0, 0, 0, 0, 0, 0, 0, 0),
    };

    /// <summary>
    /// ガシャ画面カテゴリ名リスト（kpi計測用）
    /// </summary>
    public List<string> GashaCategoryNameLangId = new List<string> {
        string.Empty,
        "common_name_754",
        "common_name_755",
        "common_name_756",
        "common_name_757",
        "common_name_758",
        "common_name_778",
        "common_name_816"
    };

    /// <summary>
    /// Small serializable record holding a uint id and three int values. The parameterless
    /// constructor sets all four to zero, and the other constructor takes them from its arguments
    /// in declaration order.
    /// </summary>
    [System.Serializable]
    public class UnitPlusStatus
    {
        public uint id;
        public int s;
        public int a;
        public int d;

        public UnitPlusStatus()
        {
            this.id = 0;
            this.s = 0;
            this.a = 0;
            this.d = 0;
        }

        public UnitPlusStatus(uint _id, int _s, int _a, int _d)
        {
            this.id = _id;
            this.s = _s;
            this.a = _a;
            this.d = _d;
        }
    }

    /// <summary>
    /// Clone replaces this with m_luckUpItem.Clone(), so each copy gets its own item instead of the
    /// reference that MemberwiseClone would share.
    /// </summary>
    [SerializeField]
    public ExternalData.LuckUpItem m_luckUpItem = new ExternalData.LuckUpItem();

    /// <summary>
    /// シェイク力:
    /// </summary>
    public int shakePower = 15360;

    /// <summary>
    /// 減衰力:
    /// </summary>
    public int shakeResist = 102;

    /// <summary>
    /// 弾性:
    /// </summary>
    public int shakeSpring = 448;

    /// <summary>
    /// ストーリー1面クリア報酬を使用するか
    /// </summary>
    public bool useStoryStageClearReaward = true;

    /// <summary>
    /// イベント1面クリア報酬を使用するか
    /// </summary>
    public bool useEventStageClearReaward = true;

    /// <summary>
    /// ストーリー新規クリア報酬を使用するか
    /// </summary>
    public bool useStoryMissionClearReaward = true;

    /// <summary>
    /// イベント新規クリア報酬を使用するか
    /// </summary>
    public bool useEventMissionClearReaward = true;

    /// <summary>
    /// 翌日になったらタイトルに戻すかフラグ
    /// </summary>
    public bool isNextDayToTitle = true;

    /// <summary>
    /// ホーム_レバー_ボタンタイプ
    /// </summary>
    public GameConfig.HomeReelButtonTypes homeReelButtonType = GameConfig.HomeReelButtonTypes.None;

    /// <summary>
    /// ホーム_レバー_使用しているボタンタイプのリスト
    /// </summary>
    public List<GameConfig.HomeReelButtonTypes> useHomeReelButtonTypeList = new List<GameConfig.HomeReelButtonTypes>();

    /// <summary>
    /// 隊メニュー
    /// </summary>
    [Header("隊メニュー")]
    public List<MenuListItemData> m_unitMenuList = new List<MenuListItemData>
    {
        new MenuListItemData(0, 1, MenuListItemData.RomType.All, "common_name_10", "list_icon_team"),
        new MenuListItemData(1, 2, MenuListItemData.RomType.All, "common_name_11", "list_icon_strengthen"),
        new MenuListItemData(2, 3, MenuListItemData.RomType.All, "common_name_13", "list_icon_awaken"),
        new MenuListItemData(3, 4, MenuListItemData.RomType.All, "common_name_539", "list_icon_rebirth"),
        new MenuListItemData(4, 5, MenuListItemData.RomType.All, "common_name_14", "list_icon_dismissal"),
        new MenuListItemData(5, 6, MenuListItemData.RomType.All, "common_name_15", "list_icon_charalist"),
        new MenuListItemData(6, 8, MenuListItemData.RomType.All, "common_name_16", "list_icon_picturebook"),
        new MenuListItemData(7, 7, MenuListItemData.RomType.All, "system_771", "list_icon_material"),
    };

    /// <summary>
    /// Private, so it is not serialized, and created once per instance. getUnitMenuDataList appends
    /// this same object rather than a copy, and Clone leaves it shared between the original and the
    /// copy.
    /// </summary>
    private MenuListItemData tokkouCharaMenu = new MenuListItemData(8, 0, MenuListItemData.RomType.All, "system_979", "list_icon_tokko");

    /// <summary>
    /// 使用不可の説明ページ
    /// </summary>
    public List<TransitMode> descriptionDisablePage = new List<TransitMode>
    {
        TransitMode.Home_Home
    };

    /// <summary>
    /// 商店メニュー
    /// </summary>
    [Header("商店メニュー")]
    public List<MenuListItemData> m_shopMenuList = new List<MenuListItemData>
    {
        new MenuListItemData(0, 0, MenuListItemData.RomType.All, "common_name_40", "list_icon_purchase_stone"),
        new MenuListItemData(8, 1, MenuListItemData.RomType.All, "common_name_624", "list_icon_granny_cat_coin_limited_001"),
        new MenuListItemData(5, 2, MenuListItemData.RomType.All, "common_name_540", "list_icon_granny_cat_coin_01"),
        new MenuListItemData(1, 3, MenuListItemData.RomType.All, "common_name_41", "list_icon_recovery_stamina"),
        new MenuListItemData(2, 4, MenuListItemData.RomType.All, "common_name_272", "list_icon_recovery_pvp"),
        new MenuListItemData(3, 5, MenuListItemData.RomType.All, "common_name_268", "list_icon_extension_charalist"),
        new MenuListItemData(4, 6, MenuListItemData.RomType.All, "common_name_44", "list_icon_extension_friendlist"),
    };

    /// <summary>
    /// その他メニュー
    /// </summary>
    [Header("その他メニュー")]
    public List<MenuListItemData> m_otherMenuList = new List<MenuListItemData>
    {
        new MenuListItemData(0, 0, MenuListItemData.RomType.All, "common_name_35", "list_icon_setting"),
        new MenuListItemData(1, 1, MenuListItemData.RomType.All, "common_name_280", "list_icon_support"),
        new MenuListItemData(2, 2, MenuListItemData.RomType.All, "common_name_281", "list_icon_help"),
        new MenuListItemData(3, 3, MenuListItemData.RomType.JapanOnly, "common_name_282", "list_icon_possession"),
        new MenuListItemData(4, 4, MenuListItemData.RomType.All, "common_name_288", "list_icon_dates"),
        new MenuListItemData(5, 5, MenuListItemData.RomType.All, "common_name_283", "list_icon_rename"),
        new MenuListItemData(6, 6, MenuListItemData.RomType.All, "common_name_284", "list_icon_backup"),
        new MenuListItemData(7, 7, MenuListItemData.RomType.All, "common_name_286", "list_icon_terms"),
        new MenuListItemData(8, 8, MenuListItemData.RomType.All, "system_570", "list_icon_privacy"),
        new MenuListItemData(9, 9, MenuListItemData.RomType.All, "common_name_285", "list_icon_copyright"),
        new MenuListItemData(10, 10, MenuListItemData.RomType.All, "system_571", "list_icon_license"),
        new MenuListItemData(11, 12, MenuListItemData.RomType.All, "common_name_287", "list_icon_return_title"),
        new MenuListItemData(18, 11, MenuListItemData.RomType.GlobalOnly, "system_951", "list_icon_privacy_options"),
    };

    /// <summary>
    /// デバッグ機能システムリスト
    /// </summary>
    [Header("デバッグ機能システムメニュー")]
    public List<MenuListItemData> m_debugSystemList = new List<MenuListItemData>
    {
        new MenuListItemData(0, 0, MenuListItemData.RomType.All, "アカウント削除", string.Empty),
        new MenuListItemData(1, 1, MenuListItemData.RomType.All, "プレゼントボックス追加", string.Empty),
        new MenuListItemData(2, 2, MenuListItemData.RomType.All, "チュートリアル進行更新", string.Empty),
        new MenuListItemData(3, 3, MenuListItemData.RomType.All, "ログイン回数更新", string.Empty),
        new MenuListItemData(4, 4, MenuListItemData.RomType.All, "機能説明閲覧データリセット", string.Empty),
        new MenuListItemData(5, 5, MenuListItemData.RomType.All, "初心者忍トライアル初回閲覧データリセット", string.Empty),
        new MenuListItemData(6, 6, MenuListItemData.RomType.All, "忍ランク値チェックデータリセット", string.Empty),
        new MenuListItemData(7, 7, MenuListItemData.RomType.All, "利用規約閲覧データリセット", string.Empty),
        new MenuListItemData(8, 8, MenuListItemData.RomType.All, "イベントストーリーデモ閲覧データリセット", string.Empty),
        new MenuListItemData(9, 9, MenuListItemData.RomType.All, "お知らせ訴求閲覧データリセット", string.Empty),
        new MenuListItemData(10, 10, MenuListItemData.RomType.All, "課金APIデバッグモードON", string.Empty),
        new MenuListItemData(11, 11, MenuListItemData.RomType.All, "課金APIデバッグモードOFF", string.Empty),
        new MenuListItemData(12, 12, MenuListItemData.RomType.All, "初心者マークスクロール閲覧データリセット", string.Empty),
        new MenuListItemData(13, 13, MenuListItemData.RomType.GlobalOnly, "GDPR最終同意時刻リセット", string.Empty),
        new MenuListItemData(14, 14, MenuListItemData.RomType.All, "忍トライアルNEWフラグリセット", string.Empty),
        new MenuListItemData(15, 15, MenuListItemData.RomType.All, "各種ダイアログ表示確認", string.Empty),
        new MenuListItemData(16, 16, MenuListItemData.RomType.All, "初心者トライアル進捗更新", string.Empty),
        new MenuListItemData(17, 17, MenuListItemData.RomType.All, "ユーザー詳細表示確認", string.Empty),
    };

    /// <summary>
    /// デバッグ機能ダイアログリスト
    /// </summary>
    [Header("デバッグ機能各種ダイアログ表示確認メニュー")]
    public List<MenuListItemData> m_debugDialogList = new List<MenuListItemData>
    {
        new MenuListItemData(0, 0, MenuListItemData.RomType.All, "抽選券報酬ダイアログ", string.Empty),
        new MenuListItemData(1, 1, MenuListItemData.RomType.All, "フレームダイアログ", string.Empty),
        new MenuListItemData(2, 2, MenuListItemData.RomType.All, "称号リセットダイアログ", string.Empty),
        new MenuListItemData(3, 3, MenuListItemData.RomType.All, "シーズン開始ダイアログ", string.Empty),
        new MenuListItemData(4, 4, MenuListItemData.RomType.All, "期間更新ダイアログ", string.Empty),
        new MenuListItemData(5, 5, MenuListItemData.RomType.All, "アプリ再起動期間更新ダイアログ", string.Empty),
        new MenuListItemData(6, 6, MenuListItemData.RomType.All, "アドバイスダイアログ", string.Empty),
        new MenuListItemData(7, 7, MenuListItemData.RomType.All, "五影リーグ参加権獲得ダイアログ", string.Empty),
        new MenuListItemData(8, 8, MenuListItemData.RomType.All, "五影リーグ参加権未獲得ダイアログ", string.Empty),
    };

    /// <summary>
    /// Filled on the first read of getBeginnerArchivementList and never cleared in this class. If
    /// ExternalData later hands out a different list, this field still points at the first one.
    /// MemberwiseClone copies the reference as it stands.
    /// </summary>
    private List<ShinobiAchievementsData> tutorialDatas;

    /// <summary>
    /// デバッグ機能キャラクターリスト
    /// </summary>
    [Header("デバッグ機能キャラクターメニュー")]
    public List<MenuListItemData> m_debugCharaList = new List<MenuListItemData>
    {
        new MenuListItemData(0, 0, MenuListItemData.RomType.All, "キャラクター追加", string.Empty),
        new MenuListItemData(1, 1, MenuListItemData.RomType.All, "キャラクター追加【限界突破】", string.Empty),
        new MenuListItemData(2, 2, MenuListItemData.RomType.All, "キャラクター追加【一括追加】", string.Empty),
        new MenuListItemData(3, 3, MenuListItemData.RomType.All, "キャラクター【最大値一括追加】", string.Empty),
        new MenuListItemData(4, 4, MenuListItemData.RomType.All, "キャラクター追加【特効一括追加】", string.Empty),
        new MenuListItemData(5, 5, MenuListItemData.RomType.All, "一括削除【キャラリスト内】", string.Empty),
        new MenuListItemData(6, 6, MenuListItemData.RomType.All, "キャラクター更新", string.Empty),
        new MenuListItemData(7, 7, MenuListItemData.RomType.All, "キャラクター【図鑑更新】", string.Empty),
    };

    /// <summary>
    /// デバッグ機能APIリスト
    /// </summary>
    [Header("デバッグ機能メニュー")]
    public List<MenuListItemData> m_debugAPITopList = new List<MenuListItemData>
    {
        new MenuListItemData(0, 0, MenuListItemData.RomType.All, "フレンド関連API", string.Empty),
        new MenuListItemData(1, 1, MenuListItemData.RomType.All, "プレイヤー関連API", string.Empty),
        new MenuListItemData(2, 2, MenuListItemData.RomType.All, "キャラクター関連API", string.Empty),
        new MenuListItemData(3, 3, MenuListItemData.RomType.All, "ミッション関連API", string.Empty),
        new MenuListItemData(4, 4, MenuListItemData.RomType.All, "無幻城関連API", string.Empty),
        new MenuListItemData(5, 5, MenuListItemData.RomType.All, "忍界頂上決戦関連API", string.Empty),
        new MenuListItemData(6, 6, MenuListItemData.RomType.All, "システム関連API", string.Empty),
        new MenuListItemData(7, 7, MenuListItemData.RomType.All, "ガシャ関連API", string.Empty),
    };

    /// <summary>
    /// コンフリックで排除しないステータスリスト
    /// </summary>
    [Header("遷移時マスク処理解除リスト")]
    public List<StatusCode> m_resetConflickResponseTransit = new List<StatusCode>
    {
        StatusCode.ServiceUnavailablePvp,
        StatusCode.ServiceUnavailableRtpvp2
    };

    /// <summary>
    /// フレンドリストメニュー
    /// </summary>
    [Header("フレンドリストメニュー")]
    public List<MenuListItemData> m_friendMenuList = new List<MenuListItemData>
    {
        new MenuListItemData(0, 0, MenuListItemData.RomType.All, "common_name_444", "list_icon_friendlist"),
        new MenuListItemData(1, 1, MenuListItemData.RomType.All, "system_866", "list_icon_helper"),
        new MenuListItemData(2, 2, MenuListItemData.RomType.All, "common_name_277", "list_icon_search_friend"),
        new MenuListItemData(3, 3, MenuListItemData.RomType.All, "common_name_146", "list_icon_mailbox"),
        new MenuListItemData(4, 4, MenuListItemData.RomType.All, "common_name_149", "list_icon_approval_friend"),
        new MenuListItemData(5, 5, MenuListItemData.RomType.All, "common_name_152", "list_icon_applying_friend"),
    };

    /// <summary>
    /// チュートリアルで使用する称号IDのリスト
    /// </summary>
    public List<uint> tutorialSupportCharaTitleId = new List<uint>
    {
        47,
        8
    };

    /// <summary>
    /// Holds on/off switches per position, ten for rarity and thirteen for type, all on by default,
    /// plus a version number. Clone does not replace filterMask, so a copy shares the same
    /// FilterMask object.
    /// </summary>
    [System.Serializable]
    public class FilterMask
    {
        /// <summary>
        /// レアごとの表示フィルター
        /// 1<<rareNo:ON/OFF
        /// </summary>
        public List<bool> rares = new List<bool>
        {
            true, true, true, true, true,
            true, true, true, true, true,
        };

        /// <summary>
        /// タイプごとの表示フィルター
        /// 1<<typeNo:ON/OFF
        /// </summary>
        public List<bool> types = new List<bool>
        {
            true, true, true, true, true,
            true, true, true, true, true,
            true, true, true,
        };

        public uint unitTypeFilterVersion = 1;
    }

    public FilterMask filterMask = new FilterMask();

    public string infomationURL = string.Empty;

    /// <summary>
    /// フィルタマスク作成
    /// </summary>
    public static void MakeFilterMask(string filter, out int typeMask, out int attrMask)
    {
        // Both outputs start at zero and only collect bits from this filter. A null filter is
        // treated as empty, which leaves both masks at zero until the fallback below turns them
        // into -1.
        typeMask = 0;
        attrMask = 0;
        if (filter == null)
        {
            filter = string.Empty;
        }

        int filterLength = filter.Length;
        int index = 0;
        while (index < filterLength)
        {
            char ch = filter[index++];
            // Uppercase letters map to bits 1 to 26, and bit 0 is never set: 'A' sets 1 << 1 = 2
            // and 'C' sets 1 << 3 = 8. Repeating a letter sets the same bit again, and lowercase
            // letters are ignored.
            if ('A' <= ch && ch <= 'Z')
            {
                typeMask |= 1 << (1 + (ch - 'A'));
            }
            // Digits '1' to '9' map to bits 1 to 9 in the same way, and '0' or any other character
            // passes both tests without effect. For example, "B3" gives typeMask 4 and attrMask 8.
            if ('1' <= ch && ch <= '9')
            {
                attrMask |= 1 << (1 + (ch - '1'));
            }
        }
        // A mask with no bits set becomes -1, with every bit set. MakeFilterText treats a negative
        // mask as having no condition for that part.
        if (typeMask == 0)
        {
            typeMask = -1;
        }
        if (attrMask == 0)
        {
            attrMask = -1;
        }
    }

    /// <summary>
    /// Works in the opposite direction from MakeFilterMask. It turns the two masks into display
    /// text, listing names in ascending bit order and joining them with "と".
    /// </summary>
    public string MakeFilterText(int typeMask, int attrMask)
    {
        string text;
        // Only when both masks are negative does the method return the empty string at once. A
        // mask of exactly 0 also skips its branch, so (0, 0) ends up empty as well, through the
        // join of an empty list.
        if (typeMask < 0 && attrMask < 0)
        {
            text = string.Empty;
        }
        else
        {
            List<string> list = new List<string>();
            // Only positive masks are expanded, so a -1 from MakeFilterMask adds nothing here.
            // Each set bit is looked up by its index: typeMask 6, with bits 1 and 2 set, gives the
            // names at indexes 1 and 2 joined with "と", followed by "タイプ".
            if (typeMask > 0)
            {
                List<string> listType = new List<string>();
                for (int i = 1; i <= 31; ++i)
                {
                    if ((typeMask & (1 << i)) != 0)
                    {
                        listType.Add(GetTypeNameJP(i));
                    }
                }
                list.Add(string.Join("と", listType.ToArray()) + "タイプ");
            }
            if (attrMask > 0)
            {
                List<string> listAttr = new List<string>();
                // Stops at bit 30, while the type loop goes up to 31. Since attrMask is positive
                // in this branch, bit 31 cannot be set anyway.
                for (int i = 1; i < 31; ++i)
                {
                    if ((attrMask & (1 << i)) != 0)
                    {
                        string ss = GetAttrNameJP(i);
                        // Index 7 gets the suffix "属性" and every other index gets "系". For
                        // example, attrMask 8 (bit 3) gives the name at index 3 followed by "系".
                        if (i == 7)
                        {
                            ss += "属性";
                        }
                        else
                        {
                            ss += "系";
                        }
                        listAttr.Add(ss);
                    }
                }
                list.Add(string.Join("と", listAttr.ToArray()));
            }
            // The type part and the attribute part are joined with the same "と" used inside each
            // part. With typeMask 4 and attrMask 8, the text is the type name at index 2 plus
            // "タイプ", then "と", then the attribute name at index 3 plus "系".
            text = string.Join("と", list.ToArray());
        }
        return text;
    }

    /// <summary>
    /// Starts from a shallow MemberwiseClone, which shares every reference field, then swaps in new
    /// arrays and lists for the fields assigned below. Fields not reassigned, such as typeColors,
    /// aspFrames, AdvUpRanks, trackEventTags, the debug menu lists, league and filterMask, stay
    /// shared with the original. Every array and list copied here must be non-null, or the call
    /// throws.
    /// </summary>
    public PlayerParamInfo Clone()
    {
        PlayerParamInfo value = base.MemberwiseClone() as PlayerParamInfo;
        value.attrColors = attrColors.Clone() as Color[];
        value.typeNamesJP = typeNamesJP.Clone() as string[];
        value.attrNamesJP = attrNamesJP.Clone() as string[];
        // Rank ranges are rebuilt one by one with RankRange.Clone, so the copy gets its own
        // RankRange objects rather than the original's.
        value.rankRanges = new List<RankRange>();
        for (int i = 0; i < rankRanges.Count; i++)
        {
            value.rankRanges.Add(rankRanges[i].Clone());
        }
        value.multiFloorRange = new List<MultiFloorRange>();
        for (int i = 0; i < multiFloorRange.Count; i++)
        {
            value.multiFloorRange.Add(multiFloorRange[i].Clone());
        }
        value.AtkUpRanks = AtkUpRanks.Clone() as float[];
        value.BarrierRanks = BarrierRanks.Clone() as int[];
        value.SlipRanks = SlipRanks.Clone() as float[];
        value.AtkDownRanks = AtkDownRanks.Clone() as float[];
        value.ScapeGoatRanks = ScapeGoatRanks.Clone() as float[];
        value.ResistRanks = ResistRanks.Clone() as float[];
        value.ReliefRanks = ReliefRanks.Clone() as float[];
        value.SpdUpRanks = SpdUpRanks.Clone() as float[];
        value.SpdDownRanks = SpdDownRanks.Clone() as float[];
        // The array is only allocated here; the reverse loop further down fills it. Until that
        // loop runs, every slot holds null.
        value.GashaSpecList = new GashaSpec[GashaSpecList.Length];
        value.exLimitMatTable = exLimitMatTable.Clone();
        // Copies into a new array of the same length. With the default of eleven zeros, the copy
        // is also eleven zeros.
        int length = abiCostDownRate.Length;
        value.abiCostDownRate = new int[length];
        System.Array.Copy(abiCostDownRate, value.abiCostDownRate, length);
        for (int i = GashaSpecList.Length - 1; 0 <= i; i--)
        {
            value.GashaSpecList[i] = GashaSpecList[i].Clone();
        }

        // This list and descriptionDisablePage are copied by adding the same elements to a new
        // list. The MenuListItemData lists that follow get a Clone of each entry instead.
        List<GameConfig.HomeReelButtonTypes> useHomeReelButtonList = new List<GameConfig.HomeReelButtonTypes>();
        foreach (GameConfig.HomeReelButtonTypes buttonTypes in useHomeReelButtonTypeList)
            useHomeReelButtonList.Add(buttonTypes);
        value.useHomeReelButtonTypeList = useHomeReelButtonList;

        value.m_unitMenuList = new List<MenuListItemData>();
        foreach (MenuListItemData md in this.m_unitMenuList)
            value.m_unitMenuList.Add(md.Clone());

        value.descriptionDisablePage = new List<TransitMode>();
        foreach (TransitMode md in this.descriptionDisablePage)
            value.descriptionDisablePage.Add(md);

        value.m_shopMenuList = new List<MenuListItemData>();
        foreach (MenuListItemData md in this.m_shopMenuList)
            value.m_shopMenuList.Add(md.Clone());

        value.m_otherMenuList = new List<MenuListItemData>();
        foreach (MenuListItemData md in this.m_otherMenuList)
            value.m_otherMenuList.Add(md.Clone());

        value.m_friendMenuList = new List<MenuListItemData>();
        foreach (MenuListItemData md in this.m_friendMenuList)
            value.m_friendMenuList.Add(md.Clone());

        value.m_luckUpItem = m_luckUpItem.Clone();
        return value;
    }

    /// <summary>
    /// タグ取得
    /// </summary>
    public string GetTrackEventToken(string _eventName)
    {

        // Linear scan that returns the token of the first tag whose eventName is equal by ordinal,
        // case-sensitive comparison. When two tags share a name, the later one is never reached.
        foreach (TrackEventTag _trackEventTag in trackEventTags)
        {
            if (_eventName == _trackEventTag.eventName)
            {
                return _trackEventTag.getEventToken;
            }
        }
        // When nothing matches, including when the tag list is empty, the method returns an empty
        // string rather than null.
        return string.Empty;
    }

    /// <summary>
    /// GrowthPush情報を国別に判別し返却する
    /// </summary>
    public GrowthPushInfo getPushInfo
    {
        // Only the two release entries can be returned. The Japan entry is used when
        // SystemConfig.isJapanRom is true and the global entry otherwise, and the debug push-info
        // fields are never returned by this property.
        get { return SystemConfig.isJapanRom ? releaseJapanPushInfo : releaseGlobalPushInfo; }
    }

    /// <summary>
    /// マッチング検索ポイント範囲定義クラス
    /// </summary>
    [System.Serializable]
    public class LeagueMatchingRange
    {
        public int min = 0;
        public int max = 0;
        /// <summary>
        /// The parameterless constructor leaves both bounds at 0.
        /// </summary>
        public LeagueMatchingRange() { }
        public LeagueMatchingRange(int min, int max)
        {
            this.min = min;
            this.max = max;
        }
    }

    /// <summary>
    /// 忍者リーグパラメータ
    /// </summary>
    [System.Serializable]
    public class League
    {
        /// <summary>
        /// Unlike the interval fields below, which are written as plain seconds, this value is
        /// multiplied by 1000: 3 * 60 * 1000 = 180000.
        /// </summary>
        public int leagueMatchingTime = 3 * 60 * 1000;          // 試練マッチングキャンセルタイマー
        public int leagueMatchingHostPhaseInterval_min = 5;     // 試練ホストフェイズ攻略検索更新インターバル最小秒
        public int leagueMatchingHostPhaseInterval_max = 5;     // 試練ホストフェイズ攻略検索更新インターバル最大秒
        public int leagueMatchingGuestPhaseInterval_min = 5;    // 試練ゲストフェイズ攻略検索更新インターバル最小秒
        public int leagueMatchingGuestPhaseInterval_max = 5;    // 試練ゲストフェイズ攻略検索更新インターバル最大秒
        public uint[] preOpenSeasonIds = new uint[2] { 1, 2 };  // 試練 を分割して生成するベースシーズンID
        public int leagueMatchingOpponentTime_Debug = 60;       // 試練対戦相手候補リスト更新インターバル秒(Debug)
        /// <summary>
        /// 15 * 60 = 900, compared with 60 for the debug value above.
        /// </summary>
        public int leagueMatchingOpponentTime_Release = 15 * 60;   // 試練対戦相手候補リスト更新インターバル秒(Release)
        public uint maxMatchingPoint = 100;                     // 試練対戦相手検索時ポイント上限
        /// <summary>
        /// Five thresholds in steps of 20, ending at 100, the same value as maxMatchingPoint.
        /// </summary>
        public uint[] matchingGroup = { 20, 40, 60, 80, 100 };  // 試練検索ポイント
        public int matchingPtNextSeason = 20;                   // 次期シーズン持越しポイント

        /// <summary>
        /// Four min/max pairs, each with a negative min and a positive max, so each pair is a
        /// window around a base value. For example, (-5, 5) spans from five below to five above.
        /// </summary>
        public LeagueMatchingRange[] matchingNormal1TitleIdRanges = new LeagueMatchingRange[]    // 試練仮想ベーステーブル 対戦者TitleID（1日目 通常戦） (前後の幅指定 マイナスで低いランク[の上限])
        {
            new LeagueMatchingRange(-5, 5),
            new LeagueMatchingRange(-10, 10),
            new LeagueMatchingRange(-5, 5),
            new LeagueMatchingRange(-10, 10)
        };

        public LeagueMatchingRange[] matchingNormal2TitleIdRanges = new LeagueMatchingRange[]    // 試練仮想ベーステーブル 対戦者TitleID（2日目 通常戦） (前後の幅指定 マイナスで低いランク[の上限])
        {
            new LeagueMatchingRange(-20, 20),
            new LeagueMatchingRange(-30, 30),
            new LeagueMatchingRange(-20, 20),
            new LeagueMatchingRange(-30, 30)
        };

        /// <summary>
        /// These windows have max 0, so they only reach downward: (-10, 0) covers from ten below up
        /// to the base value itself.
        /// </summary>
        public LeagueMatchingRange[] matchingLost1TitleIdRanges = new LeagueMatchingRange[]      // 試練仮想ベーステーブル 対戦者TitleID（1日目 復活戦） (前後の幅指定 マイナスで低いランク[の上限])
        {
            new LeagueMatchingRange(-10, 0)
        };

        public LeagueMatchingRange[] matchingLost2TitleIdRanges = new LeagueMatchingRange[]      // 試練仮想ベーステーブル 対戦者TitleID（2日目 復活戦） (前後の幅指定 マイナスで低いランク[の上限])
        {
            new LeagueMatchingRange(-20, 0)
        };

        /// <summary>
        /// All five per-lobby tables start with the same five thresholds as matchingGroup, so they
        /// differ only if serialized data changes them.
        /// </summary>
        public uint[] matchingGroupTST = { 20, 40, 60, 80, 100 };                               // 試練検索ポイント (TSTロビー)
        public uint[] matchingGroupCHK = { 20, 40, 60, 80, 100 };                               // 試練検索ポイント (CHKロビー)
        public uint[] matchingGroupSTG = { 20, 40, 60, 80, 100 };                               // 試練検索ポイント (STGロビー)
        public uint[] matchingGroupJDG = { 20, 40, 60, 80, 100 };                               // 試練検索ポイント (JDGロビー)
        public uint[] matchingGroupSYVALIX = { 20, 40, 60, 80, 100 };                               // 試練検索ポイント (BNEロビー)
        public int benefitPrescribedPlayCount = 10;

        public uint[] GetMatchingGroup()
        {
            // This always returns the SYVALIX table, whichever lobby is active. The other
            // per-lobby arrays are not read through this method.
            return matchingGroupSYVALIX;
        }
    }
    public League league = new League();

    public int friendBattleRoomIdKeepMinute = 30;

    public int friendBattleRematchSelectSecond = 30;

    public int photonDefaultRegionGlobal = 2;

    /// <summary>
    /// Index 0 holds an empty string, so the real region codes start at index 1.
    /// </summary>
    public string[] photonRegionsCodes = {
        string.Empty,
        "eu",
        "us",
        "usw",
        "cae",
        "asia",
        "jp",
        "au",
        "sa",
        "in",
        "ru",
        "rue",
        "kr"
    };

    /// <summary>
    /// ROM種別で表示可能なメニューのみ抽出
    /// </summary>
    private static List<MenuListItemData> FilterByRomType(List<MenuListItemData> source)
    {
        // Returns a new list in source order but holds the same item objects, so changes to a
        // returned item change the configured entry.
        List<MenuListItemData> result = new List<MenuListItemData>();
        foreach (MenuListItemData item in source)
        {
            // JapanOnly entries are dropped when the build is not a Japan build, and GlobalOnly
            // entries are dropped on Japan builds. Entries marked All always pass.
            if (item.romType == MenuListItemData.RomType.JapanOnly && !SystemConfig.isJapanRom)
                continue;
            if (item.romType == MenuListItemData.RomType.GlobalOnly && SystemConfig.isJapanRom)
                continue;
            result.Add(item);
        }
        return result;
    }

    /// <summary>
    /// Rebuilt on every read, and reads the ExternalData singleton without first checking that it
    /// exists. The steps are to copy each entry with the MenuListItemData copy constructor,
    /// optionally append tokkouCharaMenu, and then filter by region.
    /// </summary>
    public List<MenuListItemData> getUnitMenuDataList
    {
        get
        {
            ExternalData externalData = SingleObject<ExternalData>.instance;
            List<MenuListItemData> menuList = new List<MenuListItemData>();
            foreach (MenuListItemData md in m_unitMenuList)
                menuList.Add(new MenuListItemData(md));

            // The extra entry is added only outside tutorial play and only when ExternalData
            // reports that one exists. Because it is added after the copies, it comes last in the
            // list.
            if (!externalData.isNowTutorialPlay && externalData.IsExistTokkou())
            {
                menuList.Add(tokkouCharaMenu);
            }
            return FilterByRomType(menuList);
        }
    }

    /// <summary>
    /// Each call rebuilds the whole list. Find returns the first entry with that menuId, or the
    /// default value when none matches or the entry was filtered out for this build.
    /// </summary>
    public MenuListItemData GetUnitMenuData(int _menuId)
    {
        return getUnitMenuDataList.Find(x => x.menuId == _menuId);
    }

    /// <summary>
    /// Unlike the unit menu, the entries here are not copied, so the returned list holds the
    /// configured objects themselves.
    /// </summary>
    public List<MenuListItemData> getShopMenuDataList
    {
        get { return FilterByRomType(m_shopMenuList); }
    }

    public MenuListItemData GetShopMenuData(int _menuId)
    {
        return getShopMenuDataList.Find(x => x.menuId == _menuId);
    }

    /// <summary>
    /// On Japan builds this drops the single GlobalOnly entry in the default list, and the other
    /// seventeen default entries are marked All.
    /// </summary>
    public List<MenuListItemData> getdebugSystemDataList
    {
        get { return FilterByRomType(m_debugSystemList); }
    }

    /// <summary>
    /// All nine default entries are marked All, so the filter keeps every one of them unless
    /// serialized data changes their flags.
    /// </summary>
    public List<MenuListItemData> getDebugDialogDataList
    {
        get { return FilterByRomType(m_debugDialogList); }
    }

    public List<MenuListItemData> getBeginnerArchivementList
    {
        get
        {
            // The tutorial data is fetched from ExternalData only once; later reads reuse the
            // cached list.
            if (tutorialDatas == null)
            {
                tutorialDatas = SingleObject<ExternalData>.instance.achievementsCategoryDataListOnlyTutorial;
            }
            // Each entry gets its list position as both of its first two arguments, the data's
            // languageTitleId as its text and no icon; with three tutorial items the positions run
            // 0, 1 and 2. No region filter is applied to this list.
            List<MenuListItemData> list = new List<MenuListItemData>();
            int index = 0;
            foreach (ShinobiAchievementsData data in tutorialDatas)
            {
                list.Add(new MenuListItemData(index, index, MenuListItemData.RomType.All, data.languageTitleId, string.Empty));
                index++;
            }
            return list;
        }
    }

    /// <summary>
    /// Every default entry is marked All, so filtering keeps them all unless serialized data
    /// changes the flags. The same holds for getdebugAPITopDataList below.
    /// </summary>
    public List<MenuListItemData> getdebugCharaDataList
    {
        get { return FilterByRomType(m_debugCharaList); }
    }

    public List<MenuListItemData> getdebugAPITopDataList
    {
        get { return FilterByRomType(m_debugAPITopList); }
    }

    public List<MenuListItemData> getOtherMenuDataList
    {
        get
        {
            List<MenuListItemData> list = new List<MenuListItemData>();
            // The region filter runs first, and the consent check is then applied to what is left.
            // If no ExternalData instance exists yet, the && chain stops early and the menuId 18
            // entry stays in the list on global builds.
            foreach (MenuListItemData md in FilterByRomType(m_otherMenuList))
            {
                // GDPR同意が無効な場合はプライバシー設定を表示しない
                if (md.romType == MenuListItemData.RomType.GlobalOnly
                    && md.menuId == 18
                    && SingleObject<ExternalData>.isInstance
                    && !SingleObject<ExternalData>.instance.IsValidGDPRAgreement())
                    continue;
                list.Add(md);
            }
            return list;
        }
    }

    /// <summary>
    /// Because the consent check can remove menuId 18, looking up that id here returns the default
    /// value while IsValidGDPRAgreement reports false.
    /// </summary>
    public MenuListItemData GetOtherMenuData(int _menuId)
    {
        return getOtherMenuDataList.Find(x => x.menuId == _menuId);
    }

    /// <summary>
    /// Entries are returned without copies, and all six defaults are marked All.
    /// </summary>
    public List<MenuListItemData> getFriendMenuDataList
    {
        get { return FilterByRomType(m_friendMenuList); }
    }

    public MenuListItemData GetFriendMenuData(int _menuId)
    {
        return getFriendMenuDataList.Find(x => x.menuId == _menuId);
    }
}
