/*
 * Builds, once at Start, a 512 by 512 unit textured mesh whose bottom-right corner is cut off
 * along a diagonal that fades to transparent. Start calls Initialize, which sets up the renderer
 * and an empty mesh and then calls CreateMesh to fill in vertices, colours, UVs and triangles from
 * the public fields. Nothing rebuilds the mesh, so changing those fields later has no effect.
 * SetEnable only toggles the renderer, which Initialize assigns, so it needs Start to have run
 * first.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(MeshFilter)), RequireComponent(typeof(MeshRenderer)), Serializable]
public class CutinMesh : MonoBehaviour
{
    protected Mesh m_Mesh;
    protected MeshFilter m_MeshFilter;
    protected MeshRenderer m_MeshRendererer;
    public float m_ABlendUV = 0.1f;
    protected Color32[] m_Colors;
    public float m_CutHeightRatio = 0.8f;
    public float m_CutWidthRatio = 0.2f;
    public bool m_SoftClipL;
    public bool m_SoftClipR;
    public bool m_SoftClipU;
    public float m_SizeUV = 0.4f;
    protected int[] m_Triangles;
    public float m_UVOffsetX;
    public float m_UVOffsetY;
    protected Vector2[] m_UVs;
    protected Vector3[] m_Vertices;
    private const int WIDTH_CUTIN = 0x200;
    private const int HEIGHT_CUTIN = 0x200;

    private void CreateMesh()
    {
        this.m_Vertices = new Vector3[8];
        this.m_Colors = new Color32[8];
        this.m_UVs = new Vector2[8];
        this.m_Triangles = new int[0x12];
        float num = 256f;
        float num2 = 256f;
        this.m_Vertices[0] = new Vector3(-num, num2, 0f);
        this.m_Vertices[1] = new Vector3(num, num2, 0f);
        this.m_Vertices[2] = new Vector3(-num, -num2, 0f);
        // Vertices 3 and 4 mark the start of the fade band and 5 and 6 its end. With the defaults,
        // 3 lies at x -204.8, 5 at x -153.6, 4 at y -102.4 and 6 at y -153.6.
        this.m_Vertices[3] = new Vector3(-num + 512f * (this.m_CutWidthRatio - this.m_ABlendUV), -num2, 0f);
        this.m_Vertices[4] = new Vector3(num, num2 - 512f * (this.m_CutHeightRatio - this.m_ABlendUV), 0f);
        this.m_Vertices[5] = new Vector3(-num + 512f * this.m_CutWidthRatio, -num2, 0f);
        this.m_Vertices[6] = new Vector3(num, num2 - 512f * this.m_CutHeightRatio, 0f);
        this.m_Vertices[7] = new Vector3(num, -num, 0f);
        int length = this.m_Colors.Length;
        for (int i = 0; i < length; i++)
        {
            this.m_Colors[i] = new Color32(0xff, 0xff, 0xff, 0xff);
        }
        // The last three vertices (5, 6, 7) get alpha 0, so the band between 3-4 and 5-6 blends
        // from opaque to clear and the corner triangle 5-6-7 is invisible.
        for (int j = length - 3; j < length; j++)
        {
            this.m_Colors[j] = new Color32(0xff, 0xff, 0xff, 0);
        }
        int num5 = this.m_UVs.Length;
        for (int k = 0; k < num5; k++)
        {
            float x = (this.m_Vertices[k].x + num) / 512f;
            // Maps the vertex into the centred middle m_SizeUV of the texture: with 0.4, a
            // position of 0 becomes 0.3 and 1 becomes 0.7, before the offset is added.
            x = (x * this.m_SizeUV) + ((1f - this.m_SizeUV) * 0.5f);
            x += this.m_UVOffsetX;
            float y = (this.m_Vertices[k].y + num2) / 512f;
            y = (y * this.m_SizeUV) + ((1f - this.m_SizeUV) * 0.5f);
            y += this.m_UVOffsetY;
            this.m_UVs[k] = new Vector2(x, y);
        }
        int[] numArray = new int[] { 
            0, 1, 2, 1, 3, 2, 3, 1, 4, 3, 
            4, 5, 5, 4, 6, 5, 6, 7
         };
        int num6 = this.m_Triangles.Length;
        for (int m = 0; m < num6; m++)
        {
            this.m_Triangles[m] = numArray[m];
        }
        this.m_Mesh.vertices = this.m_Vertices;
        this.m_Mesh.triangles = this.m_Triangles;
        this.m_Mesh.colors32 = this.m_Colors;
        this.m_Mesh.uv = this.m_UVs;
        this.m_MeshFilter.mesh = this.m_Mesh;
    }

    protected void Initialize()
    {
        this.m_MeshRendererer = base.GetComponent<MeshRenderer>();
        this.m_MeshRendererer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        this.m_MeshRendererer.receiveShadows = false;
        this.m_MeshRendererer.useLightProbes = false;
        this.m_MeshFilter = base.GetComponent<MeshFilter>();
        this.m_MeshRendererer.material = ResourceManager.CreateMaterial(null);
        this.m_Mesh = new Mesh();
        this.CreateMesh();
    }

    public void SetEnable(bool isEnable)
    {
        this.m_MeshRendererer.enabled = isEnable;
    }

    private void Start()
    {
        this.Initialize();
    }
}
