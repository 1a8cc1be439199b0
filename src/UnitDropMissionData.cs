/// <summary>
/// ユニットをドロップするミッション一覧
/// </summary>
[System.Serializable]
public class UnitDropMissionData
{
}
