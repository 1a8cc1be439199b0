/*
 * Holds the data for the ninja dojo signs. BeginnerSignDataAsset is a plain container and
 * BeginnerSignAsset is a MonoBehaviour; both carry one CommonParameters object and a list of
 * BeginnerSignData records. BeginnerSignAsset also has static helpers that join fixed directory
 * and name strings into prefab and .bytes paths. BeginnerSignData and CommonParameters can each be
 * copied field by field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 忍者道場の看板に関する情報の格納クラス.
/// </summary>
[Serializable]
public class BeginnerSignDataAsset
{
	public CommonParameters commonParameters = new CommonParameters();
	public List<BeginnerSignData> dataList = new List<BeginnerSignData>();

	public BeginnerSignDataAsset()
	{
		// Both fields already get fresh objects from their declarations, so this only replaces
		// them with new ones; every instance still starts with an empty list and zeroed
		// parameters.
		commonParameters = new CommonParameters();
		dataList = new List<BeginnerSignData>();
	}

	public BeginnerSignDataAsset(CommonParameters _parameters, List<BeginnerSignData> _dataList)
	{
		// Stores the passed references without copying them, so the caller and this object share
		// the same list and parameters. Null arguments are kept as null.
		commonParameters = _parameters;
		dataList = _dataList;
	}
}

/// <summary>
/// 忍者道場の看板に関する情報の格納クラス.
/// </summary>
[Serializable]
public class BeginnerSignAsset : MonoBehaviour
{
	public CommonParameters		commonParameters = new CommonParameters();
	public List<BeginnerSignData>	dataList = new List<BeginnerSignData>();

	/// <summary>
	/// 忍者道場看板カテゴリの列挙型.
	/// </summary>
	public enum categoryType
	{
		home,
		stage,
		storyMode,
		team,
	}

	/// <summary>
	/// ストーリーモードにある看板のボタン列挙型.
	/// </summary>
	public enum storyModeButtonType
	{
		story,
		hard,
		sideStory,
		sideHard,
	}
	
	/// <summary>
	/// アセットのディレクトリ.
	/// </summary>
	public static string GetAssetBinDir()
	{
		return "Assets/ImportAssets/BeginnerSignDataBin/";
	}

	public static string GetAssetDir()
	{
		return "Assets/SourceResources/BeginnerSignData/";
	}

	public static string GetAssetName()
	{
		return "BeginnerSign";
	}

	public static string GetAssetPath()
	{
		// Gives "Assets/SourceResources/BeginnerSignData/BeginnerSign.prefab".
		return GetAssetDir() + GetAssetName() + ".prefab";
	}

	public static string GetAssetBinPath()
	{
		// Gives "Assets/ImportAssets/BeginnerSignDataBin/BeginnerSign.bytes", with the same base
		// name as the prefab.
		return GetAssetBinDir() + GetAssetName() + ".bytes";
	}

	public static string GetBeginnerMarkDir()
	{
		return "Assets/Prefabs/Common/";
	}

	public static string GetBeginnerMarkPrefabName()
	{
		return "BeginnerMark";
	}

	public static string GetBeginnerMarkAssetPath()
	{
		// Gives "Assets/Prefabs/Common/BeginnerMark.prefab".
		return GetBeginnerMarkDir() + GetBeginnerMarkPrefabName() + ".prefab";
	}
}


/// <summary>
/// 忍者道場の看板に関する情報.
/// </summary>
[Serializable]
public class BeginnerSignData
{
	public int					id					= 0;
	public int					stageId				= 0;
	public int					categoryId			= 0;
	public int					stageCategoryId		= 0;
	public float				signPosX			= 0.0f;
	public float				signPosY			= 0.0f;
	public float				signMissionPosX		= 0.0f;
	public float				signMissionPosY		= 0.0f;

	/// <summary>
	/// Width and height start at 1 rather than 0, both here and in the parameterless constructor.
	/// </summary>
	public int					signWidth			= 1;
	public int					signHeight			= 1;
	public bool					isEnabld;

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public BeginnerSignData()
	{
		id					= 0;
		stageId				= 0;
		categoryId			= 0;
		stageCategoryId		= 0;
		signPosX			= 0.0f;
		signPosY			= 0.0f;
		signMissionPosX		= 0.0f;
		signMissionPosY		= 0.0f;
		signWidth			= 1;
		signHeight			= 1;
		isEnabld			= false;
	}

	/// <summary>
	/// 忍者道場の看板データのコピー.
	/// </summary>
	public BeginnerSignData( BeginnerSignData _beginnerSignData )
	{
		// A null argument throws NullReferenceException. Every field is a value type, so the copy
		// shares no state with the source.
		id					= _beginnerSignData.id;
		stageId				= _beginnerSignData.stageId;
		categoryId			= _beginnerSignData.categoryId;
		stageCategoryId		= _beginnerSignData.stageCategoryId;
		signPosX			= _beginnerSignData.signPosX;
		signPosY			= _beginnerSignData.signPosY;
		signMissionPosX		= _beginnerSignData.signMissionPosX;
		signMissionPosY		= _beginnerSignData.signMissionPosY;
		signWidth			= _beginnerSignData.signWidth;
		signHeight			= _beginnerSignData.signHeight;
		isEnabld			= _beginnerSignData.isEnabld;
	}

	/// <summary>
	/// Like the copy constructor, this keeps the source's signWidth and signHeight.
	/// </summary>
	public BeginnerSignData Clone()
	{
		BeginnerSignData clone = (BeginnerSignData)this.MemberwiseClone();
		
		return clone;
	}
}

/// <summary>
/// 忍者道場の看板に関する情報.
/// </summary>
[Serializable]
public class CommonParameters
{
	public int	beginnerMaxPlayerRank;
	public int	uiSizeX;
	public int	uiSizeY;
	public float	uiAnimDuration;
	public int difficulty;
	/// <summary>
	/// Sets four of the five fields; difficulty is not assigned and keeps the int default of 0.
	/// </summary>
	public CommonParameters()
	{
		beginnerMaxPlayerRank = 0;
		uiSizeX = 0;
		uiSizeY = 0;
		uiAnimDuration = 0f;
	}

	public CommonParameters Clone()
	{
		// MemberwiseClone copies every field, and all of them are value types, so the clone is
		// fully independent.
		CommonParameters clone = (CommonParameters)this.MemberwiseClone();

		return clone;
	}
}
