/*
 * Rank span with three Exponent parameters, reachable by field or by index.
 */
using UnityEngine;

//=================================================
//! ランク変動の範囲パラメータ
//! 
//=================================================
[System.Serializable]
public class RankRange
{
	/// <summary>範囲指定<開始>ランク.</summary>
	public int startRank;
	/// <summary>範囲指定<終了>ランク.</summary>
	public int endRank;
	/// <summary>獲得経験値.</summary>
	public Exponent expParam = new Exponent();
	/// <summary>最大スタミナ.</summary>
	public Exponent staminaParam = new Exponent();
	/// <summary>消費スタミナ.</summary>
	public Exponent costParam = new Exponent();

	public RankRange()
	{
	}

	// index operator.
	public Exponent this[int type]
	{
		get
		{
			// 0 gives expParam, 1 gives staminaParam and 2 gives costParam. Any other value, such
			// as -1 or 5, also gives expParam.
			switch (type)
			{
				case 0: default: return expParam;
				case 1: return staminaParam;
				case 2: return costParam;
			}
		}
	}

	public RankRange Clone()
	{
		// Each of the three Exponent fields is replaced with its own clone, so the copy does not
		// share them.
		RankRange clone = (RankRange)this.MemberwiseClone();
		clone.expParam		= expParam.Clone();
		clone.staminaParam	= staminaParam.Clone();
		clone.costParam		= costParam.Clone();
		return clone;
	}
}
