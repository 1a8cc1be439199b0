/*
 * Stores per-unit league parameters and the asset that holds them. UnitLeagueDataAsset is a
 * MonoBehaviour with a list of entries and static helpers. Each helper builds a path by joining a
 * fixed folder and file name: the prefab asset, the binary export and the TSV source. Its Clone
 * returns a new list of cloned entries. Each UnitLeagueData entry holds league stats as
 * ExponentParam curves, skill ids, a ten-slot ability array and five connect-skill slots.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UnitLeagueDataAsset
	:MonoBehaviour
{	

public List<UnitLeagueData> unitLeagueData = new List<UnitLeagueData>();

	public static string GetAssetPath(){
		return GetAssetDir() + GetAssetName();
	}
	public static string GetAssetDir(){
		return "Assets/SourceResources/UnitData/";
	}
	public static string GetAssetName(){
		return "UnitLeagueDataList.prefab";
	}

	public static string GetBinSavePath(){
		return GetBinDir() + GetBinName();
	}
	public static string GetBinDir(){
		return "Assets/ImportAssets/UnitDataBin/";
	}
	public static string GetBinName(){
		return "UnitLeagueDataList.bytes";
	}

	public static string GetTSVPath(){
		return "Assets/../TsvData/" + GetTSVName();
	}
	public static string GetTSVName(){
		return "UnitLeagueDataList.tsv";
	}

	public List<UnitLeagueData> Clone()
	{
		List<UnitLeagueData> res = new List<UnitLeagueData>();
		
		foreach(UnitLeagueData ld in unitLeagueData)
		{
			res.Add(ld.Clone());
		}
		
		return res;
	}
}

[Serializable]
public class UnitLeagueData
{
	public uint id;
	public uint l_start_chakura;
	public uint l_ChakuraMax;
	public uint l_ChakuraGaugeMax;
	public ExponentParam l_hp = new ExponentParam();
	public ExponentParam l_atk = new ExponentParam();
	public ExponentParam l_def = new ExponentParam();
	public ExponentParam l_spe = new ExponentParam();
	public uint l_fieldSkillId;
	public uint l_buddySkillId;
	public uint l_circleNormalId;
	public uint l_skillId;
	public uint l_sSkillId;
	public uint[] l_ability = new uint[10];
	public uint l_abilityStartLevel;
	public uint[] l_connectSkills = new uint[5];
	public uint l_boostSkillId;
	public uint l_boostSSkillId;
	public uint l_boostFieldSkillId;
	public uint l_boostBuddySkillId;

	/// <summary>
	/// Counts ability slots up to the first zero, so zeros mark the end. Example: [5, 7, 0, 9, …]
	/// gives 2 even though 9 follows. With no zero, the result is the array length.
	/// </summary>
	public uint abilityCount {
		get {
			for (int i = 0; i < this.l_ability.Length; i++) {
				if (this.l_ability [i] == 0) {
					return (uint)i;
				}
			}
			return (uint)this.l_ability.Length;
		}
	}

	/// <summary>
	/// Same rule as abilityCount: counting stops at the first zero connect-skill id.
	/// </summary>
	public uint l_connectSkillCount {
		get {
			for (int i = 0; i < this.l_connectSkills.Length; i++) {
				if (this.l_connectSkills [i] == 0) {
					return (uint)i;
				}
			}
			return (uint)this.l_connectSkills.Length;
		}
	}

	public UnitLeagueData Clone()
	{
		// Value fields are copied by MemberwiseClone; the four curves are then cloned separately.
		UnitLeagueData ld = (UnitLeagueData)this.MemberwiseClone();
		
		ld.l_hp = this.l_hp.Clone();
		
		ld.l_atk = this.l_atk.Clone();
		
		ld.l_def = this.l_def.Clone();
		
		ld.l_spe = this.l_spe.Clone();
		
		// Always rebuilds a ten-slot array. A shorter source is padded with zeros, and a longer
		// one keeps only its first ten values.
		ld.l_ability = new uint[10];
		for(int i = 0; i < 10; i++) {
			if(i < l_ability.Length) {
				ld.l_ability[i] = this.l_ability[i];
			} else {
				ld.l_ability[i] = 0; 
			}
		}
		
		return ld;
	}
}
