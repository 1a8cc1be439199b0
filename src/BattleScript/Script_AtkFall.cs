/*
 * Applies an additive attack adjustment, taken from its one argument, to both the displayed
 * ability values and the passive status.
 */
namespace BattleScript
{
    /// <summary>
    /// 攻撃力を"arg0"ダウン。 [BadStatus]
    /// </summary>
    public class Script_AtkFall : ScriptType_BadStatus
    {
        public Script_AtkFall() { }

        public override ScriptType type { get { return ScriptType.AtkFall; } }

        public override PassiveType passiveMask { get { return PassiveType.Full; } }

        public override string RegexFormat(PassiveType type)
        {
            // The lookaheads require 攻撃力, the {0} value and either 下がる or ダウン. They can appear
            // anywhere in the text, in any order.
            return @"^(?=.*攻撃力)(?=.*{0})(?=.*(下がる|ダウン))";
        }

        public override void AbilitySetup(AbilityBuff.Info ability)
        {
            // Fix(0) is added rather than subtracted, so any lowering comes from the value Fix
            // returns. Two AtkFall scripts stack by adding twice.
            ability.viewAtkRise += Fix(0);
        }

        public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
        {
            // The passive status gets the same addition as the displayed value.
            passive.atkRise += Fix(0);
        }

        public override string DumpFormat() { return "攻撃力を{0}減算する"; }
        
        public override int requiredValueCnt { get { return 1; } }
    }
}
