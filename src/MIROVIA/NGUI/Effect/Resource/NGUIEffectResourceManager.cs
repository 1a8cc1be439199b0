/*
 * Builds and caches NGUI effect controllers keyed by asset type and effect name, and loads the
 * mask and blend textures they need from asset bundles through shared, reference-counted loads. A
 * request goes from GetEffect to LoadEffectAsync, which fans out to Load for five texture slots.
 * Each file has one LoaderTask that runs the bundle load once and hands the texture to every
 * waiting callback. Masks are cached per asset type, while blend textures share one table across
 * types. Release finds tasks by texture name and drops a task only when its count runs out, so the
 * next request for that file loads it again; OnDestroy frees everything whatever the counts.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using MIROVIA.NGUI.Effect.Import;
using MIROVIA.NGUI.Effect.Asset;

namespace MIROVIA.NGUI.Effect.Resource
{
    public class NGUIEffectResourceManager : SingleObject<NGUIEffectResourceManager>
    {
        private static ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
        private static ResourceManager rm { get { return SingleObject<ResourceManager>.instance; } }
        /// <summary>
        /// Each accessor resolves its singleton on every use rather than holding a reference.
        /// </summary>
        private static AssetBundleResource.ABRManager abrm { get { return SingleObject<AssetBundleResource.ABRManager>.instance; } }
        private static NetworkManager nm { get { return SingleObject<NetworkManager>.instance; } }

        /// <summary>
        /// Live controllers per type and name; an entry whose GameObject was destroyed stays in the
        /// dictionary but is treated as missing and replaced on the next request.
        /// </summary>
        private TypeEffectList cachedEffect = new TypeEffectList();
        /// <summary>
        /// In-flight and loaded mask textures, one table per asset type, keyed by file name.
        /// </summary>
        private TypeMaskList cachedMask = new TypeMaskList();
        /// <summary>
        /// Blend and blur textures share this single table for every asset type, keyed by file
        /// name.
        /// </summary>
        private Blend cachedBlend = new Blend();

        /// <summary>
        /// Returns a cached live controller, or creates one under this manager and starts its
        /// texture load; the new controller is returned at once, before its textures arrive.
        /// Returns null, and creates nothing, when the resource manager has no entry for the type
        /// or the name.
        /// </summary>
        private NGUIEffectController GetEffect(AssetType type, string effectName)
        {
            NGUIEffectController ctrl;
            if (!cachedEffect.TryGetEffect(type, effectName, out ctrl))
            {
                // 効果データが含まれているフォルダを直接指定しないといけないので, リソースマネージャーから取得します.
                Dictionary<string, Data> nguiEffects;
                if (!rm.nguiEffects.TryGetList(type, out nguiEffects)) return null;

                Data data;
                if (!nguiEffects.TryGetValue(effectName, out data)) return null;

                ctrl = cachedEffect.GetEffectOrCreate(type, effectName);
                ctrl.transform.parent = base.transform;
                StartCoroutine(LoadEffectAsync(ctrl, type, data, effectName));
            }
            return ctrl;
        }

        public List<UITexture> SetCardEffect(uint id, UIWidget widget)
        {
            // Every card effect is detached from the widget first, so layers from an earlier card
            // do not stay on it.
            RemoveEffect(AssetType.Card, widget);
            // D5 pads the id to five digits, so id 42 looks up "card_00042".
            var ctrl = GetEffect(AssetType.Card, string.Format("card_{0:D5}", id));

            var effects = new List<UITexture>();
            // When the main effect is missing, no extra layers are looked up and the returned list
            // is empty.
            if (!ctrl) return effects;
            else effects.Add(ctrl.SetEffect(widget));

            string other = string.Format("card_{0:D5}_", id);
            // Extra layers are all card keys containing "card_00042_" anywhere in the name, such
            // as "card_00042_a"; each is attached to the same widget after the main effect.
            var opt = rm.nguiEffects[AssetType.Card].Keys.Where(d => 0 <= d.IndexOf(other));

            foreach (var o in opt)
            {
                ctrl = GetEffect(AssetType.Card, o);
                if (!ctrl) continue;
                effects.Add(ctrl.SetEffect(widget));
            }

            return effects;
        }

        public UITexture SetIconEffect(uint id, UIWidget widget)
        {
            // Only effects of this type are detached from the widget; effects of other types
            // attached to it stay.
            RemoveEffect(AssetType.Icon, widget);
            NGUIEffectController ctrl = GetEffect(AssetType.Icon, string.Format("icon_{0:D5}", id));
            return ctrl ? ctrl.SetEffect(widget) : null;
        }

        public UITexture SetUXEffect(string name, UIWidget widget)
        {
            // A name with no UX entry yields null, after the widget has already been cleared of UX
            // effects.
            RemoveEffect(AssetType.UX, widget);
            NGUIEffectController ctrl = GetEffect(AssetType.UX, name);
            return ctrl ? ctrl.SetEffect(widget) : null;
        }

        private void RemoveEffect(AssetType type, UIWidget widget)
        {
            EffectList el;
            if (cachedEffect.TryGetValue(type, out el))
                el.RemoveEffect(widget);
        }

        /// <summary>
        /// Detaches the widget from live controllers of every type; destroyed controllers are
        /// skipped by Effects.
        /// </summary>
        public void RemoveEffect(UIWidget widget)
        {
            foreach (var ctrl in cachedEffect.Effects)
            {
                ctrl.RemoveEffect(widget);
            }
        }

        /// <summary>
        /// Bit flags marking which of the five texture slots has reported back. Complete is 0xff
        /// &gt;&gt; 3 = 31 = 1 | 2 | 4 | 8 | 16, so the result equals it only once every slot flag
        /// is set; Setup is zero, the starting state.
        /// </summary>
        enum LoadResult
        {
            Setup = 0,
            Mask = 1,
            Blend1 = 1 << 1,
            Blend2 = 1 << 2,
            Blend3 = 1 << 3,
            Blur = 1 << 4,
            Complete = 0xff >> 3
        }

        /// <summary>
        /// Waits until every slot callback has run, including those that delivered null, then hands
        /// the textures and a cloned parameter set to the controller.
        /// </summary>
        private IEnumerator LoadEffectAsync(NGUIEffectController effect, AssetType type, Data data, string effectName)
        {
            Texture2D mask = null, blend1 = null, blend2 = null, blend3 = null, blur = null;
            LoadResult result = LoadResult.Setup;

            // Slots with no file name, or whose file is already loaded, call back at once, so
            // their flags are set before the wait loop starts; the others set theirs when their
            // shared load completes.
            LoadMaskTexture(data.mask, type, tex => { mask = tex; result |= LoadResult.Mask; });
            LoadBlendTexture(data.blend1, tex => { blend1 = tex; result |= LoadResult.Blend1; });
            LoadBlendTexture(data.blend2, tex => { blend2 = tex; result |= LoadResult.Blend2; });
            LoadBlendTexture(data.blend3, tex => { blend3 = tex; result |= LoadResult.Blend3; });
            LoadBlendTexture(data.blur, tex => { blur = tex; result |= LoadResult.Blur; });

            while (result != LoadResult.Complete) yield return null;

            if (effect)
            {
                // The argument order mask, blend1, blend2, blur, blend3 is the same one passed to
                // Release below.
                effect.SetTexture(mask, blend1, blend2, blur, blend3);
                effect.SetProperty(data.param.Clone);
                effect.AttachResourceManager();
            }
            else
            {
                // A controller destroyed while loading no longer takes the textures, so each is
                // released to drop the references this load added.
                Release(mask, blend1, blend2, blur, blend3);
            }
        }

        #region Load

        /// <summary>
        /// Wraps a loaded texture with a count of holders; the count rises when pending listeners
        /// are added to it and each time the wrapper is converted back to Texture2D.
        /// </summary>
        private class RefTexture
        {
            public static implicit operator RefTexture(Texture2D texture) { return new RefTexture(texture); }
            /// <summary>
            /// Every implicit conversion to Texture2D adds one reference, so passing the wrapper
            /// where a Texture2D is expected counts as taking a hold.
            /// </summary>
            public static implicit operator Texture2D(RefTexture @ref) { @ref.AddRef(1); return @ref.texture; }

            private Texture2D texture;
            private int @ref;

            private RefTexture(Texture2D texture)
            {
                this.texture = texture;
            }

            public void AddRef(int count)
            {
                @ref += count;
            }

            /// <summary>
            /// Decrements only when given the texture it wraps; once the count is zero or below it
            /// unloads the asset and returns true so the owner can forget it. Example: with a count
            /// of 2 the first call returns false leaving 1, the second unloads.
            /// </summary>
            public bool Release(Texture2D texture)
            {
                @ref = (this.texture == texture) ? @ref - 1 : @ref;
                if (0 < @ref) return false;

                if (this.texture) Resources.UnloadAsset(this.texture);
                this.texture = null;

                return true;
            }

            /// <summary>
            /// Unloads the asset whatever the count and resets it, for teardown.
            /// </summary>
            public void Free()
            {
                if (texture) Resources.UnloadAsset(texture);
                texture = null;
                @ref = 0;
            }
        }

        // ロード中のタスク
        private class LoaderTask
        {
            /// <summary>
            /// Callbacks waiting for the load; eventCount counts them so the loaded texture starts
            /// with that many references, and texture stays null until the load finishes.
            /// </summary>
            private Action<Texture2D> @event;
            private int eventCount;
            private RefTexture texture;

            public LoaderTask()
            {
            }

            /// <summary>
            /// Before the load finishes the callback is queued and counted; afterwards it runs at
            /// once, and converting the wrapper to Texture2D adds its reference.
            /// </summary>
            public void AddEvent(Action<Texture2D> @event)
            {
                if (texture == null)
                {
                    this.@event += @event;
                    eventCount++;
                }
                else
                {
                    @event(texture);
                }
            }

            /// <summary>
            /// Steps the loader coroutine inline, forwarding each value it yields, then keeps
            /// waiting until the loader's callback has set the result.
            /// </summary>
            public IEnumerator CacheAsync(LoaderFunc loader)
            {
                Texture2D result = null;
                bool wait = true;

                var rout = loader(tex => { result = tex; wait = false; });
                while (rout.MoveNext()) yield return rout.Current;
                while (wait) yield return null;

                // If every listener released while loading, the texture is unloaded rather than
                // kept with no holders.
                if (@event == null)
                {
                    if (result) Resources.UnloadAsset(result);
                    result = null;
                    yield break;
                }

                // Wrapping the result and adding the pending count gives one reference per queued
                // callback; the callbacks get the raw texture, so no further count is added here.
                texture = result;
                texture.AddRef(eventCount);
                eventCount = 0;

                @event(result);
            }

            /// <summary>
            /// Returns true only when the loaded texture's last reference is gone, telling the
            /// caller to remove this task. While loading it instead drops one pending listener and
            /// clears the queue when none remain; after loading eventCount is already zero, so this
            /// path also clears the queue, and later listeners are served directly.
            /// </summary>
            public bool Release(Texture2D texture)
            {
                if (this.texture != null && this.texture.Release(texture))
                {
                    this.texture = null;
                    return true;
                }

                if ((eventCount -= 1) <= 0) @event = null;
                return false;
            }

            public void Free()
            {
                if (texture != null) texture.Free();
                texture = null;
                @event = null;
            }
        }

        /// <summary>
        /// A file-name-to-task table that also supplies the import settings used to locate its
        /// bundles.
        /// </summary>
        private abstract class Resource : Dictionary<string, LoaderTask>
        {
            public abstract ImportAdaptor GetAdaptor();
        }

        private class Blend : Resource
        {
            public Blend() { }

            public override ImportAdaptor GetAdaptor() { return NGUIEffectImporter.GetBlendImport(); }
        }

        private class Mask : Resource
        {
            public AssetType type;

            public Mask(AssetType type)
            {
                this.type = type;
            }

            /// <summary>
            /// Mask import settings depend on the asset type, which is why masks keep one table per
            /// type.
            /// </summary>
            public override ImportAdaptor GetAdaptor() { return NGUIEffectImporter.GetMaskImport(type); }
        }

        private class EffectList : Dictionary<string, NGUIEffectController>
        {
            public EffectList() { }

            public bool TryGetEffect(string key, out NGUIEffectController result)
            {
                // Unity's overloaded boolean test treats a destroyed controller as false, so a
                // stale entry reads as missing.
                if (!ContainsKey(key) || !this[key])
                {
                    result = null;
                    return false;
                }
                else
                {
                    result = this[key];
                    return true;
                }
            }

            public NGUIEffectController GetEffectOrCreate(string key)
            {
                if (!ContainsKey(key) || !this[key])
                {
                    // The new GameObject is named after the key and created with the controller
                    // component attached.
                    NGUIEffectController ctrl = new GameObject(key, typeof(NGUIEffectController)).GetComponent<NGUIEffectController>();
                    this[key] = ctrl;
                    return ctrl;
                }
                else
                {
                    return this[key];
                }
            }

            public void RemoveEffect(UIWidget widget)
            {
                foreach (var ctrl in Values)
                {
                    ctrl.RemoveEffect(widget);
                }
            }
        }

        private class TypeEffectList : TypeDictionary<EffectList>
        {
            public TypeEffectList() { }

            /// <summary>
            /// The per-type list is created on first use, so a lookup for an unseen type simply
            /// finds nothing.
            /// </summary>
            public bool TryGetEffect(AssetType type, string key, out NGUIEffectController result)
            {
                SetContains(type);
                return this[type].TryGetEffect(key, out result);
            }

            /// <summary>
            /// Creates the per-type list if needed, then returns a live controller or a fresh one
            /// in place of a destroyed entry.
            /// </summary>
            public NGUIEffectController GetEffectOrCreate(AssetType type, string key)
            {
                SetContains(type);
                return this[type].GetEffectOrCreate(key);
            }

            private void SetContains(AssetType type)
            {
                if (ContainsKey(type)) return;
                this[type] = new EffectList();
            }

            /// <summary>
            /// Flattens every type's controllers, skipping destroyed ones.
            /// </summary>
            public IEnumerable<NGUIEffectController> Effects
            {
                get
                {
                    foreach (var el in Values)
                    {
                        foreach (var ctrl in el.Values)
                        {
                            if (ctrl) yield return ctrl;
                        }
                    }
                }
            }
        }

        private class TypeMaskList : TypeDictionary<Mask>
        {
            public TypeMaskList() { }

            /// <summary>
            /// Creates the type's mask table on first request.
            /// </summary>
            public Resource GetMask(AssetType type)
            {
                if (!ContainsKey(type))
                {
                    Add(type, new Mask(type));
                }
                return this[type];
            }

            public IEnumerable<LoaderTask> Tasks
            {
                get
                {
                    foreach (var mask in Values)
                    {
                        foreach (var loader in mask.Values)
                        {
                            yield return loader;
                        }
                    }
                }
            }

            public void ClearAll()
            {
                foreach (var m in Values) m.Clear();
                Clear();
            }
        }

        /// <summary>
        /// A coroutine that delivers its texture, or null, through the callback it is given.
        /// </summary>
        private delegate IEnumerator LoaderFunc(Action<Texture2D> result);

        private void LoadMaskTexture(string key, AssetType type, Action<Texture2D> setter)
        {
            Load(key, cachedMask.GetMask(type), setter);
        }

        private void LoadBlendTexture(string key, Action<Texture2D> setter)
        {
            Load(key, cachedBlend, setter);
        }

        /// <summary>
        /// Null or empty names answer null at once. A known name joins the existing task, so
        /// concurrent requests share one bundle load. A new task is added to the table before its
        /// coroutine starts, so requests made while it loads find it. The key is the file name and
        /// Release looks tasks up by texture.name, so a texture is only released when its asset
        /// name matches that file name.
        /// </summary>
        private void Load(string file, Resource resource, Action<Texture2D> result)
        {
            if (string.IsNullOrEmpty(file))
            {
                result(null);
                return;
            }

            LoaderTask task;
            if (resource.TryGetValue(file, out task))
            {
                task.AddEvent(result);
                return;
            }

            task = new LoaderTask();
            task.AddEvent(result);
            resource.Add(file, task);
            // The adaptor comes from the resource that owns the task, so masks use their type's
            // settings and blends the shared ones.
            StartCoroutine(task.CacheAsync(callback => AsyncResourceLoad(file, resource.GetAdaptor(), callback)));
        }

        /// <summary>
        /// Reports null without loading when the bundle is absent from the network manager's asset
        /// bundle list, compared case-insensitively; packed bundles are matched by directory path,
        /// unpacked ones by asset name.
        /// </summary>
        private static IEnumerator AsyncResourceLoad(string file, ImportAdaptor importAdaptor, Action<Texture2D> success)
        {
            string assetDir = importAdaptor.GetBundleDir();
            IEnumerator rout = null;

            if (importAdaptor.IsPacking)
            {
                if (!nm.asset_bundle_list.Any(a => string.Compare(a.asset_path, assetDir, StringComparison.OrdinalIgnoreCase) == 0)) // ！パック前から存在しないバンドルだった！
                {
                    success(null);
                    yield break;
                }

                // Example: assetDir "effect/mask" and file "m01" give bundlePath
                // "effect/mask/m01.png" and bundleName "mask"; the directory part of bundlePath is
                // passed as the path and the sub-asset is requested by the bare file name.
                string bundlePath = string.Format("{0}/{1}.png", assetDir, file);
                string bundleName = System.IO.Path.GetFileName(assetDir);
                rout = abrm.ResourceLoadSubAssetCoroutine<Texture2D>(System.IO.Path.GetDirectoryName(bundlePath), bundleName, file, true, false, true, success, null);
            }
            else
            {
                // Unpacked assets are named by the file plus the adaptor's suffix, and that
                // suffixed name is what must appear in the bundle list.
                string assetName = string.Format("{0}{1}", file, importAdaptor.bundleSuffix);
                string assetPath = string.Format("{0}/{1}", assetDir, assetName);

                if (!nm.asset_bundle_list.Any(a => string.Compare(a.asset_name, assetName, StringComparison.OrdinalIgnoreCase) == 0)) // ！パック前から存在しないバンドルだった！
                {
                    success(null);
                    yield break;
                }

                rout = abrm.ResourceLoadCoroutine<Texture2D>(assetPath, file, true, false, true, success);
            }

            while (rout.MoveNext()) yield return rout.Current;
        }
        #endregion

        // 渡された参照全てを開放して, 再度ロードすることが出来る状態にします.
        public void Release(Texture2D mask, params Texture2D[] blendTex)
        {
            // The mask's asset type is not passed in, so every per-type mask table is tried; a
            // table without that name ignores it.
            foreach (var mask2Dict in cachedMask.Values)
            {
                Release(mask, mask2Dict);
            }

            foreach (var tex in blendTex)
            {
                Release(tex, cachedBlend);
            }
        }

        /// <summary>
        /// Once the task reports no holders left, its entry is removed so the next request for that
        /// file loads it again.
        /// </summary>
        private void Release(Texture2D texture, Resource resource)
        {
            if (texture == null) return;  // 処理不可能
            string key = texture.name;
            if (!resource.ContainsKey(key)) return;
            if (resource[key].Release(texture)) resource.Remove(key);
        }

        private void OnDestroy()
        {
            // Each task's texture is unloaded whatever its count before the tables are emptied.
            foreach (var taskList in cachedMask.Tasks) taskList.Free();
            foreach (var taskList in cachedBlend.Values) taskList.Free();
            cachedMask.ClearAll();
            cachedBlend.Clear();
        }

        /// <summary>
        /// Asks every live controller to free what it does not use; destroyed controllers are
        /// skipped.
        /// </summary>
        public void FreeEffect()
        {
            foreach (var ctrl in cachedEffect.Effects)
            {
                ctrl.UnusedFree();
            }
        }

        public static void FreeInstanceEffect()
        {
            // Static entry point for callers without a reference; it does nothing when no manager
            // instance exists.
            if (!SingleObject<NGUIEffectResourceManager>.isInstance) return;
            SingleObject<NGUIEffectResourceManager>.instance.FreeEffect();
        }
    }
}
