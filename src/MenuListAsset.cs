/*
 * Unity component that holds a list of menu entries, each with an id, name, language text, English
 * text, two codes and a use flag. Static helpers name five lists: base, Location, shop, friend and
 * other. Each list gets a source prefab path under Assets/SourceResources/MenuList and a binary
 * path under Assets/ImportAssets/MenuListBin. Every path is built as directory plus file name plus
 * .prefab or .bytes.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class MenuListAsset : MonoBehaviour
{
	[Serializable]
	public class MenuListAssetData
	{
		public int id;

		public string name;

		public string language;

		public string english;

		public string code;

		public string price_code;

		public bool isUse;

		/// <summary>
		/// Every string starts empty rather than null and isUse starts false, so fresh entries have
		/// defined values for all fields.
		/// </summary>
		public MenuListAssetData()
		{
			id = 0;
			name = string.Empty;
			language = string.Empty;
			english = string.Empty;
			code = string.Empty;
			price_code = string.Empty;
			isUse = false;
		}
	}

	public List<MenuListAssetData> list = new List<MenuListAssetData>();

	public static string GetAssetBinDir()
	{
		return "Assets/ImportAssets/MenuListBin/";
	}

	public static string GetAssetDir()
	{
		return "Assets/SourceResources/MenuList/";
	}

	public static string GetAssetFile()
	{
		return "MenuList";
	}

	public static string GetAssetFile_Location()
	{
		return "MenuList_Location";
	}

	public static string GetAssetFile_Shop()
	{
		// The suffix is lower-case here and for friend and other, while Location is capitalised;
		// paths use these exact strings.
		return "MenuList_shop";
	}
	
	public static string GetAssetFile_Friend()
	{
		return "MenuList_friend";
	}

	public static string GetAssetFile_Other()
	{
		return "MenuList_other";
	}

	public static string GetTSVDir()
	{
		return "Assets/../TsvData/";
	}

	public static string GetAssetPath()
	{
		return GetAssetDir() + GetAssetFile() + ".prefab";
	}

	public static string GetAssetBinPath()
	{
		// Gives Assets/ImportAssets/MenuListBin/MenuList.bytes; the _Location, _Shop, _Friend and
		// _Other variants follow the same pattern.
		return GetAssetBinDir() + GetAssetFile() + ".bytes";
	}

	public static string GetAssetPath_Location()
	{
		return GetAssetDir() + GetAssetFile_Location() + ".prefab";
	}

	public static string GetAssetBinPath_Location()
	{
		return GetAssetBinDir() + GetAssetFile_Location() + ".bytes";
	}

	public static string GetAssetPath_Shop()
	{
		return GetAssetDir() + GetAssetFile_Shop() + ".prefab";
	}

	public static string GetAssetBinPath_Shop()
	{
		return GetAssetBinDir() + GetAssetFile_Shop() + ".bytes";
	}

	public static string GetAssetPath_Friend()
	{
		return GetAssetDir() + GetAssetFile_Friend() + ".prefab";
	}

	public static string GetAssetBinPath_Friend()
	{
		return GetAssetBinDir() + GetAssetFile_Friend() + ".bytes";
	}

    public static string GetAssetPath_Other()
	{
		return GetAssetDir() + GetAssetFile_Other() + ".prefab";
	}

	public static string GetAssetBinPath_Other()
	{
		return GetAssetBinDir() + GetAssetFile_Other() + ".bytes";
	}
}
