// Stands in for NGUI's UIRect: the base of widgets and panels, with the cached transform, alpha and the four anchors.
using System;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	[Serializable]
	public class AnchorPoint
	{
		public float relative;
		public int absolute;

		// A property, so that an anchor holds only the target that code gives it (the engine fills empty serialized
		// fields of scene objects with blank placeholders).
		public Transform target { get; set; }

		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }

		public void Set(float relative, float absolute)
		{
			this.relative = relative;
			this.absolute = Mathf.FloorToInt(absolute + 0.5f);
		}
	}

	public enum AnchorUpdate { OnEnable, OnUpdate }

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);
	public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

	protected bool mStarted;

	public Transform cachedTransform => transform;
	public GameObject cachedGameObject => gameObject;

	public abstract float alpha { get; set; }

	/// <summary>Nothing is drawn, so there is no geometry to rebuild.</summary>
	public virtual void Invalidate(bool includeChildren) { }

	/// <summary>Nothing is kept from the parent: a widget keeps the panel it was given or first found (see UIWidget.panel).</summary>
	public void ParentHasChanged() { }

	/// <summary>Anchor targets are read when UpdateAnchors runs, so nothing is cached to reset.</summary>
	public void ResetAnchors() { }

	public void UpdateAnchors()
	{
		if (leftAnchor.target != null || rightAnchor.target != null || bottomAnchor.target != null || topAnchor.target != null) OnAnchor();
	}

	protected virtual void OnAnchor() { }

	public void SetAnchor(Transform t)
	{
		leftAnchor.target = rightAnchor.target = bottomAnchor.target = topAnchor.target = t;
		UpdateAnchors();
	}

	protected virtual void OnStart() { }

	protected void Start()
	{
		mStarted = true;
		OnStart();
	}

	public void Update()
	{
		if (updateAnchors == AnchorUpdate.OnUpdate) UpdateAnchors();
	}
}
