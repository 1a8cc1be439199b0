/// <summary>
/// ミッションのドロップコンプリート情報
/// </summary>
[System.Serializable]
public class MissionDropCompleteInfo
{
}
