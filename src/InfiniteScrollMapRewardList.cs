/*
 * Shows one reward row per map for each map whose reward info is non-empty. Initialize converts
 * the dictionary into TowerRewardInfo entries, creates up to viewCount pooled rows, and binds the
 * first rows through UpdateList. Update calls UpdateList each frame once max is at least 1. A row
 * is rebound only when no pooled row already carries the visible index.
 */
using System.Collections.Generic;
using Net;
using UnityEngine;

public class InfiniteScrollMapRewardList : InfiniteScrollBase
{
	private List<InfiniteScrollMapRewardListItem> items;

	private List<ExternalData.TowerRewardInfo> mapRewards;

	public override void Update()
	{
		base.Update();
		if (max >= 1)
		{
			UpdateList();
		}
	}

	public void Initialize(Dictionary<string, MapEventInfoData> rewardList = null)
	{
		// A null or empty dictionary leaves the list untouched and max unchanged.
		if (rewardList == null || rewardList.Count == 0)
		{
			return;
		}
		max = rewardList.Count;
		if (max >= 1)
		{
			ResetListItems(false);
			mapRewards = new List<ExternalData.TowerRewardInfo>();
			foreach (KeyValuePair<string, MapEventInfoData> reward in rewardList)
			{
				// Maps with no info entries are dropped and max is reduced to match; for example,
				// 4 maps with one empty give max 3. mapRewards then holds only the kept maps, in
				// dictionary order.
				if (reward.Value.info.Count < 1)
				{
					max--;
					continue;
				}
				SubMissionReward subMissionReward = new SubMissionReward();
				// All of a map's info entries are gathered into one SubMissionReward.
				foreach (EventInfoData infoData in reward.Value.info.Values)
				{
					subMissionReward.AddInfoData(infoData);
				}
				// The row heading is the dictionary key followed by a space and a localized
				// suffix.
				string subjectText = reward.Key + " " + ed.GetLanguageData("common_name_128");
				ExternalData.TowerRewardInfo item = new ExternalData.TowerRewardInfo(ExternalData.TowerRewardInfo.RewardType.Map, subjectText, subMissionReward);
				mapRewards.Add(item);
			}
			if (max >= 1)
			{
				items = new List<InfiniteScrollMapRewardListItem>();
				// The row count is capped by the kept entries, the dictionary size and viewCount.
				for (int i = 0; i < max; i++)
				{
					if (i >= rewardList.Count)
					{
						break;
					}
					if (i >= table.viewCount)
					{
						break;
					}
					InfiniteScrollMapRewardListItem listItem = CreateItem(i);
					if (listItem != null)
					{
						items.Add(listItem);
					}
				}
				UpdateList();
				SetItemSizeParameter(max);
			}
		}
	}

	private InfiniteScrollMapRewardListItem CreateItem(int listNo)
	{
		GameObject gameObject = NGUITools.AddChild(table.gameObject, listItemPrefab);
		Vector3 localPosition = new Vector3(0f, (float)listNo * (0f - (cellHeight + cellPadiding)), 0f);
		gameObject.transform.localPosition = localPosition;
		gameObject.name = listNo.ToString();
		InfiniteScrollMapRewardListItem component = gameObject.GetComponent<InfiniteScrollMapRewardListItem>();
		if (component == null)
		{
			Object.DestroyObject(gameObject);
			return null;
		}
		return component;
	}

	private void SetItem(int listNo, ExternalData.TowerRewardInfo reward)
	{
		if (reward != null)
		{
			int num = NTMath.RotateClamp(listNo, 0, table.viewCount - 1);
			InfiniteScrollMapRewardListItem infiniteScrollMapRewardListItem = items[num];
			Vector3 localPosition = new Vector3(0f, (float)listNo * (0f - (cellHeight + cellPadiding)), 0f);
			infiniteScrollMapRewardListItem.gameObject.transform.localPosition = localPosition;
			infiniteScrollMapRewardListItem.gameObject.name = listNo.ToString();
			infiniteScrollMapRewardListItem.listNo = listNo;
			infiniteScrollMapRewardListItem.mapReward = reward;
			infiniteScrollMapRewardListItem.mParentTrans = table.transform;
			infiniteScrollMapRewardListItem.manager = base.gameObject;
			infiniteScrollMapRewardListItem.UpdateTableItem();
			infiniteScrollMapRewardListItem.SetRewardItem();
			infiniteScrollMapRewardListItem.gameObject.SetActive(true);
		}
	}

	public override void UpdateList()
	{
		// A negative index from GetIdPos(true) skips the rebinding for this frame, and
		// base.UpdateList is not called either.
		int idPos = GetIdPos(true);
		if (idPos < 0)
		{
			return;
		}
		int num = ((table.viewCount < items.Count) ? table.viewCount : items.Count);
		for (int i = idPos; i < idPos + num; i++)
		{
			if (i < 0 || i >= max)
			{
				continue;
			}
			bool flag = false;
			// Sets the flag when any pooled row already shows index i, even if that row is
			// inactive; unlike the limited-gem list, such a row is not reactivated here.
			foreach (InfiniteScrollMapRewardListItem item in items)
			{
				if (item.listNo == i)
				{
					flag = true;
				}
			}
			if (!flag)
			{
				SetItem(i, mapRewards[i]);
			}
		}
		base.UpdateList();
	}
}
