/*
 * Sends a load to the typed coroutine chosen from substrings of the asset name. The tests run in a
 * fixed order: audio, text, SpriteStudio animation asset, texture, prefab, font. The first match
 * wins, so 'a.png.bytes' loads as text. Each branch waits for the typed load, renames the asset
 * and forwards it as UnityEngine.Object. A name that matches none of them ends the coroutine
 * without calling either callback.
 */
using System.Collections;
using System;
using UserCaching;
using UnityEngine;
using System.Collections.Generic;

namespace AssetBundleResource
{
    public partial class ABRManager : SingleObject<ABRManager>
    {
        /// <summary>
        /// The type comes from asset_name, but the loaded asset is renamed to asset_path as stored
        /// in the data, before lowercasing. A null asset is forwarded to succeeded without
        /// renaming.
        /// </summary>
        private IEnumerator DownloadAssetBundle(AssetBundleAssetData assetData, bool isCache, bool isKeep, bool isRetry, Action<UnityEngine.Object> succeeded = null, Action<string> failed = null)
        {
            // '.ogg', '.wav' or '.mp3' anywhere in the name selects AudioClip.
            if (IsTypeAudio(assetData.asset_name))
            {
                yield return StartCoroutine(ResourceLoadCoroutine<AudioClip>(assetData, isCache, isKeep, isRetry, (asset) =>
                {
                    if (asset != null)
                    {
                        asset.name = assetData.asset_path;
                    }
                    if (succeeded != null)
                    {
                        succeeded.Invoke(asset);
                    }
                }, (name) =>
                {
                    if (failed != null)
                    {
                        failed.Invoke(name);
                    }
                }));
                yield break;
            }
            // Reached only if the name is not audio: '.txt' or '.bytes' selects TextAsset.
            if (IsTypeText(assetData.asset_name))
            {
                yield return StartCoroutine(ResourceLoadCoroutine<TextAsset>(assetData, isCache, isKeep, isRetry, (asset) =>
                {
                    if (asset != null)
                    {
                        asset.name = assetData.asset_path;
                    }
                    if (succeeded != null)
                    {
                        succeeded.Invoke(asset);
                    }
                }, (name) =>
                {
                    if (failed != null)
                    {
                        failed.Invoke(name);
                    }
                }));
                yield break;
            }
            // '.asset' selects Script_SpriteStudio_AnimationReferenced.
            if (IsTypeAnimetion(assetData.asset_name))
            {
                yield return StartCoroutine(ResourceLoadCoroutine<Script_SpriteStudio_AnimationReferenced>(assetData, isCache, isKeep, isRetry, (asset) =>
                {
                    if (asset != null)
                    {
                        asset.name = assetData.asset_path;
                    }
                    if (succeeded != null)
                    {
                        succeeded.Invoke(asset);
                    }
                }, (name) =>
                {
                    if (failed != null)
                    {
                        failed.Invoke(name);
                    }
                }));
                yield break;
            }
            // '.png' selects Texture2D, unless an earlier test already matched.
            if (IsTypeTextrue(assetData.asset_name))
            {
                yield return StartCoroutine(ResourceLoadCoroutine<Texture2D>(assetData, isCache, isKeep, isRetry, (asset) =>
                {
                    if (asset != null)
                    {
                        asset.name = assetData.asset_path;
                    }
                    if (succeeded != null)
                    {
                        succeeded.Invoke(asset);
                    }
                }, (name) =>
                {
                    if (failed != null)
                    {
                        failed.Invoke(name);
                    }
                }));
                yield break;
            }
            // '.prefab' selects GameObject; the prefab asset itself is returned, not an instance.
            if (IsTypeGameObject(assetData.asset_name))
            {
                yield return StartCoroutine(ResourceLoadCoroutine<GameObject>(assetData, isCache, isKeep, isRetry, (asset) =>
                {
                    if (asset != null)
                    {
                        asset.name = assetData.asset_path;
                    }
                    if (succeeded != null)
                    {
                        succeeded.Invoke(asset);
                    }
                }, (name) =>
                {
                    if (failed != null)
                    {
                        failed.Invoke(name);
                    }
                }));
                yield break;
            }
            // Font is the last test, on '.otf'.
            if (IsTypeFont(assetData.asset_name))
            {
                yield return StartCoroutine(ResourceLoadCoroutine<Font>(assetData, isCache, isKeep, isRetry, (asset) =>
                {
                    if (asset != null)
                    {
                        asset.name = assetData.asset_path;
                    }
                    if (succeeded != null)
                    {
                        succeeded.Invoke(asset);
                    }
                }, (name) =>
                {
                    if (failed != null)
                    {
                        failed.Invoke(name);
                    }
                }));
                yield break;
            }
        }
        /// <summary>
        /// Same order of tests, on the bundle name passed in. The path and name are lowercased
        /// inside ResourceLoadCoroutine, but the asset is renamed to the path exactly as given
        /// here.
        /// </summary>
        private IEnumerator DownloadAssetBundle(string assetBundlePath, string assetBundleName, bool isCache, bool isKeep, bool isRetry, Action<UnityEngine.Object> succeeded = null, Action<string> failed = null)
        {
            if (IsTypeAudio(assetBundleName))
            {
                yield return StartCoroutine(ResourceLoadCoroutine<AudioClip>(assetBundlePath, assetBundleName, isCache, isKeep, isRetry, (asset) =>
                {
                    // The rename happens before the caller's callback, so succeeded already sees
                    // the path as the asset's name.
                    asset.name = assetBundlePath;
                    if (succeeded != null)
                    {
                        succeeded.Invoke(asset);
                    }
                }, (name) =>
                {
                    if (failed != null)
                    {
                        failed.Invoke(name);
                    }
                }));
                yield break;
            }
            if (IsTypeText(assetBundleName))
            {
                yield return StartCoroutine(ResourceLoadCoroutine<TextAsset>(assetBundlePath, assetBundleName, isCache, isKeep, isRetry, (asset) =>
                {
                    asset.name = assetBundlePath;
                    if (succeeded != null)
                    {
                        succeeded.Invoke(asset);
                    }
                }, (name) =>
                {
                    if (failed != null)
                    {
                        failed.Invoke(name);
                    }
                }));
                yield break;
            }
            if (IsTypeAnimetion(assetBundleName))
            {
                yield return StartCoroutine(ResourceLoadCoroutine<Script_SpriteStudio_AnimationReferenced>(assetBundlePath, assetBundleName, isCache, isKeep, isRetry, (asset) =>
                {
                    asset.name = assetBundlePath;
                    if (succeeded != null)
                    {
                        succeeded.Invoke(asset);
                    }
                }, (name) =>
                {
                    if (failed != null)
                    {
                        failed.Invoke(name);
                    }
                }));
                yield break;
            }
            if (IsTypeTextrue(assetBundleName))
            {
                yield return StartCoroutine(ResourceLoadCoroutine<Texture2D>(assetBundlePath, assetBundleName, isCache, isKeep, isRetry, (asset) =>
                {
                    asset.name = assetBundlePath;
                    if (succeeded != null)
                    {
                        succeeded.Invoke(asset);
                    }
                }, (name) =>
                {
                    if (failed != null)
                    {
                        failed.Invoke(name);
                    }
                }));
                yield break;
            }
            if (IsTypeGameObject(assetBundleName))
            {
                yield return StartCoroutine(ResourceLoadCoroutine<GameObject>(assetBundlePath, assetBundleName, isCache, isKeep, isRetry, (asset) =>
                {
                    asset.name = assetBundlePath;
                    if (succeeded != null)
                    {
                        succeeded.Invoke(asset);
                    }
                }, (name) =>
                {
                    if (failed != null)
                    {
                        failed.Invoke(name);
                    }
                }));
                yield break;
            }
            if (IsTypeFont(assetBundleName))
            {
                yield return StartCoroutine(ResourceLoadCoroutine<Font>(assetBundlePath, assetBundleName, isCache, isKeep, isRetry, (asset) =>
                {
                    asset.name = assetBundlePath;
                    if (succeeded != null)
                    {
                        succeeded.Invoke(asset);
                    }
                }, (name) =>
                {
                    if (failed != null)
                    {
                        failed.Invoke(name);
                    }
                }));
                yield break;
            }
        }

        /// <summary>
        /// Packed variant: an empty data id is passed so the entry is looked up by its plain name.
        /// The asset is renamed to that name, not to the directory.
        /// </summary>
        private IEnumerator DownloadAssetBundlePacking(string assetBundleDir, string assetBundleName, bool isCache, bool isKeep, bool isRetry, Action<UnityEngine.Object> succeeded = null, Action<string> failed = null)
        {
            if (IsTypeAudio(assetBundleName))
            {
                yield return StartCoroutine(ResourceLoadPackingCoroutine<AudioClip>(assetBundleDir, assetBundleName, string.Empty, isCache, isKeep, isRetry, (asset) =>
                {
                    // Renamed to the entry name, since many entries share one packed bundle path.
                    asset.name = assetBundleName;
                    if (succeeded != null)
                    {
                        succeeded.Invoke(asset);
                    }
                }, (name) =>
                {
                    if (failed != null)
                    {
                        failed.Invoke(name);
                    }
                }));
                yield break;
            }
            if (IsTypeText(assetBundleName))
            {
                yield return StartCoroutine(ResourceLoadPackingCoroutine<TextAsset>(assetBundleDir, assetBundleName, string.Empty, isCache, isKeep, isRetry, (asset) =>
                {
                    asset.name = assetBundleName;
                    if (succeeded != null)
                    {
                        succeeded.Invoke(asset);
                    }
                }, (name) =>
                {
                    if (failed != null)
                    {
                        failed.Invoke(name);
                    }
                }));
                yield break;
            }
            if (IsTypeAnimetion(assetBundleName))
            {
                yield return StartCoroutine(ResourceLoadPackingCoroutine<Script_SpriteStudio_AnimationReferenced>(assetBundleDir, assetBundleName, string.Empty, isCache, isKeep, isRetry, (asset) =>
                {
                    asset.name = assetBundleName;
                    if (succeeded != null)
                    {
                        succeeded.Invoke(asset);
                    }
                }, (name) =>
                {
                    if (failed != null)
                    {
                        failed.Invoke(name);
                    }
                }));
                yield break;
            }
            if (IsTypeTextrue(assetBundleName))
            {
                yield return StartCoroutine(ResourceLoadPackingCoroutine<Texture2D>(assetBundleDir, assetBundleName, string.Empty, isCache, isKeep, isRetry, (asset) =>
                {
                    asset.name = assetBundleName;
                    if (succeeded != null)
                    {
                        succeeded.Invoke(asset);
                    }
                }, (name) =>
                {
                    if (failed != null)
                    {
                        failed.Invoke(name);
                    }
                }));
                yield break;
            }
            if (IsTypeGameObject(assetBundleName))
            {
                yield return StartCoroutine(ResourceLoadPackingCoroutine<GameObject>(assetBundleDir, assetBundleName, string.Empty, isCache, isKeep, isRetry, (asset) =>
                {
                    asset.name = assetBundleName;
                    if (succeeded != null)
                    {
                        succeeded.Invoke(asset);
                    }
                }, (name) =>
                {
                    if (failed != null)
                    {
                        failed.Invoke(name);
                    }
                }));
                yield break;
            }
            if (IsTypeFont(assetBundleName))
            {
                yield return StartCoroutine(ResourceLoadPackingCoroutine<Font>(assetBundleDir, assetBundleName, string.Empty, isCache, isKeep, isRetry, (asset) =>
                {
                    asset.name = assetBundleName;
                    if (succeeded != null)
                    {
                        succeeded.Invoke(asset);
                    }
                }, (name) =>
                {
                    if (failed != null)
                    {
                        failed.Invoke(name);
                    }
                }));
                yield break;
            }
        }
    }
}
