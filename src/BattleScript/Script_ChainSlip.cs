/*
 * Marks the chain status with the Slip buff type in slot 0. The script takes three arguments:
 * chance, rank and turns.
 */
namespace BattleScript
{
    /// <summary>
    /// スリップダメージをargターン間付与 [Chain]
    /// </summary>
    public class Script_ChainSlip : ScriptType_Chain
    {
        public override ScriptType type { get { return ScriptType.ChainSlip; } }

        public override string RegexFormat(PassiveType type)
        {
            // {0} and {2} cover the chance and the turns. The rank in {1} is not part of the
            // pattern.
            return @"^(?=.*連係参加時)(?=.*スリップダメージ)" + @"(?=.*{0}の成功率)" + @"(?=.*{2}ターン)";
        }

        public override void CalculateChainStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status)
        {//スリップダメージを1ランクアップ
            // None of the three arguments is read here; only the buff type and slot are written.
            status.buffType = BattleCompute.BuffType.Slip; status.buffSlot = 0;
        }

        public override string DumpFormat() { return "連携参加時にスリップダメージを、{0}%の確率で{1}ランクアップし、{2}ターン間延長する"; }

        /// <summary>
        /// Argument 2 is the turn count, matching {2}ターン in both the pattern and DumpFormat.
        /// </summary>
        public override int isTurnIndex { get { return 2; } }
        public override int requiredValueCnt { get { return 3; } }
    }
}
