/*
 * Draws a battle gauge as one procedural mesh of five sheared quads: a back strip, a sub bar, a
 * main bar, and two thin fading edges at the main bar's end. Start builds the mesh and material.
 * SetGaugeSelect picks texture bands for the bars, and UpdateGauge moves their right edges to
 * match the fill fractions. Both send vertices and UVs back to the mesh. OnDestroy releases the
 * texture, material and mesh.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class BattleVSGauge : MonoBehaviour,LifeGaugeAnimator.IGauge
{
	private const int V_COUNT   = 10;
	/// <summary>
	/// The texture is split into V_COUNT+1 = 11 equal bands along v, each 1/11 high.
	/// </summary>
	private const float V_RATE  = 1.0f / (float)(V_COUNT + 1);
	private const int PLATE_COUNT = 5;

	private Mesh sharedMesh;
	private Material sharedMaterial;
	private Vector3[] vtxs;
	private Vector2[] uvs;

	private int _renderQueue = 3000;
	[SerializeField]
	private Texture2D mainTexture;
	[SerializeField]
	private int textureWidth = 64;
	[SerializeField]
	private float width = 500f;
	[SerializeField]
	private float height = 15f;
	[SerializeField]
	private float rot	= 25f;
	public int renderQueue = 3000;

	public Color backColor{set{}}
	
	private float rotTan;
	private float texInvWidth = 1.0f;
	
	void Start () 
	{
		this.GetComponent<MeshFilter>().sharedMesh = sharedMesh = new Mesh();
		{
			MeshRenderer mesh = this.GetComponent<MeshRenderer>();
			mesh.sharedMaterial = sharedMaterial = new Material(Shader.Find("NT/Custom/ParticleVtxColor"));	//Default-Particle
			mesh.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			mesh.receiveShadows = false;
			sharedMaterial.mainTexture = mainTexture;
			sharedMaterial.renderQueue = renderQueue;
			sharedMaterial.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
			this._renderQueue = renderQueue;

			//---------------
			rot = Mathf.Clamp(rot, -89, 89);
			// Horizontal shift across the full height: 25 degrees and height 15 give about 7. The
			// clamp keeps the angle away from 90, where tan has no finite value.
			rotTan = Mathf.Tan(rot * Mathf.Deg2Rad) * height;
			texInvWidth = 1.0f / (float)textureWidth;

			vtxs = new Vector3[20];
			uvs  = new Vector2[20];
			Color [] cols = new Color[20];
			int[] tri = new int[3*10];
			for(int i=0;i<PLATE_COUNT;++i)
			{
				// Quad i owns vertices 4i to 4i+3: 0 and 1 at the bottom, 2 and 3 at the top. The
				// left pair is sheared here and the right pair is placed later.
				int ii = i * 4;
				int id = i * 6;
				//---
				vtxs[ii +2] = vtxs[ii +3] = Vector3.up   * 0.5f * height;
				vtxs[ii+0] = vtxs[ii+1] = Vector3.down * 0.5f * height;
				
				vtxs[ii +2].x += rotTan * 0.5f;
				vtxs[ii +0].x -= rotTan * 0.5f;
				
				uvs[ii+0] = uvs[ii+1] = uvs[ii+2] = uvs[ii+3] = Vector2.zero;
				uvs[ii +2].x += rotTan * texInvWidth;
				
				// Quads 3 and 4 fade from black at their left vertices to clear at their right.
				if(4 <= i+1){
					cols[ii] = cols[ii+2] = Color.black;
					cols[ii+1] = cols[ii+3] = Color.clear;
				}else{
					cols[ii] = cols[ii+1] = cols[ii+2] = cols[ii+3] = Color.white;
				}

				tri[id+0] = ii;
				tri[id+1] = ii+2;
				tri[id+2] = ii+1;
				tri[id+3] = ii+3;
				tri[id+4] = ii+1;
				tri[id+5] = ii+2;
			}
			// Vertices must reach the mesh before triangles that index them, so this runs before
			// the triangles are set.
			SetGaugeSelect(0);

			sharedMesh.colors = cols;
			sharedMesh.triangles = tri;
		}
	}
	
	private void SetV(int index,int id)
	{
		int i = index * 4;
		// Band id spans v from id/11 to (id+1)/11; id 3 gives about 0.273 to 0.364.
		uvs[i+2].y = uvs[i+3].y = (V_RATE * (float)id) + V_RATE;
		uvs[i+0].y = uvs[i+1].y = (V_RATE * (float)id);
	}
	
	private void EnabledBackGauge(bool enabled)
	{
		// The back quad is either zero width or the full width.
		vtxs[1].x = vtxs[0].x + (!enabled ? 0f : width);
		vtxs[3].x = vtxs[2].x + (!enabled ? 0f : width);
		uvs[1].x = (!enabled ? 0f : width * texInvWidth) + uvs[0].x;
		uvs[3].x = (!enabled ? 0f : width * texInvWidth) + uvs[2].x;
	}
	
	private void UpdateMesh()
	{
		sharedMesh.vertices = vtxs;
		sharedMesh.uv = uvs;
	}
	
	public bool SetGaugeSelect(int id)
	{
		// The clamp keeps id within 0 to V_COUNT-1. Zero also hides the back quad.
		id = Mathf.Clamp(id,0,V_COUNT-1);
		
		// Main bar uses band id+1, back uses band id and sub always band 0; id 9 puts the main bar
		// on band 10, the last.
		SetV(2,id+1);
		SetV(1,0);
		SetV(0,id);

		EnabledBackGauge(0 < id);
		UpdateMesh();
		
		return true;
	}
	
	public void UpdateGauge(float main,float sub)
	{
		float w = main * width;
		// With width 500 and main 0.4: w is 200, maxW 205, minW 199, and the two fades span from w
		// to each of these.
		float maxW = Mathf.Min(w+Mathf.Min(w,5f),width);
		float minW = Mathf.Max(w-1f,0f);

		vtxs[14].x = w + rotTan * 0.5f;
		vtxs[12].x = w - rotTan * 0.5f;
		vtxs[15].x = maxW + rotTan * 0.5f;
		vtxs[13].x = maxW - rotTan * 0.5f;

		vtxs[18].x = w + rotTan * 0.5f;
		vtxs[16].x = w - rotTan * 0.5f;
		vtxs[19].x = minW + rotTan * 0.5f;
		vtxs[17].x = minW - rotTan * 0.5f;

		float uvMain = main * width;
		vtxs[11].x = uvMain + rotTan * 0.5f;
		vtxs[9] .x = uvMain - rotTan * 0.5f;
		// U grows by one texel per unit of width, starting from the quad's left-edge u.
		uvs[11].x = uvMain * texInvWidth + uvs[V_COUNT].x;
		uvs[9] .x = uvMain * texInvWidth + uvs[   8].x;

		float uvSub = sub * width;
		vtxs[7].x = uvSub + rotTan * 0.5f;
		vtxs[5].x = uvSub - rotTan * 0.5f;
		uvs[7].x = uvSub * texInvWidth + uvs[6].x;
		uvs[5].x = uvSub * texInvWidth + uvs[4].x;

		UpdateMesh();
	}
	
	void Update () 
	{
		// Lets renderQueue change at runtime; the material is only updated when the value differs.
		if(_renderQueue != renderQueue){
			sharedMaterial.renderQueue = renderQueue;
			_renderQueue = renderQueue;
		}
	}
	
	void OnDestroy()
	{
		if (mainTexture != null) {
			Resources.UnloadAsset (mainTexture);
		}
		mainTexture = null;

		if (sharedMaterial != null) {
			if (sharedMaterial.mainTexture != null) {
				Resources.UnloadAsset (sharedMaterial.mainTexture);
			}
			sharedMaterial.mainTexture = null;

			Destroy(sharedMaterial);
			sharedMaterial = null;
		}

		if (sharedMesh != null) {
			Destroy(sharedMesh);
			sharedMesh = null;
		}
	}
}
