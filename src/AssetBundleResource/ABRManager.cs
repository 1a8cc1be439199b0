/*
 * Loads asset bundles from the local version cache or over the network, and keeps each loaded
 * bundle under a reference count. Every network request goes into downloadingWWWs, keyed by bundle
 * path. The first request for a path owns the real WWW; later ones are queued behind it without
 * one. DownloadTask, stepped once per Update, settles a whole group together and registers the
 * bundle in LoadedAssetBundles with one reference per waiter. The public coroutines wait for the
 * cache system and assetBundleParam (hash and CRC per path), then read straight from the cache or
 * start a typed load operation. They retry behind a network-error prompt when asked.
 */
using System;
using System.Linq;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UserCaching;

namespace AssetBundleResource
{
    public partial class ABRManager : SingleObject<ABRManager>
    {
        /// <summary>
        /// Pairs a material built from a texture with a user count and the CommonTextureType group
        /// it belongs to, so a whole group can be released at once. The request that constructs it
        /// counts as its first user.
        /// </summary>
        public class ReferencedMaterial
        {
            public CommonTextureType type;
            /// <summary>
            /// Set to null by either unload method once the material has been destroyed.
            /// </summary>
            public Material material;
            /// <summary>
            /// Raised directly by LoadCommonTextureMaterialCoroutine when an existing entry is
            /// reused; lowered only by the two unload methods below.
            /// </summary>
            public int referencedCount;

            public ReferencedMaterial(CommonTextureType type, Texture2D texture)
            {
                this.type = type;
                this.material = ResourceManager.CreateMaterial(texture);
                this.referencedCount = 1;
            }

            /// <summary>
            /// Drops every reference at once, whatever the count, and destroys the material.
            /// Returns true only if something was still referenced, so a second call does nothing
            /// and returns false, and UnloadCommonTextureMaterial(type) removes the entry only
            /// once.
            /// </summary>
            public bool UnloadImmediate()
            {
                if (this.referencedCount > 0)
                {
                    this.referencedCount = 0;
                    if (this.material != null)
                    {
                        // Only the material is destroyed; the texture object is just detached from
                        // it and stays alive.
                        this.material.mainTexture = null;
                        UnityEngine.Object.DestroyImmediate(this.material);
                        this.material = null;
                    }
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Releases one reference. The material is destroyed, and true is returned, only on the
            /// call that takes the count from 1 to 0. Example: count 2 → the first call leaves 1
            /// and returns false; the second reaches 0, destroys and returns true. At 0 it does
            /// nothing, so the count never goes negative here.
            /// </summary>
            public bool Unload()
            {
                if (this.referencedCount > 0)
                {
                    this.referencedCount -= 1;
                    if (this.referencedCount == 0)
                    {
                        if (this.material != null)
                        {
                            this.material.mainTexture = null;
                            UnityEngine.Object.DestroyImmediate(this.material);
                            this.material = null;
                        }
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Reference-counted holder for an entry in LoadedAssetBundles. isKeep acts as one hidden
        /// extra reference on the normal release path, so a kept bundle survives its count reaching
        /// zero until UnloadNonReferencedAssetBundle sweeps with the keep flag ignored.
        /// </summary>
        public class LoadedAssetBundle
        {
            public AssetBundle assetBundle;
            private int referencedCount;
            private bool isKeep;

            /// <summary>
            /// referenceCount defaults to 1; DownloadTask passes the number of requests that were
            /// waiting on the download.
            /// </summary>
            public LoadedAssetBundle(AssetBundle assetBundle, int referenceCount = 1, bool isKeep = false)
            {
                this.assetBundle = assetBundle;
                this.referencedCount = referenceCount;
                this.isKeep = isKeep;
            }

            public bool IncrementReferencedCount()
            {
                return OffsetReferencedCount(1);
            }

            public bool DecrementReferencedCount()
            {
                return OffsetReferencedCount(-1);
            }

            /// <summary>
            /// Adjusts the count and reports whether the bundle is now releasable with the keep
            /// flag honoured. The count is not clamped in either direction.
            /// </summary>
            private bool OffsetReferencedCount(int value)
            {
                referencedCount += value;
                return IsUnload(true);
            }

            /// <summary>
            /// With enableKeep true, a kept bundle counts as one more than its stored count.
            /// Examples: count 0, not kept → 0, releasable; count 0, kept → 1, not releasable;
            /// count -1, kept → 0, releasable. With enableKeep false the flag is ignored and only a
            /// stored count of exactly 0 qualifies.
            /// </summary>
            public bool IsUnload(bool enableKeep = true)
            {
                int count = (!enableKeep ? referencedCount : !isKeep ? referencedCount : referencedCount + 1);
                return count == 0;
            }
        }

        /// <summary>
        /// Group tag for common-texture materials, used by UnloadCommonTextureMaterial(type); the
        /// material dictionary itself is keyed by image id, not by this value.
        /// </summary>
        public enum CommonTextureType : int
        {
            None = 0,
            Downloader = 1,
            CommonBg = 2,
            GashaDetail = 3,
            Tips = 4,
        }

        /// <summary>
        /// Number of bundle unloads after which DownloadTask calls Resources.UnloadUnusedAssets.
        /// UnloadUnusedAssets() sets the counter straight to this value to force a sweep on the
        /// next pass.
        /// </summary>
        private const int UNLOADED_RESOURCE_COUNT = 5;
        private const float UNLOAD_WAIT_TIME = 3.0f;

        /// <summary>
        /// Bundles currently held, keyed by the path string they were requested with; the public
        /// loaders lowercase that path first. Static, so every instance shares one table.
        /// </summary>
        private static readonly Dictionary<string, LoadedAssetBundle> LoadedAssetBundles = new Dictionary<string, LoadedAssetBundle>();
        /// <summary>
        /// Bundles unloaded since the last Resources.UnloadUnusedAssets. Both unload paths raise
        /// it; DownloadTask resets it.
        /// </summary>
        private static int unloadedResourceCount = 0;

        /// <summary>
        /// ネットワーク通信エラー表示用callback
        /// </summary>
        private static Action openNetworkError = null;

        /// <summary>
        /// ネットワーク通信エラー中か確認する用callback
        /// </summary>
        private static Func<bool> isOpenedNetworkError = null;

        /// <summary>
        /// The DownloadTask enumerator, advanced by hand from Update rather than through
        /// StartCoroutine. It is set to null if MoveNext ever returns false; its loop has no exit.
        /// </summary>
        private System.Collections.IEnumerator downloadTask;
        /// <summary>
        /// Shared materials for common textures, one per image id whatever their CommonTextureType.
        /// </summary>
        private readonly Dictionary<int, ReferencedMaterial> commonTextureMaterials = new Dictionary<int, ReferencedMaterial>();

        /// <summary>
        /// Pending requests per bundle path. In each list, the entry with a live WWW is the real
        /// download; the others arrived while it was running and are settled with it. Static, but
        /// reassigned whenever an instance is constructed.
        /// </summary>
        public static Dictionary<string, List<AssetBundleWWW>> downloadingWWWs { get; private set; }
        /// <summary>
        /// Parsed table giving each bundle's hash and CRC. It stays null until LoadAssetBundleParam
        /// or ApplyInAppGameAssetBundleList succeeds, and the loader coroutines wait on it.
        /// GetAssetBundleHash and GetAssetBundleCRC dereference it without a check.
        /// </summary>
        public static AssetBundleParam assetBundleParam { get; private set; }

        public ResourceManager rm { get { return ResourceManager.instance; } }
        public NetworkManager nm { get { return NetworkManager.instance; } }

        /// <summary>
        /// Constructing an instance clears the shared request table and the parameter table,
        /// because both are static.
        /// </summary>
        public ABRManager()
        {
            downloadingWWWs = new Dictionary<string, List<AssetBundleWWW>>();
            assetBundleParam = null;
        }

        private void Awake()
        {
        }

        private void Start()
        {
            // Only creates the enumerator; no code in DownloadTask runs until the first Update
            // calls MoveNext.
            downloadTask = DownloadTask();
        }

        private void Update()
        {
            // One MoveNext per frame, so each yield inside DownloadTask costs exactly one frame.
            if (downloadTask != null && !downloadTask.MoveNext())
            {
                downloadTask = null;
            }
        }

        private void OnDestroy()
        {
        }

        /// <summary>
        /// Queued requests whose WWW is null also count, so this stays true until DownloadTask
        /// removes the whole group.
        /// </summary>
        public static bool IsDownloading()
        {
            return (downloadingWWWs.Count > 0);
        }

        /// <summary>
        /// Unloads nothing itself. It maxes the counter so that the next DownloadTask iteration
        /// calls Resources.UnloadUnusedAssets.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
            unloadedResourceCount = UNLOADED_RESOURCE_COUNT;
        }

        /// <summary>
        /// Each iteration checks every pending path once. A group with no live WWW, an error or a
        /// timeout fails all its requests. A finished WWW with a bundle registers it and succeeds
        /// them all; one without a bundle fails them. Settled paths are removed only after the
        /// scan, because a dictionary cannot change while it is enumerated, and their WWWs are
        /// disposed. When enough bundles have been unloaded, the iteration then waits for
        /// Resources.UnloadUnusedAssets, and no download is polled until that finishes.
        /// </summary>
        private IEnumerator DownloadTask()
        {
            while (true)
            {
                // download ダウンロード処理
                var keysToRemove = new List<string>();

                foreach (var keyValue in downloadingWWWs)
                {
                    // Picks the request that owns the download; the others in the list carry a
                    // null WWW and learn the result only through this one.
                    AssetBundleWWW downloadingWWW = keyValue.Value.Find(x => (x.www != null));

                    // Nothing in this group can ever finish, so every request is failed and the
                    // path is dropped instead of staying pending forever.
                    if (downloadingWWW == null)
                    {
                        if (!keysToRemove.Contains(keyValue.Key))
                        {
                            keysToRemove.Add(keyValue.Key);
                        }

                        foreach (AssetBundleWWW www in keyValue.Value)
                        {
                            // ダウンロード失敗
                            www.Failed();
                        }
                        continue;
                    }

                    // Advances the request's timeout clock, which IsTimeout reads on the next
                    // line.
                    downloadingWWW.UpdateTime();

                    // An error string or a timeout ends the download for every waiter in the
                    // group.
                    if (!String.IsNullOrEmpty(downloadingWWW.www.error) || downloadingWWW.IsTimeout())
                    {
                        if (!keysToRemove.Contains(keyValue.Key))
                        {
                            keysToRemove.Add(keyValue.Key);
                        }

                        // エラーか、タイムアウトです
                        foreach (AssetBundleWWW www in keyValue.Value)
                        {
                            // ダウンロード失敗
                            www.Failed();
                        }
                        continue;
                    }

                    // Downloads still running are left alone and checked again on the next frame.
                    if (downloadingWWW.www.isDone)
                    {
                        if (downloadingWWW.www.assetBundle != null)
                        {
                            // An existing entry for the path is kept with its count unchanged. A
                            // new entry starts with one reference per request in the group: three
                            // callers waiting on the same path give a count of 3, and each release
                            // from their callbacks takes one away.
                            if (!LoadedAssetBundles.ContainsKey(keyValue.Key))
                            {
                                LoadedAssetBundles.Add(keyValue.Key, new LoadedAssetBundle(downloadingWWW.www.assetBundle, keyValue.Value.Count, downloadingWWW.isKeep));
                            }

                            if (!keysToRemove.Contains(keyValue.Key))
                            {
                                keysToRemove.Add(keyValue.Key);
                            }
                            foreach (AssetBundleWWW www in keyValue.Value)
                            {
                                // ダウンロード成功
                                www.Succeeded(downloadingWWW.assetBundle);
                            }
                        }
                        else
                        {
                            // The WWW finished but yielded no bundle, which is handled the same
                            // way as an error.
                            if (!keysToRemove.Contains(keyValue.Key))
                            {
                                keysToRemove.Add(keyValue.Key);
                            }
                            foreach (AssetBundleWWW www in keyValue.Value)
                            {
                                // ダウンロード失敗
                                www.Failed();
                            }
                        }
                    }
                }

                // download complete, remove.
                foreach (var key in keysToRemove)
                {
                    // Releases the WWW of every request in each settled group. Nulling the field
                    // marks the request as disposed.
                    List<AssetBundleWWW> wwws = downloadingWWWs[key];
                    downloadingWWWs.Remove(key);
                    foreach (AssetBundleWWW www in wwws)
                    {
                        if (www.www != null)
                        {
                            www.www.Dispose();
                            www.www = null;
                        }
                    }
                }

                // Reached after UNLOADED_RESOURCE_COUNT (5) or more bundle unloads, or right after
                // UnloadUnusedAssets(). The counter is reset before the wait, so unloads that
                // happen during the wait count toward the next sweep.
                if (unloadedResourceCount >= UNLOADED_RESOURCE_COUNT)
                {
                    unloadedResourceCount = 0;
                    AsyncOperation ao = Resources.UnloadUnusedAssets();
                    while (!ao.isDone)
                    {
                        yield return null;
                    }
                }

                // Ends the iteration; the scan runs again on the next frame.
                yield return null;
            }
        }

        /// <summary>
        /// Returns the registered entry, or null for an unknown name, without adding a reference.
        /// </summary>
        public static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName)
        {
            LoadedAssetBundle bundle = null;
            LoadedAssetBundles.TryGetValue(assetBundleName, out bundle);
            if (bundle == null)
            {
                return null;
            }

            return bundle;
        }

        /// <summary>
        /// Requires assetBundleParam to be loaded; it is dereferenced without a null check, so
        /// callers wait for it first.
        /// </summary>
        public static Hash128 GetAssetBundleHash(string assetBundleName)
        {
            return assetBundleParam.GetAssetBundleHash(assetBundleName);
        }

        public static uint GetAssetBundleCRC(string assetBundleName)
        {
            return assetBundleParam.GetAssetBundleCRC(assetBundleName);
        }

        /// <summary>
        /// The path is normalised through TrimAssetBundlePath but not lowercased here, unlike in
        /// the loader coroutines.
        /// </summary>
        public static bool IsCached(AssetBundleAssetData assetData)
        {
            string path = TrimAssetBundlePath(assetData.asset_path);
            return IsCached(path);
        }

        /// <summary>
        /// Fetches the path's expected hash and CRC from the table, then asks the version cache
        /// whether that exact version is stored.
        /// </summary>
        public static bool IsCached(string assetBundlePath)
        {
            var hash = GetAssetBundleHash(assetBundlePath);
            var crc = GetAssetBundleCRC(assetBundlePath);
            return CheckCachedAssetBundle(assetBundlePath, hash, crc);
        }

        public static bool IsDownload(AssetBundleAssetData assetData)
        {
            string path = TrimAssetBundlePath(assetData.asset_path);
            return IsDownload(path);
        }

        /// <summary>
        /// Consults only the parameter table: true when it gives the path a valid hash and a
        /// nonzero CRC.
        /// </summary>
        public static bool IsDownload(string assetBundlePath)
        {
            var hash = GetAssetBundleHash(assetBundlePath);
            var crc = GetAssetBundleCRC(assetBundlePath);
            return (hash.isValid && crc != 0 ? true : false);
        }

        /// <summary>
        /// Rebuilds the path as directory, '/', file name. Example: 'ui/icons/a.png' splits into
        /// 'ui/icons' and 'a.png' and is rejoined as 'ui/icons/a.png'; on platforms whose separator
        /// is not '/', the directory part comes back with that separator. A bare 'a.png' has an
        /// empty directory and returns just 'a.png'.
        /// </summary>
        private static string TrimAssetBundlePath(string assetBundlePath)
        {
            string path = string.Empty;

            string dirName = Path.GetDirectoryName(assetBundlePath);
            string fileName = Path.GetFileName(assetBundlePath);
            if (!string.IsNullOrEmpty(dirName))
            {
                path += dirName + "/";
            }
            path += fileName;

            return path;
        }

        /// <summary>
        /// Only the file name, hash and CRC reach the version cache; the directory part of the path
        /// plays no part in the lookup.
        /// </summary>
        private static bool CheckCachedAssetBundle(string assetBundlePath, Hash128 hash, uint crc)
        {
            var fileName = Path.GetFileName(assetBundlePath);
            bool isCached = AssetBundleCaching.IsVersionCached(fileName, hash, crc, false);
            // キャッシュされていない
            if (!isCached)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// True when every word occurs somewhere in path, in any order. Example: 'a/b/c.png' with
        /// ['b/', '.png'] → true; with ['b/', '.ogg'] → false. An empty list returns true.
        /// </summary>
        public static bool IsContainedAssetBundlePath(string path, List<string> words)
        {
            foreach (string word in words)
            {
                if (!path.Contains(word))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Takes the four characters that follow the first character of the file name:
        /// 'x1234_idle.asset' → '1234'. A name shorter than five characters, or a null path, throws
        /// inside the try and returns an empty string.
        /// </summary>
        public static string GetAnimationAssetBundleName(string path)
        {
            try
            {
                return Path.GetFileName(path).Substring(1, 4);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Keeps the first trimCount characters of the file name: 'abcdef.png' with 3 → 'abc'. A
        /// count that is negative or longer than the name throws and gives an empty string.
        /// </summary>
        public static string GetSpriteAssetBundlePath(string path, int trimCount)
        {
            string assetBundlePath;

            try
            {
                assetBundlePath = Path.GetFileName(path).Substring(0, trimCount);
            }
            catch
            {
                assetBundlePath = string.Empty;
            }

            return assetBundlePath.Replace('\\', '/');
        }

        /// <summary>
        /// The first call for a path creates its list. Whether this request carries a real WWW is
        /// decided by the caller.
        /// </summary>
        private static void AddDownloadingWWW(string path, AssetBundleWWW www)
        {
            if (!downloadingWWWs.ContainsKey(path))
            {
                downloadingWWWs.Add(path, new List<AssetBundleWWW>());
            }

            downloadingWWWs[path].Add(www);
        }

        /// <summary>
        /// Wraps a bundle load in an ABRLoadAssetOperation that the caller steps with MoveNext. The
        /// operation must exist before LoadAssetBundle is called, because for an already-registered
        /// bundle the callbacks run synchronously inside that call. The success callback fetches
        /// the asset as T and sends a null result to failed.
        /// </summary>
        private static ABRLoadAssetOperation LoadAssetBundle<T>(string assetBundlePath, string assetBundleName, bool isCache, bool isKeep, Action<T> succeeded = null, Action<string> failed = null) where T : UnityEngine.Object
        {
            var op = new ABRLoadAssetOperation(assetBundlePath, assetBundleName, typeof(T), (o, isUnload) =>
            {
                if (succeeded != null)
                {
                    T asset = o.GetAsset<T>();
                    if (asset != null)
                    {
                        succeeded.Invoke(asset);
                    }
                    else
                    {
                        if (failed != null)
                        {
                            failed.Invoke(o.GetAssetBundleName());
                        }
                    }
                }
                // For the WWW-based requests built in LoadAssetBundleInternal, success passes
                // true. Failure passes true only when the bundle was already registered and a
                // reference was just taken for this request. Where the flag is set, the request's
                // reference is released once the asset has been handed over.
                if (isUnload)
                {
                    UnloadAssetBundle(o.GetAssetBundleName());
                }
            }, (o, isUnload) =>
            {
                if (failed != null)
                {
                    failed.Invoke(o.GetAssetBundleName());
                }

                if (isUnload)
                {
                    UnloadAssetBundle(o.GetAssetBundleName());
                }
            });
            LoadAssetBundle(assetBundlePath, isCache, isKeep, (x, isUnload) =>
            {
                op.Succeeded(x, isUnload);
            }, (x, isUnload) =>
            {
                op.Failed(x, isUnload);
            });

            return op;
        }

        /// <summary>
        /// Same flow as LoadAssetBundle&lt;T&gt;, but the operation is an ABRLoadSubAssetOperation
        /// that is also given subAssetName for its lookup.
        /// </summary>
        private static ABRLoadAssetOperation LoadAssetBundleWithSubAssets<T>(string assetBundlePath, string assetBundleName, string subAssetName, bool isCache, bool isKeep, Action<T> succeeded = null, Action<string> failed = null) where T : UnityEngine.Object
        {
            var op = new ABRLoadSubAssetOperation(assetBundlePath, assetBundleName, subAssetName, typeof(T), (o, isUnload) =>
            {
                if (succeeded != null)
                {
                    T asset = o.GetAsset<T>();
                    if (asset != null)
                    {
                        succeeded.Invoke(asset);
                    }
                    else
                    {
                        if (failed != null)
                        {
                            failed.Invoke(o.GetAssetBundleName());
                        }
                    }
                }
                if (isUnload)
                {
                    UnloadAssetBundle(o.GetAssetBundleName());
                }
            }, (o, isUnload) =>
            {
                if (failed != null)
                {
                    failed.Invoke(o.GetAssetBundleName());
                }

                if (isUnload)
                {
                    UnloadAssetBundle(o.GetAssetBundleName());
                }
            });
            LoadAssetBundle(assetBundlePath, isCache, isKeep, (x, isUnload) =>
            {
                op.Succeeded(x, isUnload);
            }, (x, isUnload) =>
            {
                op.Failed(x, isUnload);
            });

            return op;
        }

        /// <summary>
        /// Same flow again, but the result is the first element of GetAllAsset cast with 'as T'. If
        /// that element is not a T, succeeded receives null and failed is not called.
        /// </summary>
        private static ABRLoadAssetOperation LoadPackingAssetBundle<T>(string assetBundlePath, string assetBundleName, bool isCache, bool isKeep, Action<T> succeeded = null, Action<string> failed = null) where T : UnityEngine.Object
        {
            var op = new ABRLoadAssetOperation(assetBundlePath, assetBundleName, typeof(T), (o, isUnload) =>
            {
                if (succeeded != null)
                {
                    // An empty or null asset array is the only case that routes to failed here.
                    var assets = o.GetAllAsset();
                    if (assets != null && assets.Length > 0)
                    {
                        succeeded.Invoke(assets[0] as T);
                    }
                    else
                    {
                        if (failed != null)
                        {
                            failed.Invoke(o.GetAssetBundleName());
                        }
                    }
                }
                if (isUnload)
                {
                    UnloadAssetBundle(o.GetAssetBundleName());
                }
            }, (o, isUnload) =>
            {
                if (failed != null)
                {
                    failed.Invoke(o.GetAssetBundleName());
                }

                if (isUnload)
                {
                    UnloadAssetBundle(o.GetAssetBundleName());
                }
            });
            LoadAssetBundle(assetBundlePath, isCache, isKeep, (x, isUnload) =>
            {
                op.Succeeded(x, isUnload);
            }, (x, isUnload) =>
            {
                op.Failed(x, isUnload);
            });

            return op;
        }

        /// <summary>
        /// Reports every T component found on the bundle's GameObjects. The operation gets an empty
        /// asset name because no single asset is looked up. Success is reported whenever the bundle
        /// holds any assets, so the array can be empty if none of them carries a T.
        /// </summary>
        private static ABRLoadAssetOperation LoadPackingAllAssetBundle<T>(string assetBundlePath, bool isCache, bool isKeep, Action<T[]> succeeded = null, Action<string> failed = null) where T : Component
        {
            var op = new ABRLoadAssetOperation(assetBundlePath, string.Empty, typeof(T), (o, isUnload) =>
            {
                if (succeeded != null)
                {
                    var assets = new List<UnityEngine.Object>(o.GetAllAsset());
                    if (assets != null && assets.Count > 0)
                    {
                        var list = new List<T>();
                        // Assets that are not GameObjects become null here and are skipped by the
                        // truthiness check below.
                        var gameObjects = assets.ConvertAll<GameObject>(a =>
                        {
                            return a as GameObject;
                        });
                        foreach (var gameObject in gameObjects)
                        {
                            if (gameObject)
                            {
                                T component;
                                // Assignment inside the condition; Unity's bool conversion is
                                // false when GetComponent found nothing.
                                if (component = gameObject.GetComponent<T>())
                                {
                                    list.Add(component);
                                }
                            }
                        }
                        succeeded.Invoke(list.ToArray());
                    }
                    else
                    {
                        if (failed != null)
                        {
                            failed.Invoke(o.GetAssetBundleName());
                        }
                    }
                }
                if (isUnload)
                {
                    UnloadAssetBundle(o.GetAssetBundleName());
                }
            }, (o, isUnload) =>
            {
                if (failed != null)
                {
                    failed.Invoke(o.GetAssetBundleName());
                }

                if (isUnload)
                {
                    UnloadAssetBundle(o.GetAssetBundleName());
                }
            });
            LoadAssetBundle(assetBundlePath, isCache, isKeep, (x, isUnload) =>
            {
                op.Succeeded(x, isUnload);
            }, (x, isUnload) =>
            {
                op.Failed(x, isUnload);
            });

            return op;
        }

        /// <summary>
        /// Waits for the version cache, then makes a single attempt to fetch the table. If the
        /// table is still null afterwards, failed runs and the coroutine ends. If the table is
        /// already present, succeeded runs with no network request at all.
        /// </summary>
        public IEnumerator LoadAssetBundleParam(Action succeeded, Action failed)
        {
            while (!AssetBundleCaching.isReady)
                yield return null;

            while (assetBundleParam == null)
            {
                var task = LoadAssetBundleParam();
                // Steps the private fetch by hand, one MoveNext per frame, until its callbacks
                // have fired.
                while (task.MoveNext()) { yield return null; }
                if (assetBundleParam == null)
                {
                    if (failed != null)
                    {
                        failed.Invoke();
                    }
                    yield break;
                }
            }

            if (succeeded != null)
            {
                succeeded.Invoke();
            }
            yield break;
        }

        /// <summary>
        /// Replaces assetBundleParam only when a response arrives and parses. A null response, a
        /// parse failure or an error callback all leave the old value in place, and callers detect
        /// that by checking it for null. isDone is set on every path, so the wait below always ends
        /// once a callback fires.
        /// </summary>
        private IEnumerator LoadAssetBundleParam()
        {
            bool isDone = false;
            nm.GetAssetBundleCRC((res) =>
            {
                if (res != null)
                {
                    AssetBundleParam param = new AssetBundleParam();
                    if (param.Parse(res.assetBundleCache))
                    {
                        assetBundleParam = param;
                    }
                }

                isDone = true;
            }, (ex) =>
            {
                isDone = true;
            });

            while (!isDone) { yield return null; }

            yield break;
        }

        public void UnloadAssetBundleParam()
        {
            assetBundleParam = null;
        }

        /// <summary>
        /// Waits until the parameter table is available, retrying without limit. After each failed
        /// fetch it waits for in-flight downloads to drain, shows the network error and waits until
        /// it is reported closed. It then queues a download of the lowercased path only to fill the
        /// cache. The callbacks report assetData and release the bundle reference when told to.
        /// </summary>
        public IEnumerator CacheAssetBundle(AssetBundleAssetData assetData, Action<AssetBundleAssetData> succeeded, Action<AssetBundleAssetData> failed)
        {
            while (!AssetBundleCaching.isReady)
                yield return null;

            // 通信エラーが起きたらここです
            while (assetBundleParam == null)
            {
                var task = LoadAssetBundleParam();
                while (task.MoveNext()) { yield return null; }
                // エラー表示
                if (assetBundleParam == null)
                {
                    // ダウンロードが続行中のときすべて終わるまで待機する
                    while (downloadingWWWs.Count > 0)
                    {
                        yield return null;
                    }

                    // With no callbacks attached, OpenNetworkError does nothing and
                    // IsOpenedNetworkError returns false, so the loop goes straight back to
                    // refetching the table every few frames.
                    OpenNetworkError();
                    while (IsOpenedNetworkError())
                    {
                        yield return null;
                    }
                }
            }
            // The path is lowercased here and the same string is used to release the bundle, so
            // the registration and the release use one key.
            string assetBundlePath = assetData.asset_path.ToLower();
            CacheAssetBundle(assetBundlePath, (www, isUnload) =>
            {
                if (succeeded != null)
                {
                    succeeded.Invoke(assetData);
                }
                if (isUnload)
                {
                    UnloadAssetBundle(assetBundlePath);
                }
            }, (www, isUnload) =>
            {
                if (failed != null)
                {
                    failed.Invoke(assetData);
                }
                if (isUnload)
                {
                    UnloadAssetBundle(assetBundlePath);
                }
            });
        }

        protected static void CacheAssetBundle(string assetBundlePath, Action<AssetBundleWWW, bool> succeeded = null, Action<AssetBundleWWW, bool> failed = null)
        {
            CacheAssetBundleInternal(assetBundlePath, succeeded, failed);
        }

        /// <summary>
        /// Always queues one request for the path and returns false. Only the first request for a
        /// path gets a live WWW, or the first-download flag when it goes through LoadFromCache;
        /// later ones join the group and are settled by DownloadTask together with it. The URL is
        /// base + platform directory + '/' + path, with no separator inserted between the base and
        /// the platform directory.
        /// </summary>
        private static bool CacheAssetBundleInternal(string assetBundlePath,
            Action<AssetBundleWWW, bool> succeeded = null, Action<AssetBundleWWW, bool> failed = null)
        {
            // ダウンロード経路
            string url = string.Format("{0}{1}/{2}", NetworkManager.assetbundleURL, DeviceOptions.GetPlatformDir(), assetBundlePath);

            bool isFirstDownload = true;
            if (downloadingWWWs.ContainsKey(assetBundlePath))
            {
                isFirstDownload = false;
            }

            AssetBundleWWW www;
            // Before the version cache is ready, a plain WWW with an empty hash and zero CRC is
            // used. Success passes isUnload true and failure false.
            if (!AssetBundleCaching.isReady)
            {
                www = new AssetBundleWWW(
                    isFirstDownload ? new WWW(url) : null,
                    Hash128.Parse(string.Empty), 0, true, false,
                    (x => { if (succeeded != null) { succeeded.Invoke(x, true); } }),
                    (x => { if (failed != null) { failed.Invoke(x, false); } }));
            }
            else
            {
                www = AssetBundleCaching.LoadFromCache(isFirstDownload, assetBundlePath, GetAssetBundleHash(assetBundlePath), GetAssetBundleCRC(assetBundlePath), true, false, succeeded, failed);
            }

            // Registration happens on every path through this method, so DownloadTask always sees
            // the new request.
            AddDownloadingWWW(assetBundlePath, www);

            return false;
        }

        protected static void LoadAssetBundle(string assetBundleName, bool isCache, bool isKeep, Action<AssetBundleWWW, bool> succeeded = null, Action<AssetBundleWWW, bool> failed = null)
        {
            LoadAssetBundleInternal(assetBundleName, isCache, isKeep, succeeded, failed);
        }

        private static bool LoadAssetBundleInternal(string assetBundleName, bool isCache, bool isKeep, Action<AssetBundleWWW, bool> succeeded = null, Action<AssetBundleWWW, bool> failed = null)
        {
            LoadedAssetBundle bundle = null;
            LoadedAssetBundles.TryGetValue(assetBundleName, out bundle);
            if (bundle != null)
            {
                bundle.IncrementReferencedCount();

                AssetBundleWWW www = null;
                if (succeeded != null)
                {
                    // Both callbacks pass isUnload true because a reference was just added for
                    // this caller and has to be given back whichever way the load ends.
                    www = new AssetBundleWWW(bundle.assetBundle,
                        Hash128.Parse(string.Empty), 0, isCache, isKeep,
                        (x => { if (succeeded != null) { succeeded.Invoke(x, true); } }),
                        (x => { if (failed != null) { failed.Invoke(x, true); } }));
                    // Settles synchronously, so the caller's callbacks run before this method
                    // returns.
                    www.Succeeded(null);
                }

                return true;
            }
            else
            {
                AssetBundleWWW www;
                if (downloadingWWWs.ContainsKey(assetBundleName))
                {
                    // A queued request: LoadFromCache is told this is not the first download, and
                    // the WWW fallback has no WWW of its own, so it depends on the group's owner.
                    www = isCache && AssetBundleCaching.isReady ?
                        AssetBundleCaching.LoadFromCache(false, assetBundleName, GetAssetBundleHash(assetBundleName), GetAssetBundleCRC(assetBundleName), isCache, isKeep, succeeded, failed) :
                        new AssetBundleWWW((WWW)null, Hash128.Parse(string.Empty), 0, isCache, isKeep,
                            (x => { if (succeeded != null) { succeeded.Invoke(x, true); } }),
                            (x => { if (failed != null) { failed.Invoke(x, false); } }));

                    AddDownloadingWWW(assetBundleName, www);
                    return false;
                }

                // ダウンロード経路
                string url = string.Format("{0}{1}/{2}", NetworkManager.assetbundleURL, DeviceOptions.GetPlatformDir(), assetBundleName);
                // First request for this path, so this one owns the download for the whole group.
                www = isCache && AssetBundleCaching.isReady ?
                    AssetBundleCaching.LoadFromCache(true, assetBundleName, GetAssetBundleHash(assetBundleName), GetAssetBundleCRC(assetBundleName), isCache, isKeep, succeeded, failed) :
                    new AssetBundleWWW(new WWW(url), Hash128.Parse(string.Empty), 0, isCache, isKeep,
                        (x => { if (succeeded != null) { succeeded.Invoke(x, true); } }),
                        (x => { if (failed != null) { failed.Invoke(x, false); } }));

                AddDownloadingWWW(assetBundleName, www);
                return false;
            }
        }

        /// <summary>
        /// Returns the enumerator without starting it, so the caller must run it, for example with
        /// yield return or StartCoroutine.
        /// </summary>
        public IEnumerator LoadAssetBundle(string assetBundlePath, string assetBundleName, bool isCache, bool isKeep, bool isRetry, Action<UnityEngine.Object> succeeded = null, Action<string> failed = null)
        {
            return DownloadAssetBundle(assetBundlePath, assetBundleName, isCache, isKeep, isRetry, succeeded, failed);
        }

        /// <summary>
        /// Starts the load as a coroutine owned by this manager and waits for it. Stopping the
        /// caller's coroutine therefore does not stop the load itself.
        /// </summary>
        public IEnumerator LoadAssetBundleCoroutine(string assetBundlePath, string assetBundleName, bool isCache, bool isKeep, bool isRetry, Action<UnityEngine.Object> succeeded = null, Action<string> failed = null)
        {
            yield return StartCoroutine(DownloadAssetBundle(assetBundlePath, assetBundleName, isCache, isKeep, isRetry, succeeded, failed));
        }

        public IEnumerator LoadAssetBundle(AssetBundleAssetData assetData, bool isCache, bool isKeep, bool isRetry, Action<UnityEngine.Object> succeeded = null, Action<string> failed = null)
        {
            return DownloadAssetBundle(assetData, isCache, isKeep, isRetry, succeeded, failed);
        }


        public IEnumerator LoadAssetBundleCoroutine(AssetBundleAssetData assetData, bool isCache, bool isKeep, bool isRetry, Action<UnityEngine.Object> succeeded = null, Action<string> failed = null)
        {
            yield return StartCoroutine(DownloadAssetBundle(assetData, isCache, isKeep, isRetry, succeeded, failed));
        }

        public IEnumerator LoadAssetBundlePacking(string assetBundlePath, string assetBundleName, bool isCache, bool isKeep, bool isRetry, Action<UnityEngine.Object> succeeded = null, Action<string> failed = null)
        {
            return DownloadAssetBundlePacking(assetBundlePath, assetBundleName, isCache, isKeep, isRetry, succeeded, failed);
        }

        public IEnumerator LoadAssetBundlePackingCoroutine(string assetBundlePath, string assetBundleName, bool isCache, bool isKeep, bool isRetry, Action<UnityEngine.Object> succeeded = null, Action<string> failed = null)
        {
            yield return StartCoroutine(DownloadAssetBundlePacking(assetBundlePath, assetBundleName, isCache, isKeep, isRetry, succeeded, failed));
        }

        /// <summary>
        /// A null or empty name is ignored; otherwise exactly one reference is released.
        /// </summary>
        public static void UnloadAssetBundle(string assetBundleName)
        {
            if (string.IsNullOrEmpty(assetBundleName))
            {
                return;
            }

            UnloadAssetBundleInternal(assetBundleName);
        }

        /// <summary>
        /// Unknown names are ignored. When the release makes the bundle releasable (count 0, or -1
        /// for a kept bundle), Unload(false) frees the bundle but keeps any assets already loaded
        /// from it, the entry is removed, and the sweep counter rises.
        /// </summary>
        protected static void UnloadAssetBundleInternal(string assetBundleName)
        {
            var bundle = GetLoadedAssetBundle(assetBundleName);

            if (bundle == null)
            {
                return;
            }

            if (bundle.DecrementReferencedCount())
            {
                bundle.assetBundle.Unload(false);
                LoadedAssetBundles.Remove(assetBundleName);
                ++unloadedResourceCount;
            }
        }

        /// <summary>
        /// 使われていないAssetBundleを解放する。
        /// </summary>
        public static void UnloadNonReferencedAssetBundle()
        {
            // Takes a snapshot of the keys so entries can be removed inside the loop.
            // IsUnload(false) ignores the keep flag, so a kept bundle goes as soon as its own
            // count is 0.
            List<string> unusedBundle = new List<string>(LoadedAssetBundles.Keys);

            foreach (string assetBundleName in unusedBundle)
            {
                var bundle = LoadedAssetBundles[assetBundleName];

                if (bundle.IsUnload(false))
                {
                    bundle.assetBundle.Unload(false);
                    LoadedAssetBundles.Remove(assetBundleName);
                    ++unloadedResourceCount;
                }
            }
        }

        /// <summary>
        /// Path and name are lowercased from the data before the load; the callbacks are passed
        /// through unchanged.
        /// </summary>
        public IEnumerator ResourceLoadCoroutine<T>(AssetBundleAssetData assetData, bool isCache, bool isKeep, bool isRetry, Action<T> succeeded = null, Action<string> failed = null) where T : UnityEngine.Object
        {
            string assetBundlePath = assetData.asset_path.ToLower();
            string assetBundleName = assetData.asset_name.ToLower();
            yield return StartCoroutine(ResourceLoadCoroutine(assetBundlePath, assetBundleName, isCache, isKeep, isRetry, succeeded, failed));
        }

        /// <summary>
        /// Loads one named entry from a packed bundle. With isCache set and the version cached, it
        /// reuses or opens an in-memory bundle and tries the name, with '_' and dataId appended
        /// when dataId is given; a hit ends the coroutine. A miss, or no cached copy, falls through
        /// to the reference-counted load inside the retry loop.
        /// </summary>
        public IEnumerator ResourceLoadPackingCoroutine<T>(string assetBundlePath, string assetBundleName, string _dataId, bool isCache, bool isKeep, bool isRetry, Action<T> succeeded = null, Action<string> failed = null) where T : UnityEngine.Object
        {
            while (!AssetBundleCaching.isReady)
            {
                // while loop
                yield return null;
            }

            // 通信エラーが起きたらここです
            while (assetBundleParam == null)
            {
                var task = LoadAssetBundleParam();
                while (task.MoveNext()) { yield return null; }

                // エラー表示
                if (assetBundleParam == null)
                {
                    // ダウンロードが続行中のときすべて終わるまで待機する
                    while (downloadingWWWs.Count > 0)
                    {
                        yield return null;
                    }

                    OpenNetworkError();
                    while (IsOpenedNetworkError())
                    {
                        yield return null;
                    }
                }
            }

            assetBundlePath = assetBundlePath.ToLower();
            assetBundleName = assetBundleName.ToLower();
            // The cache shortcut is taken only when a success callback exists; without one the
            // bundle goes through the normal load instead.
            if (isCache && IsCached(assetBundlePath))
            {
                if (succeeded != null)
                {
                    AssetBundle assetBundle;

                    // A bundle opened by an earlier packed load is reused, so several entries can
                    // be read without reopening it.
                    if (IsContainsMemoryCache(assetBundlePath))
                    {
                        assetBundle = GetMemoryCache(assetBundlePath);
                    }
                    else
                    {
                        // Opens the bundle directly from the version cache using the path and its
                        // file name. The bundle stays in memoryCaches until DeleteMemoryCache or
                        // DeleteAllCaches is called.
                        assetBundle = AssetBundleCaching.DirectLoadFromCache(assetBundlePath, Path.GetFileName(assetBundlePath));
                        if (assetBundle != null)
                        {
                            AddMemoryCache(assetBundlePath, assetBundle);
                        }
                    }

                    if (assetBundle != null)
                    {
                        // Example: assetBundleName 'mapbin' with dataId '3' gives 'mapbin_3'; an
                        // empty dataId leaves 'mapbin'.
                        var bundleName = string.Format("{0}{1}{2}", assetBundleName, ((!String.IsNullOrEmpty(_dataId)) ? "_" : string.Empty), _dataId);
                        AssetBundleRequest operation = assetBundle.LoadAssetAsync<T>(bundleName);
                        yield return operation;

                        T asset = operation.asset as T;
                        if (asset != null)
                        {
                            succeeded.Invoke(asset);
                            yield break;
                        }
                        else
                        {
                            // A missing entry drops the in-memory bundle so that the fallback
                            // below starts from a fresh load.
                            DeleteMemoryCache(assetBundlePath);
                            assetBundle.Unload(false);
                        }
                    }
                }
            }

            {
                // Runs once when isRetry is false. Otherwise _succeeded clears isRetry, while a
                // failure leaves it set: the loop then waits for downloads to drain, shows the
                // network error, waits for it to close and tries again, with no attempt limit.
                do
                {
                    var bundleName = string.Format("{0}{1}{2}", assetBundleName, ((!String.IsNullOrEmpty(_dataId)) ? "_" : string.Empty), _dataId);
                    Action<T> _succeeded = (asset) =>
                    {
                        if (succeeded != null)
                        {
                            succeeded.Invoke(asset);
                        }
                        isRetry = false;
                    };

                    Action<string> _failed = (name) =>
                    {
                        if (failed != null)
                        {
                            failed.Invoke(name);
                        }
                    };
                    // Stepped below with one MoveNext per frame; if the bundle was already
                    // registered, the callbacks may already have run inside this call.
                    var task = LoadPackingAssetBundle<T>(assetBundlePath, bundleName, isCache, isKeep, _succeeded, _failed);
                    while (task.MoveNext()) { yield return null; }

                    // リトライを行う場合、ダウンロードがすべて終わるまで待機しエラー表示を行う
                    if (isRetry)
                    {
                        while (downloadingWWWs.Count > 0)
                        {
                            yield return null;
                        }
                        OpenNetworkError();
                        while (IsOpenedNetworkError())
                        {
                            yield return null;
                        }
                    }
                } while (isRetry);
            }
        }

        /// <summary>
        /// Same shape as the packed single-entry loader, but collects every T component from the
        /// bundle's GameObjects. The cache path reuses the memory cache and retries over the
        /// network when nothing matches.
        /// </summary>
        public IEnumerator ResourceLoadAllPackingCoroutine<T>(string assetBundlePath, bool isCache, bool isKeep, bool isRetry, Action<T[]> succeeded = null, Action<string> failed = null) where T : Component
        {
            while (!AssetBundleCaching.isReady)
            {
                // while loop
                yield return null;
            }

            // 通信エラーが起きたらここです
            while (assetBundleParam == null)
            {
                var task = LoadAssetBundleParam();
                while (task.MoveNext()) { yield return null; }

                // エラー表示
                if (assetBundleParam == null)
                {
                    // ダウンロードが続行中のときすべて終わるまで待機する
                    while (downloadingWWWs.Count > 0)
                    {
                        yield return null;
                    }

                    OpenNetworkError();
                    while (IsOpenedNetworkError())
                    {
                        yield return null;
                    }
                }
            }

            assetBundlePath = assetBundlePath.ToLower();
            if (isCache && IsCached(assetBundlePath))
            {
                if (succeeded != null)
                {
                    AssetBundle assetBundle;

                    if (IsContainsMemoryCache(assetBundlePath))
                    {
                        assetBundle = GetMemoryCache(assetBundlePath);
                    }
                    else
                    {
                        assetBundle = AssetBundleCaching.DirectLoadFromCache(assetBundlePath, Path.GetFileName(assetBundlePath));
                        if (assetBundle != null)
                        {
                            AddMemoryCache(assetBundlePath, assetBundle);
                        }
                    }

                    if (assetBundle != null)
                    {
                        var asset = new List<T>();
                        // Loads the GameObjects asynchronously, polling once per frame until the
                        // request is done.
                        var request = assetBundle.LoadAllAssetsAsync<GameObject>();
                        while (!request.isDone)
                        {
                            yield return null;
                        }

                        foreach (GameObject gameObject in request.allAssets)
                        {
                            if (gameObject)
                            {
                                T component;
                                if (component = gameObject.GetComponent<T>())
                                {
                                    asset.Add(component);
                                }
                            }
                        }

                        // On this path, a cached bundle with no matching components is discarded
                        // and the network path tried instead. The network path reports an empty
                        // array as success.
                        if (asset.Count != 0)
                        {
                            succeeded.Invoke(asset.ToArray());
                            yield break;
                        }
                        else
                        {
                            DeleteMemoryCache(assetBundlePath);
                            assetBundle.Unload(false);
                        }
                    }
                }
            }

            {
                // Same retry rule as the packed loader: a success clears isRetry, and a failure
                // repeats after the error prompt has closed.
                do
                {
                    Action<T[]> _succeeded = (assets) =>
                    {
                        if (succeeded != null)
                        {
                            succeeded.Invoke(assets);
                        }
                        isRetry = false;
                    };
                    Action<string> _failed = (name) =>
                    {
                        if (failed != null)
                        {
                            failed.Invoke(name);
                        }
                    };
                    var task = LoadPackingAllAssetBundle<T>(assetBundlePath, isCache, isKeep, _succeeded, _failed);
                    while (task.MoveNext()) { yield return null; }

                    // リトライを行う場合、ダウンロードがすべて終わるまで待機しエラー表示を行う
                    if (isRetry)
                    {
                        while (downloadingWWWs.Count > 0)
                        {
                            yield return null;
                        }
                        OpenNetworkError();
                        while (IsOpenedNetworkError())
                        {
                            yield return null;
                        }
                    }
                } while (isRetry);
            }
        }

        /// <summary>
        /// After the same waits, a cached version with a success callback is opened straight from
        /// the version cache. The asset named assetBundleName is taken as T, and the bundle is
        /// unloaded at once with Unload(false): the asset survives, but nothing is registered or
        /// counted. That result goes to succeeded even if it is null. Otherwise the
        /// reference-counted load runs inside the retry loop.
        /// </summary>
        public IEnumerator ResourceLoadCoroutine<T>(string assetBundlePath, string assetBundleName, bool isCache, bool isKeep, bool isRetry, Action<T> succeeded = null, Action<string> failed = null) where T : UnityEngine.Object
        {
            while (!AssetBundleCaching.isReady)
            {
                // while loop
                yield return null;
            }

            // 通信エラーが起きたらここです
            while (assetBundleParam == null)
            {
                var task = LoadAssetBundleParam();
                while (task.MoveNext()) { yield return null; }

                // エラー表示
                if (assetBundleParam == null)
                {
                    // ダウンロードが続行中のときすべて終わるまで待機する
                    while (downloadingWWWs.Count > 0)
                    {
                        yield return null;
                    }

                    OpenNetworkError();
                    while (IsOpenedNetworkError())
                    {
                        yield return null;
                    }
                }
            }

            assetBundlePath = assetBundlePath.ToLower();
            assetBundleName = assetBundleName.ToLower();
            if (isCache && IsCached(assetBundlePath))
            {
                if (succeeded != null)
                {
                    // Here the asset name is the second argument, whereas the packed loaders pass
                    // the path's file name.
                    AssetBundle assetBundle = AssetBundleCaching.DirectLoadFromCache(assetBundlePath, assetBundleName);
                    if (assetBundle != null)
                    {
                        succeeded.Invoke(assetBundle.LoadAsset<T>(assetBundleName));
                        // Unload(false) closes the bundle but leaves the asset just handed to
                        // succeeded usable.
                        assetBundle.Unload(false);
                        yield break;
                    }
                }
            }

            {
                do
                {
                    Action<T> _succeeded = (asset) =>
                    {
                        if (succeeded != null)
                        {
                            succeeded.Invoke(asset);
                        }

                        isRetry = false;
                    };

                    Action<string> _failed = (name) =>
                    {
                        if (failed != null)
                        {
                            failed.Invoke(name);
                        }
                    };
                    var task = LoadAssetBundle<T>(assetBundlePath, assetBundleName, isCache, isKeep, _succeeded, _failed);
                    while (task.MoveNext()) { yield return null; }

                    // リトライを行う場合、ダウンロードがすべて終わるまで待機しエラー表示を行う
                    if (isRetry)
                    {
                        while (downloadingWWWs.Count > 0)
                        {
                            yield return null;
                        }
                        OpenNetworkError();
                        while (IsOpenedNetworkError())
                        {
                            yield return null;
                        }
                    }
                } while (isRetry);
            }

            yield break;
        }

        /// <summary>
        /// Same waits and retry loop, but with no cache shortcut: sub-asset requests always go
        /// through the reference-counted load.
        /// </summary>
        public IEnumerator ResourceLoadSubAssetCoroutine<T>(string assetBundlePath, string assetBundleName, string subAssetName, bool isCache, bool isKeep, bool isRetry, Action<T> succeeded = null, Action<string> failed = null) where T : UnityEngine.Object
        {
            while (!AssetBundleCaching.isReady)
            {
                // while loop
                yield return null;
            }

            // 通信エラーが起きたらここです
            while (assetBundleParam == null)
            {
                var task = LoadAssetBundleParam();
                while (task.MoveNext()) { yield return null; }

                // エラー表示
                if (assetBundleParam == null)
                {
                    // ダウンロードが続行中のときすべて終わるまで待機する
                    while (downloadingWWWs.Count > 0)
                    {
                        yield return null;
                    }

                    OpenNetworkError();
                    while (IsOpenedNetworkError())
                    {
                        yield return null;
                    }
                }
            }

            assetBundlePath = assetBundlePath.ToLower();
            assetBundleName = assetBundleName.ToLower();

            {
                do
                {
                    Action<T> _succeeded = (asset) =>
                    {
                        if (succeeded != null)
                        {
                            succeeded.Invoke(asset);
                        }
                        isRetry = false;
                    };
                    Action<string> _failed = (name) =>
                    {
                        if (failed != null)
                        {
                            failed.Invoke(name);
                        }
                    };
                    var task = LoadAssetBundleWithSubAssets<T>(assetBundlePath, assetBundleName, subAssetName, isCache, isKeep, _succeeded, _failed);
                    while (task.MoveNext()) { yield return null; }

                    // リトライを行う場合、ダウンロードがすべて終わるまで待機しエラー表示を行う
                    if (isRetry)
                    {
                        while (downloadingWWWs.Count > 0)
                        {
                            yield return null;
                        }
                        OpenNetworkError();
                        while (IsOpenedNetworkError())
                        {
                            yield return null;
                        }
                    }
                } while (isRetry);
            }

            yield break;
        }

        /// <summary>
        /// Synchronous and cache-only: no network and no wait. IsCached needs the parameter table
        /// to be loaded already.
        /// </summary>
        public void DirectResourceLoad<T>(AssetBundleAssetData assetData, Action<T> succeeded = null, Action<string> failed = null) where T : UnityEngine.Object
        {
            var assetBundlePath = assetData.asset_path.ToLower();
            var assetBundleName = assetData.asset_name.ToLower();
            DirectResourceLoad<T>(assetBundlePath, assetBundleName, succeeded, failed);
        }

        /// <summary>
        /// failed runs when the version is not cached or the bundle cannot be opened. It also runs
        /// when succeeded is null, even if the asset is cached. A null result from LoadAsset still
        /// goes to succeeded.
        /// </summary>
        public void DirectResourceLoad<T>(string assetBundlePath, string assetBundleName, Action<T> succeeded = null, Action<string> failed = null) where T : UnityEngine.Object
        {
            assetBundlePath = assetBundlePath.ToLower();
            assetBundleName = assetBundleName.ToLower();
            if (IsCached(assetBundlePath))
            {
                if (succeeded != null)
                {
                    AssetBundle assetBundle = AssetBundleCaching.DirectLoadFromCache(assetBundlePath, assetBundleName);
                    if (assetBundle != null)
                    {
                        succeeded.Invoke(assetBundle.LoadAsset<T>(assetBundleName));
                        assetBundle.Unload(false);
                        return;
                    }
                }
            }

            if (failed != null)
            {
                failed.Invoke(assetBundleName);
            }
        }

        /// <summary>
        /// For each non-empty name, loads that name, lowercased, with its sub-assets, and keeps the
        /// first object whose name matches without regard to case. The dictionary key keeps the
        /// caller's spelling, so 'Foo' and 'foo' become two keys. A name with no match maps to
        /// null. A null name list goes to failed.
        /// </summary>
        public void DirectResourceLoadSubAsset<T>(string assetBundlePath, string assetBundleName, List<string> subAssetNames, Action<Dictionary<string, T>> succeeded = null, Action<string> failed = null) where T : UnityEngine.Object
        {
            assetBundlePath = assetBundlePath.ToLower();
            assetBundleName = assetBundleName.ToLower();
            if (IsCached(assetBundlePath))
            {
                if (succeeded != null)
                {
                    AssetBundle assetBundle = AssetBundleCaching.DirectLoadFromCache(assetBundlePath, assetBundleName);
                    if (assetBundle != null && subAssetNames != null)
                    {
                        var assets = new Dictionary<string, T>();
                        foreach (var subAssetName in subAssetNames)
                        {
                            if (!String.IsNullOrEmpty(subAssetName))
                            {
                                // LoadAssetWithSubAssets returns the main asset together with its
                                // sub-assets; matching by name picks the requested one among them.
                                T asset = assetBundle.LoadAssetWithSubAssets<T>(subAssetName.ToLower()).FirstOrDefault(x => x.name.ToLower() == subAssetName.ToLower());

                                // A repeated name keeps a single entry.
                                assets[subAssetName] = asset;
                            }
                        }

                        succeeded.Invoke(assets);
                        // Unload(false) releases the bundle while the objects already put into the
                        // dictionary stay usable.
                        assetBundle.Unload(false);
                        return;
                    }
                }
            }

            if (failed != null)
            {
                failed.Invoke(assetBundleName);
            }
        }

        /// <summary>
        /// ネットワーク通信エラー表示用
        /// </summary>
        private static void OpenNetworkError()
        {
            // Does nothing until a callback has been attached.
            if (openNetworkError != null)
            {
                openNetworkError();
            }
        }

        /// <summary>
        /// ネットワーク通信エラー表示用callbackを設定する
        /// </summary>
        public static void AttachOpenNetworkError(Action callback)
        {
            // Replaces any earlier callback; null turns the prompt off.
            openNetworkError = callback;
        }

        /// <summary>
        /// ネットワーク通信エラー中か確認する用callback
        /// </summary>
        private static bool IsOpenedNetworkError()
        {
            // Returns false when no callback is attached, which lets the waiting loops continue at
            // once.
            return (isOpenedNetworkError != null) ? isOpenedNetworkError() : false;
        }

        /// <summary>
        /// ネットワーク通信エラー中か確認する用callback
        /// </summary>
        public static void AttachIsOpenedNetworkError(Func<bool> callback)
        {
            // Replaces any earlier callback; with null, the retry loops stop waiting on the
            // prompt.
            isOpenedNetworkError = callback;
        }

        /// <summary>
        /// Builds the table from a list the caller already has, instead of the network request. A
        /// parse failure leaves the current table in place.
        /// </summary>
        public static void ApplyInAppGameAssetBundleList(List<AssetBundleCache> assets)
        {
            AssetBundleParam param = new AssetBundleParam();
            if (param.Parse(assets))
            {
                assetBundleParam = param;
            }
        }
    }
}
