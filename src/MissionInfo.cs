/// <summary>
/// ミッション情報
/// </summary>
[System.Serializable]
public class MissionInfo
{
}
