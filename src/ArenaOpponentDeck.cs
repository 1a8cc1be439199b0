/*
 * Holds the UI references for an arena opponent card, and Awake builds its unit icon, a base with
 * a texture child, under unitAnchor and leaves it inactive.
 */
using UnityEngine;

public class ArenaOpponentDeck : MonoBehaviour
{
    public GameObject unitIconBasePrefab;

    public GameObject unitIconTexturePrefab;

    public Transform unitAnchor;

    public UILabel userNameLabel;

    public UILabel rankValueLabel;

    public UILabel arenaPointValueLabel;

    public UILabel recorWinValueLabel;

    public UILabel recorLoseValueLabel;

    public UIEventTrigger startBattleTrigger;

    public UnitIconBase unitIconBase { get; private set; }

    public void Awake()
    {
        var required = GameObjectExtension.Instantiate<UnitIconBase>(unitIconBasePrefab, unitAnchor);
        required.iconTexture = GameObjectExtension.Instantiate<UITexture>(unitIconTexturePrefab, required.transform);
        unitIconBase = required;
        required.gameObject.SetActive(false);
    }

    public void Start()
    {
    }

}
