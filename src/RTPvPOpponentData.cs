/// <summary>
/// リーグ対戦相手の定義
/// </summary>
public class RTPvPOpponentData
{
	public const int INVALID_RANKING_ID = -1;
}
