// Stands in for NGUI's UIWidget: colour, alpha, size, depth and pivot of a drawable rectangle, its panel, and the
// layout that its anchors give it. Nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
	public enum AspectRatioSource { Free, BasedOnHeight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth;

	public AspectRatioSource keepAspectRatio;
	public bool autoResizeBoxCollider;
	public UIDrawCall.OnRenderCallback onRender;

	UIPanel mPanel;

	public Color color { get => mColor; set => mColor = value; }
	public override float alpha { get => mColor.a; set => mColor.a = value; }
	public int depth { get => mDepth; set => mDepth = value; }
	public Pivot pivot { get => mPivot; set => mPivot = value; }
	public Vector2 pivotOffset => PivotOffset(mPivot);
	public Vector2 localSize => new Vector2(mWidth, mHeight);
	public virtual int minWidth => 2;
	public virtual int minHeight => 2;

	public int width
	{
		get => mWidth;
		set { mWidth = Mathf.Max(value, minWidth); OnResize(); }
	}

	public int height
	{
		get => mHeight;
		set { mHeight = Mathf.Max(value, minHeight); OnResize(); }
	}

	public void SetDimensions(int w, int h)
	{
		mWidth = Mathf.Max(w, minWidth);
		mHeight = Mathf.Max(h, minHeight);
		OnResize();
	}

	protected virtual void OnResize() { }

	public virtual Texture mainTexture { get; set; }
	public virtual Material material { get; set; }
	public virtual Shader shader { get; set; }

	/// <summary>Nothing is drawn, so a widget never has a draw call.</summary>
	public UIDrawCall drawCall => null;

	public bool isVisible => isActiveAndEnabled && mColor.a > 0.001f;

	/// <summary>The panel that holds the widget: the nearest UIPanel among its parents unless one was set.</summary>
	public UIPanel panel
	{
		get => mPanel != null ? mPanel : (mPanel = UIPanel.Find(transform));
		set => mPanel = value;
	}

	void OnEnable()
	{
		if (panel != null) panel.AddWidget(this);
	}

	void OnDisable() => RemoveFromPanel();

	public void RemoveFromPanel()
	{
		if (mPanel != null) mPanel.widgets.Remove(this);
		mPanel = null;
	}

	public void CheckLayer()
	{
		if (mPanel != null && mPanel.gameObject.layer != gameObject.layer) gameObject.layer = mPanel.gameObject.layer;
	}

	/// <summary>Puts the widget on whole pixels.</summary>
	public virtual void MakePixelPerfect()
	{
		var p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
	}

	// The corners in the widget's own space: (left, bottom) and (right, top).
	internal void GetCorners(out Vector2 min, out Vector2 max)
	{
		var po = pivotOffset;
		min = new Vector2(-po.x * mWidth, -po.y * mHeight);
		max = new Vector2(min.x + mWidth, min.y + mHeight);
	}

	internal static Vector2 PivotOffset(Pivot p)
	{
		int i = (int)p;
		return new Vector2(i % 3 * 0.5f, 1f - i / 3 * 0.5f);
	}

	// Each edge is placed at relative (0 = left or bottom, 1 = right or top) of its target's rectangle plus absolute
	// pixels, in the space of the widget's parent; the size and position follow from the four edges.
	protected override void OnAnchor()
	{
		GetCorners(out var min, out var max);
		var pos = transform.localPosition;
		float l = Edge(leftAnchor, true, pos.x + min.x), r = Edge(rightAnchor, true, pos.x + max.x);
		float b = Edge(bottomAnchor, false, pos.y + min.y), t = Edge(topAnchor, false, pos.y + max.y);
		mWidth = Mathf.Max(Mathf.RoundToInt(r - l), minWidth);
		mHeight = Mathf.Max(Mathf.RoundToInt(t - b), minHeight);
		var po = pivotOffset;
		transform.localPosition = new Vector3(l + po.x * (r - l), b + po.y * (t - b), pos.z);
		OnResize();
	}

	float Edge(AnchorPoint a, bool horizontal, float current)
	{
		if (a.target == null) return current;
		Vector2 min = Vector2.zero, max = Vector2.zero;
		var w = a.target.GetComponents<UIWidget>();
		if (w.Length > 0) w[0].GetCorners(out min, out max);
		var lo = NGUIMath.ToSpace(a.target, min, transform.parent);
		var hi = NGUIMath.ToSpace(a.target, max, transform.parent);
		return horizontal ? Mathf.Lerp(lo.x, hi.x, a.relative) + a.absolute : Mathf.Lerp(lo.y, hi.y, a.relative) + a.absolute;
	}
}
