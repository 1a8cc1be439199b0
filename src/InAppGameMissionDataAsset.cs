/*
 * Inspector-set stage, mission list, mission id and map list. InAppGameMissionData's constructor
 * reads the stage, mission id and maps from here.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InAppGameMissionDataAsset
{
	/// <summary>ステージインスペクタで設定.</summary>
	[SerializeField]
	public StageDataAsset		stageDataAsset;

	/// <summary>ステージインスペクタで設定.</summary>
	[SerializeField]
	public MissionDataList		missionDataList;

	/// <summary>ステージインスペクタで設定.</summary>
	[SerializeField]
	public uint					missionId;

	[SerializeField]
	public List<MapData> mapDataList = new List<MapData>();
}
