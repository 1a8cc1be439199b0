using System.Collections.Generic;

/// <summary>
/// サブミッション等の報酬
/// </summary>
[System.Serializable]
public class SubMissionReward : RewardCommon
{
	public SubMissionReward()
	{
	}

	public SubMissionReward(RewardCommon source) : base(source)
	{
	}

	/// <summary>
	/// The reward as one present box item (the first of GetRewardItemTypes; its type is a
	/// GameConfig.PresentItemType).
	/// </summary>
	public Net.BoxData GetConvertRewardItem()
	{
		Net.BoxData boxData = new Net.BoxData();
		List<RewardItemType> items = GetRewardItemTypes();
		if (items.Count < 1)
		{
			return boxData;
		}
		RewardItemType item = items[0];
		boxData.type = item.itemType;
		boxData.num = item.num;
		switch ((GameConfig.PresentItemType)item.itemType)
		{
			case GameConfig.PresentItemType.Charactor:
				boxData.chara_id = item.value;
				break;
			case GameConfig.PresentItemType.GashaTicket:
				boxData.g_ticket_id = item.value;
				break;
			case GameConfig.PresentItemType.Gem_Limited:
				boxData.id = gem_limited_id;
				break;
			case GameConfig.PresentItemType.LotteryTicket:
				boxData.id = item.value;
				break;
		}
		return boxData;
	}
}
