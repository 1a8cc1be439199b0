/*
 * Binds one unit row. Awake creates a unit icon under the anchor and gives it a texture child, and
 * SetItem draws the icon and a two-line name label.
 */
using UnityEngine;

public class CommonUnitListItem : CommonListItemBase
{
	public GameObject unitIconBasePrefab;
	public GameObject unitIconTexturePrefab;

	public Transform unitIconAnchor;
	public UILabel detailLabel;

	private UnitIconBase unitIcon;

	public override void Awake()
	{
		unitIcon = ResourceManager.CreateObject<UnitIconBase> (unitIconBasePrefab, unitIconAnchor);
        unitIcon.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIcon.transform);
    }

	public override void SetItem(InfiniteScrollCommonListItemBase.CommonListItemDataBase dataBase)
	{
	    InfiniteScrollCommonUnitListItem.CommonUnitListItemData data = dataBase as InfiniteScrollCommonUnitListItem.CommonUnitListItemData;
	    if (data == null)
	    {
	        return;
	    }

		// Chara data takes precedence when present with a positive chara_no; otherwise the icon is
		// drawn from the unit record.
		if (data.chara != null && data.chara.chara_no > 0)
		{
			unitIcon.EditUnitData (data.chara);
		}
		else
		{
			unitIcon.EditUnitData (data.unit);
		}

		// Name and second title both come from data.unit even when the icon was drawn from the
		// chara.
		string unitName = SingleObject<ExternalData>.instance.GetLanguageData (data.unit.langId);
		string unitTitle2 = SingleObject<ExternalData>.instance.GetLanguageData (data.unit.langId2);

		detailLabel.text = string.Format("{0}\n{1}", unitName, unitTitle2);
	}
}
