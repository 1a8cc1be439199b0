/*
 * Season data and paths. RTPvPChampSeasonData describes one season with its type, stage, input
 * flags and special-rule text for the Japan and global regions. RTPvPChampSeasonListAsset keeps
 * the seasons on a prefab and gives the prefab, binary, TSV and resource paths.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class RTPvPChampSeasonData {
    /// <summary>
    /// Values run from 0; Max follows the last real type.
    /// </summary>
    public enum SeasonType {
		Academy = 0,	//アカデミー代表決定戦
		Exhibition,		//公開代表決定戦
		Prelim,			//予選選抜戦
        Final,			//予選突破戦
        Max
    }
    public uint seasonId = 0;
    /// <summary>
    /// Stored as a uint that lines up with SeasonType, so 0 is Academy.
    /// </summary>
    public uint seasonType = 0; //defaultはアカデミー代表決定戦
    public bool isNewInputDecision = false;
    public bool isNewInputState = false;
    /// <summary>
    /// Text fields start as "_" rather than empty.
    /// </summary>
    public string nameJP = "_";
    public string nameLangId = "_";
    public uint stageId = 1000;
    public string specialRule = "_";
    public string specialRuleGlobal = "_";
	/// <summary>
	/// A shallow copy is enough because every field is a value type or a string.
	/// </summary>
	public RTPvPChampSeasonData Clone() {
        RTPvPChampSeasonData data = (RTPvPChampSeasonData) MemberwiseClone();
        return data;
    }
}

[Serializable]
public class RTPvPChampSeasonListAsset : MonoBehaviour
{
	public static string GetAssetPath() { return GetAssetDir() + GetAssetName(); }
	public static string GetAssetDir() { return "Assets/SourceResources/RTPvPChampData/";}
	public static string GetAssetName() { return "RTPvPChampSeasonList.prefab"; }

    /// <summary>
    /// The binary keeps one file name; the save path is under Assets/ImportAssets and the resource
    /// path drops that prefix.
    /// </summary>
    public static string GetBinSavePath() { return GetBinDir() + GetBinName(); }
    public static string GetBinDir() { return "Assets/ImportAssets/RTPvPChampDataBin/"; }
    public static string GetBinName() { return "RTPvPChampSeasonList.bytes"; }

    public static string GetTSVPath() { return "Assets/../TsvData/" + GetTSVName(); }
    public static string GetTSVName() { return "RTPvPChampSeasonList.tsv"; }

    public static string GetResourcePath() { return GetResourceDir() + GetResourceName(); }
    public static string GetResourceDir() { return "RTPvPChampDataBin/"; }
    public static string GetResourceName() { return "RTPvPChampSeasonList.bytes"; }

        /// <summary>
        /// Season rows kept on the prefab.
        /// </summary>
        public List<RTPvPChampSeasonData> rtPvPChampSeasonDatas = new List<RTPvPChampSeasonData>();
}
