/*
 * Builds a short scrolling list of limited gem drop entries for the currently selected mission.
 * Initialize turns the drop data into item data, creates a pool of at most viewCount row objects,
 * and then calls UpdateList to place rows for the visible indices. Update calls UpdateList every
 * frame once there is at least one entry, and UpdateList returns early while the scroll index
 * matches beforeIdPos. Rows are recycled: SetItem picks a pool slot from the entry index, moves
 * that row and rebinds it. Initialize sets max, items and itemDatas, so it has to run before
 * Update does any list work.
 */
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.MultiplayCode;
using Net;
using UnityEngine;

public class InfiniteScrollLimitedNekobaaList : InfiniteScrollBase
{
	public float scrollBarPositionX;

	public float scrollBarScaleX;

	private List<InfiniteScrollLimitedNekobaaListItem> items;

	private List<InfiniteScrollLimitedNekobaaListItem.LimitedNekobaaListItemData> itemDatas;

	private MultiplayManager mm
	{
		get
		{
			return SingleObject<MultiplayManager>.instance;
		}
	}

	public void Initialize(ManagerPageBase _mpb)
	{
		// mpb has to be assigned before the drop data is read through mpb.ed a few lines below.
		mpb = _mpb;
		// If a UnityException is thrown during setup, it is caught and ignored, and the remaining
		// setup steps are skipped.
		try
		{
			offsetHeight = 30f;
			// Clears the previous rows and scrolls back to the top before the list is rebuilt.
			ResetListItems(false);
			table.MovePosition(0f);
			itemDatas = CreateItemDatas(mpb.ed.limitedNekobaaDropDatas);
			max = itemDatas.Count;
			items = new List<InfiniteScrollLimitedNekobaaListItem>();
			// The pool holds min(max, viewCount) rows; for example, 3 entries with viewCount 5
			// give 3 rows.
			for (int i = 0; i < max; i++)
			{
				if (i >= table.viewCount)
				{
					break;
				}
				InfiniteScrollLimitedNekobaaListItem item = CreateItem(i);
				// CreateItem returns null when the prefab lacks the row component, so items.Count
				// can be smaller than both max and viewCount.
				if (item != null)
				{
					items.Add(item);
				}
			}
			UpdateList();
			table.mDeltaScrollY = 0f;
			SetItemSizeParameter(max);
		}
		catch (UnityException)
		{
		}
	}

	public override void Update()
	{
		base.Update();
		if (max >= 1)
		{
			UpdateList();
		}
	}

	private void SetItem(int listNo, InfiniteScrollLimitedNekobaaListItem.LimitedNekobaaListItemData itemData)
	{
		if (itemData != null)
		{
			// Maps the entry index onto a pool slot in the range 0 to viewCount - 1, so one row
			// object serves several entries as the list scrolls.
			int num = NTMath.RotateClamp(listNo, 0, table.viewCount - 1);
			InfiniteScrollLimitedNekobaaListItem infiniteScrollLimitedNekobaaListItem = items[num];
			// Each row sits one cell plus padding below the previous one; with cellHeight 100 and
			// cellPadiding 10, listNo 2 goes to y = -220.
			Vector3 localPosition = new Vector3(0f, (float)listNo * (0f - (cellHeight + cellPadiding)), 0f);
			infiniteScrollLimitedNekobaaListItem.gameObject.transform.localPosition = localPosition;
			infiniteScrollLimitedNekobaaListItem.gameObject.name = listNo.ToString();
			infiniteScrollLimitedNekobaaListItem.listNo = listNo;
			infiniteScrollLimitedNekobaaListItem.itemData = itemData;
			// The row's Update does nothing while mParentTrans is null, so the row only begins
			// hiding itself after this assignment.
			infiniteScrollLimitedNekobaaListItem.mParentTrans = table.transform;
			infiniteScrollLimitedNekobaaListItem.manager = base.gameObject;
			infiniteScrollLimitedNekobaaListItem.scrollList = this;
			infiniteScrollLimitedNekobaaListItem.SetItem();
			infiniteScrollLimitedNekobaaListItem.gameObject.SetActive(true);
		}
	}

	public override void UpdateList()
	{
		int idPos = GetIdPos(false);
		// beforeIdPos caches the last index, so the rows are rebound only when scrolling moves the
		// first visible entry.
		if (beforeIdPos == idPos)
		{
			return;
		}
		beforeIdPos = idPos;
		// Visits at most as many indices as there are pooled rows, starting from the first visible
		// index.
		int num = ((table.viewCount < items.Count) ? table.viewCount : items.Count);
		for (int i = idPos; i < idPos + num; i++)
		{
			// Indices outside 0..max-1 can appear near the ends of the list and are skipped.
			if (i < 0 || i >= max)
			{
				continue;
			}
			InfiniteScrollLimitedNekobaaListItem.LimitedNekobaaListItemData itemData = itemDatas[i];
			bool flag = false;
			InfiniteScrollLimitedNekobaaListItem infiniteScrollLimitedNekobaaListItem = null;
			// Looks for a row already bound to this entry. If one is found, it is reactivated if
			// its own culling hid it. If none is found, SetItem rebinds a pooled row.
			foreach (InfiniteScrollLimitedNekobaaListItem item in items)
			{
				if (item.listNo == itemData.listNo)
				{
					infiniteScrollLimitedNekobaaListItem = item;
					flag = true;
					break;
				}
			}
			if (flag)
			{
				if (!infiniteScrollLimitedNekobaaListItem.gameObject.activeSelf)
				{
					infiniteScrollLimitedNekobaaListItem.gameObject.SetActive(true);
				}
			}
			else
			{
				SetItem(i, itemData);
			}
		}
		base.UpdateList();
	}

	public override void CreateScrollBar()
	{
		base.CreateScrollBar();
		// Applies the inspector X position and X scale only when the base class actually created a
		// scroll bar.
		if (!(scrollBarObj == null))
		{
			Vector3 localPosition = scrollBarObj.transform.localPosition;
			Vector3 localScale = scrollBarObj.transform.localScale;
			localPosition.x = scrollBarPositionX;
			localScale.x = scrollBarScaleX;
			scrollBarObj.transform.localPosition = localPosition;
			scrollBarObj.transform.localScale = localScale;
		}
	}

	/// <summary>
	/// Each entry's listNo is its DropType value (0, 1 or 2), and each entry takes the first value
	/// of its dictionary. An entry is added only when that dictionary is non-null and non-empty.
	/// For example, a multiplayer guest with no players in leftPlayerIdList gets entries 0 and 2.
	/// </summary>
	public List<InfiniteScrollLimitedNekobaaListItem.LimitedNekobaaListItemData> CreateItemDatas(ExternalData.LimitedNekobaaDropData dropData)
	{
		List<InfiniteScrollLimitedNekobaaListItem.LimitedNekobaaListItemData> list = new List<InfiniteScrollLimitedNekobaaListItem.LimitedNekobaaListItemData>();
		MissionInfo missionInfo = ed.GetMissionInfo((uint)ed.userInfo.selectMissionData.mission_id);
		if (dropData.jewel_limited_clear != null && dropData.jewel_limited_clear.Any())
		{
			list.Add(new InfiniteScrollLimitedNekobaaListItem.LimitedNekobaaListItemData(0, dropData.jewel_limited_clear.FirstOrDefault().Value, missionInfo));
		}
		if (ed.battleMode == GameConfig.BattleMode.Multi)
		{
			// The host-only drop appears only when the play mode is MultiHost.
			if (ed.GetMissionPlayMode() == ExternalData.MissionPlayMode.MultiHost && dropData.jewel_limited_host != null && dropData.jewel_limited_host.Any())
			{
				list.Add(new InfiniteScrollLimitedNekobaaListItem.LimitedNekobaaListItemData(1, dropData.jewel_limited_host.FirstOrDefault().Value, missionInfo));
			}
			// The all-together drop is listed only while leftPlayerIdList is empty.
			if (mm.leftPlayerIdList.Length <= 0 && dropData.jewel_limited_allclear != null && dropData.jewel_limited_allclear.Any())
			{
				list.Add(new InfiniteScrollLimitedNekobaaListItem.LimitedNekobaaListItemData(2, dropData.jewel_limited_allclear.FirstOrDefault().Value, missionInfo));
			}
		}
		return list;
	}

	protected InfiniteScrollLimitedNekobaaListItem CreateItem(int listNo)
	{
		// Each row is placed at the same offset that SetItem later uses, and it is named by its
		// index.
		GameObject gameObject = NGUITools.AddChild(table.gameObject, listItemPrefab);
		Vector3 localPosition = new Vector3(0f, (float)listNo * (0f - (cellHeight + cellPadiding)), 0f);
		gameObject.transform.localPosition = localPosition;
		gameObject.name = listNo.ToString();
		gameObject.SetActive(true);
		InfiniteScrollLimitedNekobaaListItem component = gameObject.GetComponent<InfiniteScrollLimitedNekobaaListItem>();
		if (component == null)
		{
			// A child object without the row component is destroyed so that no unusable object
			// stays under the table.
			Object.DestroyObject(gameObject);
			return null;
		}
		return component;
	}
}
