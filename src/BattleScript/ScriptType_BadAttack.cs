/*
 * Defines attack scripts that deal damage scaled by parameter 0 and also apply one debuff type
 * that each subclass names. The abstract base fills in every DetailScript member with a fixed
 * value or an empty body. CalculateInfo is its one active hook: it writes the damage rate, the
 * debuff type and a slot into the DamageInfo it is given. Each subclass supplies four things: its
 * ScriptType, the debuff type, a regex pattern that matches skill text, and a dump text. It also
 * gives the positions of its turn count and its parameter count.
 */
using System;

namespace BattleScript
{
	/// <summary>
	/// 攻撃にデバフ付与するスクリプトです.
	/// </summary>
	public abstract class ScriptType_BadAttack : DetailScript
	{
		public override PassiveType passiveMask { get { return PassiveType.None; } }

		public override ComHitType hitType { get { return ComHitType.BadAttack; } }

		/// <summary>
		/// The debuff that CalculateInfo writes into DamageInfo.buffType; each concrete subclass
		/// returns one BattleCompute.BuffType.
		/// </summary>
		public abstract BattleCompute.BuffType getDeBuff { get; }

		/// <summary>
		/// These passive, field, buddy, ability and connect hooks do nothing here; passiveMask is
		/// None, so the script is not set up as a passive.
		/// </summary>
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
		/// Attack debuff scripts report isChain as true, while the non-attack status scripts in
		/// ScriptType_BadStatus report false.
		/// </summary>
		public override bool	isChain { get { return true; } }
		public override bool	isShare { get { return false; } }
		public override bool	isProtectSensor { get { return false; } }
		public override int		getExCounter { get { return 0; } }
		public override int		getExCounterID { get { return -1; } }
		public override bool	isGimmick { get { return false; } }
		public override int		gimmickId { get { return -1; } }
		public override Gimmick.Data	gimmick { get { return null; } }
		public override int		buddyTextIdx { get { return -1; } }
		/// <summary>
		/// Defaults of -1 and 0; every concrete subclass below overrides both with its own turn
		/// position and parameter count.
		/// </summary>
		public override int		isTurnIndex { get { return -1; } }
		public override int		requiredValueCnt { get { return 0; } }
		public override bool	isPvPTimer { get { return false; } }

		public override void	CalculateStatus ( BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status ) {}
		public override void	CalculateChainStatus ( BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status ) {}
		/// <summary>
		/// Fills the damage info and always returns true: the damage multiplier comes from
		/// parameter 0, and the debuff comes from getDeBuff.
		/// </summary>
		public override bool	CalculateInfo ( BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info )
		{
			info.dmgRate = Rate ( 0 );
			info.buffType = getDeBuff;
			// Slot 1 is the same index that every subclass passes to getRegexFormatProbability,
			// which is the probability parameter.
			info.buffSlot = 1;

			return	true;
		}

		/// <summary>
		/// Builds an extra lookahead only when parameter i is below 1, so a certain effect needs no
		/// probability wording in the text. For example, Rate(1) = 0.3 appends a group that
		/// requires parameter 1's text followed by の and then 成功率 or 確率. Rate(1) = 1 appends an
		/// empty string.
		/// </summary>
		protected	string getRegexFormatProbability ( int i )
		{
			return	Rate ( i ) < 1f ? String.Format ( "(?=.*{0}の(成功率|確率))", GetRegexParamText ( i ) ) : String.Empty; 
		}
	}

	public class Script_AtkDownAttack : ScriptType_BadAttack
	{
		public		override ScriptType	type { get { return ScriptType.AtkDownAttack; } }
		/// <summary>
		/// Each (?=.*X) group is an order-independent lookahead, so the text must contain the
		/// multiplier, the damage word, the debuff name and the turn count in any order. The {0}
		/// and {3} placeholders stay in the returned string.
		/// </summary>
		public		override string	RegexFormat ( PassiveType type ) { return "^(?=.*{0}倍)(?=.*ダメージ)(?=.*攻撃力ダウン)(?=.*{3}ターン)" + getRegexFormatProbability ( 1 ); }
		public		override BattleCompute.BuffType getDeBuff { get { return BattleCompute.BuffType.AtkDown; } }

		/// <summary>
		/// Placeholders, with ranked debuffs: {0} multiplier, {1} probability, {2} rank increase,
		/// {3} turns.
		/// </summary>
		public		override string	DumpFormat () { return "攻撃力{0}倍で攻撃し、{1}%の確率で攻撃力ダウンを{2}ランクアップし、{3}ターン間延長する"; }
		/// <summary>
		/// The turn count is the last of the four values, so isTurnIndex is always requiredValueCnt
		/// minus one.
		/// </summary>
		public		override int isTurnIndex { get { return 3; } }
		public		override int	requiredValueCnt { get { return 4; } }
	}

	public class Script_SlipAttack : ScriptType_BadAttack
	{
		public		override ScriptType	type { get { return ScriptType.SlipAttack; } }
		public		override string	RegexFormat ( PassiveType type ) { return "^(?=.*{0}倍)(?=.*ダメージ)(?=.*スリップダメージ)(?=.*{3}ターン)" + getRegexFormatProbability ( 1 ); }
		public		override BattleCompute.BuffType getDeBuff { get { return BattleCompute.BuffType.Slip; } }

		public		override string	DumpFormat () { return "攻撃力{0}倍で攻撃し、{1}%の確率でスリップダメージを{2}ランクアップし、{3}ターン間延長する"; }
		public		override int isTurnIndex { get { return 3; } }
		public		override int	requiredValueCnt { get { return 4; } }
	}

	public class Script_SpeedDownAttack : ScriptType_BadAttack
	{
		public		override ScriptType	type { get { return ScriptType.SpeedDownAttack; } }
		public		override string	RegexFormat ( PassiveType type ) { return "^(?=.*{0}倍)(?=.*ダメージ)(?=.*素早さダウン)(?=.*{3}ターン)" + getRegexFormatProbability ( 1 ); }
		/// <summary>
		/// Speed-down, bind and skill-bind attacks are the only variants here that return true for
		/// isPvPTimer.
		/// </summary>
		public		override bool	isPvPTimer { get { return true; } }
		public		override BattleCompute.BuffType getDeBuff { get { return BattleCompute.BuffType.SpeedDown; } }

		public		override string	DumpFormat () { return "攻撃力{0}倍で攻撃し、{1}%の確率で速度ダウンを{2}ランクアップし、{3}ターン間延長する"; }
		public		override int isTurnIndex { get { return 3; } }
		public		override int	requiredValueCnt { get { return 4; } }
	}

	public class Script_HealBindAttack : ScriptType_BadAttack
	{
		public		override ScriptType	type { get { return ScriptType.HealBindAttack; } }
		/// <summary>
		/// The bind-type variants have no rank value, so the turns move to placeholder {2} and only
		/// three values are needed.
		/// </summary>
		public		override string	RegexFormat ( PassiveType type ) { return "^(?=.*{0}倍)(?=.*ダメージ)(?=.*体力回復不能)(?=.*{2}ターン)" + getRegexFormatProbability ( 1 ); }
		public		override BattleCompute.BuffType getDeBuff { get { return BattleCompute.BuffType.HealBind; } }

		public		override string	DumpFormat () { return "攻撃力{0}倍で攻撃し、{1}%の確率でHP回復不能を{2}ターン間延長する"; }
		/// <summary>
		/// The turn index is 2 and the count is 3, which keeps the turn value last.
		/// </summary>
		public		override int isTurnIndex { get { return 2; } }
		public		override int	requiredValueCnt { get { return 3; } }
	}

	public class Script_BindAttack : ScriptType_BadAttack
	{
		public		override ScriptType	type { get { return ScriptType.BindAttack; } }
		public		override string	RegexFormat ( PassiveType type ) { return "^(?=.*{0}倍)(?=.*ダメージ)(?=.*行動不能)(?=.*{2}ターン)" + getRegexFormatProbability ( 1 ); }
		public		override bool	isPvPTimer { get { return true; } }
		public		override BattleCompute.BuffType getDeBuff { get { return BattleCompute.BuffType.Bind; } }

		public		override string	DumpFormat () { return "攻撃力{0}倍で攻撃し、{1}%の確率で行動不能を{2}ターン間延長する"; }
		public		override int isTurnIndex { get { return 2; } }
		public		override int	requiredValueCnt { get { return 3; } }
	}

	public class Script_SkillBindAttack : ScriptType_BadAttack
	{
		public		override ScriptType	type { get { return ScriptType.SkillBindAttack; } }
		public		override string	RegexFormat ( PassiveType type ) { return "^(?=.*{0}倍)(?=.*ダメージ)(?=.*術不能)(?=.*{2}ターン)" + getRegexFormatProbability ( 1 ); }
		public		override bool	isPvPTimer { get { return true; } }
		public		override BattleCompute.BuffType getDeBuff { get { return BattleCompute.BuffType.SkillBind; } }

		public		override string	DumpFormat () { return "攻撃力{0}倍で攻撃し、{1}%の確率で術不能を{2}ターン間延長する"; }
		public		override int isTurnIndex { get { return 2; } }
		public		override int	requiredValueCnt { get { return 3; } }
	}

	public class Script_ChangeBindAttack : ScriptType_BadAttack
	{
		public		override ScriptType	type { get { return ScriptType.ChangeBindAttack; } }
		public		override string	RegexFormat ( PassiveType type ) { return "^(?=.*{0}倍)(?=.*ダメージ)(?=.*交代不能)(?=.*{2}ターン)" + getRegexFormatProbability ( 1 ); }
		public		override BattleCompute.BuffType getDeBuff { get { return BattleCompute.BuffType.ChangeBind; } }

		public		override string	DumpFormat () { return "攻撃力{0}倍で攻撃し、{1}%の確率で交代不能を{2}ターン間延長する"; }
		public		override int isTurnIndex { get { return 2; } }
		public		override int	requiredValueCnt { get { return 3; } }
	}

	public class Script_ChakraBindAttack : ScriptType_BadAttack
	{
		public		override ScriptType	type { get { return ScriptType.ChakraBindAttack; } }
		public		override string	RegexFormat ( PassiveType type ) { return "^(?=.*{0}倍)(?=.*ダメージ)(?=.*チャクラ回復不能)(?=.*{2}ターン)" + getRegexFormatProbability ( 1 ); }
		public		override BattleCompute.BuffType getDeBuff { get { return BattleCompute.BuffType.ChakraBind; } }

		public		override string	DumpFormat () { return "攻撃力{0}倍で攻撃し、{1}%の確率でチャクラ回復不能を{2}ターン間延長する"; }
		public		override int isTurnIndex { get { return 2; } }
		public		override int	requiredValueCnt { get { return 3; } }
	}
}
