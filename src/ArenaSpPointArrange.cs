/*
 * Maps an RSP value to seconds by straight-line interpolation between three points (Bottom,
 * Middle, Top), which the constructor creates. Clamp keeps RSP rising and seconds falling along
 * the list. GetSecond depends on that order to find the segment and to divide by a width above
 * zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ArenaSpPointArrange
{
	public enum PointType
	{
		Bottom,
		Middle,
		Top,

		Max,
	}

	[Serializable]
	public class Point
	{
		public int m_RSP = 0;
		public int m_Sec = 0;
		
		public Point Clone()
		{
			return (Point)this.MemberwiseClone();
		}

		public int RSP
		{
			get { return m_RSP; }
			set { m_RSP = value; }
		}

		public int Sec
		{
			get { return m_Sec; }
			set { m_Sec = value; }
		}
	}

	public List<Point> m_PointList = new List<Point>();

	public ArenaSpPointArrange()
	{
		Create();
	}

	private void Create()
	{
		for (int i = 0; i < (int)PointType.Max; i++)
		{
			m_PointList.Add(new Point());
		}
	}

	private void Copy(ArenaSpPointArrange copy)
	{
		// A fresh list is needed because MemberwiseClone left the clone sharing this list.
		this.m_PointList = new List<Point>();
		foreach (var point in copy.m_PointList)
		{
			this.m_PointList.Add(point.Clone());
		}
	}

	public ArenaSpPointArrange Clone()
	{
		ArenaSpPointArrange temp = (ArenaSpPointArrange)this.MemberwiseClone();
		temp.Copy(this);
		return temp;
	}

	public int GetSecond(int rsp)
	{
		// Trace with points (0,30), (50,20), (100,10) and rsp 75: the first point with RSP ≥ 75 is
		// at i=2, t=(75-50)/50=0.5, and the lerp from 20 to 10 gives 15. The int cast then drops
		// any fraction.
		rsp = Mathf.Clamp(rsp, this[0].RSP, this[m_PointList.Count - 1].RSP);

		for (int i = 1; i < m_PointList.Count; ++i)
		{
			if (rsp <= this[i].RSP)
			{
				Point former = this[i - 1];
				Point latter = this[i];
				return (int)Mathf.Lerp(former.Sec, latter.Sec, (float)(rsp - former.RSP) / (float)(latter.RSP - former.RSP));
			}
		}

		// NOTE : ここの挙動、そもそも通らないはず
		return m_PointList[0].Sec;
	}

	public void Clamp()
	{
		// NOTE : Index直指定になるため修正時は注意すること
		// NOTE : ４区間ある時にこれを使う時はリストの数が変わっているので注意(個人的にはListがFixed型であってほしい)
		this[0].RSP = Mathf.Clamp(this[0].RSP, 0, 999); // NOTE : 最初の数字は0で最大は999まで
		// Only the first RSP and the last Sec are bounded here; the passes below derive the other
		// values from them.
		this[m_PointList.Count - 1].Sec = Mathf.Clamp(this[m_PointList.Count - 1].Sec, 1, 99); // NOTE : 最後の時間は1秒から99秒まで

		for (int i = 0; i < m_PointList.Count - 1; ++i)
		{
			// NOTE : 手前が奥より小さくなってはいけないため数値を加算して近づける
			Point p0 = this[i];
			Point p1 = this[i + 1];
			// Trace with RSP 10, 10, 5: the result is 10, 11, 12. Strictly rising RSP keeps the
			// divisor in GetSecond above zero.
			if (p0.m_RSP >= p1.m_RSP) { p1.m_RSP = p0.m_RSP + 1; }
		}

		// This pass runs backward from the clamped last Sec. Sec 5, 5, 3 becomes 6, 5, 3, so
		// seconds fall strictly as RSP rises.
		for (int i = m_PointList.Count - 2; i >= 0; --i)
		{
			Point p0 = this[i];
			Point p1 = this[i + 1];
			if (p0.m_Sec <= p1.m_Sec) { p0.m_Sec = p1.m_Sec + 1; }
		}
	}

	public int Count
	{
		get { return m_PointList.Count; }
	}

	public Point this[PointType indexer]
	{
		get { return m_PointList[(int)indexer]; }
		set { m_PointList[(int)indexer] = value; }
	}

	/// <summary>
	/// The int indexer can only read; replacing a point needs the PointType indexer.
	/// </summary>
	public Point this[int indexer]
	{
		get { return m_PointList[indexer]; }
	}
}
