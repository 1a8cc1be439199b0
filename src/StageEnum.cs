/*
 * Stores a stage's solo and multi play limits as bits in StageData.condition. The helpers turn
 * condition types into bits, set or clear bits, and test them with masked-equality or any-bit
 * checks. They also map a stage that is limited to one mode to its sprite name and language id.
 */
using UnityEngine;
using System;

// ステージ列挙
public static class StageEnum
{
	public enum Condition
	{
		/// <summary>
		/// Solo is 1 and Multi is 2, so MissionSelect and Default are both 3.
		/// </summary>
		Solo			= 1 << (int)ConditionType.Solo,
		Multi			= 1 << (int)ConditionType.Multi,

		MissionSelect 	= Solo | Multi,
		Default 		= MissionSelect,
	};

	// Type
	private enum ConditionType
	{
		/// <summary>
		/// Init and Solo both equal 0, so Multi is 1 and Max is 2. Loops up to Max visit only Solo
		/// and Multi.
		/// </summary>
		Init,

		Solo = 0,
		Multi,

		Max,
	};

	/// <summary>
	/// Indexed by ConditionType value: entry 0 belongs to Solo and entry 1 to Multi.
	/// </summary>
	private static readonly string[] SPRITE_NAME_CONDITION = 
	{
		"mission_constraint_solo",
		"mission_constraint_multi",
	};

	private static readonly string[] LANG_ID_CONDITION = 
	{
		"system_639",
		"system_640",
	};

	private static Condition ConvertCondition(ConditionType cType)
	{
		return (Condition)(1 << (int)cType);
	}


	public static string GetPlayModeSpriteName(StageData stageData)
	{
		// Returns the entry for the first bit that equals the masked condition exactly. A
		// condition of 1 gives the solo sprite and 2 gives the multi sprite; 3 or 0 match neither
		// and give an empty string.
		for(int i = 0; i < (int)ConditionType.Max; ++i)
		{
			Condition c = ConvertCondition((ConditionType)i);

			if(IsCondition( stageData, Condition.MissionSelect, c ) == true)
			{
				return SPRITE_NAME_CONDITION[ i ];
			}
		}
		return string.Empty;
	}

	public static string GetPlayModeWarningLangID( StageData stageData )
	{
		for( int i = 0; i < (int)ConditionType.Max; ++i )
		{
			Condition c = ConvertCondition( (ConditionType)i );

			if( IsCondition( stageData, Condition.MissionSelect, c ) == true )
			{
				return LANG_ID_CONDITION[ i ];
			}
		}
		return string.Empty;
	}

	public static bool IsValidAllPlayMode( StageData stageData)
	{
		// True only when both the Solo and Multi bits are set.
		return IsCondition( stageData, Condition.MissionSelect, Condition.MissionSelect );
	}

	public static bool IsOnlySolo( StageData stageData )
	{
		// True only when Solo is set and Multi is clear (masked value exactly 1).
		return IsCondition( stageData, Condition.MissionSelect, Condition.Solo );
	}


	public static bool IsOnlyMulti( StageData stageData )
	{
		return IsCondition( stageData, Condition.MissionSelect, Condition.Multi );
	}
	public static void SetCondition( StageData stageData, Condition condition, bool isOn )
	{
		if( isOn == true)
		{
			// OR sets the given bits and AND-NOT clears them; other bits are left alone. Example:
			// condition 3 with SetCondition(Multi, false) gives 3 & ~2 = 1.
			stageData.condition |= (uint)condition;
		}
		else
		{
			stageData.condition &= ~((uint)condition);
		}
	}	

	// 条件の有効チェック
	public static bool CheckEnable( StageData stageData, Condition condition )
	{
		return IsAnyCondition( stageData, condition );
	}


	// 上のcond_aの何かしら ( or )が重んでいるか 返り値は bool (true or false)
	private static bool IsAnyCondition( StageData stageData, Condition cond)
	{
		return IsAnyCondition( (Condition)(int)stageData.condition, cond);
	}
	private static bool IsAnyCondition( Condition cond_a, Condition cond_b)
	{
		// True when the two values share at least one set bit.
		return ((int)cond_a & (int)cond_b) > 0;
	}


	// condition 判定
	public static bool IsCondition( StageData stageData, Condition condition, Condition result)
	{
		return IsCondition( (Condition)(int)stageData.condition, condition, result);
	}
	// いい感じの条件であるか、Culcで演算
	private static bool IsCondition( Condition cond_a, Condition cond_b, Condition result)
	{
		// Example: cond_a 3 masked by 3 gives 3, which does not equal a result of 1, so this
		// returns false.
		return (((int)cond_a) & ((int)cond_b)) == (int)result; 
	}
}
