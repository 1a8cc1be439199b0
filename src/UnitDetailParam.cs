using UnityEngine;

/// <summary>
/// ユニット詳細のパラメータ表示: HP and attack with the plus values and abilities counted in
/// </summary>
public class UnitDetailParam : MonoBehaviour
{
	public UILabel hpLabel;
	public UILabel attackLabel;

	protected ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	public void Init()
	{
		SetText(string.Empty, string.Empty);
		SettingLabelParam(false, Color.white);
	}

	public void SetParamData(Unit unit, Net.CharaData charaData)
	{
		SetText(GetHp(unit, charaData).ToString(), GetAttack(unit, charaData).ToString());
	}

	/// <summary>
	/// The labels' colour, with or without the change gradient.
	/// </summary>
	public void SettingLabelParam(bool isGradient, Color color)
	{
		foreach (UILabel label in new UILabel[] { hpLabel, attackLabel })
		{
			if (label == null) continue;
			label.applyGradient = isGradient;
			label.color = color;
		}
	}

	/// <summary>
	/// The values that the change raises or lowers are shown with the gradient.
	/// </summary>
	public void SettingLabelParam(Net.CharaData before, Net.CharaData after, Unit unit)
	{
		SetChanged(hpLabel, GetHp(unit, before) != GetHp(unit, after));
		SetChanged(attackLabel, GetAttack(unit, before) != GetAttack(unit, after));
	}

	private int GetHp(Unit unit, Net.CharaData charaData)
	{
		return unit.GetHp(charaData.chara_level) + (int)charaData.plus_s + ed.GetAbilityHp(charaData);
	}

	private int GetAttack(Unit unit, Net.CharaData charaData)
	{
		return unit.GetAtk(charaData.chara_level) + (int)charaData.plus_a + ed.GetAbilityAtk(charaData);
	}

	private static void SetChanged(UILabel label, bool isChanged)
	{
		if (label == null) return;
		label.applyGradient = isChanged;
		label.color = Color.white;
	}

	private void SetText(string hp, string attack)
	{
		if (hpLabel != null) hpLabel.text = hp;
		if (attackLabel != null) attackLabel.text = attack;
	}
}
