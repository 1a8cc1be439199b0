/*
 * Fills a character list with dated info entries. CastData takes the list passed as its first
 * argument and sorts it in place by end date, then by character ID within each date. It then wraps
 * every entry in numbered row data. CreateItemDatas returns an empty list, so rows come only from
 * CastData. CreateItem instantiates the row prefab and keeps it only if it carries the detail row
 * component.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using TokkouInfoWithDate = ExternalData.TokkouInfoWithDate;

/// <summary>
/// 特攻情報キャラ一覧リスト
/// </summary>
public class InfScrlTCharaWithDetailList : InfScrlTCharaListBase
{
	public override List<InfScrlTCharaListItemBase.TCharaListItemDataBase> CreateItemDatas(params object[] values)
	{
		return new List<InfScrlTCharaListItemBase.TCharaListItemDataBase>();
	}

	public override bool CastData(params object[] data)
	{
		// Returns false, leaving itemDatas as it was, when no argument is given.
		if(data == null || data.Length==0) {
			return false;
		}

		var tokkouInfos = data[0] as List<TokkouInfoWithDate>;

		SortData(tokkouInfos);

		max = tokkouInfos.Count;
		itemDatas = new List<InfScrlTCharaListItemBase.TCharaListItemDataBase>();
		
		// Row numbers follow the sorted order, so row 0 is the entry with the earliest end date.
		int num = 0;
		foreach(var _item in tokkouInfos) {
			itemDatas.Add(new InfScrlTCharaWithDetailListItem.TCharaWithDetailListItemData(num++, _item));
		}

		return true;
	}

	// date->キャラID

	public void SortData(List<TokkouInfoWithDate> tokkouDatas)
	{
		// 時間でソートして時間で分割されたグループ内でキャラIDでソート
		tokkouDatas.Sort((a, b) => a.endDate.CompareTo(b.endDate));

		List<DateTime> times = new List<DateTime>();
		List<int> indexList = new List<int>();
		int length = tokkouDatas.Count;

		// 時間で分割
		for(int i = 0; i < length; i++) {
			// Same grouping as the stage list: each new end date marks the start of a group, which
			// the sort below then orders by character ID.
			if(times.Contains(tokkouDatas[i].endDate)) {
				continue;
			}
			times.Add(tokkouDatas[i].endDate);
			indexList.Add(i);
		}
		// 分割されたグループ内でキャラIDでソート
		int indexListCount = indexList.Count;
		for(int i = 0; i < indexListCount; i++) {
			int startIndex = indexList[i];
			int endIndex = (i != indexListCount - 1) ? indexList[i + 1] : length;
			int count = endIndex - startIndex;
			if(count <= 1) {
				continue;
			}
			tokkouDatas.Sort(indexList[i], count, new TokkouInfoWithDate.CharaIdSorter());
		}
	}

	#region item

	protected override InfScrlTCharaListItemBase CreateItem(int listNo)
	{
		GameObject item = NGUITools.AddChild(table.gameObject, listItemPrefab);
		Vector3 pos = new Vector3(0, listNo * -(cellHeight + cellPadiding), 0);
		item.transform.localPosition = pos;
		item.name = listNo.ToString();
		item.SetActive(true);

		var script = item.GetComponent<InfScrlTCharaWithDetailListItem>();

		if(script == null) {
			DestroyObject(item);
			return null;
		}
		return script;
	}


	#endregion
}
