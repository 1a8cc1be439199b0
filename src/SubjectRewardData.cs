/// <summary>
/// 課題報酬
/// </summary>
[System.Serializable]
public class SubjectRewardData
{
}
