/*
 * Two rank-up scripts, for critical rate and critical damage, each read the rank from value 0 and
 * the turns from value 1. A third class reuses the attribute-change script with different dump
 * text.
 */
using UnityEngine;
using BattleCompute;

namespace BattleScript
{
	public class Script_AddCriticalRise : ScriptType_Strengthen
	{
		// [解説]クリティカル率アップを[0]ランクアップし、[1]ターン間延長する

		public override ScriptType type { get { return ScriptType.AddCriticalRise; } }

		public override string RegexFormat(PassiveType type)
		{
			// The {1} in the prefix is left for the turn count, while {0} is replaced now by the
			// critical rate for the rank in value 0.
			return "^(?=.*クリティカル率)(?=.*{1}ターン)" + string.Format("(?=.*{0})", BuffStatus.gGetCriticalRiseRate(this.Fix(0)));
		}

		public override bool CalculateInfo(ICalculateObject target, CharacterUnitCompute.DamageInfo info)
		{
			info.buffType = BuffType.CriticalRise;
			// Slot 0 matches the value index that holds the rank.
			info.buffSlot = 0;
			return true;
		}

		public override string DumpFormat()
		{
			return "クリティカル率アップを{0}ランクアップし、{1}ターン間延長する";
		}

		public override int isTurnIndex { get { return 1; } }
		public override int requiredValueCnt { get { return 2; } }
	}

	public class Script_AddCriticalDamageUp : ScriptType_Strengthen
	{
		// [解説]クリティカルダメージアップを[0]ランクアップし、[1]ターン間延長する

		public override ScriptType type { get { return ScriptType.AddCriticalDamageUp; } }

		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*クリティカル)(?=.*ダメージ)(?=.*{1}ターン)" + string.Format("(?=.*{0})", BuffStatus.gGetCriticalDamageRate(this.Fix(0)));
		}

		public override bool CalculateInfo(ICalculateObject target, CharacterUnitCompute.DamageInfo info)
		{
			info.buffType = BuffType.CriticalDamageUp;
			info.buffSlot = 0;
			return true;
		}

		public override string DumpFormat()
		{
			return "クリティカルダメージアップを{0}ランクアップし、{1}ターン間延長する";
		}

		public override int isTurnIndex { get { return 1; } }
		public override int requiredValueCnt { get { return 2; } }
	}

	/// <summary>
	/// Type, pattern and effect all come from Script_ChangeAttribute unchanged; only DumpFormat is
	/// replaced.
	/// </summary>
	public class Script_ChangeAttrbute : Script_ChangeAttribute
	{
		public override string DumpFormat()
		{
			return "スペルミスがありましたので、こちらのスクリプトは使用しないでください。(※別途ChangeAttributeを用意しました。)";
		}
	}
}
