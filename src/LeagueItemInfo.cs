using System.Collections.Generic;

/// <summary>
/// リーグのアイテム情報: the potions of a league season and region, the weights of the random
/// special effects (exProbs, by RandomExType number) and of the random field gimmicks.
/// </summary>
[System.Serializable]
public class LeagueItemInfo : GameBattle.GameUtility.CloneObject<LeagueItemInfo>
{
	public uint seasonId;
	public int regionId;
	public List<BattleItemLeagueData.Info> itemDatas = new List<BattleItemLeagueData.Info>();
	public int[] exProbs = new int[0];
	// random field gimmick types and their weights, entry by entry
	public List<Gimmick.Type> fieldTypes = new List<Gimmick.Type>();
	public List<int> fieldProbs = new List<int>();

	protected override void DeepCopy(LeagueItemInfo clone)
	{
		clone.itemDatas = itemDatas.ConvertAll(info => info.Clone);
		clone.exProbs = (int[])exProbs.Clone();
		clone.fieldTypes = new List<Gimmick.Type>(fieldTypes);
		clone.fieldProbs = new List<int>(fieldProbs);
	}

	/// <summary>
	/// The special effects that can come up (weight above 0).
	/// </summary>
	public BattleItemLeagueData.RandomExType[] GetExTypes()
	{
		List<BattleItemLeagueData.RandomExType> types = new List<BattleItemLeagueData.RandomExType>();
		for (int i = 0; i < exProbs.Length; ++i)
		{
			if (exProbs[i] > 0)
			{
				types.Add((BattleItemLeagueData.RandomExType)i);
			}
		}
		return types.ToArray();
	}

	/// <summary>
	/// The items of a battle; the random special item only when a special effect can come up.
	/// </summary>
	public BetterList<BattleItemLeagueData.Item> GetItemList(int exTypeCount)
	{
		BetterList<BattleItemLeagueData.Item> items = new BetterList<BattleItemLeagueData.Item>();
		foreach (BattleItemLeagueData.Info info in itemDatas)
		{
			if (info.potionType == BattleItemManager.PotionType.ExRandom && exTypeCount <= 0)
			{
				continue;
			}
			items.Add(info.Convert());
		}
		return items;
	}

	public List<Gimmick.Type> GetGimmickTypeList()
	{
		return fieldTypes;
	}

	public int GetProbability(Gimmick.Type type)
	{
		int index = fieldTypes.IndexOf(type);
		return (0 <= index && index < fieldProbs.Count) ? fieldProbs[index] : 0;
	}
}
