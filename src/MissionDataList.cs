/// <summary>
/// ミッションデータ一覧
/// </summary>
[System.Serializable]
public class MissionDataList
{
}
