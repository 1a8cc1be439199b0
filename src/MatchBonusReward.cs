/*
 * Holds ArenaFloorReward entries keyed by match number, with indexer lookup, two ways to add
 * entries, and a Clone that rebuilds the list.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MatchBonusReward
{

	public List<MatchBonusRewardData> rewardData = new List<MatchBonusRewardData>();

	public ArenaFloorReward this[int key]
	{
		get
		{
			// Returns the reward of the first entry whose matchNum equals key, or null when none
			// matches; Exists and then Find walk the list twice.
			if (rewardData.Exists((MatchBonusRewardData p) => p.matchNum == key))
			{
				return rewardData.Find((MatchBonusRewardData p) => p.matchNum == key).reward;
			}
			return null;
		}
	}

	/// <summary>
	/// Stores the given object as is, while the overload below clones the reward it receives.
	/// </summary>
	public void Add(MatchBonusRewardData data)
	{
		rewardData.Add(data);
	}

	public void Add(int matchNum, ArenaFloorReward reward)
	{
		MatchBonusRewardData matchBonusRewardData = new MatchBonusRewardData();
		matchBonusRewardData.matchNum = matchNum;
		matchBonusRewardData.reward = reward.Clone();
		rewardData.Add(matchBonusRewardData);
	}

	public MatchBonusReward Clone()
	{
		// A fresh list is filled with cloned entries so the copy does not share the original's
		// list.
		MatchBonusReward matchBonusReward = base.MemberwiseClone() as MatchBonusReward;
		matchBonusReward.rewardData = new List<MatchBonusRewardData>();
		foreach (MatchBonusRewardData rewardDatum in rewardData)
		{
			matchBonusReward.Add(rewardDatum.Clone());
		}
		return matchBonusReward;
	}
}
