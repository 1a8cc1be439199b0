using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[System.Serializable]
public class StageInfo
{
	public List<StageList> stages = new List<StageList>();

	public StageInfo(){}

	/// <summary>
	/// Clones every StageData, so later edits do not touch the source asset.
	/// </summary>
	public StageInfo(StageInfoAsset stageInfo)
	{
		foreach (StageListAsset stage in stageInfo.stages)
		{
			stages.Add(new StageList(stage)); 
		}
	}

	/// <summary>
	/// Indexes by Type order; no bounds check, so an index past stages.Count throws.
	/// </summary>
	public StageList this[int type]
	{
		get
		{
			return stages[type];
		}
	}

	/// <summary>
	/// Always reports the number of Type values, not stages.Count; the two can differ when fewer
	/// lists are defined.
	/// </summary>
	public int Length
	{
		get
		{
			return (int)Type.Count;
		}
	}

	/// <summary>
	/// A type past the defined lists is treated as closed without logging; a null entry is logged.
	/// </summary>
	public bool IsOpen(Type type)
	{
		// 定義はされてない場合 ( &.& )
		if (stages.Count <= ((int)type))
		{
			return false;
		}

		if (stages[(int)type] == null)
		{
			string errorMessage = "Null StageData : Error from StageInfoAsset.IsOpen method\n";
			errorMessage = errorMessage + "Open Type : " + type.ToString() + " \n";
			CYSAREX.DebugUtility.LogError(errorMessage);
			return false;
		}

		return true;
	}	

	/// <summary>
	/// The clamped id is used as a key into missionInfoList, which must hold that id.
	/// </summary>
	public MissionInfo GetMissionInfo(int type, int stageIndex, int missionIndex)
	{
		uint missionId = GetMissionId(type, stageIndex, missionIndex);

		return  SingleObject<ExternalData>.instance.missionInfoList[missionId];
	}

	/// <summary>
	/// Out-of-range indices are clamped to the nearest valid one, e.g. missionIndex 9 with 3
	/// missions gives index 2. An empty list still makes the final index -1 and throws.
	/// </summary>
	public uint GetMissionId(int type, int stageIndex, int missionIndex)
	{
		type = Mathf.Clamp(type, 0, this.Length - 1);
		stageIndex = Mathf.Clamp(stageIndex, 0, this[type].Length - 1);
		missionIndex = Mathf.Clamp(missionIndex, 0, this[type][stageIndex].missionList.Count - 1);

		return this[type][stageIndex].missionList[missionIndex];
	}

	public StageData GetStageData(int type, int stageIndex)
	{
		type = Mathf.Clamp(type, 0, this.Length - 1);
		stageIndex = Mathf.Clamp(stageIndex, 0, this[type].Length - 1);

		return this[type][stageIndex];
	}

	/// <summary>
	/// A stage without data counts as not limited to one play.
	/// </summary>
	public bool IsOnlyOnce(int type, int stageIndex)
	{
		StageData stagaData = GetStageData( type, stageIndex );
		return stagaData != null ? stagaData.onlyOnce : false;
	}

	// Stage Sub Category
	public enum SubCategory: int
	{
		None = 0,

		Growth,
		Awake,

		Campaign,

		// part1
		/// <summary>
		/// コインGet.
		/// </summary>
		GetCoin,

		/// <summary>
		/// ボーナスステージ
		/// </summary>
		Boos,


		/// <summary>
		/// イベント
		/// </summary>
		Event,

		/// <summary>
		/// EX制限
		/// </summary>
		ExLimit,

		// part2
		/// <summary>
		/// 補充(俺有訳り)
		/// </summary>
		Extras,

		/// <summary>
		///　チュートリアル
		/// </summary>
		Tutorial,

		/// <summary>
		/// ストーリーノーマル
		/// </summary>
		StoryNormal,

		/// <summary>
		/// ストーリーハード
		/// </summary>
		StoryHard,

		/// <summary>
		/// 戦国ロード
		/// </summary>
		SRoad,

		/// <summary>
		/// 忍者道場
		/// </summary>
		Beginner,
		/// <summary>
		/// 開催中
		/// </summary>
		LimitedTimes,

		/// <summary>
		/// 忍界戦記
		/// </summary>
		SideStory,

		/// <summary>
		/// サイドストーリーハード
		/// </summary>
		SideStoryHard,

		Max
	}

	// Stage Category
	public enum Type: int
	{
		/// <summary>
		/// ストーリー
		/// </summary>
		Storys,

		/// <summary>
		/// イベント
		/// </summary>
		Events,

		/// <summary>
		/// ハード
		/// </summary>
		Hards,

		/// <summary>
		/// ロード
		/// </summary>
		Road,

		/// <summary>
		/// 体験
		/// </summary>
		Trial,

		/// <summary>
		/// リーグ
		/// </summary>
		League,


		/// <summary>
		/// アリーナ
		/// </summary>
		Arena,

		/// <summary>
		/// サイドストーリー
		/// </summary>
		SideStory,

		/// <summary>
		/// サイドストーリーハード
		/// </summary>
		SideStoryHard,

		/// <summary>
		/// リアルタイムPvPチャンピオンシップ
		/// </summary>
		RTPvPChamp,

		/// <summary>
		/// Count sets StageInfo.Length.
		/// </summary>
		Count
	}

	/// <summary>
	/// Sortするとき用
	/// </summary>
	public enum sortType
	{
		ascending,
		descending
	}

	// AssetBundle BinData Path
	public static string GetAssetDir()
	{
		return "Assets/SourceResources/StageData/";
	}

	public static string GetAssetBinDir()
	{
		return "Assets/ImportAssets/StageDataBin/";
	}

	/// <summary>
	/// Gives "Assets/SourceResources/StageData/Stages.prefab".
	/// </summary>
	public static string GetAssetPath()
	{
		return GetAssetDir() + StageInfo.GetPrefix() + ".prefab";
	}

	public static string GetPrefix()
	{
		return "Stages";
	}

	public static string GetBinName()
	{
		return "StageDataBin/Stages";
	}
}
