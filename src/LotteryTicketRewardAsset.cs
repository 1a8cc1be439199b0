/*
 * Serializable component whose rewards list holds the LotteryTicketReward entries for one asset.
 * CloneDatas returns a new list of per-entry Clone() copies, so callers can edit them without
 * changing the component's own list. Both load methods return null. GetAssetNames lists the
 * .prefab files under PATH_ASSET and orders them with CompareSortIndexedName.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// ガチャ報酬情報
/// </summary>
[Serializable]
public class LotteryTicketRewardAsset : MonoBehaviour
{
	public static readonly string PATH_ASSET = "Assets/SourceResources/LotteryTicket/";
	public static readonly string ASSET_NAME = "LotteryTicketReward_";

	/// <summary>
	/// アセットのロード
	/// </summary>
	public static List<LotteryTicketRewardAsset> LoadAssets()
	{
		return null;
	}

	/// <summary>
	/// アセットのロード（単体）
	/// </summary>
	/// <param name="assetName"></param>
	/// <returns></returns>
	public static LotteryTicketRewardAsset LoadAsset( string assetName )
	{
		return null;
	}

	/// <summary>
	/// アセット名の取得（Assetsフォルダ下）
	/// (インデックスがある場合昇順に並び変える)
	/// </summary>
	/// <returns></returns>
	private static List<string> GetAssetNames()
	{
		// Application.dataPath is the Assets folder, so "/../" steps up to the project root before
		// PATH_ASSET is appended; the extension check ignores case.
		DirectoryInfo dir = new DirectoryInfo( Application.dataPath + "/../" + PATH_ASSET );
		List<string> rlt = new List<string>();
		foreach( FileInfo f in dir.GetFiles() ){
			if( f.Extension.ToLower() != ".prefab" )
				continue;

			string aName = Path.GetFileNameWithoutExtension( f.Name );
			rlt.Add( aName );
		}
		rlt.Sort( new CompareSortIndexedName( ASSET_NAME ) );
		return rlt;
	}

	/// <summary>
	/// アセット名
	/// </summary>
	public string assetName {
		get; set;
	}

	/// <summary>
	/// 報酬データ
	/// </summary>
	public List<LotteryTicketReward> rewards = new List<LotteryTicketReward>();

	/// <summary>
	/// 複製を作って返す
	/// </summary>
	public List<LotteryTicketReward> CloneDatas()
	{
		List<LotteryTicketReward> rlt = new List<LotteryTicketReward>();
		for( int i = 0; i < this.rewards.Count; ++i ) {
			rlt.Add( this.rewards[i].Clone() );
		}
		return rlt;
	}

	/// <summary>
	/// プレフィックス後のインデックスで並び替える（インデックスがない場合は名前順）
	/// </summary>
	private class CompareSortIndexedName : IComparer<string>
	{
		private int prefixLength;

		public CompareSortIndexedName( string prefix )
		{
			prefixLength = prefix.Length;
		}

		/// <summary>
		/// Skips the prefix length, splits the rest on '_' and parses element [1]: with a prefix
		/// length of 20, "LotteryTicketReward_3_12" gives "3_12" and index 12. A short name, a
		/// missing segment or a non-number leaves -1, and the pair then falls back to
		/// String.Compare.
		/// </summary>
		public int Compare( string a, string b )
		{
			int ai = -1;
			try{
				ai = int.Parse( a.Substring( prefixLength ).Split( '_' )[1] );
			}catch{}
			int bi = -1;
			try {
				bi = int.Parse( b.Substring( prefixLength ).Split( '_' )[1] );
			}
			catch { }
			if( ai >= 0 && bi >= 0 ) {
				return ai - bi;
			}
			return String.Compare( a, b );
		}
	}


}
