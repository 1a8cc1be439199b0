/*
 * Builds stage list prefab names inside StageInfo's directory. For example, GetAssetPath(5) gives
 * "Assets/SourceResources/StageData/Stage_5.prefab"; the string overload adds only the directory
 * and extension.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class StageListAsset : MonoBehaviour
{
	public List<StageDataAsset> stageList = new List<StageDataAsset>();
	
	[HideInInspector]
	public static string GetPrefix()
	{
		return "Stage_";
	}

	[HideInInspector]
	public static string GetAssetName( int stageId )
	{
		return StageListAsset.GetPrefix() + stageId;
	}

	[HideInInspector]
	public static string GetAssetPath( int stageId )
	{
		return StageListAsset.GetAssetPath( GetAssetName( stageId ) );
	}

	[HideInInspector]
	public static string GetAssetPath( string name)
	{
		return StageInfo.GetAssetDir() + name + ".prefab";
	}
}
