/*
 * Unity component that holds the LeagueSeasonData list. Its static helpers name the four places
 * that data is kept: the source prefab, the binary .bytes output, the TSV file and the
 * Resources-relative name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LeagueSeasonDataAsset : MonoBehaviour
{

	public List<LeagueSeasonData> leagueSeasonDatas = new List<LeagueSeasonData>();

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
		return "LeagueSeasonData.prefab";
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
		return "LeagueSeasonData.bytes";
	}

	public static string GetTSVPath()
	{
		// Assets/.. points one level above the Assets folder, so the TSV sits beside Assets rather
		// than inside it.
		return "Assets/../TsvData/" + GetTSVName();
	}

	public static string GetTSVName()
	{
		return "LeagueSeasonData.tsv";
	}
	public static string GetResourcePath()
	{
		// Gives LeagueDataBin/LeagueSeasonData.bytes, relative to a Resources folder and with the
		// extension kept.
		return GetResourceDir() + GetResourceName();
	}

	public static string GetResourceDir()
	{
		return "LeagueDataBin/";
	}

	public static string GetResourceName()
	{
		return "LeagueSeasonData.bytes";
	}
}
