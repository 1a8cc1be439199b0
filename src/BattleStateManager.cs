/// <summary>
/// Battle display states, named by the battle scripts (BattleDisplay).
/// </summary>
public static class BattleStateManager
{
	public enum BattleDisplay
	{
	}
}
