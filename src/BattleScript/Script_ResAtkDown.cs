/*
 * Each class is a resistance passive for one status effect that adds Rate(0) to the passive.resist
 * entry indexed by the integer value of a BuffType member. Because they add rather than assign,
 * several such scripts on one unit stack: two sources of 0.2 raise that entry by 0.4. Every class
 * has passiveMask Full and needs exactly one value. The patterns are lookahead chains that require
 * the effect name, 軽減 and the {0} value anywhere in the text, in any order.
 */
using UnityEngine;
using BattleCompute;

namespace BattleScript
{
	public class Script_ResAtkDown : ScriptType_Strengthen
	{
		// [解説]攻撃力ダウンを受けたときの発生確率を[0]%ダウンする

		public override ScriptType type { get { return ScriptType.ResAtkDown; } }

		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		public override string RegexFormat(PassiveType type)
		{
			// {0} is left unformatted here, unlike the rank scripts, which format a computed
			// percent into the pattern.
			return "^(?=.*攻撃力ダウン)(?=.*軽減)(?=.*{0})";
		}

		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			// The enum value is used directly as an array index, so resist must be long enough to
			// hold BuffType.AtkDown; the same holds for each sibling class below.
			passive.resist[(int)BuffType.AtkDown] += Rate(0);
		}

		public override string DumpFormat()
		{
			return "攻撃力ダウンを受けたときの発生確率を{0}%ダウンする";
		}

		/// <summary>
		/// Only value 0 is read, as Rate(0) in PassiveUpdate.
		/// </summary>
		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_ResSlip : ScriptType_Strengthen
	{
		// [解説]スリップダメージを受けたときの発生確率を[0]%ダウンする

		public override ScriptType type { get { return ScriptType.ResSlip; } }

		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*スリップダメージ)(?=.*軽減)(?=.*{0})";
		}

		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			// Slip damage uses the same resist array; only the index differs from the class above.
			passive.resist[(int)BuffType.Slip] += Rate(0);
		}

		public override string DumpFormat()
		{
			return "スリップダメージを受けたときの発生確率を{0}%ダウンする";
		}

		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_ResHealBind : ScriptType_Strengthen
	{
		// [解説]HP回復不能を受けたときの発生確率を[0]%ダウンする

		public override ScriptType type { get { return ScriptType.ResHealBind; } }

		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		public override string RegexFormat(PassiveType type)
		{
			// The pattern looks for 体力回復不能 while the dump text says HP回復不能, so description text
			// must use the 体力 form to match.
			return "^(?=.*体力回復不能)(?=.*軽減)(?=.*{0})";
		}

		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			passive.resist[(int)BuffType.HealBind] += Rate(0);
		}

		public override string DumpFormat()
		{
			return "HP回復不能を受けたときの発生確率を{0}%ダウンする";
		}

		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_ResBind : ScriptType_Strengthen
	{
		// [解説]行動不能を受けたときの発生確率を[0]%ダウンする

		public override ScriptType type { get { return ScriptType.ResBind; } }

		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*行動不能)(?=.*軽減)(?=.*{0})";
		}

		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			// Adds to the Bind entry, which is separate from the SkillBind, ChangeBind and
			// ChakraBind entries written by the classes below.
			passive.resist[(int)BuffType.Bind] += Rate(0);
		}

		public override string DumpFormat()
		{
			return "行動不能を受けたときの発生確率を{0}%ダウンする";
		}

		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_ResSkillBind : ScriptType_Strengthen
	{
		// [解説]術不能を受けたときの発生確率を[0]%ダウンする

		public override ScriptType type { get { return ScriptType.ResSkillBind; } }

		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		public override string RegexFormat(PassiveType type)
		{
			// The lookahead only needs 術不能 somewhere in the text, so any longer phrase ending in
			// those characters also satisfies it.
			return "^(?=.*術不能)(?=.*軽減)(?=.*{0})";
		}

		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			passive.resist[(int)BuffType.SkillBind] += Rate(0);
		}

		public override string DumpFormat()
		{
			return "術不能を受けたときの発生確率を{0}%ダウンする";
		}

		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_ResChangeBind : ScriptType_Strengthen
	{
		// [解説]交代不能を受けたときの発生確率を[0]%ダウンする

		public override ScriptType type { get { return ScriptType.ResChangeBind; } }

		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*交代不能)(?=.*軽減)(?=.*{0})";
		}

		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			// Each call adds again, so applying this passive twice doubles its contribution.
			passive.resist[(int)BuffType.ChangeBind] += Rate(0);
		}

		public override string DumpFormat()
		{
			return "交代不能を受けたときの発生確率を{0}%ダウンする";
		}

		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_ResChakraBind : ScriptType_Strengthen
	{
		// [解説]チャクラ回復不能を受けたときの発生確率を[0]%ダウンする

		public override ScriptType type { get { return ScriptType.ResChakraBind; } }

		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		public override string RegexFormat(PassiveType type)
		{
			// チャクラ回復不能 is required as one run; 回復不能 alone does not match.
			return "^(?=.*チャクラ回復不能)(?=.*軽減)(?=.*{0})";
		}

		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			passive.resist[(int)BuffType.ChakraBind] += Rate(0);
		}

		public override string DumpFormat()
		{
			return "チャクラ回復不能を受けたときの発生確率を{0}%ダウンする";
		}

		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_ResSpeedDown : ScriptType_Strengthen
	{
		// [解説]速度ダウンを受けたときの発生確率を[0]%ダウンする

		public override ScriptType type { get { return ScriptType.ResSpeedDown; } }

		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*速度ダウン)(?=.*軽減)(?=.*{0})";
		}

		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			// Resistance to speed-down is additive here, whereas Script_SpeedRise multiplies its
			// own rate.
			passive.resist[(int)BuffType.SpeedDown] += Rate(0);
		}

		public override string DumpFormat()
		{
			return "速度ダウンを受けたときの発生確率を{0}%ダウンする";
		}

		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_ResInvertHeal : ScriptType_Strengthen
	{
		// [解説]回復転化を受けたときの発生確率を[0]%ダウンする

		public override ScriptType type { get { return ScriptType.ResInvertHeal; } }

		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		public override string RegexFormat(PassiveType type)
		{
			// The pattern needs 回復転化 plus 軽減 and the value; the ダウン wording of the dump text is
			// not what is matched.
			return "^(?=.*回復転化)(?=.*軽減)(?=.*{0})";
		}

		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			passive.resist[(int)BuffType.InvertHeal] += Rate(0);
		}

		public override string DumpFormat()
		{
			return "回復転化を受けたときの発生確率を{0}%ダウンする";
		}

		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_ResRestrictAttack : ScriptType_Strengthen
	{
		// [解説]攻撃不能を受けたときの発生確率を[0]%ダウンする

		public override ScriptType type { get { return ScriptType.ResRestrictAttack; } }

		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		public override string RegexFormat(PassiveType type)
		{
			// Matched on 攻撃不能, which 攻撃力ダウン in Script_ResAtkDown does not contain, so the two
			// patterns stay distinct.
			return "^(?=.*攻撃不能)(?=.*軽減)(?=.*{0})";
		}

		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			// The slot written is BuffType.ResRestrictAttack.
			passive.resist[(int)BuffType.ResRestrictAttack] += Rate(0);
		}

		public override string DumpFormat()
		{
			return "攻撃不能を受けたときの発生確率を{0}%ダウンする";
		}

		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_ResRestrictArea : ScriptType_Strengthen
	{
		// [解説]移動距離制限を受けたときの発生確率を[0]%ダウンする

		public override ScriptType type { get { return ScriptType.ResRestrictArea; } }

		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*移動距離制限)(?=.*軽減)(?=.*{0})";
		}

		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			// BuffType.ResRestrictArea is the same member that Script_AddResRestrictArea puts into
			// info.buffType, so this resistance and that buff share one enum value.
			passive.resist[(int)BuffType.ResRestrictArea] += Rate(0);
		}

		public override string DumpFormat()
		{
			return "移動距離制限を受けたときの発生確率を{0}%ダウンする";
		}

		public override int requiredValueCnt { get { return 1; } }
	}
}
