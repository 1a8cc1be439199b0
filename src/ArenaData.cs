/*
 * Describes one arena row from the PvP TSV, including its schedule strings, PvP ids and the asset
 * names for its point, reward and subject data. Its properties turn the open and close strings
 * into Unix times. ArenaDataAsset keeps the rows and builds the editor paths for the prefab and
 * the TSV.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ArenaData
{
	public bool				extra = false;
	public bool				locked = false;
	public string			name = "_";
	public string			langId = "_"; 
	public string			openDate = "0"; 
	public string			closeDate = "0"; 
	public bool				isEnable = false;
	public int				PvPId = 0;
	public int				PvPPoint = 1;
	public int				floorMax = 1;
	public uint				getCharaId = 0;
	public string			navigatorMessage = "_";
	public string			navigatorLangId = "_";
	public string			pointAssetName = "_";
	public string			rewardFloorAssetName = "_";
	public string			rankingRewardAssetName = "_";
	public string			subjectAssetName = "_";

	public int localOpenTime
	{
		get
		{
			// DateTime.Parse throws FormatException when openDate can't be read, and the local
			// variants have no fallback.
			DateTime dt = System.DateTime.Parse(this.openDate);
			return TimeUtility.GetUnixTime(dt);
		}
	}

	public int localCloseTime
	{
		get
		{
			DateTime dt = System.DateTime.Parse(this.closeDate);
			return TimeUtility.GetUnixTime(dt);
		}
	}

	public int universalOpenTime
	{
		get
		{
			DateTime dt;
			// A string that can't be parsed falls back to the epoch text. That text is parsed as
			// local time and then converted to UTC, like any other value.
			if( !System.DateTime.TryParse(this.openDate, out dt) )
			{
				dt = System.DateTime.Parse("1970/01/01 00:00:00");
			}
			return TimeUtility.GetUnixTime(dt.ToUniversalTime());
		}
	}

	public int universalCloseTime
	{
		get
		{	
			DateTime dt;
			if( !System.DateTime.TryParse(this.closeDate, out dt) )
			{
				dt = System.DateTime.Parse("1970/01/01 00:00:00");
			}
			return TimeUtility.GetUnixTime(dt.ToUniversalTime());
		}
	}

	/// <summary>
	/// Each call splits the string again; "a,b" gives two ids, and a string with no comma gives
	/// one.
	/// </summary>
	public string [] splittedMessageLangId { get { return this.navigatorLangId.Split(','); } }

	public ArenaData Clone()
	{
		ArenaData temp = (ArenaData)this.MemberwiseClone();
		return temp;
	}
}

[Serializable]
public class ArenaDataAsset : MonoBehaviour
{
	public List<ArenaData> arenaDatas = new System.Collections.Generic.List<ArenaData>();
	
	/// <summary>
	/// アセットパス取得
	/// </summary>
	static public string GetAssetPath()
	{
		return GetAssetDir() + GetAssetName();
	}
	
	static public string GetAssetDir()
	{
		return "Assets/SourceResources/ArenaData/";
	}
	
	static public string GetAssetName()
	{
		// This name already includes the .prefab extension, so GetAssetPath only joins the
		// directory and the name.
		return "ArenaData.prefab";
	}
	
	/// <summary>
	/// TSVから作成するアセット用パス
	/// </summary>
	static public string GetTSVPath()
	{
		return "Assets/../TsvData/" + GetTSVName();
	}
	
	static public string GetTSVName()
	{
		return "PvPData.tsv";
	}
}
