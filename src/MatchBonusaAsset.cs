/*
 * Unity component holding a MatchBonusReward, with static helpers for the MatchBonus binary path,
 * the source data directory and the TSV directory.
 */
using System;
using UnityEngine;

[Serializable]
public class MatchBonusaAsset : MonoBehaviour
{

	public MatchBonusReward matchBonusReward = new MatchBonusReward();

	public static string GetAssetFile()
	{
		return "MatchBonus";
	}

	public static string GetAssetPath()
	{
		return "Assets/ImportAssets/MatchBonusBin/" + GetAssetFile() + ".bytes";
	}

	/// <summary>
	/// Returns a directory only, not a file path.
	/// </summary>
	public static string GetResourcesPath()
	{
		return "Assets/SourceResources/MatchBonusData/";
	}

	public static string GetTSVDir()
	{
		return "Assets/../TsvData/";
	}
}
