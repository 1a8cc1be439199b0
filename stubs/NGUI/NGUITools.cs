// Stands in for NGUI's NGUITools (adding children and widgets, destroying, active state) and NGUIMath (index and
// texture-coordinate helpers, and the space conversions the scroll views use).
using System.Linq;
using UnityEngine;

public static class NGUITools
{
	/// <summary>A copy of prefab under parent, at the parent's origin, on the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		var go = Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			var t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>A new child of go holding a T, drawn above the widgets already under go.</summary>
	public static T AddWidget<T>(GameObject go) where T : UIWidget
	{
		int depth = go.GetComponentsInChildren<UIWidget>(true).Select(w => w.depth + 1).DefaultIfEmpty(0).Max();
		var child = new GameObject(typeof(T).Name) { layer = go.layer };
		child.transform.parent = go.transform;
		child.transform.localPosition = Vector3.zero;
		child.transform.localRotation = Quaternion.identity;
		child.transform.localScale = Vector3.one;
		var widget = child.AddComponent<T>();
		widget.depth = depth;
		return widget;
	}

	/// <summary>Takes the children off t at once and destroys them.</summary>
	public static void DestroyChildren(Transform t)
	{
		while (t.childCount != 0)
		{
			var child = t.GetChild(0);
			child.parent = null;
			Object.Destroy(child.gameObject);
		}
	}

	public static void Destroy(Object obj)
	{
		if (obj is GameObject go) go.transform.parent = null;
		if (obj != null) Object.Destroy(obj);
	}

	public static bool GetActive(Behaviour mb) => mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
}

public static class NGUIMath
{
	/// <summary>val wrapped into 0 .. max-1.</summary>
	public static int RepeatIndex(int val, int max)
	{
		if (max < 1) return 0;
		while (val < 0) val += max;
		while (val >= max) val -= max;
		return val;
	}

	/// <summary>A rectangle in pixels as a fraction of a texture of width by height.</summary>
	public static Rect ConvertToTexCoords(Rect rect, int width, int height)
	{
		if (width == 0f || height == 0f) return rect;
		return new Rect(rect.xMin / width, 1f - rect.yMax / height, rect.width / width, rect.height / height);
	}

	// A point in the space of `from` carried through world space into the space of `to` (world space for null).
	internal static Vector3 ToSpace(Transform from, Vector3 p, Transform to)
	{
		for (var t = from; t != null; t = t.parent)
		{
			var s = t.localScale;
			p = t.localPosition + t.localRotation * new Vector3(s.x * p.x, s.y * p.y, s.z * p.z);
		}
		return to != null ? to.InverseTransformPoint(p) : p;
	}

	// The rectangle that the active widgets under root cover, in root's space; false if there are none.
	internal static bool ContentBounds(Transform root, out Vector2 min, out Vector2 max)
	{
		min = new Vector2(float.MaxValue, float.MaxValue);
		max = new Vector2(float.MinValue, float.MinValue);
		bool any = false;
		foreach (var w in root.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			w.GetCorners(out var a, out var b);
			foreach (var c in new[] { a, b, new Vector2(a.x, b.y), new Vector2(b.x, a.y) })
			{
				var p = ToSpace(w.transform, c, root);
				min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
				max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
			}
			any = true;
		}
		return any;
	}
}
