/*
 * Implements killer scripts that choose a damage multiplier from the target's state: a specific
 * buff being active, any debuff, a matching attribute or a matching character type. Each class
 * takes the same two steps. CalculateInfo writes the bonus rate to info.dmgRate when the condition
 * holds and the normal rate otherwise. CalculateStatus, under the same condition, adds only the
 * part of the bonus rate above 1.0 to status.otherRate. Both must test the same condition, or the
 * rate applied and the extra recorded in the status would disagree.
 */
using UnityEngine;

using BattleDisplay = BattleStateManager.BattleDisplay;

namespace BattleScript
{
	public class Script_AtkDownKiller : ScriptType_Killer
	{
		public override ScriptType type { get { return ScriptType.AtkDownKiller; } }
		public override string RegexFormat(PassiveType type) { return "^(?=.*攻撃力ダウン状態)(?=.*{0}倍)"; }
		/// <summary>
		/// Rate(0) applies when AtkDown is active on the target and Rate(1) otherwise; with 2.0 and
		/// 1.0, an afflicted target gets 2.0 and any other gets 1.0.
		/// </summary>
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.dmgRate = target.buff.GetBuff(BattleCompute.BuffType.AtkDown).isActive ? Rate(0) : Rate(1);
			return true;
		}
		public override void CalculateStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status)
		{
			// （通常時は考慮されていない）最終的な加算分を特効の上昇分に加算しておく
			if (target.buff.GetBuff(BattleCompute.BuffType.AtkDown).isActive)
			{
				// Only the excess over 1.0 is added: a Rate(0) of 1.5 adds 0.5, while 0.8 gives
				// -0.2, which Mathf.Max clamps to 0, so a rate below 1.0 never lowers otherRate.
				status.otherRate += Mathf.Max(0.0f, Rate(0) - 1.0f);
			}
		}
		/// <summary>
		/// The dump text names {1} before {0}, matching Rate(1) as the normal rate and Rate(0) as
		/// the bonus.
		/// </summary>
		public override string DumpFormat() { return "攻撃力{1}倍で攻撃。 対象が『攻撃力ダウン特効』だった場合、攻撃力{0}倍で攻撃"; }
		public override int requiredValueCnt { get { return 2; } }
	}
	public class Script_SlipKiller : ScriptType_Killer
	{
		public override ScriptType type { get { return ScriptType.SlipKiller; } }
		public override string RegexFormat(PassiveType type) { return "^(?=.*スリップダメージ状態)(?=.*{0}倍)"; }
		/// <summary>
		/// Follows the same pattern as the attack-down killer, keyed on the Slip buff.
		/// </summary>
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.dmgRate = target.buff.GetBuff(BattleCompute.BuffType.Slip).isActive ? Rate(0) : Rate(1);
			return true;
		}
		public override void CalculateStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status)
		{
			// （通常時は考慮されていない）最終的な加算分を特効の上昇分に加算しておく
			if (target.buff.GetBuff(BattleCompute.BuffType.Slip).isActive)
			{
				// With Slip active, a Rate(0) of 3.0 adds 2.0 here; without Slip nothing is added,
				// even though CalculateInfo still writes Rate(1).
				status.otherRate += Mathf.Max(0.0f, Rate(0) - 1.0f);
			}
		}
		public override string DumpFormat() { return "攻撃力{1}倍で攻撃。 対象が『スリップダメージ特効』だった場合、攻撃力{0}倍で攻撃"; }
		public override int requiredValueCnt { get { return 2; } }
	}
	public class Script_HealBindKiller : ScriptType_Killer
	{
		public override ScriptType type { get { return ScriptType.HealBindKiller; } }
		public override string RegexFormat(PassiveType type) { return "^(?=.*体力回復不能状態)(?=.*{0}倍)"; }
		/// <summary>
		/// The HealBind buff is fetched separately in CalculateInfo and CalculateStatus, so both
		/// must name the same BuffType.
		/// </summary>
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.dmgRate = target.buff.GetBuff(BattleCompute.BuffType.HealBind).isActive ? Rate(0) : Rate(1);
			return true;
		}
		public override void CalculateStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status)
		{
			// （通常時は考慮されていない）最終的な加算分を特効の上昇分に加算しておく
			if (target.buff.GetBuff(BattleCompute.BuffType.HealBind).isActive)
			{
				status.otherRate += Mathf.Max(0.0f, Rate(0) - 1.0f);
			}
		}
		public override string DumpFormat() { return "攻撃力{1}倍で攻撃。 対象が『体力回復不能特効』だった場合、攻撃力{0}倍で攻撃"; }
		public override int requiredValueCnt { get { return 2; } }
	}
	public class Script_BindKiller : ScriptType_Killer
	{
		public override ScriptType type { get { return ScriptType.BindKiller; } }
		public override string RegexFormat(PassiveType type) { return "^(?=.*行動不能状態)(?=.*{0}倍)"; }
		/// <summary>
		/// Keyed on Bind: Rate(0) for a bound target, Rate(1) otherwise.
		/// </summary>
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.dmgRate = target.buff.GetBuff(BattleCompute.BuffType.Bind).isActive ? Rate(0) : Rate(1);
			return true;
		}
		public override void CalculateStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status)
		{
			// （通常時は考慮されていない）最終的な加算分を特効の上昇分に加算しておく
			if (target.buff.GetBuff(BattleCompute.BuffType.Bind).isActive)
			{
				status.otherRate += Mathf.Max(0.0f, Rate(0) - 1.0f);
			}
		}
		public override string DumpFormat() { return "攻撃力{1}倍で攻撃。 対象が『行動不能特効』だった場合、攻撃力{0}倍で攻撃"; }
		public override int requiredValueCnt { get { return 2; } }
	}
	public class Script_SkillBindKiller : ScriptType_Killer
	{
		public override ScriptType type { get { return ScriptType.SkillBindKiller; } }
		public override string RegexFormat(PassiveType type) { return "^(?=.*術不能状態)(?=.*{0}倍)"; }
		/// <summary>
		/// Keyed on SkillBind, with two required values: the bonus rate, then the normal rate.
		/// </summary>
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.dmgRate = target.buff.GetBuff(BattleCompute.BuffType.SkillBind).isActive ? Rate(0) : Rate(1);
			return true;
		}
		public override void CalculateStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status)
		{
			// （通常時は考慮されていない）最終的な加算分を特効の上昇分に加算しておく
			if (target.buff.GetBuff(BattleCompute.BuffType.SkillBind).isActive)
			{
				status.otherRate += Mathf.Max(0.0f, Rate(0) - 1.0f);
			}
		}
		public override string DumpFormat() { return "攻撃力{1}倍で攻撃。 対象が『術不能特効』だった場合、攻撃力{0}倍で攻撃"; }
		public override int requiredValueCnt { get { return 2; } }
	}
	public class Script_ChangeBindKiller : ScriptType_Killer
	{
		public override ScriptType type { get { return ScriptType.ChangeBindKiller; } }
		public override string RegexFormat(PassiveType type) { return "^(?=.*交代不能状態)(?=.*{0}倍)"; }
		/// <summary>
		/// Keyed on ChangeBind, with the same clamp on the bonus excess in CalculateStatus.
		/// </summary>
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.dmgRate = target.buff.GetBuff(BattleCompute.BuffType.ChangeBind).isActive ? Rate(0) : Rate(1);
			return true;
		}
		public override void CalculateStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status)
		{
			// （通常時は考慮されていない）最終的な加算分を特効の上昇分に加算しておく
			if (target.buff.GetBuff(BattleCompute.BuffType.ChangeBind).isActive)
			{
				status.otherRate += Mathf.Max(0.0f, Rate(0) - 1.0f);
			}
		}
		public override string DumpFormat() { return "攻撃力{1}倍で攻撃。 対象が『交代不能特効』だった場合、攻撃力{0}倍で攻撃"; }
		public override int requiredValueCnt { get { return 2; } }
	}
	public class Script_ChakraBindKiller : ScriptType_Killer
	{
		public override ScriptType type { get { return ScriptType.ChakraBindKiller; } }
		public override string RegexFormat(PassiveType type) { return "^(?=.*チャクラ回復不能状態)(?=.*{0}倍)"; }
		/// <summary>
		/// Keyed on ChakraBind; a Rate(0) of 1.0 or less adds nothing to otherRate.
		/// </summary>
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.dmgRate = target.buff.GetBuff(BattleCompute.BuffType.ChakraBind).isActive ? Rate(0) : Rate(1);
			return true;
		}
		public override void CalculateStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status)
		{
			// （通常時は考慮されていない）最終的な加算分を特効の上昇分に加算しておく
			if (target.buff.GetBuff(BattleCompute.BuffType.ChakraBind).isActive)
			{
				status.otherRate += Mathf.Max(0.0f, Rate(0) - 1.0f);
			}
		}
		public override string DumpFormat() { return "攻撃力{1}倍で攻撃。 対象が『チャクラ回復不能特効』だった場合、攻撃力{0}倍で攻撃"; }
		public override int requiredValueCnt { get { return 2; } }
	}
	public class Script_DebuffKiller : ScriptType_Killer
	{
		public override ScriptType type { get { return ScriptType.DebuffKiller; } }
		public override string RegexFormat(PassiveType type) { return "^(?=.*状態異常)(?=.*{0}倍)"; }
		/// <summary>
		/// Tests target.buff.isDebuff() instead of a single BuffType, so Rate(0) applies whenever
		/// that call returns true.
		/// </summary>
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.dmgRate = target.buff.isDebuff() ? Rate(0) : Rate(1);
			return true;
		}
		public override void CalculateStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status)
		{
			// （通常時は考慮されていない）最終的な加算分を特効の上昇分に加算しておく
			if (target.buff.isDebuff())
			{
				status.otherRate += Mathf.Max(0.0f, Rate(0) - 1.0f);
			}
		}
		public override string DumpFormat() { return "攻撃力{1}倍で攻撃。 対象が付与効果中（なんらか1つでも含む）だった場合、攻撃力{0}倍で攻撃"; }
		public override int requiredValueCnt { get { return 2; } }
	}
	public class Script_AttrKiller : ScriptType_Killer
	{
		public override ScriptType type { get { return ScriptType.AttrKiller; } }
		/// <summary>
		/// Uses three values: Fix(0) is the attribute to match, Rate(1) the rate against it and
		/// Rate(2) the rate against any other attribute.
		/// </summary>
		public override PassiveType passiveMask { get { return PassiveType.Full; } }
		/// <summary>
		/// Builds the pattern by concatenation around debug_getAttributeName(0), leaving {1} as the
		/// rate placeholder, so index 0 is used up by the name rather than by a format slot.
		/// </summary>
		public override string RegexFormat(PassiveType type) { return "^(?=.*" + debug_getAttributeName(0) + "属性)" + "(?=.*{1}倍)"; }
		public override int buddyTextIdx { get { return 1; } }
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			// Compares target.attribute with Fix(0) directly; with Fix(0) 3 and rates 1.5 and 1.0,
			// only attribute-3 targets get 1.5.
			info.dmgRate = (target.attribute == Fix(0)) ? Rate(1) : Rate(2);
			return true;
		}
		public override void CalculateStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status)
		{
			// （通常時は考慮されていない）最終的な加算分を特効の上昇分に加算しておく
			if( target.attribute == Fix(0) )
			{
				// The extra comes from Rate(1), the matching-attribute rate, not from Rate(0) as
				// in the buff killers.
				status.otherRate += Mathf.Max(0.0f, Rate(1) - 1.0f);
			}
		}
		public override string DumpFormat() { return "{0}属性に対しては{1}倍、それ以外の属性には{2}倍"; }
		public override int requiredValueCnt { get { return 3; } }
	}
	public class Script_TypeKiller : ScriptType_Killer
	{
		public override ScriptType type { get { return ScriptType.TypeKiller; } }
		public override PassiveType passiveMask { get { return PassiveType.Full; } }
		/// <summary>
		/// Unlike the attribute killer, no literal is appended after the name, so the lookahead
		/// matches the name anywhere in the text.
		/// </summary>
		public override string RegexFormat(PassiveType type) { return "^(?=.*" + debug_getAttributeName(0) + ")" + "(?=.*{1}倍)"; }
		public override int buddyTextIdx { get { return 1; } }
		/// <summary>
		/// Casts Fix(0) to uint once, scans target.charaTypes and returns true at the first equal
		/// entry; an empty collection yields false, so the target gets the normal rate Rate(2).
		/// </summary>
		private bool CheckParam(BattleCompute.ICalculateObject target)
		{
			uint param = (uint)Fix(0);
			foreach (uint charaType in target.charaTypes)
			{
				if (param == charaType)
				{
					return true;
				}
			}
			return false;
		}
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			// Gives Rate(1) to a target whose types include Fix(0) and Rate(2) otherwise; a type
			// listed twice counts the same as once.
			info.dmgRate = CheckParam(target) ? Rate(1) : Rate(2);
			return true;
		}
		public override void CalculateStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status)
		{
			// （通常時は考慮されていない）最終的な加算分を特効の上昇分に加算しておく
			if (CheckParam(target))
			{
				// CheckParam runs again here instead of reusing the CalculateInfo result, so the
				// scan repeats on each call.
				status.otherRate += Mathf.Max(0.0f, Rate(1) - 1.0f);
			}
		}
		public override string DumpFormat() { return "所属ID{0}に対しては{1}倍、それ以外の所属には{2}倍"; }
		public override int requiredValueCnt { get { return 3; } }
	}
}
