/*
 * Adds its one argument to the passive status's turn value.
 */
namespace BattleScript
{
    /// <summary>
    /// 自分から見て敵味方にかかる全ての付与効果を最大[1]ターン短くする [BadStatus]
    /// </summary>
    public class Script_TurnDec : ScriptType_BadStatus
    {
        public Script_TurnDec() { }

        public override ScriptType type { get { return ScriptType.TurnDec; } }

        public override PassiveType passiveMask { get { return PassiveType.Full; } }

        public override string RegexFormat(PassiveType type)
        {
            // The text needs 付与効果, the {0}ターン value and 短縮, in any order.
            return @"^(?=.*付与効果)(?=.*{0}ターン)(?=.*短縮)";
        }

        public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
        {
            // The value is added, so several scripts sum, and any shortening depends on the sign
            // of what Fix returns.
            passive.turn += Fix(0);
        }

        public override string DumpFormat() { return "ターン値を{0}減少する"; }
        
        public override int requiredValueCnt { get { return 1; } }
    }
}
