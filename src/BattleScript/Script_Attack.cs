/*
 * Sets the damage multiplier of a hit from its single argument.
 */
namespace BattleScript
{
    /// <summary>
    /// 攻撃力arg0倍のダメージを与える [Damage]
    /// </summary>
    public class Script_Attack : ScriptType_Damage
    {
        public override ScriptType type { get { return ScriptType.Attack; } }

        public override string RegexFormat(PassiveType type)
        {
            return @"^(?=.*{0}倍)(?=.*ダメージ)";
        }

        public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
        {
            // This assigns rather than multiplies, so dmgRate becomes exactly Rate(0) whatever it
            // held before. It returns true, where the damage base returns false.
            info.dmgRate = Rate(0); return true;
        }

        public override string DumpFormat() { return "攻撃力{0}倍で攻撃する"; }

        public override int requiredValueCnt { get { return 1; } }
    }
}
