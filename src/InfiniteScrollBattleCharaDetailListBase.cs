/*
 * Drives a character-detail infinite scroll list that reuses a small pool of row objects.
 * Initialize resets scrolling, fills maxConnectSkillCnt placeholder entries and builds at most
 * viewCount row objects through the subclass's CreateItem. SetListData must run after that: it
 * replaces the data through CreateItemDatas and then binds or hides each pooled row. UpdateList
 * rebinds pooled rows as the visible index moves, and SetScrollInfo sizes the collider and the
 * scroll bar from the row count.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class InfiniteScrollBattleCharaDetailListBase : InfiniteScrollBase
{
	/// <summary>
	/// This is the fixed placeholder count and the upper bound on row objects, and the table's
	/// viewCount caps it further.
	/// </summary>
	public static uint maxConnectSkillCnt = 5u;

	public float scrollBarPositionX;
	public float scrollBarScaleX;

	private List<InfiniteScrollBattleCharaDetailListItemBase> items;
	private List<InfiniteScrollBattleCharaDetailListItemBase.BattleCharaDetailListItemDataBase> itemDatas;

	public abstract List<InfiniteScrollBattleCharaDetailListItemBase.BattleCharaDetailListItemDataBase> CreateItemDatas(params object[] values);
	public abstract List<InfiniteScrollBattleCharaDetailListItemBase.BattleCharaDetailListItemDataBase> SetEmptyItemList(uint listCnt);
	protected abstract InfiniteScrollBattleCharaDetailListItemBase CreateItem(int listNo);

	public void Initialize()
	{
		try
		{
			this.ResetScrollPosition();
			// Resetting beforeIdPos keeps UpdateList's unchanged-index check from skipping the
			// first pass after a reset.
			this.beforeIdPos = -1;
			this.ResetSlideInPosition();
			this.table.MovePosition(0f);

			this.itemDatas = SetEmptyItemList(maxConnectSkillCnt);
			this.max = (int)maxConnectSkillCnt;

			this.items = new List<InfiniteScrollBattleCharaDetailListItemBase>();
			for (int i = 0; i < maxConnectSkillCnt; i++)
			{
				// Only as many row objects as the table shows are built, so viewCount 3 with 5
				// placeholders gives 3 rows.
				if (i >= this.table.viewCount) break;
				InfiniteScrollBattleCharaDetailListItemBase item = this.CreateItem(i);
				if (item != null) this.items.Add(item);
			}
			this.UpdateList();
			this.SetItemSizeParameter(this.max);
		}
		catch (UnityException)
		{
			// ignored
		}
	}

	public void SetListData(params object[] values)
	{
		this.ResetScrollPosition();
		this.beforeIdPos = -1;
		this.ResetSlideInPosition();

		this.itemDatas = CreateItemDatas(values);

		// max becomes the real row count, which bounds UpdateList and sizes SetScrollInfo.
		this.max = this.itemDatas.Count;

		// Pooled rows are indexed directly by i, so Initialize must have built the items first.
		// Pool rows past the data count are hidden.
		for (int i = 0; i < maxConnectSkillCnt; i++)
		{
			if (i >= this.table.viewCount) break;

			if (i < this.max)
			{
				this.items[i].itemData = this.itemDatas[i];
				this.items[i].SetItem();
				this.items[i].gameObject.SetActive(true);
			}
			else
			{
				this.items[i].gameObject.SetActive(false);
			}
		}
		this.SetScrollInfo();
		this.table.MovePosition(0f);
	}

	public override void Update()
	{
		if (this.max < 1) return;
	}

	private void SetItem(int listNo, InfiniteScrollBattleCharaDetailListItemBase.BattleCharaDetailListItemDataBase itemData)
	{
		if (itemData == null)
		{
			return;
		}

		int itemNo = NTMath.RotateClamp(listNo, 0, this.table.viewCount - 1);
		var item = items[itemNo];

		// The position uses the same per-row step as CreateItem, so a rebound row lands in the
		// slot for its data index.
		var _pos = new Vector3(0, listNo * -(this.cellHeight + this.cellPadiding), 0);
		item.gameObject.transform.localPosition = _pos;
		item.gameObject.name = listNo.ToString();

		item.listNo = listNo;
		item.itemData = itemData;
		// Setting mParentTrans turns on the row's Update visibility check, which returns early
		// while it is null.
		item.mParentTrans = this.table.transform;
		item.manager = this.gameObject;
		item.scrollList = this;
		item.SetItem();

		item.gameObject.SetActive(true);
	}

	public override void UpdateList()
	{
		int _id = this.GetIdPos(false);
		// Nothing is rebound while GetIdPos reports the same index as the last pass.
		if (this.beforeIdPos == _id) return;

		this.beforeIdPos = _id;

		// The loop walks at most the smaller of viewCount and the pool size, starting at _id, and
		// skips indexes outside 0 to max - 1.
		int count = this.table.viewCount >= this.items.Count ? this.items.Count : this.table.viewCount;

		for (int i = _id; i < _id + count; i++)
		{
			if (i < 0) continue;
			if (i >= this.max) continue;

			var _itemData = this.itemDatas[i];

			bool _exist = false;
			InfiniteScrollBattleCharaDetailListItemBase existItem = null;
			foreach (var item in items)
			{
				// A row already holding this entry's listNo is only reactivated; otherwise a pool
				// row is rebound through SetItem.
				if (item.listNo == _itemData.listNo)
				{
					existItem = item;
					_exist = true;
					break;
				}
			}
			if (_exist)
			{
				if (existItem.gameObject.activeSelf == false)
				{
					existItem.gameObject.SetActive(true);
				}
			}
			else
			{
				this.SetItem(i, _itemData);
			}
		}
		base.UpdateList();
	}

	public override void CreateScrollBar()
	{
		base.CreateScrollBar();

		if(this.scrollBarObj == null)
		{
			return;
		}

		Vector3 _pos = this.scrollBarObj.transform.localPosition;
		Vector3 _scale = this.scrollBarObj.transform.localScale;

		// Only the x position and x scale come from the inspector values; y and z keep what the
		// base produced.
		_pos.x = scrollBarPositionX;
		_scale.x = scrollBarScaleX;

		this.scrollBarObj.transform.localPosition = _pos;
		this.scrollBarObj.transform.localScale = _scale;
		return;
	}

	public void SetScrollInfo()
	{
		// Padding counts above, between and below the rows. For example, 3 rows of 100 with
		// padding 10 give 300 + 40 = 340.
		this.totalHeight = this.cellHeight * this.max + this.cellPadiding * (this.max + 1);
		// The table must carry a BoxCollider, because the cast gives null otherwise.
		BoxCollider _collider = this.table.GetComponent<Collider>() as BoxCollider;
		_collider.size = new Vector3(this.cellWidth, this.totalHeight, 1);
		// Centering at -total/2 + cellHeight/2 puts the collider's top at the top edge of row 0,
		// whose centre is at y 0.
		_collider.center = new Vector3(0, this.totalHeight * -0.5f + this.cellHeight * 0.5f, 0);
		this.table.totalHeight = this.totalHeight + this.offsetHeight;
		this.contentsHeight = this.cellHeight + this.cellPadiding;

		// The scroll bar is shown only when the content plus offsetHeight is taller than the
		// panel.
		if (this.table.totalHeight <= this.Panel.height)
		{
			if (this.ScrollBarClass != null) this.ScrollBarClass.gameObject.SetActive(false);
		}
		else
		{
			if (this.ScrollBarClass != null)
			{
				this.ScrollBarClass.gameObject.SetActive(true);
				this.state = PageMenuSlideIn.State.Start;

				this.ScrollBarClass.Initalize(this.table, this.Panel.height);
				this.ScrollBarClass.NobPosReset();
			}
		}
	}

	public List<InfiniteScrollBattleCharaDetailListItemBase> GetItems()
	{
		return items;
	}
}
