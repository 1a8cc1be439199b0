/*
 * Multiplies chain damage by its one argument and exposes the same factor through chainRate.
 */
namespace BattleScript
{
    /// <summary>
    /// 攻撃力UPを付与 [Chain]
    /// </summary>
    public class Script_ChainAtkUp : ScriptType_Chain
    {
        public override ScriptType type { get { return ScriptType.ChainAtkUp; } }

        public override string RegexFormat(PassiveType type)
        {
            return @"^(?=.*連係参加時)" + @"(?=.*{0}倍)";
        }

        /// <summary>
        /// Replaces the chain base's chainRate of 1 with Rate(0).
        /// </summary>
        public override float chainRate { get { return  Rate(0);} }

        public override void CalculateChainStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status)
        {
            // The factor multiplies: dmgRate 2.0 with a Rate(0) of 1.5 becomes 3.0, and two such
            // scripts compound.
            status.dmgRate *= Rate(0);
        }

        public override string DumpFormat() { return "連携参加時、攻撃力{0}倍で攻撃する"; }

        public override int requiredValueCnt { get { return 1; } }
    }
}
