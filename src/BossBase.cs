/*
 * Holds the state every boss shares: its camp, the body HP percentages that mark the warning and
 * danger stages, the map object it drives and the character units that make it up. Destroy calls
 * KillAllBossUnits, then drops the map object reference and empties the unit list.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossBase
{
	public enum Camp
	{
		Friend,
		Foe,
	}

	public enum Parts
	{
		Invalid,
		Body,
		Destructible,
	}
	
	protected Camp camp;
	protected int warningHpRate;
	protected int dangerHpRate;
	protected MapObjSort bossMapObj;
	protected List<BossCharacterUnit> bossUnits;

	/**************************************************/
	protected GameManager gm { get { return GameManager.instance; } }

	public BossBase(Camp camp, int warningHpRate, int dangerHpRate)
	{
		this.camp = camp;
		this.warningHpRate = warningHpRate;
		this.dangerHpRate = dangerHpRate;
		this.bossMapObj = null;
		this.bossUnits = new List<BossCharacterUnit>();
	}

	public static bool IsValidParts(Parts part)
	{
		// Only Invalid is rejected, so both Body and Destructible parts count as boss parts.
		return (part != Parts.Invalid);
	}

	public void Destroy()
	{
		KillAllBossUnits();
		
		bossMapObj = null;
		bossUnits.Clear();
	}

	/// <summary>
	/// The body is empty here, so neither Destroy nor the Dead phase in BossUnit changes any unit
	/// through this call.
	/// </summary>
	public void KillAllBossUnits()
	{
		// NOP
	}
}
