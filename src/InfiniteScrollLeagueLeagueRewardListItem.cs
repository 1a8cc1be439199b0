/*
 * Reward row whose LeagueLeagueReward adds a leagueId and a rewardType on top of the base reward
 * data; when asked, it passes its reward to the base's leagueRewardItem.
 */
using System;
using Net;

public class InfiniteScrollLeagueLeagueRewardListItem : InfiniteScrollLeagueRewardListItemBase
{
  #region DataClass

  [Serializable]
  public class LeagueLeagueReward : LeagueRewardBase
  {
    public uint leagueId;
    public ExternalData.LeagueRewardInfo.RewardType rewardType;

    public LeagueLeagueReward(int listNo, ExternalData.LeagueRewardInfo leagueRewardInfo) : base(listNo, leagueRewardInfo)
    {
      // The constructor without a league id stores 0 for it; both constructors copy rewardType
      // from the info.
      this.leagueId = 0;
      this.rewardType = leagueRewardInfo.rewardType;
    }
    public LeagueLeagueReward(int listNo, uint leagueId, ExternalData.LeagueRewardInfo leagueRewardInfo) : base(listNo, leagueRewardInfo)
    {
      this.leagueId = leagueId;
      this.rewardType = leagueRewardInfo.rewardType;
    }
  }
  #endregion

  #region Field
  [NonSerialized]
  public InfiniteScrollLeagueLeagueRewardList scrollList;
  [NonSerialized]
  public LeagueLeagueReward reward;
  #endregion


  #region Instance

  /// <summary>
  /// Reward item set.
  /// </summary>
  public override void SetRewardItem()
  {
    // Nothing is shown until the list assigns a reward.
    if (reward != null)
    {
      leagueRewardItem.SetLeagueRewardItem(reward);
    }
  }
  #endregion
}
