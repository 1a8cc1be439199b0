/*
 * Test scene that groups TtP data by card image id, builds one card object with particles for the
 * chosen id, and lets the id be switched from an OnGUI menu. Start loads the groups and begins the
 * build for the initial id. Any later id change from the menu runs CreateParticles again, which
 * tears down the previous card and resources before building. Each frame, a touch either scales or
 * moves the particle root, with the emitters in ttps hidden while the touch lasts, and a help
 * panel hides itself after two seconds.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class TestTtP : MonoBehaviour
{
    /* Classes */
    private enum TouchMode
    {
        /// <summary>
        /// None waits for a touch, Scale and Position follow a drag, and Off restores the particles
        /// for one frame before returning to None.
        /// </summary>
        None,
        Scale,
        Position,
        Off,
    }

    /* Unity Editor Fields */
    public Transform ParticleRoot;
    public GameObject UnitCardBasePrefab;
    public int initialCardImageId;
    public Transform HelpRoot;
    public UnitCardBase UnitCardBase { get; private set; }
    public GameObject UnitCardObject { get; private set; }
    /// <summary>
    /// Data lists keyed by card image id, each list in the order it was loaded.
    /// </summary>
    private Dictionary<int, List<TtPData>> loadedTtPDatas;
    private Texture2D loadedTexture;
    private TtPCard loadedTtPCard;
    private List<SpriteToParticlesAsset.TextureToParticles> ttps;
    private UIPanel panel;
    private int instanceID;
    /// <summary>
    /// -1 means no id is selected; the menu then shows only a no-data box.
    /// </summary>
    private int cardImageId = -1;
    private string cardImageIdText = string.Empty;
    private float helpTime;
    private TouchMode touchMode;

    void Start()
    {
        this.panel = ParticleRoot.GetComponentInParent<UIPanel>();
        LoadTtPDataList();
        var initialParam = default(TtPData);
        var initialParams = default(List<TtPData>);
        // Uses the first entry for initialCardImageId, or else the first entry of the first group.
        if (loadedTtPDatas.TryGetValue(initialCardImageId, out initialParams))
        {
            initialParam = initialParams.First();
        }
        else
        {
            initialParam = loadedTtPDatas.Values.First().First();
        }
        if (initialParam != null)
        {
            cardImageId = initialParam.CardImageId;
            StartCoroutine(CreateParticles(cardImageId));
        }
    }

    void Update()
    {
        UpdatePosition();
        UpdateHelp();
    }

    void OnGUI()
    {
        DrawGUIMenu();
    }

    private void LoadTtPDataList()
    {
        var ttpDataList = new List<TtPData>();
        loadedTtPDatas = new Dictionary<int, List<TtPData>>();
        // Groups entries by CardImageId, keeping each group's load order.
        foreach (var ttpData in ttpDataList)
        {
            if(!loadedTtPDatas.ContainsKey(ttpData.CardImageId)) {
                loadedTtPDatas.Add(ttpData.CardImageId, new List<TtPData>());
            }
            loadedTtPDatas[ttpData.CardImageId].Add(ttpData);
        }
    }

    /// <summary>
    /// Steps through keys in the dictionary's enumeration order and wraps at both ends: with keys
    /// 3, 7, 9, forward from 7 gives 9 and from 9 gives 3, and backward from 7 gives 3 and from 3
    /// gives 9. An id that is not present yields the first key, and an empty dictionary yields -1.
    /// </summary>
    private int GetNextCardImageId(int cardImageId, bool forward) {
        if (loadedTtPDatas.Any() == false)
        {
            return -1;
        }
        // Starting from the last key is what makes stepping back from the first key wrap around.
        var prevId = loadedTtPDatas.LastOrDefault().Key;
        var hitKey = false;
        foreach (var x in loadedTtPDatas)
        {
            if (hitKey)
            {
                return x.Key;
            }
            if (x.Key == cardImageId)
            {
                hitKey = true;
                if (forward == false)
                {
                    return prevId;
                }
            }
            prevId = x.Key;
        }
        return loadedTtPDatas.FirstOrDefault().Key;
    }

    /// <summary>
    /// Only known ids trigger a rebuild; the local list shadows the field, hence this. on the
    /// field.
    /// </summary>
    private IEnumerator CreateParticles(int cardImageId) {
        var loadedTtPDatas = default(List<TtPData>);
        if (this.loadedTtPDatas.TryGetValue(cardImageId, out loadedTtPDatas))
        {
            DeleteParticle();
            ParticleRoot.localPosition = Vector3.zero;
            // Waiting a frame lets the deferred destruction of the old card object finish before
            // new particles are built.
            yield return null;
            foreach (var loadedTtPData in loadedTtPDatas)
            {
                CreateParticle(loadedTtPData);
            }
        }
    }

    private void CreateParticle(TtPData ttpData)
    {
        var cardImageId = ttpData.CardImageId;
        // The card object is created once and reused for every data entry of the same id;
        // DeleteParticle nulls it so the next build makes a new one.
        if (this.UnitCardBase == null)
        {
            this.UnitCardBase = ResourceManager.CreateObject<UnitCardBase>(this.UnitCardBasePrefab, ParticleRoot);
            this.UnitCardObject = this.UnitCardBase.CreateTrimmingStructure();
        }
        var texture = default(Texture2D);
        if (loadedTexture == null)
        {
            texture = Texture2D.whiteTexture;
        }
        else
        {
            texture = loadedTexture;
        }
        this.UnitCardBase.Initialize(texture);
        this.UnitCardBase.MakePixelPerfect();
        var ttpCard = SingleObject<TtPResourceManager>.instance.GetTtPCard(cardImageId);
        // Entries whose TtP card is missing or fails its pixel check get no particles.
        if (ttpCard == null || ttpCard.CheckCardPixels() == false)
        {
            return;
        }

        SpriteToParticlesAsset.TtPUtils.CreateParticle(ttpData.TtPParameter, this.UnitCardBase.cardTexture, ttpCard, UnitCardObject.transform, false, (ttp, Material) =>
        {
            if (ttp != null)
            {
                ttp.Reinitialize();
                ttp.Play();
                UpdateRenderQueue(ttp);
            }
        });
    }

    /// <summary>
    /// Releases what one card build created; setting UnitCardBase to null makes CreateParticle
    /// create a new card.
    /// </summary>
    private void DeleteParticle()
    {
        if (this.ttps != null)
        {
            this.ttps.Clear();
            this.ttps = null;
        }
        if (this.UnitCardBase != null)
        {
            UnityEngine.Object.DestroyObject(UnitCardObject);
            this.UnitCardBase = null;
        }
        if (this.loadedTexture != null)
        {
            Resources.UnloadAsset(this.loadedTexture);
        }
        this.loadedTexture = null;
        SingleObject<TtPResourceManager>.instance.DestroyResources();
    }

    /// <summary>
    /// Puts the emitter just above the panel draw call whose main texture matches instanceID, or at
    /// the panel's starting queue if none matches, then adds the emitter's offset: a matching queue
    /// of 3000 and an offset of 2 give 3003.
    /// </summary>
    public void UpdateRenderQueue(SpriteToParticlesAsset.TextureToParticles ttp)
    {
        if (this.panel != null)
        {
            var newRenderQueue = this.panel.startingRenderQueue;
            foreach (var texture in this.panel.drawCalls)
            {
                if (texture.mainTexture.GetInstanceID() == instanceID)
                {
                    newRenderQueue = texture.renderQueue + 1;
                    break;
                }
            }
            var particle = ttp.particlesSystem;
            if (particle == null)
            {
                particle = ttp.GetComponent<ParticleSystem>();
            }
            if (particle != null)
            {
                var psr = particle.GetComponent<ParticleSystemRenderer>();
                if (psr)
                {
                    psr.material.renderQueue = newRenderQueue + ttp.renderQueueOffset;
                    // Trails have their own material, so it gets the same queue to draw together
                    // with the particles.
                    if (particle.trails.enabled)
                    {
                        psr.trailMaterial.renderQueue = newRenderQueue + ttp.renderQueueOffset;
                    }
                }
            }
        }
    }

    private void UpdatePosition() {
        var inputManager = InputManager.getInstance;
        // The manager is created on the first frame, and input is read from the next one.
        if (inputManager == null)
        {
            InputManager.Create();
        }
        else
        {
            switch (this.touchMode)
            {
                case TouchMode.None: {
                    if (inputManager.isTouch_Touch())
                    {
                        var touch = inputManager.TouchPos;
                        // Touches above y 1134 start scaling and lower ones start moving; both
                        // hide the particles until release.
                        if (touch.y > 1134f)
                        {
                            this.touchMode = TouchMode.Scale;
                            SetActiveParticle(false);
                        }
                        else
                        {
                            this.touchMode = TouchMode.Position;
                            SetActiveParticle(false);
                        }
                    }
                    break;
                }
                case TouchMode.Scale: {
                    if (inputManager.isTouch_Move() || inputManager.isTouch_Hold())
                    {
                        var move = inputManager.Move.FlipY();
                        // The drag's x adds 0.001 per unit to the scale, clamped to 0.5 through 2:
                        // a 200-unit drag from 1.0 gives 1.2.
                        var moveScale = move.x * 0.001f;
                        var newScale = Mathf.Clamp(ParticleRoot.localScale.x + moveScale, 0.5f, 2f);
                        ParticleRoot.localScale = new Vector3(newScale, newScale);
                    }
                    else
                    {
                        this.touchMode = TouchMode.Off;
                    }
                    break;
                }
                case TouchMode.Position: {
                    if (inputManager.isTouch_Move() || inputManager.isTouch_Hold())
                    {
                        var move = inputManager.Move.FlipY();
                        ParticleRoot.localPosition += new Vector3(move.x, move.y);
                    }
                    else
                    {
                        this.touchMode = TouchMode.Off;
                    }
                    break;
                }
                case TouchMode.Off: {
                    // Off lasts one frame: the particles reappear and the next touch is awaited.
                    SetActiveParticle(true);
                    this.touchMode = TouchMode.None;
                    break;
                }
              }
        }
    }

    private void SetActiveParticle(bool enabled)
    {
        if (this.ttps != null)
        {
            foreach (var ttp in this.ttps)
            {
                ttp.gameObject.SetActive(enabled);
            }
        }
    }

    private void UpdateHelp()
    {
        // Counts the time help is visible and hides it once that passes 2 seconds.
        if (HelpRoot.gameObject.activeSelf == true)
        {
            helpTime += Time.deltaTime;
            if (helpTime > 2f)
            {
                HelpRoot.gameObject.SetActive(false);
            }
        }
    }

    private void EnableHelp()
    {
        // helpTime only grows, so help can be reopened only before the countdown has counted any
        // time.
        if (helpTime == 0f)
        {
            HelpRoot.gameObject.SetActive(true);
        }
    }

    private void DrawGUIMenu() {
        // With no selected id, shows a fixed no-data box and skips the controls.
        if (cardImageId < 0)
        {
            DrawBox(0, 0, 10, 10, 200, 90, "Test Partcile", (rootX, rootY) => {
                DrawLabel(rootX, rootY, 10, 20, 180, 25, "TtPデータなし");
            });
            return;
        }
        var ttpDatas = default(List<TtPData>);
        // Remembered so that a change made by the controls during this pass can be detected below.
        var prevCardImageId = cardImageId;
        if (!loadedTtPDatas.TryGetValue(cardImageId, out ttpDatas))
        {
            ttpDatas = new List<TtPData>();
        }
        DrawBox(0, 0, 10, 10, 250, 90, "パーティクルテスト", (rootX, rootY) => {
            DrawLabel(rootX, rootY, 10, 25, 230, 25, string.Format("カード絵ID:{0} TtPデータ数{1}", cardImageId, ttpDatas.Count));
            DrawTextField(rootX, rootY, 110, 50, 80, 25, ref cardImageIdText);
            var parsedCardImageId = default(int);
            // A typed id takes effect only if it parses and is a loaded key, and it is applied
            // again on each GUI pass while the text stays valid.
            if (int.TryParse(cardImageIdText, out parsedCardImageId) && loadedTtPDatas.Keys.Any(x => x == parsedCardImageId))
            {
                cardImageId = parsedCardImageId;
            }
            DrawButton(rootX, rootY, 10, 50, 40, 25, "<", () => {
                cardImageId = GetNextCardImageId(cardImageId, false);
            });
            DrawButton(rootX, rootY, 60, 50, 40, 25, ">", () => {
                cardImageId = GetNextCardImageId(cardImageId, true);
            });
        });
        // OnGUI can run several times a frame, but the rebuild starts only in the pass where the
        // id actually changed.
        if (prevCardImageId != cardImageId)
        {
            StartCoroutine(CreateParticles(cardImageId));
        }
    }

    /// <summary>
    /// Each helper draws at the parent origin plus its own offset and passes its absolute origin to
    /// drawChildren, so nested elements are placed relative to it.
    /// </summary>
    private void DrawBox(float rootX, float rootY, float x, float y, float width, float height, string text, Action<float, float> drawChildren = null) {
        GUI.color = Color.yellow;
        GUI.Box(new Rect(rootX + x, rootY + y, width, height), text);
        GUI.color = Color.white;
        if (drawChildren != null)
        {
            drawChildren(rootX + x, rootY + y);
        }
    }

    private void DrawLabel(float rootX, float rootY, float x, float y, float width, float height, string text, Action<float, float> drawChildren = null) {
        GUI.Label(new Rect(rootX + x, rootY + y, width, height), text);
        if (drawChildren != null)
        {
            drawChildren(rootX + x, rootY + y);
        }
    }

    private void DrawTextField(float rootX, float rootY, float x, float y, float width, float height, ref string text, Action<float, float> drawChildren = null) {
        // The edited text is written back through ref so it carries over to the next GUI pass.
        text = GUI.TextField(new Rect(rootX + x, rootY + y, width, height), text);
        if (drawChildren != null)
        {
            drawChildren(rootX + x, rootY + y);
        }
    }

    private void DrawButton(float rootX, float rootY, float x, float y, float width, float height, string text, Action callback, Action<float, float> drawChildren = null) {
        var hit = GUI.Button(new Rect(rootX + x, rootY + y, width, height), text);
        // GUI.Button reports true only in the pass that registers the click, so the callback runs
        // once per click.
        if (hit) {
            callback();
        }
        if (drawChildren != null)
        {
            drawChildren(rootX + x, rootY + y);
        }
    }
}
