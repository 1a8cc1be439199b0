/// <summary>
/// リーグデータ
/// </summary>
[System.Serializable]
public class LeagueLeagueData
{
}
