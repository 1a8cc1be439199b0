// Stands in for the game's server: the asset bundles it serves, built at start from the data files beside it. A bundle is
// a zip archive with one entry, the asset, named by its file name; each data file is one bundle whose path is the file's
// path under boot/ (the first list) or master/ (the full list). The two lists are bundles too, and
// assetbundlelist_param.json gives every bundle's hash. The boot bundles are also what the app carries for its first
// play (WriteInApp).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UserCaching;

namespace GameServer
{
    class Bundles
    {
        /// <summary>The languages the game has fonts for: each gets its two lists.</summary>
        static readonly string[] Languages = { "ja", "en", "ko" };

        /// <summary>Bundle path (lower case, as the game asks for it) → the bundle's bytes.</summary>
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();

        /// <summary>assetbundlelist_param.json: plain JSON, not encrypted.</summary>
        public readonly string Param;

        readonly List<string> bootPaths = new List<string>();
        readonly byte[] first;

        public Bundles(string boot, string master)
        {
            first = List(boot, bootPaths);
            var all = List(master, new List<string>());
            foreach (var lang in Languages)
            {
                Add(string.Format(GameConfig.ASSET_BUNDLE_FIRST_DATA_PATH, lang), first);
                Add(string.Format(GameConfig.ASSET_BUNDLE_DATA_PATH, lang), all);
            }
            Param = StringUtil.Serialize(new NetworkManager.ResAssetBundleCRC
            {
                bundleVersion = GameConfig.ASSET_BUNDLE_VERSION,
                // CRC 0: the game's loader skips the CRC check for it.
                assetBundleCache = Files.Select(f => new AssetBundleCache { url = f.Key, hash = Convert.ToHexString(MD5.HashData(f.Value)).ToLowerInvariant(), crc = "00000000" }).ToList(),
            }, true);
        }

        /// <summary>Writes into dir what the app carries in its StreamingAssets for the first play: the boot bundles,
        /// their list (under the name the in-app loader asks for) and assetbundlelist_param.json.</summary>
        public void WriteInApp(string dir)
        {
            foreach (var path in bootPaths.Concat(Languages.Select(lang => string.Format(GameConfig.ASSET_BUNDLE_DATA_PATH, lang))))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(dir, path)));
                File.WriteAllBytes(Path.Combine(dir, path), path.StartsWith("assetbundlelistbin/") ? Bundle(path, first) : Files[path]);
            }
            File.WriteAllText(Path.Combine(dir, "assetbundlelist_param.json"), Param);
        }

        /// <summary>Bundles every data file under root into paths and gives the list asset: the JSON of the
        /// AssetBundleAssetData array, in the form ObfuscatedText.Decode hands on (UTF-8).</summary>
        byte[] List(string root, List<string> paths)
        {
            var list = new List<AssetBundleAssetData>();
            var files = Directory.Exists(root) ? Directory.GetFiles(root, "*", SearchOption.AllDirectories) : new string[0];
            foreach (var file in files.OrderBy(f => f, StringComparer.Ordinal))
            {
                var path = Path.GetRelativePath(root, file).Replace('\\', '/').ToLowerInvariant();
                var size = Add(path, File.ReadAllBytes(file));
                paths.Add(path);
                list.Add(new AssetBundleAssetData { asset_path = path, asset_name = Path.GetFileName(path), size = size });
            }
            return Encoding.UTF8.GetBytes(StringUtil.Serialize(list.ToArray(), true));
        }

        int Add(string path, byte[] asset)
        {
            Files[path] = Bundle(path, asset);
            return Files[path].Length;
        }

        /// <summary>Makes the bundle of one asset; a fixed entry time keeps its hash, so the game's cache holds across runs.</summary>
        static byte[] Bundle(string path, byte[] asset)
        {
            using var stream = new MemoryStream();
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create))
            {
                var entry = zip.CreateEntry(Path.GetFileName(path));
                entry.LastWriteTime = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
                using var s = entry.Open();
                s.Write(asset, 0, asset.Length);
            }
            return stream.ToArray();
        }
    }
}
