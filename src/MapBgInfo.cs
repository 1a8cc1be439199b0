using System.Collections.Generic;

/// <summary>
/// The background of a map: its objects and effects, and the map chips that replace the map's
/// own when isChangeMapChip is set.
/// </summary>
public class MapBgInfo
{
	public bool isChangeMapChip;
	public int[] changeMaps = new int[0];
	public List<MapObj> mapObjList = new List<MapObj>();
	public List<EnvEff> envEffList = new List<EnvEff>();

	/// <summary>
	/// Gives "mapbgdatabin/mapbg", the packed file for all backgrounds.
	/// </summary>
	public static string GetPackingBinPath()
	{
		return ("MapBgDataBin/" + GetPackingAssetName()).ToLower();
	}

	public static string GetPackingBinName()
	{
		return GetPackingAssetName().ToLower();
	}

	private static string GetPackingAssetName()
	{
		return "MapBg";
	}
}
