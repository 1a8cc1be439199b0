/*
 * Prefab component holding one PlayerParamInfo, with static locations for its prefab and its
 * binary.
 */
using UnityEngine;

//======================================================
//! ユーザーの能力指数
//! 
//======================================================
public class PlayerParam : MonoBehaviour
{
	public PlayerParamInfo		playerParamInfo = new PlayerParamInfo();

	public static string GetAssetDir() { return "Assets/SourceResources/PlayerData/"; }
	public static string GetAssetBinDir() { return "Assets/ImportAssets/PlayerDataBin/"; }
	/// <summary>
	/// Gives "Assets/SourceResources/PlayerData/PlayerParam.prefab".
	/// </summary>
	public static string GetAssetPath() { return GetAssetDir() + "PlayerParam.prefab"; }
	/// <summary>
	/// Unlike the other paths, this has no "Assets/" prefix and no extension.
	/// </summary>
	public static string GetBinName() { return "PlayerDataBin/playerParam"; }
}
