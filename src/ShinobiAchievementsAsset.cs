/*
 * Holds the achievement rows as a serialized list and builds their prefab, binary and texture
 * paths. It also filters the rows by the category number kept in each row. ShinobiAchievementsData
 * holds one achievement with its reward, and it can work out which reward kind to feature.
 * ShinobiAchievementsReward is the RewardCommon subclass it uses, with a deep Clone.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// 実績アセット
/// </summary>
[Serializable]
public class ShinobiAchievementsAsset : MonoBehaviour
{
	/// <summary>
	/// These values are compared with ShinobiAchievementsData.category and used as shift counts in
	/// AchievementsCategoryBit.
	/// </summary>
	public enum AchievementsCategory
	{
		/// <summary>チュートリアル実績</summary>
		Tutorial = 1,
		/// <summary>ランクC実績</summary>
		RankC = 2,
		/// <summary>ランクB実績</summary>
		RankB = 3,
		/// <summary>ランクA実績</summary>
		RankA = 4,
		/// <summary>デイリー</summary>
		Daily = 5,
		/// <summary>限定Story</summary>
		Limited = 9,
		// Values in the free gap below Limited, so no category's bit (1 << category) moves
		/// <summary>お届け者実績</summary>
		DeliveryAchievements = 6,
		/// <summary>一時的なお知らせ</summary>
		Notice = 7
	}

	/// <summary>実績の達成条件 (ShinobiAchievementsData.state)</summary>
	public enum AchievementCondition
	{
		/// <summary>ランク制限</summary>
		LimitRank = 1
	}

	/// <summary>
	/// Each flag is 1 shifted by its category value, so Daily (5) is 32 and Limited (9) is 512.
	/// Only six categories have a flag.
	/// </summary>
	public enum AchievementsCategoryBit
	{
		/// <summary>チュートリアル実績</summary>
		BitTutorial = 1 << (int)AchievementsCategory.Tutorial,
		/// <summary>ランクC実績</summary>
		BitRankC = 1 << (int)AchievementsCategory.RankC,
		/// <summary>ランクB実績</summary>
		BitRankB = 1 << (int)AchievementsCategory.RankB,
		/// <summary>ランクA実績</summary>
		BitRankA = 1 << (int)AchievementsCategory.RankA,
		/// <summary>デイリー</summary>
		BitDaily = 1 << (int)AchievementsCategory.Daily,
		/// <summary>限定Story</summary>
		BitLimited = 1 << (int)AchievementsCategory.Limited
	}

	public List<ShinobiAchievementsData> list = new System.Collections.Generic.List<ShinobiAchievementsData>();

	static public string GetAssetBinDir()
	{
		return "Assets/ImportAssets/AchievementsBin/";
	}

	static public string GetAssetDir()
	{
		return "Assets/SourceResources/Achievements/";
	}

	static public string GetAssetName()
	{
		return "Achievements";
	}

	static public string GetAssetPath()
	{
		return GetAssetDir() + GetAssetName() + (".prefab");
	}

	static public string GetAssetBinPath()
	{
		return GetAssetBinDir() + GetAssetName() + ".bytes";
	}

	static public string GetLocalTextureDir()
	{
		return "Assets/SourceResources/AchievementsTextures/";
	}

	static public string GetTextureDir()
	{
		// The {0} placeholder must be filled in, for example with string.Format, before use.
		return "Assets/ImportAssets/CommonTextures/{0}/download/";
	}

	public List<ShinobiAchievementsData> Clone()
	{
		List<ShinobiAchievementsData> temp = new System.Collections.Generic.List<ShinobiAchievementsData>();

		for (int i = 0; i < list.Count; i++)
		{
			// Each row is cloned, including its reward units, so the new list shares no rows with
			// this asset.
			temp.Add(list[i].Clone());
		}

		return temp;
	}

	public ShinobiAchievementsAsset AchievementsClone()
	{
		// Only the list is copied into the new instance; the static paths need no copying.
		ShinobiAchievementsAsset temp = new ShinobiAchievementsAsset();

		for (int i = 0; i < this.list.Count; i++)
		{
			temp.list.Add(this.list[i].Clone());
		}

		return temp;
	}

	/// <summary>チュートリアル実績を抽出する</summary>
	public List<ShinobiAchievementsData> AchievementsCategoryTutorial()
	{
		// Each filter returns a new list, which is empty when no row has that category.
		return this.list.FindAll(t => t.category == (int)AchievementsCategory.Tutorial);
	}

	/// <summary>ランクC実績を抽出する</summary>
	public List<ShinobiAchievementsData> AchievementsCategoryRankC()
	{
		return this.list.FindAll(t => t.category == (int)AchievementsCategory.RankC);
	}

	/// <summary>ランクB実績を抽出する</summary>
	public List<ShinobiAchievementsData> AchievementsCategoryRankB()
	{
		return this.list.FindAll(t => t.category == (int)AchievementsCategory.RankB);
	}

	/// <summary>ランクA実績を抽出する</summary>
	public List<ShinobiAchievementsData> AchievementsCategoryRankA()
	{
		return this.list.FindAll(t => t.category == (int)AchievementsCategory.RankA);
	}

	/// <summary>デイリーを抽出する</summary>
	public List<ShinobiAchievementsData> AchievementsCategoryDaily()
	{
		return this.list.FindAll(t => t.category == (int)AchievementsCategory.Daily);
	}

	/// <summary>限定Storyを抽出する</summary>
	public List<ShinobiAchievementsData> AchievementsCategoryLimited()
	{
		return this.list.FindAll(t => t.category == (int)AchievementsCategory.Limited);
	}
}

[Serializable]
public class ShinobiAchievementsData
{
	public int category = 1;

	public int id;
	public string languageTitleId = "0";
	public string languageId = "0";
	public int openId;
	public int pickUpType;
	public uint pickUpUnitId;
	public ShinobiAchievementsReward rewardData = new ShinobiAchievementsReward();
	public int priority;
	public int state;
	public int value1;
	public int value2;
	public int value3;
	public byte value2_sign;
	public byte value3_sign;

	public int enabled = 1;

	public string memoParam = "0";

	public bool isOverRank = false;

	public bool isEnable
	{
		get
		{
			// Only 1 reads as enabled; 0, 2 or any other value reads as false. The setter writes
			// back only 1 or 0.
			return enabled == (int)1;
		}

		set
		{
			this.enabled = value ? 1 : 0;
		}
	}

	static public int GetPrefixCategoryId(int categoryId)
	{
		// A category number becomes its id block start, so 3 gives 3000.
		return categoryId * 1000;
	}

	public ShinobiAchievementsData Clone()
	{
		ShinobiAchievementsData temp = (ShinobiAchievementsData)this.MemberwiseClone();

		// Without this, the copy would share one reward object with the original.
		temp.rewardData = this.rewardData.Clone();

		return temp;
	}

	public GameConfig.PresentItemType ChackPickUpType()
	{
		// This method writes pickUpType and may also write pickUpUnitId, so calling it changes the
		// row. The field is reset first, so a reward with nothing in it returns the enum value 0.
		pickUpType = 0;
		if (rewardData.jewel > 0)
		{
			pickUpType = (int)GameConfig.PresentItemType.Jewel;
		}

		// Each later check overwrites the earlier ones, so the last matching kind wins. With coin
		// 100 and gemRare 5, the result is Gem_Rare.
		if (rewardData.coin > 0)
		{
			pickUpType = (int)GameConfig.PresentItemType.Coin;
		}
		if (rewardData.fp > 0)
		{
			pickUpType = (int)GameConfig.PresentItemType.FriendPoint;
		}

		if (rewardData.gemNormal > 0)
		{
			pickUpType = (int)GameConfig.PresentItemType.Gem;
		}
		if (rewardData.gemRare > 0)
		{
			pickUpType = (int)GameConfig.PresentItemType.Gem_Rare;
		}
		if (rewardData.gemSpecial > 0)
		{
			pickUpType = (int)GameConfig.PresentItemType.Gem_Special;
		}

		// Ticket and limited-gem kinds need both an id and a count above zero.
		if (rewardData.g_ticket_id > 0 && rewardData.g_ticket_num > 0)
		{
			pickUpType = (int)GameConfig.PresentItemType.GashaTicket;
		}

		if (rewardData.lottery_id > 0 && rewardData.lottery_num > 0)
		{
			pickUpType = (int)GameConfig.PresentItemType.LotteryTicket;
		}

		if (rewardData.gem_limited_id > 0 && rewardData.gem_limited_num > 0)
		{
			pickUpType = (int)GameConfig.PresentItemType.Gem_Limited;
		}

		// A unit reward outranks every other kind. The first unit with an id above zero is
		// recorded and the loop stops. pickUpUnitId is not cleared when no unit matches.
		for (int i = 0; i < rewardData.units.Length; i++)
		{
			if (rewardData.units[i].unitId > 0)
			{
				pickUpType = (int)GameConfig.PresentItemType.Charactor;
				pickUpUnitId = rewardData.units[i].unitId;
				break;
			}
		}

		return (GameConfig.PresentItemType)pickUpType;
	}

	public bool isPickUpType(GameConfig.PresentItemType type)
	{
		// This checks one reward kind on its own, with no priority, so several kinds can test true
		// for the same reward.
		switch (type)
		{
			case GameConfig.PresentItemType.Jewel:
				return 0 < (int)rewardData.jewel;

			case GameConfig.PresentItemType.Coin:
				return 0 < (int)rewardData.coin;

			case GameConfig.PresentItemType.FriendPoint:
				return 0 < (int)rewardData.fp;

			case GameConfig.PresentItemType.Gem:
				return 0 < (int)rewardData.gemNormal;

			case GameConfig.PresentItemType.Gem_Rare:
				return 0 < (int)rewardData.gemRare;

			case GameConfig.PresentItemType.Gem_Special:
				return 0 < (int)rewardData.gemSpecial;

			case GameConfig.PresentItemType.GashaTicket:
				return rewardData.g_ticket_id > 0 && rewardData.g_ticket_num != 0;

			case GameConfig.PresentItemType.LotteryTicket:
				return rewardData.lottery_id > 0 && rewardData.lottery_num != 0;

			case GameConfig.PresentItemType.Gem_Limited:
				return rewardData.gem_limited_id > 0 && rewardData.gem_limited_num != 0;

			case GameConfig.PresentItemType.Charactor:
				for (int i = 0; i < rewardData.units.Length; i++)
				{
					if (rewardData.units[i].unitId > 0)
					{
						return true;
					}
				}
				// Reached when no unit has an id; it falls through to false, as do types without a
				// case.
				break;
		}

		return false;
	}
}

[Serializable]
public class ShinobiAchievementsReward : RewardCommon
{
	public ShinobiAchievementsReward()
	{
		// This assumes the inherited units array has at least four slots; the event-info
		// constructor leaves units to the base class.
		for (int i = 0; i < 4; ++i)
		{
			this.units[i] = new RewardCommon.Unit();
		}
	}

	public ShinobiAchievementsReward(Net.EventInfoData infoData) : base(infoData)
	{
	}

	public ShinobiAchievementsReward Clone()
	{
		ShinobiAchievementsReward temp = (ShinobiAchievementsReward)this.MemberwiseClone();

		temp.units = new RewardCommon.Unit[this.units.Length];
		for (int i = 0; i < this.units.Length; ++i)
		{
			// Each unit is cloned into a new array, so the clone shares no unit objects with the
			// original.
			temp.units[i] = this.units[i].Clone();
		}

		return temp;
	}
}
