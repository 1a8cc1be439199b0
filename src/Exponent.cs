/*
 * Maps a level onto a value between startValue and endValue along a power curve, using 2^30 fixed
 * point: GetValue normalizes the level and scales the result, while powi raises the normalized
 * position to a fractional exponent.
 */
using UnityEngine;

[System.Serializable]
public class Exponent
{
	public Exponent()
	{
	}

	public Exponent(int startValue, int endValue, uint maxLevel, int power, int step, int round, bool plusOne)
	{
		this.startValue = startValue;
		this.endValue = endValue;
		this.maxLevel = maxLevel;
		this.power = power;
		this.step = step;
		this.round = round;
		this.plusOne = plusOne;
	}

	public Exponent Clone()
	{
		return (Exponent)base.MemberwiseClone();
	}

	public int GetValue(uint level)
	{
		if (this.maxLevel <= 1u)
		{
			return this.startValue;
		}
		level = (uint)((long)level / this.step * this.step);
		if (level < 1u)
		{
			level = 1u;
		}
		if (level > this.maxLevel)
		{
			level = this.maxLevel;
		}
		// Fixed-point t with 2^30 as 1.0; with the defaults, level 50 gives 2^29, and power 0 then
		// yields 1 + (9998*2^29 >> 30) = 5000.
		long num = (long)((ulong)(level - 1u) * 1073741824UL) / (int)(this.maxLevel - 1u);
		if (this.power < 0)
		{
			num = 1073741824L - num;
		}
		// The exponent is 1 + |power|/128, so power 128 squares t; a negative power mirrors both t
		// and the result, bending the curve the other way.
		long p = 1073741824L + ((long)Mathf.Abs(this.power) << 23);
		long num2 = Exponent.powi(num, p);
		if (this.power < 0)
		{
			num2 = 1073741824L - num2;
		}
		int num3 = this.endValue;
		if (this.plusOne)
		{
			num3 -= (int)(this.maxLevel - 1u);
		}
		int num4 = this.startValue + (int)((long)(num3 - this.startValue) * num2 >> 30);
		if (this.plusOne)
		{
			num4 += (int)(level - 1u);
		}
		num4 = num4 / this.round * this.round;
		if (this.startValue < this.endValue)
		{
			num4 = Mathf.Clamp(num4, this.startValue, this.endValue);
		}
		else
		{
			num4 = Mathf.Clamp(num4, this.endValue, this.startValue);
		}
		return num4;
	}

	private static long powi(long f, long p)
	{
		int num = (int)(p >> 30);
		long num2 = p & 1073741823L;
		long num3 = f;
		for (int i = 1; i < num; i++)
		{
			num3 = num3 * f >> 30;
		}
		// Blends f^n and f^(n+1) linearly by the exponent's fractional part.
		long num4 = num3 * f >> 30;
		long result = num3 * (1073741824L - num2) + num4 * num2 >> 30;
		return result;
	}

	public int startValue = 1;

	public int endValue = 9999;

	public uint maxLevel = 99u;

	public int power;

	public int step = 1;

	public int round = 1;

	public bool plusOne;
}
