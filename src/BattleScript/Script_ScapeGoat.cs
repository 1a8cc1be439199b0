/*
 * Covers evasion-related passives: the chance to dodge a hit, lowering a target's counter-attack
 * or ScapeGoat chance, ignoring invincibility, and a flat attack bonus. Each class updates
 * PassiveStatus in PassiveUpdate. ScapeGoatSensor also adds its rate to every DamageInfo it
 * computes, and AtkRise also writes the bonus into the displayed ability values.
 */
using UnityEngine;
using BattleCompute;

namespace BattleScript
{
	public class Script_ScapeGoat : ScriptType_Strengthen
	{
		// [解説]攻撃を受けた際に、[0]%の確率で攻撃を避ける

		public override ScriptType type { get { return ScriptType.ScapeGoat; } }

		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*{0})(?=.*確率)(?=.*回避)";
		}

		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			passive.scapeGoat += Rate(0);
		}

		public override string DumpFormat()
		{
			return "攻撃を受けた際に、{0}%の確率で攻撃を避ける";
		}

		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_AttackCounterSensor : ScriptType_Strengthen
	{
		// [解説]対象の攻撃カウンター発動確率[0]%ダウンする

		public override ScriptType type { get { return ScriptType.AttackCounterSensor; } }

		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*{0})(?=.*確率)(?=.*カウンター)(?=.*下げる)";
		}

		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			passive.attackCounterSensor += Rate(0);
		}

		public override string DumpFormat()
		{
			return "対象の攻撃カウンター発動確率{0}%ダウンする";
		}

		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_ScapeGoatSensor : ScriptType_Strengthen
	{
		// [解説]対象の変わり身発動確率[0]%ダウンする

		public override ScriptType type { get { return ScriptType.ScapeGoatSensor; } }

		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		public override string RegexFormat(PassiveType type)
		{
			// A Rate(0) above 1 switches to a pattern for text saying the effect is nullified or
			// ignored. For example, 1.5 takes that branch, while 0.3 requires the value text from
			// GetRegexParamText(0) together with 下げる and 確率.
			return "^(?=.*変わり身)" + (1f < Rate(0) ? "(?=.*無効|.*無視)" : string.Format("(?=.*{0})(?=.*下げる)(?=.*確率)", this.GetRegexParamText(0)));
		}

		public override bool CalculateInfo(ICalculateObject target, CharacterUnitCompute.DamageInfo info)
		{
			// Applies the same Rate(0) to each computed hit through info.scapeGoatIgnore, in
			// addition to the passive total below.
			info.scapeGoatIgnore += Rate(0);
			return true;
		}

		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			passive.scapeGoatSensor += Rate(0);
		}

		public override string DumpFormat()
		{
			return "対象の変わり身発動確率{0}%ダウンする";
		}

		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_ProtectSensor : ScriptType_Strengthen
	{
		// [解説]無敵効果を無視して相手を攻撃できる。（しかも数だけ無敵が減る）

		public override ScriptType type { get { return ScriptType.ProtectSensor; } }
		/// <summary>
		/// Either 無敵 or 絶対回避 must appear, together with either 打ち消し or 無視.
		/// </summary>
		public override string RegexFormat(PassiveType type) { return "^(?=.*無敵|.*絶対回避)(?=.*打ち消し|.*無視)"; }

		public override bool isProtectSensor { get { return true; } }

		public override bool CalculateInfo(ICalculateObject target, CharacterUnitCompute.DamageInfo info)
		{
			// Returns true without touching info; the effect is carried by isProtectSensor and the
			// passive flag.
			return true;
		}

		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			// This is an assignment rather than an addition, so several copies have the same
			// effect as one.
			passive.protectSensor = true;
		}

		public override string DumpFormat() { return "無敵効果を無視して相手を攻撃できる。（しかも無敵が攻撃回数分減る）"; }
	}

	public class Script_AtkRise : ScriptType_Strengthen
	{
		// [解説]攻撃力を[0]加算する

		public override ScriptType type { get { return ScriptType.AtkRise; } }

		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		public override string RegexFormat(PassiveType type) { return "^(?=.*攻撃力)(?=.*{0})(?=.*(上がる|アップ))"; }

		public override void AbilitySetup(AbilityBuff.Info ability)
		{
			// The same Fix(0) goes to the displayed attack here and to the passive total below, so
			// the shown and applied bonus stay equal only while both lines use the same value.
			ability.viewAtkRise += Fix(0);
		}

		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			passive.atkRise += Fix(0);
		}

		public override string DumpFormat() { return "攻撃力を{0}加算する"; }

		public override int requiredValueCnt { get { return 1; } }
	}
}
