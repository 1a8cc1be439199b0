using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Uniform cubic B-spline through control points, with the end points repeated so the curve runs
/// from the first point's neighbourhood to the last's.
/// </summary>
public class BSpline
{
	private readonly List<Vector2> points;

	public BSpline(List<Vector2> points)
	{
		this.points = points;
	}

	/// <summary>
	/// Point index of count steps along the whole curve: 0 is its start, count its end.
	/// </summary>
	public Vector2 Interpolate(int index, int count)
	{
		int n = points.Count;
		if (n == 0)
		{
			return Vector2.zero;
		}
		if (n == 1 || count <= 0)
		{
			return points[0];
		}
		float s = Mathf.Clamp01(index / (float)count) * (n - 1);
		int k = Mathf.Min(Mathf.FloorToInt(s), n - 2);
		float u = s - k;
		Vector2 p0 = points[Mathf.Max(k - 1, 0)];
		Vector2 p1 = points[k];
		Vector2 p2 = points[k + 1];
		Vector2 p3 = points[Mathf.Min(k + 2, n - 1)];
		float u2 = u * u;
		float u3 = u2 * u;
		float b0 = (1f - u) * (1f - u) * (1f - u);
		float b1 = 3f * u3 - 6f * u2 + 4f;
		float b2 = -3f * u3 + 3f * u2 + 3f * u + 1f;
		float b3 = u3;
		return (p0 * b0 + p1 * b1 + p2 * b2 + p3 * b3) / 6f;
	}
}
