/*
 * Raises the rank of an attribute-specific damage-up buff and extends it. Value 0 selects the
 * attribute, value 1 the rank and value 2 the turn count. CalculateInfo maps the attribute to one
 * of five AttrKiller buff types.
 */
using UnityEngine;
using BattleCompute;

namespace BattleScript
{
	public class Script_AddAttrKiller : ScriptType_Strengthen
	{
		// [解説]水属性へのダメージ上昇を[1]ランクアップし、[2]ターン間延長する

		public override ScriptType type { get { return ScriptType.AddAttrKiller; } }

		public override string RegexFormat(PassiveType type)
		{
			// Only {0} and {1} are filled here; the literal {2} stays in the pattern for the turn
			// count. A rate of 1.25 gives 1.25 * 100 - 100 = 25, so (?=.*25%).
			return "^(?=.*{2}ターン)" + string.Format("(?=.*{0}属性)(?=.*{1}%)", attrText, BattleCompute.BuffStatus.gGetAttrKillerRate(this.Fix(1)) * 100f - 100f);
		}

		/// <summary>
		/// Out-of-range values snap to the ends, so 0 becomes 1 and 9 becomes 5, and the switch
		/// below always hits a case.
		/// </summary>
		int attrIdx { get { return Mathf.Clamp(Fix(0), 1, 5); } }
		string attrText { get { return string.Empty; } }

		public override bool CalculateInfo(ICalculateObject target, CharacterUnitCompute.DamageInfo info)
		{
			switch (attrIdx)
			{
				case 1: info.buffType = BuffType.AttrKiller1; break;
				case 2: info.buffType = BuffType.AttrKiller2; break;
				case 3: info.buffType = BuffType.AttrKiller3; break;
				case 4: info.buffType = BuffType.AttrKiller4; break;
				case 5: info.buffType = BuffType.AttrKiller5; break;
			}
			info.buffSlot = 1;
			return true;
		}

		public override string DumpFormat()
		{
			return (Check(0) ? attrText + "属性へのダメージ上昇を{1}ランクアップし、{2}ターン間延長する" : "{0}属性へのダメージ上昇を{1}ランクアップし、{2}ターン間延長する");
		}

		public override int isTurnIndex { get { return 2; } }
		public override int requiredValueCnt { get { return 3; } }
	}
}
