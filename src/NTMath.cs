using UnityEngine;

/// <summary>
/// 数学関連
/// </summary>
public static class NTMath
{
	public const float halfPI = Mathf.PI * 0.5f;

	/// <summary>
	/// Wraps the value round into [min, max], e.g. a list index into the pool of rows.
	/// </summary>
	public static int RotateClamp(int _value, int _min, int _max)
	{
		int range = _max - _min + 1;
		if (range <= 0)
		{
			return _min;
		}
		int offset = (_value - _min) % range;
		if (offset < 0)
		{
			offset += range;
		}
		return _min + offset;
	}

	/// <summary>
	/// Lerp over sin(t * PI / 2): fast at the start, slow at the end.
	/// </summary>
	public static float LerpSin(float _a, float _b, float _t)
	{
		return Mathf.Lerp(_a, _b, Mathf.Sin(Mathf.Clamp01(_t) * halfPI));
	}

	/// <summary>
	/// Lerp over 1 - cos(t * PI / 2): slow at the start, fast at the end.
	/// </summary>
	public static float LerpOneMinusCos(float _a, float _b, float _t)
	{
		return Mathf.Lerp(_a, _b, 1f - Mathf.Cos(Mathf.Clamp01(_t) * halfPI));
	}
}
