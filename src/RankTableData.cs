using UnityEngine;
using System;
using System.Collections.Generic;
#if UNITY_EDITOR
using UnityEditor;
#endif

/**
 *	@brief	レベルテーブルデータ.
 */
[Serializable]
public class RankTableData
{
	/** ランク.					*/	public		int					rank			= 0;
	/** 次のランクに必要な経験値.	*/	public		uint				exp				= 0;
	/** 総経験値.				*/	public		uint				totalExp		= 0;
	/** 消費コスト.				*/	public		uint				cost			= 0;
	/** スタミナ.				*/	public		uint				stamina			= 0;

	/// コンストラクタ.
	public RankTableData()
	{
	}

	public RankTableData Clone()
	{
		RankTableData clone = (RankTableData)this.MemberwiseClone();
		return clone;
	}
}


/**
 *	@brief	レベルテーブルアセット.
 */
[Serializable]
public class RankTableAsset : MonoBehaviour
{
	public List<RankTableData>	rankTableDatas	= new List<RankTableData>();
	
//*** static	*************************************
	/** @brief	保存先ディレクトリ取得	*/	public static string GetAssetBinDir() { return "Assets/ImportAssets/RankTableBin/"; }
	/** @brief	保存先ディレクトリ取得	*/	public static string GetAssetDir() { return "Assets/SourceResources/RankTable/"; }
	/** @brief	ファイル名取得			*/	public static string GetAssetFile() { return "RankTable"; }
	/** @brief	TSV保存先ディレクトリ取得	*/public static string GetTSVDir() { return "Assets/../TsvData/"; }
	///----------- get
	/** @brief	ファイルパス取得		*/	public static string GetAssetPath() { return GetAssetDir() + GetAssetFile() + ".prefab"; }
}
