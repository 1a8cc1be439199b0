/*
 * Builds and tears down a map's scene objects through an adaptor that supplies the Map, the asset
 * and resource managers, the prefabs and the target lists. Load is a coroutine. It sets the map
 * id, fetches background info, initializes the Map and its chips, and releases cached textures the
 * new map no longer uses. Only then does it create back objects, sorted objects and environment
 * effects, in that order, with each pass filling ResourceManager.cacheMapObjects before
 * instantiating from it. The cache lasts across loads, so Flash destroys only instances while
 * Unload also empties the cache and removes the effects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AssetBundleResource;
using GameBattle;

public class MapLoader {

    /// <summary>
    /// Passed to Map.Init as the kind of caller.
    /// </summary>
    public enum CallerType {
        Battle,
        StoryEvent,
    }

    /// <summary>
    /// 目的地に関する情報を扱うためのアダプタです
    /// </summary>
    public interface IDestinationAdaptor {
        /// <summary>
        /// 呼び出し側の種類
        /// </summary>
        CallerType callerType { get; }
        /// <summary>
        /// grc
        /// </summary>
        GameReferenceContainer grc { get; }
        /// <summary>
        /// ed
        /// </summary>
        ExternalData ed { get; }
        /// <summary>
        /// リソースマネージャー
        /// </summary>
        ResourceManager rm { get; }
        /// <summary>
        /// アセットマネージャー
        /// </summary>
        ABRManager abrm { get; }
        /// <summary>
        /// マップオブジェクトSpriteStudioの作成を担当するスクリプト群
        /// </summary>
        MapObjSpriteCreate mosc { get; }
        /// <summary>
        /// MapのID
        /// </summary>
        uint mapId { get; }
        /// <summary>
        /// MapInfo
        /// </summary>
        MapInfo mapInfo { get; }
        /// <summary>
        /// EnemySetData
        /// </summary>
        EnemySetData enemySetData { get; }
        /// <summary>
        /// Map
        /// </summary>
        Map map { get; }
        /// <summary>
        /// 直前のBG PrevMapBgId
        /// </summary>
        uint prevMapBgId { get; set; }

        /// <summary>
        /// マップオブジェクトのキャラクター描画番目での描画先Transform
        /// </summary>
        Transform mapInCharaRoot { get; }
        /// <summary>
        /// マップオブジェクトソートのTextureオブジェクトのPrefab
        /// </summary>
        GameObject mapObjSortTexturePrefab { get; }
        /// <summary>
        /// マップオブジェクトソートのスプライトスタジオオブジェクトのPrefab
        /// </summary>
        GameObject mapObjSortSpriteStudioPrefab { get; }
        /// <summary>
        /// マップオブジェクトエフェクトのListのアクセッサ
        /// </summary>
        List<EnvEffect> mapEffects { get; set; }
        /// <summary>
        /// マップオブジェクトソートのListのアクセッサ
        /// </summary>
        List<MapObjSort> mapObjSorts { get; set; }
        /// <summary>
        /// マップオブジェクト背景ソートのListのアクセッサ
        /// </summary>
        List<MapObjSort> mapObjBacks { get; set; }
        /// <summary>
        /// マップエフェクト背景Rootのアクセッサ
        /// </summary>
        Transform mapEffectBackRoot { get; }
        /// <summary>
        /// マップエフェクト床Rootのアクセッサ
        /// </summary>
        Transform mapEffectFloorRoot { get; }
        /// <summary>
        /// マップエフェクト前面Rootのアクセッサ
        /// </summary>
        Transform mapEffectFrontRoot { get; }
        /// <summary>
        /// マップエフェクトのPrefab
        /// </summary>
        GameObject mapEffectPrefab { get; }
    }

    /// <summary>
    /// The only source of state: every list, root and manager the loader reads or fills is reached
    /// through it, so loaders sharing one adaptor share caches and lists.
    /// </summary>
    readonly IDestinationAdaptor adaptor;
    MapLoader prevMapLoader;

    public MapLoader(IDestinationAdaptor adaptor) {
        this.adaptor = adaptor;
    }

    /// <summary>
    /// True only when a previous loader exists and its adaptor has the same map id as this one.
    /// </summary>
    bool loadAsFlyweight {
        get {
            return this.prevMapLoader != null && this.prevMapLoader.adaptor.mapId == this.adaptor.mapId;
        }
    }

    /// <summary>
    /// Runs on coroutineRunner, and callback receives the attacker set as it stood before this
    /// load, not the new one. Throws NullReferenceException at once when the adaptor has no
    /// MapInfo, and from inside the background callback when no background info arrives.
    /// </summary>
    public IEnumerator Load(MonoBehaviour coroutineRunner, bool useBGChip, System.Action<List<WaveInfo>> callback) {
        this.adaptor.map.mapId = this.adaptor.mapId;
        MapInfo mapInfo = this.adaptor.mapInfo;
        if (mapInfo == null) {
            throw new System.NullReferenceException("MapLoader is not support Null Map.");
        }
        // These copies are taken before Map.Init, so the comparison later on sets the previous
        // map's objects, effects and attackers against the newly initialized ones.
        List<MapObj> oldMapObjList = new List<MapObj>(this.adaptor.map.mapObjList);
        List<EnvEff> oldMapEnvEffectList = new List<EnvEff>(this.adaptor.map.mapEffList);
        List<WaveInfo> oldAttackerSet = new List<WaveInfo>(this.adaptor.map.attackerSet);

        // Cleared by the background callback on both its success and error paths; the loop after
        // the call holds the coroutine until then.
        bool wait = true;

        yield return coroutineRunner.StartCoroutine(this.adaptor.abrm.LoadMapBgInfo(mapInfo.mapBgId, (mapBgInfo) => {
            if (mapBgInfo == null) {
                throw new System.NullReferenceException("MapLoader is not support Null MapBgInfo.");
            }
            try {
                this.adaptor.map.Init(mapInfo, mapBgInfo, this.adaptor.enemySetData, this.adaptor.callerType);
                // Background chips replace the map's own chips only when the background provides
                // them and the caller passed useBGChip.
                this.adaptor.map.SetMapChip(mapBgInfo.isChangeMapChip && useBGChip ? mapBgInfo.changeMaps : mapInfo.map);
            } catch (System.Exception e) {
                // On failure the error is logged and cache cleanup is skipped, but Load still goes
                // on to create objects and invoke the callback.
                Debug.LogException(e);
                wait = false;
                return;
            }
            if (this.adaptor.prevMapBgId != this.adaptor.mapInfo.mapBgId) {
            }
            // Recorded only after a successful Init, so the next load compares against this
            // background.
            this.adaptor.prevMapBgId = this.adaptor.mapInfo.mapBgId;
            Resources.UnloadUnusedAssets();

            // Cache entries whose objects drop out of the new map are collected by kind. An old
            // object is kept when the new list has one with the same id, effect flag and
            // SpriteStudio flag. For example, an old texture object 12 that is missing from the
            // new list and has a cache entry goes to the texture list. The id key stops a repeated
            // object from being queued twice.
            List<MapObj> newMapObjList = new List<MapObj>(this.adaptor.map.mapObjList);
            Dictionary<int, ResourceManager.CacheMapObject> mapTexObjDelList = new Dictionary<int, ResourceManager.CacheMapObject>();
            Dictionary<int, ResourceManager.CacheMapObject> mapSSObjDelList = new Dictionary<int, ResourceManager.CacheMapObject>();
            Dictionary<int, ResourceManager.CacheMapObject> mapEffObjDelList = new Dictionary<int, ResourceManager.CacheMapObject>();
            foreach (var oldMapObj in oldMapObjList) {
                MapObj newMapObj = newMapObjList.Find(x => x.mapObjId == oldMapObj.mapObjId && x.isEffect == oldMapObj.isEffect
                    && x.isSpriteStudio == oldMapObj.isSpriteStudio);
                if (newMapObj != null) {
                    continue;
                }

                // Only objects that still have a cache entry are released; uncached ones need
                // nothing done.
                ResourceManager.CacheMapObject cachedMapObj = this.adaptor.rm.cacheMapObjects.Find(x => x.mapObjId == oldMapObj.mapObjId
                    && x.isEffect == oldMapObj.isEffect && x.isSpriteStudio == oldMapObj.isSpriteStudio);
                if (cachedMapObj == null) {
                    continue;
                }

                if (oldMapObj.isEffect) {
                    if (!mapEffObjDelList.ContainsKey(oldMapObj.mapObjId)) {
                        mapEffObjDelList.Add(oldMapObj.mapObjId, cachedMapObj);
                    }
                } else if (oldMapObj.isSpriteStudio) {
                    if (!mapSSObjDelList.ContainsKey(oldMapObj.mapObjId)) {
                        mapSSObjDelList.Add(oldMapObj.mapObjId, cachedMapObj);
                    }
                } else {
                    if (!mapTexObjDelList.ContainsKey(oldMapObj.mapObjId)) {
                        mapTexObjDelList.Add(oldMapObj.mapObjId, cachedMapObj);
                    }
                }
            }

            List<EnvEff> newMapEnvEffectList = new List<EnvEff>(this.adaptor.map.mapEffList);
            // Environment effects are matched by id alone, and a stale cache entry goes into the
            // texture list so that its live effects are destroyed below.
            foreach (var oldMapEffect in oldMapEnvEffectList) {
                EnvEff newMapEnvEffect = newMapEnvEffectList.Find(x => x.mapObjId == oldMapEffect.mapObjId);
                if (newMapEnvEffect != null) {
                    continue;
                }

                ResourceManager.CacheMapObject cacheMapObj = this.adaptor.rm.cacheMapObjects.Find(x => x.mapObjId == oldMapEffect.mapObjId);
                if (cacheMapObj == null) {
                    continue;
                }

                if (!mapTexObjDelList.ContainsKey(oldMapEffect.mapObjId)) {
                    mapTexObjDelList.Add(oldMapEffect.mapObjId, cacheMapObj);
                }
            }

            // Texture entries can also back live EnvEffect instances. Those with the same id are
            // destroyed and removed from mapEffects before the entry is cleared and taken out of
            // the cache.
            foreach (var x in mapTexObjDelList.Values) {
                if (x == null) {
                    continue;
                }
                List<EnvEffect> removeObj = this.adaptor.mapEffects.FindAll(y => y.envEff.mapObjId == x.mapObjId);
                foreach (var obj in removeObj) {
                    this.SafeDestroy(obj);
                    this.adaptor.mapEffects.Remove(obj);
                }
                x.Clear();
                this.adaptor.rm.cacheMapObjects.Remove(x);
            }
            // SpriteStudio and effect entries are only cleared and removed; no scene objects are
            // destroyed for them here.
            foreach (var x in mapSSObjDelList.Values) {
                if (x == null) {
                    continue;
                }
                x.Clear();
                this.adaptor.rm.cacheMapObjects.Remove(x);
            }
            foreach (var x in mapEffObjDelList.Values) {
                if (x == null) {
                    continue;
                }
                x.Clear();
                this.adaptor.rm.cacheMapObjects.Remove(x);
            }
            wait = false;
        }, null));
        while (wait) {
            yield return null;
        }

        // 先にbackを作っておく
        yield return coroutineRunner.StartCoroutine(this.CreateMapObjBacks(coroutineRunner));
        // Sorted objects follow the backs, and effects come last. Each pass sees the cache as the
        // earlier passes left it, so an effect whose id a sort pass already cached is not loaded
        // again.
        yield return coroutineRunner.StartCoroutine(this.CreateMapObjSorts(coroutineRunner));
        yield return coroutineRunner.StartCoroutine(this.CreateEnvEffects(coroutineRunner));

        // Receives the attacker list copied before Init.
        callback(oldAttackerSet);
    }

    /// <summary>
    /// Handles layer 0 plain-texture objects in two passes. The first pass loads any texture not
    /// already cached under the same id and flags. The second instantiates one MapObjSort per
    /// object under the back effect root and adds it to mapObjBacks.
    /// </summary>
    private IEnumerator CreateMapObjBacks(MonoBehaviour coroutineRunner) {
        foreach (var mapObj in this.adaptor.map.mapObjList) {
            bool wait = true;
            if (mapObj.layer != 0) {
                continue;
            }
            if (mapObj.isEffect) {
                continue;
            }

            if (mapObj.isSpriteStudio) {
                continue;
            }

            if (this.adaptor.rm.cacheMapObjects.Find(x => x.mapObjId == mapObj.mapObjId && x.isEffect == mapObj.isEffect
                && x.isSpriteStudio == mapObj.isSpriteStudio) != null) {
                continue;
            }
            // objTex and wait are set by the loader's callback, and the loop below holds until
            // that callback has run.
            Texture2D objTex = null;
            yield return coroutineRunner.StartCoroutine(this.adaptor.abrm.LoadMapObjTextureCoroutine(mapObj.mapObjId, (result) => {
                objTex = result;
                wait = false;
            }));

            while (wait) {
                yield return null;
            }

            // A failed load leaves no cache entry, so a later load of this map tries again.
            if (objTex != null) {
                ResourceManager.CacheMapObject cache = new ResourceManager.CacheMapObject();
                cache.isEffect = mapObj.isEffect;
                cache.isSpriteStudio = mapObj.isSpriteStudio;
                cache.objTex = objTex;
                cache.mapObjId = mapObj.mapObjId;
                this.adaptor.rm.cacheMapObjects.Add(cache);
            }
        }

        foreach (var mapObj in this.adaptor.map.mapObjList) {
            if (mapObj.layer != 0) {
                continue;
            }
            if (mapObj.isEffect) {
                continue;
            }

            if (mapObj.isSpriteStudio) {
                continue;
            }
            MapObjSort mapObjSort = GameObjectExtension.Instantiate<MapObjSort>(this.adaptor.mapObjSortTexturePrefab, this.adaptor.mapEffectBackRoot);
            mapObjSort.mapGimmickId = mapObj.mapGimmickId;
            mapObjSort.layer = (MapObj.Layer)mapObj.layer;
            mapObjSort.format = MapObj.Format.Texture;
            // Children take the rendering layer of the back root.
            mapObjSort.gameObject.SetLayerRecursively(this.adaptor.mapEffectBackRoot.gameObject.layer);

            var vs = GameManager.instance.ConvertMapPosition(mapObj.x, mapObj.y);
            mapObjSort.mapPosition = vs.FlipY();

            // Lookup by id alone can match a SpriteStudio or effect entry with the same id. If
            // pass one failed to load the texture, this returns null and no texture is set.
            ResourceManager.CacheMapObject cacheMapObj = this.adaptor.rm.cacheMapObjects.Find(x => x.mapObjId == mapObj.mapObjId);
            Texture2D objTexture = cacheMapObj != null ? cacheMapObj.objTex : null;
            mapObjSort.objTexture.mainTexture = objTexture;
            if (objTexture != null) {
                // The texture quad is sized to mapBackTexSize, and the root is scaled by
                // mapFieldHeight over that size, so the drawn height equals the field height. With
                // a field 640 high and a size of 1280, the root scale is 0.5 and the quad is 1280,
                // giving 640.
                int scaleW = this.adaptor.grc.mapBackTexSize;
                int scaleH = this.adaptor.grc.mapBackTexSize;
                float ratio = (float)this.adaptor.grc.mapFieldHeight / (float)scaleH;
                mapObjSort.transform.localScale = new Vector3(
                    ratio,
                    ratio,
                    1.0f);
                // Flipping mirrors only the texture child by negating its x scale.
                if (mapObj.isFlip) {
                    mapObjSort.objTexture.transform.localScale = new Vector3(-scaleW, scaleH, 1);
                } else {
                    mapObjSort.objTexture.transform.localScale = new Vector3(scaleW, scaleH, 1);
                }
                // baseLine stays unchanged when no texture was found.
                mapObjSort.baseLine = mapObj.baseLine;
            }
            // Added even without a texture, so mapObjBacks gets one entry for each qualifying
            // object.
            this.adaptor.mapObjBacks.Add(mapObjSort);
        }
    }

    /// <summary>
    /// Covers non-effect objects on layers 3, 5 and 6. It caches textures or SpriteStudio
    /// placeholders, has mosc load every SpriteStudio id in the cache, then instantiates layer 3
    /// objects in both formats and layer 5 and 6 objects in SpriteStudio format.
    /// </summary>
    private IEnumerator CreateMapObjSorts(MonoBehaviour coroutineRunner) {
        foreach (var mapObj in this.adaptor.map.mapObjList) {
            bool wait = true;
            if (mapObj.layer != 3 && mapObj.layer != 5 && mapObj.layer != 6) {
                continue;
            }
            if (mapObj.isEffect) {
                continue;
            }

            if (mapObj.isSpriteStudio) {
                if (this.adaptor.rm.cacheMapObjects.Find(x => x.mapObjId == mapObj.mapObjId && x.isEffect == mapObj.isEffect 
                        && x.isSpriteStudio == mapObj.isSpriteStudio) != null) {
                    continue;
                }


                // SpriteStudio entries hold no texture; the entry only marks the id for the mosc
                // load list below.
                ResourceManager.CacheMapObject cache = new ResourceManager.CacheMapObject();
                cache.isEffect = mapObj.isEffect;
                cache.isSpriteStudio = mapObj.isSpriteStudio;
                cache.mapObjId = mapObj.mapObjId;
                this.adaptor.rm.cacheMapObjects.Add(cache);
            } else {
                if (this.adaptor.rm.cacheMapObjects.Find(x => x.mapObjId == mapObj.mapObjId && x.isEffect == mapObj.isEffect
                    && x.isSpriteStudio == mapObj.isSpriteStudio) != null) {
                    continue;
                }

                Texture2D objTex = null;
                yield return coroutineRunner.StartCoroutine(this.adaptor.abrm.LoadMapObjTextureCoroutine(mapObj.mapObjId, (result) => {
                    objTex = result;
                    wait = false;
                }));

                while (wait) {
                    yield return null;
                }

                if (objTex != null) {
                    ResourceManager.CacheMapObject cache = new ResourceManager.CacheMapObject();
                    cache.isEffect = mapObj.isEffect;
                    cache.isSpriteStudio = mapObj.isSpriteStudio;
                    cache.objTex = objTex;
                    cache.mapObjId = mapObj.mapObjId;
                    this.adaptor.rm.cacheMapObjects.Add(cache);
                }
            }
        }

        // Walks the whole cache, so SpriteStudio ids kept from an earlier load are queued again
        // along with the new ones.
        foreach (var x in this.adaptor.rm.cacheMapObjects) {
            if (!x.isSpriteStudio) {
                continue;
            }

            this.adaptor.mosc.AddLoadList(x.mapObjId);
        }

        {
            // Waits for mosc to signal that the queued objects are loaded, since CreateMapObj
            // below builds from them.
            bool wait = true;
            yield return coroutineRunner.StartCoroutine(this.adaptor.mosc.LoadMapObj(() => {
                wait = false;
            }));
            while (wait) {
                yield return null;
            }
        }

        foreach (var mapObj in this.adaptor.map.mapObjList) {
            if (mapObj.layer == 3) {
                if (mapObj.isEffect) {
                    continue;
                }

                if (mapObj.isSpriteStudio) {
                    int targetLayer = this.adaptor.mapInCharaRoot.gameObject.layer;
                    var mapObjSort = GameObjectExtension.Instantiate<MapObjSort>(this.adaptor.mapObjSortSpriteStudioPrefab, this.adaptor.mapInCharaRoot);
                    mapObjSort.mapGimmickId = mapObj.mapGimmickId;
                    mapObjSort.layer = (MapObj.Layer)mapObj.layer;
                    mapObjSort.format = MapObj.Format.SpriteStudio;
                    mapObjSort.gameObject.SetLayerRecursively(targetLayer);

                    // The SpriteStudio object is parented under the sort object and reset to its
                    // origin and to unit scale, so the sort object's transform alone places it.
                    var so = this.adaptor.mosc.CreateMapObj(mapObj.mapObjId);
                    mapObjSort.spriteController = so;
                    so.transform.parent = mapObjSort.transform;

                    so.transform.localPosition = Vector3.zero;
                    so.transform.localScale = Vector3.one;
                    so.SetLayer(targetLayer);
                    // Back objects draw 50 queue slots below the background panel and on the
                    // Ground order layer; other objects share the center panel queue.
                    if (mapObj.isBackMapObj) {
                        so.SetRenderQueue(GameManager.instance.renderQueue_bgPanel - 50);
                        so.SetOrderLayer(GameBattle.GameUtility.OrderLayer.Ground);
                        mapObjSort.isBackObj = true;
                    } else {
                        so.SetRenderQueue(GameManager.instance.renderQueue_centerPanel);
                    }

                    // Removes the suffix Unity adds to instantiated object names.
                    mapObjSort.name = mapObjSort.name.Replace("(Clone)", string.Empty);
                    Vector3 v = GameManager.instance.ConvertMapPosition(mapObj.x, mapObj.y);
                    mapObjSort.mapPosition = v.FlipY();
                    // z becomes a depth key taken from the screen y, lowered by baseLine and
                    // normalized. With y 300, baseLine 20 and invHeight 1/640, z = 280 / 640 * 100
                    // = 43.75.
                    v.z = v.y;
                    if (mapObj.isFlip) {
                        mapObjSort.transform.localScale = new Vector3(-1, 1, 1);
                    }

                    // baseLine affects depth only when CreateMapObj returned a controller.
                    if (mapObjSort.spriteController != null) {
                        mapObjSort.baseLine = (mapObj.baseLine);
                        v.z = v.z - mapObj.baseLine; // (基準線)
                        int animeNo = 0;
                        mapObjSort.spriteController.PlayEffectLabelNext(ref animeNo, true, true);
                    }

                    if (GameManager.instance) {
                        v.z = v.z * GameManager.instance.invHeight * 100.0f;
                    } else {
                        // Without a GameManager, 1 / virtualScreenHeight takes the place of
                        // invHeight.
                        v.z = v.z * (1.0f / SystemConfig.virtualScreenHeight) * 100.0f;
                    }
                    mapObjSort.transform.localPosition = v;
                    this.adaptor.mapObjSorts.Add(mapObjSort);
                } else {
                    MapObjSort mapObjSort = GameObjectExtension.Instantiate<MapObjSort>(this.adaptor.mapObjSortTexturePrefab, this.adaptor.mapInCharaRoot);
                    mapObjSort.mapGimmickId = mapObj.mapGimmickId;
                    mapObjSort.layer = (MapObj.Layer)mapObj.layer;
                    mapObjSort.format = MapObj.Format.Texture;
                    mapObjSort.gameObject.SetLayerRecursively(this.adaptor.mapInCharaRoot.gameObject.layer);

                    var vs = GameManager.instance.ConvertMapPosition(mapObj.x, mapObj.y);
                    mapObjSort.mapPosition = vs.FlipY();

                    ResourceManager.CacheMapObject cacheMapObj = this.adaptor.rm.cacheMapObjects.Find(x => x.mapObjId == mapObj.mapObjId);
                    Texture2D objTexture = cacheMapObj != null ? cacheMapObj.objTex : null;
                    mapObjSort.objTexture.mainTexture = objTexture;
                    // objTexture is read only after the null check below, so a missing texture
                    // leaves the object unscaled.
                    if (objTexture != null) {
                        // Texture pixels are divided by the map object image scale, so 256 pixels
                        // at a scale of 2 gives 128; the int cast drops any fraction.
                        int objTexWidth = (int)(objTexture.width / ImageScale.mapObjImageScaleX);
                        int objTexHeight = (int)(objTexture.height / ImageScale.mapObjImageScaleY);
                        if (mapObj.isFlip) {
                            mapObjSort.objTexture.transform.localScale = new Vector3(-objTexWidth, objTexHeight, 1);
                            // After mirroring, the quad is shifted by its width along x.
                            mapObjSort.objTexture.transform.localPosition = new Vector3(objTexWidth, 0f, 0);
                        } else {
                            mapObjSort.objTexture.transform.localScale = new Vector3(objTexWidth, objTexHeight, 1);
                        }
                        mapObjSort.baseLine = mapObj.baseLine;
                    }
                    this.adaptor.mapObjSorts.Add(mapObjSort);
                }
            } else if (mapObj.layer == 5 || mapObj.layer == 6) {
                // Only SpriteStudio objects are instantiated on layers 5 and 6; texture objects on
                // these layers were cached above but get no instance.
                if (mapObj.isSpriteStudio) {
                    int targetLayer = this.adaptor.mapInCharaRoot.gameObject.layer;
                    var mapObjSort = GameObjectExtension.Instantiate<MapObjSort>(this.adaptor.mapObjSortSpriteStudioPrefab, this.adaptor.mapInCharaRoot);
                    mapObjSort.mapGimmickId = mapObj.mapGimmickId;
                    mapObjSort.layer = (MapObj.Layer)mapObj.layer;
                    mapObjSort.format = MapObj.Format.SpriteStudio;
                    mapObjSort.gameObject.SetLayerRecursively(targetLayer);

                    var so = this.adaptor.mosc.CreateMapObj(mapObj.mapObjId);
                    mapObjSort.spriteController = so;
                    so.transform.parent = mapObjSort.transform;

                    so.transform.localPosition = Vector3.zero;
                    so.transform.localScale = Vector3.one;
                    so.SetLayer(targetLayer);
                    so.SetRenderQueue(GameManager.instance.renderQueue_centerPanel - 1);

                    mapObjSort.name = mapObjSort.name.Replace("(Clone)", string.Empty);
                    // Placed on the boss grid instead of through ConvertMapPosition.
                    Vector3 v = ConvertBossPosition(mapObj.x, mapObj.y);
                    mapObjSort.mapPosition = v.FlipY();
                    v.z = v.y;
                    if (mapObj.isFlip) {
                        mapObjSort.transform.localScale = new Vector3(-1, 1, 1);
                    }

                    if (mapObjSort.spriteController != null) {
                        mapObjSort.baseLine = (mapObj.baseLine);
                        v.z = v.z - mapObj.baseLine; // (基準線)
                        int animeNo = 0;
                        mapObjSort.spriteController.PlayEffectLabelNext(ref animeNo, true, true);
                        // These draw on the Back order layer, unlike the layer 3 objects.
                        mapObjSort.spriteController.SetOrderLayer(GameBattle.GameUtility.OrderLayer.Back);
                    }

                    // Depth is fixed at 50, replacing the value computed above from y and
                    // baseLine.
                    v.z = 50.0f;
                    mapObjSort.transform.localPosition = v;
                    this.adaptor.mapObjSorts.Add(mapObjSort);
                    // Starts inactive, unlike the layer 3 objects.
                    mapObjSort.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Maps pixel coordinates to a 32-pixel grid shifted back by one cell, then to screen space
    /// centered on the origin. For x 64 and y 96, modifyX is 1 and modifyY is 2. That gives X =
    /// 37.5 - W/2 + 18.75 and Y = -2 * mapFieldHeight/20 + H/2, where W and H are the virtual
    /// screen size. Integer division truncates, so x from 32 to 63 gives cell 0 and x from 0 to 31
    /// gives -1.
    /// </summary>
    private Vector2 ConvertBossPosition(int x, int y) {
        int mapConfigTileSize = 32;
        float bufferBossMapTileWidth = 37.5f;
        float tempTileHeight = this.adaptor.grc.mapFieldHeight / 20.0f;

        int modifyX = (x / mapConfigTileSize) - 1;//現状 地面２１マス目を(X座標的に５４６ピクセルの地点)を0にしているため１つずらしてます
        int modifyY = (y / mapConfigTileSize) - 1;//現状 地面２４マス目を(Y座標的に４２８ピクセルの地点)を0にしているため１つずらしてます

        float convertXBufferPosition = modifyX * bufferBossMapTileWidth - SystemConfig.virtualScreenWidth * 0.5f + (bufferBossMapTileWidth * 0.5f);

        float convertYBufferPosition = -modifyY * tempTileHeight + SystemConfig.virtualScreenHeight * 0.5f;

        return new Vector2(convertXBufferPosition, convertYBufferPosition);
    }

    /// <summary>
    /// Creates one EnvEffect per map effect entry. It reuses any cache entry with the same id,
    /// whatever its kind, and loads the texture otherwise. An entry whose texture fails to load is
    /// skipped entirely.
    /// </summary>
    private IEnumerator CreateEnvEffects(MonoBehaviour coroutineRunner) {
        foreach (var envEff in this.adaptor.map.mapEffList) {
            bool wait = true;

            ResourceManager.CacheMapObject cachedMapEffTexture = this.adaptor.rm.cacheMapObjects.Find(x => x.mapObjId == envEff.mapObjId);
            if (cachedMapEffTexture == null) {
                Texture2D objTex = null;
                yield return coroutineRunner.StartCoroutine(this.adaptor.abrm.LoadMapObjTextureCoroutine(envEff.mapObjId, (result) => {
                    objTex = result;
                    wait = false;
                }));
                while (wait) {
                    yield return null;
                }
                if (objTex == null) {
                    continue;
                }
                cachedMapEffTexture = new ResourceManager.CacheMapObject();
                cachedMapEffTexture.objTex = objTex;
                cachedMapEffTexture.mapObjId = envEff.mapObjId;
                this.adaptor.rm.cacheMapObjects.Add(cachedMapEffTexture);
            }

            Transform parent;
            // MapBack, BehindMapObj and Front each pick their own root; any other layer falls back
            // to the back root.
            if (envEff.layer == MapObj.Layer.MapBack) { // Back
                parent = this.adaptor.mapEffectBackRoot;
            } else if (envEff.layer == MapObj.Layer.BehindMapObj) { // MapObj前面
                parent = this.adaptor.mapEffectFloorRoot;
            } else if (envEff.layer == MapObj.Layer.Front) { // Front
                parent = this.adaptor.mapEffectFrontRoot;
            } else {
                parent = this.adaptor.mapEffectBackRoot;
            }
            EnvEffect effect = GameObjectExtension.Instantiate<EnvEffect>(this.adaptor.mapEffectPrefab, parent);
            Texture2D targetTexture = cachedMapEffTexture.objTex;
            bool srcFlipX = false;
            bool srcFlipY = false;
            effect.gameObject.SetLayerRecursively(parent.gameObject.layer);
            RectTransform trans = effect.tex.rectTransform;
            effect.tex.mainTexture = targetTexture;
            trans.localScale = new Vector3(1f, 1f, 1f);
            // A negative y is used as its absolute value here and for the animation start below,
            // so -120 becomes 120; the end position is copied as is.
            effect.mapPosition = this.adaptor.map.ConvertMapPosition(envEff.mapPosX, envEff.mapPosY >= 0 ? envEff.mapPosY : -envEff.mapPosY);

            // Source sizes are looked up by id minus one, so id 1 reads index 0; an id of 0, or
            // one past the end of the list, throws.
            Rect output = envEff.toMapObj().ResizeMapObj(targetTexture, this.adaptor.grc.mapObjSrcSizeList[(int)envEff.mapObjId - 1]);
            trans.sizeDelta = new Vector2(output.width, output.height);
            effect.tex.uvRect = output;
            effect.tex.flipX = srcFlipX;
            effect.tex.flipY = srcFlipY;
            effect.envEff = envEff;

            effect.startFrame = envEff.startFrame;
            effect.endFrame = envEff.endFrame;

            effect.moveFrame = envEff.moveFrame;
            // Start positions equal the placed position, while end positions and moveFrame are
            // copied unchanged from the entry.
            effect.animeMoveX = effect.mapStartPosX = envEff.mapPosX;
            effect.mapEndPosX = envEff.mapEndPosX;
            effect.animeMoveY = effect.mapStartPosY = envEff.mapPosY >= 0 ? envEff.mapPosY : -envEff.mapPosY;
            effect.mapEndPosY = envEff.mapEndPosY;

            effect.radianT = envEff.rotationTheta;
            effect.degreeR = envEff.rotationSpeed;

            effect.alphaT = envEff.rotationAlphaTheta;
            effect.degreeA = envEff.rotationAlphaSpeed;

            effect.color = new Color(1f, 1f, 1f, 1f);
            effect.tex.color = new Color(1, 1, 1, 1);
            effect.gameObject.SetActive(true);
            this.adaptor.mapEffects.Add(effect);
        }

        yield break;
    }

    /// <summary>
    /// Destroys every instantiated map object and effect and clears each cache entry before
    /// emptying the cache. It then has the resource manager drop all map object and effect
    /// textures, so the next Load fetches every texture again.
    /// </summary>
    public void Unload() {
        foreach (var mapObjSort in this.adaptor.mapObjSorts) {
            this.SafeDestroy(mapObjSort);
        }
        this.adaptor.mapObjSorts.Clear();

        foreach (var mapObjSort in this.adaptor.mapObjBacks) {
            this.SafeDestroy(mapObjSort);
        }
        this.adaptor.mapObjBacks.Clear();

        foreach (var co in this.adaptor.rm.cacheMapObjects) {
            co.Clear();
        }
        this.adaptor.rm.cacheMapObjects.Clear();

        foreach (var effect in this.adaptor.mapEffects) {
            this.SafeDestroy(effect);
        }
        this.adaptor.mapEffects.Clear();

        this.adaptor.rm.UnloadMapEffTextureAll();
        this.adaptor.rm.UnloadMapObjTextureAll();
    }

    /// <summary>
    /// Unity's bool conversion is false for null and for destroyed objects, so those are skipped.
    /// The whole GameObject is destroyed, not just the component.
    /// </summary>
    void SafeDestroy<T>(T mono) where T : Component {
        if (mono) {
            UnityEngine.Object.DestroyObject(mono.gameObject);
        }
    }

    /// <summary>
    /// Destroys only the sorted and back objects. Cache entries and environment effects remain, so
    /// a following Load can reuse the cached textures.
    /// </summary>
    public void Flash() {
        foreach (var mapObjSort in this.adaptor.mapObjSorts) {
            this.SafeDestroy(mapObjSort);
        }
        this.adaptor.mapObjSorts.Clear();

        foreach (var mapObjSort in this.adaptor.mapObjBacks) {
            this.SafeDestroy(mapObjSort);
        }
        this.adaptor.mapObjBacks.Clear();
    }
}
