/*
 * Debuff script that names ChakraBind as its debuff type and takes a chance argument and a turn
 * argument.
 */
namespace BattleScript
{
    /// <summary>
    /// チャクラ回復不能付与 [DeBuffStatus]
    /// </summary>
    public class Script_ChakraBind : ScriptType_DebuffStatus
    {
        public Script_ChakraBind() { }

        public override ScriptType type { get { return ScriptType.ChakraBind; } }

        public override string RegexFormat(PassiveType type)
        {
            // The turn check uses {1}, and the chance lookahead for argument 0 is appended by
            // getRegexFormatProbability.
            return @"^(?=.*チャクラ回復不能)(?=.*{1}ターン)" + getRegexFormatProbability(0);
        }

        public override BattleCompute.BuffType getDeBuff { get { return BattleCompute.BuffType.ChakraBind; } }

        public override string DumpFormat() { return "{0}%の確率でチャクラ回復不能を{1}ターン間延長する"; }

        /// <summary>
        /// Argument 1 holds the turns and argument 0 the chance.
        /// </summary>
        public override int isTurnIndex { get { return 1; } }
        public override int requiredValueCnt { get { return 2; } }
    }
}
