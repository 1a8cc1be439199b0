/*
 * Holds one pooled row of the ranking reward list. Awake builds a RewardRankingItem UI under it,
 * SetRewardItem draws the bound RankingReward, and Update hides the row once it leaves the view
 * window. RankingReward copies an ArenaRankingReward and adds the row number.
 */
using System;
using UnityEngine;

/// <summary>
/// ランキング報酬リストアイテム
/// </summary>
public class InfiniteScrollRewardRankingListItem : InfiniteScrollItemBase
{
	public GameObject rewardRankingItemPrefab;

	[NonSerialized]
	public InfiniteScrollRewardRankingList scrollList;
	[NonSerialized]
	public RankingReward rankingReward = null;

	private RewardRankingItem rewardRankingItem;						//	ランキング報酬アイテムUI

	[Serializable]
	public class RankingReward : ArenaRankingReward
	{
		public int listNo;

		public RankingReward(int listNo, ArenaRankingReward arenaRankingReward)
		{
			this.listNo = listNo;

			// Copies both pairs of rank bounds along with the reward amounts.
			rankingStart = arenaRankingReward.rankingStart;
			rankingEnd = arenaRankingReward.rankingEnd;
			gRankingStart = arenaRankingReward.gRankingStart;
			gRankingEnd = arenaRankingReward.gRankingEnd;

			name = arenaRankingReward.name;

			jewel = arenaRankingReward.jewel;
			coin = arenaRankingReward.coin;
			fp = arenaRankingReward.fp;

			gemNormal = arenaRankingReward.gemNormal;
			gemRare = arenaRankingReward.gemRare;
			gemSpecial = arenaRankingReward.gemSpecial;

			// Units are always four slots filled by Clone, so the source needs at least four
			// units.
			units = new RewardCommon.Unit[4];

			for (int i = 0; i < 4; i++)
			{
				units[i] = arenaRankingReward.units[i].Clone();
			}

			g_ticket_id = arenaRankingReward.g_ticket_id;
			g_ticket_num = arenaRankingReward.g_ticket_num;
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		// Starts unbound at -1 so the list binds it via SetItem.
		listNo = -1;

		// アイテムPrefabを作成
		rewardRankingItem = rewardRankingItemPrefab.Instantiate<RewardRankingItem>(transform);
	}

	public override void Update()
	{
		if (mParentTrans == null)
		{
			return;
		}

		if (scroller == null)
		{
			scroller = mParentTrans.GetComponent<EndlessScroller>();
		}

		// リストビューからアイテムが出ていないかどうかのチェック
		Vector3 dd = mParentTrans.localPosition + mTrans.localPosition;
		// Visible window is from -viewCount to +2 cell heights of combined table and row offset.
		if (dd.y > scroller.cellHeight * 2
			|| dd.y < scroller.cellHeight * -scroller.viewCount)
		{
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 報酬アイテムセット
	/// </summary>
	public void SetRewardItem()
	{
		// An unbound row is left as it is.
		if (rankingReward != null)
		{
			rewardRankingItem.SetRewardItem(rankingReward);
		}
	}
}
