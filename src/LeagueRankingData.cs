/// <summary>
/// リーグランキングデータ
/// </summary>
[System.Serializable]
public class LeagueRankingData
{
}
