/*
 * Adds floor reward rows built on RewardCommon, and ArenaFloorRewardAsset lists them with their
 * editor folders. Clone copies every reward unit, so the copy can be edited on its own.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ArenaFloorReward : RewardCommon
{
	public int floor = 0;
	public bool feature = false;

	public ArenaFloorReward()
	{
		// This assumes the inherited units array has at least four slots.
		for(int i = 0; i < 4; ++i)
		{
			this.units[i] = new RewardCommon.Unit();
		}
	}

	public ArenaFloorReward Clone()
	{
		ArenaFloorReward temp = (ArenaFloorReward)this.MemberwiseClone();

		temp.units = new RewardCommon.Unit[this.units.Length];
		for (int i = 0; i < this.units.Length; ++i)
		{
			temp.units[i] = this.units[i].Clone();
		}

		return temp;
	}
}

[Serializable]
public class ArenaFloorRewardAsset : MonoBehaviour
{
	public List<ArenaFloorReward> arenaFloorRewards = new System.Collections.Generic.List<ArenaFloorReward>();

	static public string GetAssetDir()
	{
		return "Assets/SourceResources/ArenaData/";
	}

	static public string GetAssetFile()
	{
		// This is only a name prefix; callers complete the file name.
		return "PvPReward_";
	}

	static public string GetTSVDir()
	{
		return "Assets/../TsvData/";
	}
}
