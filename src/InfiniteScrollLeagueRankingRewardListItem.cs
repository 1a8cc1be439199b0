/*
 * Row component for the ranking reward list, plus the data it shows. SetRewardItem passes the
 * row's LeagueRankingReward to the inherited leagueRewardItem view and does nothing while no
 * reward is assigned; the list sets reward before calling it.
 */
using System;
using UnityEngine;

public class InfiniteScrollLeagueRankingRewardListItem : InfiniteScrollLeagueRewardListItemBase
{
    [NonSerialized] public InfiniteScrollLeagueRankingRewardList scrollList;
    [NonSerialized] public InfiniteScrollLeagueRankingRewardListItem.LeagueRankingReward reward;

    public InfiniteScrollLeagueRankingRewardListItem()
    {
    }

    public override void SetRewardItem()
    {
        if (reward != null)
            leagueRewardItem.SetRankingRewardItem(reward);
    }

    [Serializable]
    public class LeagueRankingReward : LeagueRewardBase
    {
        public ExternalData.LeagueRewardInfo.RewardType rewardType;
        public uint rankingId;

        public LeagueRankingReward(int listNo, ExternalData.LeagueRewardInfo leagueRewardInfo) : base(listNo, leagueRewardInfo)
        {
            this.rewardType = leagueRewardInfo.rewardType;
        }

        /// <summary>
        /// The list uses this form, with the reward dictionary key as rankingId; the other form
        /// leaves rankingId at 0.
        /// </summary>
        public LeagueRankingReward(int listNo, ExternalData.LeagueRewardInfo leagueRewardInfo, uint rankingId) : base(listNo, leagueRewardInfo)
        {
            this.rewardType = leagueRewardInfo.rewardType;
            this.rankingId = rankingId;
        }
    }
}
