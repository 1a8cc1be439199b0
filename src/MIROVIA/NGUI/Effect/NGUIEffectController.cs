/*
 * Lays one effect over any number of UIWidgets by giving each a child UITexture that shows the
 * shared mask texture, and hands the five textures back to the resource manager once no overlay
 * remains. The effects dictionary maps each widget to its overlay: SetEffect adds or reuses an
 * entry, RemoveEffect drops and destroys one, SetTexture repaints every live overlay, and
 * UnusedFree prunes dead entries before any release. AttachResourceManager has to run first, or
 * UnusedFree keeps the textures.
 */
using System.Collections.Generic;
using UnityEngine;
using MIROVIA.NGUI.Effect.Asset;
using MIROVIA.NGUI.Effect.Resource;

namespace MIROVIA.NGUI.Effect
{
    /// <summary>
    /// One effect (its textures and properties) laid over widgets: each widget gets a UITexture
    /// child drawn just above it.
    /// </summary>
    public class NGUIEffectController : MonoBehaviour
    {
        private Dictionary<UIWidget, UITexture> effects = new Dictionary<UIWidget, UITexture>();
        private Texture2D mask, blend1, blend2, blur, blend3;
        private Data.Param param;
        private NGUIEffectResourceManager resourceManager;

        public UITexture SetEffect(UIWidget widget)
        {
            UITexture effect;
            // Unity's bool test treats a destroyed UITexture as false, so a dead entry is rebuilt
            // and overwritten below instead of being returned.
            if (effects.TryGetValue(widget, out effect) && effect)
            {
                return effect;
            }
            // The overlay object takes this controller's name and sits at the widget's origin with
            // unit scale.
            GameObject obj = new GameObject(name);
            obj.transform.parent = widget.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            effect = obj.AddComponent<UITexture>();
            effect.depth = widget.depth + 1;
            effect.mainTexture = mask;
            effects[widget] = effect;
            return effect;
        }

        public void RemoveEffect(UIWidget widget)
        {
            UITexture effect;
            if (!effects.TryGetValue(widget, out effect))
            {
                return;
            }
            effects.Remove(widget);
            if (effect)
            {
                Destroy(effect.gameObject);
            }
        }

        public void SetTexture(Texture2D mask, Texture2D blend1, Texture2D blend2, Texture2D blur, Texture2D blend3)
        {
            this.mask = mask;
            this.blend1 = blend1;
            this.blend2 = blend2;
            this.blur = blur;
            this.blend3 = blend3;
            foreach (UITexture effect in effects.Values)
            {
                if (effect) effect.mainTexture = mask;
            }
        }

        public void SetProperty(Data.Param param)
        {
            this.param = param;
        }

        /// <summary>
        /// The textures came from the resource manager and go back to it when freed.
        /// </summary>
        public void AttachResourceManager()
        {
            resourceManager = SingleObject<NGUIEffectResourceManager>.instance;
        }

        /// <summary>
        /// Gives the textures back when no widget shows the effect any more.
        /// </summary>
        public void UnusedFree()
        {
            // Dead keys are gathered first because removing from a Dictionary while enumerating it
            // throws InvalidOperationException.
            List<UIWidget> removed = new List<UIWidget>();
            foreach (KeyValuePair<UIWidget, UITexture> pair in effects)
            {
                if (!pair.Key || !pair.Value) removed.Add(pair.Key);
            }
            foreach (UIWidget widget in removed)
            {
                effects.Remove(widget);
            }
            // Release needs both an empty map and an attached manager; with even one live overlay,
            // or before AttachResourceManager, the textures are kept.
            if (effects.Count > 0 || resourceManager == null)
            {
                return;
            }
            resourceManager.Release(mask, blend1, blend2, blur, blend3);
            // Clearing the fields and the manager means a second call finds resourceManager null
            // and releases nothing twice.
            mask = blend1 = blend2 = blur = blend3 = null;
            resourceManager = null;
        }
    }
}
