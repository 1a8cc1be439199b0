// Stands in for the game's server: the asset bundles it serves, built at start from the data files beside it. A bundle is
// a zip archive of its entries, the assets, each named by its file name. Under boot/ (the first list) or master/ (the
// full list) each data file is one bundle whose path is the file's path, with the file as its one entry, and a folder
// whose name ends in ".bundle" is one packed bundle whose path is the folder's, less ".bundle", with each file in it an
// entry: master/mapdatabin/map.bundle/map_12 is the entry "map_12" of the bundle "mapdatabin/map", which the game
// reads by entry name (<name>_<id>: map_<id>, enemyset_<id>, mission.bytes_<id>; uxsprite/gasha.bundle/01_start.prefab).
// An entry named *.prefab is a prefab: JSON naming what the object holds (see Prefabs in stubs/UnityEngine/Resources.cs).
// The two lists are bundles too, and assetbundlelist_param.json gives every bundle's hash and CRC-32 (the game takes a
// bundle whose CRC is 0 as not downloadable). The boot bundles, the master data and the in-app first battle's data
// (inappgamedatabin) are also what the app carries for its first play (WriteInApp).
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

        /// <summary>The master bundles that the app carries beside the boot ones: the master data that its in-app first
        /// battle loads (InAppGameManager.LoadFirstPlayMasterData) and that battle's own data.</summary>
        static readonly string[] InAppMaster = { "masterdata/", "inappgamedatabin/" };

        readonly List<AssetBundleAssetData> inApp;

        public Bundles(string boot, string master)
        {
            var first = List(boot);
            var all = List(master);
            inApp = first.Concat(all.Where(b => InAppMaster.Any(b.asset_path.StartsWith))).ToList();
            foreach (var lang in Languages)
            {
                Add(string.Format(GameConfig.ASSET_BUNDLE_FIRST_DATA_PATH, lang), Asset(first));
                Add(string.Format(GameConfig.ASSET_BUNDLE_DATA_PATH, lang), Asset(all));
            }
            Param = StringUtil.Serialize(new NetworkManager.ResAssetBundleCRC
            {
                bundleVersion = GameConfig.ASSET_BUNDLE_VERSION,
                assetBundleCache = Files.Select(f => new AssetBundleCache { url = f.Key, hash = Convert.ToHexString(MD5.HashData(f.Value)).ToLowerInvariant(), crc = Convert.ToHexString(new CRC32().ComputeHash(f.Value)) }).ToList(),
            }, true);
        }

        /// <summary>Writes into dir what the app carries in its StreamingAssets for the first play: the in-app bundles,
        /// their list (under the name the in-app loader asks for) and assetbundlelist_param.json.</summary>
        public void WriteInApp(string dir)
        {
            foreach (var path in inApp.Select(b => b.asset_path).Concat(Languages.Select(lang => string.Format(GameConfig.ASSET_BUNDLE_DATA_PATH, lang))))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(dir, path)));
                File.WriteAllBytes(Path.Combine(dir, path), path.StartsWith("assetbundlelistbin/") ? Bundle(new[] { (Path.GetFileName(path), Asset(inApp)) }) : Files[path]);
            }
            File.WriteAllText(Path.Combine(dir, "assetbundlelist_param.json"), Param);
        }

        /// <summary>Bundles the data files under root (a file, or a *.bundle folder of entries) and gives their list.</summary>
        List<AssetBundleAssetData> List(string root)
        {
            var list = new List<AssetBundleAssetData>();
            var files = Directory.Exists(root) ? Directory.GetFiles(root, "*", SearchOption.AllDirectories) : new string[0];
            var bundles = files.GroupBy(f => Path.GetRelativePath(root, PackedIn(f) ?? f).Replace('\\', '/').ToLowerInvariant());
            foreach (var bundle in bundles.OrderBy(b => b.Key, StringComparer.Ordinal))
            {
                var path = bundle.Key.EndsWith(".bundle") ? bundle.Key[..^".bundle".Length] : bundle.Key;
                Files[path] = Bundle(bundle.OrderBy(f => f, StringComparer.Ordinal).Select(f => (Path.GetFileName(f).ToLowerInvariant(), File.ReadAllBytes(f))));
                list.Add(new AssetBundleAssetData { asset_path = path, asset_name = Path.GetFileName(path), size = Files[path].Length });
            }
            return list;
        }

        /// <summary>A list's asset: the JSON of the AssetBundleAssetData array, in the form ObfuscatedText.Decode hands on (UTF-8).</summary>
        static byte[] Asset(List<AssetBundleAssetData> list) => Encoding.UTF8.GetBytes(StringUtil.Serialize(list.ToArray(), true));

        /// <summary>The *.bundle folder that holds the file, or null.</summary>
        static string PackedIn(string file)
        {
            for (var d = Path.GetDirectoryName(file); !string.IsNullOrEmpty(d); d = Path.GetDirectoryName(d))
                if (d.EndsWith(".bundle")) return d;
            return null;
        }

        void Add(string path, byte[] asset) => Files[path] = Bundle(new[] { (Path.GetFileName(path), asset) });

        /// <summary>Makes a bundle of its entries; a fixed entry time keeps its hash, so the game's cache holds across runs.</summary>
        static byte[] Bundle(IEnumerable<(string name, byte[] asset)> entries)
        {
            using var stream = new MemoryStream();
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create))
                foreach (var (name, asset) in entries)
                {
                    var entry = zip.CreateEntry(name);
                    entry.LastWriteTime = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
                    using var s = entry.Open();
                    s.Write(asset, 0, asset.Length);
                }
            return stream.ToArray();
        }
    }
}
