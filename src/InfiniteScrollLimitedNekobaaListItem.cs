/*
 * Holds one limited gem drop entry as a scroll row. Awake marks the row unassigned (listNo -1) and
 * spawns its visual child. The list then fills itemData, scrollList and the parent references and
 * calls SetItem. Update hides the row once it scrolls outside the visible band.
 */
using System;
using Net;
using UnityEngine;

public class InfiniteScrollLimitedNekobaaListItem : InfiniteScrollItemBase
{
	[Serializable]
	public class LimitedNekobaaListItemData
	{
		/// <summary>
		/// Each DropType value equals the listNo given to the constructor, and
		/// LimitedNekobaaListItem casts listNo back to pick the title.
		/// </summary>
		public enum DropType
		{
			MissionSuccess = 0,
			MyselfHost = 1,
			AllTogether = 2
		}

		public MissionInfo missionInfo;

		public EventInfoData eventInfoData;

		public int listNo;

		public LimitedNekobaaListItemData()
		{
		}

		public LimitedNekobaaListItemData(int listNo, EventInfoData eventInfoData, MissionInfo missionInfo)
		{
			this.listNo = listNo;
			this.missionInfo = missionInfo;
			this.eventInfoData = eventInfoData;
		}
	}

	public GameObject listItemPrefab;

	protected LimitedNekobaaListItem listItem;

	[NonSerialized]
	public InfiniteScrollLimitedNekobaaList scrollList;

	[NonSerialized]
	public LimitedNekobaaListItemData itemData;

	public override void Awake()
	{
		base.Awake();
		listNo = -1;
		listItem = GameObjectExtension.Instantiate<LimitedNekobaaListItem>(listItemPrefab, base.transform);
	}

	public override void Update()
	{
		if (!(mParentTrans == null))
		{
			// The scroller is fetched lazily from the parent once and then reused.
			if (scroller == null)
			{
				scroller = mParentTrans.GetComponent<EndlessScroller>();
			}
			Vector3 vector = mParentTrans.localPosition + mTrans.localPosition;
			// The row stays active between -viewCount and 2 cell heights; with cellHeight 100 and
			// viewCount 5, that is y from -500 to 200.
			if (vector.y > scroller.cellHeight * 2f || vector.y < scroller.cellHeight * (float)(-scroller.viewCount))
			{
				base.gameObject.SetActive(false);
			}
		}
	}

	public void SetItem()
	{
		if (itemData != null)
		{
			listItem.SetItem(itemData);
		}
	}
}
