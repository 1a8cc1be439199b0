/*
 * Unity component that holds the VipEffectData list, with static helpers for its source prefab,
 * binary, TSV and Resources paths. Clone returns a new list of cloned entries.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class VipEffectListAssets : MonoBehaviour
{
	public List<VipEffectData> vipEffectDatas = new List<VipEffectData>();

	public static string GetAssetDir()
	{
		return "Assets/SourceResources/VipEffectData/";
	}

	public static string GetAssetFile()
	{
		return "VipEffect";
	}

	public static string GetAssetPath()
	{
		// Despite its name, this is the binary .bytes path; GetResourcesPath gives the prefab
		// path.
		return "Assets/ImportAssets/VipEffectDataBin/" + GetAssetFile() + ".bytes";
	}

	public static string GetResourcesPath()
	{
		return GetAssetDir() + GetAssetFile() + ".prefab";
	}

	public static string GetTSVDir()
	{
		return "Assets/../TsvData/";
	}

	public static string GetTSVFile()
	{
		return "VipEffect.tsv";
	}

	public static string GetResourcePath()
	{
		// Gives VipEffectDataBin/VipEffect, relative to a Resources folder and without an
		// extension.
		return GetResourceDir() + GetAssetFile();
	}

	public static string GetResourceDir()
	{
		return "VipEffectDataBin/";
	}

	public List<VipEffectData> Clone()
	{
		List<VipEffectData> list = new List<VipEffectData>();
		foreach (VipEffectData vipEffectData in vipEffectDatas)
		{
			list.Add(vipEffectData.Clone());
		}
		return list;
	}
}
