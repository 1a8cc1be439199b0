/*
 * Models league reward units. LeagueRewardUnit holds a unit id and level along with uexp and uslv
 * values. LeagueReward builds on RewardCommon, fills four inherited Unit slots, and converts them
 * into LeagueRewardUnit entries.
 */
using System;
using System.Collections.Generic;

public class LeagueRewardUnit
{
	public uint uid;

	public uint ulv;

	public int uexp;

	public int uslv;

	public LeagueRewardUnit()
	{
	}

	/// <summary>
	/// Level defaults to 1, uexp to 0 and uslv to 1.
	/// </summary>
	public LeagueRewardUnit(uint unitId)
	{
		uid = unitId;
		ulv = 1u;
		uexp = 0;
		uslv = 1;
	}

	public LeagueRewardUnit(uint unitId, uint lv)
	{
		uid = unitId;
		ulv = lv;
		uexp = 0;
		uslv = 1;
	}
}

[Serializable]
public class LeagueReward : RewardCommon
{
	public LeagueReward()
	{
		// Replaces slots 0 to 3 of the inherited units array with new Unit objects, so that array
		// must have at least four slots.
		for (int i = 0; i < 4; i++)
		{
			units[i] = new RewardCommon.Unit();
		}
	}

	public LeagueReward(string _name)
		: this()
	{
		name = _name;
	}

	public LeagueRewardUnit[] GetUnits()
	{
		List<LeagueRewardUnit> list = new List<LeagueRewardUnit>();
		RewardCommon.Unit[] array = units;
		// Each unit becomes a LeagueRewardUnit carrying its id and level, with uexp 0 and uslv 1.
		foreach (RewardCommon.Unit unit in array)
		{
			if (0u <= unit.unitId)
			{
				list.Add(new LeagueRewardUnit(unit.unitId, unit.unitLv));
			}
		}

		return list.ToArray();
	}

	public LeagueReward Clone()
	{
		LeagueReward leagueReward = (LeagueReward)MemberwiseClone();
		// Gives the copy its own array filled through Unit.Clone instead of sharing the original's
		// array; other fields stay as MemberwiseClone left them.
		leagueReward.units = new Unit[units.Length];
		for (int i = 0; i < units.Length; i++)
		{
			leagueReward.units[i] = units[i].Clone();
		}
		return leagueReward;
	}
}
