/*
 * Multiplies the passive status's critical factor by its one argument.
 */
namespace BattleScript
{
    /// <summary>
    /// クリティカル率arg0倍 [BadStatus]
    /// </summary>
    public class Script_CriticalFall : ScriptType_BadStatus
    {
        public Script_CriticalFall() { }

        public override ScriptType type { get { return ScriptType.CriticalFall; } }

        public override PassiveType passiveMask { get { return PassiveType.Full; } }

        public override string RegexFormat(PassiveType type)
        {
            // The text needs クリティカル率 and the {0}倍 value, in any order.
            return @"^(?=.*クリティカル率)(?=.*{0}倍)";
        }

        public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
        {
            // The factor multiplies: with two scripts whose Rate(0) is 0.5, a criticalRise of 1.0
            // becomes 0.25.
            passive.criticalRise *= Rate(0);
        }

        public override string DumpFormat() { return "クリティカル率を{0}倍する"; }
        
        public override int requiredValueCnt { get { return 1; } }
    }
}
