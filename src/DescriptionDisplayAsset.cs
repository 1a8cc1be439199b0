/*
 * Holds the description display records and the asset and texture paths used to load them; Clone
 * gives callers a deep copy of list so they can change records without touching the asset.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DescriptionDisplayAsset : MonoBehaviour
{

	public List<string> pageDataTexts = new List<string>();
	public List<DescriptionDisplayPageData> pageDatas = new List<DescriptionDisplayPageData>();

	public List<DescriptionDisplayData> list = new List<DescriptionDisplayData>();

	public static string GetAssetBinDir()
	{
		return "Assets/ImportAssets/DescriptionDataBin/";
	}

	public static string GetAssetDir()
	{
		return "Assets/SourceResources/DescriptionData/";
	}

	public static string GetAssetFile()
	{
		return "DescriptionDisplay";
	}

	public static string GetAssetPath()
	{
		// Gives "Assets/SourceResources/DescriptionData/DescriptionDisplay.prefab";
		// GetAssetBinPath builds the matching .bytes path the same way.
		return GetAssetDir() + GetAssetFile() + ".prefab";
	}

	//説明タグではローカルリソースを参照しないようにタグを改変する
	public static string GetLocalTextureDir()
	{
		return "Assets/SourceResources/DescriptionTexture/";
	}

	public static string GetTextureDir()
	{
		// The {0} is a format placeholder to be filled in with string.Format before use.
		return "Assets/ImportAssets/CommonTextures/{0}/download/";
	}

	public static string GetAssetBinPath()
	{
		return GetAssetBinDir() + GetAssetFile() + ".bytes";
	}

	public List<DescriptionDisplayData> Clone()
	{
		List<DescriptionDisplayData> ret = new List<DescriptionDisplayData>();
		foreach (var data in list)
		{
			ret.Add(data.Clone());
		}
		return ret;
	}
}
