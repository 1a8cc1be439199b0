/// <summary>
/// リーグランキングデータ
/// </summary>
[System.Serializable]
public class LeagueRankingData
{
	/// <summary>
	/// Returns a shallow member-by-member copy of this entry.
	/// </summary>
	public LeagueRankingData Clone()
	{
		return (LeagueRankingData)MemberwiseClone();
	}
}
