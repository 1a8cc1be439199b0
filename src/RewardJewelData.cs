using System.Collections.Generic;

/// <summary>
/// 結晶報酬: the jewels for clearing every mission of the group (ids as text)
/// </summary>
[System.Serializable]
public class RewardJewelData
{
	public List<string> missionIdList = new List<string>();
	public int reward;
}
