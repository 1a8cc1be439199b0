/*
 * Runs a debug scene whose sub-pages call server operations and edit player data. Start waits for
 * common scene setup, then builds one page object per root Transform and registers each in the
 * shared page collection. Only after that does it fade out and transit to a start mode chosen from
 * the stored transit parameter. Button handlers play a sound and ask the scene manager for a new
 * transit mode, and BackPage maps the current destination mode to its parent. The friend handlers
 * ask the network manager to add pending dummy friends, one request at a time, and report the
 * outcome in a confirm dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Net;
using UnityEngine;

public partial class DebugAPIPageManager : ManagerPageBase
{
	public DebugAPIPageManager.DataPageDebugBeginnerArchivementMenu dataPageDebugBeginnerArchivementMenu;

	/// <summary>
	/// Each root Transform here is passed, together with this manager, to the constructor of the
	/// matching page object in Start. If one is left unassigned in the scene, its page is built
	/// with a null root.
	/// </summary>
	public Transform rootAPITopPage;

	public Transform rootFriendAPIPage;

	public Transform rootPlayerAPIPage;

	public Transform rootCharaAPIPage;

	public Transform rootMissionAPIPage;

	public Transform rootPvPAPIPage;

	public Transform rootSystemAPIPage;

	public Transform rootNinkaiAPIPage;

	public Transform rootRTPvP2APIPage;

	public Transform rootBannerAPIPage;

	public Transform rootPageStaminaInputWindow;

	public Transform rootPageModItemSelect;

	public Transform rootPageModItemInputWindow;

	public Transform rootPagePlayerRankInputWindow;

	public Transform rootPageAddExpInputWindow;

	public Transform rootPageTutorialInputWindow;

	public Transform rootPageModLoginInputWindow;

	public Transform rootPageStoryDemoStageSelect;

	public Transform rootPageStoryDemoMissionSelect;

	public Transform rootPageStoryDemoStorySelect;

	public Transform rootPageModMissionSelect;

	public Transform rootPageMissionSupport;

	public Transform rootPageModMissionSelectIndividual;

	public Transform rootPagePvPEnergyInputWindow;

	public Transform rootPageModPvPPointInputWindow;

	public Transform rootPageModPvPWinLoseInputWindow;

	public Transform rootPageAddChara;

	public Transform rootPageModChara;

	public Transform rootPageModBook;

	public Transform rootPageListExtending;

	public Transform rootPageExtendListSelect;

	public Transform rootPageWinLoseInputWindow;

	public Transform rootPageNinkaiRankTitleWinInputWindow;

	public Transform rootPageTitlePointInputWindow;

	public Transform rootPageRankPointInputWindow;

	public Transform rootPageNekoBaaCoinInputWindow;

	public Transform rootPageNinkaiMatchingGroupWindow;

	public Transform rootGahsaAPITopPage;

	public Transform rootpageGashaCountResetWindow;

	public Transform rootPageModStepGashaWindow;

	public Transform rootPageNinkaiLockStateWindow;

	public Transform rootPageDialogWindow;

	public Transform rootPageFrameDialogSelect;

	public Transform rootPageBeginnerAchievementUpdate;

	public Transform rootPageRTPvP2RankTitleWinInputWindow;

	public Transform rootPageRTPvP2MatchingGroupWindow;

	public Transform rootPageRTPvP2LockStateWindow;

	public Transform rootPageRTPvP2SpecialRule;

	public Transform rootPageUserDetailView;

	public Transform rootPageDialogWindowEmptySpace;

	public Transform rootPageModFreeGashaWindow;

	public Transform rootPageCheckBannerURL;

	public Transform rootPageCheckConnectSkill;

	private Dictionary<string, CharaBookData> bookList = new Dictionary<string, CharaBookData>();

	/// <summary>
	/// These page objects stay null until Start has passed its initialization wait. Start creates
	/// each one and registers it with the page collection in the same expression.
	/// </summary>
	private DebugAPIPageManager.APITopPage apiTopPage;

	private DebugAPIPageManager.FriendAPIPage friendAPIPage;

	private DebugAPIPageManager.PlayerAPIPage playerAPIPage;

	private DebugAPIPageManager.CharaAPIPage charaAPIPage;

	private DebugAPIPageManager.MissionAPIPage missionAPIPage;

	private DebugAPIPageManager.PvPAPIPage pvpAPIPage;

	private DebugAPIPageManager.SystemAPIPage systemAPIPage;

	private DebugAPIPageManager.NinkaiAPIPage ninkaiAPIPage;

	private DebugAPIPageManager.RTPvP2APIPage rtpvp2APIPage;

	private DebugAPIPageManager.BannerAPIPage bannerAPIPage;

	private uint itemType;

	private uint presentType;

	private DebugAPIPageManager.PageStaminaInputWindow pageStaminaInputWindow;

	private DebugAPIPageManager.PageModItemSelect pageModItemSelect;

	private DebugAPIPageManager.PageModItemInputWindow pageModItemInputWindow;

	private DebugAPIPageManager.PagePlayerRankInputWindow pagePlayerRankInputWindow;

	private DebugAPIPageManager.PageAddExpInputWindow pageAddExpInputWindow;

	private DebugAPIPageManager.PageTutorialInputWindow pageTutorialInputWindow;

	private DebugAPIPageManager.PageModLoginInputWindow pageModLoginInputWindow;

	private DebugAPIPageManager.PageStoryDemoStageSelect pageStoryDemoStageSelect;

	private DebugAPIPageManager.PageStoryDemoMissionSelect pageStoryDemoMissionSelect;

	private DebugAPIPageManager.PageStoryDemoStorySelect pageStoryDemoStorySelect;

	private DebugAPIPageManager.PageStoryDemoPlayer pageStoryDemoPlayer;

	private DebugAPIPageManager.PageModMissionSelect pageModMissionSelect;

	private DebugAPIPageManager.PageMissionSupport pageMissionSupport;

	private DebugAPIPageManager.PageModMissionIndividual pageModMissionIndividual;

	private DebugAPIPageManager.PagePvPEnergyInputWindow pagePvPEnergyInputWindow;

	private DebugAPIPageManager.PageModPvPPointInputWindow pageModPvPPointInputWindow;

	private DebugAPIPageManager.PageModPvPWinLoseInputWindow pageModPvPWinLoseInputWindow;

	private DebugAPIPageManager.PageAddChara pageAddChara;

	private DebugAPIPageManager.PageModChara pageModChara;

	private DebugAPIPageManager.PageModBook pageModBook;

	private DebugAPIPageManager.PageListExtending pageListExtending;

	private DebugAPIPageManager.PageExtendListSelect pageExtendListSelect;

	private DebugAPIPageManager.PageWinLoseInputWindow pageWinLoseInputWindow;

	private DebugAPIPageManager.PageNinkaiRankTitleWinInputWindow pageNinkaiRankTitleWinInputWindow;

	private DebugAPIPageManager.PageTitlePointInputWindow pageTitlePointInputWindow;

	private DebugAPIPageManager.PageRankPointInputWindow pageRankPointInputWindow;

	private DebugAPIPageManager.PageNekoBaaCoinInputWindow pageNekoBaaCoinInputWindow;

	private DebugAPIPageManager.PageNinkaiMatchingGroupWindow pageNinkaiMatchingGroupWindow;

	private DebugAPIPageManager.GashaAPIPage gashaAPIPage;

	private DebugAPIPageManager.PageGashaCountResetWindow pageGashaCountResetWindow;

	private DebugAPIPageManager.PageModStepGashaWindow pageModStepGashaWindow;

	private DebugAPIPageManager.PageNinkaiLockStateWindow pageNinkaiLockStateWindow;

	private DebugAPIPageManager.PageDialogWindow pageDialogWindow;

	private DebugAPIPageManager.PageFrameDialogSelect pageFrameDialogSelect;

	private DebugAPIPageManager.PageRTPvP2RankTitleWinInputWindow pageRTPvP2RankTitleWinInputWindow;

	private DebugAPIPageManager.PageRTPvP2MatchingGroupWindow pageRTPvP2MatchingGroupWindow;

	private DebugAPIPageManager.PageRTPvP2LockStateWindow pageRTPvP2LockStateWindow;

	private DebugAPIPageManager.PageDebugSpecialRule pageRTPvP2SpecialRule;

	private DebugAPIPageManager.BeginnerArchivementAPIPage pageBeginnerArchivementAPI;

	private DebugAPIPageManager.PageUserDetailView pageUserDetailView;

	private DebugAPIPageManager.PageDialogWindowEmptySpace pageDialogWindowEmptySpace;

	private DebugAPIPageManager.PageModFreeGashaWindow pageModFreeGashaWindow;

	private DebugAPIPageManager.PageCheckBannerURL pageCheckBannerURL;

	private DebugAPIPageManager.PageCheckConnectSkill pageCheckConnectSkill;

	/// <summary>
	/// BackPage reads this when leaving Debug_ModItemSelect, because two parent pages share that
	/// selector. A value of 0 goes back to the player page and 1 goes back to the system page. Any
	/// other value makes no transit, so the back button does nothing there.
	/// </summary>
	private int OnClickButton_Type;

	public DebugAPIPageManager.DataPageDebugGashaMenu dataPageDebugGashaMenu;

	public DebugAPIPageManager.DataPageAddCharaParam dataPageAddCharaParam;

	public bool ExclusionUnitButton_State;

	public CommonButtonSetting ExclusionUnitButtonLabel;

	public bool TokkouUnitButton_State;

	public CommonButtonSetting TokkouUnitButtonLabel;

	public bool DebugUnitButton_State;

	public CommonButtonSetting DebugUnitButtonLabel;

	public DebugAPIPageManager.DataPageAddExpInputWindow dataPageAddExpInputWindow;

	public DebugAPIPageManager.DataPageCheckBannerURL dataPageCheckBannerURL;

	public DebugAPIPageManager.DataPageCheckConnectSkill dataPageCheckConnectSkill;

	public DebugAPIPageManager.DataPageDebugSpecialRule dataPageDebugSpecialRule;

	public Action openMethod;

	public DebugAPIPageManager.DataPageFrameDialogSelect dataPageFrameDialogSelect;

	public DebugAPIPageManager.DataPageListExtending dataPageListExtending;

	/// <summary>
	/// The per-page icon grid is a fixed 5 by 5 layout.
	/// </summary>
	public const int iconVerticalCount = 5;

	public const int iconHorizontalCount = 5;

	/// <summary>
	/// This equals iconVerticalCount times iconHorizontalCount, 5 × 5 = 25. The product is written
	/// as a literal, so the three constants must be kept in step by hand.
	/// </summary>
	public const int iconPageCount = 25;

	public DebugAPIPageManager.DataPageModBookParam dataPageModBookParam;

	public DebugAPIPageManager.DataPageModCharaParam dataPageModCharaParam;

	public DebugAPIPageManager.DataPageModFreeGashaWindow dataPageModFreeGashaWindow;

	public DebugAPIPageManager.DataPageModItemInputWindow dataPageModItemInputWindow;

	public DebugAPIPageManager.DataPageModItemSelect dataPageModItemSelect;

	public DebugAPIPageManager.DataPageModLoginInputWindow dataPageModLoginInputWindow;

	public DebugAPIPageManager.DataPageModMissionIndividual dataPageModMissionIndividual;

	public DebugAPIPageManager.DataPagePvPEnergyInputWindow dataPagePvPEnergyInputWindow;

	public DebugAPIPageManager.DataPageModPvPPointInputWindow dataPageModPvPPointInputWindow;

	public DebugAPIPageManager.DataPageModPvPWinLoseInputWindow dataPageModPvPWinLoseInputWindow;

	public DebugAPIPageManager.DataPageModStepGashaWindow dataPageModStepGashaWindow;

	public DebugAPIPageManager.DataPageNinkaiLockStateWindow dataPageNinkaiLockStateWindow;

	public DebugAPIPageManager.DataPageNinkaiMatchingGroupWindow dataPageNinkaiMatchingGroupWindow;

	public DebugAPIPageManager.DataPageNinkaiRankTitleWinInputWindow dataPageNinkaiRankTitleWinInputWindow;

	public DebugAPIPageManager.DataPagePlayerRankInputWindow dataPagePlayerRankInputWindow;

	public DebugAPIPageManager.DataPageRTPvP2LockStateWindow dataPageRTPvP2LockStateWindow;

	public DebugAPIPageManager.DataPageRTPvP2MatchingGroupWindow dataPageRTPvP2MatchingGroupWindow;

	public DebugAPIPageManager.DataPageRTPvP2RankTitleWinInputWindow dataPageRTPvP2RankTitleWinInputWindow;

	public DebugAPIPageManager.DataPageRankPointInputWindow dataPageRankPointInputWindow;

	public DebugAPIPageManager.DataPageStaminaInputWindow dataPageStaminaInputWindow;

	public DebugAPIPageManager.DataPageStoryDemoMissionSelect dataPageStoryDemoMissionSelect;

	public DebugAPIPageManager.DataPageStoryDemoStageSelect dataPageStoryDemoStageSelect;

	public DebugAPIPageManager.DataPageStoryDemoStorySelect dataPageStoryDemoStorySelect;

	public DebugAPIPageManager.DataPageTitlePointInputWindow dataPageTitlePointInputWindow;

	public DebugAPIPageManager.DataPageUserDetailView dataPageUserDetailView;

	public DebugAPIPageManager.DataPageWinLoseInputWindow dataPageWinLoseInputWindow;

	public DebugAPIPageManager.DataPageGashaCountResetWindow dataPageGashaCountResetWindow;

	/// <summary>
	/// This is a Unity coroutine, and it checks the common-initialization flag once per frame until
	/// it turns true. Page objects are built only after that, so their constructors run against a
	/// scene that is already set up.
	/// </summary>
	private IEnumerator Start()
	{
		while (!SceneManager.isInitializeCommon)
		{
			yield return null;
		}
		// Each statement does three things: it constructs a page with this manager and its root,
		// stores it in its field, and registers it in pages. The field and the registered entry
		// are therefore the same object.
		pages.AddPage(this.apiTopPage = new DebugAPIPageManager.APITopPage(this, this.rootAPITopPage));
		pages.AddPage(this.friendAPIPage = new DebugAPIPageManager.FriendAPIPage(this, this.rootFriendAPIPage));
		pages.AddPage(this.playerAPIPage = new DebugAPIPageManager.PlayerAPIPage(this, this.rootPlayerAPIPage));
		pages.AddPage(this.charaAPIPage = new DebugAPIPageManager.CharaAPIPage(this, this.rootCharaAPIPage));
		pages.AddPage(this.missionAPIPage = new DebugAPIPageManager.MissionAPIPage(this, this.rootMissionAPIPage));
		pages.AddPage(this.pvpAPIPage = new DebugAPIPageManager.PvPAPIPage(this, this.rootPvPAPIPage));
		pages.AddPage(this.systemAPIPage = new DebugAPIPageManager.SystemAPIPage(this, this.rootSystemAPIPage));
		pages.AddPage(this.ninkaiAPIPage = new DebugAPIPageManager.NinkaiAPIPage(this, this.rootNinkaiAPIPage));
		pages.AddPage(this.rtpvp2APIPage = new DebugAPIPageManager.RTPvP2APIPage(this, this.rootRTPvP2APIPage));
		pages.AddPage(this.bannerAPIPage = new DebugAPIPageManager.BannerAPIPage(this, this.rootBannerAPIPage));
		pages.AddPage(this.pageStaminaInputWindow = new DebugAPIPageManager.PageStaminaInputWindow(this, this.rootPageStaminaInputWindow));
		pages.AddPage(this.pageModItemSelect = new DebugAPIPageManager.PageModItemSelect(this, this.rootPageModItemSelect));
		pages.AddPage(this.pageModItemInputWindow = new DebugAPIPageManager.PageModItemInputWindow(this, this.rootPageModItemInputWindow));
		pages.AddPage(this.pagePlayerRankInputWindow = new DebugAPIPageManager.PagePlayerRankInputWindow(this, this.rootPagePlayerRankInputWindow));
		pages.AddPage(this.pageAddExpInputWindow = new DebugAPIPageManager.PageAddExpInputWindow(this, this.rootPageAddExpInputWindow));
		pages.AddPage(this.pageTutorialInputWindow = new DebugAPIPageManager.PageTutorialInputWindow(this, this.rootPageTutorialInputWindow));
		pages.AddPage(this.pageModLoginInputWindow = new DebugAPIPageManager.PageModLoginInputWindow(this, this.rootPageModLoginInputWindow));
		pages.AddPage(this.pageStoryDemoStageSelect = new DebugAPIPageManager.PageStoryDemoStageSelect(this, this.rootPageStoryDemoStageSelect));
		pages.AddPage(this.pageStoryDemoMissionSelect = new DebugAPIPageManager.PageStoryDemoMissionSelect(this, this.rootPageStoryDemoMissionSelect));
		pages.AddPage(this.pageStoryDemoStorySelect = new DebugAPIPageManager.PageStoryDemoStorySelect(this, this.rootPageStoryDemoStorySelect));
		// The story demo player is the one page built without a root Transform; null is passed in
		// its place.
		pages.AddPage(this.pageStoryDemoPlayer = new DebugAPIPageManager.PageStoryDemoPlayer(this, null));
		pages.AddPage(this.pageModMissionSelect = new DebugAPIPageManager.PageModMissionSelect(this, this.rootPageModMissionSelect));
		pages.AddPage(this.pageMissionSupport = new DebugAPIPageManager.PageMissionSupport(this, this.rootPageMissionSupport));
		pages.AddPage(this.pageModMissionIndividual = new DebugAPIPageManager.PageModMissionIndividual(this, this.rootPageModMissionSelectIndividual));
		pages.AddPage(this.pagePvPEnergyInputWindow = new DebugAPIPageManager.PagePvPEnergyInputWindow(this, this.rootPagePvPEnergyInputWindow));
		pages.AddPage(this.pageModPvPPointInputWindow = new DebugAPIPageManager.PageModPvPPointInputWindow(this, this.rootPageModPvPPointInputWindow));
		pages.AddPage(this.pageModPvPWinLoseInputWindow = new DebugAPIPageManager.PageModPvPWinLoseInputWindow(this, this.rootPageModPvPWinLoseInputWindow));
		pages.AddPage(this.pageAddChara = new DebugAPIPageManager.PageAddChara(this, this.rootPageAddChara));
		pages.AddPage(this.pageModChara = new DebugAPIPageManager.PageModChara(this, this.rootPageModChara));
		pages.AddPage(this.pageModBook = new DebugAPIPageManager.PageModBook(this, this.rootPageModBook));
		pages.AddPage(this.pageListExtending = new DebugAPIPageManager.PageListExtending(this, this.rootPageListExtending));
		pages.AddPage(this.pageExtendListSelect = new DebugAPIPageManager.PageExtendListSelect(this, this.rootPageExtendListSelect));
		pages.AddPage(this.pageWinLoseInputWindow = new DebugAPIPageManager.PageWinLoseInputWindow(this, this.rootPageWinLoseInputWindow));
		pages.AddPage(this.pageNinkaiRankTitleWinInputWindow = new DebugAPIPageManager.PageNinkaiRankTitleWinInputWindow(this, this.rootPageNinkaiRankTitleWinInputWindow));
		pages.AddPage(this.pageTitlePointInputWindow = new DebugAPIPageManager.PageTitlePointInputWindow(this, this.rootPageTitlePointInputWindow));
		pages.AddPage(this.pageRankPointInputWindow = new DebugAPIPageManager.PageRankPointInputWindow(this, this.rootPageRankPointInputWindow));
		pages.AddPage(this.pageNekoBaaCoinInputWindow = new DebugAPIPageManager.PageNekoBaaCoinInputWindow(this, this.rootPageNekoBaaCoinInputWindow));
		pages.AddPage(this.pageNinkaiMatchingGroupWindow = new DebugAPIPageManager.PageNinkaiMatchingGroupWindow(this, this.rootPageNinkaiMatchingGroupWindow));
		pages.AddPage(this.gashaAPIPage = new DebugAPIPageManager.GashaAPIPage(this, this.rootGahsaAPITopPage));
		pages.AddPage(this.pageGashaCountResetWindow = new DebugAPIPageManager.PageGashaCountResetWindow(this, this.rootpageGashaCountResetWindow));
		pages.AddPage(this.pageModStepGashaWindow = new DebugAPIPageManager.PageModStepGashaWindow(this, this.rootPageModStepGashaWindow));
		pages.AddPage(this.pageNinkaiLockStateWindow = new DebugAPIPageManager.PageNinkaiLockStateWindow(this, this.rootPageNinkaiLockStateWindow));
		pages.AddPage(this.pageDialogWindow = new DebugAPIPageManager.PageDialogWindow(this, this.rootPageDialogWindow));
		pages.AddPage(this.pageFrameDialogSelect = new DebugAPIPageManager.PageFrameDialogSelect(this, this.rootPageFrameDialogSelect));
		pages.AddPage(this.pageRTPvP2RankTitleWinInputWindow = new DebugAPIPageManager.PageRTPvP2RankTitleWinInputWindow(this, this.rootPageRTPvP2RankTitleWinInputWindow));
		pages.AddPage(this.pageRTPvP2MatchingGroupWindow = new DebugAPIPageManager.PageRTPvP2MatchingGroupWindow(this, this.rootPageRTPvP2MatchingGroupWindow));
		pages.AddPage(this.pageRTPvP2LockStateWindow = new DebugAPIPageManager.PageRTPvP2LockStateWindow(this, this.rootPageRTPvP2LockStateWindow));
		pages.AddPage(this.pageRTPvP2SpecialRule = new DebugAPIPageManager.PageDebugSpecialRule(this, this.rootPageRTPvP2SpecialRule));
		pages.AddPage(this.pageBeginnerArchivementAPI = new DebugAPIPageManager.BeginnerArchivementAPIPage(this, this.rootPageBeginnerAchievementUpdate));
		pages.AddPage(this.pageUserDetailView = new DebugAPIPageManager.PageUserDetailView(this, this.rootPageUserDetailView));
		pages.AddPage(this.pageDialogWindowEmptySpace = new DebugAPIPageManager.PageDialogWindowEmptySpace(this, this.rootPageDialogWindowEmptySpace));
		pages.AddPage(this.pageModFreeGashaWindow = new DebugAPIPageManager.PageModFreeGashaWindow(this, this.rootPageModFreeGashaWindow));
		pages.AddPage(this.pageCheckBannerURL = new DebugAPIPageManager.PageCheckBannerURL(this, this.rootPageCheckBannerURL));
		pages.AddPage(this.pageCheckConnectSkill = new DebugAPIPageManager.PageCheckConnectSkill(this, this.rootPageCheckConnectSkill));
		// This flag is set only after every page is registered. OnEnable checks it, so re-enabling
		// the object can never trigger a transit before the pages exist.
		isStartDone = true;
		// The first transit happens inside the fade-out callback, and isReady is raised only after
		// TransitPage has been called. Anything that waits on isReady therefore sees a page
		// already chosen.
		this.cm.SceneFadeOut(delegate
		{
			// CheckStartTransitMode receives Debug_APITop and the transit parameter held in ed,
			// and its result names the first page to show.
			this.TransitPage(this.CheckStartTransitMode(TransitMode.Debug_APITop, this.ed.transitParam));
			this.isReady = true;
		});
		yield break;
	}

	/// <summary>
	/// This repeats Start's fade-and-transit each time the object is re-enabled. On the first
	/// enable, Start has not yet set isStartDone, so nothing happens here and Start does the work
	/// instead. This keeps the opening transit from running twice.
	/// </summary>
	private void OnEnable()
	{
		if (SceneManager.isInitializeCommon && isStartDone)
		{
			this.cm.SceneFadeOut(delegate
			{
				this.TransitPage(this.CheckStartTransitMode(TransitMode.Debug_APITop, this.ed.transitParam));
				this.isReady = true;
			});
		}
	}

	/// <summary>
	/// The base Awake runs first, and then this scene identifies itself as SceneDebugAPI through
	/// SetParam.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		this.SetParam(SceneList.SceneDebugAPI);
	}

	/// <summary>
	/// This only forwards to the base Update; no per-frame logic is added here.
	/// </summary>
	protected override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// Plays the cancel sound, then delegates the actual navigation to BackPage.
	/// </summary>
	public void OnClickBack()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.BackPage();
	}

	/// <summary>
	/// Works out the parent page from ed.transitParam.to, the destination of the last transit, cast
	/// to TransitMode. Any mode not listed, including Debug_GashaAPI and Debug_APITop itself, falls
	/// to the default and returns to the top page. For example, from Debug_StoryDemoStorySelect,
	/// four back presses go to StoryDemoMissionSelect, then StoryDemoStageSelect, then MissionAPI,
	/// then APITop.
	/// </summary>
	public void BackPage()
	{
		switch ((TransitMode)this.ed.transitParam.to)
		{
		// All the category pages reached from the top page return straight to it.
		case TransitMode.Debug_FriendAPI:
		case TransitMode.Debug_PlayerAPI:
		case TransitMode.Debug_CharaAPI:
		case TransitMode.Debug_MissionAPI:
		case TransitMode.Debug_PvPAPI:
		case TransitMode.Debug_SystemAPI:
		case TransitMode.Debug_NinkaiAPI:
		case TransitMode.Debug_RTPvP2API:
		case TransitMode.Debug_BannerAPI:
			this.sm.TransitTo(TransitMode.Debug_APITop, false, false);
			break;
		// The stamina, rank, experience and list-extension windows are children of the player
		// page.
		case TransitMode.Debug_StaminaInput:
		case TransitMode.Debug_PlayerRankInput:
		case TransitMode.Debug_AddExpInput:
		case TransitMode.Debug_ListExtending:
		case TransitMode.Debug_ListExtendSelect:
			this.sm.TransitTo(TransitMode.Debug_PlayerAPI, false, false);
			break;
		// Item selection is shared by the player and system pages, so OnClickButton_Type decides
		// which of the two to return to.
		case TransitMode.Debug_ModItemSelect:
			if (this.OnClickButton_Type == 0)
			{
				this.sm.TransitTo(TransitMode.Debug_PlayerAPI, false, false);
			}
			else if (this.OnClickButton_Type == 1)
			{
				this.sm.TransitTo(TransitMode.Debug_SystemAPI, false, false);
			}
			break;
		// The story demo chain unwinds one level at a time. Only its first page, stage select,
		// returns to the mission page.
		case TransitMode.Debug_StoryDemoStageSelect:
		case TransitMode.Debug_ModMissionSelect:
		case TransitMode.Debug_MissionSupport:
		case TransitMode.Debug_ModMissionIndividual:
			this.sm.TransitTo(TransitMode.Debug_MissionAPI, false, false);
			break;
		case TransitMode.Debug_StoryDemoMissionSelect:
			this.sm.TransitTo(TransitMode.Debug_StoryDemoStageSelect, false, false);
			break;
		case TransitMode.Debug_StoryDemoStorySelect:
			this.sm.TransitTo(TransitMode.Debug_StoryDemoMissionSelect, false, false);
			break;
		// Both input windows go back to the item selector. From there, the next back press again
		// depends on OnClickButton_Type.
		case TransitMode.Debug_ModItemInput:
		case TransitMode.Debug_NekoBaaCoinInputWindow:
			this.sm.TransitTo(TransitMode.Debug_ModItemSelect, false, false);
			break;
		// The present-box and beginner-achievement pages return to the system page.
		case TransitMode.Debug_AddPresentBox:
		case TransitMode.Debug_BeginnerAchievementUpdate:
			this.sm.TransitTo(TransitMode.Debug_SystemAPI, false, false);
			break;
		case TransitMode.Debug_PvPEnergyInput:
		case TransitMode.Debug_ModPvPPointInput:
		case TransitMode.Debug_ModPvPWinLoseInput:
			this.sm.TransitTo(TransitMode.Debug_PvPAPI, false, false);
			break;
		// The login, dialog and user-detail pages also return to the system page.
		case TransitMode.Debug_ModLoginInput:
		case TransitMode.Debug_DialogWindow:
		case TransitMode.Debug_UserDetailView:
			this.sm.TransitTo(TransitMode.Debug_SystemAPI, false, false);
			break;
		// The frame selector belongs to the dialog window, so the dialog window is restored before
		// the system page.
		case TransitMode.Debug_FrameDialogSelect:
			this.sm.TransitTo(TransitMode.Debug_DialogWindow, false, false);
			break;
		// All Ninkai input and setting windows return to the Ninkai page.
		case TransitMode.Debug_WinLoseInputWindow:
		case TransitMode.Debug_NinkaiRankTitleWinInputWindow:
		case TransitMode.Debug_TitlePointInputWindow:
		case TransitMode.Debug_RankPointInputWindow:
		case TransitMode.Debug_NinkaiMatchingGroupWindow:
		case TransitMode.Debug_NinkaiLockStateWindow:
			this.sm.TransitTo(TransitMode.Debug_NinkaiAPI, false, false);
			break;
		// The gasha reset, step and free windows go back to the gasha page. That page is not a
		// case of its own, so it then falls to the default.
		case TransitMode.Debug_GashaCountResetWindow:
		case TransitMode.Debug_ModStepGashaWindow:
		case TransitMode.Debug_ModFreeGashaWindow:
			this.sm.TransitTo(TransitMode.Debug_GashaAPI, false, false);
			break;
		// The RTPvP2 rank, matching, lock and special-rule windows return to the RTPvP2 page.
		case TransitMode.Debug_RTPvP2RankTitleWinInputWindow:
		case TransitMode.Debug_RTPvP2MatchingGroupWindow:
		case TransitMode.Debug_RTPvP2LockStateWindow:
		case TransitMode.Debug_RTPvP2SpecialRule:
			this.sm.TransitTo(TransitMode.Debug_RTPvP2API, false, false);
			break;
		// The banner URL check returns to the banner page, and the connect-skill check returns to
		// the chara page.
		case TransitMode.Debug_CheckBannerURL:
			this.sm.TransitTo(TransitMode.Debug_BannerAPI, false, false);
			break;
		case TransitMode.Debug_CheckConnectSkill:
			this.sm.TransitTo(TransitMode.Debug_CharaAPI, false, false);
			break;
		default:
			this.sm.TransitTo(TransitMode.Debug_APITop, false, false);
			break;
		}
	}

	/// <summary>
	/// Leaves the debug scene entirely by loading SceneHome in mode Home_Home, rather than moving
	/// between pages inside this scene.
	/// </summary>
	public void OnClickBackHome()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home, false, false, null);
	}

	/// <summary>
	/// Every category button from here through OnClickBannerAPI follows the same pattern: play the
	/// select sound, then transit to that category's mode. BackPage returns each of these modes to
	/// the top page.
	/// </summary>
	public void OnClickFriendAPI()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.sm.TransitTo(TransitMode.Debug_FriendAPI, false, false);
	}

	public void OnClickPlayerAPI()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.sm.TransitTo(TransitMode.Debug_PlayerAPI, false, false);
	}

	public void OnClickCharaAPI()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.sm.TransitTo(TransitMode.Debug_CharaAPI, false, false);
	}

	public void OnClickMissionAPI()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.sm.TransitTo(TransitMode.Debug_MissionAPI, false, false);
	}

	public void OnClickPvPAPI()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.sm.TransitTo(TransitMode.Debug_PvPAPI, false, false);
	}

	public void OnClickNinkaiAPI()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.sm.TransitTo(TransitMode.Debug_NinkaiAPI, false, false);
	}

	public void OnClickSystemAPI()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.sm.TransitTo(TransitMode.Debug_SystemAPI, false, false);
	}

	public void OnClickGashaAPI()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.sm.TransitTo(TransitMode.Debug_GashaAPI, false, false);
	}

	public void OnClickRTPvP2API()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.sm.TransitTo(TransitMode.Debug_RTPvP2API, false, false);
	}

	public void OnClickBannerAPI()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.sm.TransitTo(TransitMode.Debug_BannerAPI, false, false);
	}

	/// <summary>
	/// Sends one add-friend request and shows the result once the response arrives. Nothing on this
	/// path blocks a second click before the callback runs.
	/// </summary>
	public void OnClickAddFriendRequest()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.nm.AddFriendRequest(delegate(CommonData res)
		{
			// Success is judged only by status_code cast to StatusCode; any value other than OK
			// counts as a failure.
			StatusCode code = (StatusCode)res.status_code;
			if (code == StatusCode.OK)
			{
				// The message reports that a dummy friend awaiting approval was added. On either
				// outcome, closing the dialog transits to the friend page again.
				this.OpenConfirmDialog(string.Empty, "承認待ちダミーフレンドを追加しました", delegate()
				{
					this.sm.TransitTo(TransitMode.Debug_FriendAPI, false, false);
				}, false);
			}
			else
			{
				this.OpenConfirmDialog(string.Empty, "承認待ちダミーフレンド追加に失敗しました", delegate()
				{
					this.sm.TransitTo(TransitMode.Debug_FriendAPI, false, false);
				}, false);
			}
		});
	}

	public void OnClickAutoAddFriend()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		// Requests a single friend through the same sequential coroutine used for three.
		base.StartCoroutine(this.AutoAddFriends(1));
	}

	public void OnClickAutoAdd3Friends()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		// Requests three friends, sent one after another rather than all at once.
		base.StartCoroutine(this.AutoAddFriends(3));
	}

	/// <summary>
	/// Sends up to num add-friend requests with only one in flight at a time, and stops early at
	/// the first non-OK response. The doConnect gate closes when a request is sent and reopens in
	/// its callback. For example, with num = 3 and all OK, count becomes 1, 2 and 3 over three
	/// callbacks and the loop exits. If the second response fails, count is 2, success is false,
	/// and the loop ends after two requests.
	/// </summary>
	private IEnumerator AutoAddFriends(int num)
	{
		int count = 0;
		bool success = true;
		bool doConnect = true;
		// The loop ends only through values set by the callbacks, so it keeps yielding for as long
		// as a response is outstanding.
		while (count < num && success)
		{
			if (doConnect)
			{
				doConnect = false;
				// These locals are captured by the lambda, so the callback's writes to success,
				// doConnect and count are visible to the loop on its next frame.
				this.nm.AddFriendRequest(delegate(CommonData res)
				{
					success = (StatusCode)res.status_code == StatusCode.OK;
					doConnect = true;
					// count rises on failure as well. It therefore counts responses received, not
					// friends successfully added.
					count++;
				});
			}
			// Yields one frame per pass, so waiting for a response never blocks the main thread.
			yield return null;
		}
		// One dialog is shown for the whole batch, and it reflects only the last response
		// received. Closing it returns to the friend page.
		this.OpenConfirmDialog(string.Empty, success ? "承認待ちダミーフレンドを追加しました" : "承認待ちダミーフレンド追加に失敗しました", delegate()
		{
			this.sm.TransitTo(TransitMode.Debug_FriendAPI, false, false);
		}, false);
	}
}
