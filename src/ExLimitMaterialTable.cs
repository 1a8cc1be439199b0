/*
 * Serializable table of rare/number records with a price that defaults to 64. Clone gives a copy
 * that can be edited without changing this one.
 */
using System.Collections.Generic;
using UnityEngine;

//=================================================
//! 念召限界突破の素材テーブル
//! 
//=================================================
[System.Serializable]
public class ExLimitMaterialTable
{
	public int price = 64;
	/// <summary>念召</summary>
	public List<Record> table = new List<Record>();

	public ExLimitMaterialTable()
    {
	}

	/// <summary>
	/// MemberwiseClone copies price, and the record list is then rebuilt with a new Record for each
	/// entry, so changing the clone's records leaves the original untouched.
	/// </summary>
	public ExLimitMaterialTable Clone()
	{
		ExLimitMaterialTable clone = (ExLimitMaterialTable)this.MemberwiseClone();
		clone.table = new List<Record>();
		for (int i = 0; i < table.Count; ++i)
		{
			clone.table.Add(new Record(table[i]));
		}
		return clone;
	}

	[System.Serializable]
	public class Record
	{
		public int rare;
		public int number;
		public Record()
		{}
		public Record(Record copy)
		{
			this.rare = copy.rare;
			this.number = copy.number;
		}
	}
}
