/// <summary>
/// Battle gauges, named by GameManager (BattleIndicatorManager, BattleGageType).
/// </summary>
public static class BattleGageManager
{
	public enum BattleGageType
	{
	}

	public class BattleIndicatorManager
	{
	}
}
