/*
 * Shows arena battle history as a scrolling list that reuses a small pool of row objects.
 * Initialize turns the log dictionary into RecordList entries sorted by descending pvp_id, creates
 * at most viewCount pooled rows and binds the first records. Each frame, Update calls UpdateList,
 * which asks the base class for the first visible row index. Only when that index differs from the
 * last call does it assign records to pooled rows, moving each row to its y position through
 * SetItem.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Net;

/// <summary>
/// 履歴一覧無限スクロールリスト
/// </summary>
public class InfiniteScrollRecordListList : InfiniteScrollBase
{
	// 内容アイテムリスト
	private List<InfiniteScrollRecordListListItem> items;
	// 対戦履歴リスト
	private List<InfiniteScrollRecordListListItem.RecordList> recordLists;

	/// <summary>
	/// 初期化
	/// </summary>
	public void Awake()
	{
	}

	/// <summary>
	/// 更新
	/// </summary>
	public override void Update()
	{
		base.Update();

		// Skips the refresh while the count is below 1, as for an empty history.
		if (max < 1)
		{
			return;
		}

		UpdateList();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="arenaRecords">アリーナ対戦記録</param>
	/// <param name="callback">選択時に呼び出すコールバック</param>
	public void Initialize(Dictionary<string, PvPLogListData> arenaRecords, Action<int> callback)
	{
		// A null dictionary returns before max or the lists are touched, so any previous contents
		// stay as they were.
		if (arenaRecords == null)
		{
			return;
		}

		max = arenaRecords.Count;

		// リストアイテムのリセット
		ResetListItems(false);

		// 履歴リストを作成
		recordLists = new List<InfiniteScrollRecordListListItem.RecordList>();
		int k = 0;

		var recordList = arenaRecords.Values.ToList();
		// Sorts newest first by pvp_id, e.g. ids 3, 7, 5 become 7, 5, 3. The counter k then
		// numbers the rows 0, 1, 2 in that order.
		recordList.Sort((x, y) => (int)(y.pvp_id - x.pvp_id));										// 手動でソートをかける
		foreach (PvPLogListData arenaRecord in recordList)
		{
			// ExternalData supplies the tables each RecordList uses to look up its arena id and
			// display name.
			InfiniteScrollRecordListListItem.RecordList floorReward = new InfiniteScrollRecordListListItem.RecordList(SingleObject<ExternalData>.instance, k, arenaRecord, callback);
			recordLists.Add(floorReward);
			k++;
		}

		items = new List<InfiniteScrollRecordListListItem>();
		// Creates min(max, viewCount) pooled rows, e.g. 30 records with viewCount 8 gives 8 rows
		// and 3 records gives 3.
		for (int i = 0; i < max; i++)
		{
			if (i >= arenaRecords.Count)
			{
				break;
			}

			if (i >= table.viewCount)
			{
				break;
			}

			// CreateItem returns null when the prefab lacks the item component, so items can hold
			// fewer rows than were created.
			InfiniteScrollRecordListListItem temp = CreateItem(i);
			if (temp != null)
			{
				items.Add(temp);
			}
		}

		// Binds records to the fresh rows first, then sizes the scroll range for all max rows, not
		// just the pooled ones.
		UpdateList();

		SetItemSizeParameter(max);
	}

	/// <summary>
	/// アイテム作成
	/// </summary>
	private InfiniteScrollRecordListListItem CreateItem(int listNo)
	{
		GameObject obj = NGUITools.AddChild(table.gameObject, listItemPrefab);
		// Rows stack downward: row n sits at y = -n*(cellHeight+cellPadiding), e.g. cellHeight 100
		// and padding 10 put row 3 at -330.
		Vector3 pos = new Vector3(0, listNo * -(cellHeight + cellPadiding), 0);
		obj.transform.localPosition = pos;
		obj.name = listNo.ToString();

		// 作成したアイテムについていたアクションを取っていく
		InfiniteScrollRecordListListItem item = obj.GetComponent<InfiniteScrollRecordListListItem>();
		if (item == null)
		{
			// Removes a child without the component so it does not stay under the table.
			UnityEngine.Object.DestroyObject(obj);
			return null;
		}

		return item;
	}

	/// <summary>
	/// アイテムのセット
	/// </summary>
	/// <param name="listNo"></param>
	/// <param name="recordList"></param>
	private void SetItem(int listNo, InfiniteScrollRecordListListItem.RecordList recordList)
	{
		if (recordList == null)
		{
			return;
		}

		// Picks the pooled row from the record index via RotateClamp over 0..viewCount-1, so one
		// object is reused by different records while scrolling.
		int k = NTMath.RotateClamp(listNo, 0, table.viewCount - 1);
		InfiniteScrollRecordListListItem temp = items[k];
		Vector3 pos = new Vector3(0, listNo * -(cellHeight + cellPadiding), 0);
		temp.gameObject.transform.localPosition = pos;
		temp.name = listNo.ToString();

		temp.listNo = listNo;
		temp.recordList = recordList;
		// mParentTrans and scroller fields let the row test its own visibility in its Update.
		temp.mParentTrans = table.transform;
		temp.manager = gameObject;
		temp.scrollList = this;

		//各アイテムごとにアップデートを呼びます。
		temp.UpdateTableItem();
		// アイテムを再更新する時に呼び出すメソッド
		temp.SetItem();
		// Activated only after its record and position are set.
		temp.gameObject.SetActive(true);
	}

	/// <summary>
	/// リストの更新
	/// </summary>
	public override void UpdateList()
	{
		// 選択しているアイテムのポジションを調べる
		int idPos = GetIdPos(false);

		// beforeIdPos holds the first visible row from the last run, so nothing is rebound until
		// the list scrolls by a whole row.
		if (beforeIdPos == idPos)
		{
			return;
		}

		beforeIdPos = idPos;

		// 最終的に使うリストの数（リストの数が表示数を下回っている場合は各アイテムを登録していく）
		int itemMaxCount = (table.viewCount >= items.Count) ? items.Count : table.viewCount;
		// Walks rows idPos to idPos+itemMaxCount-1, e.g. idPos 5 with 8 rows covers 5..12. Indices
		// below 0 or past max-1 are skipped.
		for (int i = idPos; i < idPos + itemMaxCount; i++)
		{
			if (i < 0)
			{
				continue;
			}

			if (i > max - 1)
			{
				continue;
			}

			InfiniteScrollRecordListListItem.RecordList temp = recordLists[i];
			bool found = false;
			foreach (InfiniteScrollRecordListListItem item in items)
			{
				// A row already bound to this record is only re-enabled, not rebound.
				if (item.listNo == temp.listNo)
				{
					found = true;
				}
			}

			if (found)
			{
				// The re-enabled row is the one in the slot computed from i.
				int k = NTMath.RotateClamp(i, 0, table.viewCount - 1);
				InfiniteScrollRecordListListItem dd = items[k];
				dd.gameObject.SetActive(true);
			}
			else
			{
				SetItem(i, temp);
			}
		}

		// Runs after the rows are placed.
		base.UpdateList();
	}
}
