/*
 * Marks the chain status with the AtkDown buff type in slot 0. The script takes three arguments:
 * chance, rank and turns.
 */
namespace BattleScript
{
    /// <summary>
    /// 攻撃力Downをargターン間付与 [Chain]
    /// </summary>
    public class Script_ChainAtkDown : ScriptType_Chain
    {
        public override ScriptType type { get { return ScriptType.ChainAtkDown; } }

        public override string RegexFormat(PassiveType type)
        {
            // Placeholders {0} and {2} match DumpFormat's chance and turn slots. The rank in {1}
            // is not checked by the pattern.
            return @"^(?=.*連係参加時)(?=.*攻撃力ダウン)" + @"(?=.*{0}の成功率)" + @"(?=.*{2}ターン)";
        }

        public override void CalculateChainStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status)
        {//攻撃力ダウンを1ランクアップ
            // None of the three arguments is read here; only buffType and buffSlot are written.
            status.buffType = BattleCompute.BuffType.AtkDown; status.buffSlot = 0;
        }

        public override string DumpFormat() { return "連携参加時に攻撃力ダウンを、{0}%の確率で{1}ランクアップし、{2}ターン間延長する"; }

        /// <summary>
        /// This points at argument 2, the turn slot, which matches {2}ターン in both the pattern and
        /// DumpFormat.
        /// </summary>
        public override int isTurnIndex { get { return 2; } }
        public override int requiredValueCnt { get { return 3; } }
    }
}
