using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AbilitySkill
{
	/// <summary>
	/// Plain data record from the asset bundle. Clone is a shallow copy, though every field is a
	/// value type or an immutable string.
	/// </summary>
	public uint id = 0;

	public int state = 0;		//condition
	public int stateParam = 0; 
	public int stateParam2 = 0;

	public int limited = 0;

	public int iconType = 0;
	public int iconLevel = 0;

	public string nameJP = string.Empty;
	public string nameLangId = string.Empty;

	public string script = string.Empty;
	public string secondScript = string.Empty;

	public string explanation = string.Empty;
	public string explanationLangId = string.Empty;

	public AbilitySkill Clone ()
	{
		var clone = (AbilitySkill)this.MemberwiseClone();
		return clone;
	}

	/// <summary>
	/// Abilitys the skill default explanation.
	/// </summary>
	/// <returns>The skill default explanation.</returns>
	/// <param name="script">Script.</param>
	/// <param name="secondScript">Second script.</param>
	/// <param name="stateType">State type.   enum</param>
	/// <param name="param1">Param1.</param>
	/// <param name="param2">Param2.</param>
	/// <param name="limitedType">Limited type. enum</param>
	/// <param name="playerParamInfo">Player parameter info.</param>
	public static string GetAbilitySkillDefaultExplanation(string script, string secondScript, int stateType, int param1, int param2, int limitedType, PlayerParamInfo playerParamInfo, Dictionary<uint, Unit> units)
	{
		// Casts the raw ints to the assist enums and delegates to the typed overload.
		return GetAbilitySkillDefaultExplanation(script, secondScript, (AbilitySkillAssist.State)stateType, param1, param2, (AbilitySkillAssist.Limited)limitedType, playerParamInfo, units);
	}

	/// <summary>
	/// Obtains the abilitys skill default explanation.
	/// </summary>
	/// <returns>The abilitys skill default explanation.</returns>
	/// <param name="script">Script.</param>
	/// <param name="secondScript">Second script.</param>
	/// <param name="stateType">State type.   enum</param>
	/// <param name="param1">Param1.</param>
	/// <param name="param2">Param2.</param>
	/// <param name="limitedType">Limited type. enum</param>
	/// <param name="playerParamInfo">Player parameter info.</param>
	public static string GetAbilitySkillDefaultExplanation(string script, string secondScript, AbilitySkillAssist.State stateType, int param1, int param2, AbilitySkillAssist.Limited limitedType, PlayerParamInfo playerParamInfo, Dictionary<uint, Unit> units)
	{
        // The script and second script can yield several assists. Their Japanese explanations are
        // joined with "/", and zero assists give an empty string.
        var assists = AbilitySkillAssist.CreateAssists(script, secondScript, stateType, param1, param2, limitedType);
        var explanations = new List<string>();
        foreach (var assist in assists) {
            explanations.Add(assist.GetAbilitySkillExplanationJP(playerParamInfo, units));
        }

		return string.Join ("/", explanations.ToArray ());
	}
}
