/*
 * Serialisable list of ticket records that is read from a binary asset under the IDList folder.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GashaTicketList
{
	public GashaTicketList()
	{
	}

	public GashaTicketData Find(int seqid)
	{
		// Linear search. It returns null when no id matches, and the first entry in list order
		// when ids repeat.
		return this.tables.Find((GashaTicketData tbl) => tbl.id == seqid);
	}

	public static string GetBinName()
	{
		return "GashaTicketList.bytes";
	}

	public static string GetBinPath()
	{
		return "IDList/" + GashaTicketList.GetBinName();
	}

	public List<GashaTicketData> tables = new List<GashaTicketData>();
}
