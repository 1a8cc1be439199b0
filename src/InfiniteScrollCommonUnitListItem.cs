/*
 * Defines one row of the unit list. Its data pairs a Unit with its character data under the base
 * listNo. Awake creates a CommonUnitListItem child to receive that data, and Update hides the row
 * outside the visible band.
 */
using UnityEngine;
using System;

/// <summary>
/// ユニットリストアイテム.
/// </summary>
public class InfiniteScrollCommonUnitListItem : InfiniteScrollCommonListItemBase
{
	/// <summary>
	/// リストデータ.
	/// </summary>
	[Serializable]
	public class CommonUnitListItemData : CommonListItemDataBase
	{
		public Unit unit;
		public Net.CharaData chara;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="listNo">リスト番号.</param>
		public CommonUnitListItemData(int listNo, Unit unit, Net.CharaData chara) : base(listNo)
		{
			this.unit = unit;
			this.chara = chara;
		}
	}

	/// <summary>
	/// 開始.
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		// This runs at row creation, before SetItem forwards data to commonListItem.
		this.commonListItem = this.commonListItemPrefab.Instantiate<CommonUnitListItem>(this.transform);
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

		// The row hides when it is more than two cell heights above the scroller or more than
		// viewCount cells below it.
		var pos = this.mParentTrans.localPosition + this.mTrans.localPosition;

		// 表示枠外なら非表示にする.
		if(pos.y > this.scroller.cellHeight*2 || pos.y < -this.scroller.cellHeight * this.scroller.viewCount)
		{
			this.gameObject.SetActive(false);
		}
	}
}
