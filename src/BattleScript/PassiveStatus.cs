/*
 * Collects the passive effects acting on one unit into a single mutable record that buffs write
 * into and attack code reads back. Callers clear it with ResetBuffResult, then fold in BuffStatus
 * resistances, gimmick contributions and per-buff PassiveUpdate results. Afterwards they query
 * combined values, such as the turn, damage, heal and probability boosts, for a given attack type.
 * Multiplier-style fields reset to 1 and additive ones to 0.
 */
namespace BattleScript
{
    using System.Collections.Generic;
    using CYSAREX;
    using BattleCompute;
    using BattleScript;

    public class PassiveStatus
    {
        public float[] resist;

        public float scapeGoat;

        public float attackCounterSensor;

        public float scapeGoatSensor;

        public bool protectSensor;

        public class CounterParam
        {
            public float rate;

            public float rnd;
        }

        /// <summary>
        /// Keyed by unit and emptied on every reset.
        /// </summary>
        public Dictionary<CharacterUnit, CounterParam> attackCounter = new Dictionary<CharacterUnit, CounterParam>();

        /// <summary>
        /// パッシブのみ効力のGimmickのクラス
        /// </summary>
        public class GimmickParam
        {
            /// <summary>
            /// Gimmicks collected during one pass. Refresh tells each of them the final valid flag
            /// and then empties the list.
            /// </summary>
            public List<Gimmick.IGimmick> gimmicks = new List<Gimmick.IGimmick>();

            public float scapeGoat;

            public float attrBoost;

            /// <summary>
            /// Starts true on every reset. FixGimmickResult applies scapeGoat and attrBoost only
            /// while it is still true.
            /// </summary>
            public bool valid = true;

            /// <summary>
            /// Empties the list without calling CheckGrant, unlike Refresh.
            /// </summary>
            public void Reset()
            {
                this.valid = true;
                this.scapeGoat = 0f;
                this.attrBoost = 0f;
                this.gimmicks.Clear();
            }

            public void Refresh()
            {
                // Walks the list from the end and passes the same valid value to each gimmick,
                // then clears the list so the next pass starts empty.
                for (int i = this.gimmicks.Count - 1; 0 <= i; i--)
                {
                    this.gimmicks[i].CheckGrant(this.valid);
                }
                this.gimmicks.Clear();
            }
        }

        public GimmickParam gp = new GimmickParam();

        public int atkRise;

        public float criticalRise = 1;

        public int turn;

        public int skill_turn;

        public int secret_turn;

        public float relief = 1;

        public float[] attrRelief;

        /// <summary>
        /// スピード補正
        /// </summary>
        public int speedFix;

        /// <summary>
        /// スピード変動倍率
        /// </summary>
        public float speedRate = 1;

        /// <summary>
        /// 属性補正値
        /// </summary>
        public float attrBoost = 1;

        public float dmgBoost;

        public float skill_dmgboost;

        public float secret_dmgboost;

        public float healBoost;

        public float skill_healBoost;

        public float secret_healBoost;

        public float probBoost;

        public float skill_probBoost;

        public float secret_probBoost;

        public int bad_condition_rise;

        public float critical_damage = 1;

        public List<DetailScript> atkBuffs = new List<DetailScript>();

        public List<DetailScript> chainBuffs = new List<DetailScript>();

        /// <summary>
        /// バフ計算の結果をリセット
        /// </summary>
        public void ResetBuffResult()
        {
            // resist is allocated on the first reset only, sized to BuffStatus.cachedEnumLength,
            // and reused afterwards. SetBuffResult indexes into it, so a reset must come first.
            if (this.resist == null)
            {
                this.resist = new float[BuffStatus.cachedEnumLength];
            }
            for (int i = this.resist.Length - 1; 0 <= i; i--)
            {
                this.resist[i] = 0;
            }
            this.attackCounter.Clear();
            this.scapeGoat = 0f;
            this.attackCounterSensor = 0f;
            this.scapeGoatSensor = 0f;
            this.protectSensor = false;

            this.atkRise = 0;
            this.criticalRise = 1;
            this.turn = 0;
            this.skill_turn = 0;
            this.secret_turn = 0;
            this.relief = 1;
            this.speedFix = 0;
            this.speedRate = 1;
            this.attrBoost = 1;
            this.dmgBoost = 0f;
            this.skill_dmgboost = 0f;
            this.secret_dmgboost = 0f;
            this.healBoost = 0f;
            this.skill_healBoost = 0f;
            this.secret_healBoost = 0f;
            this.probBoost = 0f;
            this.skill_probBoost = 0f;
            this.secret_probBoost = 0f;
            this.bad_condition_rise = 0;
            this.critical_damage = 1f;
            // Five slots, each reset to 1 rather than 0.
            if (this.attrRelief == null)
            {
                this.attrRelief = new float[5];
            }
            for (int i = 0; i < 5; i++)
            {
                this.attrRelief[i] = 1;
            }
            this.atkBuffs.Clear();
            this.chainBuffs.Clear();

            // gp is reset as well, so gimmicks left from a previous pass are dropped without
            // CheckGrant.
            this.gp.Reset();
        }

        public void SetBuffResult(BuffStatus buff)
        {
            // Adds to the current totals, so several BuffStatus objects can be folded in after one
            // reset.
            this.scapeGoat += buff.GetBuff(BuffType.ScapeGoat).getFloat;


            // 耐性系のみ設定
            foreach (var it in buff)
            {
                // Entries whose resist equals their own buff type carry no resistance and are
                // skipped. The others add their float to the slot they name, so values of 0.25 and
                // 0.5 for the same slot sum to 0.75.
                if (it.resist != it.buffType)
                {
                    this.resist[(int)it.resist] += it.getFloat;
                }
            }
        }

        /// <summary>
        /// ギミック効果をパッシブに反映
        /// </summary>
        public void FixGimmickResult()
        {
            // attrBoost starts at 1, so a gimmick attrBoost of 0.25 gives 1.25. An invalid gp adds
            // nothing.
            if (!gp.valid)
            {
                return;
            }
            this.scapeGoat += gp.scapeGoat;
            this.attrBoost += gp.attrBoost;
        }

        /// <summary>
        /// ターン増減量を取得
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public int GetTurnBoostValue(CharacterBase.UseAttackType type)
        {
            // The general turn plus the type-specific value; for example, turn 1 and skill_turn 2
            // give 3 for Skill. Any other attack type gets 0, without even the general part.
            switch (type)
            {
                case CharacterBase.UseAttackType.Skill: return this.turn + this.skill_turn;
                case CharacterBase.UseAttackType.Secret: return this.turn + this.secret_turn;
            }
            return 0;
        }
        /// <summary>
        /// ダメージ上限増減量を取得
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public float GetDmgBoostValue(CharacterBase.UseAttackType type)
        {
            // Same pattern as the turn: the shared boost plus the skill or secret boost, and 0 for
            // other attack types.
            switch (type)
            {
                case CharacterBase.UseAttackType.Skill: return this.dmgBoost + this.skill_dmgboost;
                case CharacterBase.UseAttackType.Secret: return this.dmgBoost + this.secret_dmgboost;
            }
            return 0;
        }
        /// <summary>
        /// 回復量増減量を取得
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public float GetHealBoostValue(CharacterBase.UseAttackType type)
        {
            // Same pattern for heal: healBoost plus the skill or secret value, and 0 otherwise.
            switch (type)
            {
                case CharacterBase.UseAttackType.Skill: return this.healBoost + this.skill_healBoost;
                case CharacterBase.UseAttackType.Secret: return this.healBoost + this.secret_healBoost;
            }
            return 0;
        }
        /// <summary>
        /// 発生確率増減量を取得
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public float GetProbBoostValue(CharacterBase.UseAttackType type)
        {
            // Same pattern for probability: probBoost plus the skill or secret value, and 0
            // otherwise.
            switch (type)
            {
                case CharacterBase.UseAttackType.Skill: return this.probBoost + this.skill_probBoost;
                case CharacterBase.UseAttackType.Secret: return this.probBoost + this.secret_probBoost;
            }
            return 0;
        }
    }
}
