using System;

/// <summary>
/// A reused row object; listNo and itemData are overwritten by the list each time the slot is
/// recycled.
/// </summary>
public class InfiniteScrollCommonListItemBase : InfiniteScrollItemBase
{
	public UnityEngine.GameObject commonListItemPrefab;

	/// <summary>
	/// リストデータ.
	/// </summary>
	[Serializable]
	public class CommonListItemDataBase
	{
		/// <summary>
		/// リスト番号.
		/// スクロールリストのデータと相違が出ないようにその時のリスト番号を保持しておく.
		/// </summary>
		public int listNo;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="listNo">リスト番号.</param>
		public CommonListItemDataBase(int listNo)
		{
			this.listNo = listNo;
		}
	}

	/// <summary>
	/// 共通アイテム.
	/// 各アイテムはこれを継承する.
	/// </summary>
	protected CommonListItemBase commonListItem;

	/// <summary>
	/// スクロールリストコンポーネント.
	/// 親をtableに限定しない場合に使用.
	/// </summary>
	[NonSerialized]
	public InfiniteScrollCommonListBase scrollList;

	/// <summary>
	/// 渡ってきたリストのアイテム情報.
	/// リストとリスト番号がずれることがあるので注意.
	/// </summary>
	[NonSerialized]
	public CommonListItemDataBase itemData = null;

	/// <summary>
	/// 開始.
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		// -1 matches no data listNo, so a fresh row is always filled by SetItem on its first pass.
		this.listNo = -1;
	}

	/// <summary>
	/// 更新.
	/// </summary>
	public override void Update()
	{
		if(this.mParentTrans == null)
		{
			return;
		}

		if(this.scroller == null)
		{
			this.scroller = this.mParentTrans.GetComponent<EndlessScroller>();
		}

		var pos = this.mParentTrans.localPosition + this.mTrans.localPosition;

		// 表示枠外なら非表示にする.
		if(pos.y > this.scroller.cellHeight*2 || pos.y < -this.scroller.cellHeight * this.scroller.viewCount)
		{
			this.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// アイテムの設定.
	/// </summary>
	public void SetItem()
	{
		// Rows that have not been handed data yet keep the blank prefab content.
		if(this.itemData != null)
		{
			this.commonListItem.SetItem(this.itemData);
		}
	}
}
