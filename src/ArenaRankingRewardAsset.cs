/*
 * Adds ranking reward rows with two rank ranges, one used by default and one by the global reward
 * path. The getters choose the range from a flag and SystemConfig.isJapanRom. Clone copies the
 * reward units one by one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ArenaRankingReward : RewardCommon
{
	public int	rankingStart = 1;
	public int	rankingEnd = 1;
	public int	regionId = 1;

	public int gRankingStart	= 1;
	public int gRankingEnd		= 1;

	public ArenaRankingReward()
	{
		for(int i = 0; i < 4; ++i)
		{
			this.units[i] = new RewardCommon.Unit();
		}
	}

	public int GetRankingStart(bool _usePvPGlobalRankingReward)
	{
		if( !_usePvPGlobalRankingReward )
		{
			return rankingStart;
		}
		// The g fields are read only when the flag is set and the build is not the Japan ROM;
		// every other case returns rankingStart.
		return ( SystemConfig.isJapanRom )? rankingStart: gRankingStart;
	}

	public int GetRankingEnd(bool _usePvPGlobalRankingReward)
	{
		if( !_usePvPGlobalRankingReward )
		{
			return rankingEnd;
		}
		// This follows the same rule as GetRankingStart, so both ends always come from the same
		// range.
		return ( SystemConfig.isJapanRom )? rankingEnd: gRankingEnd;
	}

	public ArenaRankingReward Clone()
	{
		ArenaRankingReward temp = (ArenaRankingReward)this.MemberwiseClone();

		temp.units = new RewardCommon.Unit[this.units.Length];
		for (int i = 0; i < this.units.Length; ++i)
		{
			// Copying each unit means that editing the clone's units leaves the original's
			// untouched.
			temp.units[i] = this.units[i].Clone();
		}

		return temp;
	}
}

[Serializable]
public class ArenaRankingRewardAsset : MonoBehaviour
{
	public List<ArenaRankingReward> arenaRankingRewards = new System.Collections.Generic.List<ArenaRankingReward>();

	static public string GetAssetDir()
	{
		return "Assets/SourceResources/ArenaData/";
	}

	static public string GetAssetFile()
	{
		return "PvPRankingReward_";
	}

	static public string GetTSVDir()
	{
		return "Assets/../TsvData/";
	}
}
