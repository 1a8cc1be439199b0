/*
 * Acts as one scroll row of the map reward list. Awake spawns a TowerRewardItem child, the list
 * assigns mapReward and calls SetRewardItem, and Update deactivates the row once it leaves the
 * visible band.
 */
using System;
using UnityEngine;

public class InfiniteScrollMapRewardListItem : InfiniteScrollItemBase
{
	[NonSerialized]
	public ExternalData.TowerRewardInfo mapReward;

	public GameObject scrollItemPrefab;

	private TowerRewardItem scrollItem;

	public override void Awake()
	{
		base.Awake();
		listNo = -1;
		scrollItem = GameObjectExtension.Instantiate<TowerRewardItem>(scrollItemPrefab, base.transform);
	}

	public override void Update()
	{
		if (!(mParentTrans == null))
		{
			if (scroller == null)
			{
				scroller = mParentTrans.GetComponent<EndlessScroller>();
			}
			Vector3 vector = mParentTrans.localPosition + mTrans.localPosition;
			// Uses the same visible band as the other rows: above 2 cell heights or below
			// -viewCount cell heights, the row is hidden.
			if (vector.y > scroller.cellHeight * 2f || vector.y < scroller.cellHeight * (float)(-scroller.viewCount))
			{
				base.gameObject.SetActive(false);
			}
		}
	}

	public void SetRewardItem()
	{
		if (mapReward != null)
		{
			// Wraps the row index and the reward into a TowerMapReward for display.
			InfiniteScrollTowerMapRewardListItem.TowerMapReward towerMapReward = new InfiniteScrollTowerMapRewardListItem.TowerMapReward(listNo, mapReward);
			scrollItem.SetMapRewardItem(towerMapReward);
		}
	}
}
