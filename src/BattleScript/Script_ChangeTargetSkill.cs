/*
 * An ability-only script that writes its first argument, read through Fix, into the ability's
 * changeTargetSkill field.
 */
namespace BattleScript
{
    /// <summary>
    /// 忍術の範囲を射程内すべてへ変更 
    /// </summary>
    public class Script_ChangeTargetSkill : ScriptType_Change
    {
        public Script_ChangeTargetSkill() { }

        public override ScriptType type { get { return ScriptType.ChangeTargetSkill; } }

        public override PassiveType passiveMask { get { return PassiveType.Ability; } }

        public override string RegexFormat(PassiveType type)
        {
            // The pattern has no placeholder; only the two phrases are required.
            return @"^(?=.*忍術の効果範囲)(?=.*変更する)";
        }

        public override void AbilitySetup(AbilityBuff.Info ability)
        {
            // This is assignment, so the last such script set up determines the value.
            ability.changeTargetSkill = Fix(0);
        }

        public override string DumpFormat() { return "忍術の範囲を射程内すべてへ変更"; }
    }
}
