/*
 * Keeps a serialized list of league ranking entries on a Unity component.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// リーグランキングデータのアセット
/// </summary>
public class LeagueRankingAsset : MonoBehaviour
{
	public List<LeagueRankingData> leagueRankings = new List<LeagueRankingData>();
}
