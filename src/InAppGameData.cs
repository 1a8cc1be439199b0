using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アプリ内初回バトルのデータ: the preset team, characters, friend and mission of the first battle
/// </summary>
[System.Serializable]
public class InAppGameData
{
	[SerializeField]
	public InAppGameTeamData teamData = new InAppGameTeamData();

	[SerializeField]
	public InAppGameMissionData missionData = new InAppGameMissionData();

	public Net.CharaTeamMissionData GetTeamData()
	{
		return teamData.battleTeamData;
	}

	/// <summary>
	/// The preset characters keyed by their unique number.
	/// </summary>
	public Dictionary<string, Net.CharaData> GetUnitStatus()
	{
		Dictionary<string, Net.CharaData> list = new Dictionary<string, Net.CharaData>();
		foreach (InAppGameTeamData.UnitStates states in teamData.battleUnitStatus)
		{
			list[states.uniqueNo] = states.unitStatus;
		}
		return list;
	}

	public int GetStageId()
	{
		return missionData.stageId;
	}

	public uint GetMissionId()
	{
		return missionData.missionId;
	}

	public List<int> GetEnemySetIds()
	{
		return missionData.enemySetIds;
	}

	/// <summary>
	/// The helper of the battle, or null without one.
	/// </summary>
	public Net.FriendData GetFriendData()
	{
		return teamData.battleFriendData.isUseFriend ? teamData.battleFriendData.friendData : null;
	}
}
