/*
 * Adds a fixed chakra amount, taken from its one argument, to the status computed for a chain
 * attack.
 */
namespace BattleScript
{
    /// <summary>
    /// チャクラをarg0回復 [Chain]
    /// </summary>
    public class Script_ChainChakraHeal : ScriptType_Chain
    {
        public override ScriptType type { get { return ScriptType.ChainChakraHeal; } }

        public override string RegexFormat(PassiveType type)
        {
            // {0} sits directly before 回復, so the pattern checks the amount text next to that
            // word.
            return @"^(?=.*連係参加時)(?=.*チャクラゲージ)" + @"(?=.*{0}回復)" ;
        }
        
        public override void CalculateChainStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status)
        {
            // The amount is added, so chakra from several chain scripts sums into status.chakra.
            status.chakra += Fix(0);
        }

        public override string DumpFormat() { return "連携参加時にチャクラを{0}（固定値）回復する"; }

        public override int requiredValueCnt { get { return 1; } }
    }
}
