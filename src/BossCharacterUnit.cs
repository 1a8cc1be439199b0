/*
 * Wraps one character unit that belongs to a boss, as stored in the boss's unit list.
 */
using UnityEngine;

public class BossCharacterUnit
{
	public CharacterUnit unit;
}
