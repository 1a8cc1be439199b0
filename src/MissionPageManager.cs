/*
 * Runs the mission-select scene. The manager builds one page object for each screen: story, side
 * story, event and trial stage lists, mission lists, play-mode select, stamina recovery and the
 * tokkou button. It registers them in the inherited page collection and switches between them by
 * transit mode. Each nested page reports through isOnTransitMode the transit modes it belongs to,
 * and its Start fills its screen from ExternalData through the inspector-set DataPage holders. The
 * pages share selectedCategory, viewMode and the cached rewardJewelInfo on the manager, and some
 * pages call each other's buttons and banners. Start must finish adding pages before any
 * transition runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ミッション選択ページの管理
/// </summary>
public class MissionPageManager : ManagerPageBase
{
	#region -Enum
	#endregion Enum

	#region -Public Property
	#endregion Public Property

	#region -Public Member variable
	/// <summary>
	/// Inspector-set scene roots. Start passes each one to the constructor of one page as that
	/// page's root transform.
	/// </summary>
	public Transform rootPageStoryTop;
	public Transform rootPageStoryStageNormal;
	public Transform rootPageStoryStageHard;
	public Transform rootPageStoryMissionNormal;
	public Transform rootPageStoryMissionHard;
	public Transform rootPageEventTop;
	public Transform rootPageEventStage;
	public Transform rootPageEventMission;
	public Transform rootPageEventTopTrial;
	public Transform rootPageEventStageTrial;
	public Transform rootPageEventMissionTrial;
	public Transform rootPageMissionPlayMode;
	public Transform rootPageMissionStaminaRecovery;
	public Transform rootPageMissionStaminaRecoveryJewelError;
	public Transform rootPageEventStageReload;
	public Transform rootPageSideStoryTop;
	public Transform rootPageStorySideStageNormal;
	public Transform rootPageStorySideStageHard;
	public Transform rootPageSideStoryMissionNormal;
	public Transform rootPageSideStoryMissionHard;
	public Transform rootPageTokkouButton;

	/// <summary>
	/// Pages kept in fields because other code here calls them directly: Open, ModeChange,
	/// Initialize, SetMissionModeButton, PageReload and the banner accessors. Pages that nothing
	/// calls directly are created in Start without a field and live only in the page collection.
	/// </summary>
	PageStoryTop			pageStoryTop;
	PageStoryStageNormal	pageStoryStageNormal;
	PageSideStoryTop 		pageSideStoryTop;
	PageSideStoryStageNormal pageSideStoryStageNormal;
	PageSideStoryStageHard	pageSideStoryStageHard;
	PageSideStoryMissionNormal pageSideStoryMissionNormal;
	PageSideStoryMissionHard pageSideStoryMissionHard;
	PageStoryMissionNormal	pageStoryMissionNormal;
	PageStoryMissionHard	pageStoryMissionHard;
	PageEventStage 			pageEventStage;
	PageEventStageReload	pageEventStageReload;
	PageEventMission 		pageEventMission;
	PageEventStageTrial 	pageEventStageTrial;
	PageEventMissionTrial 	pageEventMissionTrial;
	PageTokkouButton		pageTokkouButton;

	/// <summary>
	/// Display mode shared by every mission list. OnClickSubMissionModeButton advances it and
	/// pushes it into the visible list. Start, OnEnable and SetMissionList set it back to Main
	/// whenever the scene enters again or a list is rebuilt.
	/// </summary>
	public MissionListItem.MissionListViewMode	viewMode					= MissionListItem.MissionListViewMode.Main;
	public GameObject	autoScrollMask;
	private uint						stageId;
	private Net.StageOpenData			stageOpenData;
	[HideInInspector]
	public GameConfig.StageCategory		selectedCategory			= GameConfig.StageCategory.Story;
	/// <summary>
	/// Reward-jewel summary shown on the mission list. SetPageItem fetches it only while it is
	/// null, so the first mission page built after it becomes null decides the value for later
	/// pages. Nothing in this file sets it back to null.
	/// </summary>
	public ExternalData.RewardJewelInfo	rewardJewelInfo;
	/// <summary>
	/// Inspector data holders, one per page. Each page subclass returns its own holder through the
	/// overridden dataPageMission or dataPageStage property, so the shared base code reaches the
	/// right widgets without knowing which screen it serves.
	/// </summary>
	public DataPageMission				dataPageEventMission;
	public DataPageMission				dataPageEventMissionTrial;
	public DataPageStage				dataPageEventStage;
	public DataPageStage				dataPageEventStageTrial;
	public DataPageMission				dataPageSideStoryMissionHard;
	public DataPageMission				dataPageSideStoryMissionNormal;
	public DataPageStage				dataPageSideStoryStageHard;
	public DataPageStage				dataPageSideStoryStageNormal;
	public DataPageSideStoryTop			dataPageSideStoryTop;
	public DataPageMission				dataPageStoryMissionHard;
	public DataPageMission				dataPageStoryMissionNormal;
	public DataPageStage				dataPageStoryStageHard;
	public DataPageStage				dataPageStoryStageNormal;
	public DataPageStoryTop				dataPageStoryTop;
	public DataPageTokkouButton			dataPageTokkouButton;
	public DataPageMissionPlayMode		dataPageMissionPlayMode;
	#endregion  -  Public Member variable

	#region -Override Method
	/// <summary>
	/// 初期化処理
	/// </summary>
	IEnumerator Start()
	{
		// Waits one frame per check until the common scene initialization has finished, so no page
		// is built before it.
		while( !SceneManager.isInitializeCommon ){ yield return null; }
		viewMode			= MissionListItem.MissionListViewMode.Main;
		SetAutoScrollMask( false );

		// Each assignment inside AddPage both stores the page in its field and registers it, so
		// the field and the collection hold the same instance.
		pages.AddPage( pageStoryTop				= new PageStoryTop( this, rootPageStoryTop ) );
		pages.AddPage( pageStoryStageNormal		= new PageStoryStageNormal( this, rootPageStoryStageNormal ) );
		pages.AddPage( pageStoryMissionNormal	= new PageStoryMissionNormal( this, rootPageStoryMissionNormal ) );
		pages.AddPage( pageSideStoryTop			= new PageSideStoryTop( this, rootPageSideStoryTop ) );
		
		pages.AddPage( pageSideStoryStageNormal	= new PageSideStoryStageNormal( this, rootPageStorySideStageNormal ) );
		pages.AddPage( pageSideStoryStageHard	= new PageSideStoryStageHard( this, rootPageStorySideStageHard ) );

		pages.AddPage( pageSideStoryMissionNormal	= new PageSideStoryMissionNormal( this, rootPageSideStoryMissionNormal ) );
		pages.AddPage( pageSideStoryMissionHard		= new PageSideStoryMissionHard( this, rootPageSideStoryMissionHard ) );


		pages.AddPage( new PageStoryStageHard( this, rootPageStoryStageHard ) );
		pages.AddPage( pageStoryMissionHard		= new PageStoryMissionHard( this, rootPageStoryMissionHard ) );
		pages.AddPage( new PageEventTop( this, rootPageEventTop ) );
		pages.AddPage( pageEventStage			= new PageEventStage( this, rootPageEventStage ) );
		pages.AddPage( pageEventMission			= new PageEventMission( this, rootPageEventMission ) );
		pages.AddPage( new PageEventTopTrial( this, rootPageEventTopTrial ) );
		pages.AddPage( pageEventStageTrial		= new PageEventStageTrial( this, rootPageEventStageTrial ) );
		pages.AddPage( pageEventMissionTrial	= new PageEventMissionTrial( this, rootPageEventMissionTrial ) );
		pages.AddPage( new PageMissionPlayMode( this, rootPageMissionPlayMode ) );
		pages.AddPage( new PageMissionStaminaRecovery( this, rootPageMissionStaminaRecovery ) );
		pages.AddPage( new PageMissionStaminaRecoveryJewelError( this, rootPageMissionStaminaRecoveryJewelError ) );
		pages.AddPage( pageEventStageReload		= new PageEventStageReload( this, rootPageEventStageReload ) );
		pages.AddPage( pageTokkouButton			= new PageTokkouButton( this, rootPageTokkouButton ) );
		// isStartDone is raised before the fade is requested. A later OnEnable can then tell that
		// the pages exist and run the entry transition itself.
		isStartDone	= true;

		// The first page is chosen only after the fade-out finishes. CheckStartTransitMode
		// receives Mission_Story_Top as the default together with the saved transit parameters,
		// and isReady turns true only once that transition has been requested.
		cm.SceneFadeOut(
			() =>
			{
				TransitPage( CheckStartTransitMode( TransitMode.Mission_Story_Top, ed.transitParam ) );
				isReady		= true;
			}
		);

		// The coroutine ends right after asking for the fade; the page transition happens later,
		// inside the fade callback.
		yield break;
	}

	void OnEnable()
	{

		// The first enable happens before Start has added the pages, and Start handles that case, so
		// this branch only reruns the entry transition when the object is enabled again later.
		if( SceneManager.isInitializeCommon && isStartDone )
		{
			// A re-enabled scene starts again from the Main list mode and the Story category, then
			// repeats the fade-and-transit sequence that Start uses.
			viewMode			= MissionListItem.MissionListViewMode.Main;
			selectedCategory	= GameConfig.StageCategory.Story;
			cm.SceneFadeOut(
				() =>
				{
					TransitPage( CheckStartTransitMode( TransitMode.Mission_Story_Top, ed.transitParam ) );
					isReady		= true;
				}
			); 
		}
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	public override void Awake()
	{
		// The base Awake runs first, then the manager tags itself with the mission scene, all
		// before the Start coroutine begins.
		base.Awake();
		SetParam( SceneList.SceneMission );
	}
	/// <summary>
	/// Update this instance.
	/// </summary>
	protected override void Update()
	{
		base.Update();
	}
	#endregion  -  Override Method

	#region -Public Method

	/// <summary> 指定レイヤーのUIカメラの有効切り替え </summary>
	public void SetEnableLayerUICamera( int _layer , bool _enable )
	{
		// Checks every camera on this object and its children, inactive ones included, and
		// switches only those whose GameObject is on the given layer; cameras on other layers keep
		// their state. The play mode page calls this with layer 27.
		foreach( Camera camera in GetComponentsInChildren<Camera>( true ) ){ if( camera.gameObject.layer == _layer ){ camera.enabled = _enable; } }
	}

	/// <summary>
	/// オブジェクト：story_btnのクリックイベント
	/// </summary>
	public void OnClickStoryButton()
	{
		// The click handlers below share one pattern. Each plays the select sound at the user's SE
		// volume, then calls the target page's Open, which only requests a transit; the page's own
		// Start builds its content when the transit lands.
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT , SingleObject<ExternalData>.instance.getSEVolume );
		pageStoryStageNormal.Open();
	}

	public void OnClickSideStoryButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT , SingleObject<ExternalData>.instance.getSEVolume );
		pageSideStoryStageNormal.Open();
	}
	public void OnClickSideStoryHardButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT , SingleObject<ExternalData>.instance.getSEVolume );
		pageSideStoryStageHard.Open();
	}
	/// <summary>
	/// オブジェクト：event_btnのクリックイベント
	/// </summary>
	public void OnClickEventButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT , SingleObject<ExternalData>.instance.getSEVolume );
		pageEventStage.Open();
	}
	/// <summary>
	/// 「体験」ボタンを押した時の動き(閲覧モード時のみ)
	/// </summary>
	public void OnClickTrialButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT , SingleObject<ExternalData>.instance.getSEVolume );
		pageEventStageTrial.Open();
	}

	/// <summary>
	/// 閲覧モード切り替えボタンを押した時の動き
	/// </summary>
	public void OnClickSubMissionModeButton()
	{
		// After the mode advances, only the mission page that matches the current transit mode
		// receives it. Each page is given the list type it was built with:
		// InfiniteScrollMissionList for story and side story, InfiniteScrollEventMissionList for
		// event and trial. With any other type the cast fails and ModeChange does nothing.
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT , SingleObject<ExternalData>.instance.getSEVolume );

		// Cycles Main to Sub to Reward and back to Main; a value outside these three leaves
		// viewMode unchanged.
		switch( viewMode )
		{
			case MissionListItem.MissionListViewMode.Main :		viewMode = MissionListItem.MissionListViewMode.Sub;		break;		//Main→Sub
			case MissionListItem.MissionListViewMode.Sub :		viewMode = MissionListItem.MissionListViewMode.Reward;	break;		//Sub→Reward
			case MissionListItem.MissionListViewMode.Reward :	viewMode = MissionListItem.MissionListViewMode.Main;	break;		//Reward→Main
		}
		//ページの判断
		//ストーリーステージ
		if( transitMode == TransitMode.Mission_Story_Mission_Normal )		{ pageStoryMissionNormal.ModeChange<InfiniteScrollMissionList>( viewMode ); }
		//ストーリーステージ(HARD)
		if( transitMode == TransitMode.Mission_Story_Mission_Hard )			{ pageStoryMissionHard.ModeChange<InfiniteScrollMissionList>( viewMode ); }
		//外伝ストーリー
		if( transitMode == TransitMode.Mission_Story_Mission_SideStoryNormal )	{ pageSideStoryMissionNormal.ModeChange<InfiniteScrollMissionList>( viewMode ); }
		//外伝ストーリーHARD
		if( transitMode == TransitMode.Mission_Story_Mission_SideStoryHard )	{ pageSideStoryMissionHard.ModeChange<InfiniteScrollMissionList>( viewMode ); }
		//イベントステージ
		if( transitMode == TransitMode.Mission_Event_Mission )				{ pageEventMission.ModeChange<InfiniteScrollEventMissionList>( viewMode ); }
		//トライアルステージ
		if( transitMode == TransitMode.Mission_Event_Mission_Trial )			{ pageEventMissionTrial.ModeChange<InfiniteScrollEventMissionList>( viewMode ); }
	}
	/// <summary>
	/// レベルの切り替えボタンを押した時の動き
	/// </summary>
	public void OnClickLevelChangeButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT , SingleObject<ExternalData>.instance.getSEVolume );
		// This local hides the inherited transitMode field. It starts as Transit_NONE, so for
		// Event, Trial or any other category outside the switch no transit is requested.
		TransitMode		transitMode	= TransitMode.Transit_NONE;
		// Toggles difficulty inside one story family. For example, Story becomes StoryHard and
		// opens the hard stage list, and pressing again there turns StoryHard back into Story and
		// the normal list; side story toggles the same way.
		switch( selectedCategory )
		{
			case GameConfig.StageCategory.Story:
				selectedCategory	= GameConfig.StageCategory.StoryHard;
				transitMode			= TransitMode.Mission_Story_Stage_Hard;
				break;
			case GameConfig.StageCategory.StoryHard:
				selectedCategory	= GameConfig.StageCategory.Story;
				transitMode			= TransitMode.Mission_Story_Stage_Normal;
				break;
			case GameConfig.StageCategory.SideStory:
				selectedCategory	= GameConfig.StageCategory.SideStoryHard;
				transitMode			= TransitMode.Mission_Story_Stage_SideStoryHard;
				break;
			case GameConfig.StageCategory.SideStoryHard:
				selectedCategory	= GameConfig.StageCategory.SideStory;
				transitMode			= TransitMode.Mission_Story_Stage_SideStoryNormal;
				break;
		}
		
		//次の画面を開く
		if( transitMode != TransitMode.Transit_NONE )		{ sm.TransitTo( transitMode ); }
	}
	/// <summary>
	/// オブジェクト：request_btnのクリックイベント
	/// </summary>
	public void OnClickSoloMode()
	{
		// Solo mode plays the mode-change sound and hands off straight away, with no server call,
		// unlike the two multiplayer handlers below.
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO , SingleObject<ExternalData>.instance.getSEVolume );

		um.OnClickSoloMode();
	}
	/// <summary>
	/// ミッション選択画面:マルチ救援募集ホストボタンタップ時処理
	/// </summary>
	public void OnClickMultiMode()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO , SingleObject<ExternalData>.instance.getSEVolume );

		// The host flow first reports the tap to the server. Only a response that
		// IsConflictResponseOk accepts continues to the multiplayer handler; with any other status
		// nothing more happens here.
		nm.TapMulti( NetworkManager.TapMultiScene.mission_host_start , ( res ) =>
			{
				if( NetworkManager.IsConflictResponseOk( ( StatusCode )res.status_code ) == true )
				{
					um.OnClickMultiMode();
				}
			}
		);
	}

	/// <summary>
	/// ミッション選択画面:マルチゲストボタンタップ時処理
	/// </summary>
	public void OnClickMultiGuestMode()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO , SingleObject<ExternalData>.instance.getSEVolume );
		
		// Same flow as the host button, with the guest scene tag and the guest handler.
		nm.TapMulti( NetworkManager.TapMultiScene.mission_guest_start , ( res ) =>
			{
				if( NetworkManager.IsConflictResponseOk( ( StatusCode )res.status_code ) == true )
				{
					um.OnClickMultiGuestMode();
				}
			}
		);
	}

	#region online banner event

	/// <summary>
	/// ステージのお知らせ表示処理
	/// </summary>
	public void OnClickNewsDisplayStageUI( Net.StageOpenData stageOpenData )
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT , SingleObject<ExternalData>.instance.getSEVolume );
		// The parameter hides the private field of the same name. A null argument, or a
		// mission_stage_id below 1, falls back to the open-stage data for the stage of the
		// selected mission. Every mission page's detail button passes null, so that path always
		// takes the fallback.
		if( stageOpenData == null || stageOpenData.mission_stage_id < 1 )
		{
			uint stageId	= (uint)ed.userInfo.selectMissionData.stage_id;
			stageOpenData	= ed.GetOpenStage( stageId );
		}
		um.OnClickHomeBanner( stageOpenData.news_id );
	}
	#endregion

	#region extra stage event

	/// <summary>
	/// Reloads the event stage list.
	/// </summary>
	public void ReloadEventStageList()
	{
		// Event reloads into the event stage list. Every other category, Trial included, reloads
		// into the trial stage list.
		TransitMode		reloadMode = selectedCategory == GameConfig.StageCategory.Event ? TransitMode.Mission_Event_Stage : TransitMode.Mission_Event_Stage_Trial;
		pageEventStageReload.PageReload( reloadMode );
	}
	#endregion


	/// <summary>
	/// オートスクロールマスク制御
	/// </summary>
	public void SetAutoScrollMask( bool enabled )
	{
		autoScrollMask.SetActive( false );
	}

	public bool IsAutoScroll()
	{
		return autoScrollMask.activeSelf;
	}

	/// <summary>
	/// コモンダイアログ起動
	/// </summary>
	public void CommonDialog( TransitMode transitMode )
	{
		// The OK callback plays the select sound, requests the transit to the given mode, then
		// closes the dialog through the callback it was handed.
		cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.StageNoList ,
			( closeDialogOK ) =>
			{
				am.SE_UI_play( AudioManager.SE_Type.SE_SELECT , SingleObject<ExternalData>.instance.getSEVolume );
				sm.TransitTo( transitMode );
				closeDialogOK();
			} )
		;
	}

	#endregion  -  Public Method

	#region -クラス化ページ
	//----------------------------------------------
	// class defines
	//----------------------------------------------
	#region -イベントミッション画面
	/// <summary>
	/// イベントミッション画面
	/// </summary>
	[System.Serializable]
	public class PageEventMission : PageMissionBase
	{
		/// <summary>
		/// Mission list for event stages. It inherits all list building from PageMissionBase and
		/// supplies only its data holder, its category and its transit rules.
		/// </summary>
		public PageEventMission( ManagerPageBase mpb , Transform root ) : base( mpb , root ) {}

		protected override DataPageMission dataPageMission { get { return mpm.dataPageEventMission; } }

		/// <summary>
		/// Order matters here. The category is stored first because PageTokkouButton.Initialize
		/// switches on it. The tokkou cache is dropped before the button is initialized.
		/// InitDetailButton comes last because SetPageItem creates stageInfoObject the first time
		/// it runs.
		/// </summary>
		public override void Start()
		{
			base.Start();

			//カテゴリ・ステージIDの更新
			mpm.selectedCategory = GameConfig.StageCategory.Event;

			mpb.ed.DeleteCacheExistTokkou();
			mpm.pageTokkouButton.Initialize();

			SetPageItem( GameConfig.StageCategory.Event );

			dataPageMission.stageInfoObject.InitDetailButton( () => { mpm.OnClickNewsDisplayStageUI( null ); } );
		}

		//遷移条件
		public override bool isOnTransitMode( TransitMode transitMode )
		{
			//初期画面
			if( transitMode == TransitMode.Mission_Event_Mission )
			{ return true; }

			//スタミナ回復-確認
			if( transitMode == TransitMode.Mission_StaminaRecovery && mpb.ed.stageTypeIndex == (int)GameConfig.StageCategory.Event )
			{ return true; }
			//スタミナ回復-確認いしきへら足りない
			if( transitMode == TransitMode.Mission_StaminaRecoveryJewelError && mpb.ed.stageTypeIndex == (int)GameConfig.StageCategory.Event )
			{ return true; }
			//プレイモード
			if( transitMode == TransitMode.Mission_PlayMode && mpb.ed.stageTypeIndex == (int)GameConfig.StageCategory.Event )
			{ return true; }


			// Besides its own mode, the page also counts as on for stamina recovery, the jewel
			// error and play mode, but only while ed.stageTypeIndex equals Event. So for those
			// shared modes only the mission page of the current category answers true.
			return false;
		}

		/// <summary>
		/// ページを開く
		/// </summary>
		public void Open()
		{
			// Open only requests the transit; the list is built later, in Start.
			mpb.sm.TransitTo( TransitMode.Mission_Event_Mission );
		}
	}
	#endregion

	#region -イベント閲覧ステージ画面
	/// <summary>
	/// イベント閲覧ステージ画面
	/// </summary>
	[System.Serializable]
	public class PageEventMissionTrial : PageMissionBase
	{
		/// <summary>
		/// Same flow as PageEventMission, using the Trial category and the trial data holders.
		/// </summary>
		public PageEventMissionTrial( ManagerPageBase mpb , Transform root ) : base( mpb , root ) {}

		protected override DataPageMission dataPageMission { get { return mpm.dataPageEventMissionTrial; } }

		public override void Start()
		{
			base.Start();

			//カテゴリ・ステージIDの更新
			mpm.selectedCategory = GameConfig.StageCategory.Trial;

			mpb.ed.DeleteCacheExistTokkou();
			mpm.pageTokkouButton.Initialize();

			SetPageItem( GameConfig.StageCategory.Trial );

			dataPageMission.stageInfoObject.InitDetailButton( () => { mpm.OnClickNewsDisplayStageUI( null ); } );
		}

		//遷移条件
		public override bool isOnTransitMode( TransitMode transitMode )
		{
			//初期画面
			if( transitMode == TransitMode.Mission_Event_Mission_Trial )
			{ return true; }

			//スタミナ回復-確認
			if( transitMode == TransitMode.Mission_StaminaRecovery && mpb.ed.stageTypeIndex == (int)GameConfig.StageCategory.Trial )
			{ return true; }
			//スタミナ回復-確認いしきへら足りない
			if( transitMode == TransitMode.Mission_StaminaRecoveryJewelError && mpb.ed.stageTypeIndex == (int)GameConfig.StageCategory.Trial )
			{ return true; }
			//プレイモード
			if( transitMode == TransitMode.Mission_PlayMode && mpb.ed.stageTypeIndex == (int)GameConfig.StageCategory.Trial )
			{ return true; }


			// Counts as on for the trial mission list, and for the stamina screens and play mode
			// only while the stage type is Trial.
			return false;
		}

		/// <summary>
		/// ページを開く
		/// </summary>
		public void Open()
		{
			mpb.sm.TransitTo( TransitMode.Mission_Event_Mission_Trial );
		}
	}
	#endregion

	#region -イベントステージ画面
	/// <summary>
	/// イベントステージ画面
	/// </summary>
	[System.Serializable]
	public class PageEventStage : PageStageBase
	{
		public PageEventStage( ManagerPageBase mpb , Transform root ) : base( mpb , root ) {}

		protected override DataPageStage dataPageStage { get { return mpm.dataPageEventStage; } }

		public override void Start()
		{
			base.Start();

			mpm.selectedCategory	= GameConfig.StageCategory.Event;		//カテゴリ・ステージIDの更新
			// SetStageList picks the event progress set; if that set is empty it shows a dialog
			// instead of a list.
			SetStageList( GameConfig.StageCategory.Event );
		}

		//遷移条件
		public override bool isOnTransitMode( TransitMode transitMode )
		{ return transitMode == TransitMode.Mission_Event_Stage; }

		/// <summary>
		/// ページを開く
		/// </summary>
		public void Open()
		{
			mpb.sm.TransitTo( TransitMode.Mission_Event_Stage );
		}
	}
	#endregion

	#region -イベントステージ画面リロード
	/// <summary>
	/// イベントステージ画面リロード
	/// </summary>
	[System.Serializable]
	public class PageEventStageReload : PageBase
	{
		/// <summary>
		/// Always the event stage holder, not the trial one; the reload clears this list whichever
		/// page it goes to next.
		/// </summary>
		DataPageStage pageEventStage { get { return mpm.dataPageEventStage; } }
		public PageEventStageReload( ManagerPageBase mpb , Transform root ) : base( mpb , root ) {}

		//開始処理
		public override void Start()
		{
			base.Start();
		}

		public override void Update()
		{
			// When the reload page turns on, it clears the event stage list items and at once
			// transits to the page stored by PageReload. That page's Start then rebuilds its list
			// from the cleared state.
			base.Update();

			//ページ遷移検知
			if( isOnChanged == true && isOn == true )
			{
				//表示情報を削除
				pageEventStage.list.ResetListItems();

				//設定情報を代入.
				mpb.sm.TransitTo( mpb.ed.reloadTransitNextPage );
			}
		}

		//遷移条件
		public override bool isOnTransitMode( TransitMode transitMode )
		{ return TransitMode.Mission_Event_StageReload == transitMode; }

		/// <summary>
		/// イベントステージリロードページ呼び出しメソッド
		/// </summary>
		/// <param name="_nextMode">遷移先ページTransitMode</param>
		public void PageReload( TransitMode _nextMode )
		{
			// The destination is stored in ExternalData before the transit, because the reload
			// page's Update reads it back on the frame the page turns on.
			mpb.ed.reloadTransitNextPage = _nextMode;
			mpb.sm.TransitTo( TransitMode.Mission_Event_StageReload );
		}
	}
	#endregion

	#region -イベントステージ閲覧画面
	/// <summary>
	/// イベントステージ閲覧画面
	/// </summary>
	[System.Serializable]
	public class PageEventStageTrial : PageStageBase
	{
		/// <summary>
		/// Trial counterpart of PageEventStage, using the trial progress set and the trial list
		/// holder.
		/// </summary>
		public PageEventStageTrial( ManagerPageBase mpb , Transform root ) : base( mpb , root ) {}

		protected override DataPageStage dataPageStage { get { return mpm.dataPageEventStageTrial; } }

		public override void Start()
		{
			base.Start();

			mpm.selectedCategory	= GameConfig.StageCategory.Trial;		//カテゴリ・ステージIDの更新
			SetStageList( GameConfig.StageCategory.Trial );
		}

		//遷移条件
		public override bool isOnTransitMode( TransitMode transitMode )
		{ return transitMode == TransitMode.Mission_Event_Stage_Trial; }

		/// <summary>
		/// ページを開く
		/// </summary>
		public void Open()
		{
			mpb.sm.TransitTo( TransitMode.Mission_Event_Stage_Trial );
		}
	}
	#endregion

	#region -イベントステージトップ画面
	/// <summary>
	/// イベントステージトップ画面
	/// </summary>
	[System.Serializable]
	public class PageEventTop : PageBase
	{
		/// <summary>
		/// Event top page. It has no content logic of its own; isOnTransitMode decides which modes
		/// keep it on.
		/// </summary>
		public PageEventTop( ManagerPageBase mpb , Transform root ) : base( mpb , root ) {}

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();
		}

		//遷移条件
		public override bool isOnTransitMode( TransitMode transitMode )
		{
			//閲覧ステージ
			if( transitMode == TransitMode.Mission_Event_Top_Trial )
			{ return true; }

			//イベントステージ
			if( transitMode == TransitMode.Mission_Event_Stage )
			{ return true; }

			//イベントミッション
			if( transitMode == TransitMode.Mission_Event_Mission )
			{ return true; }

			//スタミナ回復-確認
			if( transitMode == TransitMode.Mission_StaminaRecovery && mpb.ed.stageTypeIndex == (int)GameConfig.StageCategory.Event )
			{ return true; }
			//スタミナ回復-確認いしきへら足りない
			if( transitMode == TransitMode.Mission_StaminaRecoveryJewelError && mpb.ed.stageTypeIndex == (int)GameConfig.StageCategory.Event )
			{ return true; }


			// Counts as on for the trial top, the event stage and mission lists, and stamina
			// recovery or the jewel error while the stage type is Event. Play mode is not among
			// them.
			return false;
		}
	}
	#endregion

	#region -イベントステージ閲覧トップ画面
	/// <summary>
	/// イベントステージ閲覧トップ画面
	/// </summary>
	[System.Serializable]
	public class PageEventTopTrial : PageBase
	{
		public PageEventTopTrial( ManagerPageBase mpb , Transform root ) : base( mpb , root ) {}

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();
		}

		//遷移条件
		public override bool isOnTransitMode( TransitMode transitMode )
		{
			//イベントステージ
			if( transitMode == TransitMode.Mission_Event_Top )
			{ return true; }

			//イベントステージ閲覧
			if( transitMode == TransitMode.Mission_Event_Stage_Trial )
			{ return true; }

			//イベント閲覧ミッション
			if( transitMode == TransitMode.Mission_Event_Mission_Trial )
			{ return true; }

			//スタミナ回復-確認
			if( transitMode == TransitMode.Mission_StaminaRecovery && mpb.ed.stageTypeIndex == (int)GameConfig.StageCategory.Event )
			{ return true; }
			//スタミナ回復-確認いしきへら足りない
			if( transitMode == TransitMode.Mission_StaminaRecoveryJewelError && mpb.ed.stageTypeIndex == (int)GameConfig.StageCategory.Event )
			{ return true; }


			// Counts as on for the event top, the trial stage and mission lists, and the two
			// stamina screens; both stamina checks compare the stage type with Event.
			return false;
		}
	}
	#endregion
	#endregion -クラス化ページ

	#region -クラス化ページ用データ
	//==============================================
	// class data defines
	//==============================================
	#region -ミッションリストのページ用データ
	/// <summary>
	/// ミッションリストのページ用データ
	/// </summary>
	[System.Serializable]
	public class DataPageMission
	{
		/// <summary>
		/// The list that shows the missions. SetMissionList and ModeChange cast it to the requested
		/// list type and skip it when the cast fails. SetPageItem reads its max to decide whether
		/// an existing list can be kept.
		/// </summary>
		public InfiniteScrollBase scrollList;
		/// <summary>
		/// Filled at runtime by SetPageItem, as a StageListItem for story categories or a
		/// StageEventListItem for event categories. The story banner accessors cast it back with
		/// as.
		/// </summary>
		[HideInInspector]
		public StageListItemBase stageBannerItem;
		/// <summary>
		/// SetPageItem shows or hides this object with SetActive for side story HARD; it is never
		/// instantiated.
		/// </summary>
		public GameObject modeChangeButtonPrefab;
		/// <summary>
		/// Prefab for stageBannerItem. It is instantiated under stageInfoObject.bannerParent, not
		/// under the bannerParent field below.
		/// </summary>
		public GameObject bannerPrefab;
		/// <summary>
		/// Parent of the stage info object created from stageInfoPrefab.
		/// </summary>
		public Transform bannerParent;
		public GameObject stageInfoPrefab;
		/// <summary>
		/// Created once from stageInfoPrefab by SetPageItem and then reused. Pages call
		/// InitDetailButton and SetRewardJewelInfo on it.
		/// </summary>
		[HideInInspector]
		public StageInfoObject stageInfoObject;
	}
	#endregion

	#region -宝箱ボタンのページ用データ
	/// <summary>
	/// 宝箱ボタンのページ用データ
	/// </summary>
	[System.Serializable]
	public class DataPageTokkouButton
	{
		/// <summary>
		/// Button that PageTokkouButton.Initialize sets up with the current category and a banner
		/// callback.
		/// </summary>
		public TokkouButton tokkouButton;
	}
	#endregion

	#region -ミッションプレイモード選択画面用データ
	/// <summary>
	/// ミッションプレイモード選択画面用データ
	/// </summary>
	[System.Serializable]
	public class DataPageMissionPlayMode
	{
		/// <summary>
		/// SetPlayModeCaution resets this immediately and turns it on only when some play mode is
		/// not valid for the stage; the play mode page turns it off when hidden.
		/// </summary>
		public Tween			caution;
		public UILabel			cautionLabel;
		/// <summary>
		/// Instantiated under gimmickSymbolParent each time the play mode page starts, and
		/// destroyed in End.
		/// </summary>
		public GameObject		gimmickSymbolPrefab;
		public Transform		gimmickSymbolParent;
		/// <summary>
		/// Handed to the GimmickSymbolManager of each created symbol.
		/// </summary>
		public VirtualResolution virtualResolution;
	}
	#endregion

	#region -レコードリストのページ用データ
	/// <summary>
	/// レコードリストのページ用データ
	/// </summary>
	[System.Serializable]
	public class DataPageStage
	{
		/// <summary>
		/// Stage list filled by the stage pages; the event one is also cleared by the reload page.
		/// </summary>
		public InfiniteScrollStageList list;
	}
	#endregion
	#endregion

	#region -その他クラス
	//==============================================
	// ほかのクラス
	//==============================================
	#region -ミッションリストのページ
	[System.Serializable]
	public class PageMissionBase : PageBase
	{
		/// <summary>
		/// Base of the mission list pages. Subclasses return their holder from dataPageMission,
		/// which is null here, so this base cannot serve as a page on its own.
		/// </summary>
		public PageMissionBase( ManagerPageBase mpb , Transform root ) : base( mpb , root ) {}

		/// <summary>
		/// ミッションリストのページ用データ
		/// </summary>
		protected virtual DataPageMission dataPageMission { get { return null; } }

		//開始処理
		public override void Update()
		{
			base.Update();

			//ページ遷移検知
			if( isOnChanged == true && isOn == true )
			{
			}
		}

		/// <summary>
		/// リストの設定
		/// </summary>
		public void SetPageItem( GameConfig.StageCategory category )
		{
			//ActivePageにしてScrollListが設定済みないならSetStageがされないので、大丈夫
			if( ( mpb.sm.isSceneBack == true ) || ( mpb.ed.transitParam.to == (uint)TransitMode.Mission_PlayMode ) )
			{
				// Coming back into the scene, or arriving with Mission_PlayMode as the transit
				// target, keeps a list that already has rows (max above 0) instead of rebuilding
				// it. An empty list is still built.
				if( dataPageMission.scrollList.max > 0 )
				{
					return;
				}
			}

			// The stage is looked up by category and userInfo.stageId, so the user's stage
			// selection must already be stored when the page starts.
			StageData	stageData	= mpb.ed.GetStageData( category , mpm.ed.userInfo.stageId );
			//ここでnullが取れないはずだが、取れる可能性もあるのでガードする
			if( stageData == null ){ return; }

			//ステージ情報を生成
			if( dataPageMission.stageInfoObject == null )
			{
				// Created once per data holder and reused on later visits. The banner is parented
				// under it, so it must exist before the category switch.
				dataPageMission.stageInfoObject	= ResourceManager.CreateObject<StageInfoObject>( dataPageMission.stageInfoPrefab , dataPageMission.bannerParent );
			}

			// Story categories use StageListItem with InfiniteScrollMissionList, and Event and
			// Trial use StageEventListItem with InfiniteScrollEventMissionList. Any other category
			// builds no banner and no list but still updates the jewel info below.
			switch( category )
			{
				//ストーリー、ストーリーHARD
				case GameConfig.StageCategory.Story :
				case GameConfig.StageCategory.StoryHard :
				case GameConfig.StageCategory.SideStory :
				case GameConfig.StageCategory.SideStoryHard :
					//外伝HARDは、外伝ステージをクリアしていないなら表示しない
					if ( category == GameConfig.StageCategory.SideStoryHard )
					{
						//クリアできいない場合は、戻る
						if ( mpb.ed.CheckClearSideStoryStage( stageData.id ) == false )
						{
							// If side story HARD's stage is not cleared, the page hides the mode
							// button and the stage info and offers a dialog that returns to the
							// side story stage list. It stops before building a list or jewel
							// info.
							dataPageMission.modeChangeButtonPrefab.SetActive( false );
							dataPageMission.stageInfoObject.gameObject.SetActive( false );
							BackHomeCommonDialog();
							return;
						}

						dataPageMission.modeChangeButtonPrefab.SetActive( true );
						dataPageMission.stageInfoObject.gameObject.SetActive( true );
					}
					// The banner is made once per holder. The cast on the next line relies on that
					// first banner being a StageListItem, and it is, because each page passes
					// categories from only one of the two groups.
					if( dataPageMission.stageBannerItem == null )
					{
						dataPageMission.stageBannerItem = ResourceManager.CreateObject<StageListItem>( dataPageMission.bannerPrefab , dataPageMission.stageInfoObject.bannerParent );
					}
					StageListItem	stageListItem	= (StageListItem)dataPageMission.stageBannerItem;
					stageListItem.SetTypeMissionStage( stageData );

					// The sortType from the stage data sets the order of the list.
					SetMissionList<InfiniteScrollMissionList>( category , stageData.sortType );
					break;

				//イベント
				case GameConfig.StageCategory.Event :
				case GameConfig.StageCategory.Trial :
					if( dataPageMission.stageBannerItem == null )
					{
						dataPageMission.stageBannerItem = ResourceManager.CreateObject<StageEventListItem>( dataPageMission.bannerPrefab , dataPageMission.stageInfoObject.bannerParent );
					}
					StageEventListItem	stageEventListItem	= (StageEventListItem)dataPageMission.stageBannerItem;
					stageEventListItem.SetTypeMissionStage( stageData );

					SetMissionList<InfiniteScrollEventMissionList>( category , stageData.sortType );
					break;
			}

			//宝箱情報更新
			if( mpm.rewardJewelInfo == null ){ mpm.rewardJewelInfo	= mpb.ed.GetRewardJewelInfo( stageData.missionList ); }

			//宝箱情報更新
			int		rewardJewel	= mpm.rewardJewelInfo.clearCount < mpm.rewardJewelInfo.groupCount ? mpm.rewardJewelInfo.jewelTotal : 0;
			// Jewels are shown only while some group is still uncleared. With clearCount 2 and
			// groupCount 3 the jewelTotal is shown; with 3 of 3 the value passed is 0.
			dataPageMission.stageInfoObject.SetRewardJewelInfo( rewardJewel );
		}

		/// <summary>
		/// 汎用:リストごとの設定
		/// </summary>
		protected T SetMissionList<T>( GameConfig.StageCategory category, int sortType ) where T : InfiniteScrollMissionListBase
		{
			// Returns null, and changes nothing, when scrollList is not of type T.
			T	scroll	= dataPageMission.scrollList as T;
			if( scroll == null )
			{
				return scroll;
			}

			//ミッションを表示するリストを用意
			mpm.viewMode	= MissionListItem.MissionListViewMode.Main;
			// viewMode was set to Main just above, so a rebuilt list always starts in Main and the
			// next mode-button press moves it to Sub. The list is initialized with the category as
			// an int, that category's progress list and the sort type, then started, then scrolled
			// back to the top.
			scroll.Initialize( mpm , (int)category , mpb.ed.getStageCategoryProgressList( category ), sortType );
			scroll.Start();

			//位置を0に
			scroll.ResetScrollPosition();

			return scroll;
		}

		/// <summary>
		/// リストごとの表示状態変更処理
		/// </summary>
		public void ModeChange<T>( MissionListItem.MissionListViewMode _mode ) where T : InfiniteScrollMissionListBase
		{
			// Passes the mode on only when the list is of type T; a list of another type is left
			// as it is.
			T	scroll	= dataPageMission.scrollList as T;
			if( scroll != null )
			{
				scroll.ModeChange( _mode );
			}
		}

		/// <summary>
		/// コモンダイアログ起動して 外伝ステージ選択に戻る
		/// </summary>
		public void BackHomeCommonDialog()
		{
			// Shows the no-list dialog. Its OK plays the select sound, reloads the mission scene
			// at the side story normal stage list, then closes the dialog.
			SingleObject<CommonManager>.instance.OpenConfirmDialog( CommonManager.ConfirmDialogType.StageNoList ,
				( closeDialogOK ) =>
				{
					SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT , SingleObject<ExternalData>.instance.getSEVolume );
					mpb.sm.LoadScene( SceneList.SceneMission , TransitMode.Mission_Story_Stage_SideStoryNormal );
					closeDialogOK();
				} )
			;
		}
	}
	#endregion

	#region -ミッションプレイモード選択画面
	/// <summary>
	/// ミッションプレイモード選択画面
	/// </summary>
	[System.Serializable]
	public class PageMissionPlayMode : PageBase
	{
		/// <summary>
		/// Play-mode selection screen. Each visit builds the gimmick symbols and the play-mode
		/// buttons for the selected stage and mission, and End tears them down.
		/// </summary>
		public PageMissionPlayMode( ManagerPageBase mpb , Transform root ) : base( mpb , root ) {}

		private DataPageMissionPlayMode			pageMissionPlayMode	{ get { return mpm.dataPageMissionPlayMode; } }
		private GimmickSymbolManager			gimmickSymbolManager;

		public override void Start()
		{
			base.Start();

			//共通フッター非表示
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.FooterColliderEnable( true );

			//ギミック情報生成
			GameObject	symbol	= Object.Instantiate( pageMissionPlayMode.gimmickSymbolPrefab );
			// The created symbol's root takes the parent's layer, so cameras that render the
			// parent's layer render it too. Only the root's layer changes; its children keep
			// theirs.
			symbol.layer		= pageMissionPlayMode.gimmickSymbolParent.gameObject.layer;
			// Assigning transform.parent keeps world values, so position and scale are reset to
			// the parent's origin and to unit scale right after.
			symbol.transform.parent			= pageMissionPlayMode.gimmickSymbolParent;
			symbol.transform.localPosition	= Vector3.zero;
			symbol.transform.localScale		= Vector3.one;
			gimmickSymbolManager			= symbol.GetComponent<GimmickSymbolManager>();
			gimmickSymbolManager.virtualResolution = pageMissionPlayMode.virtualResolution;
			// Gimmick data is loaded for the mission stored in userInfo.selectMissionData.
			gimmickSymbolManager.InitGimmickData( ( uint )mpb.ed.userInfo.selectMissionData.mission_id, false );

			//プレイモードアイコン更新
			SetPlayMode();
		}

		//プレイモードアイコン設定
		private void SetPlayMode()
		{
			// The stage is found from userInfo.stageTypeIndex, cast to a category, and
			// userInfo.stageId. The same StageData then feeds both the button states and the
			// caution.
			StageData		stageData	= mpb.ed.GetStageData( (GameConfig.StageCategory)mpb.ed.userInfo.stageTypeIndex , mpb.ed.userInfo.stageId );

			//プレイモードアイコン設定
			SetPlayModeIcon( stageData );

			//プレイモードアイコン設定
			SetPlayModeCaution( stageData );
		}

		//プレイモードアイコン設定
		private void SetPlayModeIcon( StageData stageData )
		{
			// Searches the whole manager hierarchy, inactive objects included, so every play-mode
			// button is updated, even one that is hidden now.
			MissionPlayModeButton[]	playModeButton_list	= mpb.missionPageManager.GetComponentsInChildren<MissionPlayModeButton>( true );
			foreach( MissionPlayModeButton button in playModeButton_list )
			{
				button.SetEnable( stageData );
			}
		}

		//プレイモードアイコン設定
		private void SetPlayModeCaution( StageData stageData )
		{
			//リセット
			pageMissionPlayMode.caution.SetOnImmediate( false );

			//チェック
			if( StageEnum.IsValidAllPlayMode( stageData ) ){ return; }

			//表示設定
			pageMissionPlayMode.caution.isOn		= true;
			// The caution was reset at once before the check. A stage where every play mode is
			// valid therefore returns with the caution off; otherwise the caution turns on with
			// the language text chosen for that stage.
			pageMissionPlayMode.cautionLabel.text	= mpb.ed.GetLanguageData( StageEnum.GetPlayModeWarningLangID( stageData ) );
		}

		//終了処理
		public override void End()
		{
			base.End();

			// Delete runs on the gimmick manager before its object is destroyed. This happens on
			// every End and undoes the instantiate done in Start.
			gimmickSymbolManager.Delete();
			GameObject.Destroy( gimmickSymbolManager.gameObject );

			//共通フッター表示
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.FooterColliderEnableWithoutUICamera( false );
		}

		public override void Update()
		{
			base.Update();

			//ページ遷移検知
			if( isOnChanged == true )
			{
				//表示ページ.
				if( isOn == true )
				{
					//メインカメラ無しページ
					mpm.SetEnableMainUICamera( false );
					// When shown, the page turns off the main UI camera and turns on the layer-27
					// cameras; when hidden, it only turns the caution off.
					mpm.SetEnableLayerUICamera( 27 , true );
				}
				//非表示ページ.
				else
				{
					//注意事項非表示
					pageMissionPlayMode.caution.isOn	= false;
				}
			}
		}

		//遷移条件
		public override bool isOnTransitMode( TransitMode transitMode )
		{ return transitMode == TransitMode.Mission_PlayMode; }
	}
	#endregion

	#region -スタミナ回復画面(デフォルト)
	/// <summary>
	/// スタミナ回復画面(デフォルト)
	/// </summary>
	[System.Serializable]
	public class PageMissionStaminaRecovery : PageBase
	{
		public PageMissionStaminaRecovery( ManagerPageBase mpb , Transform root ) : base( mpb , root ) {}

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();

			//ページ遷移検知
			if( isOnChanged == true )
			{
				//表示ページ.
				if( isOn == true )
				{
					// During the tutorial no recovery is offered. The page shows the data-update
					// dialog instead, and its OK reloads the boot scene.
					if( SingleObject<TutorialManager>.instance.isTutorialPlay )
					{
						cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.GameDataUpdate , ( closeDialogOK ) =>
							{
								mpb.sm.LoadScene( SceneList.SceneBoot , TransitMode.Boot_Top );
								closeDialogOK();
							})
						;
					}
					else
					{
						// The custom dialog takes two callbacks. The first runs the recovery; the
						// second closes the dialog and reloads the mission scene at play mode.
						cm.OpenCustumDialog( CommonManager.CommonDialogType.StaminaRecoveryConfirm , ( closeDialog ) =>
							{
								//スタミナ回復
								int		stamina			= (int)mpb.ed.getPlayerJewel - 1;
								// Recovery costs one jewel. With 0 jewels stamina is -1 and the
								// jewel error page opens; with 1 or more it is 0 or above, and the
								// server request is sent.
								if( stamina < 0 )
								{
									mpb.sm.TransitTo( TransitMode.Mission_StaminaRecoveryJewelError );
								}
								else
								{
									// Only OK, FullStamina and Conflict are handled, and any other
									// status opens no dialog here. OK moves to play mode once the
									// completion dialog closes, FullStamina only closes its
									// dialog, and Conflict sends the player back to the boot
									// scene.
									mpb.nm.Stamina( ( res ) =>
										{
											switch( ( StatusCode )res.status_code )
											{
												case StatusCode.OK :
													cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.StaminaRecoveryComplete , ( closeDialogOK ) =>
														{ closeDialogOK(); mpb.sm.TransitTo( TransitMode.Mission_PlayMode ); }
													);
													break;

												case StatusCode.FullStamina :
													cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.StaminaRecoveryFull , ( closeDialogOK ) => { closeDialogOK(); } );
													break;

												case StatusCode.Conflict :
													cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.GameDataUpdate , ( closeDialogOK ) =>
														{
															mpb.sm.LoadScene( SceneList.SceneBoot , TransitMode.Boot_Top );
															closeDialogOK();
														}
													);
													break;
											}
										}
									);
								}
							} ,
							( closeDialog ) =>
							{
								closeDialog();
								mpb.sm.LoadScene( SceneList.SceneMission , TransitMode.Mission_PlayMode );
							}
						);
					}
				}
			}
		}

		//遷移条件
		public override bool isOnTransitMode( TransitMode transitMode )
		{ return transitMode == TransitMode.Mission_StaminaRecovery; }
	}
	#endregion

	#region -スタミナ回復画面(いしへら足りない)
	/// <summary>
	/// スタミナ回復画面(いしへら足りない)
	/// </summary>
	[System.Serializable]
	public class PageMissionStaminaRecoveryJewelError : PageBase
	{
		public PageMissionStaminaRecoveryJewelError( ManagerPageBase mpb , Transform root ) : base( mpb , root ) {}

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();

			//ページ遷移検知
			if( isOnChanged == true && isOn == true )
			{
				// On the frame the page turns on, it hands off to the jewel purchase check with
				// the stamina-confirm dialog type. The callback loads the scene that
				// SceneLabelContentsData gives for leaving play mode.
				mpb.um.CheckJewellPurchaseDialog(
					CommonManager.CommonDialogType.StaminaRecoveryConfirm ,
					() => { mpb.sm.LoadScene( SceneLabelContentsData.getMissionPlayModeBackTransit ); } ) ;
			}
		}

		//遷移条件
		public override bool isOnTransitMode( TransitMode transitMode )
		{ return transitMode == TransitMode.Mission_StaminaRecoveryJewelError; }
	}
	#endregion

	#region -外伝のミッションリストのページ(超激辛)
	/// <summary>
	/// 外伝のミッションリストのページ(超激辛)
	/// </summary>
	[System.Serializable]
	public class PageSideStoryMissionHard : PageMissionBase
	{
		public PageSideStoryMissionHard( ManagerPageBase mpb , Transform root ) : base( mpb , root ) {}

		protected override DataPageMission dataPageMission { get { return mpm.dataPageSideStoryMissionHard; } }

		/// <summary>
		/// Banner accessor used by PageTokkouButton. It returns null when no banner exists yet or
		/// the banner is not a StageListItem.
		/// </summary>
		public StageListItem			sideStoryhardStageBannerItem	{ get { return dataPageMission.stageBannerItem as StageListItem; } }

		//開始処理
		public override void Start()
		{
			base.Start();

			//カテゴリ・ステージIDの更新
			mpm.selectedCategory = GameConfig.StageCategory.SideStoryHard;
			mpm.pageStoryTop.SetMissionModeButton( mpm.selectedCategory );

			// Same start order as the other mission pages: category, tokkou cache and button, the
			// list, then the detail button, which needs stageInfoObject.
			mpb.ed.DeleteCacheExistTokkou();
			mpm.pageTokkouButton.Initialize();

			SetPageItem( GameConfig.StageCategory.SideStoryHard );

			dataPageMission.stageInfoObject.InitDetailButton( () => { mpm.OnClickNewsDisplayStageUI( null ); } );
		}

		//遷移条件
		public override bool isOnTransitMode( TransitMode transitMode )
		{
			//初期画面
			if( transitMode == TransitMode.Mission_Story_Mission_SideStoryHard )
			{ return true; }

			//スタミナ回復-確認
			if( transitMode == TransitMode.Mission_StaminaRecovery && mpb.ed.stageTypeIndex == (int)GameConfig.StageCategory.SideStoryHard )
			{ return true; }
			//スタミナ回復-確認いしきへら足りない
			if( transitMode == TransitMode.Mission_StaminaRecoveryJewelError && mpb.ed.stageTypeIndex == (int)GameConfig.StageCategory.SideStoryHard )
			{ return true; }
			//プレイモード
			if( transitMode == TransitMode.Mission_PlayMode && mpb.ed.stageTypeIndex == (int)GameConfig.StageCategory.SideStoryHard )
			{ return true; }

			// Counts as on for side story HARD missions, and for the stamina screens and play mode
			// only while the stage type is SideStoryHard.
			return false;
		}
	}
	#endregion

	#region -外伝ストーリーのミッションリストのページ(ビギナー)
	/// <summary>
	/// 外伝ストーリーのミッションリストのページ(ビギナー)
	/// </summary>
	[System.Serializable]
	public class PageSideStoryMissionNormal : PageMissionBase
	{
		public PageSideStoryMissionNormal( ManagerPageBase mpb , Transform root ) : base( mpb , root ) {}

		protected override DataPageMission dataPageMission { get { return mpm.dataPageSideStoryMissionNormal; } }

		/// <summary>
		/// Banner accessor read by PageTokkouButton for the SideStory category.
		/// </summary>
		public StageListItem			sideStoryNormalStageBannerItem	{ get { return dataPageMission.stageBannerItem as StageListItem; } }

		//開始処理
		public override void Start()
		{
			base.Start();

			//カテゴリ・ステージIDの更新
			mpm.selectedCategory = GameConfig.StageCategory.SideStory;
			mpm.pageStoryTop.SetMissionModeButton( mpm.selectedCategory );

			// Same start order as the HARD side story mission page, using the SideStory category.
			mpb.ed.DeleteCacheExistTokkou();
			mpm.pageTokkouButton.Initialize();

			SetPageItem( GameConfig.StageCategory.SideStory );

			dataPageMission.stageInfoObject.InitDetailButton( () => { mpm.OnClickNewsDisplayStageUI( null ); } );
		}

		//遷移条件
		public override bool isOnTransitMode( TransitMode transitMode )
		{
			//初期画面
			if( transitMode == TransitMode.Mission_Story_Mission_SideStoryNormal )
			{ return true; }

			//スタミナ回復-確認
			if( transitMode == TransitMode.Mission_StaminaRecovery && mpb.ed.stageTypeIndex == (int)GameConfig.StageCategory.SideStory )
			{ return true; }
			//スタミナ回復-確認いしきへら足りない
			if( transitMode == TransitMode.Mission_StaminaRecoveryJewelError && mpb.ed.stageTypeIndex == (int)GameConfig.StageCategory.SideStory )
			{ return true; }
			//プレイモード
			if( transitMode == TransitMode.Mission_PlayMode && mpb.ed.stageTypeIndex == (int)GameConfig.StageCategory.SideStory )
			{ return true; }

			// Counts as on for side story missions, and for the stamina screens and play mode only
			// while the stage type is SideStory.
			return false;
		}
	}
	#endregion

	#region -外伝ステージ選択画面(超激辛)
	/// <summary>
	/// 外伝ステージ選択画面
	/// </summary>
	[System.Serializable]
	public class PageSideStoryStageHard : PageStageBase
	{
		public PageSideStoryStageHard( ManagerPageBase mpb , Transform root ) : base( mpb , root ) {}

		protected override DataPageStage dataPageStage { get { return mpm.dataPageSideStoryStageHard; } }

		public override void Start()
		{
			base.Start();

			mpm.selectedCategory	= GameConfig.StageCategory.SideStoryHard;		//カテゴリ・ステージIDの更新
			mpm.pageSideStoryTop.SetMissionModeButton( mpm.selectedCategory );		//ノーマル、ハードのすげ替え
			// SetStageList shows the no-list dialog when the HARD progress set is empty, and stops
			// without filling the list when no side story stage is cleared.
			SetStageList( GameConfig.StageCategory.SideStoryHard );
		}

		//遷移条件
		public override bool isOnTransitMode( TransitMode transitMode )
		{
			// Each time it is asked, isOnTransitMode also refreshes the side story top's mode
			// button from selectedCategory, so the button follows the category even on transits
			// that do not start this page.
			mpm.pageSideStoryTop.SetMissionModeButton( mpm.selectedCategory );

			return TransitMode.Mission_Story_Stage_SideStoryHard == transitMode;
		}

		/// <summary>
		/// ページを開く
		/// </summary>
		public void Open()
		{
			mpb.sm.TransitTo( TransitMode.Mission_Story_Stage_SideStoryHard );
		}
	}
	#endregion

	#region -外伝ステージ選択画面(ビギナー)
	/// <summary>
	/// 外伝ステージ選択画面(ビギナー)
	/// </summary>
	[System.Serializable]
	public class PageSideStoryStageNormal : PageStageBase
	{
		public PageSideStoryStageNormal( ManagerPageBase mpb , Transform root ) : base( mpb , root ) {}

		protected override DataPageStage dataPageStage { get { return mpm.dataPageSideStoryStageNormal; } }
		public override void Start()
		{
			base.Start();

			mpm.selectedCategory	= GameConfig.StageCategory.SideStory;		//カテゴリ・ステージIDの更新
			mpm.pageSideStoryTop.SetMissionModeButton( mpm.selectedCategory );	//ノーマル、ハードのすげ替え
			// The normal side story list uses progressSideStoryStages, whose empty case reloads
			// the scene with a null action.
			SetStageList( GameConfig.StageCategory.SideStory );
		}

		//遷移条件
		public override bool isOnTransitMode( TransitMode transitMode )
		{
			// Refreshes the side story top's mode button on every query, as the HARD stage page
			// does.
			mpm.pageSideStoryTop.SetMissionModeButton( mpm.selectedCategory );

			return TransitMode.Mission_Story_Stage_SideStoryNormal == transitMode;
		}

		/// <summary>
		/// ページを開く
		/// </summary>
		public void Open()
		{
			mpb.sm.TransitTo( TransitMode.Mission_Story_Stage_SideStoryNormal );
		}
	}
	#endregion

	#region -外伝ストーリトップ画面用データ
	/// <summary>
	/// 外伝ストーリートップ画面用データ
	/// </summary>
	[System.Serializable]
	public class DataPageSideStoryTop
	{
		/// <summary>
		/// SetMissionModeButton shows at most one of these two objects: the switch that leads to
		/// the other difficulty.
		/// </summary>
		public GameObject		missionModeNormalObject;
		public GameObject		missionModeHardObject;
		public GameObject		eventButtonObject;
	}
	#endregion

	#region -外伝ストーリートップ画面
	/// <summary>
	/// 外伝ストーリートップ画面
	/// </summary>
	[System.Serializable]
	public class PageSideStoryTop : PageBase
	{
		/// <summary>
		/// Side story top page. On each show it also checks whether side story HARD can be opened.
		/// </summary>
		public PageSideStoryTop( ManagerPageBase mpb , Transform root ) : base( mpb , root ) {}

		DataPageSideStoryTop		pageSideStoryTop	{ get { return mpm.dataPageSideStoryTop; } }

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();

			//外伝HARDをオープン状態にする処理
			if( isOnChanged == true && isOn == true && mpb.ed.userInfo.gaidenMissionState == UserInfo.HardMissionState.NotOpen )
			{
				// When side story HARD is opened for the first time it passes through OpenNow, and
				// SetGaidenMissionState then stores IsOpen at once, so this check runs only while
				// the state is still NotOpen.
				mpb.ed.userInfo.gaidenMissionState =  mpb.ed.CheckClearSideStoryStage() ? UserInfo.HardMissionState.OpenNow : UserInfo.HardMissionState.NotOpen;
				if ( mpb.ed.userInfo.gaidenMissionState == UserInfo.HardMissionState.OpenNow )
				{
					mpb.ed.userInfo.SetGaidenMissionState( UserInfo.HardMissionState.IsOpen );

				}
			}
		}

		//遷移条件
		public override bool isOnTransitMode( TransitMode transitMode )
		{
			//初期画面
			if( transitMode == TransitMode.Mission_Story_Top )
			{ return true; }

			//ストーリーステージ
			if( transitMode == TransitMode.Mission_Story_Stage_SideStoryNormal )
			{ return true; }

			//ストーリーHARDステージ
			if( transitMode == TransitMode.Mission_Story_Stage_SideStoryHard )
			{ return true; }

			//ストーリーミッション
			if( transitMode == TransitMode.Mission_Story_Mission_SideStoryNormal )
			{ return true; }

			//ストーリーHARDミッション
			if( transitMode == TransitMode.Mission_Story_Mission_SideStoryHard )
			{ return true; }


			
			//スタミナ回復-確認
			if( transitMode == TransitMode.Mission_StaminaRecovery && mpb.ed.stageTypeIndex == (int)GameConfig.StageCategory.SideStory )
			{ return true; }
			//スタミナ回復-確認いしきへら足りない
			if( transitMode == TransitMode.Mission_StaminaRecoveryJewelError && mpb.ed.stageTypeIndex == (int)GameConfig.StageCategory.SideStory )
			{ return true; }
			//スタミナ回復-確認
			if( transitMode == TransitMode.Mission_StaminaRecovery && mpb.ed.stageTypeIndex == (int)GameConfig.StageCategory.SideStoryHard )
			{ return true; }
			//スタミナ回復-確認いしきへら足りない
			if( transitMode == TransitMode.Mission_StaminaRecoveryJewelError && mpb.ed.stageTypeIndex == (int)GameConfig.StageCategory.SideStoryHard )
			{ return true; }

			// Counts as on for the side story top, both side story stage lists and mission lists,
			// and the stamina screens while the stage type is SideStory or SideStoryHard. It also
			// accepts Mission_Story_Top, the same mode the story top answers to.
			return false;
		}

		//難易度の切り替え
		public void SetMissionModeButton( GameConfig.StageCategory category )
		{
			// SideStory shows the HARD switch, SideStoryHard shows the normal switch, and any
			// other category hides both.
			if( category == GameConfig.StageCategory.SideStory )
			{
				pageSideStoryTop.missionModeNormalObject.SetActive( false );
				pageSideStoryTop.missionModeHardObject.SetActive( true );
			}
			else if( category == GameConfig.StageCategory.SideStoryHard )
			{
				pageSideStoryTop.missionModeNormalObject.SetActive( true );
				pageSideStoryTop.missionModeHardObject.SetActive( false );
			}
			else
			{
				pageSideStoryTop.missionModeNormalObject.SetActive( false );
				pageSideStoryTop.missionModeHardObject.SetActive( false );
			}
		}
	}
	#endregion

	#region -レコードリストのページ
	/// <summary>
	/// レコードリストのページ
	/// </summary>
	[System.Serializable]
	public class PageStageBase : PageBase
	{
		public const float				LIST_CONTENTS_HEIGHT	= 174f; 		//アイテムの高さ

		/// <summary>
		/// レコードリストのページ用データ
		/// </summary>
		protected virtual DataPageStage dataPageStage { get { return null; } }
		/// <summary>
		/// Base of the stage list pages. Subclasses must override dataPageStage, because End and
		/// SetStageList use it without a null check.
		/// </summary>
		public PageStageBase( ManagerPageBase mpb , Transform root ) : base( mpb , root ) {}

		public override void Start()
		{
			base.Start();
		}

		public override void Update()
		{
			base.Update();
		}

		//終了処理
		public override void End()
		{
			base.End();

			// Every stage page hides its scroll bar on End; SetStageList shows it again only after
			// a successful build.
			dataPageStage.list.SetActiveScrollBar( false );
		}

		//ステージ設定
		public void SetStageList( GameConfig.StageCategory category )
		{
			//ステージリストを用意
			Dictionary<int,bool>	stages	= null;
			// Each category maps to its own progress set in ExternalData, and that set is passed
			// unchanged to the list.
			switch( category )
			{
				case GameConfig.StageCategory.Story			: stages = mpb.ed.progressStoryStages;			break;
				case GameConfig.StageCategory.StoryHard		: stages = mpb.ed.progressHardStages;			break;
				case GameConfig.StageCategory.Event			: stages = mpb.ed.progressEventStages;			break;
				case GameConfig.StageCategory.Trial			: stages = mpb.ed.progressTrialStages;			break;
				case GameConfig.StageCategory.SideStory		: stages = mpb.ed.progressSideStoryStages;		break;
				case GameConfig.StageCategory.SideStoryHard	: stages = mpb.ed.progressSideStoryHardStages;	break;
			}

			//チェック
			if( stages.Count < 1 )
			{
				// An empty set shows the no-list dialog instead of a list, then the method returns
				// without touching the list. The dialog's OK sends story HARD back to the story
				// normal list, side story HARD to the side story normal list, and any other
				// category to LoadScene with a null action.
				System.Action<System.Action>	gotoBackTransit	= null;
				switch( category )
				{
					case GameConfig.StageCategory.StoryHard:
						// ストーリーHARDはストーリーのステージ選択に戻す
						gotoBackTransit = ( closeDialog ) => {
							closeDialog();
							mpb.sm.LoadScene( SceneList.SceneMission , TransitMode.Mission_Story_Stage_Normal );
						};
						break;
					case GameConfig.StageCategory.SideStoryHard:
						// 外伝HARDは外伝ビギナーのステージ選択に戻す
						gotoBackTransit = ( closeDialog ) => {
							closeDialog();
							mpb.sm.LoadScene( SceneList.SceneMission , TransitMode.Mission_Story_Stage_SideStoryNormal );
						};
						break;
					default:
						gotoBackTransit = ( closeDialog ) => {
							closeDialog();
							mpb.sm.LoadScene( ( System.Action )null );
						};
						break;
				}
				cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.StageNoList , gotoBackTransit );
				return;
			}

			//外伝HARDの時は、外伝ステージをクリアしていないならリストに表示させない
			if ( category == GameConfig.StageCategory.SideStoryHard )
			{
				// Side story HARD with no cleared side story stage returns with the list neither
				// initialized nor shown.
				if ( mpb.ed.CheckClearSideStoryStage() == false )
				{
					return;
				}
			}

			//ステージ情報設定して表示し、位置リセットで表示開始
			dataPageStage.list.Initialize( mpb , (int)category , stages );
			// The position is reset after Initialize so the new rows start at the top, and the
			// scroll bar is shown last.
			dataPageStage.list.ResetScrollPosition();
			dataPageStage.list.SetActiveScrollBar( true );
		}
	}
	#endregion

	#region -ミッションリストのページ(超激辛)
	/// <summary>
	/// ミッションリストのページ(超激辛)
	/// </summary>
	[System.Serializable]
	public class PageStoryMissionHard : PageMissionBase
	{
		public PageStoryMissionHard( ManagerPageBase mpb , Transform root ) : base( mpb , root ) {}

		protected override DataPageMission dataPageMission { get { return mpm.dataPageStoryMissionHard; } }

		/// <summary>
		/// Banner accessor read by PageTokkouButton for the StoryHard category.
		/// </summary>
		public StageListItem			storyHardStageBannerItem		{ get { return dataPageMission.stageBannerItem as StageListItem; } }

		//開始処理
		public override void Start()
		{
			base.Start();

			//カテゴリ・ステージIDの更新
			mpm.selectedCategory = GameConfig.StageCategory.StoryHard;
			mpm.pageStoryTop.SetMissionModeButton( mpm.selectedCategory );

			// Same start order as the other mission pages, using StoryHard.
			mpb.ed.DeleteCacheExistTokkou();
			mpm.pageTokkouButton.Initialize();

			SetPageItem( GameConfig.StageCategory.StoryHard );

			dataPageMission.stageInfoObject.InitDetailButton( () => { mpm.OnClickNewsDisplayStageUI( null ); } );
		}

		//遷移条件
		public override bool isOnTransitMode( TransitMode transitMode )
		{
			//初期画面
			if( transitMode == TransitMode.Mission_Story_Mission_Hard )
			{ return true; }

			//スタミナ回復-確認
			if( transitMode == TransitMode.Mission_StaminaRecovery && mpb.ed.stageTypeIndex == (int)GameConfig.StageCategory.StoryHard )
			{ return true; }
			//スタミナ回復-確認いしきへら足りない
			if( transitMode == TransitMode.Mission_StaminaRecoveryJewelError && mpb.ed.stageTypeIndex == (int)GameConfig.StageCategory.StoryHard )
			{ return true; }
			//プレイモード
			if( transitMode == TransitMode.Mission_PlayMode && mpb.ed.stageTypeIndex == (int)GameConfig.StageCategory.StoryHard )
			{ return true; }

			// Counts as on for story HARD missions, and for the stamina screens and play mode only
			// while the stage type is StoryHard.
			return false;
		}
	}
	#endregion

	#region -ミッションリストのページ(ビギナー)
	/// <summary>
	/// ミッションリストのページ(ビギナー)
	/// </summary>
	[System.Serializable]
	public class PageStoryMissionNormal : PageMissionBase
	{
		public PageStoryMissionNormal( ManagerPageBase mpb , Transform root ) : base( mpb , root ) {}

		protected override DataPageMission dataPageMission { get { return mpm.dataPageStoryMissionNormal; } }

		/// <summary>
		/// Banner accessor read by PageTokkouButton for the Story category.
		/// </summary>
		public StageListItem			storyNormalStageBannerItem		{ get { return dataPageMission.stageBannerItem as StageListItem; } }

		//開始処理
		public override void Start()
		{
			base.Start();

			//カテゴリ・ステージIDの更新
			mpm.selectedCategory = GameConfig.StageCategory.Story;
			mpm.pageStoryTop.SetMissionModeButton( mpm.selectedCategory );

			// Same start order as the other mission pages, using Story.
			mpb.ed.DeleteCacheExistTokkou();
			mpm.pageTokkouButton.Initialize();

			SetPageItem( GameConfig.StageCategory.Story );

			dataPageMission.stageInfoObject.InitDetailButton( () => { mpm.OnClickNewsDisplayStageUI( null ); } );
		}

		//遷移条件
		public override bool isOnTransitMode( TransitMode transitMode )
		{
			//初期画面
			if( transitMode == TransitMode.Mission_Story_Mission_Normal )
			{ return true; }

			//スタミナ回復-確認
			if( transitMode == TransitMode.Mission_StaminaRecovery && mpb.ed.stageTypeIndex == (int)GameConfig.StageCategory.Story )
			{ return true; }
			//スタミナ回復-確認いしきへら足りない
			if( transitMode == TransitMode.Mission_StaminaRecoveryJewelError && mpb.ed.stageTypeIndex == (int)GameConfig.StageCategory.Story )
			{ return true; }
			//プレイモード
			if( transitMode == TransitMode.Mission_PlayMode && mpb.ed.stageTypeIndex == (int)GameConfig.StageCategory.Story )
			{ return true; }

			// Counts as on for story missions, and for the stamina screens and play mode only
			// while the stage type is Story.
			return false;
		}
	}
	#endregion

	#region -ステージ選択画面(超激辛)
	/// <summary>
	/// ステージ選択画面(超激辛)
	/// </summary>
	[System.Serializable]
	public class PageStoryStageHard : PageStageBase
	{
		public PageStoryStageHard( ManagerPageBase mpb , Transform root ) : base( mpb , root ) {}

		protected override DataPageStage dataPageStage { get { return mpm.dataPageStoryStageHard; } }

		public override void Start()
		{
			base.Start();

			mpm.selectedCategory	= GameConfig.StageCategory.StoryHard;		//カテゴリ・ステージIDの更新
			// Swaps the story top's switch so it offers the normal list while the HARD list is
			// shown.
			mpm.pageStoryTop.SetMissionModeButton( mpm.selectedCategory );		//ノーマル、ハードのすげ替え
			SetStageList( GameConfig.StageCategory.StoryHard );
		}

		//遷移条件
		public override bool isOnTransitMode( TransitMode transitMode )
		{ return TransitMode.Mission_Story_Stage_Hard == transitMode; }

		/// <summary>
		/// ページを開く
		/// </summary>
		public void Open()
		{
			mpb.sm.TransitTo( TransitMode.Mission_Story_Stage_Hard );
		}
	}
	#endregion

	#region -ステージ選択画面(ビギナー)
	/// <summary>
	/// ステージ選択画面(ビギナー)
	/// </summary>
	[System.Serializable]
	public class PageStoryStageNormal : PageStageBase
	{
		public PageStoryStageNormal( ManagerPageBase mpb , Transform root ) : base( mpb , root ) {}

		protected override DataPageStage dataPageStage { get { return mpm.dataPageStoryStageNormal; } }

		public override void Start()
		{
			base.Start();

			mpm.selectedCategory	= GameConfig.StageCategory.Story;			//カテゴリ・ステージIDの更新
			// Swaps the story top's switch so it offers the HARD list while the normal list is
			// shown.
			mpm.pageStoryTop.SetMissionModeButton( mpm.selectedCategory );		//ノーマル、ハードのすげ替え
			SetStageList( GameConfig.StageCategory.Story );
		}

		//遷移条件
		public override bool isOnTransitMode( TransitMode transitMode )
		{ return TransitMode.Mission_Story_Stage_Normal == transitMode; }

		/// <summary>
		/// ページを開く
		/// </summary>
		public void Open()
		{
			mpb.sm.TransitTo( TransitMode.Mission_Story_Stage_Normal );
		}
	}
	#endregion

	#region -ストーリトップ画面用データ
	/// <summary>
	/// ストーリートップ画面用データ
	/// </summary>
	[System.Serializable]
	public class DataPageStoryTop
	{
		/// <summary>
		/// Only one of the two mission mode objects is active at a time, and likewise only one of
		/// the event and side story buttons.
		/// </summary>
		public GameObject		missionModeNormalObject;
		public GameObject		missionModeHardObject;
		public GameObject		eventButtonObject;
		public GameObject		sideStoryButtonObject;
	}
	#endregion

	#region -ストーリートップ画面
	/// <summary>
	/// ストーリートップ画面
	/// </summary>
	[System.Serializable]
	public class PageStoryTop : PageBase
	{
		public PageStoryTop( ManagerPageBase mpb , Transform root ) : base( mpb , root ) {}

		DataPageStoryTop			pageStoryTop	{ get { return mpm.dataPageStoryTop; } }

		public override void Start()
		{
			// The side story button check runs on every start of the top page, using the region
			// flag of the build.
			base.Start();
			//ストーリー切り替え処理
			CheckChangeStageTypeButton( SystemConfig.isJapanRom );
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();

			//ハードをオープン状態にする処理
			if( isOnChanged == true && isOn == true && mpb.ed.userInfo.hardMissionState == UserInfo.HardMissionState.OpenNow )
			{
				// The opening of HARD is announced only once. The state moves from OpenNow to
				// IsOpen before the dialog opens, so later visits skip this block.
				mpb.ed.userInfo.SetHardMissionState( UserInfo.HardMissionState.IsOpen );

				cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.HardMissionOpenConfirm , ( closeDialog )=>{ closeDialog(); } );
			}
		}

		//遷移条件
		public override bool isOnTransitMode( TransitMode transitMode )
		{
			//初期画面
			if( transitMode == TransitMode.Mission_Story_Top )
			{ return true; }

			//ストーリーステージ
			if( transitMode == TransitMode.Mission_Story_Stage_Normal )
			{ return true; }

			//ストーリーHARDステージ
			if( transitMode == TransitMode.Mission_Story_Stage_Hard )
			{ return true; }

			//ストーリーミッション
			if( transitMode == TransitMode.Mission_Story_Mission_Normal )
			{ return true; }

			//ストーリーHARDミッション
			if( transitMode == TransitMode.Mission_Story_Mission_Hard )
			{ return true; }

			//スタミナ回復-確認
			if( transitMode == TransitMode.Mission_StaminaRecovery && mpb.ed.stageTypeIndex == (int)GameConfig.StageCategory.Story )
			{ return true; }
			//スタミナ回復-確認いしきへら足りない
			if( transitMode == TransitMode.Mission_StaminaRecoveryJewelError && mpb.ed.stageTypeIndex == (int)GameConfig.StageCategory.Story )
			{ return true; }

			// Counts as on for the story top, both story stage lists and mission lists, and the
			// two stamina screens while the stage type is Story.
			return false;
		}

		//難易度の切り替え
		public void SetMissionModeButton( GameConfig.StageCategory category )
		{
			// Story shows the HARD switch and hides the normal one; every other category, HARD or
			// not, shows the normal switch.
			if( category == GameConfig.StageCategory.Story )
			{
				pageStoryTop.missionModeNormalObject.SetActive( false );
				pageStoryTop.missionModeHardObject.SetActive( true );
			}
			else
			{
				pageStoryTop.missionModeNormalObject.SetActive( true );
				pageStoryTop.missionModeHardObject.SetActive( false );
			}
		}

		// 日本ローカライズで外伝と通常ストーリを区別し表示ボタンを切り替える
		public void CheckChangeStageTypeButton( bool isJapanRom )
		{
			// Side story data exists when the side story progress set has at least one entry. The
			// region flag only picks which player parameter is checked: isJapanSideStory for Japan
			// builds, isOverseasSideStory otherwise.
			bool		isSideStoryData	= ( mpm.ed.progressSideStoryStages.Count > 0 ) ? true : false;
			if ( isJapanRom == true )
			{
				ChangeStageTypeButtonEnabeld(mpm.ed.playerParamInfo.isJapanSideStory , isSideStoryData );
			}
			else
			{
				ChangeStageTypeButtonEnabeld(mpm.ed.playerParamInfo.isOverseasSideStory , isSideStoryData );
			}
		}

		public void ChangeStageTypeButtonEnabeld( bool isSideStory , bool isStoryData )
		{
			// The side story button shows only when both the player flag and the data are true,
			// and the event button takes its place otherwise. For example, true and true give the
			// side story button, and any false gives the event button.
			bool		isSideStoryButtonActive	= false;
			if ( isSideStory == true )
			{
				if ( isStoryData == true )
				{
					isSideStoryButtonActive	= true;
				}
			}
			mpm.dataPageStoryTop.eventButtonObject.SetActive( !isSideStoryButtonActive );
			mpm.dataPageStoryTop.sideStoryButtonObject.SetActive( isSideStoryButtonActive );
		}
	}
	#endregion

	#region -宝箱ボタン
	/// <summary>
	/// 宝箱ボタンのページ
	/// </summary>
	[System.Serializable]
	public class PageTokkouButton : PageBase
	{
		public PageTokkouButton( ManagerPageBase mpb , Transform root ) : base( mpb , root ) { }

		DataPageTokkouButton pageTokkouButton { get { return mpm.dataPageTokkouButton; } }

		/// <summary>
		/// 開始
		/// </summary>
		public override void Start()
		{
			base.Start();
		}

		/// <summary>
		/// 終了
		/// </summary>
		public override void End()
		{
			base.End();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize()
		{
			// The callback is chosen by category, but each lambda looks up the mission page's
			// banner when it runs, not now. It therefore still finds the banner that SetPageItem
			// creates after this call. Event and Trial pass a null callback.
			System.Action	tokkouResult = null;
			switch ( mpm.selectedCategory )
			{
				case GameConfig.StageCategory.Story:
					tokkouResult = () => {
						mpb.missionPageManager.pageStoryMissionNormal.storyNormalStageBannerItem.SetBannertTransformByMissionSelect( false, mpm.selectedCategory );
					}; 
					break;
				case GameConfig.StageCategory.StoryHard:
					tokkouResult = () => {
						mpb.missionPageManager.pageStoryMissionHard.storyHardStageBannerItem.SetBannertTransformByMissionSelect( false, mpm.selectedCategory );
					};
					break;
				case GameConfig.StageCategory.SideStory:
					tokkouResult = () => {
						mpb.missionPageManager.pageSideStoryMissionNormal.sideStoryNormalStageBannerItem.SetBannertTransformByMissionSelect( false, mpm.selectedCategory );
					};
					break;
				case GameConfig.StageCategory.SideStoryHard:
					tokkouResult = () => {
						mpb.missionPageManager.pageSideStoryMissionHard.sideStoryhardStageBannerItem.SetBannertTransformByMissionSelect( false, mpm.selectedCategory );
					};
					break;
			}

			// selectedCategory must already hold the page's category, which is why every mission
			// page stores it before calling Initialize.
			pageTokkouButton.tokkouButton.Init( mpm.selectedCategory , tokkouResult );
		}

		/// <summary>
		/// 更新
		/// </summary>
		public override void Update()
		{
			base.Update();
		}

		//遷移条件
		public override bool isOnTransitMode( TransitMode transitMode )
		{
			// ミッション選択
			switch( transitMode )
			{
				// The button counts as on for every mission list mode and for play mode, but for
				// no stage list and no top page.
				case TransitMode.Mission_Story_Mission_Normal:
				case TransitMode.Mission_Story_Mission_Hard:
				case TransitMode.Mission_Event_Mission:
				case TransitMode.Mission_Event_Mission_Trial:
				case TransitMode.Mission_PlayMode:
				case TransitMode.Mission_Story_Mission_SideStoryNormal:
				case TransitMode.Mission_Story_Mission_SideStoryHard:
					return true;
			}

			return false;
		}
	}
	#endregion
	#endregion
}
