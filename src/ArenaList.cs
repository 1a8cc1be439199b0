/*
 * Groups one arena's data with its point, floor reward and ranking reward lists. ArenaListBin is
 * the serializable container filled from an ArenaListAsset, and ArenaListAsset supplies the prefab
 * and binary paths.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class ArenaList
{
	public ArenaData				arenaData;
	public List<ArenaPoint>			arenaPoints = new List<ArenaPoint>();
	public List<ArenaFloorReward>	arenaFloorRewards = new List<ArenaFloorReward>();
	public List<ArenaRankingReward>	arenaRankingRewards = new List<ArenaRankingReward>();
}

[System.Serializable]
public class ArenaListBin
{
	public List<ArenaList>			arenaLists = new List<ArenaList>();

	public ArenaListBin()
	{

	}

	public ArenaListBin(ArenaListAsset asset)
	{
		if(asset != null)
		{
			// Only references are added, so the bin and the asset share the same ArenaList
			// objects. A null asset leaves the list empty.
			foreach(ArenaList get in asset.arenaLists)
			{
				this.arenaLists.Add(get);
			}
		}
	}
}

[System.Serializable]
public class ArenaListAsset : MonoBehaviour
{
	public List<ArenaList>			arenaLists = new List<ArenaList>();

	/// <summary>
	/// アセットパス取得
	/// </summary>
	static public string GetAssetPath()
	{
		return GetAssetDir() + GetAssetName();
	}
	
	static public string GetAssetDir()
	{
		return "Assets/SourceResources/ArenaData/";
	}
	
	static public string GetAssetName()
	{
		return "ArenaList.prefab";
	}


	static public string GetBinSavePath()
	{
		// The save path is an editor file path with a .bytes extension.
		return GetBinDir() + GetBinName();
	}

	static public string GetBinLoadPath()
	{
		// The load path is relative to ArenaDataBin and has no extension, unlike GetBinSavePath.
		return "ArenaDataBin/ArenaList";
	}

	static public string GetBinDir()
	{
		return "Assets/ImportAssets/ArenaDataBin/";
	}

	static public string GetBinName()
	{
		return "ArenaList.bytes";
	}
}
