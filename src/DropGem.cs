/*
 * Nests a rarity enum whose Normal, Rare and Event values sit between None and Count.
 */
using UnityEngine;

public class DropGem : MonoBehaviour
{
	public enum Rarity
	{
		None,

		Normal,
		Rare,
		Event,

		Count,
	}
}
