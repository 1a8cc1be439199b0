/*
 * Serializable table of title-point settings: two base point values, ten numbered comboStart,
 * comboEnd and comboPercent triples, and five titleBonus values.
 */
using System;

[Serializable]
public class LeagueTitlePointData
{
	public uint basePointNormal;

	public uint basePointPromoted;

	public uint comboStart0;

	public uint comboStart1;

	public uint comboStart2;

	public uint comboStart3;

	public uint comboStart4;

	public uint comboStart5;

	public uint comboStart6;

	public uint comboStart7;

	public uint comboStart8;

	public uint comboStart9;

	public uint comboEnd0;

	public uint comboEnd1;

	public uint comboEnd2;

	public uint comboEnd3;

	public uint comboEnd4;

	public uint comboEnd5;

	public uint comboEnd6;

	public uint comboEnd7;

	public uint comboEnd8;

	public uint comboEnd9;

	/// <summary>
	/// The ten percent fields start at 100 while every other field starts at 0, so a percent the
	/// data never sets stays 100.
	/// </summary>
	public uint comboPercent0 = 100u;

	public uint comboPercent1 = 100u;

	public uint comboPercent2 = 100u;

	public uint comboPercent3 = 100u;

	public uint comboPercent4 = 100u;

	public uint comboPercent5 = 100u;

	public uint comboPercent6 = 100u;

	public uint comboPercent7 = 100u;

	public uint comboPercent8 = 100u;

	public uint comboPercent9 = 100u;

	public uint titleBonus0;

	public uint titleBonus1;

	public uint titleBonus2;

	public uint titleBonus3;

	public uint titleBonus4;

	public LeagueTitlePointData Clone()
	{
		// Every field is a uint, so the MemberwiseClone copy shares nothing with the original.
		LeagueTitlePointData result = (LeagueTitlePointData)MemberwiseClone();
		return result;
	}
}
