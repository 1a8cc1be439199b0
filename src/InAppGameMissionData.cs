/*
 * Mission data built from an InAppGameMissionDataAsset: stage id, mission id, and one enemy set id
 * per map.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InAppGameMissionData
{
	[SerializeField]
	public int stageId;

	[SerializeField]
	public uint missionId;

	[SerializeField]
	public List<int> enemySetIds = new List<int>();

	public InAppGameMissionData()
	{
	}

	public InAppGameMissionData( InAppGameMissionDataAsset asset )
	{
		if( asset.stageDataAsset )
			stageId = asset.stageDataAsset.data.id;
		missionId = asset.missionId;

		enemySetIds.Clear();
		int count = asset.mapDataList.Count;
		for( int i=0; i<count; i++ )
		{
			// Reads index 0, so every map needs at least one enemy set. The ids follow mapDataList
			// order.
			enemySetIds.Add( asset.mapDataList[i].mapInfo.enemySetList[0].enemySetId );
		}
	}
}
