/*
 * Defines one row of the party connect skill list. Its data class carries a skill number, skill
 * id, unit indices, units and character data alongside the base listNo. Awake creates a
 * CommonTeamConnectSkillListItem under this row to receive that data, and Update hides the row
 * once it scrolls out of the visible band.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// パーティ連携スキルリストアイテム.
/// </summary>
public class InfiniteScrollCommonTeamConnectSkillListItem : InfiniteScrollCommonListItemBase
{
	/// <summary>
	/// リストデータ.
	/// </summary>
	[Serializable]
	public class CommonTeamConnectSkillListItemData : CommonListItemDataBase
	{
		public int connectSkillNo;
		public uint connectSkillId;
		public List<int> unitIndices;
		public List<Unit> units;
		public List<Net.CharaData> charas;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="listNo">リスト番号.</param>
		public CommonTeamConnectSkillListItemData(
			int listNo,
			int connectSkillNo,
			uint connectSkillId,
			List<int> unitIndices,
			List<Unit> units,
			List<Net.CharaData> charas
		) : base(listNo)
		{
			this.connectSkillNo = connectSkillNo;
			this.connectSkillId = connectSkillId;
			// The lists are stored as references, so later changes made by the caller appear in
			// this row data.
			this.unitIndices = unitIndices;
			this.units = units;
			this.charas = charas;
		}
	}

	/// <summary>
	/// 開始.
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		// This must exist before the base SetItem runs, because SetItem forwards itemData to
		// commonListItem.
		this.commonListItem = this.commonListItemPrefab.Instantiate<CommonTeamConnectSkillListItem>(this.transform);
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

		// The scroller is looked up once from the parent transform and then reused.
		if(this.scroller == null)
		{
			this.scroller = this.mParentTrans.GetComponent<EndlessScroller>();
		}

		// The position is relative to the scroller. With cellHeight 100 and viewCount 8, the row
		// hides when y rises above 200 or falls below -800.
		var pos = this.mParentTrans.localPosition + this.mTrans.localPosition;

		// 表示枠外なら非表示にする.
		if(pos.y > this.scroller.cellHeight*2 || pos.y < -this.scroller.cellHeight * this.scroller.viewCount)
		{
			this.gameObject.SetActive(false);
		}
	}
}
