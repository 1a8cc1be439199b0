// Stands in for Unity's Resources, TextAsset and AudioClip. Resources.Load of a prefab path that the host names
// (EngineHost.PrefabTable) gives a placeholder template with those components; any other path reads a file under
// src/Resources/ (found from the app's folder upward, or UNITY_RESOURCES_PATH); nothing found gives null. A file or
// bundle entry named *.prefab is a prefab written as JSON (Placeholders.Prefab): a blank template with the components
// it names, filled with placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal byte[] m_Bytes = new byte[0];
        public byte[] bytes => m_Bytes;
        public string text => Encoding.UTF8.GetString(m_Bytes);
    }

    public sealed class AudioClip : Object { }

    public sealed class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset => m_Asset;
    }

    // Assets made from bytes (a file under src/Resources or a bundle entry), by the type asked and the extension.
    internal static class Assets
    {
        internal static Object FromBytes(byte[] data, string path, Type type)
        {
            Object asset;
            string ext = Path.GetExtension(path).ToLowerInvariant();
            if (ext == ".prefab" && (type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type)))
            {
                var prefab = Placeholders.Prefab(Path.GetFileNameWithoutExtension(path), Encoding.UTF8.GetString(data));
                return type.IsAssignableFrom(typeof(GameObject)) ? prefab : prefab.GetComponent(type);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
            {
                var so = ScriptableObject.CreateInstance(type);
                JsonUtility.FromJsonOverwrite(Encoding.UTF8.GetString(data), so);
                asset = so;
            }
            else if (type.IsAssignableFrom(typeof(Texture2D)) && (type != typeof(Object) || ext == ".png" || ext == ".jpg"))
            {
                var t = new Texture2D(2, 2);
                t.LoadImage(data);
                asset = t;
            }
            else if (type.IsAssignableFrom(typeof(TextAsset))) asset = new TextAsset { m_Bytes = data };
            else return null;
            asset.name = Path.GetFileNameWithoutExtension(path);
            return asset;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static string root;

        static string Root()
        {
            if (root != null) return root;
            var env = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
            if (!string.IsNullOrEmpty(env)) return root = env;
            for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "src", "Resources")) || File.Exists(Path.Combine(d.FullName, "src", "Game.csproj")))
                    return root = Path.Combine(d.FullName, "src", "Resources");
            return root = "";
        }

        static Object Find(string path, Type type)
        {
            if (!prefabs.TryGetValue(path, out var prefab) || !prefab)
            {
                var types = EngineHost.PrefabTable?.Invoke(path);
                prefab = prefabs[path] = types == null ? null : Placeholders.Build(Path.GetFileName(path), types, true);
            }
            if (prefab != null) return type.IsAssignableFrom(typeof(GameObject)) ? prefab : prefab.GetComponent(type);
            if (loaded.TryGetValue((path, type), out var o) && o) return o;
            var dir = Path.Combine(Root(), Path.GetDirectoryName(path) ?? "");
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault(f => !f.EndsWith(".meta")) : null;
            o = file == null ? null : Assets.FromBytes(File.ReadAllBytes(file), file, type);
            if (o != null) loaded[(path, type)] = o;
            return o;
        }

        public static Object Load(string path) => Find(path, typeof(Object));
        public static Object Load(string path, Type systemTypeInstance) => Find(path, systemTypeInstance);
        public static T Load<T>(string path) where T : Object => Find(path, typeof(T)) as T;
        /// <summary>
        /// The asset is loaded at once, before the request is returned, while Unity loads it over
        /// later frames.
        /// </summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest { m_Asset = Load<T>(path) };
        /// <summary>
        /// A new blank object of type T is made and the path is ignored, while Unity returns the
        /// built-in asset at that path.
        /// </summary>
        public static T GetBuiltinResource<T>(string path) where T : Object => (T)Activator.CreateInstance(typeof(T), true);
        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var k in loaded.Where(p => ReferenceEquals(p.Value, assetToUnload)).Select(p => p.Key).ToList()) loaded.Remove(k);
        }
        /// <summary>
        /// Nothing is unloaded in this stub, while Unity frees assets that are no longer
        /// referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }
}
