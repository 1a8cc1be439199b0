/*
 * Stores title-reward lists in an asset, with an id that picks the prefab and TSV file names.
 * RTPvPChampTitleRewardAsset holds an id and an RTPvPChampTitleRewardAssetData, which carries its
 * own id plus the reward rows. GetData hands out cloned rows, so changing the result leaves the
 * stored rows untouched.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


//======================================
// 称号報酬リストをセちゅりする構造体
//======================================
[Serializable]
public class RTPvPChampTitleRewardAssetData {
	public uint id = 0;		// リストid(全てのアセットで識別する一位のid)
	public List<RTPvPChampTitleRewardData>		data = new List<RTPvPChampTitleRewardData>();

	public RTPvPChampTitleRewardAssetData() {
		id = 0;		// リストid(全てのアセットで識別する一位のid)
		data = new List<RTPvPChampTitleRewardData>();
	}
}


//======================================
// 称号報酬リストをセーブするアセットファイル
//======================================
[Serializable]
public class RTPvPChampTitleRewardAsset : MonoBehaviour {
	public uint	id;	// リストid(全てのアセットで識別する一位のid)
	public RTPvPChampTitleRewardAssetData assetData = new RTPvPChampTitleRewardAssetData();
	
			//----------
			// データの保存先
			//----------
	public static string GetAssetDir()		{ return "Assets/SourceResources/RTPvPChampTitleReward/"; }
	public static string GetAssetFile( uint id )	{ return GetAssetPrefix() + id; }
	public static string GetAssetPrefix()	{ return "RTPvPChampTitleReward_"; }
	/// <summary>
	/// For id 3 this gives
	/// Assets/SourceResources/RTPvPChampTitleReward/RTPvPChampTitleReward_3.prefab; the string
	/// overload takes a file name without extension.
	/// </summary>
	public static string GetAssetPath( uint id ){ return GetAssetDir() + GetAssetFile(id) + ".prefab"; }
	public static string GetAssetPath( string file ){ return GetAssetDir() + file + ".prefab"; }
	/// <summary>
	/// GetAssetBinPath includes the Assets/ImportAssets folder and GetAssetBinDir does not.
	/// </summary>
	public static string GetAssetBinPath()	{ return "Assets/ImportAssets/RTPvPChampDataBin/"; }	
	public static string GetAssetBinDir()	{ return "RTPvPChampDataBin/"; }	
	public static string GetAssetName()		{ return "RTPvPChampTitleRewardDataList.bytes"; }	


			//----------
			// TSVデータの標直
			//----------
	public static string GetTSVDir()		{ return "Assets/../TsvData/RTPvPChampTitleReward/"; }
	/// <summary>
	/// For id 3: Assets/../TsvData/RTPvPChampTitleReward/RTPvPChampTitleReward_3.tsv.
	/// </summary>
	public static string GetTSVPath( uint id )	{ return GetTSVDir() + GetAssetPrefix() + id + ".tsv"; }
	
	public List<RTPvPChampTitleRewardData> GetData () {
		var ret = new List<RTPvPChampTitleRewardData>();
		foreach( var item in assetData.data) {
			ret.Add( item.Clone() );
		}
		return ret;
	}	
}
