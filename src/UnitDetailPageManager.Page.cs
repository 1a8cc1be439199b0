/*
 * Registers the four pages once common initialization finishes, then fades and transits to the
 * page CheckStartTransitMode picks from UnitDetail_Status and ed.transitParam. Start polls
 * SceneManager.isInitializeCommon once per frame. OnEnable repeats the fade-and-transit only after
 * Start has set isStartDone, so re-enabling the scene reopens it the same way. Each path clears
 * the card view flag and sets isReady inside the fade callback.
 */
using UnityEngine;
using System.Collections;

public partial class UnitDetailPageManager : ManagerPageBase
{
	public DataPageMixUXView dataPageMixUXView;
	public Transform rootPageDetailStatus;
	public Transform rootPageMixUXView;
	public Transform rootPageEvolveUXView;
	public Transform rootPageExceedLimitUXView;
	
	PageDetailStatus pageDetailStatus;
	
	public IEnumerator Start()
	{
		while(!SceneManager.isInitializeCommon)
		{
			yield return null;
		}
		// The status page is kept in pageDetailStatus so the event handlers can call SetChangeView
		// and ToNextChara on it.
		pages.AddPage(pageDetailStatus = new PageDetailStatus(this,rootPageDetailStatus));
		pages.AddPage(                  new PageMixUXView(this,rootPageMixUXView));
		pages.AddPage(                  new PageEvolveUXView(this,rootPageEvolveUXView));
		pages.AddPage(                  new PageExceedLimitUXView(this,rootPageExceedLimitUXView));
		isStartDone = true;

		cm.SceneFadeOut(()=>
		{
			TransitPage(CheckStartTransitMode(TransitMode.UnitDetail_Status,ed.transitParam));
			dataPageUnitDetail.isChangeView = false;

			isReady = true;
		});
	}

	private void OnEnable()
	{
		if( SceneManager.isInitializeCommon == true && isStartDone )
		{
			cm.SceneFadeOut(()=>
			                {
				TransitPage(CheckStartTransitMode(TransitMode.UnitDetail_Status,ed.transitParam));
				isReady = true;
				dataPageUnitDetail.isChangeView = false;
			});
		}
	}

	private void OnDisable()
	{
	}
	public override void Awake ()
	{
		base.Awake();
		
		SetParam(SceneList.SceneUnitDetail);
	}

	protected override void Update ()
	{
		base.Update();
	}
}
