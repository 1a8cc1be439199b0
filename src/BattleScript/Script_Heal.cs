/*
 * Defines concrete heal and chakra recovery scripts. Each ties one ScriptType to a passive mask, a
 * text pattern with {0} and sometimes {1} placeholders, a dump format and a required value count.
 * Values come from Fix and Rate by index and go into whichever hooks the class overrides. Field
 * setup fills from/to pairs through GetLevelT, and ability and connect setup add to totals or
 * append ValuePer entries. Buddy setup replaces the heal, and CalculateInfo writes straight into
 * the damage info. Hooks that are not overridden keep the empty base behaviour.
 */
using UnityEngine;

using BattleDisplay = BattleStateManager.BattleDisplay;
using ComVital = BattleCompute.CharacterUnitCompute.Vital;
using VitalInfo = BattleCompute.CharacterUnitCompute.DamageInfo.VitalInfo;

namespace BattleScript
{
	public class Script_Heal : ScriptType_Heal
	{
		public override ScriptType type { get { return ScriptType.Heal; } }
		public override PassiveType passiveMask { get { return PassiveType.Full; } }
		public override string RegexFormat(PassiveType type) { return ".*体力を{0}回復"; }
		public override int buddyTextIdx { get { return 0; } }
		/// <summary>
		/// GetLevelT with index 0 fills both fromHeal and toHeal through out parameters, so the
		/// field gets a from and a to value instead of the single Fix(0) the other hooks use.
		/// </summary>
		public override void FieldSetup(CharacterUnit owner, FieldBuff.Info field) { GetLevelT(0, out field.fromHeal, out field.toHeal); }
		/// <summary>
		/// The buddy heal is replaced by a new EntangledInt, so a later buddy script overwrites an
		/// earlier one, while the ability and connect heals below accumulate with +=.
		/// </summary>
		public override void BuddySetup(BuddyBuff.Info buddy) { buddy.heal = new EntangledInt(Fix(0)); }
		public override void AbilitySetup(AbilityBuff.Info ability) { ability.heal += Fix(0); }
		public override void ConnectSetup(ConnectBuff.Info connect) { connect.heal += Fix(0); }
		/// <summary>
		/// Writes Fix(0) into info.heal and returns true, unlike the base, which writes nothing and
		/// returns false.
		/// </summary>
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.heal = Fix(0);
			return true;
		}
		public override string DumpFormat() { return "HPを{0}（固定値）回復する"; }
		public override int requiredValueCnt { get { return 1; } }
	}

	/// <summary>
	/// Its mask is Field only; besides CalculateInfo, the one setup it overrides is FieldSetup,
	/// which fills fromChakra and toChakra through GetLevelT.
	/// </summary>
	public class Script_ChakraHeal : ScriptType_Heal
	{
		public override ScriptType type { get { return ScriptType.ChakraHeal; } }
		public override PassiveType passiveMask { get { return PassiveType.Field; } }
		public override string RegexFormat(PassiveType type) { return ".*チャクラゲージを{0}回復"; }
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.chakra = Fix(0);
			return true;
		}
		public override void FieldSetup(CharacterUnit owner, FieldBuff.Info field) { GetLevelT(0, out field.fromChakra, out field.toChakra); }
		public override string DumpFormat() { return "チャクラ目盛を{0}（固定値）回復する"; }
		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_NextMapHeal : ScriptType_Heal
	{
		public override ScriptType type { get { return ScriptType.NextMapHeal; } }
		public override PassiveType passiveMask { get { return PassiveType.Ability; } }
		public override string RegexFormat(PassiveType type) { return "^(?=.*マップ移動時)(?=.*体力)(?=.*{0}回復)"; }
		/// <summary>
		/// With the Ability mask, this class only adds Fix(0) into the ability total and overrides
		/// no other hook.
		/// </summary>
		public override void AbilitySetup(AbilityBuff.Info ability) { ability.nextMapHeal += Fix(0); }
		public override string DumpFormat() { return "マップ移動時に体力を{0}（固定値）回復する"; }
		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_NextMapChakra : ScriptType_Heal
	{
		public override ScriptType type { get { return ScriptType.NextMapChakra; } }
		public override PassiveType passiveMask { get { return PassiveType.Ability; } }
		public override string RegexFormat(PassiveType type) { return "^(?=.*マップ移動時)(?=.*チャクラゲージ)(?=.*{0}回復)"; }
		public override void AbilitySetup(AbilityBuff.Info ability) { ability.nextMapChakra += Fix(0); }
		public override string DumpFormat() { return "マップ移動時にチャクラを{0}（固定値）回復する"; }
		public override int requiredValueCnt { get { return 1; } }
	}
	
	public class Script_DamagedChakraHeal : ScriptType_Heal
	{
		public override ScriptType type { get { return ScriptType.DamagedChakraHeal; } }
		public override PassiveType passiveMask { get { return PassiveType.Ability; } }
		public override string RegexFormat(PassiveType type) { return "^(?=.*ダメージ)(?=.*チャクラ)(?=.*{0}回復)"; }
		/// <summary>
		/// Appends one ValuePer pairing Rate(0) with Fix(1) per script, so two such scripts give
		/// two entries rather than one summed value; requiredValueCnt is 2 to cover both indexes.
		/// </summary>
		public override void AbilitySetup(AbilityBuff.Info ability) { ability.damagedChakraHeal.Add(new ValuePer(Rate(0), Fix(1))); }
		public override string DumpFormat() { return "ダメージを受けた時に時に{0} %の確率でチャクラを{1}（固定値）回復する"; }
		public override int requiredValueCnt { get { return 2; } }
	}

	public class Script_DefeatedHeal : ScriptType_Heal
	{
		public override ScriptType type { get { return ScriptType.DefeatedHeal; } }
		public override PassiveType passiveMask { get { return PassiveType.Ability; } }
		public override string RegexFormat(PassiveType type) { return ".*体力を{0}回復"; }
		/// <summary>
		/// Adds Fix(0) to defeatedHeal, so several such abilities stack additively: for example,
		/// 100 and 50 give 150.
		/// </summary>
		public override void AbilitySetup(AbilityBuff.Info ability) { ability.defeatedHeal += Fix(0); }
		public override string DumpFormat() { return "自身が撤退時に残りの全ての味方を{0}回復"; }
		public override int requiredValueCnt { get { return 1; } }
	}
	
	public class Script_DefeatedFrontHeal : ScriptType_Heal
	{
		public override ScriptType type { get { return ScriptType.DefeatedFrontHeal; } }
		public override PassiveType passiveMask { get { return PassiveType.Ability; } }
		public override string RegexFormat(PassiveType type) { return ".*体力を{0}回復"; }
		public override void AbilitySetup(AbilityBuff.Info ability) { ability.defeatedFrontHeal += Fix(0); }
		public override string DumpFormat() { return "自身が撤退時に残りの前衛の味方を{0}回復"; }
		public override int requiredValueCnt { get { return 1; } }
	}

	// 非数値化スクリプト［指定条件下でチャクラ1回復］
	public class Script_ProbChakraHeal : ScriptType_Heal
	{
		public override ScriptType type { get { return ScriptType.ProbChakraHeal; } }
		/// <summary>
		/// With mask None and empty AbilitySetup and FieldSetup, this script writes no value into
		/// any buff info; its one required value appears only in the pattern and dump text.
		/// </summary>
		public override PassiveType passiveMask { get { return PassiveType.None; } }
		public override string RegexFormat(PassiveType type) { return "(?=.*{0}%)(?=.*確率)(?=.*チャクラゲージ)(?=.*回復)"; }

		public override void AbilitySetup(AbilityBuff.Info ability) { }
		public override void FieldSetup(CharacterUnit owner, FieldBuff.Info field) { }

		public override string DumpFormat() { return "{0}%の確率でチャクラ目盛を1回復する"; }
		public override int requiredValueCnt { get { return 1; } }
	}
	public class Script_AttackedChakraHeal : ScriptType_Heal
	{
		public override ScriptType type { get { return ScriptType.AttackedChakraHeal; } }
		public override PassiveType passiveMask { get { return PassiveType.Ability; } }
		public override string RegexFormat(PassiveType type) { return "^(?=.*攻撃)(?=.*チャクラ)(?=.*{0}回復)"; }
		/// <summary>
		/// Uses the same Rate(0) and Fix(1) pairing as the damaged chakra heal, but appends it to
		/// attackedChakraHeal.
		/// </summary>
		public override void AbilitySetup(AbilityBuff.Info ability) { ability.attackedChakraHeal.Add(new ValuePer(Rate(0), Fix(1))); }
		public override string DumpFormat() { return "攻撃時に{0} %の確率でチャクラを{1}（固定値）回復する"; }
		public override int requiredValueCnt { get { return 2; } }
	}
}
