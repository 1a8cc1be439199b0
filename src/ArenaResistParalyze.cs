/*
 * Stores three integer damping values and turns one into a ratio for a skill range type. Clone
 * copies the inner array, so a copy does not share the values with its source.
 */
using System;
using UnityEngine;

[Serializable]
public class ArenaResistParalyze
{
	[Serializable]
	public class DampingEffect
	{
		/// <summary>
		/// This has three slots, matching the clamp to 0..2 in GetDampingEffectRatio.
		/// </summary>
		public int[] m_Array = new int[3]; // NOTE : 効果範囲の数

		public ArenaResistParalyze.DampingEffect Clone()
		{
			ArenaResistParalyze.DampingEffect temp = (ArenaResistParalyze.DampingEffect)this.MemberwiseClone();
			int size = m_Array.Length;
			temp.m_Array = new int[size];
			for (int i = 0; i < size; ++i)
			{
				temp.m_Array[i] = m_Array[i];
			}
			return temp;
		}

		public int Length
		{
			get { return m_Array.Length; }
		}

		public int this[int indexer]
		{
			get { return m_Array[indexer]; }
			set { m_Array[indexer] = value; }
		}
	}

	public ArenaResistParalyze.DampingEffect m_DampingEffect = new ArenaResistParalyze.DampingEffect();

	public ArenaResistParalyze Clone()
	{
		ArenaResistParalyze temp = (ArenaResistParalyze)this.MemberwiseClone();
		temp.m_DampingEffect = this.m_DampingEffect.Clone();
		return temp;
	}

	public ArenaResistParalyze.DampingEffect _DampingEffect
	{
		get { return this.m_DampingEffect; }
	}

	public float GetDampingEffectRatio(Skill.RangeType type)
	{
		// Any range type value below 0 or above 2 is clamped to the nearest end before indexing.
		int index = Mathf.Clamp((int)type, 0, 2);
		// The stored value is scaled by 0.01, so 30 gives 0.3.
		return this.m_DampingEffect[index] * 0.01f;
	}
}
