/*
 * League list data and its paths. LeagueListColor holds 0–255 integer channels, and
 * RTPvPChampLeagueListData describes one league's names, map list, sprites and gradient.
 * RTPvPChampLeagueListAsset keeps the entries on a prefab, gives the asset, TSV and binary paths,
 * and copies the list entry by entry. GetLeagueLeaguesId reads the number between the file prefix
 * and ".prefab".
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class LeagueListColor
{   
	public int r = 255;
	public int g = 255;
	public int b = 255;

	public LeagueListColor ()
	{
		r = 255;
		g = 255;
		b = 255;
	}

	/// <summary>
	/// Converts 0–1 floats by truncation: 0.5 gives 127. Values outside 0–1 are not clamped, so 1.2
	/// gives 306.
	/// </summary>
	public LeagueListColor (float _r, float _g, float _b)
	{
		r = (int)(_r * 255f);
		g = (int)(_g * 255f);
		b = (int)(_b * 255f);
	}
}
/// <summary>
/// One league entry; losingStreak starts at -1 and the string fields start empty.
/// </summary>
[Serializable]
public class RTPvPChampLeagueListData {

    public uint leagueId;
    public string leagueName = string.Empty;
    public string leagueNameLangId = string.Empty;
    public string detailLangId = string.Empty;
	public int losingStreak = -1;
    public string mapList = string.Empty;
	public string plateSSprite = string.Empty;
	public string plateLSprite = string.Empty;
	public string iconSSprite = string.Empty;
	public string iconLSprite = string.Empty;
	public LeagueListColor colorGradationTop = new LeagueListColor();
	public LeagueListColor colorGradationBottom = new LeagueListColor();

    /// <summary>
    /// MemberwiseClone is shallow, so the clone shares both LeagueListColor objects with the
    /// original.
    /// </summary>
    public RTPvPChampLeagueListData Clone() {
        RTPvPChampLeagueListData data = (RTPvPChampLeagueListData) MemberwiseClone();
        return data;
    }
}

[Serializable]
public class RTPvPChampLeagueListAssetData
{
    public List<RTPvPChampLeagueListData> rTPvPChampLeagues = new List<RTPvPChampLeagueListData>();
    
    public RTPvPChampLeagueListAssetData()
    {
        rTPvPChampLeagues = new List<RTPvPChampLeagueListData>();
    }
}

[Serializable]
public class RTPvPChampLeagueListAsset : MonoBehaviour
{   
	[SerializeField]
	public RTPvPChampLeagueListAssetData assetData = new RTPvPChampLeagueListAssetData ();

	public static string GetAssetDir() { return "Assets/SourceResources/RTPvPChampData/"; }
	public static string GetAssetFile() { return "RTPvPChampLeagueList"; }
	public static string GetResourcesPath() { return GetAssetDir() + GetAssetFile() + ".prefab"; }

	public static string GetTSVDir() { return "Assets/../TsvData/"; }
	public static string GetTSVFile() { return "RTPvPChampLeagueList.tsv"; }

	public static string GetTSVDirReward() { return GetTSVDir(); }
	public static string GetTSVFileLeague() { return "RTPvPChampLeagueList.tsv"; }
	public static string GetTSVFileReward() { return "RTPvPChampLeagueList"; }

    public static string GetResourcePath() { return GetResourceDir() + GetResourceName(); }
    public static string GetResourceDir() { return "RTPvPChampDataBin/"; }
    public static string GetResourceName() { return "RTPvPChampLeagueList.bytes"; }

    public static string GetPrefix() { return "RTPvPChampLeagueList"; }
	public static string GetAssetPath(string name) { return GetAssetDir() + name + ".prefab"; }
	public static string GetAssetPath() { return GetAssetDir() + GetAssetName() + ".prefab"; }
    public static string GetAssetBinPath() { return GetAssetBinDir() + GetAssetName() + ".bytes"; }

    public static string GetAssetBinDir() { return "Assets/ImportAssets/RTPvPChampDataBin/"; }
    public static string GetAssetName() { return "RTPvPChampLeagueList"; }

    /// <summary>
    /// Returns a new list of cloned entries; the lists no longer share entries, but entries still
    /// share color objects.
    /// </summary>
    public List<RTPvPChampLeagueListData> Clone()
	{
        List<RTPvPChampLeagueListData> clone = new List<RTPvPChampLeagueListData>();
        foreach (RTPvPChampLeagueListData championship in assetData.rTPvPChampLeagues) {
            clone.Add(championship.Clone());
        }
        return clone;
    }

    /// <summary>
    /// Example: ".../RTPvPChampLeagueList12.prefab" leaves "12", giving 12. Without ".prefab" the
    /// Remove call throws; text that is not a uint makes uint.Parse throw.
    /// </summary>
    public static uint GetLeagueLeaguesId(string file_name)
    {	
        string findFileName = GetAssetFile();
		// Everything through the end of the first "RTPvPChampLeagueList" is cut off.
		int findPos = file_name.IndexOf(findFileName);
		string addPosStr = file_name.Remove(0, (findPos + findFileName.Length));

		// The text from ".prefab" on is dropped, leaving only the number.
		findFileName = ".prefab";
		findPos = addPosStr.IndexOf(findFileName);
		addPosStr = addPosStr.Remove(findPos);
		uint aLeaguesId = uint.Parse(addPosStr);
		return aLeaguesId;
	}
}
