/*
 * Component whose public list carries the ability skill entries as asset data.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アビリティスキル一覧のアセット
/// </summary>
public class AbilitySkillList : MonoBehaviour
{
	public List<AbilitySkill> abilitySkills = new List<AbilitySkill>();
}
