/*
 * Holds the parameters of one selected gacha draw: its kind, id, play count, confirmation text,
 * used and total amounts, bonus data and ticket data. Each constructor fills these fields from a
 * different source. The constructors that take a network record and an existing SelectGashaData
 * copy play_count, used and total from the existing object, and take the id and confirm message
 * from the record. The parameterless constructor gives a None entry with every count at zero.
 * SetFriendGashaData changes the play count later and rescales used to match.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SelectGashaData
{
	/// <summary>
	/// Fields that this constructor does not set, such as g_ticket_id and bonus_count, keep their
	/// default of zero.
	/// </summary>
	public SelectGashaData(GashaType _gasha_type, uint _gasha_id, uint _play_count, string _body, uint _used, uint _total)
	{
		this.gasha_type = _gasha_type;
		this.gasha_id = _gasha_id;
		this.is_gold = false;
		this.play_count = _play_count;
		this.body = _body;
		this.used = _used;
		this.total = _total;
	}

	public SelectGashaData(GashaType _gasha_type, uint _gasha_id, uint _g_ticket_id, bool _is_gold, string _body, uint _used, uint _total)
	{
		this.gasha_type = _gasha_type;
		this.gasha_id = _gasha_id;
		this.g_ticket_id = _g_ticket_id;
		this.is_gold = _is_gold;
		// A ticket draw built here always has a play count of 1, whatever the ticket.
		this.play_count = 1u;
		this.body = _body;
		this.used = _used;
		this.total = _total;
	}

	public SelectGashaData(GashaType _gasha_type, uint _gasha_id, uint _used, uint _total)
	{
		this.gasha_type = _gasha_type;
		this.gasha_id = _gasha_id;
		this.is_gold = false;
		this.play_count = 1u;
		this.body = string.Empty;
		this.used = _used;
		this.total = _total;
	}

	public SelectGashaData()
	{
		// The type is set to None explicitly because an unset enum field is 0, which is Friend.
		this.gasha_type = GashaType.None;
		this.gasha_id = 0u;
		this.gasha_stepup_id = 0;
		this.gasha_free_id = 0;
		this.used = 0u;
		this.total = 0u;
		this.play_count = 0u;
		this.body = string.Empty;
		this.bonus_flag = 0;
		this.bonus_count = 0u;
		this.myTicketCount = 0u;
		this.g_ticket_id = 0u;
		this.is_gold = false;
	}

	public SelectGashaData(Net.GashaFriendData _data, SelectGashaData _selectGashaData)
	{
		this.gasha_type = GashaType.Friend;
		this.gasha_id = _data.gasha_friend_id;
		this.gasha_stepup_id = 0;
		this.gasha_free_id = 0;
		this.play_count = _selectGashaData.play_count;
		this.body = _data.confirm_message;
		this.used = _selectGashaData.used;
		this.total = _selectGashaData.total;
		this.bonus_flag = 0;
		this.bonus_count = 0u;
		this.myTicketCount = 0u;
		this.g_ticket_id = 0u;
		this.is_gold = false;
	}

	public SelectGashaData(Net.GashaRareData _data, SelectGashaData _selectGashaData)
	{
		// The raw type is cast directly, so its numbers must follow the enum order (0 Friend, 1
		// Rare, 2 Event, and so on).
		this.gasha_type = (GashaType)_data.gasha_rare_type;
		this.gasha_id = _data.gasha_rare_id;
		this.gasha_stepup_id = 0;
		this.gasha_free_id = 0;
		this.play_count = _selectGashaData.play_count;
		this.body = _data.confirm_message;
		this.used = _selectGashaData.used;
		this.total = _selectGashaData.total;
		this.bonus_flag = _data.bonus_flag;
		this.bonus_count = _data.bonus_count;
		this.myTicketCount = 0u;
		this.g_ticket_id = 0u;
		this.is_gold = false;
	}

	public SelectGashaData(Net.GashaTicketOpenData _data, uint _play_count, uint _used, uint _total, uint _ticket_id, uint _ticket_count, bool _is_gold)
	{
		this.gasha_type = GashaType.Ticket;
		this.gasha_id = _data.gasha_g_ticket_id;
		this.gasha_stepup_id = 0;
		this.gasha_free_id = 0;
		this.play_count = _play_count;
		this.body = _data.confirm_message;
		this.used = _used;
		this.total = _total;
		this.bonus_flag = 0;
		this.bonus_count = 0u;
		this.myTicketCount = _ticket_count;
		this.g_ticket_id = _ticket_id;
		this.is_gold = _is_gold;
	}

	public SelectGashaData(Net.StepupRareGashaData _data, SelectGashaData _selectGashaData)
	{
		this.gasha_type = GashaType.Stepup;
		// The id, message and bonus come from the nested gashaRareData, but the type is always
		// Stepup.
		this.gasha_id = _data.gashaRareData.gasha_rare_id;
		this.gasha_stepup_id = 0;
		this.gasha_free_id = 0;
		this.play_count = _selectGashaData.play_count;
		this.body = _data.gashaRareData.confirm_message;
		this.used = _selectGashaData.used;
		this.total = _selectGashaData.total;
		this.bonus_flag = _data.gashaRareData.bonus_flag;
		this.bonus_count = _data.gashaRareData.bonus_count;
		this.myTicketCount = 0u;
		this.g_ticket_id = 0u;
		this.is_gold = false;
	}

	/// <summary>
	/// The stored used value is multiplied by the play count. For example, used 10 and 5 plays
	/// gives used 50, and a second call multiplies the result again.
	/// </summary>
	public void SetFriendGashaData(uint _play_count)
	{
		this.play_count = _play_count;
		this.used = _play_count * this.used;
	}

	public enum GashaType
	{
		Friend,
		Rare,
		Event,
		Tutorial,
		EventOneMulti,
		Stepup,
		DailySingle,
		DailyEventOneMulti,
		Single,
		DailyFree,
		Ticket,
		/// <summary>
		/// None is set to -1 so that it stays apart from the zero-based values.
		/// </summary>
		None = -1
	}

	public GashaType gasha_type;

	public uint gasha_id;

	public ushort gasha_stepup_id;

	public ushort gasha_free_id;

	public uint play_count;

	public string body;

	public uint used;

	public uint total;

	public byte bonus_flag;

	public uint bonus_count;

	/// <summary>
	/// Only the ticket open-data constructor sets this field. Every other constructor leaves it at
	/// zero.
	/// </summary>
	public uint myTicketCount;

	public uint g_ticket_id;

	public bool is_gold;
}
