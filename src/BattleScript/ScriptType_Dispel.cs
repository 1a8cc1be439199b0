/*
 * Defines dispel scripts that strip one kind of buff or debuff from a unit's BuffStatus. The
 * abstract base fixes every descriptor property to a neutral value and leaves one hook, Reset,
 * which each subclass points at a single BuffType entry or at the bulk BuffReset or DebuffReset
 * call. Reset is reached in two ways: through CalculateInfo during damage computation, which
 * records whether anything was cleared, and through ConnectUpdate on the owner's own buffs. The
 * map-transition variant at the end opts out of both paths. Instead, it sets a flag on the ability
 * buff during AbilitySetup.
 */
using BattleCompute;
using UnityEngine;

namespace BattleScript
{
	/// <summary>バフ解除用スクリプト系統</summary>
	public abstract class ScriptType_Dispel : DetailScript
	{
		/// <summary>
		/// Connect is the passive slot for every dispel here except Script_NextMapDispel, which
		/// overrides it with Ability.
		/// </summary>
		public override PassiveType passiveMask { get { return PassiveType.Connect; } }
		public override ComHitType hitType { get { return ComHitType.Dispel; } }
		public override bool isChain { get { return false; } }
		public override bool isShare { get { return false; } }
		public override bool isProtectSensor { get { return false; } }
		public override int getExCounter { get { return 0; } }
		/// <summary>
		/// These -1 values, like gimmickId, buddyTextIdx and isTurnIndex below, are fixed for the
		/// whole family, so a subclass that needs any of them must override it.
		/// </summary>
		public override int getExCounterID { get { return -1; } }
		public override bool isGimmick { get { return false; } }
		public override int gimmickId { get { return -1; } }
		public override Gimmick.Data gimmick { get { return null; } }
		public override int buddyTextIdx { get { return -1; } }
		public override int isTurnIndex { get { return -1; } }
		/// <summary>
		/// No dispel here reads a numeric value through Fix or Rate, so none are required.
		/// </summary>
		public override int requiredValueCnt { get { return 0; } }
		public override bool isPvPTimer { get { return false; } }

		/// <summary>
		/// The setup and status hooks are empty because a dispel has no values to apply; only
		/// CalculateInfo and ConnectUpdate act.
		/// </summary>
		public override void PassiveUpdate(PassiveType type, PassiveStatus passive) { }
		public override void FieldSetup(CharacterUnit owner, FieldBuff.Info field) { }
		public override void BuddySetup(BuddyBuff.Info buddy) { }
		public override void AbilitySetup(AbilityBuff.Info ability) { }
		public override void ConnectSetup(ConnectBuff.Info connect) { }
		public override void CalculateStatus(ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status) { }
		public override void CalculateChainStatus(ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status) { }
		public override bool CalculateInfo(ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			// The result is OR-ed in, so a true left by an earlier script on the same target is
			// never cleared back to false; when Reset returns false, isReset keeps whatever it
			// already held.
			target.computeResult.isReset |= Reset(target.buff);
			// Returns true whether or not anything was removed.
			return true;
		}
		/// <summary>
		/// Applies the same removal to the owner's own buffs, but the bool from Reset is dropped,
		/// so nothing records whether this path cleared anything.
		/// </summary>
		public override void ConnectUpdate(CharacterUnit owner) { Reset(owner.buff); }
		/// <summary>
		/// Each subclass here either resets one BuffType entry obtained through GetBuff or calls a
		/// bulk reset on the whole BuffStatus, and passes that call's bool back.
		/// </summary>
		protected abstract bool Reset(BuffStatus buff);
	}


	/// <summary>
	/// 攻撃力アップ解除
	/// </summary>
	public class Script_AtkUpReset : ScriptType_Dispel
	{
		public override ScriptType type { get { return ScriptType.AtkUpReset; } }
		public override string RegexFormat(PassiveType type)
		{
			// Every pattern in this family is a start anchor followed by lookaheads, each scanning
			// from the start, so all keywords must be present but may appear in any order.
			return "^(?=.*攻撃力アップ)(?=.*解除|回復する)";
		}
		/// <summary>
		/// support is false for the four removals of positive effects (attack up, protect, barrier
		/// and all buffs) and true for every debuff removal below.
		/// </summary>
		public override bool support { get { return false; } }
		protected override bool Reset(BuffStatus buff)
		{
			// GetBuff selects the single attack-up entry, and that entry's own Reset result
			// becomes the return value.
			return buff.GetBuff(BuffType.AtkUp).Reset();
		}
		public override string DumpFormat() { return "攻撃力アップの効果を消去する"; }
	}


	/// <summary>
	/// 絶対回避解除
	/// </summary>
	public class Script_ProtectReset : ScriptType_Dispel
	{
		public override ScriptType type { get { return ScriptType.ProtectReset; } }
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*絶対回避)(?=.*解除|.*回復)";
		}
		public override bool support { get { return false; } }
		protected override bool Reset(BuffStatus buff)
		{
			return buff.GetBuff(BuffType.Protect).Reset();
		}
		public override string DumpFormat() { return "無敵の効果を消去する"; }
	}



	/// <summary>
	/// バリア効果の解除
	/// </summary>
	public class Script_BarrierReset : ScriptType_Dispel
	{
		public override ScriptType type { get { return ScriptType.BarrierReset; } }
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*バリア)(?=.*解除|.*回復)";
		}
		public override bool support { get { return false; } }
		protected override bool Reset(BuffStatus buff)
		{
			return buff.GetBuff(BuffType.Barrier).Reset();
		}
		public override string DumpFormat() { return "バリアの効果を消去する"; }
	}


	/// <summary>
	/// 強化効果の解除か回復
	/// </summary>
	public class Script_AllUpReset : ScriptType_Dispel
	{
		public override ScriptType type { get { return ScriptType.AllUpReset; } }
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*強化効果)(?=.*解除|.*回復)";
		}
		public override bool support { get { return false; } }
		protected override bool Reset(BuffStatus buff)
		{
			// Uses the bulk BuffReset on the whole BuffStatus rather than one GetBuff entry;
			// Script_AllDownReset does the same with DebuffReset.
			return buff.BuffReset();
		}
		public override string DumpFormat() { return "全ての強化効果を消去する"; }
	}


	/// <summary>
	/// 攻撃力ダウン効果の解除か回復
	/// </summary>
	public class Script_AtkDownReset : ScriptType_Dispel
	{
		public override ScriptType type { get { return ScriptType.AtkDownReset; } }
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*攻撃力ダウン)(?=.*解除|.*回復)";
		}
		public override bool support { get { return true; } }
		protected override bool Reset(BuffStatus buff)
		{
			return buff.GetBuff(BuffType.AtkDown).Reset();
		}
		public override string DumpFormat() { return "攻撃力ダウンの効果を回復する"; }
	}

	/// <summary>
	/// スリップ解除
	/// </summary>
	public class Script_SlipReset : ScriptType_Dispel
	{
		public override ScriptType type { get { return ScriptType.SlipReset; } }
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*スリップダメージ)(?=.*解除|.*回復)";
		}
		public override bool support { get { return true; } }
		protected override bool Reset(BuffStatus buff)
		{
			return buff.GetBuff(BuffType.Slip).Reset();
		}
		public override string DumpFormat() { return "スリップダメージの効果を回復する"; }
	}


	/// <summary>
	/// 回復不能解除
	/// </summary>
	public class Script_HealBindReset : ScriptType_Dispel
	{
		public override ScriptType type { get { return ScriptType.HealBindReset; } }
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*回復不能)(?=.*解除|.*回復)";
		}
		public override bool support { get { return true; } }
		protected override bool Reset(BuffStatus buff)
		{
			return buff.GetBuff(BuffType.HealBind).Reset();
		}
		public override string DumpFormat() { return "HP回復不能の効果を回復する"; }
	}


	/// <summary>
	/// 行動不能解除
	/// </summary>
	public class Script_BindReset : ScriptType_Dispel
	{
		public override ScriptType type { get { return ScriptType.BindReset; } }
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*行動不能)(?=.*解除|.*回復)";
		}
		public override bool support { get { return true; } }
		protected override bool Reset(BuffStatus buff)
		{
			return buff.GetBuff(BuffType.Bind).Reset();
		}
		public override string DumpFormat() { return "行動不能の効果を回復する"; }
	}


	/// <summary>
	/// 術封じ解除
	/// </summary>
	public class Script_SkillBindReset : ScriptType_Dispel
	{
		public override ScriptType type { get { return ScriptType.SkillBindReset; } }
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*術不能)(?=.*解除|.*回復)";
		}
		public override bool support { get { return true; } }
		protected override bool Reset(BuffStatus buff)
		{
			return buff.GetBuff(BuffType.SkillBind).Reset();
		}
		public override string DumpFormat() { return "術不能の効果を回復する"; }
	}


	/// <summary>
	/// 交代不能解除
	/// </summary>
	public class Script_ChangeBindReset : ScriptType_Dispel
	{
		public override ScriptType type { get { return ScriptType.ChangeBindReset; } }
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*交代不能)(?=.*解除|.*回復)";
		}
		public override bool support { get { return true; } }
		protected override bool Reset(BuffStatus buff)
		{
			return buff.GetBuff(BuffType.ChangeBind).Reset();
		}
		public override string DumpFormat() { return "交代不能の効果を回復する"; }
	}


	/// <summary>
	/// チャクラ回復不能解除
	/// </summary>
	public class Script_ChakraBindReset : ScriptType_Dispel
	{
		public override ScriptType type { get { return ScriptType.ChakraBindReset; } }
		public override string RegexFormat(PassiveType type)
		{
			// チャクラ回復不能 contains 回復不能, so any text matched here also satisfies
			// Script_HealBindReset's pattern.
			return "^(?=.*チャクラ回復不能)(?=.*解除|.*回復)";
		}
		public override bool support { get { return true; } }
		protected override bool Reset(BuffStatus buff)
		{
			return buff.GetBuff(BuffType.ChakraBind).Reset();
		}
		public override string DumpFormat() { return "チャクラ回復不能の効果を回復する"; }
	}


	/// <summary>
	/// 全ステータス異常解除
	/// </summary>
	public class Script_AllDownReset : ScriptType_Dispel
	{
		public override ScriptType type { get { return ScriptType.AllDownReset; } }
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*状態異常)(?=.*解除|.*回復)";
		}
		public override bool support { get { return true; } }
		protected override bool Reset(BuffStatus buff)
		{
			// Uses the bulk DebuffReset instead of naming a BuffType.
			return buff.DebuffReset();
		}
		public override string DumpFormat() { return "全ての状態異常を回復する"; }
	}

	/// <summary>
	/// 弱体効果マップ継続／解除フラグ
	/// </summary>
	public class Script_NextMapDispel : ScriptType_Dispel
	{
		public override ScriptType type { get { return ScriptType.NextMapDispel; } }
		/// <summary>
		/// Replaces the family's Connect mask with Ability, in line with the AbilitySetup override
		/// below.
		/// </summary>
		public override PassiveType passiveMask { get { return PassiveType.Ability; } }
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*弱体効果)(?=.*解除|.*回復)";
		}
		public override bool support { get { return true; } }
		protected override bool Reset(BuffStatus buff)
		{
			// Never removes anything, so the inherited ConnectUpdate has no effect for this
			// script.
			return false;
		}

		public override bool CalculateInfo(ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			// Returns false and skips Reset, unlike the base, so damage computation neither clears
			// buffs nor touches isReset.
			return false;
		}

		public override void AbilitySetup(AbilityBuff.Info ability)
		{
			// No buff is touched here; this flag is this script's whole effect.
			ability.nextMapDispel = true;
		}
		public override string DumpFormat() { return "マップ移動時に弱体効果を全て回復する"; }
	}
}
