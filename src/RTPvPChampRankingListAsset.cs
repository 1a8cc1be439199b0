/*
 * Groups ranking rows under a rankingId on one prefab and gives its prefab, binary and resource
 * paths.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using static GameBattle.GameUtility;

[Serializable]
public class RTPvPChampCombinedRankingData
{
    public uint rankingId;
    public List<RTPvPChampRankingData> rankingDatas;

    /// <summary>
    /// Parameterless constructor leaves rankingDatas null.
    /// </summary>
    public RTPvPChampCombinedRankingData()
    {

    }

    /// <summary>
    /// Stores the given list as it is, not a copy, so later changes to it show here.
    /// </summary>
    public RTPvPChampCombinedRankingData(uint rankingId,List<RTPvPChampRankingData> rankingDatas)
    {
        this.rankingId = rankingId;
        this.rankingDatas = rankingDatas;
    }
}

[Serializable]
public class RTPvPChampRankingListAsset : MonoBehaviour
{   
    public List<RTPvPChampCombinedRankingData> rankingDatas = new List<RTPvPChampCombinedRankingData>();

	//asset
	public static string GetAssetPath() { return GetAssetDir() + GetAssetName() + ".prefab"; }
    public static string GetAssetBinPath() { return GetAssetBinDir() + GetAssetName() + ".bytes"; }
    public static string GetAssetDir() { return "Assets/SourceResources/RTPvPChampRankingDataList/"; }

	public static string GetAssetBinDir() { return "Assets/ImportAssets/RTPvPChampDataBin/"; }
	public static string GetAssetName() { return "RTPvPChampRankingDataList"; }

    /// <summary>
    /// The resource path is relative to RTPvPChampDataBin/, unlike the Assets-rooted binary path.
    /// </summary>
    public static string GetResourcePath() { return "RTPvPChampDataBin/"+ GetResourceName(); }
    public static string GetResourceName() { return "RTPvPChampRankingDataList.bytes"; }

}
