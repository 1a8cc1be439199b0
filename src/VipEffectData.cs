/*
 * Serializable record of one VIP effect: category, type, value, day count, and name and
 * explanation text with language ids; Clone is a MemberwiseClone.
 */
using System;
using UnityEngine;

[Serializable]
public class VipEffectData
{
	public uint id;

	public bool enabled;

	public uint vipCategory;

	public uint vipType;

	public uint vipValue;

	public string vipName;

	public string vipNameLangId;

	public string explanation;

	public string explanationLangId;

	public uint vipDay;

	/// <summary>
	/// Sets enabled to true and category and type to 1, while the string fields stay null.
	/// </summary>
	public VipEffectData()
	{
		id = 0u;
		enabled = true;
		vipCategory = 1u;
		vipType = 1u;
		vipValue = 0u;
	}

	public VipEffectData Clone()
	{
		VipEffectData result = (VipEffectData)MemberwiseClone();
		return result;
	}
}
