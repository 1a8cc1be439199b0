/// <summary>
/// サブミッション情報
/// </summary>
[System.Serializable]
public class SubMissionInfo
{
}
