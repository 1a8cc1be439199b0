/*
 * A row that shows one character looked up by id: its icon, two name labels and tokkou icons.
 * Awake builds the tokkou icons once. SetItem creates the unit icon and its texture on the first
 * call and reuses them on later calls.
 */
using UnityEngine;

public class TCharaItem : LanguageUtil
{
    public GameObject iconPrefab;
    public GameObject iconTexturePrefab;
    public ExternalData.TokkouCharaWithStage tokkouInfo;

    [System.NonSerialized]
    public UnitIconBase icon;

    public Transform unitIconParent;
    public UILabel firstName;
    public UILabel secondName;
    public TokkouIconCreater tokkouIconCreater;

    public void Awake()
    {
        this.tokkouIconCreater.CreateIcon();
    }

    public void SetItem(int _charaId, bool[] validTokkou)
    {
        // The unit is looked up in Normal battle mode.
        Unit _unit = this.ed.GetUnit((uint)_charaId, GameConfig.BattleMode.Normal);
        // Lazily created so that repeated SetItem calls reuse one icon.
        if (this.icon == null)
        {
            this.icon = ResourceManager.CreateObject<UnitIconBase>(
                this.iconPrefab, this.unitIconParent
            );
            this.icon.iconTexture = ResourceManager.CreateObject<UITexture>(
                this.iconTexturePrefab, this.icon.transform
            );
        }

        this.icon.EditUnitData(_unit);
        this.firstName.text = this.ed.GetLanguageData(_unit.langId);
        this.secondName.text = ed.GetLanguageData(_unit.langId2);

        // validTokkou needs at least three entries, one per tokkou icon.
        this.tokkouIconCreater.SetIcon(validTokkou);
    }
}
