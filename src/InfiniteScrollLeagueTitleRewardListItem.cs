/*
 * Row component for the title reward list. SetRewardItem hands the LeagueTitleReward to the
 * inherited reward view and then overwrites its title point label; with no reward assigned it does
 * nothing.
 */
using System;
using UnityEngine;

public class InfiniteScrollLeagueTitleRewardListItem : InfiniteScrollLeagueRewardListItemBase
{
    [NonSerialized] public InfiniteScrollLeagueTitleRewardList scrollList;
    [NonSerialized] public InfiniteScrollLeagueTitleRewardListItem.LeagueTitleReward reward;

    public InfiniteScrollLeagueTitleRewardListItem()
    {
    }

    public override void SetRewardItem()
    {
        if (reward != null) {
            leagueRewardItem.SetTitleRewardItem(reward);
            // The label is the language entry common_name_642 followed by system_664 formatted
            // with titlePoint as argument 0.
            leagueRewardItem.titlePointValue.text = ed.GetLanguageData("common_name_642") + string.Format(ed.GetLanguageData("system_664"), reward.titlePoint);
        }
    }

    [Serializable]
    public class LeagueTitleReward : LeagueRewardBase
    {
        public uint titleId;
        public uint titlePoint;
        public ExternalData.LeagueRewardInfo.RewardType rewardType;

        public LeagueTitleReward(int listNo, ExternalData.LeagueRewardInfo leagueRewardInfo) : base(listNo, leagueRewardInfo)
        {
            this.titleId = 0;
            this.rewardType = leagueRewardInfo.rewardType;
        }

        /// <summary>
        /// The list uses this constructor; the other one leaves titleId and titlePoint at 0.
        /// </summary>
        public LeagueTitleReward(int listNo, uint titleId, ExternalData.LeagueRewardInfo leagueRewardInfo) : base(listNo, leagueRewardInfo)
        {
            this.titleId = titleId;
            this.titlePoint = leagueRewardInfo.titlePoint;
            this.rewardType = leagueRewardInfo.rewardType;
        }
    }
}
