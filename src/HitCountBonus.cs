/*
 * Prefab component listing entries that pair a hit count with nor, rare and sp gem amounts. Clone
 * returns copied entries, and static helpers build the prefab path.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class HitCountBonusData
{
	public int hit_count;
	public int nor_gem;
	public int rare_gem;
	public int sp_gem;

	public HitCountBonusData()
	{
		hit_count = 1;
		nor_gem = 0;
		rare_gem = 0;
		sp_gem = 0;
	}

	public HitCountBonusData Clone()
	{
		return (HitCountBonusData)MemberwiseClone();
	}
}

[System.Serializable]
public class HitCountBonus : MonoBehaviour
{
	public List<HitCountBonusData> hitCountBonusData = new List<HitCountBonusData>();

	/// <summary>
	/// Each entry is copied with MemberwiseClone. Since the entries hold only ints, the returned
	/// list shares nothing with hitCountBonusData.
	/// </summary>
	public List<HitCountBonusData> Clone()
	{
		List<HitCountBonusData> result = new List<HitCountBonusData>();
		foreach (HitCountBonusData item in hitCountBonusData)
		{
			result.Add(item.Clone());
		}

		return result;
	}

	public static string GetAssetDir() { return "Assets/SourceResources/HitCountBonusData/"; }
	public static string GetAssetFile() { return "HitCountBonus"; }
	/// <summary>
	/// Gives "Assets/SourceResources/HitCountBonusData/HitCountBonus.prefab".
	/// </summary>
	public static string GetAssetPath() { return GetAssetDir() + GetAssetFile() + ".prefab"; }
}
