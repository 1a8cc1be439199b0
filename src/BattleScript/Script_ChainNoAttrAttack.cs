/*
 * Makes a chain attack ignore attributes by setting a flag on the chain status. The script takes
 * no arguments.
 */
namespace BattleScript
{
    /// <summary>
    /// 属性を無視して攻撃 [Chain]
    /// </summary>
    public class Script_ChainNoAttrAttack : ScriptType_Chain
    {
        public override ScriptType type { get { return ScriptType.ChainNoAttrAttack; } }

        public override string RegexFormat(PassiveType type)
        {
            // The pattern has no placeholder; it only checks for the three words.
            return @"^(?=.*連係参加時)(?=.*属性)(?=.*無視)";
        }

        public override void CalculateChainStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status)
        {
            // Only the flag is set. With no requiredValueCnt override, the script keeps the chain
            // base's count of 0.
            status.noAttribute = true;
        }

        public override string DumpFormat() { return "連携参加時の攻撃が無属性攻撃になる"; }
    }

}
