/*
 * Battle script rules for reducing damage and for raising the chance of applying debuffs. Each
 * class gives its ScriptType, a lookahead regex that recognises its text, a display format and the
 * number of values it reads. The two relief rules fold their rate into a PassiveStatus multiplier
 * in PassiveUpdate. The RiseUp rules add their rate to one slot of the ability's debuffUp array in
 * AbilitySetup, indexed by DebuffType, which here is an alias of BattleCompute.BuffType.
 */
using UnityEngine;

using BattleDisplay = BattleStateManager.BattleDisplay;
using ComVital = BattleCompute.CharacterUnitCompute.Vital;
using VitalInfo = BattleCompute.CharacterUnitCompute.DamageInfo.VitalInfo;
using DebuffType = BattleCompute.BuffType;

namespace BattleScript
{
	public class Script_Relief : ScriptType_None
	{
		public override ScriptType type { get { return ScriptType.Relief; } }
		public override PassiveType passiveMask { get { return PassiveType.Full; } }
		/// <summary>
		/// Both lookaheads must match somewhere in the text, in any order: 受けるダメージ anywhere, and
		/// the {0} slot followed by 軽減.
		/// </summary>
		public override string RegexFormat(PassiveType type) { return "^(?=.*受けるダメージ)(?=.*{0}軽減)"; }
		/// <summary>
		/// Equal to the value index that Rate reads in PassiveUpdate below.
		/// </summary>
		public override int buddyTextIdx { get { return 0; } }
		/// <summary>
		/// Several relief rules multiply together instead of adding: two 20% rules leave 0.8 × 0.8
		/// = 0.64 of the damage, which is 36% less, not 40%.
		/// </summary>
		public override void PassiveUpdate(PassiveType type, PassiveStatus passive) { passive.relief *= (1.0f - Rate(0)); }
		public override string DumpFormat() { return "ダメージを{0}%減少させる"; }
		/// <summary>
		/// One value: Rate(0), the share of damage removed.
		/// </summary>
		public override int requiredValueCnt { get { return 1; } }
	}
	public class Script_AttrRelief : ScriptType_None
	{
		public override ScriptType type { get { return ScriptType.AttrRelief; } }
		public override PassiveType passiveMask { get { return PassiveType.Full; } }
		/// <summary>
		/// The attribute name is built into the pattern from value 0, while the rate stays as the
		/// {1} slot, matching Rate(1).
		/// </summary>
		public override string RegexFormat(PassiveType type) { return "^(?=.*{1}軽減)" + "(?=.*" + debug_getAttributeName(0) + "属性)"; }
		public override int buddyTextIdx { get { return 1; } }
		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			// Value 0 is the attribute id and value 1 is the rate.
			int id = Fix(0);
			// Only ids 1 to 5 pass, because the clamp returns the id unchanged only inside that
			// range; each id maps to index id-1 of attrRelief, and anything else is ignored.
			if (id == Mathf.Clamp(id, 1, 5))
			{
				// For example, id 3 with a 25% rate multiplies attrRelief[2] by 0.75, and a second
				// such rule leaves 0.5625.
				passive.attrRelief[id - 1] *= (1.0f - Rate(1));
			}
		}
		public override string DumpFormat() { return "{0}属性のダメージを{1}%減少させる"; }
		/// <summary>
		/// Two values: the attribute id and the rate.
		/// </summary>
		public override int requiredValueCnt { get { return 2; } }
	}
	public class Script_AtkDownRiseUp : ScriptType_None
	{
		public override ScriptType type { get { return ScriptType.AtkDownRiseUp; } }
		/// <summary>
		/// Ability-only rules: they act through AbilitySetup, not PassiveUpdate.
		/// </summary>
		public override PassiveType passiveMask { get { return PassiveType.Ability; } }
		/// <summary>
		/// Three lookaheads that may match in any order: 攻撃力ダウン, 成功率 and the {0} slot.
		/// </summary>
		public override string RegexFormat(PassiveType type) { return "^(?=.*攻撃力ダウン)(?=.*成功率)(?=.*{0})"; }
		/// <summary>
		/// Chances from several rules are summed per debuff type and indexed by the DebuffType
		/// value, so the array must be large enough to hold every type used here.
		/// </summary>
		public override void AbilitySetup(AbilityBuff.Info ability) { ability.debuffUp[(int)DebuffType.AtkDown] += Rate(0); }
		public override string DumpFormat() { return "攻撃力ダウンの付与確率を{0}%加算する"; }
		public override int requiredValueCnt { get { return 1; } }
	}
	public class Script_SlipRiseUp : ScriptType_None
	{
		public override ScriptType type { get { return ScriptType.SlipRiseUp; } }
		public override PassiveType passiveMask { get { return PassiveType.Ability; } }
		public override string RegexFormat(PassiveType type) { return "^(?=.*スリップダメージ)(?=.*成功率)(?=.*{0})"; }
		/// <summary>
		/// Summed like the other RiseUp rules: for example, two 10% slip rules give debuffUp[Slip]
		/// a total of 0.2.
		/// </summary>
		public override void AbilitySetup(AbilityBuff.Info ability) { ability.debuffUp[(int)DebuffType.Slip] += Rate(0); }
		public override string DumpFormat() { return "スリップダメージの付与確率を{0}%加算する"; }
		public override int requiredValueCnt { get { return 1; } }
	}
	public class Script_HealBindRiseUp : ScriptType_None
	{
		public override ScriptType type { get { return ScriptType.HealBindRiseUp; } }
		public override PassiveType passiveMask { get { return PassiveType.Ability; } }
		public override string RegexFormat(PassiveType type) { return "^(?=.*体力回復不能)(?=.*成功率)(?=.*{0})"; }
		public override void AbilitySetup(AbilityBuff.Info ability) { ability.debuffUp[(int)DebuffType.HealBind] += Rate(0); }
		public override string DumpFormat() { return "体力回復不能の付与確率を{0}%加算する"; }
		public override int requiredValueCnt { get { return 1; } }
	}
	public class Script_BindRiseUp : ScriptType_None
	{
		public override ScriptType type { get { return ScriptType.BindRiseUp; } }
		public override PassiveType passiveMask { get { return PassiveType.Ability; } }
		public override string RegexFormat(PassiveType type) { return "^(?=.*行動不能)(?=.*成功率)(?=.*{0})"; }
		public override void AbilitySetup(AbilityBuff.Info ability) { ability.debuffUp[(int)DebuffType.Bind] += Rate(0); }
		public override string DumpFormat() { return "行動不能の付与確率を{0}%加算する"; }
		public override int requiredValueCnt { get { return 1; } }
	}
	public class Script_SkillBindRiseUp : ScriptType_None
	{
		public override ScriptType type { get { return ScriptType.SkillBindRiseUp; } }
		public override PassiveType passiveMask { get { return PassiveType.Ability; } }
		public override string RegexFormat(PassiveType type) { return "^(?=.*術不能)(?=.*成功率)(?=.*{0})"; }
		public override void AbilitySetup(AbilityBuff.Info ability) { ability.debuffUp[(int)DebuffType.SkillBind] += Rate(0); }
		public override string DumpFormat() { return "術不能の付与確率を{0}%加算する"; }
		public override int requiredValueCnt { get { return 1; } }
	}
}
