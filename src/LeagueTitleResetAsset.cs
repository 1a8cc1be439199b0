/*
 * Unity component wrapping one LeagueTitleReset, whose id and list it exposes through forwarding
 * properties. Static helpers build per-id prefab and TSV paths from the LeagueTitleReset_ prefix,
 * and also name the shared binary list file. GetLeagueTitleResetId reverses that naming to recover
 * the id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LeagueTitleResetAsset : MonoBehaviour
{

	/// <summary>
	/// The properties below read and write through this object, so replacing it changes what they
	/// return.
	/// </summary>
	public LeagueTitleReset leagueTitleReset = new LeagueTitleReset();

	public uint leagueTitleResetId
	{
		get
		{
			return leagueTitleReset.leagueTitleResetId;
		}
		set
		{
			leagueTitleReset.leagueTitleResetId = value;
		}
	}

	public List<LeagueTitleResetData> leagueTitleResets
	{
		get
		{
			return leagueTitleReset.leagueTitleResets;
		}
		set
		{
			// Stores the reference itself, so the asset and the caller then share one list.
			leagueTitleReset.leagueTitleResets = value;
		}
	}

	public static string GetAssetDir()
	{
		return "Assets/SourceResources/LeagueTitleResetData/";
	}

	public static string GetPrefix()
	{
		return "LeagueTitleReset_";
	}

	public static string GetAssetFile(uint id)
	{
		return GetPrefix() + id;
	}

	public static string GetAssetPath(uint id)
	{
		// For id 4 this gives
		// Assets/SourceResources/LeagueTitleResetData/LeagueTitleReset_4.prefab.
		return GetAssetDir() + GetAssetFile(id) + ".prefab";
	}

	public static string GetAssetTSVPath(uint id)
	{
		return "Assets/../TsvData/LeagueTitleReset/" + GetAssetFile(id) + ".tsv";
	}

	public static string GetAssetBinPath()
	{
		// Despite its name, returns only the directory; GetAssetName supplies the
		// LeagueTitleResetList.bytes file name.
		return "Assets/ImportAssets/LeagueDataBin/";
	}

	public static string GetAssetName()
	{
		return "LeagueTitleResetList.bytes";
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
		return "LeagueTitleResetList.bytes";
	}

	public List<LeagueTitleResetData> Clone()
	{
		List<LeagueTitleResetData> list = new List<LeagueTitleResetData>();
		foreach (LeagueTitleResetData resetData in leagueTitleResets)
		{
			list.Add(resetData.Clone());
		}
		return list;
	}

	/// <summary>
	/// Drops everything through the first LeagueTitleReset_, then drops .prefab onward only when it
	/// is found. LeagueTitleReset_4.prefab and LeagueTitleReset_4 therefore both give 4, and a
	/// non-numeric leftover makes uint.Parse throw.
	/// </summary>
	public static uint GetLeagueTitleResetId(string file_name)
	{
		string prefix = GetPrefix();
		int num = file_name.IndexOf(prefix);
		string text = file_name.Remove(0, num + prefix.Length);
		num = text.IndexOf(".prefab");
		if (0 <= num)
		{
			text = text.Remove(num);
		}
		return uint.Parse(text);
	}
}
