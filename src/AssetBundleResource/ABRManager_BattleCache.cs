/*
 * Keeps opened asset bundles in memory, keyed by lowercased path, so the packed loaders can read
 * several entries from one bundle without reopening it. Entries are added once and never replaced,
 * and removing one also unloads it with Unload(false).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AssetBundleResource
{
    public partial class ABRManager : SingleObject<ABRManager>
    {
        /// <summary>
        /// Separate from LoadedAssetBundles: entries here carry no reference count and stay until
        /// they are deleted explicitly.
        /// </summary>
        private static readonly Dictionary<string, AssetBundle> memoryCaches = new Dictionary<string, AssetBundle>();

        public static bool IsContainsMemoryCache(string assetPath)
        {
            string path = assetPath.ToLower();
            return memoryCaches.ContainsKey(path);
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown path, so IsContainsMemoryCache is checked
        /// first.
        /// </summary>
        public static AssetBundle GetMemoryCache(string assetPath)
        {
            string path = assetPath.ToLower();
            return memoryCaches[path];
        }

        /// <summary>
        /// The first bundle stored for a path wins; a later Add for the same path is ignored.
        /// </summary>
        public static void AddMemoryCache(string assetPath, AssetBundle assetBundle)
        {
            string path = assetPath.ToLower();
            if (!memoryCaches.ContainsKey(path))
            {
                memoryCaches.Add(path, assetBundle);
            }
        }

        public static void DeleteMemoryCache(string assetPath)
        {
            string path = assetPath.ToLower();
            if (memoryCaches.ContainsKey(path))
            {
                memoryCaches[path].Unload(false);
                memoryCaches.Remove(path);
            }
        }

        /// <summary>
        /// Each bundle is unloaded before Clear. Enumerating Keys is allowed because the dictionary
        /// itself does not change until Clear.
        /// </summary>
        public static void DeleteAllCaches()
        {
            foreach (var path in memoryCaches.Keys)
            {
                memoryCaches[path].Unload(false);
            }
            memoryCaches.Clear();
        }
    }
}
