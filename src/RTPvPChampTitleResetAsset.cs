using UnityEngine;
using System;
using System.Collections.Generic;
#if UNITY_EDITOR
using UnityEditor;
#endif

[Serializable]
public class RTPvPChampTitleResetData
{
	public uint		titleId			= 0;
	public uint		resetTitleId		= 0;
	public uint		resetTitlePoint		= 0;

	public RTPvPChampTitleResetData()
	{
	}

	public RTPvPChampTitleResetData Clone()
	{
		RTPvPChampTitleResetData clone = (RTPvPChampTitleResetData)this.MemberwiseClone();
		return clone;
	}
}

[Serializable]
public class RTPvPChampTitleReset
{
	public uint rTPvPChampTitleResetId;
	public List<RTPvPChampTitleResetData>	rTPvPChampTitleResets = new List<RTPvPChampTitleResetData>();
}

[Serializable]
public class RTPvPChampTitleResetAsset : MonoBehaviour
{
	public RTPvPChampTitleReset rTPvPChampTitleReset = new RTPvPChampTitleReset();

	
	public static string GetAssetDir()
	{
		string res = "Assets/SourceResources/RTPvPChampTitleResetData/";
		return res;
	}

	public static string GetPrefix()
	{
		string res = "RTPvPChampTitleReset_";
		return res;
	}

	public static string GetAssetFile( uint id )
	{
		string res = GetPrefix()+id;
		return res;
	}

	public static string GetAssetPath(uint id)
	{
		string res = GetAssetDir() + GetAssetFile(id) + ".prefab";
		return res;
	}

	public static string GetAssetTSVPath(uint id)
	{
		string res = "Assets/../TsvData/RTPvPChampTitleReset/"+GetAssetFile(id)+".tsv";
		return res;
	}

	public static string GetAssetBinPath()
	{
		string res = "Assets/ImportAssets/RTPvPChampDataBin/";
		return res;
	}
	
	public static string GetAssetName()
	{
		string res = "RTPvPChampTitleResetList.bytes";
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
		string res = "RTPvPChampTitleResetList.bytes";
		return res;
	}

	public uint rTPvPChampTitleResetId
	{
		get { return rTPvPChampTitleReset.rTPvPChampTitleResetId; }
		set { rTPvPChampTitleReset.rTPvPChampTitleResetId = value; }
	}

	public List<RTPvPChampTitleResetData>	rTPvPChampTitleResets
	{
		get { return rTPvPChampTitleReset.rTPvPChampTitleResets; }
		set { rTPvPChampTitleReset.rTPvPChampTitleResets = value; }
	}

	public List<RTPvPChampTitleResetData> Clone()
	{
		List<RTPvPChampTitleResetData> clone = new List<RTPvPChampTitleResetData>();
		foreach (var row in this.rTPvPChampTitleResets)
		{
			clone.Add(row.Clone());
		}
		return clone;
	}

	public static uint GetRTPvPChampTitleResetId( string file_name )
	{
		string delete_string = GetPrefix();
		int delete_string_index = file_name.IndexOf(delete_string);
		string series_str = file_name.Remove(0,delete_string_index + delete_string.Length);
		delete_string_index = series_str.IndexOf(".prefab");
		if( delete_string_index >= 0 ){
			series_str = series_str.Remove( delete_string_index );
		}
		return uint.Parse(series_str);
	}
}
