/*
 * Draws a non-negative counter as a row of digit quads on a lazily created child mesh, sampling a
 * texture split into ten equal-width cells, one per digit from 0 to 9. The owning UILabel supplies
 * the digit spacing through its font size and is kept for colour, alpha and outline, but its text
 * is cleared whenever the number is redrawn. Callers set counter and then call UpdateCounter,
 * which creates the child on first use and rebuilds the mesh only when the value changed. Update
 * then keeps the child inside horizontal screen limits that are cached statically for all
 * instances.
 */
using System;
using UnityEngine;

public class DamageCountLabel : MonoBehaviour
{
    [SerializeField]
    private Texture2D _countTexture;
    [SerializeField]
    private Texture2D _hitTexture;
    public Shader _shader;
    private Color[] cols;
    private BetterList<int> digits = new BetterList<int>();
    private int _lastCounter = -1;
    private int lastLen;
    private int[] tris;
    private Vector2[] uvs;
    private Vector3[] vtxs;
    public int startRenderQueue = 0xbb8;
    private const float SCREEN_ASPECT = 0.5622189f;
    private static float gScreenAspect;
    private static int gScreenH;
    private static int gScreenW;
    private Material _renderMat;
    private MeshFilter _filter;
    private MeshRenderer _renderer;
    private Mesh _mesh;
    private GameObject _cachedGameObject;
    private Transform _cachedTransform;
    private GameObject child;
    private int _counter = -1;
    private float halfH;
    private float halfW;
    private float _labelWidth;
    private Color renderColor = Color.white;
    private UILabel label;
    public bool countSet = true;
    private Texture2D currentTexture;
    private int size;
    private Transform childTrans;
    private int width;

    private void Awake()
    {
        this.label = (base.GetComponent<UILabel>() != null) ? base.GetComponent<UILabel>() : this.cachedGameObject.AddComponent<UILabel>();
        this.label.pivot = UIWidget.Pivot.Bottom;
        // The font size becomes the horizontal step between digits, which can differ from the
        // texture cell width used as each quad's width.
        this.size = this.label.fontSize;
    }

    public void FreeTexture()
    {
        if (null != this._countTexture)
        {
            Resources.UnloadAsset(this._countTexture);
        }
        if (null != this._hitTexture)
        {
            Resources.UnloadAsset(this._hitTexture);
        }
    }

    private void OnDestroy()
    {
        // The child mesh and the materials are made at runtime, and Unity does not free such
        // objects with the component, so they are destroyed here.
        if (null != this._renderMat)
        {
            UnityEngine.Object.Destroy(this._renderMat);
        }
        if (null != this._filter)
        {
            UnityEngine.Object.Destroy(this._filter.mesh);
        }
        if (null != this._renderer)
        {
            foreach (Material obj2 in this._renderer.materials)
            {
                UnityEngine.Object.Destroy(obj2);
            }
        }
        this.digits.Release();
        this._renderMat = null;
        this._filter = null;
        this._renderer = null;
        this._shader = null;
        this._countTexture = null;
        this._hitTexture = null;
        this._mesh = null;
    }

    private void ScreenUpdate()
    {
        if ((gScreenW != Screen.width) || (gScreenH != Screen.height))
        {
            gScreenW = Screen.width;
            gScreenH = Screen.height;
            // The aspect is width over height, floored at SCREEN_ASPECT: 1080 by 1920 gives 0.5625
            // and stays, while 720 by 1600 gives 0.45 and is raised to 0.5622189.
            gScreenAspect = Mathf.Max((float) gScreenW / (float) gScreenH, 0.5622189f);
        }
    }

    public void UpdateCounter()
    {
        // The render colour is pushed on every call, so a new color value reaches the digits on
        // the next call even when the number is unchanged.
        if (null != this._renderMat)
        {
            this._renderMat.color = this.renderColor;
        }
        // Both _counter and _lastCounter start at -1, so nothing is built until counter is
        // assigned, and the setter never lets it go below 0.
        if (this._lastCounter != this._counter)
        {
            this._lastCounter = this._counter;
            this.text = string.Empty;
            this.childSet();
            this.digits.Clear();
            // Digits are collected least significant first: 305 gives [5, 0, 3]. The value 0 gives
            // none, so a single 0 is added below.
            for (int i = this._counter; 0 < i; i /= 10)
            {
                this.digits.Add(i % 10);
            }
            if (this.digits.size == 0)
            {
                this.digits.Add(0);
            }
            // Buffers are reallocated only when the digit count changes. The mesh is cleared first
            // because Unity rejects new vertices that would leave existing triangle indices out of
            // range.
            if (this.lastLen != this.digits.size)
            {
                this._mesh.Clear();
                this.vtxs = new Vector3[this.digits.size * 4];
                this.uvs = new Vector2[this.digits.size * 4];
                this.cols = new Color[this.digits.size * 4];
                this.tris = new int[this.digits.size * 6];
                // labelWidth is the digit count times the spacing, and halfW centres the row:
                // three digits at size 40 give 120 and 60, so the quads start at x -60, -20 and
                // 20.
                this.labelWidth = this.digits.size * this.size;
                this.halfW = this.labelWidth / 2f;
                this.lastLen = this.digits.size;
            }
            for (int j = this.lastLen - 1; 0 <= j; j--)
            {
                // Quad j counts from the left, so it reads the list in reverse: for 305, j 0 takes
                // digits[2] = 3 and j 2 takes digits[0] = 5.
                int digit = this.digits[this.lastLen - j - 1];
                int num4 = j * 4;
                int num5 = j * 6;
                this.vtxs[num4].Set(-this.halfW + (j * this.size), -this.halfH, 0f);
                this.vtxs[num4 + 1].Set(-this.halfW + (j * this.size), this.halfH, 0f);
                this.vtxs[num4 + 2].Set((-this.halfW + (j * this.size)) + this.width, -this.halfH, 0f);
                this.vtxs[num4 + 3].Set((-this.halfW + (j * this.size)) + this.width, this.halfH, 0f);
                // Each digit reads one tenth of the texture width, so 3 uses u 0.3 to 0.4.
                this.uvs[num4].Set(0.1f * digit, 0f);
                this.uvs[num4 + 1].Set(0.1f * digit, 1f);
                this.uvs[num4 + 2].Set((0.1f * digit) + 0.1f, 0f);
                this.uvs[num4 + 3].Set((0.1f * digit) + 0.1f, 1f);
                this.cols[num4] = this.cols[num4 + 1] = this.cols[num4 + 2] = this.cols[num4 + 3] = Color.white;
                this.tris[num5] = num4;
                this.tris[num5 + 1] = num4 + 2;
                this.tris[num5 + 2] = num4 + 1;
                this.tris[num5 + 3] = num4 + 3;
                this.tris[num5 + 4] = num4 + 1;
                this.tris[num5 + 5] = num4 + 2;
            }
            this._mesh.vertices = this.vtxs;
            this._mesh.uv = this.uvs;
            this._mesh.colors = this.cols;
            this._mesh.triangles = this.tris;
        }
    }

    public GameObject cachedGameObject
    {
        get
        {
            if (this._cachedGameObject == null)
            {
                this._cachedGameObject = base.gameObject;
            }
            return this._cachedGameObject;
        }
    }

    public Transform cachedTransform
    {
        get
        {
            if (this._cachedTransform == null)
            {
                this._cachedTransform = base.transform;
            }
            return this._cachedTransform;
        }
    }

    private void childSet()
    {
        // This runs once per component. The texture is chosen here from countSet, so changing
        // countSet afterwards does not switch between the count and hit textures.
        if (this.child == null)
        {
            this.child = new GameObject("countMesh", new Type[] { typeof(MeshFilter), typeof(MeshRenderer) });
            this._filter = this.child.GetComponent<MeshFilter>();
            this._renderer = this.child.GetComponent<MeshRenderer>();
            this.childTrans = this.child.transform;
            this.childTrans.parent = this.cachedTransform;
            this.childTrans.localPosition = Vector3.zero;
            this.childTrans.localScale = Vector3.one;
            this.childTrans.localRotation = Quaternion.identity;
            this.child.gameObject.layer = this.cachedGameObject.layer;
            this._mesh = this._filter.sharedMesh ?? new Mesh();
            this._filter.sharedMesh = this._mesh;
            this._mesh.MarkDynamic();
            if (this._shader == null)
            {
                this._shader = Shader.Find("Sprites/Default");
            }
            this._renderMat = new Material(this._shader);
            this._renderMat.mainTexture = (Texture) (this.currentTexture = !this.countSet ? this._hitTexture : this._countTexture);
            this._renderMat.color = this.renderColor;
            this._renderer.material = this._renderMat;
            this._renderMat.renderQueue = this.startRenderQueue;
            this._renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            this._renderer.receiveShadows = false;
            if (this.currentTexture != null)
            {
                // The cell width is an integer tenth of the texture width, and the quad height is
                // the full texture height; without a texture, halfH stays 0.
                this.width = this.currentTexture.width / 10;
                this.halfH = this.currentTexture.height / 2f;
            }
        }
    }

    private void Update()
    {
        if (!(this.childTrans == null))
        {
            this.ScreenUpdate();
            // num is half the row width plus half a digit step, in world units, so the whole row
            // stays within ±gScreenAspect and not just its centre.
            float num = this.childTrans.lossyScale.x * (this.halfW + (this.size * 0.5f));
            this.childTrans.localPosition = Vector3.zero;
            // Reading position into a Vector2 drops z, so writing it back also places the child at
            // world z 0.
            Vector2 vector = this.childTrans.position;
            vector.x = Mathf.Clamp(vector.x, -gScreenAspect + num, gScreenAspect - num);
            this.childTrans.position = vector;
        }
    }

    public int counter
    {
        get
        {
            return this._counter;
        }
        set
        {
            this._counter = Mathf.Max(0, value);
        }
    }

    public Color color
    {
        get
        {
            return this.label.color;
        }
        set
        {
            this.label.color = this.renderColor = value;
        }
    }

    public Color effectColor
    {
        get
        {
            return this.label.effectColor;
        }
        set
        {
            this.label.effectColor = value;
        }
    }

    public float alpha
    {
        get
        {
            return this.label.alpha;
        }
        set
        {
            this.label.alpha = value;
        }
    }

    public float labelWidth
    {
        get
        {
            return this._labelWidth;
        }
        set
        {
            this._labelWidth = value;
        }
    }

    public float labelHeight
    {
        get
        {
            return (float) this.label.fontSize;
        }
    }

    public float outline
    {
        get
        {
            return this.label.effectDistance.x;
        }
        set
        {
            // Setting any outline width also switches the label to the eight-direction outline
            // effect.
            this.label.effectStyle = UILabel.Effect.Outline8;
            this.label.effectDistance = new Vector2(value, value);
        }
    }

    public string text
    {
        get
        {
            return this.label.text;
        }
        set
        {
            this.label.text = value;
        }
    }
}
