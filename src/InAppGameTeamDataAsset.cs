/*
 * Inspector wrapper for one team's data, with the team size fixed at six.
 */
using UnityEngine;

[System.Serializable]
public class InAppGameTeamDataAsset
{
	[SerializeField]
	public InAppGameTeamData teamData;

	public static readonly int TEAM_UNIT_COUNT = 6;
}
