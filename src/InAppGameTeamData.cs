/*
 * Team, friend and per-unit CharaData for an in-app battle. Units are stored under a string unique
 * number and are exposed as a dictionary keyed by that number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InAppGameTeamData
{
	[SerializeField]
	public Net.CharaTeamMissionData battleTeamData = new Net.CharaTeamMissionData();

	[SerializeField]
	public InAppGameFriendData battleFriendData = new InAppGameFriendData();

	[SerializeField]
	public List<UnitStates> battleUnitStatus = new List<UnitStates>();

	[Serializable]
	public class UnitStates
	{
		[SerializeField]
		public string uniqueNo;

		[SerializeField]
		public Net.CharaData unitStatus = new Net.CharaData();

		public UnitStates()
		{
		}

		public UnitStates(UInt64 no, Net.CharaData data)
		{
			// The UInt64 is kept as its decimal string (1234 becomes "1234"), which GetUnitStatus
			// uses as the key.
			uniqueNo = no.ToString();
			unitStatus = data.Clone;
		}

		public UnitStates Clone()
		{
			UnitStates item = (UnitStates)MemberwiseClone();
			item.unitStatus = unitStatus.Clone;

			return item;
		}
	}

	public InAppGameTeamData()
	{
	}

	public Dictionary<string, Net.CharaData> GetUnitStatus()
	{
		Dictionary<string, Net.CharaData> result = new Dictionary<string, Net.CharaData>();
		foreach( UnitStates state in battleUnitStatus )
		{
			// Entries with chara_id 0 or below are left out. A repeated uniqueNo makes
			// Dictionary.Add throw.
			if( state.unitStatus.chara_id <= 0 )
			{
				continue;
			}
			result.Add( state.uniqueNo, state.unitStatus );
		}

		return result;
	}

	public int UnitStatusCount()
	{
		// Counts every entry, including those that GetUnitStatus skips.
		return battleUnitStatus.Count;
	}
}
