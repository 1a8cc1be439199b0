/*
 * Builds, once at Start, a textured quad with a flat top edge and a bottom edge that slants from
 * m_CutHeightLeft on the left to m_CutHeightRight on the right, both given as fractions of 512
 * units measured down from the top. Its UVs sample the centred middle m_SizeUV of the texture. The
 * stretch flags widen or raise the quad until its UVs reach the texture edge, without changing
 * texels per unit. Start calls Initialize, which sets up the renderer and mesh before CreateMesh
 * fills it, and SetEnable needs that to have happened.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(MeshFilter)), RequireComponent(typeof(MeshRenderer)), Serializable]
public class CutinMesh2 : MonoBehaviour
{
    public float m_CutHeightLeft = 0.9f;
    public float m_CutHeightRight = 0.6f;
    protected Mesh m_Mesh;
    protected MeshFilter m_MeshFilter;
    protected MeshRenderer m_MeshRendererer;
    protected Color32[] m_Colors;
    public float m_SizeUV = 0.4f;
    public bool m_StretchLeft;
    public bool m_StretchRight;
    public bool m_StretchTop;
    protected int[] m_Triangles;
    public float m_UVOffsetX;
    public float m_UVOffsetY;
    protected Vector2[] m_UVs;
    protected Vector3[] m_Vertices;
    private const int WIDTH_CUTIN = 0x200;
    private const int HEIGHT_CUTIN = 0x200;

    private void CreateMesh()
    {
        this.m_Vertices = new Vector3[4];
        this.m_Colors = new Color32[4];
        this.m_UVs = new Vector2[4];
        this.m_Triangles = new int[6];
        float halfWidth = 256f;
        float halfHeight = 256f;
        Func<Vector3, Vector2> func = delegate (Vector3 v) {
            float num = (v.x + halfWidth) / 512f;
            num = (num * this.m_SizeUV) + ((1f - this.m_SizeUV) * 0.5f);
            num += this.m_UVOffsetX;
            float num2 = (v.y + halfHeight) / 512f;
            num2 = (num2 * this.m_SizeUV) + ((1f - this.m_SizeUV) * 0.5f);
            num2 += this.m_UVOffsetY;
            return new Vector2(num, num2);
        };
        Vector3 v = new Vector3(-halfWidth, halfHeight, 0f);
        Vector3 vector2 = new Vector3(halfWidth, halfHeight, 0f);
        Vector3 pos = new Vector3(-halfWidth, halfHeight - (512f * this.m_CutHeightLeft), 0f);
        Vector3 vector4 = new Vector3(halfWidth, halfHeight - (512f * this.m_CutHeightRight), 0f);
        Vector2 uv = func(v);
        Vector2 vector6 = func(vector2);
        Vector2 vector7 = func(pos);
        Vector2 vector8 = func(vector4);
        // These are units per UV step across, plus the bottom edge's slope in position and in UV,
        // all taken before any stretching. With SizeUV 0.4 and no offset the UVs span 0.3 to 0.7,
        // so num3 is 1280.
        float num3 = 512f / (vector8.x - vector7.x);
        float num4 = (vector4.y - pos.y) / 512f;
        float num5 = (vector8.y - vector7.y) / 512f;
        float num6 = (pos.y - vector4.y) / 512f;
        // Units per UV step down the left edge; the defaults give 460.8 / (0.7 - 0.34) = 1280.
        float num7 = (512f * this.m_CutHeightLeft) / (uv.y - vector7.y);
        if ((uv.x > 0f) && this.m_StretchLeft)
        {
            // Moves the left edge out until its UV reaches 0, carrying the bottom-left point along
            // the slant. With the defaults num8 is 384, so x goes from -256 to -640 and pos.y
            // drops by 115.2, from -204.8 to -320.
            float num8 = uv.x * num3;
            v.x -= num8;
            uv.x = 0f;
            pos.x -= num8;
            pos.y += num6 * num8;
            vector7.x = 0f;
            vector7.y -= num5 * num8;
        }
        if ((vector6.x < 1f) && this.m_StretchRight)
        {
            float num9 = (1f - vector6.x) * num3;
            vector2.x += num9;
            vector6.x = 1f;
            float num10 = num4;
            float num11 = num5 * num9;
            vector4.x += num9;
            // num4 keeps the bottom edge on the same line, so with the defaults the bottom-right
            // point rises from -51.2 to 64.
            vector4.y += num10 * num9;
            vector8.x = 1f;
            vector8.y += num11;
        }
        if ((uv.y < 1f) && this.m_StretchTop)
        {
            // Both top vertices share one y, so their UV y values match and the shift worked out
            // from vertex 0 applies to both.
            float num12 = (1f - uv.y) * num7;
            v.y += num12;
            vector2.y += num12;
            uv.y = 1f;
            vector6.y = 1f;
        }
        this.m_Vertices[0] = v;
        this.m_Vertices[1] = vector2;
        this.m_Vertices[2] = pos;
        this.m_Vertices[3] = vector4;
        this.m_UVs[0] = uv;
        this.m_UVs[1] = vector6;
        this.m_UVs[2] = vector7;
        this.m_UVs[3] = vector8;
        int length = this.m_Colors.Length;
        for (int i = 0; i < length; i++)
        {
            this.m_Colors[i] = new Color32(0xff, 0xff, 0xff, 0xff);
        }
        int[] numArray = new int[] { 0, 1, 2, 2, 1, 3 };
        int num16 = this.m_Triangles.Length;
        for (int j = 0; j < num16; j++)
        {
            this.m_Triangles[j] = numArray[j];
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
