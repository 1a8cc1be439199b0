/*
 * Draws a battle range indicator as a procedurally built mesh in one of four shapes: a circular
 * sector, a box, a cross or a ring. SetBlock runs Init on first use to add a MeshFilter, a
 * MeshRenderer and two materials. It then takes a mesh from static per-shape caches keyed by the
 * shape parameters and chooses a texture by TextureType. Every mesh has two submeshes, the range
 * body and up to four arrow quads, and all instances with equal parameters share one mesh. The
 * static GlobalUpdate pulses the arrows of every cached mesh outward, but nothing in this class
 * calls it. Free tears down all registered instances and the shared caches.
 */
using UnityEngine;
using System.Collections.Generic;
using GameBattle;

/**
 * 範囲表示用ブロック
 * */
public class BattleRangeBlock : MonoBehaviour
{
    /// <summary>
    /// Converts texel counts into UV units on a 512-texel atlas. gCreatePlateMesh multiplies its
    /// running texel offsets by this value, so an offset of 39 texels becomes 39/512 ≈ 0.076.
    /// </summary>
    private const float UVSizeInverse = 1 / 512f;

    //キャッシュ用
    private BlockType lastType;
    private int lastParam1;
    private int lastParam2 = 0;
    private float lastScale;
    private TextureType lastTexType;

    //リソースなど
    public Shader shader;
    GameObject _cachedGameObject;
    /// <summary>
    /// Lazily caches gameObject, using Unity's overloaded bool test, so a destroyed object is
    /// fetched again.
    /// </summary>
    public GameObject cachedGameObject
    {
        get
        {
            if (!_cachedGameObject)
            {
                _cachedGameObject = gameObject;
            }
            return _cachedGameObject;
        }
    }

    Transform _cachedTransform;
    public Transform cachedTransform
    {
        get
        {
            if (!_cachedTransform)
            {
                _cachedTransform = transform;
            }
            return _cachedTransform;
        }
    }

    /// <summary>
    /// Tints both the body and arrow materials. Before Init these materials are unset and the value
    /// is dropped. Init starts both at Color.clear, so a block stays invisible until this is
    /// assigned.
    /// </summary>
    public Color color
    {
        set
        {
            if (material)
            {
                material.color = value;
            }

            if (arrowMat)
            {
                arrowMat.color = value;
            }
        }
    }

    [HideInInspector]
    public int sortingOrder = 0;
    int lastSortingOrder = 0;

    [HideInInspector]
    public int renderQueue = 3000;
    int lastRenderQueue = 3000;

    /// <summary>
    /// Edge length in mesh units of each arrow quad in cArrowPreSet. It is also the farthest
    /// distance RangeMesh.Update pushes an arrow outward, reached when updateT is 1.
    /// </summary>
    const int cArrowSize = 40;

    /// <summary>
    /// Body textures come in three variants (plain, Sub, Enemy) selected by TextureType. The Hole
    /// shape reuses the circle set.
    /// </summary>
    [SerializeField]
    Texture2D circleTexture;
    [SerializeField]
    Texture2D boxTexture;
    [SerializeField]
    Texture2D crossTexture;

    [SerializeField]
    Texture2D circleSubTexture;
    [SerializeField]
    Texture2D boxSubTexture;
    [SerializeField]
    Texture2D crossSubTexture;

    [SerializeField]
    Texture2D circleEnemyTexture;
    [SerializeField]
    Texture2D boxEnemyTexture;
    [SerializeField]
    Texture2D crossEnemyTexture;

    /// <summary>
    /// Used for the arrow submesh only when TextureType is Normal. Other types get the shared clear
    /// texture.
    /// </summary>
    [SerializeField]
    Texture2D arrowTexture;

    /**
     * 各ブロックの形状
     * */
    public enum BlockType
    {
        None,
        Circle,
        Box,
        Cross,
        Hole
    }


    /// <summary>
    /// Fills the whole array with white so that vertex colors do not alter the material's color,
    /// which alone sets the tint.
    /// </summary>
    private static void gSetWhiteColor(Color[] colors)
    {
        for (int i = colors.Length - 1; 0 <= i; i--)
        {
            colors[i] = Color.white;
        }
    }

    /**
     * UnityのMeshⅭlassはnullで初期化してはいけないようで
     * */
    private static Mesh noneM = null;
    private static Mesh gGetNoneMesh()
    {
        if (noneM != null)
        {
            return noneM;
        }

        noneM = new Mesh();
        return noneM;
    }

    /**
     * 透明テクスチャ生成
     * */
    private static Texture2D clearTexture = null;
    private static Texture2D gGetClearTexture()
    {
        if (clearTexture != null)
        {
            return clearTexture;
        }

        clearTexture = new Texture2D(1, 1);
        clearTexture.SetPixel(1, 1, Color.clear);
        clearTexture.name = "clearTexture";
        clearTexture.Apply();

        return clearTexture;
    }


    /// <summary>
    /// Cache of sector meshes keyed "width:angle" after the angle is normalised. Entries are shared
    /// by every instance and live until Free.
    /// </summary>
    private static Dictionary<string, RangeMesh> circleMs = new Dictionary<string, RangeMesh>();
    /// <summary>
    /// width is the half-extent of the square the sector fills and rad is the sweep in degrees. The
    /// loops fold rad into 0..360, but 360 itself stays 360, so 720 becomes 360 (full square) while
    /// -90 becomes 270. Each branch gives the fan vertices first, then space for the arrow
    /// vertices, with arrowMeshIndex pointing at that space.
    /// </summary>
    private static Mesh gGetCircleMesh(int width, int rad)
    {
        while (360 < rad)
        {
            rad -= 360;
        }
        while (rad < 0)
        {
            rad += 360;
        }

        string key = string.Format("{0}:{1}", width, rad);
        if (circleMs.ContainsKey(key))
        {
            return circleMs[key].mesh;
        }

        // The entry is added before its mesh data is filled. The data is finished by
        // CalculateTriangle at the end of the method.
        RangeMesh rangeMesh = new RangeMesh();
        circleMs.Add(key, rangeMesh);
        rangeMesh.up = rangeMesh.down = rangeMesh.right = rangeMesh.left = width;

        // Up to 90: a single triangle from the centre to two points on the top edge at x =
        // ±(rad/90)·width. For rad 45, p = 0.5 and the points sit at (−0.5w, w) and (0.5w, w),
        // with UVs 0.25 and 0.75 across the top. Three vertices plus four for the single arrow
        // gives seven.
        if (rad <= 90)
        {
            float p = rad / 90f;
            rangeMesh.vertices = new Vector3[7];
            rangeMesh.vertices[0] = Vector3.zero;
            rangeMesh.vertices[1] = new Vector3(-p, 1) * width;
            rangeMesh.vertices[2] = new Vector3(p, 1) * width;

            p *= 0.5f;
            rangeMesh.uv = new Vector2[7];
            rangeMesh.uv[0] = new Vector2(0.5f, 0.5f);
            rangeMesh.uv[1] = new Vector2(0.5f - p, 1f);
            rangeMesh.uv[2] = new Vector2(0.5f + p, 1f);

            rangeMesh.colors = new Color[7];
            gSetWhiteColor(rangeMesh.colors);

            rangeMesh.triangles = new int[3] { 0, 1, 2 };
            rangeMesh.arrowCount = 1;
            rangeMesh.arrowMeshIndex = 3;
        }
        else if (rad <= 270)
        {
            // 90 to 270: the fan covers the whole top edge and runs down both sides to y =
            // (1−p)·width. For rad 180, p = 1 and the side points reach y = 0, so the upper half
            // of the square is filled. For rad 270, p = 2 and they reach the bottom corners.
            float p = (rad - 90) / 90f;
            rangeMesh.vertices = new Vector3[9];
            rangeMesh.vertices[0] = Vector3.zero;
            rangeMesh.vertices[1] = new Vector3(-1, 1 - p) * width;
            rangeMesh.vertices[2] = new Vector3(-1, 1) * width;
            rangeMesh.vertices[3] = new Vector3(1, 1) * width;
            rangeMesh.vertices[4] = new Vector3(1, 1 - p) * width;

            p *= 0.5f;
            rangeMesh.uv = new Vector2[9];
            rangeMesh.uv[0] = new Vector2(0.5f, 0.5f);
            rangeMesh.uv[1] = new Vector2(0f, 1f - p);
            rangeMesh.uv[2] = new Vector2(0f, 1f);
            rangeMesh.uv[3] = new Vector2(1f, 1f);
            rangeMesh.uv[4] = new Vector2(1f, 1 - p);

            rangeMesh.colors = new Color[9];
            gSetWhiteColor(rangeMesh.colors);
            rangeMesh.triangles = new int[] { 0, 1, 2, 0, 2, 3, 0, 3, 4 };
            rangeMesh.arrowCount = 1;
            rangeMesh.arrowMeshIndex = 5;

            rangeMesh.right = rangeMesh.left = rangeMesh.down = width * Mathf.Clamp01(p);
        }
        else if (rad < 360)
        {
            // 270 to below 360: the top half is full and the bottom edge is covered from each
            // corner inward, leaving a gap of |x| < p·width. For rad 315, p = 0.5 and the gap
            // spans −0.5w to 0.5w.
            float p = 1 - (rad - 270) / 90f;
            rangeMesh.vertices = new Vector3[11];
            rangeMesh.vertices[0] = Vector3.zero;
            rangeMesh.vertices[1] = new Vector3(-p, -1) * width;
            rangeMesh.vertices[2] = new Vector3(-1, -1) * width;

            rangeMesh.vertices[3] = new Vector3(-1, 1) * width;
            rangeMesh.vertices[4] = new Vector3(1, 1) * width;

            rangeMesh.vertices[5] = new Vector3(1, -1) * width;
            rangeMesh.vertices[6] = new Vector3(p, -1) * width;

            p *= 0.5f;
            rangeMesh.uv = new Vector2[11];
            rangeMesh.uv[0] = new Vector2(0.5f, 0.5f);
            rangeMesh.uv[1] = new Vector2(0.5f - p, 0f);
            rangeMesh.uv[2] = new Vector2(0, 0f);
            rangeMesh.uv[3] = new Vector2(0f, 1f);
            rangeMesh.uv[4] = new Vector2(1f, 1f);
            rangeMesh.uv[5] = new Vector2(1f, 0);
            rangeMesh.uv[6] = new Vector2(0.5f + p, 0f);

            rangeMesh.colors = new Color[11];
            gSetWhiteColor(rangeMesh.colors);
            rangeMesh.triangles = new int[] { 0, 1, 2, 0, 2, 3, 0, 3, 4, 0, 4, 5, 0, 5, 6 };
            rangeMesh.arrowCount = 1;
            rangeMesh.arrowMeshIndex = 7;
        }
        else
        {
            // Only a full 360 reaches here: a plain quad over the whole square with all four
            // arrows. It has 4 body vertices plus 16 arrow vertices.
            rangeMesh.vertices = new Vector3[20];
            rangeMesh.vertices[0] = new Vector3(-1, 1) * width;
            rangeMesh.vertices[1] = new Vector3(1, 1) * width;

            rangeMesh.vertices[2] = new Vector3(-1, -1) * width;
            rangeMesh.vertices[3] = new Vector3(1, -1) * width;

            rangeMesh.uv = new Vector2[20];
            rangeMesh.uv[0] = new Vector2(0f, 0);
            rangeMesh.uv[1] = new Vector2(1, 0);

            rangeMesh.uv[2] = new Vector2(0, 1);
            rangeMesh.uv[3] = new Vector2(1, 1);

            rangeMesh.colors = new Color[20];
            gSetWhiteColor(rangeMesh.colors);

            rangeMesh.triangles = new int[] { 2, 0, 3, 1, 3, 0 };
            rangeMesh.arrowCount = 4;
            rangeMesh.arrowMeshIndex = 4;
        }

        rangeMesh.CalculateTriangle();
        return rangeMesh.mesh;
    }


    /// <summary>
    /// Cache of nine-slice box meshes. The key uses the raw size before trimming, so inputs below
    /// 70 that trim to the same mesh still get separate entries.
    /// </summary>
    private static Dictionary<string, RangeMesh> boxMs = new Dictionary<string, RangeMesh>();
    /// <summary>
    /// x and y are the full box sizes. 70 is trimmed off each, and a 39-unit horizontal and 37-unit
    /// vertical border is added back on both sides, so the width comes out as x+8. For x = 200 the
    /// stretched centre is 130 and the total is 208. Below 70 the centre collapses to 0 and the
    /// width is 78.
    /// </summary>
    private static Mesh gGetBoxMesh(int x, int y)
    {
        string key = string.Format("{0}:{1}", x, y);
        if (boxMs.ContainsKey(key))
        {
            return boxMs[key].mesh;
        }

        x = Mathf.Max(0, x - 70);
        y = Mathf.Max(0, y - 70);

        // Texel steps from one grid line to the next. The border columns are 39 texels and the
        // centre column is 434, summing to 512, so the u coordinates land at 0, 39/512, 473/512
        // and 1.
        int[] uSlice = new int[] { 0, 39, 512 - 39 - 39, 39 };
        int[] vSlice = new int[] { 0, 37, 512 - 37 - 37, 37 };
        float[] xSlice = new float[] { 0, 39f, x, 39 };
        float[] ySlice = new float[] { 0, 37f, y, 37 };

        float xSize = x + 39 * 2;
        float ySize = y + 37 * 2;

        RangeMesh rangeMesh = gCreatePlateMesh(xSize, ySize, uSlice, vSlice, xSlice, ySlice, 4, 4);
        boxMs.Add(key, rangeMesh);

        return rangeMesh.mesh;
    }

    private static Dictionary<string, RangeMesh> crossMs = new Dictionary<string, RangeMesh>();
    /// <summary>
    /// The two radii are ordered into max and min before the key is built, so (a, b) and (b, a)
    /// share one cached mesh.
    /// </summary>
    private static Mesh gGetCrossMesh(int r1, int r2)
    {
        int max = Mathf.Max(r1, r2);
        int min = Mathf.Min(r1, r2);

        string key = string.Format("{0}:{1}", max, min);
        if (crossMs.ContainsKey(key))
        {
            return crossMs[key].mesh;
        }

        max = Mathf.Max(0, max - 30);
        min = Mathf.Max(0, min - 40);

        // Mesh-unit steps of a 6x6 grid that add up to the full size. For r1 = 130 and r2 = 60,
        // max = 100 and min = 20, so middleY = 40 and the steps 40, 40, 20, 40, 40 sum to 180 =
        // max + 80. The same values are used for both the horizontal and the vertical steps.
        float middleY = (max - min) * 0.5f;
        float bottomY = min;
        int[] uSlice = new int[] { 0, cArrowSize, 136, 160, 136, cArrowSize };
        int[] vSlice = new int[] { 0, 43, 133, 159, 133, 43 };
        float[] xSlice = new float[] { 0, 40f, middleY, bottomY, middleY, 40f };
        float[] ySlice = new float[] { 0, 43, middleY, bottomY, middleY, 43 };

        float xSize = max + 40 * 2;
        float ySize = max + 43 * 2;

        RangeMesh rangeMesh = gCreatePlateMesh(xSize, ySize, uSlice, vSlice, xSlice, ySlice, 6, 6);
        crossMs.Add(key, rangeMesh);

        return rangeMesh.mesh;
    }

    private static Dictionary<string, RangeMesh> holeMs = new Dictionary<string, RangeMesh>();
    /// <summary>
    /// Builds a ring between radius max (outer) and min (inner) from count quads, with four arrows
    /// at the outer radius.
    /// </summary>
    private static Mesh gGetHoleMesh(int r1, int r2)
    {
        const int cArrowCount = 16;
        int max = Mathf.Max(r1, r2);
        int min = Mathf.Min(r1, r2);

        string key = string.Format("{0}:{1}", max, min);
        if (holeMs.ContainsKey(key))
        {
            return holeMs[key].mesh;
        }

        // Gives about one segment per 20 units of circumference, with at least 32. For max = 200,
        // 1256/20 gives 62 segments. For max = 100 the value 31 is raised to 32.
        int count = Mathf.Max(32, (int)(max * 6.2831853f) / 20); //20は回転矢印が歪まない適当な数値（マジックナンバー的な）
        float divide = 1f / count;

        RangeMesh rangeMesh = new RangeMesh();
        holeMs.Add(key, rangeMesh);
        rangeMesh.up = rangeMesh.down = rangeMesh.right = rangeMesh.left = max;

        int verticesCount = count * 2;
        int arrowMeshIndex = verticesCount;
        int vertexTriCount = count * 6;

        rangeMesh.vertices = new Vector3[verticesCount + cArrowCount];
        rangeMesh.colors = new Color[verticesCount + cArrowCount];
        rangeMesh.uv = new Vector2[verticesCount + cArrowCount];
        rangeMesh.triangles = new int[vertexTriCount];
        gSetWhiteColor(rangeMesh.colors);

        // Vertex pairs run clockwise from the top, because sin drives x and cos drives y, so angle
        // 0 gives (0, 1). The even index holds the outer vertex (v = 1) and the odd index the
        // inner vertex (v = 0), and every pair samples the texture's vertical centre line. Each
        // segment makes two triangles with the next pair.
        for (int i = 0; i < count; i++)
        {
            float angle = i * divide * 6.2831853f;
            float x = Mathf.Sin(angle);
            float y = Mathf.Cos(angle);

            int verticesIndex = i * 2;
            int triangleIndex = i * 6;

            rangeMesh.vertices[verticesIndex] = new Vector3(x * max, y * max);
            rangeMesh.vertices[verticesIndex + 1] = new Vector3(x * min, y * min);
            rangeMesh.uv[verticesIndex] = new Vector2(0.5f, 1);
            rangeMesh.uv[verticesIndex + 1] = new Vector2(0.5f, 0);

            rangeMesh.triangles[triangleIndex + 0] = verticesIndex + 0;
            rangeMesh.triangles[triangleIndex + 1] = verticesIndex + 1;
            rangeMesh.triangles[triangleIndex + 2] = verticesIndex + 2;
            rangeMesh.triangles[triangleIndex + 3] = verticesIndex + 3;
            rangeMesh.triangles[triangleIndex + 4] = verticesIndex + 2;
            rangeMesh.triangles[triangleIndex + 5] = verticesIndex + 1;
        }

        // The last segment's triangles point at indices 2·count and 2·count+1, which are the first
        // arrow vertices. These three writes send them back to pair 0 so the ring closes.
        rangeMesh.triangles[vertexTriCount - 4] = 0;
        rangeMesh.triangles[vertexTriCount - 3] = 1;
        rangeMesh.triangles[vertexTriCount - 2] = 0;

        rangeMesh.arrowCount = 4;
        rangeMesh.arrowMeshIndex = arrowMeshIndex;

        rangeMesh.CalculateTriangle();

        return rangeMesh.mesh;
    }

    /// <summary>
    /// Builds an xCount×yCount vertex grid centred on the origin. xSlice/ySlice hold the mesh-unit
    /// steps between grid lines, and uSlice/vSlice the matching texel steps. Each first entry is 0,
    /// so the first line sits on the edge. The vertex index is row·xCount + column. Sixteen extra
    /// vertex slots after the grid hold the four arrows.
    /// </summary>
    private static RangeMesh gCreatePlateMesh(float xSize, float ySize, int[] uSlice, int[] vSlice, float[] xSlice, float[] ySlice, int xCount, int yCount)
    {
        const int cArrowCount = 16;
        int vertexCount = xCount * yCount;


        Vector3[] vertices = new Vector3[vertexCount + cArrowCount];
        Color[] colors = new Color[vertexCount + cArrowCount];
        Vector2[] uv = new Vector2[vertexCount + cArrowCount];

        xSize *= 0.5f;
        ySize *= 0.5f;
        float x = -xSize;

        int u = 0;
        int i, j, k;
        for (i = 0; i < xCount; i++)
        {
            // Positions and UVs build up cumulatively. Starting from −xSize/2 and adding every
            // step ends at +xSize/2 only when the steps sum to the full size, as both callers
            // arrange.
            x += xSlice[i];
            u += uSlice[i];

            float y = -ySize;
            int v = 0;
            for (j = 0; j < yCount; j++)
            {
                k = j * xCount + i;
                v += vSlice[j];

                uv[k].x = u * UVSizeInverse;
                uv[k].y = v * UVSizeInverse;
                y += ySlice[j];

                vertices[k].x = x;
                vertices[k].y = y;
                vertices[k].z = 0;
            }
        }
        gSetWhiteColor(colors);

        int xCountMinusOne = xCount - 1;
        int yCountMinusOne = yCount - 1;

        // Two triangles per grid cell. A 4x4 grid has 9 cells and 54 indices, a 6x6 grid has 25
        // cells and 150 indices.
        int[] triangles = new int[xCountMinusOne * yCountMinusOne * 6];

        for (i = 0; i < xCountMinusOne; i++)
        {
            for (j = 0; j < yCountMinusOne; j++)
            {
                int add = j * xCount;

                k = (j * xCountMinusOne + i) * 6;
                triangles[k + 0] = i + add + xCount + 1;
                triangles[k + 1] = i + add + 1;
                triangles[k + 2] = i + add + xCount;

                triangles[k + 3] = i + add;
                triangles[k + 4] = triangles[k + 2];
                triangles[k + 5] = triangles[k + 1];
            }
        }

        RangeMesh rangeMesh = new RangeMesh();
        rangeMesh.vertices = vertices;
        rangeMesh.colors = colors;
        rangeMesh.uv = uv;
        rangeMesh.triangles = triangles;
        rangeMesh.arrowCount = 4;
        rangeMesh.arrowMeshIndex = vertexCount;

        // Half sizes are the distances from the centre to each edge, where CalculateTriangle
        // places the arrows.
        rangeMesh.right = rangeMesh.left = xSize;
        rangeMesh.up = rangeMesh.down = ySize;
        rangeMesh.CalculateTriangle();

        return rangeMesh;
    }

    /**
     * MeshData
     * */
    public class RangeMesh
    {
        public Mesh mesh = new Mesh();

        public int arrowCount = 0;
        public int arrowMeshIndex = 0;

        public float up;
        public float down;
        public float right;
        public float left;

        public Vector3[] vertices;
        public Color[] colors;
        public Vector2[] uv;
        public int[] triangles;

        int[] arrowTriangles;

        /// <summary>
        /// Places arrow i (0 up, 1 left, 2 right, 3 down) by offsetting its preset quad along its
        /// direction by the matching extent. It builds the arrow indices by adding arrowMeshIndex
        /// to the preset ones, then uploads everything. With arrowCount 1 only the up arrow is
        /// built. It does nothing once the mesh has been destroyed.
        /// </summary>
        public void CalculateTriangle()
        {
            if (!this.mesh)
            {
                return;
            }

            arrowTriangles = new int[arrowCount * 6];

            for (int i = arrowCount - 1; 0 <= i; i--)
            {
                int k = i * 4;
                int e = i * 6;
                Vector3 vec = cArrowVecPreSet[i];

                switch (i)
                {
                    case 0: vec *= up; break;
                    case 1: vec *= left; break;
                    case 2: vec *= right; break;
                    case 3: vec *= down; break;
                }

                vertices[arrowMeshIndex + k] = cArrowPreSet[k] + vec;
                vertices[arrowMeshIndex + k + 1] = cArrowPreSet[k + 1] + vec;
                vertices[arrowMeshIndex + k + 2] = cArrowPreSet[k + 2] + vec;
                vertices[arrowMeshIndex + k + 3] = cArrowPreSet[k + 3] + vec;

                uv[arrowMeshIndex + k] = cArrowUVPreSet[k];
                uv[arrowMeshIndex + k + 1] = cArrowUVPreSet[k + 1];
                uv[arrowMeshIndex + k + 2] = cArrowUVPreSet[k + 2];
                uv[arrowMeshIndex + k + 3] = cArrowUVPreSet[k + 3];

                arrowTriangles[e] = arrowMeshIndex + cArrowTrisPreSet[e];
                arrowTriangles[e + 1] = arrowMeshIndex + cArrowTrisPreSet[e + 1];
                arrowTriangles[e + 2] = arrowMeshIndex + cArrowTrisPreSet[e + 2];
                arrowTriangles[e + 3] = arrowMeshIndex + cArrowTrisPreSet[e + 3];
                arrowTriangles[e + 4] = arrowMeshIndex + cArrowTrisPreSet[e + 4];
                arrowTriangles[e + 5] = arrowMeshIndex + cArrowTrisPreSet[e + 5];
            }

            // The submesh count is set and the vertices are assigned before the triangles, because
            // Unity rejects triangle indices beyond the current vertex array.
            mesh.subMeshCount = 2;
            mesh.vertices = vertices;
            mesh.colors = colors;
            mesh.uv = uv;
            mesh.SetTriangles(triangles, 0);
            mesh.SetTriangles(arrowTriangles, 1);
            mesh.RecalculateBounds();
        }

        /// <summary>
        /// Moves each arrow outward by updateT·cArrowSize beyond its extent. For updateT 0.5 the up
        /// arrow sits 20 units past up. Only the vertex positions are re-uploaded.
        /// </summary>
        public void Update()
        {
            for (int i = arrowCount - 1; 0 <= i; i--)
            {
                int k = i * 4;
                Vector3 vec = cArrowVecPreSet[i];
                float length = updateT * cArrowSize;

                switch (i)
                {
                    case 0: length += up; break;
                    case 1: length += left; break;
                    case 2: length += right; break;
                    case 3: length += down; break;
                }

                vertices[arrowMeshIndex + k] = cArrowPreSet[k] + vec * length;
                vertices[arrowMeshIndex + k + 1] = cArrowPreSet[k + 1] + vec * length;
                vertices[arrowMeshIndex + k + 2] = cArrowPreSet[k + 2] + vec * length;
                vertices[arrowMeshIndex + k + 3] = cArrowPreSet[k + 3] + vec * length;
            }

            mesh.vertices = vertices;
        }

        /// <summary>
        /// Destroys the Unity mesh and drops the reference. Free calls this on every cached entry
        /// before clearing the dictionaries.
        /// </summary>
        public void Destroy()
        {
            if (mesh)
            {
                UnityEngine.Object.Destroy(mesh);
            }

            mesh = null;
        }
    }


    //同期用配列
    private static List<BattleRangeBlock> blocks = new List<BattleRangeBlock>();

    // Use this for initialization
    void Start()
    {
        Init();
    }

    /// <summary>
    /// Runs once, guarded by startInit. Both Start and SetBlock call it, so SetBlock works even
    /// before Start.
    /// </summary>
    void Init()
    {
        if (startInit)
        {
            return;
        }

        // The filter starts on the shared empty mesh until SetBlock assigns a real shape.
        meshFilter = gameObject.AddComponent(typeof(MeshFilter)) as MeshFilter;
        meshFilter.sharedMesh = gGetNoneMesh();

        if (!shader)
        {
            shader = Shader.Find("Sprites/Default");
        }

        meshRenderer = gameObject.AddComponent<MeshRenderer>();

        material = new Material(shader);
        material.mainTexture = null;
        material.renderQueue = renderQueue + 5;
        material.color = Color.clear;

        arrowMat = new Material(shader);
        arrowMat.mainTexture = null;
        arrowMat.renderQueue = renderQueue + 6;
        arrowMat.color = Color.clear;

        // The material order matches the submesh indices: body at 0 and arrows at 1.
        meshRenderer.materials = new Material[] {
            material,
            arrowMat
        };

        meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        meshRenderer.receiveShadows = false;
        meshRenderer.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;

        meshRenderer.sortingOrder = sortingOrder;
        blocks.Add(this);
        startInit = true;
    }

    Material material;
    Material arrowMat;
    MeshFilter meshFilter;
    MeshRenderer meshRenderer;


    /// <summary>
    /// Pushes render queue and sorting order changes to the materials and renderer, touching them
    /// only when a value has changed.
    /// </summary>
    void Update()
    {
        if (renderQueue != lastRenderQueue)
        {
            material.renderQueue = renderQueue + 5;
            arrowMat.renderQueue = renderQueue + 6;
            lastRenderQueue = renderQueue;
        }

        if (sortingOrder != lastSortingOrder)
        {
            meshRenderer.sortingOrder = sortingOrder;
            lastSortingOrder = sortingOrder;
        }
    }

    bool startInit = false;

    /// <summary>
    /// param1 and param2 mean width and sweep angle for Circle, box sizes for Box, and two radii
    /// for Cross and Hole. scale sets a uniform localScale.
    /// </summary>
    public void SetBlock(BlockType type, int param1, int param2, float scale, TextureType texType)
    {
        if (lastType == type &&
            lastParam1 == param1 &&
            lastParam2 == param2 &&
            lastScale == scale &&
            lastTexType == texType)
        {
            return;
        }

        Init();

        lastType = type;
        lastParam1 = param1;
        lastParam2 = param2;
        lastScale = scale;
        lastTexType = texType;

        switch (type)
        {
            // None hides the block with the empty mesh and zero scale. It returns before the arrow
            // texture assignment below.
            case BlockType.None:
                {
                    meshFilter.sharedMesh = gGetNoneMesh();
                    cachedTransform.localScale = Vector3.zero;
                    material.mainTexture = null;
                    arrowMat.mainTexture = null;
                }
                return;
            case BlockType.Circle:
                {
                    meshFilter.sharedMesh = gGetCircleMesh(param1, param2);

                    switch (texType)
                    {
                        case TextureType.Normal: material.mainTexture = circleTexture; break;
                        case TextureType.Sub: material.mainTexture = circleSubTexture; break;
                        case TextureType.Enemy: material.mainTexture = circleEnemyTexture; break;
                    }
                }
                break;
            case BlockType.Box:
                {
                    meshFilter.sharedMesh = gGetBoxMesh(param1, param2);

                    switch (texType)
                    {
                        case TextureType.Normal: material.mainTexture = boxTexture; break;
                        case TextureType.Sub: material.mainTexture = boxSubTexture; break;
                        case TextureType.Enemy: material.mainTexture = boxEnemyTexture; break;
                    }
                }
                break;
            case BlockType.Cross:
                {
                    meshFilter.sharedMesh = gGetCrossMesh(param1, param2);

                    switch (texType)
                    {
                        case TextureType.Normal: material.mainTexture = crossTexture; break;
                        case TextureType.Sub: material.mainTexture = crossSubTexture; break;
                        case TextureType.Enemy: material.mainTexture = crossEnemyTexture; break;
                    }
                }
                break;
            case BlockType.Hole:
                {
                    meshFilter.sharedMesh = gGetHoleMesh(param1, param2);

                    switch (texType)
                    {
                        case TextureType.Normal: material.mainTexture = circleTexture; break;
                        case TextureType.Sub: material.mainTexture = circleSubTexture; break;
                        case TextureType.Enemy: material.mainTexture = circleEnemyTexture; break;
                    }
                }
                break;
        }

        // Reached for every shape except None, undoing any zero scale left by a previous None.
        cachedTransform.localScale = Vector3.one * scale;

        arrowMat.mainTexture = (texType == TextureType.Normal) ? arrowTexture : gGetClearTexture();
    }

    /// <summary>
    /// Direction of each arrow. The index order matches the up/left/right/down switches in
    /// RangeMesh and the quad order in cArrowPreSet.
    /// </summary>
    static readonly Vector3[] cArrowVecPreSet = new Vector3[] {
            Vector3.up,
            Vector3.left,
            Vector3.right,
            Vector3.down,
        };

    /// <summary>
    /// Four 40-unit quads of four corners each, in the order up, left, right, down. Each quad lies
    /// on the inner side of the origin along its direction, so once it is shifted by its extent its
    /// outer edge sits on the range edge and the pulse pushes it outward.
    /// </summary>
    static readonly Vector3[] cArrowPreSet = new Vector3[] {
            new Vector3(-0.5f, 0) * cArrowSize,
            new Vector3( 0.5f, 0) * cArrowSize,

            new Vector3(-0.5f, -1) * cArrowSize,
            new Vector3( 0.5f, -1) * cArrowSize,

            new Vector3(  0, 0.5f) * cArrowSize,
            new Vector3(  1, 0.5f) * cArrowSize,

            new Vector3(  0, -0.5f) * cArrowSize,
            new Vector3(  1, -0.5f) * cArrowSize,

            new Vector3( -1, 0.5f) * cArrowSize,
            new Vector3(  0, 0.5f) * cArrowSize,

            new Vector3( -1, -0.5f) * cArrowSize,
            new Vector3(  0, -0.5f) * cArrowSize,

            new Vector3(-0.5f,  1) * cArrowSize,
            new Vector3( 0.5f,  1) * cArrowSize,

            new Vector3(-0.5f,  0) * cArrowSize,
            new Vector3( 0.5f,  0) * cArrowSize
        };

    /// <summary>
    /// Four corner UVs per quad, with each set rotated so the one arrow texture faces a different
    /// way for each direction.
    /// </summary>
    static readonly Vector2[] cArrowUVPreSet = new Vector2[] {
            new Vector2(0, 1),
            new Vector2(0, 0),
            new Vector2(1, 1),
            new Vector2(1, 0),

            new Vector2(0, 0),
            new Vector2(1, 0),
            new Vector2(0, 1),
            new Vector2(1, 1),

            new Vector2(1, 1),
            new Vector2(0, 1),
            new Vector2(1, 0),
            new Vector2(0, 0),

            new Vector2(1, 0),
            new Vector2(1, 1),
            new Vector2(0, 0),
            new Vector2(0, 1)
        };

    /// <summary>
    /// Two triangles per arrow quad. The indices count from the start of the arrow block, and
    /// RangeMesh adds arrowMeshIndex to them.
    /// </summary>
    static readonly int[] cArrowTrisPreSet = new int[] {
            2, 0, 3,
            1, 3, 0,

            6, 4, 7,
            5, 7, 4,

            10, 8, 11,
            9, 11, 8,

            14, 12, 15,
            13, 15, 12
        };

    /// <summary>
    /// Shared animation phase. updateTime repeats over 0..1 every second, and updateT is that phase
    /// passed through GameUtility.EaseOutQuad.
    /// </summary>
    static float updateT = 0;
    static float updateTime = 0;
    /// <summary>
    /// Advances the shared phase and updates the arrows of every cached mesh in all four caches.
    /// Because the meshes are shared, all blocks pulse in step.
    /// </summary>
    public static void GlobalUpdate()
    {
        updateTime = Mathf.Repeat(updateTime + Time.deltaTime, 1f);
        updateT = GameUtility.EaseOutQuad(updateTime);

        foreach (RangeMesh mesh in circleMs.Values)
        {
            mesh.Update();
        }

        foreach (RangeMesh mesh in crossMs.Values)
        {
            mesh.Update();
        }

        foreach (RangeMesh mesh in boxMs.Values)
        {
            mesh.Update();
        }

        foreach (RangeMesh mesh in holeMs.Values)
        {
            mesh.Update();
        }
    }

    /// <summary>
    /// Destroys this instance's renderer materials and body material, unloads the body's current
    /// texture through Resources.UnloadAsset, and detaches the mesh. The shared meshes are left
    /// alone, since they belong to the static caches that Free releases.
    /// </summary>
    void OnDestroy()
    {
        if (meshRenderer)
        {
            foreach (Material m in meshRenderer.materials)
            {
                m.mainTexture = null;
                Destroy(m);
            }
        }

        if (material)
        {
            if (material.mainTexture)
            {
                Resources.UnloadAsset(material.mainTexture);
            }

            material.mainTexture = null;
            Destroy(material);
        }

        if (meshFilter)
        {
            meshFilter.sharedMesh = null;
        }

        meshFilter = null;
        meshRenderer = null;
        material = null;

        circleTexture = null;
        boxTexture = null;
        crossTexture = null;
        circleSubTexture = null;
        boxSubTexture = null;
        crossSubTexture = null;
        circleEnemyTexture = null;
        boxEnemyTexture = null;
        crossEnemyTexture = null;
        arrowTexture = null;
    }

    /// <summary>
    /// Unloads all ten serialized textures through Resources.UnloadAsset.
    /// </summary>
    public void FreeTexture()
    {
        Resources.UnloadAsset(circleTexture);
        Resources.UnloadAsset(boxTexture);
        Resources.UnloadAsset(crossTexture);
        Resources.UnloadAsset(circleSubTexture);
        Resources.UnloadAsset(boxSubTexture);
        Resources.UnloadAsset(crossSubTexture);
        Resources.UnloadAsset(circleEnemyTexture);
        Resources.UnloadAsset(boxEnemyTexture);
        Resources.UnloadAsset(crossEnemyTexture);
        Resources.UnloadAsset(arrowTexture);
    }

    /// <summary>
    /// Destroys the game object of each registered block, the shared clear texture and every cached
    /// mesh, and empties the registry and the caches. Later SetBlock calls rebuild meshes on
    /// demand.
    /// </summary>
    public static void Free()
    {
        foreach (BattleRangeBlock b in blocks)
        {
            if (b)
            {
                Destroy(b.cachedGameObject);
            }
        }
        blocks.Clear();

        if (clearTexture)
        {
            Destroy(clearTexture);
        }

        foreach (RangeMesh c in circleMs.Values)
        {
            c.Destroy();
        }
        circleMs.Clear();

        foreach (RangeMesh c in crossMs.Values)
        {
            c.Destroy();
        }
        crossMs.Clear();

        foreach (RangeMesh b in boxMs.Values)
        {
            b.Destroy();
        }
        boxMs.Clear();

        foreach (RangeMesh m in holeMs.Values)
        {
            m.Destroy();
        }
        holeMs.Clear();
    }

    /// <summary>
    /// Chooses the body texture variant. Only Normal shows the arrow texture, and the other
    /// variants get the clear texture.
    /// </summary>
    public enum TextureType
    {
        Normal,
        Sub,
        Enemy
    }
}
