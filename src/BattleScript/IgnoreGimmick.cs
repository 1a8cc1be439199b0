/*
 * Turns field-effect immunity passives into bits of ability.ignoreGimmick. The base script reads
 * every value as a one-based field-effect ID and sets bit id-1, while the poison and chakra
 * subclasses each set one fixed bit and need no values. All of them OR into the mask, so several
 * scripts combine without clearing one another.
 */
using BattleCompute;
using UnityEngine;

namespace BattleScript {
    public class Script_IgnoreGimmick : ScriptType_Strengthen {
        public override ScriptType type {
            get { return ScriptType.IgnoreGimmick; }
        }

        public override PassiveType passiveMask {
            get { return PassiveType.Ability; }
        }

        public override string RegexFormat(PassiveType type) {
            return "^(?=.*フィールド効果)(?=.*無効)";
        }

        public override void AbilitySetup(AbilityBuff.Info ability) {
            for(int i=length-1;0<=i;--i) {
                int id = this.NoCheckFix(i);
                if( id <= 0 ) continue;
                // ID 1 sets bit 0 (value 1) and ID 3 sets bit 2 (value 4); IDs of zero or below
                // are skipped.
                ability.ignoreGimmick |= 1 << (id - 1);
            }
        }

        public override string DumpFormat() {
            return "ID[{0}]のフィールド効果を無効にする(複数指定可)";
        }

        public override int requiredValueCnt {
            // Needs at least one value, but takes as many as are given.
            get { return Mathf.Max(1, length); }
        }
    }

    public class Script_IgnoreGimmickPoison : Script_IgnoreGimmick {
        public override ScriptType type {
            get { return ScriptType.IgnoreGimmickPoison; }
        }

        public override string RegexFormat(PassiveType type) {
            return "^(?=.*毒)(?=.*無効)";
        }

        public override void AbilitySetup(AbilityBuff.Info ability) {
            // Bit 0, the same bit that ID 1 sets in the base class.
            ability.ignoreGimmick |= 1;
        }

        public override string DumpFormat() {
            return "毒フィールド効果を無効にする";
        }

        public override int requiredValueCnt {
            get { return 0; }
        }
    }

    public class Script_IgnoreGimmickChakraDmg : Script_IgnoreGimmick {
        public override ScriptType type {
            get { return ScriptType.IgnoreGimmickChakraDmg; }
        }

        public override string RegexFormat(PassiveType type) {
            return "^(?=.*チャクラ減少)(?=.*無効)";
        }

        public override void AbilitySetup(AbilityBuff.Info ability) {
            // Bit 1, the same bit that ID 2 sets in the base class.
            ability.ignoreGimmick |= 1 << 1;
        }

        public override string DumpFormat() {
            return "チャクラ減少フィールド効果を無効にする";
        }

        public override int requiredValueCnt {
            get { return 0; }
        }
    }
}
