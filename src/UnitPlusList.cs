/*
 * ScriptableObject that stores separate local and global UnitPlus lists, with helpers that build
 * its asset path. CloneLocal and CloneGlobal return new lists of cloned entries. The overloads
 * that take an index clone one entry and throw when the index is out of range.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UnitPlusList
	:ScriptableObject
{
	[SerializeField]
	public List<UnitPlus> unitsLocal;

	[SerializeField]
	public List<UnitPlus> unitsGlobal;

	private const string scriptName = "UnitPlusList";

	public static string GetAssetDir()
	{
		return "Assets/SourceResources/UnitData/";
	}

	public static string GetAssetName()
	{
		return "UnitPlusList.asset";
	}

	public static string GetAssetPath()
	{
		return UnitPlusList.GetAssetDir() + UnitPlusList.GetAssetName();
	}

	public List<UnitPlus> CloneLocal()
	{
		List<UnitPlus> res = new List<UnitPlus>();
		
		foreach(UnitPlus up in this.unitsLocal)
		{
			res.Add(up.Clone());
		}

		return res;
	}

	public UnitPlus CloneLocal( int i )
	{
		return this.unitsLocal[i].Clone();
	}

	public List<UnitPlus> CloneGlobal()
	{
		List<UnitPlus> res = new List<UnitPlus>();
		
		foreach(UnitPlus up in this.unitsGlobal)
		{
			res.Add(up.Clone());
		}
		
		return res;
	}

	public UnitPlus CloneGlobal( int i )
	{
		return this.unitsGlobal[i].Clone();
	}

	/// <summary>
	/// Clone this instance.
	/// </summary>
	public UnitPlusList Clone()
	{
		// MemberwiseClone copies references only, so the copy and this object refer to the same
		// unitsLocal and unitsGlobal lists.
		return (UnitPlusList)this.MemberwiseClone();
	}
}
