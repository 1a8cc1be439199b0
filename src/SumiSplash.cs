using UnityEngine;

/// <summary>
/// One ink splash of a sumi line: atlas tile type, colour, and where it lies, length units from
/// position in the direction degree, with the given radius.
/// </summary>
public class SumiSplash
{
	public int type;
	public Color color;
	public Vector2 position;
	public float degree;
	public float length;
	public float radius;

	public SumiSplash(int type, Color color, Vector2 position, float degree, float length, float radius)
	{
		this.type = type;
		this.color = color;
		this.position = position;
		this.degree = degree;
		this.length = length;
		this.radius = radius;
	}
}
