using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An arrow drawn from one point to another, startWidth wide at its root and endWidth at its
/// head, white towards friends and red towards enemies. Free destroys every arrow made.
/// </summary>
public class PolyLine : MonoBehaviour
{
	public enum ArrowType
	{
		Friend,
		AgainstEnemy,
	}

	private static List<PolyLine> lines = new List<PolyLine>();

	[System.NonSerialized]
	public float startWidth = 16f;
	[System.NonSerialized]
	public float endWidth = 16f;

	private ArrowType arrowType;
	private Mesh mesh;
	private readonly Vector3[] vertices = new Vector3[4];
	private readonly Color[] colors = new Color[4];

	private void Awake()
	{
		lines.Add(this);
	}

	public void SetArrowType(ArrowType type)
	{
		arrowType = type;
	}

	public void UpdateArrow(Vector2 from, Vector2 to)
	{
		if (!mesh)
		{
			mesh = new Mesh();
			mesh.vertices = vertices;
			mesh.triangles = new int[] { 0, 2, 1, 1, 2, 3 };
			(GetComponent<MeshFilter>() ? GetComponent<MeshFilter>() : gameObject.AddComponent<MeshFilter>()).mesh = mesh;
		}
		Vector2 dir = to - from;
		Vector2 normal = dir.sqrMagnitude > 0f ? new Vector2(-dir.y, dir.x).normalized : Vector2.up;
		vertices[0] = from + normal * (startWidth * 0.5f);
		vertices[1] = from - normal * (startWidth * 0.5f);
		vertices[2] = to + normal * (endWidth * 0.5f);
		vertices[3] = to - normal * (endWidth * 0.5f);
		Color color = arrowType == ArrowType.Friend ? Color.white : Color.red;
		for (int i = colors.Length - 1; 0 <= i; --i)
		{
			colors[i] = color;
		}
		mesh.vertices = vertices;
		mesh.colors = colors;
		mesh.RecalculateBounds();
	}

	private void OnDestroy()
	{
		lines.Remove(this);
		if (mesh)
		{
			Destroy(mesh);
		}
	}

	/// <summary>
	/// Call at battle end.
	/// </summary>
	public static void Free()
	{
		foreach (PolyLine line in lines.ToArray())
		{
			if (line)
			{
				Destroy(line.gameObject);
			}
		}
		lines.Clear();
	}
}
