/*
 * Renders one map environment effect as a nine-slice mesh of 4x4 vertices with a scrolling texture
 * and an optional oscillating offset. Init(EnvEff, int) builds the mesh, a material from the blend
 * shader and a texture from ResourceManager. It gives the outer ring of vertices zero alpha so
 * that the edges fade out. MyFixedUpdate advances the frame counter and the scroll offset, which
 * Update turns into UVs and a position offset every frame. OnDestroy frees the mesh, the texture
 * and the material.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnvEffect : MonoBehaviour
{
    /// <summary>
    /// The vertex grid has index = row × 4 + column.
    /// </summary>
    private Vector3[] vertices = new Vector3[16];
	private Color[] colors = new Color[16];
	private Vector2[] uvs = new Vector2[16];
	/// <summary>
	/// Init replaces this with 54 indices: 9 cells × 2 triangles × 3.
	/// </summary>
	private int[] triangles = new int[54];
    /// <summary>
    /// Unscrolled pixel positions of each vertex, before the x/y offset; Update derives the UVs
    /// from them.
    /// </summary>
    private Vector2[] uvs0 = new Vector2[16];
	private Mesh mesh;
	private float textureWidth;
	private float textureHeight;
	private float textureInvWidth;
	private float textureInvHeight;
	private EnvEff _envEff;
	private float texScale;
	private float texInvScale;
	private Vector2 deltaUv;
	private Vector2 animUv;
	private int animFrame;
	private Vector3 position;
	private Vector3 originalLocalPosition;

	// MapLoaderが設定する表示とアニメーションの値(EnvEffから)
	public EnvEffectTexture tex;
	public Vector2 mapPosition;
	public int startFrame;
	public int endFrame;
	public int moveFrame;
	public int animeMoveX;
	public int mapStartPosX;
	public int mapEndPosX;
	public int animeMoveY;
	public int mapStartPosY;
	public int mapEndPosY;
	public float radianT;
	public float degreeR;
	public float alphaT;
	public float degreeA;
	public Color color;

    public EnvEff envEff
	{
		get
		{
			return _envEff;
		}
		set
		{
			_envEff = value;
		}
	}

    /// <summary>
    /// Changes only the depth; it reuses originalLocalPosition, so Init(EnvEff, int) must have run
    /// first.
    /// </summary>
    public void Init( int z )
    {
        position = originalLocalPosition + new Vector3( 0f, 0f, z );
    }

    public void Init(EnvEff envEff, int z)
	{
		ResourceManager rm = SingleObject<ResourceManager>.instance;
		Renderer component = GetComponent<Renderer>();
		this.envEff = envEff.Clone();
		// Fixed point with 65536 as 1.0: a scale of 32768 gives 0.5.
		texScale = (float)envEff.scale / 65536f;
		texInvScale = 1f / texScale;
		animFrame = 0;
		animUv = new Vector2(0f, 0f);
		// Per-tick scroll in pixels, in the same fixed point.
		deltaUv = new Vector2(envEff.vu, envEff.vv) / 65536f;
		originalLocalPosition = transform.localPosition;
        position = transform.localPosition + new Vector3(0f, 0f, z);
		MeshFilter meshFilter = (MeshFilter)gameObject.AddComponent(typeof(MeshFilter));
		mesh = new Mesh();
		meshFilter.mesh = mesh;
		// blend indexes the table of shader names.
		Material material = new Material(Shader.Find(EnvEff.GetBlendShaderNames()[envEff.blend]));
		gameObject.AddComponent<MeshRenderer>();
		component = GetComponent<Renderer>();
		component.material = material;
		Texture2D texture = rm.LoadMapObjTexture(envEff.mapObjId);
		// Without a texture the inverse sizes stay 0, so every UV Update computes is zero.
		if (texture != null)
		{
			component.material.mainTexture = texture;
			textureWidth = texture.width;
			textureHeight = texture.height;
			textureInvWidth = 1f / (float)texture.width;
			textureInvHeight = 1f / (float)texture.height;
			texture.wrapMode = TextureWrapMode.Repeat;
		}
		Color color = envEff.color.ToColor();
		Color color2 = new Color(color.r, color.g, color.b, 0f);
		for (int i = 0; i <= 3; i++)
		{
			for (int j = 0; j <= 3; j++)
			{
				int num = i * 4 + j;
				// Only the four inner vertices get full alpha; the twelve in the outer ring use
				// alpha 0.
				colors[num] = ((j != 0 && j != 3 && i != 0 && i != 3) ? color : color2);
				// Example: w 100, left 10 and right 20 give column x values 0, 10, 80 and 100;
				// rows use h, top and bottom in the same way.
				Vector3 vector = new Vector3((float)((j <= 1) ? 0 : envEff.w), (float)((i <= 1) ? 0 : envEff.h), 0f);
				if (j == 1)
				{
					vector.x += envEff.left;
				}
				if (j == 2)
				{
					vector.x -= envEff.right;
				}
				if (i == 1)
				{
					vector.y += envEff.top;
				}
				if (i == 2)
				{
					vector.y -= envEff.bottom;
				}
				uvs0[num] = vector;
				vector.x += envEff.x;
				vector.y += envEff.y;
				// uvs0 keeps the unshifted position, while the vertex is shifted by x and y and
				// passed through FlipY.
				vertices[num] = vector.FlipY();
			}
		}

        List<int> list = new List<int>();

        // 全部の四角
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                // Cells at row 0, column 2 and at row 2, column 0 are split along the opposite
                // diagonal from the other seven cells.
                if ((j == 2 && i == 0) || (j == 0 && i == 2))
                {
                    // 右上と左下はこっち
                    list.Add(i * 4 + j); list.Add((i + 1) * 4 + (j + 1)); list.Add((i + 1) * 4 + j);
                    list.Add(i * 4 + j); list.Add(i * 4 + (j + 1)); list.Add((i + 1) * 4 + (j + 1));
                }
                else
                {
                    // 左上と右下はこっち
                    list.Add(i * 4 + j); list.Add(i * 4 + (j + 1)); list.Add((i + 1) * 4 + j);
                    list.Add((i + 1) * 4 + j); list.Add(i * 4 + (j + 1)); list.Add((i + 1) * 4 + (j + 1));
                }
            }
        }

		triangles = list.ToArray();

        mesh.vertices = vertices;
		mesh.colors = colors;
		mesh.uv = uvs;
		mesh.triangles = triangles;
	}

	public void MyFixedUpdate()
	{
		animFrame++;
		// The offset wraps at the texture size times the scale, in pixels.
		animUv.x = Mathf.Repeat(animUv.x + deltaUv.x, textureWidth * texScale);
		animUv.y = Mathf.Repeat(animUv.y + deltaUv.y, textureHeight * texScale);
	}

	private void Update()
	{
		for (int i = 0; i <= 3; i++)
		{
			for (int j = 0; j <= 3; j++)
			{
				int num = i * 4 + j;
				// Example: width 256, scale 1, base x 128 and scroll 0 give u = 0.5; v is measured
				// from h, so it runs opposite to the pixel y.
				uvs[num] = new Vector2((uvs0[num].x - animUv.x) * textureInvWidth, ((float)envEff.h - uvs0[num].y + animUv.y) * textureInvHeight) * texInvScale;
			}
		}
		mesh.uv = uvs;
		Vector3 b = Vector3.zero;
		if (envEff.isMove)
		{
			if (envEff.mtx != 0)
			{
				// A sawtooth: with mtx 60, frames 0 to 59 map to −30 to 29 steps of mx/65536, then
				// repeat; masking with 2147483647 keeps the modulo non-negative after the counter
				// overflows.
				b.x = (float)envEff.mx / 65536f * (float)((animFrame & 2147483647) % envEff.mtx - envEff.mtx / 2);
			}
			if (envEff.mty != 0)
			{
				b.y = (float)envEff.my / 65536f * (float)((animFrame & 2147483647) % envEff.mty - envEff.mty / 2);
			}
		}
		transform.localPosition = position + b;
	}

	private void OnDestroy()
	{
		// The mesh and material were created in Init, so they are destroyed here; Unload releases
		// the texture.
		Object.DestroyImmediate(mesh);
		Unload();
		Object.DestroyImmediate(GetComponent<Renderer>().material);
	}

	private void Unload()
	{
		Renderer component = GetComponent<Renderer>();
		// Destroys the texture object itself, not only the material's reference to it.
		Object.Destroy(component.material.mainTexture);
		component.material.mainTexture = null;
	}
}
