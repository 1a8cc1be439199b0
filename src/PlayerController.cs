/*
 * Test scene controller that plays sample movies on a movie player and fires battle labels. OnGUI
 * draws a memory and garbage collection readout, plus buttons that pick a movie, restart the
 * player and call setScale, which sizes the player to the movie's aspect ratio times movieSize.
 * Start builds a camera-facing quad and wires BattleLabelManager factory callbacks that create
 * labels under labelPanel, and Update drives that manager each frame. The OnClick handlers set the
 * movie size or emit damage, heal, miss and hits labels; hits counts up until OnClickEndHitsLabel
 * resets it.
 */
using UnityEngine;
using System.Text;

public class PlayerController : MonoBehaviour {

    public UILabel label;

    public CriManaPlayer planePlayer;

    /// <summary>
    /// Width and height of the movie that the current scale was computed for; zero forces setScale
    /// to recompute.
    /// </summary>
    private uint test_width = 0;
    private uint test_height = 0;

    public bool showFPS = false;
    public bool showInEditor = false;
    /// <summary>
    /// GC readout state. lastCollectNum is the gen-0 collection count last seen, and lastCollect
    /// and delta are the time of, and the gap between, observed collections. lastAllocSet starts
    /// far in the past so the first OnGUI samples the allocation rate at once.
    /// </summary>
    private float lastCollect = 0;
    private float lastCollectNum = 0;
    private float delta = 0;
    private float lastDeltaTime = 0;
    private int allocRate = 0;
    private int lastAllocMemory = 0;
    private float lastAllocSet = -9999;
    private int allocMem = 0;
    private int collectAlloc = 0;
    private int peakAlloc = 0;

    /// <summary>
    /// space is both the margin from the screen edge and the gap between button rects; pressH is
    /// the button height, also reused as the offset of sub damage labels.
    /// </summary>
    const float space = 10.0f;
    const float pressH = 50.0f;

    public float movieSize = 1.0f;
    string movieSizeString = "100%";

    string[] test_names = new string[]{
        "_test640_180_0503",
        "cri_00047_naruto",
        "cri_11048_naruto",
    };

    public bool show = true;
    Rect layout = new Rect(0, 0, 0, 0);
    enum RotateType
    {
        Cube,
        Plane,
        Camera,
    };

    public UIPanel labelPanel;
    public DamageCountLabel dcLabelPrefab;
    public UISprite dcSpritePrefab;

    BattleLabelManager labelMng = new BattleLabelManager();

    // Use this for initialization
    void Start () {
        // Turning off useGUILayout skips GUILayout's layout pass; OnGUI here places everything
        // with explicit rects.
        useGUILayout = false;

        var viewer = new GameObject("viewer");
        var renderer = viewer.AddComponent<MeshRenderer>();
        var filter = viewer.AddComponent<MeshFilter>();

        var mesh = new Mesh();
        renderer.material = new Material(Shader.Find("Unlit/Texture"));
        // A unit quad centred at the origin, built from the two triangles 0-1-2 and 2-1-3.
        mesh.vertices = new[]
        {
            new Vector3(-0.5f,  0.5f, 0f),
            new Vector3( 0.5f,  0.5f, 0f),
            new Vector3(-0.5f, -0.5f, 0f),
            new Vector3( 0.5f, -0.5f, 0f),
        };
        // The top-left vertex maps to UV (1,0) and the bottom-right to (0,1), so both texture axes
        // run opposite to the vertex axes.
        mesh.uv = new[]
        {
            new Vector2(1, 0),
            new Vector2(0, 0),
            new Vector2(1, 1),
            new Vector2(0, 1),
        };
        mesh.triangles = new[]
        {
            0, 1, 2, 2, 1, 3,
        };
        filter.mesh = mesh;

        // Parented to the main camera one unit in front of it, so the quad follows the camera; it
        // is then left inactive.
        viewer.transform.parent = Camera.main.transform;
        viewer.transform.localPosition = new Vector3(0, 0, 1);

        test_width = test_height = 0;

        viewer.SetActive(false);

        labelMng.Initialize();
        // The isHud flag is ignored, so every label, sprite and texture string is created under
        // labelPanel.
        labelMng.SetCreateDCLabelCall((bool isHud) =>
        {
            return CreateDCLabel(labelPanel);
        });
        labelMng.SetCreateDCSpriteCall(() =>
        {
            return CreateDCSprite(labelPanel);
        });
        labelMng.SetCreateTextureStringCall((bool isHud) =>
        {
            return CreateTextureString(labelPanel);
        });
    }

    void Update()
    {
        labelMng.Update();
    }

    public void setScale()
    {
        // Does nothing while the player object is inactive; once playback has ended it hides and
        // stops the player.
        if (planePlayer.gameObject.activeSelf)
        {
            if (planePlayer.status == CriManaPlayer.Status.PlayEnd)
            {
                planePlayer.gameObject.SetActive(false);
                planePlayer.Stop();
            }

            //ムービー解像度変化で拡大率を再計算
            if (test_width != planePlayer.width || test_height != planePlayer.height)
            {

                float aspect = (float)planePlayer.width / (float)planePlayer.height;
                Vector3 scale = aspect < 1 ? new Vector3(aspect, 1, 1) : new Vector3(1, (1 / aspect), 1);
                planePlayer.transform.localScale = new Vector3(scale.x * movieSize, scale.z * movieSize, scale.y * 2 * movieSize);

                test_width = planePlayer.width;
                test_height = planePlayer.height;
            }
        }
    }

    void OnGUI()
    {
        if (!show)
            return;

        if (!Application.isPlaying && !showInEditor)
            return;

        // Gen-0 collection count; a change since the last frame means at least one collection
        // happened in between.
        int collectNum	= System.GC.CollectionCount(0);

        if (lastCollectNum != collectNum)
        {
            lastCollectNum  = collectNum;
            delta           = Time.realtimeSinceStartup-lastCollect;
            lastCollect     = Time.realtimeSinceStartup;
            lastDeltaTime   = Time.deltaTime;
            // allocMem still holds the previous frame's reading here, so collectAlloc shows memory
            // just before the collection was noticed.
            collectAlloc    = allocMem;
        }

        allocMem = (int)System.GC.GetTotalMemory(false);

        peakAlloc = allocMem > peakAlloc ? allocMem : peakAlloc;

        // 0.3秒ごとにメモリのアロケート量を取得し
        if ((Time.realtimeSinceStartup-lastAllocSet) > 0.3F )
        {
            // The window is measured from the last sample, so allocRate is the bytes grown over
            // about 0.3 s rather than a per-second figure.
            int diff = allocMem-lastAllocMemory;
            lastAllocMemory = allocMem;
            lastAllocSet = Time.realtimeSinceStartup;

            //小さいときは破棄（メモリ開放が起きているときはマイナスになることがあって表示がうるさいため）
            if (diff >= 0)
            {
                allocRate = diff;
            }
        }

        StringBuilder text = new StringBuilder();
        text.Append( "Currently allocated : " );
        // Sizes are divided by 1,000,000, so the readout is in decimal megabytes rounded to whole
        // numbers; 2,400,000 bytes shows as 2.
        text.Append( (allocMem/1000000.0F).ToString("0") );
        text.Append( "mb\n" );
        text.Append( "Peak allocated : " );
        text.Append( (peakAlloc/1000000.0F).ToString("0") );
        text.Append( "mb (last collect " );
        text.Append( (collectAlloc/1000000.0f).ToString("0") );
        text.Append( " mb)\n" );
        text.Append( "Allocation rate : " );
        text.Append( (allocRate/1000000.0F).ToString("0.0") );
        text.Append( "mb\n" );
        text.Append( "Collection frequency : " );
        text.Append( delta.ToString("0.00") );
        text.Append( "s\n" );
        text.Append( "Last collect delta : " );
        text.Append( lastDeltaTime.ToString("0.000") );
        text.Append( "s (" );
        text.Append( (1.0f/lastDeltaTime).ToString("0.0")+" fps" );
        text.Append( ")" );

        if ( showFPS )
        {
            text.Append( ("\n" + (1.0F / Time.deltaTime).ToString("0.0") + " fps") );
        }

        // The box grows by 16 pixels when the extra FPS line is shown.
        GUI.Box(new Rect(5,5,310,80 + (showFPS ? 16 : 0 ) ), string.Empty);
        GUI.Label(new Rect(space, 5, 1000, 200), text.ToString());

        // Starting from (10,10,100,100), the three steps end with height 300. The y set below
        // overwrites the resulting y, so only that height carries on.
        Layout_Reset();
        Layout_Next( false , 100 , 100 );

        Layout_Next( true , 0 , 100 );

        Layout_Next( true , 250 , 300 );
        // With Screen.height 1080 this gives 1080-300-300 = 480 for the first movie button. Each
        // later step adds pressH plus space (60), so the buttons sit at 480, 540 and 600, and Stop
        // at 660.
        layout.y = Screen.height - 300 - layout.height;     //下から、ラベル分
        layout.height = pressH;
        int i = 0;
        foreach (var test_name in test_names)
        {
            if (GUI.Button(layout, test_name))
            {
                // The movie path is the usm directory plus the button's name plus ".usm".
                planePlayer.moviePath = CriMovieManager.GetUsmPath() + test_name + ".usm";
                planePlayer.gameObject.SetActive(true);
                if (planePlayer.status == CriManaPlayer.Status.Playing)
                {
                    planePlayer.Stop();
                }
                // Clearing the cached size makes the following setScale rescale for the new movie.
                test_width = test_height = 0;
                planePlayer.Play();
                setScale();
            }
            Layout_Next( true , 250 , pressH );
            ++i;
        }
        if (GUI.Button(layout, "Stop"))
        {
            planePlayer.gameObject.SetActive(false);
            planePlayer.Stop();
        }
        Layout_Next( true , 250 , pressH );
    }

    void Layout_Reset()
    {
        layout.Set( space , space , 100 , 100 );
    }

    /// <summary>
    /// enter starts a new row: x returns to the margin and y moves below the previous rect by its
    /// height plus space. Otherwise the rect moves right by its width plus space. The new width and
    /// height are set after the move.
    /// </summary>
    void Layout_Next( bool enter , float width , float height )
    {

        if ( !enter )
        {
            layout.x += layout.width + space;
        }
        else
        {
            layout.y += layout.height + space;
            layout.x = space;
        }

        layout.width = width;
        layout.height = height;
    }

    /// <summary>
    /// The new movieSize takes effect only when setScale next recomputes, which a movie button
    /// forces by clearing the cached size.
    /// </summary>
    void OnClick1()
    {
        movieSize = 1.00f;
        movieSizeString = "100%";
        label.text = movieSizeString;
    }

    void OnClick2()
    {
        movieSize = 0.75f;
        movieSizeString = "75%";
        label.text = movieSizeString;
    }

    void OnClick3()
    {
        movieSize = 0.50f;
        movieSizeString = "50%";
        label.text = movieSizeString;
    }

    DamageCountLabel CreateDCLabel(UIPanel parentPanel)
    {
        // Each factory creates its object inactive, parents it to the panel and resets its local
        // scale to one, since reparenting keeps the world scale and would otherwise change the
        // local one. Its render queue starts at the panel's.
        DamageCountLabel dcLabel = Object.Instantiate(dcLabelPrefab) as DamageCountLabel;
        dcLabel.cachedGameObject.SetActive(false);
        dcLabel.cachedTransform.parent = parentPanel.cachedTransform;
        dcLabel.cachedTransform.localScale = Vector3.one;
        dcLabel.startRenderQueue = parentPanel.startingRenderQueue;
        return dcLabel;
    }

    UISprite CreateDCSprite(UIPanel parentPanel)
    {
        UISprite dcSprite = Object.Instantiate(dcSpritePrefab) as UISprite;
        dcSprite.cachedGameObject.SetActive(false);
        dcSprite.cachedTransform.parent = parentPanel.cachedTransform;
        dcSprite.cachedTransform.localScale = Vector3.one;
        dcSprite.material.renderQueue = parentPanel.startingRenderQueue;
        return dcSprite;
    }

    TextureString CreateTextureString(UIPanel parentPanel)
    {
        TextureString textString = (new GameObject("TextureString", typeof(TextureString), typeof(UITexture))).GetComponent<TextureString>();
        textString.cachedGameObject.SetActive(false);
        // The layer is copied from the panel so it is drawn by the same cameras that draw the
        // panel's layer.
        textString.cachedGameObject.layer = parentPanel.cachedGameObject.layer;
        textString.cachedTransform.parent = parentPanel.cachedTransform;
        textString.cachedTransform.localScale = Vector3.one;
        textString.renderQueue = parentPanel.startingRenderQueue;
        return textString;
    }

    int hits=0;

    void EmitDamageLabel(int fromDamage, int toDamage, Vector2 position)
    {
        BattleLabelManager.UniqueDamageLabel label = new BattleLabelManager.UniqueDamageLabel();
        label.fromDamage = fromDamage;
        label.toDamage = toDamage;
        label.toUp = 100.0f;
        label.labelP = position;
        label.uniqueId = 0;
        labelMng.AddLabel(label, 60, true, false);
    }

    void EmitCriticalDamageLabel(int fromDamage, int toDamage, Vector2 position)
    {
        BattleLabelManager.UniqueCriticalDamageLabel label = new BattleLabelManager.UniqueCriticalDamageLabel();
        label.fromDamage = fromDamage;
        label.toDamage = toDamage;
        label.toUp = 100.0f;
        label.labelP = position;
        label.uniqueId = 0;
        labelMng.AddLabel(label, 60, true, false,true,false, -1);
    }

    /// <summary>
    /// Sub labels use uniqueId 1 and scale 0.75, and sit pressH (50) to the right of the given
    /// position with 50 subtracted from y.
    /// </summary>
    void EmitSubDamageLabel(int fromDamage, int toDamage, Vector2 position)
    {
        BattleLabelManager.UniqueDamageLabel label = new BattleLabelManager.UniqueDamageLabel();
        label.fromDamage = fromDamage;
        label.toDamage = toDamage;
        label.rootScale = 0.75f;
        label.toUp = 100.0f;
        label.labelP = new Vector2(position.x + pressH , position.y - pressH);
        label.uniqueId = 1;
        labelMng.AddLabel(label, 60, true, false);
    }

    void EmitSubCriticalDamageLabel(int fromDamage, int toDamage, Vector2 position)
    {
        BattleLabelManager.UniqueCriticalDamageLabel label = new BattleLabelManager.UniqueCriticalDamageLabel();
        label.fromDamage = fromDamage;
        label.toDamage = toDamage;
        label.rootScale = 0.75f;
        label.toUp = 100.0f;
        label.labelP = new Vector2(position.x + pressH, position.y - pressH);
        label.uniqueId = 1;
        labelMng.AddLabel(label, 60, true, false);
    }

    void EmitHealLabel(int healValue, Vector2 position)
    {
        BattleLabelManager.HealLabel label = new BattleLabelManager.HealLabel();
        label.heal = healValue;
        label.toUp = 100.0f;
        label.labelP = position;
        labelMng.AddLabel(label, 60, true, false);
    }

    void EmitMissLabel(Vector2 position)
    {
        BattleLabelManager.MissLabel label = new BattleLabelManager.MissLabel();
        label.toUp = 100.0f;
        label.labelP = position;
        labelMng.AddLabel(label, 60, true, false);
    }

    void EmitHitsLabel(int hitsValue,Vector2 position)
    {
        BattleLabelManager.HitsLabel label = new BattleLabelManager.HitsLabel();
        label.hits = hitsValue;
        label.labelP = position;
        label.spriteP = position;
        labelMng.AddLabel(label, 60,true,true);
    }

    void DisablePauseHitsLabel()
    {
        labelMng.DisablePause();
    }

    void SkipPhaseAllLabel()
    {
        labelMng.SkipPhase();
    }

    void OnClickMissLabel()
    {
        EmitMissLabel(new Vector2(0.0f, 0.0f));
    }
    void OnClickDamageUpLabel()
    {
        EmitDamageLabel(100, 200, new Vector2(0f, 0f));
        EmitSubDamageLabel(100, 200, new Vector2(0f, 0f));
    }

    void OnClickDamageLabel()
    {
        EmitDamageLabel(100, 100, new Vector2(0f, 0f));
        EmitSubDamageLabel(100, 100, new Vector2(0f, 0f));
    }

    void OnClickDamageDownLabel()
    {
        EmitDamageLabel(100, 0, new Vector2(0f, 0f));
        EmitSubDamageLabel(100, 0, new Vector2(0f, 0f));
    }

    void OnClickCriticalDamageUpLabel()
    {
        EmitCriticalDamageLabel(100, 200, new Vector2(0f, 0f));
        EmitSubCriticalDamageLabel(100, 200, new Vector2(0f, 0f));
    }

    void OnClickCriticalDamageLabel()
    {
        EmitCriticalDamageLabel(100, 100, new Vector2(0f, 0f));
        EmitSubCriticalDamageLabel(100, 100, new Vector2(0f, 0f));
    }

    void OnClickCriticalDamageDownLabel()
    {
        EmitCriticalDamageLabel(100, 0, new Vector2(0f, 0f));
        EmitSubCriticalDamageLabel(100, 0, new Vector2(0f, 0f));
    }

    void OnClickHealLabel()
    {
        EmitHealLabel(100, new Vector2(0.0f, 0.0f));
    }

    void OnClickComboLabel()
    {
    }

    void OnClickCriticalLabel()
    {
        if (hits == 1)
        {
        }
        // Pre-increment, so the first click shows 1 and each later click one more, until
        // OnClickEndHitsLabel sets hits back to 0.
        EmitHitsLabel(++hits, new Vector2(250.0f, 470.0f));
    }

    void OnClickHitsLabel()
    {
        if (hits == 1)
        {
        }
        EmitHitsLabel(++hits, new Vector2(250.0f, 470.0f));
    }

    void OnClickEndHitsLabel()
    {
        // Resets the counter before telling the label manager to disable its pause and skip its
        // phase.
        hits = 0;
        DisablePauseHitsLabel();
        SkipPhaseAllLabel();
    }
}
