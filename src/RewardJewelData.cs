/// <summary>
/// 結晶報酬
/// </summary>
[System.Serializable]
public class RewardJewelData
{
}
