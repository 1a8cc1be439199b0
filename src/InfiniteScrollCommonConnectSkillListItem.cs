/*
 * Scroller row that creates its connect-skill view in Awake and hides itself when scrolled out of
 * range.
 */
using System;
using UnityEngine;

public class InfiniteScrollCommonConnectSkillListItem : InfiniteScrollCommonListItemBase
{
	[Serializable]
	public class CommonConnectSkillListItemData : CommonListItemDataBase
	{
		public uint connectSkillId;
		public int connectSkillNo;

		public CommonConnectSkillListItemData(int listNo, uint connectSkillId)
			: base(listNo)
		{
			this.connectSkillId = connectSkillId;
			// The displayed number is one-based: list index 0 shows as 1.
			this.connectSkillNo = listNo + 1;
		}
	}

	public override void Awake()
	{
		base.Awake ();

		commonListItem = GameObjectExtension.Instantiate<CommonConnectSkillListItem>(commonListItemPrefab, this.transform);
	}

	public override void Update()
	{
		if(mParentTrans == null)
		{
			return;
		}

		if(scroller == null)
		{
			scroller = mParentTrans.GetComponent<EndlessScroller>();
		}

		Vector3 pos = mParentTrans.localPosition + mTrans.localPosition;
		// Hidden once more than two cell heights above the parent origin or more than viewCount
		// cells below it; this method does not reactivate it.
		if(pos.y > scroller.cellHeight * 2.0f || pos.y < scroller.cellHeight * -(scroller.viewCount))
		{
			gameObject.SetActive(false);
		}
	}
}
