/*
 * Stores stat parameters for one level range (startLevel to endLevel): nine ExponentParam curves
 * and five material ids. The constructor allocates every curve, so none starts null, and
 * Initialize passes through to each curve. Clone copies the value fields, then replaces each curve
 * with its own clone so the copy shares no curve objects. RangeUnitParamDataList groups these
 * ranges under an id and clones them entry by entry.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class RangeUnitParamData
{
	public uint startLevel;
	public uint endLevel;
	public ExponentParam exp;
	public ExponentParam hp;
	public ExponentParam atk;
	public ExponentParam def;
	public ExponentParam defPvP;
	public ExponentParam l_hp;
	public ExponentParam l_atk;
	public ExponentParam l_def;
	public ExponentParam l_spe;

	public uint sozaiId0;
	public uint sozaiId1;
	public uint sozaiId2;
	public uint sozaiId3;
	public uint sozaiId4;


	public RangeUnitParamData()
	{
		exp = new ExponentParam();
		hp = new ExponentParam();
		atk = new ExponentParam();
		def = new ExponentParam();
		defPvP = new ExponentParam();
		l_hp = new ExponentParam();
		l_atk = new ExponentParam();
		l_def = new ExponentParam();
		l_spe = new ExponentParam();
	}

	/// <summary>
	/// Indexes 0 to 4 map to the five material fields; any other index returns 0.
	/// </summary>
	public uint GetSozai(int i)
	{
		switch (i)
		{
		case 0:
			return this.sozaiId0;
		case 1:
			return this.sozaiId1;
		case 2:
			return this.sozaiId2;
		case 3:
			return this.sozaiId3;
		case 4:
			return this.sozaiId4;
		default:
			return 0;
		}
	}
	/// <summary>
	/// Always returns five ids in field order, zeros included.
	/// </summary>
	public uint[] GetRecipes()
	{
		List<uint> tmp = new List<uint>();
		tmp.Add(this.sozaiId0);
		tmp.Add(this.sozaiId1);
		tmp.Add(this.sozaiId2);
		tmp.Add(this.sozaiId3);
		tmp.Add(this.sozaiId4);
		return tmp.ToArray();
	}

	public void Initialize()
	{
		exp.Initialize();
		hp.Initialize();
		atk.Initialize();
		def.Initialize();
		defPvP.Initialize();
		l_hp.Initialize();
		l_atk.Initialize();
		l_def.Initialize();
		l_spe.Initialize();
	}
	

	public RangeUnitParamData Clone()
	{
		// MemberwiseClone handles the uint fields; the curve references are then replaced one by
		// one below.
		RangeUnitParamData rup = (RangeUnitParamData)this.MemberwiseClone();
		
		rup.exp = this.exp.Clone();
		
		rup.hp = this.hp.Clone();
		
		rup.atk = this.atk.Clone();
		
		rup.def = this.def.Clone();
		
		rup.defPvP = this.defPvP.Clone();
		
		rup.l_hp = this.l_hp.Clone();
		
		rup.l_atk = this.l_atk.Clone();
		
		rup.l_def = this.l_def.Clone();
		
		rup.l_spe = this.l_spe.Clone();
		
		return rup;
	}
}

[Serializable]
public class RangeUnitParamDataList
{
	public uint id;
	public List<RangeUnitParamData> exLimitList = new List<RangeUnitParamData>();
	public RangeUnitParamDataList Clone()
	{
		// A fresh list is made so that adding to or removing from the copy leaves the original
		// untouched; a null entry would throw during Clone.
		RangeUnitParamDataList ev = (RangeUnitParamDataList)this.MemberwiseClone();

		ev.exLimitList = new List<RangeUnitParamData>();

		foreach (RangeUnitParamData data in exLimitList)
		{
			ev.exLimitList.Add(data.Clone());
		}

		return ev;
	}
}
