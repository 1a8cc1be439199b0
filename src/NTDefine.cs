/*
 * Shared constants for invalid markers, reward unit limits and an arena update interval.
 */
using static GameConfig;
using UnityEngine;

public static class NTDefine
{
	public const int InvalidScrollItemListNo = -1;

	public const int NotOpenArenaID = -1;

	/// <summary>
	/// Unit id and unit level both use 0 as their invalid value.
	/// </summary>
	public const uint InvalidUnitId = 0u;

	public const uint InvalidUnitLv = 0u;

	public const int InvalidUnitNum = 0;

	public const int MaxRewardUnits = 4;

	/// <summary>
	/// The RTPvP2 reward limit of 5 is one more than the general limit of 4.
	/// </summary>
	public const int RTPvP2MaxRewardUnits = 5;

	public const int ArenaResponseUpdateInterval = 600;
}
