/*
 * Plain implementation of IPresentItemData that stores the item type, sequence ID and count given
 * at construction and returns them unchanged through SeqId, ItemType and Num.
 */
using System;

public class PresentItemData : IPresentItemData
{
	private GameConfig.PresentItemType item_type;
	private UInt32 seq_id;
	private UInt32 num;
	
	/// <summary>
	/// Blocks building an instance without a type and an ID.
	/// </summary>
	private PresentItemData() { }

	//--------------------------------------------------------
	/// <summary>
	/// プレゼント箱情報
	/// </summary>
	/// <param name="item_type">Item type.</param>
	/// <param name="seq_id">Sequence identifier.</param>
	//--------------------------------------------------------
	public PresentItemData(GameConfig.PresentItemType item_type, UInt32 seq_id)
	{
		this.item_type = item_type;
		// num is not set here, so an item made with this constructor reports a Num of 0.
		this.seq_id = seq_id;
	}

	//--------------------------------------------------------
	/// <summary>
	/// プレゼント箱情報（数付き）
	/// </summary>
	/// <param name="item_type">Item type.</param>
	/// <param name="seq_id">Sequence identifier.</param>
	/// <param name="num">Number.</param>
	//--------------------------------------------------------
	public PresentItemData(GameConfig.PresentItemType item_type, UInt32 seq_id, UInt32 num)
		: this(item_type, seq_id)
	{
		// Runs after the chained two-argument constructor has set the type and ID.
		this.num = num;
	}
	
	public UInt32 SeqId { get { return seq_id; } }
	public GameConfig.PresentItemType ItemType { get { return item_type; } }
    public UInt32 Num { get { return num; } }
}
