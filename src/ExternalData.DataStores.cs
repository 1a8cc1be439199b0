/*
 * Part of the ExternalData singleton: one shared store of client state read and written from many
 * screens, covering master data tables, screen-transition parameters, help page selection, PvP and
 * league data, story progress maps and banners. Two reset entry points clear it:
 * DestroyExternalDataInfo does a full reset, and RestartExternalDataInfo does a lighter one. Most
 * getters below walk a chain of singletons and nested objects and fall back to null, an empty
 * string or a default enum when a link is missing. The help lookups build on each other:
 * SetSelectHelpPage stores the request, GetHelpMainData picks the main entry, and
 * GetHelpSubDataList and GetHelpSubData narrow it to a sub entry. Several getters also write state
 * when read, so reading them in logs or watches changes later results.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Utility;
using AssetBundleResource;
using Net;
using System.Linq;

public partial class ExternalData : SingleObject<ExternalData> {

    //--------------------------------------------------------------------------
    //  (ここを変更する時は不具合が起こっていないか全体で精査して下さい)
    //--------------------------------------------------------------------------


    //--------------------------------------------------------------------------
    //  外部データ初期化.
    //--------------------------------------------------------------------------
    public void DestroyExternalDataInfo() {

        // The four Clear helpers empty the general, player, mission and campaign data in that
        // order. RestartExternalDataInfo runs only the first three and skips everything after them
        // in this method.
        ClearExternalData();
        ClearPlayerExternalData();
        ClearMissionExternalData();
        ClearCampaignExternalData();

        // rm looks up the ResourceManager singleton at this moment, so this resets whichever
        // instance is current.
        rm.DestroyResourceDataInfo();
        spriteListCacheClear();

        // A static call on DeployBanner, not a call on one of the banner fields declared below, so
        // it is not tied to any single banner instance.
        DeployBanner.DeleteAllBannerFile();

        // Both groups of maintenance countdown text, normal and grayout, are reset to empty so
        // that no leftover countdown shows after the reset.
        restDayText = String.Empty;
        restHourText = String.Empty;
        restMiniteText = String.Empty;
        restScondText = String.Empty;

        restGrayoutDayText = String.Empty;
        restGrayoutHourText = String.Empty;
        restGrayoutMiniteText = String.Empty;
        restGrayoutScondText = String.Empty;

        // Assigns a new list instead of calling Clear, so code that kept a reference to the old
        // list still sees the old entries.
        mainteFunctionStatusCodeList = new List<StatusCode>();
    }

    /// <summary>
    /// Lighter reset: campaign data, resource data, the sprite cache, banner files, countdown texts
    /// and the maintenance status list all survive it.
    /// </summary>
    public void RestartExternalDataInfo() {

        ClearExternalData();
        ClearPlayerExternalData();
        ClearMissionExternalData();
    }

    /// <summary>
    /// Counts by removing every occurrence and comparing lengths. For example, "a{b}{c}" has length
    /// 7, removing '{' leaves 5, and the result is 2. A null string throws because Length is read
    /// on it.
    /// </summary>
    public static int CountChar(string s, char c) {
        return s.Length - s.Replace(c.ToString(), String.Empty).Length;
    }

    /// <summary>
    /// Returns the smaller of the '{' and '}' counts. Example: "{a}{b" gives 2 left and 1 right, so
    /// the result is 1. Order and nesting are not checked, so "}{" also counts as 1.
    /// </summary>
    public int GetReplaceTagCount(string _text) {
        var leftCount = CountChar(_text,'{');
        var rightCount = CountChar(_text,'}');

        return (leftCount > rightCount) ? rightCount : leftCount;
    }

    /// <summary>
    /// Splits on commas and passes each piece to GetLanguageData. The loop runs from last to first,
    /// but each result is stored at the index of its piece, so output order matches input order.
    /// "a,b" gives two entries, and an empty script gives one entry built from an empty piece.
    /// </summary>
    public string[] GetScriptParams(string _script) { ;
        var splitScript = _script.Split(',');
        var stringScript = new string[splitScript.Length];

        for(int i = stringScript.Length - 1;i >= 0; i--) {
            stringScript[i] = GetLanguageData(splitScript[i]);
        }

        return stringScript;
    }



    //--------------------------------------------------------------------------
    //  TransitModeParamData.
    //--------------------------------------------------------------------------
    public FriendListType friendListType {
        // This and the four properties that follow are plain pass-throughs to their backing
        // fields, with no validation or change notification.
        get { return _friendListType; }
        set { _friendListType = value; }
    }

    public PresentIconType presentIconType {
        get { return _presentIconType; }
        set { _presentIconType = value; }
    }

    public ExternalData.ArenaDeckType arenaDeckType {
        get { return _arenaDeckType; }
        set { _arenaDeckType = value; }
    }

    public TabItemTypeLocation tabItemTypeLocation {
        get { return _tabItemTypeLocation; }
        set { _tabItemTypeLocation = value; }
    }

    public ExternalData.TabItemTypePvPLocation tabItemTypePvPLocation {
        get { return _tabItemTypePvPLocation; }
        set { _tabItemTypePvPLocation = value; }
    }

    public bool isFirstOpenWebview {
        // The getter has a side effect. The first read sets the flag and returns false, and every
        // later read returns true, so only one caller ever sees the false value.
        get {
            if (!_isFirstOpenWebview) {
                _isFirstOpenWebview = true;
                return false;
            }
            return true;
        }
    }



    //--------------------------------------------------------------------------
    //  ヘルプページに飛ぶ際のインデックス設定.
    //--------------------------------------------------------------------------
    public TransitParamHelp _transitParamHelp = new TransitParamHelp();

    /// <summary>
    /// Only stores the request. GetHelpMainData and GetHelpSubData read helpButton_state and the
    /// ids from it each time they run, so call this before them.
    /// </summary>
    public void SetSelectHelpPage(TransitParamHelp _help) {
        _transitParamHelp = _help;
    }

    /// <summary>
    /// Helpメインデータリストの取得.
    /// </summary>
    /// <returns></returns>
    public List<HelpMainDirectory> GetHelpMainDataList() {
        // Walks the full chain and returns null at the first missing link. When found, it returns
        // the stored list itself, so changes made by callers affect the shared help data.
        if (rm == null) {
            return null;
        }

        if (rm.hhdWrapper == null) {
            return null;
        }

        if (rm.hhdWrapper.GetHelpData2 == null) {
            return null;
        }

        if (rm.hhdWrapper.GetHelpData2.m_wrapperData == null) {
            return null;
        }

        if (rm.hhdWrapper.GetHelpData2.m_wrapperData.m_mainDirectory == null) {
            return null;
        }

        return rm.hhdWrapper.GetHelpData2.m_wrapperData.m_mainDirectory;
    }

    /// <summary>
    /// Helpメインデータの取得.
    /// </summary>
    /// <returns></returns>
    public int selectHelpMainIndex = -1;
    /// <summary>
    /// The bounds check runs after the switch may overwrite selectHelpMainIndex with helpMaineId,
    /// so an out-of-range id, or a negative index such as the starting -1 with HelpType.Non,
    /// gives null.
    /// </summary>
    public HelpMainDirectory GetHelpMainData() {
        // Same null chain as GetHelpMainDataList, checked before any index is chosen.
        if (rm == null) {
            return null;
        }

        if (rm.hhdWrapper == null) {
            return null;
        }

        if (rm.hhdWrapper.GetHelpData2 == null) {
            return null;
        }

        if (rm.hhdWrapper.GetHelpData2.m_wrapperData == null) {
            return null;
        }

        if (rm.hhdWrapper.GetHelpData2.m_wrapperData.m_mainDirectory == null) {
            return null;
        }

        // Help and Description both copy helpMaineId into the public field. Non, and any value
        // with no case since there is no default branch, keep the previous index. For example, a
        // Help call with id 2 followed by a Non call still returns entry 2.
        switch (_transitParamHelp.helpButton_state) {
            case TransitModeParamData.HelpType.Non: {
                break;
            }
            case TransitModeParamData.HelpType.Help: {
                selectHelpMainIndex = _transitParamHelp.helpMaineId;
                break;
            }
            case TransitModeParamData.HelpType.Description: {
                selectHelpMainIndex = _transitParamHelp.helpMaineId;
                break;
            }
        }

        if (selectHelpMainIndex < 0 || selectHelpMainIndex >= rm.hhdWrapper.GetHelpData2.m_wrapperData.m_mainDirectory.Count) {
            return null;
        }

        // This indexes with the possibly updated selectHelpMainIndex, checked against the list
        // above.
        return rm.hhdWrapper.GetHelpData2.m_wrapperData.m_mainDirectory[selectHelpMainIndex];
    }

    /// <summary>
    /// Helpサブデータリストの取得.
    /// </summary>
    /// <returns></returns>
    public List<HelpSubDirectory> GetHelpSubDataList() {
        // Goes through GetHelpMainData, so it also updates selectHelpMainIndex as a side effect.
        // The returned m_subDirectory may itself be null, and callers must check for that.
        HelpMainDirectory hhDirectory = GetHelpMainData();
        if (hhDirectory == null) {
            return null;
        }

        return hhDirectory.m_subDirectory;
    }

    /// <summary>
    /// Helpサブデータの取得.
    /// </summary>
    /// <returns></returns>
    public int selectHelpSubIndex = -1;
    /// <summary>
    /// Fetches the sub list first, which selects the main entry, and then selects the sub index
    /// with the same rules as the main index. Example: with Help, main id 1 and sub id 3, the
    /// result is main[1].m_subDirectory[3] when that list has more than three entries.
    /// </summary>
    public HelpSubDirectory GetHelpSubData() {
        List<HelpSubDirectory> selectHelpSubDataList = GetHelpSubDataList();

        // As with the main index, Non keeps whatever selectHelpSubIndex already held, including
        // values written directly to the public field.
        switch (_transitParamHelp.helpButton_state) {
            case TransitModeParamData.HelpType.Non: {
                break;
            }
            case TransitModeParamData.HelpType.Help: {
                selectHelpSubIndex = _transitParamHelp.helpSubId;
                break;
            }
            case TransitModeParamData.HelpType.Description: {
                selectHelpSubIndex = _transitParamHelp.helpSubId;
                break;
            }
        }

        // Both bounds are checked here, so an index of -1 gives null.
        if (selectHelpSubDataList == null || selectHelpSubIndex < 0 || selectHelpSubIndex >= selectHelpSubDataList.Count) {
            return null;
        }

        return selectHelpSubDataList[selectHelpSubIndex];
    }



    //--------------------------------------------------------------------------
    //  詳細説明ページに飛ぶ際のインデックス設定.
    //--------------------------------------------------------------------------
    public int selectDescriptionIndex = -1;



    //--------------------------------------------------------------------------
    //  サポートページURL.
    //--------------------------------------------------------------------------
    public string getSupportURL {
        // nm looks up the NetworkManager singleton on each read. The result is empty until
        // startUpData is set, and url_support is passed through as it is.
        get {
            if (nm.startUpData != null) {
                return nm.startUpData.url_support;
            }
            return String.Empty;
        }
    }

    //--------------------------------------------------------------------------
    //  利用規約URL.
    //--------------------------------------------------------------------------
    public string agreementURL {
        // Empty until playerParamInfo is set. Otherwise the stored URL is passed through without
        // checks.
        get {
            if (playerParamInfo != null) {
                return playerParamInfo.agreementURL;
            }
            return String.Empty;
        }
    }

    //--------------------------------------------------------------------------
    //  プライバシーポリシーURL.
    //--------------------------------------------------------------------------
    public string privacyPolicyURL {
        // Same fallback pattern as agreementURL: empty while playerParamInfo is missing.
        get {
            if (playerParamInfo != null) {
                return playerParamInfo.privacyPolicyURL;
            }
            return String.Empty;
        }
    }

    //--------------------------------------------------------------------------
    //  トランジット移動先情報.
    //--------------------------------------------------------------------------
    public TransitParam transitParam = new TransitParam();

    /// <summary>
    /// transitParam is a public field and can be set to null, so the getters guard against that.
    /// The fallback is the enum member name of SceneList.None as a string.
    /// </summary>
    public string transitParamScene {
        get {
            if (transitParam != null) {
                return transitParam.scene;
            }
            return SceneList.None.ToString();
        }
    }

    /// <summary>
    /// Casts the stored unsigned number back to TransitMode. Nothing checks that it matches a
    /// defined member, so an unknown number passes through as an undefined enum value.
    /// </summary>
    public TransitMode transitParamTo {
        get {
            if (transitParam != null) {
                return (TransitMode)transitParam.to;
            }
            return TransitMode.Transit_NONE;
        }
    }

    /// <summary>
    /// Does nothing when transitParam is null, so the mode is lost without any error.
    /// </summary>
    public void SetTransitParamMode(TransitMode _mode) {
        if (transitParam != null) {
            transitParam.to = (uint)_mode;
        }
    }



    //--------------------------------------------------------------------------
    //  メモリキャッシュクリア.
    //--------------------------------------------------------------------------
    public void MemoryCacheClear() {
        // Empties only the unit and skill caches. gameUnits, teamUnits, albumUnits and every other
        // collection keep their contents.
        units.Clear();
        skills.Clear();
        skillIds.Clear();
    }

    /// <summary>
    /// Empty while userInfo is missing. The key is read fresh from userInfo on every access.
    /// </summary>
    public string getConsumeKey {
        get {
            if (userInfo != null) {
                return userInfo.consumekey;
            }
            return String.Empty;
        }
    }



    //--------------------------------------------------------------------------
    //  マネージャー参照.
    //--------------------------------------------------------------------------
    public ResourceManager rm {
        // Each manager accessor resolves its singleton on every read instead of caching it, so it
        // follows whatever SingleObject<T>.instance holds now. GetHelpMainDataList checks rm for
        // null for that reason.
        get { return SingleObject<ResourceManager>.instance; }
    }

    public UIManager um {
        get { return SingleObject<UIManager>.instance; }
    }

    public ABRManager abrm {
        get { return SingleObject<ABRManager>.instance; }
    }

    public AudioManager am {
        get { return SingleObject<AudioManager>.instance; }
    }

    public NetworkManager nm {
        get { return SingleObject<NetworkManager>.instance; }
    }



    //--------------------------------------------------------------------------
    //  助っ人キャラ.
    //--------------------------------------------------------------------------
    public ulong helperCharaNo {
        // The getter fills a default. When support_chara_no is 0, it writes the current team
        // leader's chara_no into both playerData and _helperCharaNo before returning. Example:
        // stored 0 and leader 1050 give 1050, and 1050 is stored. It returns 0 while userInfo or
        // playerData is missing.
        get {
            if (userInfo != null && userInfo.playerData != null) {
                if (userInfo.playerData.support_chara_no == 0) {
                    _helperCharaNo = userInfo.playerData.support_chara_no = getCurrentTeamLeaderData.chara_no;
                }
                return userInfo.playerData.support_chara_no;
            }
            return 0;
        }
        // Records the old support_chara_no in _helperCharaNo before storing the new value. For
        // example, setting 20 over 10 leaves _helperCharaNo at 10, so isChangeHelperCharaNo
        // reports the change. Nothing is stored while userInfo or playerData is missing.
        set {
            if (userInfo != null && userInfo.playerData != null) {
                _helperCharaNo = userInfo.playerData.support_chara_no;
                userInfo.playerData.support_chara_no = value;
            }
        }
    }

    /// <summary>
    /// True only when userInfo, playerData and u_status are all present.
    /// </summary>
    public bool isPlayerStatusData {
        get {
            return userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null;
        }
    }

    /// <summary>
    /// Reports each change once. C# evaluates _helperCharaNo before calling the getter, and then
    /// syncs _helperCharaNo, so a second read returns false until the setter or the zero default
    /// changes the value again.
    /// </summary>
    public bool isChangeHelperCharaNo {
        get {
            bool isChanged = _helperCharaNo != helperCharaNo;
            if (isChanged) {
                _helperCharaNo = helperCharaNo;
            }
            return isChanged;
        }
    }



    //--------------------------------------------------------------------------
    //  トランジットシーケンスフェーズ.
    //--------------------------------------------------------------------------
    LoadGameDataPhase loadGameDataPhase = LoadGameDataPhase.Start;



    //--------------------------------------------------------------------------
    //  経験値補正値.
    //--------------------------------------------------------------------------
    [System.NonSerialized]
    public int[] totalExps = new int[0];



    //--------------------------------------------------------------------------
    //  キャラデータリスト.
    //--------------------------------------------------------------------------
    [HideInInspector]
    public Dictionary<uint, Unit> units = new Dictionary<uint, Unit>();

    /// <summary>
    /// gameUnits and teamUnits use the same uint-to-Unit shape as units but are separate
    /// dictionaries, and MemoryCacheClear leaves them alone.
    /// </summary>
    [HideInInspector]
    public Dictionary<uint, Unit> gameUnits = new Dictionary<uint, Unit>();

    [HideInInspector]
    public Dictionary<uint, Unit> teamUnits = new Dictionary<uint, Unit>();

    public Dictionary<uint, Unit> albumUnits = new Dictionary<uint, Unit>();

    //--------------------------------------------------------------------------
    //  心絆Lv強化対象リスト.
    //--------------------------------------------------------------------------
    [HideInInspector]
    public List<uint> abilityUpUnits = new List<uint>();



    //--------------------------------------------------------------------------
    //  ユニットへの心絆レベルの降格・昇格.
    //--------------------------------------------------------------------------
    [HideInInspector]
    public List<UnitLeagueData> unitLeagueDataList = new List<UnitLeagueData>();

    public List<TitleCallListData> titleCallDataList = new List<TitleCallListData>();



    //--------------------------------------------------------------------------
    //  エースキャラ.
    //--------------------------------------------------------------------------
    [HideInInspector]
    public List<AssistantCharacter> assistantCharacters = new List<AssistantCharacter>();



    //--------------------------------------------------------------------------
    //  初心者マーク.
    //--------------------------------------------------------------------------
    [HideInInspector]
    public List<BeginnerSignData> beginnerSignDataList = new List<BeginnerSignData>();

    [HideInInspector]
    public CommonParameters beginnerSignCommonParameters = new CommonParameters();



    //--------------------------------------------------------------------------
    //  必殺キャラ.
    //--------------------------------------------------------------------------
    [HideInInspector]
    public List<SpecialAttackData> specialAttackDataList = new List<SpecialAttackData>();



    //--------------------------------------------------------------------------
    //  TransitMode(パラメータ).
    //--------------------------------------------------------------------------
    private List<TransitModeParamData> transitModeDataList = new List<TransitModeParamData>();



    //--------------------------------------------------------------------------
    //  ステージ別の報酬表示の取得.
    //--------------------------------------------------------------------------
    private List<SRoadMapClearReward> sroadMapClearRewardDataList = new List<SRoadMapClearReward>();



    //--------------------------------------------------------------------------
    //  Boss.
    //--------------------------------------------------------------------------
    [HideInInspector]
    public Dictionary<int, BossList> bosses = new Dictionary<int, BossList>();



    /// <summary>
    /// Skill.
    /// </summary>
    [HideInInspector]
    public Dictionary<uint, Skill> skills = new Dictionary<uint, Skill>();

    /// <summary>
    /// Cleared together with skills in MemoryCacheClear, so the id list and the dictionary are
    /// emptied at the same time.
    /// </summary>
    [HideInInspector]
    public List<uint> skillIds = new List<uint>();



    //--------------------------------------------------------------------------
    //  UnitType.
    //--------------------------------------------------------------------------
    private List<UnitTypeData> unitTypeDataList = new List<UnitTypeData>();



    //--------------------------------------------------------------------------
    //  バナー情報.
    //--------------------------------------------------------------------------
    public DeployBanner<uint> banners = new DeployBanner<uint>("normal");
    /// <summary>
    /// Each DeployBanner is constructed with its own label string. The type argument sets the key
    /// type: uint for the normal, home and nekoBaaLimited banners, and string for the event, tower
    /// and league banners.
    /// </summary>
    public DeployBanner<uint> homeBgs = new DeployBanner<uint>("home");
    public DeployBanner<string> eventMissionBanners = new DeployBanner<string>("event");
    public DeployBanner<uint> nekoBaaLimitedBanners = new DeployBanner<uint>("nekoBaaLimited");
    public DeployBanner<string> towerMissionBanners = new DeployBanner<string>("tower");
    public DeployBanner<string> leagueBanners = new DeployBanner<string>("league");


    //--------------------------------------------------------------------------
    //  詳細説明データ.
    //--------------------------------------------------------------------------
    private List<DescriptionData> descriptionDataList = new List<DescriptionData>();
    private List<DescriptionOpenData> descriptionOpenDataList = new List<DescriptionOpenData>();



    //--------------------------------------------------------------------------
    //  メンテ中に押された機能.
    //--------------------------------------------------------------------------
    public List<StatusCode> mainteFunctionStatusCodeList = new List<StatusCode>();

    public List<BoxData> getPresentList = new List<BoxData>();



    //--------------------------------------------------------------------------
    //  お知らせ情報.
    //--------------------------------------------------------------------------
    private List<NewsData> newsDataList = new List<NewsData>();



    //--------------------------------------------------------------------------
    //  GDPRの同意情報.
    //--------------------------------------------------------------------------
    private GDPRData gdprData = new GDPRData();



    //--------------------------------------------------------------------------
    //  メンテ期限の日時.
    //--------------------------------------------------------------------------
    private string restDayText = String.Empty;
    /// <summary>
    /// These four texts hold the parts of the maintenance countdown, and DestroyExternalDataInfo
    /// empties them as a group.
    /// </summary>
    private string restHourText = String.Empty;
    private string restMiniteText = String.Empty;
    private string restScondText = String.Empty;

    /// <summary>
    /// A second, grayout set of the same four parts, reset together with the first set.
    /// </summary>
    private string restGrayoutDayText = String.Empty;
    private string restGrayoutHourText = String.Empty;
    private string restGrayoutMiniteText = String.Empty;
    private string restGrayoutScondText = String.Empty;



    //--------------------------------------------------------------------------
    //  実績情報.
    //--------------------------------------------------------------------------
    public List<ShinobiAchievementsData> achievementsDataList = new List<ShinobiAchievementsData>();
    public List<AchievementsCategoryRankData> achievementsCategoryDataList = new List<AchievementsCategoryRankData>();



    //--------------------------------------------------------------------------
    //  ミッションキャンペーン情報.
    //--------------------------------------------------------------------------
    public Dictionary<UInt32, MissionCampaignData> missionCampaignListData = new Dictionary<UInt32, MissionCampaignData>();
    public Dictionary<UInt32, MissionCampaignData> missionSubCategoryCampaignListData = new Dictionary<UInt32, MissionCampaignData>();

    //--------------------------------------------------------------------------
    //  クエストキャンペーン情報.
    //--------------------------------------------------------------------------
    public Dictionary<UInt32, GrowthCampaignData> growthCampaignListData = new Dictionary<UInt32, GrowthCampaignData>();

    //--------------------------------------------------------------------------
    //  PVP按分キャンペーン情報.
    //--------------------------------------------------------------------------
    public Dictionary<UInt32, PvPCampaignData> pvpCampaignListData = new Dictionary<UInt32, PvPCampaignData>();

    //--------------------------------------------------------------------------
    //  PVP按分キャンペーン情報.
    //--------------------------------------------------------------------------
    public Dictionary<UInt32, RtPvP2CampaignData> rtpvp2CampaignListData = new Dictionary<UInt32, RtPvP2CampaignData>();


    float campaignFPValue  = 1.0f;



    //--------------------------------------------------------------------------
    //  素材にするキャラ一覧.
    //--------------------------------------------------------------------------
    List<SelectUICharaData> _selectMixMaterialCharaList = new List<SelectUICharaData>();



    /// <summary>
    /// paramMode is a separate field from battleMode further down. Both start at Normal, and
    /// nothing here keeps them in step.
    /// </summary>
    public GameConfig.BattleMode paramMode = GameConfig.BattleMode.Normal;



    //--------------------------------------------------------------------------
    //  キャラ更新画面のアニメーション用リスト.
    //--------------------------------------------------------------------------
    public List<UnitIconBase> _unitIconBases = new List<UnitIconBase>();
    public bool _isMemberChangeConnectSkillAnimFlag = true;

    //--------------------------------------------------------------------------
    //  キャラ更新画面のキャラ情報リスト.
    //--------------------------------------------------------------------------
    public List<SelectUICharaData> selectCharaList = new List<SelectUICharaData>();
    public UnitListCategory unitListCategory = UnitListCategory.Chara;



    //----------------------------------------------------------------------------
    //  特攻キャラ管理用.
    //----------------------------------------------------------------------------
    public List<TokkouCharaWithStage> tokkouStageInChara = new List<TokkouCharaWithStage>();
    /// <summary>
    /// Check the element type rather than the name: tokkouStageInChara holds TokkouCharaWithStage,
    /// and tokkouCharaInStage holds TokkouInfoWithDate.
    /// </summary>
    public List<TokkouInfoWithDate> tokkouCharaInStage = new List<TokkouInfoWithDate>();



    //----------------------------------------------------------------------------
    //  連携スキルデータ.
    //----------------------------------------------------------------------------
    private List<ConnectSkill> connectSkillDataList = new List<ConnectSkill>();



    //--------------------------------------------------------------------------
    //  抽選券リスト.
    //--------------------------------------------------------------------------
    private DateTime alert_g_ticket_date = new DateTime();

    private Dictionary<String, EventInfoData> gacha_addtion_event_info = new Dictionary<String, EventInfoData>();



    //--------------------------------------------------------------------------
    //  ドロップ結果リスト.
    //--------------------------------------------------------------------------
    public List<DropResultData> dropResultDataList = new List<DropResultData>();


    // ロード言語.
    public readonly String[] stateTypeRangeLanguegeIds = {
        String.Empty,       // STATETYPE_0          Not.
        "system_828",       // STATETYPE_LEADER     リーダー.
        "system_829",       // STATETYPE_FRIEND     フレンド.
        "system_830",       // STATETYPE_ALL        全員.
        "system_831",       // STATETYPE_SINGLE     単体.
        String.Empty,       // STATETYPE_HP         HP.
        String.Empty,       // STATETYPE_MAXHP      MaxHP.
        String.Empty,       // STATETYPE_SP         SP.
        "system_831",       // STATETYPE_ALLTARGET   全体.
    };

    /// <summary>
    /// Six entries, covering indexes 0 to 5. As in the range table above, index 0 maps to an empty
    /// string, so a lookup for the "Not" value yields no language id. In the range table, index 8
    /// reuses the same id as index 4. readonly fixes only the array reference, so entries can still
    /// be reassigned.
    /// </summary>
    public readonly String[] stateTypeAttributeLanguageId = {
        String.Empty,   // Not.
        "system_823",   // その他.
        "system_824",   // 攻撃種別.
        "system_825",   // 耐性種別.
        "system_826",   // 属性種別.
        "system_827",   // UNITタイプコメント.
    };



    //--------------------------------------------------------------------------
    //  PvP情報.
    //--------------------------------------------------------------------------
    public Dictionary<uint, ArenaList> PvPListDatas = new Dictionary<uint, ArenaList>();

    /// <summary>
    /// These PvP tables share an outer uint key and keep inner dictionaries per key. A missing
    /// outer key has no inner dictionary yet, so it must be created before any inner entry is
    /// added.
    /// </summary>
    public Dictionary<uint, Dictionary<int, int>> PvPPointDatas = new Dictionary<uint, Dictionary<int, int>>();

    public Dictionary<uint, Dictionary<int, ArenaFloorReward>> PvPFloorRewards = new Dictionary<uint, Dictionary<int, ArenaFloorReward>>();

    public Dictionary<uint, Dictionary<int, ArenaRankingReward>> PvPRankingRewards = new Dictionary<uint, Dictionary<int, ArenaRankingReward>>();

    public Dictionary<uint, Dictionary<int, RankingTableData>> PvPRankingTable = new Dictionary<uint, Dictionary<int, RankingTableData>>();


    //--------------------------------------------------------------------------
    //  ソートフィルター用.
    //--------------------------------------------------------------------------
    public InfiniteScrollItemBase.SFState sortFilterState = new InfiniteScrollItemBase.SFState();

    private List<UInt64> currentUseUnits = new List<UInt64>();

    public UInt32 currentTowerTeamNo = 1;


    //--------------------------------------------------------------------------
    //  リーグ用.
    //--------------------------------------------------------------------------
    #region League

    #region String List

    private List<String> bootLanguageStrings = new List<String>();
    private List<String> downloadLanguageStrings = new List<String>();

    #endregion

    #region リーグ情報

    public LeagueBattleReport leagueBattleReport = new LeagueBattleReport();
    public Dictionary<UInt64, int> matchingOpponentPlayerList = new Dictionary<UInt64, int>(); 

    /// <summary>
    /// The RtPvP2 tables from here on are keyed by strings, unlike the uint-keyed PvP tables above.
    /// </summary>
    [HideInInspector]
    public Dictionary<String, RtPvP2OpenData> m_rtpvp_open = new Dictionary<String, RtPvP2OpenData>();

    [HideInInspector]
    public Dictionary<String, RtPvP2Data> u_rtpvp = new Dictionary<String, RtPvP2Data>();

    [HideInInspector]
    public RtPvP2PracticeData u_rtpvpPractice = new RtPvP2PracticeData();

    [HideInInspector]
    public Dictionary<String, RtPvP2LogCurrentData> logListCurrent = new Dictionary<string, RtPvP2LogCurrentData>();
    /// <summary>
    /// Friend-battle logs use the same RtPvP2LogCurrentData value type as logListCurrent but live
    /// in their own dictionary.
    /// </summary>
    [HideInInspector]
    public Dictionary<String, RtPvP2LogCurrentData> logListFriendBattle = new Dictionary<string, RtPvP2LogCurrentData>();
    [HideInInspector]
    public Dictionary<String, RtPvP2LogPastData> logListPast = new Dictionary<string, RtPvP2LogPastData>();
    [HideInInspector]
    public Dictionary<String, RtPvP2RankingData> rRankingTotalList = new Dictionary<string, RtPvP2RankingData>();
    [HideInInspector]
    public Dictionary<String, RtPvP2RankingData> rRankingAroundList = new Dictionary<string, RtPvP2RankingData>();
    [HideInInspector]
    public Dictionary<String, RtPvP2RankingData> rRankingFriendList = new Dictionary<string, RtPvP2RankingData>();
    [HideInInspector]
    public Dictionary<String, RtPvP2RankingData> tRankingTotalList = new Dictionary<string, RtPvP2RankingData>();
    [HideInInspector]
    public Dictionary<String, RtPvP2RankingData> tRankingAroundList = new Dictionary<string, RtPvP2RankingData>();
    /// <summary>
    /// rRankigLogList holds RtPvP2OpenData, the same value type as m_rtpvp_open, while rRankigLog
    /// below holds ranking rows.
    /// </summary>
    [HideInInspector]
    public Dictionary<String, RtPvP2OpenData> rRankigLogList = new Dictionary<string, RtPvP2OpenData>();
    [HideInInspector]
    public Dictionary<String, RtPvP2RankingData> rRankigLog = new Dictionary<string, RtPvP2RankingData>();

    [HideInInspector]
    public WinResultInfoData win_result_info = new WinResultInfoData();

    [HideInInspector]
    public DrawResultInfoData draw_result_info = new DrawResultInfoData();

    [HideInInspector]
    public LoseResultInfoData lose_result_info = new LoseResultInfoData();

    [HideInInspector]
    public List<RTPvPChampCycleData> leagueCycleDatas = new List<RTPvPChampCycleData>();

    [HideInInspector]
    public List<RTPvPChampSeasonData> leagueSeasonDatas = new List<RTPvPChampSeasonData>();

    [HideInInspector]
    public List<RTPvPChampLeagueListData> leagueLeagueDatas = new List<RTPvPChampLeagueListData>();

    [HideInInspector]
    public List<RTPvPChampTitleData> leagueTitleDatas = new List<RTPvPChampTitleData>();

    [HideInInspector]
    public RTPvPChampCPUAsset.RTPvPChampCPUList leagueCPUDataList = new RTPvPChampCPUAsset.RTPvPChampCPUList();

    [HideInInspector]
    public Dictionary<uint, List<RTPvPChampTitleRewardData>> leagueTitleRewardDatas
        = new Dictionary<uint, List<RTPvPChampTitleRewardData>>();

    [HideInInspector]
    public Dictionary<uint, List<RTPvPChampRankingData>> leagueRankingDatas
        = new Dictionary<uint, List<RTPvPChampRankingData>>();

    [HideInInspector]
    public Dictionary<uint, RTPvPChampItemInfo> leagueItemDatas
        = new Dictionary<uint, RTPvPChampItemInfo>();

    [HideInInspector]
    public List<LeagueRecordMatchingInfo> leagueRecordMatchingInfos = new List<LeagueRecordMatchingInfo>();

    [HideInInspector]
    public List<LeagueFriendBattleRecordMatchingInfo> leagueFriendBattleRecordMatchingInfos = new List<LeagueFriendBattleRecordMatchingInfo>();

    [HideInInspector]
    public List<LeagueRecordSeasonInfo> leagueRecordSeasonInfos = new List<LeagueRecordSeasonInfo>();

    [HideInInspector]
    public List<LeagueRankingWorldRecordInfo> leagueRankingWorldRecordInfos = new List<LeagueRankingWorldRecordInfo>();

    [HideInInspector]
    public List<RTPvPChampResultBonusData> leagueResultBonusDatas = new List<RTPvPChampResultBonusData>();

    [HideInInspector]
    public List<RTPvPChampRankingFrameData> leagueRankingFrameDatas = new List<RTPvPChampRankingFrameData>();

    /// <summary>
    /// leagueLeagueTitles maps a uint to a list of uints, and leagueTitleLeagues below maps a uint
    /// to a single uint. They are separate objects, and no member here updates one when the other
    /// changes.
    /// </summary>
    [HideInInspector]
    public Dictionary<uint, List<uint>> leagueLeagueTitles
        = new Dictionary<uint, List<uint>>();

    [HideInInspector]
    public Dictionary<uint, uint> leagueTitleLeagues
        = new Dictionary<uint, uint>();

    #endregion

    #region 特殊ルール

    [HideInInspector]
    public List<RTPvPChamp.ClientRuleData> specialRuleDatas = new List<RTPvPChamp.ClientRuleData>();

    #region TeamSpecialRule

    /// <summary>
    /// 特殊ルールの管理クラス
    /// </summary>
    public List<RTPvPChamp.TeamRuleController> teamSpecialRuleList = new List<RTPvPChamp.TeamRuleController>();

    #endregion

    #endregion

    #region マッチングAPIから取得した情報

    // パーティ情報
    public LeagueTeam myLeagueTeam = new LeagueTeam();
    public LeagueTeam otherLeagueTeam = new LeagueTeam();

    // 対人戦ルーム名
    public String lastFriendBattleRoomName = String.Empty;

    //  対人戦ルーム情報
	//      利用目的
	//          - 「UIManager.roomId」 str型のID
	//          - 「idTextInputField.text」 入力フォームのID
	//          - 「TitleFriendBattleView」の「displayRoomIdText」表示用ID    
    public String friendBattleInputId     = String.Empty;
    public String friendBattleDisplayRoomId = String.Empty;

    // マッチング画面のアッセットデータ
    public RTPvPChampMatching.RTPvPChampMatchingAssetData matchingAssetData
        = new RTPvPChampMatching.RTPvPChampMatchingAssetData();

    #endregion

    // ランキング世界記録 対戦種別＋タイトル名
    public String rankingWorldRecordTitle = String.Empty;

    #endregion

    #region 抽選券

    public List<LotteryTicketData> lotteryTicketDataList = new List<LotteryTicketData>();
    public Dictionary<String, List<LotteryTicketReward>> lotteryTicketRewardList = new Dictionary<string, List<LotteryTicketReward>>();

    #endregion

    public GameConfig.BattleMode battleMode = GameConfig.BattleMode.Normal;

    public Dictionary<uint, MissionClearData> playerMissions = new Dictionary<uint, MissionClearData>();

    /// <summary>
    /// Each progress mode below comes as a pair: a stage map from an int key to a flag, and a
    /// mission map from an int key to an inner int-to-flag map. The inner map must exist before an
    /// entry is added to it.
    /// </summary>
    public Dictionary<int,bool> progressStoryStages = new Dictionary<int, bool>();
    public Dictionary<int, Dictionary<int, bool>> progressStoryMissions = new Dictionary<int, Dictionary<int, bool>>();

    public Dictionary<int, bool> progressSideStoryStages = new Dictionary<int, bool>();
    public Dictionary<int, Dictionary<int, bool>> progressSideStoryMissions = new Dictionary<int, Dictionary<int, bool>>();

    public Dictionary<int, bool> progressSideStoryHardStages = new Dictionary<int, bool>();
    public Dictionary<int, Dictionary<int, bool>> progressSideStoryHardMissions = new Dictionary<int, Dictionary<int, bool>>();

    public Dictionary<int, bool> progressHardStages = new Dictionary<int, bool>();
    public Dictionary<int, Dictionary<int, bool>> progressHardMissions = new Dictionary<int, Dictionary<int, bool>>();

    public Dictionary<int, bool> progressEventStages = new Dictionary<int, bool>();
    public Dictionary<int, Dictionary<int, bool>> progressEventMissions = new Dictionary<int, Dictionary<int, bool>>();

    public Dictionary<int, bool> progressTrialStages = new Dictionary<int, bool>();
    public Dictionary<int, Dictionary<int, bool>> progressTrialMissions = new Dictionary<int, Dictionary<int, bool>>();

    public Dictionary<int, bool> progressSRoadStages = new Dictionary<int, bool>();
    public Dictionary<int, Dictionary<int, bool>> progressSRoadMissions = new Dictionary<int, Dictionary<int, bool>>();

    public Dictionary<uint, DroppedCompleteData> currentDroppedCompleteDatas = new Dictionary<uint, DroppedCompleteData>();
    public List<DropCompleteEventData> currentDropLuckRewards = new List<DropCompleteEventData>();
    /// <summary>
    /// Plain counter starting at 0, kept beside the two drop reward lists rather than derived from
    /// them.
    /// </summary>
    public int currentDropNormalRewardsNum = 0;
    public List<DropCompleteEventData> currentDropCompleteRewards = new List<DropCompleteEventData>();

    public LimitedNekobaaDropData limitedNekobaaDropDatas = new LimitedNekobaaDropData();
    /// <summary>
    /// First-in first-out queue, separate from the single limitedNekobaaDropDatas value above.
    /// Enqueuing does not change that field.
    /// </summary>
    public Queue<LimitedNekobaaDropData> limitedNekobaaDataQueue = new Queue<LimitedNekobaaDropData>();

    public StageInfo stageInfo = new StageInfo();

    public Dictionary<uint, MissionInfo> missionInfoList = new Dictionary<uint, MissionInfo>();

    public MissionStoryData missionStoryData = new MissionStoryData();

    private List<MultiStampData> _multiStampDataList = new List<MultiStampData>();

    private List<GimmickData> _gimmickDataList = new List<GimmickData>();

    public List<DescriptionDisplayData> descriptionDisplayDataList = new List<DescriptionDisplayData>();

    public UnitDropMissionData unitDropMissionData = new UnitDropMissionData();

    public Dictionary<uint, CombinedOnDemandMissionData> onDemandMissionDataList = new Dictionary<uint, CombinedOnDemandMissionData>();

    public Dictionary<uint,List<int>> mapGimmickListData = new Dictionary<uint, List<int>>();

    /// <summary>
    ///  ジュエルの工程リストデータ
    /// </summary>
    public RewardJewelDataList rewardJewelDataList = new RewardJewelDataList();

    /// <summary>
    /// トランジットMODE
    /// </summary>
    [HideInInspector]
    public TransitMode reloadTransitNextPage = TransitMode.Friend_Top;
    /// <summary>
    /// Two separate reload targets with their own defaults, Friend_Top above and Location_Top here,
    /// independent of transitParam.
    /// </summary>
    [HideInInspector]
    public TransitMode reloadLocationTransitNextPage = TransitMode.Location_Top;

    public MultiPlayerListData multi_player_list = new MultiPlayerListData();

    public string mailText = String.Empty;

    #region チュートリアル

    private List<TutorialData> currentTutorialList = new List<TutorialData>();

    #endregion チュートリアル

    #region オープン情報/カレンダー/サーバー日付

    /// <summary>
    /// Thirteen entries with a 0 placeholder at index 0, so month numbers 1 to 12 index directly.
    /// For example, lastDays[1] is 31 and lastDays[2] is 29, which means February always reports 29
    /// days whether or not the year is a leap year.
    /// </summary>
    private readonly int[] lastDays = {
        0,
        31,29,31,30,31,30,31,31,30,31,30,31
    };

    #endregion
}
