/*
 * Provides a scroll list of party connect skills. CreateItemDatas expects values[0] to be a
 * List<ItemValue> and wraps each entry, in order, as row data whose listNo is its index. It also
 * sets a localized warning text when the result is empty. CreateItem spawns an inactive row from
 * listItemPrefab under the table and returns its connect skill row component.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// パーティ連携スキルリスト.
/// </summary>
public class InfiniteScrollCommonTeamConnectSkillList : InfiniteScrollCommonListBase
{
	public UILabel warningLabel;

	/// <summary>
	/// アイテム要素.
	/// </summary>
	public class ItemValue
	{
		public int connectSkillNo;
		public uint connectSkillId;
		public List<int> unitIndices;
		public List<Unit> units;
		public List<Net.CharaData> charas;
	}

	/// <summary>
	/// アイテムにセットする用の値.
	/// </summary>
	public override List<InfiniteScrollCommonListItemBase.CommonListItemDataBase> CreateItemDatas(params object[] values)
	{
		// Precondition: values[0] must be a List<ItemValue>; the as cast gives null for anything
		// else, and the Count access below would then fail.
		var unitItemValues = values[0] as List<ItemValue>;
		var listItemDataBases = new List<InfiniteScrollCommonListItemBase.CommonListItemDataBase>();
		for(int i=0;i<unitItemValues.Count;++i)
		{
			var node = unitItemValues[i];
			var commonTeamConnectSkillListItemData = new InfiniteScrollCommonTeamConnectSkillListItem.CommonTeamConnectSkillListItemData(
				i,
				node.connectSkillNo,
				node.connectSkillId,
				node.unitIndices,
				node.units,
				node.charas
			);
			listItemDataBases.Add(commonTeamConnectSkillListItemData);
		}

		// An empty list shows the language text for the key common_name_728; otherwise the warning
		// is cleared.
		this.warningLabel.text = (listItemDataBases.Count <= 0) ? this.ed.GetLanguageData("common_name_728") : string.Empty;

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

		// The row starts inactive; SetItem in the base list activates it once data is bound.
		obj.SetActive(false);
		InfiniteScrollCommonTeamConnectSkillListItem item = obj.GetComponent<InfiniteScrollCommonTeamConnectSkillListItem>();
		// A prefab without the expected component is destroyed and null is returned, and
		// Initialize skips that null.
		if(item == null)
		{
			GameObject.DestroyObject(obj);
			return null;
		}

		return item;
	}
}
