/*
 * Tracks one fighter's battle buffs and debuffs. Each effect is a small nested class on TurnValue
 * or Turn, and one instance of each sits in the buffs array, with sortBuffs indexing the same
 * objects by BuffType. Rank tables, barrier amounts and turn caps are static and shared by every
 * BuffStatus, so DefaultSetting must load them from PlayerParamInfo before any rate or barrier
 * amount is read, and Free drops them. Each turn the caller runs TurnUpdate: it decrements turns,
 * clears the bind partner id once Bind has lapsed, steps the separate transformation timer and
 * then calls CleanUp. InterruptedBuff copies all of this state out and back as MileStone value,
 * turn and update triples.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using GameBattle;

namespace BattleCompute
{
    public class BuffStatus : IEnumerable<IBuff>
    {
        /// <summary>
        /// Default turn cap. gMaxBuffTurn holds it until DefaultSetting replaces it with
        /// PlayerParamInfo.maxBuffTurn.
        /// </summary>
        private const int MaxBuffTurn = 99;

        /// <summary>
        /// Rate tables, one per effect family, filled by DefaultSetting and emptied by Free. The
        /// tables built with 1.0f belong to effects whose status text is measured against 1.0,
        /// either as a difference from it or as a multiplier. The tables built with 0.0f belong to
        /// effects whose rate is shown as it is.
        /// </summary>
        private static RankRate gAtkUpRanks = new RankRate(1.0f),
                                gScapeGoatRanks = new RankRate(0.0f),
                                gAtkDownRanks = new RankRate(1.0f),
                                gSlipRanks = new RankRate(0.0f),
                                gResistRanks = new RankRate(0.0f),
                                gReliefRanks = new RankRate(0.0f),
                                gSpdUpRanks = new RankRate(1.0f),
                                gSpdDownRanks = new RankRate(1.0f),
                                gAdvUpRanks = new RankRate(1.0f),
                                gAttrKillerRanks = new RankRate(1.0f),
                                gInvertHealRanks = new RankRate(0.0f),
                                gCriticalRiseRanks = new RankRate(1.0f),
                                gCriticalDdamageRanks = new RankRate(1.0f);
        /// <summary>
        /// Turn cap passed to _Add by every Add and Boost in this file, including B_Transform's. It
        /// is read at call time, so a later DefaultSetting affects every later addition on every
        /// instance.
        /// </summary>
        private static int gMaxBuffTurn = MaxBuffTurn;
        /// <summary>
        /// Flat barrier amounts looked up by rank minus one. The field is null until DefaultSetting
        /// and again after Free. gGetBarrierRank, Buff_Barrier.limit and Buff_Barrier.Add all index
        /// it, so in those states they throw a NullReferenceException.
        /// </summary>
        private static int[] gBarrierRanks = null;
        /// <summary>
        /// Ceilings for Protect (from ProtectMaxRank) and TurnHeal (from TurnHealLimit). Both are 0
        /// until DefaultSetting has run.
        /// </summary>
        private static int gProtectLength = 0,
                           gTurnHealLimit = 0;
        /// <summary>
        /// A value of -1 means the BuffType count has not been computed yet. cachedEnumLength fills
        /// it in on first read, and DefaultSetting sets it back to -1.
        /// </summary>
        private static int _cachedEnumLength = -1;
        /// <summary>
        /// Each static rate accessor forwards the index unchanged to GetRate on its table. No range
        /// check is made here, so the valid indices are whatever RankRate accepts.
        /// </summary>
        public static float gGetAtkUpRate(int index)					{ return gAtkUpRanks.GetRate(index); }
        public static float gGetScapeGoatRate(int index)				{ return gScapeGoatRanks.GetRate(index); }
        public static float gGetAtkDownRate(int index)					{ return gAtkDownRanks.GetRate(index); }
        public static float gGetSlipRate(int index)						{ return gSlipRanks.GetRate(index); }
        public static float gGetResistRate(int index)					{ return gResistRanks.GetRate(index); }
        public static float gGetReliefRate(int index)					{ return gReliefRanks.GetRate(index); }
        public static float gGetSpeedUpRate(int index)					{ return gSpdUpRanks.GetRate(index); }
        public static float gGetSpeedDownRate(int index)				{ return gSpdDownRanks.GetRate(index); }
        public static float gGetAdvUpRate(int index)					{ return gAdvUpRanks.GetRate(index); }
        public static float gGetAttrKillerRate(int index)				{ return gAttrKillerRanks.GetRate(index); }
        public static float gGetInvertHealRate(int index)				{ return gInvertHealRanks.GetRate(index); }
        public static float gGetCriticalRiseRate(int index)             { return gCriticalRiseRanks.GetRate(index); }
        public static float gGetCriticalDamageRate(int index)           { return gCriticalDdamageRanks.GetRate(index); }
        /// <summary>
        /// Out-of-range ranks are clamped into the table rather than rejected. With three entries,
        /// index 0 or any negative index reads entry 0, index 2 reads entry 1, and index 7 reads
        /// entry 2.
        /// </summary>
        public static int gGetBarrierRank(int index)					{ return gBarrierRanks[Mathf.Clamp(index, 1, gBarrierRanks.Length) - 1]; }

        /// <summary>ミレストーン</summary>
        [System.Serializable]
        public abstract class MileStoneAccessor
        {
            /// <summary>
            /// Serializable copy of one effect's value, turn count and update flag. It holds no
            /// reference back to the effect, so a recorded MileStone keeps its numbers when the
            /// effect later changes.
            /// </summary>
            [System.Serializable]
            public class MileStone
            {
                public int value, turn;
                public bool update;

                /// <summary>
                /// Copies the three recorded properties out of an accessor. A null accessor leaves
                /// the previous numbers in place; this happens when InterruptedBuff.Record's "as
                /// MileStoneAccessor" cast yields null.
                /// </summary>
                public void Record(MileStoneAccessor msa)
                {
                    if (msa == null) return;

                    this.value = msa.recordValue;
                    this.turn = msa.recordTurn;
                    this.update = msa.recordUpdate;
                }
            }

            /// <summary>
            /// Subclasses map these three properties to their own storage. Record reads them and
            /// Reflect writes them, so a MileStone round trip restores exactly these three fields
            /// and nothing else.
            /// </summary>
            protected abstract int recordValue { get; set; }
            protected abstract int recordTurn { get; set; }
            protected abstract bool recordUpdate { get; set; }

            /// <summary>
            /// Inverse of MileStone.Record: pushes a snapshot's numbers back into this effect. A
            /// null snapshot changes nothing.
            /// </summary>
            public void Reflect(MileStone ms)
            {
                if (ms == null) return;
                
                this.recordValue = ms.value;
                this.recordTurn = ms.turn;
                this.recordUpdate = ms.update;
            }
        }

        /// <summary>バフ攻撃アップ</summary>
        private class Buff_AtkUp : TurnValue, IBuff
        {
            /// <summary>
            /// As in most effect classes here, the type is fixed per class and resist returns the
            /// class's own type. Only the resistance classes point resist at a different type.
            /// </summary>
            public BuffType buffType { get { return BuffType.AtkUp; } }
            public BuffType resist { get { return buffType; } }
            public string icon { get { return "06_Icon_up"; } }
            public string effect { get { return "sys_0042_kougeki_up"; } }
            /// <summary>
            /// When false, TurnUpdate decrements this effect every turn, even after TimerBuffStart
            /// has been called.
            /// </summary>
            public bool isTimer { get { return false; } }
            /// <summary>
            /// isFine sorts effects into two groups. When true, BuffReset clears the effect and
            /// isBuff counts it; when false, it falls under DebuffReset and isDebuff.
            /// </summary>
            public bool isFine { get { return true; } }
            public bool isAppend { get { return true; } }
            public BossBoost.ImmuneType immune { get { return BossBoost.ImmuneType.DownAtk; } }
            public bool bossValid { get { return true; } }
            public string label { get { return GameUtility.AtkUpLabel; } }
            /// <summary>
            /// getFloat is a multiplier where 1.0 means no change, so the text shows only the
            /// excess. A factor of 1.3 passes 0.3 to PerToInt.
            /// </summary>
            public string statusText { get { return string.Format("{0} {1}％", this.label, PerToInt(this.getFloat - 1.0f)); } }
            public float getFloat { get { return gAtkUpRanks.GetInc(this); } }
            /// <summary>
            /// The rank ceiling is the number of entries loaded into gAtkUpRanks, so it follows
            /// whatever DefaultSetting last supplied.
            /// </summary>
            public int limit { get { return gAtkUpRanks.size; } }
            /// <summary>
            /// Hands value, turn, the table size as limit and the shared turn cap to _Add. Every
            /// table-backed TurnValue effect below uses this same shape.
            /// </summary>
            public bool Add(int value, int turn) { return _Add(value, turn, this.limit, BuffStatus.gMaxBuffTurn); }
        }

        /// <summary>バフ防御アップ</summary>
        private class Buff_Protect : TurnValue, IBuff
        {
            /// <summary>
            /// Protect stores a plain count rather than a table-backed rate. Both getFloat and
            /// statusText show getValue directly.
            /// </summary>
            public BuffType buffType { get { return BuffType.Protect; } }
            public BuffType resist { get { return buffType; } }
            public string icon { get { return "06_Icon_counter"; } }
            public string effect { get { return "sys_0043_bunshin"; } }
            public bool isTimer { get { return false; } }
            public bool isFine { get { return true; } }
            public bool isAppend { get { return true; } }
            public BossBoost.ImmuneType immune { get { return BossBoost.ImmuneType.DownAtk; } }
            public bool bossValid { get { return true; } }
            public string label { get { return GameUtility.ProtectLabel; } }
            public string statusText { get { return string.Format("{0} {1}", this.label, this.getValue); } }
            public float getFloat { get { return this.getValue; } }
            /// <summary>
            /// The ceiling comes from PlayerParamInfo.ProtectMaxRank through gProtectLength, not
            /// from a rank table.
            /// </summary>
            public int limit { get { return gProtectLength; } }
            public bool Add(int value, int turn) { return _Add(value, turn, this.limit, BuffStatus.gMaxBuffTurn); }
        }

        /// <summary>バフバリア</summary>
        private class Buff_Barrier : TurnValue, IBuff
        {
            /// <summary>
            /// Barrier holds an absolute amount, not a rank. Add turns a rank into an amount
            /// through gBarrierRanks and sums it into val.
            /// </summary>
            public BuffType buffType { get { return BuffType.Barrier; } }
            public BuffType resist { get { return buffType; } }
            public string icon { get { return "06_Icon_damagecut"; } }
            public string effect { get { return "sys_0044_baria"; } }
            public bool isTimer { get { return false; } }
            public bool isFine { get { return true; } }
            public bool isAppend { get { return true; } }
            public BossBoost.ImmuneType immune { get { return BossBoost.ImmuneType.DownAtk; } }
            public bool bossValid { get { return true; } }
            public string label { get { return GameUtility.BarrierLabel; } }
            public string statusText { get { return string.Format("{0} {1}", this.label, this.getValue); } }
            /// <summary>
            /// Returns the stored amount unchanged, so callers reading getInt get the barrier
            /// amount itself.
            /// </summary>
            public override int getInt { get { return this.getValue; } }
            public float getFloat { get { return this.getValue; } }
            /// <summary>
            /// The cap is whatever the last entry of gBarrierRanks holds, so the order of the
            /// loaded table decides the maximum barrier.
            /// </summary>
            public int limit { get { return gBarrierRanks[gBarrierRanks.Length - 1]; } }
            /// <summary>
            /// The val parameter is a rank, not an amount. It is converted through gBarrierRanks
            /// and added to the stored amount, capped at limit.
            /// </summary>
            public bool Add(int val, int turn)
            {
                // Passes zero for value and limit, so _Add receives only the turn and the cap. The
                // amount is applied in the step below.
                _Add(0, turn, 0, BuffStatus.gMaxBuffTurn);

                // A rank of 0 or less adds nothing, and the result is then just the update flag
                // that _Add left.
                if (0 < val)
                    this.update |= (this.val != (this.val = Mathf.Min((this.val + gBarrierRanks[Mathf.Clamp(val, 1, gBarrierRanks.Length) - 1]), this.limit)));

                return this.update;
            }
            /// <summary>
            /// Applies value and turn through the regular _Add path, capped by limit. It reports
            /// the update flag that call produced but leaves the flag as it was before.
            /// </summary>
            public bool Boost(int value, int turn)
            {
                // A non-positive value or turn is rejected before any state changes.
                if (value <= 0 || turn <= 0) return false;

                // The update flag is saved, used as this call's result, then restored. A boost
                // therefore never changes the update flag that TurnUpdate and
                // isViewBindTimer-style checks read.
                bool bkup = this.update;
                this._Add(value, turn, this.limit, BuffStatus.gMaxBuffTurn);
                bool buff = this.update;
                this.update = bkup;

                return buff;
            }
        }

        /// <summary>デバフ攻撃ダウン</summary>
        private class Buff_AtkDown : TurnValue, IBuff
        {
            public BuffType buffType { get { return BuffType.AtkDown; } }
            public BuffType resist { get { return buffType; } }
            public string icon { get { return "06_Icon_down"; } }
            public string effect { get { return "sys_0045_kougeki_down"; } }
            public bool isTimer { get { return false; } }
            public bool isFine { get { return false; } }
            public bool isAppend { get { return true; } }
            public BossBoost.ImmuneType immune { get { return BossBoost.ImmuneType.DownAtk; } }
            public bool bossValid { get { return true; } }
            public string label { get { return GameUtility.AtkDownLabel; } }
            /// <summary>
            /// The text shows 1 minus the GetDec result. A factor of 0.8 passes 0.2 to PerToInt.
            /// </summary>
            public string statusText { get { return string.Format("{0} {1}％", this.label, PerToInt(1.0f - this.getFloat)); } }
            public float getFloat { get { return gAtkDownRanks.GetDec(this); } }
            public int limit { get { return gAtkDownRanks.size; } }
            public bool Add(int value, int turn) { return _Add(value, turn, this.limit, BuffStatus.gMaxBuffTurn); }
        }

        /// <summary>デバフスリップ</summary>
        private class Buff_Slip : TurnValue, IBuff
        {
            public BuffType buffType { get { return BuffType.Slip; } }
            public BuffType resist { get { return buffType; } }
            public string icon { get { return "06_Icon_damage"; } }
            public string effect { get { return "sys_0046_doku"; } }
            public bool isTimer { get { return false; } }
            public bool isFine { get { return false; } }
            public bool isAppend { get { return true; } }
            public BossBoost.ImmuneType immune { get { return BossBoost.ImmuneType.SlipDamage; } }
            public bool bossValid { get { return true; } }
            public string label { get { return GameUtility.SlipLabel; } }
            /// <summary>
            /// Slip's rate is shown as the raw table value. Its table starts at 0.0f, unlike AtkUp,
            /// which subtracts 1.
            /// </summary>
            public string statusText { get { return string.Format("{0} {1}％", this.label, PerToInt(this.getFloat)); } }
            public float getFloat { get { return gSlipRanks.GetInc(this); } }
            public int limit { get { return gSlipRanks.size; } }
            public bool Add(int value, int turn) { return _Add(value, turn, this.limit, BuffStatus.gMaxBuffTurn); }
        }

        /// <summary>デバフ回復不能</summary>
        private class Buff_HealBind : Turn, IBuff
        {
            /// <summary>
            /// Turn-only effects like this have no strength. Add ignores value and sends only turn
            /// and the cap to the two-argument _Add, and limit is 0.
            /// </summary>
            public BuffType buffType { get { return BuffType.HealBind; } }
            public BuffType resist { get { return buffType; } }
            public string icon { get { return "06_Icon_kaihukuhunou"; } }
            public string effect { get { return "sys_0047_noroi"; } }
            public bool isTimer { get { return false; } }
            public bool isFine { get { return false; } }
            public bool isAppend { get { return true; } }
            public BossBoost.ImmuneType immune { get { return BossBoost.ImmuneType.NotHealHp; } }
            public bool bossValid { get { return true; } }
            public string label { get { return GameUtility.HealBindLabel; } }
            public string statusText { get { return this.label; } }
            public int limit { get { return 0; } }
            public bool Add(int value, int turn) { return _Add(turn, BuffStatus.gMaxBuffTurn); }
        }

        /// <summary>デバフ行動不能</summary>
        private class Buff_Bind : Turn, IBuff
        {
            /// <summary>
            /// This is the entry cached as bind in the constructor. Its activity drives isBind and
            /// isNormalAttack and decides whether TurnUpdate keeps sharedId.
            /// </summary>
            public BuffType buffType { get { return BuffType.Bind; } }
            public BuffType resist { get { return buffType; } }
            public string icon { get { return "06_Icon_koudouhunou"; } }
            public string effect { get { return "sys_0048_genjyutu"; } }
            /// <summary>
            /// Bind is one of the timer effects. Once TimerBuffStart has been called, TurnUpdate
            /// stops decrementing it.
            /// </summary>
            public bool isTimer { get { return true; } }
            public bool isFine { get { return false; } }
            /// <summary>
            /// Bind is the only class in this file whose isAppend is false.
            /// </summary>
            public bool isAppend { get { return false; } }
            public BossBoost.ImmuneType immune { get { return BossBoost.ImmuneType.NotAction; } }
            public bool bossValid { get { return true; } }
            public string label { get { return GameUtility.BindLabel; } }
            public string statusText { get { return this.label; } }
            public int limit { get { return 0; } }
            public bool Add(int value, int turn) { return _Add(turn, BuffStatus.gMaxBuffTurn); }
        }

        /// <summary>デバフ忍術封印</summary>
        private class Buff_SkillBind : Turn, IBuff
        {
            public BuffType buffType { get { return BuffType.SkillBind; } }
            public BuffType resist { get { return buffType; } }
            public string icon { get { return "06_Icon_ninjutsuhunou"; } }
            public string effect { get { return "sys_0050_jyutu_fuin"; } }
            public bool isTimer { get { return true; } }
            public bool isFine { get { return false; } }
            public bool isAppend { get { return true; } }
            public BossBoost.ImmuneType immune { get { return BossBoost.ImmuneType.NotSkill; } }
            /// <summary>
            /// SkillBind is the only class in this file whose bossValid is false.
            /// </summary>
            public bool bossValid { get { return false;  } }
            public string label { get { return GameUtility.SkillBindLabel; } }
            public string statusText { get { return this.label; } }
            public int limit { get { return 0; } }
            public bool Add(int value, int turn) { return _Add(turn, BuffStatus.gMaxBuffTurn); }
        }

        /// <summary>デバフ交代封印</summary>
        private class Buff_ChangeBind : Turn, IBuff
        {
            public BuffType buffType { get { return BuffType.ChangeBind; } }
            public BuffType resist { get { return buffType; } }
            public string icon { get { return "06_Icon_koutaihunou"; } }
            public string effect { get { return "sys_0051_koutai_fuin"; } }
            public bool isTimer { get { return false; } }
            public bool isFine { get { return false; } }
            public bool isAppend { get { return true; } }
            public BossBoost.ImmuneType immune { get { return BossBoost.ImmuneType.NotChange; } }
            public bool bossValid { get { return true; } }
            public string label { get { return GameUtility.ChangeBindLabel; } }
            public string statusText { get { return this.label; } }
            public int limit { get { return 0; } }
            public bool Add(int value, int turn) { return _Add(turn, BuffStatus.gMaxBuffTurn); }
        }

        /// <summary>デバフ封印妨害</summary>
        private class Buff_ChakraBind : Turn, IBuff
        {
            public BuffType buffType { get { return BuffType.ChakraBind; } }
            public BuffType resist { get { return buffType; } }
            public string icon { get { return "06_Icon_tyakurahunou"; } }
            public string effect { get { return "sys_0052_keiro_mahi"; } }
            public bool isTimer { get { return false; } }
            public bool isFine { get { return false; } }
            public bool isAppend { get { return true; } }
            public BossBoost.ImmuneType immune { get { return BossBoost.ImmuneType.NotHealChakra; } }
            public bool bossValid { get { return true; } }
            public string label { get { return GameUtility.ChakraBindLabel; } }
            public string statusText { get { return this.label; } }
            public int limit { get { return 0; } }
            public bool Add(int value, int turn) { return _Add(turn, BuffStatus.gMaxBuffTurn); }
        }

        /// <summary>バフ身代わり</summary>
        private class Buff_ScapeGoat : TurnValue, IBuff
        {
            /// <summary>
            /// ScapeGoat's table starts at 0.0f, and its rate is shown as it is, without
            /// subtracting 1.
            /// </summary>
            public BuffType buffType { get { return BuffType.ScapeGoat; } }
            public BuffType resist { get { return buffType; } }
            public string icon { get { return "06_Icon_scapegoat"; } }
            public string effect { get { return "sys_0053_kawarimi"; } }
            public bool isTimer { get { return false; } }
            public bool isFine { get { return true; } }
            public bool isAppend { get { return true; } }
            public BossBoost.ImmuneType immune { get { return BossBoost.ImmuneType.DownAtk; } }
            public bool bossValid { get { return true; } }
            public string label { get { return GameUtility.ScapeGoatLabel; } }
            public string statusText { get { return string.Format("{0} {1}％", this.label, PerToInt(this.getFloat)); } }
            public float getFloat { get { return gScapeGoatRanks.GetInc(this); } }
            public int limit { get { return gScapeGoatRanks.size; } }
            public bool Add(int value, int turn) { return _Add(value, turn, this.limit, BuffStatus.gMaxBuffTurn); }
        }

        /// <summary>耐性抽象</summary>
        private abstract class Buff_Resist : TurnValue, IBuff
        {
            /// <summary>
            /// Subclasses supply only their type, the debuff they target, icon, effect and label.
            /// Strength, display and the add path are shared here.
            /// </summary>
            public abstract BuffType buffType { get; }
            /// <summary>
            /// For a resistance, resist names the debuff it targets. For example, Buff_ResAtkDown
            /// has buffType ResAtkDown but resist AtkDown.
            /// </summary>
            public abstract BuffType resist { get; }
            public abstract string icon { get; }
            public abstract string effect { get; }
            public abstract string label { get; }

            public bool isTimer { get { return false; } }
            public bool isFine { get { return true; } }
            public bool isAppend { get { return true; } }
            public BossBoost.ImmuneType immune { get { return BossBoost.ImmuneType.DownAtk; } }
            public bool bossValid { get { return true; } }
            public string statusText { get { return string.Format("{0} {1}％", this.label, PerToInt(this.getFloat)); } }
            /// <summary>
            /// All resistances read one shared table, gResistRanks, so only their stored rank sets
            /// them apart.
            /// </summary>
            public float getFloat { get { return gResistRanks.GetInc(this); } }
            public int limit { get { return gResistRanks.size; } }
            public bool Add(int value, int turn) { return _Add(value, turn, this.limit, BuffStatus.gMaxBuffTurn); }
        }

        /// <summary>耐性攻撃ダウン</summary>
        private class Buff_ResAtkDown : Buff_Resist
        {
            public override BuffType buffType { get { return BuffType.ResAtkDown; } }
            public override BuffType resist { get { return BuffType.AtkDown; } }
            public override string icon { get { return "06_Icon_taisei_down"; } }
            public override string effect { get { return "sys_0058_kougeki_taisei"; } }
            public override string label { get { return GameUtility.ResAtkDownLabel; } }
        }

        /// <summary>耐性スリップ</summary>
        private class Buff_ResSlip : Buff_Resist
        {
            public override BuffType buffType { get { return BuffType.ResSlip; } }
            public override BuffType resist { get { return BuffType.Slip; } }
            public override string icon { get { return "06_Icon_taisei_damage"; } }
            public override string effect { get { return "sys_0060_slip_taisei"; } }
            public override string label { get { return GameUtility.ResSlipLabel; } }
        }

        /// <summary>耐性回復不能</summary>
        private class Buff_ResHealBind : Buff_Resist
        {
            public override BuffType buffType { get { return BuffType.ResHealBind; } }
            public override BuffType resist { get { return BuffType.HealBind; } }
            public override string icon { get { return "06_Icon_taisei_kaihukuhunou"; } }
            public override string effect { get { return "sys_0057_tairyoku_taisei"; } }
            public override string label { get { return GameUtility.ResHealBindLabel; } }
        }

        /// <summary>耐性行動不能</summary>
        private class Buff_ResBind : Buff_Resist
        {
            public override BuffType buffType { get { return BuffType.ResBind; } }
            public override BuffType resist { get { return BuffType.Bind; } }
            public override string icon { get { return "06_Icon_taisei_koudouhunou"; } }
            public override string effect { get { return "sys_0055_koudou_taisei"; } }
            public override string label { get { return GameUtility.ResBindLabel; } }
        }

        /// <summary>耐性忍術封印</summary>
        private class Buff_ResSkillBind : Buff_Resist
		{
			public override BuffType buffType { get { return BuffType.ResSkillBind; } }
			public override BuffType resist { get { return BuffType.SkillBind; } }
			public override string icon { get { return "06_Icon_taisei_ninjutsuhunou"; } }
			public override string effect { get { return "sys_0054_jyutu_taisei"; } }
			public override string label { get { return GameUtility.ResSkillBindLabel; } }
		}

		/// <summary>耐性交代封印</summary>
		private class Buff_ResChangeBind : Buff_Resist
		{
			public override BuffType buffType { get { return BuffType.ResChangeBind; } }
			public override BuffType resist { get { return BuffType.ChangeBind; } }
			public override string icon { get { return "06_Icon_taisei_koutaihunou"; } }
			public override string effect { get { return "sys_0056_koutai_taisei"; } }
			public override string label { get { return GameUtility.ResChangeBindLabel; } }
		}

        /// <summary>耐性封印妨害</summary>
        private class Buff_ResChakraBind : Buff_Resist
		{
			public override BuffType buffType { get { return BuffType.ResChakraBind; } }
			public override BuffType resist { get { return BuffType.ChakraBind; } }
			public override string icon { get { return "06_Icon_taisei_tyakurahunou"; } }
			public override string effect { get { return "sys_0059_keiro_taisei"; } }
			public override string label { get { return GameUtility.ResChakraBindLabel; } }
		}

        /// <summary>耐性スピードダウン</summary>
        private class Buff_ResSpeedDown : Buff_Resist
        {
            public override BuffType buffType { get { return BuffType.ResSpeedDown; } }
            public override BuffType resist { get { return BuffType.SpeedDown; } }
            public override string icon { get { return "06_Icon_taisei_agility_down"; } }
            public override string effect { get { return "sys_0150_decelerator_taisei"; } }
            public override string label { get { return GameUtility.ResSpeedDownLabel; } }
        }

        /// <summary>反転回復状態耐性</summary>
        private class Buff_ResInvertHeal : Buff_Resist
        {
            public override BuffType buffType { get { return BuffType.ResInvertHeal; } }
            public override BuffType resist { get { return BuffType.InvertHeal; } }
            public override string icon { get { return "06_Icon_taisei_invert_heal"; } }
            public override string effect { get { return "sys_0152_undead_taisei"; } }
            public override string label { get { return GameUtility.ResInvertHealLabel; } }
        }

        /// <summary>耐性攻撃制限</summary>
        private class Buff_ResRestrictAttack : Buff_Resist
        {
            public override BuffType buffType { get { return BuffType.ResRestrictAttack; } }
            public override BuffType resist { get { return BuffType.RestrictAttack; } }
            public override string icon { get { return "06_Icon_taisei_restrict_attack"; } }
            public override string effect { get { return "sys_0154_restrict_attack_taisei"; } }
            public override string label { get { return GameUtility.ResRestrictAttackLabel; } }
        }

        /// <summary>耐性影響範囲制限</summary>
        private class Buff_ResRestrictArea : Buff_Resist
        {
            public override BuffType buffType { get { return BuffType.ResRestrictArea; } }
            public override BuffType resist { get { return BuffType.RestrictArea; } }
            public override string icon { get { return "06_Icon_taisei_restrict_area"; } }
            public override string effect { get { return "sys_0156_restrict_area_taisei"; } }
            public override string label { get { return GameUtility.ResRestrictAttackLabel; } }
        }


        /// <summary>状態範囲変更</summary>
        private class Buff_CircleChange : TurnValue, IBuff
        {
            /// <summary>
            /// CircleChange stores an area id, not a strength. The id is turned into display text
            /// through GetCircleText.
            /// </summary>
            public BuffType buffType { get { return BuffType.CircleChange; } }
            public BuffType resist { get { return buffType; } }
            public string icon { get { return "06_Icon_range_expansion"; } }
            public string effect { get { return "sys_0061_rangebig"; } }
            public bool isTimer { get { return false; } }
            public bool isFine { get { return true; } }
            public bool isAppend { get { return true; } }
            public BossBoost.ImmuneType immune { get { return BossBoost.ImmuneType.DownAtk; } }
            public bool bossValid { get { return true; } }
            public string label { get { return GameUtility.CircleChangeLabel; } }
            /// <summary>
            /// While inactive, only the label is shown with an empty suffix. While active, the
            /// stored id is looked up in ExternalData.
            /// </summary>
            public string statusText { get { return string.Format("{0} {1}", this.label, !isActive ? string.Empty : GetCircleText(this.val)); } }
            public float getFloat { get { return this.getValue; } }
            public override int getInt { get { return this.getValue; } }
            public int limit { get { return 99999; } }
            /// <summary>
            /// The id is written straight into val, replacing any earlier one. _Add gets zero for
            /// value and limit, so only the turn and the cap reach it.
            /// </summary>
            public bool Add(int value, int turn) { val = value; return _Add(0, turn, 0, BuffStatus.gMaxBuffTurn); }
        }

        /// <summary>バフスピードアップ</summary>
        private class Buff_SpeedUp : TurnValue, IBuff
        {
            public BuffType buffType { get { return BuffType.SpeedUp; } }
            public BuffType resist { get { return buffType; } }
            public string icon { get { return "06_Icon_agility_up"; } }
            public string effect { get { return "sys_0062_acceralator"; } }
            /// <summary>
            /// SpeedUp is a timer effect and is skipped by TurnUpdate after TimerBuffStart.
            /// </summary>
            public bool isTimer { get { return true; } }
            public bool isFine { get { return true; } }
            public bool isAppend { get { return true; } }
            public BossBoost.ImmuneType immune { get { return BossBoost.ImmuneType.DownAtk; } }
            public bool bossValid { get { return true; } }
            public string label { get { return GameUtility.SpeedUpLabel; } }
            public string statusText { get { return string.Format("{0} {1}％", this.label, PerToInt(this.getFloat - 1.0f)); } }
            public float getFloat { get { return gSpdUpRanks.GetInc(this); } }
            public int limit { get { return gSpdUpRanks.size; } }
            public bool Add(int value, int turn) { return _Add(value, turn, this.limit, BuffStatus.gMaxBuffTurn); }
        }

        /// <summary>デバフスピードダウン</summary>
        private class Buff_SpeedDown : TurnValue, IBuff
        {
            public BuffType buffType { get { return BuffType.SpeedDown; } }
            public BuffType resist { get { return buffType; } }
            public string icon { get { return "06_Icon_agility_down"; } }
            public string effect { get { return "sys_0063_decelerator"; } }
            public bool isTimer { get { return true; } }
            public bool isFine { get { return false; } }
            public bool isAppend { get { return true; } }
            public BossBoost.ImmuneType immune { get { return BossBoost.ImmuneType.Decelerator; } }
            public bool bossValid { get { return true; } }
            public string label { get { return GameUtility.SpeedDownLabel; } }
            public string statusText { get { return string.Format("{0} {1}％", this.label, PerToInt(1.0f - this.getFloat)); } }
            public float getFloat { get { return gSpdDownRanks.GetDec(this); } }
            public int limit { get { return gSpdDownRanks.size; } }
            public bool Add(int value, int turn) { return _Add(value, turn, this.limit, BuffStatus.gMaxBuffTurn); }
        }

        /// <summary>バフ毎ターン回復</summary>
        private class Buff_TurnHeal : TurnValue, IBuff
        {
            /// <summary>
            /// TurnHeal stores a flat amount and shows it directly. Its ceiling is gTurnHealLimit,
            /// loaded from PlayerParamInfo.TurnHealLimit.
            /// </summary>
            public BuffType buffType { get { return BuffType.TurnHeal; } }
            public BuffType resist { get { return buffType; } }
            public string icon { get { return "06_Icon_recovery"; } }
            public string effect { get { return "sys_0064_recovery"; } }
            public bool isTimer { get { return false; } }
            public bool isFine { get { return true; } }
            public bool isAppend { get { return true; } }
            public BossBoost.ImmuneType immune { get { return BossBoost.ImmuneType.DownAtk; } }
            public bool bossValid { get { return true; } }
            public string label { get { return GameUtility.TurnHealLabel; } }
            public string statusText { get { return string.Format("{0} {1}", this.label, this.getValue); } }
            public float getFloat { get { return this.getValue; } }
            public override int getInt { get { return this.getValue; } }
            public int limit { get { return gTurnHealLimit; } }
            public bool Add(int value, int turn) { return _Add(value, turn, this.limit, BuffStatus.gMaxBuffTurn); }
        }

        /// <summary>通常攻撃無効</summary>
        private class Buff_InvalidateAtk : Turn, IBuff
        {
            /// <summary>
            /// A turn-only effect flagged as a buff (isFine true). BuffReset clears it, and isBuff
            /// counts it while it is active.
            /// </summary>
            public BuffType buffType { get { return BuffType.InvalidateAtk; } }
            public BuffType resist { get { return buffType; } }
            public string icon { get { return "06_Icon_invalidate_attack"; } }
            public string effect { get { return "sys_0065_invalidate_attack"; } }
            public bool isTimer { get { return false; } }
            public bool isFine { get { return true; } }
            public bool isAppend { get { return true; } }
            public BossBoost.ImmuneType immune { get { return BossBoost.ImmuneType.DownAtk; } }
            public bool bossValid { get { return true; } }
            public string label { get { return GameUtility.InvalidateAtkLabel; } }
            public string statusText { get { return this.label; } }
            public int limit { get { return 0; } }
            public bool Add(int value, int turn) { return _Add(turn, BuffStatus.gMaxBuffTurn); }
        }

        /// <summary>忍法無効</summary>
        private class Buff_InvalidateSklScrt : Turn, IBuff
        {
            public BuffType buffType { get { return BuffType.InvalidateSklScrt; } }
            public BuffType resist { get { return buffType; } }
            public string icon { get { return "06_Icon_invalidate_skill"; } }
            public string effect { get { return "sys_0066_invalidate_skill"; } }
            public bool isTimer { get { return false; } }
            public bool isFine { get { return true; } }
            public bool isAppend { get { return true; } }
            public BossBoost.ImmuneType immune { get { return BossBoost.ImmuneType.DownAtk; } }
            public bool bossValid { get { return true; } }
            public string label { get { return GameUtility.InvalidateSklScrtLabel; } }
            public string statusText { get { return this.label; } }
            public int limit { get { return 0; } }
            public bool Add(int value, int turn) { return _Add(turn, BuffStatus.gMaxBuffTurn); }
        }

        /// <summary>バフリリーフ状態</summary>
        private class Buff_Relief : TurnValue, IBuff
        {
            public BuffType buffType { get { return BuffType.Relief; } }
            public BuffType resist { get { return buffType; } }
            public string icon { get { return "06_Icon_relief"; } }
            public string effect { get { return "sys_0067_relief"; } }
            /// <summary>
            /// Relief is a timer effect; after TimerBuffStart, TurnUpdate no longer decrements it.
            /// </summary>
            public bool isTimer { get { return true; } }
            public bool isFine { get { return true; } }
            public bool isAppend { get { return true; } }
            public BossBoost.ImmuneType immune { get { return BossBoost.ImmuneType.DownAtk; } }
            public bool bossValid { get { return true; } }
            public string label { get { return GameUtility.ReliefLabel; } }
            public string statusText { get { return string.Format("{0} {1}％", this.label, PerToInt(this.getFloat)); } }
            public float getFloat { get { return gReliefRanks.GetInc(this); } }
            public int limit { get { return gReliefRanks.size; } }
            public bool Add(int value, int turn) { return _Add(value, turn, this.limit, BuffStatus.gMaxBuffTurn); }
        }

        /// <summary>バフ属性有利ダメージブースト</summary>
        private class Buff_AdvantageUp : TurnValue, IBuff
        {
            public BuffType buffType { get { return BuffType.AdvantageUp; } }
            public BuffType resist { get { return buffType; } }
            public string icon { get { return "06_Icon_cause_boosts_damage_elemental_properly"; } }
            public string effect { get { return "sys_0143_yuuri_zokusei_up"; } }
            public bool isTimer { get { return false; } }
            public bool isFine { get { return true; } }
            public bool isAppend { get { return true; } }
            public BossBoost.ImmuneType immune { get { return BossBoost.ImmuneType.DownAtk; } }
            public bool bossValid { get { return true; } }
            public string label { get { return GameUtility.AdvantageUpLabel; } }
            public string statusText { get { return string.Format("{0} {1}％", this.label, PerToInt(this.getFloat - 1.0f)); } }
            public float getFloat { get { return gAdvUpRanks.GetInc(this); } }
            public int limit { get { return gAdvUpRanks.size; } }
            public bool Add(int value, int turn) { return _Add(value, turn, this.limit, BuffStatus.gMaxBuffTurn); }
        }

        /// <summary>デバフ属性不利ダメージブースト</summary>
        private class Buff_DisadvantageUp : TurnValue, IBuff
        {
            public BuffType buffType { get { return BuffType.DisadvantageUp; } }
            public BuffType resist { get { return buffType; } }
            public string icon { get { return "06_Icon_suffer_boosts_damage_elemental_disadvantage"; } }
            public string effect { get { return "sys_0144_huri_zokusei_up"; } }
            public bool isTimer { get { return false; } }
            /// <summary>
            /// Counted as a debuff (isFine false), although its text and getFloat follow the same
            /// multiplier form as AdvantageUp.
            /// </summary>
            public bool isFine { get { return false; } }
            public bool isAppend { get { return true; } }
            public BossBoost.ImmuneType immune { get { return BossBoost.ImmuneType.Disadvantage; } }
            public bool bossValid { get { return true; } }
            public string label { get { return GameUtility.DisadvantageUpLabel; } }
            public string statusText { get { return string.Format("{0} {1}％", this.label, PerToInt(this.getFloat - 1.0f)); } }
            public float getFloat { get { return gAdvUpRanks.GetInc(this); } }
            public int limit { get { return gAdvUpRanks.size; } }
            public bool Add(int value, int turn) { return _Add(value, turn, this.limit, BuffStatus.gMaxBuffTurn); }
        }

        /// <summary>属性キラー状態</summary>
        private abstract class Buff_AttrKiller : TurnValue
        {
            /// <summary>
            /// Base for the five attribute-killer classes. It supplies most IBuff members, and each
            /// subclass adds IBuff, its icon and its effect. GetAttrKiller maps attributes 1 to 5
            /// onto AttrKiller1 to AttrKiller5.
            /// </summary>
            public BuffType resist { get { return buffType; } }
            public bool isTimer { get { return false; } }
            public bool isFine { get { return true; } }
            public bool isAppend { get { return true; } }
            public BossBoost.ImmuneType immune { get { return BossBoost.ImmuneType.DownAtk; } }
            public bool bossValid { get { return true;  } }
            public string statusText { get { return string.Format("{0} {1}％", this.label, PerToInt(this.getFloat - 1.0f)); } }
            public float getFloat { get { return gAttrKillerRanks.GetInc(this); } }
            public int limit { get { return gAttrKillerRanks.size; } }
            public bool Add(int value, int turn) { return _Add(value, turn, this.limit, BuffStatus.gMaxBuffTurn); }

            public abstract BuffType buffType { get; }
            public abstract string label { get; }
        }

        /// <summary>属性キラー状態・ハートキラー</summary>
        private class Buff_AttrKiller1 : Buff_AttrKiller, IBuff
        {
            public override BuffType buffType { get { return BuffType.AttrKiller1; } }
            public string icon { get { return "06_Icon_heart_elemental_killer"; } }
            public string effect { get { return "sys_0145_heart_killer"; } }
            public override string label { get { return GameUtility.AttrKiller1Label; } }
        }

        /// <summary>属性キラー状態・スキルキラー</summary>
        private class Buff_AttrKiller2 : Buff_AttrKiller, IBuff
        {
            public override BuffType buffType { get { return BuffType.AttrKiller2; } }
            public string icon { get { return "06_Icon_skill_elemental_killer"; } }
            public string effect { get { return "sys_0146_skill_killer"; } }
            public override string label { get { return GameUtility.AttrKiller2Label; } }
        }

        /// <summary>属性キラー状態・ボディキラー</summary>
        private class Buff_AttrKiller3 : Buff_AttrKiller, IBuff
        {
            public override BuffType buffType { get { return BuffType.AttrKiller3; } }
            public string icon { get { return "06_Icon_body_elemental_killer"; } }
            public string effect { get { return "sys_0147_skill_killer"; } }
            public override string label { get { return GameUtility.AttrKiller3Label; } }
        }

        /// <summary>属性キラー状態・ブレイブキラー</summary>
        private class Buff_AttrKiller4 : Buff_AttrKiller, IBuff
        {
            public override BuffType buffType { get { return BuffType.AttrKiller4; } }
            public string icon { get { return "06_Icon_bravery_elemental_killer"; } }
            public string effect { get { return "sys_0148_bravery_killer"; } }
            public override string label { get { return GameUtility.AttrKiller4Label; } }
        }

        /// <summary>属性キラー状態・ワイズキラー</summary>
        private class Buff_AttrKiller5 : Buff_AttrKiller, IBuff
        {
            public override BuffType buffType { get { return BuffType.AttrKiller5; } }
            public string icon { get { return "06_Icon_wisdom_elemental_killer"; } }
            public string effect { get { return "sys_0149_wisdom_killer"; } }
            public override string label { get { return GameUtility.AttrKiller5Label; } }
        }

        /// <summary>属性変更状態</summary>
        private class Buff_ChangeAttribute : TurnValue, IBuff
        {
            /// <summary>
            /// Backing field for expand. It is read and written only through the expand property.
            /// </summary>
            private bool ex = false;
            public BuffType buffType { get { return BuffType.ChangeAttribute; } }
            public BuffType resist { get { return buffType; } }
            public string icon { get { return "06_Icon_switching_elemental"; } }
            public string effect { get { return "sys_0141_zokusei_change"; } }
            public bool isTimer { get { return false; } }
            public bool isFine { get { return true; } }
            public bool isAppend { get { return true; } }
            public BossBoost.ImmuneType immune { get { return BossBoost.ImmuneType.Disadvantage; } }
            public bool bossValid { get { return true; } }

            /// <summary>
            /// Setting expand to true while the effect is active re-rolls the stored attribute.
            /// Setting it to false, or setting it while inactive, only stores the flag.
            /// </summary>
            public override bool expand
            {
                get { return this.ex; }
                // The new attribute is one more than RandomRange(0, 5), and the roll happens
                // before ex is stored.
                set { if (value && this.isActive) this.val = GameManager.instance.RandomRange(0, 5) + 1; this.ex = value; }
            }

            public string label { get { return GameUtility.ChangeAttributeLabel; } }
            public string statusText { get { return string.Format("{0} {1}", this.label, GameUtility.GetAttributeLabel(this.getInt)); } }
            public float getFloat { get { return this.getValue; } }
            /// <summary>
            /// Reports 0 while inactive, so statusText and callers see no attribute once the effect
            /// lapses, even though val still holds the last one.
            /// </summary>
            public override int getInt { get { return !isActive ? 0 : this.getValue; } }
            public int limit { get { return 5; } }
            /// <summary>
            /// The result is true when value is 0 or differs from the stored attribute, or when
            /// _Add reports a change. Example: stored 3 with Add(3, t) depends on _Add alone, while
            /// Add(4, t) returns true.
            /// </summary>
            public bool Add(int value, int turn) { bool b = (value == 0 || (this.val != value)); this.val = value; return (b |= _Add(0, turn, 0, BuffStatus.gMaxBuffTurn)); }
        }

        /// <summary>デバフ反転回復</summary>
        private class Buff_InvertHeal : TurnValue, IBuff
        {
            public BuffType buffType { get { return BuffType.InvertHeal; } }
            public BuffType resist { get { return buffType; } }
            public string icon { get { return "06_Icon_invert_heal"; } }
            public string effect { get { return "sys_0151_invert_heal"; } }
            public bool isTimer { get { return false; } }
            public bool isFine { get { return false; } }
            public bool isAppend { get { return true; } }
            /// <summary>
            /// Immunity is checked under BossBoost.ImmuneType.Undead. The table starts at 0.0f, and
            /// the rate is shown as it is.
            /// </summary>
            public BossBoost.ImmuneType immune { get { return BossBoost.ImmuneType.Undead; } }
            public bool bossValid { get { return true; } }
            public string label { get { return GameUtility.InvertHealLabel; } }
            public string statusText { get { return string.Format("{0} {1}％", label, PerToInt(this.getFloat)); } }
            public float getFloat { get { return gInvertHealRanks.GetInc(this); } }
            public int limit { get { return gInvertHealRanks.size; } }
            public bool Add(int value, int turn) { return _Add(value, turn, this.limit, BuffStatus.gMaxBuffTurn); }
        }

        /// <summary>デバフ攻撃制限</summary>
        private class Buff_RestrictAttack : Turn, IBuff
        {
            /// <summary>
            /// This is the entry cached as rest in the constructor. With Bind, it decides
            /// isNormalAttack.
            /// </summary>
            public BuffType buffType { get { return BuffType.RestrictAttack; } }
            public BuffType resist { get { return buffType; } }
            public string icon { get { return "06_Icon_restrict_attack"; } }
            public string effect { get { return "sys_0153_restrict_attack"; } }
            public bool isTimer { get { return true; } }
            public bool isFine { get { return false; } }
            public bool isAppend { get { return true; } }
            public BossBoost.ImmuneType immune { get { return BossBoost.ImmuneType.RestrictAttack; } }
            public bool bossValid { get { return true; } }
            public string label { get { return GameUtility.RestrictAttackLabel; } }
            public string statusText { get { return this.label; } }
            public int limit { get { return 0; } }
            public bool Add(int value, int turn) { return _Add(turn, BuffStatus.gMaxBuffTurn); }
        }

        /// <summary>デバフ影響範囲制限</summary>
        private class Buff_RestrictArea : TurnValue, IBuff
        {
            /// <summary>
            /// Same storage as CircleChange: val holds an area id that Add overwrites, and the text
            /// resolves that id through GetCircleText.
            /// </summary>
            public BuffType buffType { get { return BuffType.RestrictArea; } }
            public BuffType resist { get { return buffType; } }
            public string icon { get { return "06_Icon_restrict_area"; } }
            public string effect { get { return "sys_0155_restrict_area"; } }
            public bool isTimer { get { return false; } }
            public bool isFine { get { return false; } }
            public bool isAppend { get { return true; } }
            public BossBoost.ImmuneType immune { get { return BossBoost.ImmuneType.RestrictArea; } }
            public bool bossValid { get { return true; } }
            public string label { get { return GameUtility.RestrictAreaLabel; } }
            public string statusText { get { return string.Format("{0} {1}", this.label, !isActive ? string.Empty : GetCircleText(this.val)); } }
            public float getFloat { get { return this.getValue; } }
            public override int getInt { get { return this.getValue; } }
            public int limit { get { return 99999; } }
            /// <summary>
            /// The id replaces val directly. _Add sees only the turn, with zero value and limit.
            /// </summary>
            public bool Add(int value, int turn) { val = value; return _Add(0, turn, 0, BuffStatus.gMaxBuffTurn); }
        }

        /// <summary>会心ダメージ増加状態</summary>
        private class Buff_CriticalRise : TurnValue, IBuff
        {
            public BuffType buffType { get { return BuffType.CriticalRise; } }
            public BuffType resist { get { return buffType; } }
            public string icon { get { return "06_Icon_critical_rise"; } }
            public string effect { get { return "sys_0157_critical_rise"; } }
            public bool isTimer { get { return false; } }
            public bool isFine { get { return true; } }
            public bool isAppend { get { return true; } }
            public BossBoost.ImmuneType immune { get { return BossBoost.ImmuneType.DownAtk; } }
            public bool bossValid { get { return true; } }
            public string label { get { return GameUtility.CriticalRiseLabel; } }
            /// <summary>
            /// Printed as a multiplier with two decimals; a GetMul result of 1.25 appears as
            /// "x1.25".
            /// </summary>
            public string statusText { get { return string.Format("{0} x{1:0.00}", this.label, this.getFloat); } }

            public float getFloat
            {
                get { return gCriticalRiseRanks.GetMul(this); }
            }

            public int limit { get { return gCriticalRiseRanks.size; } }

            public bool Add(int value, int turn)
            {
                return _Add(value, turn, this.limit, BuffStatus.gMaxBuffTurn);
            }
        }

        /// <summary>会心ダメージ増加状態</summary>
        private class Buff_CriticalDamageUp : TurnValue, IBuff
        {
            public BuffType buffType { get { return BuffType.CriticalDamageUp; } }

            public BuffType resist { get { return buffType; } }

            public string icon { get { return "06_Icon_critical_damage_up"; } }

            public string effect { get { return "sys_0158_critical_damage_up"; } }

            public bool isTimer { get { return false; } }

            public bool isFine { get { return true; } }

            public bool isAppend { get { return true; } }

            public BossBoost.ImmuneType immune { get { return BossBoost.ImmuneType.DownAtk; } }

            public bool bossValid { get { return true; } }

            public string label { get { return GameUtility.CriticalDamageLabel; } }

            public string statusText { get { return string.Format("{0} x{1:0.00}", this.label, this.getFloat); } }

            public float getFloat
            {
                // Uses GetMul on its own table, like CriticalRise, so the text shows a multiplier
                // rather than a percentage.
                get { return gCriticalDdamageRanks.GetMul(this); }
            }

            public int limit { get { return gCriticalDdamageRanks.size; } }

            // 効果強さ，ターン
            public bool Add(int value, int turn)
            {
                return _Add(value, turn, this.limit, BuffStatus.gMaxBuffTurn);
            }
        }

		/// <summary>変身状態（重複なし）</summary>
		[System.Serializable]
        private class B_Transform : Turn
        {
			/// <summary>
			/// Stores only turns, capped by gMaxBuffTurn. BuffStatus keeps this object outside
			/// buffs, so it is not enumerated, not touched by BuffReset or DebuffReset, and stepped
			/// separately in TurnUpdate.
			/// </summary>
			public bool Add(int turn) { return _Add(turn, BuffStatus.gMaxBuffTurn); }
		}

        /// <summary>
        /// Serializable snapshot of a BuffStatus. It holds one MileStone per buffs entry, matched
        /// by array index, a private copy of the transformation timer, the shared and counter ids,
        /// and the chakra flags. Record copies state out and Reflect copies it back.
        /// </summary>
        [System.Serializable]
        public class InterruptedBuff
        {
            public bool isLastChakraDamage = false, isLastChakraHeal = false;
            /// <summary>
            /// Starts empty. The first Record resizes it to the status's effect count.
            /// </summary>
            public MileStoneAccessor.MileStone[] buffs = new MileStoneAccessor.MileStone[0];
            /// <summary>
            /// A separate object from the status's transform. Values reach it only through
            /// MileStone copies, never by sharing the reference.
            /// </summary>
            private B_Transform transform = new B_Transform();
            /// <summary>
            /// -1 means no bind partner and no counter pending, matching the defaults in
            /// BuffStatus.
            /// </summary>
            public int sharedId = -1, isExCounter = -1;

            public void Record(BuffStatus status)
            {
                // The array is reallocated only when the sizes differ, so repeated Record calls
                // into one snapshot reuse the same MileStone objects.
                if (this.buffs.Length != status.buffs.Length)
                {
                    this.buffs = new MileStoneAccessor.MileStone[status.buffs.Length];

                    for (int i = this.buffs.Length - 1; 0 <= i; i--)
                        this.buffs[i] = new MileStoneAccessor.MileStone();
                }

                // Each entry is overwritten in place. An entry whose cast to MileStoneAccessor
                // gives null keeps its earlier numbers, or zeros and false if it was just
                // allocated.
                for (int i = this.buffs.Length - 1; 0 <= i; i--)
                    this.buffs[i].Record(status.buffs[i] as MileStoneAccessor);

                // B_Transform is a class, so its values are copied into a separate object. The
                // snapshot does not share the status's transformation object.
                MileStoneAccessor.MileStone transStone = new MileStoneAccessor.MileStone();
                transStone.Record(status.transform);
                this.transform = new B_Transform();
                this.transform.Reflect(transStone);

                this.sharedId = status.sharedId;

                this.isExCounter = status.isExCounter;

                this.isLastChakraDamage = status.isLastChakraDamage;

                this.isLastChakraHeal = status.isLastChakraHeal;
            }
            /// <summary>
            /// Writes the snapshot back into a live status, effect by effect and then the scalar
            /// fields.
            /// </summary>
            public void Reflect(BuffStatus status)
            {
                // Only the overlapping prefix is restored. If the snapshot and the status differ
                // in length, extra entries on either side are left as they are.
                for (int i = Mathf.Min(status.buffs.Length, this.buffs.Length) - 1; 0 <= i; i--)
                    status.buffs[i].Reflect(this.buffs[i]);

                // Goes through a temporary MileStone, so the status's transform receives copied
                // values and never gets the snapshot's own object.
                MileStoneAccessor.MileStone transStone = new MileStoneAccessor.MileStone();
                transStone.Record(this.transform);
                status.transform.Reflect(transStone);

                status.sharedId = this.sharedId;

                status.isExCounter = this.isExCounter;

                status.isLastChakraDamage = this.isLastChakraDamage;

                status.isLastChakraHeal = this.isLastChakraHeal;
            }
        }

        /// <summary>
        /// Points the list's buffer at the array and sets size to its length. This method makes no
        /// copy, so the list and the array share storage afterwards.
        /// </summary>
        private static void SetBetterList<T>(BetterList<T> list, T[] array) { list.buffer = array; list.size = array.Length; }

        /// <summary>デフォルト値の注入</summary>
        public static void DefaultSetting() { DefaultSetting(SingleObject<ExternalData>.instance.playerParamInfo); }

        /// <summary>
        /// Loads every static table and limit from one PlayerParamInfo. Because they are static,
        /// this reconfigures all BuffStatus instances at once, including effects already held.
        /// </summary>
        private static void DefaultSetting(PlayerParamInfo ppInfo)
        {
            // Stores whatever array ppInfo.BarrierRanks returns. Barrier ranks and the barrier
            // limit index straight into it.
            gBarrierRanks = ppInfo.BarrierRanks;
            gAtkUpRanks.Setup(ppInfo.AtkUpRanks);
            gScapeGoatRanks.Setup(ppInfo.ScapeGoatRanks);
            gAtkDownRanks.Setup(ppInfo.AtkDownRanks);
            gSlipRanks.Setup(ppInfo.SlipRanks);
            gResistRanks.Setup(ppInfo.ResistRanks);
            gReliefRanks.Setup(ppInfo.ReliefRanks);
            gSpdUpRanks.Setup(ppInfo.SpdUpRanks);
            gSpdDownRanks.Setup(ppInfo.SpdDownRanks);
            gAdvUpRanks.Setup(ppInfo.AdvUpRanks);
            gAttrKillerRanks.Setup(ppInfo.AttrKillerRanks);
            gInvertHealRanks.Setup(ppInfo.InvertHealRanks);
            gCriticalRiseRanks.Setup(ppInfo.CriticalRiseRanks);
            gCriticalDdamageRanks.Setup(ppInfo.CriticalDamageRanks);
            gMaxBuffTurn = ppInfo.maxBuffTurn;
            gProtectLength = ppInfo.ProtectMaxRank;
            gTurnHealLimit = ppInfo.TurnHealLimit;
			// Makes cachedEnumLength re-read the BuffType count on its next use.
			_cachedEnumLength = -1;
        }

        /// <summary>メモリ解放．</summary>
        public static void Free()
        {
            // After this, gGetBarrierRank and the barrier's limit and Add throw until
            // DefaultSetting runs again.
            gBarrierRanks = null;
            gAtkUpRanks.Release();
            gScapeGoatRanks.Release();
            gAtkDownRanks.Release();
            gSlipRanks.Release();
            gResistRanks.Release();
            gReliefRanks.Release();
            gSpdUpRanks.Release();
            gSpdDownRanks.Release();
            gAdvUpRanks.Release();
            gAttrKillerRanks.Release();
            gInvertHealRanks.Release();
            gCriticalRiseRanks.Release();
        }

        /// <summary>
        /// isExCounter is both a flag and an id. -1 means nothing is pending, SetCounter stores an
        /// id, and CurrentReset sets it back to -1.
        /// </summary>
        public bool isCounterWait { get { return (0 <= this.isExCounter); } }

        public int ExCounterId { get { return this.isExCounter; } }

        /// <summary>
        /// Count of BuffType values, read once through Enum.GetValues and then cached. The
        /// constructor sizes sortBuffs with it.
        /// </summary>
        public static int cachedEnumLength
        {
            get
            {
                if (_cachedEnumLength < 0)
                    _cachedEnumLength = System.Enum.GetValues(typeof(BuffType)).Length;
                return _cachedEnumLength;
            }
        }

		/// <summary>
		/// The Bind and RestrictAttack entries, cached by the constructor so isBind,
		/// isRestrictAttack and isNormalAttack skip the array lookup.
		/// </summary>
		private IBuff bind, rest;
		#region Actives
		/// <summary>
		/// Same objects as buffs, indexed by (int)buffType. Slots for BuffType values with no class
		/// stay null.
		/// </summary>
		private IBuff[] sortBuffs;

		/// <summary>
		/// isTransformExit is recomputed on every TurnUpdate. isTimer is set by TimerBuffStart;
		/// while it is true, TurnUpdate skips every effect whose own isTimer is true.
		/// </summary>
		private bool isTransformExit = false, isTimer = false;
		/// <summary>
		/// Stored here and carried through InterruptedBuff snapshots. No method in this class reads
		/// them.
		/// </summary>
		public bool isLastChakraDamage = false,
					isLastChakraHeal = false;
		#endregion

		#region Buffs
		/// <summary>
		/// The order here sets the enumeration order and the snapshot index order. InterruptedBuff
		/// pairs entries by position, so inserting or reordering entries changes which saved
		/// MileStone lands on which effect.
		/// </summary>
		private IBuff[] buffs = {
			new Buff_AtkUp(), new Buff_Protect(), new Buff_Barrier(), new Buff_AtkDown(), new Buff_Slip(), new Buff_HealBind(),
			new Buff_Bind(), new Buff_SkillBind(), new Buff_ChangeBind(), new Buff_ChakraBind(), new Buff_ScapeGoat(), new Buff_ResAtkDown(),
			new Buff_ResSlip(), new Buff_ResHealBind(), new Buff_ResBind(), new Buff_ResSkillBind(), new Buff_ResChangeBind(), new Buff_ResChakraBind(), new Buff_ResSpeedDown(),
            new Buff_ResInvertHeal(), new Buff_ResRestrictAttack(),new Buff_ResRestrictArea(),
			new Buff_CircleChange(),
						 new Buff_SpeedUp(), new Buff_SpeedDown(), new Buff_TurnHeal(), new Buff_InvalidateAtk(), new Buff_InvalidateSklScrt(), new Buff_Relief(),
			new Buff_AdvantageUp(), new Buff_DisadvantageUp(), new Buff_AttrKiller1(), new Buff_AttrKiller2(), new Buff_AttrKiller3(), new Buff_AttrKiller4(), new Buff_AttrKiller5(), new Buff_ChangeAttribute(),
            new Buff_InvertHeal(),
            new Buff_RestrictAttack(), new Buff_RestrictArea(), new Buff_CriticalRise(), new Buff_CriticalDamageUp()
		};

		/// <summary>
		/// Transformation timer, kept outside buffs and handled separately by TurnUpdate, CleanUp
		/// and the snapshot.
		/// </summary>
		private B_Transform transform = new B_Transform();
		#endregion

        /// <summary>
        /// sharedId is the bind partner id, where -1 means none. It is cleared when Bind lapses, on
        /// DebuffReset, by SimulateTimerResult, or by SetSharedId with a negative id.
        /// </summary>
        private int sharedId = -1, isExCounter = -1;

        /// <summary>
        /// Builds the type-indexed view. Every BuffType value used by buffs must be below the
        /// enum's count, or the indexing throws.
        /// </summary>
        public BuffStatus()
        {
            this.sortBuffs = new IBuff[cachedEnumLength];

            // Walks buffs from the end. If two entries shared a type, the earlier one would end up
            // in the slot.
            for (int i = this.buffs.Length - 1; 0 <= i; i--)
                this.sortBuffs[(int)this.buffs[i].buffType] = this.buffs[i];

            // Runs only after sortBuffs is filled; earlier, GetBuff would return null and the
            // cached references would stay null.
            this.bind = this.GetBuff(BuffType.Bind);
            this.rest = this.GetBuff(BuffType.RestrictAttack);
        }

		/// <summary>
		/// Per-turn step: decrement effects, drop the bind partner if Bind has lapsed, advance the
		/// transformation timer, then tidy everything.
		/// </summary>
		public void TurnUpdate()
        {
            for (int i = this.buffs.Length - 1; 0 <= i; i--)
            {
                // Once TimerBuffStart has run, the timer effects (Bind, SkillBind, SpeedUp,
                // SpeedDown, Relief, RestrictAttack) keep their turns here.
                if (isTimer && this.buffs[i].isTimer)
                    continue;

                this.buffs[i].TurnDecrement();
            }

            // Checked after the decrements, so the partner id is dropped on the same turn Bind
            // stops being active.
            if (!this.bind.isActive) this.sharedId = -1;

            // A transformation updated this turn is neither decremented nor reported as ending.
            if (!this.transform.update)
            {
                // Read before the decrement. At turn 1 the flag becomes true and the last turn is
                // consumed; at turn 3 it stays false.
                this.isTransformExit = (this.transform.turn == 1);
                this.transform.TurnDecrement();
            }
            else
                this.isTransformExit = false;

            // Runs after every decrement, so CleanUp sees the reduced turn counts.
            this.CleanUp();
        }

        /// <summary>
        /// Can also be called on its own. It forwards to every effect and to the transformation
        /// timer, which is not in buffs.
        /// </summary>
        public void CleanUp()
        {
            for (int i = this.buffs.Length - 1; 0 <= i; i--)
                this.buffs[i].CleanUp();

            this.transform.CleanUp();
        }

        /// <summary>
        /// Once set, TurnUpdate leaves the timer effects' turns alone for this instance.
        /// </summary>
        public void TimerBuffStart()
        {
            this.isTimer = true;
        }

        /// <summary>
        /// Clears only the pending counter id; effects and the bind partner are untouched.
        /// </summary>
        public void CurrentReset()
        {
            this.isExCounter = -1;
        }

        /// <summary>情報の取得</summary>
        public IBuff GetBuff(BuffType type)
        {
            // Direct lookup by enum value. A type with no class returns null, and a value at or
            // beyond cachedEnumLength throws IndexOutOfRangeException.
            return this.sortBuffs[(int)type];
        }

        public IBuff GetAttrKiller(int attribute)
        {
            // Only attributes 1 to 5 map to a killer; anything else returns null, which callers
            // must handle.
            switch (attribute)
            {
                case 1: return GetBuff(BuffType.AttrKiller1);
                case 2: return GetBuff(BuffType.AttrKiller2);
                case 3: return GetBuff(BuffType.AttrKiller3);
                case 4: return GetBuff(BuffType.AttrKiller4);
                case 5: return GetBuff(BuffType.AttrKiller5);
                default: return null;
            }
        }

        public bool AddBoostBarrier(int value, int turn)
        {
            // Goes through Boost rather than Add, so the barrier's update flag is left unchanged.
            // The cast holds because the Barrier slot holds the Buff_Barrier from buffs.
            return (this.GetBuff(BuffType.Barrier) as Buff_Barrier).Boost(value, turn);
        }

        /// <summary>状態変更</summary>
        public void SetSharedId(int id)
        {
            // Stores the bind partner. A negative id also resets the Bind effect, so the two are
            // cleared together.
            this.sharedId = id;
              
            if (id < 0)
            {
                this.GetBuff(BuffType.Bind).Reset();
            }
        }

        /// <summary>
        /// The transformation is not in buffs, so this is the only way shown here to extend it.
        /// </summary>
        public bool AddTransform(int turn) { return this.transform.Add(turn); }

        /// <summary>
        /// Any non-negative id makes isCounterWait true until CurrentReset.
        /// </summary>
        public void SetCounter(int exId) { this.isExCounter = exId; }

		/// <summary>
		/// Uses |= rather than ||, so every buff's Reset runs even after one has already reported a
		/// change.
		/// </summary>
		public bool BuffReset()
		{
			bool b = false;

			foreach (IBuff iBuff in this.buffs)
				if(iBuff.isFine) b |= iBuff.Reset();

			return b;
		}

		/// <summary>
		/// Same full pass as BuffReset, applied to effects with isFine false.
		/// </summary>
		public bool DebuffReset()
		{
			bool b = false;

			foreach (IBuff iBuff in this.buffs)
				if (!iBuff.isFine) b |= iBuff.Reset();

            // Bind is a debuff, so the partner id is dropped together with it.
            this.sharedId = -1;

			return b;
		}
        #region 情報取得
        public bool isBind() { return this.bind.isActive; }

        public bool isRestrictAttack() { return this.rest.isActive; }

        /// <summary>
        /// True only when neither Bind nor RestrictAttack is active.
        /// </summary>
        public bool isNormalAttack() { return (!this.bind.isActive && !this.rest.isActive); }

        /// <summary>
        /// Reads the separate transformation timer, which isBuff and isDebuff never see.
        /// </summary>
        public bool isTransform() { return this.transform.isActive; }

        /// <summary>
        /// True from the TurnUpdate that consumed the transformation's last turn until the next
        /// TurnUpdate.
        /// </summary>
        public bool isTransExit() { return this.isTransformExit; }

        /// <summary>
        /// Returns at the first active buff. The transformation timer is not considered.
        /// </summary>
        public bool isBuff()
        {
            foreach (IBuff iBuff in this.buffs)
                if (iBuff.isFine && iBuff.isActive) return true;

            return false;
        }

        /// <summary>
        /// Returns at the first active debuff, the mirror of isBuff.
        /// </summary>
        public bool isDebuff()
        {
            foreach (IBuff iBuff in this.buffs)
                if (!iBuff.isFine && iBuff.isActive) return true;

            return false;
        }

        /// <summary>捕縛共有者ID</summary>
        public int GetSharedId() { return this.sharedId; }

        /// <summary>
        /// Resolves an area id to display text through ExternalData. An id whose CircleData reports
        /// id 0 gives string.Empty instead of a language lookup.
        /// </summary>
        private static string GetCircleText(int id)
        {
            ExternalData eInfo = SingleObject<ExternalData>.instance;
            CircleData cData = eInfo.GetCircleData((uint)id);
            return (cData.id != 0) ? eInfo.GetLanguageData(cData.langId) : string.Empty;
        }

        /// <summary>
        /// Drops the bind partner while bound with a partner set; Bind itself stays active.
        /// </summary>
        public void SimulateTimerResult()
        {
            if (0 <= this.sharedId && this.isBind())
                this.sharedId = -1;
        }

        public bool isViewBindTimer
        {
            get
            {
                // The cast gives null if the Bind slot holds something else, and the check below
                // then returns false.
                Buff_Bind bind = this.GetBuff(BuffType.Bind) as Buff_Bind;
                // Requires a positive Timer and no update on Bind this turn.
                return (bind != null && 0f < bind.Timer && !bind.update);
            }
        }
        #endregion
        /// <summary>
        /// Enumerates buffs in array order, not sortBuffs, so null slots never appear and the
        /// transformation is not included.
        /// </summary>
        public IEnumerator<IBuff> GetEnumerator() { return ((IEnumerable<IBuff>)this.buffs).GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return this.GetEnumerator(); }
    }
}
