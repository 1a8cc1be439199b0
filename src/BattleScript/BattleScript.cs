/*
 * Defines serializable battle script types. Each one names its ScriptType and uses passiveMask to
 * say which passive categories it joins. Each also supplies a lookahead regex and a dump format
 * text for its description. Effects reach the battle through hook overrides: AbilitySetup and
 * ConnectSetup write into buff info records, PassiveUpdate registers the script in a passive's
 * atkBuffs, and CalculateInfo and CalculateStatus write into the damage info or status they are
 * handed. Numeric parameters are read by index through Fix and Rate, and in every class here the
 * indices read stay below its requiredValueCnt. Two abstract bases, ScriptType_SpecialDamage and
 * ScriptType_Strengthen, fix hit type, support, gimmick and counter defaults and stub out every
 * hook, so their subclasses override only what differs.
 */
using System;
using UnityEngine;

namespace BattleScript
{
	/// <summary>
	/// Takes part in all passive categories (Full) and reads one value, Rate(0), which is applied
	/// only during skill-less damage computation.
	/// </summary>
	[Serializable]
	public class Script_Absorption : ScriptType_None
	{
		public override ScriptType type
		{
			get
			{
				return (ScriptType.Absorption);
			}
		}
		public override PassiveType passiveMask
		{
			get
			{
				return (PassiveType.Full);
			}
		}
		/// <summary>
		/// The pattern is a chain of lookaheads anchored at the start, so a text matches when it
		/// holds every fragment, in any order. Because '.' does not cross a newline by default in
		/// .NET, the fragments must all sit on the first line. The type argument is not used.
		/// </summary>
		public override string RegexFormat(PassiveType type)
		{
			return (@"^(?=.*与えたダメージ)(?=.*体力)(?=.*回復)");
		}

		public override int buddyTextIdx
		{
			get
			{
				return (0);
			}
		}
		/// <summary>
		/// Registers this script in atkBuffs whatever passive type is passed, and does nothing else
		/// here.
		/// </summary>
		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			passive.atkBuffs.Add(this);
		}
		/// <summary>
		/// Only a computation with no skill (skill == null) gets the bonus; with a skill the status
		/// is left unchanged. Rate(0) is added, not assigned, so two such scripts each returning
		/// 0.1 raise absRate by 0.2 over its starting value.
		/// </summary>
		public override void CalculateStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status)
		{
			if (skill == null)
			{
				status.absRate += Rate(0);
			}
		}
		public override string DumpFormat()
		{
			return ("与えたダメージの{0}%の量で体力を回復する");
		}
		public override int requiredValueCnt
		{
			get
			{
				return (1);
			}
		}
	}

	/// <summary>
	/// Ability-only script with two values: Fix(0) selects an attribute number and Rate(1) is the
	/// amount added for it.
	/// </summary>
	[Serializable]
	public class Script_AttrAbs : ScriptType_None
	{
		public override ScriptType type
		{
			get
			{
				return (ScriptType.AttrAbs);
			}
		}
		public override PassiveType passiveMask
		{
			get
			{
				return (PassiveType.Ability);
			}
		}
		/// <summary>
		/// The attribute name from debug_getAttributeName(0) is inserted through string.Format, so
		/// the second lookahead requires that name directly followed by the same suffix literal.
		/// </summary>
		public override string RegexFormat(PassiveType type)
		{
			return (@"^(?=.*吸収)" + string.Format(@"(?=.*{0}属性)", debug_getAttributeName(0)));
		}

		/// <summary>
		/// Fix(0) must lie in 1..5. For any value outside that range Mathf.Clamp returns a
		/// different number, the comparison fails, and the method returns without touching the
		/// array. Inside the range the number maps to a zero-based slot, so 3 goes to attrAbs[2]
		/// and 0 or 6 are ignored. Rate(1) is added, so scripts for the same attribute stack.
		/// </summary>
		public override void AbilitySetup(AbilityBuff.Info ability)
		{
			var attr = Fix(0);
			if (attr != Mathf.Clamp(attr, 1, 5))
			{
				return;
			}
			ability.attrAbs[attr - 1] += Rate(1);
		}
		public override string DumpFormat()
		{
			return ("{0}属性のダメージを無効化し、本来の被ダメージ量の{1}%の量で自身の体力を回復する");
		}
		public override int requiredValueCnt
		{
			get
			{
				return (2);
			}
		}
	}

	/// <summary>
	/// Same shape as Script_AttrAbs, but the amount goes into the attrCounter array instead.
	/// </summary>
	[Serializable]
	public class Script_AttrCounter : ScriptType_None
	{
		public override ScriptType type
		{
			get
			{
				return (ScriptType.AttrCounter);
			}
		}
		public override PassiveType passiveMask
		{
			get
			{
				return (PassiveType.Ability);
			}
		}
		public override string RegexFormat(PassiveType type)
		{
			return (@"^(?=.*相手に)" + string.Format(@"(?=.*{0}属性ダメージ)", debug_getAttributeName(0)));
		}

		/// <summary>
		/// Same 1..5 guard and attr - 1 indexing as Script_AttrAbs, for example 5 lands in
		/// attrCounter[4]. The += lets several scripts for one attribute accumulate.
		/// </summary>
		public override void AbilitySetup(AbilityBuff.Info ability)
		{
			var attr = Fix(0);
			if (attr != Mathf.Clamp(attr, 1, 5))
			{
				return;
			}
			ability.attrCounter[attr - 1] += Rate(1);
		}
		public override string DumpFormat()
		{
			return ("{0}属性のダメージを無効化し、本来の被ダメージ量の{1}%を相手に与える");
		}
		public override int requiredValueCnt
		{
			get
			{
				return (2);
			}
		}
	}

	/// <summary>
	/// Full-mask script that reads no values. It marks both the damage info and the damage status,
	/// so whichever of the two computations runs sees the attribute switched off.
	/// </summary>
	[Serializable]
	public class Script_NoAttrAttack : ScriptType_None
	{
		public override ScriptType type
		{
			get
			{
				return (ScriptType.NoAttrAttack);
			}
		}
		public override PassiveType passiveMask
		{
			get
			{
				return (PassiveType.Full);
			}
		}
		/// <summary>
		/// The second lookahead holds an alternation, so either of its two words satisfies it
		/// alongside the first fragment.
		/// </summary>
		public override string RegexFormat(PassiveType type)
		{
			return (@"^(?=.*属性)(?=.*無視|.*無効)");
		}
		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			passive.atkBuffs.Add(this);
		}
		/// <summary>
		/// Sets the flag and returns true unconditionally; target is not consulted.
		/// </summary>
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.noAttribute = true;
			return (true);
		}
		/// <summary>
		/// Unlike Script_Absorption there is no skill check, so the flag is set with or without a
		/// skill.
		/// </summary>
		public override void CalculateStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status)
		{
			status.noAttribute = true;
		}
		public override string DumpFormat()
		{
			return ("属性を無視して攻撃する（相性によるダメージ増減や、無効・吸収・反射が発生しない）");
		}
	}

	/// <summary>
	/// Ability-only flag script that reads no values; the assignment is idempotent, so applying it
	/// twice equals applying it once.
	/// </summary>
	[Serializable]
	public class Script_BarrierPass : ScriptType_None
	{
		public override ScriptType type
		{
			get
			{
				return (ScriptType.BarrierPass);
			}
		}
		public override PassiveType passiveMask
		{
			get
			{
				return (PassiveType.Ability);
			}
		}
		public override string RegexFormat(PassiveType type)
		{
			return (@"^(?=.*バリア)(?=.*無視)");
		}

		public override void AbilitySetup(AbilityBuff.Info ability)
		{
			ability.barrierPass = true;
		}
		public override string DumpFormat()
		{
			return ("バリアの効果を無視して攻撃する（バリアの耐久力は減らない）");
		}
	}

	/// <summary>
	/// Like Script_BarrierPass but sets barrierBreak; both flags can be set on the same ability
	/// record independently.
	/// </summary>
	[Serializable]
	public class Script_BarrierBreak : ScriptType_None
	{
		public override ScriptType type
		{
			get
			{
				return (ScriptType.BarrierBreak);
			}
		}
		public override PassiveType passiveMask
		{
			get
			{
				return (PassiveType.Ability);
			}
		}
		public override string RegexFormat(PassiveType type)
		{
			return (@"^(?=.*バリア)(?=.*打消し)");
		}

		public override void AbilitySetup(AbilityBuff.Info ability)
		{
			ability.barrierBreak = true;
		}
		public override string DumpFormat()
		{
			return ("バリアの効果を即座に打ち消して攻撃する");
		}
	}

	/// <summary>
	/// Declares passiveMask None and one value but overrides no hook, so any behaviour beyond its
	/// type, mask and texts comes from ScriptType_None.
	/// </summary>
	[Serializable]
	public class Script_Instead : ScriptType_None
	{
		public override ScriptType type
		{
			get
			{
				return (ScriptType.Instead);
			}
		}
		public override PassiveType passiveMask
		{
			get
			{
				return (PassiveType.None);
			}
		}
		public override string RegexFormat(PassiveType type)
		{
			return (@"^(?=.*{0})(?=.*肩代わり)");
		}
		public override string DumpFormat()
		{
			return ("※未実装");
		}
		public override int requiredValueCnt
		{
			get
			{
				return (1);
			}
		}
	}

	/// <summary>
	/// Clears ability.blow by assignment rather than toggling, so repeated application keeps it
	/// false.
	/// </summary>
	[Serializable]
	public class Script_BlowInvalid : ScriptType_None
	{
		public override ScriptType type
		{
			get
			{
				return (ScriptType.BlowInvalid);
			}
		}
		public override PassiveType passiveMask
		{
			get
			{
				return (PassiveType.Ability);
			}
		}
		public override string RegexFormat(PassiveType type)
		{
			return (@"^(?=.*吹き飛ばし)(?=.*無効)");
		}

		public override void AbilitySetup(AbilityBuff.Info ability)
		{
			ability.blow = false;
		}
		public override string DumpFormat()
		{
			return ("吹き飛ばしを無効化する");
		}
	}

	/// <summary>
	/// Clears ability.follow the same way Script_BlowInvalid clears blow.
	/// </summary>
	[Serializable]
	public class Script_FollowInvalid : ScriptType_None
	{
		public override ScriptType type
		{
			get
			{
				return (ScriptType.FollowInvalid);
			}
		}
		public override PassiveType passiveMask
		{
			get
			{
				return (PassiveType.Ability);
			}
		}
		public override string RegexFormat(PassiveType type)
		{
			return (@"^(?=.*追撃)(?=.*無効)");
		}

		public override void AbilitySetup(AbilityBuff.Info ability)
		{
			ability.follow = false;
		}
		public override string DumpFormat()
		{
			return ("追撃を無効化する");
		}
	}

	/// <summary>
	/// Passive mask None; its only effect runs through CalculateInfo.
	/// </summary>
	[Serializable]
	public class Script_LineBack : ScriptType_None
	{
		public override ScriptType type
		{
			get
			{
				return (ScriptType.LineBack);
			}
		}
		public override PassiveType passiveMask
		{
			get
			{
				return (PassiveType.None);
			}
		}
		public override string RegexFormat(PassiveType type)
		{
			return (@"^(?=.*素早さゲージ)(?=.*左に戻す)");
		}

		/// <summary>
		/// Writes Fix(0) onto the target object, not into info. This is an assignment, so when
		/// several of these run, the last one's value is what the target keeps. Always returns
		/// true.
		/// </summary>
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			target.lineBack = Fix(0);
			return (true);
		}
		public override string DumpFormat()
		{
			return ("速度ゲージの値を{0}減らす");
		}
		public override int requiredValueCnt
		{
			get
			{
				return (1);
			}
		}
	}

	/// <summary>
	/// Ability | Field is a flag combination, so the script joins both categories. Like
	/// Script_NoAttrAttack it sets the matching flag on both the status and the info paths.
	/// </summary>
	[Serializable]
	public class Script_IgnoreRelief : ScriptType_None
	{
		public override ScriptType type
		{
			get
			{
				return (ScriptType.IgnoreRelief);
			}
		}
		public override PassiveType passiveMask
		{
			get
			{
				return (PassiveType.Ability | PassiveType.Field);
			}
		}
		/// <summary>
		/// The inner group (無視|無効化) lets either word satisfy the second lookahead.
		/// </summary>
		public override string RegexFormat(PassiveType type)
		{
			return (@"^(?=.*軽減)(?=.*(無視|無効化))");
		}

		public override int buddyTextIdx
		{
			get
			{
				return (0);
			}
		}
		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			passive.atkBuffs.Add(this);
		}
		/// <summary>
		/// Applies whether or not a skill is present.
		/// </summary>
		public override void CalculateStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status)
		{
			status.ignoreRelief = true;
		}
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.ignoreRelief = true;
			return (true);
		}
		public override string DumpFormat()
		{
			return ("ダメージ軽減効果を無効化する");
		}
	}

	/// <summary>
	/// Base for special-damage scripts. It reports hitType SpecialDamage, support false, no chain,
	/// share, protect-sensor or PvP timer, and no gimmick (id -1, data null). buddyTextIdx and
	/// isTurnIndex are -1 and requiredValueCnt is 3. Every setup hook is empty and CalculateInfo
	/// returns false, so a subclass only supplies type, texts and the hooks it needs.
	/// </summary>
	[Serializable]
	public abstract class ScriptType_SpecialDamage : DetailScript
	{
		public override PassiveType passiveMask
		{
			get
			{
				return (PassiveType.None);
			}
		}

		public override ComHitType hitType
		{
			get
			{
				return (ComHitType.SpecialDamage);
			}
		}
		public override bool support
		{
			get
			{
				return (false);
			}
		}
		public override bool isChain
		{
			get
			{
				return (false);
			}
		}
		public override bool isShare
		{
			get
			{
				return (false);
			}
		}
		public override bool isProtectSensor
		{
			get
			{
				return (false);
			}
		}
		public override bool isGimmick
		{
			get
			{
				return (false);
			}
		}
		public override int gimmickId
		{
			get
			{
				return (-1);
			}
		}
		public override Gimmick.Data gimmick
		{
			get
			{
				return (null);
			}
		}

		public override int buddyTextIdx
		{
			get
			{
				return (-1);
			}
		}
		public override int isTurnIndex
		{
			get
			{
				return (-1);
			}
		}
		public override int requiredValueCnt
		{
			get
			{
				return (3);
			}
		}
		public override bool isPvPTimer
		{
			get
			{
				return (false);
			}
		}

		/// <summary>
		/// The passive mask here is None, and PassiveUpdate is also empty, so these scripts add
		/// nothing to any passive.
		/// </summary>
		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
		}
		public override void FieldSetup(CharacterUnit owner, FieldBuff.Info field)
		{
		}
		public override void BuddySetup(BuddyBuff.Info buddy)
		{
		}
		public override void AbilitySetup(AbilityBuff.Info ability)
		{
		}
		public override void ConnectSetup(ConnectBuff.Info connect)
		{
		}
		public override void ConnectUpdate(CharacterUnit owner)
		{
		}
		/// <summary>
		/// Default returns false; Script_CounterSkill overrides it to fill info and return true.
		/// </summary>
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			return (false);
		}
		public override void CalculateStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status)
		{
		}
		public override void CalculateChainStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status)
		{
		}
	}

	/// <summary>
	/// Uses all three values the base requires: Rate(0) is the damage multiplier, Fix(1) the
	/// counter amount and Fix(2) the counter ID.
	/// </summary>
	[Serializable]
	public class Script_CounterSkill : ScriptType_SpecialDamage
	{
		public override ScriptType type
		{
			get
			{
				return (ScriptType.CounterSkill);
			}
		}
		public override string RegexFormat(PassiveType type)
		{
			return (@"^(?=.*忍術)(?=.*無効)(?=.*{0}倍)");
		}

		/// <summary>
		/// Mathf.Max floors the amount at 1: Fix(1) of 0 or -2 gives 1, and 4 stays 4.
		/// </summary>
		public override int getExCounter
		{
			get
			{
				return (Mathf.Max(1, Fix(1)));
			}
		}
		/// <summary>
		/// Passed through unchanged, so any stored number, negatives included, is returned as is.
		/// </summary>
		public override int getExCounterID
		{
			get
			{
				return (Fix(2));
			}
		}
		/// <summary>
		/// dmgRate is assigned rather than added, replacing whatever rate info held.
		/// </summary>
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.dmgRate = Rate(0);
			return (true);
		}
		public override string DumpFormat()
		{
			return ("術者の忍術を無効にし、{0}倍のダメージを与える( 使用時にチャクラゲージを{1}消費する )");
		}
	}

	/// <summary>
	/// Base for strengthening scripts. It reports hitType Strengthen and support true, counter
	/// amount 0 and counter ID -1, and no gimmick. buddyTextIdx is 0, unlike
	/// ScriptType_SpecialDamage's -1. requiredValueCnt is 0 and isTurnIndex -1. Concrete subclasses
	/// raise the value count, set isTurnIndex, and override CalculateInfo to choose a BuffType in
	/// slot 0.
	/// </summary>
	[Serializable]
	public abstract class ScriptType_Strengthen : DetailScript
	{
		public override PassiveType passiveMask
		{
			get
			{
				return (PassiveType.None);
			}
		}

		public override ComHitType hitType
		{
			get
			{
				return (ComHitType.Strengthen);
			}
		}
		public override bool support
		{
			get
			{
				return (true);
			}
		}
		public override bool isChain
		{
			get
			{
				return (false);
			}
		}
		public override bool isShare
		{
			get
			{
				return (false);
			}
		}
		public override bool isProtectSensor
		{
			get
			{
				return (false);
			}
		}
		public override int getExCounter
		{
			get
			{
				return (0);
			}
		}
		public override int getExCounterID
		{
			get
			{
				return (-1);
			}
		}
		public override bool isGimmick
		{
			get
			{
				return (false);
			}
		}
		public override int gimmickId
		{
			get
			{
				return (-1);
			}
		}
		public override Gimmick.Data gimmick
		{
			get
			{
				return (null);
			}
		}

		public override int buddyTextIdx
		{
			get
			{
				return (0);
			}
		}
		public override int isTurnIndex
		{
			get
			{
				return (-1);
			}
		}
		public override int requiredValueCnt
		{
			get
			{
				return (0);
			}
		}
		public override bool isPvPTimer
		{
			get
			{
				return (false);
			}
		}

		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
		}
		public override void FieldSetup(CharacterUnit owner, FieldBuff.Info field)
		{
		}
		public override void BuddySetup(BuddyBuff.Info buddy)
		{
		}
		public override void AbilitySetup(AbilityBuff.Info ability)
		{
		}
		public override void ConnectSetup(ConnectBuff.Info connect)
		{
		}
		public override void ConnectUpdate(CharacterUnit owner)
		{
		}
		/// <summary>
		/// Default returns false; every concrete subclass here overrides it to set buffType and
		/// buffSlot = 0 and return true.
		/// </summary>
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			return (false);
		}
		public override void CalculateStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status)
		{
		}
		public override void CalculateChainStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status)
		{
		}
	}

	/// <summary>
	/// Two values. Fix(0) feeds the rate lookup used in the regex, and isTurnIndex is 1.
	/// </summary>
	[Serializable]
	public class Script_AtkUp : ScriptType_Strengthen
	{
		public override ScriptType type
		{
			get
			{
				return (ScriptType.AtkUp);
			}
		}
		/// <summary>
		/// Only the appended lookahead goes through string.Format, so the literal part keeps its
		/// {1} placeholder as written. The rate is turned into a percentage increase: a rate of 1.5
		/// gives 150 - 100 = 50, so the text must contain "50%".
		/// </summary>
		public override string RegexFormat(PassiveType type)
		{
			return (@"^(?=.*攻撃力アップ)(?=.*{1}ターン)" + string.Format(@"(?=.*{0}%)", BattleCompute.BuffStatus.gGetAtkUpRate(Fix(0)) * 100.0f - 100.0f));
		}

		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.buffType = BattleCompute.BuffType.AtkUp;
			info.buffSlot = 0;
			return (true);
		}
		public override string DumpFormat()
		{
			return ("攻撃力アップを{0}ランクアップし、{1}ターン間延長する");
		}
		public override int isTurnIndex
		{
			get
			{
				return (1);
			}
		}
		public override int requiredValueCnt
		{
			get
			{
				return (2);
			}
		}
	}

	/// <summary>
	/// Overrides the base mask to Connect, the only hook path besides CalculateInfo it uses.
	/// </summary>
	[Serializable]
	public class Script_Protect : ScriptType_Strengthen
	{
		public override ScriptType type
		{
			get
			{
				return (ScriptType.Protect);
			}
		}
		public override PassiveType passiveMask
		{
			get
			{
				return (PassiveType.Connect);
			}
		}
		public override string RegexFormat(PassiveType type)
		{
			// No string.Format is applied, so both {0} and {1} stay in the returned pattern as
			// written.
			return (@"^(?=.*確実)(?=.*回避)(?=.*{0}回)(?=.*{1}ターン)");
		}

		/// <summary>
		/// Assigns Fix(0), replacing any earlier protect value on the record rather than adding to
		/// it.
		/// </summary>
		public override void ConnectSetup(ConnectBuff.Info connect)
		{
			connect.protect = Fix(0);
		}
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.buffType = BattleCompute.BuffType.Protect;
			info.buffSlot = 0;
			return (true);
		}
		public override string DumpFormat()
		{
			return ("無敵を{0}ランクアップし、{1}ターン間延長する");
		}
		public override int isTurnIndex
		{
			get
			{
				return (1);
			}
		}
		public override int requiredValueCnt
		{
			get
			{
				return (2);
			}
		}
	}

	/// <summary>
	/// Connect-mask script whose ConnectSetup stores Fix(0) in connect.barrier by assignment,
	/// mirroring Script_Protect.
	/// </summary>
	[Serializable]
	public class Script_Barrier : ScriptType_Strengthen
	{
		public override ScriptType type
		{
			get
			{
				return (ScriptType.Barrier);
			}
		}
		public override PassiveType passiveMask
		{
			get
			{
				return (PassiveType.Connect);
			}
		}
		public override string RegexFormat(PassiveType type)
		{
			// gGetBarrierRank's result is formatted unscaled, with no *100, unlike the
			// percentage-based types.
			return (@"^(?=.*防ぐ)(?=.*{1}ターン)" + string.Format(@"(?=.*{0}ダメージ)", BattleCompute.BuffStatus.gGetBarrierRank(Fix(0))));
		}

		public override void ConnectSetup(ConnectBuff.Info connect)
		{
			connect.barrier = Fix(0);
		}
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.buffType = BattleCompute.BuffType.Barrier;
			info.buffSlot = 0;
			return (true);
		}
		public override string DumpFormat()
		{
			return ("バリアを{0}ランクアップし、{1}ターン間延長する");
		}
		public override int isTurnIndex
		{
			get
			{
				return (1);
			}
		}
		public override int requiredValueCnt
		{
			get
			{
				return (2);
			}
		}
	}

	/// <summary>
	/// Uses the base Connect-free mask (None) and only selects the ScapeGoat buff type in
	/// CalculateInfo.
	/// </summary>
	[Serializable]
	public class Script_AddScapeGoat : ScriptType_Strengthen
	{
		public override ScriptType type
		{
			get
			{
				return (ScriptType.AddScapeGoat);
			}
		}
		public override string RegexFormat(PassiveType type)
		{
			// The rate is multiplied by 100 with no offset: 0.5 gives 50, so the text must contain
			// "50%".
			return (@"^(?=.*回避効果)(?=.*{1}ターン)" + string.Format(@"(?=.*{0}%)", BattleCompute.BuffStatus.gGetScapeGoatRate(Fix(0)) * 100.0f));
		}

		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.buffType = BattleCompute.BuffType.ScapeGoat;
			info.buffSlot = 0;
			return (true);
		}
		public override string DumpFormat()
		{
			return ("変わり身を{0}ランクアップし、{1}ターン間延長する");
		}
		public override int isTurnIndex
		{
			get
			{
				return (1);
			}
		}
		public override int requiredValueCnt
		{
			get
			{
				return (2);
			}
		}
	}

	/// <summary>
	/// The only strengthen type here declaring three values, with isTurnIndex 2 and isPvPTimer
	/// true.
	/// </summary>
	[Serializable]
	public class Script_AddRelief : ScriptType_Strengthen
	{
		public override ScriptType type
		{
			get
			{
				return (ScriptType.AddRelief);
			}
		}
		public override string RegexFormat(PassiveType type)
		{
			// Same scaling as Script_AddScapeGoat: a relief rate of 0.25 yields "25%" in the
			// pattern.
			return (@"^(?=.*ダメージ)(?=.*軽減)(?=.*{1}ターン)" + string.Format(@"(?=.*{0}%)", BattleCompute.BuffStatus.gGetReliefRate(Fix(0)) * 100.0f));
		}

		public override bool isPvPTimer
		{
			get
			{
				return (true);
			}
		}
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.buffType = BattleCompute.BuffType.Relief;
			info.buffSlot = 0;
			return (true);
		}
		public override string DumpFormat()
		{
			return ("ダメージ軽減を{0}ランクアップし、{1}ターン間延長する");
		}
		public override int isTurnIndex
		{
			get
			{
				return (2);
			}
		}
		public override int requiredValueCnt
		{
			get
			{
				return (3);
			}
		}
	}

	/// <summary>
	/// Shares AtkUp's percentage-increase scaling and, like Script_AddRelief, reports isPvPTimer
	/// true.
	/// </summary>
	[Serializable]
	public class Script_SpeedUp : ScriptType_Strengthen
	{
		public override ScriptType type
		{
			get
			{
				return (ScriptType.SpeedUp);
			}
		}
		public override string RegexFormat(PassiveType type)
		{
			// A speed rate of 1.5 becomes 150 - 100 = 50, so the pattern requires "50%".
			return (@"^(?=.*素早さアップ)(?=.*{1}ターン)" + string.Format(@"(?=.*{0}%)", BattleCompute.BuffStatus.gGetSpeedUpRate(Fix(0)) * 100.0f - 100.0f));
		}

		public override bool isPvPTimer
		{
			get
			{
				return (true);
			}
		}
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.buffType = BattleCompute.BuffType.SpeedUp;
			info.buffSlot = 0;
			return (true);
		}
		public override string DumpFormat()
		{
			return ("速度アップを{0}ランクアップし、{1}ターン間延長する");
		}
		public override int isTurnIndex
		{
			get
			{
				return (1);
			}
		}
		public override int requiredValueCnt
		{
			get
			{
				return (2);
			}
		}
	}

	/// <summary>
	/// Two values with isTurnIndex 1; its pattern and dump text use placeholders only.
	/// </summary>
	[Serializable]
	public class Script_TurnHeal : ScriptType_Strengthen
	{
		public override ScriptType type
		{
			get
			{
				return (ScriptType.TurnHeal);
			}
		}
		public override string RegexFormat(PassiveType type)
		{
			// No string.Format runs here, so both placeholders remain in the returned pattern as
			// written.
			return (@"^(?=.*{1}ターン)(?=.*{0}回復)");
		}

		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.buffType = BattleCompute.BuffType.TurnHeal;
			info.buffSlot = 0;
			return (true);
		}
		public override string DumpFormat()
		{
			return ("体力を{0}回復し、{1}ターン延長する");
		}
		public override int isTurnIndex
		{
			get
			{
				return (1);
			}
		}
		public override int requiredValueCnt
		{
			get
			{
				return (2);
			}
		}
	}

	/// <summary>
	/// All ten resistance types that follow share one shape: gGetResistRate(Fix(0)) * 100 in the
	/// pattern, two values, isTurnIndex 1, and a distinct BuffType in slot 0. Changing
	/// gGetResistRate's scale therefore changes every one of their patterns.
	/// </summary>
	[Serializable]
	public class Script_AddResAtkDown : ScriptType_Strengthen
	{
		public override ScriptType type
		{
			get
			{
				return (ScriptType.AddResAtkDown);
			}
		}
		public override string RegexFormat(PassiveType type)
		{
			// A resist rate of 0.5 formats as 50, so the text must contain "50%".
			return (@"^(?=.*攻撃力ダウン耐性)(?=.*{1}ターン)" + string.Format(@"(?=.*{0}%)", BattleCompute.BuffStatus.gGetResistRate(Fix(0)) * 100.0f));
		}

		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.buffType = BattleCompute.BuffType.ResAtkDown;
			info.buffSlot = 0;
			return (true);
		}
		public override string DumpFormat()
		{
			return ("攻撃力ダウン耐性を{0}ランクアップし、{1}ターン間延長する");
		}
		public override int isTurnIndex
		{
			get
			{
				return (1);
			}
		}
		public override int requiredValueCnt
		{
			get
			{
				return (2);
			}
		}
	}

	/// <summary>
	/// Resistance type selecting BuffType.ResSlip; otherwise identical in shape to
	/// Script_AddResAtkDown.
	/// </summary>
	[Serializable]
	public class Script_AddResSlip : ScriptType_Strengthen
	{
		public override ScriptType type
		{
			get
			{
				return (ScriptType.AddResSlip);
			}
		}
		public override string RegexFormat(PassiveType type)
		{
			return (@"^(?=.*スリップダメージ耐性)(?=.*{1}ターン)" + string.Format(@"(?=.*{0}%)", BattleCompute.BuffStatus.gGetResistRate(Fix(0)) * 100.0f));
		}

		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.buffType = BattleCompute.BuffType.ResSlip;
			info.buffSlot = 0;
			return (true);
		}
		public override string DumpFormat()
		{
			return ("スリップダメージ耐性を{0}ランクアップし、{1}ターン間延長する");
		}
		public override int isTurnIndex
		{
			get
			{
				return (1);
			}
		}
		public override int requiredValueCnt
		{
			get
			{
				return (2);
			}
		}
	}

	/// <summary>
	/// Resistance type selecting BuffType.ResHealBind.
	/// </summary>
	[Serializable]
	public class Script_AddResHealBind : ScriptType_Strengthen
	{
		public override ScriptType type
		{
			get
			{
				return (ScriptType.AddResHealBind);
			}
		}
		public override string RegexFormat(PassiveType type)
		{
			return (@"^(?=.*体力回復不能耐性)(?=.*{1}ターン)" + string.Format(@"(?=.*{0}%)", BattleCompute.BuffStatus.gGetResistRate(Fix(0)) * 100.0f));
		}

		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.buffType = BattleCompute.BuffType.ResHealBind;
			info.buffSlot = 0;
			return (true);
		}
		public override string DumpFormat()
		{
			return ("HP回復不能耐性を{0}ランクアップし、{1}ターン間延長する");
		}
		public override int isTurnIndex
		{
			get
			{
				return (1);
			}
		}
		public override int requiredValueCnt
		{
			get
			{
				return (2);
			}
		}
	}

	/// <summary>
	/// Resistance type selecting BuffType.ResBind.
	/// </summary>
	[Serializable]
	public class Script_AddResBind : ScriptType_Strengthen
	{
		public override ScriptType type
		{
			get
			{
				return (ScriptType.AddResBind);
			}
		}
		public override string RegexFormat(PassiveType type)
		{
			return (@"^(?=.*行動不能耐性)(?=.*{1}ターン)" + string.Format(@"(?=.*{0}%)", BattleCompute.BuffStatus.gGetResistRate(Fix(0)) * 100.0f));
		}

		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.buffType = BattleCompute.BuffType.ResBind;
			info.buffSlot = 0;
			return (true);
		}
		public override string DumpFormat()
		{
			return ("行動不能耐性を{0}ランクアップし、{1}ターン間延長する");
		}
		public override int isTurnIndex
		{
			get
			{
				return (1);
			}
		}
		public override int requiredValueCnt
		{
			get
			{
				return (2);
			}
		}
	}

	/// <summary>
	/// Resistance type selecting BuffType.ResSkillBind.
	/// </summary>
	[Serializable]
	public class Script_AddResSkillBind : ScriptType_Strengthen
	{
		public override ScriptType type
		{
			get
			{
				return (ScriptType.AddResSkillBind);
			}
		}
		public override string RegexFormat(PassiveType type)
		{
			return (@"^(?=.*術不能耐性)(?=.*{1}ターン)" + string.Format(@"(?=.*{0}%)", BattleCompute.BuffStatus.gGetResistRate(Fix(0)) * 100.0f));
		}

		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.buffType = BattleCompute.BuffType.ResSkillBind;
			info.buffSlot = 0;
			return (true);
		}
		public override string DumpFormat()
		{
			return ("術不能耐性を{0}ランクアップし、{1}ターン間延長する");
		}
		public override int isTurnIndex
		{
			get
			{
				return (1);
			}
		}
		public override int requiredValueCnt
		{
			get
			{
				return (2);
			}
		}
	}

	/// <summary>
	/// Resistance type selecting BuffType.ResChangeBind.
	/// </summary>
	[Serializable]
	public class Script_AddResChangeBind : ScriptType_Strengthen
	{
		public override ScriptType type
		{
			get
			{
				return (ScriptType.AddResChangeBind);
			}
		}
		public override string RegexFormat(PassiveType type)
		{
			return (@"^(?=.*交代不能耐性)(?=.*{1}ターン)" + string.Format(@"(?=.*{0}%)", BattleCompute.BuffStatus.gGetResistRate(Fix(0)) * 100.0f));
		}

		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.buffType = BattleCompute.BuffType.ResChangeBind;
			info.buffSlot = 0;
			return (true);
		}
		public override string DumpFormat()
		{
			return ("交代不能耐性を{0}ランクアップし、{1}ターン間延長する");
		}
		public override int isTurnIndex
		{
			get
			{
				return (1);
			}
		}
		public override int requiredValueCnt
		{
			get
			{
				return (2);
			}
		}
	}

	/// <summary>
	/// Resistance type selecting BuffType.ResChakraBind.
	/// </summary>
	[Serializable]
	public class Script_AddResChakraBind : ScriptType_Strengthen
	{
		public override ScriptType type
		{
			get
			{
				return (ScriptType.AddResChakraBind);
			}
		}
		public override string RegexFormat(PassiveType type)
		{
			return (@"^(?=.*チャクラ回復不能耐性)(?=.*{1}ターン)" + string.Format(@"(?=.*{0}%)", BattleCompute.BuffStatus.gGetResistRate(Fix(0)) * 100.0f));
		}

		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.buffType = BattleCompute.BuffType.ResChakraBind;
			info.buffSlot = 0;
			return (true);
		}
		public override string DumpFormat()
		{
			return ("チャクラ回復不能耐性を{0}ランクアップし、{1}ターン間延長する");
		}
		public override int isTurnIndex
		{
			get
			{
				return (1);
			}
		}
		public override int requiredValueCnt
		{
			get
			{
				return (2);
			}
		}
	}

	/// <summary>
	/// Resistance type selecting BuffType.ResSpeedDown.
	/// </summary>
	[Serializable]
	public class Script_AddResSpeedDown : ScriptType_Strengthen
	{
		public override ScriptType type
		{
			get
			{
				return (ScriptType.AddResSpeedDown);
			}
		}
		public override string RegexFormat(PassiveType type)
		{
			return (@"^(?=.*速度ダウン耐性)(?=.*{1}ターン)" + string.Format(@"(?=.*{0}%)", BattleCompute.BuffStatus.gGetResistRate(Fix(0)) * 100.0f));
		}

		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.buffType = BattleCompute.BuffType.ResSpeedDown;
			info.buffSlot = 0;
			return (true);
		}
		public override string DumpFormat()
		{
			return ("速度ダウン耐性を{0}ランクアップし、{1}ターン間延長する");
		}
		public override int isTurnIndex
		{
			get
			{
				return (1);
			}
		}
		public override int requiredValueCnt
		{
			get
			{
				return (2);
			}
		}
	}

	/// <summary>
	/// Resistance type selecting BuffType.ResInvertHeal.
	/// </summary>
	[Serializable]
	public class Script_AddResInvertHeal : ScriptType_Strengthen
	{
		public override ScriptType type
		{
			get
			{
				return (ScriptType.AddResInvertHeal);
			}
		}
		public override string RegexFormat(PassiveType type)
		{
			return (@"^(?=.*回復転化耐性)(?=.*{1}ターン)" + string.Format(@"(?=.*{0}%)", BattleCompute.BuffStatus.gGetResistRate(Fix(0)) * 100.0f));
		}

		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.buffType = BattleCompute.BuffType.ResInvertHeal;
			info.buffSlot = 0;
			return (true);
		}
		public override string DumpFormat()
		{
			return ("回復転化耐性を{0}ランクアップし、{1}ターン間延長する");
		}
		public override int isTurnIndex
		{
			get
			{
				return (1);
			}
		}
		public override int requiredValueCnt
		{
			get
			{
				return (2);
			}
		}
	}

	/// <summary>
	/// Resistance type selecting BuffType.ResRestrictAttack; like the others it inherits every
	/// empty hook and the false defaults from ScriptType_Strengthen.
	/// </summary>
	[Serializable]
	public class Script_AddResRestrictAttack : ScriptType_Strengthen
	{
		public override ScriptType type
		{
			get
			{
				return (ScriptType.AddResRestrictAttack);
			}
		}
		public override string RegexFormat(PassiveType type)
		{
			return (@"^(?=.*攻撃不能耐性)(?=.*{1}ターン)" + string.Format(@"(?=.*{0}%)", BattleCompute.BuffStatus.gGetResistRate(Fix(0)) * 100.0f));
		}

		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.buffType = BattleCompute.BuffType.ResRestrictAttack;
			info.buffSlot = 0;
			return (true);
		}
		public override string DumpFormat()
		{
			return ("攻撃不能耐性を{0}ランクアップし、{1}ターン間延長する");
		}
		public override int isTurnIndex
		{
			get
			{
				return (1);
			}
		}
		public override int requiredValueCnt
		{
			get
			{
				return (2);
			}
		}
	}
}
