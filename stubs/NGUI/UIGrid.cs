// Stands in for NGUI's UIGrid: places its active children in cells of cellWidth by cellHeight, maxPerLine to a line
// (0: one line), along the arrangement, with the block's pivot at the grid's origin.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public bool repositionNow;

	void Start() => Reposition();

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	/// <summary>The active children, in their order.</summary>
	public List<Transform> GetChildList()
	{
		var list = new List<Transform>();
		foreach (Transform t in transform) if (t.gameObject.activeSelf) list.Add(t);
		return list;
	}

	public void AddChild(Transform t)
	{
		t.parent = transform;
		Reposition();
	}

	/// <summary>Leaves t out of the grid's layout; the others close up.</summary>
	public bool RemoveChild(Transform t)
	{
		var list = GetChildList();
		if (!list.Remove(t)) return false;
		ResetPosition(list);
		return true;
	}

	public void Reposition() => ResetPosition(GetChildList());

	void ResetPosition(List<Transform> list)
	{
		int x = 0, y = 0, maxX = 0, maxY = 0;
		foreach (var t in list)
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, z) : new Vector3(cellWidth * y, -cellHeight * x, z);
			maxX = Mathf.Max(maxX, x);
			maxY = Mathf.Max(maxY, y);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
		if (pivot == UIWidget.Pivot.TopLeft) return;
		var po = UIWidget.PivotOffset(pivot);
		float w = (arrangement == Arrangement.Horizontal ? maxX : maxY) * cellWidth;
		float h = (arrangement == Arrangement.Horizontal ? maxY : maxX) * cellHeight;
		float dx = Mathf.Lerp(0f, w, po.x), dy = Mathf.Lerp(-h, 0f, po.y);
		foreach (var t in list)
		{
			var p = t.localPosition;
			t.localPosition = new Vector3(p.x - dx, p.y - dy, p.z);
		}
	}
}
