/*
 * Holds one enemy set: a list of waves plus gem and tower reward values. Clone copies the waves
 * one by one. Static helpers build the per-id JSON source path, lowercase binary names, and the
 * packed bundle name.
 */
using System.Collections.Generic;

public class EnemySetData
{
	public int gemDropNormal = 0;
	public int gemDropRare = 0;
	public int gemDropSpecial = 0;

	public int towerGemNormal = 0;
	public int towerGemRare = 0;
	public int towerGemSpecial = 0;

	public int towerExp = 0;

	public List<WaveInfo> enemySet = new List<WaveInfo>();

	public EnemySetData() { }

	public EnemySetData( List<WaveInfo> enemySet )
	{
		// Keeps the caller's list itself, so later edits to that list show up in this object.
		this.enemySet = enemySet;
	}

	public EnemySetData Clone()
	{
		// The new instance starts with an empty list. Each wave is added through WaveInfo.Clone,
		// so the copy shares no wave objects, and then the reward integers are copied.
		EnemySetData clone = new EnemySetData();
		foreach( WaveInfo waveInfo in enemySet )
		{
			clone.enemySet.Add( waveInfo.Clone() );
		}

		clone.gemDropNormal = gemDropNormal;
		clone.gemDropRare = gemDropRare;
		clone.gemDropSpecial = gemDropSpecial;

		clone.towerGemNormal = towerGemNormal;
		clone.towerGemRare = towerGemRare;
		clone.towerGemSpecial = towerGemSpecial;

		clone.towerExp = towerExp;

		return clone;
	}

	//アセットのディレクトリを返します
	public static string GetAssetDir()
	{
		return "Assets/../TsvData/EnemySetData/";
	}

	public static string GetAssetBinDir()
	{
		return "Assets/ImportAssets/EnemySetDataBin/";
	}

	// アセットの名前を返します
	public static string GetAssetName( int enemySetId )
	{
		return "EnemySet_" + enemySetId;
	}

	//アセットのパスを返します
	public static string GetAssetPath( int enemySetId )
	{
		return EnemySetData.GetAssetPath( EnemySetData.GetAssetName( enemySetId ) );
	}

	public static string GetAssetPath( string name )
	{
		// For id 12 this gives "Assets/../TsvData/EnemySetData/EnemySet_12.json", left in its
		// original case.
		return EnemySetData.GetAssetDir() + name + ".json";
	}

	public static string GetBinPath( int enemySetId )
	{
		// ToLower applies to the whole string, so id 12 gives "enemysetdatabin/enemyset_12.bytes".
		return ( "EnemySetDataBin/" + GetAssetName( enemySetId ) + ".bytes" ).ToLower();
	}

	public static string GetBinName( int enemySetId )
	{
		return ( GetAssetName( enemySetId ) + ".bytes" ).ToLower();
	}

	public static string GetPackingAssetName()
	{
		return "EnemySet";
	}

	public static string GetPackingBinPath()
	{
		// Gives "enemysetdatabin/enemyset", with no extension.
		return ( "EnemySetDataBin/" + GetPackingAssetName() ).ToLower();
	}

	public static string GetPackingBinName()
	{
		return GetPackingAssetName().ToLower();
	}
}
