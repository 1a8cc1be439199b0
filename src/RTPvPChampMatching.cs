using System.Collections.Generic;

/// <summary>
/// リーグのマッチング手順: per season type a graph of nodes; each node compares one value with its
/// ranges to pick the next node (m_Transit), and its role says what to do there.
/// </summary>
public class RTPvPChampMatching
{
	public class MatchingRole
	{
		public enum Role
		{
			None,
			MatchingRange1,
			MatchingRange2,
			MatchingRange3,
			CheckTimeOutFlag,
			TimeOut,
			CpuBattle,
			BattleStart,
			BackToTop,
		}
	}

	public class DataInputInfo
	{
		public enum RTPvPChampMatchingCompareData
		{
			None,
			OpenSeason,
			LoseNum,
			PlayerLeague,
			TrendPoint,
			TotalWinNum,
			Class_Level,
		}

		/// <summary>
		/// An inclusive range m_data1 to m_data2 (for a MatchingRange node, the range itself).
		/// </summary>
		[System.Serializable]
		public class CompareData
		{
			public int m_data1;
			public int m_data2;
		}

		[System.Serializable]
		public class MatchingConditionData
		{
			public RTPvPChampMatchingCompareData m_CompareTarget;
			public List<CompareData> m_CompareData = new List<CompareData>();
			private int compareTargetValue;

			public void SetCompareTargetValue(int value)
			{
				compareTargetValue = value;
			}

			/// <summary>
			/// The first range that holds the value, or -1.
			/// </summary>
			public int GetMatchIndex()
			{
				for (int i = 0; i < m_CompareData.Count; ++i)
				{
					if (m_CompareData[i].m_data1 <= compareTargetValue && compareTargetValue <= m_CompareData[i].m_data2)
					{
						return i;
					}
				}
				return -1;
			}
		}
	}

	[System.Serializable]
	public class RTPvPChampMatchingDataList
	{
		public int m_Id;
		public MatchingRole.Role m_Role;
		public DataInputInfo.MatchingConditionData m_MatchinigConditionData = new DataInputInfo.MatchingConditionData();
		public List<int> m_Transit = new List<int>();

		/// <summary>
		/// Without a compare target the first transit; with one, the transit of the first range
		/// that holds the value, else the last transit. -1 when there is no transit.
		/// </summary>
		public int GetNextIdAndAction()
		{
			if (m_Transit.Count < 1)
			{
				return -1;
			}
			if (m_MatchinigConditionData.m_CompareTarget == DataInputInfo.RTPvPChampMatchingCompareData.None)
			{
				return m_Transit[0];
			}
			int index = m_MatchinigConditionData.GetMatchIndex();
			return (0 <= index && index < m_Transit.Count) ? m_Transit[index] : m_Transit[m_Transit.Count - 1];
		}
	}

	[System.Serializable]
	public class RTPvPChampMatchingAssetData
	{
		public Dictionary<RTPvPChampSeasonData.SeasonType, List<RTPvPChampMatchingDataList>> dataLists = new Dictionary<RTPvPChampSeasonData.SeasonType, List<RTPvPChampMatchingDataList>>();

		public List<RTPvPChampMatchingDataList> GetSeasonTypeMatchingDataListData(RTPvPChampSeasonData.SeasonType seasonType)
		{
			List<RTPvPChampMatchingDataList> list;
			return dataLists.TryGetValue(seasonType, out list) ? list : null;
		}
	}
}
