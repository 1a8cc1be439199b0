/*
 * Base class for a recycling scroll list. Subclasses turn arbitrary arguments into item data and
 * build row objects, and this class keeps at most viewCount rows and rebinds them to data indices
 * as the table scrolls. Initialize rebuilds everything in order: it resets the rows, moves the
 * table to the top, fetches the data, destroys the old rows, creates the new rows, binds them
 * through UpdateList, then sizes the scroll bar from the item count. Update then calls UpdateList
 * every frame while at least one item exists.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public abstract class InfiniteScrollCommonListBase : InfiniteScrollBase
{
	/// <summary>
	/// スクロールバーのXポジション初期値.
	/// </summary>
	public float scrollBarPositionX = 0f;
	/// <summary>
	/// スクロールバーのXスケール初期値.
	/// </summary>
	public float scrollBarScaleX;

	/// <summary>
	/// 生成済みのアイテムリスト.
	/// </summary>
	private List<InfiniteScrollCommonListItemBase> items;

	/// <summary>
	/// アイテムにセットする用の値.
	/// </summary>
	private List<InfiniteScrollCommonListItemBase.CommonListItemDataBase> itemDatas;

	/// <summary>
	/// itemDatasを作成する.
	/// </summary>
	/// <returns>The item datas.</returns>
	/// <param name="values">Values.</param>
	public abstract List<InfiniteScrollCommonListItemBase.CommonListItemDataBase> CreateItemDatas(params object[] values);

	/// <summary>
	/// リストアイテムを作る.
	/// </summary>
	protected abstract InfiniteScrollCommonListItemBase CreateItem(int listNo);

	/// <summary>
	/// 初期化.
	/// 中身含め作り直すのでタイミングだけは注意.
	/// </summary>
	public void Initialize(params object[] values)
	{
		// A UnityException thrown anywhere in the rebuild ends it at that step without being
		// rethrown, leaving whatever state had been reached.
		try
		{
			ResetListItems(false);

			// スクロール位置の初期化
			this.table.MovePosition(0f);

			// アイテム情報.
			this.itemDatas = this.CreateItemDatas(values);
			// max bounds both how many rows are created and which data indices UpdateList will
			// bind.
			this.max = this.itemDatas.Count;

			if(this.items != null)
			{
				foreach(var item in this.items)
				{
					GameObject.DestroyImmediate(item.gameObject);
				}
				this.items.Clear();
			}

			// テーブルアイテム生成.
			this.items = new List<InfiniteScrollCommonListItemBase>();
			for(int i=0; i<max; i++)
			{
				// Rows are capped at viewCount; with 30 items and viewCount 8, only rows 0 to 7
				// are created, and they are reused for later indices.
				if(i >= this.table.viewCount)
				{
					// 表示をしないのなら作成しない.
					break;
				}

				// A null result from CreateItem is skipped, so items can hold fewer rows than
				// viewCount.
				InfiniteScrollCommonListItemBase item = this.CreateItem(i);
				if(item != null)
				{
					this.items.Add(item);
				}
			}

			this.UpdateList();

			// 位置.
			this.table.mDeltaScrollY = 0f;

			// バーの調整.
			this.SetItemSizeParameter(this.max);
		}
		catch(UnityException)
		{
			// UtilのLoadModelで発生したりするのでその対応.
		}
	}

	/// <summary>
	/// 更新処理.
	/// </summary>
	public override void Update()
	{
		base.Update();

		// アイテムが無ければ処理しない.
		if(this.max < 1)
		{
			return;
		}

		this.UpdateList();
	}

	/// <summary>
	/// アイテムの設定.
	/// </summary>
	/// <param name="listNo">List no.</param>
	/// <param name="itemData">Item data.</param>
	private void SetItem(int listNo, InfiniteScrollCommonListItemBase.CommonListItemDataBase itemData)
	{
		if(itemData == null)
		{
			return;
		}

		// The row slot comes from NTMath.RotateClamp over 0..viewCount-1 and indexes items
		// directly, so it must stay below items.Count.
		int itemNo = NTMath.RotateClamp(listNo, 0, this.table.viewCount-1);
		InfiniteScrollCommonListItemBase target = this.items[itemNo];

		// Rows stack downward; listNo 3 with cellHeight 100 and padding 10 sits at y = -330.
		Vector3 pos = new Vector3(0f, listNo * -(this.cellHeight + this.cellPadiding), 0f);
		target.gameObject.transform.localPosition = pos;
		target.name = listNo.ToString();
		target.listNo = listNo;
		target.itemData = itemData;
		target.mParentTrans = this.table.transform;
		// These back-references let the row reach its parent scroller transform and this list.
		target.manager = this.gameObject;
		target.scrollList = this;

		// データの更新.
		target.SetItem();

		// 表示.
		target.gameObject.SetActive(true);
	}

	/// <summary>
	/// リスト更新.
	/// </summary>
	public override void UpdateList()
	{
		// 表示領域内の ID数 取得.
		int id_pos = GetIdPos(false);
		// beforeIdPos holds the last first-visible index. When that index is unchanged, no row
		// needs rebinding, which keeps the per-frame call cheap.
		if(beforeIdPos == id_pos)
		{
			return;
		}
		beforeIdPos = id_pos;

		// The loop covers the smaller of viewCount and the number of rows actually created.
		int length = (this.table.viewCount >= this.items.Count) ? this.items.Count : this.table.viewCount;

		// 表示エリアのアイテム情報の更新を行う.
		for(int i = id_pos; i < id_pos + length; ++ i)
		{
			// 範囲内在以外なら処理しない.
			if(i < 0) continue;
			if(i >= this.max) continue;

			var item = this.itemDatas[i];
			bool hit = false;
			InfiniteScrollCommonListItemBase target = null;
			// A row already bound to this data's listNo is only reactivated, since rows hide
			// themselves when they leave the view. If no row matches, a row is rebound through
			// SetItem.
			foreach(var node in this.items)
			{
				if(node.listNo == item.listNo)
				{
					target = node;
					hit = true;
					break;
				}
			}

			if(hit)
			{
				if(!target.gameObject.activeSelf) target.gameObject.SetActive(true);
			}
			else
			{
				// なければ更新処理を行う.
				this.SetItem(i, item);
			}
		}

		// The base update runs only after every visible row has been bound.
		base.UpdateList();
	}

	/// <summary>
	/// スクロールバー作成.
	/// </summary>
	public override void CreateScrollBar()
	{
		base.CreateScrollBar();

		// If the base class produced no scroll bar, the inspector X position and X scale are not
		// applied.
		if(this.scrollBarObj == null)
		{
			return;
		}

		var pos = this.scrollBarObj.transform.localPosition;
		var scale = this.scrollBarObj.transform.localScale;
		pos.x = this.scrollBarPositionX;
		scale.x = this.scrollBarScaleX;
		this.scrollBarObj.transform.localPosition = pos;
		this.scrollBarObj.transform.localScale = scale;
	}
}
