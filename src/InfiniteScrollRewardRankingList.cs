/*
 * Lists arena ranking rewards with pooled scrolling rows. Initialize wraps each dictionary entry
 * as a RankingReward whose row number is the dictionary key, creates at most viewCount rows and
 * binds them. Update refreshes every frame, but UpdateList only rebinds when the first visible row
 * has changed since the last call, like the history list. A row already bound to its reward is
 * re-enabled if hidden, and otherwise the reward is bound to a pooled row.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ランキング報酬リスト（NGUIのインフィニットスクロールを自分なりにアレンジしたサンプルです。）
/// </summary>
public class InfiniteScrollRewardRankingList : InfiniteScrollBase
{
	// 報酬アイテムリスト
	private List<InfiniteScrollRewardRankingListItem> items;
	// ランキング報酬リスト
	private List<InfiniteScrollRewardRankingListItem.RankingReward> rankingRewards;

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

		if (max < 1)
		{
			return;
		}

		UpdateList();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="arenaRankingRewards">ランキング報酬情報</param>
	public void Initialize(Dictionary<int, ArenaRankingReward> arenaRankingRewards)
	{
		// There is no null check. An empty dictionary sets max to 0, so Update skips the refresh.
		max = arenaRankingRewards.Count;

		// リストアイテムのリセット
		ResetListItems(false);

		// ランキング報酬リストを作成
		rankingRewards = new List<InfiniteScrollRewardRankingListItem.RankingReward>();
		foreach (var ranking in arenaRankingRewards)
		{
			// listNo comes from the key while UpdateList reads rankingRewards by position. Rows
			// line up when the keys run 0, 1, 2 and so on in enumeration order.
			InfiniteScrollRewardRankingListItem.RankingReward temp = new InfiniteScrollRewardRankingListItem.RankingReward(ranking.Key, ranking.Value);
			rankingRewards.Add(temp);
		}

		items = new List<InfiniteScrollRewardRankingListItem>();
		// Pools min(max, viewCount) rows.
		for (int i = 0; i < max; i++)
		{
			if (i >= arenaRankingRewards.Count)
			{
				break;
			}

			if (i >= table.viewCount)
			{
				break;
			}

			InfiniteScrollRewardRankingListItem temp = CreateItem(i);
			if (temp != null)
			{
				items.Add(temp);
			}
		}

		// Binds first, then sizes the scroll range for all max rows.
		UpdateList();

		SetItemSizeParameter(max);
	}

	/// <summary>
	/// アイテム作成
	/// </summary>
	private InfiniteScrollRewardRankingListItem CreateItem(int listNo)
	{
		GameObject obj = NGUITools.AddChild(table.gameObject, listItemPrefab);
		Vector3 pos = new Vector3(0, listNo * -(cellHeight + cellPadiding), 0);
		obj.transform.localPosition = pos;
		obj.name = listNo.ToString();

		// 作成したアイテムについていたアクションを取っていく
		InfiniteScrollRewardRankingListItem item = obj.GetComponent<InfiniteScrollRewardRankingListItem>();
		if (item == null)
		{
			UnityEngine.Object.DestroyObject(obj);
			// Removes a child without the item component.
			return null;
		}

		return item;
	}

	/// <summary>
	/// アイテムのセット
	/// </summary>
	/// <param name="listNo"></param>
	/// <param name="rankingReward"></param>
	private void SetItem(int listNo, InfiniteScrollRewardRankingListItem.RankingReward rankingReward)
	{
		if (rankingReward == null)
		{
			return;
		}

		// Selects the pooled row for this index via RotateClamp over 0..viewCount-1.
		int k = NTMath.RotateClamp(listNo, 0, table.viewCount - 1);
		InfiniteScrollRewardRankingListItem temp = items[k];
		Vector3 pos = new Vector3(0, listNo * -(cellHeight + cellPadiding), 0);
		temp.gameObject.transform.localPosition = pos;
		temp.name = listNo.ToString();

		temp.listNo = listNo;
		temp.rankingReward = rankingReward;
		temp.mParentTrans = table.transform;
		temp.manager = gameObject;
		temp.scrollList = this;

		//各アイテムごとにアップデートを呼びます。
		temp.UpdateTableItem();
		// アイテムを再更新する時に呼び出すメソッド
		temp.SetRewardItem();
		temp.gameObject.SetActive(true);
	}

	/// <summary>
	/// リストの更新
	/// </summary>
	public override void UpdateList()
	{
		// 選択しているアイテムのポジションを調べる
		int idPos = GetIdPos(false);

		// Returns early until scrolling moves the first visible row.
		if (beforeIdPos == idPos)
		{
			return;
		}

		beforeIdPos = idPos;

		// 最終的に使うリストの数（リストの数が表示数を下回っている場合は各アイテムを登録していく）
		int itemMaxCount = (table.viewCount >= items.Count) ? items.Count : table.viewCount;
		// Rows idPos..idPos+itemMaxCount-1, e.g. 4..11 for 8 pooled rows.
		for (int i = idPos; i < idPos + itemMaxCount; i++)
		{
			if (i < 0)
			{
				continue;
			}

			if (i >= max)
			{
				continue;
			}

			InfiniteScrollRewardRankingListItem.RankingReward temp = rankingRewards[i];
			bool found = false;
			InfiniteScrollRewardRankingListItem dd = null;
			foreach (InfiniteScrollRewardRankingListItem item in items)
			{
				// Compares against the reward's stored number, which is its dictionary key.
				if (item.listNo == temp.listNo)
				{
					dd = item;
					found = true;
				}
			}

			if (found)
			{
				// The matched row is re-enabled, keeping its current content.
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

		// Runs after the rows are placed.
		base.UpdateList();
	}
}
