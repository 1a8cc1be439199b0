/*
 * Runs the boot scene: a set of pages for the title, language, country and server selection,
 * confirmation and the download-and-load sequence, each shown when the scene manager transits to
 * its matching TransitMode. The download page runs a phase state machine in which each ChangePhase
 * call starts one step, mostly asynchronous through coroutines or callbacks, and either the
 * completion callback or the per-frame UpdatePhase poll moves on to the next phase. Failures go
 * through a NetworkError phase that remembers a return phase and re-enters it once the error
 * dialog closes. Pages reach their Inspector widgets through the Data* objects held on
 * BootManager. The outer class also stores a boot progress step, which the download page shows as
 * a slider and an "n / 8" label. After loading, the download page builds the common managers and
 * loads the notes scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AssetBundleResource;
using Net;
using UnityEngine;
using Color = UnityEngine.Color;
using Font = UnityEngine.Font;
using LANGUAGE = LanguageStringParams.LANGUAGE;
using Object = UnityEngine.Object;

/// <summary>
/// Scene manager for the boot scene; it owns the page objects, the shared widget data and the
/// handlers that the select pages' buttons call.
/// </summary>
public class BootManager : ManagerPageBase
{
    /// <summary>
    /// Inspector-assigned widgets for the download page: progress shows the step text, slider shows
    /// the eased fraction, and atlases with atlasTextureIds are handed together to the resource
    /// manager when boot completes.
    /// </summary>
    [Serializable]
    public class DataPageBootDownload
    {
        public UILabel progress;
        public UISlider slider;
        public Indicator indicator;

        public List<UIAtlas> atlases;
        public List<int> atlasTextureIds;
    }


    /// <summary>
    /// Page for TransitMode.Boot_Connecting that runs the whole boot load. The normal path is
    /// Startup, Manifest, AssetBundleList, CheckCache, optionally Download, then DataloadList,
    /// Dataload, LoadLocalResources, Banner and Complete. With IsInAppFirstBattle set, Startup
    /// branches to the InAppGame phases, which take their bundle list from InAppGameManager and
    /// rejoin the normal path at Dataload.
    /// </summary>
    [Serializable]
    private class PageBootDownload : PageBase
    {
        /// <summary>
        /// Steps of the boot sequence. Idle also means "no return phase" when stored in
        /// returnPhase, and StartupRetry and BannerRetry let a phase be re-entered despite
        /// ChangePhase's same-phase guard.
        /// </summary>
        private enum Phase
        {
            Idle,

            Startup,

            StartupRetry,

            Manifest,

            AssetBundleList,

            InAppGameManifest,

            InAppGameAssetBundleList,

            InAppGameLoadResources,

            LoadLocalResources,

            InAppGameDataloadList,

            CheckCache,

            Download,

            DataloadList,

            Dataload,

            Banner,

            BannerRetry,

            NetworkError,

            Complete,
        }


        /// <summary>
        /// Per-frame time budget in seconds (20 ms) for the load-list coroutines; once it is used
        /// up they yield until the next frame.
        /// </summary>
        protected const float DATALOAD_LIST_TASK_PROC_TIME = 0.02f;

        /// <summary>
        /// The stat value seen on the previous Update, used to detect the frame on which the page
        /// moves from None to OffEnd.
        /// </summary>
        private _Stat tempStat;

        /// <summary>
        /// Path fragment that marks audio bundles; it is used both to build criAudioParams and to
        /// drop audio bundles that belong to other voice sets.
        /// </summary>
        private const string NAME_AUDIO = "criaudio";

        /// <summary>
        /// Current phase; ChangePhase ignores any request to enter this same value again.
        /// </summary>
        private Phase phase;

        /// <summary>
        /// Phase to re-enter after the network error dialog closes; Idle means that no return is
        /// pending.
        /// </summary>
        private Phase returnPhase;

        /// <summary>
        /// Slider value shown on the last call; SetProgress eases it toward toProgress.
        /// </summary>
        private float fromProgress;

        private float toProgress;

        /// <summary>
        /// Set once the boot bundle list has been parsed. Together with isLoadedAssetBundleList it
        /// gates the move to CheckCache, and on a retry only the lists still marked false are
        /// requested again.
        /// </summary>
        private bool isLoadedBootAssetBundleList;

        private bool isLoadedAssetBundleList;

        /// <summary>
        /// The banner flags are written by the BannerDownloader callbacks and polled by
        /// UpdateBannerDownload; isBannerSucceed only has meaning once isBannerDone is true.
        /// </summary>
        private bool isBannerStart;

        private bool isBannerDone;

        private bool isBannerSucceed;

        /// <summary>
        /// Bundle entries that drive the cache check and the load list. In the normal path they
        /// come from the boot list; in the IsInAppFirstBattle path they come from InAppGameManager.
        /// </summary>
        private readonly List<AssetBundleAssetData> assetBundleList;

        /// <summary>
        /// cache downloads missing bundles and load loads the queued ones; UpdatePhase advances
        /// each by calling its Update until it returns true.
        /// </summary>
        private readonly ABRCache cache;

        private readonly ABRLoad load;

        /// <summary>
        /// Path word groups whose bundles TrimAssetBundle leaves out of the cache check and the
        /// download.
        /// </summary>
        private readonly List<List<string>> cacheParams;

        /// <summary>
        /// Queue of bundle-and-callback pairs built by the load-list coroutines and handed to
        /// load.Load in the Dataload phase.
        /// </summary>
        private readonly List<LoadParam> loadParams;


        /// <summary>
        /// Word groups matched with ABRManager.IsContainedAssetBundlePath to decide which callback
        /// a bundle gets in the load-list coroutines.
        /// </summary>
        private readonly List<string> languageFontMainParams;

        private readonly List<string> languageFontSubParams;

        private readonly List<string> languageStringParams;

        private readonly List<string> languageStringBinParams;

        private readonly List<string> ngWordDataParams;

        private readonly List<string> setRulesParams;

        private readonly List<string> setPlayerParamInfoParams;

        private readonly List<string> commonTextureListParams;

        /// <summary>
        /// Not readonly, because Start builds it from the resource manager's voice asset path.
        /// </summary>
        private List<string> criAudioParams;

        private readonly List<string> atlasParams;

        private readonly List<string> atlasSpriteListParams;

        private readonly List<string> titleCallDataListParams;

        /// <summary>
        /// Only builds the lists and word groups; no loading starts until Start.
        /// </summary>
        public PageBootDownload(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
            assetBundleList = new List<AssetBundleAssetData>();
            cache = new ABRCache();
            load = new ABRLoad();
            cacheParams = new List<List<string>> { new List<string> { "downloadertextures/" } };
            loadParams = new List<LoadParam>();

            languageFontMainParams = new List<string> { "language/", "/fontmain/" };
            languageFontSubParams = new List<string> { "language/", "/fontsub/" };
            languageStringParams = new List<string> { "language/", "/string/" };
            languageStringBinParams = new List<string> { "language/", "/stringbin/" };
            ngWordDataParams = new List<string> { "ngwordedatabin" };
            setRulesParams = new List<string> { "rulesbin/rules" };
            setPlayerParamInfoParams = new List<string> { "playerparam" };
            commonTextureListParams = new List<string> { "commontexturelist" };
            atlasParams = new List<string> { "atlas.png" };
            atlasSpriteListParams = new List<string> { "atlasspritelistbin" };
            titleCallDataListParams = new List<string> { "titlecalldatabin" };
        }

       

        /// <summary>
        /// The widget references live on the outer BootManager, so they can be assigned in the
        /// Inspector.
        /// </summary>
        public DataPageBootDownload pageBootDownload
        {
            get { return bm.dataPageBootDownload; }
        }


        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Boot_Connecting;
        }


        /// <summary>
        /// Runs each time the page is shown; it prepares the environment and then starts or
        /// restarts the Startup phase.
        /// </summary>
        public override void Start()
        {
            base.Start();

            // Adds InAppGameManager to the project manager's object; the InAppGame phases later
            // call it through SingleObject<InAppGameManager>.instance.
            SingleObject<ProjectManager>.instance.gameObject.AddComponent<InAppGameManager>();

            criAudioParams = GetCriAudioParams();

            // From here on, atlases get their textures from ResourceManager.LoadAtlasTexture.
            UIAtlas.SetLoadTextureCallback(SingleObject<ResourceManager>.instance.LoadAtlasTexture);

            // A value of -1 is SleepTimeout.NeverSleep, which keeps the screen awake during
            // downloads; End restores the system setting with -2.
            Screen.sleepTimeout = -1;


            // In the IsInAppFirstBattle flow the progress label and slider are hidden, and Update
            // never refreshes them.
            if (!mpb.ed.IsInAppFirstBattle)
            {
                SetProgressText(string.Empty);
                // The maximum is BootProgress.Max - 1 = 7, so the Complete step (7) fills the
                // slider.
                SetProgress(0, (int)BootProgress.Max - 1);
            }
            else
            {
                pageBootDownload.progress.gameObject.SetActive(false);
                pageBootDownload.slider.gameObject.SetActive(false);
            }

            // ChangePhase skips a request for the current phase. So if the page restarts while
            // still in Startup, it passes through StartupRetry, which re-enters Startup and sends
            // the startup request again.
            if (phase == Phase.Startup)
            {
                ChangePhase(Phase.StartupRetry);
            }
            else
            {
                ChangePhase(Phase.Startup);
            }
        }


        public override void End()
        {
            base.End();

            // A value of -2 is SleepTimeout.SystemSetting, which hands sleep control back to the
            // device.
            Screen.sleepTimeout = -2;
        }


        /// <summary>
        /// Each frame it refreshes the indicator and the progress display, then runs the phase
        /// machine.
        /// </summary>
        public override void Update()
        {
            base.Update();

            // While the page transition tween runs, neither the progress display nor the phase
            // machine advances.
            if (isTweenActive())
            {
                return;
            }

            // The indicator starts on the OnStart frame. It ends on the frame where stat is OffEnd
            // and was None on the previous Update.
            if (stat == _Stat.OnStart)
            {
                if (pageBootDownload.indicator)
                {
                    pageBootDownload.indicator.Init();
                }
            }
            else if (tempStat == _Stat.None && stat == _Stat.OffEnd)
            {
                if (pageBootDownload.indicator)
                {
                    pageBootDownload.indicator.End();
                }
            }

            tempStat = stat;

            if (!mpb.ed.IsInAppFirstBattle)
            {
                SetProgressText(bm.GetBootProgressText());
                // bootProgress is set in ChangePhase, so the slider eases toward the current
                // phase's step over several frames instead of jumping.
                SetProgress(bm.bootProgress, (int)BootProgress.Max - 1);
            }

            UpdatePhase();
        }


        /// <summary>
        /// Records the new phase and runs its entry action once. Most actions start coroutines or
        /// requests whose callbacks call ChangePhase again. A call with the current phase does
        /// nothing, so any retry has to route through StartupRetry, BannerRetry or NetworkError.
        /// </summary>
        private void ChangePhase(Phase phase)
        {
            if (this.phase == phase)
            {
                return;
            }

            this.phase = phase;

            switch (phase)
            {
                case Phase.Idle:
                    break;

                case Phase.Startup:
                    bm.SetBootProgress((int)BootProgress.Startup);
                    Startup();
                    break;

                // Passing through here makes phase differ from Startup, so the nested call is not
                // ignored.
                case Phase.StartupRetry:
                    ChangePhase(Phase.Startup);
                    break;

                // Both manifest phases clear the ABRManager caches before loading, so a retried
                // manifest phase clears them again.
                case Phase.Manifest:
                    bm.SetBootProgress((int)BootProgress.Manifest);
                    DeleteAllMemoryCache();
                    LoadAssetBundleParam();
                    break;

                case Phase.AssetBundleList:
                    bm.SetBootProgress((int)BootProgress.AssetBundleList);
                    LoadAssetBundleLists();
                    break;

                case Phase.InAppGameManifest:
                    // The InAppGame path reports the same progress steps as the normal path.
                    bm.SetBootProgress((int)BootProgress.Manifest);
                    DeleteAllMemoryCache();
                    LoadInAppGameManifest();
                    break;

                case Phase.InAppGameAssetBundleList:
                    bm.SetBootProgress((int)BootProgress.AssetBundleList);
                    LoadInAppGameAssetBundleList();
                    break;

                // Phases without a SetBootProgress call leave the previous step on the display.
                case Phase.InAppGameLoadResources:
                    LoadInAppGameResource();
                    break;

                case Phase.LoadLocalResources:
                    LoadLocalResources();
                    break;

                case Phase.InAppGameDataloadList:
                    CreateInAppGameDataloadList();
                    break;

                case Phase.CheckCache:
                    CheckCache();
                    break;

                // Nothing starts here: the download was started by CacheAssetBundle, and
                // UpdatePhase polls cache.Update.
                case Phase.Download:
                    bm.SetBootProgress((int)BootProgress.Download);
                    break;

                case Phase.DataloadList:
                    CreateDataloadList();
                    break;

                case Phase.Dataload:
                    bm.SetBootProgress((int)BootProgress.Dataload);
                    LoadAssetBundle();
                    break;

                case Phase.Banner:
                    bm.SetBootProgress((int)BootProgress.Banner);
                    break;

                case Phase.BannerRetry:
                    RetryBannerDownload();
                    break;

                // Opens the error dialog; UpdatePhase waits for it to close and then re-enters
                // returnPhase.
                case Phase.NetworkError:
                    ABRBase.OpenNetworkError();
                    break;

                case Phase.Complete:
                    bm.SetBootProgress((int)BootProgress.Complete);
                    Complete();
                    break;
            }
        }


        /// <summary>
        /// Stores returnPhase only when the phase actually changes. A second failure reported while
        /// already in NetworkError therefore keeps the pending return phase.
        /// </summary>
        private void ChangePhase(Phase phase, Phase returnPhase)
        {
            if (this.phase == phase)
            {
                return;
            }

            this.returnPhase = returnPhase;

            ChangePhase(phase);
        }


        /// <summary>
        /// Clears returnPhase before re-entering it, so the re-entered phase can register a fresh
        /// return phase if it fails again. It does nothing when no return is pending.
        /// </summary>
        private void ReturnPhase()
        {
            if (returnPhase == Phase.Idle)
            {
                return;
            }

            var phase = returnPhase;

            returnPhase = Phase.Idle;

            ChangePhase(phase);
        }


        /// <summary>
        /// Per-frame work for the phases that poll: Download and Dataload wait for their loaders,
        /// Banner waits for the banner flags, and NetworkError waits for the dialog. All other
        /// phases advance from callbacks.
        /// </summary>
        private void UpdatePhase()
        {
            switch (phase)
            {
                case Phase.Idle:
                    break;

                case Phase.Startup:
                    break;

                case Phase.StartupRetry:
                    break;

                case Phase.Manifest:
                    break;

                case Phase.AssetBundleList:
                    break;

                case Phase.InAppGameManifest:
                case Phase.InAppGameAssetBundleList:
                case Phase.InAppGameLoadResources:
                case Phase.LoadLocalResources:
                case Phase.InAppGameDataloadList:
                    break;

                case Phase.CheckCache:
                    break;

                case Phase.Download:
                    if (cache.Update())
                    {
                        // Once the download finishes, the load list is built.
                        ChangePhase(Phase.DataloadList);
                    }
                    break;

                case Phase.DataloadList:
                    break;

                case Phase.Dataload:
                    if (load.Update())
                    {
                        // After the queued bundles are loaded, the fonts are loaded from local
                        // Resources.
                        ChangePhase(Phase.LoadLocalResources);
                    }
                    break;

                case Phase.Banner:
                    UpdateBannerDownload();
                    break;

                case Phase.BannerRetry:
                    break;

                case Phase.NetworkError:
                    if (!ABRBase.IsOpenedNetworkError())
                    {
                        ReturnPhase();
                    }
                    break;

                case Phase.Complete:
                    break;
            }
        }


        /// <summary>
        /// Word group for the audio bundles of the current voice set: the audio marker plus the
        /// voice asset path from the resource manager.
        /// </summary>
        protected List<string> GetCriAudioParams()
        {
            var words = new List<string>();
            words.Add(NAME_AUDIO);
            words.Add(mpb.rm.GetVoiceAssetPath());
            return words;
        }


        /// <summary>
        /// True for a path that contains the audio marker but that IsContainedAssetBundlePath does
        /// not match against criAudioParams; the boot list drops such bundles.
        /// </summary>
        protected bool IsSwitchableAssets(string asset_path)
        {
            return asset_path.Contains(NAME_AUDIO) &&
                   !ABRManager.IsContainedAssetBundlePath(asset_path, criAudioParams);
        }


        /// <summary>
        /// Returns a new list without those bundles; the input array is not changed.
        /// </summary>
        protected List<AssetBundleAssetData> TrimSwitchableAssetBundle(AssetBundleAssetData[] assetBundleDatas)
        {
            return assetBundleDatas.Where(data => !IsSwitchableAssets(data.asset_path)).ToList();
        }


        /// <summary>
        /// Returns a new list without any bundle matched by a cacheParams group, so the cache check
        /// and the download skip those bundles. An empty input gives an empty list.
        /// </summary>
        protected List<AssetBundleAssetData> TrimAssetBundle(List<AssetBundleAssetData> assetBundleDatas)
        {
            var list = new List<AssetBundleAssetData>();

            foreach (var data in assetBundleDatas)
            {
                bool isContain = false;

                foreach (var cacheParam in cacheParams)
                {
                    if (ABRManager.IsContainedAssetBundlePath(data.asset_path, cacheParam))
                    {
                        isContain = true;
                        break;
                    }
                }

                if (!isContain)
                {
                    list.Add(data);
                }
            }

            return list;
        }


        /// <summary>
        /// Sends the startup request, and only a response accepted by IsStartUpConflictResponseOk
        /// moves on. Any other status leaves the phase at Startup. An exception opens the error
        /// dialog and retries Startup once the dialog closes.
        /// </summary>
        private void Startup()
        {
            mpb.nm.StartUp(res =>
                {
                    if (NetworkManager.IsStartUpConflictResponseOk((StatusCode)res.status_code))
                    {
                        // The banner download starts here and runs alongside the remaining phases;
                        // the Banner phase waits for it.
                        SetupLoadAssetBundle();

                        if (mpb.ed.IsInAppFirstBattle)
                        {
                            ChangePhase(Phase.InAppGameManifest);
                            mpb.ed.IsReloadAssetBundleFirst = true;
                        }
                        else
                        {
                            ChangePhase(Phase.Manifest);
                        }
                    }
                },
                ex =>
                {
                    ChangePhase(Phase.NetworkError, Phase.Startup);
                });
        }


        /// <summary>
        /// Starts the banner download and clears both list flags, so the AssetBundleList phase
        /// requests both lists.
        /// </summary>
        private void SetupLoadAssetBundle()
        {
            StartDownloadBanner();
            isLoadedBootAssetBundleList = false;
            isLoadedAssetBundleList = false;
        }


        private void DeleteAllMemoryCache()
        {
            ABRManager.DeleteAllCaches();
        }


        /// <summary>
        /// Unloads the current bundle parameters and loads them again. On failure it opens the
        /// error dialog and then returns to Manifest, which clears the caches and tries again.
        /// </summary>
        private void LoadAssetBundleParam()
        {
            SingleObject<ABRManager>.instance.UnloadAssetBundleParam();

            mpb.StartCoroutine(SingleObject<ABRManager>.instance.LoadAssetBundleParam(
                () =>
                {
                    ChangePhase(Phase.AssetBundleList);
                },
                () =>
                {
                    ChangePhase(Phase.NetworkError, Phase.Manifest);
                }));
        }


        private void DeleteUnusedCache()
        {
            UserCaching.AssetBundleCaching.DeleteUnusedCache();
        }


        /// <summary>
        /// Requests only the lists not yet parsed, so a retry after one list failed does not reload
        /// the other one. The two requests run at the same time, and each success calls
        /// CheckAssetBundleLists.
        /// </summary>
        private void LoadAssetBundleLists()
        {
            if (!isLoadedBootAssetBundleList)
            {
                LoadBootAssetBundleList();
            }

            if (!isLoadedAssetBundleList)
            {
                LoadAssetBundleList();
            }
        }


        /// <summary>
        /// Counterpart of Manifest for the IsInAppFirstBattle path: after unloading the bundle
        /// parameters, it loads the CRC list through InAppGameManager and then moves on to that
        /// path's bundle list.
        /// </summary>
        private void LoadInAppGameManifest()
        {
            SingleObject<ABRManager>.instance.UnloadAssetBundleParam();

            mpb.StartCoroutine(SingleObject<InAppGameManager>.instance.LoadCRCList(() =>
                {
                    ChangePhase(Phase.InAppGameAssetBundleList);
                }));
        }


        private void LoadInAppGameAssetBundleList()
        {
            // Replaces assetBundleList with the list that InAppGameManager supplies.
            mpb.StartCoroutine(SingleObject<InAppGameManager>.instance.LoadAssetBundleList(list =>
                {
                    assetBundleList.Clear();
                    assetBundleList.AddRange(list);

                    ChangePhase(Phase.InAppGameLoadResources);
                }));
        }


        private void LoadInAppGameResource()
        {
            mpb.StartCoroutine(SingleObject<InAppGameManager>.instance.LoadLocalDataList(() =>
                {
                    ChangePhase(Phase.InAppGameDataloadList);
                }));
        }


        /// <summary>
        /// Shared step for both paths after Dataload: load the fonts, then wait for the banners.
        /// </summary>
        private void LoadLocalResources()
        {
            mpb.StartCoroutine(LoadResourcesFromLocal(() =>
                {
                    ChangePhase(Phase.Banner);
                }));
        }


        /// <summary>
        /// Loads the main font and then the sub font for the current language, one after the other,
        /// polling once per frame. Each font is handed to ExternalData, and callback runs after
        /// both.
        /// </summary>
        private IEnumerator LoadResourcesFromLocal(Action callback)
        {
            // Yields once, so loading begins on the frame after the phase change.
            yield return null;

            var mainRequest = Resources.LoadAsync<Font>(GetMainFontPath(mpb.ed.language));
            while (!mainRequest.isDone)
            {
                yield return null;
            }

            mpb.ed.SetLanguageFont(mainRequest.asset);

            var subRequest = Resources.LoadAsync<Font>(GetSubFontPath(mpb.ed.language));
            while (!subRequest.isDone)
            {
                yield return null;
            }

            mpb.ed.SetLanguageSubFont(subRequest.asset);

            if (callback != null)
            {
                callback();
            }
        }


        /// <summary>
        /// Builds the Resources path of the main font. ja and en share one font family and use the
        /// language code as both folder and name suffix; for example, en gives
        /// Font/en/FontMain/...-en. ko has its own font. Any other language gives an empty string.
        /// </summary>
        private string GetMainFontPath(LANGUAGE language)
        {
            string str = language.ToString();

            switch (language)
            {
                case LANGUAGE.ja:
                case LANGUAGE.en:
                    return string.Format("Font/{0}/FontMain/FOT-MatisseProN-EB-{0}", str);

                case LANGUAGE.ko:
                    return string.Format("Font/{0}/FontMain/FOTK-YDParansaeM", str);
            }

            return string.Empty;
        }


        /// <summary>
        /// Same scheme as GetMainFontPath for the sub font: ja and en share a code-suffixed name,
        /// ko has its own, and any other language gives an empty string.
        /// </summary>
        private string GetSubFontPath(LANGUAGE language)
        {
            string str = language.ToString();

            switch (language)
            {
                case LANGUAGE.ja:
                case LANGUAGE.en:
                    return string.Format("Font/{0}/FontSub/FOT-ReggaeStd-B-{0}", str);

                case LANGUAGE.ko:
                    return string.Format("Font/{0}/FontSub/FOTK-YDHopeM", str);
            }

            return string.Empty;
        }


        /// <summary>
        /// Clears the boot lists in ExternalData and the load queue before rebuilding them, so
        /// re-running the phase does not queue bundles twice.
        /// </summary>
        private void CreateInAppGameDataloadList()
        {
            mpb.ed.ClearListInBoot();
            loadParams.Clear();

            mpb.StartCoroutine(InAppGameDataloadListTask());
        }

        /// <summary>
        /// Walks assetBundleList and queues each bundle whose path matches a word group, with a
        /// callback that hands the loaded asset to ExternalData. The first matching group wins, so
        /// the order of the checks matters, and bundles that match no group are not queued. When
        /// the pass ends, Dataload starts.
        /// </summary>
        private IEnumerator InAppGameDataloadListTask()
        {
            var limitTime = Time.realtimeSinceStartup + DATALOAD_LIST_TASK_PROC_TIME;

            foreach (var data in assetBundleList)
            {
                if (AddLoadParam(true, data, languageStringBinParams,
                    (ed, asset, finished, d) =>
                    {
                        ed.SetLanguageString(asset, true);
                        finished();
                    }))
                {
                    continue;
                }

                if (AddLoadParam(true, data, ngWordDataParams,
                    (ed, asset, finished, d) =>
                    {
                        ed.NgWordData(asset);
                        finished();
                    }))
                {
                    continue;
                }

                if (AddLoadParam(true, data, setRulesParams,
                    (ed, asset, finished, d) =>
                    {
                        ed.SetRules(asset);
                        finished();
                    }))
                {
                    continue;
                }

                if (AddLoadParam(true, data, setPlayerParamInfoParams,
                    (ed, asset, finished, d) =>
                    {
                        ed.SetPlayerParamInfo(asset);
                        finished();
                    }))
                {
                    continue;
                }

                if (AddLoadParam(true, data, commonTextureListParams,
                    (ed, asset, finished, d) =>
                    {
                        ed.SetTextList(asset, ResourceManager.TextureNamesType.CommonTextures);
                        finished();
                    }))
                {
                    continue;
                }

                // In this path the audio asset goes to SetInAppCriAudio; the normal path uses
                // SetCriAudio.
                if (AddLoadParam(true, data, criAudioParams,
                    (ed, asset, finished, d) =>
                    {
                        ed.SetInAppCriAudio(asset);
                        finished();
                    }))
                {
                    continue;
                }

                // Atlas check
                if (AddLoadParam(true, data, atlasParams,
                    (ed, asset, finished, d) =>
                    {
                        ed.CheckAtlasTextureCRC(asset);
                        finished();
                    }))
                {
                    continue;
                }

                // AtlasSpriteList
                if (AddLoadParam(true, data, atlasSpriteListParams,
                    (ed, asset, finished, d) =>
                    {
                        ed.SetAtlasSpriteList(asset);
                        finished();
                    }))
                {
                    continue;
                }

                if (AddLoadParam(true, data, titleCallDataListParams,
                    (ed, asset, finished, d) =>
                    {
                        ed.SetTitleCallDataList(asset);
                        finished();
                    }))
                {
                    continue;
                }

                // The time check is reached only for bundles that matched no group, because a
                // match continues the loop. With a 0.02 s budget, a pass that starts at t = 1.00
                // yields at the first unmatched bundle it reaches after t = 1.02.
                if (Time.realtimeSinceStartup > limitTime)
                {
                    yield return null;
                    limitTime = Time.realtimeSinceStartup + DATALOAD_LIST_TASK_PROC_TIME;
                }
            }

            ChangePhase(Phase.Dataload);
        }


        /// <summary>
        /// Both list callbacks call this, and only the one that finishes second finds both flags
        /// set and moves on to CheckCache.
        /// </summary>
        private void CheckAssetBundleLists()
        {
            if (isLoadedBootAssetBundleList && isLoadedAssetBundleList)
            {
                ChangePhase(Phase.CheckCache);
            }
        }


        /// <summary>
        /// Checks whether every bundle left by TrimAssetBundle is already cached. If so, the
        /// download is skipped; otherwise caching starts. downloadSize is not read here.
        /// </summary>
        private void CheckCache()
        {
            mpb.StartCoroutine(ABRCache.IsAllCachedCoroutine(TrimAssetBundle(assetBundleList),
                (result, downloadSize) =>
                {
                    if (result)
                    {
                        ChangePhase(Phase.DataloadList);
                    }
                    else
                    {
                        CacheAssetBundle();
                    }
                }));
        }


        /// <summary>
        /// Starts caching the trimmed list. A true result moves to Download, where cache.Update is
        /// polled; false goes straight to building the load list.
        /// </summary>
        private void CacheAssetBundle()
        {
            cache.Cache(TrimAssetBundle(assetBundleList), result =>
                {
                    if (result)
                    {
                        ChangePhase(Phase.Download);
                    }
                    else
                    {
                        ChangePhase(Phase.DataloadList);
                    }
                });
        }


        /// <summary>
        /// Loads the boot bundle list text for the current language, with path and name formatted
        /// from the language code. On success it replaces assetBundleList with the parsed entries
        /// minus other voice sets' audio, passes the list to the network manager and ExternalData,
        /// and sets its flag. A null text or a load error opens the error dialog and returns to
        /// AssetBundleList.
        /// </summary>
        private void LoadBootAssetBundleList()
        {
            mpb.StartCoroutine(SingleObject<ABRManager>.instance.LoadObfuscatedTextCoroutine(
                string.Format(GameConfig.ASSET_BUNDLE_FIRST_DATA_PATH, mpb.ed.language.ToString()),
                string.Format(GameConfig.ASSET_BUNDLE_FIRST_DATA_NAME, mpb.ed.language.ToString()),
                true, false, false,
                text =>
                {
                    if (text != null)
                    {
                        string fixText = text;

                        assetBundleList.Clear();
                        var bundleData = StringUtil.Deserialize<AssetBundleAssetData[]>(fixText, true);
                        assetBundleList.AddRange(TrimSwitchableAssetBundle(bundleData));

                        mpb.nm.SetAssetConvertDataFirst(assetBundleList);
                        mpb.ed.SetBootLanguageTextureList(mpb.nm.asset_bundle_list_first);

                        isLoadedBootAssetBundleList = true;

                        CheckAssetBundleLists();
                    }
                    else
                    {
                        ChangePhase(Phase.NetworkError, Phase.AssetBundleList);
                    }
                },
                name =>
                {
                    ChangePhase(Phase.NetworkError, Phase.AssetBundleList);
                }));
        }


        /// <summary>
        /// Loads the full bundle list the same way but leaves assetBundleList alone; its entries
        /// only go to the network manager and to ExternalData's download texture list.
        /// </summary>
        private void LoadAssetBundleList()
        {
            mpb.StartCoroutine(SingleObject<ABRManager>.instance.LoadObfuscatedTextCoroutine(
                string.Format(GameConfig.ASSET_BUNDLE_DATA_PATH, mpb.ed.language.ToString()),
                string.Format(GameConfig.ASSET_BUNDLE_DATA_NAME, mpb.ed.language.ToString()),
                true, false, false,
                text =>
                {
                    if (text != null)
                    {
                        string fixText = text;

                        var bundleData = StringUtil.Deserialize<AssetBundleAssetData[]>(fixText, true);
                        mpb.nm.SetAssetConvertData(bundleData);
                        mpb.ed.SetDownloadLanguageTextureList(mpb.nm.asset_bundle_list);

                        isLoadedAssetBundleList = true;

                        CheckAssetBundleLists();
                    }
                    else
                    {
                        ChangePhase(Phase.NetworkError, Phase.AssetBundleList);
                    }
                },
                name =>
                {
                    ChangePhase(Phase.NetworkError, Phase.AssetBundleList);
                }));
        }


        /// <summary>
        /// Clears the boot lists and the queue, then rebuilds the queue for the normal path.
        /// </summary>
        private void CreateDataloadList()
        {
            mpb.ed.ClearListInBoot();
            loadParams.Clear();

            mpb.StartCoroutine(DataloadListTask());
        }


        /// <summary>
        /// Same matching as InAppGameDataloadListTask, run over the normal-path list, except that
        /// audio goes to SetCriAudio.
        /// </summary>
        private IEnumerator DataloadListTask()
        {
            var limitTime = Time.realtimeSinceStartup + DATALOAD_LIST_TASK_PROC_TIME;

            foreach (var data in assetBundleList)
            {
                if (AddLoadParam(true, data, languageStringBinParams,
                    (ed, asset, finished, d) =>
                    {
                        ed.SetLanguageString(asset, true);
                        finished();
                    }))
                {
                    continue;
                }

                if (AddLoadParam(true, data, ngWordDataParams,
                    (ed, asset, finished, d) =>
                    {
                        ed.NgWordData(asset);
                        finished();
                    }))
                {
                    continue;
                }

                if (AddLoadParam(true, data, setRulesParams,
                    (ed, asset, finished, d) =>
                    {
                        ed.SetRules(asset);
                        finished();
                    }))
                {
                    continue;
                }

                if (AddLoadParam(true, data, setPlayerParamInfoParams,
                    (ed, asset, finished, d) =>
                    {
                        ed.SetPlayerParamInfo(asset);
                        finished();
                    }))
                {
                    continue;
                }

                if (AddLoadParam(true, data, commonTextureListParams,
                    (ed, asset, finished, d) =>
                    {
                        ed.SetTextList(asset, ResourceManager.TextureNamesType.CommonTextures);
                        finished();
                    }))
                {
                    continue;
                }

                if (AddLoadParam(true, data, criAudioParams,
                    (ed, asset, finished, d) =>
                    {
                        ed.SetCriAudio(asset);
                        finished();
                    }))
                {
                    continue;
                }

                // Atlas check
                if (AddLoadParam(true, data, atlasParams,
                    (ed, asset, finished, d) =>
                    {
                        ed.CheckAtlasTextureCRC(asset);
                        finished();
                    }))
                {
                    continue;
                }

                // AtlasSpriteList
                if (AddLoadParam(true, data, atlasSpriteListParams,
                    (ed, asset, finished, d) =>
                    {
                        ed.SetAtlasSpriteList(asset);
                        finished();
                    }))
                {
                    continue;
                }

                if (AddLoadParam(true, data, titleCallDataListParams,
                    (ed, asset, finished, d) =>
                    {
                        ed.SetTitleCallDataList(asset);
                        finished();
                    }))
                {
                    continue;
                }

                if (Time.realtimeSinceStartup > limitTime)
                {
                    yield return null;
                    limitTime = Time.realtimeSinceStartup + DATALOAD_LIST_TASK_PROC_TIME;
                }
            }

            ChangePhase(Phase.Dataload);
        }


        /// <summary>
        /// Resets the texture image list and hands the queue to load.Load; UpdatePhase then polls
        /// load.Update until it reports done.
        /// </summary>
        private void LoadAssetBundle()
        {
            mpb.ed.rm.ResetTextImageList();
            load.Load(loadParams);
        }


        /// <summary>
        /// Saves the cache list, assigns atlas textures, deletes unused cached bundles, and
        /// replaces the pre-common manager with the common managers. It creates each remaining
        /// singleton only if absent, then loads the notes scene and goes Idle.
        /// </summary>
        private void Complete()
        {
            try
            {
                UserCaching.AssetBundleCaching.SaveCacheList(true);

                // SetAtlasTextureReference runs its callback before its first yield, so the body
                // below runs inside this StartCoroutine call.
                mpb.StartCoroutine(SetAtlasTextureReference(() =>
                {
                    DeleteUnusedCache();

                    SingleObject<ProjectManager>.instance.DestroyPreCommonManager();

                    SingleObject<ProjectManager>.instance.CreateCommonManager();
                    SingleObject<ProjectManager>.instance.CreateWebviewManager();
                    SingleObject<ProjectManager>.instance.CreateSystemTextManager();
                    SingleObject<ProjectManager>.instance.CreatePurchaseManager();
                    SingleObject<ProjectManager>.instance.CreateTutorialManager();
                    SingleObject<ProjectManager>.instance.CreateCriAudioManager();
                    if (!SingleObject<GrowthPushManager>.isInstance)
                    {
                        SingleObject<GrowthPushManager>.SetInstance();
                    }

                    // If the notification manager already exists, non-Japan ROMs make it reload
                    // its language strings, so it uses the current language.
                    if (!SingleObject<LocalNotificationManager>.isInstance)
                    {
                        SingleObject<LocalNotificationManager>.SetInstance();
                    }
                    else if (!SystemConfig.isJapanRom)
                    {
                        SingleObject<LocalNotificationManager>.instance.ReloadLanguageString();
                    }

                    if (!SingleObject<AdjustManager>.isInstance)
                    {
                        SingleObject<AdjustManager>.SetInstance();
                    }

                    if (!SingleObject<SmartBeat.SmartBeatBehaviour>.isInstance)
                    {
                        SingleObject<SmartBeat.SmartBeatBehaviour>.SetInstance();
                    }

                    if (IsDeployedCriAudio("nrb") || CriAudioManager.IsDeployedInAppCriAudio("nrb"))
                    {
                        SingleObject<ProjectManager>.instance.CreateCriAudioManager();
                    }

                    // A pending in-app resource reload is passed to UIAtlas once, and then the
                    // flag is cleared.
                    if (mpb.ed.IsBootReloadInAppResource)
                    {
                        UIAtlas.SetReloadAllInAppGameResource(true);
                        mpb.ed.IsBootReloadInAppResource = false;
                    }

                    // The scene change is requested before going Idle, so no later phase work
                    // follows the notes scene load.
                    mpb.sm.LoadScene(SceneList.SceneNotes, TransitMode.Notes_Top, false, false);
                    ChangePhase(Phase.Idle);
                }));
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// Returns true when the bundle path matches words, which tells the caller to stop checking
        /// further groups. With isLoad set, the pair is queued for load.Load; otherwise the
        /// callback runs at once with a null asset and a no-op finish action. An unmatched bundle
        /// returns false and queues nothing.
        /// </summary>
        private bool AddLoadParam(bool isLoad, AssetBundleAssetData assetData, List<string> words,
            AssetBundleResource.LoadCallback callback)
        {
            if (ABRManager.IsContainedAssetBundlePath(assetData.asset_path, words))
            {
                if (isLoad)
                {
                    loadParams.Add(new LoadParam(assetData, callback));
                }
                else
                {
                    if (callback != null)
                    {
                        callback(mpb.ed, null, () => { }, assetData);
                    }
                }

                return true;
            }

            return false;
        }


        /// <summary>
        /// Marks the banner download as started and not done; the success and failure callbacks
        /// then set isBannerDone and record the outcome.
        /// </summary>
        private void StartDownloadBanner()
        {
            isBannerStart = true;
            isBannerDone = false;

            SingleObject<BannerDownloader>.instance.LoadAllTitleBanners(
                () =>
                {
                    isBannerDone = true;
                    isBannerSucceed = true;
                },
                () =>
                {
                    isBannerDone = true;
                    isBannerSucceed = false;
                });
        }


        /// <summary>
        /// Restarts the banner download with no delay, but only if the last attempt ended in
        /// failure, then returns to Banner. If a download is still running, Banner keeps waiting
        /// for it.
        /// </summary>
        private void RetryBannerDownload()
        {
            if (isBannerDone && !isBannerSucceed)
            {
                isBannerDone = false;
                SingleObject<BannerDownloader>.instance.RetryDownload(0f);
            }

            ChangePhase(Phase.Banner);
        }


        /// <summary>
        /// Waits until the banner download has started and finished. Success completes the boot;
        /// failure opens the error dialog and comes back through BannerRetry.
        /// </summary>
        private void UpdateBannerDownload()
        {
            if (isBannerStart && isBannerDone)
            {
                if (isBannerSucceed)
                {
                    ChangePhase(Phase.Complete);
                }
                else
                {
                    ChangePhase(Phase.NetworkError, Phase.BannerRetry);
                }
            }
        }


        private void SetProgressText(string text)
        {
            pageBootDownload.progress.text = text;
        }


        /// <summary>
        /// Eases the slider toward current/max, clamped to 0..1, by 10% of the remaining gap per
        /// call, and snaps once current reaches max. For example, current 3 and max 7 give a target
        /// of 0.4286; from 0.2 the shown value becomes 0.2 + 0.1 × 0.2286 = 0.2229. With max 0 or
        /// less, the raw current value is clamped instead.
        /// </summary>
        private void SetProgress(int current, int max)
        {
            toProgress = 0;

            if (max > 0)
            {
                toProgress = Mathf.Clamp01((float)current / max);
            }
            else
            {
                toProgress = Mathf.Clamp01((float)current);
            }

            var progress = fromProgress = Mathf.Lerp(fromProgress, toProgress, 0.1f);
            if (current >= max)
            {
                progress = fromProgress = toProgress;
            }

            pageBootDownload.slider.value = progress;
        }


        /// <summary>
        /// Gives the page's atlases their textures through the resource manager and calls callback
        /// without yielding.
        /// </summary>
        private IEnumerator SetAtlasTextureReference(Action callback)
        {
            mpb.rm.SetAtlasTexture(pageBootDownload.atlases, pageBootDownload.atlasTextureIds);

            if (callback != null)
            {
                callback();
            }

            yield break;
        }


        /// <summary>
        /// True only when the acf, acb and awb files for fileName are all deployed.
        /// </summary>
        private bool IsDeployedCriAudio(string fileName)
        {
            return CriAudioManager.IsDeployedAcf(fileName) && CriAudioManager.IsDeployedAcb(fileName) &&
                   CriAudioManager.IsDeployedAwb(fileName);
        }
    }


    /// <summary>
    /// Page for Boot_Retry with no root transform. As soon as it starts, it sends the scene back to
    /// Boot_Top.
    /// </summary>
    [Serializable]
    private class PageBootRetry : PageBase
    {
        public PageBootRetry(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
        }


        public override void Start()
        {
            base.Start();

            mpb.sm.TransitTo(TransitMode.Boot_Top);
        }


        public override void End()
        {
            base.End();
        }


        public override void Update()
        {
            base.Update();
        }


        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Boot_Retry;
        }
    }


    /// <summary>
    /// Title page for Boot_Top. On start it resets the country setting and fonts and destroys the
    /// common and project managers, so the next boot pass rebuilds them in Complete. When it turns
    /// on, it hands over to Boot_Connecting.
    /// </summary>
    [Serializable]
    private class PageBootTop : PageBase
    {
        public PageBootTop(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
        }


        public override void Start()
        {
            base.Start();

            mpb.ed.userInfo.ResetJapanCountrySetting();
            mpb.ed.ResetLanguageFont();

            if (SingleObject<CommonManager>.isInstance)
            {
                Object.DestroyObject(SingleObject<CommonManager>.instance.gameObject);
            }

            if (SingleObject<ProjectManager>.isInstance)
            {
                SingleObject<ProjectManager>.instance.DestroyManagers();
            }
        }


        public override void End()
        {
            base.End();
        }


        public override void Update()
        {
            base.Update();

            if (isOnChanged && isOn)
            {
                mpb.sm.TransitTo(TransitMode.Boot_Connecting);
            }

            if (isTweensOnChanged)
            {
                if (!isTweensOn())
                {
                }
            }
        }


        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Boot_Top;
        }
    }


    /// <summary>
    /// Page for Boot_JailBreak; each override only forwards to PageBase.
    /// </summary>
    [Serializable]
    private class PageJailBreak : PageBase
    {
        public PageJailBreak(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
        }


        public override void Start()
        {
            base.Start();
        }


        public override void End()
        {
            base.End();
        }


        public override void Update()
        {
            base.Update();
        }


        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Boot_JailBreak;
        }
    }


    /// <summary>
    /// Labels on the confirm page that show the chosen server, language and country names.
    /// </summary>
    [Serializable]
    public class DataPageSelectConfirm
    {
        public UILabel serverValue;
        public UILabel languageValue;
        public UILabel countryValue;
    }

    public class PageSelectConfirm : PageBase
    {
        public PageSelectConfirm(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
        }

        private DataPageSelectConfirm pageSelectConfirm
        {
            get { return bm.dataPageSelectConfirm; }
        }

        /// <summary>
        /// Fills the labels with the region name for region_code, the English name of the current
        /// language and the English name of the country_code entry. It then points the back key at
        /// SelectConfirmNO.
        /// </summary>
        public override void Start()
        {
            base.Start();
            RegionAssetData data = mpb.rm.GetRegionAssetData(mpb.ed.userInfo.region_code);
            pageSelectConfirm.serverValue.text = data.regionName;
            pageSelectConfirm.languageValue.text = mpb.ed.rm.GetLanguageConfigData(mpb.ed.language.ToString()).english;
            pageSelectConfirm.countryValue.text = mpb.ed.rm.getCountryList[mpb.ed.userInfo.country_code].english;
            bm.SetSelectConfirmBackKeyAction();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Boot_SelectConfirm == transitMode;
        }

        protected override void OnChange(bool isOn)
        {
            base.OnChange(isOn);
        }
    }
    [Serializable]
    public class DataPageSelectCountry
    {
        public CommonButtonSetting okButtonSetting;
        public InfiniteScrollSelectCountryList list;
    }

    /// <summary>
    /// Country list page. The list is filled once in the constructor from the resource manager's
    /// country list and scrolled back to the top on each start; End hides the scroll bar again.
    /// </summary>
    public class PageSelectCountry : PageBase
    {
        private DataPageSelectCountry pageSelectCountry
        {
            get { return bm.dataPageSelectCountry; }
        }

        public PageSelectCountry(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
            pageSelectCountry.list.Initialize(mpb.rm.getCountryList);
        }

        public override void Start()
        {
            base.Start();
            pageSelectCountry.list.SetActiveScrollBar(true); // 誤表示対策
            pageSelectCountry.list.ResetScrollPosition();
        }

        public override void End()
        {
            base.End();
            pageSelectCountry.list.SetActiveScrollBar(false);
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Boot_SelectCountry == transitMode;
        }

        protected override void OnChange(bool isOn)
        {
            base.OnChange(isOn);
        }
    }
    [Serializable]
    public class DataPageSelectLanguage
    {
        public CommonButtonSetting okButtonSetting;
        public InfiniteScrollSelectLanguageList list;
    }

    /// <summary>
    /// Language list page. The constructor fills the list with the available languages and the
    /// user's current language; scrolling is handled as on the country page.
    /// </summary>
    public class PageSelectLanguage : PageBase
    {
        public PageSelectLanguage(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
            pageSelectLanguage.list.Initialize(mpb.ed.rm.getLanguageList, mpb.ed.userInfo.language);
        }

        private DataPageSelectLanguage pageSelectLanguage
        {
            get { return bm.dataPageSelectLanguage; }
        }

        public override void Start()
        {
            base.Start();
            pageSelectLanguage.list.SetActiveScrollBar(true); // 誤表示対策
            pageSelectLanguage.list.ResetScrollPosition();
        }

        public override void End()
        {
            base.End();
            pageSelectLanguage.list.SetActiveScrollBar(false);
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Boot_SelectLanguage == transitMode;
        }

        protected override void OnChange(bool isOn)
        {
            base.OnChange(isOn);
        }
    }
    /// <summary>
    /// Server page widgets. isFrame drives the highlight frame of the recommended entry, and the
    /// two static flags are selection state shared across instances.
    /// </summary>
    [Serializable]
    public class DataPageSelectServer
    {
        public CommonButtonSetting okButtonSetting;
        public InfiniteScrollSelectServerList list;
        public bool isFrame;
        public UILabel AppropriateServerNameValue;
        public UISprite AppropriateServerFrameValue;
        public static bool Recommended_SelectState;
        public static bool Other_SelectState;
    }

    public class PageSelectServer : PageBase
    {
        private DataPageSelectServer pageSelectServer
        {
            get { return bm.dataPageSelectServer; }
        }

        /// <summary>
        /// Marks the recommended server as selected and shows the name of the user's current
        /// region. It fills the list from GetRegionAssetNoPickUpList, flips isFrame from its
        /// serialized value, shows the frame to match, and takes the OK button out of gray-out.
        /// </summary>
        public PageSelectServer(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
            try
            {
                DataPageSelectServer.Recommended_SelectState = true;

                RegionAssetData regionData = null;
                regionData = mpb.ed.rm.GetRegionAssetData((GameConfig.RegionList)mpb.ed.userInfo.region_code);

                pageSelectServer.AppropriateServerNameValue.text = regionData.regionName;

                pageSelectServer.AppropriateServerFrameValue.enabled = false;

                pageSelectServer.list.Initialize(mpb.rm.GetRegionAssetNoPickUpList(mpb.ed.userInfo.region_code));
                pageSelectServer.isFrame = !pageSelectServer.isFrame;

                pageSelectServer.AppropriateServerFrameValue.enabled = pageSelectServer.isFrame;

                pageSelectServer.okButtonSetting.ChangeGrayOutMode(false);
            }
            catch (UnityException e)
            {

            }
            
        }

        public override void Start()
        {
            base.Start();
            pageSelectServer.list.SetActiveScrollBar(true); // 誤表示対策
            pageSelectServer.list.ResetScrollPosition();
        }

        public override void End()
        {
            base.End();
            pageSelectServer.list.SetActiveScrollBar(false);
        }

        /// <summary>
        /// The frame follows Recommended_SelectState on every frame, so an isFrame value set
        /// elsewhere lasts at most until the next Update.
        /// </summary>
        public override void Update()
        {
            base.Update();
            if (DataPageSelectServer.Recommended_SelectState == false)
            {
                pageSelectServer.isFrame = false;
            }
            else
            {
                pageSelectServer.isFrame = true;
            }
            pageSelectServer.AppropriateServerFrameValue.enabled = pageSelectServer.isFrame;
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Boot_SelectServer == transitMode;
        }

        protected override void OnChange(bool isOn)
        {
            base.OnChange(isOn);
        }
    }
    /// <summary>
    /// Page for Boot_Storage; each override only forwards to PageBase.
    /// </summary>
    [Serializable]
    private class PageStorage : PageBase
    {
        public PageStorage(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
        }


        public override void Start()
        {
            base.Start();
        }


        public override void End()
        {
            base.End();
        }


        public override void Update()
        {
            base.Update();
        }


        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Boot_Storage;
        }
    }

    /// <summary>
    /// Root transforms of the pages, assigned in the Inspector and passed to the page constructors.
    /// </summary>
    public Transform rootPageBootTop;

    public Transform rootPageBootDownload;

    public Transform rootPageStorage;

    public Transform rootPageJailBreak;
    public Transform rootPageSelectCountry;
    public Transform rootPageSelectServer;
    public Transform rootPageSelectLanguage;
    public Transform rootPageSelectConfirm;

    public Transform rootPageNetworkError;

    private PageBootTop pageBootTop;

    private PageBootDownload pageBootDownload;
    private PageStorage pageStorage;

    private PageJailBreak pageJailBreak;
    private PageSelectCountry pageSelectCountry;
    private PageSelectServer pageSelectServer;
    private PageSelectLanguage pageSelectLanguage;
    private PageSelectConfirm pageSelectConfirm;
    private PageBootRetry pageBootRetry;

    /// <summary>
    /// Current BootProgress step as an int; the download page's phases set it, and
    /// GetBootProgressText reads it.
    /// </summary>
    private int bootProgress;

    /// <summary>
    /// Widget holders that the pages read through their bm accessors.
    /// </summary>
    public DataPageBootDownload dataPageBootDownload;
    public DataPageSelectConfirm dataPageSelectConfirm;
    public DataPageSelectCountry dataPageSelectCountry;
    public DataPageSelectLanguage dataPageSelectLanguage;
    public DataPageSelectServer dataPageSelectServer;

    /// <summary>
    /// Creates a PreCommonManager if none exists and waits until SceneManager reports it
    /// initialized before building the pages. It then registers every page and transits to the
    /// start page: Boot_Top, unless CheckStartTransitMode picks another from
    /// ExternalData.transitParam. Finally it applies the language defaults and sets isReady.
    /// </summary>
    private IEnumerator Start()
    {
        if (!SingleObject<PreCommonManager>.isInstance)
        {
            SingleObject<ProjectManager>.instance.CreatePreCommonManager();
        }

        while (!SceneManager.isInitializePreCommon)
        {
            yield return null;
        }

        pages.AddPage(pageBootTop = new PageBootTop(this, rootPageBootTop));

        pages.AddPage(pageBootDownload = new PageBootDownload(this, rootPageBootDownload));

        pages.AddPage(pageStorage = new PageStorage(this, rootPageStorage));

        pages.AddPage(pageJailBreak = new PageJailBreak(this, rootPageJailBreak));

        pages.AddPage(pageSelectCountry = new PageSelectCountry(this, rootPageSelectCountry));

        pages.AddPage(pageSelectServer = new PageSelectServer(this, rootPageSelectServer));

        pages.AddPage(pageSelectLanguage = new PageSelectLanguage(this, rootPageSelectLanguage));

        pages.AddPage(pageSelectConfirm = new PageSelectConfirm(this, rootPageSelectConfirm));
        // The retry page has no root transform of its own.
        pages.AddPage(pageBootRetry = new PageBootRetry(this, null));

        TransitPage(CheckStartTransitMode(TransitMode.Boot_Top, ed.transitParam));

        SetDeviceLanguageData();
        SetDefaultLanguageData();

        isReady = true;
    }


    /// <summary>
    /// Resets bootProgress to Start (0) and registers the scene as SceneBoot; Unity runs this
    /// before the Start coroutine.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        SetBootProgress(0);
        SetParam(SceneList.SceneBoot);
    }


    /// <summary>
    /// Picks a language from the device only on non-Japan ROMs and only until a country has been
    /// chosen: Korean devices get ko, all others get en.
    /// </summary>
    public void SetDeviceLanguageData()
    {
        if (SystemConfig.isJapanRom)
        {
            return;
        }

        if (ed.userInfo.IsSelectCountry())
        {
            return;
        }

        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            ed.userInfo.language = (int)UILabel.Language.ko;
        }
        else
        {
            ed.userInfo.language = (int)UILabel.Language.en;
        }
    }


    /// <summary>
    /// On non-Japan ROMs, loads the default language data and rewrites each child label, inactive
    /// ones included, that has a languageID, is not flagged IsLanguage and has a non-empty lookup
    /// result. Labels that fail any of these checks keep their text.
    /// </summary>
    public void SetDefaultLanguageData()
    {
        if (SystemConfig.isJapanRom)
        {
            return;
        }

        rm.LoadDefaultLanguageData();

        var labels = GetComponentsInChildren<UILabel>(true);
        foreach (UILabel label in labels)
        {
            if (label.IsLanguage || string.IsNullOrEmpty(label.languageID))
                continue;

            var text = ed.GetLanguageData(label.languageID);

            if (string.IsNullOrEmpty(text))
                continue;

            label.text = text;
        }
    }

    protected override void Update()
    {
        base.Update();
    }


    #region PageServerSelect


    /// <summary>
    /// Steps shown on the boot progress display, numbered 0 (Start) to 7 (Complete). Max (8) is the
    /// step count used as the label's total, and Max - 1 is the slider's maximum.
    /// </summary>
    public enum BootProgress
    {
        Start,

        Startup,

        Manifest,

        AssetBundleList,

        Download,

        Dataload,

        Banner,

        Complete,

        Max
    }

    #endregion


    #region PageLanguageSelect

    /// <summary>
    /// OK handler for the language page: applies the language picked in the list.
    /// </summary>
    public void SelectLanguageOK()
    {
        SetSelectLanguage(dataPageSelectLanguage.list.selectLanguage);
    }
    /// <summary>
    /// Stores the language and picks the next page. With two or fewer regions the server page is
    /// skipped and confirmation follows; otherwise the server page is shown. For example, 2 regions
    /// go to Boot_SelectConfirm and 3 go to Boot_SelectServer.
    /// </summary>
    private void SetSelectLanguage(int language)
    {
        ed.userInfo.language = language;

        if (rm.GetRegionAssetList().regionList.Count <= 2)
        {
            sm.TransitTo(TransitMode.Boot_SelectConfirm, false);
        }
        else
        {
            sm.TransitTo(TransitMode.Boot_SelectServer, false);
        }
    }

    #endregion


    #region PageSelectServer

    /// <summary>
    /// OK handler for the server page: moves on to confirmation.
    /// </summary>
    public void SelectServerOK()
    {
        sm.TransitTo(TransitMode.Boot_SelectConfirm, false);
    }

    #endregion


    #region PageSelectCountry

    /// <summary>
    /// OK handler for the country page: re-applies the current language, so it follows the same
    /// server-or-confirm routing as the language page.
    /// </summary>
    public void SelectCountryOK()
    {
        SetSelectLanguage(ed.userInfo.language);
    }

    #endregion


    #region PageSelectConfirm

    /// <summary>
    /// Final confirmation: marks the country as chosen, derives the voice code from the language,
    /// saves user info, and then starts the download page.
    /// </summary>
    public void SelectConfirmOK()
    {
        ed.userInfo.is_select_country = true;
        ed.userInfo.SetVoiceCode((LANGUAGE)ed.userInfo.language);
        ed.userInfo.Save();
        sm.TransitTo(TransitMode.Boot_Connecting, false);
    }

    #endregion


    #region PageBackKey

    /// <summary>
    /// Shows the language page only when more than one language exists. With exactly one, its code
    /// is parsed as a UILabel.Language name and applied directly, skipping the page.
    /// </summary>
    public void TransitLanguage()
    {
        var langList = ed.rm.getLanguageList.Values.ToArray();
        if (langList.Length > 1)
        {
            sm.TransitTo(TransitMode.Boot_SelectLanguage, false);
        }
        else
        {
            UILabel.Language lang = (UILabel.Language)Enum.Parse(typeof(UILabel.Language), langList[0].code);
            SetSelectLanguage((int)lang);
        }
    }

    /// <summary>
    /// Does nothing on Japan ROMs; otherwise opens the country page.
    /// </summary>
    public void TransitCountry()
    {
        if (SystemConfig.isJapanRom)
        {
            return;
        }

        sm.TransitTo(TransitMode.Boot_SelectCountry, false);
    }

    /// <summary>
    /// Makes the back key on the confirm page call SelectConfirmNO.
    /// </summary>
    public void SetSelectConfirmBackKeyAction()
    {
        sm.SetBackKeyCallback(SelectConfirmNO);
    }

    /// <summary>
    /// Going back from confirmation returns to country selection.
    /// </summary>
    public void SelectConfirmNO()
    {
        TransitCountry();
    }

    #endregion


    public void SetBootProgress(int progress)
    {
        bootProgress = progress;
    }


    /// <summary>
    /// Shows the step counting from one against the step count: Download (4) gives "5 / 8" and
    /// Complete (7) gives "8 / 8".
    /// </summary>
    public string GetBootProgressText()
    {
        return string.Format("{0} / {1}", bootProgress + 1, (int)BootProgress.Max);
    }


    /// <summary>
    /// Handler for the recommended-server entry, ignored when the server list has no entries. It
    /// plays the select sound and toggles isFrame; if that turns the frame on, it sets region_code
    /// to 1. It then marks the recommended choice selected and the other deselected. Because Update
    /// copies Recommended_SelectState into isFrame, the frame shows from the next frame either way.
    /// </summary>
    public void OnClickAppropriateServer()
    {
        if (dataPageSelectServer.list.max < 1)
        {
            return;
        }

        am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

        dataPageSelectServer.isFrame = !dataPageSelectServer.isFrame;

        if (dataPageSelectServer.isFrame)
        {
            ed.userInfo.region_code = 1;
        }

        DataPageSelectServer.Recommended_SelectState = true;
        DataPageSelectServer.Other_SelectState = false;
    }
}
