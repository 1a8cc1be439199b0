/*
 * Holds one reward as currency amounts, ticket id and count pairs, and unit slots. It is built
 * empty, from one server event entry, from another reward, or from explicit amounts, and
 * AddInfoData merges further event entries into it. isSetParam tells whether anything is granted,
 * GetRewardItemTypes flattens the reward into item type, value and count triples, and IsSafeCheck
 * rejects unit slots that have an id but no count.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//--------------------------------------------------------------------
#region --- structs ---

[Serializable]
public class RewardCommon
{
	/// <summary>
	/// One unit slot; a unitId of 0 marks it as free for AddInfoData and makes isSetParam and
	/// GetRewardItemTypes ignore it.
	/// </summary>
	[Serializable]
	public class Unit
	{
		public uint unitId;
		public uint unitLv;
		public int unitNum;
		public int ability = 0;
		public int plus_s = 0;
		public int plus_a = 0;
		public int plus_d = 0;
		public int plus_sp = 0;
		public int luck = 0;
		public int grade = 1;

		public Unit()
		{
		}

		public RewardCommon.Unit Clone()
		{
			return MemberwiseClone() as RewardCommon.Unit;
		}
	}

	// report to server
	public class RewardItemType
	{
		public uint itemType;
		public uint value;
		public uint num;

		public RewardItemType()
		{
			itemType = 0;
			value = 0;
			num = 0;
		}
		/// <summary>
		/// For plain currency the amount serves as both value and num, so a 300 coin reward yields
		/// value 300 and num 300.
		/// </summary>
		public RewardItemType(uint _itemType, uint _value)
		{
			itemType = _itemType;
			value = _value;
			num = _value;
		}
		public RewardItemType(uint _itemType, uint _value, uint _num)
		{
			itemType = _itemType;
			value = _value;
			num = _num;
		}
	}
	#endregion
	
	//--------------------------------------------------------------------
	#region --- construcotors ---
	//
	public string name = "_";
	public string langId = "_";
	public string title = "_";
	public string langId2 = "_";
	public int jewel;
	public int coin;
	public int fp;
	public int gemNormal;
	public int gemRare;
	public int gemSpecial;
	/// <summary>
	/// Four slots by default; the array starts with null entries, and each constructor below fills
	/// every slot with a Unit.
	/// </summary>
	public RewardCommon.Unit[] units = new RewardCommon.Unit[4];
	public uint g_ticket_id;
	public uint g_ticket_num;
	public uint gem_limited_id;
	public uint gem_limited_num;
	public uint lottery_id;
	public uint lottery_num;

	public RewardCommon()
	{
		for (int i = 0; i < units.Length; ++i)
		{
			units[i] = new RewardCommon.Unit();
		}
	}

	/// <summary>
	/// Sets only the field matching the event's item type and leaves the others at zero; a
	/// character fills slot 0, and an unlisted type leaves the reward empty.
	/// </summary>
	public RewardCommon(Net.EventInfoData infoData)
		: this()
	{
		switch ((GameConfig.PresentItemType)infoData.type)
		{
		case GameConfig.PresentItemType.Charactor:
			units[0].unitId = (uint)infoData.chara_id;
			units[0].unitLv = (uint)infoData.chara_level;
			units[0].unitNum = (int)infoData.num;
			units[0].ability = (int)infoData.ability_count;
			units[0].plus_s = (int)infoData.plus_s;
			units[0].plus_a = (int)infoData.plus_a;
			units[0].plus_d = (int)infoData.plus_d;
			units[0].luck = (int)infoData.luck;
			units[0].plus_sp = (int)infoData.plus_sp;
			units[0].grade = infoData.grade;
			break;
		case GameConfig.PresentItemType.Jewel:
			jewel = (int)infoData.num;
			break;
		case GameConfig.PresentItemType.Gem:
			gemNormal = (int)infoData.num;
			break;
		case GameConfig.PresentItemType.Gem_Rare:
			gemRare = (int)infoData.num;
			break;
		case GameConfig.PresentItemType.Gem_Special:
			gemSpecial = (int)infoData.num;
			break;
		case GameConfig.PresentItemType.Coin:
			coin = (int)infoData.num;
			break;
		case GameConfig.PresentItemType.FriendPoint:
			fp = (int)infoData.num;
			break;
		case GameConfig.PresentItemType.GashaTicket:
			g_ticket_num = infoData.num;
			g_ticket_id = infoData.g_ticket_id;
			break;
		case GameConfig.PresentItemType.Gem_Limited:
			gem_limited_num = infoData.num;
			gem_limited_id = infoData.id;
			break;
		case GameConfig.PresentItemType.LotteryTicket:
			lottery_num = infoData.num;
			lottery_id = infoData.id;
			break;
		}
	}

	/// <summary>
	/// Does not chain to the parameterless constructor: the four-slot array from the field
	/// initializer is filled with clones of the source's first four units, so the source needs at
	/// least four slots and any beyond the fourth are not copied.
	/// </summary>
	public RewardCommon(RewardCommon source)
	{
		name = source.name;
		langId = source.langId;
		title = source.title;
		langId2 = source.langId2;

		jewel = source.jewel;
		coin = source.coin;
		fp = source.fp;
		gemNormal = source.gemNormal;
		gemRare = source.gemRare;
		gemSpecial = source.gemSpecial;

		for (int i = 0; i < units.Length; i++)
		{
			units[i] = source.units[i].Clone();
		}
		g_ticket_id = source.g_ticket_id;
		g_ticket_num = source.g_ticket_num;
		gem_limited_num = source.gem_limited_num;
		gem_limited_id = source.gem_limited_id;
		lottery_num = source.lottery_num;
		lottery_id = source.lottery_id;

	}

	public RewardCommon(string _name, string _title, int _jewel, int _coin, int _fp, int _gemNormal)
		: this()
	{
		name = _name;
		title = _title;

		jewel = _jewel;
		coin = _coin;
		fp = _fp;
		gemNormal = _gemNormal;
	}

	/// InfoDataを現在のインスタンス生成時データに加算する.
	public void AddInfoData(Net.EventInfoData infoData)
	{
		// Finds the first free slot; when all are taken, i ends equal to units.Length and a
		// character entry below is dropped.
		int i;
		for (i = 0; i < units.Length; ++i)
		{
			if (units[i].unitId == 0)
			{
				break;
			}
		}

		switch ((GameConfig.PresentItemType)infoData.type)
		{
		case GameConfig.PresentItemType.Charactor:
			if (i < units.Length)
			{
				units[i].unitId = (uint)infoData.chara_id;
				units[i].unitLv = (uint)infoData.chara_level;
				units[i].unitNum = (int)infoData.num;
				units[i].ability = (int)infoData.ability_count;
				units[i].plus_s = (int)infoData.plus_s;
				units[i].plus_a = (int)infoData.plus_a;
				units[i].plus_d = (int)infoData.plus_d;
				units[i].plus_sp = (int)infoData.plus_sp;
				units[i].luck = (int)infoData.luck;
				units[i].grade = (int)infoData.grade;
			}
			break;
		case GameConfig.PresentItemType.Jewel:
			jewel += (int)infoData.num;
			break;
		case GameConfig.PresentItemType.Gem:
			gemNormal += (int)infoData.num;
			break;
		case GameConfig.PresentItemType.Gem_Rare:
			gemRare += (int)infoData.num;
			break;
		case GameConfig.PresentItemType.Gem_Special:
			gemSpecial += (int)infoData.num;
			break;
		case GameConfig.PresentItemType.Coin:
			coin += (int)infoData.num;
			break;
		case GameConfig.PresentItemType.FriendPoint:
			fp += (int)infoData.num;
			break;
		case GameConfig.PresentItemType.GashaTicket:
			// A different ticket id replaces the count instead of adding to it: holding id 3 with
			// 2 and merging id 3 with 5 gives 7, then merging id 4 with 1 gives 1 for id 4.
			g_ticket_num = (g_ticket_id != infoData.g_ticket_id) ? infoData.num : (g_ticket_num + infoData.num);
			g_ticket_id = infoData.g_ticket_id;
			break;
		case GameConfig.PresentItemType.Gem_Limited:
			gem_limited_num = (gem_limited_id != infoData.id) ? infoData.num : (gem_limited_num + infoData.num);
			gem_limited_id = infoData.id;
			break;
		case GameConfig.PresentItemType.LotteryTicket:
			lottery_num = (lottery_id != infoData.id) ? infoData.num : (lottery_num + infoData.num);
			lottery_id = infoData.id;
			break;
		}
	}

	#endregion
	
	//--------------------------------------------------------------------
	#region --- functions ---

	/**
	 *	@brief	RewardCommonを使用するかどうか.
	 */
	public bool	isSetParam()
	{
		// Stops at the first true condition in the chain; tickets count only when both id and
		// number are positive, and units are checked last for any nonzero id.
		bool ret = false;
		// リワードタイトルよりも下記のリワードタイプを考慮する.
		if (jewel > 0) ret = true;
		else if (coin > 0) ret = true;
		else if (fp > 0) ret = true;
		else if (gemNormal > 0) ret = true;
		else if (gemRare > 0) ret = true;
		else if (gemSpecial > 0) ret = true;
		else if (g_ticket_id > 0 && g_ticket_num > 0) ret = true;
		else if (gem_limited_id > 0 && gem_limited_num > 0) ret = true;
		else if (lottery_id > 0 && lottery_num > 0) ret = true;
		else if (units.Length > 0)
		{
			foreach( RewardCommon.Unit unit in units )
			{
				if( unit.unitId > 0 ) ret = true;
			}
		}
		return ret;
	}

	// report to server
	public List<RewardItemType> GetRewardItemTypes()
	{
		List<RewardItemType> res = new List<RewardItemType>();

		if (jewel > 0) res.Add(new RewardItemType((uint)GameConfig.PresentItemType.Jewel, (uint)jewel));
		if (coin > 0) res.Add(new RewardItemType((uint)GameConfig.PresentItemType.Coin, (uint)coin));
		if (fp > 0) res.Add(new RewardItemType((uint)GameConfig.PresentItemType.FriendPoint, (uint)fp));
		if (gemNormal > 0) res.Add(new RewardItemType((uint)GameConfig.PresentItemType.Gem, (uint)gemNormal));
		if (gemRare > 0) res.Add(new RewardItemType((uint)GameConfig.PresentItemType.Gem_Rare, (uint)gemRare));
		if (gemSpecial > 0) res.Add(new RewardItemType((uint)GameConfig.PresentItemType.Gem_Special, (uint)gemSpecial));
		// Limited gems are listed when their number is positive, while gacha and lottery tickets
		// are listed when their id is positive, each with its id as value.
		if (gem_limited_num > 0) res.Add(new RewardItemType((uint)GameConfig.PresentItemType.Gem_Limited, gem_limited_id, gem_limited_num));
		if (g_ticket_id > 0) res.Add(new RewardItemType((uint)GameConfig.PresentItemType.GashaTicket, g_ticket_id, g_ticket_num));
		if (lottery_id > 0) res.Add(new RewardItemType((uint)GameConfig.PresentItemType.LotteryTicket, lottery_id, lottery_num));
		if (units != null && units.Length > 0)
		{
			foreach (RewardCommon.Unit unit in units)
			{
				// Each unit with a nonzero id becomes its own entry, with the unit id as value and
				// unitNum as count.
				if (unit != null && unit.unitId > 0)
				{
					res.Add(new RewardItemType((uint)GameConfig.PresentItemType.Charactor, unit.unitId, (uint)unit.unitNum));
				}
			}
		}
		return res;
	}

	public bool	IsSafeCheck()
	{
		// A slot with an id but a unitNum of 0 makes this return false; when no slot matches, the
		// result is true.
		RewardCommon.Unit unit = ArrayExtension.Find(units, unit_ => (unit_.unitId != 0 && unit_.unitNum == 0));

		// 無かったらOK
		return unit == null;
	}
	#endregion
}
