/*
 * Loads and shows one map in its own scene, without battle logic. Start hides the shared UI
 * layers, sets the panel render queues and builds a green mask texture. It then loads the asset
 * bundle conversion table into NetworkManager and calls LoadStart. Update spends each frame on a
 * queue of coroutines while any remain. Once the queue is empty, resourceCount has reached a
 * nonzero downloadMaxCount and mapId is nonzero, Update runs StartMap, which places the MapRoot
 * objects and fetches the MapInfo, and then StartLoadMap, which flushes the old loader and runs a
 * new MapLoader through MapLoaderAdaptor. The zoom toggle is eased over several frames by
 * UpdateZoomScale.
 */
using GameBattle;
using System.Collections.Generic;
using UnityEngine;
using AssetBundleResource;

public class CheckMapSceneManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake with no duplicate check, so the instance that woke most recently is the one
    /// returned by instance.
    /// </summary>
    private static CheckMapSceneManager _instance;
    private GameReferenceContainer _container;

    /// <summary>
    /// Start writes its mainTexture, so it is expected to be assigned in the inspector.
    /// </summary>
    public UITexture maskTexture;

    /// <summary>
    /// Compared with downloadMaxCount in Update, and reset to 0 when the map load is triggered;
    /// this class never increments it.
    /// </summary>
    public int resourceCount = 0;

    /// <summary>
    /// Zero disables the load trigger in Update; LoadStart adds the pending queue length to it.
    /// </summary>
    public int downloadMaxCount = 0;

    //================================================================================
    // プロパティ
    //================================================================================
    public static CheckMapSceneManager instance { get { return _instance; } }
    public GameReferenceContainer container { get { return _container; } }
    public GameReferenceContainer grc { get { return _container; } }

    public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
    public NetworkManager nm { get { return SingleObject<NetworkManager>.instance; } }
    /// <summary>
    /// Unlike the other accessors, this one creates the ProjectManager singleton on first access if
    /// none exists yet.
    /// </summary>
    public ProjectManager pm { get { if (!SingleObject<ProjectManager>.isInstance) ProjectManager.Create(); return SingleObject<ProjectManager>.instance; } }
    public CommonManager cm { get { return SingleObject<CommonManager>.instance; } }
    public AudioManager am { get { return SingleObject<AudioManager>.instance; } }
    public WebViewManager wvm { get { return SingleObject<WebViewManager>.instance; } }
    public ResourceManager rm { get { return SingleObject<ResourceManager>.instance; } }
    public ABRManager abrm { get { return SingleObject<ABRManager>.instance; } }

    /// <summary>
    /// Caches the singleton on first read; the setter can replace the cached reference.
    /// </summary>
    public MapObjSpriteCreate mosc { get { if (_mosc == null) _mosc = SingleObject<MapObjSpriteCreate>.instance; return _mosc; } set { _mosc = value; } }
    private MapObjSpriteCreate _mosc;

    /// <summary>
    /// Static, so its value is shared by all instances; Awake resets it to 0, so it must be set
    /// after Awake for Update to start a load.
    /// </summary>
    public static uint _mapId;
    public uint mapId { get { return _mapId; } set { _mapId = value; } }
    public MapInfo mapInfo { get; private set; }
    public uint prevMapBgId { get; set; }
    public List<EnvEffect> mapEffects { get; set; }
    public List<MapObjSort> mapObjSorts { get; set; }
    public List<MapObjSort> mapObjBacks { get; set; }

    /// <summary>
    /// False while LoadMap runs, and true once the MapLoader completion callback fires.
    /// </summary>
    public bool isFinishedLoadMap { get; private set; }

    //================================================================================
    // インスタンスフィールド
    //================================================================================
    private MapLoader mapLoader { get; set; }
    private MapRoot[] mapRoots { get; set; }
    /// <summary>
    /// Current zoom; container.zoomRoot is scaled by its inverse.
    /// </summary>
    private float zoomScale = 1.0f;
    /// <summary>
    /// Scale at the start of the current transition, which is the lerp origin.
    /// </summary>
    private float zoomLastScale = 1.0f;
    private float zoomTargetScale = 1.0f;
    /// <summary>
    /// Reciprocal of the transition duration, used to turn the remaining time into progress from 0
    /// to 1.
    /// </summary>
    private float zoomTimeInverse = 1.0f;
    /// <summary>
    /// Remaining transition seconds; 0 means no transition is running.
    /// </summary>
    private float zoomTime = 0;
    /// <summary>
    /// Starts true, so the first click switches to the zoomed-out target.
    /// </summary>
    private bool isZoomIn = true;

    //================================================================================
    // アクティブ化
    //================================================================================
    void Awake()
    {
        _instance = this;

        _container = GetComponent<GameReferenceContainer>();

        if (!SingleObject<ProjectManager>.isInstance)
            ProjectManager.Create();

        mapId = 0;
        prevMapBgId = 0;
        mapEffects = new List<EnvEffect>();
        mapObjSorts = new List<MapObjSort>();
        mapObjBacks = new List<MapObjSort>();

        // Null tells DeleteMapObject that there is nothing to flush before the first load.
        mapLoader = null;
    }

    //================================================================================
    // 開始
    //================================================================================
    void Start()
    {
        // Hides the shared layers so that only the map scene draws.
        cm.CommonLayer.SetActive(false);
        cm.SystemLayer.SetActive(false);
        cm.StoryLayer.SetActive(false);
        cm.LastLayer.SetActive(false);

        container.panelBg.renderQueue = UIPanel.RenderQueue.StartAt;
        // The background panel draws from queue 3000 and the main panel from 3100, so main panel
        // content sorts above the background.
        container.panelBg.startingRenderQueue = 3000;

        container.panel.renderQueue = UIPanel.RenderQueue.StartAt;
        container.panel.startingRenderQueue = 3100;

        //=== マスクテクスチャを作る ===
        Texture2D texture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
        Color[] pixels = new Color[texture.width * texture.height];
        for (int y = 0; y < texture.height; y++)
        {
            for (int x = 0; x < texture.width; x++)
            {
                pixels[y * texture.width + x] = new Color(0.0f, 1.0f, 0.0f, 1.0f);
            }
        }
        texture.SetPixels(pixels);
        texture.wrapMode = TextureWrapMode.Repeat;
        texture.Apply();
        maskTexture.mainTexture = texture;

        // The callback deserializes the text into AssetBundleAssetData entries for NetworkManager,
        // and only then calls LoadStart.
        StartCoroutine(abrm.LoadObfuscatedTextCoroutine(GameConfig.ASSET_BUNDLE_DATA_PATH, GameConfig.ASSET_BUNDLE_DATA_NAME, false, false, true,
            (string text) =>
            {
                string data = text;
                nm.SetAssetConvertData(StringUtil.Deserialize<AssetBundleAssetData[]>(data, true));

                LoadStart();
            }, null));
    }


    /// <summary>
    /// These coroutines are advanced by hand in Update, not through StartCoroutine.
    /// </summary>
    Queue<System.Collections.IEnumerator> queues = new Queue<System.Collections.IEnumerator>();
    //================================================================================
    // 更新
    //================================================================================
    void Update()
    {
        // While anything is queued, the frame goes to the head coroutine alone: no load check and
        // no zoom update run.
        if (this.queues.Count != 0)
        {
            System.Collections.IEnumerator cor = this.queues.Peek();
            // Yielded values are ignored, and the head is removed only when MoveNext reports that
            // it has finished.
            if (!cor.MoveNext())
            {
                this.queues.Dequeue();
            }
            return;
        }

        // Example: downloadMaxCount 3, resourceCount 3 and mapId 5 start the map; resetting
        // resourceCount to 0 stops the next frame from starting it again.
        if (downloadMaxCount != 0 && resourceCount >= downloadMaxCount && mapId > 0)
        {
            resourceCount = 0;
            StartCoroutine(StartMap(() =>
            {
                StartLoadMap();
            }));
        }

        // ズームの更新
        UpdateZoomScale();
    }

    //================================================================================
    // 読み込みを開始する
    //================================================================================
    private void LoadStart()
    {
        LoadStart(false);
    }

    //================================================================================
    // 読み込みを開始する
    //================================================================================
    private void LoadStart(bool isTutorial)
    {
        // With an empty queue this adds 0, which leaves the Update trigger off unless
        // downloadMaxCount is raised elsewhere.
        downloadMaxCount += queues.Count;
    }

    //================================================================================
    // マップの開始
    //================================================================================
    public System.Collections.IEnumerator StartMap(System.Action callback)
    {
        // The roots are positioned before the map info arrives.
        InitializeMapRoots();

        bool wait = true;
        // The wait loop also covers a callback that has not fired when the yielded coroutine ends;
        // if the callback never fires, this coroutine never reaches callback.
        yield return StartCoroutine(SingleObject<ABRManager>.instance.LoadMapInfo(this.mapId,
                (MapInfo x) =>
                {
                    mapInfo = x;
                    wait = false;
                }
                , null));

        while (wait)
            yield return null;

        // Invoked without a null check, so callers must pass a delegate.
        callback();
    }

    //================================================================================
    // マップルートの初期化
    //================================================================================
    private void InitializeMapRoots()
    {
        // Example: a virtual height of 1136 and a field height of 736 give (400 × 0.5) × 1.25 =
        // 250.
        float posY = (SystemConfig.virtualScreenHeight - grc.mapFieldHeight) * 0.5f * 1.25f;
        // Finds only active MapRoot objects; each gets the same offset and a 1.25 scale.
        mapRoots = (MapRoot[])FindObjectsOfType(typeof(MapRoot));
        foreach (MapRoot mapRoot in mapRoots)
        {
            mapRoot.transform.localPosition = new Vector3(0f, posY, 0f);
            mapRoot.transform.localScale = new Vector3(1.25f, 1.25f, 1f);
        }
    }

    //================================================================================
    // マップの読み込み
    //================================================================================
    public void StartLoadMap()
    {
        // Flushes the previous loader's content before a new loader is created.
        DeleteMapObject();
        StartCoroutine(LoadMap());
    }

    //================================================================================
    // マップの読み込み
    //================================================================================
    private System.Collections.IEnumerator LoadMap()
    {
        isFinishedLoadMap = false;

        // The adaptor lets MapLoader read this manager's data and container roots, and replace its
        // lists.
        mapLoader = new MapLoader(new MapLoaderAdaptor(this));
        yield return StartCoroutine(mapLoader.Load(this, false, (List<WaveInfo> x) => FinishedLoadMap(x)));
    }

    private void FinishedLoadMap(List<WaveInfo> oldAttackerSet)
    {
        // The wave list is discarded; only the completion flag is recorded.
        isFinishedLoadMap = true;
    }

    //================================================================================
    // マップオブジェクトを削除する
    //================================================================================
    void DeleteMapObject()
    {
        if (mapLoader != null)
            mapLoader.Flash();
    }

    //================================================================================
    // ズームを設定する
    //================================================================================
    private void SetZoomScale(float zoomScale, float zoomTime)
    {
        // Starts from the current scale, even in the middle of a transition, so retargeting
        // doesn't jump.
        zoomLastScale = this.zoomScale;
        // A duration of at least 0.1 s keeps the reciprocal finite; zero or negative durations
        // become 0.1.
        this.zoomTime = Mathf.Max(0.1f, zoomTime);
        zoomTimeInverse = 1.0f / this.zoomTime;
        // The target is clamped to the range 1–1.25, so float.MaxValue means 1.25.
        zoomTargetScale = Mathf.Clamp(zoomScale, 1.0f, 1.25f);
    }

    //================================================================================
    // ズームを更新する
    //================================================================================
    private void UpdateZoomScale()
    {
        if (0 < zoomTime)
        {
            zoomTime = Mathf.Max(0, zoomTime - Time.deltaTime);
            // Progress is 1 − remaining/duration, then eased; e.g. a 1 s duration with 0.25 s
            // remaining gives 0.75 before easing.
            zoomScale = Mathf.Lerp(zoomLastScale, zoomTargetScale, GameUtility.EaseOutQuart(1 - zoomTime * zoomTimeInverse));
            if (container.zoomRoot != null)
            {
                // The root gets the inverse, so zoomScale 1.25 scales zoomRoot to 0.8.
                float invZoomScale = 1.0f / zoomScale;
                container.zoomRoot.localScale = new Vector3(invZoomScale, invZoomScale, 1.0f);
            }
        }
    }

    //================================================================================
    // 破棄
    //================================================================================
    private void OnDestroy()
    {
        _container = null;
    }

    // ズームの切り替え
    public void OnClickChangeZoom()
    {
        // Plays the select sound at the user's SE volume.
        am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

        // The first click goes to scale 1 over 0.5 s; the next goes to 1.25 over 1 s, and so on
        // alternately.
        isZoomIn = !isZoomIn;
        if (isZoomIn)
        {
            SetZoomScale(float.MaxValue, 1.0f);
        }
        else
        {
            SetZoomScale(1.0f, 0.5f);
        }
    }

    //================================================================================
    // マップローダのアダプター
    //================================================================================
    public class MapLoaderAdaptor : MapLoader.IDestinationAdaptor
    {
        private CheckMapSceneManager cmm;

        //================================================================================
        // 初期化
        //================================================================================
        internal MapLoaderAdaptor(CheckMapSceneManager cmm)
        {
            this.cmm = cmm;
        }

        //================================================================================
        // プロパティ
        //================================================================================
        public MapLoader.CallerType callerType { get { return MapLoader.CallerType.Battle; } }
        public GameReferenceContainer grc { get { return cmm.grc; } }
        public ExternalData ed { get { return cmm.ed; } }
        public ResourceManager rm { get { return cmm.rm; } }
        public ABRManager abrm { get { return cmm.abrm; } }
        public MapObjSpriteCreate mosc { get { return cmm.mosc; } }
        public uint mapId { get { return cmm.mapId; } }
        public MapInfo mapInfo { get { return cmm.mapInfo; } }
        /// <summary>
        /// This scene has no enemy set, so MapLoader receives null.
        /// </summary>
        public EnemySetData enemySetData { get { return null; } }
        public Map map { get { return cmm.grc.map; } }
        /// <summary>
        /// The setter writes back to the manager so that MapLoader can record the background id.
        /// </summary>
        public uint prevMapBgId { get { return cmm.prevMapBgId; } set { cmm.prevMapBgId = value; } }

        public Transform mapInCharaRoot { get { return cmm.grc.mapInCharaRoot; } }
        public GameObject mapObjSortTexturePrefab { get { return cmm.grc.mapObjSortTexturePrefab; } }
        public GameObject mapObjSortSpriteStudioPrefab { get { return cmm.grc.mapObjSortSpriteStudioPrefab; } }

        /// <summary>
        /// These setters let MapLoader replace the manager's lists, not only fill them.
        /// </summary>
        public List<EnvEffect> mapEffects { get { return cmm.mapEffects; } set { cmm.mapEffects = value; } }
        public List<MapObjSort> mapObjSorts { get { return cmm.mapObjSorts; } set { cmm.mapObjSorts = value; } }
        public List<MapObjSort> mapObjBacks { get { return cmm.mapObjBacks; } set { cmm.mapObjBacks = value; } }

        public Transform mapEffectBackRoot { get { return cmm.grc.mapEffectBackRoot; } }
        public Transform mapEffectFloorRoot { get { return cmm.grc.mapEffectFloorRoot; } }
        public Transform mapEffectFrontRoot { get { return cmm.grc.mapEffectFrontRoot; } }
        public GameObject mapEffectPrefab { get { return cmm.grc.mapEffectPrefab; } }
    }
}
