/*
 * Unity component wrapping one LeagueTitlePointData. Its static helpers give the source prefab
 * path, binary output path, TSV path and Resources-relative name.
 */
using System;
using UnityEngine;

[Serializable]
public class LeagueTitlePointDataAsset : MonoBehaviour
{
	public LeagueTitlePointData leagueTitlePointData = new LeagueTitlePointData();

	public static string GetAssetPath()
	{
		return GetAssetDir() + GetAssetName();
	}

	public static string GetAssetDir()
	{
		return "Assets/SourceResources/LeagueData/";
	}

	public static string GetAssetName()
	{
		return "LeagueTitlePointData.prefab";
	}

	public static string GetBinSavePath()
	{
		return GetBinDir() + GetBinName();
	}

	public static string GetBinDir()
	{
		return "Assets/ImportAssets/LeagueDataBin/";
	}

	public static string GetBinName()
	{
		return "LeagueTitlePointData.bytes";
	}

	public static string GetTSVPath()
	{
		// Assets/.. resolves to the folder that contains Assets.
		return "Assets/../TsvData/" + GetTSVName();
	}

	public static string GetTSVName()
	{
		return "LeagueTitlePointData.tsv";
	}

	public static string GetResourcePath()
	{
		return GetResourceDir() + GetResourceName();
	}

	public static string GetResourceDir()
	{
		return "LeagueDataBin/";
	}

	public static string GetResourceName()
	{
		// Unlike GetBinName, this name has no .bytes extension, so GetResourcePath yields
		// LeagueDataBin/LeagueTitlePointData.
		return "LeagueTitlePointData";
	}
}
