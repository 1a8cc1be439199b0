/*
 * An ability-only script that writes a chance and a replacement chakra cost for ninjutsu into the
 * ability info during AbilitySetup.
 */
namespace BattleScript
{
    /// <summary>
    /// 忍術の消費チャクラをarg0％の確率でarg1にする 
    /// </summary>
    public class Script_ChangeConsumeSkill : ScriptType_Change
    {
        public Script_ChangeConsumeSkill() { }

        public override ScriptType type { get { return ScriptType.ChangeConsumeSkill; } }

        /// <summary>
        /// Ability is the mask here; the change base leaves it to subclasses.
        /// </summary>
        public override PassiveType passiveMask { get { return PassiveType.Ability; } }

        public override string RegexFormat(PassiveType type)
        {
            return @"^(?=.*忍術)(?=.*{0}の確率)(?=.*消費チャクラ)(?=.*{1}にする)";
        }

        public override void AbilitySetup(AbilityBuff.Info ability)
        {
            // This is plain assignment, so a later script of this type overwrites an earlier one
            // rather than adding to it.
            ability.consumeSkill = Rate(0);
            // Argument 1 is read through Fix, while argument 0 is read through Rate.
            ability.consumeSCount = Fix(1);
        }

        public override string DumpFormat() { return "忍術の消費チャクラを{0}%で{1}にする"; }

        public override int requiredValueCnt { get { return 2; } }
    }
}
