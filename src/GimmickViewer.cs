/*
 * Draws all gimmicks as one mesh on a single object. Create builds and parents that object from a
 * Config; Awake fetches the renderer, sets its ground sorting order and hides it, and the mesh and
 * its vertex-colour material are made lazily. UpdateGimmickMesh first sums the vertex and index
 * counts of every gimmick, and only when one of them or the caller asks for a redraw does it
 * resize the shared buffers and let each gimmick write its part in list order. Each frame the
 * material alpha follows a shared polygon value.
 */
using UnityEngine;
using Gimmick;

[RequireComponent( typeof( MeshRenderer ), typeof( MeshFilter ) )]
public class GimmickViewer : MonoBehaviour
{
	public class Config
	{
		public Transform parent = null;
		public int renderQueue = 3000;
		public int layer = 12;
	}

	//生成
	public static GimmickViewer Create( Config config )
	{
		if( config == null ){ return null; }

		var gameObject = new GameObject( "gimmickViewer", typeof( GimmickViewer ) );
		var viewer = gameObject.GetComponent<GimmickViewer>();
		viewer.cachedGameObject.layer = config.layer;
		viewer.cachedTransform.parent = config.parent;
		viewer.cachedTransform.localPosition = Vector3.zero;
		viewer.cachedTransform.localScale = Vector3.one;
		viewer.cachedTransform.localRotation = Quaternion.identity;
		// Set before Start runs, so SetMesh applies it when it creates the material.
		viewer.renderQueue = config.renderQueue;
		return viewer;
	}

	//コンポーネント
	MeshFilter mf;
	MeshRenderer mr;

	//描画メッシュ
	Mesh mesh;
	Material mat;

	//キャッシュ
	GameObject _cachedGameObject;
	Transform _cachedTransform;

	//GCのゴミできるのでアロケーションしない
	Vector3[] vtxs = new Vector3[0];
	Vector3[] nols = new Vector3[0];
	Color[] cols = new Color[0];
	int[] tris = new int[0];

	//毎回材質見てるらしい
	Color matColor = Color.white;

	//描画優先度
	int renderQueue = 3000;

	//---------

	public GameObject cachedGameObject
	{
		get
		{
			if( !_cachedGameObject ){ _cachedGameObject = gameObject; }
			return _cachedGameObject;
		}
	}

	public Transform cachedTransform
	{
		get
		{
			if( !_cachedTransform ){ _cachedTransform = transform; }
			return _cachedTransform;
		}
	}

	//生成時
	void Awake(){
		mf = GetComponent<MeshFilter>();
		mr = GetComponent<MeshRenderer>();
		if( mr ){ mr.sortingOrder = GameBattle.GameUtility.GetOrderLayerValue( GameBattle.GameUtility.OrderLayer.Ground ); }
		SetActive( false );
	}

	//初期化
	void Start(){ SetMesh(); }


	//メッシュ初期化
	void SetMesh()
	{
		// Runs once; UpdateGimmickMesh also calls it, so a mesh update before Start still has a
		// mesh to fill.
		if( mesh != null ){ return; }

		mf.sharedMesh = mesh = new Mesh();
		mr.sharedMaterial = mat = new Material( Shader.Find( "NT/Custom/VertexColorMix" ) );

		//影は内部演算では積まない
		mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		mr.receiveShadows = false;
		mr.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;

		//名前セット
		mesh.name = "gimmick";

		//描画優先度
		mat.renderQueue = renderQueue;
	}


	//全体的な描画のオンオフ
	public void SetActive( bool enabled ){ mr.enabled = enabled; }
	public bool isActive(){ return mr.enabled; }


	//メッシュの情報を更新
	public void UpdateGimmickMesh( BetterList<IGimmick> gimmicks, bool forceUpdate )
	{
		int polygonCount = 0;
		int triangleCount = 0;

		//強制更新チェック
		bool isUpdate = forceUpdate;

		//描画とそのためのメッシュ情報の更新
		for( int i = gimmicks.size - 1; 0 <= i; i-- )
		{
			var gimmick = gimmicks[i];
			isUpdate |= gimmick.isUpdateDraw;
			gimmick.GetPolygonCount( ref polygonCount, ref triangleCount );
		}

		//更新が無いなら戻る
		if( !isUpdate ){ return; }

		//確保済み領域を変化していたら再確保
		if( vtxs.Length != polygonCount )
		{
			vtxs = new Vector3[ polygonCount ];
			nols = new Vector3[ polygonCount ];
			cols = new Color[ polygonCount ];
		}
		if( tris.Length != triangleCount ){ tris = new int[ triangleCount ]; }


		//ポリゴンとして情報登録
		polygonCount = 0;
		triangleCount = 0;
		for( int i = 0; i < gimmicks.size; i++ )
		{
			var gimmick = gimmicks[i];
			// A forced update marks every gimmick dirty before it writes its data.
			if( forceUpdate ){ gimmick.isUpdateDraw = true; }
			gimmick.SetPolygon( ref polygonCount, ref triangleCount, vtxs, nols, tris, cols );
		}

		//描画
		SetMesh();
		// Clearing first keeps the new vertex array from being checked against the old triangle
		// indices.
		mesh.Clear();
		mesh.vertices = vtxs;
		mesh.normals = nols;
		mesh.colors = cols;
		mesh.triangles = tris;
		mesh.RecalculateBounds();
	}

	//透明度オーバーライド
	void Update(){
		// Material alpha follows StatusSupport.g_PolygonT each frame; the rest of the colour stays
		// white.
		matColor.a = StatusSupport.g_PolygonT;
		mat.color = matColor;
	}

	//破棄処理
	void OnDestroy()
	{
		Destroy( mf.sharedMesh );
		Destroy( mesh );
		mesh = null;
	}
}
