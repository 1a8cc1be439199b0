/*
 * Fills six labels with a character's base HP and attack, plus-value bonuses and ability bonuses.
 * Each bonus is colored by whether it has reached its cap. Comparing old and new character data
 * marks the changed values with a gradient and a pulsing alpha tween. Passing the same data as
 * both old and new skips those highlights.
 */
using UnityEngine;

public class UnitDetailMissionStatus : MonoBehaviour
{
	public UILabel baseHP;
	public UILabel baseAttack;
	public UILabel plusHP;
	public UILabel plusAttack;
	public UILabel abilityHP;
	public UILabel abilityAttack;


	protected ExternalData ed { get{ return SingleObject<ExternalData>.instance; } }


	/// <summary>
	/// Returns the max color only for a nonzero value at or above the cap. Value 0 with cap 0 keeps
	/// the not-max color.
	/// </summary>
	protected Color GetPlusColor(uint value, uint max)
	{
		if (0 < value && max <= value)
			return UnitDetailInfo.LevelMaxColor;

		return UnitDetailInfo.PlusValueNotMaxColor;
	}


	/// <summary>
	/// At the cap on the mix-top screen the label gets a flat max color. A changed value gets a
	/// white gradient, and anything else only loses its gradient while keeping its color.
	/// </summary>
	protected void SetMixStatus(UILabel label, bool enabled, bool isMax = false)
	{
		if (isMax && ed.transitParamTo == TransitMode.Mix_Top)
		{
			label.applyGradient = false;
			label.color = UnitDetailInfo.LevelMaxColor;
		}
		else if (enabled == true)
		{
			label.applyGradient = true;
			label.gradientTop = UnitDetailInfo.GradientTopColor;
			label.gradientBottom = UnitDetailInfo.GradientBottomColor;
			label.color = Color.white;
		}
		else
		{
			label.applyGradient = false;
		}

		// The tween is added only when first needed. It pulses alpha from 0.5 to 1 every 0.35
		// seconds, ping-pong, and ignores time scale.
		TweenAlpha tweenAlpha = label.GetComponent<TweenAlpha>();
		if (tweenAlpha == null)
			if (enabled == false)
				return;
			else
			{
				tweenAlpha = label.cachedGameObject.AddComponent<TweenAlpha>();
				tweenAlpha.from = 0.5f;
				tweenAlpha.to = 1.0f;
				tweenAlpha.method = UITweener.Method.EaseOut;
				tweenAlpha.style = UITweener.Style.PingPong;
				tweenAlpha.ignoreTimeScale = true;
				tweenAlpha.duration = 0.35f;
				tweenAlpha.delay = 0.0f;
				tweenAlpha.tweenGroup = 0;
			}

		tweenAlpha.enabled = enabled;
	}


	public void Initialize(Net.CharaData charaData)
	{
		// Passing one object as both old and now makes every now != old test false, so no label is
		// highlighted.
		Initialize(charaData, charaData);
	}

	public void Initialize(Net.CharaData old, Net.CharaData now)
	{
		Unit unit = ed.GetUnit(now.chara_id, ed.paramMode);
		bool isMaxLevel = now.chara_level == unit.GetMaxLevel(now);
		// The copy's ability_count is set to the unit's full abilityCount, so its ability bonus
		// serves as the cap for coloring.
		Net.CharaData maxAbilityChara = now.Clone;
			maxAbilityChara.ability_count = unit.abilityCount;
		Initialize(old, now, unit, ed.GetLanguageData("comnon_name_472"), isMaxLevel, maxAbilityChara);
	}

	protected virtual void Initialize(Net.CharaData old, Net.CharaData now, Unit unit, string languageIdPlus, bool isMaxLevel, Net.CharaData maxAbilityChara)
	{
		int hp = unit.GetHp(now.chara_level);
		int hpAbility = ed.GetAbilityHp(now);
		
		baseHP.text = hp.ToString();
		plusHP.text = string.Format("{0}{1}", languageIdPlus, now.plus_s.ToString());
		abilityHP.text = string.Format("{0}{1}", languageIdPlus, hpAbility.ToString());
		plusHP.color = GetPlusColor(now.plus_s, GameConfig.rarePlusSValues[unit.rare]);
		abilityHP.color = GetPlusColor((uint)hpAbility, (uint)ed.GetAbilityHp(maxAbilityChara));

		int attack = unit.GetAtk(now.chara_level);
		int attackAbility = ed.GetAbilityAtk(now);

		baseAttack.text = attack.ToString();
		plusAttack.text = string.Format("{0}{1}", languageIdPlus, now.plus_a.ToString());
		abilityAttack.text = string.Format("{0}{1}", languageIdPlus, attackAbility.ToString());
		plusAttack.color = GetPlusColor(now.plus_a, GameConfig.rarePlusAValues[unit.rare]);
		abilityAttack.color = GetPlusColor((uint)attackAbility, (uint)ed.GetAbilityAtk(maxAbilityChara));

		// The plus and ability labels pass their color as the isMax flag, so the color assignments
		// above must run first. For example, plus_s 10 with cap 10 gives the max color, which then
		// counts as max.
		SetMixStatus(baseHP, now != old && (hp != unit.GetHp(old.chara_level)), isMaxLevel);
		SetMixStatus(plusHP, now != old && (now.plus_s != old.plus_s), (plusHP.color == UnitDetailInfo.LevelMaxColor));
		SetMixStatus(abilityHP, now != old && (hpAbility != ed.GetAbilityHp(old)), (abilityHP.color == UnitDetailInfo.LevelMaxColor));

		SetMixStatus(baseAttack, now != old && (attack != unit.GetAtk(old.chara_level)), isMaxLevel);
		SetMixStatus(plusAttack, now != old && (now.plus_a != old.plus_a), (plusAttack.color == UnitDetailInfo.LevelMaxColor));
		SetMixStatus(abilityAttack, now != old && (attackAbility != ed.GetAbilityAtk(old)), (abilityAttack.color == UnitDetailInfo.LevelMaxColor));
	}
}
