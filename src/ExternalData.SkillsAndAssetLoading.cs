/*
 * Answers lookups for helper and assist characters, gasha, banners, descriptions, news, skills and
 * units, and loads that master data from assets handed in by a loader. Getters read server startup
 * data through nm, user state through userInfo and parsed assets through rm. Where a key is
 * missing, most of them return an empty object, a dummy, an empty string or null instead of
 * throwing. Loader methods refill the shared dictionaries that the getters read. The skill loaders
 * build default explanations from units and playerParamInfo, so those should be loaded before the
 * skill lists. The GDPR and rules-text methods combine gdprData or rm.rulesData with the user's
 * saved agreement times, language and country.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Net;

public partial class ExternalData : SingleObject<ExternalData>
{
    /* サポートキャラ */
    public CharaData  getHelperCharaData
    {
        get
        {
            // Owned characters are keyed by the string form of the number, so helperCharaNo 12
            // looks up the key "12". Any exception during the lookup is swallowed and turned into
            // null, so callers must handle null both for a missing user and for a missing key.
            try
            {
                if (userInfo == null || userInfo.playerData == null)
                {
                    return null;
                }
                if (userInfo.playerData.u_chara.ContainsKey(helperCharaNo.ToString()) == true)
                {
                    return userInfo.playerData.u_chara[helperCharaNo.ToString()];
                }
            } catch (System.Exception )
            {
                return null;
            }
            return null;
        }
    }

    //アシストキャラ管理

    /* アシストキャラクターの取得(ステージIdで最、対象の全キャラクターを取得) */
    public List<AssistantCharacter> GetAssistantChara(int _stage_Id)
    {
        // An empty list is returned rather than null, so callers can iterate the result without
        // checking it.
        if (assistantCharacters == null)
        {
            return new List<AssistantCharacter>();
        }

        // FindAll builds a new list, so callers may change the result without touching
        // assistantCharacters.
        return assistantCharacters.FindAll(a => a.stageId == _stage_Id);
    }

    /* フレンドガシャ可能ガシャか */
    public bool IsFriendGashaData(uint _gasha_id)
    {
        try
        {
            // The gasha masters are keyed by the decimal string of the id. Only UnityException is
            // caught here, so any other exception, including one from a null nm.startUpData,
            // reaches the caller.
            return nm.startUpData.m_gasha_friend.ContainsKey(_gasha_id.ToString());
        }
        catch (UnityException)
        {
            return false;
        }
    }

    /* フレンドガシャ取得 */
    public GashaFriendData GetFriendGashaData(uint _gasha_id)
    {
        try
        {
            // A missing id yields a new default GashaFriendData rather than null, so callers that
            // must tell "absent" from "present" should call IsFriendGashaData first.
            if (nm.startUpData.m_gasha_friend.ContainsKey(_gasha_id.ToString()) == false) return new GashaFriendData();
            return nm.startUpData.m_gasha_friend[_gasha_id.ToString()];
        }
        catch (UnityException)
        {
            return new GashaFriendData();
        }
    }

    /* ガシャチケット情報取得か */
    public bool IsTicketGashaData(uint _gasha_id)
    {
        try
        {
            return nm.startUpData.m_gasha_g_ticket.ContainsKey(_gasha_id.ToString());
        }
        catch (UnityException)
        {
            return false;
        }
    }

    /* ガシャチケット取得 */
    public GashaTicketOpenData GetTicketGashaData(uint _gasha_id)
    {
        try
        {
            // Same pattern as the friend gasha lookup: a default GashaTicketOpenData stands in for
            // a missing id.
            if (nm.startUpData.m_gasha_g_ticket.ContainsKey(_gasha_id.ToString()) == false) return new GashaTicketOpenData();
            return nm.startUpData.m_gasha_g_ticket[_gasha_id.ToString()];
        }
        catch (UnityException)
        {
            return new GashaTicketOpenData();
        }
    }

    /* レアガシャ情報があるか */
    public bool IsRareGashaData(uint _gasha_id)
    {
        try
        {
            return nm.startUpData.m_gasha_rare.ContainsKey(_gasha_id.ToString());
        }
        catch (UnityException)
        {
            return false;
        }
    }

    /* レアガシャ情報取得 */
    public GashaRareData GetRareGashaData(uint _gasha_id)
    {
        try
        {
            // A missing id returns a fresh GashaRareData, not a shared entry, so changing it has
            // no effect on the startup data.
            if (nm.startUpData.m_gasha_rare.ContainsKey(_gasha_id.ToString()) == false) return new GashaRareData();
            return nm.startUpData.m_gasha_rare[_gasha_id.ToString()];
        }
        catch (UnityException)
        {
            return new GashaRareData();
        }
    }

    /* レアガシャの初回無料回数を-1 */
    public void deletefirstFreeGashaCount(uint _gasha_id)
    {
        try
        {
            if (nm.startUpData != null)
            {
                // Unlike the getters above, this method checks startUpData for null before using
                // it.
                if (nm.startUpData.m_gasha_rare.ContainsKey(_gasha_id.ToString()) == false) return;

                // The count is only lowered while the free flag is set and the count is above
                // zero, so repeated calls stop at 0. For example, a count of 1 becomes 0 on the
                // first call and stays 0 on the next. The entry is edited in place in the cached
                // startup data, so every later GetRareGashaData call sees the new count.
                if (nm.startUpData.m_gasha_rare[_gasha_id.ToString()].first_free_flag != 0 &&
                    nm.startUpData.m_gasha_rare[_gasha_id.ToString()].first_free_count > 0)
                {
                    nm.startUpData.m_gasha_rare[_gasha_id.ToString()].first_free_count -= 1;
                }
            }
        } catch (UnityException)
        {
        }
    }

    // 画面遷移ModeParamData情報
    public TransitModeParamData GetTransitModeDataList(uint _mode) { return GetTransitModeDataList((TransitMode)_mode); }
    /// <summary>
    /// Returns the first entry whose from equals the mode, or null when none matches. The uint
    /// overload above only casts its argument to TransitMode and forwards it here.
    /// </summary>
    public TransitModeParamData GetTransitModeDataList(TransitMode _tranditMode)
    {
        return transitModeDataList.Find(tranditData => tranditData.from == _tranditMode);
    }

    public EventDemoInfo GetEventDemoInfo(TransitMode _transitMode)
    {
        TransitModeParamData transitModeParamData = GetTransitModeDataList(_transitMode);
        uint demoId = 0;

        // Null is returned unless the entry exists, names a next scene and has a storyDemoId that
        // parses as a uint. For example, "12" gives demoId 12, while "" or "a1" return null.
        if (transitModeParamData == null ||
            string.IsNullOrEmpty(transitModeParamData.playBackModeNextScene) == true ||
            string.IsNullOrEmpty(transitModeParamData.storyDemoId) == true ||
            uint.TryParse(transitModeParamData.storyDemoId, out demoId) == false)
        {
            return null;
        }

        EventDemoInfo eventDemoInfo = new EventDemoInfo();
        eventDemoInfo.demoId = demoId;
        // The demo is also dropped when the next-scene string cannot be turned into jump
        // parameters.
        eventDemoInfo.param = TransitParam.GetSceneJumpParam(transitModeParamData.playBackModeNextScene);

        if (eventDemoInfo.param == null)
        {
            return null;
        }

        return eventDemoInfo;
    }

    public void EventDemoOnFinish(uint _stageId, uint _demoId)
    {
        // The pending demo field is cleared first, then the stage and demo pair is recorded and
        // Save is called, so the play is stored as soon as the demo finishes.
        eventDemoInfo = null;
        userInfo.AddPlayedEventDemo(_stageId, _demoId);
        userInfo.Save();
    }

    // 究極マップクリア報酬ModeParamData情報
    public SRoadMapClearReward GetSRoadMapClearRewardDataList(uint _missionId)
    {
        // Returns the first reward with a matching missionId, or null when there is none.
        return sroadMapClearRewardDataList.Find(mapClearRewardData => mapClearRewardData.missionId == _missionId);
    }



    public int GetSkillIdsIndex(uint id)
    {
        // This is a linear scan. Because SetSkillList sorts skillIds in ascending order, the index
        // found is the id's rank among the loaded skills, and -1 means the id is not loaded.
        for(int i = 0; i < skillIds.Count; i++)
        {
            if(skillIds[i] == id)
            {
                return i;
            }
        }
        return -1;
    }

    //スキルリスト情報
    public Skill GetSkill(uint skillId)
    {
        if(IsExistSkill(skillId) == false)
        {
            // Unknown ids return the shared dummy (id 0, name "???") instead of null, so UI code
            // can always read a name.
            return DummySkill;
        }
        return skills[skillId];
    }

    public bool IsExistSkill(uint skillId)
    {
        return skills.ContainsKey(skillId);
    }

    private Skill DummySkill	// ダミー
    {
        get
        {
            // The dummy is created once and cached in _DummySkill, so every unknown-id call
            // returns the same instance.
            if (this._DummySkill == null)
            {
                Skill dummySkill = new Skill();
                dummySkill.id = 0;
                dummySkill.nameJP = "???";
                this._DummySkill = dummySkill;
            }
            return this._DummySkill;
        }
    }

    //patternスキルリスト情報
    public PassiveSkill GetPassiveSkill(uint passiveSkillId)
    {
        if (passiveSkills.ContainsKey(passiveSkillId) == false)
        {
            return DummyPassiveSkill;
        }
        return passiveSkills[passiveSkillId];
    }

    private PassiveSkill DummyPassiveSkill	// ダミー
    {
        get
        {
            // Unlike DummySkill, each access builds a new PassiveSkill, so one caller's changes to
            // the dummy never reach another caller.
            return new PassiveSkill();
        }
    }

    //patternBuddyスキルリスト情報
    public PassiveSkill GetBuddySkill(uint buddySkillId)
    {
        if (buddySkills.ContainsKey(buddySkillId) == false)
        {
            // A missing buddy skill id returns a new empty PassiveSkill rather than null.
            return DummyBuddySkill;
        }
        return buddySkills[buddySkillId];
    }

    private PassiveSkill DummyBuddySkill	// ダミー
    {
        get
        {
            return new PassiveSkill();
        }
    }

    // Fieldskill情報
    public PassiveSkill GetFieldSkills(uint fieldSkillId)
    {
        if (fieldSkills.ContainsKey(fieldSkillId) == false)
        {
            // Field skills use the PassiveSkill type and the same fallback: a new empty object for
            // an unknown id.
            return DummyFieldSkill;
        }
        return fieldSkills[fieldSkillId];
    }

    private PassiveSkill DummyFieldSkill	// ダミー
    {
        get
        {
            return new PassiveSkill();
        }
    }

    //Abilityスキルリスト情報
    public AbilitySkill GetAbilitySkill(uint abilitySkillId)
    {
        if (abilitySkills.ContainsKey(abilitySkillId) == false)
        {
            // A missing ability id returns a new empty AbilitySkill rather than null.
            return DummyAbilitySkill;
        }
        return abilitySkills[abilitySkillId];
    }

    private AbilitySkill DummyAbilitySkill	// ダミー
    {
        get
        {
            return new AbilitySkill();
        }
    }

     // type表示名情報
    public UnitTypeData GetUnitTypeDataList(uint typeId)
    {
        // Returns the first type entry with the id, or null.
        return unitTypeDataList.Find(data => data.id == typeId);
    }

    // type表示名情報
    public uint[] GetUnitTypeIdList()
    {
        int index = 0;
        uint[] idList = new uint[unitTypeDataList.Count];
        // The ids come out in the list's current order, which is ascending by id once
        // getUnitTypeList has run, because that getter sorts the same list.
        for (index = 0; index < unitTypeDataList.Count; index++)
        {
            idList[index] = unitTypeDataList[index].id;
        }
        return idList;
    }

    public List<UnitTypeData> getUnitTypeList
    {
        get
        {
            // typeList refers to the same list as unitTypeDataList, so this sort reorders the
            // shared field in place, and the field is what gets returned. Ids are cast to int
            // before subtracting, so ids 3 and 10 compare as -7 and 3 sorts first.
            List<UnitTypeData> typeList = unitTypeDataList;
            typeList.Sort
            (
                (x, y) =>
                (int)(x.id) - (int)(y.id)
            );
            return unitTypeDataList;
        }
    }

    //バナー情報取得
    /// <summary>
    /// ボタンに設定されてるバナー情報をリスト取得
    /// </summary>
    /// <param name="_banner_division"></param>
    /// <returns></returns>
    public List<Net.BannerData> GetDivisionBannsers(GameConfig.BannerType _banner_division)
    {
        List<Net.BannerData> list = new List<Net.BannerData>();

        // Every startup banner is scanned, and entries whose banner_division equals the enum's int
        // value are collected in dictionary enumeration order. startUpData and m_banner are not
        // null-checked here, unlike in GetBannerData.
        foreach(Net.BannerData tmp in nm.startUpData.m_banner.Values)
        {
            if(tmp.banner_division  == (int)_banner_division)
            {
                list.Add(tmp);
            }
        }
        return  list;
    }

    /// <summary>
    /// バナー情報取得
    /// </summary>
    /// <param name="_banner_id"></param>
    /// <returns></returns>
    public Net.BannerData GetBannerData(ushort _banner_id)
    {
        // The ushort id is looked up by its string form. Any null along the way, or an unknown id,
        // yields a new empty BannerData instead of null.
        if (nm.startUpData != null &&
            nm.startUpData.m_banner != null &&
            nm.startUpData.m_banner.ContainsKey(_banner_id.ToString()))
        {
            Net.BannerData bannerData = nm.startUpData.m_banner[_banner_id.ToString()];

            return bannerData;
        }

        return new Net.BannerData();
    }

    // 説明文のデータリストをセットする.
    public void SetDescriptionDataList(Dictionary<string, Net.DescriptionData> _dataList)
    {
        // A new list is built from the dictionary's values, so later adds or removes in the source
        // dictionary do not change this list.
        descriptionDataList = new List<Net.DescriptionData>(_dataList.Values);
    }

    // 説明文の表示データリストをセットする.
    public void SetDescriptionOpenDataList(Dictionary<string, Net.DescriptionOpenData> _dataList)
    {
        descriptionOpenDataList = new List<Net.DescriptionOpenData>(_dataList.Values);
    }

    // 説明文のデータ取得.
    public string GetDescriptionDataText(string _id)
    {
        // Returns the text of the first entry whose id matches, or an empty string when there is
        // none.
        Net.DescriptionData foundData = descriptionDataList.Find(
            (descriptionData) => descriptionData.id == _id);

        if (foundData == null)
        {
            return string.Empty;
        }
        return foundData.ls;
    }

    // 説明文を表示できるか取得.
    public bool IsDescriptionOpen(int _id)
    {
        // A missing entry counts as closed. Otherwise visibility depends only on whether the
        // current time falls between op_date and ed_date, as judged by IsOpenDateTime.
        Net.DescriptionOpenData foundData = descriptionOpenDataList.Find(
            (descriptionOpenData) => descriptionOpenData.description_open_id == _id);

        if (foundData == null)
        {
            return false;
        }

        return this.IsOpenDateTime(foundData.op_date, foundData.ed_date);
    }

    public void SetNewsDataList(Dictionary<string, Net.NewsData> _dataList)
    {
        // News entries are copied into a new list from the dictionary values, the same way as the
        // description lists.
        newsDataList = new List<Net.NewsData>(_dataList.Values);
    }

    // ニュースを取得
    public Net.NewsData GetNewsData(uint _pageId)
    {
        // The date window is part of the match, so an expired entry is skipped and a later open
        // entry for the same page can be returned instead.
        Net.NewsData foundNews = newsDataList.Find(
            (newsData) => newsData.page_id == _pageId && IsOpenDateTime(newsData.op_date, newsData.ed_date));

        if (foundNews == null)
        {
            return null;
        }

        return foundNews;
    }

    //news_idを取得(ページIDで判定)
    public ushort GetNewsId(uint _id)
    {
        // This lookup ignores the date window and returns 0 when no entry has the page id.
        Net.NewsData foundNews = newsDataList.Find(
            (newsData) => newsData.page_id == _id);

        if (foundNews == null)
        {
            return 0;
        }

        return foundNews.news_id;
    }

    public bool IsNewsOpen(ushort _id)
    {
        // Finds the entry by news_id and then applies the open and end dates, so an unknown id
        // counts as closed.
        Net.NewsData foundNews = newsDataList.Find(
            (newsData) => newsData.news_id == _id);

        if (foundNews == null)
        {
            return false;
        }

        return this.IsOpenDateTime(foundNews.op_date, foundNews.ed_date);
    }

    public void FreeDownloadBanner()
    {
        // バナー解放
        this.banners.Free();
        // Each downloaded image group is released through its own Free call. Banners and home
        // backgrounds are freed together here.
        this.homeBgs.Free();
        this.eventMissionBanners.Free();
        this.towerMissionBanners.Free();
        this.leagueBanners.Free();
        this.nekoBaaLimitedBanners.Free();
    }

    private void FreeTexture2D<T1>(Dictionary<T1, Texture2D> list)
    {
        foreach (Texture2D tex in list.Values)
        {
            // Unity's bool conversion is false for destroyed objects, so a texture that is already
            // gone is skipped rather than destroyed twice. Clearing the dictionary afterwards
            // drops the dead references.
            if (tex)
            {
                Destroy(tex);
            }
        }

        list.Clear();
    }

    private void FreeByteTexture<T1>(Dictionary<T1, KeyValuePair<byte[], Vector2>> list)
    {
        // Only the dictionary is cleared. The byte arrays have no Unity object to destroy and are
        // left to the garbage collector.
        list.Clear();
    }

    // registGDPRData関連 -------
    public void SetGDPRDataList(Net.GDPRData _data)
    {
        // A clone is stored, so later changes to the object passed in do not affect the stored
        // GDPR settings.
        gdprData = _data.Clone();
    }

    /// <summary>
    /// GDPR認証のチェックを行うか.
    /// </summary>
    public bool IsOpenGDPRAgreement()
    {
        return false;
    }

    /// <summary>
    /// 適正期間かどうか.
    /// </summary>
    public bool IsValidGDPRAgreement()
    {
        // Delegates to gdprData using the current time from TimeUtility.
        return this.gdprData.IsValid(TimeUtility.GetNow());
    }

    /// <summary>
    /// 引数の広告に更新が必要かどうか.
    /// （指定広告の中で１つでも未確認・更新がある場合、true）.
    /// </summary >
    private bool IsUpdateGDPRAgreement()
    {
        return this.IsUpdateGDPRAgreementAdTracking() || this.IsUpdateGDPRAgreementAnalytics();
    }

    /// <summary>
    /// 広告の利用確認.
    /// </summary>
    public bool IsUpdateGDPRAgreementAdTracking()
    {
        // Compares the server's entry for the ad-tracking id with the user's saved last agreement
        // time to decide whether consent must be asked again.
        return this.gdprData.IsUpdate((int)Net.GDPRData.OPENID.AdTracking, this.userInfo.GetGDPRLastAgreementAdTracking());
    }

    /// <summary>
    /// 解析の利用確認.
    /// </summary>
    public bool IsUpdateGDPRAgreementAnalytics()
    {
        return this.gdprData.IsUpdate((int)Net.GDPRData.OPENID.Analytics, this.userInfo.GetGDPRLastAgreementAnalytics());
    }

    /// <summary>
    /// 両方確認.
    /// </summary>
    public bool IsUpdateGDPRAgreementAll()
    {
        // True only when both consents need renewal; the private IsUpdateGDPRAgreement above needs
        // just one.
        return this.IsUpdateGDPRAgreementAdTracking() && this.IsUpdateGDPRAgreementAnalytics();
    }

    // voにTimeStampを格納
    public void SetGDPRAgreement()
    {
        // Each consent that needs renewal gets the server's up_date stored as a Unix time. Save is
        // called once, and only if at least one value changed, so a call when nothing is pending
        // writes nothing.
        bool check = false;

        if (this.IsUpdateGDPRAgreementAdTracking() == true)
        {
            Net.GDPRAgreementUrl url = this.gdprData.GetURLData((int)Net.GDPRData.OPENID.AdTracking);
            this.userInfo.SetGDPRAgreementAdTracking(TimeUtility.GetUnixTime(url.up_date));
            check = true;
        }

        if (this.IsUpdateGDPRAgreementAnalytics() == true)
        {
            Net.GDPRAgreementUrl url = this.gdprData.GetURLData((int)Net.GDPRData.OPENID.Analytics);
            this.userInfo.SetGDPRAgreementAnalytics(TimeUtility.GetUnixTime(url.up_date));
            check = true;
        }

        if (check == true)
        {
            this.userInfo.Save();
        }
    }

    public string GetGDPRSummaryURL()
    {
        return this.gdprData.summary_url;
    }

    public string GetGDPRConfirmURL(int openId)
    {
        // A null URL entry for the id gives an empty string instead of throwing.
        Net.GDPRAgreementUrl url = this.gdprData.GetURLData(openId);

        if (url != null)
        {
            return url.url;
        }

        return string.Empty;
    }

    public string GetGDPRPrivacyOptionsURL()
    {
        return this.gdprData.optout_url;
    }

    public void ResetGDPRLastAgreement()
    {
        // Nothing happens without a user. Otherwise the saved agreement times are reset through
        // the debug reset method and saved, so both consents will be asked for again.
        if (this.userInfo != null)
        {
            this.userInfo.DebugResetGDPRLastAgreement();
            this.userInfo.Save();
        }
    }

    public bool IsGDPRMultiTracking()
    {
        return (this.GetGDPRTrackingNum() > 1);
    }

    public int GetGDPRTrackingNum()
    {
        // The count ranges from 0 to 2, one for each consent that needs renewal;
        // IsGDPRMultiTracking is true only when it is 2.
        int count = 0;

        if (this.IsUpdateGDPRAgreementAdTracking() == true)
        {
            count++;
        }

        if (this.IsUpdateGDPRAgreementAnalytics() == true)
        {
            count++;
        }

        return count;
    }
    // GDPR関連 end -------

    // In-App First Battle.
    public bool IsInAppFirstBattle
    {
        get
        {
            // Without a user the game treats this as the first battle. With a user but no player
            // data, it returns false. Otherwise it stays true until first_play_flag is set.
            if (this.userInfo == null)
            {
                return true;
            }
            return (this.userInfo.playerData != null) ? this.userInfo.playerData.first_play_flag == false : false;
        }
    }

    public bool IsReloadAssetBundleFirst { get { return this.isReloadAssetBundleFirst; } set { this.isReloadAssetBundleFirst = value; } }
    public bool IsBootReloadInAppResource { get { return this.isBootReloadInAppResource; } set { this.isBootReloadInAppResource = value; } }

    public void SetInAppFirstBattleClear()
    {
        // userInfo and its playerData must already exist; the flag is set and then saved right
        // away so the first battle is not offered again.
        this.userInfo.playerData.first_play_flag = true;
        this.userInfo.Save();
    }

    public bool isBattleCharaDetail
    {
        get;
        set;
    }

    public bool enableSumiLine
    {
        get;
        set;
    }

    //特殊マップオブジェクトの警告表示
    public bool enableWarningMapObj
    {
        get;
        set;
    }

    private bool IsLoadGameDataPhase(LoadGameDataPhase phase)
    {
        // Compares against the current phase stored in loadGameDataPhase.
        return (this.loadGameDataPhase == phase);
    }

    //リストの配列を渡す
    public static List<string> getSSUnitSpriteList { get { return ssUnitSpriteList.GetList(); } }
    /// <summary>
    /// These static getters expose the shared sprite, motion, texture and effect name lists through
    /// GetList and need no instance.
    /// </summary>
    public static List<string> getSSUnitMotionList { get { return ssUnitMotionList.GetList(); } }
    public static List<string> getSSUnitTextureList { get { return ssUnitTextureList.GetList(); } }
    public static List<string> getSSEffectList{ get { return ssEffectList.GetList(); } }
    public static List<string> getSSCutInTextureList{ get { return ssCutInTextureList.GetList(); } }
    public static List<string> getSSBgSpriteList { get { return ssBgSpriteList.GetList(); } }
    public static List<string> getSSGimmickSpriteList{ get { return ssGimmickSpriteList.GetList(); } }

    /// <summary>
    /// リストクリア
    /// </summary>
    public void ClearCacheSpriteList()
    {
        spriteListCacheClear();
    }

    private static void spriteListCacheClear()
    {
        // All seven static name-list caches are cleared together, so lists from an earlier load do
        // not carry over.
        ssUnitSpriteList.CacheClear();
        ssUnitMotionList.CacheClear();
        ssUnitTextureList.CacheClear();
        ssEffectList.CacheClear();
        ssCutInTextureList.CacheClear();
        ssBgSpriteList.CacheClear();
        ssGimmickSpriteList.CacheClear();
    }

    // constructor
    protected void Awake()
    {
        // Load is an instance method, so a blank UserInfo is built first and then replaced by
        // whatever Load returns. playerParamInfo starts empty until SetPlayerParamInfo provides an
        // asset.
        this.userInfo = new UserInfo();
        this.userInfo = this.userInfo.Load();
        this.playerParamInfo = new PlayerParamInfo();
    }

    private Unit DummyUnit
    {
        get
        {
            // Created once and cached in _DummyUnit with id 0, like DummySkill.
            if (this._DummyUnit == null)
            {
                Unit dummyUnit = new Unit();
                dummyUnit.id = 0;
                this._DummyUnit = dummyUnit;
            }
            return this._DummyUnit;
        }
    }

    public void ClearListInBoot()
    {
    }

    public void ClearListInDownload()
    {
        ///*一部リスト情報クリア*/
        this.units.Clear();
        this.missionInfoList.Clear();
        this.ClearLeagueExternalDataChangeSeason();
        
        rm.ClearStoryTextureList();

        // ダウンロード画面で開放.
        rm.ClearTempTextrueList();
        // The download screen also unloads all UX textures and sprites held by rm.
        rm.UnloadAllUxTextures();
        rm.UnloadAllUxSprites();
    }

    // setter
    public void SetRules(Object asset){
        // Parsed rules replace rm.rulesData; the text getters below read from it.
        rm.rulesData = rm.LoadRules(asset);
    }

    //約款データ取得
    public string GetAgreementData(){
        if (userInfo == null)
        {
            return string.Empty;
        }

        string language;
        // The stored language number is cast to the UILabel.Language enum, and the enum's name is
        // the language key passed to GetTextData.
        UILabel.Language lang = (UILabel.Language)userInfo.language;
        language = lang.ToString();

        if (rm.rulesData == null || rm.rulesData.agreementData == null)
        {
            return string.Empty;
        }

		// The lookup uses the user's country code, the device type and the language name.
		string text = rm.rulesData.agreementData.GetTextData(userInfo.country_code, DeviceOptions.GetDeviceType (), language);

        // An empty result or the literal "NO DATA" triggers one retry with "CA" and English. The
        // retry result is returned even if it is empty too.
        if (string.IsNullOrEmpty(text) == true || text == "NO DATA")
        {
            text = rm.rulesData.agreementData.GetTextData("CA", DeviceOptions.GetDeviceType(), UILabel.Language.en.ToString());
        }

        return text;
    }

    //取扱説明データ取得
    public string GetQuotientData()
    {
        // Same flow as the agreement text, but it reads quotientData.
        if (userInfo == null)
        {
            return string.Empty;
        }

        string language;
        UILabel.Language lang = (UILabel.Language)userInfo.language;
        language = lang.ToString();

        if (rm.rulesData == null || rm.rulesData.quotientData == null)
        {
            return string.Empty;
        }

		string text = rm.rulesData.quotientData.GetTextData(userInfo.country_code, DeviceOptions.GetDeviceType (), language);

        if (string.IsNullOrEmpty(text) == true || text == "NO DATA")
        {
            text = rm.rulesData.quotientData.GetTextData("CA", DeviceOptions.GetDeviceType(), UILabel.Language.en.ToString());
        }

        return text;
    }

    //決済取引関連▼データ取得
	public string GetSettlementData() {
		// Same flow again, reading settlementData. It returns an empty string when there is no
		// user or no rules data.
		if (userInfo == null) {
			return string.Empty;
		}
		
		string language;
		UILabel.Language lang = (UILabel.Language)userInfo.language;
		language = lang.ToString();
		
		if (rm.rulesData == null || rm.rulesData.settlementData == null) {
			return string.Empty;
		}
		
		string text = rm.rulesData.settlementData.GetTextData(userInfo.country_code, DeviceOptions.GetDeviceType (), language);
		
		if (string.IsNullOrEmpty(text) == true || text == "NO DATA") {
			text = rm.rulesData.settlementData.GetTextData("CA", DeviceOptions.GetDeviceType (), UILabel.Language.en.ToString());
		}
		
		return text;
	}

    //プライバシーポリシーデータ取得
    public string GetPrivacyPolicyData()
    {
        if (userInfo == null)
        {
            return string.Empty;
        }

        string language;
        UILabel.Language lang = (UILabel.Language)userInfo.language;
        language = lang.ToString();

        // Privacy policy text, with the same "CA" and English retry when the first result is empty
        // or "NO DATA".
        if (rm.rulesData == null || rm.rulesData.privacyPolicyData == null)
        {
            return string.Empty;
        }

		string text = rm.rulesData.privacyPolicyData.GetTextData(userInfo.country_code, DeviceOptions.GetDeviceType (), language);

		if (string.IsNullOrEmpty(text) == true || text == "NO DATA") {
			text = rm.rulesData.privacyPolicyData.GetTextData("CA", DeviceOptions.GetDeviceType (), UILabel.Language.en.ToString());
		}
        return text;
    }

    //権利表記データ取得
    public string GetRightsExpressionData()
    {
        if (userInfo == null)
        {
            return string.Empty;
        }

        string language;
        UILabel.Language lang = (UILabel.Language)userInfo.language;
        language = lang.ToString();

        if (rm.rulesData == null || rm.rulesData.rightsExpressionData == null)
        {
            return string.Empty;
        }

		string text = rm.rulesData.rightsExpressionData.GetTextData(userInfo.country_code, DeviceOptions.GetDeviceType (), language);

        // Here the retry keeps the user's own language rather than switching to English.
        if (string.IsNullOrEmpty(text) == true || text == "NO DATA")
        {
            text = rm.rulesData.rightsExpressionData.GetTextData("CA", DeviceOptions.GetDeviceType(), language);
        }

        return text;
    }

    //決済通貨データ取得
    public string GetCurrencyData()
    {
        if (userInfo == null)
        {
            return string.Empty;
        }

        string language;
        UILabel.Language lang = (UILabel.Language)userInfo.language;
        language = lang.ToString();

        if (rm.rulesData == null || rm.rulesData.currencyData == null)
        {
            return string.Empty;
        }

		string text = rm.rulesData.currencyData.GetTextData(userInfo.country_code, DeviceOptions.GetDeviceType (), language);

		// Currency text follows the agreement flow, including the English retry.
		if (string.IsNullOrEmpty(text) == true || text == "NO DATA") {
			text = rm.rulesData.currencyData.GetTextData("CA", DeviceOptions.GetDeviceType (), UILabel.Language.en.ToString());
		}

		return text;
	}
	//決済取引関連▲

    //プレイヤーパラメータ
    public void SetPlayerParamInfo(Object asset)
    {
        // Replaces the player parameters that the skill loaders read when they build default
        // explanations.
        playerParamInfo = rm.LoadPlayerParam(asset);
    }

    //言語情報
    public void SetLanguageString(Object asset, bool _useBin = false)
    {
        rm.LoadLanguageString(asset, _useBin);
    }

    //言語情報リスト読み込み
    public void SetCountryList()
    {
        rm.LoadCountryList();
    }

    //言語フォントリセット
    public void ResetLanguageFont()
    {
        rm.ResetLanguageFontList();
    }
    public void SetLanguageFont(Object asset)
    {
        // The as cast gives null when the asset is not a Font, and that null is passed on as the
        // main font.
        Font font = asset as Font;
        rm.SetLanguageFontType(UILabel.LanguageFontType.MainFont, font);
    }
    public void SetLanguageSubFont(Object asset)
    {
        Font font = asset as Font;
        rm.SetLanguageFontType(UILabel.LanguageFontType.SubFont, font);
    }

    //オーディオデータ
    public void SetAudioBGM(Object asset)
    {
        // A non-AudioClip asset reaches AddBGM as null through the as cast.
        am.AddBGM(asset as AudioClip);
    }
    public void SetAudioSE(Object asset)
    {
        am.AddSE(asset as AudioClip);
    }

    //CriAudioデータ
    public void SetCriMovie(Object asset)
    {
        CriMovieManager.DeployUsm( asset );
    }
    public void SetCriAudio(Object asset)
    {
        // The checks look for the extension anywhere in the asset name, not only at the end. They
        // are independent, so a name containing more than one extension is deployed once for each.
        if (asset.name.Contains (".acf")) {
			CriAudioManager.DeployAcf(asset);
		}
		
		if (asset.name.Contains (".acb")) {
			CriAudioManager.DeployAcb(asset);
		}
		
		if (asset.name.Contains (".awb")) {
			CriAudioManager.DeployAwb(asset);
		}
	}

    public void SetInAppCriAudio(Object asset)
    {
        // Same extension routing as SetCriAudio, sent to the in-app deploy methods instead.
        if (asset.name.Contains(".acf"))
        {
            CriAudioManager.DeployInAppAcf(asset);
        }

        if (asset.name.Contains(".acb"))
        {
            CriAudioManager.DeployInAppAcb(asset);
        }

        if (asset.name.Contains(".awb"))
        {
            CriAudioManager.DeployInAppAwb(asset);
        }
    }

    public void CheckAtlasTextureCRC(Object asset)
    {
    }

    // スプライトアトラスデータ
    public void SetAtlasSpriteList(Object asset)
    {
        // The atlas data is parsed by rm and then stored back on rm.
        rm.SetAtlasSpriteDatas(rm.LoadAtlasSpriteDatas(asset));
    }

    // 台詞データ
    public void SetTitleCallDataList(List<TitleCallListData> datas)
    {
        titleCallDataList = datas;
    }
    public void SetTitleCallDataList(Object asset)
    {
        // The asset is parsed into a list, and the list overload stores that list as is.
        SetTitleCallDataList(rm.LoadTitleCallListDataList(asset));
    }

    // キャラ情報
    public void SetUnitList(Object asset, bool _useBin = false)
    {
        List<Unit> unitList = rm.LoadUnit(asset, _useBin);

        // The four derived collections are rebuilt from scratch, but units is not cleared here, so
        // an id already present keeps its earlier entry.
        this.gameUnits.Clear();
        this.teamUnits.Clear();
        this.albumUnits.Clear();
        this.abilityUpUnits.Clear();

        this.unitCount = 0;

        foreach (Unit unit in unitList)
        {
            // Disabled rows are skipped entirely and do not count toward unitCount.
            if (unit.enabled == false)
            {
                continue;
            }

            Unit copyUnit = unit.CloneInitialize();

            // Each enabled row is counted, even one whose id is already present.
            this.unitCount += 1;

            if (this.units.ContainsKey(copyUnit.id) == false)
            {
                this.units.Add(copyUnit.id, copyUnit);
            }

            if (this.gameUnits.ContainsKey(copyUnit.id) == false)
            {
                this.gameUnits.Add(copyUnit.id, copyUnit);
            }

            // Team units need a nonzero albumId and a type3 of 0.
            if (this.teamUnits.ContainsKey(copyUnit.id) == false && copyUnit.albumId != 0 && copyUnit.type3 == 0)
            {
                this.teamUnits.Add(copyUnit.id, copyUnit);
            }

            if (copyUnit.albumId > 0)
            {
                // Each album keeps its lowest unit id. For example, units 105 and then 102 in
                // album 7 leave 102, while 102 and then 105 also leave 102.
                if (this.albumUnits.ContainsKey(copyUnit.albumId) == true)
                {
                    if (this.albumUnits[copyUnit.albumId].id > copyUnit.id)
                    {
                        this.albumUnits[copyUnit.albumId] = copyUnit;
                    }
                }
                else
                {
                    this.albumUnits.Add(copyUnit.albumId, copyUnit);
                }
            }

            // Units whose type3 is 95 are collected by id in abilityUpUnits.
            if (copyUnit.type3 == 95)
            {
                this.abilityUpUnits.Add(copyUnit.id);
            }
        }
    }

    public void SetUnitList(Object asset, bool _useBin, System.Action finished)
    {
        // Same population logic as the overload above, but run inside the loader's callback.
        // finished is called only after every unit has been added.
        this.rm.LoadUnit(asset, _useBin, delegate(List<Unit> _units) 
        {
            this.gameUnits.Clear();
            this.teamUnits.Clear();
            this.albumUnits.Clear();
            this.abilityUpUnits.Clear();

            this.unitCount = 0;

            foreach (Unit unit in _units)
            {
                if (unit.enabled == false)
                {
                    continue;
                }

                Unit copyUnit = unit.CloneInitialize();

                this.unitCount += 1;

                if (this.units.ContainsKey(copyUnit.id) == false)
                {
                    this.units.Add(copyUnit.id, copyUnit);
                }

                if (this.gameUnits.ContainsKey(copyUnit.id) == false)
                {
                    this.gameUnits.Add(copyUnit.id, copyUnit);
                }

                if (this.teamUnits.ContainsKey(copyUnit.id) == false && copyUnit.albumId != 0 && copyUnit.type3 == 0)
                {
                    this.teamUnits.Add(copyUnit.id, copyUnit);
                }

                if (copyUnit.albumId > 0)
                {
                    if (this.albumUnits.ContainsKey(copyUnit.albumId) == true)
                    {
                        if (this.albumUnits[copyUnit.albumId].id > copyUnit.id)
                        {
                            this.albumUnits[copyUnit.albumId] = copyUnit;
                        }
                    }
                    else
                    {
                        this.albumUnits.Add(copyUnit.albumId, copyUnit);
                    }
                }

                if (copyUnit.type3 == 95)
                {
                    this.abilityUpUnits.Add(copyUnit.id);
                }
            }

            finished();
        });
    }

    
    // ボス情報
    public void SetEnemyUnitList(Object asset, bool _useBin = false)
    {
        // Enemy units go into the same units dictionary as player units and are added only when
        // their id is new, so a unit loaded earlier with the same id stays. units is not cleared
        // first.
        List<Unit> unitList = rm.LoadEnemy(asset, _useBin);
        this.unitCount = 0;
        foreach (Unit unit in unitList)
        {
            if (unit.enabled == false)
            {
                continue;
            }
            
            if (units.ContainsKey(unit.id) == false)
            {
                units.Add(unit.id, unit.CloneInitialize());
            }
        }
    }

    public void SetEnemyUnitList(Object asset, bool _useBin, System.Action finished)
    {
        // Callback form of the enemy loader, calling finished after the units are added.
        this.rm.LoadEnemy(asset, _useBin, delegate(List<Unit> _units) 
        {
            this.unitCount = 0;
            foreach (Unit unit in _units)
            {
                if (unit.enabled == false)
                {
                    continue;
                }
            
                if (units.ContainsKey(unit.id) == false)
                {
                    units.Add(unit.id, unit.CloneInitialize());
                }
            }

            finished();
        });
    }

    public void SetBossList(Object asset)
    {
        List<BossList> bossList = rm.LoadBossList(asset);
        // bosses is cleared first; for a repeated bossId the first row wins.
        this.bosses.Clear();

        foreach (BossList boss in bossList)
        {
            if (bosses.ContainsKey(boss.bossId) == false)
            {
                bosses.Add(boss.bossId, boss);
            }
        }
    }

    public void SetSkillList(Object asset, bool _useBin = false)
    {
        // For a repeated skill id the first row is kept. skillIds holds the same ids, and after
        // the sort it is in ascending order, which GetSkillIdsIndex relies on.
        List<Skill> skillList = rm.LoadSkillList(asset, _useBin);
        skills.Clear();
        skillIds.Clear();
        foreach (Skill skill in skillList)
        {
            if(skills.ContainsKey(skill.id) == false)
            {
                skills.Add(skill.id, skill);
                skillIds.Add(skill.id);
            }
        }
        skillIds.Sort();
    }

    public void SetAbilityList(Object asset, bool _useBin = false)
    {
        List<AbilitySkill> abilitySkillList = rm.LoadAbilitySkillList(asset, _useBin);
        // A new dictionary replaces the old one, so code still holding the previous dictionary
        // keeps the old skills.
        abilitySkills = new Dictionary<uint, AbilitySkill>();

        foreach (AbilitySkill abilitySkill in abilitySkillList)
        {
            AbilitySkill packedSkill = abilitySkill.Clone();
            if (packedSkill.explanation == string.Empty)
            {
                // Only an explanation that is exactly empty gets a default one, built from the
                // skill's script and state values, playerParamInfo and the current units. The
                // player parameters and units must therefore be loaded before this list. For a
                // repeated id, the first clone is kept.
                packedSkill.explanation = AbilitySkill.GetAbilitySkillDefaultExplanation(packedSkill.script, packedSkill.secondScript, packedSkill.state, packedSkill.stateParam, packedSkill.stateParam2, packedSkill.limited, playerParamInfo, units);
            }

            if (abilitySkills.ContainsKey(packedSkill.id) == false)
            {
                abilitySkills.Add(packedSkill.id, packedSkill);
            }
        }
    }


    public void SetPassiveSkillList(Object asset, bool _useBin = false)
    {
        List<PassiveSkill> passiveSkillList = rm.LoadPassiveSkillList(asset, _useBin);
        passiveSkills = new Dictionary<uint, PassiveSkill>();

        foreach (PassiveSkill passiveSkill in passiveSkillList)
        {
            PassiveSkill packedSkill = passiveSkill.Clone();
            if (packedSkill.explanation == string.Empty)
            {
                // Passive skills follow the ability pattern: each is cloned, gets a default
                // explanation when empty, and the first entry per id wins.
                packedSkill.explanation = PassiveSkill.GetPassiveSkillDefaultExplanation(packedSkill.script, packedSkill.state, packedSkill.stateParam, packedSkill.stateParam2, packedSkill.limited, playerParamInfo, units);
            }

			if(passiveSkills.ContainsKey(packedSkill.id) == false){
                passiveSkills.Add(packedSkill.id, packedSkill);
            }
        }
    }


    public void SetBuddySkillList(Object asset, bool _useBin = false)
    {
        List<PassiveSkill> buddySkillList = rm.LoadBuddySkillList(asset, _useBin);
        buddySkills = new Dictionary<uint, PassiveSkill>();

        foreach (PassiveSkill buddySkill in buddySkillList)
        {
            PassiveSkill packedSkill = buddySkill.Clone();

            if (packedSkill.explanation == string.Empty)
            {
                // Buddy skills use the same passive explanation generator, so they also depend on
                // playerParamInfo and units being loaded first.
                packedSkill.explanation = PassiveSkill.GetPassiveSkillDefaultExplanation(packedSkill.script, packedSkill.state, packedSkill.stateParam, packedSkill.stateParam2, packedSkill.limited, playerParamInfo, units);
            }

			if(buddySkills.ContainsKey(packedSkill.id) == false){
                buddySkills.Add(packedSkill.id, packedSkill);
            }
        }
    }

    public void SetFieldSkillList(Object asset, bool _useBin = false)
    {
        List<PassiveSkill> fieldSkillList = rm.LoadFieldSkillList(asset, _useBin);
        fieldSkills = new Dictionary<uint, PassiveSkill>();

        foreach (PassiveSkill fieldSkill in fieldSkillList)
        {
            PassiveSkill packedSkill = fieldSkill.Clone();
            if (packedSkill.explanation == string.Empty)
            {
                // Field skills are built the same way as passive skills and stored in a fresh
                // fieldSkills dictionary.
                packedSkill.explanation = PassiveSkill.GetPassiveSkillDefaultExplanation(packedSkill.script, packedSkill.state, packedSkill.stateParam, packedSkill.stateParam2, packedSkill.limited, playerParamInfo, units);
            }

			if(fieldSkills.ContainsKey(packedSkill.id) == false){
                fieldSkills.Add(packedSkill.id, packedSkill);
            }
        }
    }
}
