/*
 * Row type for the completion reward list: it holds the reward the list assigns and, in
 * SetRewardItem, hands it to the shared reward display, doing nothing while no reward is set.
 */
using System;

public class InfiniteScrollTowerCompleteRewardListItem : InfiniteScrollTowerRewardListItemBase
{
    [Serializable]
    public class TowerCompleteReward : TowerRewardBase
    {
        public TowerCompleteReward(int listNo, ExternalData.TowerRewardInfo towerRewardInfo) : base(listNo, towerRewardInfo)
        {
        }
    }

    [NonSerialized]
    public InfiniteScrollTowerCompleteRewardList scrollList;

    [NonSerialized]
    public TowerCompleteReward reward;

    public override void SetRewardItem()
    {
        if (reward == null)
        {
            return;
        }
        this.towerRewardItem.SetCompleteRewardItem(reward);
    }
}
