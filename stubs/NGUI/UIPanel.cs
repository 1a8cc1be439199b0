// Stands in for NGUI's UIPanel (a group of widgets with its clipping region, alpha, depth and render queue), UIDrawCall
// (there are none: nothing is drawn), UIRoot and UIAnchor.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
	public enum RenderQueue { Automatic, StartAt, Explicit }
	public delegate void OnClippingMoved(UIPanel panel);

	public OnClippingMoved onClipMove;
	public RenderQueue renderQueue;
	public int startingRenderQueue = 3000;
	public int sortingOrder;
	public bool widgetsAreStatic;
	public bool generateNormals;
	[System.NonSerialized] public List<UIWidget> widgets = new List<UIWidget>();
	[System.NonSerialized] public List<UIDrawCall> drawCalls = new List<UIDrawCall>();

	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;
	[SerializeField] UIDrawCall.Clipping mClipping;
	[SerializeField] Vector4 mClipRange;
	[SerializeField] Vector2 mClipOffset;
	[SerializeField] Vector2 mClipSoftness;

	public override float alpha { get => mAlpha; set => mAlpha = Mathf.Clamp01(value); }
	public int depth { get => mDepth; set => mDepth = value; }
	public UIDrawCall.Clipping clipping { get => mClipping; set => mClipping = value; }
	public Vector2 clipSoftness { get => mClipSoftness; set => mClipSoftness = value; }

	/// <summary>The clipping rectangle: centre x, y and size z, w in the panel's space, before clipOffset.</summary>
	public Vector4 baseClipRegion { get => mClipRange; set => mClipRange = value; }
	public Vector4 clipRange { get => mClipRange; set => mClipRange = value; }

	/// <summary>Moving the clip region calls onClipMove.</summary>
	public Vector2 clipOffset
	{
		get => mClipOffset;
		set
		{
			if (mClipOffset == value) return;
			mClipOffset = value;
			onClipMove?.Invoke(this);
		}
	}

	/// <summary>The region that shows, in the panel's space: the clip region moved by clipOffset, or the screen.</summary>
	public Vector4 finalClipRegion
	{
		get
		{
			var size = GetViewSize();
			return mClipping != UIDrawCall.Clipping.None
				? new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, size.x, size.y)
				: new Vector4(mClipOffset.x, mClipOffset.y, size.x, size.y);
		}
	}

	public Vector2 GetViewSize() => mClipping != UIDrawCall.Clipping.None ? new Vector2(mClipRange.z, mClipRange.w) : new Vector2(Screen.width, Screen.height);
	public float width => GetViewSize().x;
	public float height => GetViewSize().y;

	/// <summary>Sets the clip region: centre x, y and size.</summary>
	public void SetRect(float x, float y, float width, float height) { mClipRange = new Vector4(x, y, width, height); }

	/// <summary>Nothing is drawn, so there is nothing to rebuild.</summary>
	public void Refresh() { }

	public void AddWidget(UIWidget w)
	{
		if (!widgets.Contains(w)) widgets.Add(w);
	}

	// Moves the panel and its clip region the opposite way, so that the region stays where it was and the content
	// moves through it (how scroll views scroll).
	internal void MoveRelative(Vector3 delta)
	{
		transform.localPosition += delta;
		clipOffset = new Vector2(mClipOffset.x - delta.x, mClipOffset.y - delta.y);
	}

	public static UIPanel Find(Transform trans) => Find(trans, false, -1);

	/// <summary>The nearest panel among trans and its parents; with createIfMissing, one is added to trans's root.</summary>
	public static UIPanel Find(Transform trans, bool createIfMissing, int layer)
	{
		Transform last = null;
		for (var t = trans; t != null; t = t.parent)
		{
			var panels = t.GetComponents<UIPanel>();
			if (panels.Length > 0) return panels[0];
			last = t;
		}
		return createIfMissing && last != null ? last.gameObject.AddComponent<UIPanel>() : null;
	}
}

public class UIDrawCall
{
	public enum Clipping { None, SoftClip }
	public delegate void OnRenderCallback(Material mat);

	public Texture mainTexture;
	public int renderQueue;
	public Material dynamicMaterial;
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset;
}
