/// <summary>
/// リーグデータ
/// </summary>
[System.Serializable]
public class LeagueLeagueData
{
	public LeagueLeagueData Clone()
	{
		// A shallow copy: reference-type fields still point to the same objects.
		return (LeagueLeagueData)MemberwiseClone();
	}
}
