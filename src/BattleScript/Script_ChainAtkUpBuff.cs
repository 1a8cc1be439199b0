/*
 * Marks the chain status with the AtkUp buff type in slot 0. The script takes a rank argument and
 * a turn argument.
 */
namespace BattleScript
{
    /// <summary>
    /// 攻撃力UPをargターン間付与 [Chain]
    /// </summary>
    public class Script_ChainAtkUpBuff : ScriptType_Chain
    {
        public override ScriptType type { get { return ScriptType.ChainAtkUpBuff; } }

        public override string RegexFormat(PassiveType type)
        {
            // Only the turn slot {1} is checked. The rank {0} appears in DumpFormat but not in the
            // pattern.
            return @"^(?=.*連係参加時)(?=.*攻撃力アップ)" + @"(?=.*{1}ターン)" ;
        }

        public override void CalculateChainStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status)
        {//攻撃力UPを1ランクアップ
            // Neither argument is read here; the method only selects the buff type and the slot.
            status.buffType = BattleCompute.BuffType.AtkUp; status.buffSlot = 0;
        }

        public override string DumpFormat() { return "連携参加時に攻撃力アップを、{0}ランクアップし、{1}ターン間延長する"; }

        /// <summary>
        /// Argument 1 holds the turns, so with two arguments the rank is argument 0.
        /// </summary>
        public override int isTurnIndex { get { return 1; } }
        public override int requiredValueCnt { get { return 2; } }
    }
}
