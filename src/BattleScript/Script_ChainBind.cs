/*
 * Marks the chain status with the Bind buff type in slot 0. The script takes a chance argument and
 * a turn argument.
 */
namespace BattleScript
{
    /// <summary>
    /// 行動不能を付与 [Chain]
    /// </summary>
    public class Script_ChainBind : ScriptType_Chain
    {
        public override ScriptType type { get { return ScriptType.ChainBind; } }

        public override string RegexFormat(PassiveType type)
        {
            // The lookaheads need 行動不能, the chance phrase holding {0} and the turn phrase holding
            // {1}. They can appear in any order.
            return @"^(?=.*連係参加時)(?=.*行動不能)" + @"(?=.*{0}の成功率)" + @"(?=.*{1}ターン)";
        }

        public override void CalculateChainStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status)
        {
            // The chance and turns are not read here; only the buff type and slot are written.
            status.buffType = BattleCompute.BuffType.Bind; status.buffSlot = 0;
        }

        public override string DumpFormat() { return "連携参加時に行動不能を、{0}%の確率で{1}ターン間延長する"; }

        /// <summary>
        /// Argument 1 is the turn count, matching {1}ターン in the pattern.
        /// </summary>
        public override int isTurnIndex { get { return 1; } }
        public override int requiredValueCnt { get { return 2; } }
    }
}
