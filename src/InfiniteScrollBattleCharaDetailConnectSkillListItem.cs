/*
 * Defines a scroll row for one connect skill together with its serializable row data. Awake builds
 * the inner connect-skill row from the shared prefab. Update hides the row once it leaves the
 * scroller's visible band.
 */
using System;
using UnityEngine;

public class InfiniteScrollBattleCharaDetailConnectSkillListItem : InfiniteScrollBattleCharaDetailListItemBase
{
	public override void Awake()
	{
		base.Awake();
		this.commonListItem = this.commonListItemPrefab.Instantiate<BattleCharaDetailConnectSkillListItem>(this.transform);
	}

	public override void Update()
	{
		if (this.mParentTrans == null) return;

		if (this.scroller == null) this.scroller = this.mParentTrans.GetComponent<EndlessScroller>();
		var _pos = this.mParentTrans.localPosition + this.mTrans.localPosition;

		// The visible band runs from two cell heights above the parent to viewCount cell heights
		// below it. With cellHeight 100 and viewCount 5, a row above y 200 or below -500 is
		// hidden.
		if (_pos.y > this.scroller.cellHeight * 2f || _pos.y < this.scroller.cellHeight * -this.scroller.viewCount)
		{
			this.gameObject.SetActive(false);
		}
	}

	[Serializable]
	public class BattleCharaDetailConnectSkillListItemData : BattleCharaDetailListItemDataBase
	{
		public uint connectSkillId;
		public int connectSkillNo;
		public bool isTokkou;

		public BattleCharaDetailConnectSkillListItemData(int listNo, uint connectSkillId, bool isTokkou) : base(listNo)
		{
			this.connectSkillId = connectSkillId;
			// connectSkillNo is the 1-based display number, so listNo 0 shows as 1.
			this.connectSkillNo = listNo + 1;
			this.isTokkou = isTokkou;
		}

		public BattleCharaDetailConnectSkillListItemData(int listNo) : base(listNo)
		{
			this.connectSkillNo = listNo + 1;
		}
	}
}
