/*
 * Loads and keeps the particle resources needed for card images: TtPCard data, particle prefabs
 * and textures. LoadResources queues card image ids, and Update runs at most one loading coroutine
 * at a time, taking the next id and looking up its TtPData list through the ResourceManager
 * singleton. The coroutine loads each missing card, prefab and texture in turn and stores it in a
 * dictionary keyed by card image id or name, then clears isLoading through its callback. The
 * getters read only those dictionaries, and DestroyResources empties them.
 */
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using SpriteToParticlesAsset;
using UnityEngine;

public class TtPResourceManager : SingleObject<TtPResourceManager>
{
    /// <summary>
    /// Upper bound on pending ids; LoadResources drops requests once eight are waiting.
    /// </summary>
    const int CardImageIdQueueSize = 8;

    Queue<int> loadCardImageIds = new Queue<int>(CardImageIdQueueSize);
    Dictionary<int, TtPCard> particleTtPCards = new Dictionary<int, TtPCard>();
    Dictionary<string, GameObject> particlePrefabs = new Dictionary<string, GameObject>();
    Dictionary<string, Texture2D> particleTextures = new Dictionary<string, Texture2D>();

    public ExternalData ed {
        get {
            return SingleObject<ExternalData>.instance;
        }
    }

    public ResourceManager rm {
        get {
            return SingleObject<ResourceManager>.instance;
        }
    }

    bool isLoading { get; set; }

    /// <summary>
    /// True while ids wait in the queue or a coroutine is running, so callers can wait until every
    /// requested id has been processed.
    /// </summary>
    public bool IsLoading {
        get {
            return 0 < loadCardImageIds.Count || this.isLoading;
        }
    }

    void Awake()
    {
        isLoading = false;
    }

    void Update()
    {
        if (0 == loadCardImageIds.Count)
        {
            return;
        }
        if (isLoading)
        {
            return;
        }

        // At most one id per frame, and only when no coroutine is running; an id with no TtPData
        // entry is dropped and not retried.
        int cardImageId = loadCardImageIds.Dequeue();
        List<TtPData> ttpDatas;
        if (! rm.ttpDatas.TryGetValue(cardImageId, out ttpDatas))
        {
            return;
        }

        // isLoading blocks further dequeues until the coroutine's callback clears it.
        isLoading = true;
        StartCoroutine(LoadResourcesCoroutine(ttpDatas, delegate()
        {
            isLoading = false;
        }));
    }

    /// <summary>
    /// Requests beyond the queue capacity, or duplicates of an id already queued, are ignored
    /// without notice. An id that is loading or already loaded can be queued again, and the
    /// coroutine then skips the resources it has cached.
    /// </summary>
    public void LoadResources(int cardImageId)
    {
        if (CardImageIdQueueSize <= loadCardImageIds.Count)
        {
            return;
        }
        if (loadCardImageIds.Contains(cardImageId))
        {
            return;
        }

        loadCardImageIds.Enqueue(cardImageId);
    }

    IEnumerator LoadResourcesCoroutine(List<TtPData> ttpDatas, System.Action callback)
    {
        foreach (TtPData ttpData in ttpDatas)
        {
            int cardImageId = ttpData.CardImageId;
            // Each yield waits for the nested load coroutine, so the resources load one after
            // another.
            if (! particleTtPCards.ContainsKey(cardImageId))
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                yield return StartCoroutine(ed.abrm.LoadUnitCardTtPCardCoroutine(cardImageId, delegate (TtPCard card)
                {
                    sw.Stop();

                    particleTtPCards.Add(cardImageId, card);
                }));
            }

            string particleName = ttpData.TtPParameter.ParticleName;
            if (! particlePrefabs.ContainsKey(particleName))
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                yield return StartCoroutine(ed.abrm.LoadTtPPrefabCoroutine(TtPUtils.GetParticlePrefabPath(particleName), delegate (GameObject prefab)
                {
                    sw.Stop();

                    particlePrefabs.Add(particleName, prefab);
                }));
            }

            List<string> textureNames = new List<string>();
            // Add and Alpha use TypeParameters[0] and an optional [1], so they expect at least one
            // parameter. Blur always uses the BlurNormalMap texture plus an optional [1], and
            // other types need no textures.
            switch (ttpData.TtPParameter.TtPType)
            {
                case TtPType.Add:
                    textureNames.Add(ttpData.TtPParameter.TypeParameters[0]);
                    if (1 < ttpData.TtPParameter.TypeParameters.Length)
                    {
                        textureNames.Add(ttpData.TtPParameter.TypeParameters[1]);
                    }
                    break;
                case TtPType.Blur:
                    textureNames.Add("BlurNormalMap");
                    if (1 < ttpData.TtPParameter.TypeParameters.Length)
                    {
                        textureNames.Add(ttpData.TtPParameter.TypeParameters[1]);
                    }
                    break;
                case TtPType.Alpha:
                    textureNames.Add(ttpData.TtPParameter.TypeParameters[0]);
                    if (1 < ttpData.TtPParameter.TypeParameters.Length)
                    {
                        textureNames.Add(ttpData.TtPParameter.TypeParameters[1]);
                    }
                    break;
                default:
                    break;
            }

            foreach (string textureName in textureNames)
            {
                // Null or empty parameters are skipped rather than loaded.
                if (string.IsNullOrEmpty(textureName))
                {
                    continue;
                }

                if (! particleTextures.ContainsKey(textureName))
                {
                    Stopwatch sw = new Stopwatch();
                    sw.Start();
                    yield return StartCoroutine(ed.abrm.LoadTtPTextureCoroutine(TtPUtils.GetTexturePath(textureName), delegate (Texture2D texture)
                    {
                        sw.Stop();

                        particleTextures.Add(textureName, texture);
                    }));
                }
            }
        }

        if (callback != null)
        {
            callback();
        }
    }

    public void DestroyResources()
    {
        particleTtPCards.Clear();
        particlePrefabs.Clear();
        foreach (Texture2D tex in particleTextures.Values)
        {
            // Textures are unloaded through Resources.UnloadAsset; cards and prefabs are only
            // removed from the dictionaries.
            Resources.UnloadAsset(tex);
        }
        particleTextures.Clear();
    }

    /// <summary>
    /// Returns null when the card has not been loaded.
    /// </summary>
    public TtPCard GetTtPCard(int cardImageId)
    {
        TtPCard card;
        if (! particleTtPCards.TryGetValue(cardImageId, out card))
        {
            card = null;
        }
        return card;
    }

    public GameObject GetPrefab(string prefabName)
    {
        GameObject prefab;
        if (! particlePrefabs.TryGetValue(prefabName, out prefab))
        {
            prefab = null;
        }
        return prefab;
    }

    /// <summary>
    /// Falls back to Texture2D.whiteTexture, so callers always get a texture, even before loading
    /// finishes.
    /// </summary>
    public Texture2D GetTexture(string textureName)
    {
        Texture2D tex;
        if (! particleTextures.TryGetValue(textureName, out tex))
        {
            tex = Texture2D.whiteTexture;
        }
        return tex;
    }
}
