/*
 * Adds its one argument to the absorption rate of the status computed for a chain attack.
 */
namespace BattleScript
{
    /// <summary>
    /// 自分が与えたダメージをarg0％吸収 [Chain]
    /// </summary>
    public class Script_ChainAbsorption : ScriptType_Chain
    {
        public override ScriptType type { get { return ScriptType.ChainAbsorption; } }

        public override string RegexFormat(PassiveType type)
        {
            // The pattern needs all three phrases but contains no placeholder, so the argument
            // value is not checked by it.
            return @"^(?=.*連係参加時)" + @"(?=.*与えたダメージ量)" + @"(?=.*回復)";
        }

        public override void CalculateChainStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status)
        {
            // The rate accumulates: two such scripts whose Rate(0) is 0.1 each raise absRate by
            // 0.2 in total.
            status.absRate += Rate(0); ;
        }

        public override string DumpFormat() { return "連携参加時に自分が与えたダメージの{0}%の量で体力を回復する"; }

        public override int requiredValueCnt { get { return 1; } }
    }
}
