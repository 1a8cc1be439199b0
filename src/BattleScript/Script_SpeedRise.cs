/*
 * Groups stat and setup passives: speed, critical rate, extra turns for applied effects, starting
 * chakra, HP and chakra gauge reduction. Scripts with passiveMask Full change PassiveStatus in
 * PassiveUpdate, and SpeedRise also mirrors its change into display fields in AbilitySetup. The
 * chakra and HP scripts have passiveMask Ability and override only AbilitySetup. Speed is the one
 * case that chooses between a flat and a multiplied change, through SetFixRate, which both of its
 * setup paths share.
 */
using UnityEngine;
using BattleCompute;

namespace BattleScript
{
	public class Script_SpeedRise : ScriptType_Strengthen
	{
		// [解説]速度を[0]%上昇させる

		public override ScriptType type { get { return ScriptType.SpeedRise; } }

		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*素早さ)(?=.*{0})(?=.*(上がる|アップ))";
		}

		public override void AbilitySetup(AbilityBuff.Info ability)
		{
			// Display path: writes to the view fields, so the shown speed follows the same
			// flat-or-rate rule as the battle value.
			SetFixRate(ref ability.viewSpdRate, ref ability.viewSpdFix);
		}

		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			SetFixRate(ref passive.speedRate, ref passive.speedFix);
		}

		/// <summary>
		/// Updates exactly one of the two refs. Normal and Plus text add Fix(0) to fix, and any
		/// other text type, or no type at all, multiplies rate by Rate(0). For example, a Rate of
		/// 1.2 turns a rate of 1.0 into 1.2, and two such scripts give 1.44.
		/// </summary>
		void SetFixRate(ref float rate, ref int fix)
		{
			DetailScript.TextType? textType = GetTextType(0);
			if (textType != null)
			{
				switch(textType.Value)
				{
					case DetailScript.TextType.Normal:
					case DetailScript.TextType.Plus:	fix += Fix(0); break;
					default:							rate *= Rate(0); break;
				}
			}
			else rate *= Rate(0);
		}

		public override string DumpFormat()
		{
			DetailScript.TextType? textType = GetTextType(0);
			// Only the Plus type chooses the wording without %; Normal, other types and null all
			// keep the % form.
			return (textType == DetailScript.TextType.Plus && textType != null) ? "速度を{0}上昇させる" : "速度を{0}%上昇させる";
		}

		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_CriticalRise : ScriptType_Strengthen
	{
		// [解説]クリティカル率を[0]倍する

		public override ScriptType type { get { return ScriptType.CriticalRise; } }

		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*クリティカル率)(?=.*{0}倍)";
		}

		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			// Multiplied, so several copies compound: rates of 1.5 and 2 together scale
			// criticalRise by 3.
			passive.criticalRise *= Rate(0);
		}

		public override string DumpFormat()
		{
			return "クリティカル率を{0}倍する";
		}

		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_TurnInc : ScriptType_Strengthen
	{
		// [解説]ターン値を[0]追加する

		public override ScriptType type { get { return ScriptType.TurnInc; } }

		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		public override string RegexFormat(PassiveType type)
		{
			// The three turn scripts differ only in their first lookahead and in the field they
			// add to: turn, skill_turn or secret_turn.
			return "^(?=.*忍術|奥義)(?=.*付与効果)(?=.*{0}ターン)(?=.*延長)";
		}

		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			// Fix(0) is added, so 2 from one script and 1 from another extend effects by 3 turns
			// in total.
			passive.turn += Fix(0);
		}

		public override string DumpFormat()
		{
			return "ターン値を{0}追加する";
		}

		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_TurnIncSkill : ScriptType_Strengthen
	{
		// [解説]忍術の与えるターン値を[0]追加する

		public override ScriptType type { get { return ScriptType.TurnIncSkill; } }

		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*忍術)(?=.*付与効果)(?=.*{0}ターン)(?=.*延長)";
		}

		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			passive.skill_turn += Fix(0);
		}

		public override string DumpFormat()
		{
			return "ターン値を{0}追加する";
		}

		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_TurnIncSecret : ScriptType_Strengthen
	{
		// [解説]奥義の与えるターン値を[0]追加する

		public override ScriptType type { get { return ScriptType.TurnIncSecret; } }

		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*奥義)(?=.*付与効果)(?=.*{0}ターン)(?=.*延長)";
		}

		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			passive.secret_turn += Fix(0);
		}

		public override string DumpFormat()
		{
			return "ターン値を{0}追加する";
		}

		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_StartUpChakra : ScriptType_Strengthen
	{
		// [解説]バトル開始時にチャクラが[0]貯まっている

		public override ScriptType type { get { return ScriptType.StartUpChakra; } }
		/// <summary>
		/// Ability mask only; the chakra is added in AbilitySetup.
		/// </summary>
		public override PassiveType passiveMask { get { return PassiveType.Ability; } }

		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*開始時)(?=.*チャクラゲージ)(?=.*{0})";
		}

		public override void AbilitySetup(AbilityBuff.Info ability)
		{
			// The general, solo and PvP start-up chakra are three separate fields; each script
			// adds to its own field and never to the others.
			ability.startUpChakra += Fix(0);
		}

		public override string DumpFormat()
		{
			return "バトル開始時にチャクラが{0}貯まっている";
		}

		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_StartUpChakraSolo : ScriptType_Strengthen
	{
		// [解説]バトル開始時にチャクラが[0]貯まっている

		public override ScriptType type { get { return ScriptType.StartUpChakraSolo; } }

		public override PassiveType passiveMask { get { return PassiveType.Ability; } }

		public override string RegexFormat(PassiveType type)
		{
			// 任務開始時 and 無幻城戦闘開始時 both contain 開始時, so text matching the solo or PvP pattern also
			// satisfies the general start-up pattern above.
			return "^(?=.*任務開始時)(?=.*チャクラゲージ)(?=.*{0})";
		}

		public override void AbilitySetup(AbilityBuff.Info ability)
		{
			ability.startUpChakra_solo += Fix(0);
		}

		public override string DumpFormat()
		{
			return "バトル開始時にチャクラが{0}貯まっている(通常)";
		}

		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_StartUpChakraPvP : ScriptType_Strengthen
	{
		// [解説]バトル開始時にチャクラが[0]貯まっている

		public override ScriptType type { get { return ScriptType.StartUpChakraPvP; } }

		public override PassiveType passiveMask { get { return PassiveType.Ability; } }

		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*無幻城戦闘開始時)(?=.*チャクラゲージ)(?=.*{0})";
		}

		public override void AbilitySetup(AbilityBuff.Info ability)
		{
			ability.startUpChakra_pvp += Fix(0);
		}

		public override string DumpFormat()
		{
			return "バトル開始時にチャクラが{0}貯まっている(PvP)";
		}

		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_HpRise : ScriptType_Strengthen
	{
		// [解説]体力を[0]加算する

		public override ScriptType type { get { return ScriptType.HpRise; } }

		public override PassiveType passiveMask { get { return PassiveType.Ability; } }

		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*体力)(?=.*{0})";
		}

		public override void AbilitySetup(AbilityBuff.Info ability)
		{
			// Flat addition to hpRise, so values from several scripts sum.
			ability.hpRise += Fix(0);
		}

		public override string DumpFormat()
		{
			return "体力を{0}加算する";
		}

		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_ChakraRise : ScriptType_Strengthen
	{
		// [解説]チャクラ目盛を[0]減少する

		public override ScriptType type { get { return ScriptType.ChakraRise; } }

		public override PassiveType passiveMask { get { return PassiveType.Ability; } }

		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*チャクラゲージ)(?=.*{0})(?=.*減らす)";
		}

		public override void AbilitySetup(AbilityBuff.Info ability)
		{
			// Abs makes the sign irrelevant: both 3 and -3 lower chakraRise by 3, so this script
			// can only reduce it.
			ability.chakraRise -= Mathf.Abs(Fix(0));
		}

		public override string DumpFormat()
		{
			return "チャクラ目盛を{0}減少する";
		}

		public override int requiredValueCnt { get { return 1; } }
	}
}
