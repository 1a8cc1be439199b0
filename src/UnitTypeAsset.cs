/*
 * Holds unit type records with names, sprite name, sort order and an enabled flag. The
 * MonoBehaviour list is paired with static directory helpers, and it uses the same binary and
 * source folders as UnitCharaNameAsset.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class UnitTypeData
{
	public uint id = 0;

	public string typeName = "_";

	public bool isRevcover = false;

	public string typeNameLangID = "_";

	public string typeSpriteName = "_";

	public uint sortNo = 1;

	public bool enabled = true;

	public string charaTypeName = "_";

	public UnitTypeData Clone()
	{
		// Every field is a value type or an immutable string, so the shallow copy behaves as an
		// independent one.
		UnitTypeData clone = (UnitTypeData)this.MemberwiseClone();

		return clone;
	}
}

[Serializable]
public class UnitTypeAsset : MonoBehaviour
{
	public List<UnitTypeData> unitTypeList = new List<UnitTypeData>();

	public UnitTypeAsset() {}

	////////////////////////////////////////////////
	//アセットのディレクトリを返します
	public static string GetAssetBinDir()
	{
		return "Assets/ImportAssets/UnitDataBin/";
	}

	public static string GetAssetDir()
	{
		return "Assets/SourceResources/UnitData/";
	}

	public static string GetAssetFile()
	{
		return "UnitTypeList";
	}

	////////////////////////////////////////////////
	//アセットのパスを返します
	public static string GetTSVDir()
	{
		return "Assets/../TsvData/";
	}

	public static string GetAssetPath()
	{
		// Gives "Assets/SourceResources/UnitData/UnitTypeList.prefab", which differs from the
		// character name asset only in the file name.
		return GetAssetDir() + GetAssetFile() + ".prefab";
	}
}
