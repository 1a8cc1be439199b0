/*
 * Drives the friend-menu scene. After common initialization it registers a single top page, runs
 * the scene fade and jumps to the start mode derived from ed.transitParam; that page fills the
 * menu list each time it turns on. Start and OnEnable share the fade-and-transit step, and
 * isStartDone keeps OnEnable from running it before the page is registered.
 */
using System;
using Language = LanguageUtil;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FriendMenuPageManager : ManagerPageBase
{
	[Serializable]
	public class DataPageFriendMenu
	{
		public InfiniteScrollFriendMenuList	list;		// リスト
	}
	
	[Serializable]
	public class PageFriendMenuTop : PageBase
	{
		public PageFriendMenuTop(ManagerPageBase mpb, Transform root) : base(mpb, root){}
		FriendMenuPageManager.DataPageFriendMenu pageFriendMenu{ get{ return fmpm.dataPageFriendMenu; } }

		public override void Start()
		{
			base.Start();
		}

		/**
		 * 終了.
		 */
		public override void End()
		{
			// 親処理
			base.End();

			pageFriendMenu.list.SetActiveScrollBar(false);
		}
		
		public override void Update()
		{
			base.Update();
			// The list is rebuilt only on the frame the page switches on, not every frame.
			if(isOnChanged)
			{
				if(isOn)
				{
					// リストの初期化
					pageFriendMenu.list.Initialize(mpb.ed.playerParamInfo.getFriendMenuDataList);
					pageFriendMenu.list.SetActiveScrollBar(true);
					mpb.ed.SetMissionPlayMode(ExternalData.MissionPlayMode.None);	// 選択したミッション情報をクリアする
				}
			}
			if(isTweensOnChanged)
			{
				if(!isTweensOn())
				{
				}
			}
		}
		
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// This page answers only to Friend_Menu_Top.
			return TransitMode.Friend_Menu_Top == transitMode;
		}

		public void Open()
		{
			// フレンド画面(トップ)に遷移する
			mpb.sm.LoadScene(SceneList.SceneFriend, TransitMode.Friend_Top);
		}

		protected override void OnChange(bool isOn)
		{
			// Pushes the new on/off state to every tween and clears prevTween along with it.
			this.isOn = isOn;
			prevTween = false;
			if(tweens != null)
				foreach(Tween t in tweens) t.isOn = this.isOn;
		}
	}

	public override void Awake()
	{
		base.Awake();
		SetParam(SceneList.SceneFriendMenu);
	}
	
	private IEnumerator Start()
	{
		while(!SceneManager.isInitializeCommon) yield return null;
		pages.AddPage(new PageFriendMenuTop(this, rootPageFriendMenuTop));
		isStartDone = true;
		cm.SceneFadeOut( () => {
			TransitPage(CheckStartTransitMode(TransitMode.Friend_Menu_Top, ed.transitParam));
			isReady = true;
		});
		yield break;
	}
	
	private void OnEnable()
	{
		// Covers the object being re-enabled after Start has finished, repeating the same fade and
		// start-mode transition.
		if(SceneManager.isInitializeCommon && isStartDone)
		{
			cm.SceneFadeOut( () => {
				TransitPage(CheckStartTransitMode(TransitMode.Friend_Menu_Top, ed.transitParam));
				isReady = true;
			});
		}
	}

	// ユニーク要素
	public Transform					rootPageFriendMenuTop;
	public DataPageFriendMenu			dataPageFriendMenu;
}
