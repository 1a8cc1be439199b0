/*
 * Holds a subject's bonus lists and builds the subject explanation text shown to the player.
 * GetExplanation uses the server text when it is present. Otherwise CreateExplanation joins four
 * parts: a theme template picked by the deck condition, the condition value, a comparison word
 * picked by the sign, and a phrase for the needed character count. The string tables are indexed
 * directly by the enum values, so their order has to match the enum order.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Arena;

namespace Arena
{
	[Serializable]
	public class SubjectBonus
	{
		public List<SubjectPoint> m_Point = new List<SubjectPoint>();
		public List<SubjectReward> m_Reward = new List<SubjectReward>();
		public List<SubjectAchieve> m_Achieve = new List<SubjectAchieve>();

		public bool CheckValidPoint()
		{
			return m_Point.Any();
		}

		public bool CheckValidReward()
		{
			return m_Reward.Any();
		}

		public bool CheckValidAchieve()
		{
			return m_Achieve.Any();
		}

		public int GetCountSubjectReward()
		{
			return m_Reward.Count();
		}

		public SubjectReward FindSubjectReward(int subjectId)
		{
			return m_Reward.Find(reward => reward.m_SubjectId == subjectId);
		}

		public List<SubjectAchieve> FindSubjectAchieve(int currentAchieve, int newAchieve)
		{
			// This selects thresholds in the half-open range (currentAchieve, newAchieve]. For
			// example, current 2 and new 5 select m_NumClear 3, 4 and 5; an equal current and new
			// select nothing.
			return m_Achieve.FindAll(reward => reward.m_NumClear > currentAchieve && !(reward.m_NumClear > newAchieve));
		}

		public bool ValidAny()
		{
			// Achieve entries are not counted here; only points or rewards make this true.
			return CheckValidPoint() || CheckValidReward();
		}
	}
}

namespace Arena
{
	public static class Subject
	{
		public const int MAX_REWARD_DATA = 5; // NOTE : ユーザーデータのサイズを決定する(とりあえず5個としました)

		public enum Category
		{
			Deck = 0,
		}

		[Serializable]
		public enum DeckCondition
		{
			Rare = 0, // NOTE : MasterData.Character.rare
			CharaID, // NOTE : MasterData.Character.ResourceReferenceId
			Type, // NOTE : MasterData.Character.type
			Attr, // NOTE : MasterData.Character.attribute
			Cost, // NOTE : MasterData.Unit.deck_cost
			Level,
			Ability,
			Skill,

			Max,
		}

		/// <summary>
		/// The eight entries follow DeckCondition from Rare to Skill, and each has a {0} slot for
		/// the value and sign.
		/// </summary>
		readonly static string[] EXP_SUBJECT_DECKCONDITON = new string[]
		{
			"★{0}",
			"図鑑ナンバー：{0}",
			"タイプ：{0}",
			"念系統：{0}",
			"コスト：{0}",
			"レベル：{0}",
			"アビリティを{0}発現済み",
			"スキルレベルが{0}",
		};

		[Serializable]
		public enum Sign
		{
			Equal = 0, // NOTE : MasterData.SubjectMasterEntity.m_ConditionMaxがこの値の場合は等しい
			AndLess, // NOTE : MasterData.SubjectMasterEntity.m_ConditionMaxがこの値の場合は以下
			AndOver, // NOTE : MasterData.SubjectMasterEntity.m_ConditionMaxがこの値の場合は以上

			Max,
		}

		public readonly static string[] EXP_SUBJECT_SIGN = new string[]
		{
			string.Empty,
			"以下",
			"以上",
		};

		public static string GetExplanation(SubjectMasterData smd, PlayerParamInfo paramInfo)
		{
			// Both a null and an empty server text fall through to the generated text.
			if (!string.IsNullOrEmpty(smd.m_Explanation))
			{
				return smd.m_Explanation;
			}

			// NOTE : サーバー上でnullが返ってきた場合だけここにくる
			return CreateExplanation(smd, paramInfo);
		}

		public static string CreateExplanation(SubjectMasterData subjectMasterData, PlayerParamInfo paramInfo)
		{
			StringBuilder fixedExplanation = CYSAREX.Utility.getBuilderInstance();
			DeckCondition condition = (DeckCondition)subjectMasterData.m_Condition;

			// NOTE : 第0テーマ決定
			string theme = CreateExplanationTheme(condition);

			// NOTE : 第1詳細数値決定
			string paramExp = CreateExplanationParam(condition, subjectMasterData.m_ConditionParam, paramInfo);

			// NOTE : 第2条件の符号決定
			string sign = CreateExplanationSign((Sign)subjectMasterData.m_ConditionSign);
			
			// NOTE : 第3必要数値決定
			fixedExplanation.Append(string.Format(theme, paramExp + sign));
			// Trace with Condition 4 (Cost), param 10, sign 1 (AndLess) and need 2: the theme
			// gives "コスト：10以下", and this line appends "のキャラクターを\nチームに2体入れて勝とう！".
			fixedExplanation.Append(string.Format("のキャラクターを\n{0}勝とう！", CreateExplanationNeedNumber(subjectMasterData.m_NeedNumber)));
			return fixedExplanation.ToString();
		}

		private static string CreateExplanationTheme(DeckCondition condition)
		{
			// NOTE : そのまましか使わないのでとりあえず猶予でメソッドで噛ませる
			return GetExpSubjectDeckCondition((int)condition);
		}

		private static string CreateExplanationParam(DeckCondition condition, int param, PlayerParamInfo paramInfo)
		{
			switch (condition)
			{
				// param is used as an index into the name arrays, so it must be within their
				// bounds.
				case DeckCondition.Type: return paramInfo.typeNamesJP[param];
				case DeckCondition.Attr: return paramInfo.attrNamesJP[param];
				// The shown value is one less than the stored one, so param 5 shows as ★4.
				case DeckCondition.Rare: return (param - 1).ToString();
			}
			return param.ToString();
		}

		private static string CreateExplanationSign(Sign sign)
		{
			// There is no clamp here, so m_ConditionSign must be 0, 1 or 2 to match the three
			// entries.
			return EXP_SUBJECT_SIGN[(int)sign];
		}

		private static string CreateExplanationNeedNumber(int needNumber)
		{
			// Zero needed characters picks a fixed phrase instead of a count.
			if (needNumber == 0) return "チームに入れずに";

			return string.Format("チームに{0}体入れて", needNumber);
		}

		public static string GetExpSubjectDeckCondition(int condition)
		{
			// A condition outside 0..7 falls back to the first or last template, so Max and any
			// higher value show the Skill text.
			int index = Mathf.Clamp(condition, 0, EXP_SUBJECT_DECKCONDITON.Length - 1);
			return EXP_SUBJECT_DECKCONDITON[index];
		}
	} // class Subject
}
