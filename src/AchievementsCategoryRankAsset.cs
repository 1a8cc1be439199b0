/*
 * Keeps the achievement category rank rows as a serialized list on a component, and builds the
 * editor paths for their prefab, their .bytes binary and their TSV folder. Each full path joins a
 * directory, the shared base name and an extension.
 */
using System.Collections.Generic;
using System;
using UnityEngine;


/// <summary>
/// 実績カテゴリーランクアセット
/// </summary>
[Serializable]
public class AchievementsCategoryRankAsset : MonoBehaviour
{
	/// <summary>
	/// Rows are kept in the order they were added; nothing here sorts them by sortNo or rank.
	/// </summary>
	public List<AchievementsCategoryRankData> achievementsCategoryRankDatas = new System.Collections.Generic.List<AchievementsCategoryRankData>();

	static public string GetAssetBinDir()
	{
		return "Assets/ImportAssets/AchievementsCategoryRankBin/";
	}

	static public string GetAssetDir()
	{
		return "Assets/SourceResources/AchievementsCategoryRank/";
	}

	static public string GetAssetFile()
	{
		return "AchievementsCategoryRank";
	}

	static public string GetTSVDir()
	{
		return "Assets/../TsvData/";
	}

	static public string GetAssetPath()
	{
		// The result is
		// "Assets/SourceResources/AchievementsCategoryRank/AchievementsCategoryRank.prefab".
		return GetAssetDir() + GetAssetFile() + ".prefab";
	}

	static public string GetAssetBinPath()
	{
		// This uses the same base name as the prefab, but in the ImportAssets bin folder with a
		// .bytes extension.
		return GetAssetBinDir() + GetAssetFile() + ".bytes";
	}
}

[Serializable]
public class AchievementsCategoryRankData
{
	public int category;
	public string categoryLangID = "0";
	public string categoryOpenLangID = "0";
	public string categoryTextureString = "0";
	public int rank;
	public string startDescriptionTextId = "0";
	public int startDescriptionId;
	public int sortNo;
	public int posX = 215;
	public int posY = 68;
	public string memoParam = "0";

	/// <summary>RankBの開始色(R)</summary>
	public int colorR;
	/// <summary>RankBの開始色(G)</summary>
	public int colorG;
	/// <summary>RankBの開始色(B)</summary>
	public int colorB;

	public AchievementsCategoryRankData Clone()
	{
		// Every field is an int or a string, so the member-wise copy leaves no mutable object
		// shared with the original.
		AchievementsCategoryRankData temp = (AchievementsCategoryRankData)this.MemberwiseClone();
		return temp;
	}
}
