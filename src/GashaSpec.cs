/*
 * Holds eight weights, one per GashaSpecType index, and GetSpecType draws one index from them. All
 * sums the weights, and Clone copies the array.
 */
using UnityEngine;

//=================================================
//! 念導召抽選用の仕様クラス
//! 
//=================================================
[System.Serializable]
public class GashaSpec
{
	public float[] value = new float[8];

	//=================================================
	//! コンストラクタ
	//! 
	//=================================================
	public GashaSpec()
	{
		value[0] = 100.0f;
		value[1] = 0.0f;
		value[2] = 0.0f;
		value[3] = 0.0f;
		value[4] = 0.0f;
		value[5] = 0.0f;
		value[6] = 0.0f;
		value[7] = 0.0f;
	}

	public GashaSpec(float a, float b, float c, float d, float e, float f, float g, float h)
	{
		value[0] = a;
		value[1] = b;
		value[2] = c;
		value[3] = d;
		value[4] = e;
		value[5] = f;
		value[6] = g;
		value[7] = h;
	}

	//=================================================
	//! 念導の抽選
	//! 
	//=================================================
	public GashaSpecType GetSpecType()
	{
		// rnd lies in 0..100, and positive weights are subtracted from index 7 down. With 60 at
		// index 0 and 40 at index 1, rnd 30 stops at index 1 (30-40<0), and rnd 70 stops at index
		// 0. If nothing goes negative, the lowest positive index is returned, or 0 when every
		// weight is zero.
		float rnd = Random.value * 100.0f;
		int max = 0;
		for( int i = 7; i >= 0; i-- )
		{
			if( value[i] > 0.0f )
			{
				max = i;
				rnd = rnd - value[i];
				if( rnd < 0.0f ) { return (GashaSpecType)i; }
			}
		}
		return (GashaSpecType)max;
	}

	public float All()
	{
		return value[0] + value[1] + value[2] + value[3] + value[4] + value[5] + value[6] + value[7];
	}

	public GashaSpec Clone()
	{
		GashaSpec clone = (GashaSpec)this.MemberwiseClone();
		clone.value = (float[])value.Clone();
		return clone;
	}
}
