using UnityEngine;
using System;
using System.Collections.Generic;
#if UNITY_EDITOR
using UnityEditor;
#endif

[Serializable]
public class RTPvPChampTitleData
{
	public uint		titleId		= 0;
	public string	title		= string.Empty;
	public string	titleLangId	= string.Empty;
	public string	detailLangId	= string.Empty;
	public uint		leagueId	= 0;
	public uint		titlePoint	= 0;
	
	public RTPvPChampTitleData()
	{
	}

	public RTPvPChampTitleData Clone()
	{
		RTPvPChampTitleData clone = (RTPvPChampTitleData)this.MemberwiseClone();
		return clone;
	}
}

[Serializable]
public class RTPvPChampTitleListAsset : MonoBehaviour
{
	public List<RTPvPChampTitleData> rtPvPTitles = new List<RTPvPChampTitleData>();

	public static string GetAssetDir()
	{
		string res = "Assets/SourceResources/RTPvPChampData/";
		return res;
	}

	public static string GetAssetFile()
	{
		string res = "RTPvPChampTitleList";
		return res;
	}

	public static string GetResourcesPath()
	{
		string res = GetAssetDir() + GetAssetFile() + ".prefab";
		return res;
	}

	public static string GetTSVDir()
	{
		string res = "Assets/../TsvData/";
		return res;
	}

	public static string GetTSVFile()
	{
		string res = "RTPvPChampTitleList.tsv";
		return res;
	}

	public static string GetAssetTSVPath()
	{
		string res = GetTSVDir() + GetTSVFile();
		return res;
	}

	public static string GetTSVFileReward(uint id)
	{
		string res = "RTPvPChampTitleReward_"+id;
		return res;
	}

	public static string GetResourcePath()
	{
		string res = GetResourceDir() + GetResourceName();
		return res;
	}

	public static string GetResourceDir()
	{
		string res = "RTPvPChampDataBin/";
		return res;
	}

	public static string GetResourceName ()
	{
		string res = "RTPvPChampTitleList.bytes";
		return res;
	}

	public static string GetPrefix()
	{
		string res = "RTPvPChampTitle_";
		return res;
	}

	public static string GetAssetPath(string name)
	{
		string res = GetAssetDir() + name + ".prefab";
		return res;
	}

	public static string GetAssetPath()
	{
		string res = GetAssetDir() + GetAssetName() + ".prefab";
		return res;
	}

	public static string GetAssetBinPath()
	{
		string res = GetAssetBinDir() + GetAssetName() + ".bytes";
		return res;
	}
	
	public static string GetAssetBinDir()
	{
		string res = "Assets/ImportAssets/RTPvPChampDataBin/";
		return res;
	}
	
	public static string GetAssetName()
	{
		string res = "RTPvPChampTitleList";
		return res;
	}

	public List<RTPvPChampTitleData> Clone()
	{
		List<RTPvPChampTitleData> clone = new List<RTPvPChampTitleData>();
		foreach (var row in this.rtPvPTitles)
		{
			clone.Add(row.Clone());
		}
		return clone;
	}

	public static uint GetRTPvPChampTitleId( string file_name )
	{
		string delete_string = GetPrefix();
		int delete_string_index = file_name.IndexOf(delete_string);
		string series_str = file_name.Remove(0,delete_string_index + delete_string.Length);
		delete_string_index = series_str.IndexOf(".prefab");
		if( delete_string_index >= 0 )
			series_str = series_str.Remove( delete_string_index );
		return uint.Parse(series_str);
	}
}
