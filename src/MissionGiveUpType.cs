/*
 * Three give-up options numbered from 1: Menu is 1, Continue is 2 and Rejoin is 3, and no member
 * is 0.
 */
using UnityEngine;

public enum MissionGiveUpType
{
	Menu = 1,
	Continue,
	Rejoin
}
