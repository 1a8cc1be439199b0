/*
 * Holds a list of character name records: a numeric id and a language id for each. The
 * MonoBehaviour supplies fixed directories, and it uses the same binary folder as UnitTypeAsset.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class UnitCharaNameData
{
	public uint charaNameId;
	public string charaNameLangID = "_";

	public UnitCharaNameData Clone()
	{
		// Both fields are a uint and an immutable string, so the shallow copy behaves as an
		// independent one.
		UnitCharaNameData clone = (UnitCharaNameData)this.MemberwiseClone();

		return clone;
	}
}

[Serializable]
public class UnitCharaNameAsset : MonoBehaviour
{
	public List<UnitCharaNameData> unitTypeList = new List<UnitCharaNameData>();

	public UnitCharaNameAsset() {}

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
		return "UnitCharaNameList";
	}

	////////////////////////////////////////////////
	//アセットのパスを返します
	public static string GetTSVDir()
	{
		return "Assets/../TsvData/";
	}

	public static string GetAssetPath()
	{
		// Gives "Assets/SourceResources/UnitData/UnitCharaNameList.prefab". GetTSVDir is a
		// separate folder outside Assets and is not used by this path.
		return GetAssetDir() + GetAssetFile() + ".prefab";
	}
}
