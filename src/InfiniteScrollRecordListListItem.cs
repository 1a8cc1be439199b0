/*
 * Holds one pooled row of the history list. Awake builds a RecordListItem UI under it and sets
 * listNo to -1 until the list binds a record. SetItem draws the bound RecordList. Each frame,
 * Update hides the row once it leaves the view window, and a tap passes the record's arena id to
 * its callback.
 */
using System;
using UnityEngine;
using Net;

/// <summary>
/// 履歴一覧アイテム
/// </summary>
public class InfiniteScrollRecordListListItem : InfiniteScrollItemBase
{
	public GameObject recordListItemPrefab;							//	一蘭アイテムプレハブ
	[NonSerialized]
	public InfiniteScrollRecordListList scrollList;
	[NonSerialized]
	public RecordList recordList = null;

	private RecordListItem recordListItem;								//	一蘭アイテムUI

	[Serializable]
	public class RecordList
	{
		public int listNo;
		public int aid;
		public string name;
		public int stat;
		public Action<int> callback;

		public RecordList(ExternalData _ed, int listNo, PvPLogListData arenaRecord, Action<int> callback)
		{
			this.listNo = listNo;

			// Looks up the arena by pvp_id. The language string is a format pattern that receives
			// the times count.
			ArenaList pvpData = _ed.GetPvPListData(arenaRecord.pvp_id);
			if (pvpData != null)
			{
				aid = pvpData.arenaData.PvPId;
				name = string.Format(_ed.GetLanguageData(pvpData.arenaData.langId), arenaRecord.times);
				stat = 0;
				this.callback = callback;
			}
			else
			{
				// When the arena is missing, aid, name, stat and callback keep their defaults and
				// only an error is logged.
				Debug.LogError("ID : " + arenaRecord.pvp_id + "　※存在しないPvPIDです。※");
			}
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		// -1 matches no record, since record numbers start at 0, so the list treats the row as
		// unbound and calls SetItem.
		listNo = -1;

		// アイテムPrefabを作成
		recordListItem = recordListItemPrefab.Instantiate<RecordListItem>(transform);
	}

	public override void Update()
	{
		if (mParentTrans == null)
		{
			return;
		}

		// The scroller is fetched lazily from the parent that the list assigns in SetItem.
		if (scroller == null)
		{
			scroller = mParentTrans.GetComponent<EndlessScroller>();
		}

		// リストビューからアイテムが出ていないかどうかのチェック
		Vector3 dd = mParentTrans.localPosition + mTrans.localPosition;
		// Adds the table and row offsets. The row stays visible only between viewCount cell
		// heights below and 2 cell heights above, e.g. -800..200 for cellHeight 100 and viewCount
		// 8.
		if (dd.y > scroller.cellHeight * 2
			|| dd.y < scroller.cellHeight * -scroller.viewCount)
		{
			gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// アイテムのセット
	/// </summary>
	public void SetItem()
	{
		if (recordList != null)
		{
			// An unbound row keeps whatever it last displayed.
			recordListItem.SetItem(recordList);
		}
	}

	/// <summary>
	/// 履歴アイテムタップ時のコールバック
	/// </summary>
	public void OnClickRecordButton()
	{
		if (recordList != null && recordList.callback != null)
		{
			// Reports the arena id; for a record missing from the table the callback is null and
			// nothing is reported.
			recordList.callback(recordList.aid);
		}
	}
}
