/*
 * Keeps a static table of AssetBundleCache records keyed by URL, shared by every instance. Either
 * Parse overload replaces the table, and the getters read the hash and CRC for a bundle URL.
 */
namespace UserCaching
{
	using System.Collections.Generic;

	using UnityEngine;

	public class AssetBundleParam
	{
		private static readonly Dictionary<string, AssetBundleCache> _assetBundleCaches = new Dictionary<string, AssetBundleCache>();
		public static Dictionary<string, AssetBundleCache> assetBundleCaches
		{
			get
			{
				return _assetBundleCaches;
			}
		}

		public AssetBundleParam()
		{
		}

		public bool Parse(string json)
		{
			AssetBundleCaches assetBundleCaches;
			try
			{
				assetBundleCaches = JsonUtility.FromJson<AssetBundleCaches>(json);
			}
			catch
			{
				return false;
			}

			// The table is cleared only after the JSON parses, so a failed parse leaves the
			// previous table in place. A repeated URL makes Dictionary.Add throw.
			AssetBundleParam.assetBundleCaches.Clear();
			foreach (var cache in assetBundleCaches.assetBundleCache)
			{
				AssetBundleParam.assetBundleCaches.Add(cache.URL, cache);
			}

			return true;
		}

		public bool Parse(List<AssetBundleCache> caches)
		{
			AssetBundleParam.assetBundleCaches.Clear();
			foreach (var cache in caches)
			{
				AssetBundleParam.assetBundleCaches.Add(cache.URL, cache);
			}

			return true;
		}

		public Hash128 GetAssetBundleHash(string url)
		{
			AssetBundleCache assetBundleCache;
			if (AssetBundleParam.assetBundleCaches.TryGetValue(url, out assetBundleCache))
			{
				return assetBundleCache.Hash;
			}
			// An unknown URL gets a hash parsed from an empty string; GetAssetBundleCRC returns 0
			// in the same case.
			return Hash128.Parse(string.Empty);
		}

		public uint GetAssetBundleCRC(string url)
		{
			AssetBundleCache assetBundleCache;
			if (AssetBundleParam.assetBundleCaches.TryGetValue(url, out assetBundleCache))
			{
				return assetBundleCache.CRC;
			}
			return 0;
		}
	}
}
