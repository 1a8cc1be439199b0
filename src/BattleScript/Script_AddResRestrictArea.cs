/*
 * Raises the rank of the movement-range-limit resistance and extends it, with the rank in value 0
 * and the turns in value 1. Unlike the damage-up scripts, the resist rate is only scaled, not
 * reduced by 100, so a rate of 0.3 must appear as 30%.
 */
using UnityEngine;
using BattleCompute;

namespace BattleScript
{
	public class Script_AddResRestrictArea : ScriptType_Strengthen
	{
		// [解説]移動距離制限耐性を[0]ランクアップし、[1]ターン間延長する

		public override ScriptType type { get { return ScriptType.AddResRestrictArea; } }

		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*移動距離制限)(?=.*{1}ターン)" + string.Format("(?=.*{0}%)", BattleCompute.BuffStatus.gGetResistRate(this.Fix(0)) * 100f);
		}

		public override bool CalculateInfo(ICalculateObject target, CharacterUnitCompute.DamageInfo info)
		{
			info.buffType = BuffType.ResRestrictArea;
			info.buffSlot = 0;
			return true;
		}

		public override string DumpFormat()
		{
			return "移動距離制限耐性を{0}ランクアップし、{1}ターン間延長する";
		}

		public override int isTurnIndex { get { return 1; } }
		public override int requiredValueCnt { get { return 2; } }
	}
}
