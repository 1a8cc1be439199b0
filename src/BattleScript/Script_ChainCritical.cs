/*
 * Multiplies the critical rate of a chain attack by its one argument.
 */
namespace BattleScript
{
    /// <summary>
    /// クリティカル率arg0倍で攻撃 [Chain]
    /// </summary>
    public class Script_ChainCritical : ScriptType_Chain
    {
        public override ScriptType type { get { return ScriptType.ChainCritical; } }

        public override string RegexFormat(PassiveType type)
        {
            // The text needs the chain phrase, クリティカル率 and the {0}倍 value, in any order.
            return @"^(?=.*連係参加時)" + @"(?=.*クリティカル率)(?=.*{0}倍)" ;
        }

        public override void CalculateChainStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status)
        {
            // The factor multiplies: criticalRate 0.2 with a Rate(0) of 2 becomes 0.4, and several
            // scripts compound.
            status.criticalRate *= Rate(0);
        }

        public override string DumpFormat() { return "連携参加時、クリティカル率を{0}倍して攻撃する"; }

        public override int requiredValueCnt { get { return 1; } }
    }
}
