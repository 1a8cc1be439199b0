/*
 * Defines one arena point row per floor, with its base value and gem amounts. ArenaPointAsset
 * lists the rows and gives the file-name prefix and folders.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ArenaPoint
{
	public int floor = 0;

	public int abase = 500;

	public int apt = 0;
	public int gemNormal = 0;
	public int gemRare = 0;
	public int gemSpecial = 0;

	public ArenaPoint Clone()
	{
		// All fields are ints, so the member-wise copy is fully independent.
		ArenaPoint temp = (ArenaPoint)this.MemberwiseClone();
		return temp;
	}
}

[Serializable]
public class ArenaPointAsset : MonoBehaviour
{
	public List<ArenaPoint> arenaPoints = new System.Collections.Generic.List<ArenaPoint>();

	static public string GetAssetDir()
	{
		return "Assets/SourceResources/ArenaData/";
	}

	static public string GetAssetFile()
	{
		return "PvPPoint_";
	}

	static public string GetTSVDir()
	{
		return "Assets/../TsvData/";
	}
}
