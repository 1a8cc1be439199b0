/*
 * Shows a preview of a unit as it would be after one more awakening. Initialize creates the
 * chakura gauge if needed, looks up the Unit by chara_id and passes it to SetCharactorStatusData.
 * That method builds a new CharaData from the input with exlimit_count raised by one. It feeds the
 * gauge and the level and cost labels from this new data, and the luck and bonus labels and the
 * remaining-awakening text from the input data.
 */
using UnityEngine;

/// <summary>
/// unit unit info detail class.
/// </summary>
public class ExceedLimitUnitDetail : BaseUnitDetail
{
	public UILabel ExLimitLastCountLabel;
	public UILabel ExLimitAnimationLabel;

	/// <summary>Initialize the specified _charaData.</summary>
	/// <param name="_charaData">_chara data.</param>
	public override void Initialize(Net.CharaData _charaData)
	{
		// Null input returns at once and leaves whatever the labels showed before.
		if ( _charaData == null ) return;

		// The gauge is built only on the first call, and later calls reuse the same instance.
		if (unitChakuraGauge == null)
		{
			unitChakuraGauge = ResourceManager.CreateObject<UnitChakuraGauge>( unitChakuraGaugePrefab, unitBattleGaugeParent );
		}

		//タップされたUnitのデータに書き換え
		Unit exceedLimitUnit = ed.GetUnit(_charaData.chara_id);

		SetCharactorStatusData(exceedLimitUnit, _charaData);
	}

	private void SetCharactorStatusData(Unit _exceedLimitUnit, Net.CharaData _beforeCharaData)
	{
		//　覚醒数の+をつくる
		Net.CharaData exceedLimitData = new Net.CharaData(_beforeCharaData);
		// Only the new object gets the increment, so _beforeCharaData still holds the current
		// count. The ushort cast wraps to 0 if the count is already 65535.
		exceedLimitData.exlimit_count = (ushort)(exceedLimitData.exlimit_count + 1);

		unitChakuraGauge.Initialize( exceedLimitData, null );
		uint level = exceedLimitData.chara_level;

		beforeLevelLabel.text = level.ToString();
		// The max level is taken from the incremented data, so it reflects the raised cap after
		// awakening.
		beforeMaxLevelLabel.text = _exceedLimitUnit.GetMaxLevel(exceedLimitData).ToString();
		ExLimitAnimationLabel.text = _exceedLimitUnit.GetMaxLevel(exceedLimitData).ToString();

		levelSlashLabel.color = GameConfig.ExLimitSlashColor;
		ExLimitAnimationLabel.color = GameConfig.ExLimitNowColor;
		beforeLevelLabel.color = GameConfig.ExLimitNowColor;
		beforeMaxLevelLabel.color = GameConfig.ExLimitNowColor;

		uint luck = _beforeCharaData.luck;
		uint plusStamina = _beforeCharaData.plus_s;
		uint plusAttack = _beforeCharaData.plus_a;

		if (luck == _beforeCharaData.luck)
		{
			ColorChangeCharacStatus_Luck(luck.ToString(), _exceedLimitUnit, false);
		}
		else
		{
			ColorChangeCharacStatus_Luck(luck.ToString(), _exceedLimitUnit, true);
		}
		if (plusStamina == _beforeCharaData.plus_s)
		{
			ColorChangeCharacStatus_PlusStamina(plusStamina.ToString(), _exceedLimitUnit, false);
		}
		else
		{
			ColorChangeCharacStatus_PlusStamina(plusStamina.ToString(), _exceedLimitUnit, true);
		}
		if (plusAttack == _beforeCharaData.plus_a)
		{
			ColorChangeCharacStatus_PlusAttack(plusAttack.ToString(), _exceedLimitUnit, false);
		}
		else
		{
			ColorChangeCharacStatus_PlusAttack(plusAttack.ToString(), _exceedLimitUnit, true);
		}

		// The remaining count is exLimitMax minus the count after this awakening. For example, a
		// max of 4 and a current count of 1 give 4 - 2 = 2.
		ExLimitLastCountLabel.text = string.Format(ed.GetLanguageData("common_name_539") + "\n" + ed.GetLanguageData("system_636"), _exceedLimitUnit.exLimitMax - (_beforeCharaData.exlimit_count + 1));

		LuckLabel.text = exceedLimitData.luck.ToString();
		ed.SetUnitCost(CostLabel, _exceedLimitUnit, exceedLimitData);
		// HP and attack use the unchanged chara_level, because an awakening raises only the cap
		// and not the level.
		StaminaLabel.text = _exceedLimitUnit.GetHp(level).ToString();
		StaminaNowBonusLabel.text = exceedLimitData.plus_s.ToString();
		AttackLabel.text = _exceedLimitUnit.GetAtk(level).ToString();
		AttackNowBonusLabel.text = exceedLimitData.plus_a.ToString();
		SetAbility(_exceedLimitUnit, exceedLimitData.ability_count);

		CircleData circledata = ed.GetCircleData(_exceedLimitUnit.circleNormalId);
		// If no circle data is found, RangeLabel keeps its previous text.
		if (circledata != null) RangeLabel.text = ed.GetLanguageData(circledata.langId);

		SetStatusTweenAlphaDisable();
	}
}
