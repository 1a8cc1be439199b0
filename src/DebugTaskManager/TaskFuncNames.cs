using UnityEngine;
using MsgPack;

namespace DebugTaskManager
{
	/// <summary>
	/// Values follow position: BeginnerAchievementClear_1 is 0, so each suffix is one more than its
	/// value, and MissionClear is 10.
	/// </summary>
	public enum TaskFuncNames
	{
		BeginnerAchievementClear_1, 	// 新規・チュートリアル	2戦行う
		BeginnerAchievementClear_2, 	// 新規・チュートリアル	ストーリークエストの1CHの5面攻略
		BeginnerAchievementClear_3, 	// 新規・チュートリアル	ストーリークエストの1Chの10面攻略
		BeginnerAchievementClear_4, 	// 新規・チュートリアル	マルチバトルを行う
		BeginnerAchievementClear_5, 	// 新規・チュートリアル　バディを3枠セットで出撃
		BeginnerAchievementClear_6, 	// 新規・チュートリアル　攻撃回避
		BeginnerAchievementClear_7, 	// 新規・チュートリアル　カードをジェムに変換
		BeginnerAchievementClear_8, 	// 新規・チュートリアル　初めてスカウトを行う
		BeginnerAchievementClear_9, 	// 新規・チュートリアル　カードを飴に変換
		BeginnerAchievementClear_10, 	// 新規・チュートリアル　カード売却
		MissionClear,						// ミッション達成
		RareGasha,							// レアのみが出る
		MixChara,							// 合体
	}
}			// DebugTaskManager
//	end of file(100行ごとの目安線)
