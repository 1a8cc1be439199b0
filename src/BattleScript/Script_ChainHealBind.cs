/*
 * Marks the chain status with the HealBind buff type in slot 0. The script takes a chance argument
 * and a turn argument.
 */
namespace BattleScript
{
    /// <summary>
    /// 体力回復不能を付与 [Chain]
    /// </summary>
    public class Script_ChainHealBind : ScriptType_Chain 
    {
        public override ScriptType type { get { return ScriptType.ChainHealBind; } }

        public override string RegexFormat(PassiveType type)
        {
            // The text must contain 体力回復不能, the chance phrase with {0} and the turn phrase with
            // {1}.
            return @"^(?=.*連係参加時)(?=.*体力回復不能)" + @"(?=.*{0}の成功率)" + @"(?=.*{1}ターン)";
        }

        public override void CalculateChainStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status)
        {
            // Neither argument is read here; the method only picks the buff type and the slot.
            status.buffType = BattleCompute.BuffType.HealBind; status.buffSlot = 0;
        }

        public override string DumpFormat() { return "連携参加時に体力回復不能を、{0}%の確率で{1}ターン間延長する"; }

        /// <summary>
        /// Argument 1 is the turn count, after the chance in argument 0.
        /// </summary>
        public override int isTurnIndex { get { return 1; } }
        public override int requiredValueCnt { get { return 2; } }
    }
}
