/*
 * Sets up an in-app game session from asset bundles shipped in the app's streaming assets, and can
 * put the player's own data back afterwards. LoadFirstPlayMasterData matches each bundle in the
 * network manager's list against known master-data path patterns. Over several frames it queues a
 * LoadParam with a setter callback for each match, then hands the queue to an ABRLoad. Update
 * polls the cache check first, then the load, and runs the stored callback once loading ends.
 * SetInAppGameData, then SetUpInAppGame, swaps stage, mission, team and character data in
 * ExternalData for the in-app values, keeping the main team and characters so
 * RevertMasterAssetBundleList can restore them. LoadCRCList, LoadAssetBundleList and
 * LoadLocalDataList read the bundled lists and copy each bundle into the cache one at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AssetBundleResource;
using Net;
using UnityEngine;
using UnityEngine.Networking;
using UserCaching;
using Resources = UnityEngine.Resources;
using Screen = UnityEngine.Screen;
using Behaviour = UnityEngine.Behaviour;
using Component = UnityEngine.Component;
using CharaTeamMissionData = Net.CharaTeamMissionData;

public class InAppGameManager : SingleObject<InAppGameManager>
{
    /// <summary>
    /// JSON list of per-bundle cache entries (URL, CRC and hash), read by both LoadCRCList
    /// overloads and parsed into inAppGameCaches.
    /// </summary>
    static string CRCListFileName = "assetbundlelist_param.json";
    /// <summary>
    /// Path of the language-specific list bundle under the platform folder; {0} is ed.language as
    /// text.
    /// </summary>
    static string LoadListFilePathFormat = "assetbundlelistbin/assetbundlelist_{0}.bytes";
    /// <summary>
    /// Name of the TextAsset loaded from inside that bundle, formatted with the same language text.
    /// </summary>
    static string LoadListFileNameFormat = "assetbundlelist_{0}.bytes";

    /// <summary>
    /// Real-time budget in seconds per frame for building the load queue: with 0.02,
    /// SetFirstPlayDataLoadListTask waits a frame once more than 20 ms have passed since its slice
    /// began.
    /// </summary>
    private const float DATALOAD_LIST_TASK_PROC_TIME	    = 0.02f;

    private WWW _www = null;
    public WWW www  { get { return _www; } set { _www = value; } }

    private UnityWebRequest _request = null;
    public UnityWebRequest Request	{ get { return _request; } set { _request = value; } }

    /// <summary>
    /// Queue walked by LoadFinishCallback: the finished entry is removed and the new head, if any,
    /// is loaded next.
    /// </summary>
    private List<AssetBundleAssetData> loadList = new List<AssetBundleAssetData>();

    /// <summary>
    /// Cache entries parsed from the CRC list JSON; CreateCacheList uses them to replace CRC and
    /// hash per bundle path.
    /// </summary>
    private AssetBundleCaches inAppGameCaches = new AssetBundleCaches();

    /// <summary>
    /// Bundle list from the language-specific list file, cleared and rebuilt by each
    /// LoadAssetBundleList call.
    /// </summary>
    private List<AssetBundleAssetData> inAppGameAssetBundles = new List<AssetBundleAssetData>();

    private InAppGameData inAppGameData;

    private ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

    private NetworkManager nm { get { return SingleObject<NetworkManager>.instance; } }
    /// <summary>
    /// Cache check over the bundles selected by TrimCacheCheckAssetBundle; it is driven from Update
    /// through ABRCacheChecUpdate.
    /// </summary>
    private ABRCache cache = new ABRCache();
    /// <summary>
    /// While true, Update polls only the cache check, so the ABRLoad below makes no progress until
    /// the check has finished.
    /// </summary>
    private bool isABRCacheCheck = false;
    /// <summary>
    /// Path word groups passed to ABRManager.IsContainedAssetBundlePath; a bundle matching any one
    /// group is sent to the cache check.
    /// </summary>
    private List<List<string>> cacheParams = new List<List<string>>()
    {
        new List<string>() { "battleatlas" },
        new List<string>() { "thumbnaillist" },
        new List<string>() { "uxsprite/system" },
    };

    // ダウンロードリスト用ロード
    private ABRLoad load = new ABRLoad();
    /// <summary>
    /// Set once the queue has been handed to load; cleared when load.Update reports that it is
    /// done.
    /// </summary>
    private bool isABRLoad = false;
    /// <summary>
    /// Set by LoadFirstPlayMasterData; run once and cleared when the load ends.
    /// </summary>
    private Action loadCallback = null;
    /// <summary>
    /// Bundle-and-setter pairs added by AddLoadParam and passed as a whole to load.Load.
    /// </summary>
    private List<LoadParam> loadParams = new List<LoadParam>();

	private void Start()
	{
	}

	private void Update()
	{
        // Nothing to poll until LoadFirstPlayMasterData has started a cache check or a load.
        if (!isABRCacheCheck && !isABRLoad) return;

        // The cache check takes priority: the load is polled only in frames where no check is
        // running.
        if (isABRCacheCheck)
        {
            ABRCacheChecUpdate();
        }
        else if (isABRLoad)
        {
            ABRLoadUpdate();
        }
    }

    /// <summary>
    /// ABRのキャッシュチェック更新
    /// </summary>
    private void ABRCacheChecUpdate()
    {
        // cache.Update returns true when finished, which clears the flag and stops the polling.
        isABRCacheCheck = !cache.Update();
        if (isABRCacheCheck) return;
    }
    /// <summary>
    /// ABRのロード更新
    /// </summary>
    private void ABRLoadUpdate()
    {
        // load.Update returns true once the queued loads are done; the flag drops and the callback
        // below runs in that same frame.
        isABRLoad = !load.Update();
        if (isABRLoad) return;

        if (loadCallback != null)
        {
            loadCallback();
            // Cleared after the call so a later finishing load cannot run it a second time.
            loadCallback = null;
        }
    }

    /// <summary>
    /// FirstPlayマスターデータのロード
    /// </summary>
    public void LoadFirstPlayMasterData(Action callback)
    {
        // Kept for ABRLoadUpdate; a second call before the load ends replaces the earlier
        // callback.
        loadCallback = callback;
        // Only bundles whose paths match cacheParams go to the cache check; its result callback
        // starts the polling when the result is true.
        cache.Cache(TrimCacheCheckAssetBundle((nm.asset_bundle_list)),(bool result)=> { isABRCacheCheck = result; });
        // The queue build runs over several frames on this copy of the list rather than on the
        // network manager's own list.
        var data = new List<AssetBundleAssetData>();
        data.AddRange(nm.asset_bundle_list);
        StartCoroutine(SetFirstPlayDataLoadListTask(data));
    }

    private List<AssetBundleAssetData> TrimCacheCheckAssetBundle(List<AssetBundleAssetData> list)
    {
        // This local list hides the field of the same name; only the returned list is filled.
        List<AssetBundleAssetData> loadList = new List<AssetBundleAssetData>();

        foreach (AssetBundleAssetData data in list)
        {
            bool result = true;
            foreach (var param in cacheParams)
            {
                // One matching group is enough to select the entry, so the break skips the
                // remaining groups.
                if (ABRManager.IsContainedAssetBundlePath(data.asset_path, param))
                {
                    result = false;
                    break;
                }
            }
            // result is false exactly when a group matched, so matching entries are kept and all
            // others are dropped.
            if (result == false) loadList.Add(data);
        }

        return loadList;
    }

    /// <summary>
    /// フレーム遅らせながらロードリスト作成
    /// </summary>
    private IEnumerator SetFirstPlayDataLoadListTask(List<AssetBundleAssetData> loadList)
	{
        // Start of the first time slice; the check at the end of each iteration compares against
        // it.
        float limitTime = Time.realtimeSinceStartup + DATALOAD_LIST_TASK_PROC_TIME;

		foreach( AssetBundleAssetData data in loadList ) 
		{
            // Each line tries one pattern group. On the first match, the bundle is queued with its
            // setter and continue moves on to the next bundle, so a bundle that matches several
            // groups gets only the earliest one. Bundles that match none are left out of the
            // queue. ed inside each lambda is the lambda's own parameter supplied by the loader,
            // not the ed property.
            if (AddLoadParam(data, ABRParams.unitListBinParams, (ed, asset, finished, d) => { ed.SetUnitList(asset, true, finished); })) continue;
            if (AddLoadParam(data, ABRParams.enemyUnitListBinParams, (ed, asset, finished, d) => { ed.SetEnemyUnitList(asset, true, finished); })) continue;
            // Setters that take finished report completion themselves when their work ends;
            // setters like this one are synchronous, so finished is called right after them.
            if (AddLoadParam(data, ABRParams.skillListBinParams, (ed, asset, finished, d) => { ed.SetSkillList(asset, true); finished(); })) continue;
            if (AddLoadParam(data, ABRParams.passiveSkillListBinParams, (ed, asset, finished, d) => { ed.SetPassiveSkillList(asset, true); finished(); })) continue;
            if (AddLoadParam(data, ABRParams.buddySkillListBinParams, (ed, asset, finished, d) => { ed.SetBuddySkillList(asset, true);  finished(); })) continue;
            if (AddLoadParam(data, ABRParams.fieldSkillListBinParams, (ed, asset, finished, d) => { ed.SetFieldSkillList(asset, true); finished(); })) continue;
            if (AddLoadParam(data, ABRParams.abilitySkillListBinParams, (ed, asset, finished, d) => { ed.SetAbilityList(asset, true); finished(); })) continue;
            if (AddLoadParam(data, ABRParams.unitLeagueListBinParams, (ed, asset, finished, d) => { ed.SetUnitLeagueDataList(asset, true, finished); })) continue;
            if (AddLoadParam(data, ABRParams.unitTypeListBinParams, (ed, asset, finished, d) => { ed.SetUnitTypeList(asset, true); finished(); })) continue;
            if (AddLoadParam(data, ABRParams.connectSkillBinParams, (ed, asset, finished, d) => { ed.SetConnectSkillList(asset, true); finished(); })) continue;
            if (AddLoadParam(data, ABRParams.bossListParams, (ed, asset, finished, d) => { ed.SetBossList(asset); finished(); })) continue;
            if (AddLoadParam(data, ABRParams.circleDataBinParams, (ed, asset, finished, d) => { ed.SetCircleData(asset); finished(); })) continue;
            // All the texture name lists go through SetTextList and differ only in the
            // TextureNamesType that says which list the asset fills.
            if (AddLoadParam(data, ABRParams.storyBgListParams, (ed, asset, finished, d) => { ed.SetTextList(asset, ResourceManager.TextureNamesType.StoryBg); finished();  })) continue;
            if (AddLoadParam(data, ABRParams.storyCharaListParams, (ed, asset, finished, d) => { ed.SetTextList(asset, ResourceManager.TextureNamesType.StoryChara); finished(); })) continue;
            if (AddLoadParam(data, ABRParams.storyPictureListParams, (ed, asset, finished, d) => { ed.SetTextList(asset, ResourceManager.TextureNamesType.StoryPicture); finished(); })) continue;
            if (AddLoadParam(data, ABRParams.cardImageListParams, (ed, asset, finished, d) => { ed.SetTextList(asset, ResourceManager.TextureNamesType.Card); finished(); })) continue;
            if (AddLoadParam(data, ABRParams.gashaCharaBgImageListParams, (ed, asset, finished, d) => { ed.SetTextList(asset, ResourceManager.TextureNamesType.UnitGashaBg); finished(); })) continue;
            if (AddLoadParam(data, ABRParams.iconImageListParams, (ed, asset, finished, d) => { ed.SetTextList(asset, ResourceManager.TextureNamesType.Icon); finished(); })) continue;
            if (AddLoadParam(data, ABRParams.thumbnailImageListParams, (ed, asset, finished, d) => { ed.SetTextList(asset, ResourceManager.TextureNamesType.Thumbnail); finished(); })) continue;
            if (AddLoadParam(data, ABRParams.mapObjListParams, (ed, asset, finished, d) => { ed.SetTextList(asset, ResourceManager.TextureNamesType.MapObj); finished(); })) continue;
            if (AddLoadParam(data, ABRParams.stageBannerStoryListParams, (ed, asset, finished, d) => { ed.SetTextList(asset, ResourceManager.TextureNamesType.StageBannerStory); finished(); })) continue;
            if (AddLoadParam(data, ABRParams.stageBannerEventListParams, (ed, asset, finished, d) => { ed.SetTextList(asset, ResourceManager.TextureNamesType.StageBannerEvent); finished(); })) continue;

            if (AddLoadParam(data, ABRParams.gimmickSymbolImageListParams, (ed, asset, finished, d) => { ed.SetTextList(asset, ResourceManager.TextureNamesType.GimmickSymbol); finished(); })) continue;
            if (AddLoadParam(data, ABRParams.gashaCharaBgImageListParams, (ed, asset, finished, d) => { ed.SetTextList(asset, ResourceManager.TextureNamesType.UnitGashaBg); finished(); })) continue;
            if (AddLoadParam(data, ABRParams.achievementTextureListParams, (ed, asset, finished, d) => { ed.SetTextList(asset, ResourceManager.TextureNamesType.AchievementsTextures); finished(); })) continue;
            if (AddLoadParam(data, ABRParams.stageBannerGaidenImageListParams, (ed, asset, finished, d) => { ed.SetTextList(asset, ResourceManager.TextureNamesType.StageBannerGaiden); finished(); })) continue;
            if (AddLoadParam(data, ABRParams.achievementsCharaIconListParams, (ed, asset, finished, d) => { ed.SetTextList(asset, ResourceManager.TextureNamesType.AchievementsCharaIcons); finished(); })) continue;
            if (AddLoadParam(data, ABRParams.homeHelpTextureDataListParams, (ed, asset, finished, d) => { ed.SetTextList(asset, ResourceManager.TextureNamesType.HomeHelp); finished(); })) continue;

            if (AddLoadParam(data, ABRParams.descriptionTextureListParams, (ed, asset, finished, d) => { ed.SetTextList(asset, ResourceManager.TextureNamesType.Description); finished(); })) continue;
            if (AddLoadParam(data, ABRParams.storyTextureDataListBinParams, (ed, asset, finished, d) => { ed.SetStoryTextureList(asset); finished(); })) continue;
            // The unit, effect, cut-in, background and gimmick file lists go through
            // SetSpriteTextList, told apart by SpriteTextType.
            if (AddLoadParam(data, ABRParams.fileListUnitSpriteParams, (ed, asset, finished, d) => { ed.SetSpriteTextList(asset, ResourceManager.SpriteTextType.Sprite); finished(); })) continue;
            if (AddLoadParam(data, ABRParams.fileListUnitAnimationParams, (ed, asset, finished, d) => { ed.SetSpriteTextList(asset, ResourceManager.SpriteTextType.Motion); finished(); })) continue;
            if (AddLoadParam(data, ABRParams.fileListUnitTexturesParams, (ed, asset, finished, d) => { ed.SetSpriteTextList(asset, ResourceManager.SpriteTextType.Texture); finished(); })) continue;
            if (AddLoadParam(data, ABRParams.fileListEffectParams, (ed, asset, finished, d) => { ed.SetSpriteTextList(asset, ResourceManager.SpriteTextType.Effect); finished(); })) continue;
            if (AddLoadParam(data, ABRParams.fileListCutinParams, (ed, asset, finished, d) => { ed.SetSpriteTextList(asset, ResourceManager.SpriteTextType.CutIn); finished(); })) continue;
            if (AddLoadParam(data, ABRParams.fileListBgParams, (ed, asset, finished, d) => { ed.SetSpriteTextList(asset, ResourceManager.SpriteTextType.Bg); finished(); })) continue;
            if (AddLoadParam(data, ABRParams.fileListGimmickParams, (ed, asset, finished, d) => { ed.SetSpriteTextList(asset, ResourceManager.SpriteTextType.Gimmick); finished(); })) continue;

            // AI data and mission infos hand finished to their setters, so those loads count as
            // complete only when the setter calls it.
            if (AddLoadParam(data, ABRParams.aiDataBinParams, (ed, asset, finished, d) => { ed.SetAIData(asset, finished); })) continue;
            if (AddLoadParam(data, ABRParams.stageDataBinParams, (ed, asset, finished, d) => { ed.SetStageInfo(asset); finished(); })) continue;
            if (AddLoadParam(data, ABRParams.missionDataListBinParams, (ed, asset, finished, d) => { ed.SetMissionInfos(asset, finished);  })) continue;
            if (AddLoadParam(data, ABRParams.gimmickDataBinParams, (ed, asset, finished, d) => { ed.SetGimmickData(asset); finished();  })) continue;
            if (AddLoadParam(data, ABRParams.unitDropMissionListBinParams, (ed, asset, finished, d) => {ed.SetUnitDropMissionListData(asset); finished();  })) continue;
            if (AddLoadParam(data, ABRParams.mapGimmickListBinParams, (ed, asset, finished, d) => { ed.SetMapGimmickListData(asset); finished(); })) continue;
            if (AddLoadParam(data, ABRParams.missionRewardDataParams, (ed, asset, finished, d) => { ed.SetMissionRewardData(asset); finished();})) continue;

            // Checked once per bundle, matched or not. Example: if the slice began at 10.000 s,
            // the first bundle finished after 10.020 s makes the coroutine wait a frame, and the
            // new budget runs from the moment it resumes.
            if (Time.realtimeSinceStartup > limitTime)
            {
                yield return null;
                limitTime = Time.realtimeSinceStartup + DATALOAD_LIST_TASK_PROC_TIME;
            }
        }

        // The loads start only after every bundle has been matched; from here on, Update polls
        // them.
        load.Load(loadParams);
        isABRLoad = true;
    }

    /// <summary>
    /// Returns whether the bundle path matched words; false lets the caller try the next group.
    /// </summary>
    private bool AddLoadParam(AssetBundleAssetData data,List<string> words, LoadCallback callback)
    {
        if (!ABRManager.IsContainedAssetBundlePath(data.asset_path, words))
            return false;

        loadParams.Add((new LoadParam(data, callback)));
        return true;
    }

    private TeamData teamData;
    private UserCharaData userCharaData;

    /// <summary>
    /// Must run before SetUpInAppGame: LoadTeam reads teamData, userCharaData and inAppGameData,
    /// which are set only here.
    /// </summary>
    public void SetInAppGameData(InAppGameData data)
    {
        inAppGameData = data;
        teamData = new TeamData(data.GetTeamData());
        userCharaData = new UserCharaData(data.GetUnitStatus());
    }
    /// <summary>
    /// Stage, mission and team are written first; CreateInterruptedData runs after LoadTeam has
    /// replaced the team, character and friend data in ed.
    /// </summary>
    public void SetUpInAppGame()
    {
        LoadStage();
        LoadMission();
        LoadTeam();
        CreateInterruptedData();
    }
    /// <summary>
    /// Keeps the player's own team map and the in-app team side by side, so the in-app one can be
    /// swapped in and the original put back.
    /// </summary>
    public class TeamData
    {
        private Dictionary<string, CharaTeamMissionData> mainTeamData = new Dictionary<string, CharaTeamMissionData>();
        private Dictionary<string, CharaTeamMissionData> inAppTeamData = new Dictionary<string, CharaTeamMissionData>();

        public TeamData()
        {

        }
        /// <summary>
        /// The in-app team is stored as a single entry under key "1".
        /// </summary>
        public TeamData(CharaTeamMissionData teamData)
        {
            inAppTeamData.Clear();
            inAppTeamData.Add("1", teamData);
        }

        public Dictionary<string, CharaTeamMissionData> MainTeam
        {
            get { return mainTeamData; }
        }
        public Dictionary<string, CharaTeamMissionData> InAppTeam
        {
            get { return inAppTeamData; }
        }

        /// <summary>
        /// Copies the pairs into the owned dictionary, so later additions or removals on the source
        /// map do not change MainTeam.
        /// </summary>
        public void SetMainTeamData(Dictionary<string, CharaTeamMissionData> mainData)
        {
            mainTeamData.Clear();
            foreach (var item in mainData)
            {
                mainTeamData.Add(item.Key, item.Value);
            }
        }
    }
    /// <summary>
    /// Same main and in-app split for character data keyed by string.
    /// </summary>
    public class UserCharaData
    {
        private Dictionary<string, CharaData> mainData = new Dictionary<string, CharaData>();

        private Dictionary<string, CharaData> inAppData = new Dictionary<string, CharaData>();

        public UserCharaData()
        {

        }
        /// <summary>
        /// Copies the given pairs into the in-app map instead of keeping the caller's dictionary.
        /// </summary>
        public UserCharaData(Dictionary<string, CharaData> list)
        {
            inAppData.Clear();
            foreach (var item in list)
            {
                inAppData.Add(item.Key, item.Value);
            }
        }

        public Dictionary<string, CharaData> MainData { get { return mainData; } }
        public Dictionary<string, CharaData> InAppData { get { return inAppData; } }

        public void SetMainData(Dictionary<string, CharaData> list)
        {
            mainData.Clear();
            foreach (var item in list)
            {
                mainData.Add(item.Key, item.Value);
            }
        }
    }

    /// <summary>
    /// Uses stage 1003 when no in-app data has been set; if ed has no stage for the id, userInfo is
    /// left unchanged.
    /// </summary>
    public void LoadStage()
    {
        int stageId = 1003;
        if (inAppGameData != null)
        {
            stageId = inAppGameData.GetStageId();
        }
        var stageData = ed.GetStageData(stageId);
        if (stageData == null)
            return;

        ed.userInfo.stageTypeIndex = stageData.category;
        ed.userInfo.stageId = stageData.id;
        ed.userInfo.stagePublicId = stageData.publicID;
    }
    /// <summary>
    /// Uses mission 100301 when no in-app data has been set, then writes the mission id, enemy
    /// sets, sub-mission info and the selected-mission record (id, public id, localized title) into
    /// ed.
    /// </summary>
    public void LoadMission()
    {
        uint missionId = 100301u;
        if (inAppGameData != null)
        {
            missionId = inAppGameData.GetMissionId();
        }
        var missionData = ed.GetMissionInfo(missionId);
        ed.userInfo.missionId = missionId;
        ed.userInfo.enemySets = LoadEnemySet(missionData.mapList);
        ed.subMissionAchievementInfo = new ExternalData.SubMissionAchievementInfo(missionData.subMission);

        ed.userInfo.selectMissionData.SetInAppMissionData(
            (int)missionId, missionData.publicID, ed.GetLanguageData(missionData.title));
    }

    /// <summary>
    /// Copies the in-app enemy set ids into a uint array; with no in-app data the array is empty.
    /// </summary>
    public uint[] LoadEnemySet(List<uint> mapList)
    {
        List<uint> enemySetRandomIds = new List<uint>();
        if (inAppGameData != null)
        {
            var enemySetIds = inAppGameData.GetEnemySetIds();
            foreach (var e in enemySetIds)
            {
                enemySetRandomIds.Add((uint)e);
            }
        }
        return enemySetRandomIds.ToArray();
    }
    /// <summary>
    /// The player's current team and characters are copied into the Main maps before playerData is
    /// pointed at the in-app maps; RevertMasterAssetBundleList undoes these two swaps.
    /// </summary>
    public void LoadTeam()
    {
        ed.ClearCharaTeamMissionData();
        teamData.SetMainTeamData(ed.userInfo.playerData.u_chara_team_mission);

        ed.userInfo.playerData.u_chara_team_mission = teamData.InAppTeam;

        userCharaData.SetMainData(ed.userCharas);
        ed.userInfo.playerData.u_chara = userCharaData.InAppData;

        ed.userInfo.friendData = inAppGameData.GetFriendData();
    }

    /// <summary>
    /// Loads the saved interruption record, marks it unused, records the current team plus friend
    /// units and the app version, then saves it.
    /// </summary>
    public void CreateInterruptedData()
    {
        var interruption = BattleInterruptedData.Load();
        interruption.useInterruption = false;
        interruption.startUnits = ed.getCurrentTeamAddFriendCharaDatas;
        interruption.version = ProjectManager.instance.versionInfo.Version;
        interruption.Save();
    }

    /// <summary>
    /// Copies one bundle from streaming assets into the cache. The callback runs whether or not the
    /// load failed, so queue walkers such as LoadFinishCallback and LoadLocalDataList always move
    /// on.
    /// </summary>
    private IEnumerator Load(AssetBundleAssetData loadData, Action<AssetBundleAssetData> callback)
    {
        // The caching system must be ready before any request is made.
        while (!AssetBundleCaching.isReady)
        {
            yield return null;
        }
        // If the load fails, data stays empty, and nothing is saved to the cache.
        byte[] data = new byte[] { };
        bool isRequest = true;
        bool isFailed = false;
        
        string loadPath = GetURL(loadData.asset_path);
        StartCoroutine(LoadLocalFile(true, loadPath, loadData.hash, loadData.crc, true, true, (x) =>
        {
            data = x.www.bytes;
            // Only the raw bytes are kept; Unload(false) releases the bundle while objects already
            // loaded from it stay valid.
            x.assetBundle.Unload(false);
            isRequest = false;
        },
        (x) =>
        {
            isFailed = true;
            isRequest = false;
        }));
        // Polls each frame until one of the two callbacks above has run.
        while (isRequest)
        {
            yield return null;
        }
        if (!isFailed)
            SaveToCache(loadData.asset_name, Hash128.Parse(loadData.hash), loadData.crc, data);

        if (callback != null)
			callback(loadData);
    }

    /// <summary>
    /// Chains loads: each finished bundle starts the new head of loadList, until the list is empty.
    /// </summary>
    private void LoadFinishCallback(AssetBundleAssetData loadData)
    {
        loadList.Remove(loadData);
        if (loadList.Count > 0)
            StartCoroutine(Load(loadList[0], LoadFinishCallback));
    }

    /// <summary>
    /// On success the in-app data is stored through SetInAppGameData before callback runs; on
    /// failure neither happens.
    /// </summary>
    public void FirstPlaySettingDownload(Action callback)
    {
        StartCoroutine(ABRManager.instance.LoadInAppGameData((succeeded) =>
        {
            SetInAppGameData(succeeded);
            if (callback != null)
                callback.Invoke();
        },
        (failed) =>
        {

        }));

    }
    /// <summary>
    /// Reads the CRC list and registers it with ABRManager, then loads the language bundle list and
    /// passes the callback that list with CRC and hash replaced from the cache entries.
    /// </summary>
    public IEnumerator LoadCRCList(Action<List<AssetBundleAssetData>> callback)
    {
        while (!AssetBundleCaching.isReady)
        {
            yield return null;
        }

        string json = string.Empty;
        bool isRequest = true;

        // Read from the app's streaming assets, as the other loads are: a built player has no
        // project folder to read it from.
        LoadLocalFile(false, GetURL(CRCListFileName), false, false, (x) =>
            {
                json = x.www.text;
                isRequest = false;
            },
            (x) =>
            {
                isRequest = false;
            });

        // The void LoadLocalFile overload only starts a coroutine, so completion is known only
        // through the flag its callbacks clear.
        while (isRequest)
        {
            yield return null;
        }

        inAppGameCaches = JsonUtility.FromJson<AssetBundleCaches>(json);
        ABRManager.ApplyInAppGameAssetBundleList(inAppGameCaches.assetBundleCache);
        StartCoroutine(LoadAssetBundleList((list) =>
        {
            if (callback != null)
                callback.Invoke(CreateCacheList(inAppGameCaches.assetBundleCache, list));
        }));
    }
    /// <summary>
    /// Same CRC list read and ABRManager registration as the overload above, without loading the
    /// bundle list.
    /// </summary>
    public IEnumerator LoadCRCList(Action callback)
    {
        while (!AssetBundleCaching.isReady)
        {
            yield return null;
        }

        string json = string.Empty;
        bool isRequest = true;
        string loadPath = GetURL(CRCListFileName);
        
        LoadLocalFile(false, loadPath, false, false, (x) =>
            {
                json = x.www.text;
                isRequest = false;
            },
            (x) =>
            {
                isRequest = false;
            });

        while (isRequest)
        {
            yield return null;
        }

        inAppGameCaches = JsonUtility.FromJson<AssetBundleCaches>(json);
        ABRManager.ApplyInAppGameAssetBundleList(inAppGameCaches.assetBundleCache);
        if (callback != null)
            callback();
    }
    /// <summary>
    /// Loads the language-specific list bundle, reads its TextAsset bytes, turns them into JSON and
    /// rebuilds inAppGameAssetBundles from the entries.
    /// </summary>
    public IEnumerator LoadAssetBundleList(Action<List<AssetBundleAssetData>> callback)
    {
        while (!AssetBundleCaching.isReady)
        {
            yield return null;
        }

        string json = string.Empty;
		bool isRequest = true;
		byte[] bytes = new byte[]{};

        string prefix = ed.language.ToString();

        // Example: if ed.language prints as Xx, the bundle is read from
        // <streamingAssetsPath>/AssetBundle/<platform
        // dir>/assetbundlelistbin/assetbundlelist_Xx.bytes and the asset inside it is named
        // assetbundlelist_Xx.bytes.
        string loadPath = GetURL(string.Format(LoadListFilePathFormat, prefix));
        string fileName = string.Format(LoadListFileNameFormat, prefix);

        LoadLocalFile(true, loadPath, true, true, (x) =>
        {
            // The asset load is asynchronous as well, so the flag clears only in its callback,
            // after the bytes are taken and the bundle unloaded.
            StartCoroutine(LoadAssetBundleResources<TextAsset>(x.www.assetBundle, fileName, (asset) =>
            {
				bytes = asset.bytes;
				x.www.assetBundle.Unload(false);
                isRequest = false;
            }));

        }, (x) =>
        {
            isRequest = false;
        });

        while (isRequest)
        {
            yield return null;
        }

		json = ObfuscatedText.Decode(bytes);

		AssetBundleAssetData[] dataList = StringUtil.Deserialize<AssetBundleAssetData[]>(json, true);
        inAppGameAssetBundles.Clear();
        // Each entry is rebuilt field by field into a fresh AssetBundleAssetData before being
        // added.
        foreach (AssetBundleAssetData data in dataList)
        {
            inAppGameAssetBundles.Add(new AssetBundleAssetData(
                                    data.asset_path
                                    , data.asset_name
                                    , data.hash
                                    , data.version
                                    , data.crc
                                    , data.utc
                                    , data.size));
        }

        // The rebuilt list is then shared with the network manager and with both language texture
        // lists in ed.
        nm.SetAssetConvertData(inAppGameAssetBundles);

        ed.SetBootLanguageTextureList(inAppGameAssetBundles);

        ed.SetDownloadLanguageTextureList(inAppGameAssetBundles);

        if (callback != null)
            callback(inAppGameAssetBundles);
    }

    

    /// <summary>
    /// Starts the full overload without hash or CRC values and returns at once; callers must wait
    /// on their own callbacks.
    /// </summary>
    private void LoadLocalFile(bool isAssetBundle, string loadPath, bool isCache, bool isKeep, Action<AssetBundleWWW> succeeded, Action<string> failed)
    {
        StartCoroutine(LoadLocalFile(isAssetBundle,loadPath,string.Empty,0, isCache, isKeep,succeeded,failed));
    }
    /// <summary>
    /// Polls an AssetBundleWWW each frame until its success or failure callback sets isLoad.
    /// </summary>
    private IEnumerator LoadLocalFile(bool isAssetBundle, string loadPath, string hash, uint crc, bool isCache, bool isKeep, Action<AssetBundleWWW> succeeded, Action<string> failed)
    {
        bool isLoad = false;
        AssetBundleWWW _www = new AssetBundleWWW(new WWW(loadPath), Hash128.Parse(hash), crc, isCache, isKeep, (x) =>
        {
            if (succeeded != null)
                succeeded(x);
            isLoad = true;
        },
        (x) =>
        {
            if (failed != null)
                failed(x.www.error);
            isLoad = true;
        });

        while (!isLoad)
        {
            _www.UpdateTime();
            // An error or a timeout calls Failed and goes round again; the loop ends once the
            // failure callback has set isLoad.
            if (!string.IsNullOrEmpty(_www.www.error) || _www.IsTimeout())
            {
                _www.Failed();
                yield return null;
                continue;
            }
            if (_www.www.isDone)
            {
                // Plain files succeed as soon as the download is done, with no bundle passed on.
                if (!isAssetBundle)
                {
                    _www.Succeeded(null);
                    yield return null;
                    continue;
                }

                // For bundle requests, a finished download without a bundle counts as a failure.
                if (_www.www.assetBundle != null)
                    _www.Succeeded(_www.www.assetBundle);
                else
                    _www.Failed();
            }
            yield return null;
        }
    }

    /// <summary>
    /// Loads one named asset asynchronously; the as cast hands the callback null when the loaded
    /// object is not a T.
    /// </summary>
    private IEnumerator LoadAssetBundleResources<T>(AssetBundle assetBundle, string loadName, Action<T> callback) where T : UnityEngine.Object
    {
        AssetBundleRequest asset = assetBundle.LoadAssetAsync<T>(loadName);
        while (!asset.isDone)
        {
            yield return null;
        }

        if (callback != null)
            callback(asset.asset as T);
    }

    /// <summary>
    /// Copies each bundle of inAppGameAssetBundles into the cache in turn, using CRC and hash from
    /// inAppGameCaches where a matching entry exists. Both lists come from LoadAssetBundleList and
    /// LoadCRCList. With an empty list, callback runs at once.
    /// </summary>
    public IEnumerator LoadLocalDataList(Action callback)
    {
        List<AssetBundleAssetData> loadList = CreateCacheList(inAppGameCaches.assetBundleCache, inAppGameAssetBundles);
        bool isLoad = loadList.Count > 0;
        while (isLoad)
        {   
            // Waiting on each Load keeps the copies sequential, and since Load always calls back,
            // failed bundles are removed too and the loop ends.
            yield return StartCoroutine(Load(loadList[0], (loadData) =>
            {
                loadList.Remove(loadData);
                isLoad = loadList.Count > 0;
            }));    
        }

        if (callback != null)
            callback();
    }

    /// <summary>
    /// Copies dataList and takes crc and hash from the cache entry whose URL equals asset_path.
    /// Example: a bundle with crc 10 and a cache entry for its path with CRC 20 gives a copy with
    /// crc 20; with no matching entry the copy keeps 10. The source entries are left unchanged.
    /// </summary>
    private List<AssetBundleAssetData> CreateCacheList(List<AssetBundleCache> caches, List<AssetBundleAssetData> dataList)
    {
        List<AssetBundleAssetData> cacheAssetBundles = new List<AssetBundleAssetData>();
        foreach (var data in dataList)
        {
            AssetBundleAssetData cacheData = new AssetBundleAssetData(
                   data.asset_path
                   , data.asset_name
                   , data.hash
                   , data.version
                   , data.crc
                   , data.utc
                   , data.size);

            // Find returns the first match, so only the first cache entry for a path is used.
            AssetBundleCache cache = caches.Find(d => d.URL == data.asset_path);
            if (cache != null)
            {
                cacheData.crc = cache.CRC;
                cacheData.hash = cache.hash;
            }
            cacheAssetBundles.Add(cacheData);
        }
        return cacheAssetBundles;
    }

    private void SaveToCache(string fileName, Hash128 hash, uint crc, byte[] bytes)
    {
        AssetBundleCaching.SaveInAppGameDataToCache(fileName, hash, crc, bytes);
    }

    /// <summary>
    /// Restores the maps saved by LoadTeam; if it runs after SetInAppGameData but before LoadTeam,
    /// it installs the still-empty Main maps.
    /// </summary>
    public void RevertMasterAssetBundleList()
    {
        ed.userInfo.playerData.u_chara_team_mission = teamData.MainTeam;
        ed.userInfo.playerData.u_chara = userCharaData.MainData;
    }

    private AssetBundleAssetData CopyAssetBundleAssetData(AssetBundleAssetData target)
    {
        AssetBundleAssetData data = new AssetBundleAssetData();
        data.asset_name = target.asset_name;
        data.asset_path = target.asset_path;
        data.hash = target.hash;
        data.version = target.version;
        data.crc = target.crc;
        data.utc = target.utc;
        data.size = target.size;
        return data;
    }

    private string GetSaveDirecotry()
    {
        return FileUtility.AssetBundle.CachePath() + "/";
    }


    private string GetStreamingAssetPath()
    {
        return Application.streamingAssetsPath;
    }

    /// <summary>
    /// Example: GetURL("assetbundlelist_param.json") gives
    /// &lt;streamingAssetsPath&gt;/AssetBundle/&lt;platform dir&gt;/assetbundlelist_param.json.
    /// </summary>
    private string GetURL(string fileName)
	{
        string path = string.Format("{0}/AssetBundle/{1}/{2}", GetStreamingAssetPath(), DeviceOptions.GetPlatformDir(), fileName);
        return path;
    }

}
