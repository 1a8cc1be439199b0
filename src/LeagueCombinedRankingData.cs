/// <summary>
/// リーグランキングデータ(結合)
/// </summary>
[System.Serializable]
public class LeagueCombinedRankingData
{
}
