using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One connect skill row; "_" is the default for text fields.
/// </summary>
[Serializable]
public class ConnectSkill
{
	// ID
	public int id;
	// スキル名(原文)
	public string nameJP = "_";
	// スキル名(多言語対応用ID)
	public string nameLangId = "_";
	// 対象の状態
	public int stateType = (int)CommonSkillConfig.StateType.Range;
	// 対象の状態用(ID/陣営ID/属性/範囲)
	public List<int> stateParam = new List<int>();
	// 状態用ID　対象の状態用(IDに限らず文字列で取っとく　陣営ID/属性/範囲に使用)
	public string stateParamId = "_";
    // 条件
	public int limited = (int)CommonSkillConfig.LimitedType.And;
    // 条件用
	public List<int> limitedParam = new List<int>();
	// 判定順
	public string script = "_";
	// 判定順(ターン切り替えあり)
	public string secondScript = "_";

	// 説明文(原文)
	public string explanationJP = "_";
	// 説明文(多言語対応用ID)
	public string effectLangId = "_";
	// 効果(原文)
	public string stateExplanation = "_";
	// 効果(多言語対応用ID)
	public string stateExplantionLangId = "_";
	// バトルエフェクトに表示するメッセージ(原文)
	public string battleEffectJP = "_";
	// バトルエフェクトに表示するメッセージ(多言語対応用ID)
	public string battleEffectLangId = "_";
	
	/// <summary>
	/// ターン切り替えがあるタイプの効果かどうか
	/// </summary>
	/// <returns></returns>
	public bool IsConnectTypeAtTurn()
	{
		// Always false, so no skill is treated as switching by turn.
		return false;
	}

	/// <summary>
	/// <see cref="ConnectSkill"/>のコピー
	/// </summary>
	/// <returns></returns>
	public ConnectSkill Clone()
	{
		// MemberwiseClone shares the lists, so new lists are made to keep the clone's edits away
		// from the source.
		ConnectSkill clone = (ConnectSkill)this.MemberwiseClone();
		// リストを新規作成
		clone.stateParam = new List<int>();
		clone.limitedParam = new List<int>();
		// 内容をコピー
		this.stateParam.ForEach(item => {clone.stateParam.Add(item);});
		this.limitedParam.ForEach(item => {clone.limitedParam.Add(item);});
		return clone;
	}
}

[Serializable]
public class ConnectSkillAsset : MonoBehaviour
{
	/// <summary>
	/// Clone copies each entry, so callers can change the copy without touching the asset.
	/// </summary>
	public List<ConnectSkill> connectSkill = new List<ConnectSkill>();

	/// <summary>
	/// NScriptAsset のフルパスを返す.
	/// Assetsフォルダ移行からのパスを返す.
	/// </summary>
	/// <returns>The asset path.</returns>
	public static string GetAssetPath()
	{
		// Gives "Assets/SourceResources/UnitData/ConnectSkill.prefab".
		return GetAssetDir() + GetAssetName();
	}

	/// <summary>
	/// NScriptAsset のアセット格納ディレクトリパスを返す.
	/// Assetsフォルダからのパスを返す.
	/// </summary>
	/// <returns>The asset dir.</returns>
	public static string GetAssetDir()
	{
		return "Assets/SourceResources/UnitData/";
	}

	/// <summary>
	/// NScriptAsset の名前を返す.
	/// </summary>
	/// <returns>The asset name.</returns>
	public static string GetAssetName()
	{
		return  "ConnectSkill.prefab";
	}

	/// <summary>
	/// バイナリの保存パスを返す.
	/// Resourceフォルダ移行からのパスを返す.
	/// </summary>
	/// <returns>The bin path.</returns>
	public static string GetBinSavePath()
	{
		// Gives "Assets/ImportAssets/UnitDataBin/ConnectSkill.bytes".
		return GetBinDir() + GetBinName();
	}


	/// <summary>
	/// バイナリファイルの格納ディレクトリパスを返す.
	/// </summary>
	/// <returns>The bin dir.</returns>
	public static string GetBinDir()
	{
		return "Assets/ImportAssets/UnitDataBin/";
	}

	/// <summary>
	/// バイナリファイルの名前を返す.
	/// </summary>
	/// <returns>The bin name.</returns>
	public static string GetBinName()
	{
		return "ConnectSkill.bytes";
	}

	/// <summary>
	/// TSVファイルのフルパスを返す.
	/// </summary>
	/// <returns>The TSV path.</returns>
	public static string GetTSVPath()
	{
		// The TSV sits outside Assets, one level above it.
		return "Assets/../TsvData/" + GetTSVName();
	}

	/// <summary>
	/// TSVファイルの名前を返す.
	/// </summary>
	/// <returns>The TSV name.</returns>
	public static string GetTSVName()
	{
		return "ConnectSkillList.tsv";
	}

	/// <summary>
	/// バトル効果アセットのコピー
	/// </summary>
	/// <returns></returns>
	public List<ConnectSkill> Clone()
	{
		List<ConnectSkill> list = new List<ConnectSkill>();
		this.connectSkill.ForEach(item =>{list.Add(item.Clone());});
		return list;
	}
}
