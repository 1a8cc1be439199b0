/*
 * Lists arena floor rewards with the same pooled-row scrolling, then scrolls to the player's
 * current floor. Initialize keeps only floors whose previous floor has an entry in arenaPoints,
 * pairing each reward with that points value. It creates at most viewCount rows, binds them, sizes
 * the scroll range and calls SetFloor. Unlike the other lists, the refresh runs from LateUpdate,
 * and UpdateList has no beforeIdPos gate, so it re-checks the visible window every frame.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 報酬フロアリスト（NGUIのインフィニットスクロールを自分なりにアレンジしたサンプルです。）
/// </summary>
public class InfiniteScrollRewardFloorList : InfiniteScrollBase
{
	// 報酬アイテムリスト
	private List<InfiniteScrollRewardFloorListItem> items;
	// フロア報酬リスト
	private List<InfiniteScrollRewardFloorListItem.FloorReward> floorRewards;

	/// <summary>
	/// 初期化
	/// </summary>
	public void Awake()
	{
	}

	/// <summary>
	/// 更新
	/// </summary>
	public override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// 更新
	/// </summary>
	public void LateUpdate()
	{
		// Unity runs LateUpdate after every Update in a frame, so rows hidden by their own Update
		// are re-enabled here in the same frame if still in the window.
		if (max < 1)
		{
			return;
		}

		UpdateList();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="arenaFloorRewards">フロア報酬情報</param>
	/// <param name="arenaPoints">アリーナポイント情報</param>
	/// <param name="currentFloor">現在のフロア</param>
	public void Initialize(Dictionary<int, ArenaFloorReward> arenaFloorRewards, Dictionary<int, int> arenaPoints, uint currentFloor)
	{
		max = arenaFloorRewards.Count;
		// An empty reward set returns before any lists exist, and LateUpdate then skips because
		// max is 0.
		if (max < 1)
		{
			return;
		}

		// リストアイテムのリセット
		ResetListItems(false);

		// フロア報酬リストを作成
		floorRewards = new List<InfiniteScrollRewardFloorListItem.FloorReward>();
		int k = 0;
		int beforeFloor = 0;
		foreach (var floor in arenaFloorRewards)
		{
			// The reward for floor 5 uses arenaPoints[4], and floor 1 needs key 0. A floor without
			// points is skipped without advancing k, so row numbers stay consecutive and
			// floorRewards can end up shorter than max.
			beforeFloor = floor.Key - 1;
			if (arenaPoints.ContainsKey(beforeFloor))
			{
				InfiniteScrollRewardFloorListItem.FloorReward floorReward = new InfiniteScrollRewardFloorListItem.FloorReward(k, floor.Value, arenaPoints[beforeFloor]);
				floorRewards.Add(floorReward);
			}
			else
			{
				continue;
			}
			k++;
		}

		items = new List<InfiniteScrollRewardFloorListItem>();
		// Pools min(max, viewCount) rows, where max also counts skipped floors.
		for (int i = 0; i < max; i++)
		{
			if (i >= arenaFloorRewards.Count)
			{
				break;
			}

			if (i >= table.viewCount)
			{
				break;
			}

			InfiniteScrollRewardFloorListItem temp = CreateItem(i);
			if (temp != null)
			{
				items.Add(temp);
			}
		}

		UpdateList();

		SetItemSizeParameter(max);

		// 初期表示位置を現在のフロア位置までスクロールさせる
		SetFloor(arenaFloorRewards, currentFloor);
	}

	/// <summary>
	/// フロア位置の調整
	/// </summary>
	/// <param name="arenaFloorRewards"></param>
	/// <param name="currentFloor"></param>
	private void SetFloor(Dictionary<int, ArenaFloorReward> arenaFloorRewards, uint currentFloor)
	{
		int floorCount = 0;
		// This local hides the max field and counts every reward entry.
		int max = arenaFloorRewards.Count;
		// Counts keys in enumeration order until one exceeds currentFloor, e.g. keys 1..4 with
		// currentFloor 3 count 3.
		foreach (var floor in arenaFloorRewards.Keys)
		{
			if (currentFloor < floor)
			{
				break;
			}
			floorCount += 1;
		}

		// Turns the count into a zero-based row and keeps a floor below the first key at row 0.
		floorCount = Mathf.Max(0, floorCount - 1);
		float totalHeight = table.totalHeight;
		// Scrolls in proportion to the row, e.g. row 2 of 4 with totalHeight 1000 gives y 500.
		float setY = (totalHeight * floorCount) / max;
		table.transform.localPosition = table.transform.localPosition.SetY(setY);
		table.mDeltaScrollY = 0.1f;
	}

	/// <summary>
	/// アイテム作成
	/// </summary>
	private InfiniteScrollRewardFloorListItem CreateItem(int listNo)
	{
		GameObject obj = NGUITools.AddChild(table.gameObject, listItemPrefab);
		Vector3 pos = new Vector3(0, listNo * -(cellHeight + cellPadiding), 0);
		obj.transform.localPosition = pos;
		obj.name = listNo.ToString();

		// 作成したアイテムについていたアクションを取っていく
		InfiniteScrollRewardFloorListItem item = obj.GetComponent<InfiniteScrollRewardFloorListItem>();
		if (item == null)
		{
			// Drops a child without the item component.
			UnityEngine.Object.DestroyObject(obj);
			return null;
		}

		return item;
	}

	/// <summary>
	/// アイテムのセット
	/// </summary>
	/// <param name="listNo"></param>
	/// <param name="floorReward"></param>
	private void SetItem(int listNo, InfiniteScrollRewardFloorListItem.FloorReward floorReward)
	{
		if (floorReward == null)
		{
			return;
		}

		// Chooses the pooled row to reuse via RotateClamp over 0..viewCount-1.
		int k = NTMath.RotateClamp(listNo, 0, table.viewCount - 1);
		InfiniteScrollRewardFloorListItem temp = items[k];
		Vector3 pos = new Vector3(0, listNo * -(cellHeight + cellPadiding), 0);
		temp.gameObject.transform.localPosition = pos;
		temp.name = listNo.ToString();

		temp.listNo = listNo;
		temp.floorReward = floorReward;
		// Gives the row the parent transform it needs for its visibility check.
		temp.mParentTrans = table.transform;
		temp.manager = gameObject;
		temp.scrollList = this;

		//各アイテムごとにアップデートを呼びます。
		temp.UpdateTableItem();
		// アイテムを再更新する時に呼び出すメソッド
		temp.SetRewardItem();
		// Shown only after its reward is drawn.
		temp.gameObject.SetActive(true);
	}

	/// <summary>
	/// リストの更新
	/// </summary>
	public override void UpdateList()
	{
		// 選択しているアイテムのポジションを調べる
		int idPos = GetIdPos(false);

		// 最終的に使うリストの数（リストの数が表示数を下回っている場合は各アイテムを登録していく）
		int itemMaxCount = (table.viewCount >= items.Count) ? items.Count : table.viewCount;
		// Rows idPos..idPos+itemMaxCount-1 are checked on every call.
		for (int i = idPos; i < idPos + itemMaxCount; i++)
		{
			if (i < 0)
			{
				continue;
			}

			// The floorRewards bound is needed because skipped floors make that list shorter than
			// max.
			if (i >= max || i >= floorRewards.Count)
			{
				continue;
			}

			InfiniteScrollRewardFloorListItem.FloorReward temp = floorRewards[i];
			bool found = false;
			InfiniteScrollRewardFloorListItem dd = null;
			foreach (InfiniteScrollRewardFloorListItem item in items)
			{
				// dd keeps the last pooled row whose number matches this reward.
				if (item.listNo == temp.listNo)
				{
					dd = item;
					found = true;
				}
			}

			if (found)
			{
				// A matching row is re-enabled without being rebound.
				if (!dd.gameObject.activeSelf)
				{
					dd.gameObject.SetActive(true);
				}
			}
			else
			{
				SetItem(i, temp);
			}
		}

		base.UpdateList();
	}
}
