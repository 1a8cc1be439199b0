/*
 * Two full-passive scripts set damage to zero for the turns in value 0, one for normal attacks and
 * one for ninjutsu and secret arts. Each sets its own Invalidate buff type with slot -1.
 */
using UnityEngine;
using BattleCompute;

namespace BattleScript
{
	public class Script_InvalidateAtk : ScriptType_Strengthen
	{
		// [解説]通常攻撃のダメージを[0]ターンの間０にする

		public override ScriptType type { get { return ScriptType.InvalidateAtk; } }

		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		public override string RegexFormat(PassiveType type)
		{
			// Either spelling, ダメージ無効 or ダメージを無効, satisfies the middle lookahead, and the three
			// lookaheads may match in any order within the text.
			return "^(?=.*通常)(?=.*(ダメージ無効|ダメージを無効))(?=.*{0}ターン)";
		}

		public override bool CalculateInfo(ICalculateObject target, CharacterUnitCompute.DamageInfo info)
		{
			info.buffType = BuffType.InvalidateAtk;
			info.buffSlot = -1;
			return true;
		}

		public override string DumpFormat()
		{
			return "通常攻撃のダメージを{0}ターンの間０にする";
		}

		public override int isTurnIndex { get { return 0; } }
		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_InvalidateSklScrt : ScriptType_Strengthen
	{
		// [解説]忍術、奥義のダメージを[0]ターンの間０にする

		public override ScriptType type { get { return ScriptType.InvalidateSklScrt; } }

		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		public override string RegexFormat(PassiveType type)
		{
			// Both 忍術 and 奥義 must appear; text naming only one of them does not match.
			return "^(?=.*忍術)(?=.*奥義)(?=.*(ダメージ無効|ダメージを無効))(?=.*{0}ターン)";
		}

		public override bool CalculateInfo(ICalculateObject target, CharacterUnitCompute.DamageInfo info)
		{
			info.buffType = BuffType.InvalidateSklScrt;
			info.buffSlot = -1;
			return true;
		}

		public override string DumpFormat()
		{
			return "忍術、奥義のダメージを{0}ターンの間０にする";
		}

		public override int isTurnIndex { get { return 0; } }
		public override int requiredValueCnt { get { return 1; } }
	}
}
