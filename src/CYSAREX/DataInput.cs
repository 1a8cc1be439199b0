/*
 * Holds one snapshot of touch input: counts, touch and pinch flags, a zoom value, and five slots
 * each for phase, position and delta. Each getter returns the same array every time, so callers
 * fill and read the slots in place.
 */
using UnityEngine;

namespace CYSAREX
{
	public class DataInput
	{
		private TouchPhase[] m_TouchPhase = new TouchPhase[5];
		public TouchPhase[] _TouchPhase
		{
			get
			{
				return this.m_TouchPhase;
			}
		}

		public int TouchCount { get; set; }

		public int TapCount { get; set; }

		public bool IsTouch { get; set; }

		public bool IsPinch { get; set; }

		public float Zoom { get; set; }

		private Vector2[] m_TouchPos = new Vector2[5];
		public Vector2[] TouchPos
		{
			get
			{
				return this.m_TouchPos;
			}
		}

		private Vector2[] m_DeltaPos = new Vector2[5];
		public Vector2[] DeltaPos
		{
			get
			{
				return this.m_DeltaPos;
			}
		}
	}
}
