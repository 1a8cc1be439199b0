/*
 * Two scripts extend an attribute-change buff, one toward an attribute chosen by value 0 and one
 * toward a random attribute. Both set BuffType.ChangeAttribute. They differ in turn index, slot
 * and the expand flag.
 */
using UnityEngine;
using BattleCompute;

namespace BattleScript
{
	public class Script_ChangeAttribute : ScriptType_Strengthen
	{
		// [解説]属性を[0]属性へ変換し、[1]ターン間延長する

		public override ScriptType type { get { return ScriptType.ChangeAttribute; } }

		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*{1}ターン)" + string.Format("(?=.*{0}属性)", attrText);
		}

		int attrIdx { get { return Mathf.Clamp(Fix(0), 1, 5); } }
		string attrText { get { return string.Empty; } }

		public override bool CalculateInfo(ICalculateObject target, CharacterUnitCompute.DamageInfo info)
		{
			info.buffType = BuffType.ChangeAttribute;
			info.buffSlot = 0;
			return true;
		}

		public override string DumpFormat()
		{
			// When Check(0) fails, the literal "{0}" is passed as the format argument, so the
			// placeholder is written back and survives into the returned text.
			return string.Format("属性を{0}属性へ変換し", Check(0) ? attrText : "{0}") + "、{1}ターン間延長する";
		}

		public override int isTurnIndex { get { return 1; } }
		public override int requiredValueCnt { get { return 2; } }
	}

	public class Script_RandomAttribute : ScriptType_Strengthen
	{
		// [解説]属性をランダムに変換し、[0]ターン間延長する

		public override ScriptType type { get { return ScriptType.RandomAttribute; } }

		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*{0}ターン)(?=.*属性)";
		}

		public override bool CalculateInfo(ICalculateObject target, CharacterUnitCompute.DamageInfo info)
		{
			info.buffType = BuffType.ChangeAttribute;
			// Unlike the fixed-attribute version, the slot is -1 and expand is set; the turn count
			// sits at index 0.
			info.buffSlot = -1;
			info.expand = true;
			return true;
		}

		public override string DumpFormat()
		{
			return "属性をランダムに変換し、{0}ターン間延長する";
		}

		public override int isTurnIndex{ get { return 0; } }
		public override int requiredValueCnt { get { return 1; } }
	}
}
