/*
 * Holds the cycle list on a prefab and gives fixed paths for the source prefab, the binary written
 * under ImportAssets, the TSV source and the resource-relative binary.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class RTPvPChampCycleListAsset : MonoBehaviour
{
    public List<RTPvPChampCycleData> rtPvPChampCycleDatas = new List<RTPvPChampCycleData>();

	public static string GetAssetPath() { return GetAssetDir() + GetAssetName(); }
	public static string GetAssetDir() { return "Assets/SourceResources/RTPvPChampData/"; }
	public static string GetAssetName() { return "RTPvPChampCycleList.prefab"; }

    /// <summary>
    /// The binary keeps one file name; the save path puts it under Assets/ImportAssets, while
    /// GetResourcePath drops that prefix.
    /// </summary>
    public static string GetBinSavePath() { return GetBinDir() + GetBinName(); }
    public static string GetBinDir() { return "Assets/ImportAssets/RTPvPChampDataBin/"; }
    public static string GetBinName() { return "RTPvPChampCycleList.bytes"; }

    /// <summary>
    /// "Assets/../" points to the TsvData folder next to Assets.
    /// </summary>
    public static string GetTSVPath() { return "Assets/../TsvData/" + GetTSVName(); }
    public static string GetTSVName() { return "RTPvPChampCycleList.tsv"; }

    public static string GetResourcePath() { return GetResourceDir() + GetResourceName(); }
    public static string GetResourceDir() { return "RTPvPChampDataBin/"; }
    public static string GetResourceName() { return "RTPvPChampCycleList.bytes"; }

}
