/// <summary>
/// 結晶報酬一覧
/// </summary>
[System.Serializable]
public class RewardJewelDataList
{
}
