/*
 * Tracks one subject's clear result: the points earned, the current and new bonus arrays, and the
 * ids of achieved bonuses. Set must come first, because it wipes all earlier state before loading
 * the ids. The remaining types are serialized records for subject points, rewards and achieve
 * thresholds.
 */
using System;
using System.Collections.Generic;
using Arena;
using UnityEngine;

namespace Arena
{
	public class SubjectClearData
	{
		private List<int> m_AchievedBonus = new List<int>();

		public SubjectClearData()
		{
		}

		public int Point { get; set; }

		public int[] NowBonus { get; set; }

		public int[] NewBonus { get; set; }

		public void Set(int[] achieve)
		{
			// Clearing first means a second call replaces the earlier ids instead of adding to
			// them, and it also resets Point and both bonus arrays.
			Clear();

			if (achieve != null)
			{
				m_AchievedBonus.AddRange(achieve);
			}
		}

		private void Clear()
		{
			Point = 0;
			NowBonus = null;
			NewBonus = null;
			m_AchievedBonus.Clear();
		}

		public bool IsAnyBonusPoint()
		{
			return Point > 0;
		}

		public bool IsAnyNewReward()
		{
			return NewBonus != null && NewBonus.Length > 0;
		}

		public int[] GetAchieved()
		{
			// This returns a new array, so changes to it do not reach m_AchievedBonus.
			return m_AchievedBonus.ToArray();
		}

		public bool IsClear(int id)
		{
			if (m_AchievedBonus == null) return false;

			return m_AchievedBonus.Contains(id);
		}
	}
}

namespace Arena
{
	[Serializable]
	public class SubjectPoint
	{
		public System.Int32 m_SubjectId = 0;
		public System.Int32 m_AddPoint = 0;
	}

	[Serializable]
	public class SubjectReward
	{
		public System.Int32 m_SubjectId = 0;
		public SubjectRewardData m_Reward = null;

		public SubjectReward(int maxData)
		{
			m_Reward = new SubjectRewardData(maxData);
		}
	}

	[Serializable]
	public class SubjectAchieve
	{
		public SubjectRewardData m_Reward = null;
		/// <summary>
		/// Read by SubjectBonus.FindSubjectAchieve as the clear count that unlocks this reward.
		/// </summary>
		public System.Int32 m_NumClear = 1;

		public SubjectAchieve()
		{
			// Five is the same size as Subject.MAX_REWARD_DATA, written here as a literal.
			m_Reward = new SubjectRewardData(5);
		}
	}
}
