/*
 * An ability-only script that writes a chance and a replacement chakra cost for secret arts into
 * the ability info during AbilitySetup.
 */
namespace BattleScript
{
    /// <summary>
    /// 奥義の消費チャクラをarg0％の確率でarg1にする 
    /// </summary>
    public class Script_ChangeConsumeSecret : ScriptType_Change
    {
        public Script_ChangeConsumeSecret() { }

        public override ScriptType type { get { return ScriptType.ChangeConsumeSecret; } }

        /// <summary>
        /// Ability is the mask here; the change base does not set one.
        /// </summary>
        public override PassiveType passiveMask { get { return PassiveType.Ability; } }

        public override string RegexFormat(PassiveType type)
        {
            return @"^(?=.*奥義)(?=.*{0}の確率)(?=.*消費チャクラ)(?=.*{1}にする)";
        }

        public override void AbilitySetup(AbilityBuff.Info ability)
        {
            // This is plain assignment, so a later script of this type overwrites an earlier one
            // instead of adding to it.
            ability.consumeSecret = Rate(0);
            // Argument 1 goes through Fix, while argument 0 goes through Rate.
            ability.consumeSSCount = Fix(1);
        }

        public override string DumpFormat() { return "奥義の消費チャクラを{0}%で{1}にする"; }

        public override int requiredValueCnt { get { return 2; } }
    }
}
