/*
 * Holds titleId, resetTitleId and resetTitlePoint for each entry, with a shallow Clone.
 * LeagueTitleReset groups such entries under one leagueTitleResetId.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class LeagueTitleResetData
{
	public uint titleId;

	public uint resetTitleId;

	public uint resetTitlePoint;

	public LeagueTitleResetData Clone()
	{
		LeagueTitleResetData result = (LeagueTitleResetData)MemberwiseClone();
		return result;
	}
}

[Serializable]
public class LeagueTitleReset
{
	public uint leagueTitleResetId;

	public List<LeagueTitleResetData> leagueTitleResets = new List<LeagueTitleResetData>();
}
