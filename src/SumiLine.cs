/*
 * Builds and animates a Unity mesh for an ink brush stroke: a ribbon of 53 cross-sections sampled
 * from a B-spline through a bounded history of control points, followed by square splash quads.
 * LateUpdate runs one of two modes. In Blur, callers feed points while tracing, and the stroke
 * fades after a fixed lifetime or StopSumiBlur. In Word, a preset point list is replayed on a
 * timer, then the stroke waits, fades and marks itself finished. Edits only set request flags,
 * which UpdateSumiMesh consumes once per frame, rebuilding splash data before the ribbon because
 * the ribbon build appends the cached splash lists. Initialized instances sit in a static list so
 * Get can hand them out again.
 */
using System.Collections.Generic;
using UnityEngine;

public class SumiLine : MonoBehaviour {

	//--------------------------------------
	// SumiLine
	//--------------------------------------
	private const int sumiLineDiv = 50;
	/// <summary>
	/// 106 vertices form 53 left/right pairs, and 104 triangles are the two per quad between 52
	/// consecutive pairs, so the highest triangle index is 105.
	/// </summary>
	private const int sumiLineVertexCount   = 106;
	private const int sumiLineTriangleCount = 104;

	/// <summary>
	/// 53 cross-sections, one per vertex pair.
	/// </summary>
	private const int sumiLinePositionCount = (sumiLineVertexCount) / 2;
	/// <summary>
	/// 52 segments between the 53 sections; used as the divisor so UV u runs from 0 at the first
	/// section to 1 at the last.
	/// </summary>
	private const int sumiLineUVCount = (sumiLineVertexCount - 2) / 2;

	/// <summary>
	/// Default capacity of the control-point history; SetSumiBlur can replace it with a
	/// caller-chosen capacity.
	/// </summary>
	private const int sumiLineControllCount = 20;

	/// <summary>
	/// Capacity of the splash history; also used as the default maximum splash length in
	/// SetSumiBlur and in the first Word point.
	/// </summary>
	private const int sumiLineSplashCount = 30;
	private const float sumiLineScaleU = 1f;

	/// <summary>
	/// Squared minimum spacing, so a new control point must be more than 10 units from existing
	/// ones.
	/// </summary>
	private const float sumiLineSqrEqual = 100f;
	private const float controllOffset = 0f;

	private const float sumiSplashRadiusMin = 10f;
	private const float sumiSplashRadiusMax = 20f;
	/// <summary>
	/// Squared distance of 50 units that a Blur point must move from Tail(0) before it spawns
	/// splashes.
	/// </summary>
	private const float sumiSplashSqrEqual = 2500f;

	/// <summary>
	/// Registry filled by InitSumiLine and emptied by OnDestroy and Free; Get searches it for
	/// reusable instances.
	/// </summary>
	private static List<SumiLine> sumiLines = new List<SumiLine>();
	
	/// <summary>
	/// Control point whose spline input is position plus offset; with controllOffset at 0 the
	/// offset starts at zero, and scaling in UpdateSumiControllScale keeps it zero.
	/// </summary>
	private class Controll
	{
		public Vector2 position;
		public Vector2 offset;

		public Controll(Vector2 position, Vector2 offset)
		{
			this.position = position;
			this.offset = offset;
		}

		public Vector2 offsetedPosition {
			get { return position + offset; }
		}
	}
	#pragma warning disable 1591
	/// <summary>
	/// Selects the per-frame update path in LateUpdate and the reuse test in Get.
	/// </summary>
	public enum SumiMode {
		Blur,
		Word,
	}
	
	/// <summary>
	/// Selects a 0.25-high texture band for the ribbon, with base v = (3 - type) / 4, and the eight
	/// values before Max also serve as splash texture columns.
	/// </summary>
	public enum SumiType {
		Sumi0,
		Sumi1,
		Sumi2,
		Sumi3,
		Sumi4,
		Sumi5,
		Sumi6,
		Sumi7,
		Max,
	}
	#pragma warning restore 1591

	/// <summary>
	/// Applied as renderQueue + 1 only when it differs from lastRenderQueue; both start at 3000, so
	/// the material keeps its shader queue until a different value is set.
	/// </summary>
	[HideInInspector] public int                   renderQueue = 3000;
	/// <summary>
	/// Texture U offset is Time.time * scrollSpeed, so the ink texture slides along the stroke at
	/// this many UV units per second.
	/// </summary>
	[HideInInspector] public float                 scrollSpeed;
	[HideInInspector] public SumiMode              sumiMode;
	[HideInInspector] public SumiType              sumiType;
	[HideInInspector] public Color                 sumiColor = Color.black;

	[SerializeField] private Texture2D             sumiTexture;
	
	/// <summary>
	/// isUpdatedControll marks control-point changes until UpdateSumiMesh clears it at frame end,
	/// and the two isUpdate flags are rebuild requests consumed by UpdateSumiMesh.
	/// </summary>
	private bool isInitialized;
	private bool isUpdatedControll;
	private bool isUpdateSumiLine;
	private bool isUpdateSumiSplash;
	
	private Material material;
	private MeshFilter meshFilter;
	private MeshRenderer meshRenderer;
	private Shader shader;
	private Mesh sumiMesh;
	
	/// <summary>
	/// Both histories are reached only through Head, Tail, Add, Remove and Clear; SetSumiBlur and
	/// SetSumiWord replace the control buffer with a fresh one.
	/// </summary>
	private HistoryBuffer<Controll>              historyControll = new HistoryBuffer<Controll>(sumiLineControllCount);
	private HistoryBuffer<SumiSplash>            historySplash = new HistoryBuffer<SumiSplash>(sumiLineSplashCount);
	
	/// <summary>
	/// Triangle and color templates for the 106 ribbon vertices, copied on every rebuild so the
	/// appended splash data never accumulates in them.
	/// </summary>
	private List<int>                            sumiLineTriangles = new List<int>();
	private List<Color>                          sumiLineColors    = new List<Color>();
	private List<Vector3>                        sumiSplashVertices = new List<Vector3>();
	private List<int>                            sumiSplashTriangles = new List<int>();
	private List<Color>                          sumiSplashColors = new List<Color>();
	private List<Vector2>                        sumiSplashUVs = new List<Vector2>();
	/// <summary>
	/// Last spline samples, kept so a splash-only change can rebuild the ribbon without evaluating
	/// the spline again.
	/// </summary>
	private List<Vector2>                        sumiLinePositions = new List<Vector2>();

	private float startWidth;
	private float endWidth;
	/// <summary>
	/// Defaults for the random splash length range; AddSumiLine overwrites both on every call.
	/// </summary>
	private float sumiSplashLengthMin = sumiSplashRadiusMin;
	private float sumiSplashLengthMax = sumiLineSplashCount;
	private float sumiTime;
	
	private int lastRenderQueue = 3000;

	/// <summary>
	/// Write-only setter for U tiling with V fixed at 1; does nothing before InitSumiLine has
	/// created the material.
	/// </summary>
	public float sumiScale {
		set {
			if (material) {
				material.mainTextureScale = new Vector2(value, sumiLineScaleU);
			}
		}
	}
	
	private GameObject _cacheGameObject;
	private Transform _cacheTransform;

	/// <summary>
	/// Both accessors fetch the component property once and reuse it afterwards, refetching only if
	/// the cached object compares as destroyed.
	/// </summary>
	public GameObject cacheGameObject { 
		get {
			if (!_cacheGameObject) {
				_cacheGameObject = gameObject;
			}
			return _cacheGameObject; 
		} 
	}
	
	public Transform cacheTransform { 
		get {
			if (!_cacheTransform) {
				_cacheTransform = transform;
			}
			return _cacheTransform; 
		} 
	}

	private void Awake() {
	}

	private void Start() {
	}

	// 初期化
	private void InitSumiLine(SumiMode mode, SumiType type, Color color, float startWidth, float endWidth) {
		// Runs its body once per instance, on the first AddSumiLine; later calls only return, so
		// components and the mesh are created once.
		if (isInitialized) {
			return;
		}
		
		sumiMode       = mode;
		sumiType       = type;
		sumiColor      = color;
		this.startWidth = startWidth;
		this.endWidth   = endWidth;
		
		// CreateSumiMesh only prepares the triangle and color templates and returns an empty mesh;
		// vertices arrive in UpdateSumiLineMesh.
		meshFilter = gameObject.AddComponent<MeshFilter>();
		meshFilter.sharedMesh = sumiMesh = CreateSumiMesh(mode, type, color, startWidth, endWidth);

		// The shader is found by name once and cached in the field for later instances of the
		// material setup.
		if (!shader) {
			shader = Shader.Find("Custom/SumiLine");
		}
		meshRenderer = gameObject.AddComponent<MeshRenderer>();
		material = new Material(shader);
		material.mainTexture = sumiTexture;
		material.mainTextureScale = new Vector2(sumiLineScaleU, sumiLineScaleU);
		meshRenderer.material = material;
		meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		meshRenderer.receiveShadows = false;
		meshRenderer.useLightProbes = false;

		// Registration happens here, so Get and Free see only instances that have received at
		// least one point.
		sumiLines.Add(this);

		isInitialized = true;
		isUpdatedControll = true;

		historyControll.Clear();

		// Normalizes scale to unit size while keeping horizontal mirroring, e.g. (-2, 3, 1)
		// becomes (-1, 1, 1) and (2, 3, 1) becomes (1, 1, 1).
		cacheTransform.localScale = cacheTransform.localScale.x >= 0f ? Vector3.one : new Vector3(-1f, 1f, 1f);
	}

	// 毎フレームの処理
	private void LateUpdate() {
		// The +1 places this stroke one step above the requested queue value.
		if (material != null) {
			if (renderQueue != lastRenderQueue) {
				material.renderQueue = renderQueue + 1;
				lastRenderQueue = renderQueue;
			}

			material.mainTextureOffset = new Vector2(Time.time * scrollSpeed, 0f);
		}

		// Mode updates only set flags and colors, so the mesh flush must come after them in the
		// same frame.
		switch (sumiMode) {
		case SumiMode.Blur:
			UpdateSumiBlur();
			break;
		case SumiMode.Word:
			UpdateSumiWord();
			break;
		}
		UpdateSumiMesh();
	}

	// 終了処理
	private void OnDestroy() {
		// Removes this instance from the registry, then releases every renderer material, the mesh
		// and the owned material, clearing texture references first.
		sumiLines.Remove(this);
		if (meshRenderer) {
			foreach (var material in meshRenderer.materials) {
				material.mainTexture = null;
				Destroy(material);
			}
		}
		if (meshFilter) {
			meshFilter.sharedMesh = null;
		}
		if (sumiMesh) {
			Destroy(sumiMesh);
		}
		if (material) {
			material.mainTexture = null;
			Destroy(material);
		}
		
		meshRenderer = null;
		meshFilter = null;
		sumiMesh = null;
		material = null;
		sumiTexture = null;
	}

	// Textureアンロード
	public void FreeTexture() {
		// Unloads the texture asset through Resources; the material may still reference it
		// afterwards.
		if (sumiTexture) {
			UnityEngine.Resources.UnloadAsset(sumiTexture);
		}
	}

	// 再利用可能な墨を取得
	public static SumiLine Get() {
		// Returns the first registered instance that can be reused and activates it. Blur ones
		// qualify only while inactive, and Word ones qualify once IsFinishedSumiWord is true.
		// Returns null when none qualifies.
		foreach(SumiLine sumiLine in sumiLines) {
			switch (sumiLine.sumiMode) {
			case SumiMode.Blur:
				if (!sumiLine.gameObject.activeSelf) {
					sumiLine.gameObject.SetActive(true);
					return sumiLine;
				}
				break;
			case SumiMode.Word:
				if (sumiLine.IsFinishedSumiWord()) {
					sumiLine.gameObject.SetActive(true);
					return sumiLine;
				}
				break;
			}
		}
		return null;
	}

	// 解放
	public static void Free() {
		foreach(SumiLine sumiLine in sumiLines) {
			if (sumiLine) {
				Destroy(sumiLine);
			}
		}
		// Destroy is deferred by Unity, so the list is emptied here before the destroyed
		// components run OnDestroy and call Remove.
		sumiLines.Clear();
	}
	
	// リセット
	private void Reset() {
		// Empties both histories, resets colors to white times sumiColor, and requests rebuilds.
		isUpdatedControll = true;
		historyControll.Clear();
		historySplash.Clear();

		UpdateSumiLineColor(Color.white);
		UpdateSumiSplashColor(Color.white);
		RequestUpdateSumiLine();
		RequestUpdateSumiSplash();
		
		if (sumiMesh != null) {
			sumiMesh.Clear();
		}
	}
	
	public void Deactivate() {
		Reset();
		gameObject.SetActive(false);
	}
	
	// メッシュ作成
	private Mesh CreateSumiMesh(SumiMode mode, SumiType type, Color color, float startWidth, float endWidth) {
		// Returns the existing mesh unchanged, leaving the templates as they are.
		if (sumiMesh != null) {
			return sumiMesh;
		}

		sumiLineTriangles.Clear();
		sumiLineColors.Clear();
		
		// Each step of 2 joins pair (index, index+1) to pair (index+2, index+3) with triangles
		// (1,3,0) and (2,0,3) relative to index; for index 0 that is 1,3,0 and 2,0,3.
		for(int index = 0; index < sumiLineTriangleCount; index += 2) {
			sumiLineTriangles.Add(index + 1);
			sumiLineTriangles.Add(index + 3);
			sumiLineTriangles.Add(index + 0);
			sumiLineTriangles.Add(index + 2);
			sumiLineTriangles.Add(index + 0);
			sumiLineTriangles.Add(index + 3);
		}
		
		// Every ribbon vertex gets the given color here; UpdateSumiLineColor later replaces the
		// list with a faded version.
		for(int index = 0; index < sumiLineVertexCount; index++) {
			if (index < 2) {
				sumiLineColors.Add(color);
			} else if (index >= sumiLineTriangleCount) {
				sumiLineColors.Add(color);
			} else {
				sumiLineColors.Add(color);
			}
		}
		
		var mesh = new Mesh();
		return mesh;
	}

	// 軌道メッシュ更新リクエスト
	private void RequestUpdateSumiLine() {
		isUpdateSumiLine = true;
	}
	
	// 飛沫メッシュ更新リクエスト
	private void RequestUpdateSumiSplash() {
		isUpdateSumiSplash = true;
	}

	// メッシュ更新
	private void UpdateSumiMesh() {
		// Splashes are rebuilt first because UpdateSumiLineMesh appends the splash lists; if only
		// splashes changed, the ribbon is rebuilt from the saved sumiLinePositions.
		if (isUpdateSumiSplash) {
			isUpdateSumiSplash = false;
			UpdateSumiSplashMesh();
			if (!isUpdateSumiLine) {
				UpdateSumiLineMesh();
			}
		}

		if (isUpdateSumiLine) {
			isUpdateSumiLine = false;
			UpdateSumiLine();
		}
		
		// Cleared once per frame, so UpdateSumiBlur recomputes opacity only on the frame after
		// control points changed.
		isUpdatedControll = false;
	}

	private void UpdateSumiControllScale(float scale) {
		// Scales every control point and its offset about the local origin by scale, writing each
		// back through the two-argument Head, and skips the loop when scale is about 1.
		if (sumiWordIsUpdateControllScale && !Mathf.Approximately(scale, 1f)) {
			for (int i = 0; i < historyControll.Count(); i ++) {
				var controll = historyControll.Head(i);
				controll.position   *= scale;
				controll.offset     *= scale;
				historyControll.Head(controll, i);
			}
			RequestUpdateSumiLine();
		}
	}
	
	private void UpdateSumiSplashScale(float scale) {
		// Called every frame during Word drawing; with a scale of 1.03 each splash position moves
		// 3% further from the local origin per frame.
		if (sumiWordIsUpdateSplashScale && !Mathf.Approximately(scale, 1f)) {
			for (int i = 0; i < historySplash.Count(); i ++) {
				var splash = historySplash.Head(i);
				splash.position   = splash.position  * scale;
				historySplash.Head(splash, i);
			}
			RequestUpdateSumiSplash();
		}
	}

	private void UpdateSumiLine() {
		// Collects jittered positions in the order Tail(-i) yields them for i from 0, then samples
		// 53 points from a BSpline over them.
		var positions = new List<Vector2>();
		for (int i = 0; i < historyControll.Count(); i ++) {
			positions.Add(historyControll.Tail(-i).offsetedPosition);
		}

		var bspline = new BSpline(positions);
		var blenPositions = new List<Vector2>();
		for (int i = 0; i < sumiLinePositionCount; i ++) {
			blenPositions.Add(bspline.Interpolate(i, sumiLineUVCount));
		}

		UpdateSumiLineMesh(blenPositions);
	}

	private void UpdateSumiLineMesh(List<Vector2> positions = null) {
		// A null argument reuses the previous samples; any other list is stored for later
		// splash-only rebuilds.
		if (positions == null) {
			positions = sumiLinePositions;
		} else {
			this.sumiLinePositions = positions;
		}
		var sumiLineVertices = new List<Vector3>();
		var sumiLineTriangles = new List<int>(this.sumiLineTriangles);
		var sumiLineColors = new List<Color>(this.sumiLineColors);
		var sumiLineUVs = new List<Vector2>();
		int index = 0;
		// Half widths at the ends, with ws as the change across the stroke. Word mode reverses the
		// sign, so with startWidth 20 and endWidth 10 the half width goes from 10 toward about 5.1
		// in Blur but from 10 toward about 14.9 in Word.
		float wb = this.startWidth * 0.5f;
		float we = this.endWidth * 0.5f;
		float ws = this.sumiMode == SumiMode.Word ? wb - we : we - wb;
		float wsDiv = ws / (sumiLineVertexCount);
		// Extrapolates a point before the first sample, so the first direction is p1 - p0;
		// positions must therefore hold at least two entries.
		Vector2 lastPos = positions[0] + (positions[0] - positions[1]);
		Vector2 lastSide = Vector2.zero;
		int crossSide = 0;
		for (int i = 0; i < sumiLineVertexCount; i += 2) {
			Vector2 pos = positions[index++];

			// Identical consecutive samples give a zero direction, so (0,1) is used instead.
			Vector2 nor = (pos - lastPos).normalized;
			if (nor.sqrMagnitude <= 0f) {
				nor = new Vector2(0f, 1f);
			}
			// index already points at the next sample; averaging the incoming and outgoing
			// directions gives a mitered normal, while the last two samples keep only the incoming
			// direction.
			if (index < positions.Count - 1) {
				var nextPos = positions[index];
				var nextNor = (nextPos - pos).normalized;
				var nor2 = nor + nextNor;
				nor = nor2.normalized;
			}

			float w = wb + wsDiv * i;

			nor *= w;
			// Offsets perpendicular to the direction; for direction (0, w) curPos0 is (x+w, y) and
			// curPos1 is (x-w, y).
			var curPos0 = new Vector2(pos.x + nor.y, pos.y - nor.x);
            var curPos1 = new Vector2(pos.x - nor.y, pos.y + nor.x);
			
			// When the new cross-section crosses the previous one, as on a tight bend, one of its
			// ends is pinned to the previous vertex on that side so the quad does not twist.
			if (i >= 2) {
				var prevPos = (Vector2)sumiLineVertices[i-2];
				var prevPos1 = (Vector2)sumiLineVertices[i-1];
				
				float unusedT;
				Vector2 unusedP;
				if ( TestSegmentSegment(curPos0, curPos1, prevPos, prevPos1, out unusedT, out unusedP) ) {
					var tri = curPos1 - curPos0;
					var preTri0 = prevPos - curPos0;
					var lastTri = lastPos - curPos0;
					// The two cross products test whether lastPos and prevPos lie on the same side
					// of the new section; the same side pins the odd (curPos1) vertex and sets 1,
					// otherwise the even (curPos0) vertex is pinned and 2 is set.
					var cross0Pre = tri.x * lastTri.y - tri.y * lastTri.x < 0f;
					var cross0 = tri.x * preTri0.y - tri.y * preTri0.x < 0f;
					int nextCrossSide = 0;
					if ((cross0Pre && cross0) || (!cross0Pre && !cross0)) {
						lastSide = curPos1 = prevPos1;
						nextCrossSide = 1;
					} else {
						lastSide = curPos0 = prevPos;
						nextCrossSide = 2;
					}
					// The pinned side is remembered only if the pinned section is still wider than
					// w.
					if ((curPos0 - curPos1).magnitude > w) {
						crossSide = nextCrossSide;
					}
				} else if (crossSide != 0) {
					// Once sections stop crossing, walks back through earlier vertices on the
					// remembered side (odd indices for 1, even for 2) that sit at lastSide, moves
					// them to the current vertex, and then forgets the side.
					var bft = crossSide == 1 ? curPos1 : curPos0;
					for (int j = i - crossSide; j >= 0; j -= 2) {
						var pre = sumiLineVertices[j];
						if ( Mathf.Approximately(pre.x, lastSide.x) == false || Mathf.Approximately(sumiLineVertices[j].y, lastSide.y) == false ) {
							break;
						}
						sumiLineVertices[j] = bft;
					}
					crossSide = 0;
				}
			}
			
			sumiLineVertices.Add(curPos0);
            sumiLineVertices.Add(curPos1);

            lastPos = pos;
		}
		// u = (i >> 1) / 52 runs from 0 to 1 and is mirrored in Word mode, while even vertices
		// take the top of the type's 0.25 band and odd ones the bottom; for Sumi1, even v is 0.75
		// and odd v is 0.5.
		for(int i = 0; i < sumiLineVertexCount; i++) {
			float y = ((1 - (i & 1)) * 0.25f + ((3 - (int)sumiType) / 4f));
			
			float x = sumiLineScaleU * (i >> 1) / sumiLineUVCount;
			if (sumiMode == SumiMode.Word) {
				x = 1f - x;
			}
			sumiLineUVs.Add(new Vector2(x, y));
		}

		// Splash vertices follow the 106 ribbon vertices, matching the 106 + 4i base used in the
		// splash triangle indices.
		sumiLineVertices.AddRange(sumiSplashVertices);
		sumiLineTriangles.AddRange(sumiSplashTriangles);
		sumiLineColors.AddRange(sumiSplashColors);
		sumiLineUVs.AddRange(sumiSplashUVs);

		sumiMesh.Clear();
		sumiMesh.vertices  = sumiLineVertices.ToArray();
		sumiMesh.triangles = sumiLineTriangles.ToArray();
		sumiMesh.colors  = sumiLineColors.ToArray();
		sumiMesh.uv  = sumiLineUVs.ToArray();
	}

	private float SignedTriArea(Vector2 a, Vector2 b, Vector2 c)
	{
		// Twice the signed area of triangle abc, positive for counterclockwise order; a (1,0), b
		// (0,1), c (0,0) gives 1.
		return (a.x - c.x) * (b.y - c.y) - (a.y - c.y) * (b.x - c.x);
	}

	private bool TestSegmentSegment(Vector2 a, Vector2 b, Vector2 c, Vector2 d, out float t, out Vector2 p)
	{
		// a1 and a2 have opposite signs (or one is zero) when c and d lie on different sides of
		// line ab.
		float a1 = SignedTriArea(a, b, d);
		float a2 = SignedTriArea(a, b, c);
		if (a1 * a2 <= 0.0f)
		{
			float a3 = SignedTriArea(c, d, a);
			// Derives the area for b against cd from the other three without another call; then a3
			// * a4 <= 0 means a and b straddle cd.
			float a4 = a3 + a2 - a1;
			if (a3 * a4 <= 0.0f)
			{
				// t is the crossing point's fraction along ab, and p is that point.
				t = a3 / (a3 - a4);
				p = a + t * (b - a);
				return true;
			}
		}
		t = 0.0f;
		p = Vector2.zero;
		return false;
	}

	// 墨の色更新
	private void UpdateSumiLineColor(Color color) {
		// Multiplies by sumiColor, then fades alpha in over the first 31 vertices, holds it over
		// the next 22 (106 - 31 - 53), and fades it out over the last 53. With alpha 1, vertex 30
		// gets 30/31, vertex 53 gets 1 and vertex 105 gets 1/53.
		color *= sumiColor;
		float alpha = color.a;
		int fadeInCount     = 31;
		int stayCount       = (sumiLineVertexCount) - fadeInCount - sumiLinePositionCount;
		int fadeOutCount    = sumiLinePositionCount;
		sumiLineColors.Clear();
		int index = 0;
		
		for(; index < fadeInCount; index++) {
			color.a = alpha * ((float)index / fadeInCount);
			sumiLineColors.Add(color);
		}
		for(; index < fadeInCount + stayCount; index++) {
			color.a = alpha;
			sumiLineColors.Add(color);
		}
		for(; index < sumiLineVertexCount; index++) {
			color.a = alpha * ((float)(sumiLineVertexCount - index) / (fadeOutCount));
			sumiLineColors.Add(color);
		}

		RequestUpdateSumiLine();	// メッシュ更新
	}
	
	private void CreateSplash(int type, Vector2 position, float degree, float length, float radius) {
		// Radius is clamped to 10..20, and new splashes start white so sumiColor alone tints them.
		radius = Mathf.Clamp(radius, sumiSplashRadiusMin, sumiSplashRadiusMax);

		historySplash.Add(new SumiSplash(type, Color.white, position, degree, length, radius));

		RequestUpdateSumiSplash();
	}

	private void RemoveSplash() {
		if (historySplash.Count() == 0) {
			return;
		}
		
		historySplash.Remove();
		RequestUpdateSumiSplash();
	}

	private void UpdateSumiSplashMesh() {
		sumiSplashVertices.Clear();
		sumiSplashTriangles.Clear();
		sumiSplashColors.Clear();
		sumiSplashUVs.Clear();

		// Builds one quad per splash in history order, with vertices, indices, UVs and colors kept
		// in step.
		for (int i = 0; i < historySplash.Count(); i ++) {
			var splash = historySplash.Head(i);
			var splashTU = 0.125f;

			var radian = splash.degree * Mathf.Deg2Rad;
			var len = splash.length;
			var r = splash.radius;
	
			var splashU = splash.type * splashTU;
				
			// Center lies length units from the position at an angle measured from +Y toward +X;
			// degree 90 with length 40 gives (x + 40, y).
			var absX = splash.position.x + Mathf.Sin(radian) * len;
			var absY = splash.position.y + Mathf.Cos(radian) * len;
			
			var splashColor = splash.color * sumiColor;
			var splashPos = new Vector2(absX, absY);
			// Corners of a square with side 2r, rotated counterclockwise by the same angle through
			// TransformSplash.
			sumiSplashVertices.Add(splashPos + TransformSplash(new Vector2(-r, -r), radian));
			sumiSplashVertices.Add(splashPos + TransformSplash(new Vector2(+r, -r), radian));
			sumiSplashVertices.Add(splashPos + TransformSplash(new Vector2(-r, +r), radian));
			sumiSplashVertices.Add(splashPos + TransformSplash(new Vector2(+r, +r), radian));
			
			// Indices start at 106 + 4i because the ribbon vertices come first in the combined
			// mesh.
			sumiSplashTriangles.Add(sumiLineVertexCount + i * 4 + 1);
			sumiSplashTriangles.Add(sumiLineVertexCount + i * 4 + 3);
			sumiSplashTriangles.Add(sumiLineVertexCount + i * 4 + 0);
			sumiSplashTriangles.Add(sumiLineVertexCount + i * 4 + 2);
			sumiSplashTriangles.Add(sumiLineVertexCount + i * 4 + 0);
			sumiSplashTriangles.Add(sumiLineVertexCount + i * 4 + 3);
			
			// Each type picks a 0.125-wide UV cell in the bottom row; type 3 spans u 0.375..0.5
			// and v 0..0.125.
			sumiSplashUVs.Add(new Vector2(splashU, 0f));
			sumiSplashUVs.Add(new Vector2(splashU + splashTU, 0f));
			sumiSplashUVs.Add(new Vector2(splashU, splashTU));
			sumiSplashUVs.Add(new Vector2(splashU + splashTU, splashTU));
			
			sumiSplashColors.Add(splashColor);
			sumiSplashColors.Add(splashColor);
			sumiSplashColors.Add(splashColor);
			sumiSplashColors.Add(splashColor);
		}
	}

	private Vector2 TransformSplash(Vector2 position, float radian) {
		// Counterclockwise 2D rotation by radian; (0, r) rotated by θ becomes (-r sin θ, r cos θ).
		var angle_sin = Mathf.Sin(radian);
		var angle_cos = Mathf.Cos(radian);
		var x = position.x * angle_cos - position.y * angle_sin;
		var y = position.x * angle_sin + position.y * angle_cos;
		return new Vector2(x, y);
	}

	public void UpdateSumiSplashPosition(Vector2 position) {
		for (int i = 0; i < historySplash.Count(); i ++) {
			var splash = historySplash.Head(i);
			// The movement factor is clamp01(((degree % 360) - 180) / 180), so splashes at 0..180
			// degrees stay put and one at 270 moves half the given step.
			splash.position += position * Mathf.Clamp01(((splash.degree % 360) - 180) / 180);
		}
		RequestUpdateSumiSplash();
	}
	
	public void UpdateSumiSplashColor(Color color) {
		for (int i = 0; i < historySplash.Count(); i ++) {
			var splash = historySplash.Head(i);
			// Replaces each splash color outright rather than multiplying it.
			splash.color = color;
		}
		RequestUpdateSumiSplash();
	}

	// 軌道制御点追加判定
	private bool IsAddSumiLine(Vector2 a, Vector2 b) {
		// True when the points are more than 10 units apart.
		float sqr = Mathf.Abs((b-a).sqrMagnitude);
		return sqr > sumiLineSqrEqual;
	}
	
	// 飛沫追加判定
	private bool IsAddSumiSplash(Vector2 a, Vector2 b) {
		// True when the points are more than 50 units apart.
		float sqr = Mathf.Abs((b-a).sqrMagnitude);
		return sqr > sumiSplashSqrEqual;
	}
	
	// 墨追加
	private void AddSumiLine(SumiMode mode, SumiType type, Color color, Vector2 position, float startWidth, float endWidth, float splashLengthMin, float splashLengthMax, int splashMin, int splashMax) {
		// Initializes on first use, then stores every setting again so later calls can change
		// mode, type, color and widths.
		InitSumiLine(mode, type, color, startWidth, endWidth);
		
		this.sumiMode = mode;
		this.sumiType = type;
		this.sumiColor = color;
		this.startWidth = startWidth;
		this.endWidth = endWidth;
		this.sumiSplashLengthMin = splashLengthMin;
		this.sumiSplashLengthMax = splashLengthMax;

		// 一定間隔が空いていない場合は上書き
		bool isCorrectPosition = true;
		// The new point counts as spaced only if it is more than 10 units from every stored
		// control point.
		for (int i = 0; i < historyControll.Count(); i ++) {
			if (!IsAddSumiLine(position, historyControll.Head(i).position)) {
				isCorrectPosition = false;
				break;
			}
		}
		// With more than one point stored, a too-close position moves the point returned by
		// Tail(0) instead of adding one; with zero or one point it falls through and is added.
		if (historyControll.Count() > 1 && !isCorrectPosition) {
			historyControll.Tail(0).position = position;
			if (historyControll.Count() > 1) {
				RequestUpdateSumiLine();
				
				return;
			} else {
				isUpdatedControll = true;
				return;
			}
		}
		
		// 飛沫作成数取得
		int splashCount = 0;
		// Blur spawns splashes only after moving more than 50 units from Tail(0), and Word always
		// spawns; Random.Range on ints excludes the upper bound, so the + 1 makes splashMax
		// reachable.
		switch (this.sumiMode) {
		case SumiMode.Blur:
			if (historyControll.Count() > 0 && IsAddSumiSplash(position, historyControll.Tail(0).position)) {
				splashCount = Random.Range(splashMin, splashMax + 1);
			}
			break;
		case SumiMode.Word:
			splashCount = Random.Range(splashMin, splashMax + 1);
			break;
		}
		
		// 最後の位置に新たな座標追加
		var controll = new Controll(position, new Vector2(Random.Range(-controllOffset, controllOffset), Random.Range(-controllOffset, controllOffset)));
		historyControll.Add(controll);
		isUpdatedControll = true;

		// 飛沫作成
		for (int i = 0; i < splashCount; i ++) {
			CreateSplash(Random.Range(0, (int)SumiType.Max), controll.offsetedPosition, 
				Random.Range(0, 360), 
				Random.Range(sumiSplashLengthMin, sumiSplashLengthMax), 
				Random.Range(sumiSplashRadiusMin, sumiSplashRadiusMax));
		}

		RequestUpdateSumiLine();			// メッシュ更新
	}

	private void AddSumiLine(Vector2 position, float splashLengthMin, float splashLengthMax, int splashMin, int splashMax) {
		// Reuses the current mode, type, color and widths, changing only the splash parameters.
		AddSumiLine(this.sumiMode, this.sumiType, this.sumiColor, position, this.startWidth, this.endWidth, splashLengthMin, splashLengthMax, splashMin, splashMax);
	}

	// 墨削除
	private void RemoveSumiLine() {
		// Does nothing on an empty history; otherwise drops a point through Remove and requests a
		// rebuild.
		if (historyControll.Count() == 0) {
			return;
		}
		
		historyControll.Remove();

		isUpdatedControll = true;
		RequestUpdateSumiLine();			// メッシュ更新
	}

	// 墨数取得
	public int GetSumiLineCount() {
		return historyControll.Count();
	}
	
	// ベジエ計算
	private Vector2 CalculateBezier(Vector2 pos0, Vector2 pos1, Vector2 pos2, float t)
	{
		// Quadratic Bezier; at t = 0.5 the result is 0.25·pos0 + 0.5·pos1 + 0.25·pos2.
		float t2 = t * t;
		float t1_neg = 1 - t;
		float t1_neg_sq = t1_neg * t1_neg;
		float mul_const = 2 * t1_neg * t;
		
		float x = t1_neg_sq * pos0.x + mul_const * pos1.x + t2 * pos2.x;
		float y = t1_neg_sq * pos0.y + mul_const * pos1.y + t2 * pos2.y;
		
		return new Vector2(x, y);
	}
	
	//--------------------------------------
	// SumiBlur
	//--------------------------------------
	
	private enum PhaseSumiBlur {
		Wait,
		Blur,
		Fade,
	}
	
	private const float sumiBlurY = 100f;
	/// <summary>
	/// Splash fall speed in units per second, negative so splashes move down.
	/// </summary>
	private const float sumiBlurDropLength = -20f;
	/// <summary>
	/// Sum of squared segment lengths at which a Blur stroke reaches full opacity.
	/// </summary>
	private const float sumiBlurSqrDistance = 6400f;
	
	/// <summary>
	/// Seconds a Blur stroke accepts points before it starts fading on its own.
	/// </summary>
	private const float sumiAliveTimeTotal = 0.5f;
	
	private int sumiBlurSplashMin;
	private int sumiBlurSplashMax = 1;
	private float sumiAliveTime;
	
	/// <summary>
	/// Wait until SetSumiBlur, Blur while accepting points, then Fade until the instance resets and
	/// deactivates.
	/// </summary>
	PhaseSumiBlur phaseSumiBlur = PhaseSumiBlur.Wait;
	
	// 筆でなぞる版の墨開始
	public void SetSumiBlur(SumiType type, Color color, int controllCount, Vector2 position, float startWidth, float endWidth, int splashMin, int splashMax) {
		// Starts a Blur stroke with a fresh control buffer of controllCount points and a 0.5 s
		// life, and adds the first point with splash lengths of 10..30.
		historyControll = new HistoryBuffer<Controll>(controllCount);
		
		this.sumiBlurSplashMin = splashMin;
		this.sumiBlurSplashMax = splashMax;
		sumiAliveTime = sumiAliveTimeTotal;
		
		phaseSumiBlur = PhaseSumiBlur.Blur;
		AddSumiLine(SumiMode.Blur, type, color, position, startWidth, endWidth, sumiSplashRadiusMin, sumiLineSplashCount, splashMin, splashMax);
	}
	
	// 筆でなぞる版の墨追加
	public void AddSumiBlur(Vector2 position) {
		// Points are ignored before SetSumiBlur and once fading has begun.
		if (phaseSumiBlur != PhaseSumiBlur.Blur) {
			return;
		}
		AddSumiLine(SumiMode.Blur, this.sumiType, this.sumiColor, position, this.startWidth, this.endWidth, sumiSplashRadiusMin, sumiLineSplashCount, sumiBlurSplashMin, sumiBlurSplashMax);
	}
	
	// 筆でなぞる版の墨フェードアウト
	public void StopSumiBlur() {
		// Repeated calls keep the running fade timer; the fade reuses the 0.2 s Word fade time.
		if (phaseSumiBlur == PhaseSumiBlur.Fade) {
			return;
		}
		
		phaseSumiBlur = PhaseSumiBlur.Fade;
		this.sumiTime = sumiWordFadeTime;
	}
	
	// 筆でなぞる版更新処理
	private void UpdateSumiBlur() {
		// Counts are taken before any removal this frame.
		int controllCount = historyControll.Count();
		int splashCount = historySplash.Count();
		
		// フェードアウト中
		if (phaseSumiBlur == PhaseSumiBlur.Blur) {
			// The life timer is not extended by AddSumiBlur, so a stroke fades 0.5 s after
			// SetSumiBlur even while points keep coming.
			if ((sumiAliveTime -= Time.deltaTime) <= 0f) {
				StopSumiBlur();
			}
		} else if (phaseSumiBlur == PhaseSumiBlur.Fade) {
			// Alpha falls linearly from 1 to 0 over 0.2 s; at zero the instance resets and
			// deactivates, which makes it available to Get.
			if ((sumiTime -= Time.deltaTime) <= 0f) {
				Reset();
				gameObject.SetActive(false);
				return;
			} else {
				Color color = new Color(1f, 1f, 1f, Mathf.Clamp01((sumiTime/sumiWordFadeTime)));
				UpdateSumiLineColor(color);
				UpdateSumiSplashColor(color);
			}
		}
		
		// Opacity follows the summed squared segment lengths; two points 40 apart give 1600 / 6400
		// = 0.25, and 80 apart reach 1.
		if (isUpdatedControll) {
			float a = 0f;
			if (controllCount > 1) {
				float d = 0f;
				Vector2 last = historyControll.Head(0).offsetedPosition;
				for (int i = 1; i < controllCount; i ++) {
					Vector2 next = historyControll.Head(i).offsetedPosition;
					d += (next-last).sqrMagnitude;
					last = next;
				}
				
				a = Mathf.Clamp01(d/sumiBlurSqrDistance);
			}
			
			UpdateSumiLineColor(new Color(1f, 1f, 1f, a));
		}

		// Moves splashes down and dims the one at Head(0) by 20% per frame; starting at alpha 1,
		// it drops below 0.01 after 21 frames and then Remove is called.
		if (splashCount > 0) {
			UpdateSumiSplashPosition(new Vector2(0f, Time.deltaTime * sumiBlurDropLength));
			var splash = historySplash.Head(0);
			splash.color.a *= 0.8f;
			if (splash.color.a < 0.01f) {
				historySplash.Remove();
			}
			RequestUpdateSumiSplash();
		}
	}
	
	//--------------------------------------
	// SumiWord
	//--------------------------------------
	
	private const float sumiWordFadeTime = 0.2f;
	/// <summary>
	/// Splash fall speed in units per second for the Word wait phase.
	/// </summary>
	private const float sumiWordDropLength = -20f;
	
	/// <summary>
	/// Negative values share sumiWordIndex with the non-negative point indices used while drawing.
	/// </summary>
	private enum SumiWordPhase {
		Wait = -1,
		Fade = -2,
		Finished = -3,
	};
	
	private float sumiWordInterval;
	private float sumiWordTime;
	private List<Vector2> sumiWordPositions = new List<Vector2>();
	/// <summary>
	/// Starts Finished so an instance reports finished until SetSumiWord runs.
	/// </summary>
	private int sumiWordIndex = (int)SumiWordPhase.Finished;
	private float sumiWordSplashScale = 1f;
	private bool sumiWordIsUpdateControllScale;
	private bool sumiWordIsUpdateSplashScale;

	// 1筆版の墨開始
	public void SetSumiWord(SumiType type, Color color, List<Vector2> positions, float startWidth, float endWidth, float interval, float time) {
		// Fresh 20-point control buffer, with settings stored before Reset so the reset colors use
		// the new sumiColor. The positions list is kept by reference, interval is the delay
		// between points, time is the wait after the last point, and a zero timer adds the first
		// point on the next update.
		historyControll = new HistoryBuffer<Controll>(sumiLineControllCount);

		this.sumiMode = SumiMode.Word;
		this.sumiType = type;
		this.sumiColor = color;
		this.startWidth = startWidth;
		this.endWidth = endWidth;
		
		Reset();
		
		sumiWordPositions = positions;
		sumiWordInterval = interval;
		sumiWordTime = time;
		sumiWordIndex = 0;
		sumiTime = 0;
	}
	
	public bool IsFinishedSumiWord() {
		// True only in Word mode after the fade has completed.
		return sumiMode == SumiMode.Word && sumiWordIndex == (int)SumiWordPhase.Finished;
	}

	// 1筆版更新処理
	private void UpdateSumiWord() {
		
		// Phase effects come first: splash growth while drawing, falling splashes while waiting,
		// and a linear alpha fade.
		if (IsFinishedSumiWord()) {
			return;
		}
		
		if (sumiWordIndex >= 0) {
			UpdateSumiSplashScale(sumiWordSplashScale);
		} else if (sumiWordIndex == (int)SumiWordPhase.Wait) {
			UpdateSumiSplashPosition(new Vector2(0f, Time.deltaTime * sumiWordDropLength));
		} else if (sumiWordIndex == (int)SumiWordPhase.Fade) {
			Color color = new Color(1f, 1f, 1f, Mathf.Clamp01((sumiTime/sumiWordFadeTime)));
			UpdateSumiLineColor(color);
			UpdateSumiSplashColor(color);
		}
		
		// The loop catches up when a frame overshoots by more than one interval. With interval
		// 0.01 and a 0.033 s frame, points 0 to 3 are added in one frame before the timer is reset
		// to 0.01.
		if((sumiTime -= Time.deltaTime) <= 0f) {
			bool dirty;
			do {
				dirty = false;
				if (sumiWordIndex >= 0 && sumiWordIndex < sumiWordPositions.Count) {
					// The first point gets 0..2 splashes of length 10..30; later points scale with
					// progress index / (count - 1), so the last of ten gets lengths 50..90 and
					// 3..6 splashes.
					if (sumiWordIndex == 0) {
						AddSumiLine(this.sumiMode, this.sumiType, this.sumiColor, sumiWordPositions[sumiWordIndex], this.startWidth, this.endWidth, sumiSplashRadiusMin, sumiLineSplashCount, 0, 2);
					} else {
						float count = (float)sumiWordIndex / (sumiWordPositions.Count-1);
						float min = (count * 50f);
						float max = (count * 90f);
						int splashMin = 1 + (int)(count * 2);
						int splashMax = 2 + (int)(count * 4);
						AddSumiLine(sumiWordPositions[sumiWordIndex], min, max, splashMin, splashMax);
					}
					
					// After the last point the stroke waits sumiWordTime, then fades for
					// sumiWordFadeTime, then resets, is marked Finished and deactivates.
					if ((++sumiWordIndex) >= sumiWordPositions.Count) {
						sumiTime = sumiWordTime;
						sumiWordIndex = (int)SumiWordPhase.Wait;
					} else if (sumiTime <= -sumiWordInterval) {
						sumiTime += sumiWordInterval;
						dirty = true;
					} else {
						sumiTime = sumiWordInterval;
					}
				} else if (sumiWordIndex == (int)SumiWordPhase.Wait) {
					sumiTime = sumiWordFadeTime;
					sumiWordIndex = (int)SumiWordPhase.Fade;
				} else {
					Reset();
					sumiWordIndex = (int)SumiWordPhase.Finished;
					gameObject.SetActive(false);
				}
			} while(dirty);
		}
	}

	/// <summary>
	/// Plays a 10-point straight stroke with spacing length / 9 running toward -x from a random
	/// start within ±30, rotated by up to ±π/16. Splash positions grow by up to 1% per frame and
	/// control points are not scaled.
	/// </summary>
	public void SumiWordDamage(SumiType type, Color color, float startWidth, float endWidth, float length) {
		int n = 10;
		var startX = 0;
		var endX = length;
		var diffX = (endX - startX) / (n - 1f);
		
		float randAngle = Random.Range(-Mathf.PI/16, Mathf.PI/16);
		float randDiffX = Random.Range(-30f, 30f);
		float randDiffY = Random.Range(-30f, 30f);
		sumiWordIsUpdateControllScale = false;
		sumiWordIsUpdateSplashScale = true;
		sumiWordSplashScale = Random.Range(1f, 1.01f);
		
		// This local list hides the field of the same name and is passed to SetSumiWord.
		var sumiWordPositions = new List<Vector2>();
		for (int i = 0; i < n; i ++) {
			var x = randDiffX - diffX * i;
			var y = randDiffY;
			var pos = TransformSplash(new Vector2(x, y), randAngle);
			sumiWordPositions.Add(pos);
		}
		
		this.SetSumiWord(type, color, sumiWordPositions, startWidth, endWidth, 0.01f, 0.1f);
	}
	
	public void SumiWordCircle(SumiType type, Color color, float radianStart, float radianEnd, float radius, float width) {
		int n = 10;
		// Step angle is negative, so points run from radianStart through decreasing angles
		// spanning (radianEnd - radianStart), adding 2π when radianEnd is not greater. For start 0
		// and end π/2 the step is -(π/2) / 9, ending at -π/2.
		var diffR = -((radianEnd > radianStart ? radianEnd : radianEnd + Mathf.PI * 2) - radianStart) / (n - 1f);
		sumiWordIsUpdateControllScale = true;
		sumiWordIsUpdateSplashScale = true;
		sumiWordSplashScale = Random.Range(1.02f, 1.05f);
		
		var sumiWordPositions = new List<Vector2>();
		for (int i = 0; i < n; i ++) {
			// Angle 0 puts the point at (0, radius), and each decreasing step moves it clockwise
			// around the local origin.
			var p = TransformSplash(new Vector2(0f, radius), radianStart + diffR * i);
			sumiWordPositions.Add(new Vector2(p.x, p.y));
		}
		
		this.SetSumiWord(type, color, sumiWordPositions, width, width, 0.01f, 0f);
	}
	
}
