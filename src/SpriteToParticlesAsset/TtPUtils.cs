namespace SpriteToParticlesAsset
{
    using System;
    using UnityEngine;

    /// <summary>
    /// Paths of the TtP textures and prefabs, and building a card's particle from them.
    /// </summary>
    public static class TtPUtils
    {
        public static string GetTexturePath(string textureName)
        {
            return "TtP/TtPTexture/" + textureName;
        }

        public static string GetParticlePrefabPath(string particleName)
        {
            return "TtP/TtPPrefab/" + particleName;
        }

        /// <summary>
        /// Puts the loaded particle prefab under parent, fed from the card texture and the card's
        /// pixels; callback gets the particle and its material (both null when the prefab is not
        /// loaded). With isCache the pixels are read at once.
        /// </summary>
        public static void CreateParticle(TtPData.Parameter parameter, UITexture texture, TtPCard card, Transform parent, bool isCache, Action<TextureToParticles, Material> callback)
        {
            TtPResourceManager manager = SingleObject<TtPResourceManager>.instance;
            GameObject prefab = manager.GetPrefab(parameter.ParticleName);
            if (prefab == null)
            {
                callback(null, null);
                return;
            }

            GameObject obj = UnityEngine.Object.Instantiate(prefab);
            obj.transform.parent = parent;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;

            TextureToParticles ttp = obj.GetComponent<TextureToParticles>();
            if (ttp != null)
            {
                ttp.textureRenderer = texture;
                ttp.ttpCard = card;
                if (isCache)
                {
                    ttp.CacheTexture();
                }
            }

            Renderer renderer = obj.GetComponent<Renderer>();
            Material material = renderer != null ? renderer.material : null;
            if (material != null && parameter.TypeParameters.Length > 0 && !string.IsNullOrEmpty(parameter.TypeParameters[0]))
            {
                material.mainTexture = manager.GetTexture(parameter.TypeParameters[0]);
            }
            callback(ttp, material);
        }
    }
}
