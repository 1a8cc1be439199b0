/*
 * Serializable container for reward entries, starting as an empty list rather than null.
 */
using System.Collections.Generic;

/// <summary>
/// 結晶報酬一覧
/// </summary>
[System.Serializable]
public class RewardJewelDataList
{
	public List<RewardJewelData> rewardJewelList = new List<RewardJewelData>();
}
