/*
 * A read-only item entry with an unsigned sequence id, a PresentItemType and an unsigned count.
 */
using static GameConfig;
using UnityEngine;

public interface IPresentItemData
{
	uint SeqId
	{
		get;
	}

	PresentItemType ItemType
	{
		get;
	}

	uint Num
	{
		get;
	}
}
