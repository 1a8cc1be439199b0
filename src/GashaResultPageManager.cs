/*
 * Sets up the gacha result scene and its single result page. Start runs as a coroutine: it waits
 * each frame until the shared scene state is initialised, enables the footer collider and
 * registers a PageGashaResult that wraps the drop view. It then fades the scene and transits to
 * the mode that CheckStartTransitMode picks, with GashaResult_Result as the default. OnEnable
 * repeats that fade and transit when the object is re-enabled, but only after Start has finished.
 * The page hides the tap label and sets the drop view's exit callback to end the gacha event and
 * then close the view.
 */
using System;
using System.Collections;
using UnityEngine;

public class GashaResultPageManager : ManagerPageBase
{
	private IEnumerator Start()
	{
		while (!SceneManager.isInitializeCommon)
		{
			yield return null;
		}
		this.cm.pageManager.dataPageCommon.FooterColliderEnable(true);
		this.pages.AddPage(new GashaResultPageManager.PageGashaResult(this, this.rootPageGashaResult, this.dropView));
		// The flag is set before the fade, so OnEnable only re-runs the transit once the page has
		// been added to pages.
		this.isStartDone = true;
		this.cm.SceneFadeOut(delegate()
		{
			// ed.transitParam can change the starting mode, and GashaResult_Result is the
			// fallback.
			base.TransitPage(base.CheckStartTransitMode(TransitMode.GashaResult_Result, this.ed.transitParam));
			this.isReady = true;
		});
		yield break;
	}

	private void OnEnable()
	{
		// Both checks are needed: on first activation Start has not run yet, and the shared state
		// may still be loading.
		if (this.isStartDone && SceneManager.isInitializeCommon)
		{
			this.cm.SceneFadeOut(delegate()
			{
				base.TransitPage(base.CheckStartTransitMode(TransitMode.GashaResult_Result, this.ed.transitParam));
				this.isReady = true;
			});
		}
	}

	public override void Awake()
	{
		base.Awake();
		// SetParam runs after base.Awake and tags this manager with the gacha result scene entry.
		this.SetParam(SceneList.SceneGachaResult);
	}

	protected override void Update()
	{
		base.Update();
	}

	public Transform rootPageGashaResult;

	public DropViewController dropView;

	public GashaResultPageManager.DataPageGashaResult dataPageGashaResult;

	[Serializable]
	public class DataPageGashaResult
	{
		public GameObject GashaTapLabel;
	}

	public class PageGashaResult : PageBase
	{
		public PageGashaResult(ManagerPageBase mpb, Transform root, DropViewController dvc) : base(mpb, root)
		{
			this.dvc = dvc;
			this.dvc.SetFirstExit(true);
			// The label comes from the manager's serialised data through _pageGashaResult, so
			// dataPageGashaResult must be assigned before the page is built.
			this.dvc.tapLabelObject = this._pageGashaResult.GashaTapLabel;
			this.dvc.tapLabelObject.SetActive(false);
			dvc.SetExitCallback(delegate()
			{
				// The event exit is requested before Close runs on the drop view.
				this.mpb.um.ExitGashaEvent();
				dvc.Close();
			});
		}

		private GashaResultPageManager.DataPageGashaResult _pageGashaResult
		{
			get
			{
				return this.grpm.dataPageGashaResult;
			}
		}

		public override void Start()
		{
			base.Start();
			SingleObject<AudioManager>.instance.BGMPlay("bgm_1_menu_home", SingleObject<ExternalData>.instance.getBgmVolume, true);
			// Initialize runs on every page Start, not only once in the constructor.
			this.dvc.Initialize();
			this.cm.pageManager.dataPageCommon.FooterColliderEnable(true);
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();
			if (this.isOnChanged && this.isOn)
			{
			}
			if (this.isTweensOnChanged && !this.isTweensOn())
			{
			}
		}

		/// <summary>
		/// The page accepts only the GashaResult_Result mode.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.GashaResult_Result;
		}

		private DropViewController dvc;
	}
}
