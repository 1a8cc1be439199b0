/*
 * Turns special-rule data into battle multipliers and team-building checks. LuckParam maps a luck
 * level to a value through level thresholds, and ClientRuleData groups several LuckParams with
 * attribute and type bit masks. BattleRuleController is given a unit, a luck level and rule
 * entries through Set; each getter adds up the entries whose masks match that unit and adds 1.
 * TeamRuleController subclasses read the current league team from the ExternalData singleton and
 * report rule violations. Name2Reguration's per-unit check only works after SetSameIdList has
 * counted the team.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using static GameBattle.GameUtility;

namespace RTPvPChamp
{
    /// <summary>
    /// Piecewise-constant table: a base value, replaced by the value of each threshold point the
    /// level reaches.
    /// </summary>
    [Serializable]
    public class LuckParam : GameBattle.GameUtility.CloneObject<LuckParam>
    {
        /// <summary>
        /// One threshold: at or above level, the rate becomes value.
        /// </summary>
        [Serializable]
        public class Point : GameBattle.GameUtility.CloneObject<Point>
        {
            public float value;
            public int level;
        }

        /// <summary>
        /// When false, GetValue and GetRate ignore the table and return the caller's default.
        /// </summary>
        public bool valid;
        public float value;
        /// <summary>
        /// The scan stops at the first point above the level, so points only take effect in
        /// ascending level order.
        /// </summary>
        public Point[] points = new Point[0];

        /// <summary>
        /// Rounds GetRate with Mathf.RoundToInt, which rounds halves to the even integer: 2.5 gives
        /// 2 and 3.5 gives 4.
        /// </summary>
        public int GetValue(int level, int __default__)
        {
            if (!valid) { return __default__; }
            return Mathf.RoundToInt(GetRate(level, 0.0f));
        }

        /// <summary>
        /// Example: value 1.0 and points (10, 1.5), (20, 2.0); level 5 gives 1.0, level 15 gives
        /// 1.5, level 25 gives 2.0. An empty points array always gives value.
        /// </summary>
        public float GetRate(int level, float __default__)
        {
            if (!valid) { return __default__; }
            float __value__ = this.value;
            for (int i = 0; i < points.Length; ++i)
            {
                Point point = points[i];
                if (level < point.level) { break; }
                __value__ = point.value;
            }
            return __value__;
        }

        /// <summary>
        /// Only the points array is handled in this override; value, valid and the point fields are
        /// not touched here.
        /// </summary>
        protected override void DeepCopy(LuckParam clone)
        {
            CloneArray<Point>(points, ref clone.points);
        }
    }


    /// <summary>
    /// attr and type are bit masks checked against a unit's attr and type, where 0 matches any
    /// unit; changeRange feeds IsSkillRange.
    /// </summary>
    [Serializable]
    public class ClientRuleData : GameBattle.GameUtility.CloneObject<ClientRuleData>
    {
        public uint attr;
        public uint type;
        public bool changeRange;
        public SpecialRuleData rule = new SpecialRuleData();
        public LuckParam critical = new LuckParam();
        public LuckParam cDamage = new LuckParam();
        public LuckParam damage = new LuckParam();
        public LuckParam lifeUp = new LuckParam();
        public LuckParam chain = new LuckParam();
        public LuckParam follow = new LuckParam();
        public LuckParam chakra = new LuckParam();
        public LuckParam attack = new LuckParam();

        /// <summary>
        /// Replaces every nested object with its own Clone, so the copy holds none of the
        /// original's sub-objects.
        /// </summary>
        protected override void DeepCopy(ClientRuleData clone)
        {
            clone.rule = this.rule.Clone;
            clone.critical = this.critical.Clone;
            clone.cDamage = this.cDamage.Clone;
            clone.damage = this.damage.Clone;
            clone.lifeUp = this.lifeUp.Clone;
            clone.chain = this.chain.Clone;
            clone.follow = this.follow.Clone;
            clone.chakra = this.chakra.Clone;
            clone.attack = this.attack.Clone;
        }
    }

    /// <summary>
    /// Until Set supplies both a non-null owner and non-null data, every getter returns 1 and
    /// IsSkillRange returns false.
    /// </summary>
    public class BattleRuleController
    {
        private Unit                owner;
        private int                 luck;
        private ClientRuleData[]    data;
        /// <summary>
        /// Base added to each sum, so matching entries add on top of 1 instead of replacing it.
        /// </summary>
        private const int DEFAULT = 1;

        private bool IsValid { get { return owner != null && data != null; } }

        public void Set(Unit owner, int luck, ClientRuleData[] data)
        {
            this.owner = owner;
            this.luck = luck;
            this.data = data;
        }

        /// <summary>
        /// Reads owner.attr and owner.type, so it is only reached after IsValid has checked owner.
        /// Null entries never match.
        /// </summary>
        private bool IsMask(ClientRuleData data)
        {
            return data != null && Mask(data.attr, owner.attr) && Mask(data.type, owner.type);
        }

        /// <summary>
        /// Example: mask 6 (bits 1 and 2) with value 2 tests 6 &amp; 4, which is a match; value 0
        /// tests 6 &amp; 1, which is not. C# takes the shift count mod 32, so value 33 tests bit 1.
        /// </summary>
        private bool Mask(uint mask, int value)
        {
            return mask == 0 || ((int)mask & (1 << value)) != 0;
        }

        /// <summary>
        /// Example: two matching entries giving 0.2 and 0.3 at the current luck produce 1.5.
        /// Non-matching or invalid entries add 0, and empty data gives 1.
        /// </summary>
        private float GetRate(Func<ClientRuleData, LuckParam> pick)
        {
            return data.Sum(d => IsMask(d) == false ? 0.0f : pick(d).GetRate(luck, 0.0f)) + DEFAULT;
        }

        /// <summary>
        /// Each entry is rounded to an int before summing, so two entries of 0.4 add 0 rather than
        /// 1.
        /// </summary>
        private int GetValue(Func<ClientRuleData, LuckParam> pick)
        {
            return data.Sum(d => IsMask(d) == false ? 0 : pick(d).GetValue(luck, 0)) + DEFAULT;
        }

        /// <summary>
        /// Returns the array passed to Set, not a copy.
        /// </summary>
        public ClientRuleData[] GetBaseData()
        {
            return data;
        }

        /// <summary>
        /// The same pattern repeats below: the sum for one LuckParam field, or 1 when the
        /// controller is not set.
        /// </summary>
        public float GetCritical()
        {
            return IsValid ? GetRate(d => d.critical) : 1.0f;
        }

        public float GetCDamage()
        {
            return IsValid ? GetRate(d => d.cDamage) : 1.0f;
        }

        public float GetDamage()
        {
            return IsValid ? GetRate(d => d.damage) : 1.0f;
        }

        public float GetLifeUp()
        {
            return IsValid ? GetRate(d => d.lifeUp) : 1.0f;
        }

        public float GetChain()
        {
            return IsValid ? GetRate(d => d.chain) : 1.0f;
        }

        public float GetFollow()
        {
            return IsValid ? GetRate(d => d.follow) : 1.0f;
        }

        /// <summary>
        /// Chakra and attack use the integer sum, so their results are whole numbers of at least 1
        /// when the entries add nothing negative.
        /// </summary>
        public int GetChakra()
        {
            return IsValid ? GetValue(d => d.chakra) : 1;
        }

        public int GetAttack()
        {
            return IsValid ? GetValue(d => d.attack) : 1;
        }

        /// <summary>
        /// True if any entry that matches the owner has changeRange set.
        /// </summary>
        public bool IsSkillRange()
        {
            return IsValid && data.Any(d => IsMask(d) && d.changeRange);
        }
    }

    /// <summary>
    /// Identifies a rule by ruleId and state; stateValue keeps the rule's parameter as text.
    /// </summary>
    [Serializable]
    public class SpecialRuleData : GameBattle.GameUtility.CloneObject<SpecialRuleData>
    {
        public uint ruleId;
        public uint state;
        public string nameJP = string.Empty;
        public string langID = string.Empty;
        public string stateValue = string.Empty;
    }

    /// <summary>
    /// Base rule that allows everything and reports StateType.None. ed is read from the
    /// ExternalData singleton on each access.
    /// </summary>
    public class TeamRuleController
    {
        public virtual RTPvPChampSpecialRuleAsset.StateType stateType { get { return RTPvPChampSpecialRuleAsset.StateType.None; } }
        public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
        public string lngId = string.Empty;
        public string name = string.Empty;
        public List<int> attrList = new List<int>();
        /// <summary>
        /// Count of team units for each sameId. Only SetSameIdList fills it.
        /// </summary>
        public Dictionary<uint, uint> sameIdList = new Dictionary<uint, uint>();

        public virtual bool IsViolate() {
            return false;
        }
        public virtual bool IsViolateOnSelectMultiUnit(Unit unit, Net.CharaData charaData) {
            return false;
        }
        public virtual bool IsViolateOnSelectOneUnit(Unit unit) {
            return false;
        }
        public virtual bool IsViolateOnTeamBrigade(Unit unit) {
            return false;
        }
        public virtual void SetSameIdList() {
        }
    }

    //同名キャラ
    public class Name2Reguration : TeamRuleController
    {
        /// <summary>
        /// Only name is set from the language lookup; the lngId field stays empty.
        /// </summary>
        public Name2Reguration(string lngId)
        {
            name = ed.GetLanguageData(lngId);
        }
        public override RTPvPChampSpecialRuleAsset.StateType stateType { get { return RTPvPChampSpecialRuleAsset.StateType.Name2; } }
        /// <summary>
        /// Walks the current league team and returns true at the first sameId already seen. Null
        /// entries and ids with no unit are skipped.
        /// </summary>
        public override bool IsViolate()
        {
            List<Net.CharaData> charaDatas = ed.GetLeagueTeamCharaDatas(ed.currentLeagueTeamNo);
            List<uint> sameIdList = new List<uint>();
            foreach (var charaData in charaDatas)
            {
                if (charaData == null) { continue; }
                Unit unit = ed.GetUnit(charaData.chara_id, GameConfig.BattleMode.Normal);
                if (unit == null) { continue; }
                if (sameIdList.Contains(unit.sameId)) { return true; }
                sameIdList.Add(unit.sameId);
            }
            return false;
        }

        /// <summary>
        /// Selection-time checks never flag this rule; only the whole-team checks do.
        /// </summary>
        public override bool IsViolateOnSelectMultiUnit(Unit unit, Net.CharaData charaData)
        {
            return false;
        }

        public override bool IsViolateOnSelectOneUnit(Unit unit)
        {
            return false;
        }

        /// <summary>
        /// Relies on a prior SetSameIdList call; with an empty dictionary it always returns false.
        /// Example: counts {A:2, B:1} flag a unit with sameId A but not B.
        /// </summary>
        public override bool IsViolateOnTeamBrigade(Unit unit)
        {
            if (unit == null) { return false; }
            List<uint> sameIdLis2t = sameIdList.Where(a => a.Value >= 2).Select(a=>a.Key).ToList();
            return sameIdLis2t.Contains(unit.sameId);
        }

        public override void SetSameIdList()
        {
            // Cleared first so repeated calls recount instead of adding to old counts.
            sameIdList.Clear();
            List<Net.CharaData> charaDatas = ed.GetLeagueTeamCharaDatas(ed.currentLeagueTeamNo);
            foreach (var charaData in charaDatas)
            {
                if (charaData == null) { continue; }
                Unit unit = ed.GetUnit(charaData.chara_id, GameConfig.BattleMode.Normal);
                if (unit == null) { continue; }
                // Example: sameIds A, B, A give {A:2, B:1}.
                if (!sameIdList.ContainsKey(unit.sameId))
                {
                    sameIdList.Add(unit.sameId, 1);
                }
                else
                {
                    sameIdList[unit.sameId] = sameIdList[unit.sameId] + 1;
                }

            }
        }
    }

    public class AttributeRegulation : TeamRuleController
    {
        /// <summary>
        /// Example: attr "1,3" gives [1, 3]. A part that fails to parse becomes 0, so "1,x" gives
        /// [1, 0], and an empty string gives [0].
        /// </summary>
        public AttributeRegulation(string attr, string lngId)
        {
            attrList = attr.Split(',').Select(a => { int val = 0; return int.TryParse(a, out val) ? val : 0; }).ToList();
            name = ed.GetLanguageData(lngId);
        }
        public override RTPvPChampSpecialRuleAsset.StateType stateType { get { return RTPvPChampSpecialRuleAsset.StateType.Attr; } }
        /// <summary>
        /// True as soon as one team unit has an attr outside attrList; null entries and missing
        /// units are skipped.
        /// </summary>
        public override bool IsViolate()
        {
            List<Net.CharaData> charaDatas = ed.GetLeagueTeamCharaDatas(ed.currentLeagueTeamNo);
            foreach (var charaData in charaDatas)
            {
                if (charaData == null) { continue; }
                Unit unit = ed.GetUnit(charaData.chara_id, GameConfig.BattleMode.Normal);
                if (unit == null) { continue; }
                if (!attrList.Contains(unit.attr)){ return true; }
            }
            return false;
        }

        public override bool IsViolateOnSelectMultiUnit(Unit unit, Net.CharaData charaData)
        {
            return false;
        }

        public override bool IsViolateOnSelectOneUnit(Unit unit)
        {
            return false;
        }

        /// <summary>
        /// A null unit never violates; otherwise the unit violates when its attr is not in
        /// attrList.
        /// </summary>
        public override bool IsViolateOnTeamBrigade(Unit unit)
        {
            if (unit == null) { return false; }
            return !attrList.Contains(unit.attr);
        }
    }
}
