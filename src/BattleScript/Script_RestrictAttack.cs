/*
 * Debuff script that names RestrictAttack as its debuff type and takes a chance argument and a
 * turn argument.
 */
namespace BattleScript
{
    /// <summary>
    /// 通常・連係・追撃攻撃不能 [DeBuffStatus]
    /// </summary>
    public class Script_RestrictAttack : ScriptType_DebuffStatus
    {
        public Script_RestrictAttack() { }

        public override ScriptType type { get { return ScriptType.RestrictAttack; } }

        public override string RegexFormat(PassiveType type)
        {
            // The text must contain all five words plus {1}ターン, and the chance lookahead for
            // argument 0 is then appended.
            return @"^(?=.*通常)(?=.*連係)(?=.*追撃)(?=.*攻撃)(?=.*不能)(?=.*{1}ターン)" + getRegexFormatProbability(0) ;
        }

        public override BattleCompute.BuffType getDeBuff { get { return BattleCompute.BuffType.RestrictAttack; } }

        public override string DumpFormat() { return "{0}%の確率で通常攻撃不能を{1}ターン間延長する"; }

        /// <summary>
        /// Argument 1 holds the turns and argument 0 the chance.
        /// </summary>
        public override int isTurnIndex { get { return 1; } }
        public override int requiredValueCnt { get { return 2; } }
    }
}
