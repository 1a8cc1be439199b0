/*
 * Serialisable ticket record with an id, an icon id and a name language id, which it exposes
 * through IGashaTicketData.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GashaTicketData : IGashaTicketData
{
	public GashaTicketData()
	{
	}

	public GashaTicketData(int seqid)
	{
		this.id = seqid;
	}

	public string GetNameLangId()
	{
		return this.nameLangId;
	}

	public int GetIconId()
	{
		return this.iconId;
	}

	public int id;

	public int iconId;

	public string nameLangId = "_";
}
