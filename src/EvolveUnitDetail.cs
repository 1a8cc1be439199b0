/*
 * Shows the evolved form of a character at level 1 instead of the character itself. Initialize
 * repeats the base class's gauge creation and level-label position capture, then finds the evolved
 * unit through the current unit's evoId. It fills the panel with that unit's level-1 HP, attack,
 * range and max level, while keeping the current character's luck, bonuses, ability count and
 * ex-limit coloring. All fades are switched off at the end.
 */
using UnityEngine;

public class EvolveUnitDetail : BaseUnitDetail
{
    public override void Initialize(Net.CharaData _charaData)
    {
        // A null character returns before any setup, leaving the panel unchanged.
        if (_charaData == null)
            return;

        //氣力曲線を配置する
        if (unitChakuraGauge == null)
        {
            unitChakuraGauge = ResourceManager.CreateObject<UnitChakuraGauge>(unitChakuraGaugePrefab, unitBattleGaugeParent);
        }

		// LevelLabelの位置
		if (levelDefaultPosition == Vector3.zero)
		{
			levelDefaultPosition			= beforeLevelLabel.transform.localPosition;
			levelMaxOnlyPosition			= beforeLevelLabel.transform.localPosition;
			levelMaxOnlyPosition.x	+= 50f;
		}
		else
		{
			beforeLevelLabel.transform.localPosition	= levelDefaultPosition;
		}

        //進化値で、ステータス詳細情報のセット処理
        Unit unit               = ed.GetUnit(_charaData.chara_id);              //キャラ
        // evoId names the unit this character evolves into.
        Unit nextEvolveUnit     = ed.GetUnit(unit.evoId);                       //Ｕｎｉｔの進化id
        SetCharactorStatusData(nextEvolveUnit, _charaData);
    }

    private void SetCharactorStatusData(Unit _evolveUnit, Net.CharaData _beforeCharaData)
    {
        unitChakuraGauge.Initialize(_evolveUnit);

        // The evolved form is always previewed at level 1.
        uint afterLevel = 1;

        // ■ レベル
        if (_evolveUnit.GetMaxLevel() > 1)
        {
            // Lvx/Lvy
            beforeLevelLabel.text = afterLevel.ToString();
            // The max level is computed with the current character's data, so its ex-limit count
            // carries into the evolved form.
            beforeMaxLevelLabel.text = _evolveUnit.GetMaxLevel(_beforeCharaData).ToString();

            beforeMaxLevelLabel.enabled = true;
            levelSlashLabel.enabled = true;
        }
        else
        {
            // 最大レベルなら[最大]表示
            beforeLevelLabel.text = ed.GetLanguageData("system_576");
            beforeLevelLabel.color = BaseUnitDetail.levelMaxColor;
            // Units whose max level is at most 1 show only the max text, shifted to the position
            // captured in Initialize.
            beforeLevelLabel.transform.localPosition = levelMaxOnlyPosition;

            beforeMaxLevelLabel.enabled = false;
            levelSlashLabel.enabled = false;
        }

        // ■ 超限界か
        BaseUnitDetail.ColorChangeCharacStatus_ExLimit(_beforeCharaData, beforeMaxLevelLabel);

        LuckLabel.text              = _beforeCharaData.luck.ToString();
        ed.SetUnitCost(CostLabel, _evolveUnit, _beforeCharaData );
        StaminaLabel.text           = _evolveUnit.GetHp(afterLevel).ToString();
        StaminaNowBonusLabel.text   = _beforeCharaData.plus_s.ToString();
        AttackLabel.text            = _evolveUnit.GetAtk(afterLevel).ToString();
        AttackNowBonusLabel.text    = _beforeCharaData.plus_a.ToString();

        SetAbility(_evolveUnit, _beforeCharaData.ability_count);

        // circleNormal == レンジ
        CircleData circleData2      = ed.GetCircleData(_evolveUnit.circleNormalId);
        RangeLabel.text             = (circleData2 != null && _evolveUnit.CanBattle ? ed.GetLanguageData(circleData2.langId) : "-");

        SetStatusTweenAlphaDisable();
    }
}
