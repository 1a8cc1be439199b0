/*
 * Shows one arena opponent: a unit icon built from the opponent's data, plus name, ranking and
 * point labels, and hands that same opponent to the battle-start handler when its button is
 * clicked. SetEnemyDeck stores the opponent that the click handler later uses.
 */
using UnityEngine;

public class ArenaEnemyDeck : LanguageUtil
{
    public GameObject unitIconBasePrefab;

    public GameObject unitIconTexturePrefab;

    public Transform unitAnchor;

    public UILabel nameLabel;

    public UILabel rankLabel;

    public UILabel pointLabel;

    public Net.PvPOopponentData opponentData;

    public UnitIconBase unitIconBase { get; set; }

    public void Awake()
    {
        var new_base = GameObjectExtension.Instantiate<UnitIconBase>(unitIconBasePrefab, unitAnchor);
        new_base.iconTexture = GameObjectExtension.Instantiate<UITexture>(unitIconTexturePrefab, new_base.transform);
        unitIconBase = new_base;
    }

    public void Start()
    {
    }

    public void SetEnemyDeck(Net.PvPOopponentData _opponentData)
    {
        if (unitIconBase == null)
        {
            // Fallback for when unitIconBase is still null, for example if SetEnemyDeck runs
            // before Awake; the icon is built under the same anchor as in Awake.
            unitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, unitAnchor);
            unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIconBase.transform);
        }

        var charaData = new Net.CharaData(_opponentData);
        // The icon is rebuilt only when the opponent changes, so repeated refreshes of the same
        // opponent skip the reload.
        if (this.opponentData != _opponentData)
        {
            unitIconBase.EditUnitData(true, true, false, charaData, false, false, InfiniteScrollItemBase.SortType.Level, null, null, 1, true, true, -1);
        }

        // Stored after the comparison above, so the next call compares against this opponent.
        this.opponentData = _opponentData;
        this.nameLabel.text = this.opponentData.player_name;
        this.rankLabel.text = this.opponentData.ranking.ToString();
        this.pointLabel.text = this.opponentData.pvp_point.ToString();
    }

    public void OnClickArenaConfirm_StartBattleButton()
    {
        // Passes whichever opponent SetEnemyDeck stored last; before any such call this is the
        // serialized field's value.
        um.OnClickArenaConfirm_StartBattleButton(opponentData);
    }
}
