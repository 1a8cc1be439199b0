/*
 * Defines further strengthen scripts for critical damage, start-of-mission and low-HP buffs, kill
 * and ally-retreat build-ups, buddy stat rates and attack range changes. They reach battle state
 * by three routes: PassiveUpdate changes a PassiveStatus field, AbilitySetup appends an entry to a
 * list on AbilityBuff.Info, and BuddySetup overwrites rates on BuddyBuff.Info. Script_CircleChange
 * instead fills a DamageInfo in CalculateInfo. For each script, passiveMask gives the passive
 * kinds it accepts, requiredValueCnt the number of values it needs, and isTurnIndex the value that
 * holds a turn count.
 */
using BattleCompute;
using UnityEngine;

namespace BattleScript {
    /// <summary>
    /// Multiplies rather than adds, so stacked entries compound: 1.5 and then 1.2 leave
    /// critical_damage at 1.8 times its prior value.
    /// </summary>
    public class Script_CriticalDamageUp : ScriptType_Strengthen {
        public override ScriptType type {
            get { return ScriptType.CriticalDamageUp; }
        }

        public override PassiveType passiveMask {
            get { return PassiveType.Full; }
        }

        public override string RegexFormat(PassiveType type) {
            return "^(?=.*クリティカル)(?=.*ダメージ)(?=.*{0}倍)";
        }

        public override void PassiveUpdate(PassiveType type, PassiveStatus passive) {
            passive.critical_damage *= Rate(0);
        }

        public override string DumpFormat() {
            return "クリティカルダメージ倍率を{0}倍する";
        }

        public override int requiredValueCnt {
            get { return 1;
            }
        }
    }

    public class Script_FirstAtkUp : ScriptType_Strengthen {
        public override ScriptType type {
            get { return ScriptType.FirstAtkUp; }
        }

        public override PassiveType passiveMask {
            get { return PassiveType.Ability; }
        }

        public override string RegexFormat(PassiveType type) {
            // Only the trailing lookahead goes through string.Format, filled with the rate
            // BuffStatus.gGetAtkUpRate derives from Fix(0); {1}ターン stays as a literal placeholder
            // in the pattern.
            return "^(?=.*開始時)(?=.*攻撃力)(?=.*{1}ターン)" + string.Format("(?=.*{0}%)", BuffStatus.gGetAtkUpRate(Fix(0)));
        }

        public override void AbilitySetup(AbilityBuff.Info ability) {
            // Value 0 is the attack-up amount and value 1 the turn count, matching isTurnIndex and
            // the {1}ターン dump text; each call appends one TurnValue, so several entries can
            // coexist.
            ability.firstAtkUp.Add(new TurnValue(Fix(0), Fix(1)));
        }

        public override string DumpFormat() {
            return "任務開始時、攻撃力を{0}アップし、{1}ターン間延長する";
        }

        public override int isTurnIndex { get { return 1;
            }
        }

        public override int requiredValueCnt {
            get { return 2;
            }
        }
    }

    public class Script_AtkUpHPLessThan : ScriptType_Strengthen {
        public override ScriptType type {
            get { return ScriptType.AtkUpHPLessThan; }
        }

        public override PassiveType passiveMask {
            get { return PassiveType.Ability; }
        }

        public override string RegexFormat(PassiveType type) {
            // As in Script_FirstAtkUp, only the trailing percent lookahead is formatted here; the
            // {0}以下 and {1}ターン parts stay as written.
            return "^(?=.*{0}以下)(?=.*攻撃力)(?=.*{1}ターン)" + string.Format("(?=.*{0}%)", BuffStatus.gGetAtkUpRate(Fix(0)));
        }

        public override void AbilitySetup(AbilityBuff.Info ability) {
            // Both values go through Rate and pair into one RatePer: value 0 is the HP threshold
            // and value 1 the attack amount, per the dump text.
            ability.atkUpHpLessThan.Add(new RatePer(Rate(0), Rate(1)));
        }

        public override string DumpFormat() {
            return "体力が{0}％以下になったら、攻撃力{1}ランクアップ";
        }

        public override int requiredValueCnt {
            get { return 2;
            }
        }
    }

    /// <summary>
    /// Registers under the SpdUpHPLessThan type and matches the speed wording, and adds its entry
    /// to spdUpHpLessThan.
    /// </summary>
    public class Script_SpdUpHPLessThan : ScriptType_Strengthen {
        public override ScriptType type {
            get { return ScriptType.SpdUpHPLessThan; }
        }

        public override PassiveType passiveMask {
            get { return PassiveType.Ability; }
        }

        public override string RegexFormat(PassiveType type) {
            return "^(?=.*{0}以下)(?=.*速度)";
        }

        public override void AbilitySetup(AbilityBuff.Info ability) {
            // Same RatePer pairing as Script_AtkUpHPLessThan, but appended to spdUpHpLessThan.
            ability.spdUpHpLessThan.Add(new RatePer(Rate(0), Rate(1)));
        }

        public override string DumpFormat() {
            return "体力が{0}％以下になったら、速度{0}%アップ";
        }

        public override int requiredValueCnt {
            get { return 2;
            }
        }
    }

    public class Script_BuildUp : ScriptType_Strengthen {
        public override ScriptType type {
            get { return ScriptType.BuildUp; }
        }

        public override PassiveType passiveMask {
            get { return PassiveType.Ability; }
        }

        public override string RegexFormat(PassiveType type) {
            return "^(?=.*敵)(?=.*攻撃力{0})";
        }

        public override void AbilitySetup(AbilityBuff.Info ability) {
            // The cap is optional: when Check(1) passes, value 1 becomes the cap through
            // NoCheckRate; otherwise GameUtility.BuildUpLimit is used, which is why
            // requiredValueCnt is only 1.
            ability.buildUp.Add( new GameBattle.GameUtility.Group<float,float>(
                Rate(0), Check(1) ? NoCheckRate(1) : GameBattle.GameUtility.BuildUpLimit ));
        }

        public override string DumpFormat() {
            // length>1 mirrors the optional cap: with a second value the text shows 上限 and that
            // value through Par100, otherwise only the 上限有り note.
            return "敵を倒す度に攻撃力{0}%アップ " + (length>1 ? string.Format("上限{0}%", Par100(1)) : "※上限有り");
        }

        public override int requiredValueCnt {
            get { return 1; }
        }
    }

    public class Script_DefeatedBuildUp : ScriptType_Strengthen {
        public override ScriptType type {
            get { return ScriptType.DefeatedBuildUp; }
        }

        public override PassiveType passiveMask {
            get { return PassiveType.Ability; }
        }

        public override string RegexFormat(PassiveType type) {
            return "^(?=.*味方)(?=.*攻撃力)" + string.Format("(?=.*{0}%)", BuffStatus.gGetAtkUpRate(Fix(0)));
        }

        public override void AbilitySetup(AbilityBuff.Info ability) {
            // Same optional-cap pairing as Script_BuildUp, added to defeatedBuildUp instead.
            ability.defeatedBuildUp.Add(new GameBattle.GameUtility.Group<float,float>(
                Rate(0), Check(1) ? NoCheckRate(1) : GameBattle.GameUtility.BuildUpLimit ));
        }

        public override string DumpFormat() {
            return "味方が1人撤退するごとに攻撃力{0}%アップ " + (length>1 ? string.Format("上限{0}%", Par100(1)) : "※上限有り");
        }

        public override int requiredValueCnt {
            get { return 1; }
        }
    }

    public class Script_BadConditionAtkRise : ScriptType_Strengthen {
        public override ScriptType type {
            get { return ScriptType.BadConditionAtkRise; }
        }

        public override PassiveType passiveMask {
            // Combines the Buddy and Menber flags, so either kind of passive qualifies.
            get { return PassiveType.Buddy | PassiveType.Menber; }
        }

        public override string RegexFormat(PassiveType type) {
            return "^(?=.*状態異常)(?=.*攻撃力)(?=.*{0})";
        }

        public override void PassiveUpdate(PassiveType type, PassiveStatus passive) {
            // Adds Fix(0), so several such passives stack by sum onto bad_condition_rise.
            passive.bad_condition_rise += Fix(0);
        }

        public override string DumpFormat() {
            return "状態異常の時に攻撃力{0}アップ ";
        }

        public override int requiredValueCnt {
            get { return 1; }
        }
    }

    public class Script_Status : ScriptType_Strengthen {
        public override ScriptType type {
            get { return ScriptType.Status; }
        }

        public override PassiveType passiveMask {
            get { return PassiveType.Buddy; }
        }

        public override string RegexFormat(PassiveType type) {
            return "^(?=.*体力を{0})(?=.*攻撃力を{1})";
        }

        public override void BuddySetup(BuddyBuff.Info buddy) {
            // Each rate is replaced, not added, and only when its value passes Check; a missing
            // value keeps the current rate, so among several scripts the last one applied wins.
            buddy.hpRate = Check(0) ? NoCheckRate(0) : buddy.hpRate;
            buddy.atkRate = Check(1) ? NoCheckRate(1) : buddy.atkRate;
        }

        public override string DumpFormat() {
            return "体力を{0}%、攻撃力を{1}%にする";
        }

        public override int requiredValueCnt {
            get { return 2; }
        }
    }

    public class Script_CircleChange : ScriptType_Strengthen {
        public override ScriptType type {
            get { return ScriptType.CircleChange; }
        }

        public override string RegexFormat(PassiveType type) {
            return "^(?=.*射程)" + string.Format("(?=.*「{0}」)", debug_GetRangeText());
        }

        public string debug_GetRangeText() {
            return string.Empty;
        }

        /// <summary>
        /// Only tags the damage info with the CircleChange buff in slot 0 and reports true; target
        /// is not read.
        /// </summary>
        public override bool CalculateInfo(ICalculateObject target, CharacterUnitCompute.DamageInfo info) {
            info.buffType = BuffType.CircleChange;
            info.buffSlot = 0;
            return true;
        }

        public override string DumpFormat() {
            return "通常攻撃の範囲をID[{0}]に{1}ターンの間変更する";
        }

        /// <summary>
        /// Value 1 counts turns, per the dump text, while value 0 is the range ID.
        /// </summary>
        public override int isTurnIndex {
            get { return 1;
            }
        }

        public override int requiredValueCnt {
            get { return 2;
            }
        }
    }
}
