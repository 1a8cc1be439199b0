/*
 * Draws up to maxEmit particles as quads in a single dynamic mesh, textured with a radial gradient
 * generated per TextureType and cached in a static table. Each BattleParticlePart owns four
 * consecutive vertices in the shared vtxs and cols arrays. Each part runs a Start, Wait, Update
 * phase machine, driven once per frame by the owner's Update. Parts raise updateVtx, updateCol and
 * isUpdate, which Update reads after the loop to upload only changed arrays and to hide the
 * renderer once nothing is active. Setting collectP makes finished parts fly to a point, fire the
 * callback, then grow and fade. Start must run first, since it builds the mesh and material that
 * Update writes to.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using GameBattle;

/// <summary>
/// パーティクルの拡張
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class BattleParticle : MonoBehaviour
{
    /// <summary>
    /// Pair of gradient colors for a generated texture: start at the texture centre, end toward its
    /// edge.
    /// </summary>
    public class BlendColor
    {
        public Color start;
        public Color end;

        public BlendColor(Color s, Color e)
        {
            this.start = s;
            this.end = e;
        }
    };

	private const float cCollectMoveInv = 2f;		//回収移動速度
	private const float cCollectScaleInv = 5f;		//回収拡大速度

	/// <summary>
	/// Indexed by (int)texType in GetTexture, so entry order must match TextureType; its 11 entries
	/// cover Bright through Defeat, and Max has none.
	/// </summary>
	private static readonly BlendColor[] cBlends = new BlendColor[]{
		new BlendColor(Color.yellow, Color.white),
		new BlendColor(Color.red, Color.black),
		new BlendColor(GameUtility.cPaleGreen, Color.green),
		new BlendColor(Color.yellow, Color.red),
		new BlendColor(Color.white, Color.yellow),
		new BlendColor(GameUtility.cPurple, Color.black),
		new BlendColor(Color.white, Color.blue),
		new BlendColor(GameUtility.cPaleTurquoise, Color.cyan),
		new BlendColor(Color.cyan, Color.blue),
		new BlendColor(Color.yellow, GameUtility.cOrange),
		new BlendColor(GameUtility.DefeatColor, GameUtility.DefeatColor),
	};
	/// <summary>
	/// Max is a sentinel with no blend color; Update puts texType back to its previous value if it
	/// is set to Max.
	/// </summary>
	public enum TextureType {
		Bright,
		Dark,
		Clean,
		Fire,
		Flash,
		Poison,
		Bubble,
		Chakra,
		BlueFlame,
		FireFly,
		Defeat,
		Max,
	}
	/// <summary>
	/// Shared by every instance and filled lazily by GetTexture, one texture per type; Free
	/// destroys and empties it.
	/// </summary>
	private static Dictionary<TextureType, Texture2D> gParticleTex = new Dictionary<TextureType, Texture2D> ();
	/// <summary>
	/// Picks the starting velocity in BattleParticlePart.Reset, which applies it only when
	/// maxScalar &gt; 0 and minScalar &lt;= maxScalar.
	/// </summary>
	public enum ParticleType
	{
		Emit,				//発生のみ
		RiseUp,				//上昇
		FallDown,			//降下
		Splash,				//拡散
		RiseSplash,			//拡散上昇
		FallSplash,			//拡散降下
		SlashX,				//X軸肥大消滅
		SlashY,				//Y軸肥大消滅
	}
	/// <summary>
	/// Extra sine or cosine offset added to a moving particle each frame in VtxUpdate.
	/// </summary>
	public enum AddCircleType
	{
		None,
		X,
		Y,
		YUp,
		XY,
		Screw,
	}
	private Mesh updateMesh;			//メッシュ
	private Material updateMat;			//マテリアル
	private MeshFilter updateFilter;
	private MeshRenderer updateRenderer;
	/// <summary>
	/// Each min/max pair is sampled uniformly per particle in BattleParticlePart.Reset, so equal
	/// values give a fixed result.
	/// </summary>
	[System.Serializable]
	public class CustomParticle
	{
		public float minDist = 0.0f;                //発生地点からの最少距離
		public float alpha = 1.0f;
		public float maxDist = 100.0f;              //発生地点からの距離
		public Vector2 emitOffset = Vector2.zero;   //放出地点ずらし
		public float minSize = 2.0f;                //最少表示サイズ
		public float maxSize = 30.0f;               //表示サイズ
		public float minWait = 0.0f;                //最少発生ウェイト秒
		public float maxWait = 0.25f;               //発生ウェイト秒
		public float minTime = 0.5f;                //最少継続秒
		public float maxTime = 1.0f;                //継続秒
		public float Zdist = 0.0f;                  //発生地点からのZ軸位置
		public float endScale = 1.0f;               //消滅スケール
		public Vector2 texScale = Vector2.one;      //テクスチャスケール
		public ParticleType emitType;				//発生タイプ
		public float minScalar = 0.0f;              //最少スカラー
		public float maxScalar = 0.0f;              //スカラー
		public Vector2 accelerate = Vector2.zero;   //加速度 (毎秒unit速度値)
		public AddCircleType circleType;            //加算タイプ
		/// <summary>
		/// All fields are value types, so the MemberwiseClone copy can be edited without affecting
		/// the source.
		/// </summary>
		public CustomParticle Clone
		{
			get { return this.MemberwiseClone() as CustomParticle; }
		}
	}
	/// <summary>
	/// One part per maxEmit slot, rebuilt by SetMesh; part i starts at vertex 4 * i.
	/// </summary>
	private BattleParticlePart[] particles;         //配列パーティクル
	private GameManager gm;                         //ゲームマネージャー
	/// <summary>
	/// Shared buffers that parts write into directly, four entries per part, uploaded to the mesh
	/// in Update.
	/// </summary>
	private Vector3[] vtxs;                         //頂点
	private Color[] cols;                           //頂点色
	private float deltaTime;                        //デルタタイム
	/// <summary>
	/// deltaTime * fps, so velocities are in units per target frame; at 60 fps with a 1/30 s frame
	/// it is 2.
	/// </summary>
	private float deltaFrame;                       //デルタフレーム
	private int fps;                                //推奨フレームレート
	public int maxEmit = 50;                        //発生最大数
	/// <summary>
	/// After Stop, or on a rebuilt part, each part still emits until its count reaches this value,
	/// then idles.
	/// </summary>
	public int stopEmitNum = 2;                     //停止扱いにするパーティクル数
	/// <summary>
	/// Size the mesh was last built for; Update rebuilds when maxEmit differs.
	/// </summary>
	private int _maxEmit;                           //発生最大数
	/// <summary>
	/// When false, parts re-emit without limit; when true, each part is limited by stopEmitNum.
	/// </summary>
	private bool emitStop = true;                   //発生停止
	/// <summary>
	/// Cleared at the start of each Update pass and set by any active part; false hides the
	/// renderer.
	/// </summary>
	private bool isUpdate = true;                   //更新中か
	private bool isCollect;                         //回収中か
	private TextureType _texType;					//変更チェック用テクスチャタイプ
	private System.Action collectCall;
	public Vector3 emitPoint = Vector3.zero;        //放出地点
	private bool updateVtx = false;					//頂点更新
	private bool updateCol = false;					//色更新
	/// <summary>
	/// Destroys the GameObject on the first idle frame; Play clears it, so call SetPlayEndDestroy
	/// after Play.
	/// </summary>
	private bool fadeOutDestroy = false;			//終了時点でデストロイ
	[SerializeField]
	private Texture2D texture = null;				//マテリアルテクスチャ（優先）
	private Texture2D lastTexture = null;			//ラストマテリアルテクスチャ
	public bool startLoop;							//Start開始時にループで生成
	public TextureType texType;						//テクスチャタイプ（管理テクスチャ）

	/// <summary>
	/// Its localPosition, not world position, is copied into emitPoint every Update.
	/// </summary>
	public Transform emitTrans;     //対象Transform

	/// <summary>
	/// Applied to the material only when it differs from the last applied value, which starts at
	/// 3000.
	/// </summary>
	public int renderQueue = 3000;					//レンダーキュー
	private int _renderQueue = 3000;				//変更チェック用レンダーキュー

	private GameObject _cachedGameObject;
	public GameObject cachedGameObject
	{
		get
		{
			if (this._cachedGameObject == null)
			{
				this._cachedGameObject = this.gameObject;
			}
			return this._cachedGameObject;
		}
	}
	private Transform _cachedTransform;
	public Transform cachedTransform
	{
		get
		{
			if (this._cachedTransform == null)
			{
				this._cachedTransform = this.transform;
			}
			return this._cachedTransform;
		}
	}

	/// <summary>
	/// Update does nothing while this is null.
	/// </summary>
	public CustomParticle customData = new CustomParticle ();

	//パーティクルストップ（マニュアル）
	public void Stop()
	{
		// Resetting every count to 0 lets each part emit up to stopEmitNum more times before going
		// idle; particles is null before Start and after OnDestroy.
		this.emitStop = true;
		if(this.particles != null)
		{
			foreach(BattleParticlePart part in this.particles)
			{
				part.CountReset ();
			}
		}
	}

	/// <summary>
	/// Plays the end destroy.
	/// 終了時に削除
	/// </summary>
	/// <param name="destroy">If set to <c>true</c> true.</param>
	public void SetPlayEndDestroy(bool destroy)
	{
		this.fadeOutDestroy = destroy;
	}

	//パーティクルプレイ
	public void Play(bool loop)
	{
		// Clears fadeOutDestroy; with loop false, Stop gives a finite burst of stopEmitNum
		// emissions per part.
		this.isUpdate = true;
		this.fadeOutDestroy = false;

		if(loop)
		{
			this.emitStop = false;
		}
		else
		{
			this.Stop();
		}
	}

    /// <summary>
    /// True once the last processed Update found no active part.
    /// </summary>
    public bool isAllStop()
    {
        return !this.isUpdate;
    }

	//スタート処理
	void Start () 
	{
		this.updateFilter = this.GetComponent <MeshFilter>();
		// Mesh and material are created per instance and assigned through the shared properties.
		this.updateFilter.sharedMesh = this.updateMesh = new Mesh ();	//メッシュ作成

		this.updateRenderer = this.GetComponent <MeshRenderer>();
		this.updateRenderer.sharedMaterial = this.updateMat = new Material (Shader.Find ("NT/Custom/ParticleVtxColor"));	//マテリアル作成
		this.updateMat.mainTexture = this.GetTexture ();	//テクスチャ張り付け

		this.updateMesh.MarkDynamic ();	//動的にする
		// SetMesh may clamp maxEmit to 1, so _maxEmit is recorded after it to avoid an immediate
		// rebuild.
		this.SetMesh ();	//メッシュセットアップ

		this._maxEmit = this.maxEmit;

		this.fps = Application.targetFrameRate;	//フレームレート

		this.gm = GameManager.instance;

		if(this.startLoop)
		{
			this.Play (true);
		}
	}

	/// <summary>
	/// The collect point.
	/// </summary>
	private Vector2 collectPoint = Vector2.zero;
	/// <summary>
	/// Gets or sets the collect point.
	/// </summary>
	/// <value>The collect point.</value>
	public Vector3? collectP
	{
		get
		{
			if(this.isCollect)
			{
				return (Vector3)this.collectPoint;
			}
			return null;
		}
		set
		{
			// Assignment inside the condition: a non-null value turns collection on and stores
			// only x and y; null turns it off and keeps the old point.
			if(this.isCollect = value != null)
			{
				this.collectPoint = (Vector2)(value.Value);
			}
		}
	}

	/// <summary>
	/// Sets the mesh.
	/// </summary>
	private void SetMesh()
	{
		// Per part i, vertices 4i to 4i+3 get UV corners (0,0), (1,0), (0,1), (1,1) and triangles
		// (0,2,1), (3,1,2); for i = 2 that is indices 12 to 17 = 8, 10, 9, 11, 9, 10.
		this.maxEmit = Mathf.Max (1, this.maxEmit);	//最小発生数

		//オブジェクト配列初期化
		this.particles = new BattleParticlePart[this.maxEmit];
		this.vtxs = new Vector3[this.maxEmit * 4];	//頂点配列初期化
		this.cols = new Color[this.maxEmit * 4];	//頂点色配列初期化

		Vector2[] uvs = new Vector2[this.maxEmit * 4];
		int[] tris = new int[this.maxEmit * 6];

		for(int i = 0; i < this.maxEmit; ++i)
		{
			int vcount = (i * 4);
			int tcount = (i * 6);
			this.particles [i] = new BattleParticlePart (vcount, this);	//子配列作成

			uvs [vcount] = Vector2.zero;
			uvs [vcount + 1] = Vector2.right;
			uvs [vcount + 2] = Vector2.up;
			uvs [vcount + 3] = Vector2.one;

			tris [tcount] = vcount;
			tris [tcount + 1] = vcount + 2;
			tris [tcount + 2] = vcount + 1;
			tris [tcount + 3] = vcount + 3;
			tris [tcount + 4] = vcount + 1;
			tris [tcount + 5] = vcount + 2;
		}

		// Clear drops the old triangles first, so a smaller vertex array cannot conflict with
		// indices from a larger previous size.
		this.updateMesh.Clear ();
		this.updateMesh.vertices = this.vtxs;
		this.updateMesh.uv = uvs;
		this.updateMesh.colors = this.cols;
		this.updateMesh.triangles = tris;

		// Zeroing the local position keeps emitPoint and vertex positions in the parent's local
		// space.
		this.cachedTransform.localPosition = Vector3.zero;		//初期化
	}

	/// <summary>
	/// Sets the texture.
	/// </summary>
	/// <param name="texture">Texture.</param>
	public void SetTexture(Texture2D texture)
	{
		// Only stored here; Update applies it on the next frame.
		this.texture = texture;
	}

	/// <summary>
	/// Invoked once by each part that reaches the collect point, so several parts fire it several
	/// times.
	/// </summary>
	public void SetCollectCallback(System.Action callback)
	{
		this.collectCall = callback;
	}

	//更新処理
	void Update () 
	{
		if(this.texture != null && this.texture != this.lastTexture)
		{
			this.updateMat.mainTexture = this.texture;
			this.lastTexture = this.texture;
		}

		if(this.customData == null)
		{
			return;
		}
		// While GameManager reports a pause, no part advances and the mesh is not touched.
		if(this.gm && this.gm.IsUpdatePause ()) 
		{
			return;
		}

		this.deltaTime = Time.deltaTime;
		this.deltaFrame = this.deltaTime * this.fps;

		// Rebuilding replaces every part, so particles in flight vanish.
		if(this._maxEmit != this.maxEmit)	//発生数が変更された際はメッシュを再構築
		{
			this.SetMesh ();
			this._maxEmit = this.maxEmit;
		}

		if(this.emitTrans)
		{
			this.emitPoint = this.emitTrans.localPosition;
		}

		// Parts set these flags during the loop below; the checks after the loop depend on this
		// reset.
		this.isUpdate = this.updateVtx = this.updateCol = false;

		foreach(BattleParticlePart part in this.particles)
		{
			part.Update ();
		}

		if(this.updateVtx)
		{
			this.updateMesh.vertices = this.vtxs;
		}

		if(this.updateCol)
		{
			this.updateMesh.colors = this.cols;
		}

		// The GetTexture call also clears lastTexture, so a set override texture is reapplied on
		// the next frame.
		if(this._texType != this.texType)
		{
			if(texType == TextureType.Max) 
				this.texType = _texType;

			this.updateMat.mainTexture = this.GetTexture ();
			this._texType = this.texType;
		}

		if(this._renderQueue != this.renderQueue) 
		{
			this.updateMat.renderQueue = this.renderQueue;
			this._renderQueue = this.renderQueue;
		}

		// isUpdate stays false only when every part is idle or finished collecting.
		if(isUpdate) 
		{
			this.updateRenderer.enabled = true;
		}
		else 
		{
			this.updateRenderer.enabled = false;
			if(this.fadeOutDestroy)
			{
				Destroy (this.cachedGameObject);
			}
		}
	}

	/// <summary>
	/// Unloads only the override texture; the field still references it afterwards.
	/// </summary>
	public void ResourceFree()
	{
		if(this.texture)
		{
			Resources.UnloadAsset(this.texture);
		}
	}

	/// <summary>
	/// Destroys the cached textures shared by all instances; GetTexture regenerates them on next
	/// use.
	/// </summary>
	public static void Free()
	{
		foreach(Texture2D tex in gParticleTex.Values)
		{
			if(tex)
			{
				Destroy (tex);
			}
		}
		gParticleTex.Clear ();
	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	void OnDestroy()
	{
		//メッシュ削除
		if(this.updateRenderer) 
		{
			// Textures are detached, not destroyed, so cached ones remain usable by other
			// instances.
			foreach(Material mat in this.updateRenderer.materials)
			{
				mat.mainTexture = null;
				Destroy (mat);
			}
		}
		if(this.updateFilter) 
		{
			Destroy (this.updateFilter.mesh);
		}
		if(this.updateMat) 
		{
			this.updateMat.mainTexture = null;
			Destroy (this.updateMat);
		}
		if(this.updateMesh)
		{
			Destroy (this.updateMesh);
		}

		this.updateRenderer = null;
		this.updateFilter = null;
		this.updateMesh = null;
		this.updateMat = null;
		this.particles = null;
		this.lastTexture = null;
	}


	/// <summary>
	/// Gets the texture.
	/// </summary>
	/// <returns>The texture.</returns>
	private Texture2D GetTexture()
	{
		// Clearing lastTexture makes Update reapply an override texture after this one is
		// assigned.
		this.lastTexture = null;
		if(gParticleTex.ContainsKey (this.texType))
		{
			return gParticleTex [this.texType];
		}
		//テクスチャ生成
		Texture2D maneTex = new Texture2D (64, 64);
		maneTex.name = "particleTex";
		BlendColor color = cBlends [(int)(this.texType)];
		float texBase = 1.0f / 1024.0f;
		for(int j = -32; j < 32; ++j)
		{
			for(int i = -32; i < 32; ++i)
			{
				float a = GameUtility.EaseInCubic(Mathf.Clamp01(1.0f - ((j * j) + (i * i)) * texBase));
				// Lerp weight 1 - a gives start at the centre and end at the edge; alpha peaks at
				// 0.8, and corners are transparent.
				Color blend = Color.Lerp(color.start, color.end, 1.0f - a);
				blend.a = a * 0.8f;
				maneTex.SetPixel(j + 32, i + 32, blend);
			}
		}
		maneTex.Apply();
		gParticleTex.Add (this.texType, maneTex);
		return maneTex;
	}

    /// <summary>
    /// updatePhs uses Start, Wait, Update; collectPhs uses Start, Update, Scale, End.
    /// </summary>
    enum Phase
    {
        Start,
        Wait,
        Update,
        Scale,
        End
    }

    /// <summary>
    /// One quad's life cycle; index is its first vertex in the owner's arrays, not its slot number.
    /// </summary>
    class BattleParticlePart
    {
        int index = -1;
        /// <summary>
        /// Emissions since the last CountReset, compared with stopEmitNum while emitStop is set.
        /// </summary>
        int count;
        /// <summary>
        /// 1 / emitTime at Reset, so emitTime * invTime runs from 1 down to 0 over the particle's
        /// life.
        /// </summary>
        float invTime = 1.0f;
        float scale = 1.0f;
        float endScale = 1.0f;
        float emitTime;                 //発生時間
        float waitTime;                 //ウェイト
        float scalar = 1.0f;            //移動量
        float alpha = 1.0f;             //加算透明度
        Color emitColor = Color.white;  //色
        Vector3 emitPoint = Vector2.zero;   //発射ポイント
        Vector2 velocity = Vector2.zero;    //1fの移動量
        Vector2 accelerate = Vector2.zero;  //加速度
        BattleParticle owner;
        AddCircleType circleType;

        /// <summary>
        /// Corner offsets at scale 1, scaled and added to the centre by VtxSet.
        /// </summary>
        Vector3[] vtxs = new Vector3[4];    //頂点

        Phase updatePhs = Phase.Start;
        Phase collectPhs = Phase.Start;
        float collectT = 0;

        public BattleParticlePart(int index, BattleParticle owner)
        {
            this.index = index;
            this.owner = owner;

            // A part built while the owner was idle starts at stopEmitNum, so it waits for Play or
            // Stop before emitting.
            if(!owner.isUpdate)
            {
                this.count = owner.stopEmitNum;
            }

            Vector3[] vtxs = owner.vtxs;
            // Zero positions and clear colors keep unused quads invisible.
            vtxs[index] = vtxs[index + 1] = vtxs[index + 2] = vtxs[index + 3] = Vector3.zero;

            Color[] cols = owner.cols;
            cols[index] = cols[index + 1] = cols[index + 2] = cols[index + 3] = Color.clear;
        }

        public void CountReset()
        {
            this.count = 0;
        }

        /// <summary>
        /// 開始セット
        /// </summary>
        void VtxSet(Vector3 point)
        {
            Vector3[] vtxs = this.owner.vtxs;
            // Each corner is centre plus offset times current scale.
            vtxs[this.index] = point + (this.vtxs[0] * this.scale);
            vtxs[this.index + 1] = point + (this.vtxs[1] * this.scale);
            vtxs[this.index + 2] = point + (this.vtxs[2] * this.scale);
            vtxs[this.index + 3] = point + (this.vtxs[3] * this.scale);
            this.owner.updateVtx = true;
        }

        /// <summary>
        /// 色
        /// </summary>
        void ColSet(Color c)
        {
            Color[] cols = this.owner.cols;
            cols[this.index] = cols[this.index + 1] = cols[this.index + 2] = cols[this.index + 3] = c;
            this.owner.updateCol = true;
        }

        ///<summary>
        ///リセット
        /// </summary>
        void Reset()
        {
            // Reset so a reused part can run collection again.
            this.collectPhs = Phase.Start;

            CustomParticle data = this.owner.customData;

            this.waitTime = data.minWait + (UnityEngine.Random.value * (data.maxWait - data.minWait));
            // The 0.01 floor keeps invTime finite; e.g. minTime 0.5, maxTime 1.0 and random 0.4
            // give 0.7 s and invTime ≈ 1.43.
            this.emitTime = Mathf.Max(0.01f, data.minTime + (UnityEngine.Random.value * (data.maxTime - data.minTime)));
            this.invTime = 1.0f / this.emitTime;

            this.emitPoint = this.owner.emitPoint;
            float mag = data.minSize + ((data.maxSize - data.minSize) * UnityEngine.Random.value);
            float dist = data.minDist + ((data.maxDist - data.minDist) * UnityEngine.Random.value);

            // Random angle with sin for x and cos for y, so th = 0 places the particle straight
            // above emitPoint at distance dist.
            float th = UnityEngine.Random.value * 2.0f * Mathf.PI;
            this.emitPoint.x += Mathf.Sin(th) * dist + data.emitOffset.x;
            this.emitPoint.y += Mathf.Cos(th) * dist + data.emitOffset.y;

            this.count++;

            this.scale = 1.0f;
            this.endScale = data.endScale;
            this.alpha = data.alpha;
            Vector2 half = new Vector2 (0.5f, 0.5f);
            Vector2 texScale = data.texScale;
            // A quad of texScale size centred on the point; half has equal components, so the
            // swapped x and y terms give the same result.
            this.vtxs[0].Set (-half.x * texScale.x, -half.y * texScale.y, 0.0f); 
            this.vtxs[1].Set (+half.y * texScale.x, -half.x * texScale.y, 0.0f); 
            this.vtxs[2].Set (-half.y * texScale.x, +half.x * texScale.y, 0.0f); 
            this.vtxs[3].Set (+half.x * texScale.x, +half.y * texScale.y, 0.0f); 
            // e.g. minSize 2, maxSize 30 and random 0.5 give mag 16, corners at ±8 with texScale
            // (1,1).
            this.vtxs[0] *= mag;
            this.vtxs[1] *= mag;
            this.vtxs[2] *= mag;
            this.vtxs[3] *= mag;
            this.VtxSet(this.emitPoint);

            this.owner.isUpdate = true;

            this.scalar = data.minScalar + ((data.maxScalar - data.minScalar) * UnityEngine.Random.value);
            this.circleType = data.circleType;
            this.accelerate = data.accelerate;
            // Outside this range velocity is zero, and VtxUpdate then also skips acceleration and
            // circle offsets.
            if(0.0f < data.maxScalar && data.minScalar <= data.maxScalar) 
            {
                switch(data.emitType)
                {
                    case ParticleType.Emit:
                        this.velocity = Vector2.zero;		//移動量（Emit：ゼロ）
                        break;
                    case ParticleType.RiseUp:
                        this.velocity = Vector2.up * this.scalar;	//移動量（RiseUp：上昇）
                        break;
                    case ParticleType.FallDown:
                        this.velocity = Vector2.down * this.scalar;	//移動量（FallDown：降下）
                        break;
                    case ParticleType.Splash:						//移動量（Splash：中央から拡散）
                        // Direction from the owner's emit point to the spawn point; a zero offset
                        // normalizes to zero, giving no motion.
                        this.velocity = (Vector2)((this.emitPoint - this.owner.emitPoint).normalized * this.scalar);
                        break;
                    case ParticleType.RiseSplash:					//移動量（RiseSplash中央から拡散＋上昇）
                        this.velocity = (Vector2)((this.emitPoint - this.owner.emitPoint).normalized * this.scalar);
                        if(this.velocity.y < 0.0f) 
                        {
                            this.velocity.y *= -1.0f;
                        }
                        break;
                    case ParticleType.FallSplash:					//移動量（FallSplash中央から拡散＋降下）
                        this.velocity = (Vector2)((this.emitPoint - this.owner.emitPoint).normalized * this.scalar);
                        if(0.0f < this.velocity.y) 
                        {
                            this.velocity.y *= -1.0f;
                        }
                        break;
                    case ParticleType.SlashX:						//移動量（SlashX外入横スライド）
                        // Moves toward the centre horizontally: a particle spawned left of it
                        // moves right.
                        this.velocity = this.emitPoint.x < this.owner.emitPoint.x ? Vector2.right * this.scalar : Vector2.left * this.scalar;
                        break;
                    case ParticleType.SlashY:						//移動量（SlashY外入縦スライド）
                        this.velocity = this.emitPoint.y < this.owner.emitPoint.y ? Vector2.up * this.scalar : Vector2.down * this.scalar;
                        break;
                }
            }
            else 
            {
                this.velocity = Vector2.zero;						//移動ゼロ
            }
        }

        /// <summary>
        /// 移動アップデート
        /// </summary>
        void VtxUpdate()
        {
            if(this.velocity.x == 0.0f && this.velocity.y == 0.0f)
            {
                return;
            }

            // Acceleration and velocity are both per target frame, scaled by deltaFrame.
            this.velocity += this.accelerate * this.owner.deltaFrame;
            Vector3 add = this.velocity * this.owner.deltaFrame;
            // Offsets follow the remaining life fraction, one full cycle per lifetime, and are not
            // scaled by deltaFrame; the y terms of XY and Screw use no scalar.
            switch(this.circleType)
            {
                case AddCircleType.X:
                    add.x += Mathf.Sin(this.emitTime * this.invTime * 2.0f * Mathf.PI) * this.scalar;
                    break;
                case AddCircleType.Y:
                    add.y += Mathf.Sin(this.emitTime * this.invTime * 2.0f * Mathf.PI) * this.scalar;
                    break;
                case AddCircleType.YUp:
                    add.y += Mathf.Abs(Mathf.Sin(this.emitTime * this.invTime * 2.0f * Mathf.PI)) * this.scalar;
                    break;
                case AddCircleType.XY:
                    add.x += Mathf.Sin(this.emitTime * this.invTime * 2.0f * Mathf.PI) * this.scalar;
                    add.y += Mathf.Sin(this.emitTime * this.invTime * 2.0f * Mathf.PI);
                    break;
                case AddCircleType.Screw:
                    add.x += Mathf.Sin(this.emitTime * this.invTime * 2.0f * Mathf.PI) * this.scalar;
                    add.y += Mathf.Cos(this.emitTime * this.invTime * 2.0f * Mathf.PI);
                    break;
            }
            this.emitPoint += add;
            this.VtxSet(this.emitPoint);
        }

        /// <summary>
        /// 更新処理
        /// </summary>
        public void Update()
        {
            // A part in Start that may not emit sets no flag, which lets the owner go idle.
            switch(this.updatePhs)
            {
                case Phase.Start:
                    if(!this.owner.emitStop || count < owner.stopEmitNum)
                    {
                        this.Reset();
                        this.updatePhs = Phase.Wait;
                    }
                    break;
                case Phase.Wait:
                    this.owner.isUpdate = true;
                    // A wait that reaches zero moves to Update only on the next frame.
                    if(0.0f < this.waitTime)
                    {
                        this.waitTime -= this.owner.deltaTime;
                    }
                    else
                    {
                        this.updatePhs = Phase.Update;
                    }
                    break;
                case Phase.Update:
                    if(0.0f < this.emitTime)
                    {
                        this.emitTime = Mathf.Max(0.0f, this.emitTime - this.owner.deltaTime);
                        // Scale goes from 1 at birth to endScale at death.
                        this.scale = Mathf.Lerp(this.endScale, 1.0f, this.emitTime * this.invTime);
                        this.VtxUpdate();
                        // Fades in and out over life progress 0 to 1 times alpha; during
                        // collection it stays opaque.
                        this.emitColor.a = !this.owner.isCollect ? GameUtility.EaseQuadRoundTrip(1.0f - (this.emitTime * this.invTime)) * this.alpha : 1.0f;
                        this.ColSet(this.emitColor);
                        this.owner.isUpdate = true;
                    }
                    else
                    {
                        // When collecting, a finished part stays here and runs CollectUpdate each
                        // frame; if collection is turned off it returns to Start.
                        if(!this.owner.isCollect)
                        {
                            this.updatePhs = Phase.Start;
                            this.owner.isUpdate = true;
                        }
                        else
                        {
                            this.CollectUpdate();
                        }
                        
                    }
                    break;
            }
        }

        /// <summary>
        /// 回収用アップデート
        /// </summary>
        public void CollectUpdate()
        {
            // Start takes one frame; the move lasts 0.5 s (rate 2) and the fade 0.2 s (rate 5);
            // End sets no flag, so the part counts as idle.
            switch (this.collectPhs)
            {
                case Phase.Start:
                    this.owner.isUpdate = true;
                    this.collectT = 0.0f;
                    this.collectPhs = Phase.Update;
                    break;
                case Phase.Update:
                    this.owner.isUpdate = true;
                    if (this.collectT < 1.0f)
                    {
                        this.collectT = Mathf.Min(1.0f, this.collectT + (this.owner.deltaTime * cCollectMoveInv));
                        this.scale = Mathf.Lerp(this.endScale, 1.0f, this.collectT);
                        // The target is a Vector2 widened to z = 0, reached with cubic easing.
                        this.VtxSet(Vector3.Lerp(this.emitPoint, this.owner.collectPoint, GameUtility.EaseInCubic(this.collectT)));
                    }
                    else
                    {
                        this.emitPoint = this.owner.collectPoint;
                        this.collectT = 0.0f;
                        this.collectPhs = Phase.Scale;
                        // Fires as each part arrives, before it scales and fades.
                        if (this.owner.collectCall != null)
                        {
                            this.owner.collectCall();
                        }
                    }
                    break;
                case Phase.Scale:
                    this.owner.isUpdate = true;
                    if (this.collectT < 1.0f)
                    {
                        this.collectT = Mathf.Min(1.0f, this.collectT + (this.owner.deltaTime * cCollectScaleInv));
                        // Scale grows from 1 to 2 while alpha drops from 1 to 0.
                        this.scale = 1.0f + this.collectT;
                        this.emitColor.a = 1.0f - this.collectT;
                        this.VtxSet(this.emitPoint);
                        this.ColSet(this.emitColor);
                    }
                    else
                    {
                        this.collectPhs = Phase.End;
                    }
                    break;
                case Phase.End:
                    break;
            }
        }
    }
}
