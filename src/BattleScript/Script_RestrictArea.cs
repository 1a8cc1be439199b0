/*
 * Debuff script that names RestrictArea as its debuff type. DumpFormat describes three arguments:
 * chance, range ID and turns.
 */
namespace BattleScript
{
    /// <summary>
    /// "移動距離を["範囲ID"]に制限し、[2]ターン間延長 [DeBuffStatus]
    /// </summary>
    public class Script_RestrictArea : ScriptType_DebuffStatus
    {
        public Script_RestrictArea() { }

        public override ScriptType type { get { return ScriptType.RestrictArea; } }

        public override string RegexFormat(PassiveType type)
        {
            // The lookahead is built around the text returned by debug_GetRangeText. Unlike the
            // other debuffs shown, no probability or turn lookahead is appended.
            return @"^(?=.*移動距離)(?=.*制限)" + string.Format("(?=.*「{0}」)",debug_GetRangeText());
        }

        public string debug_GetRangeText()
        {
            return string.Empty;
        }

        public override BattleCompute.BuffType getDeBuff { get { return BattleCompute.BuffType.RestrictArea; } }

        public override string DumpFormat() { return "{0}%の確率で移動距離をID[{1}]に変更し、{2}ターン間延長する"; }

        /// <summary>
        /// Argument 2 is the turn count, after the chance and the range ID.
        /// </summary>
        public override int isTurnIndex { get { return 2; } }
        public override int requiredValueCnt { get { return 3; } }
    }
}
