/*
 * Debuff script that names DisadvantageUp as its debuff type. Its three arguments are chance, rank
 * and turns.
 */
namespace BattleScript
{
    /// <summary>
    /// 不利属性時に自分が受けるダメージを1ランクアップしてarg1ターン間延長 [DeBuffStatus]
    /// </summary>
    public class Script_DisadvantageUp : ScriptType_DebuffStatus
    {
        public Script_DisadvantageUp() { }

        public override ScriptType type { get { return ScriptType.DisadvantageUp; } }

        public override string RegexFormat(PassiveType type)
        {
            // The turn check uses {2}, and the chance lookahead for argument 0 comes from
            // getRegexFormatProbability. The rank {1} is not matched.
            return @"^(?=.*不利属性)(?=.*{2}ターン)" + getRegexFormatProbability(0) ;
        }

        public override BattleCompute.BuffType getDeBuff { get { return BattleCompute.BuffType.DisadvantageUp; } }

        public override string DumpFormat() { return "{0}%の確率で不利属性だった場合に受けるダメージの上昇値を{1}ランクアップし、{2}ターン間延長する"; }

        /// <summary>
        /// Argument 2 is the turn count, after the chance and the rank.
        /// </summary>
        public override int isTurnIndex { get { return 2; } }
        public override int requiredValueCnt { get { return 3; } }
    }
}
