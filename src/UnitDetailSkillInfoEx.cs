using UnityEngine;

/// <summary>
/// ユニット詳細のスキル表示: the skill and the special skill (必殺スキル), each with its name and text
/// </summary>
public class UnitDetailSkillInfoEx : MonoBehaviour
{
	/// <summary>
	/// One skill panel; evoUnit is the unit whose skill it shows (a later evolution when the unit
	/// itself has none).
	/// </summary>
	[System.Serializable]
	public class SkillDetail
	{
		public GameObject root;
		public UILabel skillName;
		public UILabel skillInfo;
		public Unit evoUnit;

		public void SetActive(bool isActive)
		{
			if (root != null) root.SetActive(isActive);
		}

		public void GrayOut(bool isGray)
		{
			Color color = isGray ? Color.gray : Color.white;
			if (skillName != null) skillName.color = color;
			if (skillInfo != null) skillInfo.color = color;
		}

		public void SetSkill(Unit unit, Skill skill)
		{
			evoUnit = unit;
			ExternalData ed = SingleObject<ExternalData>.instance;
			if (skillName != null) skillName.text = skill != null ? ed.GetLanguageData(skill.langNameID) : string.Empty;
			if (skillInfo != null) skillInfo.text = skill != null ? ed.GetSkillInfoText(skill) : string.Empty;
		}
	}

	public SkillDetail skillDetail = new SkillDetail();
	public SkillDetail sSkillDetail = new SkillDetail();

	public void Initialize(Unit unit, bool isSSkill)
	{
		ExternalData ed = SingleObject<ExternalData>.instance;
		if (isSSkill)
		{
			sSkillDetail.SetSkill(unit, ed.GetSkill(unit.sSkillId));
		}
		else
		{
			skillDetail.SetSkill(unit, ed.GetSkill(unit.skillId));
		}
	}

	/// <summary>
	/// No unit of the line has a special skill.
	/// </summary>
	public void SetInfoInNoSSkill()
	{
		sSkillDetail.SetSkill(null, null);
	}
}
