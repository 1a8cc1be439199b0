/*
 * Drives an NGUI UIPanel whose visibility follows a Tween and builds ScrollView objects sized from
 * the panel's clip region. Awake caches the panel's clip range and local position as a baseline,
 * and the offset, clip and reset methods all work from that baseline. UpdateEnable shows or hides
 * the panel whenever the tween's alive state differs from the current state. It does this either
 * by toggling the GameObject or, with onlyHide, by disabling the panel and its widgets. While the
 * tween runs, widgetsAreStatic is cleared, and OnTweenOut sets it back once a hide finishes.
 */
using UnityEngine;

public class ScrollPanel : MonoBehaviour
{
	public UIPanel panel;
	public Tween tween;
	public Transform scrollRoot;
	public Transform objectRoot;
	public bool atOnceSort;
	public bool onlyHide;
	public BetterList<UIWidget> widgetsList = new BetterList<UIWidget>();

    /// <summary>
    /// In onlyHide mode visibility is the panel's enabled flag, otherwise it is the GameObject's
    /// active flag; SetEnable compares this with tween.isAlive.
    /// </summary>
    private bool IsEnable
    {
        get
        {
            if (onlyHide) return panel.enabled;
            return gameObject.activeSelf;
        }
    }
    private bool IsOn { get; set; }
    private bool IsInit { get; set; }

    private Vector4 clipRange;
    private Vector3 panelPosition;

	private void Awake()
	{
		this.objectRoot.gameObject.SetActive(true);

		this.clipRange		= this.panel.clipRange;
		this.panelPosition	= this.panel.transform.localPosition;
	}

	private void SetEnable(Tween tween)
	{
		bool isAlive	= tween.isAlive;
		bool isActive	= tween.IsActive;

        // Runs once per direction change, and each handler unsubscribes itself when called.
        if (isActive && IsOn != tween.isOn)
        {
            IsOn = tween.isOn;

            if (tween.isOn)
            {
                panel.widgetsAreStatic          = false;
                tween.callWhenTweenIn += OnTweenIn;
            }
            else
            {
                panel.widgetsAreStatic          = false;
                tween.callWhenTweenOut += OnTweenOut;
            }
		}
        
        if (IsEnable != isAlive)
        {
			if(this.onlyHide)
			{
				// The widget list is filled once, after Refresh, and then reused on every later
				// hide or show.
				if(!this.IsInit)
				{
					this.IsInit	= true;

					// 最初に参照情報をもたせておく
					this.panel.Refresh();
					foreach(UIWidget widget in this.panel.widgets) this.widgetsList.Add(widget);
				}

				this.panel.enabled	= isAlive;
				this.panel.alpha	= isAlive? 1 : 0;
				
				foreach(UIWidget widget in this.widgetsList) widget.enabled = isAlive;
			}
			else gameObject.SetActive(isAlive);
		}
	}

	private void OnTweenIn()
	{
		tween.callWhenTweenIn -= OnTweenIn;
	}

	private void OnTweenOut()
	{
		panel.widgetsAreStatic					= true;
		tween.callWhenTweenOut -= OnTweenOut;
	}

	public void UpdateEnable()
	{
		this.SetEnable(this.tween);
	}

	public void SetOffset(Vector2 offset)
	{
		// The offset is added to the cached clip range each time, so successive calls replace each
		// other rather than add up.
		this.panel.clipRange	= new Vector4(this.clipRange.x + offset.x, this.clipRange.y + offset.y, this.clipRange.z, this.clipRange.w);
	}

	public void SetClipRange(ScrollView scrollView)
	{
		// The clip centre is the view's midpoint minus both the cached and the current panel y,
		// and the clip height becomes the view height.
		this.panel.clipRange	= new Vector4(this.clipRange.x, scrollView.viewTop - scrollView.viewHeight * 0.5f - this.panelPosition.y - this.panel.transform.localPosition.y, this.clipRange.z, scrollView.viewHeight);
	}

	public void ResetClipRange()
	{
		this.panel.clipRange	= this.clipRange;
		this.panel.transform.localPosition	= this.panelPosition;
	}

	public ScrollView CreateScrollView()
	{
		// The y value is the clip region's top edge, the centre plus half the height, shifted by
		// scrollRoot: clip y -100, w 400 and scrollRoot 0 give 100.
		float	posY		= this.clipRange.y + this.clipRange.w * 0.5f + this.scrollRoot.localPosition.y;
		return new ScrollView(this.panel.transform, posY, this.clipRange.w, 0, 0, 0);
	}

	public ScrollView CreateScrollView(int deltaViewTop, int deltaViewHeight)
	{
		float	posY		= this.clipRange.y + this.clipRange.w * 0.5f + this.scrollRoot.localPosition.y;
		return new ScrollView(this.panel.transform, posY + deltaViewTop, this.clipRange.w + deltaViewHeight, 0, 0, 0);
	}

	public ScrollView CreateScrollView(int scrollHeight)
	{
		float	posY		= this.clipRange.y + this.clipRange.w * 0.5f + this.scrollRoot.localPosition.y;
		float	viewHeight	= this.clipRange.w;
		// The scroll extent is the content height beyond the view; ScrollView clamps a negative
		// result to 0.
		return new ScrollView(this.panel.transform, posY, viewHeight, scrollHeight - viewHeight, 0, 0);
	}
}
