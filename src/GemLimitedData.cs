/*
 * A serializable gem record with an id, icon id and name language id, and a list of such records.
 * The list is stored in the binary file "IDList/GemLimitedList.bytes" and supports lookup by id.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GemLimitedData : IGemLimitedData
{
	public uint		id;
	public uint		iconId;
	public string	nameLangId = "_";

	public GemLimitedData()
	{
	}

	public GemLimitedData(uint seqid)
	{
		id = seqid;
	}

	public string GetNameLangId()
	{
		return nameLangId;
	}

	public uint GetIconId()
	{
		return iconId;
	}
}

[System.Serializable]
public class GemLimitedList
{
	public List<GemLimitedData>	tables = new List<GemLimitedData>();

	public GemLimitedList()
	{
	}

	public GemLimitedData Find(int seqid)
	{
		// Returns null when no record matches, and the first match when ids repeat. Comparing a
		// uint with an int happens as long, so a negative seqid never matches.
		return tables.Find(tbl=>tbl.id==seqid);
	}

	public static string GetBinName()
	{
		return "GemLimitedList.bytes";
	}

	public static string GetBinPath()
	{
		return "IDList/"+GetBinName();
	}
}
