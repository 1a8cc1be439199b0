/*
 * Applies a speed reduction to both the displayed ability values and the passive status through
 * one shared helper. The helper uses either a flat amount or a multiplier, chosen from the text
 * type of argument 0. DumpFormat makes the same choice to decide whether the wording shows a
 * percent sign.
 */
namespace BattleScript
{
    /// <summary>
    /// 速度を"arg0"低下 [BadStatus]
    /// </summary>
    public class Script_SpeedFall : ScriptType_BadStatus
    {
        public Script_SpeedFall() { }

        public override ScriptType type { get { return ScriptType.SpeedFall; } }

        public override PassiveType passiveMask { get { return PassiveType.Full; } }

        public override string RegexFormat(PassiveType type)
        {
            return @"^(?=.*素早さ)(?=.*{0})(?=.*(下がる|ダウン))";
        }

        public override void AbilitySetup(AbilityBuff.Info ability)
        {
            // The view fields are passed by ref, so SetFixRate updates the ability info in place.
            SetFixRate(ref ability.viewSpdRate, ref ability.viewSpdFix);
        }

        public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
        {
            // The passive status goes through the same branch as the view values, so both use the
            // same flat-or-rate form.
            SetFixRate(ref passive.speedRate, ref passive.speedFix);
        }

        private void SetFixRate(ref float rate, ref int fix)
        {
            // GetTextType may return null, and that case falls to the multiplier branch below.
            DetailScript.TextType? type = GetTextType(0);
            if (type.HasValue)
            {
                switch (type.Value)
                {
                    // Normal and Plus add Fix(0) to the flat field; for example, a fix of 10 with
                    // a Fix(0) of 5 becomes 15.
                    case TextType.Normal:
                    case TextType.Plus:
                        fix += Fix(0);
                        break;
                    // Every other text type multiplies the rate field instead of touching fix.
                    default:
                        rate *= Rate(0);
                        break;
                }
            }
            else
            {
                // With no text type the value is treated as a rate, so a rate of 1.0 times a
                // Rate(0) of 0.8 becomes 0.8.
                rate *= Rate(0);
            }
        }

        public override string DumpFormat()
        {
            DetailScript.TextType? type = GetTextType(0);
            // Only Plus selects the wording without %. Normal, the other types and null all use
            // the percent wording.
            return type == TextType.Plus && type != null ? "速度を{0}低下させる" : "速度を{0}%低下させる";
        }
        
        public override int requiredValueCnt { get { return 1; } }
    }
}
