// Stands in for NGUI's scrolling: UIScrollView (moves its panel by drags and to the content's edges), UIDragScrollView
// (hands presses and drags of an item to its scroll view), SpringPanel (eases the panel to a target position),
// UICenterOnChild (springs the nearest or a given child to the view's centre and reports it) and UIWrapContent (lays
// the children in a row that wraps around as the panel moves).
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical }
	public delegate void OnDragNotification();

	public Movement movement;
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
	public Vector3 currentMomentum;
	public OnDragNotification onDragStarted;

	UICenterOnChild mCenterOnChild;
	bool mPressed;
	Vector3 mDragStart;

	public UIPanel panel => GetComponent<UIPanel>();
	public bool isDragging { get; private set; }

	/// <summary>The UICenterOnChild that recentres the view when a drag ends.</summary>
	public UICenterOnChild centerOnChild
	{
		get => mCenterOnChild != null ? mCenterOnChild : (mCenterOnChild = GetComponentInChildren<UICenterOnChild>());
		set => mCenterOnChild = value;
	}

	/// <summary>True when the content is higher than the view.</summary>
	public bool shouldMoveVertically => NGUIMath.ContentBounds(transform, out var min, out var max) && max.y - min.y > panel.finalClipRegion.w;

	/// <summary>The content bounds are measured each time they are needed, so there is nothing to invalidate.</summary>
	public void InvalidateBounds() { }

	/// <summary>Puts the content's contentPivot corner at the same corner of the view.</summary>
	public void ResetPosition()
	{
		var po = UIWidget.PivotOffset(contentPivot);
		SetDragAmount(po.x, 1f - po.y, false);
	}

	/// <summary>Scrolls so that the view shows the content at x (0 left edge, 1 right edge) and y (0 top, 1 bottom).</summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		var p = panel;
		if (p == null || !NGUIMath.ContentBounds(transform, out var min, out var max)) return;
		var clip = p.finalClipRegion;
		var d = Vector3.zero;
		if (movement == Movement.Horizontal) d.x = Mathf.Lerp(clip.x - clip.z * 0.5f - min.x, clip.x + clip.z * 0.5f - max.x, x);
		else d.y = Mathf.Lerp(clip.y + clip.w * 0.5f - max.y, clip.y - clip.w * 0.5f - min.y, y);
		p.MoveRelative(d);
	}

	/// <summary>A touch goes down on (true) or up from (false) the view; on release it recentres.</summary>
	public void Press(bool pressed)
	{
		if (pressed)
		{
			mPressed = true;
			mDragStart = transform.localPosition;
			currentMomentum = Vector3.zero;
			var sp = GetComponent<SpringPanel>();
			if (sp != null) sp.enabled = false;
			return;
		}
		mPressed = false;
		isDragging = false;
		if (centerOnChild != null) centerOnChild.Recenter();
	}

	/// <summary>Moves the view by the current touch's total drag since the press, along the movement axis.</summary>
	public void Drag()
	{
		if (!mPressed || UICamera.currentTouch == null) return;
		if (!isDragging)
		{
			isDragging = true;
			onDragStarted?.Invoke();
		}
		var t = UICamera.currentTouch.totalDelta;
		var target = mDragStart + (movement == Movement.Horizontal ? new Vector3(t.x, 0f, 0f) : new Vector3(0f, t.y, 0f));
		panel.MoveRelative(target - transform.localPosition);
	}
}

public class UIDragScrollView : MonoBehaviour
{
	void OnPress(bool pressed) => GetComponentInParent<UIScrollView>()?.Press(pressed);
	void OnDrag(Vector2 delta) => GetComponentInParent<UIScrollView>()?.Drag();
}

[RequireComponent(typeof(UIPanel))]
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target;
	internal float strength = 10f;
	internal OnFinished onFinished;

	// Each frame the panel goes a share of the way to the target that grows with strength.
	void Update()
	{
		var panel = GetComponent<UIPanel>();
		var before = transform.localPosition;
		var after = Vector3.Lerp(before, target, 1f - (float)System.Math.Exp(-strength * Time.deltaTime));
		if ((after - target).magnitude < 0.01f)
		{
			after = target;
			enabled = false;
		}
		panel.MoveRelative(after - before);
		if (!enabled) onFinished?.Invoke();
	}

	internal static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		var sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public SpringPanel.OnFinished onFinished;

	Vector3 mTargetPos;

	/// <summary>The child last centred.</summary>
	public GameObject centeredObject { get; private set; }

	UIScrollView ScrollView => GetComponentInParent<UIScrollView>();

	void OnEnable()
	{
		if (ScrollView is UIScrollView sv) sv.centerOnChild = this;
		Recenter();
	}

	/// <summary>Centres the active child nearest to the middle of the view.</summary>
	internal void Recenter()
	{
		var sv = ScrollView;
		if (sv == null) return;
		var pt = sv.panel.transform;
		var clip = sv.panel.finalClipRegion;
		var centre = new Vector3(clip.x, clip.y, 0f);
		Transform best = null;
		float bestDistance = float.MaxValue;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeInHierarchy) continue;
			float d = (NGUIMath.ToSpace(child, Vector3.zero, pt) - centre).sqrMagnitude;
			if (d < bestDistance) { bestDistance = d; best = child; }
		}
		if (best != null) CenterOn(best);
	}

	/// <summary>Springs the scroll view so that target comes to the middle of the view.</summary>
	public void CenterOn(Transform target)
	{
		centeredObject = target != null ? target.gameObject : null;
		var sv = ScrollView;
		if (sv == null || target == null) return;
		var panel = sv.panel;
		var clip = panel.finalClipRegion;
		mTargetPos = NGUIMath.ToSpace(target, Vector3.zero, panel.transform);
		var offset = mTargetPos - new Vector3(clip.x, clip.y, mTargetPos.z);
		if (sv.movement == UIScrollView.Movement.Horizontal) offset.y = 0f; else offset.x = 0f;
		offset.z = 0f;
		SpringPanel.Begin(panel.gameObject, panel.transform.localPosition - offset, 8f).onFinished = onFinished;
	}

	/// <summary>Where the centred child is in the panel's space (the view's centre once the spring has ended).</summary>
	public Vector3 GetTargetPos() => mTargetPos;

	/// <summary>Moves the view at once so that its centre is index items of itemSize from the first (right or down).</summary>
	public void SetStartScrollPosition(int index, float itemSize)
	{
		var sv = ScrollView;
		if (sv == null) return;
		var panel = sv.panel;
		var clip = panel.finalClipRegion;
		var centre = sv.movement == UIScrollView.Movement.Horizontal ? new Vector3(index * itemSize, clip.y, 0f) : new Vector3(clip.x, -index * itemSize, 0f);
		panel.MoveRelative(new Vector3(clip.x - centre.x, clip.y - centre.y, 0f));
		mTargetPos = centre;
	}
}

public class UIWrapContent : MonoBehaviour
{
	public int itemSize = 100;
	public int minIndex;
	public int maxIndex;

	readonly List<Transform> mChildren = new List<Transform>();

	bool Horizontal => !(GetComponentInParent<UIScrollView>() is UIScrollView sv) || sv.movement == UIScrollView.Movement.Horizontal;

	void Start()
	{
		SortBasedOnScrollMovement();
		WrapContent();
		if (UIPanel.Find(transform) is UIPanel p) p.onClipMove = panel => { if (enabled) WrapContent(); };
	}

	/// <summary>Orders the children by their place along the scroll axis and sets them itemSize apart.</summary>
	public void SortBasedOnScrollMovement()
	{
		bool h = Horizontal;
		mChildren.Clear();
		foreach (Transform t in transform) if (t.gameObject.activeInHierarchy) mChildren.Add(t);
		mChildren.Sort((a, b) => h ? a.localPosition.x.CompareTo(b.localPosition.x) : b.localPosition.y.CompareTo(a.localPosition.y));
		for (int i = 0; i < mChildren.Count; i++)
			mChildren[i].localPosition = h ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
	}

	/// <summary>Moves each child that is over half the row's length from the view's centre to the other end of the row.</summary>
	public void WrapContent()
	{
		var panel = UIPanel.Find(transform);
		if (panel == null || mChildren.Count == 0) return;
		bool h = Horizontal;
		float extent = itemSize * mChildren.Count * 0.5f;
		var clip = panel.finalClipRegion;
		var centre = transform.InverseTransformPoint(NGUIMath.ToSpace(panel.transform, new Vector3(clip.x, clip.y, 0f), null));
		foreach (var t in mChildren)
		{
			var pos = t.localPosition;
			float distance = h ? pos.x - centre.x : pos.y - centre.y;
			if (Mathf.Abs(distance) <= extent) continue;
			float shift = distance < 0f ? extent * 2f : -extent * 2f;
			if (h) pos.x += shift; else pos.y += shift;
			int realIndex = Mathf.RoundToInt(h ? pos.x / itemSize : -pos.y / itemSize);
			if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex)) t.localPosition = pos;
		}
	}
}
