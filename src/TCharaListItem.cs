/*
 * Like TCharaItem, but takes a Unit directly and uses the labelled TokkouIconCreaterEx icons.
 * Awake builds the icons, and SetItem creates the unit icon once and then refreshes it, the names
 * and the icon flags.
 */
using UnityEngine;

public class TCharaListItem : LanguageUtil
{
    public GameObject iconPrefab;
    public GameObject iconTexturePrefab;
    public ExternalData.TokkouCharaWithStage tokkouInfo;

    [System.NonSerialized]
    public UnitIconBase icon;

    public Transform unitIconParent;
    public UILabel firstName;
    public UILabel secondName;
    public TokkouIconCreaterEx tokkouIconCreater;

    public void Awake()
    {
        this.tokkouIconCreater.CreateIcon();
    }

    public void SetItem(Unit unit, bool[] validTokkou)
    {
        // The icon and its texture are built only on the first call.
        if (this.icon == null)
        {
            this.icon = ResourceManager.CreateObject<UnitIconBase>(
                this.iconPrefab,
                this.unitIconParent
            );
            this.icon.iconTexture = ResourceManager.CreateObject<UITexture>(
                this.iconTexturePrefab,
                this.icon.transform
            );
        }

        this.icon.EditUnitData(unit);
        this.firstName.text = this.ed.GetLanguageData(unit.langId);
        this.secondName.text = ed.GetLanguageData(unit.langId2);
        // Needs at least three flags, in the order status, reward, points.
        this.tokkouIconCreater.SetIcon(validTokkou);
    }
}
