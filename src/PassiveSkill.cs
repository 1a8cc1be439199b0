using System.Collections.Generic;

/// <summary>
/// Passive (field and buddy) skill record: an ability skill record with the range circle of a
/// field skill. Its explanation is built from PassiveSkillAssist.
/// </summary>
[System.Serializable]
public class PassiveSkill : AbilitySkill
{
	public uint circleId = 0;

	public new PassiveSkill Clone()
	{
		return (PassiveSkill)this.MemberwiseClone();
	}

	/// <summary>
	/// The Japanese explanations of the skill's assists joined with "/"; empty when it has none.
	/// </summary>
	public static string GetPassiveSkillDefaultExplanation(string script, int stateType, int param1, int param2, int limitedType, PlayerParamInfo playerParamInfo, Dictionary<uint, Unit> units)
	{
		var explanations = new List<string>();
		foreach (var assist in PassiveSkillAssist.CreateAssists(script, stateType, param1, param2, limitedType))
		{
			explanations.Add(assist.GetPassiveSkillExplanationJP(playerParamInfo, units));
		}
		return string.Join("/", explanations.ToArray());
	}
}
