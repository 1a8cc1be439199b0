/*
 * Scene manager for the skill viewer. It waits for common scene setup, registers its single top
 * page, then runs the scene fade and moves to the start page chosen from the transit parameters.
 * Re-enabling the object after that first start repeats the fade and transition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillViewerPageManager : ManagerPageBase
{
	[Serializable]
	class PageTop : PageBase
	{
		public PageTop(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public override void Start()
		{
			base.Start();
		}
		public override void End()
		{
			// Leaving the page clears the unit data held on ExternalData.
			mpb.ed.skillViewerUnitData = null;
		}
		public override void Update()
		{
			base.Update();

			if (isOnChanged && isOn) { }
		}
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// The page answers to both skill view modes, so either start mode lands on it.
			return transitMode == TransitMode.SkillViewer_PageSkillView || TransitMode.SkillViewer_PageSSkillView == transitMode;
		}
	}

	public Transform rootPageTop;

	IEnumerator Start()
	{
		while (SceneManager.isInitializeCommon == false) { yield return null; }

		pages.AddPage(new PageTop(this, rootPageTop));
		isStartDone = true;

		cm.SceneFadeOut(() =>
		{
			TransitPage(CheckStartTransitMode(TransitMode.SkillViewer_PageSkillView, ed.transitParam));
			isReady = true;
		});
	}

	void OnEnable()
	{
		// isStartDone stops the first enable, which comes before the Start coroutine has added
		// pages, from transiting early.
		if (isStartDone && SceneManager.isInitializeCommon == true)
		{
			cm.SceneFadeOut(() =>
			{
				TransitPage(CheckStartTransitMode(TransitMode.SkillViewer_PageSkillView, ed.transitParam));
				isReady = true;
			});
		}
	}

	public override void Awake()
	{
		base.Awake();

		SetParam(SceneList.SceneSkillViewer);
	}

	protected override void Update()
	{
		base.Update();
	}

	public bool IsUseSkillViewer()
	{
		return ed.skillViewerMode == TransitMode.SkillViewer_PageSkillView;
	}
}
