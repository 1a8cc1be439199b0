/*
 * Holds the result-bonus rows as a list on a MonoBehaviour and supplies the fixed prefab, TSV and
 * bytes paths for them. SetData stores the given list itself, while Clone returns a new list of
 * copied rows.
 */
using System;
using System.Collections.Generic;

using UnityEngine;



//======================================
// リザルトボーナスデータリスト
//======================================
[Serializable]
public class RTPvPChampResultBonus : MonoBehaviour {
	public List<RTPvPChampResultBonusData>	data = new List<RTPvPChampResultBonusData>();

	//コンストラクタ
	public RTPvPChampResultBonus(){}
	public RTPvPChampResultBonus(List<RTPvPChampResultBonusData> list) {
		this.data = list;
	}
	
			//----------
			// データの保存先
			//----------
	public static string GetAssetDir()		{ return "Assets/SourceResources/RTPvPChampData/"; }
	public static string GetAssetFile()		{ return "RTPvPChampResultBonus"; }
	public static string GetAssetPath()		{ return GetAssetDir() + GetAssetFile() + ".prefab"; }
	/// <summary>
	/// "Assets/.." resolves to the TsvData folder beside Assets.
	/// </summary>
	public static string GetAssetTSVPath()	{ return "Assets/../TsvData/" + GetAssetFile() + ".tsv"; }
	public static string GetBinSavePath()			{ return GetBinDir() + GetBinName(); }
	public static string GetBinDir()		{ return "Assets/ImportAssets/RTPvPChampDataBin/";}
	public static string GetBinName() 		{ return GetAssetFile() + ".bytes";}


	public void SetData( List<RTPvPChampResultBonusData> list ) {
		this.data = list;
	}

	/// <summary>
	/// Each row is copied with RTPvPChampResultBonusData.Clone, whose fields are all uint, so
	/// changes to the copy do not reach this asset.
	/// </summary>
	public List<RTPvPChampResultBonusData> Clone () {
		var ret = new List<RTPvPChampResultBonusData>();
		foreach( var item in this.data) {
			ret.Add( item.Clone() );
		}
		return ret;
	}
}
