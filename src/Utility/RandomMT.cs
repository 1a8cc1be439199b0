using System;

namespace Utility
{
	/// <summary>
	/// Mersenne Twister (MT19937). The same seed gives the same sequence on every client, which
	/// the battle relies on to stay in step.
	/// </summary>
	public class RandomMT
	{
		private const int N = 624;
		private const int M = 397;
		private const uint MATRIX_A = 0x9908b0dfU;
		private const uint UPPER_MASK = 0x80000000U;
		private const uint LOWER_MASK = 0x7fffffffU;

		private readonly uint[] mt = new uint[N];
		private int mti;

		/// <summary>
		/// Seeded from the tick count, so the sequence differs from run to run.
		/// </summary>
		public RandomMT() : this((uint)Environment.TickCount)
		{
		}

		public RandomMT(uint seed)
		{
			mt[0] = seed;
			for (mti = 1; mti < N; mti++)
			{
				mt[mti] = 1812433253U * (mt[mti - 1] ^ (mt[mti - 1] >> 30)) + (uint)mti;
			}
		}

		/// <summary>
		/// Next 32-bit value of the sequence.
		/// </summary>
		public uint GenrandInt32()
		{
			uint y;
			if (mti >= N)
			{
				int kk;
				for (kk = 0; kk < N - M; kk++)
				{
					y = (mt[kk] & UPPER_MASK) | (mt[kk + 1] & LOWER_MASK);
					mt[kk] = mt[kk + M] ^ (y >> 1) ^ ((y & 1U) != 0 ? MATRIX_A : 0U);
				}
				for (; kk < N - 1; kk++)
				{
					y = (mt[kk] & UPPER_MASK) | (mt[kk + 1] & LOWER_MASK);
					mt[kk] = mt[kk + (M - N)] ^ (y >> 1) ^ ((y & 1U) != 0 ? MATRIX_A : 0U);
				}
				y = (mt[N - 1] & UPPER_MASK) | (mt[0] & LOWER_MASK);
				mt[N - 1] = mt[M - 1] ^ (y >> 1) ^ ((y & 1U) != 0 ? MATRIX_A : 0U);
				mti = 0;
			}

			y = mt[mti++];
			y ^= y >> 11;
			y ^= (y << 7) & 0x9d2c5680U;
			y ^= (y << 15) & 0xefc60000U;
			y ^= y >> 18;
			return y;
		}

		/// <summary>
		/// 0 up to but not including max; 0 when max is 0 or less.
		/// </summary>
		public int Next(int max)
		{
			return Next(0, max);
		}

		/// <summary>
		/// min up to but not including max; min when the range is empty.
		/// </summary>
		public int Next(int min, int max)
		{
			if (max <= min)
			{
				return min;
			}
			return min + (int)(GenrandInt32() % (uint)(max - min));
		}

		/// <summary>
		/// 0 up to but not including 1.
		/// </summary>
		public float NextFloat()
		{
			return (GenrandInt32() >> 8) * (1.0f / 16777216.0f);
		}

		public bool NextBool()
		{
			return (GenrandInt32() & 1U) != 0;
		}
	}

	/// <summary>
	/// Shared generator for rolls that need not match between clients.
	/// </summary>
	public static class Rnd
	{
		private static readonly RandomMT random = new RandomMT();

		/// <summary>
		/// min up to but not including max.
		/// </summary>
		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}
	}
}
