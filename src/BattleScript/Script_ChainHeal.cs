/*
 * Adds a fixed health amount, taken from its one argument, to the status computed for a chain
 * attack.
 */
namespace BattleScript
{
    /// <summary>
    /// 体力をarg0回復 [Chain]
    /// </summary>
    public class Script_ChainHeal : ScriptType_Chain 
    {
        public override ScriptType type { get { return ScriptType.ChainHeal; } }

        public override string RegexFormat(PassiveType type)
        {
            // {0} is placed directly before 回復, so the amount text is checked.
            return @"^(?=.*連係参加時)(?=.*体力)" + @"(?=.*{0}回復)" ;
        }

        public override void CalculateChainStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status)
        {
            // The amount is added, so heals from several chain scripts sum into status.heal.
            status.heal += Fix(0);
        }

        public override string DumpFormat() { return "連携参加時に体力を{0}（固定値）回復する"; }

        public override int requiredValueCnt { get { return 1; } }
    }
}
