/*
 * Path filters for choosing which bundles to download, and name-based type tests used by the load
 * dispatchers. Every check is a plain substring test, so a marker counts wherever it appears in
 * the string, not only at its end.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using SpriteStudioForUnity;

namespace AssetBundleResource
{
    public partial class ABRManager : SingleObject<ABRManager>
    {
        /// <summary>
        /// Rejects only string-texture paths of another language. Example:
        /// 'language/en/stringtextures/t.png' with language 'ja' → false; with 'en' → true. A path
        /// without both markers → true.
        /// </summary>
        public static bool IsValidLanguageAssetBundle(string path, string language)
        {
            if (path.Contains("language/") && path.Contains("/stringtextures/") && !path.Contains("language/" + language + "/stringtextures/"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Until the tutorial is finished, download images under commontextures are filtered out;
        /// afterwards every path passes.
        /// </summary>
        public static bool IsValidTutorialAssetBundle(string path, bool isFinishedTutorial)
        {
            if (!isFinishedTutorial && path.Contains("commontextures/") && path.Contains("/download/img_"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Keeps, in input order, the entries that pass both filters and match none of the
        /// cacheParams groups. A group matches when all of its words appear in asset_path. An empty
        /// group matches every path and so removes everything.
        /// </summary>
        public static List<AssetBundleAssetData> TrimAssetBundle(
            List<AssetBundleAssetData> assetBundleDatas, string language, bool isFinishedTutorial, List<List<string>> cacheParams)
        {
            var unloadedData = new List<AssetBundleAssetData>();
            foreach (AssetBundleAssetData data in assetBundleDatas)
            {
                if (!IsValidLanguageAssetBundle(data.asset_path, language))
                {
                    continue;
                }

                if (!IsValidTutorialAssetBundle(data.asset_path, isFinishedTutorial))
                {
                    continue;
                }

                // Set when any one group matches; the entry is then left out of the result.
                bool isUnload = false;
                foreach (var cacheParam in cacheParams)
                {
                    if (IsContainedAssetBundlePath(data.asset_path, cacheParam))
                    {
                        isUnload = true;
                        break;
                    }
                }
                if (!isUnload)
                {
                    unloadedData.Add(data);
                }
            }
            return unloadedData;
        }

        /// <summary>
        /// These tests are called in a fixed order by the dispatchers, so overlapping markers are
        /// resolved by that order, not here.
        /// </summary>
        private bool IsTypeAudio(string _name)
        {
            return (_name.Contains(".ogg") || _name.Contains(".wav") || _name.Contains(".mp3")) ? true : false;
        }
        private bool IsTypeText(string _name)
        {
            return (_name.Contains(".txt") || _name.Contains(".bytes")) ? true : false;
        }
        private bool IsTypeAnimetion(string _name)
        {
            return (_name.Contains(".asset")) ? true : false;
        }
        private bool IsTypeTextrue(string _name)
        {
            return (_name.Contains(".png")) ? true : false;
        }
        private bool IsTypeGameObject(string _name)
        {
            return (_name.Contains(".prefab")) ? true : false;
        }
        private bool IsTypeFont(string _name)
        {
            return (_name.Contains(".otf")) ? true : false;
        }
        /// <summary>
        /// The dots in the pattern are unescaped and match any character. 'x.split.1.3.bytes'
        /// matches, and so does a name with another character in any dot's place.
        /// </summary>
        private bool IsSplited(string _name)
        {
            return Regex.IsMatch(_name, @".split.\d+.\d+.bytes$") ? true : false;
        }
    }
}
