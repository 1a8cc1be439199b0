/*
 * Raises the rank of the bonus to damage dealt with an advantageous attribute and extends it, with
 * the rank in value 0 and the turns in value 1.
 */
using UnityEngine;
using BattleCompute;

namespace BattleScript
{
	public class Script_AdvantageUp : ScriptType_Strengthen
	{
		// [解説]有利属性だった場合に与えるダメージを[0]ランクアップし、[1]ターン間延長する

		public override ScriptType type { get { return ScriptType.AdvantageUp; } }

		public override string RegexFormat(PassiveType type)
		{
			// The multiplier becomes a percent increase: 1.5 gives 1.5 * 100 - 100 = 50, so the
			// text must contain 50%.
			return "^(?=.*有利属性)(?=.*{1}ターン)" + string.Format("(?=.*{0}%)", BattleCompute.BuffStatus.gGetAdvUpRate(this.Fix(0)) * 100f - 100f);
		}

		public override bool CalculateInfo(ICalculateObject target, CharacterUnitCompute.DamageInfo info)
		{
			info.buffType = BuffType.AdvantageUp;
			info.buffSlot = 0;
			return true;
		}

		public override string DumpFormat()
		{
			return "有利属性だった場合に与えるダメージを{0}ランクアップし、{1}ターン間延長する";
		}

		public override int isTurnIndex { get { return 1; } }
		public override int requiredValueCnt { get { return 2; } }
	}
}
