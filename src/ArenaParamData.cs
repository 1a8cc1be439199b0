/*
 * Holds arena battle tuning values: base attack, HP and defence, the turn limit, SP values, and
 * five-entry per-attribute arrays for both sides. ArenaParamBin carries a single ArenaParamData
 * taken from an ArenaParamAsset. The asset class builds the prefab and binary paths.
 */
using UnityEngine;

[System.Serializable]
public class ArenaParamData
{
	public int arenaAtk					= 100;
	public int arenaHp					= 100;
	public int arenaDef					= 100;

	public int arenaTurn				= 10;
	
	public int arenaSP					= -1;
	public int arenaEnemySP				= -1;
	
	/// <summary>
	/// Each of the four attribute arrays starts with five entries, all set to 100.
	/// </summary>
	public int [] attributeAtks			= new int[] { 100, 100, 100, 100, 100,};
	public int [] attributeHPs			= new int[] { 100, 100, 100, 100, 100,};

	public int [] attributeEnemyAtks	= new int[] { 100, 100, 100, 100, 100,};
	public int [] attributeEnemyHPs		= new int[] { 100, 100, 100, 100, 100,};	

	public ArenaParamData Clone()
	{
		ArenaParamData temp = (ArenaParamData)this.MemberwiseClone();
		return temp;
	}
}

[System.Serializable]
public class ArenaParamBin
{
	public ArenaParamData arenaParamData = new ArenaParamData();

	public ArenaParamBin()
	{
	}

	public ArenaParamBin(ArenaParamAsset asset)
	{
		if(asset != null)
		{
			// This keeps the asset's object instead of copying it, so later edits through either
			// one are seen by both.
			this.arenaParamData = asset.arenaParamData;
		}		
	}
}

[System.Serializable]
public class ArenaParamAsset : MonoBehaviour
{
	public	ArenaParamData	arenaParamData = new ArenaParamData();

	/// <summary>
	/// アセットパス取得
	/// </summary>
	static public string GetAssetPath()
	{
		return GetAssetDir() + GetAssetName();
	}
	
	static public string GetAssetDir()
	{
		return "Assets/SourceResources/ArenaData/";
	}
	
	static public string GetAssetName()
	{
		return "ArenaParamData.prefab";
	}


	static public string GetBinSavePath()
	{
		return GetBinDir() + GetBinName();
	}

	static public string GetBinLoadPath()
	{
		return "ArenaDataBin/ArenaParamData";
	}

	static public string GetBinDir()
	{
		return "Assets/ImportAssets/ArenaDataBin/";
	}

	static public string GetBinName()
	{
		// The save file name is GetBinLoadPath's last part plus ".bytes".
		return "ArenaParamData.bytes";
	}
}
