// Stands in for the game's server: the asset bundles it serves, built at start from the data files beside it. A bundle is
// a zip archive with one entry, the asset, named by its file name; each data file is one bundle whose path is the file's
// path under boot/ (the first list) or master/ (the full list). The two lists are bundles too, and
// assetbundlelist_param.json gives every bundle's hash.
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

        public Bundles(string boot, string master)
        {
            byte[] first = List(boot), all = List(master);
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

        /// <summary>Bundles every data file under root and gives the list asset: the JSON of the
        /// AssetBundleAssetData array, in the form ObfuscatedText.Decode hands on (UTF-8).</summary>
        byte[] List(string root)
        {
            var list = new List<AssetBundleAssetData>();
            var files = Directory.Exists(root) ? Directory.GetFiles(root, "*", SearchOption.AllDirectories) : new string[0];
            foreach (var file in files.OrderBy(f => f, StringComparer.Ordinal))
            {
                var path = Path.GetRelativePath(root, file).Replace('\\', '/').ToLowerInvariant();
                var size = Add(path, File.ReadAllBytes(file));
                list.Add(new AssetBundleAssetData { asset_path = path, asset_name = Path.GetFileName(path), size = size });
            }
            return Encoding.UTF8.GetBytes(StringUtil.Serialize(list.ToArray(), true));
        }

        /// <summary>Makes the bundle of one asset; a fixed entry time keeps its hash, so the game's cache holds across runs.</summary>
        int Add(string path, byte[] asset)
        {
            using var stream = new MemoryStream();
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create))
            {
                var entry = zip.CreateEntry(Path.GetFileName(path));
                entry.LastWriteTime = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
                using var s = entry.Open();
                s.Write(asset, 0, asset.Length);
            }
            Files[path] = stream.ToArray();
            return Files[path].Length;
        }
    }
}
