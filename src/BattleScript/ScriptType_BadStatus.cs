/*
 * Defines scripts whose only effect is to inflict a status debuff without dealing damage.
 * ScriptType_BadStatus fills every DetailScript member with an inert default, and its
 * CalculateInfo returns false. ScriptType_DebuffStatus turns that on. It registers itself in the
 * passive's atkBuffs list when PassiveUpdate runs, and both calculate hooks write the subclass's
 * debuff type with slot 0. Each leaf class supplies its ScriptType, the debuff type, a regex
 * pattern for the skill text, a dump text, and the position of its turn count.
 */
using System;

namespace BattleScript
{
	/// <summary>
	/// 非直接状態異常系のスクリプトです.
	/// </summary>
	public abstract class ScriptType_BadStatus : DetailScript
	{
		public override PassiveType passiveMask { get { return PassiveType.None; } }

		/// <summary>
		/// ComHitType.BadStatus separates these scripts from the BadAttack hit type used by the
		/// damage-dealing debuff scripts.
		/// </summary>
		public override ComHitType hitType { get { return ComHitType.BadStatus; } }

		public override void PassiveUpdate ( PassiveType type, PassiveStatus passive )
		{
		}

		public override void FieldSetup ( CharacterUnit owner, FieldBuff.Info field )
		{
		}
		
		public override void BuddySetup ( BuddyBuff.Info buddy )
		{
		}
		
		public override void AbilitySetup ( AbilityBuff.Info ability )
		{
		}
		
		public override void ConnectSetup ( ConnectBuff.Info connect )
		{
		}
		
		public override void ConnectUpdate ( CharacterUnit owner )
		{
		}

		public override bool	support { get { return false; } }
		/// <summary>
		/// Unlike the attack debuff scripts, these report isChain as false, and
		/// CalculateChainStatus stays empty.
		/// </summary>
		public override bool	isChain { get { return false; } }
		public override bool	isShare { get { return false; } }
		public override bool	isProtectSensor { get { return false; } }
		public override int		getExCounter { get { return 0; } }
		public override int		getExCounterID { get { return -1; } }
		public override bool	isGimmick { get { return false; } }
		public override int		gimmickId { get { return -1; } }
		public override Gimmick.Data gimmick { get { return null; } }
		/// <summary>
		/// The default buddy text index is 0 here, not the -1 used by the attack scripts;
		/// Script_HealBind overrides it with 1.
		/// </summary>
		public override int		buddyTextIdx { get { return 0; } }
		public override int		isTurnIndex { get { return -1; } }
		public override int		requiredValueCnt { get { return 0; } }
		public override bool	isPvPTimer { get { return false; } }

		/// <summary>
		/// The base returns false, which leaves the DamageInfo untouched; only
		/// ScriptType_DebuffStatus overrides this to return true.
		/// </summary>
		public override bool	CalculateInfo ( BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info ) { return false; }
		public override void	CalculateStatus ( BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status ) {}
		public override void	CalculateChainStatus ( BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status ) {}
	}

	public abstract class ScriptType_DebuffStatus : ScriptType_BadStatus
	{
		public abstract BattleCompute.BuffType getDeBuff { get; }

		/// <summary>
		/// The Ability mask opts this branch into passive updates, whereas the base returns None.
		/// </summary>
		public override PassiveType passiveMask { get { return PassiveType.Ability; } }
		public override void PassiveUpdate ( PassiveType type, PassiveStatus passive )
		{
			// Adds this script to the passive's atkBuffs list on each call; the code does no
			// duplicate check, so repeated calls add it again.
			passive.atkBuffs.Add ( this );
		}

		public override bool CalculateInfo ( BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info )
		{
			// Slot 0 matches the index given to getRegexFormatProbability by every subclass, since
			// the probability is parameter 0 here.
			info.buffType = getDeBuff;
			info.buffSlot = 0;
			return	true;
		}
		/// <summary>
		/// Writes the same debuff type and slot into DamageStatus that CalculateInfo writes into
		/// DamageInfo.
		/// </summary>
		public override void CalculateStatus ( BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status )
		{
			status.buffType = getDeBuff;
			status.buffSlot = 0;
		}

		/// <summary>
		/// Adds a lookahead for parameter i's text followed by の成功率 only when Rate(i) is below 1.
		/// Unlike the attack version, it accepts no alternative wording. For example, Rate(0) = 0.5
		/// adds the group, and Rate(0) = 1 adds nothing.
		/// </summary>
		protected	string getRegexFormatProbability ( int i )
		{
			return	Rate ( i ) < 1f ? String.Format ( "(?=.*{0}の成功率)", GetRegexParamText ( i ) ) : String.Empty;
		}
	}

	/// <summary>
	/// 攻撃力ダウン
	/// </summary>
	public class Script_AtkDown : ScriptType_DebuffStatus
	{
		public		override ScriptType	type { get { return ScriptType.AtkDown; } }
		/// <summary>
		/// Lookaheads let the debuff name and the turn count appear in either order; {2} is left in
		/// the pattern as the turns placeholder.
		/// </summary>
		public		override string	RegexFormat ( PassiveType type ) { return "^(?=.*攻撃力ダウン)(?=.*{2}ターン)" + getRegexFormatProbability ( 0 ); }
		public		override BattleCompute.BuffType getDeBuff { get { return BattleCompute.BuffType.AtkDown; } }

		/// <summary>
		/// Placeholders, with ranked debuffs: {0} probability, {1} rank increase, {2} turns.
		/// </summary>
		public		override string	DumpFormat () { return "{0}%の確率で攻撃力ダウンを{1}ランクアップし、{2}ターン間延長する"; }
		/// <summary>
		/// The turn count is the last value, so isTurnIndex is always requiredValueCnt minus one.
		/// </summary>
		public		override int isTurnIndex { get { return 2; } }
		public		override int	requiredValueCnt { get { return 3; } }
	}
	/// <summary>
	/// スリップ
	/// </summary>
	public class Script_Slip : ScriptType_DebuffStatus
	{
		public		override ScriptType	type { get { return ScriptType.Slip; } }
		public		override string	RegexFormat ( PassiveType type ) { return "^(?=.*スリップダメージ)(?=.*{2}ターン)" + getRegexFormatProbability ( 0 ); }
		public		override BattleCompute.BuffType getDeBuff { get { return BattleCompute.BuffType.Slip; } }

		public		override string	DumpFormat () { return "{0}%の確率でスリップダメージを{1}ランクアップし、{2}ターン間延長する"; }
		public		override int isTurnIndex { get { return 2; } }
		public		override int	requiredValueCnt { get { return 3; } }
	}
	/// <summary>
	/// 速度ダウン
	/// </summary>
	public class Script_SpeedDown : ScriptType_DebuffStatus
	{
		public		override ScriptType	type { get { return ScriptType.SpeedDown; } }
		public		override string	RegexFormat ( PassiveType type ) { return "^(?=.*素早さダウン)(?=.*{2}ターン)" + getRegexFormatProbability( 0 ); }
		/// <summary>
		/// Speed down, bind and skill bind are the only status scripts here that return true for
		/// isPvPTimer.
		/// </summary>
		public		override bool	isPvPTimer { get { return true; } }
		public		override BattleCompute.BuffType getDeBuff { get { return BattleCompute.BuffType.SpeedDown; } }

		public		override string	DumpFormat () { return "{0}%の確率で速度ダウンを{1}ランクアップし、{2}ターン間延長する"; }
		public		override int isTurnIndex { get { return 2; } }
		public		override int	requiredValueCnt { get { return 3; } }
	}

	/// <summary>
	/// HP回復不能状態を{1}ターン間延長する
	/// </summary>
	public class Script_HealBind : ScriptType_DebuffStatus
	{
		public		override ScriptType	type { get { return ScriptType.HealBind; } }
		/// <summary>
		/// The only script in this file with a buddy text index of 1.
		/// </summary>
		public		override int		buddyTextIdx { get { return 1; } }
		/// <summary>
		/// The bind-type scripts have no rank value, so the turns sit at {1}.
		/// </summary>
		public		override string	RegexFormat ( PassiveType type ) { return "^(?=.*体力回復不能)(?=.*{1}ターン)" + getRegexFormatProbability ( 0 ); }
		public		override BattleCompute.BuffType getDeBuff { get { return BattleCompute.BuffType.HealBind; } }

		public		override string	DumpFormat () { return "{0}%の確率でHP回復不能を{1}ターン間延長する"; }
		/// <summary>
		/// Two values: the probability and the turns.
		/// </summary>
		public		override int isTurnIndex { get { return 1; } }
		public		override int	requiredValueCnt { get { return 2; } }
	}
	/// <summary>
	/// 行動不能状態を{1}ターン間延長する
	/// </summary>
	public class Script_Bind : ScriptType_DebuffStatus
	{
		public		override ScriptType	type { get { return ScriptType.Bind; } }
		public		override string	RegexFormat ( PassiveType type ) { return "^(?=.*行動不能)(?=.*{1}ターン)" + getRegexFormatProbability ( 0 ); }
		public		override bool	isPvPTimer { get { return true; } }
		public		override BattleCompute.BuffType getDeBuff { get { return BattleCompute.BuffType.Bind; } }

		public		override string	DumpFormat () { return "{0}%の確率で行動不能を{1}ターン間延長する"; }
		public		override int isTurnIndex { get { return 1; } }
		public		override int	requiredValueCnt { get { return 2; } }
	}
	/// <summary>
	/// 術不能状態を{1}ターン間延長する
	/// </summary>
	public class Script_SkillBind : ScriptType_DebuffStatus
	{
		public		override ScriptType	type { get { return ScriptType.SkillBind; } }
		public		override string	RegexFormat ( PassiveType type ) { return "^(?=.*術不能)(?=.*{1}ターン)" + getRegexFormatProbability ( 0 ); }
		public		override bool	isPvPTimer { get { return true; } }
		public		override BattleCompute.BuffType getDeBuff { get { return BattleCompute.BuffType.SkillBind; } }

		public		override string	DumpFormat () { return "{0}%の確率で術不能を{1}ターン間延長する"; }
		public		override int isTurnIndex { get { return 1; } }
		public		override int	requiredValueCnt { get { return 2; } }
	}
	/// <summary>
	/// 交代不能状態を{1}ターン間延長する
	/// </summary>
	public class Script_ChangeBind : ScriptType_DebuffStatus
	{
		public		override ScriptType	type { get { return ScriptType.ChangeBind; } }
		public		override string	RegexFormat ( PassiveType type ) { return "^(?=.*交代不能)(?=.*{1}ターン)" + getRegexFormatProbability ( 0 ); }
		public		override BattleCompute.BuffType getDeBuff { get { return BattleCompute.BuffType.ChangeBind; } }

		public		override string	DumpFormat () { return "{0}%の確率で交代不能を{1}ターン間延長する"; }
		public		override int isTurnIndex { get { return 1; } }
		public		override int	requiredValueCnt { get { return 2; } }
	}
}
