/// <summary>
/// ユニットをドロップするミッションID
/// </summary>
[System.Serializable]
public class UnitDropMissionIdData
{
	public uint missionId;
}
