/*
 * Defines strengthen scripts that raise heal amount, damage amount or debuff success rate, for 忍術,
 * 奥義 or both. Each class matches passive text through RegexFormat, names itself through type and
 * DumpFormat, and in PassiveUpdate adds its first value onto one field of the shared
 * PassiveStatus. Every update uses +=, so several scripts of one kind stack by sum: a 10 and a 5
 * raise the same field by 15. The heal classes add Fix(0), while the damage and probability
 * classes add Rate(0). Every class here requires one value and uses passiveMask PassiveType.Full.
 */
using BattleCompute;

namespace BattleScript {
    public class Script_HealBoost : ScriptType_Strengthen {
        public override ScriptType type {
            get { return ScriptType.HealBoost; }
        }

        public override PassiveType passiveMask {
            get { return PassiveType.Full; }
        }

        public override string RegexFormat(PassiveType type) {
            // Each (?=.*X) lookahead is anchored at the start and scans the whole text, so all the
            // keywords must appear but may come in any order; {0} is left in the pattern as a
            // placeholder.
            return "^(?=.*忍術)(?=.*奥義)(?=.*回復量)(?=.*{0})";
        }

        public override void PassiveUpdate(PassiveType type, PassiveStatus passive) {
            passive.healBoost += Fix(0);
        }

        public override string DumpFormat() {
            return "忍術、奥義の回復量を{0}増加させる";
        }

        public override int requiredValueCnt {
            // The single value is index 0, which Fix(0) reads in PassiveUpdate.
            get { return 1;
            }
        }
    }

    /// <summary>
    /// Same shape as Script_HealBoost, but the text need only mention 忍術, and the value goes to
    /// skill_healBoost.
    /// </summary>
    public class Script_SkillHealBoost : ScriptType_Strengthen {
        public override ScriptType type {
            get { return ScriptType.SkillHealBoost; }
        }

        public override PassiveType passiveMask {
            get { return PassiveType.Full; }
        }

        public override string RegexFormat(PassiveType type) {
            // Any text matching Script_HealBoost's pattern also matches this one, since it
            // contains every keyword required here.
            return "^(?=.*忍術)(?=.*回復量)(?=.*{0})";
        }

        public override void PassiveUpdate(PassiveType type, PassiveStatus passive) {
            // skill_healBoost is a separate field from healBoost, so this bonus and a
            // Script_HealBoost bonus are kept apart in PassiveStatus.
            passive.skill_healBoost += Fix(0);
        }

        public override string DumpFormat() {
            return "忍術の回復量を{0}増加させる";
        }

        public override int requiredValueCnt {
            get { return 1;
            }
        }
    }

    /// <summary>
    /// Same shape as Script_SkillHealBoost, keyed on 奥義 and writing secret_healBoost.
    /// </summary>
    public class Script_SecretHealBoost : ScriptType_Strengthen {
        public override ScriptType type {
            get { return ScriptType.SecretHealBoost; }
        }

        public override PassiveType passiveMask {
            get { return PassiveType.Full; }
        }

        public override string RegexFormat(PassiveType type) {
            return "^(?=.*奥義)(?=.*回復量)(?=.*{0})";
        }

        public override void PassiveUpdate(PassiveType type, PassiveStatus passive) {
            passive.secret_healBoost += Fix(0);
        }

        public override string DumpFormat() {
            return "奥義の回復量を{0}増加させる";
        }

        public override int requiredValueCnt {
            get { return 1;
            }
        }
    }

    /// <summary>
    /// Adds Rate(0) to dmgBoost rather than the raw Fix value, and the dump text shows the value as
    /// a percentage.
    /// </summary>
    public class Script_DmgBoost : ScriptType_Strengthen {
        public override ScriptType type {
            get { return ScriptType.DmgBoost; }
        }

        public override PassiveType passiveMask {
            get { return PassiveType.Full; }
        }

        public override string RegexFormat(PassiveType type) {
            // The value is formatted into the pattern right away, and the pattern matches the
            // ダメージ量 keyword for both skill kinds.
            return "^(?=.*忍術)(?=.*奥義)(?=.*ダメージ量)" + string.Format("(?=.*{0})", Fix(0));
        }

        public override void PassiveUpdate(PassiveType type, PassiveStatus passive) {
            passive.dmgBoost += Rate(0);
        }

        public override string DumpFormat() {
            return "忍術、奥義のダメージ量を{0}%増加させる";
        }

        public override int requiredValueCnt {
            get { return 1;
            }
        }
    }

    /// <summary>
    /// Adds Rate(0) to skill_dmgboost, the field spelled with a lowercase b.
    /// </summary>
    public class Script_SkillDmgBoost : ScriptType_Strengthen {
        public override ScriptType type {
            get { return ScriptType.SkillDmgBoost; }
        }

        public override PassiveType passiveMask {
            get { return PassiveType.Full; }
        }

        public override string RegexFormat(PassiveType type) {
            // Mirrors the keywords of Script_SkillHealBoost, with ダメージ量 in place of 回復量
            // and the value embedded.
            return "^(?=.*忍術)(?=.*ダメージ量)" + string.Format("(?=.*{0})", Fix(0));
        }

        public override void PassiveUpdate(PassiveType type, PassiveStatus passive) {
            passive.skill_dmgboost += Rate(0);
        }

        public override string DumpFormat() {
            return "忍術のダメージ量を{0}%増加させる";
        }

        public override int requiredValueCnt {
            get { return 1;
            }
        }
    }

    /// <summary>
    /// Adds Rate(0) to secret_dmgboost when the text names both 奥義 and ダメージ量.
    /// </summary>
    public class Script_SecretDmgBoost : ScriptType_Strengthen {
        public override ScriptType type {
            get { return ScriptType.SecretDmgBoost; }
        }

        public override PassiveType passiveMask {
            get { return PassiveType.Full; }
        }

        public override string RegexFormat(PassiveType type) {
            // Mirrors the keywords of Script_SecretHealBoost, with ダメージ量 in place of 回復量
            // and the value embedded.
            return "^(?=.*奥義)(?=.*ダメージ量)" + string.Format("(?=.*{0})", Fix(0));
        }

        public override void PassiveUpdate(PassiveType type, PassiveStatus passive) {
            passive.secret_dmgboost += Rate(0);
        }

        public override string DumpFormat() {
            return "奥義のダメージ量を{0}%増加させる";
        }

        public override int requiredValueCnt {
            get { return 1;
            }
        }
    }

    /// <summary>
    /// Adds Rate(0) to probBoost; the pattern checks only the 忍術, 奥義 and 成功率 keywords, with no
    /// value lookahead.
    /// </summary>
    public class Script_ProbBoost : ScriptType_Strengthen {
        public override ScriptType type {
            get { return ScriptType.ProbBoost; }
        }

        public override PassiveType passiveMask {
            get { return PassiveType.Full; }
        }

        public override string RegexFormat(PassiveType type) {
            return "^(?=.*忍術)(?=.*奥義)(?=.*成功率)";
        }

        public override void PassiveUpdate(PassiveType type, PassiveStatus passive) {
            passive.probBoost += Rate(0);
        }

        public override string DumpFormat() {
            return "忍術、奥義のデバフの成功率を{0}%追加させる";
        }

        public override int requiredValueCnt {
            get { return 1;
            }
        }
    }

    /// <summary>
    /// Same as Script_ProbBoost narrowed to 忍術, writing skill_probBoost.
    /// </summary>
    public class Script_SkillProbBoost : ScriptType_Strengthen {
        public override ScriptType type {
            get { return ScriptType.SkillProbBoost; }
        }

        public override PassiveType passiveMask {
            get { return PassiveType.Full; }
        }

        public override string RegexFormat(PassiveType type) {
            // As with the heal and damage pairs, any text that matches Script_ProbBoost also
            // satisfies this pattern.
            return "^(?=.*忍術)(?=.*成功率)";
        }

        public override void PassiveUpdate(PassiveType type, PassiveStatus passive) {
            passive.skill_probBoost += Rate(0);
        }

        public override string DumpFormat() {
            return "忍術のデバフの成功率を{0}%追加させる";
        }

        public override int requiredValueCnt {
            get { return 1;
            }
        }
    }

    /// <summary>
    /// Same as Script_ProbBoost narrowed to 奥義, writing secret_probBoost.
    /// </summary>
    public class Script_SecretProbBoost : ScriptType_Strengthen {
        public override ScriptType type {
            get { return ScriptType.SecretProbBoost; }
        }

        public override PassiveType passiveMask {
            get { return PassiveType.Full; }
        }

        public override string RegexFormat(PassiveType type) {
            return "^(?=.*奥義)(?=.*成功率)";
        }

        public override void PassiveUpdate(PassiveType type, PassiveStatus passive) {
            passive.secret_probBoost += Rate(0);
        }

        public override string DumpFormat() {
            return "奥義のデバフの成功率を{0}%追加させる";
        }

        public override int requiredValueCnt {
            get { return 1;
            }
        }
    }

}
