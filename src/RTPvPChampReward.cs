/*
 * Champion-mode reward that keeps five unit slots instead of the base four, turns them into
 * RTPvPChampRewardUnit values, and reads one amount chosen by itemType.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class RTPvPChampReward : RewardCommon
{
	public uint itemType;

	public RTPvPChampReward()
	{
		// Runs after the base constructor, so its four filled slots are discarded and each of the
		// five new slots gets a fresh Unit.
		units = new RewardCommon.Unit[5];
		for (int i = 0; i < units.Length; ++i)
		{
			units[i] = new RewardCommon.Unit();
		}
	}

	public RTPvPChampReward(string _name)
		: this()
	{
		name = _name;
	}

	public RTPvPChampRewardUnit[] GetUnits()
	{
		List<RTPvPChampRewardUnit> res = new List<RTPvPChampRewardUnit>();
		foreach (RewardCommon.Unit unit in units)
		{
			if (unit.unitId >= 0)
			{
				res.Add(new RTPvPChampRewardUnit(unit.unitId, unit.unitLv, unit.grade));
			}
		}
		return res.ToArray();
	}

	public int GetUnitCount()
	{
		int count = 0;
		foreach (RewardCommon.Unit unit in units)
		{
			count += (unit.unitId < 0) ? 0 : unit.unitNum;
		}
		return count;
	}

	/// <summary>
	/// itemType 1 sums unit counts, 2 to 9 each return one reward field, and any other value
	/// returns 0.
	/// </summary>
	public int GetItemTypeItemCount()
	{
		switch (itemType)
		{
		case 1:
			return GetUnitCount();
		case 2:
			return jewel;
		case 3:
			return gemNormal;
		case 4:
			return gemRare;
		case 5:
			return gemSpecial;
		case 6:
			return coin;
		case 7:
			return fp;
		case 8:
			return (int)g_ticket_num;
		case 9:
			return (int)gem_limited_num;
		default:
			return 0;
		}
	}

	public RTPvPChampReward Clone()
	{
		RTPvPChampReward clone = (RTPvPChampReward)this.MemberwiseClone();
		// A new array of cloned units keeps edits to the clone's units away from this reward.
		clone.units = new RewardCommon.Unit[units.Length];
		for (int i = 0; i < units.Length; ++i)
		{
			clone.units[i] = units[i].Clone();
		}
		return clone;
	}
}
