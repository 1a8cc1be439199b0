/*
 * Builds a popup that lists a unit's character types. UnitDataSet stores the unit and row spacing,
 * then calls CreateCharaTypeIcon. For each nonzero type, that method sets the icon and label,
 * clones the label template under this object, and moves the next position down while growing the
 * background.
 */
using System;
using UnityEngine;
public class CharaTypePopUp : LanguageUtil
{
	public UISprite Bg;

	public UILabel Label;

	public UISprite TypeIcon;

	public GameObject CharaTypePopUp_Label;

	public Transform LabelCreateTrans;

	private Unit unit;

	private Vector3 createPosition;

	private float LabelSpace;

	public void UnitDataSet(Unit _unit, float _LabelSpace)
	{
		if (_unit == null)
		{
			return;
		}
		this.unit = _unit;
		this.LabelSpace = _LabelSpace;
		this.CreateCharaTypeIcon(this.unit);
	}

	public void CreateCharaTypeIcon(Unit unit)
	{
		// The background starts at 73 and grows by 44 for each nonzero type after index 0; with
		// nonzero types at indices 0 and 1 it ends at 117.
		int baseHeight = 73;
		int rowHeight = 44;
		this.Bg.height = baseHeight;
		this.createPosition = this.LabelCreateTrans.position;
		for (int i = 0; i < unit.charaTypes.Length; i++)
		{
			uint charaType = unit.charaTypes[i];
			if (charaType != 0u)
			{
				UnitTypeData unitTypeDataList = ed.GetUnitTypeDataList(charaType);
				if (unitTypeDataList != null)
				{
					this.TypeIcon.spriteName = unitTypeDataList.typeSpriteName;
					this.Label.text = ed.GetLanguageData(unitTypeDataList.typeNameLangID);
				}
				GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.CharaTypePopUp_Label, this.createPosition, Quaternion.identity);
				gameObject.transform.parent = base.transform;
				gameObject.transform.localScale = Vector3.one;
				this.createPosition.y -= (float)this.LabelSpace;
				if (i > 0)
				{
					this.Bg.height += rowHeight;
				}
			}
		}
	}
}
