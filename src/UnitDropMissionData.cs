using System.Collections.Generic;

/// <summary>
/// ユニットをドロップするミッション一覧 (by unit id); a unit without drops gives null
/// </summary>
[System.Serializable]
public class UnitDropMissionData
{
	public Dictionary<int, List<UnitDropMissionIdData>> unitDropMissions = new Dictionary<int, List<UnitDropMissionIdData>>();

	public List<UnitDropMissionIdData> this[int unitId]
	{
		get
		{
			List<UnitDropMissionIdData> missionIds;
			return unitDropMissions.TryGetValue(unitId, out missionIds) ? missionIds : null;
		}
	}
}
