/*
 * Defines clear rewards nested as mission, then map, then reward entries, stored on a
 * MonoBehaviour and built from TSV into a prefab and a bytes file. Each level's Clone copies its
 * own fields and rebuilds its child list from cloned children, so a cloned tree shares no lists
 * with the asset. The static methods give the fixed prefab, bytes and TSV paths plus the TSV name
 * for each mission and map.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


//======================================
// TSV->prefab->bytes共通のSRoadMapClearReward定義
//======================================
[Serializable]
public class SRoadMapClearRewardAsset : MonoBehaviour {
	public List<SRoadMapClearReward> rewardList = new List<SRoadMapClearReward>();

	//----------
	// シリアライズファイルの名称パスを返します。
	//----------
	public static string GetAssetPath()	{ return GetAssetDir() + GetAssetName(); }
	public static string GetAssetDir()	{ return "Assets/SourceResources/SRoadMapClearReward/"; }
	public static string GetAssetName()	{ return "SRoadMapClearReward.prefab"; }
	public static string GetBinSavePath()	{ return GetBinDir() + GetBinName(); }	
	public static string GetBinDir()	{ return "Assets/ImportAssets/SRoadMapClearRewardBin/"; }	
	public static string GetBinName()	{ return "SRoadMapClearReward.bytes"; }	

	//----------
	// TSV参照先のパスを返します。
	//----------
	public static string GetTSVPath()	{ return "Assets/../TsvData/" + GetTSVName(); }
	public static string GetTSVName()	{ return "SRoadMapClearReward.tsv"; }
	
	public static string GetRewardTSVPath(uint missionId, uint mapId)	{ return "Assets/../TsvData/SRoadMapClearReward/" + GetRewardTSVName(missionId, mapId); }
	/// <summary>
	/// For missionId 2 and mapId 5 the name is SRoadMapClearReward_2_5.tsv.
	/// </summary>
	public static string GetRewardTSVName(uint missionId, uint mapId)	{ return "SRoadMapClearReward_" + missionId + "_" + mapId + ".tsv"; }

	public List<SRoadMapClearReward> Clone () {
		var ret = new List<SRoadMapClearReward>();
		foreach( var item in this.rewardList) {
			ret.Add( item.Clone() );
		}
		return ret;
	}	
}


[Serializable]
public class SRoadMapClearReward {
	public uint missionId;
	public List<SRoadMapClearRewardData> rewardList = new List<SRoadMapClearRewardData>();


	public SRoadMapClearReward () {
	}


	public SRoadMapClearReward (uint id) {
		this.missionId = id;
	}

	public SRoadMapClearReward Clone () {
		var ret = (SRoadMapClearReward)this.MemberwiseClone();

		ret.rewardList = new List<SRoadMapClearRewardData>();
		foreach( var item in this.rewardList) {
			ret.rewardList.Add( item.Clone() );
		}
		return ret;
	}	
}


[Serializable]
public class SRoadMapClearRewardData {
	public uint mapId;
	public List<RewardCommon> reward = new List<RewardCommon>();


	public SRoadMapClearRewardData () {
	}


	/// <summary>
	/// A map created with an id starts with one default RewardCommon; the parameterless form starts
	/// empty.
	/// </summary>
	public SRoadMapClearRewardData (uint id) {
		this.mapId = id;
		this.reward.Add(new RewardCommon());
	}

	public SRoadMapClearRewardData Clone () {
		var ret = (SRoadMapClearRewardData)this.MemberwiseClone();

		ret.reward = new List<RewardCommon>();
		foreach( var item in this.reward) {
			// After the copy constructor, units is replaced with a new array of cloned units, so
			// the copy does not share that array; each reward's units must be non-null here.
			var info = new RewardCommon( item );
			info.units = new RewardCommon.Unit[ item.units.Length ];
			for (int i = 0; i < item.units.Length; i++) {
				info.units[i] = item.units[i].Clone();
			}
			ret.reward.Add( info );
		}
		return ret;
	}	
}
