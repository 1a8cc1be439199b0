/*
 * Provides a scroll list of units. CreateItemDatas takes values[0] as a list of units and an
 * optional values[1] as a list of character data. It builds one row for each character entry whose
 * chara_id is non-zero and matches a unit id, and sets a localized warning when no rows result.
 * CreateItem spawns an inactive unit row under the table.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ユニット装備外リスト.
/// </summary>
public class InfiniteScrollCommonUnitList : InfiniteScrollCommonListBase
{
	public UILabel warningLabel;

	/// <summary>
	/// アイテムにセットする用の値.
	/// </summary>
	public override List<InfiniteScrollCommonListItemBase.CommonListItemDataBase> CreateItemDatas(params object[] values)
	{
		var units = values[0] as List<Unit>;
		var unitDictionary = new Dictionary<uint, Unit>();
		List<Net.CharaData> charaInfos = null;

		if(units != null)
		{
			// Null units are skipped, and for duplicate ids the later unit replaces the earlier
			// one.
			foreach(var item in units.Where(u => u != null))
			{
				unitDictionary[item.id] = item;
			}
		}

		// A missing or wrongly typed second argument leaves charaInfos null, which becomes an
		// empty list below and yields no rows.
		if(values.Length > 1)
		{
			charaInfos = values[1] as List<Net.CharaData>;
		}

		if(charaInfos == null)
		{
			charaInfos = new List<Net.CharaData>();
		}

		var listItemDataBases = new List<InfiniteScrollCommonListItemBase.CommonListItemDataBase>();
		for(int i=0;i<charaInfos.Count;++i)
		{
			var info = charaInfos[i];
			// A chara_id of 0 marks an entry with no character, and that entry is skipped.
			if(info.chara_id == 0)
			{
				continue;
			}

			Unit unit;
			if(!unitDictionary.TryGetValue(info.chara_id, out unit))
			{
				continue;
			}

			// listNo is the index in charaInfos, not in the result; if entry 0 is skipped, the
			// first row gets listNo 1.
			var commonUnitListItemData = new InfiniteScrollCommonUnitListItem.CommonUnitListItemData(
				i,
				unit,
				info
			);
			listItemDataBases.Add(commonUnitListItemData);
		}

		// An empty result shows the language text for the key common_name_729; otherwise the
		// warning is cleared.
		this.warningLabel.text = (listItemDataBases.Count <= 0) ? this.ed.GetLanguageData("common_name_729") : string.Empty;

		return listItemDataBases;
	}

	/// <summary>
	/// リストアイテムを作る.
	/// </summary>
	protected override InfiniteScrollCommonListItemBase CreateItem(int listNo)
	{
		// アイテム生成
		var obj = NGUITools.AddChild(this.table.gameObject, this.listItemPrefab);

		// アイテム位置調整
		Vector3 pos = new Vector3(0f, listNo * -(this.cellHeight + this.cellPadiding), 0f);
		obj.transform.localPosition = pos;
		obj.name = listNo.ToString();

		// The row stays hidden until the base list binds data to it and activates it.
		obj.SetActive(false);
		InfiniteScrollCommonUnitListItem item = obj.GetComponent<InfiniteScrollCommonUnitListItem>();
		// A prefab without this component is destroyed, and the null return is dropped by
		// Initialize.
		if(item == null)
		{
			GameObject.DestroyObject(obj);
			return null;
		}

		return item;
	}
}
