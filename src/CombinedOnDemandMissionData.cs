using System.Collections.Generic;

/// <summary>
/// ミッションごとのオンデマンド読み込み対象: the enemy units, background objects and sprites and
/// gimmicks a mission needs
/// </summary>
[System.Serializable]
public class CombinedOnDemandMissionData
{
	public uint missionId;
	public List<uint> enemyUnitIds = new List<uint>();
	public List<int> mapObjIds = new List<int>();
	public List<int> bgSpriteIds = new List<int>();
	public List<int> gimmickIds = new List<int>();
}
