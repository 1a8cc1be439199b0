/*
 * Ranking reward tables: each asset keeps an id and rows that map a rank range to a frame id and
 * rewards, with separate range and frame fields for the global region.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using static GameBattle.GameUtility;

[Serializable]
public class RTPvPChampRankingAsset : MonoBehaviour
{
	/// <summary>
	/// Per-ranking id; paths build the file name from the id.
	/// </summary>
	public uint id;
    public List<RTPvPChampRankingData> data = new List<RTPvPChampRankingData>();

	//asset
	public static string GetAssetDir() { return "Assets/SourceResources/RTPvPChampRankingData/"; }
	/// <summary>
	/// Example: id 3 gives "RTPvPChampRanking_3", then ".prefab" or ".tsv" in the path methods.
	/// </summary>
	public static string GetAssetFile(uint id) { return "RTPvPChampRanking_" + id; }
	public static string GetAssetPath(uint id) { return GetAssetDir() + GetAssetFile(id) + ".prefab"; }
	public static string GetAssetPath(string file) { return GetAssetDir() + file + ".prefab"; }

	//tsv
	public static string GetTSVDir() { return "Assets/../TsvData/RTPvPChampRanking/"; }
	public static string GetTSVPath(uint id) { return GetTSVDir() + "RTPvPChampRanking_" + id + ".tsv"; }

    //==============================================================================================

    public List<RTPvPChampRankingData> GetData()
    {
        // Returns cloned rows, so changing the result leaves the asset's rows and rewards
        // untouched.
        List<RTPvPChampRankingData> clone = new List<RTPvPChampRankingData>();
        foreach(RTPvPChampRankingData champRankingData in data) {
            clone.Add(champRankingData.Clone());
        }
        return clone;
    }
}

[Serializable]
public class RTPvPChampRankingData
{
    public uint rankingId;//戦績内部Sid
    public uint rankingStart;//Start順位
    public uint rankingEnd;//End順位
    /// <summary>
    /// Global-region rank range, kept apart from the range above.
    /// </summary>
    public uint rankingStartGlobal;//Start順位
    public uint rankingEndGlobal;//End順位

    public uint frameId;//内部Sid
    public uint frameIdGlobal;//内部Sid
    public List<RTPvPChampReward> rewards = new List<RTPvPChampReward>();//報酬
    /// <summary>
    /// Defaults cover one rank, from 1 to 1, in both regions.
    /// </summary>
    public RTPvPChampRankingData()
    {
        rankingId = 0;
        rankingStart = 1;
        rankingEnd = 1;
        rankingStartGlobal = 1;
        rankingEndGlobal = 1;
    }

    public RTPvPChampRankingData Clone()
    {
        // MemberwiseClone would share the rewards list, so it is replaced with a new list of
        // cloned rewards.
        RTPvPChampRankingData clone = (RTPvPChampRankingData)MemberwiseClone();
        clone.rewards = new List<RTPvPChampReward>();//空にする
        foreach (RTPvPChampReward item in rewards) {
            clone.rewards.Add(item.Clone());
        }
        return clone;
    }
}
