/*
 * Builds a radial gauge from generated meshes placed as child objects: up to twice `half`
 * pie-wedge segments sweeping 270 degrees clockwise from the top, thin seam strips between
 * segments, and square background, frame and optional leader quads. Nothing is built until
 * `startInit` is raised and `renderPanel` is assigned. The first such `Update` runs `Init`, which
 * clamps the segment counts, computes the per-segment angle, creates the gauge, then the seams,
 * then the frame, and finally sets render queues. Each later `Update` pushes changed `blockColors`
 * into segment materials, shows only the first `viewBlock` segments, and re-applies render queues
 * when the panel's starting queue plus `renderOffset` moves.
 */
using UnityEngine;

public class GaugeCircle : MonoBehaviour
{
	///<summary>初期化開始フラグ</summary>
	public bool startInit;
	///<summary>レンダーパネル</summary>
	public UIPanel renderPanel;

	///<summary>描画遅延を防ぐため、実際の分割数 フレーム用</summary>
	private int fixBlock;
	///<summary>描画遅延を防ぐため、実際の半分の分割数 ゲージ色変更用</summary>
	private int fixHalf;
	///<summary>初期化済みフラグ</summary>
	private bool isInit;
	///<summary>ブロック毎の角度</summary>
	private float blockRot;

	/// <summary>自身のTransform キャッシュ用</summary>
	private Transform _cachedTransform;
	/// <summary>自身のGameObject キャッシュ用</summary>
	private GameObject _cachedGameObject;

	/// <summary>円分割数</summary>
	private const int fullDiv = 64;
	/// <summary>背景のサイズ</summary>
	private const int bgSize = 108;
	/// <summary>背景の内側のサイズ</summary>
	private const int bgInSize = bgSize - 20;
	/// <summary>枠のサイズ</summary>
	private const int frameSize = 120;

	/// <summary>ゲージに使うシェーダー</summary>
	public Shader shader;
	/// <summary>ゲージ線テクスチャ</summary>
	public Texture2D lineTexture;
	/// <summary>ゲージ線副色テクスチャ</summary>
	public Texture2D lineTexture_second;
	/// <summary>表示する範囲</summary>
	public int viewBlock;
	/// <summary>ゲージ色</summary>
	public Color[] blockColors;
	/// <summary>ゲージブロック毎のMeshの色</summary>
	private Color[] meshColors;

	/// <summary>ゲージ用レンダラー</summary>
	private MeshRenderer[] render;
	/// <summary>ゲージ用オブジェクト</summary>
	private GameObject[] childs;

	/// <summary>継ぎ目用テクスチャ</summary>
	public Texture2D fittingTexture;
	/// <summary>継ぎ目用の高さ</summary>
	private const float fittingHeight = 16f;
	/// <summary>継ぎ目用の幅</summary>
	private const float fittingWidth = 3.5f;
	/// <summary>継ぎ目用レンダラー</summary>
	private MeshRenderer fitRender;

	///<summary>リーダー用 フラグ</summary>
	public bool isLeader;

	/// <summary>枠用テクスチャ</summary>
	public Texture2D frameTexture;
	/// <summary>枠背景用テクスチャ</summary>
	public Texture2D bgTexture;
	/// <summary>リーダー用テクスチャ</summary>
	public Texture2D leaderTexture;
	///<summary>枠用レンダラー配列</summary>
	private MeshRenderer[] frameRenderers = new MeshRenderer[3];

	/// <summary>リーダー用UIのサイズ</summary>
	private static readonly Vector2 leaderSize = new Vector2(115f, 130f);

	/// <summary>子Panel</summary>
	private UIPanel[] childPanels;
	/// <summary>描画開始ブロック数</summary>
	public int block = 10;
	/// <summary>描画Queueオフセット値</summary>
	public int renderOffset = 4;
	/// <summary>レンダーキュー</summary>
	private int rendererQueue = 3000;
	/// <summary>分岐前半側のブロック数</summary>
	public int half = 10;
	/// <summary>ゲージ色</summary>
	public Color startColor = Color.white;
	/// <summary>ゲージ副色</summary>
	private Color halfColor = new Color(1f, 1f, 1f, 0.7f);

	///<summary>キャッシュ用Transform</summary>
	public Transform cachedTransform {
		get {
			// The Transform is fetched on first access and reused afterwards; Unity's overloaded
			// boolean test on the cached reference decides whether it is still unset.
			if (!_cachedTransform) {
				_cachedTransform = transform;
			}
			return _cachedTransform;
		}
	}

	///<summary>キャッシュ用GameObject</summary>
	public GameObject cachedGameObject {
		get {
			// Same lazy caching as `cachedTransform`; `ChildCreate` reads this to copy the layer
			// onto every generated child so the same cameras render them.
			if (!_cachedGameObject) {
				_cachedGameObject = gameObject;
			}
			return _cachedGameObject;
		}
	}

	///<summary>初期化処理</summary>
	private void Init() {
		fixHalf = half;
		//描画深度エラー防止のためどんな値でも真ん中で受け渡す
		fixBlock = Mathf.Clamp(block, 1, fixHalf << 1);
		// The sweep is 3π/2 divided by this clamped count, so `block` 10 gives about 0.471 rad (27
		// degrees) per segment and `block` 1 gives the whole 270 degrees.
		block = Mathf.Clamp(block, 1, fixHalf);

		//展開角度を計算
		blockRot = ((Mathf.PI  * 3) / 2) / block;

		// Falls back to a built-in sprite shader when none is assigned, because `ChildCreate`
		// builds every child material from this shader.
		if (shader == null) {
			shader = Shader.Find("Sprites/Default");
		}

		//ゲージの初期化
		GaugeInit();

		//継ぎ目の初期化
		FittingInit();

		//枠の初期化
		FrameInit();

		//子Panel取得
		childPanels = GetComponentsInChildren<UIPanel>(true);

		//描画深度値を実行時に更新
		RenderQueueUpdate(renderPanel.startingRenderQueue + renderOffset);

		// Set last, after `RenderQueueUpdate`, which needs `render`, `frameRenderers` and
		// `childPanels` filled by the steps above; until this point `Update` keeps calling `Init`.
		isInit = true;
	}

	///<summary>子オブジェクト生成</summary>
	GameObject ChildCreate(string name, Mesh mesh, Material mat, Color matColor, Texture2D matTexture, ref MeshRenderer renderer, float depth, Vector2 scale, Quaternion rotate) {
		//オブジェクトの初期化
		GameObject obj = new GameObject(name, new []{ typeof(MeshFilter), typeof(MeshRenderer) });
		// Every call here passes a null material, so each child gets its own new Material and its
		// colour and render queue can change independently; the renderer is handed back through
		// the ref argument.
		Transform objTransform = obj.transform;

		//レイヤー調整
		obj.layer = cachedGameObject.layer;

		//Mesh生成
		MeshFilter filter = obj.GetComponent<MeshFilter>();
		filter.sharedMesh = mesh;

		//マテリアル生成
		Material objMat = mat ?? new Material(shader);

		//色と描画
		objMat.color = matColor;
		objMat.mainTexture = matTexture;

		//レンダラーを取得してマテリアルを適用して影を消す
		renderer = obj.GetComponent<MeshRenderer>();
		renderer.material = objMat;
		//override setting MeshRenderer.castShadows and MeshRenderer.receiveShadows due to removal in Unity 5.5.
		renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		renderer.receiveShadows = false;

		//基底に親として繋ぎ、サイズ調整
		objTransform.parent = cachedTransform;
		// `depth` becomes a negative local z offset, stacking background 0, outer segments 1,
		// inner segments 2, frame 3, leader 4 and seams 5 along the parent's z axis.
		objTransform.localPosition = -Vector3.forward * depth;
		// The meshes are unit-sized (radius 1 or a 1×1 quad), so this scale is their final size,
		// e.g. radius 54 for outer segments.
		objTransform.localScale = scale;

		//回転
		objTransform.localRotation = rotate;

		return obj;
	}

	//<summary>ゲージ初期化</sumamry>
	void GaugeInit() {
		//メッシュを生成
		Mesh mesh = new Mesh();

		//ゲージと後ろの太さ調整用
		int gaugeSize = 54;
		// Outer-ring wedges are scaled to radius 54 and inner-ring wedges to 44.
		int gaugeIn = 44;

		// The wedge uses `div` - 1 triangles with `div` = max(2, 64 / `block`) in integer
		// division, e.g. `block` 10 gives `div` 6 and five triangles each spanning `blockRot`/5,
		// while `block` above 32 gives a single triangle.
		Vector2 max = Vector2.up;

		//分割数。描画遅延を防ぐため、指定値以上の最小数を許容
		int div = Mathf.Max(2, fullDiv / block);
		//分割数をもとに三角形を生成するかどうかを判定するためだけの角度
		float fullRot = blockRot / (div - 1);
		
		//サイズや方角の情報の配列
		Vector3[] vertices = new Vector3[div + 1];
		Color[] colors = new Color[div + 1];
		Vector2[] uv = new Vector2[div + 1];

		//三角形情報
		int[] triangles = new int[(div - 1) * 3];

		//上から回しながら頂点情報作成
		for (int i = div; 0 <= i; i--) {
			//色情報
			colors[i] = Color.white;

			// Index 0 is the fan centre, filled after the loop; rim vertices start straight up
			// (sin 0, cos 0) and step clockwise by `fullRot`, so vertex `div` lands exactly at
			// `blockRot`.
			if (i == 0) {
				continue;
			}

			//頂点位置
			vertices[i] = new Vector3(Mathf.Sin(fullRot * (i - 1)), Mathf.Cos(fullRot * (i - 1)), 0f);

			//アラインメントを設定
			uv[i] = max;
		}

		//原点
		vertices[0] = Vector3.zero;
		// Rim vertices all carry UV (0,1) and the centre (0,0), so the line texture is sampled
		// along one edge from centre to rim.
		uv[0] = Vector2.zero;

		//三角形生成
		for (int i = div - 2; 0 <= i; i--) {
			// Triangle i joins the centre with rim vertices i+2 and i+1, e.g. i 0 gives (0, 2, 1).
			int j = i * 3;
			triangles[j] = 0;
			triangles[j + 1] = i + 2;
			triangles[j + 2] = i + 1;
		}

		mesh.vertices = vertices;
		mesh.colors = colors;
		mesh.uv = uv;
		mesh.triangles = triangles;

		//Mesh情報を元に色ゲージと背景を作る処理
		//色配列
		blockColors = new Color[fixBlock];
		meshColors = new Color[fixBlock];

		//レンダラー配列と子オブジェクト配列
		render = new MeshRenderer[fixBlock];
		childs = new GameObject[fixBlock];

		// All segments share this one wedge mesh and differ only in material, scale and a
		// clockwise rotation of `blockRot` per slot.
		for (int i = 0; i < fixBlock; i++) {
			// Slots from `fixHalf` up use `halfColor`, the second texture, depth 2 and radius 44,
			// and `i % fixHalf` restarts their rotation at the top, so with `half` 10 and
			// `fixBlock` 15 child 12 sits in the third slot.
			bool isNorm = i < fixHalf;
			childs[i] = ChildCreate(i + "", mesh, null, isNorm ? startColor : halfColor, isNorm ? lineTexture : lineTexture_second, ref render[i], isNorm ? 1 : 2, Vector2.one * (isNorm ? gaugeSize : gaugeIn), Quaternion.AngleAxis(-blockRot * Mathf.Rad2Deg * (i % fixHalf), Vector3.forward));
			// Both arrays start equal, so `Update` writes a material only after a different colour
			// is stored in `blockColors`.
			blockColors[i] = meshColors[i] = startColor;
		}
	}

	///<summary>継ぎ目の初期化</summary>
	void FittingInit() {
		//ブロック数が一以下であれば処理しない
		if (block <= 1) {
			// With one block there is no boundary, so `fitRender` stays null and
			// `RenderQueueUpdate` skips it.
			return;
		}

		//メッシュを生成
		Mesh mesh = new Mesh();

		//ゲージと後ろの太さ調整用
		float gaugeSize = 54f;
		// Seams run radially from 38 (54 minus the 16 seam height) out to the gauge edge at 54,
		// and are 3.5 wide centred on the boundary.
		float gaugeIn = gaugeSize - fittingHeight;

		//継ぎ目の幅
		float sizeWidth = fittingWidth / 2;

		//継ぎ目はブロック数 - 1
		int fitDiv = block - 1;

		//頂点情報と頂点色情報とUV情報と三角形配列
		Vector3[] vertices = new Vector3[fitDiv << 2];
		Color[] colors = new Color[fitDiv << 2];
		Vector2[] uv = new Vector2[fitDiv << 2];
		int[] triangles = new int[fitDiv * 6];

		for (int i = fitDiv - 1; 0 <= i; i--) {
			//配列参照用
			int j = i << 2;
			// Seam i owns four vertices from 4i and six indices from 6i, forming two triangles per
			// quad.
			int t = i * 6;

			//画像の位置と角度と向き
			Vector3 norm = Quaternion.AngleAxis(-blockRot * Mathf.Rad2Deg * (i + 1), Vector3.forward) * Vector3.up;
			// `norm` points at the boundary after segment i, turned clockwise by `blockRot`*(i+1)
			// from up, and `right` is `norm` turned 90 degrees counterclockwise; with `block` 10,
			// seam 0 sits about 27 degrees clockwise from the top.
			Vector3 right = new Vector3(-norm.y, norm.x, 0f);

			vertices[j] = norm * gaugeIn + right * sizeWidth;
			vertices[j + 1] = norm * gaugeSize + right * sizeWidth;
			vertices[j + 2] = norm * gaugeIn + -right * sizeWidth;
			vertices[j + 3] = norm * gaugeSize + -right * sizeWidth;

			colors[j] = colors[j + 1] = colors[j + 2] = colors[j + 3] = Color.white;
			uv[j] = Vector2.zero;
			uv[j + 1] = Vector2.up;
			uv[j + 2] = Vector2.right;
			// Corners map to the full 0..1 texture square, stretching `fittingTexture` across each
			// seam.
			uv[j + 3] = Vector2.one;

			triangles[t] = j;
			triangles[t + 1] = j + 2;
			triangles[t + 2] = j + 1;
			triangles[t + 3] = j + 3;
			triangles[t + 4] = j + 1;
			triangles[t + 5] = j + 2;
		}

		mesh.vertices = vertices;
		mesh.colors = colors;
		mesh.uv = uv;
		mesh.triangles = triangles;

		//継ぎ目メッシュに基づいて継ぎ目部分を作る
		ChildCreate("fit", mesh, null, Color.white, fittingTexture, ref fitRender, 5f, Vector2.one, Quaternion.identity);
	}

	///<summary>枠の初期化</summary>
	void FrameInit() {
		Mesh mesh = new Mesh();
			// One 1×1 quad centred on the origin is shared by the background, frame and leader
			// children, which size it through their scale.
			mesh.vertices = new Vector3[] {    
				new Vector2(-0.5f, -0.5f),
				new Vector2(-0.5f, 0.5f),
				new Vector2(0.5f, -0.5f),
				new Vector2(0.5f, 0.5f)
			};
			mesh.colors = new Color[] { Color.white, Color.white, Color.white, Color.white };
			mesh.uv = new Vector2[] {
				Vector2.zero,
				Vector2.up,
				Vector2.right,
				Vector2.one 
			};
			mesh.triangles = new int[] { 
				0, 2, 1, 
				3, 1, 2 
			};
			ChildCreate("bg", mesh, null, Color.white, bgTexture, ref frameRenderers[0], 0, new Vector2(bgSize, bgSize), Quaternion.identity);
			ChildCreate("frame", mesh, null, Color.white, frameTexture, ref frameRenderers[1], 3, new Vector2(frameSize, frameSize), Quaternion.identity);
			// Without `isLeader`, `frameRenderers[2]` stays null, which `RenderQueueUpdate`
			// tolerates by skipping null entries.
			if (isLeader) {
				ChildCreate("leader", mesh, null, Color.white, leaderTexture, ref frameRenderers[2], 4, leaderSize, Quaternion.identity);
			}
	}

	///<summary>親パネルからを描画深度値を更新して反映する</summary>
	void RenderQueueUpdate(int queue) {
		// Gauge, frame and seam materials share one queue, while nested panels start one higher so
		// their content draws after the gauge.
		for (int i = fixBlock - 1; 0 <= i; i--) {
			render[i].material.renderQueue = queue;
		}
		foreach (MeshRenderer meshRender in frameRenderers) {
			if (!meshRender) {
				continue;
			}
			meshRender.material.renderQueue = queue;
		}
		foreach (UIPanel panel in childPanels) {
			panel.startingRenderQueue = queue + 1;
		}
		if (fitRender != null) {
			fitRender.material.renderQueue = queue;
		}
		// Stored so `Update` re-runs this only when `renderPanel.startingRenderQueue +
		// renderOffset` differs, e.g. panel queue 3000 with offset 4 gives 3004.
		rendererQueue = queue;
	}

	void Update() {
		//親パネルもしくは子画面が存在しないなら処理しない
		if (!startInit && !isInit) {
			// Once `isInit` is true, `startInit` no longer matters, but a missing `renderPanel`
			// still stops every update.
			return;
		}
		if (!renderPanel) {
			return;
		}

		//初期化が完了していないなら初期化
		if (!isInit) {
			Init();
		}

		//色の変更
		for (int i = 0; i < fixBlock; i++) {
			//ブロックの色が変わっていたら
			if (i < fixHalf && blockColors[i] != meshColors[i]) {
				//ゲージ色を変更する処理
				render[i].material.color = blockColors[i];
				// Only slots below `fixHalf` apply colour changes; every slot, inner ring
				// included, is then shown only while its index is below `viewBlock`, so 0 hides
				// all and `fixBlock` or more shows all.
				meshColors[i] = blockColors[i];
			}
			
			//ブロックが範囲内なら表示
			childs[i].SetActive(i < viewBlock);
		}

		//親パネルの描画深度値に変更があった場合実行時に更新する
		if (renderPanel.startingRenderQueue + renderOffset != rendererQueue) {
			RenderQueueUpdate(renderPanel.startingRenderQueue + renderOffset);
		}
	}
}
