/*
 * Turns passive-skill scripts into three kinds of buff objects that battle code queries and
 * applies. Each buff parses its script into a Param sequence. Every entry fills a nested Info
 * record once, at construction, and the buff then serves read-only views of that record. AddBuff
 * later walks the same entries and lets those of the matching PassiveType write into a
 * PassiveStatus. FieldBuff adds distance falloff around its owner, scaling values between from and
 * to figures by a 0 to 1 level, while BuddyBuff and AbilityBuff apply flat values. BaseBuff
 * supplies the shared attribute and type filter and the localized label text.
 */
namespace BattleScript
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using BattleCompute;
    using GameBattle;
    using CYSAREX;
    using UnityEngine;

    /// <summary>
    /// Shared base for the buffs. Subclasses must set _param, and must call FormatTextSetup before
    /// GetLangText or CalcRow, because both read langText.
    /// </summary>
    public abstract class BaseBuff
    {
        /// <summary>
        /// Parsed script. Every subclass iterates its entries once during setup and again on each
        /// AddBuff call.
        /// </summary>
        protected Param _param;

        /// <summary>
        /// Filter masks copied from a PassiveSkill by SetMask. Zero in either mask means no
        /// restriction on that axis (see IsMatch).
        /// </summary>
        protected int attrMask;
        protected int typeMask;

        /// <summary>
        /// Count of non-empty lines in langText, set by CalcRow and exposed by FieldBuff.getRow.
        /// </summary>
        protected int row;

        protected string langText { get; private set; }

        /// <summary>
        /// True when langText holds an indexed placeholder such as {0}; it decides how GetLangText
        /// combines its arguments.
        /// </summary>
        private bool isFormatText;

        protected BaseBuff()
        {
        }

        protected void SetMask(PassiveSkill ps)
        {
            this.attrMask = ps.stateParam;
            this.typeMask = ps.stateParam2;
        }

        /// <summary>
        /// A target passes only when each nonzero mask equals its value exactly. For example,
        /// attrMask 2 with typeMask 0 accepts any unit whose attribute is 2, whatever its
        /// paramType.
        /// </summary>
        public bool IsMatch(CharacterUnit target)
        {
            return (this.attrMask == 0 || target.attribute == this.attrMask)
                && (this.typeMask == 0 || target.paramType == this.typeMask);
        }

        protected void FormatTextSetup(string langId)
        {
            this.langText = SingleObject<ExternalData>.instance.GetLanguageData(langId);
            // The pattern needs a brace, one or more digits and a closing brace, so text with only
            // empty or named braces counts as plain.
            isFormatText = Regex.IsMatch(this.langText, @"{\d+}");
        }

        protected void CalcRow()
        {
            // Splitting on both CR and LF with empty entries removed counts a CR LF break once, so
            // two lines joined by CR LF give 2 rows. An empty text still gives 1 through the Max.
            this.row = Mathf.Max(1, this.langText.Split(new[] { '\n', '\r' }, System.StringSplitOptions.RemoveEmptyEntries).Length);
        }

        /// <summary>
        /// Three cases apply. Placeholder text is formatted with args by index. Plain text with a
        /// non-empty first argument becomes the text, a colon and that argument. Otherwise the text
        /// is returned unchanged and the args are ignored.
        /// </summary>
        protected string GetLangText(params string[] args)
        {
            if (isFormatText)
            {
                return Utility.getBuilderInstance().AppendFormat(langText, args).ToString();
            }
            else if (args.Any() && !string.IsNullOrEmpty(args[0]))
            {
                // Only args[0] is used in this case; for example, text "Heal" with args "30" and
                // "5" gives "Heal:30".
                return Utility.getBuilderInstance().AppendFormat("{0}:{1}", langText, args[0]).ToString();
            }
            else
            {
                return langText;
            }
        }
    }

    /// <summary>
    /// Area buff centred on its owner. Its values stay flat unless any script entry is level-based;
    /// in that case they fall off with distance from the owner through GetLevel.
    /// </summary>
    public class FieldBuff : BaseBuff
    {
        private CharacterUnit _owner;

        private CircleData _circle;

        /// <summary>
        /// Setup sets _friendSupport and _enemySupport from the entries' support flags. Both can be
        /// true at once when a script mixes support and non-support entries.
        /// </summary>
        private bool _friendSupport;

        private bool _enemySupport;

        /// <summary>
        /// True if any entry is level-based. It switches GetLabel, GetFixDamage, AddBuffPoint and
        /// GetLevelInt from flat from-values to distance interpolation.
        /// </summary>
        private bool _levelField;

        /// <summary>
        /// Reciprocal of the circle width, so distances are measured in widths. Setup changes it
        /// from its default of 1 only for level fields.
        /// </summary>
        private float _levelInv = 1f;

        public uint id;

        /// <summary>
        /// Builds the owner's own field from owner.fieldSkillId; a skill whose id is 0 gets
        /// language data for an empty id. Setup must run last because it reads _param, _owner and
        /// _circle.
        /// </summary>
        public FieldBuff(CharacterUnit owner)
        {
            var data = SingleObject<ExternalData>.instance;
            this._owner = owner;
            PassiveSkill field = null;
            field = data.GetFieldSkills(owner.fieldSkillId);
            this.id = field.id;
            this._circle = data.GetCircleData(field.circleId);
            this._param = new Param(field.script);
            this.FormatTextSetup(field.id == 0 ? string.Empty : field.nameLangId);
            this.CalcRow();
            this.SetMask(field);
            this.isTrap = false;

            Setup();
        }

        /// <summary>
        /// Trap variant: the skill comes from the given id and the caller supplies the circle.
        /// Unlike the other constructor, it leaves id at 0 and does not call SetMask, so both masks
        /// stay zero and IsMatch accepts any unit.
        /// </summary>
        public FieldBuff(CharacterUnit owner, uint id, CircleData circleData)
        {
            var data = SingleObject<ExternalData>.instance;
            this._owner = owner;
            var passive = data.GetFieldSkills(id);
            this._circle = circleData;
            this._param = new Param(passive.script);
            this.FormatTextSetup(passive.id == 0 ? string.Empty : passive.nameLangId);
            this.CalcRow();
            this.isTrap = true;

            Setup();
        }

        public CharacterUnit owner
        {
            get
            {
                return this._owner;
            }
        }

        public CircleData circle
        {
            get
            {
                return this._circle;
            }
        }

        public bool isTrap { get; private set; }

        public bool friendSupport
        {
            get
            {
                return this._friendSupport;
            }
        }

        public bool enemySupport
        {
            get
            {
                return this._enemySupport;
            }
        }

        public int getRow
        {
            get
            {
                return this.row;
            }
        }

        public float dmgBoost
        {
            get
            {
                return this.info.dmgBoost;
            }
        }

        /// <summary>
        /// Non-level fields show the raw language text. Level fields fill its placeholders with one
        /// text per level entry, in script order, for the level at the given position.
        /// </summary>
        public string GetLabel(Vector2 position)
        {
            if (!this._levelField)
            {
                return this.langText;
            }

            return GetLangText(GetLevelLabel(position).ToArray());
        }

        private IEnumerable<string> GetLevelLabel(Vector2 position)
        {
            foreach (var it in this._param)
            {
                if (!it.isLevel)
                {
                    continue;
                }
                yield return it.GetLevelText(GetLevel(position));
            }
        }

        /// <summary>
        /// Interpolates fromFix to toFix by level. For example, fromFix 100, toFix 300 and level
        /// 0.4 give 100 + 200 * 0.4 = 180.
        /// </summary>
        public int GetFixDamage(Vector2 point)
        {
            if (!this._levelField)
            {
                return this.info.fromFix;
            }
            return Mathf.RoundToInt(Mathf.Lerp(this.info.fromFix, this.info.toFix, this.GetLevel(point)));
        }

        /// <summary>
        /// Adds to the caller's running totals rather than replacing them, so several fields can be
        /// summed into the same heal and chakra variables.
        /// </summary>
        public void AddBuffPoint(Vector2 point, ref int heal, ref int chakra)
        {
            if (!this._levelField)
            {
                heal += this.info.fromHeal;
                chakra += this.info.fromChakra;
            }
            else
            {
                var level = this.GetLevel(point);
                heal += Mathf.RoundToInt(Mathf.Lerp(this.info.fromHeal, this.info.toHeal, level));
                chakra += Mathf.RoundToInt(Mathf.Lerp(this.info.fromChakra, this.info.toChakra, level));
            }
        }

        /// <summary>
        /// Filled by each entry's FieldSetup. The from values are the result at level 0, the far
        /// edge, and the to values the result at level 1, near the owner.
        /// </summary>
        public class Info
        {
            public int fromFix;
            public int toFix;
            public int fromHeal;
            public int toHeal;
            public int fromChakra;
            public int toChakra;
            public float dmgBoost;
        }

        Info info = new Info();

        /// <summary>
        /// Runs once from each constructor, and the three flags only ever turn on. A width of 0 or
        /// less falls back to an inverse of 1, so no division by zero occurs.
        /// </summary>
        private void Setup()
        {
            foreach (var it in this._param)
            {
                this._friendSupport |= it.support;
                this._enemySupport |= !it.support;
                this._levelField |= it.isLevel;
                it.FieldSetup(this._owner, info);
            }

            if (this._levelField)
            {
                this._levelInv = this._circle.width > 0 ? 1f / this._circle.width : 1f;
            }
        }

        /// <summary>
        /// Maps the integer step to 0, 0.2, 0.4 and so on up to 1.0, the t value used by the Lerp
        /// calls.
        /// </summary>
        public float GetLevel(Vector2 mapPoint)
        {
            return GetLevelInt(mapPoint) * 0.2f;
        }

        /// <summary>
        /// The distance from the owner's current map position, measured in circle widths, decides
        /// the step. Within half a width the step is 5, and each further tenth of a width, rounded
        /// up, removes one step, reaching 0 at a full width. With width 4, distance 3 gives 0.75,
        /// then (0.75 - 0.5) * 10 = 2.5, ceil 3, so step 2.
        /// </summary>
        public int GetLevelInt(Vector2 mapPoint)
        {
            if (!this._levelField)
            {
                // Non-level fields report step 0, so GetLevel returns 0 for them.
                return 0;
            }
            float needLength = (mapPoint - this._owner.mapPosition).magnitude * this._levelInv;
            if (needLength <= 0.5f)
            {
                return 5;
            }
            var level = Mathf.CeilToInt(((needLength - 0.5f) * 2f) * 5f);
            // The clamp keeps points beyond a full width at step 0 instead of a negative step.
            return Mathf.Clamp((5 - level), 0, 5);
        }

        /// <summary>
        /// Applies this field to another unit; the owner itself is skipped. Only entries whose
        /// support flag equals the support argument take part, so the caller picks the friendly or
        /// the enemy half of the script.
        /// </summary>
        public void AddBuff(CharacterUnit unit, PassiveStatus result, bool support)
        {
            if (this._owner == unit)
            {
                return;
            }
            var level = this.GetLevel(unit.mapPosition);
            foreach (var it in this._param)
            {
                if (it.support != support)
                {
                    continue;
                }
                // The level is set on every entry with the matching support flag before the type
                // check, so non-Field entries receive it too.
                it.SetLevel(level);
                if (!it.isPassiveType(PassiveType.Field))
                {
                    continue;
                }
                it.PassiveUpdate(PassiveType.Field, result);
            }
        }
    }

    /// <summary>
    /// Flat buff built from a single PassiveSkill. It has no distance falloff, and its display text
    /// is built once in the constructor.
    /// </summary>
    public class BuddyBuff : BaseBuff
    {
        public EntangledInt riseHP;

        public class Info
        {
            public EntangledInt heal;

            public float dmgBoost;

            public string appendText = string.Empty;

            /// <summary>
            /// hpRate and atkRate start at 1, while the other numeric fields start at 0 or null.
            /// </summary>
            public float hpRate = 1f;
            public float atkRate = 1f;
        }

        private Info info = new Info();

        private string buddyText = string.Empty;

        /// <summary>
        /// Each entry fills Info through BuddySetup and contributes one text, in script order.
        /// GetLangText then uses those texts as format arguments, or uses only the first one as a
        /// suffix for plain text.
        /// </summary>
        public BuddyBuff(PassiveSkill ps)
        {
            var script = ps.script;
            this._param = new Param(script);
            this.SetMask(ps);
            this.FormatTextSetup(ps.nameLangId);
            var list = new List<string>();
            foreach (var it in this._param)
            {
                it.BuddySetup(info);
                list.Add(it.GetText());
            }
            this.buddyText = GetLangText(list.ToArray());
        }

        public float dmgBoost
        {
            get
            {
                return this.info.dmgBoost;
            }
        }

        public int heal
        {
            get
            {
                // Info.heal stays null unless an entry sets it, and in that case 0 is reported.
                return this.info.heal != null ? this.info.heal.Value : 0;
            }
        }

        public float hpRate
        {
            get
            {
                return info.hpRate;
            }
        }

        public float atkRate
        {
            get
            {
                return info.atkRate;
            }
        }

        public string text
        {
            get
            {
                return this.buddyText;
            }
        }

        /// <summary>
        /// Only Buddy-type entries write into result; all other entries are skipped.
        /// </summary>
        public void AddBuff(PassiveStatus result)
        {
            foreach (var it in this._param)
            {
                if (!it.isPassiveType(PassiveType.Buddy))
                {
                    continue;
                }
                it.PassiveUpdate(PassiveType.Buddy, result);
            }
        }
    }

    /// <summary>
    /// Plain holders pairing a percent with an int value (ValuePer) or a float rate (RatePer).
    /// AbilityBuff.Info keeps lists of them.
    /// </summary>
    public class Percent
    {
        public float percent;
        public Percent(float percent)
        {
            this.percent = percent;
        }
    }

    public class ValuePer : Percent
    {
        public int value;
        public ValuePer(float percent, int value)
            : base(percent)
        {
            this.value = value;
        }
    }

    public class RatePer : Percent
    {
        public float rate;
        public RatePer(float percent, float rate)
            : base(percent)
        {
            this.rate = rate;
        }
    }

    /// <summary>
    /// Buff built from ability command strings. Each entry's AbilitySetup gathers its values into
    /// Info once, and the read-only properties below expose them.
    /// </summary>
    public class AbilityBuff : BaseBuff
    {
        /// <summary>
        /// Several commands are joined with &amp; into one script before the string constructor
        /// parses it; for example, "a" and "b" become "a&amp;b".
        /// </summary>
        public AbilityBuff(string[] commands) : this(string.Join("&", commands)) { }

        /// <summary>
        /// Defaults differ by field: the change targets start at -1, blow and follow at true, and
        /// viewSpdRate at 1. Other numbers start at zero, the lists start empty, and the arrays
        /// stay null until the constructor allocates them.
        /// </summary>
        public class Info
        {
            public int heal;

            public int hpRise;

            public int viewAtkRise;

            public int chakraRise;

            public int startUpChakra;

            public int startUpChakra_solo;

            public int startUpChakra_pvp;

            public float[] debuffUp;

            public int nextMapHeal;

            public int nextMapChakra;

            public bool nextMapDispel;

            public float[] attrAbs;

            public float[] attrCounter;

            /// <summary>
            /// バリア貫通
            /// </summary>
            public bool barrierPass;

            /// <summary>
            /// バリア解除
            /// </summary>
            public bool barrierBreak;

            /// <summary>
            /// スキルのターゲット
            /// </summary>
            public int changeTargetSkill = -1;

            /// <summary>
            /// 奥義のターゲット
            /// </summary>
            public int changeTargetSecret = -1;

            /// <summary>
            /// 吹っ飛び耐性
            /// </summary>
            public bool blow = true;

            /// <summary>
            /// 引き寄せ耐性
            /// </summary>
            public bool follow = true;

            /// <summary>
            /// スキルゲージ消費量
            /// </summary>
            public float consumeSkill;

            /// <summary>
            /// 奥義ゲージ消費量
            /// </summary>
            public float consumeSecret;

            /// <summary>
            /// スキルゲージ消費へ影響するアークの残量
            /// </summary>
            public int consumeSCount;

            /// <summary>
            /// 奥義ゲージ消費へ影響するアークの残量
            /// </summary>
            public int consumeSSCount;

            /// <summary>
            /// ギミックの抑制
            /// </summary>
            public int ignoreGimmick;

            public float viewSpdRate = 1f;

            public int viewSpdFix;

            public List<ValuePer> damagedChakraHeal = new List<ValuePer>();

            public List<ValuePer> attackedChakraHeal = new List<ValuePer>();

            public List<RatePer> atkUpHpLessThan = new List<RatePer>();

            public List<RatePer> spdUpHpLessThan = new List<RatePer>();

            /// <summary>
            /// 初速
            /// </summary>
            public List<TurnValue> firstAtkUp = new List<TurnValue>();

            public List<GameUtility.Group<float, float>> buildUp = new List<GameUtility.Group<float, float>>();

            public List<GameUtility.Group<float, float>> defeatedBuildUp = new List<GameUtility.Group<float, float>>();

            public int defeatedDamage;

            public int defeatedHeal;
            public int defeatedFrontHeal;
        }

        private Info info = new Info();

        public AbilityBuff(string command)
        {
            // attrAbs and attrCounter get five slots each, the same count PassiveStatus uses for
            // attrRelief. debuffUp gets one slot per BuffStatus entry and is zeroed.
            info.attrAbs = new float[5];
            info.attrCounter = new float[5];
            this.info.debuffUp = new float[BattleCompute.BuffStatus.cachedEnumLength];
            for (int i = this.info.debuffUp.Length - 1; 0 <= i; i--)
            {
                this.info.debuffUp[i] = 0f;
            }

            // The arrays are allocated before the entries run, since AbilitySetup receives the
            // whole Info.
            this._param = new Param(command);
            foreach (var it in this._param)
            {
                it.AbilitySetup(info);
            }
        }
        public int heal
        {
            get
            {
                return info.heal;
            }
        }

        public int hpRise
        {
            get
            {
                return this.info.hpRise;
            }
        }

        public int viewAtkRise
        {
            get
            {
                return this.info.viewAtkRise;
            }
        }

        public int chakraRise
        {
            get
            {
                return this.info.chakraRise;
            }
        }

        public int startUpChakra
        {
            get
            {
                return this.info.startUpChakra;
            }
        }

        public int startUpChakra_solo
        {
            get
            {
                return this.info.startUpChakra_solo;
            }
        }

        public int startUpChakra_pvp
        {
            get
            {
                return this.info.startUpChakra_pvp;
            }
        }

        /// <summary>
        /// The array and list getters return the stored object itself, so a caller that changes it
        /// changes this buff's data.
        /// </summary>
        public float[] debuffUp
        {
            get
            {
                return this.info.debuffUp;
            }
        }

        public int nextMapHeal
        {
            get
            {
                return this.info.nextMapHeal;
            }
        }

        public int nextMapChakra
        {
            get
            {
                return this.info.nextMapChakra;
            }
        }

        public bool nextMapDispel
        {
            get
            {
                return this.info.nextMapDispel;
            }
        }

        public float[] attrAbs
        {
            get
            {
                return this.info.attrAbs;
            }
        }

        public float[] attrCounter
        {
            get
            {
                return this.info.attrCounter;
            }
        }

        public bool barrierPass
        {
            get
            {
                return this.info.barrierPass;
            }
        }

        public bool barrierBreak
        {
            get
            {
                return this.info.barrierBreak;
            }
        }

        public int changeTargetSkill
        {
            get
            {
                return info.changeTargetSkill;
            }
        }

        public int changeTargetSecret
        {
            get
            {
                return info.changeTargetSecret;
            }
        }

        public float consumeSkill
        {
            get
            {
                return info.consumeSkill;
            }
        }

        public float consumeSecret
        {
            get
            {
                return info.consumeSecret;
            }
        }

        public int consumeSCount
        {
            get
            {
                return info.consumeSCount;
            }
        }

        public int consumeSSCount
        {
            get
            {
                return info.consumeSSCount;
            }
        }

        public bool blow
        {
            get
            {
                return info.blow;
            }
        }

        public bool follow
        {
            get
            {
                return info.follow;
            }
        }

        public int ignoreGimmick
        {
            get
            {
                return info.ignoreGimmick;
            }
        }

        public float viewSpdRate
        {
            get
            {
                return info.viewSpdRate;
            }
        }

        public int viewSpdFix
        {
            get
            {
                return info.viewSpdFix;
            }
        }

        public List<ValuePer> damagedChakraHeal
        {
            get
            {
                return info.damagedChakraHeal;
            }
        }

        public List<ValuePer> attackedChakraHeal
        {
            get
            {
                return info.attackedChakraHeal;
            }
        }

        public List<RatePer> atkUpHpLessThan
        {
            get
            {
                return info.atkUpHpLessThan;
            }
        }

        public List<RatePer> spdUpHpLessThan
        {
            get
            {
                return info.spdUpHpLessThan;
            }
        }

        /// <summary>
        /// 初速
        /// </summary>
        public List<TurnValue> firstAtkUp
        {
            get
            {
                return info.firstAtkUp;
            }
        }

        public List<GameUtility.Group<float, float>> buildUp
        {
            get
            {
                return info.buildUp;
            }
        }

        public List<GameUtility.Group<float, float>> defeatedBuildUp
        {
            get
            {
                return info.defeatedBuildUp;
            }
        }

        public int defeatedDamage
        {
            get
            {
                return info.defeatedDamage;
            }
        }

        public int defeatedHeal
        {
            get
            {
                return info.defeatedHeal;
            }
        }
        public int defeatedFrontHeal
        {
            get
            {
                return info.defeatedFrontHeal;
            }
        }

        /// <summary>
        /// Only Ability-type entries write into result.
        /// </summary>
        public void AddBuff(PassiveStatus result)
        {
            foreach (var it in this._param)
            {
                if (!it.isPassiveType(PassiveType.Ability))
                {
                    continue;
                }
                it.PassiveUpdate(PassiveType.Ability, result);
            }
        }
    }
}
