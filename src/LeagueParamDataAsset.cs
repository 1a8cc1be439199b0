using UnityEngine;

/// <summary>
/// リーグパラメータのアセット
/// </summary>
public class LeagueParamDataAsset : MonoBehaviour
{
	public LeagueParamData leagueParamData = new LeagueParamData();

	/// <summary>
	/// Bundle folder of the league parameters, e.g. "leaguedatabin/leagueparamdata.bytes" with
	/// GetBinName.
	/// </summary>
	public static string GetBinDirectory()
	{
		return "leaguedatabin/";
	}

	public static string GetBinName()
	{
		return "leagueparamdata.bytes";
	}
}
