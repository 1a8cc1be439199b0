/*
 * Adds a speed row to the inherited mission status rows. It shows base speed at the current level,
 * the plus value and the ability bonus. Each value is coloured against its cap and marked when it
 * differs from the old record.
 */
using UnityEngine;

public class UnitDetailLeagueStatus : UnitDetailMissionStatus
{
	public UILabel baseSpeed;
	public UILabel plusSpeed;
	public UILabel abilitySpeed;

    protected override void Initialize(Net.CharaData old, Net.CharaData now, Unit unit, string languageIdPlus, bool isMaxLevel, Net.CharaData maxAbilityChara)
    {
        base.Initialize(old, now, unit, languageIdPlus, isMaxLevel, maxAbilityChara);

        int speed = unit.GetSpeed(now.chara_level);
        int speedWithPlusParam = speed + (int)now.plus_sp;
        int speedWithUpAndDown = ed.GetAbilitySpd(now, speedWithPlusParam);

        // Casting to object makes this a reference check: when old and now are the same instance,
        // the current values are reused.
        int oldSpeed = old != (object)now ? unit.GetSpeed(old.chara_level) : speed;
        int oldSpeedWithPlusParam = old != (object)now ? oldSpeed + (int)old.plus_sp : speedWithPlusParam;
        int oldSpeedWithUpAndDown = old != (object)now ? ed.GetAbilitySpd(old, oldSpeedWithPlusParam) : speedWithUpAndDown;
        
        baseSpeed.text = speed.ToString();
        plusSpeed.text = string.Format("{0}{1}", languageIdPlus, now.plus_sp.ToString());
        abilitySpeed.text = string.Format("{0}{1}", languageIdPlus, (speedWithUpAndDown - speedWithPlusParam).ToString());
        
        plusSpeed.color = GetPlusColor(now.plus_sp, GameConfig.rarePlusSPValues[unit.rare]);
        // The ability bonus is compared with the bonus that maxAbilityChara would give at the same
        // speed.
        abilitySpeed.color = GetPlusColor((uint)(speedWithUpAndDown - speedWithPlusParam), (uint)(ed.GetAbilitySpd(maxAbilityChara, speedWithPlusParam) - speedWithPlusParam));

        SetMixStatus(baseSpeed, speed != oldSpeed, isMaxLevel);
        // The plus and ability rows count as maxed when GetPlusColor returned the level-max
        // colour.
        SetMixStatus(plusSpeed, now.plus_sp != old.plus_sp, plusSpeed.color == UnitDetailInfo.LevelMaxColor);
        SetMixStatus(abilitySpeed, speedWithUpAndDown - speedWithPlusParam != oldSpeedWithUpAndDown - oldSpeedWithPlusParam, abilitySpeed.color == UnitDetailInfo.LevelMaxColor);
    }
}
