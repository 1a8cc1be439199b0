/// <summary>
/// ミッションごとのオンデマンド読み込み対象
/// </summary>
[System.Serializable]
public class CombinedOnDemandMissionData
{
}
