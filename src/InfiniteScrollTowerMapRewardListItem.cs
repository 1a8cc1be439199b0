/*
 * Row type for the per-map reward list: TowerMapReward adds the map number and reward type to the
 * shared reward fields, and SetRewardItem shows the reward, then replaces the value text with a
 * map-numbered line when a map number is set.
 */
using System;

public class InfiniteScrollTowerMapRewardListItem : InfiniteScrollTowerRewardListItemBase
{
    [Serializable]
    public class TowerMapReward : TowerRewardBase
    {
        public int mapNo;
        public ExternalData.TowerRewardInfo.RewardType rewardType;

        public TowerMapReward(int listNo, ExternalData.TowerRewardInfo towerRewardInfo) : base(listNo, towerRewardInfo)
        {
            this.mapNo = 0;
            this.rewardType = towerRewardInfo.rewardType;
        }

        public TowerMapReward(int listNo, int mapNo, ExternalData.TowerRewardInfo towerRewardInfo) : base(listNo, towerRewardInfo)
        {
            this.mapNo = mapNo;
            this.rewardType = towerRewardInfo.rewardType;
        }
    }

    [NonSerialized]
    public InfiniteScrollTowerMapRewardList scrollList;

    [NonSerialized]
    public TowerMapReward reward;

    public override void SetRewardItem()
    {
        if (reward == null)
        {
            return;
        }

        this.towerRewardItem.SetMapRewardItem(this.reward);

        // mapNo 0, which the two-argument constructor gives, keeps the value text from
        // SetMapRewardItem; mapNo 3, for example, is put into the system_738 language format
        // instead.
        if (this.reward.mapNo > 0)
        {
            this.towerRewardItem.rewardValue.text = string.Format(ed.GetLanguageData("system_738"), this.reward.mapNo);
        }
    }
}
