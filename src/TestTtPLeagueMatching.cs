/*
 * Test scene that shows one texture on both myCardTexture and otherCardTexture, each placed with
 * the trimming parameters of initialUnitId. Start loads TtP data grouped by card image id and the
 * trimming data, then builds for initialCardImageId or, failing that, the first loaded id. Every
 * build first clears both cards and any loaded texture.
 */
using System.Linq;
using System.Collections.Generic;

using UnityEngine;

public class TestTtPLeagueMatching : MonoBehaviour
{
    private enum Team {
        My,
        Other,
    }

    public UITexture myCardTexture;
    public UITexture otherCardTexture;
    public int initialCardImageId;
    public uint initialUnitId;
    private Dictionary<int, List<TtPData>> loadedTtPDatas;
    private Texture2D loadedTexture;
    private TtPCard loadedTtPCard;
    private CardTrimmingController trimmingController;
    /// <summary>
    /// Stays -1 until Start finds data for some id.
    /// </summary>
    private int cardImageId = -1;
    private string cardImageIdText = string.Empty;

    void Start()
    {
        LoadTtPDataList();
        LoadTrimmingData();
        var initialParam = default(TtPData);
        var initialParams = default(List<TtPData>);
        if (loadedTtPDatas.TryGetValue(initialCardImageId, out initialParams))
        {
            initialParam = initialParams.First();
        }
        else if (loadedTtPDatas.Any())
        {
            // Reached only when some data exists; with none, initialParam stays null and nothing
            // is built.
            initialParam = loadedTtPDatas.Values.First().First();
        }
        else
        {
            initialParam = null;
        }
        if (initialParam != null)
        {
            cardImageId = initialParam.CardImageId;
            CreateParticles(cardImageId);
        }
    }

    private void LoadTtPDataList()
    {
        var ttpDataList = new List<TtPData>();
        loadedTtPDatas = new Dictionary<int, List<TtPData>>();
        // Entries are collected by CardImageId, keeping each group's load order.
        foreach (var ttpData in ttpDataList)
        {
            if(!loadedTtPDatas.ContainsKey(ttpData.CardImageId)) {
                loadedTtPDatas.Add(ttpData.CardImageId, new List<TtPData>());
            }
            loadedTtPDatas[ttpData.CardImageId].Add(ttpData);
        }
    }

    private void LoadTrimmingData() {
        this.trimmingController = null;
    }

    private void CreateParticles(int cardImageId) {
        var loadedTtPDatas = default(List<TtPData>);
        // Unknown ids leave the current cards untouched.
        if (this.loadedTtPDatas.TryGetValue(cardImageId, out loadedTtPDatas))
        {
            DeleteParticle();
            foreach (var loadedTtPData in loadedTtPDatas)
            {
                CreateParticle(loadedTtPData);
            }
        }
    }

    private void CreateParticle(TtPData ttpData)
    {
        var texture = default(Texture2D);
        // Unity's white texture is used when none is loaded.
        if (loadedTexture == null)
        {
            texture = Texture2D.whiteTexture;
        }
        else
        {
            texture = loadedTexture;
        }
        var ttpCard = default(TtPCard);
        if (loadedTtPCard == null)
        {
            ttpCard = new TtPCard();
        }
        else
        {
            ttpCard = loadedTtPCard;
        }

        // Each data entry for the id rebuilds both cards with the same texture.
        CreateCardTexture(myCardTexture, texture);
        CreateCardTexture(otherCardTexture, texture);
    }

    private void DeleteParticle()
    {
        DeleteCardTexture(myCardTexture);
        DeleteCardTexture(otherCardTexture);
        // The texture is unloaded only if one was loaded; the reference and the TtP card are
        // cleared either way.
        if (loadedTexture != null)
        {
            Resources.UnloadAsset(this.loadedTexture);
        }
        this.loadedTexture = null;
        loadedTtPCard = null;
    }

    /// <summary>
    /// Gives the card the texture and a material made from it, sizes it 1331 square before
    /// MakePixelPerfect, then places and scales it from the CharaDetail trimming entry for
    /// initialUnitId, shifted by LeagueMatchingPlayer.CARD_OFFSET.
    /// </summary>
    private void CreateCardTexture(UITexture cardTexture, Texture2D texture) {
        cardTexture.mainTexture = texture;
        cardTexture.material = ResourceManager.CreateMaterial(texture);
        cardTexture.width = 1331;
        cardTexture.height = 1331;
        cardTexture.MakePixelPerfect();
        var trimmingParam = trimmingController.GetParam(initialUnitId, TrimmingCardType.CharaDetail);
        cardTexture.transform.localPosition = trimmingParam.GetPosition() + LeagueMatchingPlayer.CARD_OFFSET;
        cardTexture.transform.localScale = trimmingParam.GetScalef();
    }

    private void DeleteCardTexture(UITexture cardTexture) {
        // Cards with no texture are skipped, so a card that has already been cleared is not
        // cleared again.
        if (cardTexture.mainTexture != null)
        {
            cardTexture.mainTexture = null;
            if (cardTexture.material != null)
            {
                // DestroyImmediate removes the material now, before the next CreateCardTexture
                // assigns a new one.
                GameObject.DestroyImmediate(cardTexture.material);
                cardTexture.material = null;
            }
        }
    }
}
