/*
 * Pairs a match number with an ArenaFloorReward; Clone calls the reward's Clone rather than
 * sharing it, so reward must be non-null.
 */
using System;

[Serializable]
public class MatchBonusRewardData
{
	public int matchNum;

	public ArenaFloorReward reward;

	public MatchBonusRewardData Clone()
	{
		MatchBonusRewardData matchBonusRewardData = base.MemberwiseClone() as MatchBonusRewardData;
		matchBonusRewardData.reward = reward.Clone();
		return matchBonusRewardData;
	}
}
