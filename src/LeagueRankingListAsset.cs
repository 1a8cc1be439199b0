/*
 * Unity component that holds a list of LeagueCombinedRankingData. Its static helpers build the
 * editor prefab path, the binary .bytes path and the Resources-relative name for that list.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LeagueRankingListAsset : MonoBehaviour
{

	public List<LeagueCombinedRankingData> rankingDatas;

	public LeagueRankingListAsset()
	{
		this.rankingDatas = new List<LeagueCombinedRankingData>();
	}

	public static string GetAssetPath()
	{
		// Yields Assets/SourceResources/LeagueRankingDataList/LeagueRankingDataList.prefab.
		return GetAssetDir() + GetAssetName() + ".prefab";
	}

	public static string GetAssetBinPath()
	{
		return GetAssetBinDir() + GetAssetName() + ".bytes";
	}

	public static string GetAssetDir()
	{
		return "Assets/SourceResources/LeagueRankingDataList/";
	}

	public static string GetAssetBinDir()
	{
		return "Assets/ImportAssets/LeagueDataBin/";
	}

	public static string GetAssetName()
	{
		return "LeagueRankingDataList";
	}

	public static string GetResourcePath()
	{
		// Relative to a Resources folder rather than to Assets, and the name keeps its .bytes
		// extension.
		return "LeagueDataBin/" + GetResourceName();
	}

	public static string GetResourceName()
	{
		return "LeagueRankingDataList.bytes";
	}
}
