// Stands in for Unity's rendering side (Camera, Texture, Texture2D, RenderTexture, Material, Shader, Mesh, Renderer,
// Graphics, Font, colliders): plain state holders with the members the game calls. Nothing is drawn; a texture keeps
// its pixels so that what is written can be read back.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum TextureWrapMode { Repeat, Clamp }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class Texture : Object
    {
        internal int m_Width, m_Height;
        public virtual int width { get => m_Width; set => m_Width = value; }
        public virtual int height { get => m_Height; set => m_Height = value; }
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) { Resize(width, height); }
        /// <summary>
        /// The format and mip-chain flag are ignored here, while Unity uses them; every texture in
        /// this stub keeps one Color per pixel.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { Resize(width, height); }

        void Resize(int w, int h)
        {
            m_Width = w; m_Height = h;
            pixels = new Color[Math.Max(0, w * h)];
        }

        static Texture2D white;
        public static Texture2D whiteTexture
        {
            get
            {
                if (white == null) { white = new Texture2D(4, 4); white.SetPixels(Array.ConvertAll(white.pixels, _ => Color.white)); }
                return white;
            }
        }

        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) pixels[y * m_Width + x] = color; }
        public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        // The block row by row from its bottom-left corner (x, y).
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++) Array.Copy(pixels, (y + j) * m_Width + x, block, j * blockWidth, blockWidth);
            return block;
        }
        /// <summary>
        /// Unity uploads the pixels to the GPU here; in this stub nothing is drawn, so the call
        /// does nothing.
        /// </summary>
        public void Apply() { }
        // Nothing is rendered: the pixels read from the screen are blank.
        public void ReadPixels(Rect source, int destX, int destY) { }

        // The PNG's size is read from its header; its pixels are not decoded (blank).
        public bool LoadImage(byte[] data)
        {
            if (!PngSize(data, out int w, out int h)) return false;
            Resize(w, h);
            return true;
        }
        internal static bool PngSize(byte[] data, out int w, out int h)
        {
            w = h = 0;
            // Only a PNG header is accepted, so JPG data, which Unity's LoadImage also takes,
            // gives false and the texture keeps its old size.
            if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }

        // A valid PNG of the texture's size and pixels (8-bit RGBA, stored blocks).
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = m_Height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < m_Width; x++)
                {
                    Color32 c = pixels[y * m_Width + x];
                    raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
                }
            }
            var z = new MemoryStream();
            using (var zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Fastest, true)) raw.WriteTo(zs);
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 });
            void Chunk(string type, byte[] body)
            {
                png.Write(new byte[] { (byte)(body.Length >> 24), (byte)(body.Length >> 16), (byte)(body.Length >> 8), (byte)body.Length });
                var tb = System.Text.Encoding.ASCII.GetBytes(type);
                png.Write(tb);
                png.Write(body);
                uint crc = Caching.Crc32(Concat(tb, body));
                png.Write(new byte[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc });
            }
            Chunk("IHDR", new byte[] { (byte)(m_Width >> 24), (byte)(m_Width >> 16), (byte)(m_Width >> 8), (byte)m_Width,
                (byte)(m_Height >> 24), (byte)(m_Height >> 16), (byte)(m_Height >> 8), (byte)m_Height, 8, 6, 0, 0, 0 });
            Chunk("IDAT", z.ToArray());
            Chunk("IEND", new byte[0]);
            return png.ToArray();
        }
        static byte[] Concat(byte[] a, byte[] b) { var r = new byte[a.Length + b.Length]; a.CopyTo(r, 0); b.CopyTo(r, a.Length); return r; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; }
        public static RenderTexture GetTemporary(int width, int height) => new RenderTexture(width, height, 0);
        /// <summary>
        /// Unity returns the texture to a pool for GetTemporary to reuse; nothing is pooled in this
        /// stub.
        /// </summary>
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        // Every shader name is known: nothing is drawn with it.
        public static Shader Find(string name)
        {
            if (!found.TryGetValue(name, out var s)) found[name] = s = new Shader { name = name };
            return s;
        }
        public static int PropertyToID(string name) => ids.TryGetValue(name, out int id) ? id : ids[name] = ids.Count + 1;
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; name = shader?.name; }
        internal Shader shader;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        public Vector2 mainTextureOffset { get; set; }
        public Color color { get; set; } = Color.white;
        public int renderQueue { get; set; } = 2000;
        public void SetInt(string name, int value) => props[name] = value;
        public void SetVector(string name, Vector4 value) => props[name] = value;
        /// <summary>
        /// Stored under its own key, so it and a value set by the same property's name stay two
        /// separate entries, unlike Unity, where a name and the ID that PropertyToID gives for it
        /// reach one property.
        /// </summary>
        public void SetVector(int nameID, Vector4 value) => props["#" + nameID] = value;
        public void SetTexture(string name, Texture value) => props[name] = value;
        public Texture GetTexture(string name) => props.TryGetValue(name, out var v) ? v as Texture : null;
    }

    public sealed class Mesh : Object
    {
        readonly List<int[]> subMeshes = new List<int[]> { new int[0] };
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public Color32[] colors32 { get => Array.ConvertAll(colors, c => (Color32)c); set => colors = Array.ConvertAll(value, c => (Color)c); }
        public int[] triangles { get => subMeshes[0]; set => subMeshes[0] = value; }
        public int subMeshCount
        {
            get => subMeshes.Count;
            set { while (subMeshes.Count < value) subMeshes.Add(new int[0]); if (value >= 1 && subMeshes.Count > value) subMeshes.RemoveRange(value, subMeshes.Count - value); }
        }
        public void SetTriangles(int[] tris, int submesh) { if (submesh >= subMeshes.Count) subMeshCount = submesh + 1; subMeshes[submesh] = tris; }
        public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; subMeshCount = 1; triangles = new int[0]; }
        public void MarkDynamic() { }
        public void RecalculateBounds() { }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
        /// <summary>
        /// The shared mesh itself is returned, while Unity's mesh getter gives this filter its own
        /// copy of the shared mesh on first use.
        /// </summary>
        public Mesh mesh { get => sharedMesh ??= new Mesh(); set => sharedMesh = value; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }
        /// <summary>
        /// This is the same object as sharedMaterial, while Unity's material getter gives the
        /// renderer its own copy of the shared material.
        /// </summary>
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
        public Material[] materials { get => sharedMaterial == null ? new Material[0] : new[] { sharedMaterial }; set => sharedMaterial = value.Length > 0 ? value[0] : null; }
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
        public bool useLightProbes { get; set; } = true;
        public Rendering.LightProbeUsage lightProbeUsage { get; set; } = Rendering.LightProbeUsage.BlendProbes;
        public int sortingOrder { get; set; }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// The camera that FindObjectOfType gives is returned with no tag check, while Unity's
        /// Camera.main looks for an enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public float orthographicSize { get; set; } = 1f;
        public float depth { get; set; }

        // An orthographic camera that shows orthographicSize world units above and below its centre.
        float UnitsPerPixel => 2f * orthographicSize / Math.Max(1, Screen.height);
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            float k = UnitsPerPixel;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * k, c.y + (p.y - Screen.height / 2f) * k, c.z + p.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var c = transform.position;
            float k = UnitsPerPixel;
            return new Vector3((p.x - c.x) / k / Math.Max(1, Screen.width) + 0.5f, (p.y - c.y) / k / Math.Max(1, Screen.height) + 0.5f, p.z - c.z);
        }
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.rotation * Vector3.forward);
    }

    public static class Graphics
    {
        /// <summary>
        /// Unity copies the source into dest, through the material when one is given; nothing is
        /// copied in this stub.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public sealed class Font : Object { }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        internal virtual bool Hit(Ray ray, out float distance) { distance = 0; return false; }
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            if (!enabled || !Hit(ray, out float d) || d > maxDistance) return false;
            hitInfo.distance = d;
            hitInfo.point = ray.GetPoint(d);
            return true;
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }

        // Whether its box and the other's meet in the world, each box taken by its centre and scaled size (unrotated).
        internal bool Overlaps(BoxCollider other)
        {
            Vector3 a = transform.TransformPoint(center), b = other.transform.TransformPoint(other.center), s = transform.lossyScale, t = other.transform.lossyScale;
            return Math.Abs(a.x - b.x) * 2 < Math.Abs(size.x * s.x) + Math.Abs(other.size.x * t.x) && Math.Abs(a.y - b.y) * 2 < Math.Abs(size.y * s.y) + Math.Abs(other.size.y * t.y);
        }

        // The ray against the box in its own space (slab test).
        internal override bool Hit(Ray ray, out float distance)
        {
            distance = 0;
            Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { size.x / 2, size.y / 2, size.z / 2 };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f) { if (os[i] < -hs[i] || os[i] > hs[i]) return false; continue; }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            if (tMax < Math.Max(tMin, 0)) return false;
            distance = Vector3.Distance(ray.origin, transform.TransformPoint(o + d * Math.Max(tMin, 0) + center));
            return true;
        }
    }

    public sealed class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
    public enum LightProbeUsage { Off = 0, BlendProbes = 1 }
    public enum BlendMode { Zero = 0, One = 1, DstColor = 2, SrcColor = 3, OneMinusDstColor = 4, SrcAlpha = 5, OneMinusSrcColor = 6, DstAlpha = 7, OneMinusDstAlpha = 8, SrcAlphaSaturate = 9, OneMinusSrcAlpha = 10 }
}
