/*
 * Turns a unit's connect skills into list row data and creates row objects for the scroller,
 * showing a warning text when the unit has none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InfiniteScrollCommonConnectSkillList : InfiniteScrollCommonListBase
{
	public UILabel warningLabel;

	public override List<InfiniteScrollCommonListItemBase.CommonListItemDataBase> CreateItemDatas(params object[] values)
	{
        // The unit is the first argument if it is a Unit; no arguments or another type give an
        // empty list.
        Unit unit = values.Length == 0 ? null : values[0] as Unit;
        int i = 0;

		List<InfiniteScrollCommonListItemBase.CommonListItemDataBase> dataList = new List<InfiniteScrollCommonListItemBase.CommonListItemDataBase>();

		if(unit != null)
		{
			// Zero ids are skipped and use up no index, so rows stay consecutive: ids 5, 0, 7 give
			// rows 0 and 1, shown as 1 and 2.
			foreach (var item in unit.connectSkills)
			{
				if (item == 0)
				{
					continue;
				}

				InfiniteScrollCommonConnectSkillListItem.CommonConnectSkillListItemData	data = new InfiniteScrollCommonConnectSkillListItem.CommonConnectSkillListItemData(i++, item);
				dataList.Add(data);
			}
		}

		warningLabel.text = dataList.Count <= 0 ? ed.GetLanguageData("common_name_728") : string.Empty;

		return dataList;
	}

	protected override InfiniteScrollCommonListItemBase CreateItem(int listNo)
	{
		GameObject obj = NGUITools.AddChild(table.gameObject, listItemPrefab);

		// Rows stack downward from 0: with cellHeight 100 and padding 10, row 3 sits at y -330.
		Vector3 pos = new Vector3(0.0f, listNo * (-cellHeight - cellPadiding), 0.0f);
		obj.transform.localPosition = pos;
		obj.name = listNo.ToString();

		// Rows are created hidden; a prefab without the row component is destroyed and null is
		// returned.
		obj.SetActive(false);

		InfiniteScrollCommonConnectSkillListItem item = obj.GetComponent<InfiniteScrollCommonConnectSkillListItem>();
		if(item == null)
		{
			UnityEngine.Object.DestroyObject(obj);
			return null;
		}

		return item;
	}
}
