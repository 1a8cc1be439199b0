/*
 * Holds the arena subject master rows in m_DB and looks one up by its sequence id;
 * SubjectMasterData is the plain serialized row type those lookups return.
 */
using System;
using System.Collections.Generic;
using Arena;
using UnityEngine;

[Serializable]
public class ArenaSubjectMasterTable
{
	public List<SubjectMasterData> m_DB = new List<SubjectMasterData>();

	public static string GetBinLoadPath()
	{
		return "ArenaDataBin/ArenaSubject";
	}

	public Arena.SubjectMasterData this[int indexer]
	{
		// This is plain list access, so an index outside 0..Count-1 throws
		// ArgumentOutOfRangeException.
		get { return m_DB[indexer]; }
		private set { m_DB[indexer] = value; }
	}

	public IList<SubjectMasterData> GetDB()
	{
		return m_DB;
	}

	public SubjectMasterData FindDB(int subjectId)
	{
		// This returns the first row whose m_SeqId matches, or null when none does; later
		// duplicates are never reached.
		return m_DB.Find(db => db.m_SeqId == subjectId);
	}
}

namespace Arena
{
	[Serializable]
	public class SubjectMasterData
	{
		public System.Int32 m_SeqId = 0;
		public System.String m_Name = string.Empty;
		public System.String m_Explanation = string.Empty;
		public System.Int32 m_Condition = 0;
		public System.Int32 m_ConditionParam = 0;
		public System.Int32 m_ConditionSign = 0;
		public System.Int32 m_NeedNumber = 0;
	}
}
