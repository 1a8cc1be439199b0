/// <summary>
/// Runs a test scene for page-opening transitions. Start waits until
/// SceneManager.isInitializeCommon is set, then registers seven pages, each tied to a root
/// Transform. Each page returns true from isOnTransitMode for exactly one TransitMode. After the
/// pages are registered, the scene fades and opens the page chosen by CheckStartTransitMode;
/// isReady is set only inside that fade callback. The button handlers pass their mode to
/// sm.TransitTo, and PagebackButton returns to the main mode.
/// </summary>
public class PageViewTestPageManager : ManagerPageBase
{
	/// <summary>
	/// Each root is passed to exactly one page in Start. The scale-alpha root goes to the class
	/// named PageCenterScaleOpenAlphaWindow.
	/// </summary>
	public UnityEngine.Transform rootPageViewTestMain;
	public UnityEngine.Transform rootPageUpSlideInOpenWindow;
	public UnityEngine.Transform rootPageRightSlideOpenWindow;
	public UnityEngine.Transform rootPageCenterScaleOpenWindow;
	public UnityEngine.Transform rootPageUpSlideAlphaInOpenWindow;
	public UnityEngine.Transform rootPageRightSlideAlphaOpenWindow;
	public UnityEngine.Transform rootPageCenterScaleAlphaOpenWindow;
	public override void Awake()
	{
		base.Awake();
	}
	private System.Collections.IEnumerator Start()
	{
		// Polls once per frame until common initialization has finished.
		while (!SceneManager.isInitializeCommon)
		{
			yield return null;
		}

		// Adds the pages in a fixed order: main first, then the three plain variants and the three
		// alpha variants.
		pages.AddPage(new PageViewTestMain(this, rootPageViewTestMain));
		pages.AddPage(new PageUpSlideInOpenWindow(this, rootPageUpSlideInOpenWindow));
		pages.AddPage(new PageRightSlideOpenWindow(this, rootPageRightSlideOpenWindow));
		pages.AddPage(new PageCenterScaleOpenWindow(this, rootPageCenterScaleOpenWindow));
		pages.AddPage(new PageUpSlideAlphaInOpenWindow(this, rootPageUpSlideAlphaInOpenWindow));
		pages.AddPage(new PageRightSlideAlphaOpenWindow(this, rootPageRightSlideAlphaOpenWindow));
		pages.AddPage(new PageCenterScaleOpenAlphaWindow(this, rootPageCenterScaleAlphaOpenWindow));
		// Set before the fade starts, so a later OnEnable knows the pages exist.
		isStartDone = true;

		// isReady is set only after the fade finishes and the page has been chosen, so it stays
		// false during the fade.
		cm.SceneFadeOut(() => {
			// Passes PageViewTest_Main together with ed.transitParam; the mode returned is the one
			// opened.
			TransitPage(CheckStartTransitMode(TransitMode.PageViewTest_Main, ed.transitParam));
			isReady = true;
		});

		yield break;
	}

	/// <summary>
	/// Re-enabling the object after the first start repeats the fade and page choice; before Start has
	/// registered the pages this does nothing and Start handles it instead.
	/// </summary>
	void OnEnable()
	{
		if(isStartDone && SceneManager.isInitializeCommon)
		{
			// Each re-enable sets isReady again; nothing in this file clears it.
			cm.SceneFadeOut(() => {
				TransitPage(CheckStartTransitMode(TransitMode.PageViewTest_Main, ed.transitParam));
				isReady = true;
			});
		}
	}

	/// <summary>
	/// Each open handler asks for one mode. The page whose isOnTransitMode matches that mode is the
	/// one tied to it.
	/// </summary>
	public void OnClickUpSlideInOpenWindow()
	{
		sm.TransitTo(TransitMode.PageViewTest_UpIn);
	}
	
	public void OnClickRightSlideInOpenWindow()
	{
		sm.TransitTo(TransitMode.PageViewTest_RightIn);
	}

	public void OnClickCenterScaleInOpenWindow()
	{
		sm.TransitTo(TransitMode.PageViewTest_ScaleIn);
	}

    public void OnClickUpSlideAlphaInOpenWindow()
    {
        sm.TransitTo(TransitMode.PageViewTest_UpAlphaIn);
    }

    public void OnClickRightSlideAlphaInOpenWindow()
    {
        sm.TransitTo(TransitMode.PageViewTest_RightAlphaIn);
    }
    public void OnClickCenterScaleAlphaInOpenWindow()
    {
        sm.TransitTo(TransitMode.PageViewTest_ScaleAlphaIn);
    }

    /// <summary>
    /// Goes back to the mode matched by PageViewTestMain.
    /// </summary>
    public void PagebackButton()
    {
        sm.TransitTo(TransitMode.PageViewTest_Main);
    }

	/// <summary>
	/// The page classes below only forward Start and Update to PageBase. They differ only in the
	/// single mode that isOnTransitMode accepts.
	/// </summary>
	private class PageCenterScaleOpenAlphaWindow : PageBase
	{
		public PageCenterScaleOpenAlphaWindow(ManagerPageBase mpb, UnityEngine.Transform root) : base(mpb, root) { }
		public override void Start()
		{
			base.Start();
		}
		public override void Update()
		{
			base.Update();
		}
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// Matches only PageViewTest_ScaleAlphaIn.
			return TransitMode.PageViewTest_ScaleAlphaIn == transitMode;
		}
	}

	private class PageCenterScaleOpenWindow : PageBase
	{
		public PageCenterScaleOpenWindow(ManagerPageBase mpb, UnityEngine.Transform root) : base(mpb, root) { }
		public override void Start()
		{
			base.Start();
		}
		public override void Update()
		{
			base.Update();
		}
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.PageViewTest_ScaleIn == transitMode;
		}
	}

	private class PageRightSlideAlphaOpenWindow : PageBase
	{
		public PageRightSlideAlphaOpenWindow(ManagerPageBase mpb, UnityEngine.Transform root) : base(mpb, root) { }
		public override void Start()
		{
			base.Start();
		}
		public override void Update()
		{
			base.Update();
		}
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.PageViewTest_RightAlphaIn == transitMode;
		}
	}

	private class PageRightSlideOpenWindow : PageBase
	{
		public PageRightSlideOpenWindow(ManagerPageBase mpb, UnityEngine.Transform root) : base(mpb, root) { }
		public override void Start()
		{
			base.Start();
		}
		public override void Update()
		{
			base.Update();
		}
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.PageViewTest_RightIn == transitMode;
		}
	}

	private class PageUpSlideAlphaInOpenWindow : PageBase
	{
		public PageUpSlideAlphaInOpenWindow(ManagerPageBase mpb, UnityEngine.Transform root) : base(mpb, root) { }
		public override void Start()
		{
			base.Start();
		}
		public override void Update()
		{
			base.Update();
		}
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.PageViewTest_UpAlphaIn == transitMode;
		}
	}

	private class PageUpSlideInOpenWindow : PageBase
	{
		public PageUpSlideInOpenWindow(ManagerPageBase mpb, UnityEngine.Transform root) : base(mpb, root) { }
		public override void Start()
		{
			base.Start();
		}
		public override void Update()
		{
			base.Update();
		}
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.PageViewTest_UpIn == transitMode;
		}
	}

	/// <summary>
	/// The page registered first and the one matched by the start mode passed in Start.
	/// </summary>
	private class PageViewTestMain : PageBase
	{
		public PageViewTestMain(ManagerPageBase mpb, UnityEngine.Transform root) : base(mpb, root) { }
		public override void Start()
		{
			base.Start();
		}
		public override void Update()
		{
			base.Update();
		}
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.PageViewTest_Main == transitMode;
		}
	}
}
