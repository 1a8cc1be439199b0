/*
 * Holds the serialized parameters of an area and the push it applies: size fields, the area's
 * angle and offset, and the blow's scale, strength, probability and offset. Mirror flips the
 * horizontal values, the clone methods copy the data, and PointToBlowVector turns a search
 * position and a target position into a blow vector.
 */
using UnityEngine;
using System;

[Serializable]
public class CircleData {
	
	public enum RangeType { Circle, Box, Cross, Hole }

	public uint id;
	public int type;
	public string name = "_";

	public int width;
	public int param;
	public string langId = "_";
	
	public int circleAngle;
	public int circleOffsetX;
	public int circleOffsetY;

	public float blowScaleX = 1;
	public float blowScaleY = 1;
	public int blowScalar;
	public int blowProbability;
	public int blowOffsetX;
	public int blowOffsetY;


	public bool IsFindCircle() {
		// The area counts as findable only when both width and param are non-zero.
		return (width != 0 && param != 0);
	}


	public CircleData Clone() {
		// A shallow copy; every field is a value type or a string.
		return MemberwiseClone() as CircleData;
	}


	// 反転させる
	public void Mirror() {
		// Negates only the angle and the x offsets, so mirroring twice restores the original.
		circleAngle = -circleAngle;
		circleOffsetX = -circleOffsetX;
		blowOffsetX = -blowOffsetX;
	}
	

	public CircleData CloneRange() {
		var r = Clone();
		// Keeps the range and blow data but zeroes the circle offset, which also moves the blow
		// origin used by PointToBlowVector.
		r.circleOffsetX = 0;
		r.circleOffsetY = 0;
		return r;
	}

	public Vector2 OffsetToVector2()
	{
		return new Vector2(this.circleOffsetX, this.circleOffsetY);
	}

	public Vector2 PointToBlowVector(Vector2 searchPoint, Vector2 targetPoint)
	{
		// The origin is searchPoint shifted by the blow offset minus the circle offset, and v
		// points from that origin to the target.
		var v = new Vector2(
			targetPoint.x - (searchPoint.x + blowOffsetX - circleOffsetX),
			targetPoint.y - (searchPoint.y + blowOffsetY - circleOffsetY));

		if (blowScaleY <= 0.0f)
		{
			// A non-positive Y scale gives a purely horizontal blow of length max(-|v.x|,
			// blowScalar); for example, v.x = -3 with blowScalar 5 gives (-5, 0). A negative
			// blowScalar pulls toward the origin but never past it: -10 at distance 3 gives a
			// length of -3.
			return (v.x <= 0 ? Vector2.left : Vector2.right) * Mathf.Max(-Mathf.Abs(v.x), blowScalar);
		}
		// Checked after Y, so when both scales are non-positive the horizontal case wins.
		if (blowScaleX <= 0.0f)
		{
			return (v.y <= 0 ? Vector2.down : Vector2.up) * Mathf.Max(-Mathf.Abs(v.y), blowScalar);
		}

		{
			var ml = v.magnitude;
			// Applies the same length rule along v and then scales each axis; a zero v normalizes
			// to zero and gives no blow.
			v = v.normalized * Mathf.Max(-ml, blowScalar);
			v.x = v.x * blowScaleX;
			v.y = v.y * blowScaleY;
			return v;
		}
	}
}
