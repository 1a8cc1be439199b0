using System.Collections.Generic;

/// <summary>
/// ミッションのルール
/// </summary>
public static class MissionEnum
{
	/// <summary>
	/// Bit flags of MissionInfo.rule.
	/// </summary>
	public enum Rule
	{
		NoContinue = 1 << 0,
	}

	// Indexed by the bit of each Rule.
	private static readonly string[] SPRITE_NAME_RULE =
	{
		"mission_constraint_nocontinue",
	};

	/// <summary>
	/// The rule icons of the mission, in bit order.
	/// </summary>
	public static List<string> GetMissionRuleSpriteName(MissionInfo missionInfo)
	{
		List<string> list = new List<string>();
		for (int i = 0; i < SPRITE_NAME_RULE.Length; ++i)
		{
			if (missionInfo.CheckRule((Rule)(1 << i)))
			{
				list.Add(SPRITE_NAME_RULE[i]);
			}
		}
		return list;
	}
}
