using System.Collections.Generic;
using System;
using UnityEngine;
using static GameBattle.GameUtility;

/// <summary>
/// One ranking frame; regionId decides which of CloneLocal and CloneGlobal returns it.
/// </summary>
[Serializable]
public class RTPvPChampRankingFrameData
{
	public uint frameId;//内部Sid
    public short regionId;//リージョンデータ データベースSid参照
    public string nameJP = string.Empty;//内部名
	public string namelangId = string.Empty;//名前
    public string spriteName = string.Empty;//スプライト
    public string frameSpriteName = string.Empty;
    public string frameBgSpriteName = string.Empty;

    /// <summary>
    /// A shallow copy is enough because every field is a value type or a string.
    /// </summary>
    public RTPvPChampRankingFrameData Clone()
    {
        var clone = (RTPvPChampRankingFrameData)MemberwiseClone();
        return clone;
    }
}

/// <summary>
/// Keeps all ranking frames on a prefab, gives asset, TSV and binary paths, and returns copies
/// filtered by region.
/// </summary>
[Serializable]
public class RTPvPChampRankingFrameListAsset : MonoBehaviour
{   
	[SerializeField]
	public List<RTPvPChampRankingFrameData> leagueFrames = new List<RTPvPChampRankingFrameData>();

	public static string GetAssetDir() { return "Assets/SourceResources/RTPvPChampData/"; }
	public static string GetAssetFile() { return "RTPvPChampRankingFrameList"; }
	public static string GetResourcesPath() { return GetAssetDir() + GetAssetFile() + ".prefab"; }

	//tsv
	public static string GetTSVDir() { return "Assets/../TsvData/"; }
	public static string GetTSVFile() { return "RTPvPChampRankingFrame.tsv"; }
    public static string GetAssetTSVPath() { return GetTSVDir() + GetTSVFile(); }

    public static string GetResourcePath() { return GetResourceDir() + GetResourceName(); }
    public static string GetResourceDir() { return "RTPvPChampDataBin/"; }
    public static string GetResourceName() { return "RTPvPChampRankingFrameList.bytes"; }

    public static string GetAssetPath(string name) { return GetAssetDir() + name + ".prefab"; }
	public static string GetAssetPath() { return GetAssetDir() + GetAssetName() + ".prefab"; }
    public static string GetAssetBinPath() { return GetAssetBinDir() + GetAssetName() + ".bytes"; }

    public static string GetAssetBinDir() { return "Assets/ImportAssets/RTPvPChampDataBin/"; }
    public static string GetAssetName() { return "RTPvPChampRankingFrameList"; }

    public List<RTPvPChampRankingFrameData> Clone()
	{
        List<RTPvPChampRankingFrameData> clone = new List<RTPvPChampRankingFrameData>();
        foreach (var frameData in leagueFrames) {
            clone.Add(frameData.Clone());
        }
        return clone;
    }

    //Japanだけ
    public List<RTPvPChampRankingFrameData> CloneLocal()
    {
        List<RTPvPChampRankingFrameData> clone = new List<RTPvPChampRankingFrameData>();
        foreach (var frameData in leagueFrames) {
            // Keeps only regionId 1, the Japan value.
            if (frameData.regionId != (int)RTPvPChampItemAsset.RegionId.Japan) { continue; }
            clone.Add(frameData.Clone());
        }
        return clone;
    }

    //Japan以外
    public List<RTPvPChampRankingFrameData> CloneGlobal()
    {
        List<RTPvPChampRankingFrameData> clone = new List<RTPvPChampRankingFrameData>();
        foreach (var frameData in leagueFrames) {
            // Keeps every other regionId, so 0 or any undefined id lands here as well as 2.
            if (frameData.regionId == (int)RTPvPChampItemAsset.RegionId.Japan) { continue; }
            clone.Add(frameData.Clone());
        }
        return clone;
    }
}
