using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 抽選チケットリスト
/// </summary>
[Serializable]
public class LotteryTicketListAsset : ScriptableObject
{
	public const string PATH_ASSET = "Assets/SourceResources/LotteryTicket/LotteryTicket.asset";

	// チケットリストの内容
	public Contents contents = new Contents();

	/// <summary>
	/// Assetのファイル名を返却する
	/// </summary>
	/// <returns>asset name</returns>
	public static string GetAssetName()
	{
		return "LotteryTicket" + ".asset";
	}

	/// <summary>
	/// Assetのファイルパスを返却する
	/// </summary>
	/// <returns>asset path</returns>
	public static string GetAssetPath()
	{
		return GetAssetBinDir() + GetAssetName();
	}

	/// <summary>
	/// Assetのバイナリディレクトリを返却する
	/// </summary>
	/// <returns>asset bundle path</returns>
	public static string GetAssetBinDir()
	{
		return "Assets/ImportAssets/LotteryTicketListBin/";
	}

	/// <summary>
	/// Asset Bundleのファイル名を返却する
	/// </summary>
	/// <returns>asset bundle name</returns>
	public static string GetAssetFile()
	{
		return "LotteryTicketList";
	}

	/// <summary>
	/// ローカルファイル下のファイルディレクトリを返却
	/// </summary>
	/// <returns></returns>
	public static string GetLocalTextureDir()
	{
		return "Assets/SourceResources/LotteryTicketTexture/";
	}

	/// <summary>
	/// プレフィックスを含む、Textureのディレクトリパスを返却
	/// </summary>
	/// <returns></returns>
	public static string GetTextureDir()
	{
		// Format template; {0} must be filled with string.Format before the path can be used.
		return "Assets/ImportAssets/CommonTextures/{0}/download/";
	}
	/// <summary>
	/// Asset BundleのPath名を返却する
	/// </summary>
	public static string GetAssetBinPath()
	{
		// Combines the bin directory and file name, e.g.
		// "Assets/ImportAssets/LotteryTicketListBin/LotteryTicketList.bytes".
		return GetAssetBinDir() + GetAssetFile() + ".bytes";
	}

	/// <summary>
	/// Resourcesからのロード（nullを返す）
	/// </summary>
	public static LotteryTicketListAsset ResourcesLoad()
	{
		return null;
	}

	/// <summary>
	/// ResourcesLoadのContentsを返す（nullを返す）
	/// </summary>
	/// <returns></returns>
	public static Contents ResourcesLoadContents()
	{
		return null;
	}

	[Serializable]
	public class Contents
	{
		// マスター内にあるガチャチケットの一覧
		public List<LotteryTicketData> tables = new List<LotteryTicketData>();
		// ガチャ報酬はチケットに関連付けられる
		public Dictionary<string, List<LotteryTicketReward>> rewards = new Dictionary<string, List<LotteryTicketReward>>();

		public bool ascent { get; set; }

		/// <summary>
		/// 複製を作って返す（TablesはClone()対象）
		/// </summary>
		public Contents Clone()
		{
			// MemberwiseClone copies ascent; tables and rewards are replaced below so the copy
			// does not share those containers.
			Contents newData = MemberwiseClone() as Contents;
			List<LotteryTicketData> newTables = new List<LotteryTicketData>();
			foreach( LotteryTicketData table in this.tables ) {
				newTables.Add( table.Clone() );
			}
			newData.tables = newTables;
			// Only the dictionary is new: the reward lists and reward objects inside it are still
			// shared with the source.
			newData.rewards = new Dictionary<string,List<LotteryTicketReward>>( this.rewards );
			return newData;
		}
	}
}
