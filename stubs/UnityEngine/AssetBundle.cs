// Stands in for Unity's AssetBundle, AssetBundleRequest and Caching. A bundle file is a zip archive; each entry is an
// asset named by its path: a TextAsset (its bytes), a Texture2D (a blank texture of the PNG's size) or a
// ScriptableObject (JSON through JsonUtility) when that type is asked for. Caching keeps downloaded bundles in files.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        readonly Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>();
        readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            try
            {
                var bundle = new AssetBundle();
                using var zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read);
                foreach (var e in zip.Entries.Where(e => !e.FullName.EndsWith("/")))
                {
                    using var s = e.Open();
                    var ms = new MemoryStream();
                    s.CopyTo(ms);
                    bundle.entries[e.FullName] = ms.ToArray();
                }
                return bundle;
            }
            catch (Exception e) when (e is InvalidDataException || e is ArgumentException)
            {
                Debug.LogError("Failed to read data for the AssetBundle.");
                return null;
            }
        }

        public static AssetBundle LoadFromFile(string path) => File.Exists(path) ? LoadFromMemory(File.ReadAllBytes(path)) : null;
        // A crc other than 0 must match the file's CRC-32, else nothing loads.
        public static AssetBundle LoadFromFile(string path, uint crc)
        {
            if (!File.Exists(path)) return null;
            var bytes = File.ReadAllBytes(path);
            if (crc != 0 && Caching.Crc32(bytes) != crc) { Debug.LogError($"CRC Mismatch. Provided {crc}, calculated {Caching.Crc32(bytes)} from data. Will not load AssetBundle '{path}'"); return null; }
            return LoadFromMemory(bytes);
        }

        // An entry matches its full path or its file name, with or without the extension, in any case.
        string Find(string name)
        {
            if (name == null) return null;
            return entries.Keys.FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase))
                ?? entries.Keys.FirstOrDefault(k => string.Equals(Path.GetFileName(k), name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(Path.GetFileNameWithoutExtension(k), name, StringComparison.OrdinalIgnoreCase));
        }

        Object Load(string key, Type type)
        {
            if (key == null) return null;
            if (loaded.TryGetValue((key, type), out var o) && o) return o;
            o = Assets.FromBytes(entries[key], key, type);
            if (o != null) loaded[(key, type)] = o;
            return o;
        }

        public Object mainAsset => entries.Count == 0 ? null : Load(entries.Keys.First(), typeof(Object));
        public Object LoadAsset(string name) => Load(Find(name), typeof(Object));
        public Object LoadAsset(string name, Type type) => Load(Find(name), type);
        public T LoadAsset<T>(string name) where T : Object => Load(Find(name), typeof(T)) as T;
        /// <summary>
        /// The asset is loaded before the request is returned, whereas Unity loads it in the
        /// background over the following frames.
        /// </summary>
        public AssetBundleRequest LoadAssetAsync(string name, Type type) => new AssetBundleRequest(LoadAsset(name, type));
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object => new AssetBundleRequest(LoadAsset(name, typeof(T)));
        public Object[] LoadAllAssets() => entries.Keys.Select(k => Load(k, typeof(Object))).Where(a => a != null).ToArray();
        public AssetBundleRequest LoadAllAssetsAsync<T>() where T : Object =>
            new AssetBundleRequest(entries.Keys.Select(k => Load(k, typeof(T))).OfType<T>().ToArray<Object>());
        /// <summary>
        /// Only the named asset itself is returned here, whereas Unity returns that asset together
        /// with all of its sub-assets.
        /// </summary>
        public T[] LoadAssetWithSubAssets<T>(string name) where T : Object => LoadAsset(name, typeof(T)) is T t ? new[] { t } : new T[0];
        public AssetBundleRequest LoadAssetWithSubAssetsAsync(string name, Type type) => new AssetBundleRequest(LoadAsset(name, type));

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (var o in loaded.Values) Loop.DestroyNow(o);
            loaded.Clear();
            entries.Clear();
            destroyed = true;
        }
    }

    public sealed class AssetBundleRequest : AsyncOperation
    {
        readonly Object[] assets;
        internal AssetBundleRequest(Object asset) { assets = asset == null ? new Object[0] : new[] { asset }; }
        internal AssetBundleRequest(Object[] all) { assets = all; }
        public Object asset => assets.FirstOrDefault();
        public Object[] allAssets => assets;
    }

    public static class Caching
    {
        const long maximumAvailableDiskSpace = 4L << 30;
        static string Dir => Directory.CreateDirectory(Path.Combine(Application.temporaryCachePath, "UnityCache")).FullName;
        static string Key(string url) => Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(url))).ToLowerInvariant();
        internal static string PathOf(string url, string version) => Path.Combine(Dir, Key(url) + "_" + version);
        internal static void Forget(string url) { foreach (var f in Directory.GetFiles(Dir, Key(url) + "_*")) File.Delete(f); }

        internal static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (var b in data) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1)); }
            return ~crc;
        }

        public static bool IsVersionCached(string url, int version) => File.Exists(PathOf(url, version.ToString()));
        public static bool IsVersionCached(string url, Hash128 hash) => File.Exists(PathOf(url, hash.ToString()));
        public static bool MarkAsUsed(string url, int version) => Touch(PathOf(url, version.ToString()));
        public static bool MarkAsUsed(string url, Hash128 hash) => Touch(PathOf(url, hash.ToString()));
        static bool Touch(string path)
        {
            if (!File.Exists(path)) return false;
            File.SetLastWriteTimeUtc(path, DateTime.UtcNow);
            return true;
        }
        public static bool CleanCache()
        {
            foreach (var f in Directory.GetFiles(Dir)) File.Delete(f);
            return true;
        }
        public static long spaceOccupied => Directory.GetFiles(Dir).Sum(f => new FileInfo(f).Length);
        public static long spaceFree => maximumAvailableDiskSpace - spaceOccupied;
    }
}
