/*
 * An ability-only script that writes its first argument, read through Fix, into the ability's
 * changeTargetSecret field.
 */
namespace BattleScript
{
    /// <summary>
    /// 奥義の範囲を射程内すべてへ変更 
    /// </summary>
    public class Script_ChangeTargetSecret : ScriptType_Change
    {
        public Script_ChangeTargetSecret() { }

        public override ScriptType type { get { return ScriptType.ChangeTargetSecret; } }

        public override PassiveType passiveMask { get { return PassiveType.Ability; } }

        public override string RegexFormat(PassiveType type)
        {
            // The pattern has no placeholder; it only checks for the two phrases.
            return @"^(?=.*奥義の効果範囲)(?=.*変更する)";
        }

        public override void AbilitySetup(AbilityBuff.Info ability)
        {
            // This is assignment, so when several scripts set it up, the last one's value remains.
            ability.changeTargetSecret = Fix(0);
        }

        public override string DumpFormat() { return "奥義の範囲を射程内すべてへ変更"; }
    }
}
