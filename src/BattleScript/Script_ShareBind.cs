/*
 * Bad-status script that marks a hit's DamageInfo with the Bind buff in slot 0. It reports itself
 * as shared and PvP-timed through two flags.
 */
namespace BattleScript
{
    /// <summary>
    /// 自身の行動不能arg0％付与成否時にarg1ターン間延長し、成功時は術者にも付与 [BadStatus]
    /// </summary>
    public class Script_ShareBind : ScriptType_BadStatus
    {
        public Script_ShareBind() { }

        public override ScriptType type { get { return ScriptType.ShareBind; } }
       
        public override string RegexFormat(PassiveType type)
        {
            // The text needs 行動不能, 自身, the chance phrase with {0} and the turn phrase with {1}, in
            // any order.
            return @"^(?=.*行動不能)(?=.*自身)(?=.*{0}の成功率)(?=.*{1}ターン)";
        }

        /// <summary>
        /// The chain, change and damage bases shown all return false here.
        /// </summary>
        public override bool isPvPTimer { get { return true; } }

        /// <summary>
        /// True here, where the three bases shown return false.
        /// </summary>
        public override bool isShare
        {
            get { return true; }
        }

        public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
        {
            // The buff is written into info rather than into a chain status, and the method
            // returns true. The chance and turn arguments are not read here.
            info.buffType = BattleCompute.BuffType.Bind; info.buffSlot = 0; return true;
        }

        public override string DumpFormat() { return "{0}%の確立で行動不能を{1}ターン延長する(成功時、同症状を術者へ加える)"; }

        /// <summary>
        /// Argument 1 is the turn count and argument 0 the chance.
        /// </summary>
        public override int isTurnIndex { get { return 1; } }
        public override int requiredValueCnt { get { return 2; } }
    }
}
