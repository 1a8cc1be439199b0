namespace BattleScript
{
	/// <summary>
	/// Parameter column that holds a rule's turn count: LIMIT is the {1} placeholder and START the
	/// {2} placeholder of the rule text.
	/// </summary>
	public enum TurnIndex
	{
		LIMIT = 1,
		START = 2,
	}
}
