/*
 * Fills the shared unit-detail view from a friend's unit data. Initialize skips empty entries,
 * creates the chakura gauge once and looks up the Unit. SetCharactorStatusData then writes the
 * level, bonus, luck, cost, HP, attack, ability and range labels from the friend data.
 */
using UnityEngine;

public class FriendUnitDetail : BaseUnitDetail
{
	/// <summary>
	/// A chara_id of 0 means there is no unit. In that case the method returns without touching the
	/// view.
	/// </summary>
	public void Initialize(Net.FriendData _friendData)
	{
		//タップされたUnitのデータに書き換え
		if (_friendData.chara_id == 0u) return;

		Unit unit = ed.GetUnit(_friendData.chara_id);

		if (unitChakuraGauge == null)
		{
			unitChakuraGauge = ResourceManager.CreateObject<UnitChakuraGauge>( unitChakuraGaugePrefab, unitBattleGaugeParent );
		}

		SetCharactorStatusData(_friendData, unit);
	}

	private void SetCharactorStatusData(Net.FriendData _friendData, Unit _unit)
	{
		unitChakuraGauge.Initialize( _friendData, null );

		//レベル描画
		if (_friendData.chara_level < _unit.GetMaxLevel(_friendData))
		{
			beforeLevelLabel.text = _friendData.chara_level.ToString();

			beforeLevelLabel.color = Color.white;
			StaminaLabel.color = Color.white;
			AttackLabel.color = Color.white;
		}
		else
		{
			beforeLevelLabel.text = ed.GetLanguageData("system_576");
			beforeLevelLabel.color = BaseUnitDetail.levelMaxColor;

			StaminaLabel.color = Color.white;
			AttackLabel.color = Color.white;
		}

		// SetParamFromLevel takes a CharaData, so a new one is built from the friend data.
		SetParamFromLevel(_unit, new Net.CharaData(_friendData));

		//bonus値を色づけ
		ColorChangeCharacStatus_PlusStamina(_friendData.plus_s.ToString(), _unit, false);
		ColorChangeCharacStatus_PlusAttack(_friendData.plus_a.ToString(), _unit, false);
		ColorChangeCharacStatus_Luck(_friendData.luck.ToString(), _unit, false);

		beforeMaxLevelLabel.text = _unit.GetMaxLevel(_friendData).ToString();

		LuckLabel.text = _friendData.luck.ToString();
		ed.SetUnitCost(CostLabel, _unit, _friendData);
		StaminaLabel.text = _unit.GetHp(_friendData.chara_level).ToString();
		StaminaNowBonusLabel.text = _friendData.plus_s.ToString();
		AttackLabel.text = _unit.GetAtk(_friendData.chara_level).ToString();
		AttackNowBonusLabel.text = _friendData.plus_a.ToString();
		SetAbility(_unit, _friendData.ability_count);

		CircleData circledata = ed.GetCircleData(_unit.circleNormalId);
		// If the circle lookup returns null, the range label is left unchanged.
		if (circledata != null) RangeLabel.text = ed.GetLanguageData(circledata.langId);
	}
}
