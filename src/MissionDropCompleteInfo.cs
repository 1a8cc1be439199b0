using System.Collections.Generic;

/// <summary>
/// ミッションのドロップコンプリート情報: the units that drop (0: empty slot) and the luck drop
/// rewards and rate
/// </summary>
[System.Serializable]
public class MissionDropCompleteInfo
{
	public uint[] dropUnits = new uint[0];
	public List<SubMissionReward> luckDropRewards = new List<SubMissionReward>();
	public int luckDropRate;
}
