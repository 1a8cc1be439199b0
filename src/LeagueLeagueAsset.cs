/*
 * A Unity component that only carries a list of league data, created empty.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// リーグデータのアセット
/// </summary>
public class LeagueLeagueAsset : MonoBehaviour
{
	public List<LeagueLeagueData> leagueLeagues = new List<LeagueLeagueData>();
}
