/*
 * Shows a character's stage entries in a recycled scrolling list. Initialize sorts the caller's
 * list in place by end date, then category, then stage ID. It wraps each non-null entry in
 * numbered row data and creates at most viewCount row objects. Each frame Update calls UpdateList,
 * which rebinds pooled rows to whichever rows the scroll position brings into view. items and
 * itemDatas are set only by Initialize, so UpdateList relies on it having run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TokkouStageInChara = ExternalData.TokkouStageInChara;

public class InfScrlTCharaStageList : InfiniteScrollBase
{
	/// <summary>スクロールバーポジションX</summary>
	public float scrollBarPositionX;
	/// <summary>スクロールバースケールX</summary>
	public float scrollBarScaleX;

	/// <summary>
	/// Pool of row objects, at most viewCount long; SetItem reuses them for whichever rows are
	/// visible.
	/// </summary>
	private List<InfScrlTCharaStageListItem> items;
	/// <summary>
	/// Row data in sorted order; the index is the row number, and its Count becomes max.
	/// </summary>
	private List<InfScrlTCharaStageListItem.TCharaStageListItemData> itemDatas;

	public Transform contents;

	public void Initialize(List<TokkouStageInChara> tokkouStages)
	{
		try {
			offsetHeight = 30;
			// Clears the previous rows and scrolls back to the top before the new data is laid
			// out.
			ResetListItems(false);
			table.MovePosition(0);
			
			// タイム->カテゴリ(スキップ)->ステージID
			SortTokkouStage(tokkouStages);

			itemDatas = CreateItemDatas(tokkouStages);
			max = itemDatas.Count;
			items = new List<InfScrlTCharaStageListItem>();

			// Only enough row objects for one view are created; for example, 40 entries with a
			// viewCount of 8 give 8 objects, and scrolling rebinds them.
			for(int i = 0; i < max; i++) {
				if(i >= table.viewCount) {
					break;
				}
				InfScrlTCharaStageListItem item = CreateItem(i);
				// CreateItem returns null when the prefab lacks the row component, so such rows
				// are left out of the pool.
				if(item != null) {
					items.Add(item);
				}
			}

			// Places the first cell at the top of the panel: with a height of 600, cellHeight 100
			// and offsetHeight 30, y is 300 - 50 - 15 = 235.
			contents.localPosition = new Vector2(contents.localPosition.x, (scrollPanel.height * 0.5f) - (cellHeight * 0.5f) - offsetHeight * 0.5f);
			UpdateList();
			table.mDeltaScrollY = 0f;
			SetItemSizeParameter(max);
		} catch(UnityException) {
			// Do nothing
		}
	}

	#region tokkou chara

	// タイム->カテゴリ(スキップ)->ステージID
	private void SortTokkouStage(List<TokkouStageInChara> tokkouStages)
	{
		// Sorting by end date first makes entries with the same date adjacent, which the split
		// below needs. List.Sort is not stable, so the order inside each date group is set only by
		// the later sorts.
		tokkouStages.Sort((a, b) => a.endDate.CompareTo(b.endDate));

		List<DateTime> times = new List<DateTime>();
		List<int> indexList = new List<int>();
		int length = tokkouStages.Count;

		// 時間で分割
		for(int i = 0; i < length; i++) {
			// indexList records the first index of each distinct end date; for example, dates A,
			// A, B give start indices 0 and 2.
			if(times.Contains(tokkouStages[i].endDate)) {
				continue;
			}
			times.Add(tokkouStages[i].endDate);
			indexList.Add(i);
		}
		// 分割されたグループ内でカテゴリでソート&さらに分割&さらにそのグループ内のステージIDでソート
		int indexListCount = indexList.Count;
		for(int i = 0; i < indexListCount; i++) {
			int startIndex = indexList[i];
			// A group ends where the next one begins, and the last runs to the end of the list; in
			// the example the groups are 0..1 and 2.
			int endIndex = (i != indexListCount - 1) ? indexList[i + 1] : length;
			int count = endIndex - startIndex;
			// Single-entry groups are already in order.
			if(count <= 1) {
				continue;
			}
			// Sorts just this date group by category; the split below assumes CategorySorter
			// leaves equal categories adjacent.
			tokkouStages.Sort(indexList[i], count, new TokkouStageInChara.CategorySorter());

			List<TCharaStageListItem.TokkouStageCategory> categorys = new List<TCharaStageListItem.TokkouStageCategory>();
			List<int> categoryIndexList = new List<int>();
			// カテゴリで分割
			for(int j = indexList[i]; j < endIndex; j++) {
				if(categorys.Contains(tokkouStages[j].GetTokkouStageCategory())) {
					continue;
				}
				categorys.Add(tokkouStages[j].GetTokkouStageCategory());
				categoryIndexList.Add(j);
			}
			// 分割されたグループ内でステージIDでソート
			int categoryIndexListCount = categoryIndexList.Count;
			for(int j = 0; j < categoryIndexListCount; j++) {
				int _startIndex = categoryIndexList[j];
				// Category groups are bounded by the date group's endIndex, so they never cross
				// into the next date.
				int _endIndex = (j != categoryIndexListCount - 1) ? categoryIndexList[j + 1] : endIndex;
				count = _endIndex - _startIndex;
				if(count <= 1) {
					continue;
				}
				tokkouStages.Sort(categoryIndexList[j], count, new TokkouStageInChara.StageIdSorter());
			}
		}
	}

	#endregion

	#region TCharaStageContentsItem 


	/// <summary>
	/// Builds new row data from entries that are already sorted.
	/// </summary>
	public List<InfScrlTCharaStageListItem.TCharaStageListItemData> CreateItemDatas(List<TokkouStageInChara> tokkouStages)
	{
		List<InfScrlTCharaStageListItem.TCharaStageListItemData> resultData = new List<InfScrlTCharaStageListItem.TCharaStageListItemData>();
		SetStageItem(tokkouStages, resultData);

		return resultData;
	}

	public void SetStageItem(List<TokkouStageInChara> tokkouStages, List<InfScrlTCharaStageListItem.TCharaStageListItemData> itemDatas)
	{
		// num counts only kept entries, so null entries leave no gap: entries X, null, Y become
		// rows 0 and 1.
		int num = 0;
		foreach(var tokkouStageInChara in tokkouStages) {
			if(tokkouStageInChara == null) {
				continue;
			}
			itemDatas.Add(new InfScrlTCharaStageListItem.TCharaStageListItemData(num++, tokkouStageInChara));
		}
	}

	#endregion

	#region unityMethod

	//Update
	public override void Update()
	{
		base.Update();
		// Only scrolls the list once there is at least one row.
		if(max < 1) {
			return;
		}

		UpdateList();
	}

	// スクロールリストの物理エンジンの結果としてポジションから表示するアイテムを決定しアイテムを修正する
	public override void UpdateList()
	{
		// Skips work while the first visible row index is unchanged, so rows are rebound only when
		// scrolling crosses a row.
		int newIdPos = GetIdPos(false);
		if(beforeIdPos == newIdPos) {
			return;
		}
		beforeIdPos = newIdPos;
		
		// Visits one window of rows, as wide as the pool, starting at the first visible index;
		// indices outside 0..max-1 are skipped.
		int min = items.Count > table.viewCount ? table.viewCount : items.Count;
		for(int i = newIdPos; i < newIdPos + min; i++) {
			if(i < 0) {
				continue;
			}
			if(i >= max) {
				continue;
			}

			InfScrlTCharaStageListItem.TCharaStageListItemData itemData = itemDatas[i];

			bool find = false;
			InfScrlTCharaStageListItem item = null;
			// A pooled item already showing this row is only reactivated; otherwise a pooled item
			// is rebound to it.
			foreach(InfScrlTCharaStageListItem _item in items) {
				if(_item.listNo == itemData.listNo) {
					item = _item; find = true;
					break;
				}
			}
			if(find) {
				if(!item.gameObject.activeSelf) {
					item.gameObject.SetActive(true);
				}
			}
			else {
				SetItem(i, itemData);
			}
		}

		base.UpdateList();
	}

	#endregion

	/// <summary> スクロールバーの作成 </summary>
	public override void CreateScrollBar()
	{
		// After the base class builds the bar, only its x position and x scale are replaced by the
		// inspector values; y and z are kept.
		base.CreateScrollBar();
		if(scrollBarObj == null) {
			return;
		}
		Vector3 pos = scrollBarObj.transform.localPosition;
		Vector3 scale = scrollBarObj.transform.localScale;

		pos.x = scrollBarPositionX;
		scale.x = scrollBarScaleX;

		scrollBarObj.transform.localPosition = pos;
		scrollBarObj.transform.localScale = scale;
	}

	#region item

	protected InfScrlTCharaStageListItem CreateItem(int listNo)
	{
		GameObject item = NGUITools.AddChild(table.gameObject, listItemPrefab);
		// Rows stack downward: with cellHeight 100 and cellPadiding 10, row 3 sits at y = -330.
		Vector3 pos = new Vector3(0, listNo * -(cellHeight + cellPadiding), 0);
		item.transform.localPosition = pos;
		item.name = listNo.ToString();
		item.SetActive(true);

		var script = item.GetComponent<InfScrlTCharaStageListItem>();

		if(script == null) {
			// The object is destroyed so that no row without the component stays under the table.
			DestroyObject(item);
			return null;
		}
		return script;
	}

	// 表示位置に対応するアイテムを再利用して内容を差し替える
	private void SetItem(int listNo, InfScrlTCharaStageListItem.TCharaStageListItemData itemData)
	{
		if(itemData == null) {
			return;
		}
		// RotateClamp is given the range 0 to viewCount-1, and its result indexes items.
		int index = NTMath.RotateClamp(listNo, 0, table.viewCount - 1);
		InfScrlTCharaStageListItem item = items[index];
		Vector3 pos = new Vector3(0, listNo * -(cellHeight + cellPadiding), 0);
		item.gameObject.transform.localPosition = pos;
		item.gameObject.name = listNo.ToString();
		// listNo is what UpdateList compares to find which row an item shows.
		item.listNo = listNo;
		item.itemData = itemData;
		item.mParentTrans = table.transform;
		item.manager = gameObject;
		item.scrollList = this;
		item.SetItem();
		item.gameObject.SetActive(true);
		item.uiButtonScale.Reset();
	}

	/// <summary>
	/// Forwards the collider state to every pooled row, including inactive ones.
	/// </summary>
	public void SetItemsCollider(bool isActive)
	{
		foreach(var item in items) {
			item.SetItemsCollider(isActive);
		}
	}

	#endregion
}
