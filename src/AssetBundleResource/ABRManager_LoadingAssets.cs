/*
 * Typed loaders built on the generic coroutines: data files parsed into game objects, single and
 * packed textures, sub-assets from list bundles, prefabs and shared materials. Most go through the
 * retrying coroutines with caching on, so they wait for the parameter table and may show the
 * network error until they succeed. The Direct and non-coroutine variants read only the version
 * cache and answer at once. Many textures are memoised in ResourceManager's download cache, and
 * missing images are replaced by Texture2D.whiteTexture so callers still receive a texture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using SpriteStudioForUnity;
using UserCaching;

namespace AssetBundleResource
{
    public partial class ABRManager : SingleObject<ABRManager>
    {
        /// <summary>
        /// Loads the TextAsset, turns its bytes into a string with the Decode helper and frees the
        /// TextAsset before handing the string on, so callers never hold the asset. The caller's
        /// failed goes straight to the loader.
        /// </summary>
        public IEnumerator LoadObfuscatedTextCoroutine(string assetPath, string assetName, bool isCache, bool isKeep, bool isRetry, Action<string> succeeded = null, Action<string> failed = null)
        {
            yield return StartCoroutine(ResourceLoadCoroutine<TextAsset>(assetPath, assetName, isCache, isKeep, isRetry, (asset) =>
            {
                asset.name = assetPath;
                if (succeeded != null)
                {
                    string json = ObfuscatedText.Decode(asset.bytes);
                    // Resources.UnloadAsset frees the TextAsset once its bytes have been turned
                    // into a string.
                    Resources.UnloadAsset(asset);
                    succeeded.Invoke(json);
                }
            }, failed));
        }

        /// <summary>
        /// Packed variant: _dataId picks the entry name_dataId inside the packed bundle.
        /// </summary>
        public IEnumerator LoadObfuscatedPackingTextCoroutine(string assetPath, string assetName, string _dataId, bool isCache, bool isKeep, bool isRetry, Action<string> succeeded = null, Action<string> failed = null)
        {
            yield return StartCoroutine(ResourceLoadPackingCoroutine<TextAsset>(assetPath, assetName, _dataId, isCache, isKeep, isRetry, (asset) =>
            {
                asset.name = assetPath;
                if (succeeded != null)
                {
                    string json = ObfuscatedText.Decode(asset.bytes);
                    Resources.UnloadAsset(asset);
                    succeeded.Invoke(json);
                }
            }, failed));
        }

        /// <summary>
        /// Same as the text loader, but the bytes come back from DecodeToBin instead of as a
        /// string.
        /// </summary>
        public IEnumerator LoadObfuscatedBinaryCoroutine(string assetPath, string assetName, bool isCache, bool isKeep, bool isRetry, Action<byte[]> succeeded = null, Action<string> failed = null)
        {
            yield return StartCoroutine(ResourceLoadCoroutine<TextAsset>(assetPath, assetName, isCache, isKeep, isRetry, (asset) =>
            {
                asset.name = assetPath;
                if (succeeded != null)
                {
                    byte[] data = ObfuscatedText.DecodeToBin(asset.bytes);
                    Resources.UnloadAsset(asset);
                    succeeded.Invoke(data);
                }
            }, failed));
        }

        /// <summary>
        /// The Texture2D is renamed to the path and passed on unchanged.
        /// </summary>
        public IEnumerator LoadObfuscatedTextureCoroutine(
            string assetPath, string assetName, bool isCache, bool isKeep, bool isRetry,
            Action<Texture2D> succeeded = null, Action<string> failed = null)
        {
            yield return StartCoroutine(ResourceLoadCoroutine<Texture2D>(assetPath, assetName, isCache, isKeep, isRetry, (asset) =>
            {
                asset.name = assetPath;
                if (succeeded != null)
                {
                    succeeded.Invoke(asset);
                }
            }, failed));
        }

        /// <summary>
        /// Loads one named sub-asset from a texture bundle through the sub-asset coroutine, so
        /// there is no cache shortcut.
        /// </summary>
        public IEnumerator LoadObfuscatedSubAssetTextureCoroutine(
            string assetPath, string assetName, string subAssetName, bool isCache, bool isKeep, bool isRetry,
            Action<Texture2D> succeeded = null, Action<string> failed = null)
        {
            yield return StartCoroutine(ResourceLoadSubAssetCoroutine<Texture2D>(assetPath, assetName, subAssetName, isCache, isKeep, isRetry, (asset) =>
            {
                asset.name = assetPath;
                if (succeeded != null)
                {
                    succeeded.Invoke(asset);
                }
            }, failed));
        }

        /// <summary>
        /// Prefab counterpart of the sub-asset texture loader; the prefab asset is renamed to the
        /// path.
        /// </summary>
        public IEnumerator LoadObfuscatedSubAssetPrefabCoroutine(
            string assetPath, string assetName, string subAssetName, bool isCache, bool isKeep, bool isRetry,
            Action<GameObject> succeeded = null, Action<string> failed = null)
        {
            yield return StartCoroutine(ResourceLoadSubAssetCoroutine<GameObject>(assetPath, assetName, subAssetName, isCache, isKeep, isRetry, (asset) =>
            {
                asset.name = assetPath;
                if (succeeded != null)
                {
                    succeeded.Invoke(asset);
                }
            }, failed));
        }

        /// <summary>
        /// Loads the prefab as a GameObject and passes on its Transform, not an instance.
        /// </summary>
        public IEnumerator LoadObfuscatedTransformCoroutine(
            string assetPath, string assetName, bool isCache, bool isKeep, bool isRetry,
            Action<Transform> succeeded = null, Action<string> failed = null)
        {
            yield return StartCoroutine(ResourceLoadCoroutine<GameObject>(assetPath, assetName, isCache, isKeep, isRetry, (asset) =>
            {
                asset.name = assetPath;
                if (succeeded != null)
                {
                    succeeded.Invoke(asset.GetComponent<Transform>());
                }
            }, failed));
        }

        /// <summary>
        /// Loads a packed prefab and passes on its SSController. A missing asset gives null, and so
        /// does a prefab without the component; failed only hears about load failures.
        /// </summary>
        public IEnumerator LoadObfuscatedSSControllerCoroutine(
            string assetPath, string assetName, bool isCache, bool isKeep, bool isRetry,
            Action<SSController> succeeded = null, Action<string> failed = null)
        {
            yield return StartCoroutine(ResourceLoadPackingCoroutine<GameObject>(assetPath, assetName, string.Empty, isCache, isKeep, isRetry, (asset) =>
            {
                if (asset)
                {
                    asset.name = assetPath;
                    if (succeeded != null)
                    {
                        succeeded.Invoke(asset.GetComponent<SSController>());
                    }
                }
                else
                {
                    if (succeeded != null)
                    {
                        succeeded.Invoke(null);
                    }
                }
            }, failed));
        }

        /// <summary>
        /// Cache-only; a miss calls failed synchronously, before this method returns.
        /// </summary>
        public void DirectLoadObfuscatedTexture(string assetPath, string assetName, Action<Texture2D> succeeded = null, Action<string> failed = null)
        {
            DirectResourceLoad<Texture2D>(assetPath, assetName, (asset) =>
            {
                asset.name = assetPath;
                if (succeeded != null)
                {
                    succeeded.Invoke(asset);
                }
            }, failed);
        }

        /// <summary>
        /// Renames each found sub-asset to its dictionary key, the caller's spelling; null entries
        /// are left as they are.
        /// </summary>
        public void DirectLoadObfuscatedSubAssetTexture(string assetPath, string assetName, List<string> subAssetNames, Action<Dictionary<string, Texture2D>> succeeded = null, Action<string> failed = null)
        {
            DirectResourceLoadSubAsset<Texture2D>(assetPath, assetName, subAssetNames, (assets) =>
            {
                foreach (var kvp in assets)
                {
                    if (kvp.Value != null)
                    {
                        kvp.Value.name = kvp.Key;
                    }
                }
                if (succeeded != null)
                {
                    succeeded.Invoke(assets);
                }
            }, failed);
        }

        public void DirectLoadObfuscatedSubAssetPrefab(string assetPath, string assetName, List<string> subAssetNames, Action<Dictionary<string, GameObject>> succeeded = null, Action<string> failed = null)
        {
            DirectResourceLoadSubAsset<GameObject>(assetPath, assetName, subAssetNames, (assets) =>
            {
                foreach (var kvp in assets)
                {
                    if (kvp.Value != null)
                    {
                        kvp.Value.name = kvp.Key;
                    }
                }
                if (succeeded != null)
                {
                    succeeded.Invoke(assets);
                }
            }, failed);
        }

        /// <summary>
        /// Reads the entry named after mapId from the packed map bundle, with caching and retry,
        /// and parses it as MapInfo. Example: mapId 42 looks up '&lt;bin name&gt;_42'.
        /// </summary>
        public IEnumerator LoadMapInfo(uint mapId, Action<MapInfo> succeeded, Action<string> failed = null)
        {
            string assetPath = MapInfo.GetPackingBinPath();
            string assetName = MapInfo.GetPackingBinName();

            // With retry on, a failed load repeats after the error prompt, so the caller's failed
            // can run more than once.
            yield return StartCoroutine(LoadObfuscatedPackingTextCoroutine(assetPath, assetName, mapId.ToString(), true, false, true, (json) =>
            {
                if (succeeded != null)
                {
                    MapInfo mapInfo = null;
                    try
                    {
                        mapInfo = json.JsonToObject<MapInfo>();
                    }
                    catch (Exception)
                    {
                        mapInfo = null;
                    }
                    finally
                    {
                        // Runs from finally, so succeeded is called whether or not parsing threw,
                        // with null after a parse exception.
                        succeeded(mapInfo);
                    }
                }
            }, failed));
        }

        /// <summary>
        /// Path and name, with '.bytes' appended, are lowercased here; the packed coroutine
        /// lowercases them again.
        /// </summary>
        public IEnumerator LoadMissionInfo(uint missionId, Action<MissionInfo> succeeded, Action<string> failed)
        {
            yield return StartCoroutine(LoadObfuscatedPackingTextCoroutine(
                MissionInfo.GetPackingAssetBinPath().ToLower(),
                (MissionInfo.GetPackingAssetName() + ".bytes").ToLower(),
                missionId.ToString(), true, false, true, (json) =>
            {
                if (succeeded != null)
                {
                    MissionInfo missionInfo = null;
                    try
                    {
                        missionInfo = json.JsonToObject<MissionInfo>();
                    }
                    catch (Exception)
                    {
                        missionInfo = null;
                    }
                    finally
                    {
                        succeeded(missionInfo);
                    }
                }
            }, failed));
        }

        /// <summary>
        /// Same pattern as LoadMapInfo for map backgrounds, keyed by mapBgId.
        /// </summary>
        public IEnumerator LoadMapBgInfo(uint mapBgId, Action<MapBgInfo> succeeded, Action<string> failed)
        {
            string assetPath = MapBgInfo.GetPackingBinPath();
            string assetName = MapBgInfo.GetPackingBinName();

            yield return StartCoroutine(LoadObfuscatedPackingTextCoroutine(assetPath, assetName, mapBgId.ToString(), true, false, true, (json) =>
            {
                if (succeeded != null)
                {
                    MapBgInfo mapBgInfo = null;
                    try
                    {
                        mapBgInfo = json.JsonToObject<MapBgInfo>();
                    }
                    catch (Exception)
                    {
                        mapBgInfo = null;
                    }
                    finally
                    {
                        succeeded(mapBgInfo);
                    }
                }
            }, failed));
        }

        /// <summary>
        /// Same pattern for enemy sets; the int id is written with ToString, so a negative id gives
        /// a name such as 'x_-1'.
        /// </summary>
        public IEnumerator LoadEnemySetData(int enemySetId, Action<EnemySetData> succeeded, Action<string> failed)
        {
            string assetPath = EnemySetData.GetPackingBinPath();
            string assetName = EnemySetData.GetPackingBinName();

            yield return StartCoroutine(LoadObfuscatedPackingTextCoroutine(assetPath, assetName, enemySetId.ToString(), true, false, true, (json) =>
            {
                if (succeeded != null)
                {
                    EnemySetData enemySetData = null;
                    try
                    {
                        enemySetData = json.JsonToObject<EnemySetData>();
                    }
                    catch (Exception)
                    {
                        enemySetData = null;
                    }
                    finally
                    {
                        succeeded(enemySetData);
                    }
                }
            }, failed));
        }

        /// <summary>
        /// An empty name ends without any callback. Otherwise it is a cached, non-kept, retrying
        /// load with no failure callback, so it repeats until it succeeds.
        /// </summary>
        public IEnumerator LoadTextureCoroutine(string assetPath, string assetName, Action<Texture2D> succeeded)
        {
            if (string.IsNullOrEmpty(assetName))
            {
                yield break;
            }
            yield return StartCoroutine(LoadObfuscatedTextureCoroutine(assetPath, assetName, true, false, true, succeeded));
        }

        /// <summary>
        /// Same, but with isCache false: the cache shortcut is skipped and LoadAssetBundle is told
        /// not to use the version cache.
        /// </summary>
        public IEnumerator LoadTextureNoCacheCoroutine(string assetPath, string assetName, Action<Texture2D> succeeded)
        {
            if (string.IsNullOrEmpty(assetName))
            {
                yield break;
            }
            yield return StartCoroutine(LoadObfuscatedTextureCoroutine(assetPath, assetName, false, false, true, succeeded));
        }

        /// <summary>
        /// Appends '.png' unless it already appears somewhere in the name, then answers from
        /// ResourceManager's download cache keyed by path. On a miss it loads the texture and
        /// stores it under that path.
        /// </summary>
        public IEnumerator LoadTextureResourceCacheCoroutine(string assetPath, string assetName, Action<Texture2D> succeeded)
        {
            if (!assetName.Contains(".png"))
            {
                assetName += ".png";
            }

            // Keyed by path only, so two names under one path share a cache entry.
            if (rm.IsDownLoadResourceCache(assetPath))
            {
                if (succeeded != null)
                {
                    succeeded(rm.GetDownLoadResourceCache(assetPath));
                }
                yield break;
            }

            yield return StartCoroutine(LoadTextureCoroutine(assetPath, assetName, (texture) =>
            {
                rm.AddDownLoadResourceCache(assetPath, texture);

                if (succeeded != null)
                {
                    succeeded(texture);
                }
            }));
        }

        /// <summary>
        /// Answers from the per-type, per-id cache. On a miss it loads the sub-asset from the list
        /// bundle and caches it under type and id.
        /// </summary>
        public IEnumerator LoadSubAssetTextureResourceCacheCoroutine(ResourceManager.TextureNamesType type, string assetPath, string assetName, int imageId, bool isKeep, Action<Texture2D> succeeded)
        {
            // The sub-asset name is the lowercased base name of the texture asset:
            // 'Unit/Icon_12.png' → 'icon_12'.
            string subAssetName = Path.GetFileNameWithoutExtension(rm.GetTextureAssetName(type, imageId)).ToLower();

            if (rm.IsDownLoadResourceCache(type, imageId))
            {
                if (succeeded != null)
                {
                    succeeded(rm.GetDownLoadResourceCache(type, imageId));
                }
                yield break;
            }

            yield return StartCoroutine(LoadObfuscatedSubAssetTextureCoroutine(assetPath, assetName, subAssetName, true, isKeep, true, (texture) =>
            {
                rm.AddDownLoadResourceCache(type, imageId, texture);
                if (succeeded != null)
                {
                    succeeded(texture);
                }
            }));
        }

        /// <summary>
        /// Synchronous and cache-only. A null texture and a failure both reach succeeded as null,
        /// so callers only have to handle one callback; an empty name returns without calling it at
        /// all.
        /// </summary>
        private void LoadTexture(string assetPath, string assetName, Action<Texture2D> succeeded)
        {
            if (string.IsNullOrEmpty(assetName))
            {
                return;
            }

            DirectLoadObfuscatedTexture(assetPath, assetName, texture =>
            {
                if (succeeded != null)
                {
                    if (texture == null)
                    {
                        succeeded(null);
                    }
                    else
                    {
                        succeeded(texture);
                    }
                }
            }, name =>
            {
                if (succeeded != null)
                {
                    succeeded(null);
                }
            });
        }

        /// <summary>
        /// Always answers with a texture: a miss or a failure gives Texture2D.whiteTexture.
        /// </summary>
        public void LoadTextureResource(string assetPath, string assetName, Action<Texture2D> succeeded)
        {
            if (!assetName.Contains(".png"))
            {
                assetName += ".png";
            }

            LoadTexture(assetPath, assetName, texture =>
            {
                if (texture != null)
                {
                    if (succeeded != null)
                    {
                        succeeded.Invoke(texture);
                    }
                }
                else
                {
                    if (succeeded != null)
                    {
                        succeeded(Texture2D.whiteTexture);
                    }
                }
            });
        }

        /// <summary>
        /// Synchronous and cache-only. Failure arrives as a null dictionary; an empty name returns
        /// without any callback.
        /// </summary>
        private void LoadSubAssetTexture(string assetPath, string assetName, List<string> subAssetNames, Action<Dictionary<string, Texture2D>> succeeded)
        {
            if (string.IsNullOrEmpty(assetName))
            {
                return;
            }

            DirectLoadObfuscatedSubAssetTexture(assetPath, assetName, subAssetNames, textures =>
            {
                if (succeeded != null)
                {
                    if (textures == null)
                    {
                        succeeded(null);
                    }
                    else
                    {
                        succeeded(textures);
                    }
                }
            }, name =>
            {
                if (succeeded != null)
                {
                    succeeded(null);
                }
            });
        }

        /// <summary>
        /// Ids below 1 map to white under the full texture asset name. Other ids become lowercased
        /// base names; names already in ResourceManager's cache are taken from there, and the rest
        /// are loaded from the list bundle in one synchronous pass. Missing names are cached and
        /// returned as white, so later calls do not reload them. Example: ids [0, 5], with 5
        /// uncached and absent → both keys map to white, and 5's name is cached as white.
        /// </summary>
        public void LoadSubAssetTextureResourceCache(ResourceManager.TextureNamesType type, string assetPath, string assetName, List<int> imageIds, Action<Dictionary<string, Texture2D>> succeeded)
        {
            var textures = new Dictionary<string, Texture2D>();
            var subAssetNames = new List<string>();
            var loadSubAssetNames = new List<string>();

            foreach (int imageId in imageIds)
            {
                // Keys differ by case: ids below 1 use the asset name as ResourceManager returns
                // it, and other ids use the lowercased name without extension.
                if (imageId < 1)
                {
                    string key = rm.GetTextureAssetName(type, imageId);
                    if (!textures.ContainsKey(key))
                    {
                        textures.Add(key, Texture2D.whiteTexture);
                    }
                    continue;
                }
                subAssetNames.Add(Path.GetFileNameWithoutExtension(rm.GetTextureAssetName(type, imageId)).ToLower());
            }

            foreach (string subAssetName in subAssetNames)
            {
                if (rm.IsDownLoadResourceCache(subAssetName))
                {
                    // A repeated id keeps a single entry under its name.
                    textures[subAssetName] = rm.GetDownLoadResourceCache(subAssetName);
                }
                else
                {
                    loadSubAssetNames.Add(subAssetName);
                }
            }

            // If assetName is empty, LoadSubAssetTexture returns without calling back, and
            // succeeded is never called.
            LoadSubAssetTexture(assetPath, assetName, loadSubAssetNames, (loadedTextures) =>
            {
                if (loadedTextures != null)
                {
                    foreach (KeyValuePair<string, Texture2D> kvp in loadedTextures)
                    {
                        // A name already in the result keeps its first value. A loaded entry whose
                        // texture is null is cached as null but returned as white.
                        if (!textures.ContainsKey(kvp.Key))
                        {
                            rm.AddDownLoadResourceCache(kvp.Key, kvp.Value);
                            textures.Add(kvp.Key, (kvp.Value != null) ? kvp.Value : Texture2D.whiteTexture);
                            // Removing the name keeps the white fallback below from being cached
                            // for it.
                            loadSubAssetNames.RemoveAll(x => x == kvp.Key);
                        }
                    }
                }

                // Only names that are still unanswered get the white texture, both in the cache
                // and in the result.
                foreach (string name in loadSubAssetNames)
                {
                    if (!textures.ContainsKey(name))
                    {
                        rm.AddDownLoadResourceCache(name, Texture2D.whiteTexture);
                        textures.Add(name, Texture2D.whiteTexture);
                    }
                }

                if (succeeded != null)
                {
                    succeeded(textures);
                }
            });
        }

        /// <summary>
        /// Uncached variant: every id, including ids below 1, is looked up in the bundle. A failure
        /// yields an empty dictionary rather than null.
        /// </summary>
        public void LoadSubAssetTextureResource(ResourceManager.TextureNamesType type, string assetPath, string assetName, List<int> imageIds, Action<Dictionary<string, Texture2D>> succeeded)
        {
            var subAssetNames = new List<string>();

            foreach (int imageId in imageIds)
            {
                subAssetNames.Add(Path.GetFileNameWithoutExtension(rm.GetTextureAssetName(type, imageId)).ToLower());
            }

            LoadSubAssetTexture(assetPath, assetName, subAssetNames, (textures) =>
            {
                if (textures != null)
                {
                    if (succeeded != null)
                    {
                        succeeded.Invoke(textures);
                    }
                }
                else
                {
                    if (succeeded != null)
                    {
                        succeeded(new Dictionary<string, Texture2D>());
                    }
                }
            });
        }

        /// <summary>
        /// Cached, retrying sub-asset prefab load; isKeep is passed through to the bundle
        /// reference.
        /// </summary>
        public IEnumerator LoadSubAssetPrefabResourceCacheCoroutine(string assetPath, string assetName, string subAssetName, bool isKeep, Action<GameObject> succeeded)
        {
            yield return StartCoroutine(LoadObfuscatedSubAssetPrefabCoroutine(assetPath, assetName, subAssetName, true, isKeep, true, (prefab) =>
            {
                if (succeeded != null)
                {
                    succeeded.Invoke(prefab);
                }
            }));
        }

        private void LoadSubAssetPrefab(string assetPath, string assetName, List<string> subAssetNames, Action<Dictionary<string, GameObject>> succeeded)
        {
            if (string.IsNullOrEmpty(assetName))
            {
                return;
            }

            DirectLoadObfuscatedSubAssetPrefab(assetPath, assetName, subAssetNames, prefabs =>
            {
                if (succeeded != null)
                {
                    if (prefabs == null)
                    {
                        succeeded(null);
                    }
                    else
                    {
                        succeeded(prefabs);
                    }
                }
            }, name =>
            {
                if (succeeded != null)
                {
                    succeeded(null);
                }
            });
        }

        /// <summary>
        /// Every requested name appears in the result: loaded prefabs under their lowercased base
        /// name, and names that failed or are absent mapped to null. Nothing is cached, and the
        /// names reach the bundle lookup already lowercased.
        /// </summary>
        public void LoadSubAssetPrefabResource(string assetPath, string assetName, List<string> prefabNames, Action<Dictionary<string, GameObject>> succeeded)
        {
            var prefabs = new Dictionary<string, GameObject>();
            var subAssetNames = new List<string>();
            var loadSubAssetNames = new List<string>();

            foreach (string prefabName in prefabNames)
            {
                subAssetNames.Add(Path.GetFileNameWithoutExtension(prefabName).ToLower());
            }

            foreach (string subAssetName in subAssetNames)
            {
                loadSubAssetNames.Add(subAssetName);
            }

            // loadSubAssetNames is a separate copy, so entries can be removed from it in the
            // callback while subAssetNames stays intact.
            LoadSubAssetPrefab(assetPath, assetName, loadSubAssetNames, (loadedPrefabs) =>
            {
                if (loadedPrefabs != null)
                {
                    foreach (KeyValuePair<string, GameObject> kvp in loadedPrefabs)
                    {
                        if (!prefabs.ContainsKey(kvp.Key))
                        {
                            prefabs.Add(kvp.Key, kvp.Value);
                            loadSubAssetNames.RemoveAll(x => x == kvp.Key);
                        }
                    }
                }

                // Whatever is left was not found or the load failed; it is added as null so the
                // key still exists.
                foreach (string name in loadSubAssetNames)
                {
                    if (!prefabs.ContainsKey(name))
                    {
                        prefabs.Add(name, null);
                    }
                }

                if (succeeded != null)
                {
                    succeeded(prefabs);
                }
            });
        }

        /// <summary>
        /// Ids below 1 give white without loading. Otherwise the card's lowercased path and base
        /// name go through the path-keyed cache loader, which appends '.png' to the base name.
        /// </summary>
        public IEnumerator LoadUnitCardTextureCoroutine(int imageId, Action<Texture2D> succeeded)
        {
            if (imageId < 1)
            {
                if (succeeded != null)
                {
                    succeeded(Texture2D.whiteTexture);
                }
                yield break;
            }

            string assetPath = rm.GetTextureAssetName(ResourceManager.TextureNamesType.Card, imageId).ToLower();
            string assetName = Path.GetFileNameWithoutExtension(assetPath).ToLower();

            yield return StartCoroutine(LoadTextureResourceCacheCoroutine(assetPath, assetName, succeeded));
        }

        /// <summary>
        /// Ids below 1 give null. The load has no failure callback and retries until it succeeds,
        /// and the JSON is parsed into TtPCard, with null after a parse exception.
        /// </summary>
        public IEnumerator LoadUnitCardTtPCardCoroutine(int imageId, Action<TtPCard> succeeded)
        {
            if (imageId < 1)
            {
                if (succeeded != null)
                {
                    succeeded.Invoke(null);
                }
                yield break;
            }

            // Example: imageId 7 → 'ttp/ttpcardbin/ttpcard_00007.bytes', asset name
            // 'ttpcard_00007'. D5 pads to five digits; a larger id simply uses more digits.
            string assetPath = string.Format("TtP/TtPCardBin/{0}{1:D5}.bytes", "TtPCard_", imageId).ToLower();
            string assetName = Path.GetFileNameWithoutExtension(assetPath).ToLower();

            yield return StartCoroutine(LoadObfuscatedTextCoroutine(assetPath, assetName, true, false, true, (json) =>
            {
                if (succeeded != null)
                {
                    TtPCard ttpData = null;
                    try
                    {
                        ttpData = json.JsonToObject<TtPCard>();
                    }
                    catch (Exception)
                    {
                        ttpData = null;
                    }
                    finally
                    {
                        succeeded(ttpData);
                    }
                }
            }, null));
        }

        /// <summary>
        /// The result is looked up by the name exactly as given, which is how the list version keys
        /// it. succeeded is called without a null check, so it must be supplied.
        /// </summary>
        public IEnumerator LoadTtPPrefabCoroutine(string prefabName, Action<GameObject> succeeded)
        {
            var list = new List<string>();
            list.Add(prefabName);
            yield return StartCoroutine(LoadTtPPrefabCoroutine(list, prefabs =>
            {
                GameObject asset = null;
                if (prefabs != null)
                {
                    prefabs.TryGetValue(prefabName, out asset);
                }
                succeeded(asset);
            }));
        }

        /// <summary>
        /// Loads the names one after another from the TtP prefab bundle, which is kept referenced
        /// (isKeep true). Loaded prefabs are keyed by the caller's original name; failures are
        /// absent rather than null. A name repeated in the list makes Add throw.
        /// </summary>
        public IEnumerator LoadTtPPrefabCoroutine(List<string> prefabNames, Action<Dictionary<string, GameObject>> succeeded)
        {
            string assetPath = "ttp/ttpprefabbin/ttpprefabbin";
            string assetName = "ttpprefabbin";
            var prefabs = new Dictionary<string, GameObject>();
            foreach (var prefabName in prefabNames)
            {
                string subAssetName = Path.GetFileNameWithoutExtension(prefabName).ToLower();

                bool isWait = true;
                // isWait is cleared by the callback, whether or not the prefab is null.
                yield return StartCoroutine(LoadSubAssetPrefabResourceCacheCoroutine(assetPath, assetName, subAssetName, true, (prefab) =>
                {
                    if (prefab != null)
                    {
                        prefabs.Add(prefabName, prefab);
                    }
                    isWait = false;
                }));

                // Adds one more frame only if the inner load ended without calling back.
                if (isWait)
                {
                    yield return null;
                }
            }

            if (succeeded != null)
            {
                succeeded.Invoke(prefabs);
            }
        }

        /// <summary>
        /// Looks the result up by the lowercased base name, which is how LoadSubAssetPrefabResource
        /// keys it: 'Foo.prefab' → 'foo'.
        /// </summary>
        public void LoadTtPPrefab(string prefabName, Action<GameObject> succeeded)
        {
            var list = new List<string>();
            list.Add(prefabName);
            LoadTtPPrefab(list, prefabs =>
            {
                GameObject asset = null;
                if (prefabs != null)
                {
                    string prefix = Path.GetFileNameWithoutExtension(prefabName).ToLower();
                    prefabs.TryGetValue(prefix, out asset);
                }
                succeeded(asset);
            });
        }

        /// <summary>
        /// Synchronous and cache-only; the result always has one key per name, with null for any
        /// that could not be loaded.
        /// </summary>
        public void LoadTtPPrefab(List<string> prefabNames, Action<Dictionary<string, GameObject>> succeeded)
        {
            string assetPath = "ttp/ttpprefabbin/ttpprefabbin";
            string assetName = "ttpprefabbin";

            LoadSubAssetPrefabResource(assetPath, assetName, prefabNames, (prefabs) =>
            {
                if (succeeded != null)
                {
                    succeeded.Invoke(prefabs);
                }
            });
        }

        /// <summary>
        /// isKeep true stops the shared TtP texture bundle from being unloaded when its count
        /// reaches zero; only UnloadNonReferencedAssetBundle removes it.
        /// </summary>
        public IEnumerator LoadTtPTextureCoroutine(string textureName, Action<Texture2D> succeeded)
        {
            string subAssetName = Path.GetFileNameWithoutExtension(textureName).ToLower();
            string assetPath = "ttp/ttptexturebin/ttptexturebin";
            string assetName = "ttptexturebin";

            yield return StartCoroutine(LoadObfuscatedSubAssetTextureCoroutine(assetPath, assetName, subAssetName, true, true, true, (texture) =>
            {
                if (succeeded != null)
                {
                    succeeded.Invoke(texture);
                }
            }));
        }

        /// <summary>
        /// Looks the result up by the lowercased base name. A failed load gives a null dictionary,
        /// and the texture is then null.
        /// </summary>
        public void LoadTtPTexture(string textureName, Action<Texture2D> succeeded)
        {
            var list = new List<string>();
            list.Add(textureName);
            LoadTtPTexture(list, textures =>
            {
                Texture2D asset = null;
                if (textures != null)
                {
                    string prefix = Path.GetFileNameWithoutExtension(textureName).ToLower();
                    textures.TryGetValue(prefix, out asset);
                }
                succeeded(asset);
            });
        }

        /// <summary>
        /// Names are lowercased base names. Textures that are not found map to null, and a complete
        /// failure passes null on.
        /// </summary>
        public void LoadTtPTexture(List<string> textureNames, Action<Dictionary<string, Texture2D>> succeeded)
        {
            string assetPath = "ttp/ttptexturebin/ttptexturebin";
            string assetName = "ttptexturebin";
            var subAssetNames = new List<string>();
            foreach (string textureName in textureNames)
            {
                subAssetNames.Add(Path.GetFileNameWithoutExtension(textureName).ToLower());
            }

            LoadSubAssetTexture(assetPath, assetName, subAssetNames, (textures) =>
            {
                if (succeeded != null)
                {
                    succeeded.Invoke(textures);
                }
            });
        }

        /// <summary>
        /// Ids below 1 give white. Otherwise a sub-asset from the fixed icon list bundle, cached
        /// per type and id.
        /// </summary>
        public IEnumerator LoadUnitIconTextureCoroutine(int imageId, bool isKeep, Action<Texture2D> succeeded)
        {
            if (imageId < 1)
            {
                if (succeeded != null)
                {
                    succeeded(Texture2D.whiteTexture);
                }
                yield break;
            }

            string assetPath = "iconlist/iconlist"; // 決め打ち
            string assetName = "iconlist"; // 決め打ち
            yield return StartCoroutine(LoadSubAssetTextureResourceCacheCoroutine(ResourceManager.TextureNamesType.Icon, assetPath, assetName, imageId, isKeep, succeeded));
        }

        /// <summary>
        /// Single-id wrapper around the list version, so the result is a dictionary keyed by
        /// sub-asset name.
        /// </summary>
        public void LoadUnitIconTexture(int imageId, Action<Dictionary<string, Texture2D>> succeeded)
        {
            var list = new List<int>();
            list.Add(imageId);
            LoadUnitIconTexture(list, succeeded);
        }

        /// <summary>
        /// Missing icons and ids below 1 come back as the white texture, and loaded icons are
        /// memoised in ResourceManager.
        /// </summary>
        public void LoadUnitIconTexture(List<int> imageIds, Action<Dictionary<string, Texture2D>> succeeded)
        {
            string assetPath = "iconlist/iconlist"; // 決め打ち
            string assetName = "iconlist"; // 決め打ち
            LoadSubAssetTextureResourceCache(ResourceManager.TextureNamesType.Icon, assetPath, assetName, imageIds, (textures) =>
            {
                if (succeeded != null)
                {
                    succeeded.Invoke(textures);
                }
            });
        }

        /// <summary>
        /// Same scheme as the icon loader, with the thumbnail list bundle.
        /// </summary>
        public IEnumerator LoadUnitThumbnailTextureCoroutine(int imageId, bool isKeep, Action<Texture2D> succeeded)
        {
            if (imageId < 1)
            {
                if (succeeded != null)
                {
                    succeeded(Texture2D.whiteTexture);
                }
                yield break;
            }

            string assetPath = "thumbnaillist/thumbnaillist";
            string assetName = "thumbnaillist"; // 決め打ち
            yield return StartCoroutine(LoadSubAssetTextureResourceCacheCoroutine(ResourceManager.TextureNamesType.Thumbnail, assetPath, assetName, imageId, isKeep, succeeded));
        }

        public void LoadUnitThumbnailTexture(int imageId, Action<Dictionary<string, Texture2D>> succeeded)
        {
            var list = new List<int>();
            list.Add(imageId);
            LoadUnitThumbnailTexture(list, succeeded);
        }

        /// <summary>
        /// Same as the icon list loader, with the thumbnail list bundle.
        /// </summary>
        public void LoadUnitThumbnailTexture(List<int> imageIds, Action<Dictionary<string, Texture2D>> succeeded)
        {
            string assetPath = "thumbnaillist/thumbnaillist";
            string assetName = "thumbnaillist"; // 決め打ち
            LoadSubAssetTextureResourceCache(ResourceManager.TextureNamesType.Thumbnail, assetPath, assetName, imageIds, (textures) =>
            {
                if (succeeded != null)
                {
                    succeeded.Invoke(textures);
                }
            });
        }

        /// <summary>
        /// Same scheme again, with the gaiden stage-banner list bundle.
        /// </summary>
        public IEnumerator LoadStageBannerGaidenTextureCoroutine(int imageId, bool isKeep, Action<Texture2D> succeeded)
        {
            if (imageId < 1)
            {
                if (succeeded != null)
                {
                    succeeded(Texture2D.whiteTexture);
                }
                yield break;
            }

            string assetPath = "stagebannergaidenlist/stagebannergaidenlist";
            string assetName = "stagebannergaidenlist"; // 決め打ち
            yield return StartCoroutine(LoadSubAssetTextureResourceCacheCoroutine(ResourceManager.TextureNamesType.StageBannerGaiden, assetPath, assetName, imageId, isKeep, succeeded));
        }

        public void LoadStageBannerGaidenTexture(int imageId, Action<Dictionary<string, Texture2D>> succeeded)
        {
            var list = new List<int>();
            list.Add(imageId);
            LoadStageBannerGaidenTexture(list, succeeded);
        }

        /// <summary>
        /// List loader for the banner bundle; ids below 1 and missing banners are white.
        /// </summary>
        public void LoadStageBannerGaidenTexture(List<int> imageIds, Action<Dictionary<string, Texture2D>> succeeded)
        {
            string assetPath = "stagebannergaidenlist/stagebannergaidenlist";
            string assetName = "stagebannergaidenlist"; // 決め打ち
            LoadSubAssetTextureResourceCache(ResourceManager.TextureNamesType.StageBannerGaiden, assetPath, assetName, imageIds, (textures) =>
            {
                if (succeeded != null)
                {
                    succeeded.Invoke(textures);
                }
            });
        }

        /// <summary>
        /// No id check here: any id is resolved through ResourceManager and loaded through the
        /// path-keyed cache.
        /// </summary>
        public IEnumerator LoadUnitGashaBgTextureCoroutine(int imageId, Action<Texture2D> succeeded)
        {
            string assetPath = rm.GetTextureAssetName(ResourceManager.TextureNamesType.UnitGashaBg, imageId).ToLower();
            string assetName = Path.GetFileNameWithoutExtension(assetPath).ToLower();

            yield return StartCoroutine(LoadTextureResourceCacheCoroutine(assetPath, assetName, succeeded));
        }

        /// <summary>
        /// Goes through LoadTextureCoroutine directly, so this overload does not use the download
        /// cache.
        /// </summary>
        public IEnumerator LoadMapObjTextureCoroutine(int mapObjImageId, Action<Texture2D> succeeded)
        {
            string assetPath = rm.GetTextureAssetName(ResourceManager.TextureNamesType.MapObj, mapObjImageId).ToLower();
            string assetName = Path.GetFileNameWithoutExtension(assetPath).ToLower();
            // The base name never keeps its extension, so '.png' is always added back before the
            // load.
            if (!assetName.Contains(".png"))
            {
                assetName += ".png";
            }

            yield return StartCoroutine(LoadTextureCoroutine(assetPath, assetName, succeeded));
        }

        /// <summary>
        /// Loads only if ResourceManager does not already hold the texture for this id. succeeded
        /// runs only after a non-null load, so it is not called when the texture was already
        /// present.
        /// </summary>
        public IEnumerator LoadMapObjTextureCoroutine(int mapObjImageId, Action succeeded)
        {
            if (!rm.IsLoadedMapObjTexture(mapObjImageId))
            {
                yield return StartCoroutine(LoadMapObjTextureCoroutine(mapObjImageId, texture =>
                {
                    if (texture != null)
                    {
                        rm.AddMapObjTexture(mapObjImageId, texture);

                        if (succeeded != null)
                        {
                            succeeded();
                        }
                    }
                }));
            }
        }

        /// <summary>
        /// The path is resolved from the name before '.png' is appended; both are lowercased when
        /// handed on.
        /// </summary>
        public IEnumerator LoadStoryEditorTextureCoroutine(string assetName, Action<Texture2D> succeeded)
        {
            string assetPath = rm.GetTextureAssetName(assetName);

            if (!assetName.Contains(".png"))
            {
                assetName += ".png";
            }

            yield return StartCoroutine(LoadStoryTextureCoroutine(assetPath.ToLower(), assetName.ToLower(), succeeded));
        }

        /// <summary>
        /// The base name is taken before lowercasing; LoadStoryTextureCoroutine receives both
        /// lowercased.
        /// </summary>
        public IEnumerator LoadStoryEditorTextureCoroutine(ResourceManager.TextureNamesType type, int imageId, Action<Texture2D> succeeded)
        {
            string assetPath = rm.GetTextureAssetName(type, imageId);
            string assetName = Path.GetFileNameWithoutExtension(assetPath);

            if (!assetName.Contains(".png"))
            {
                assetName += ".png";
            }

            yield return StartCoroutine(LoadStoryTextureCoroutine(assetPath.ToLower(), assetName.ToLower(), succeeded));
        }

        /// <summary>
        /// Path-keyed cache first, then a normal texture load whose result, null included, is
        /// stored under the path.
        /// </summary>
        public IEnumerator LoadStoryTextureCoroutine(string assetPath, string assetName, Action<Texture2D> succeeded)
        {
            string path = assetPath.ToLower();
            string name = assetName.ToLower();

            // The cache is used only when there is a callback to receive the texture.
            if (rm.IsDownLoadResourceCache(path) && succeeded != null)
            {
                succeeded(rm.GetDownLoadResourceCache(path));
                yield break;
            }

            if (!name.Contains(".png"))
            {
                name += ".png";
            }

            // A name that is only '.png', for example from an empty name, gives white without
            // loading.
            if (name.Equals(".png"))
            {
                succeeded(Texture2D.whiteTexture);
                yield break;
            }

            yield return StartCoroutine(LoadTextureCoroutine(path, name, (texture) =>
            {
                // The texture is cached even when it is null, so a later call returns that cached
                // null.
                rm.AddDownLoadResourceCache(path, texture);
                if (succeeded != null)
                {
                    succeeded(texture);
                }
            }));
        }

        /// <summary>
        /// Example: story_id 15 → path 'story/mission_story_15.prefab', name
        /// 'mission_story_15.prefab'. The prefab's Transform is passed on; with no failure callback
        /// and retry on, it repeats until the prefab loads.
        /// </summary>
        public IEnumerator LoadObfuscatedStoryCoroutine(uint story_id, Action<Transform> succeeded)
        {
            string assetPath = string.Format("story/mission_story_{0}.prefab", story_id);
            string assetName = string.Format("mission_story_{0}.prefab", story_id);

            yield return StartCoroutine(LoadObfuscatedTransformCoroutine(assetPath, assetName, true, false, true, (trans) =>
            {
                if (succeeded != null)
                {
                    succeeded(trans);
                }
            }, null));
        }

        /// <summary>
        /// Ids below 1 give white; other ids load with the cache shortcut off.
        /// </summary>
        public IEnumerator LoadHomeHelpTextureCoroutine(int imageId, Action<Texture2D> succeeded)
        {
            if (imageId < 1)
            {
                if (succeeded != null)
                {
                    succeeded(Texture2D.whiteTexture);
                }
                yield break;
            }

            string path = rm.GetTextureAssetName(ResourceManager.TextureNamesType.HomeHelp, imageId).ToLower();
            string name = Path.GetFileNameWithoutExtension(path).ToLower();

            yield return StartCoroutine(LoadTextureNoCacheCoroutine(path, name, succeeded));
        }

        /// <summary>
        /// ヘルプ画像を取得
        /// LoadHomeHelpTextureCoroutineでImageIdごと取得しすぎてメモリの圧迫
        /// </summary>
        /// <param name="succeeded"></param>
        /// <returns></returns>
        public IEnumerator LoadAllHelpTextures(Action succeeded)
        {
            // Loads the help images one at a time, skipping names ResourceManager already holds,
            // and waits for each callback before starting the next, so only one is in flight.
            // Results are stored under the base file name, and succeeded runs after the whole
            // list.
            List<int> imageIds = rm.GetTextureIds(ResourceManager.TextureNamesType.HomeHelp);

            foreach (int imageId in imageIds)
            {
                string path = rm.GetTextureAssetName(ResourceManager.TextureNamesType.HomeHelp, imageId);
                string name = Path.GetFileNameWithoutExtension(path);

                // The name used here is not lowercased, so it must match how ResourceManager
                // stores it.
                if (rm.ContainsHelpTexture(name))
                {
                    continue;
                }

                // The callback can run on the same frame; the loop then ends before the first
                // yield.
                bool isDone = false;
                // 決め打ちで画像を取得
                StartCoroutine(LoadHomeHelpTextureCoroutine(imageId, texture =>
                {
                    rm.SetHelpTexture(name, texture);

                    isDone = true;
                }));

                // Polled once per frame until the started load reports back.
                while (!isDone)
                {
                    yield return null;
                }
            }

            if (succeeded != null)
            {
                succeeded();
            }
        }

        /// <summary>
        /// Same as the help texture loader, for description images.
        /// </summary>
        public IEnumerator LoadDescriptionTextureCoroutine(int imageId, Action<Texture2D> succeeded)
        {
            if (imageId < 1)
            {
                if (succeeded != null)
                {
                    succeeded(Texture2D.whiteTexture);
                }
                yield break;
            }

            string path = rm.GetTextureAssetName(ResourceManager.TextureNamesType.Description, imageId).ToLower();
            string name = Path.GetFileNameWithoutExtension(path).ToLower();

            yield return StartCoroutine(LoadTextureNoCacheCoroutine(path, name, succeeded));
        }

        /// <summary>
        /// 記念パスポートの説明画像を取得
        /// </summary>
        /// <param name="succeeded"></param>
        /// <returns></returns>
        public IEnumerator LoadAllDescriptionTextures(Action succeeded)
        {
            // Same one-at-a-time loop as the help images, stored through SetDescriptionTexture.
            List<int> imageIds = rm.GetTextureIds(ResourceManager.TextureNamesType.Description);

            foreach (int imageId in imageIds)
            {
                string path = rm.GetTextureAssetName(ResourceManager.TextureNamesType.Description, imageId);
                string name = Path.GetFileNameWithoutExtension(path);

                if (rm.ContainsDescriptionTexture(name))
                {
                    continue;
                }

                bool isDone = false;
                // 決め打ちで画像を取得
                StartCoroutine(LoadDescriptionTextureCoroutine(imageId, texture =>
                {
                    rm.SetDescriptionTexture(name, texture);

                    isDone = true;
                }));

                while (!isDone)
                {
                    yield return null;
                }
            }

            if (succeeded != null)
            {
                succeeded();
            }
        }

        /// <summary>
        /// Same as the help texture loader, for achievement images.
        /// </summary>
        public IEnumerator LoadAchievementsTextureCoroutine(int imageId, Action<Texture2D> succeeded)
        {
            if (imageId < 1)
            {
                if (succeeded != null)
                {
                    succeeded(Texture2D.whiteTexture);
                }
                yield break;
            }

            string path = rm.GetTextureAssetName(ResourceManager.TextureNamesType.AchievementsTextures, imageId).ToLower();
            string name = Path.GetFileNameWithoutExtension(path).ToLower();

            yield return StartCoroutine(LoadTextureNoCacheCoroutine(path, name, succeeded));
        }

        /// <summary>
        /// 称号達成画面の説明画像を取得
        /// </summary>
        /// <param name="succeeded"></param>
        /// <returns></returns>
        public IEnumerator LoadAllAchievementsTextures(Action succeeded)
        {
            // Same one-at-a-time loop, stored through SetAchievementsTexture.
            List<int> imageIds = rm.GetTextureIds(ResourceManager.TextureNamesType.AchievementsTextures);

            foreach (int imageId in imageIds)
            {
                string path = rm.GetTextureAssetName(ResourceManager.TextureNamesType.AchievementsTextures, imageId);
                string name = Path.GetFileNameWithoutExtension(path);

                if (rm.ContainsAchievementsTexture(name))
                {
                    continue;
                }

                bool isDone = false;
                // 決め打ちで画像を取得
                StartCoroutine(LoadAchievementsTextureCoroutine(imageId, texture =>
                {
                    rm.SetAchievementsTexture(name, texture);

                    isDone = true;
                }));

                while (!isDone)
                {
                    yield return null;
                }
            }

            if (succeeded != null)
            {
                succeeded();
            }
        }

        /// <summary>
        /// Casts the enum to its integer image id.
        /// </summary>
        public IEnumerator LoadCommonTextureCoroutine(ABR.TextureId textureId, Action<Texture2D> succeeded, bool isCache = true)
        {
            return LoadCommonTextureCoroutine((int)textureId, succeeded, isCache);
        }

        /// <summary>
        /// Resolves path and name first. An id below 1 or an empty path gives white; otherwise the
        /// cached or uncached texture loader runs, depending on isCache.
        /// </summary>
        public IEnumerator LoadCommonTextureCoroutine(int imageId, Action<Texture2D> succeeded, bool isCache = true)
        {
            string path = rm.GetTextureAssetName(ResourceManager.TextureNamesType.CommonTextures, imageId).ToLower();
            string name = Path.GetFileNameWithoutExtension(path).ToLower();

            // Checked after the lookup, so ResourceManager is asked for the name even for ids
            // below 1.
            if (imageId < 1 || string.IsNullOrEmpty(path))
            {
                if (succeeded != null)
                {
                    succeeded(Texture2D.whiteTexture);
                }
                yield break;
            }

            if (isCache)
            {
                yield return StartCoroutine(LoadTextureResourceCacheCoroutine(path, name, succeeded));
            }
            else
            {
                yield return StartCoroutine(LoadTextureNoCacheCoroutine(path, name, succeeded));
            }
        }

        /// <summary>
        /// Synchronous, cache-only counterpart: white for invalid ids and for textures that cannot
        /// be loaded.
        /// </summary>
        public void LoadCommonTexture(int imageId, Action<Texture2D> succeeded)
        {
            string path = rm.GetTextureAssetName(ResourceManager.TextureNamesType.CommonTextures, imageId).ToLower();
            string name = Path.GetFileNameWithoutExtension(path).ToLower();

            if (imageId < 1 || string.IsNullOrEmpty(path))
            {
                if (succeeded != null)
                {
                    succeeded(Texture2D.whiteTexture);
                }
                return;
            }

            LoadTextureResource(path, name, succeeded);
        }

        /// <summary>
        /// One shared material per image id. An existing entry gains a reference and is returned at
        /// once; otherwise the texture is loaded and a material is made. Callers release by type
        /// with UnloadCommonTextureMaterial, which drops the material whatever its count.
        /// </summary>
        public IEnumerator LoadCommonTextureMaterialCoroutine(CommonTextureType type, int imageId, Action<Material> succeeded)
        {
            ReferencedMaterial material;
            commonTextureMaterials.TryGetValue(imageId, out material);

            // Entries are looked up by id only; type is used only when the entry is first created.
            if (material != null)
            {
                material.referencedCount += 1;

                if (succeeded != null)
                {
                    succeeded(material.material);
                }
                yield break;
            }

            // Runs with the cache on, so the texture also ends up in ResourceManager's download
            // cache.
            yield return StartCoroutine(LoadCommonTextureCoroutine(imageId, texture =>
            {
                // A white or null texture still gets a material. A request that finishes after
                // another one for the same id shares the material already stored.
                ReferencedMaterial existing;
                if (commonTextureMaterials.TryGetValue(imageId, out existing) && existing != null)
                {
                    existing.referencedCount += 1;
                    material = existing;
                }
                else
                {
                    material = new ReferencedMaterial(type, texture);
                    commonTextureMaterials[imageId] = material;
                }

                if (succeeded != null)
                {
                    succeeded(material.material);
                }
            }, true));
        }

        /// <summary>
        /// Destroys every material of the type, whatever its reference count, then removes those
        /// entries. Removal happens after the loop because the dictionary cannot change while it is
        /// enumerated.
        /// </summary>
        public void UnloadCommonTextureMaterial(CommonTextureType type)
        {
            var unloadImageIds = new List<int>();

            foreach (KeyValuePair<int, ReferencedMaterial> kvp in commonTextureMaterials)
            {
                if (kvp.Value.type == type)
                {
                    // Entries whose count is already 0 return false and stay in the dictionary.
                    if (kvp.Value.UnloadImmediate())
                    {
                        unloadImageIds.Add(kvp.Key);
                    }
                }
            }

            foreach (int imageId in unloadImageIds)
            {
                commonTextureMaterials.Remove(imageId);
            }
        }

        /// <summary>
        /// Removes the entry by id without destroying its material or checking its count; a missing
        /// id is ignored.
        /// </summary>
        public void UnloadCommonTextureMaterial(int imageId)
        {
            if (commonTextureMaterials.ContainsKey(imageId))
            {
                commonTextureMaterials.Remove(imageId);
            }
        }

        /// <summary>
        /// Clears the UITexture's material and texture before destroying the object.
        /// </summary>
        public void DestroyTextureObject(Transform transform)
        {
            var uiTexture = transform.gameObject.GetComponent<UITexture>();
            if (uiTexture != null)
            {
                uiTexture.material = null;
                uiTexture.mainTexture = null;
            }
            // Detaching takes the object out of the hierarchy at once, since Destroy only takes
            // effect at the end of the frame.
            transform.parent = null;
            Destroy(transform.gameObject);
        }

        /// <summary>
        /// Loads seven materials with ids 1801 to 1807, in id order, because each load is awaited
        /// before the next starts.
        /// </summary>
        public IEnumerator LoadGashaDetailTexture(Net.GashaFriendData friendGashaData, Action<Material[]> succeeded)
        {
            var materials = new List<Material>();

            for (int no = 0; no < 7; no++)
            {
                int imageId = 1800;
                // '18' + '0' + (no + 1): no 0 → '1801', no 6 → '1807'.
                string imageName = string.Format("18{0}{1}", 0, no + 1);
                if (int.TryParse(imageName, out imageId))
                {
                    yield return StartCoroutine(LoadCommonTextureMaterialCoroutine(CommonTextureType.GashaDetail, imageId, material =>
                    {
                        materials.Add(material);
                    }));
                }
            }

            succeeded(materials.ToArray());
        }

        /// <summary>
        /// The id is '18' + gasha_rare_type + (no + 1): rare type 3 gives 1831–1837. A rare type
        /// with two digits gives a longer id, e.g. 12 → 18121.
        /// </summary>
        public IEnumerator LoadGashaDetailTexture(Net.GashaRareData rareGashaData, Action<Material[]> succeeded)
        {
            var materials = new List<Material>();

            for (int no = 0; no < 7; no++)
            {
                int imageId = 1800;
                string imageName = string.Format("18{0}{1}", rareGashaData.gasha_rare_type, no + 1);
                // 通常引くのイメージIdを準備します
                if (rareGashaData.gasha_rare_type == 2 && rareGashaData.once_consume_num < 1)
                {
                    // Type 2 with once_consume_num below 1 uses 5 instead, giving 1851–1857.
                    imageName = string.Format("18{0}{1}", 5, no + 1);
                }

                if (int.TryParse(imageName, out imageId))
                {
                    yield return StartCoroutine(LoadCommonTextureMaterialCoroutine(CommonTextureType.GashaDetail, imageId, material =>
                    {
                        materials.Add(material);
                    }));
                }
            }

            succeeded(materials.ToArray());
        }

        /// <summary>
        /// Tries ResourceManager's locally held UX texture first, and loads the bundle only when
        /// that returns null.
        /// </summary>
        public IEnumerator LoadCommonUXTextureCoroutine(string assetName, Action<Texture2D> succeeded)
        {
            if (!assetName.Contains(".png"))
            {
                assetName += ".png";
            }

            string assetPath = rm.GetCommonUXTextureAssetPath(assetName);

            // Looked up by the path resolved from the name, after '.png' has been appended.
            Texture2D texture = rm.LoadUXTexture(assetPath);
            if (texture != null)
            {
                if (succeeded != null)
                {
                    succeeded(texture);
                }
                yield break;
            }

            yield return StartCoroutine(LoadTextureCoroutine(assetPath, assetName, succeeded));
        }

        /// <summary>
        /// Local UX sprite first; otherwise a packed SSController load from the common UX folder.
        /// </summary>
        public IEnumerator LoadCommonUXSpriteCoroutine(string assetName, string subFolder, Action<SSController> succeeded)
        {
            if (!assetName.Contains(".prefab"))
            {
                assetName += ".prefab";
            }

            string assetPath = rm.GetCommonUXSpriteAssetPath(subFolder);

            SSController controller = rm.LoadUXSprite(assetPath);
            if (controller != null)
            {
                if (succeeded != null)
                {
                    succeeded(controller);
                }
                yield break;
            }

            yield return StartCoroutine(LoadObfuscatedSSControllerCoroutine(assetPath, assetName, true, false, true, succeeded));
        }

        /// <summary>
        /// Same as the common variant, but the path comes from the language-specific folder.
        /// </summary>
        public IEnumerator LoadLanguageUXSpriteCoroutine(string assetName, string subFolder, Action<SSController> succeeded)
        {
            if (!assetName.Contains(".prefab"))
            {
                assetName += ".prefab";
            }

            // Only the folder decides the path; assetName selects the entry inside the packed
            // bundle.
            string assetPath = rm.GetLanguageUXSpriteAssetPath(subFolder);

            SSController controller = rm.LoadUXSprite(assetPath);
            if (controller != null)
            {
                if (succeeded != null)
                {
                    succeeded(controller);
                }
                yield break;
            }

            yield return StartCoroutine(LoadObfuscatedSSControllerCoroutine(assetPath, assetName, true, false, true, succeeded));
        }

        /// <summary>
        /// Reads 'list.txt' from the packed folder bundle, then loads '&lt;line&gt;.prefab' from
        /// the same bundle for each line, in order. Missing controllers are skipped, and the
        /// in-memory bundle is dropped once the batch is done.
        /// </summary>
        public IEnumerator LoadPackingUXSpriteCoroutine(string subFolder, Action<SSController[]> succeeded)
        {
            string assetPath = rm.GetCommonUXSpriteAssetPath(subFolder);

            var result = new List<SSController>();

            string list = string.Empty;
            // A missing list leaves the text empty, so no prefabs are loaded and succeeded gets an
            // empty array.
            yield return StartCoroutine(ResourceLoadPackingCoroutine<TextAsset>(assetPath, "list.txt", string.Empty, true, false, true, (asset) =>
            {
                list = asset ? asset.text : string.Empty;
            }));

            // Splits on both '\n' and '\r' and drops empty entries, so 'a\r\nb\n' gives ['a',
            // 'b'].
            string[] fileNames = list.Split(new char[] { '\n', '\r' },
                System.StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < fileNames.Length; ++i)
            {
                string assetName = fileNames[i];
                // Each entry is renamed to its list line, without '.prefab'.
                yield return StartCoroutine(LoadObfuscatedSSControllerCoroutine(assetPath, assetName + ".prefab", true, false, true, (asset) =>
                {
                    if (!asset)
                    {
                        return;
                    }
                    asset.name = assetName;
                    result.Add(asset);
                }));
            }

            if (succeeded != null)
            {
                succeeded(result.ToArray());
            }

            // Runs after succeeded, releasing the bundle opened for this batch.
            DeleteMemoryCache(assetPath);
        }

        /// <summary>
        /// Loads every SSController in the folder bundle, then drops the bundle from the memory
        /// cache.
        /// </summary>
        public IEnumerator LoadAllCommonUXSpriteCoroutine(string subFolder, Action<SSController[]> succeeded)
        {
            string assetPath = rm.GetCommonUXSpriteAssetPath(subFolder);

            yield return StartCoroutine(ResourceLoadAllPackingCoroutine<SSController>(assetPath, true, false, true, succeeded));

            DeleteMemoryCache(assetPath);
        }

        /// <summary>
        /// The path is resolved from the name after '.png' is appended, and the texture is cached
        /// by that path.
        /// </summary>
        public IEnumerator LoadStringTextureCoroutine(string assetName, Action<Texture2D> succeeded)
        {
            if (!assetName.Contains(".png"))
            {
                assetName += ".png";
            }

            string assetPath = rm.GetStringTextureAssetPath(assetName);

            yield return StartCoroutine(LoadTextureResourceCacheCoroutine(assetPath, assetName, succeeded));
        }

        /// <summary>
        /// Parses the JSON as a list of season data; a parse exception gives null. succeeded runs
        /// from finally either way.
        /// </summary>
        public IEnumerator LoadLeagueSeasonDatasCoroutine(Action<List<RTPvPChampSeasonData>> succeeded, Action<string> failed)
        {
            string assetPath = RTPvPChampSeasonListAsset.GetResourcePath();
            string assetName = RTPvPChampSeasonListAsset.GetResourceName();

            yield return StartCoroutine(LoadObfuscatedTextCoroutine(assetPath, assetName, true, false, true, (json) =>
            {
                if (succeeded != null)
                {
                    List<RTPvPChampSeasonData> seasonDatas = null;

                    try
                    {
                        seasonDatas = json.JsonToObject<List<RTPvPChampSeasonData>>();
                    }
                    catch (Exception)
                    {
                        seasonDatas = null;
                    }
                    finally
                    {
                        succeeded(seasonDatas);
                    }
                }
            }, failed));
        }

        /// <summary>
        /// Same parse-and-report pattern, for a single LeagueParamData object.
        /// </summary>
        public IEnumerator LoadLeagueParamDataCoroutine(Action<LeagueParamData> succeeded, Action<string> failed)
        {
            // The bundle path is the bin directory joined directly to the bin name, with no
            // separator added.
            string assetPath = LeagueParamDataAsset.GetBinDirectory() + LeagueParamDataAsset.GetBinName();
            string assetName = LeagueParamDataAsset.GetBinName();

            yield return StartCoroutine(LoadObfuscatedTextCoroutine(assetPath, assetName, true, false, true, (json) =>
            {
                if (succeeded != null)
                {
                    LeagueParamData paramData = null;

                    try
                    {
                        paramData = json.JsonToObject<LeagueParamData>();
                    }
                    catch (Exception)
                    {
                        paramData = null;
                    }
                    finally
                    {
                        succeeded(paramData);
                    }
                }
            }, failed));
        }

        /// <summary>
        /// Same pattern, for the league list.
        /// </summary>
        public IEnumerator LoadLeagueLeagueDatas(Action<List<RTPvPChampLeagueListData>> succeeded, Action<string> failed)
        {
            string assetPath = RTPvPChampLeagueListAsset.GetResourcePath();
            string assetName = RTPvPChampLeagueListAsset.GetResourceName();

            yield return StartCoroutine(LoadObfuscatedTextCoroutine(assetPath, assetName, true, false, true, (json) =>
            {
                if (succeeded != null)
                {
                    List<RTPvPChampLeagueListData> leagueDatas = null;

                    try
                    {
                        leagueDatas = json.JsonToObject<List<RTPvPChampLeagueListData>>();
                    }
                    catch (Exception)
                    {
                        leagueDatas = null;
                    }
                    finally
                    {
                        succeeded(leagueDatas);
                    }
                }
            }, failed));
        }

        /// <summary>
        /// Same pattern, for the title list.
        /// </summary>
        public IEnumerator LoadLeagueTitleDatas(Action<List<RTPvPChampTitleData>> succeeded, Action<string> failed)
        {
            string assetPath = RTPvPChampTitleListAsset.GetResourcePath();
            string assetName = RTPvPChampTitleListAsset.GetResourceName();

            yield return StartCoroutine(LoadObfuscatedTextCoroutine(assetPath, assetName, true, false, true, (json) =>
            {
                if (succeeded != null)
                {
                    List<RTPvPChampTitleData> titleDatas = null;

                    try
                    {
                        titleDatas = json.JsonToObject<List<RTPvPChampTitleData>>();
                    }
                    catch (Exception)
                    {
                        titleDatas = null;
                    }
                    finally
                    {
                        succeeded(titleDatas);
                    }
                }
            }, failed));
        }

        /// <summary>
        /// Keeps the data of the last entry whose id equals cycleId. The result is null when none
        /// match or parsing throws.
        /// </summary>
        public IEnumerator LoadLeagueTitleRewardDatas(uint cycleId, Action<List<RTPvPChampTitleRewardData>> succeeded, Action<string> failed)
        {
            string assetPath = RTPvPChampTitleRewardAsset.GetAssetBinDir() + RTPvPChampTitleRewardAsset.GetAssetName();
            string assetName = RTPvPChampTitleRewardAsset.GetAssetName();

            yield return StartCoroutine(LoadObfuscatedTextCoroutine(assetPath, assetName, true, false, true, (json) =>
            {
                if (succeeded != null)
                {
                    List<RTPvPChampTitleRewardData> rewardDatas = null;

                    try
                    {
                        List<RTPvPChampTitleRewardAssetData> infos = json.JsonToObject<List<RTPvPChampTitleRewardAssetData>>();
                        // No break, so with duplicate ids the last match wins.
                        foreach (RTPvPChampTitleRewardAssetData info in infos)
                        {
                            if (info.id == cycleId)
                            {
                                rewardDatas = info.data;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        rewardDatas = null;
                    }
                    finally
                    {
                        succeeded(rewardDatas);
                    }
                }
            }, failed));
        }

        /// <summary>
        /// Takes the first combined entry whose rankingId equals cycleId. The result is null when
        /// none match, the JSON is null or parsing throws.
        /// </summary>
        public IEnumerator LoadLeagueRankingDatas(uint cycleId, Action<List<RTPvPChampRankingData>> succeeded, Action<string> failed)
        {
            string assetPath = RTPvPChampRankingListAsset.GetResourcePath();
            string assetName = RTPvPChampRankingListAsset.GetResourceName();

            yield return StartCoroutine(LoadObfuscatedTextCoroutine(assetPath, assetName, true, false, true, (json) =>
            {
                if (succeeded != null)
                {
                    List<RTPvPChampRankingData> rankingDatas = null;

                    try
                    {
                        List<RTPvPChampCombinedRankingData> combinedDatas = json.JsonToObject<List<RTPvPChampCombinedRankingData>>();
                        if (combinedDatas != null)
                        {
                            // FirstOrDefault stops at the first match, unlike the reward lookup
                            // above.
                            RTPvPChampCombinedRankingData combinedData = combinedDatas.FirstOrDefault(x => x.rankingId == cycleId);
                            if (combinedData != null)
                            {
                                rankingDatas = combinedData.rankingDatas;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        rankingDatas = null;
                    }
                    finally
                    {
                        succeeded(rankingDatas);
                    }
                }
            }, failed));
        }

        /// <summary>
        /// Looks for the season in the exact region, then the region-0 entry, then falls back to a
        /// new empty RTPvPChampItemInfo. A parse exception also gives an empty one, but JSON that
        /// parses to null gives null.
        /// </summary>
        public IEnumerator LoadLeagueItemData(uint seasonId, int region, Action<RTPvPChampItemInfo> succeeded, Action<string> failed)
        {
            string assetPath = RTPvPChampItemAsset.GetAssetBundlePath();
            string assetName = RTPvPChampItemAsset.GetFilePrefix();

            yield return StartCoroutine(LoadObfuscatedTextCoroutine(assetPath, assetName, true, false, true, (json) =>
            {
                if (succeeded != null)
                {
                    RTPvPChampItemInfo itemData = null;

                    try
                    {
                        List<RTPvPChampItemInfo> infos = json.JsonToObject<List<RTPvPChampItemInfo>>();
                        if (infos != null)
                        {
                            // Example: region 2 with entries only for regions 0 and 1 → the
                            // region-0 entry is used.
                            itemData = infos.FirstOrDefault(x => x.seasonId == seasonId && x.regionId == region);
                            if (itemData == null)
                            {
                                itemData = infos.FirstOrDefault(x => x.seasonId == seasonId && x.regionId == 0);
                                if (itemData == null)
                                {
                                    itemData = new RTPvPChampItemInfo();
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        itemData = new RTPvPChampItemInfo();
                    }
                    finally
                    {
                        succeeded(itemData);
                    }
                }
            }, failed));
        }

        /// <summary>
        /// Parses with JsonUtility instead of JsonToObject; a parse exception gives a new, empty
        /// InAppGameData.
        /// </summary>
        public IEnumerator LoadInAppGameData(Action<InAppGameData> succeeded, Action<string> failed)
        {
            string assetPath = InAppGameDataAsset.GetAssetBundlePath();
            string assetName = InAppGameDataAsset.GetAssetBundleName();
            yield return StartCoroutine(LoadObfuscatedTextCoroutine(assetPath, assetName, true, false, true, (json) =>
            {
                if (succeeded != null)
                {
                    InAppGameData inAppData = null;

                    try
                    {
                        // JsonUtility needs the type to be Unity-serialisable, and fields missing
                        // from the JSON keep their default values.
                        inAppData = JsonUtility.FromJson<InAppGameData>(json);
                    }
                    catch (Exception)
                    {
                        inAppData = new InAppGameData();
                    }
                    finally
                    {
                        succeeded(inAppData);
                    }
                }
            }, failed));
        }
    }
}
