/// <summary>
/// 課題報酬: up to the given number of rewards
/// </summary>
[System.Serializable]
public class SubjectRewardData
{
	public RewardCommon[] m_Rewards;

	public SubjectRewardData(int maxData)
	{
		m_Rewards = new RewardCommon[maxData];
	}
}
