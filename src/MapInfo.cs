using System.Collections.Generic;

/// <summary>
/// One map of a mission: its chips (see Map), enemy sets, items, gimmicks and clear rule.
/// clearCond 1 clears the map once every boss is down.
/// </summary>
public class MapInfo
{
	/// <summary>
	/// Vip maps put a unit to protect (vipUnitId) on the field.
	/// </summary>
	public enum Marutai
	{
		None,
		Vip,
	}

	public uint mapBgId;
	public int[] map = new int[0];
	public List<EnemySet> enemySetList = new List<EnemySet>();
	public List<MapItemInfo> itemList = new List<MapItemInfo>();
	public List<Gimmick.Info> gimmickList = new List<Gimmick.Info>();
	public int clearCond;
	public Marutai marutai;
	public uint vipUnitId;
	public float damageHealRate;

	public MapInfo Clone()
	{
		MapInfo clone = (MapInfo)MemberwiseClone();
		clone.map = (int[])map.Clone();
		clone.enemySetList = enemySetList.ConvertAll(e => e.Clone());
		clone.itemList = itemList.ConvertAll(i => i.Clone());
		clone.gimmickList = new List<Gimmick.Info>(gimmickList);
		return clone;
	}

	/// <summary>
	/// True when an item entry was changed.
	/// </summary>
	public bool Optimize()
	{
		bool result = false;
		foreach (MapItemInfo item in itemList)
		{
			result |= item.Optimize();
		}
		return result;
	}

	/// <summary>
	/// Gives "mapdatabin/map", the packed file for all maps.
	/// </summary>
	public static string GetPackingBinPath()
	{
		return ("MapDataBin/" + GetPackingAssetName()).ToLower();
	}

	public static string GetPackingBinName()
	{
		return GetPackingAssetName().ToLower();
	}

	private static string GetPackingAssetName()
	{
		return "Map";
	}
}
