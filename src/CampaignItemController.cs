/*
 * Rotates through campaign items one at a time. Only the current item is active, and when its
 * alpha tween finishes, the next item (wrapping around) is shown with both tweens restarted. Items
 * are added with SetItem, then Init must run to record the count, hook the callbacks and show the
 * first item. Clear destroys the items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CampaignItemController : MonoBehaviour
{
	[NonSerialized]
	public int currentIdx;
	private int campaignCnt;

	[NonSerialized]
	public List<CampaignItemBase> campaignItemList = new List<CampaignItemBase>();

	public void TweenAlphaOnFinished()
	{
		campaignItemList[currentIdx].gameObject.SetActive(value: false);
		// With 3 items, index 2 advances to 3 % 3 = 0. campaignCnt is set by Init, so items added
		// after Init are not reached.
		currentIdx = ++currentIdx % campaignCnt;
		campaignItemList[currentIdx].gameObject.SetActive(value: true);
		campaignItemList[currentIdx].RestartTweenAlpha();
		campaignItemList[currentIdx].RestartTweenScale();
	}

	public void SetItem<T>(T _campaignItem) where T : CampaignItemBase
	{
		campaignItemList.Add(_campaignItem);
		CampaignUIManager.SetInfo(_campaignItem, transform);
	}

	public void Init()
	{
		campaignCnt = campaignItemList.Count;
		currentIdx = 0;
		for (int i = 0; i < campaignCnt; ++i)
		{
			// EventDelegate finds TweenAlphaOnFinished by name, so renaming that method stops the
			// rotation.
			campaignItemList[i].SetOnFinished(new EventDelegate(this, "TweenAlphaOnFinished"));
			if (i == 0)
			{
				campaignItemList[i].gameObject.SetActive(value: true);
				campaignItemList[i].RestartTweenScale();
				campaignItemList[i].RestartTweenAlpha();
			}
			else
			{
				campaignItemList[i].gameObject.SetActive(value: false);
			}
		}
	}

	public void Clear()
	{
		// Loops up to the count recorded by Init, while the Clear below removes every list entry.
		for (int i = 0; i < campaignCnt; i++)
		{
			Destroy(campaignItemList[i].gameObject);
		}
		campaignItemList.Clear();
		campaignCnt = 0;
	}
}
