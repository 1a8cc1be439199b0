/// <summary>
/// ミッションIDとミッション情報
/// </summary>
[System.Serializable]
public class CombinedMissionData
{
	public uint missionId;
	public MissionInfo missionInfo;
}
