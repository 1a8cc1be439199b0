/*
 * Serializable record of one league season: ids, name and language id, on/off type, stage id,
 * reward asset names paired with numeric ids, and two flags; Clone is a MemberwiseClone.
 */
using System;
using UnityEngine;

[Serializable]
public class LeagueSeasonData
{
	public enum SeasonType
	{
		Off = 0,
		On
	}

	/// <summary>
	/// Read when each instance is created, so changing it affects only seasons created afterwards.
	/// </summary>
	public static uint InvalidSeasonId;

	public uint seasonId = InvalidSeasonId;

	public string name = "_";

	public string nameLangId = "_";

	public SeasonType seasonType;

	public uint stageId = 1000u;

	public uint favourSeasonId;

	public string titleRewardAssetName = "_";

	public int titleRewardAssetNameId;

	public string rankingRewardAssetName = "_";

	public int rankingRewardAssetNameId;

	public string leagueTitleResetAssetName = "_";

	public int leagueTitleResetAssetNameId;

	public bool isNewInputDecision;

	public bool isNewInputState;

	public LeagueSeasonData Clone()
	{
		LeagueSeasonData result = (LeagueSeasonData)MemberwiseClone();
		return result;
	}
}
