/*
 * Item data asset holding one LeagueItemInfo-derived record for the Japan region and one for the
 * global region, plus path builders.
 */
using UnityEngine;
using static GameBattle.GameUtility;

[System.Serializable]
public class RTPvPChampItemInfo : LeagueItemInfo
{
    /// <summary>
    /// ExpandClone with this class as the type argument, so the copy comes back as
    /// RTPvPChampItemInfo.
    /// </summary>
    public RTPvPChampItemInfo ExClone { get { return ExpandClone<RTPvPChampItemInfo>(this); } }
}

public class RTPvPChampItemAsset : ScriptableObject
{
	/// <summary>
	/// MAX equals Global, the highest id, not a count of regions.
	/// </summary>
	public enum RegionId { Japan = 1, Global = 2, MAX = 2 }

    public RTPvPChampItemInfo info = new RTPvPChampItemInfo();
    public RTPvPChampItemInfo infoGlobal = new RTPvPChampItemInfo();

	public static string GetFilePrefix()				{ return "RTPvPChampItemData"; }
	/// <summary>
	/// Example: id 5 gives "RTPvPChampItemData_5.asset"; GetName gives the same without the
	/// extension.
	/// </summary>
	public static string GetFileName(uint id)			{ return string.Format("{0}_{1}.asset", GetFilePrefix(), id); }
	public static string GetName(uint id)				{ return string.Format("{0}_{1}", GetFilePrefix(), id); }
	public static string GetAssetDir()					{ return "Assets/SourceResources/RTPvPChampItemData/"; }
	public static string GetAssetPath(uint id)          { return string.Format("{0}{1}_{2}.asset", GetAssetDir(), GetFilePrefix(), id); }
	public static string GetResourcesDir()				{ return "Assets/ImportAssets/RTPvPChampDataBin/"; }
	/// <summary>
	/// The binary path takes no id, so one file serves all items.
	/// </summary>
	public static string GetResourcesPath()             { return string.Format("{0}{1}.bytes", GetResourcesDir(), GetFilePrefix()); }
	public static string GetAssetBundleDir()			{ return "RTPvPChampDataBin/"; }
	public static string GetAssetBundlePath()           { return string.Format("{0}{1}.bytes", GetAssetBundleDir(), GetFilePrefix()); }
}
