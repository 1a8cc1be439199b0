/*
 * Unity component that holds the LeagueTitleData list, with static helpers for source prefab, TSV,
 * binary and Resources paths. Clone returns a new list of cloned entries. GetLeagueTitleId
 * recovers a numeric id from a prefab file name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LeagueTitleAsset : MonoBehaviour
{
	public List<LeagueTitleData> leagueTitles = new List<LeagueTitleData>();

	public static string GetAssetDir()
	{
		return "Assets/SourceResources/LeagueData/";
	}

	public static string GetAssetFile()
	{
		return "LeagueTitle";
	}

	public static string GetResourcesPath()
	{
		// Despite its name, returns the editor prefab path under Assets/SourceResources, the same
		// string as GetAssetPath().
		return GetAssetDir() + GetAssetFile() + ".prefab";
	}

	public static string GetTSVDir()
	{
		return "Assets/../TsvData/";
	}

	public static string GetTSVFile()
	{
		return "LeagueTitle.tsv";
	}

	public static string GetTSVDirTitle()
	{
		return GetTSVDir();
	}

	public static string GetAssetTSVPath()
	{
		return GetTSVDir() + GetTSVFile();
	}

	public static string GetTSVFileTitle()
	{
		return "LeagueTitle.tsv";
	}

	public static string GetTSVFileReward(uint id)
	{
		// For id 2 this gives LeagueTitleReward_2, with no directory or extension.
		return "LeagueTitleReward_" + id;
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
		return "LeagueTitle.bytes";
	}

	public static string GetPrefix()
	{
		return "LeagueTitle_";
	}

	/// <summary>
	/// For a name of LeagueTitle_5 this gives
	/// Assets/SourceResources/LeagueData/LeagueTitle_5.prefab.
	/// </summary>
	public static string GetAssetPath(string name)
	{
		return GetAssetDir() + name + ".prefab";
	}

	public static string GetAssetPath()
	{
		return GetAssetDir() + GetAssetName() + ".prefab";
	}

	public static string GetAssetBinPath()
	{
		return GetAssetBinDir() + GetAssetName() + ".bytes";
	}

	public static string GetAssetBinDir()
	{
		return "Assets/ImportAssets/LeagueDataBin/";
	}

	public static string GetAssetName()
	{
		return "LeagueTitle";
	}

	public List<LeagueTitleData> Clone()
	{
		List<LeagueTitleData> list = new List<LeagueTitleData>();
		foreach (LeagueTitleData leagueTitle in leagueTitles)
		{
			list.Add(leagueTitle.Clone());
		}
		return list;
	}

	/// <summary>
	/// Cuts everything up to and including the first LeagueTitle, then everything from .prefab on,
	/// and parses the rest. For example, Assets/SourceResources/LeagueData/LeagueTitle12.prefab
	/// gives 12. If .prefab is absent, IndexOf returns -1 and Remove throws. Any leftover that is
	/// not a plain number makes uint.Parse throw.
	/// </summary>
	public static uint GetLeagueTitleId(string file_name)
	{
		string assetFile = GetAssetFile();
		int num = file_name.IndexOf(assetFile);
		string text = file_name.Remove(0, num + assetFile.Length);
		num = text.IndexOf(".prefab");
		text = text.Remove(num);
		return uint.Parse(text);
	}
}
