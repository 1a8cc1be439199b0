/*
 * Change script that acts when its hit is calculated: it raises the forced buddy change flag on
 * the target's compute result and stores its one argument alongside it.
 */
namespace BattleScript
{
    /// <summary>
    /// 強制交代に[arg0]ターンの交代不能を付与 
    /// </summary>
    public class Script_ForcedChangeBuddy : ScriptType_Change
    {
        public Script_ForcedChangeBuddy() { }

        public override ScriptType type { get { return ScriptType.ForcedChangeBuddy; } }

        /// <summary>
        /// Full is the mask here; the change base leaves it to subclasses.
        /// </summary>
        public override PassiveType passiveMask { get { return PassiveType.Full; } }

        public override string RegexFormat(PassiveType type)
        {
            return string.Empty;
        }

        public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
        {
            // This writes to the target's computeResult, not to info, which the method leaves
            // untouched.
            target.computeResult.forcedChangeBuddy.flag  = true;
            // Argument 0, read through Fix, is also the index that isTurnIndex names as the turn
            // count.
            target.computeResult.forcedChangeBuddy.value = Fix(0);
            // It returns true, where the change base returns false.
            return true;
        }

        public override string DumpFormat() { return "相手側のバディの前後を入れ替え、交代不能を{0}ターン付与する。"; }

        public override int isTurnIndex { get { return 0; } }
        public override int requiredValueCnt { get { return 1; } }
    }
}
