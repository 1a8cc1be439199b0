/*
 * Debuff script that names InvertHeal as its debuff type. Its three arguments are chance, rank and
 * turns.
 */
namespace BattleScript
{
    /// <summary>
    /// 自分に対するHP回復発生時に、回復量分のダメージを受ける よってMAX値を超えての回復も可能となる反転回復効果を付与、[DeBuffStatus]
    /// </summary>
    public class Script_InvertHeal : ScriptType_DebuffStatus
    {
        public Script_InvertHeal() { }

        public override ScriptType type { get { return ScriptType.InvertHeal; } }

        public override string RegexFormat(PassiveType type)
        {
            // The turns come from {2} and the chance lookahead for argument 0 is appended. The
            // rank {1} is not matched.
            return @"^(?=.*回復)(?=.*ダメージ)(?=.*{2}ターン)" + getRegexFormatProbability(0) ;
        }

        public override BattleCompute.BuffType getDeBuff { get { return BattleCompute.BuffType.InvertHeal; } }

        public override string DumpFormat() { return "{0}%の確率で回復転化を{1}ランクアップし、{2}ターン間延長する"; }

        /// <summary>
        /// Argument 2 is the turn count, after the chance and the rank.
        /// </summary>
        public override int isTurnIndex { get { return 2; } }
        public override int requiredValueCnt { get { return 3; } }
    }
}
