/*
 * Pairs a start rank and an end rank with a floor name.
 */
using UnityEngine;

//=================================================
//! マルチ戦闘床の範囲
//! 
//=================================================
[System.Serializable]
public class MultiFloorRange
{
	//=================================================
	//! 範囲指定
	//=================================================
	/// <summary>開始ランク.</summary>
	public int startRank;
	/// <summary>終了ランク.</summary>
	public int endRank;
	/// <summary>床のName.</summary>
	public string floorName;

	//=================================================
	//! コンストラクタ
	//! 
	//=================================================
	public MultiFloorRange()
	{
	}

	public MultiFloorRange Clone()
	{
		// The fields are two ints and a string, so the memberwise copy shares nothing that could
		// change the original.
		MultiFloorRange clone = (MultiFloorRange)this.MemberwiseClone();
		return clone;
	}
}
