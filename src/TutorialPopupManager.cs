/// <summary>
/// チュートリアルの説明ポップアップ
/// </summary>
public class TutorialPopupManager
{
	/// <summary>
	/// Description window ids of the league season notices.
	/// </summary>
	public enum ExplanWinPattern
	{
		SEASON_RESET = 1,
		SEASON_BETWEEN_SEASON,
		SEASON_REWARD,
	}
}
