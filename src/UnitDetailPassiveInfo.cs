/*
 * Fills four labels with the names and description texts of a unit's field skill and buddy skill,
 * looked up through the shared ExternalData instance, and runs the optional callback once all
 * texts are set.
 */
using System;
using UnityEngine;

/// <summary>
/// ユニット詳細のパッシブ表示: the names and texts of the field skill and the buddy skill
/// </summary>
public class UnitDetailPassiveInfo : MonoBehaviour
{
	public UILabel fieldSkillName;
	public UILabel fieldSkillInfo;
	public UILabel buddySkillName;
	public UILabel buddySkillInfo;

	protected ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	public void Initialize(uint fieldSkillId, uint buddySkillId, Action callback)
	{
		// An id of 0 skips the lookup, and a lookup that gives null is handled the same way, so
		// both labels of that skill get an empty string.
		PassiveSkill fieldSkill = fieldSkillId > 0 ? ed.GetFieldSkills(fieldSkillId) : null;
		SetText(fieldSkillName, fieldSkill != null ? ed.GetLanguageData(fieldSkill.nameLangId) : string.Empty);
		SetText(fieldSkillInfo, fieldSkill != null ? ed.GetFieldSkillInfoText(fieldSkillId) : string.Empty);

		PassiveSkill buddySkill = buddySkillId > 0 ? ed.GetBuddySkill(buddySkillId) : null;
		SetText(buddySkillName, buddySkill != null ? ed.GetLanguageData(buddySkill.nameLangId) : string.Empty);
		SetText(buddySkillInfo, buddySkill != null ? ed.GetBuddySkillInfoText(buddySkillId) : string.Empty);

		if (callback != null)
		{
			callback();
		}
	}

	private static void SetText(UILabel label, string text)
	{
		if (label != null) label.text = text;
	}
}
