/*
 * Builds and drives the tutorial overlay pages: the left and right navigation messages, a paged
 * description window, the beginner achievement and description windows, an achievement telop and a
 * reward confirm dialog. Each page is a nested PageBase subclass registered in Start and shown by
 * calling TransitPage with a TransitMode that its isOnTransitMode accepts. Description text is
 * split into bracketed tags and text runs, turned into a DescriptionObject list, and any textures
 * it needs are loaded one at a time. NGUI objects are then created for each entry and stacked
 * vertically by ResizeDescriptionObject. Achievement telops queue in reserveAchievementTelop and
 * are drained from Update, at most one per frame, when no other window or dialog is showing.
 * previousNews and previousDescription remember which ids have already opened for the current
 * destination, so each opens once per visit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class TutorialPageManager : ManagerPageBase
{
	/// <summary>
	/// Vertical offset of the navigation message windows: Top entries place them at +300, Bottom
	/// entries at -300 and Center entries at 0.
	/// </summary>
	public const float TUTORIAL_MESSAGE_HEIGHT = 300.0f;

	/// <summary>
	/// Achievement keys waiting for a telop or beginner popup. AddAchievementTelop appends to it,
	/// and OpenAchievementTelop consumes entries, first removing any whose reward has already been
	/// received. Duplicates are not filtered.
	/// </summary>
	[HideInInspector] public List<Net.AchievementKeyData> reserveAchievementTelop = new List<Net.AchievementKeyData>();

	/// <summary>
	/// Per-destination record of news ids already opened. OpenNowNewsWindow and OpenNewsWindow call
	/// CheckTransitAndClear before reading noList, so ids from an earlier destination do not
	/// suppress news here.
	/// </summary>
	public PreviousInfo previousNews = new PreviousInfo();
	public PreviousInfo previousDescription = new PreviousInfo();

	/// <summary>
	/// One-shot hook that OnClickDescriptionEvent invokes and then clears, whether or not a
	/// description window was open.
	/// </summary>
	public System.Action closeButtonCallBack;

	/// <summary>
	/// Pairs a destination TransitMode with the ids shown while that mode was current. Example:
	/// description 5 opens at Home, so noList is {5}. A later call with Home keeps the list and 5
	/// is skipped. A call with any other mode clears the list first.
	/// </summary>
	public class PreviousInfo
	{
		public TransitMode transitMode;
		public List<int> noList = new List<int>();

		public PreviousInfo()
		{
			transitMode = TransitMode.Common_None;
			noList = new List<int>();
		}

		public bool IsDifferentTransit(TransitMode _transitMode)
		{
			return transitMode != _transitMode;
		}

		/// <summary>
		/// Must run before noList is consulted. When the mode differs, the list is emptied, and the
		/// new mode is then stored in every case.
		/// </summary>
		public void CheckTransitAndClear(TransitMode _transitMode)
		{
			if (IsDifferentTransit(_transitMode))
			{
				noList.Clear();
			}
			transitMode = _transitMode;
		}
	}

	/// <summary>
	/// Inspector references for the reward confirm dialog. iconGrid is emptied and refilled with
	/// one icon per reward each time PageAchievementRewardConfirm.Open runs, using the unit prefab
	/// pair or the present prefab.
	/// </summary>
	[System.Serializable]
	public class DataPageAchievementRewardConfirm : CommonDialogSetting
	{
		public UIGrid iconGrid;
		public Transform iconGridAnchor;
		public UILabel detailLabel;

		public GameObject unitIconPrefab;
		public GameObject unitIconTexturePrefab;
		public GameObject unitPresentIconPrefab;
	}
	[SerializeField]
	public DataPageAchievementRewardConfirm dataPageAchievementRewardConfirm;

	/// <summary>
	/// Holds the single label whose text PageAchievementTelop.Open formats from the achievement
	/// title.
	/// </summary>
	[System.Serializable]
	public class DataPageAchievementTelop
	{
		public UILabel messageLabel;
	}
	[SerializeField]
	public DataPageAchievementTelop dataPageAchievementTelop;

	/// <summary>
	/// Derives from the beginner description data, so PageBeginnerAchievement can pass it wherever
	/// a DataPageBeginnerDescription or DataDescriptionBase is expected. It adds the stamp,
	/// progress and button widgets.
	/// </summary>
	[System.Serializable]
	public class DataPageBeginnerAchievement : DataPageBeginnerDescription
	{
		public UITexture stamp;
		public TweenScale stampTween;
		public UILabel titleLabel;
		public UISlider progressSlider;
		public UILabel progressLabel;
		public GameObject jumpButotn;
		public GameObject receiveButton;
		public CommonButtonSetting closeButton;

		/// <summary>
		/// Set by PageBeginnerAchievement.OpenAchievement and by OpenRankAchievementWindow. Read
		/// while loading the page, by LoadDescriptionText and CreateLabel for {0}/{1} placeholders,
		/// and by OnClickAchievementReceive.
		/// </summary>
		[HideInInspector]public ShinobiAchievementsData achievementData = null;
		[HideInInspector]public Net.AchievementKeyData achievementKeyData = null;
	}
	[SerializeField]
	public DataPageBeginnerAchievement dataPageBeginnerAchievement;

	/// <summary>
	/// Adds the one-button and two-button parents that SetButtonNumber toggles, plus the parent and
	/// prefab used by SetRewards to build the reward list.
	/// </summary>
	[System.Serializable]
	public class DataPageBeginnerDescription : DataDescriptionBase
	{
		public GameObject ButtonOneParent;
		public GameObject ButtonTwoParent;

		public Transform rewardParent;
		public GameObject rewardPrefab;
	}
	[SerializeField]
	public DataPageBeginnerDescription dataPageBeginnerDescription;

	/// <summary>
	/// Two alternative window layouts. dataDescription1 backs WindowType.Normal and
	/// dataDescription2 backs WindowType.Decoration, and ChangeWindowBg activates window1 or
	/// window2 to match. pageObject and pageLabel show the "n/m" page indicator.
	/// </summary>
	[System.Serializable]
	public class DataPageDescription
	{
		public GameObject window1;
		public GameObject window2;

		public DataDescriptionBase dataDescription1;
		public DataDescriptionBase dataDescription2;

		public UILabel pageLabel;
		public GameObject pageObject;
		public CommonButtonSetting closeBtn;
	}
	[SerializeField]
	public DataPageDescription dataPageDescription;


	/// <summary>
	/// Common widgets of a description window: the background sprite that is resized, the header
	/// label, and rootParent, whose UIPanel and UIScrollView hold the generated body objects.
	/// </summary>
	[System.Serializable]
	public class DataDescriptionBase
	{
		public UISprite windowBg;
		public UILabel headerLabel;
		public GameObject rootParent;

		/// <summary>
		/// Cache of the first non-zero background size seen. ResetWindowBg restores it, undoing
		/// later changes from Width/Height style tags or reward rows.
		/// </summary>
		protected int windowBgW = 0;
		protected int windowBgH = 0;

		/// <summary>
		/// Example: the background is 600x400 on the first call, so both values are cached. A style
		/// then sets the width to 800, and the next call restores 600x400. A cached value below 1
		/// is retaken from the current size.
		/// </summary>
		public void ResetWindowBg()
		{
			if (windowBgW < 1)
			{
				windowBgW = windowBg.width;
			}
			if (windowBgH < 1)
			{
				windowBgH = windowBg.height;
			}
			windowBg.width = windowBgW;
			windowBg.height = windowBgH;
		}
	}

	/// <summary>
	/// Prefabs that the Create* methods instantiate under rootParent: labels for Label, Text and
	/// SPRule entries, and separate prefabs for textures, buttons, stage banners and icons.
	/// </summary>
	[System.Serializable]
	public class DataDescriptionCommon
	{
		public GameObject descriptionLabelPrefab;
		public GameObject descriptionTexturePrefab;
		public GameObject descriptionButtonPrefab;
		public GameObject descriptionBannerEventStageBasePrefab;
		public GameObject descriptionCharaIconPrefab;
		public GameObject descriptionMaterialIconPrefab;
		public GameObject descriptionItemIconPrefab;
	}
	[SerializeField]
	public DataDescriptionCommon dataDescriptionCommon;

	/// <summary>
	/// touchEventCollider is the tap target that advances navigation (only tutorial category 2
	/// enables it). touchMaskCollider blocks touches while a message is opening or after a tap,
	/// until SetTouchEventCollider turns it off.
	/// </summary>
	public BoxCollider touchEventCollider;
	public BoxCollider touchMaskCollider;
	public Transform rootPageNaviCharaMessageLeft;
	public Transform rootPageNaviCharaMessageRight;
	public Transform rootPageDescriptionDisplay;
	public Transform rootPageBeginnerAchievement;
	public Transform rootPageBeginnerDescription;
	public Transform rootPageAchievementTelop;
	public Transform rootPageAchievementRewardConfirm;
	/// <summary>Parent of the tutorial mask, focus, collider and cursor objects.</summary>
	public Transform contents;

	public PageNaviCharaMessageLeft pageNaviCharaMessageLeft;
	public PageNaviCharaMessageRight pageNaviCharaMessageRight;

	public PageDescriptionDisplay pageDescriptionDisplay;

	public PageBeginnerAchievement pageBeginnerAchievement;
	public PageBeginnerDescription pageBeginnerDescription;
	public PageAchievementTelop pageAchievementTelop;
	public PageAchievementRewardConfirm pageAchievementRewardConfirm;

	/// <summary>
	/// Guards OpenNaviMessageWindowCoroutine. While one run is in progress, a second run exits at
	/// once, and the flag is cleared at the end of the run.
	/// </summary>
	protected bool isRunning = false;


	/// <summary>
	/// Modal dialog listing received rewards. Its state lives in dataPageAchievementRewardConfirm
	/// and is read through the TutorialManager singleton, not through mpb.
	/// </summary>
	public class PageAchievementRewardConfirm : PageBase
	{
		public PageAchievementRewardConfirm(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		private DataPageAchievementRewardConfirm dataRewardConfirm
		{
			get { return SingleObject<TutorialManager>.instance.tpm.dataPageAchievementRewardConfirm; }
		}

		/// <summary>
		/// The dialog window is created lazily on the first Start, with its OK callback routed to
		/// OnClickAchievementRewardConfirm, which closes the page. The shared system collider is
		/// enabled while the dialog is up and disabled again in End.
		/// </summary>
		public override void Start()
		{
			base.Start();

			if (dataRewardConfirm.window == null)
			{
				dataRewardConfirm.CreateWindow(
					SingleObject<TutorialManager>.instance.tpm.rootPageAchievementRewardConfirm,
					delegate() { SingleObject<TutorialManager>.instance.tpm.OnClickAchievementRewardConfirm(); },
					null,
					dataRewardConfirm.detailLabel
					);
			}

			// ダイアログの状態を更新します.
			dataRewardConfirm.UpdateUI();
			if (SingleObject<CommonManager>.isInstance != false)
			{
				if (SingleObject<CommonManager>.instance.pageManager != null)
				{
					SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
				}
			}
		}
		public override void End()
        {
			if (SingleObject<CommonManager>.isInstance != false)
			{
				if (SingleObject<CommonManager>.instance.pageManager != null)
				{
					SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
				}
			}
			base.End();
		}

		/// <summary>
		/// Rebuilds the icon grid from rewards, fills the dialog text and shows the page. A reward
		/// with a unit gets a unit icon with its own texture child; any other reward gets a present
		/// icon.
		/// </summary>
		public void Open(string text, List<AchievementsDescriptionRewards.ReceiveRewards> rewards, System.Action callBack)
		{
			List<Transform> cells = dataRewardConfirm.iconGrid.GetChildList();
			foreach (Transform cell in cells)
			{
				dataRewardConfirm.iconGrid.RemoveChild(cell);
				cell.parent = null;
				Object.Destroy(cell.gameObject);
			}

			for (int i = 0; i < rewards.Count; i++)
			{
				if (rewards[i].unit != null)
				{
					UnitIconBase unitIconBase = ResourceManager.CreateObject<UnitIconBase>(
						dataRewardConfirm.unitIconPrefab, dataRewardConfirm.iconGridAnchor);

					unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(
						dataRewardConfirm.unitIconTexturePrefab, unitIconBase.transform);

					// 表示更新.
					unitIconBase.EditUnitData(rewards[i].unit);
				}
				else
				{
					PresentIconBase unitPresentIconBase = ResourceManager.CreateObject<PresentIconBase>(
						dataRewardConfirm.unitPresentIconPrefab, dataRewardConfirm.iconGridAnchor);

					// Gasha tickets are identified by seqId, so they go through a PresentItemData
					// carrying that id. Other item types are shown from the type alone.
					if (rewards[i].itemType == (uint)GameConfig.PresentItemType.GashaTicket)
					{
						unitPresentIconBase.EditItemData(new PresentItemData(GameConfig.PresentItemType.GashaTicket, (uint)rewards[i].seqId));
					}
					else
					{
						unitPresentIconBase.EditItemData((GameConfig.PresentItemType)rewards[i].itemType);
					}
				}
			}
			// Runs once after every icon exists, so the grid lays out the full set in one pass.
			dataRewardConfirm.iconGrid.Reposition();

			dataRewardConfirm.SetState(
				mpb.ed.GetLanguageData("system_788"),	// ask_title
				text,									// message
				mpb.ed.GetLanguageData("common_name_449"),// ok_title
				null,
				false
				);
			mpb.TransitPage(TransitMode.Tutorial_AchievementRewardConfirm);
		}
		public void Close()
		{
			mpb.TransitPage(TransitMode.Tutorial_None);
		}

		/// <summary>
		/// Only the reward confirm mode shows this page; any other mode, including Tutorial_None,
		/// hides it.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Tutorial_AchievementRewardConfirm == transitMode;
		}
	}

	/// <summary>
	/// Short banner announcing a newly met achievement. It closes itself through a coroutine
	/// started on the TutorialPageManager component, because a PageBase cannot run coroutines
	/// itself.
	/// </summary>
	public class PageAchievementTelop : PageBase
	{
		/// <summary>
		/// Poll interval, in seconds, of WaitClose. It is also the time a fully shown telop stays
		/// up before closing.
		/// </summary>
		private const float displayWait = 3.0f;

		public PageAchievementTelop(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		private DataPageAchievementTelop dataAchievementTelop
		{
			get { return SingleObject<TutorialManager>.instance.tpm.dataPageAchievementTelop; }
		}

		Coroutine coroutine = null;

		/// <summary>
		/// The coroutine handle is kept so End can stop it. Otherwise a page closed early by
		/// AllClose would still call Close seconds later.
		/// </summary>
		public override void Start()
		{
			coroutine = SingleObject<TutorialManager>.instance.tpm.StartCoroutine(WaitClose());
		}

		public override void End()
		{
			if (coroutine != null)
			{
				SingleObject<TutorialManager>.instance.tpm.StopCoroutine(coroutine);
			}
			coroutine = null;
			base.End();
		}

		/// <summary>
		/// Nothing is shown when the reward was already received, when no achievement data has the
		/// key's id, or when the achievement is in the Tutorial category. Tutorial achievements are
		/// shown as the beginner popup by OpenAchievementTelop instead. The title text is formatted
		/// with value1 as {0}.
		/// </summary>
		public void Open(Net.AchievementKeyData achievemnt)
		{
			if (mpb.ed.IsReceiveAchievement(achievemnt))
			{
				return;
			}
			ShinobiAchievementsData achievementData = mpb.ed.achievementsDataList.Find(data => data.id == achievemnt.achievement_id);
			if (achievementData == null || achievementData.category == (int)ShinobiAchievementsAsset.AchievementsCategory.Tutorial)
			{
				return;
			}
			dataAchievementTelop.messageLabel.text = string.Format(mpb.ed.GetLanguageData(achievementData.languageTitleId), achievementData.value1);
			mpb.TransitPage(TransitMode.Tutorial_AchievementTelop);
        }

		public void Close()
		{
			mpb.TransitPage(TransitMode.Tutorial_None);
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Tutorial_AchievementTelop == transitMode;
		}

		/// <summary>
		/// Checks every displayWait seconds and closes at the first check where the page is fully
		/// in and no tween runs. Example: if the page-in animation ends at 0.4 s, the check at 3 s
		/// passes and Close runs then. If it is still animating at 3 s, closing slips to 6 s.
		/// </summary>
		protected IEnumerator WaitClose()
		{
			while (isPageIn == false || isTweenActive())
			{
				yield return new WaitForSeconds(displayWait);
			}

			Close();
		}
	}

	/// <summary>
	/// Description window used for beginner and rank achievements and for achievement descriptions.
	/// It can add a reward list that grows the background, and a one-button or two-button footer
	/// chosen by buttonNumber.
	/// </summary>
	public class PageBeginnerDescription : PageDescriptionBase
	{
		protected ShinobiAchievementsReward achievementReward = null;
		protected AchievementsDescriptionRewards rewardsItem = null;

		/// <summary>
		/// windowHeight and scrollViewTop capture the background height and scroll panel top anchor
		/// on the first StartPage, and later starts restore them. Growth from rewards or header
		/// adjustment therefore does not accumulate across openings.
		/// </summary>
		protected int windowHeight;
		protected int? scrollViewTop = null;
		/// <summary>
		/// Mode passed to TransitPage by the Open methods. PageBeginnerAchievement replaces it in
		/// its constructor, so the shared code opens the right page.
		/// </summary>
		[HideInInspector]
		protected TransitMode thisPageTransit = TransitMode.Tutorial_BeginnerDescription;
		[HideInInspector]
		protected System.Action closeCallback = null;
		/// <summary>
		/// 1 shows ButtonOneParent and 2 shows ButtonTwoParent. The Open methods, the load
		/// callbacks and the subclass loader assign it before SetDescriptionDisplayData applies it.
		/// </summary>
		protected int buttonNumber = 1;

		public PageBeginnerDescription(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		protected TutorialPageManager tlpm
		{
			get { return SingleObject<TutorialManager>.instance.tpm; }
		}
		/// <summary>
		/// Both properties are virtual so PageBeginnerAchievement can point the shared layout code
		/// at its own data object.
		/// </summary>
		protected virtual DataPageBeginnerDescription dataBeginnerDescription
		{
			get { return tlpm.dataPageBeginnerDescription; }
		}
		protected virtual DataDescriptionBase dataDescription
		{
			get { return tlpm.dataPageBeginnerDescription; }
		}
		/// <summary>
		/// Joins every reward label text, one per line, into a single string. The result is empty
		/// when no reward list has been built. OnClickAchievementReceive appends a language suffix
		/// to it for the confirm dialog.
		/// </summary>
		public string rewardString
		{
			get
			{
				System.Text.StringBuilder retString = CYSAREX.Utility.getBuilderInstance();

				if (rewardsItem != null)
				{
					for (int i = 0; i < rewardsItem.rewardLabels.Length; i++)
					{
						retString.AppendLine(rewardsItem.rewardLabels[i].text);
					}
				}
				return "" + retString;
			}
		}
		/// <summary>
		/// Rewards of the list last built by SetRewards, or null when none was built. They are
		/// handed to the reward confirm dialog.
		/// </summary>
		public List<AchievementsDescriptionRewards.ReceiveRewards> receiveRewards
		{
			get
			{
				if (rewardsItem != null)
				{
					return rewardsItem.receiveRewards;
				}
				return null;
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Tutorial_BeginnerDescription == transitMode;
		}

		/// <summary>
		/// Restores the window size and scroll anchor first, then pauses tweens so the window does
		/// not animate in empty. It then starts the text and texture load. The callback lays out
		/// the content and resumes the tweens.
		/// </summary>
		public override void StartPage()
		{
			dataDescription.ResetWindowBg();
			if (windowHeight == 0)
			{
				windowHeight = dataDescription.windowBg.height;
			}
			else
			{
				dataDescription.windowBg.height = windowHeight;
			}
			UIPanel panel = dataDescription.rootParent.GetComponentInChildren<UIPanel>();
			if (scrollViewTop == null)
			{
				scrollViewTop = panel.topAnchor.absolute;
			}
			else
			{
				panel.topAnchor.absolute = (int)scrollViewTop;
			}
			PauseTweens(true);

			tlpm.StartCoroutine(LoadDescriptionDisplayData(titleLanguageId, descriptionLanguageId, achievementReward,
				delegate()
				{
					// When category 1 progress is all complete but its rewards are not yet
					// collected, the footer is forced to a single button.
					ExternalData.AchievementProgress progress = tlpm.ed.getAchievementProgress(1);
					if (progress.isAllcomplete && progress.isAllcompleteAndGetRewards == false)
					{
						buttonNumber = 1;
					}
					SetDescriptionDisplayData(titleLanguageId, descriptionLanguageId, achievementReward);
					PauseTweens(false);
				}
			));
			if (SingleObject<CommonManager>.isInstance != false)
			{
				if (SingleObject<CommonManager>.instance.pageManager != null)
				{
					SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
				}
			}

			// Assigned here so UpdateScrollView, which runs every frame, has the scroll view to
			// reset once layout finishes.
			descriptionScrollView = dataDescription.rootParent.GetComponent<UIScrollView>();
		}

		/// <summary>
		/// When the page turns on, the window is marked open. Once the closing tweens finish, the
		/// body objects are destroyed, the pending close callback runs once and is cleared, and the
		/// cached achievement textures are released.
		/// </summary>
		public override void UpdatePage()
		{
			if (isOnChanged && isOn)
			{
				isOpenWindow = true;
			}
			if (isTweensOnChanged && !isTweensOn())
			{
				NGUITools.DestroyChildren(dataDescription.rootParent.transform);
				if (closeCallback != null)
				{
					closeCallback();
					closeCallback = null;
				}

				isOpenWindow = false;
				mpb.rm.ClearAchievementsTexture();
			}
			UpdateScrollView();
		}

		/// <summary>
		/// Hides the panel (alpha 0) until ResizeDescriptionObject has stacked the new objects and
		/// restores alpha 1. It also removes the previous body objects.
		/// </summary>
		protected override void InitDescriptionObject()
		{
			base.InitDescriptionObject();
			UIPanel panel = dataDescription.rootParent.GetComponent<UIPanel>();
			panel.alpha = 0.0f;

			NGUITools.DestroyChildren(dataDescription.rootParent.transform);
		}

		public void ClearCloseCallback()
		{
			closeCallback = null;
		}

		public void SetCloseCallback(System.Action callback)
		{
			closeCallback = callback;
		}

        /// <summary>
        /// Returns false when there is no rank progress or no matching achievement data. Daily
        /// achievements are keyed by today's date as yyyy-MM-dd, and all others use the fixed key
        /// string. Rewards are shown by default, and the achievement's "new" mark is cleared after
        /// opening.
        /// </summary>
        public bool OpenRankAchievement(bool isRewardEnable = true)
        {
			if (tlpm.rankAchievementProgress == null) { return false; }

			ShinobiAchievementsData achievementData = tlpm.ed.achievementsDataList.Find(data => data.id == tlpm.rankAchievementProgress.id);
			if (achievementData == null || achievementData.id == 0) { return false; }
			
			string category_daily_date = "0000-00-00";
			if (achievementData.category == (int)ShinobiAchievementsAsset.AchievementsCategory.Daily)
			{
				category_daily_date = TimeUtility.GetNow().ToString("yyyy-MM-dd");
			}
			Net.AchievementKeyData keyData = new Net.AchievementKeyData((uint)achievementData.id, category_daily_date);

			OpenAchievement(achievementData, keyData, isRewardEnable);

			// 初心者達成項目 新着マーク消去データ登録
			mpb.ed.userInfo.RemoveNewBeginner((uint)achievementData.id);

			return true;
        }

		/// <summary>
		/// Does nothing while the window is already open. sceneString takes the scene of the first
		/// startup achievement-open entry with this id and stays null otherwise, which keeps the
		/// jump button from being offered. Rewards are attached only when _isRewardEnable is true.
		/// </summary>
		public virtual void OpenAchievement(ShinobiAchievementsData _achievementData, Net.AchievementKeyData _achievementKeyData, bool _isRewardEnable = false)
		{
			if (isOpenWindow) return;
			tlpm.sceneString = null;
            if(mpb.nm.startUpData.m_achievement_open != null)
            {
				foreach(Net.AchievementOpenData achievementOpenData in mpb.nm.startUpData.m_achievement_open.Values)
                {
					if(achievementOpenData.achievement_id == _achievementData.id)
                    {
						tlpm.sceneString = achievementOpenData.scene;
						break;
					}
                }
            }
			displayKind = DisplayKind.Achievement;
			descriptionData = new DescriptionDisplayData();
			titleLanguageId = _achievementData.languageTitleId;
			descriptionLanguageId = _achievementData.languageId;
			achievementReward = !_isRewardEnable ? null : _achievementData.rewardData;
			mpb.TransitPage(thisPageTransit);
		}

		/// <summary>
		/// Takes its title and body ids from the first text entry, so data.textData needs at least
		/// one entry. No rewards are attached.
		/// </summary>
		public void OpenAchievementDescription(DescriptionDisplayData data, int btnNum = 1)
		{
			displayKind = DisplayKind.Description;
			descriptionData = data;
			titleLanguageId = data.textData[0].titleLangId;
			descriptionLanguageId = data.textData[0].textLangId;
			achievementReward = null;
			buttonNumber = btnNum;
			mpb.TransitPage(thisPageTransit);
		}
		/// <summary>
		/// Opens with an empty title id. LoadDescriptionText skips the header, and
		/// AdjustScrollViewTop moves the scroll area.
		/// </summary>
		public void OpenAchievementDescription(string textLangId, int btnNum = 1)
		{
			displayKind = DisplayKind.Description;
			descriptionData = new DescriptionDisplayData();
			titleLanguageId = "";
			descriptionLanguageId = textLangId;
			achievementReward = null;
			buttonNumber = btnNum;
			mpb.TransitPage(thisPageTransit);
		}

		/// <summary>
		/// Unlike the base Close, it does not follow closeLink before closing.
		/// </summary>
		public override void Close()
		{
			mpb.TransitPage(TransitMode.Tutorial_None);
		}

		/// <summary>
		/// Parses the body with an empty title, gathers the texture names it references, then
		/// downloads each matching achievement texture that is not cached. Downloads run one at a
		/// time, each finishing before the next starts. succeeded runs after all are cached.
		/// </summary>
		protected virtual IEnumerator LoadDescriptionDisplayData(string _title, string _textLanguageId, ShinobiAchievementsReward _reward, System.Action succeeded)
		{
			LoadDescriptionText(string.Empty, _textLanguageId);
			List<string> fileNames = GetDescriptionTextureFileNames();
			List<int> imageIds = mpb.rm.GetTextureIds(ResourceManager.TextureNamesType.AchievementsTextures);
			foreach (int imageId in imageIds)
			{
				string path = mpb.rm.GetTextureAssetName(ResourceManager.TextureNamesType.AchievementsTextures, imageId);
				string name = Path.GetFileNameWithoutExtension(path);
				if (fileNames.Contains(name) && (mpb.rm.ContainsAchievementsTexture(name) == false))
				{
					bool isDone = false;
					// isDone is captured by the callback, so the loop below yields frame by frame
					// until this texture is stored.
					tlpm.StartCoroutine(mpb.abrm.LoadAchievementsTextureCoroutine(imageId, (Texture2D texture) => {
						mpb.rm.SetAchievementsTexture(name, texture);
						isDone = true;
					}));

					// ダウンロード完了待ち
					while (isDone == false)
					{
						yield return null;
					}
				}
			}
			if (succeeded != null)
			{
				succeeded();
			}
		}
		/// <summary>
		/// Order matters: buttons first, then rewards, which set the background height.
		/// InitDescriptionObject clears old objects before SetDescriptionBody creates new ones. The
		/// scroll top is then moved down by the header height, because the title passed in is
		/// empty.
		/// </summary>
		protected virtual void SetDescriptionDisplayData(string _title, string _textLanguageId, ShinobiAchievementsReward _reward = null)
		{
			SetButtonNumber(buttonNumber);
			SetRewards(_reward, dataBeginnerDescription.rewardPrefab, dataBeginnerDescription.rewardParent);

			InitDescriptionObject();
			SetDescriptionBody(dataDescription, DisplayKind.Achievement, null);
			AdjustScrollViewTop(string.Empty);
		}

		/// <summary>
		/// The reward list object is created once and reused. Example: windowHeight 400, 3 reward
		/// items and cellHeight 50 give a height of 400 + 150 + 60 = 610. With no reward or zero
		/// items the list is hidden, and the height keeps the value StartPage restored.
		/// </summary>
		protected void SetRewards(ShinobiAchievementsReward reward, GameObject rewardsPrefab, Transform rewardsParent)
		{
			bool flg = false;
			if (reward != null)
			{
				if (rewardsItem == null)
				{
					rewardsItem = ResourceManager.CreateObject<AchievementsDescriptionRewards>(rewardsPrefab, rewardsParent);
				}
				int itemNum = rewardsItem.SetRewardItem(reward);
				if (itemNum > 0)
				{
					flg = true;
					dataDescription.windowBg.height = windowHeight + (itemNum * (int)rewardsItem.rewardGrid.cellHeight) + 60;
				}
			}
			if (rewardsItem != null)
			{
				rewardsItem.gameObject.SetActive(flg);
			}
		}

		/// <summary>
		/// Values other than 1 or 2 hide both button parents. A missing parent is skipped.
		/// </summary>
		protected void SetButtonNumber(int num = 1)
		{
			if (dataBeginnerDescription.ButtonOneParent != null)
			{
				dataBeginnerDescription.ButtonOneParent.SetActive(num == 1);
			}
			if (dataBeginnerDescription.ButtonTwoParent != null)
			{
				dataBeginnerDescription.ButtonTwoParent.SetActive(num == 2);
			}
		}

		/// <summary>
		/// Acts only for an empty title. The top anchor becomes the cached scrollViewTop plus the
		/// header label height, for example -80 + 40 = -40. StartPage must have set scrollViewTop
		/// first.
		/// </summary>
		protected void AdjustScrollViewTop(string title)
		{
			if (string.IsNullOrEmpty(title))
			{
				UIPanel panel = dataDescription.rootParent.GetComponentInChildren<UIPanel>();
				panel.topAnchor.absolute = (int)scrollViewTop + (int)dataDescription.headerLabel.localSize.y;
			}
		}
	}

	/// <summary>
	/// Beginner and rank achievement view with stamp, progress bar and jump/receive buttons. It
	/// reuses the description pipeline through the overridden data properties and also answers to
	/// Achievements_AchievementConfirm.
	/// </summary>
	public class PageBeginnerAchievement : PageBeginnerDescription
	{
		public PageBeginnerAchievement(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
			thisPageTransit = TransitMode.Tutorial_BeginnerAchievement;
		}

		protected DataPageBeginnerAchievement dataBeginnerAchievement
		{
			get { return tlpm.dataPageBeginnerAchievement; }
		}
		protected override DataPageBeginnerDescription dataBeginnerDescription
		{
			get { return tlpm.dataPageBeginnerAchievement; }
		}
		protected override DataDescriptionBase dataDescription
		{
			get { return tlpm.dataPageBeginnerAchievement; }
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return (transitMode == thisPageTransit || TransitMode.Achievements_AchievementConfirm == transitMode);
		}

		/// <summary>
		/// Stores the achievement and key before the base call, because the overridden loader reads
		/// them when the page starts.
		/// </summary>
		public override void OpenAchievement(ShinobiAchievementsData _achievementData, Net.AchievementKeyData _achievementKeyData, bool _isRewardEnable = false)
		{
			dataBeginnerAchievement.achievementData = _achievementData;
			dataBeginnerAchievement.achievementKeyData = _achievementKeyData;
			base.OpenAchievement(_achievementData, _achievementKeyData, _isRewardEnable);
		}

		private bool isComplete;
		/// <summary>
		/// The stamp is hidden with its tween stopped at start. WaitingSetStamp shows it later,
		/// once the page is fully in, when the achievement is complete.
		/// </summary>
		public override void StartPage()
		{
			base.StartPage();
			dataBeginnerAchievement.stamp.GetComponent<TextureString>().enabled = true;
			dataBeginnerAchievement.stamp.enabled = false;
			dataBeginnerAchievement.stampTween.enabled = false;
		}

		private bool isBeginnerTrial;
		/// <summary>
		/// Decides completion and the footer. For Tutorial-category achievements, complete means
		/// rank progress state equals 3, and an incomplete one gets two buttons when sceneString is
		/// set. For others, a completed but unreceived achievement gets two buttons (receive), a
		/// completed and received one gets one, and an incomplete one gets two only with a
		/// sceneString.
		/// </summary>
		protected override IEnumerator LoadDescriptionDisplayData(string _title, string _textLanguageId, ShinobiAchievementsReward _reward, System.Action succeeded)
		{
			isBeginnerTrial = dataBeginnerAchievement.achievementData.category == (int)ShinobiAchievementsAsset.AchievementsCategory.Tutorial;
			isComplete = false;
			uint achieveId = (uint)dataBeginnerAchievement.achievementData.id;
			buttonNumber = 1;
			if (isBeginnerTrial)
			{
				if (tlpm.rankAchievementProgress != null &&
					tlpm.rankAchievementProgress.state == 3)
				{
					isComplete = true;
				}
				else
				{
					buttonNumber = string.IsNullOrEmpty(tlpm.sceneString) ? 1 : 2;
				}
			}
			else
			{
				// Without a stored key, one is built from the id, with a flag telling whether the
				// achievement is Daily.
				Net.AchievementKeyData keyData = dataBeginnerAchievement.achievementKeyData;
				if (keyData == null)
				{
					bool isDaily = (dataBeginnerAchievement.achievementData.category == (int)ShinobiAchievementsAsset.AchievementsCategory.Daily);
					keyData = new Net.AchievementKeyData((uint)dataBeginnerAchievement.achievementData.id, isDaily);
				}

				isComplete = tlpm.ed.IsCompleteAchievement(keyData);
				if (isComplete)
				{
					if (!tlpm.ed.IsReceiveAchievement(keyData))
					{
						buttonNumber = 2;
					}
				}
				else
				{
					buttonNumber = string.IsNullOrEmpty(tlpm.sceneString) ? 1 : 2;
				}
			}

			dataBeginnerAchievement.titleLabel.text = mpb.ed.GetLanguageData(mpb.ed.getAchievementCategoryTitleId);
			if (isComplete)
			{
				mpb.StartCoroutine(WaitingSetStamp());
			}

			// Tutorial category: one is subtracted from max before dividing. Example: now 4 and
			// max 11 give 4 / 10 = 0.4, and the label shows 4 and 10 around the separator text.
			// With no progress or max 0, the bar and label stay at 0.
			int now = 0;
			int max = 0;
			float progress = 0;
			if (isBeginnerTrial)
			{
				if (tlpm.rankAchievementProgress != null && tlpm.rankAchievementProgress.max != 0)
				{
					now = tlpm.rankAchievementProgress.now;
					max = tlpm.rankAchievementProgress.max - (isBeginnerTrial ? 1 : 0);
					progress = (float)now / (float)max;
				}
				dataBeginnerAchievement.progressLabel.text = string.Format("{0}{1}{2}", now, mpb.ed.GetLanguageData("comnon_name_464"), max);
			}
			else
			{
				// Non-tutorial: the counter comes from the user's achievement record, matched by
				// id and, for Daily, by the key's date. The target comes from
				// GetTargetProgressNumber.
				List<Net.AchievementData> achievement = mpb.ed.u_achievementList;
				Net.AchievementData responceData = new Net.AchievementData();
				if (dataBeginnerAchievement.achievementData.category == (int)ShinobiAchievementsAsset.AchievementsCategory.Daily)
				{
					responceData = achievement.Find(
						data => (long)data.achievement_id == dataBeginnerAchievement.achievementData.id && data.daily_date == dataBeginnerAchievement.achievementKeyData.daily_date);
				}
				else
				{
					responceData = achievement.Find(data => (long)data.achievement_id == dataBeginnerAchievement.achievementData.id);
				}
				if (responceData != null)
				{
					now = (int)responceData.counter;
				}

				max = mpb.ed.GetTargetProgressNumber(dataBeginnerAchievement.achievementData.id);
				progress = (float)now / (float)max;
				// The ratio is floored to two decimals, so 7 of 9 gives 0.777, then 0.77, and the
				// label shows 77%. At 1.0 or more the label shows a language text instead of a
				// percentage.
				progress = Mathf.Floor(progress * 100.0f) / 100.0f;

				if (progress >= 1.0f)
				{
					dataBeginnerAchievement.progressLabel.text = mpb.ed.GetLanguageData("system_576");
				}
				else
				{
					dataBeginnerAchievement.progressLabel.text = string.Format("{0}%", progress * 100.0f);
				}
			}
			dataBeginnerAchievement.progressSlider.value = progress;
			SetRewards(_reward, dataBeginnerAchievement.rewardPrefab, dataBeginnerAchievement.rewardParent);

			// Clears old objects, parses the text with the real title so the header is filled, and
			// then loads the referenced achievement textures one at a time as the base loader
			// does.
			InitDescriptionObject();
			LoadDescriptionText(_title, _textLanguageId);
			List<string> fileNames = GetDescriptionTextureFileNames();
			List<int> imageIds = mpb.rm.GetTextureIds(ResourceManager.TextureNamesType.AchievementsTextures);
			foreach (int imageId in imageIds)
			{
				string path = mpb.rm.GetTextureAssetName(ResourceManager.TextureNamesType.AchievementsTextures, imageId);
				string name = Path.GetFileNameWithoutExtension(path);
				if (fileNames.Contains(name) && (mpb.rm.ContainsAchievementsTexture(name) == false))
				{
					bool isDone = false;
					tlpm.StartCoroutine(mpb.abrm.LoadAchievementsTextureCoroutine(imageId, (Texture2D texture) => {
						mpb.rm.SetAchievementsTexture(name, texture);
						isDone = true;
					}));

					// ダウンロード完了待ち
					while (isDone == false)
					{
						yield return null;
					}
				}
			}
			if (succeeded != null)
			{
				succeeded();
			}
		}
		/// <summary>
		/// Builds the body and moves the scroll top only when the title is empty, then applies the
		/// footer. In two-button mode the Tutorial category shows the jump button. Others show
		/// receive when complete and jump when not. A completed Tutorial achievement gets a
		/// different close button label.
		/// </summary>
		protected override void SetDescriptionDisplayData(string _title, string _textLanguageId, ShinobiAchievementsReward _reward)
		{
			SetDescriptionBody(dataDescription, DisplayKind.Achievement, null);
			AdjustScrollViewTop(_title);
			SetButtonNumber(buttonNumber);
			if (buttonNumber == 2)
			{
				if (isBeginnerTrial)
				{
					dataBeginnerAchievement.jumpButotn.SetActive(true);
					dataBeginnerAchievement.receiveButton.SetActive(false);
				}
				else
				{
					dataBeginnerAchievement.jumpButotn.SetActive(isComplete ? false : true);
					dataBeginnerAchievement.receiveButton.SetActive(isComplete);
				}
			}

			
			string closeButtonLabel = "common_name_449";
			if (isBeginnerTrial && isComplete)
			{
				closeButtonLabel = "system_775";
			}
			dataBeginnerAchievement.closeButton.SetLabelText(mpb.ed.GetLanguageData(closeButtonLabel));
		}

		/// <summary>
		/// Waits for the page to be fully in with no tweens running, then 0.1 s more. It then shows
		/// the stamp and restarts its scale tween from the beginning.
		/// </summary>
		IEnumerator WaitingSetStamp()
		{
			while (isPageIn == false || isTweenActive())
			{
				yield return null;
			}
			yield return new WaitForSeconds(0.1f);
			dataBeginnerAchievement.stamp.enabled = true;
			dataBeginnerAchievement.stampTween.enabled = true;
			dataBeginnerAchievement.stampTween.ResetToBeginning();
		}
	}

	/// <summary>
	/// Shared parser and builder for description windows. Text is parsed into
	/// descriptionObjectList, rendered as NGUI objects under rootParent, and stacked once fonts and
	/// sizes are settled. Subclasses supply the data objects and when loading happens.
	/// </summary>
	public class PageDescriptionBase : PageBase
	{
		protected DescriptionDisplayData descriptionData;
		protected int descriptionIdx;
		protected string titleLanguageId;
		protected string descriptionLanguageId;
		protected DisplayKind displayKind;
		/// <summary>
		/// First texture created for an Achievement display. While it is set, tagged labels are
		/// placed relative to it, vertical stacking is skipped, and colliders on other objects are
		/// turned off.
		/// </summary>
		protected GameObject baseObject;
		protected UIScrollView descriptionScrollView;
		/// <summary>
		/// isOpenWindow follows whether the window is open. isSetDescriptionObject becomes true
		/// when layout finishes, and isReseedtScrollView records that the scroll view was reset for
		/// the current layout. isExistCloseButton is set when a body button's link counts as a
		/// close.
		/// </summary>
		protected bool isOpenWindow;
		protected bool isSetDescriptionObject;
		protected bool isReseedtScrollView;
		protected bool isExistCloseButton;
		/// <summary>
		/// Scene current when the window started. IsCloseButton compares a button's link target
		/// against it.
		/// </summary>
		protected TransitParam previousScene;
		/// <summary>
		/// Key/value settings from a (STYLE) tag. It is reset before each parse and cleared after
		/// closing.
		/// </summary>
		private Dictionary<string, string> descriptionStyle;
		protected List<DescriptionObject> descriptionObjectList = new List<DescriptionObject>();
		protected string headerText = string.Empty;
		/// <summary>
		/// Link from the Close style. Close acts on it before leaving the page.
		/// </summary>
		private string _closeLink = string.Empty;

		protected static string StyleAlignment = "Alignment";
		protected static string StyleFontSize = "FontSize";
		protected static string StyleWindowType = "WindowType";
		protected static string StyleWidth = "Width";
		protected static string StyleHeight = "Height";
		protected static string StyleClose = "Close";
		protected static string StyleIndention = "RemoveIndention";
		protected static string StyleCloseButtonColor = "CloseButtonColor";

		public class LabelParameter
		{
			public Vector3 position;
			public int width;
		}

		/// <summary>
		/// One parsed element of a description. gameObject is filled when it is created. The
		/// margins add spacing in the vertical stacking of ResizeDescriptionObject.
		/// </summary>
		public class DescriptionObject
		{
			public ObjectType objectType;
			public GameObject gameObject;
			public string labelString;
			public string fileName;
			public string[] paramScripts;
			public string linkScripts;
			public int marginUp;
			public int marginDown;
			public Color objectColor = Color.clear;
		}

		public enum DisplayKind
		{
			Description = 0,
			ExceedLimit = 1,
			Achievement = 2,
			LotteryTicket = 3,
			CutomMessage = 4,
		}

		public enum ObjectType
		{
			Label = 0,
			Texture = 1,
			Button = 2,
			External = 3,
			Space = 4,
			MultiButtons = 5,
			CharaIcon = 6,
			ItemIcon = 7,
			SPRule = 8,
			Text = 9,
			EvolveMaterialIcon = 10,
		}

		/// <summary>
		/// Bit flags (powers of two), so several open or close markers can be combined in one int
		/// while parsing.
		/// </summary>
		public enum TextScripts
		{
			Bold = 1,
			Italic = 2,
			Underlined = 4,
			Strikethrough = 8,
			Subscript = 16,
			Superscript = 32,
			Color = 64,
			Link = 128,
		}

		public PageDescriptionBase(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		private DataPageBeginnerAchievement dataBeginnerAchievement
		{
			get { return SingleObject<TutorialManager>.instance.tpm.dataPageBeginnerAchievement; }
		}

		protected virtual DataDescriptionCommon dataDescriptionCommon
		{
			get { return SingleObject<TutorialManager>.instance.tpm.dataDescriptionCommon; }
		}

		public DisplayKind getDisplayKind
		{
			get { return displayKind; }
		}

		public string closeLink
		{
			get { return _closeLink; }
		}

		public void ResetCloseLink()
		{
			_closeLink = string.Empty;
		}

		public bool isOpenDescription
		{
			get { return isOpenWindow; }
		}

		protected bool isDescriptionStyleContainsKey(string _key)
		{
			return descriptionStyle != null && descriptionStyle.ContainsKey(_key);
		}

		/// <summary>
		/// Indexes the dictionary directly, so callers check isDescriptionStyleContainsKey first.
		/// </summary>
		protected string DescriptionStyleValue(string _key)
		{
			if (descriptionStyle != null)
			{
				return descriptionStyle[_key];
			}
			return string.Empty;
		}

		/// <summary>
		/// Returns 0 when there is no style or the value is not an integer.
		/// </summary>
		protected int intDescriptionStyleValue(string _key)
		{
			int value = 0;
			if (descriptionStyle != null && int.TryParse(descriptionStyle[_key], out value))
			{
				return value;
			}
			return 0;
		}

		public override void Start()
		{
			StartPage();
		}

		/// <summary>
		/// The system collider is released after closing, unless a common or network error dialog
		/// still needs it.
		/// </summary>
		public override void End()
		{
			base.End();
			CloseSystemColliderEnable();
		}

		private void CloseSystemColliderEnable()
		{
			if (SingleObject<CommonManager>.isInstance == false) return;
			if (cm.pageManager == null) return;
			if (cm.isOpenCommonDialogOpen) return;
			if (cm.isOpenNetworkErrorDialogOpen) return;

			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update()
		{
			base.Update();
			UpdatePage();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return false;
		}

		public virtual void StartPage()
		{
		}

		/// <summary>
		/// On opening it enables the system collider and marks the window open. After the closing
		/// tweens end it tidies up through TweensChangedClose. The scroll view is serviced every
		/// frame.
		/// </summary>
		public virtual void UpdatePage()
		{
			if (isOnChanged && isOn)
			{
				if (SingleObject<CommonManager>.isInstance != false)
				{
					if (SingleObject<CommonManager>.instance.pageManager != null)
					{
						SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
					}
				}
				isOpenWindow = true;
			}
			if (isTweensOnChanged && !isTweensOn())
			{
				TweensChangedClose();
			}
			UpdateScrollView();
		}

		/// <summary>
		/// External tag objects are asked to destroy themselves. Style data and the open/layout
		/// flags are then reset so the next opening starts clean.
		/// </summary>
		protected virtual void TweensChangedClose()
		{
			for (int i = 0; i < descriptionObjectList.Count; i++)
			{
				if (descriptionObjectList[i].objectType != ObjectType.External)
				{
					continue;
				}
				CommonDescriptionTagScript tagScript = descriptionObjectList[i].gameObject.GetComponent<CommonDescriptionTagScript>();
				if (tagScript != null)
				{
					tagScript.Destroy();
				}
			}
			if (descriptionStyle != null)
			{
				descriptionStyle.Clear();
			}
			descriptionStyle = null;
			isOpenWindow = false;
			isSetDescriptionObject = false;
		}

		/// <summary>
		/// A configured close link runs through UrlWorkFromString first and is then cleared, so it
		/// fires at most once per body.
		/// </summary>
		public virtual void Close()
		{
			if (!string.IsNullOrEmpty(_closeLink))
			{
				DescriptionClickURL.UrlWorkFromString(_closeLink, null, true);
			}
			_closeLink = string.Empty;
			mpb.TransitPage(TransitMode.Tutorial_None);
		}

		protected override void OnChange(bool isOn)
		{
			base.OnChange(isOn);
		}

		/// <summary>
		/// Once layout is done and the window is open and active, the spring motion is stopped, the
		/// content goes back to its start position and scrolling is disabled. This happens once per
		/// layout. Scrolling is re-enabled whenever the page is fully in with no tween running. The
		/// result tells whether the reset has happened.
		/// </summary>
		protected bool UpdateScrollView()
		{
			if (isSetDescriptionObject && isOpenWindow && !isReseedtScrollView &&
				descriptionScrollView != null && NGUITools.GetActive(descriptionScrollView))
			{
				SpringPanel springPanel = descriptionScrollView.GetComponent<SpringPanel>();
				if (springPanel != null)
				{
					springPanel.enabled = false;
				}
				descriptionScrollView.ResetPosition();
				isReseedtScrollView = true;
				descriptionScrollView.enabled = false;
			}
			if (isPageIn && !isTweenActive())
			{
				descriptionScrollView.enabled = true;
			}
			return isReseedtScrollView;
		}

		protected virtual void SetDescriptionDisplayData()
		{
		}

		/// <summary>
		/// Clearing these flags lets UpdateScrollView reset the next layout, and lets
		/// SetCloseButton detect a new close button.
		/// </summary>
		protected virtual void InitDescriptionObject()
		{
			isReseedtScrollView = false;
			isSetDescriptionObject = false;
			isExistCloseButton = false;
		}

		/// <summary>
		/// Title and body ids are looked up first as description text and then as language data.
		/// The title is formatted with value1 and value2 of the beginner achievement data, which
		/// must be set when a title id is given. An empty title leaves the header empty.
		/// </summary>
		protected void LoadDescriptionText(string titleLangId, string textLangId)
		{
			headerText = string.Empty;
			if (!string.IsNullOrEmpty(titleLangId))
			{
				string titleText = mpb.ed.GetDescriptionDataText(titleLangId);
				if (string.IsNullOrEmpty(titleText))
				{
					titleText = mpb.ed.GetLanguageData(titleLangId);
				}
				headerText = string.Format(titleText, dataBeginnerAchievement.achievementData.value1, dataBeginnerAchievement.achievementData.value2);
			}

			string bodyText = mpb.ed.GetDescriptionDataText(textLangId);
			if (string.IsNullOrEmpty(bodyText))
			{
				bodyText = mpb.ed.GetLanguageData(textLangId);
			}
			descriptionStyle = null;
			StringToDescriptionObjectList(bodyText);
		}

		/// <summary>
		/// Applies Width, Height and Close styles and the close button colour, which defaults to
		/// orange. It sets the header, creates the objects, and starts the resize coroutine on the
		/// TutorialPageManager component.
		/// </summary>
		protected void SetDescriptionBody(DataDescriptionBase dataDescription, DisplayKind kind, CommonButtonSetting _buttonSetting = null)
		{
			isSetDescriptionObject = false;
			if (isDescriptionStyleContainsKey(StyleWidth))
			{
				dataDescription.windowBg.width = intDescriptionStyleValue(StyleWidth);
			}
			if (isDescriptionStyleContainsKey(StyleHeight))
			{
				dataDescription.windowBg.height = intDescriptionStyleValue(StyleHeight);
			}

			_closeLink = string.Empty;
			if (isDescriptionStyleContainsKey(StyleClose))
			{
				_closeLink = DescriptionStyleValue(StyleClose);
			}

			// Unity's bool conversion is false for null or destroyed objects, so pages without a
			// close button skip the colour step.
			if (_buttonSetting)
			{
				CommonButtonSetting.ButtonType buttonType = CommonButtonSetting.ButtonType.orange;
				if (isDescriptionStyleContainsKey(StyleCloseButtonColor))
				{
					buttonType = (CommonButtonSetting.ButtonType)intDescriptionStyleValue(StyleCloseButtonColor);
				}
				_buttonSetting.SetButtonType(buttonType, false);
			}

			dataDescription.headerLabel.text = headerText;
			CreateDescriptionObject(dataDescription.rootParent, descriptionObjectList, kind);
			SingleObject<TutorialManager>.instance.tpm.StartCoroutine(ResizeDescriptionObject(dataDescription.rootParent));
		}

		/// <summary>
		/// Removes the first occurrence of the tag and splits the rest by commas, dropping empty
		/// pieces. Example: "(CHARAICON)123" gives ["123"].
		/// </summary>
		private string[] SplitTagParam(string text, string tag)
		{
			return text.Remove(text.IndexOf(tag), tag.Length).Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
		}

		/// <summary>
		/// Splitting on '[' and ']' turns every bracketed tag and every text run into a separate
		/// part, so literal brackets cannot appear in the text. Because checks use Contains and run
		/// in the order written, a run containing a tag string is treated as that tag.
		/// </summary>
		protected void StringToDescriptionObjectList(string descriptionText)
		{
			string tagStyle = "(STYLE)";
			string tagTexture = "(2D)";
			string tagLabel = "(LABEL)";
			string tagButton = "(BUTTON)";
			string tagExtension = "(EXTENSION)";
			string tagSpace = "(SPACE)";
			string tagMultiButtons = "(MULTIBUTTONS)";
			string tagCharaIcon = "(CHARAICON)";
			string tagItemIcon = "(ITEMICON)";
			string tagSPRule = "(SPRULE)";
			string tagText = "(TEXT)";
			string tagEvolveMaterialIcon = "(EVOLVEMATERIALICON)";
			string tagLink = "(LINK)";
			string tagLinkEnd = "(/LINK)";
			string tagColor = "(COLOR)";
			string tagColorEnd = "(/COLOR)";
			string tagBold = "(B)";
			string tagItalic = "(I)";
			string tagUnderlined = "(U)";
			string tagStrikethrough = "(S)";
			string tagSubscript = "(SUB)";
			string tagSuperscript = "(SUP)";
			string tagBoldEnd = "(/B)";
			string tagItalicEnd = "(/I)";
			string tagUnderlinedEnd = "(/U)";
			string tagStrikethroughEnd = "(/S)";
			string tagSubscriptEnd = "(/SUB)";
			string tagSuperscriptEnd = "(/SUP)";

			List<string> parts = new List<string>(descriptionText.Split(new string[] { "[", "]" }, System.StringSplitOptions.RemoveEmptyEntries));
			string[] paramScripts = null;
			string linkScripts = null;
			Color textColor = Color.clear;
			int openScripts = 0;
			int closeScripts = 0;
			// Formatting state lives between parts. Tags that end with continue (style, label
			// parameters, open and close markers) leave it in place for the next object. Each
			// created object resets it, so markers affect only the object that follows them.
			List<DescriptionObject> parsedList = new List<DescriptionObject>();

			foreach (string part in parts)
			{
				DescriptionObject description = new DescriptionObject();
				if (part.Contains(tagTexture))
				{
					// Example: "(2D)(left,up)name" becomes "(left,up)name", which splits into
					// ["left,up", "name"], giving position ["left","up"] and file "name".
					// "(2D)name" gives only the file name. Textures default to white when no
					// colour tag is pending.
					string[] textureParam = part.Remove(part.IndexOf(tagTexture), tagTexture.Length).Split(new string[] { "(", ")" }, System.StringSplitOptions.RemoveEmptyEntries);
					string[] positionParam = null;
					string fileName;
					if (textureParam.Length > 1)
					{
						positionParam = textureParam[0].Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
						fileName = textureParam[1];
					}
					else
					{
						fileName = textureParam[0];
					}
					description.objectType = ObjectType.Texture;
					description.fileName = fileName;
					description.paramScripts = positionParam;
					description.linkScripts = linkScripts;
					description.objectColor = (textColor != Color.clear) ? textColor : Color.white;
				}
				else if (part.Contains(tagButton))
				{
					// The first parameter is the label. The remaining ones go through
					// GetTagProperty; a "Link" property becomes the link and the other values
					// become paramScripts, whose first entry CreateButton reads as the colour.
					string[] buttonParam = SplitTagParam(part, tagButton);
					string buttonLabel = buttonParam[0];
					if (buttonParam.Length > 1)
					{
						string[] properties = new string[buttonParam.Length - 1];
						System.Array.Copy(buttonParam, 1, properties, 0, properties.Length);
						Dictionary<string, string> tagProperty = CommonDescriptionTagScript.GetTagProperty(properties);
						List<string> values = new List<string>();
						foreach (KeyValuePair<string, string> property in tagProperty)
						{
							if (property.Key == "Link")
							{
								linkScripts = property.Value;
							}
							else
							{
								values.Add(property.Value);
							}
						}
						if (values.Count > 0)
						{
							paramScripts = values.ToArray();
						}
					}
					description.objectType = ObjectType.Button;
					description.labelString = buttonLabel;
					description.paramScripts = paramScripts;
					description.linkScripts = linkScripts;
					description.objectColor = textColor;
				}
				else if (part.Contains(tagExtension))
				{
					// The first parameter names the prefab under the tag script asset path, and
					// the rest are passed to its Create.
					string[] extensionParam = SplitTagParam(part, tagExtension);
					string fileName = extensionParam[0];
					if (extensionParam.Length > 1)
					{
						paramScripts = new string[extensionParam.Length - 1];
						System.Array.Copy(extensionParam, 1, paramScripts, 0, paramScripts.Length);
					}
					description.objectType = ObjectType.External;
					description.fileName = fileName;
					description.paramScripts = paramScripts;
					description.linkScripts = linkScripts;
					description.objectColor = textColor;
				}
				else if (part.Contains(tagSpace))
				{
					string[] spaceParam = SplitTagParam(part, tagSpace);
					if (spaceParam.Length > 0)
					{
						paramScripts = new string[spaceParam.Length];
						System.Array.Copy(spaceParam, 0, paramScripts, 0, paramScripts.Length);
					}
					description.objectType = ObjectType.Space;
					description.paramScripts = paramScripts;
				}
				else if (part.Contains(tagMultiButtons))
				{
					// Splits on braces and drops the "," separators between groups. Example:
					// "{Yes}, {No}" gives ["Yes", "No"]. With fewer than two pieces, paramScripts
					// keeps its earlier value.
					string[] buttonsParam = part.Remove(part.IndexOf(tagMultiButtons), tagMultiButtons.Length).Split(new string[] { "{", "}" }, System.StringSplitOptions.RemoveEmptyEntries);
					if (buttonsParam.Length > 1)
					{
						List<string> buttons = new List<string>();
						for (int i = 0; i < buttonsParam.Length; i++)
						{
							string button = buttonsParam[i].Trim();
							if (button != ",")
							{
								buttons.Add(button);
							}
						}
						if (buttons.Count > 0)
						{
							paramScripts = buttons.ToArray();
						}
					}
					description.objectType = ObjectType.MultiButtons;
					description.paramScripts = paramScripts;
				}
				else if (part.Contains(tagCharaIcon))
				{
					paramScripts = SplitTagParam(part, tagCharaIcon);
					description.objectType = ObjectType.CharaIcon;
					description.fileName = string.Empty;
					description.paramScripts = paramScripts;
					description.linkScripts = linkScripts;
					description.objectColor = textColor;
				}
				else if (part.Contains(tagEvolveMaterialIcon))
				{
					paramScripts = SplitTagParam(part, tagEvolveMaterialIcon);
					description.objectType = ObjectType.EvolveMaterialIcon;
					description.fileName = string.Empty;
					description.paramScripts = paramScripts;
					description.linkScripts = linkScripts;
					description.objectColor = textColor;
				}
				else if (part.Contains(tagItemIcon))
				{
					paramScripts = SplitTagParam(part, tagItemIcon);
					description.objectType = ObjectType.ItemIcon;
					description.fileName = string.Empty;
					description.paramScripts = paramScripts;
					description.linkScripts = linkScripts;
					description.objectColor = textColor;
				}
				else if (part.Contains(tagSPRule))
				{
					paramScripts = SplitTagParam(part, tagSPRule);
					description.objectType = ObjectType.SPRule;
					description.fileName = string.Empty;
					description.paramScripts = paramScripts;
					description.linkScripts = linkScripts;
					description.objectColor = textColor;
				}
				else if (part.Contains(tagText))
				{
					paramScripts = SplitTagParam(part, tagText);
					description.objectType = ObjectType.Text;
					description.fileName = string.Empty;
					description.paramScripts = paramScripts;
					description.linkScripts = linkScripts;
					description.objectColor = textColor;
				}
				else if (part.Contains(tagStyle))
				{
					// Style and label-parameter tags produce no object. Label parameters are
					// carried to the next object created.
					SetDiscriptionStyle(SplitTagParam(part, tagStyle));
					continue;
				}
				else if (part.Contains(tagLabel))
				{
					paramScripts = SplitTagParam(part, tagLabel);
					continue;
				}
				else if (part == tagBold)
				{
					openScripts |= (int)TextScripts.Bold;
					continue;
				}
				else if (part == tagItalic)
				{
					openScripts |= (int)TextScripts.Italic;
					continue;
				}
				else if (part == tagUnderlined)
				{
					openScripts |= (int)TextScripts.Underlined;
					continue;
				}
				else if (part == tagStrikethrough)
				{
					openScripts |= (int)TextScripts.Strikethrough;
					continue;
				}
				else if (part == tagSubscript)
				{
					openScripts |= (int)TextScripts.Subscript;
					continue;
				}
				else if (part == tagSuperscript)
				{
					openScripts |= (int)TextScripts.Superscript;
					continue;
				}
				else if (part.Contains(tagColor))
				{
					openScripts |= (int)TextScripts.Color;
					string colorText = part.Remove(part.IndexOf(tagColor), tagColor.Length);
					ColorUtility.TryParseHtmlString(colorText, out textColor);
					continue;
				}
				else if (part.Contains(tagLink))
				{
					openScripts |= (int)TextScripts.Link;
					linkScripts = part.Remove(part.IndexOf(tagLink), tagLink.Length);
					continue;
				}
				else if (part == tagBoldEnd)
				{
					closeScripts |= (int)TextScripts.Bold;
					continue;
				}
				else if (part == tagItalicEnd)
				{
					closeScripts |= (int)TextScripts.Italic;
					continue;
				}
				else if (part == tagUnderlinedEnd)
				{
					closeScripts |= (int)TextScripts.Underlined;
					continue;
				}
				else if (part == tagStrikethroughEnd)
				{
					closeScripts |= (int)TextScripts.Strikethrough;
					continue;
				}
				else if (part == tagSubscriptEnd)
				{
					closeScripts |= (int)TextScripts.Subscript;
					continue;
				}
				else if (part == tagSuperscriptEnd)
				{
					closeScripts |= (int)TextScripts.Superscript;
					continue;
				}
				else if (part.Contains(tagColorEnd))
				{
					closeScripts |= (int)TextScripts.Color;
					continue;
				}
				else if (part.Contains(tagLinkEnd))
				{
					closeScripts |= (int)TextScripts.Link;
					continue;
				}
				else
				{
					// Close markups come before open markups, so in a run after (/B) and (I) the
					// text starts with [/b][i]. A link opens as [url=...][u] and closes as
					// [/u][/url].
					string scriptTags = string.Empty;
					if ((closeScripts & (int)TextScripts.Bold) > 0) scriptTags += "[/b]";
					if ((closeScripts & (int)TextScripts.Italic) > 0) scriptTags += "[/i]";
					if ((closeScripts & (int)TextScripts.Underlined) > 0) scriptTags += "[/u]";
					if ((closeScripts & (int)TextScripts.Strikethrough) > 0) scriptTags += "[/s]";
					if ((closeScripts & (int)TextScripts.Subscript) > 0) scriptTags += "[/sub]";
					if ((closeScripts & (int)TextScripts.Superscript) > 0) scriptTags += "[/sup]";
					if ((closeScripts & (int)TextScripts.Color) > 0) scriptTags += "[-]";
					if ((closeScripts & (int)TextScripts.Link) > 0) scriptTags += "[/u][/url]";

					if ((openScripts & (int)TextScripts.Bold) > 0) scriptTags += "[b]";
					if ((openScripts & (int)TextScripts.Italic) > 0) scriptTags += "[i]";
					if ((openScripts & (int)TextScripts.Underlined) > 0) scriptTags += "[u]";
					if ((openScripts & (int)TextScripts.Strikethrough) > 0) scriptTags += "[s]";
					if ((openScripts & (int)TextScripts.Subscript) > 0) scriptTags += "[sub]";
					if ((openScripts & (int)TextScripts.Superscript) > 0) scriptTags += "[sup]";
					if ((openScripts & (int)TextScripts.Color) > 0) scriptTags += "[" + ColorUtility.ToHtmlStringRGB(textColor) + "]";
					if ((openScripts & (int)TextScripts.Link) > 0) scriptTags += "[url=" + linkScripts + "][u]";

					description.objectType = ObjectType.Label;
					description.labelString = scriptTags + part;
					description.paramScripts = paramScripts;
					description.linkScripts = linkScripts;
					description.objectColor = textColor;
				}

				paramScripts = null;
				linkScripts = null;
				textColor = Color.clear;
				openScripts = 0;
				closeScripts = 0;
				parsedList.Add(description);
			}

			// Merging pass. Example: "[(B)]Hello[(/B)] world" gives labels "[b]Hello" and "[/b]
			// world". Consecutive labels without parameters join into "[b]Hello[/b] world", which
			// is wrapped as [000000]...[-]. A label with parameters starts its own entry.
			descriptionObjectList.Clear();
			for (int i = 0; i < parsedList.Count; i++)
			{
				DescriptionObject description = parsedList[i];
				if (description.objectType == ObjectType.Label)
				{
					for (int next = i + 1; next < parsedList.Count; next++)
					{
						DescriptionObject nextDescription = parsedList[next];
						if (nextDescription.objectType == ObjectType.Label && nextDescription.paramScripts == null)
						{
							description.labelString += nextDescription.labelString;
							i++;
						}
						else
						{
							break;
						}
					}

					string labelText = description.labelString;
					// With RemoveIndention set to "true" the merged text is trimmed, and a label
					// that ends up empty is dropped.
					if (isDescriptionStyleContainsKey(StyleIndention) && DescriptionStyleValue(StyleIndention) == "true")
					{
						labelText = description.labelString.Trim();
					}
					if (string.IsNullOrEmpty(labelText))
					{
						continue;
					}
					System.Text.StringBuilder builder = CYSAREX.Utility.getBuilderInstance();
					builder.Append("[000000]");
					builder.Append(labelText);
					builder.Append("[-]");
					description.labelString = "" + builder;
				}
				descriptionObjectList.Add(description);
			}
		}

		protected virtual void SetDiscriptionStyle(string[] _styleText)
		{
			descriptionStyle = CommonDescriptionTagScript.GetTagProperty(_styleText);
		}

		/// <summary>
		/// One object per entry, chosen by type. Entries of other types keep a null gameObject,
		/// which the layout passes skip.
		/// </summary>
		protected void CreateDescriptionObject(GameObject rootParent, List<DescriptionObject> _descriptionList, DisplayKind kind)
		{
			for (int i = 0; i < _descriptionList.Count; i++)
			{
				switch (_descriptionList[i].objectType)
				{
					case ObjectType.Label:
						_descriptionList[i].gameObject = CreateLabel(rootParent, _descriptionList[i]);
						break;
					case ObjectType.Texture:
						_descriptionList[i].gameObject = CreateTexture(rootParent, _descriptionList[i], kind);
						break;
					case ObjectType.Button:
						_descriptionList[i].gameObject = CreateButton(rootParent, _descriptionList[i]);
						break;
					case ObjectType.External:
						_descriptionList[i].gameObject = CreateTagScript(rootParent, _descriptionList[i]);
						break;
					case ObjectType.Space:
						_descriptionList[i].gameObject = CreateSpace(rootParent, _descriptionList[i]);
						break;
					case ObjectType.MultiButtons:
						_descriptionList[i].gameObject = CreateMultiButtons(rootParent, _descriptionList[i]);
						break;
					case ObjectType.CharaIcon:
						_descriptionList[i].gameObject = CreateCharaIcon(rootParent, _descriptionList[i]);
						break;
					case ObjectType.EvolveMaterialIcon:
						_descriptionList[i].gameObject = CreateEvolveMaterialIcon(rootParent, _descriptionList[i]);
						break;
					case ObjectType.ItemIcon:
						_descriptionList[i].gameObject = CreateItemIcon(rootParent, _descriptionList[i]);
						break;
					case ObjectType.SPRule:
						_descriptionList[i].gameObject = CreateSPRuleList(rootParent, _descriptionList[i]);
						break;
					case ObjectType.Text:
						_descriptionList[i].gameObject = CreateText(rootParent, _descriptionList[i]);
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Unrecognised values leave the label's current alignment.
		/// </summary>
		private void SetLabelAlignment(UILabel label, string alignment)
		{
			switch (alignment)
			{
				case "Left":
					label.alignment = NGUIText.Alignment.Left;
					break;
				case "Center":
					label.alignment = NGUIText.Alignment.Center;
					break;
				case "Right":
					label.alignment = NGUIText.Alignment.Right;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Nothing happens without a link or when the object has no DescriptionClickURL component.
		/// </summary>
		private void SetUrlText(GameObject obj, string linkScripts)
		{
			if (string.IsNullOrEmpty(linkScripts)) return;

			DescriptionClickURL clickUrl = obj.GetComponent<DescriptionClickURL>();
			if (clickUrl != null)
			{
				clickUrl.SetUrlText(linkScripts);
			}
		}

		/// <summary>
		/// With parameters and a baseObject, the label is placed relative to the base, set to size
		/// 22 with spacing 10, and its text is formatted with value1 as {0}. Otherwise it spans the
		/// panel width at the panel's clip centre. Style alignment and font size override both
		/// cases afterwards.
		/// </summary>
		protected GameObject CreateLabel(GameObject rootParent, DescriptionObject description)
		{
			LabelParameter labelParameter = null;
			GameObject labelObject = Object.Instantiate<GameObject>(dataDescriptionCommon.descriptionLabelPrefab);
			labelObject.transform.parent = rootParent.transform;
			labelObject.transform.localScale = Vector3.one;
			SetUrlText(labelObject, description.linkScripts);

			UIPanel panel = rootParent.GetComponent<UIPanel>();
			UILabel label = labelObject.GetComponent<UILabel>();
			if (description.paramScripts != null)
			{
				labelParameter = SetLabelWidget(description.paramScripts);
			}
			if (labelParameter != null && baseObject != null)
			{
				label.transform.localPosition = labelParameter.position;
				label.width = labelParameter.width;
				label.fontSize = 22;
				label.spacingY = 10;
				label.text = string.Format(description.labelString, dataBeginnerAchievement.achievementData.value1);
			}
			else
			{
				label.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0);
				label.width = (int)panel.width;
				label.text = description.labelString;
			}

			if (isDescriptionStyleContainsKey(StyleAlignment))
			{
				SetLabelAlignment(label, descriptionStyle[StyleAlignment]);
			}
			if (isDescriptionStyleContainsKey(StyleFontSize))
			{
				label.fontSize = intDescriptionStyleValue(StyleFontSize);
			}
			return labelObject;
		}

		/// <summary>
		/// Parameters are read as [0] colour, [1] font size, [2] alignment and [3] replacement
		/// text. The same array also goes through SetLabelWidget, which reads its first three
		/// entries as offsets and width when baseObject is set.
		/// </summary>
		protected GameObject CreateText(GameObject rootParent, DescriptionObject description)
		{
			LabelParameter labelParameter = null;
			GameObject textObject = Object.Instantiate<GameObject>(dataDescriptionCommon.descriptionLabelPrefab);
			textObject.transform.parent = rootParent.transform;
			textObject.transform.localScale = Vector3.one;
			SetUrlText(textObject, description.linkScripts);

			string colorText = null;
			string fontSizeText = null;
			string alignmentText = null;
			string labelText = null;
			if (description.paramScripts != null)
			{
				if (description.paramScripts.Length > 0) colorText = description.paramScripts[0];
				if (description.paramScripts.Length > 1) fontSizeText = description.paramScripts[1];
				if (description.paramScripts.Length > 2) alignmentText = description.paramScripts[2];
				if (description.paramScripts.Length > 3) labelText = description.paramScripts[3];
			}

			UIPanel panel = rootParent.GetComponent<UIPanel>();
			UILabel label = textObject.GetComponent<UILabel>();
			if (description.paramScripts != null)
			{
				labelParameter = SetLabelWidget(description.paramScripts);
			}
			if (labelParameter != null && baseObject != null)
			{
				label.transform.localPosition = labelParameter.position;
				label.width = labelParameter.width;
				label.fontSize = 22;
				label.spacingY = 10;
				label.text = string.Format(description.labelString, dataBeginnerAchievement.achievementData.value1);
			}
			else
			{
				label.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0);
				label.width = (int)panel.width;
				label.text = description.labelString;
			}

			if (!string.IsNullOrEmpty(labelText))
			{
				label.text = labelText;
			}
			if (!string.IsNullOrEmpty(colorText))
			{
				label.color = StringExtensions.ToColor(colorText);
			}
			int fontSize = 22;
			if (int.TryParse(fontSizeText, out fontSize))
			{
				label.fontSize = fontSize;
			}
			if (!string.IsNullOrEmpty(alignmentText))
			{
				SetLabelAlignment(label, alignmentText);
			}
			return textObject;
		}

		/// <summary>
		/// Width is param[2] or the base width. x starts at half the width minus half the base
		/// width plus the base x, then adds param[0]. y is minus param[1]. Example: base width 600
		/// at x 0 with ["10","20","300"] gives left 150 - 300 = -150, x -140 and y -20.
		/// </summary>
		protected LabelParameter SetLabelWidget(string[] param)
		{
			LabelParameter labelParameter = new LabelParameter();
			if (baseObject != null)
			{
				int baseWidth = baseObject.GetComponent<UIWidget>().width;
				if (param.Length > 2)
				{
					int.TryParse(param[2], out labelParameter.width);
				}
				else
				{
					labelParameter.width = baseWidth;
				}

				if (param.Length > 1)
				{
					float offsetX, offsetY;
					float left = labelParameter.width / 2 - baseWidth / 2 + baseObject.transform.localPosition.x;
					float x = float.TryParse(param[0], out offsetX) ? left + offsetX : left;
					float y = float.TryParse(param[1], out offsetY) ? -offsetY : 0.0f;
					labelParameter.position = new Vector3(x, y);
				}
				else
				{
					labelParameter.position = Vector3.zero;
				}
			}
			return labelParameter;
		}

		/// <summary>
		/// In Achievement displays the first texture becomes baseObject. Description displays use
		/// the description texture cache and Achievement displays use the achievements cache; other
		/// kinds get no texture. When positioned, paramScripts needs both a horizontal and a
		/// vertical entry.
		/// </summary>
		protected GameObject CreateTexture(GameObject rootParent, DescriptionObject description, DisplayKind kind)
		{
			GameObject textureObject = Object.Instantiate<GameObject>(dataDescriptionCommon.descriptionTexturePrefab);
			textureObject.transform.parent = rootParent.transform;
			textureObject.transform.localScale = Vector3.one;
			string fileName = description.fileName;
			if (kind == DisplayKind.Achievement && baseObject == null)
			{
				baseObject = textureObject;
			}

			string horizontal = null;
			string vertical = null;
			if (description.paramScripts != null)
			{
				horizontal = description.paramScripts[0];
				vertical = description.paramScripts[1];
			}
			SetUrlText(textureObject, description.linkScripts);

			UIPanel panel = rootParent.GetComponent<UIPanel>();
			UITexture uiTexture = textureObject.GetComponent<UITexture>();
			Texture2D texture = null;
			if (kind == DisplayKind.Description)
			{
				texture = mpb.ed.rm.GetDescriptionTexture(fileName);
			}
			else if (kind == DisplayKind.Achievement)
			{
				texture = mpb.ed.rm.GetAchievementsTexture(fileName);
			}
			if (texture != null)
			{
				uiTexture.mainTexture = texture;
				uiTexture.material = ResourceManager.CreateMaterial(texture);
				uiTexture.width = texture.width;
				uiTexture.height = texture.height;
				uiTexture.color = description.objectColor;
			}

			// Example: base 600x400 with a 200x100 texture and "right,down" gives x = clip x + 300
			// - 100 and y = -400 + 100 = -300. "center" gives y = -200 + 50 = -150.
			if (baseObject != null && horizontal != null && vertical != null)
			{
				UIWidget baseWidget = baseObject.GetComponent<UIWidget>();
				float x = panel.finalClipRegion.x;
				if (horizontal.IndexOf("left", System.StringComparison.OrdinalIgnoreCase) >= 0)
				{
					x -= baseWidget.localSize.x / 2.0f - texture.width / 2;
				}
				if (horizontal.IndexOf("right", System.StringComparison.OrdinalIgnoreCase) >= 0)
				{
					x += baseWidget.localSize.x / 2.0f - texture.width / 2;
				}

				float y = 0.0f;
				if (vertical.IndexOf("up", System.StringComparison.OrdinalIgnoreCase) >= 0)
				{
					y = 0.0f;
				}
				if (vertical.IndexOf("down", System.StringComparison.OrdinalIgnoreCase) >= 0)
				{
					y = -baseWidget.localSize.y + texture.height;
				}
				if (vertical.IndexOf("center", System.StringComparison.OrdinalIgnoreCase) >= 0)
				{
					y = -(baseWidget.localSize.y / 2.0f) + texture.height / 2;
				}
				textureObject.transform.localPosition = new Vector3(x, y);
			}
			else
			{
				textureObject.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0);
			}
			return textureObject;
		}

		/// <summary>
		/// The first parameter is read as the colour name. A bottom margin of 10 separates the
		/// button from the next object.
		/// </summary>
		protected GameObject CreateButton(GameObject rootParent, DescriptionObject description)
		{
			UIPanel panel = rootParent.GetComponent<UIPanel>();
			GameObject buttonObject = Object.Instantiate<GameObject>(dataDescriptionCommon.descriptionButtonPrefab);
			buttonObject.transform.parent = rootParent.transform;
			buttonObject.transform.localScale = Vector3.one;
			buttonObject.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0);

			string buttonLabel = description.labelString;
			string buttonColor = null;
			if (description.paramScripts != null)
			{
				buttonColor = description.paramScripts[0];
			}
			SetCommonButtonSetting(buttonObject, buttonLabel, buttonColor, description.linkScripts);
			description.marginUp = 0;
			description.marginDown = 10;
			return buttonObject;
		}

		/// <summary>
		/// Known colour names map to button types and other names are ignored. A link is attached,
		/// and if IsCloseButton accepts it, the standard close button is later hidden.
		/// </summary>
		protected CommonButtonSetting SetCommonButtonSetting(GameObject obj, string buttonLabel, string buttonColor, string linkScripts)
		{
			CommonButtonSetting buttonSetting = obj.GetComponent<CommonButtonSetting>();
			if (buttonSetting != null)
			{
				buttonSetting.Setup();
				buttonSetting.SetLabelText(buttonLabel);
				if (!string.IsNullOrEmpty(buttonColor))
				{
					switch (buttonColor)
					{
						case "orange":
							buttonSetting.SetButtonType(CommonButtonSetting.ButtonType.orange, false);
							break;
						case "yellow":
							buttonSetting.SetButtonType(CommonButtonSetting.ButtonType.yellow, false);
							break;
						case "green":
							buttonSetting.SetButtonType(CommonButtonSetting.ButtonType.green, false);
							break;
						case "blueGray":
							buttonSetting.SetButtonType(CommonButtonSetting.ButtonType.blueGray, false);
							break;
						default:
							break;
					}
				}

				if (!string.IsNullOrEmpty(linkScripts))
				{
					SetUrlText(obj, linkScripts);
					if (IsCloseButton(linkScripts))
					{
						isExistCloseButton = true;
					}
				}
			}
			return buttonSetting;
		}

		/// <summary>
		/// A link containing "close" counts. Otherwise the part after '?' (or the whole link when
		/// there is none) is parsed as a TransitParam, and it counts when it equals the scene
		/// current at opening.
		/// </summary>
		private bool IsCloseButton(string linkScripts)
		{
			if (linkScripts.Contains("close"))
			{
				return true;
			}
			string[] splitLink = linkScripts.Split('?');
			string urlParam = (splitLink.Length <= 1) ? splitLink[0] : splitLink[1];
			TransitParam transitParam = TransitParam.DeployURLParam(urlParam);
			return transitParam != null && transitParam.Equals(previousScene);
		}

		/// <summary>
		/// Loads the named prefab from Resources, places it at the panel centre, and gives its tag
		/// script the current DescriptionDisplayData and the parameters.
		/// </summary>
		protected GameObject CreateTagScript(GameObject rootParent, DescriptionObject description)
		{
			UIPanel panel = rootParent.GetComponent<UIPanel>();
			GameObject tagObject = Object.Instantiate(Resources.Load(CommonDescriptionTagScript.GetAssetPath() + description.fileName)) as GameObject;
			if (tagObject != null)
			{
				tagObject.transform.parent = rootParent.transform;
				tagObject.transform.localScale = Vector3.one;
				tagObject.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0);
				CommonDescriptionTagScript tagScript = tagObject.GetComponent<CommonDescriptionTagScript>();
				if (tagScript != null)
				{
					tagScript.parentDescription = descriptionData;
					tagScript.Create(description.paramScripts);
				}
			}
			return tagObject;
		}

		/// <summary>
		/// Blank widget as wide as the panel. Its height is the first parameter, so "(SPACE)30"
		/// leaves a 30-unit gap.
		/// </summary>
		protected GameObject CreateSpace(GameObject rootParent, DescriptionObject description)
		{
			UIPanel panel = rootParent.GetComponent<UIPanel>();
			GameObject spaceObject = new GameObject("Space");
			if (spaceObject != null)
			{
				spaceObject.transform.parent = rootParent.transform;
				spaceObject.transform.localScale = Vector3.one;
				spaceObject.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0);
				UIWidget widget = spaceObject.AddComponent<UIWidget>();
				if (widget != null)
				{
					widget.width = (int)panel.width;
					widget.height = int.Parse(description.paramScripts[0]);
				}
			}
			return spaceObject;
		}

		/// <summary>
		/// Buttons share an 86-high strip. Example: panel 600 with 2 buttons gives width 600 / 2 -
		/// 20 = 280 each, so the pitch is 300 and the centres are -150 and 150. A non-Link property
		/// is taken as the colour, and the last one wins.
		/// </summary>
		protected GameObject CreateMultiButtons(GameObject rootParent, DescriptionObject description)
		{
			UIPanel panel = rootParent.GetComponent<UIPanel>();
			GameObject buttonsObject = new GameObject("MultiButtons");
			if (buttonsObject != null)
			{
				buttonsObject.transform.parent = rootParent.transform;
				buttonsObject.transform.localScale = Vector3.one;
				buttonsObject.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0);
				UIWidget widget = buttonsObject.AddComponent<UIWidget>();
				if (widget != null)
				{
					widget.width = (int)panel.width;
					widget.height = 86;
				}

				int buttonSpace = 20;
				for (int i = 0; i < description.paramScripts.Length; i++)
				{
					string[] buttonParam = description.paramScripts[i].Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
					string buttonLabel = string.Empty;
					string buttonColor = string.Empty;
					string buttonLink = string.Empty;
					buttonLabel = buttonParam[0];

					string[] properties = new string[buttonParam.Length - 1];
					System.Array.Copy(buttonParam, 1, properties, 0, properties.Length);
					Dictionary<string, string> tagProperty = CommonDescriptionTagScript.GetTagProperty(properties);
					foreach (KeyValuePair<string, string> property in tagProperty)
					{
						if (property.Key == "Link")
						{
							buttonLink = property.Value;
						}
						else
						{
							buttonColor = property.Value;
						}
					}

					GameObject buttonObject = Object.Instantiate<GameObject>(dataDescriptionCommon.descriptionButtonPrefab);
					CommonButtonSetting buttonSetting = buttonObject.GetComponent<CommonButtonSetting>();
					if (buttonSetting != null)
					{
						buttonSetting.ResetSize(widget.width / description.paramScripts.Length - buttonSpace, widget.height);
					}
					float buttonWidth = buttonSetting.width + buttonSpace;
					float posX = buttonWidth / 2.0f + buttonWidth * i - widget.width / 2;
					buttonObject.transform.parent = buttonsObject.transform;
					buttonObject.transform.localScale = Vector3.one;
					buttonObject.transform.localPosition = new Vector3(posX, 0);
					SetCommonButtonSetting(buttonObject, buttonLabel, buttonColor, buttonLink);
				}
			}
			description.marginUp = 0;
			description.marginDown = 10;
			return buttonsObject;
		}

		/// <summary>
		/// The first parameter is the character id. An id that does not parse leaves the icon
		/// without data.
		/// </summary>
		protected GameObject CreateCharaIcon(GameObject rootParent, DescriptionObject description)
		{
			UIPanel panel = rootParent.GetComponent<UIPanel>();
			GameObject iconObject = Object.Instantiate<GameObject>(dataDescriptionCommon.descriptionCharaIconPrefab);
			iconObject.transform.parent = rootParent.transform;
			iconObject.transform.localScale = Vector3.one;
			iconObject.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0);

			string charaId = null;
			if (description.paramScripts != null)
			{
				charaId = description.paramScripts[0];
			}
			SetCharaIconSetting(iconObject, charaId);
			description.marginUp = 0;
			description.marginDown = 10;
			return iconObject;
		}

		protected GameObject CreateEvolveMaterialIcon(GameObject rootParent, DescriptionObject description)
		{
			UIPanel panel = rootParent.GetComponent<UIPanel>();
			GameObject iconObject = Object.Instantiate<GameObject>(dataDescriptionCommon.descriptionMaterialIconPrefab);
			iconObject.transform.parent = rootParent.transform;
			iconObject.transform.localScale = Vector3.one;
			iconObject.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0);

			string charaId = null;
			if (description.paramScripts != null)
			{
				charaId = description.paramScripts[0];
			}
			SetEvolveMaterialIconSetting(iconObject, charaId);
			description.marginUp = 0;
			description.marginDown = 10;
			return iconObject;
		}

		protected DescriptionCharaIcon SetCharaIconSetting(GameObject obj, string _charaId)
		{
			DescriptionCharaIcon charaIcon = obj.GetComponent<DescriptionCharaIcon>();
			if (charaIcon != null)
			{
				uint charaId = 0;
				if (!string.IsNullOrEmpty(_charaId) && uint.TryParse(_charaId, out charaId))
				{
					charaIcon.SetCharaIconData(charaId);
				}
			}
			return charaIcon;
		}

		protected DescriptionEvolveMaterial SetEvolveMaterialIconSetting(GameObject obj, string _charaId)
		{
			DescriptionEvolveMaterial materialIcon = obj.GetComponent<DescriptionEvolveMaterial>();
			if (materialIcon != null)
			{
				uint charaId = 0;
				if (!string.IsNullOrEmpty(_charaId) && uint.TryParse(_charaId, out charaId))
				{
					materialIcon.SetMaterial(charaId);
				}
			}
			return materialIcon;
		}

		/// <summary>
		/// Reads item type, id and count from the first three parameters. All three must parse in
		/// SetItemIconSetting before any data is applied.
		/// </summary>
		protected GameObject CreateItemIcon(GameObject rootParent, DescriptionObject description)
		{
			UIPanel panel = rootParent.GetComponent<UIPanel>();
			GameObject iconObject = Object.Instantiate<GameObject>(dataDescriptionCommon.descriptionItemIconPrefab);
			iconObject.transform.parent = rootParent.transform;
			iconObject.transform.localScale = Vector3.one;
			iconObject.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0);

			string itemType = null;
			string itemId = null;
			string itemNum = null;
			if (description.paramScripts != null)
			{
				itemType = description.paramScripts[0];
				itemId = description.paramScripts[1];
				itemNum = description.paramScripts[2];
			}
			SetItemIconSetting(iconObject, itemType, itemId, itemNum);
			description.marginUp = 0;
			description.marginDown = 10;
			return iconObject;
		}

		protected DescriptionItemIcon SetItemIconSetting(GameObject obj, string _itemType, string _itemId, string _num)
		{
			DescriptionItemIcon itemIcon = obj.GetComponent<DescriptionItemIcon>();
			if (itemIcon != null)
			{
				uint itemType = 0;
				uint itemId = 0;
				uint num = 0;
				if (!string.IsNullOrEmpty(_itemType) &&
					uint.TryParse(_itemType, out itemType) &&
					uint.TryParse(_itemId, out itemId) &&
					uint.TryParse(_num, out num))
				{
					itemIcon.SetItemData((GameConfig.PresentItemType)itemType, itemId, num);
				}
			}
			return itemIcon;
		}

		/// <summary>
		/// Text comes from GetLinkSpecialRuleString rather than the tag. The parameters are colour,
		/// font size and alignment, as in CreateText.
		/// </summary>
		protected GameObject CreateSPRuleList(GameObject rootParent, DescriptionObject description)
		{
			GameObject ruleObject = Object.Instantiate<GameObject>(dataDescriptionCommon.descriptionLabelPrefab);
			ruleObject.transform.parent = rootParent.transform;
			ruleObject.transform.localScale = Vector3.one;

			string colorText = null;
			string fontSizeText = null;
			string alignmentText = null;
			if (description.paramScripts != null)
			{
				if (description.paramScripts.Length > 0) colorText = description.paramScripts[0];
				if (description.paramScripts.Length > 1) fontSizeText = description.paramScripts[1];
				if (description.paramScripts.Length > 2) alignmentText = description.paramScripts[2];
			}

			UIPanel panel = rootParent.GetComponent<UIPanel>();
			UILabel label = ruleObject.GetComponent<UILabel>();
			label.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0);
			label.width = (int)panel.width;
			description.labelString = mpb.ed.GetLinkSpecialRuleString();
			label.text = description.labelString;
			label.color = StringExtensions.ToColor(colorText);
			int fontSize = 22;
			if (int.TryParse(fontSizeText, out fontSize))
			{
				label.fontSize = fontSize;
			}
			if (!string.IsNullOrEmpty(alignmentText))
			{
				SetLabelAlignment(label, alignmentText);
			}
			return ruleObject;
		}

		/// <summary>
		/// Three passes. First, wait until every label has switched to its language font. Second,
		/// resize labels and textures and fit or disable colliders. Third, stack the objects
		/// top-down, then show the panel, mark layout done and call cm.ConnectClose.
		/// </summary>
		protected IEnumerator ResizeDescriptionObject(GameObject rootParent)
		{
			// フォントの切り替え待ち
			for (int i = 0; i < descriptionObjectList.Count; i++)
			{
				UILabel uiLabel = null;
				if (descriptionObjectList[i].gameObject != null)
				{
					uiLabel = descriptionObjectList[i].gameObject.GetComponent<UILabel>();
				}
				if (uiLabel != null)
				{
					while (uiLabel != null && !uiLabel.isOnChangedLanguageFont())
					{
						yield return null;
					}
				}
			}

			for (int i = 0; i < descriptionObjectList.Count; i++)
			{
				if (descriptionObjectList[i].gameObject == null)
				{
					continue;
				}

				float objectHeight = 0.0f;
				UILabel label = null;
				UITexture texture = null;
				switch (descriptionObjectList[i].objectType)
				{
					case ObjectType.Label:
					case ObjectType.SPRule:
						label = descriptionObjectList[i].gameObject.GetComponent<UILabel>();
						if (label != null)
						{
							// A first label holding only a newline is shrunk to 1-point font with
							// no spacing, so it takes almost no height at the top.
							if (i == 0 && label.text == "\n")
							{
								label.fontSize = 1;
								label.spacingY = 0;
							}
							label.MakePixelPerfect();
							objectHeight = label.localSize.y;
						}
						break;
					case ObjectType.Texture:
						texture = descriptionObjectList[i].gameObject.GetComponent<UITexture>();
						if (texture != null)
						{
							texture.MakePixelPerfect();
							objectHeight = texture.localSize.y;
						}
						else
						{
							label = descriptionObjectList[i].gameObject.GetComponentInChildren<UILabel>();
							if (label != null)
							{
								objectHeight = label.localSize.y;
							}
						}
						break;
					case ObjectType.Button:
					case ObjectType.External:
					case ObjectType.Space:
					case ObjectType.MultiButtons:
					case ObjectType.CharaIcon:
					case ObjectType.ItemIcon:
					case ObjectType.EvolveMaterialIcon:
						continue;
				}

				// With a baseObject, colliders on every other object are disabled. Otherwise each
				// collider spans the panel width and the object height, centred half the height
				// below the object's origin.
				BoxCollider boxCollider = descriptionObjectList[i].gameObject.GetComponent<BoxCollider>();
				if (boxCollider != null)
				{
					if (baseObject != null && baseObject != descriptionObjectList[i].gameObject)
					{
						boxCollider.enabled = false;
					}
					else
					{
						boxCollider.center = new Vector3(0.0f, -objectHeight / 2.0f, 0.0f);
						boxCollider.size = new Vector3(rootParent.GetComponent<UIPanel>().width, objectHeight, 1.0f);
					}
				}
			}

			UIPanel panel = rootParent.GetComponent<UIPanel>();
			float totalHeight = 0.0f;
			for (int i = 0; i < descriptionObjectList.Count; i++)
			{
				if (descriptionObjectList[i].gameObject == null)
				{
					continue;
				}

				// Objects without their own widget report the widget of an icon or tag script
				// child.
				UIWidget widget = descriptionObjectList[i].gameObject.GetComponent<UIWidget>();
				if (widget == null)
				{
					DescriptionCharaIcon charaIcon = descriptionObjectList[i].gameObject.GetComponentInChildren<DescriptionCharaIcon>();
					if (charaIcon != null)
					{
						widget = charaIcon.GetUIWidget();
					}
					DescriptionEvolveMaterial materialIcon = descriptionObjectList[i].gameObject.GetComponentInChildren<DescriptionEvolveMaterial>();
					if (materialIcon != null)
					{
						widget = materialIcon.GetUIWidget();
					}
					DescriptionItemIcon itemIcon = descriptionObjectList[i].gameObject.GetComponentInChildren<DescriptionItemIcon>();
					if (itemIcon != null)
					{
						widget = itemIcon.GetUIWidget();
					}
					CommonDescriptionTagScript tagScript = descriptionObjectList[i].gameObject.GetComponentInChildren<CommonDescriptionTagScript>();
					if (tagScript != null)
					{
						widget = tagScript.GetUIWidget();
					}
				}

				// Example: the first widget is 40 high, giving a total of 40. The next is 60 high
				// with pivot offset y 0.5 and marginUp 0, so posY = 40 + 30 = 70 and it sits at y
				// -70. The total becomes 40 + 60 + 10 = 110. With a baseObject, objects keep their
				// places and only depth is set.
				if (i > 0)
				{
					if (baseObject == null)
					{
						float posY = totalHeight + widget.height * (1.0f - widget.pivotOffset.y) + descriptionObjectList[i].marginUp;
						descriptionObjectList[i].gameObject.transform.localPosition = new Vector3(panel.finalClipRegion.x, -posY, 0.0f);
					}
					else if (widget != null)
					{
						widget.depth = i;
					}
				}
				if (widget != null)
				{
					totalHeight += widget.height + descriptionObjectList[i].marginUp + descriptionObjectList[i].marginDown;
				}
			}

			panel.alpha = 1.0f;
			isSetDescriptionObject = true;
			cm.ConnectClose();
		}

		/// <summary>
		/// Texture file names in parse order. The loaders download only textures whose names appear
		/// here.
		/// </summary>
		protected List<string> GetDescriptionTextureFileNames()
		{
			List<string> fileNames = new List<string>();
			foreach (DescriptionObject description in descriptionObjectList)
			{
				if (description.objectType == ObjectType.Texture)
				{
					fileNames.Add(description.fileName);
				}
			}
			return fileNames;
		}
	}

	/// <summary>
	/// General paged description window. It can show multi-page descriptions, custom messages,
	/// lottery notices and the "$(OBJECT)" banner format, on a Normal or Decoration background.
	/// </summary>
	public class PageDescriptionDisplay : PageDescriptionBase
	{
		protected enum WindowType
		{
			Normal,
			Decoration,
		}
		protected WindowType windowType = WindowType.Normal;

		public PageDescriptionDisplay(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		protected virtual DataPageDescription dataPageDescription
		{
			get { return SingleObject<TutorialManager>.instance.tpm.dataPageDescription; }
		}

		/// <summary>
		/// Chooses the data set matching windowType, which ChangeWindowBg and the WindowType style
		/// change.
		/// </summary>
		protected virtual DataDescriptionBase dataDescription
		{
			get
			{
				if (windowType == WindowType.Normal)
				{
					return dataPageDescription.dataDescription1;
				}
				else
				{
					return dataPageDescription.dataDescription2;
				}
			}
		}

		protected void ChangeWindowBg(WindowType _windowType = WindowType.Normal)
		{
			windowType = _windowType;
			dataPageDescription.window1.SetActive(_windowType == WindowType.Normal ? true : false);
			dataPageDescription.window2.SetActive(_windowType == WindowType.Decoration ? true : false);
		}

		/// <summary>
		/// True when the window root is inactive.
		/// </summary>
		public bool isSafeClosed
		{
			get
			{
				return (mpb.tutorialPageManager.rootPageDescriptionDisplay.gameObject.activeSelf == false);
			}
		}

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		/// <summary>
		/// Any common or network error dialog closes all tutorial overlay pages.
		/// </summary>
		public override void Update()
		{
			base.Update();
			if (SingleObject<CommonManager>.isInstance != false)
			{
				if(cm.isOpenCommonDialogOpen || cm.isOpenNetworkErrorDialogOpen)
                {
					tutorial.tpm.AllClose();
				}
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Tutorial_DescriptionDisplay == transitMode;
		}

		/// <summary>
		/// previousScene is captured for IsCloseButton. Description, custom and lottery kinds reset
		/// the page index, call cm.ConnectOpen and pause tweens while loading;
		/// ResizeDescriptionObject later calls ConnectClose. ExceedLimit is built immediately from
		/// raw text. Other kinds build nothing.
		/// </summary>
		public override void StartPage()
		{
			dataDescription.ResetWindowBg();
			previousScene = SingleObject<SceneManager>.instance.nowScene;
			switch (displayKind)
			{
				case DisplayKind.Description:
					descriptionIdx = 0;
					cm.ConnectOpen(null);

					PauseTweens(true);
					SingleObject<TutorialManager>.instance.tpm.StartCoroutine(LoadDescriptionDisplayData(delegate()
					{
						SetDescriptionDisplayData();
						PauseTweens(false);
						SetCloseButton();
					}));
					break;

				case DisplayKind.CutomMessage:
					descriptionIdx = 0;
					cm.ConnectOpen(null);

					PauseTweens(true);
					SingleObject<TutorialManager>.instance.tpm.StartCoroutine(LoadDescriptionDisplayData(delegate()
					{
						SetDescriptionDisplayData();
						PauseTweens(false);
						SetCloseButton();
					}));
					break;

				case DisplayKind.ExceedLimit:
					SetMaterialSourceDisplayData(titleLanguageId, descriptionLanguageId);
					break;

				case DisplayKind.LotteryTicket:
					descriptionIdx = 0;
					cm.ConnectOpen(null);

					PauseTweens(true);
					SingleObject<TutorialManager>.instance.tpm.StartCoroutine(LoadLotteryDescriptionDisplayData(descriptionLanguageId, delegate()
					{
						SetDescriptionDisplayData();
						PauseTweens(false);
						SetCloseButton();
					}));
					break;

				default:
					break;
			}
			if (SingleObject<CommonManager>.isInstance != false)
			{
				if (SingleObject<CommonManager>.instance.pageManager != null)
				{
					SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
				}
			}

			descriptionScrollView = dataDescription.rootParent.GetComponent<UIScrollView>();
		}

		public override void UpdatePage()
		{
			base.UpdatePage();
		}

		/// <summary>
		/// After the base cleanup, the body objects are destroyed and cached description textures
		/// are released.
		/// </summary>
		protected override void TweensChangedClose()
		{
			base.TweensChangedClose();
			NGUITools.DestroyChildren(dataDescription.rootParent.transform);
			mpb.rm.ClearDescriptionTexture();
		}

		public void Open(DescriptionDisplayData data)
		{
			displayKind = DisplayKind.Description;
			descriptionData = data;

			// Descriptions with a play count limit, or shown only once (count 0), are recorded as seen.
			if (data.count >= 0)
			{
				mpb.ed.userInfo.SetPlayDescriptionNo(descriptionData.id);
			}

			// 一緒に見た説明リストに入っているものも閲覧済みにする
			if (data.withReadedIds != null && data.withReadedIds.Count > 0)
			{
				foreach (int withId in data.withReadedIds)
				{
					mpb.ed.userInfo.SetPlayDescriptionNo(withId);
				}
			}

			mpb.TransitPage(TransitMode.Tutorial_DescriptionDisplay);
		}

		/// <summary>
		/// Wraps the two ids as a single-page description. StartPage resets the page index.
		/// </summary>
		public void OpenCustomMessage(string _titleLangId, string _textLangId)
		{
			displayKind = DisplayKind.CutomMessage;
			descriptionData = new DescriptionDisplayData();

			List<DescriptionDisplayTextData> textData = new List<DescriptionDisplayTextData>();
			textData.Add(new DescriptionDisplayTextData(_titleLangId, _textLangId));

			descriptionData.textData = textData;

			mpb.TransitPage(TransitMode.Tutorial_DescriptionDisplay);
		}

		/// <summary>
		/// Title and text are used as raw strings by SetMaterialSourceDisplayData, not as language
		/// ids.
		/// </summary>
		public void OpenExceedLimit(string _title, string _textDescription)
		{
			displayKind = DisplayKind.ExceedLimit;
			descriptionData = new DescriptionDisplayData();
			titleLanguageId = _title;
			descriptionLanguageId = _textDescription;

			mpb.TransitPage(TransitMode.Tutorial_DescriptionDisplay);
		}

		public void OpenLotteryWindow(string _textDescription)
		{
			displayKind = DisplayKind.LotteryTicket;
			descriptionData = new DescriptionDisplayData();
			titleLanguageId = string.Empty;
			descriptionLanguageId = _textDescription;

			mpb.TransitPage(TransitMode.Tutorial_DescriptionDisplay);
		}

		/// <summary>
		/// The caller picks the kind, but StartPage builds content only for Description,
		/// CutomMessage, ExceedLimit and LotteryTicket.
		/// </summary>
		public void OpenLotteryWindow(string _textDescription, DisplayKind _type)
		{
			displayKind = _type;
			descriptionData = new DescriptionDisplayData();
			titleLanguageId = string.Empty;
			descriptionLanguageId = _textDescription;

			mpb.TransitPage(TransitMode.Tutorial_DescriptionDisplay);
		}


		public bool IsOpen()
		{
			return (mpb.transitMode == TransitMode.Tutorial_DescriptionDisplay) ? true : false;
		}

		public override void Close()
		{
			base.Close();
		}

		/// <summary>
		/// True on the last page. With 3 pages, index 2 gives 3 &gt;= 3.
		/// </summary>
		public bool isDescriptionEnd()
		{
			return (descriptionIdx + 1 >= descriptionData.textData.Count);
		}

		/// <summary>
		/// Wraps from the first page to the last. Example: index 0 of 3 becomes 2.
		/// NextDescriptionPage wraps from the last page to 0.
		/// </summary>
		public void PreviousDescriptionPage()
		{
			cm.ConnectOpen(null);

			descriptionIdx--;
			if (descriptionIdx < 0)
			{
				descriptionIdx = descriptionData.textData.Count - 1;
			}

			SingleObject<TutorialManager>.instance.tpm.StartCoroutine(LoadDescriptionDisplayData(delegate()
			{
				SetDescriptionDisplayData();
			}));
		}

		public void NextDescriptionPage()
		{
			cm.ConnectOpen(null);

			descriptionIdx++;
			if (descriptionIdx >= descriptionData.textData.Count)
			{
				descriptionIdx = 0;
			}

			SingleObject<TutorialManager>.instance.tpm.StartCoroutine(LoadDescriptionDisplayData(delegate()
			{
				SetDescriptionDisplayData();
			}));
		}

		protected override void OnChange(bool isOn)
		{
			base.OnChange(isOn);
		}

		/// <summary>
		/// Loads the current page's title and body, then downloads each referenced description
		/// texture not yet cached, one at a time, before calling succeeded.
		/// </summary>
		IEnumerator LoadDescriptionDisplayData(System.Action succeeded)
		{
			string titleLangId = descriptionData.textData[descriptionIdx].titleLangId;
			string textLangId = descriptionData.textData[descriptionIdx].textLangId;
			LoadDescriptionText(titleLangId, textLangId);
			List<string> fileNames = GetDescriptionTextureFileNames();
			List<int> imageIds = mpb.rm.GetTextureIds(ResourceManager.TextureNamesType.Description);
			foreach (int imageId in imageIds)
			{
				string path = mpb.rm.GetTextureAssetName(ResourceManager.TextureNamesType.Description, imageId);
				string name = Path.GetFileNameWithoutExtension(path);
				if (fileNames.Contains(name) && (mpb.rm.ContainsDescriptionTexture(name) == false))
				{
					bool isDone = false;
					SingleObject<TutorialManager>.instance.tpm.StartCoroutine(mpb.abrm.LoadDescriptionTextureCoroutine(imageId, (Texture2D texture) => {
						mpb.rm.SetDescriptionTexture(name, texture);
						isDone = true;
					}));

					// ダウンロード完了待ち
					while (isDone == false)
					{
						yield return null;
					}
				}
			}
			if (succeeded != null)
			{
				succeeded();
			}
		}
		IEnumerator LoadLotteryDescriptionDisplayData(string _textLangId, System.Action succeeded)
		{
			string titleLangId = string.Empty;
			string textLangId = _textLangId;
			LoadDescriptionText(titleLangId, textLangId);
			List<string> fileNames = GetDescriptionTextureFileNames();
			List<int> imageIds = mpb.rm.GetTextureIds(ResourceManager.TextureNamesType.Description);
			foreach (int imageId in imageIds)
			{
				string path = mpb.rm.GetTextureAssetName(ResourceManager.TextureNamesType.Description, imageId);
				string name = Path.GetFileNameWithoutExtension(path);
				if (fileNames.Contains(name) && (mpb.rm.ContainsDescriptionTexture(name) == false))
				{
					bool isDone = false;
					SingleObject<TutorialManager>.instance.tpm.StartCoroutine(mpb.abrm.LoadDescriptionTextureCoroutine(imageId, (Texture2D texture) => {
						mpb.rm.SetDescriptionTexture(name, texture);
						isDone = true;
					}));

					// ダウンロード完了待ち
					while (isDone == false)
					{
						yield return null;
					}
				}
			}
			if (succeeded != null)
			{
				succeeded();
			}
		}

		/// <summary>
		/// The window starts as Normal. Multi-page data shows an indicator such as "2/3", and the
		/// close button text differs between earlier pages and the last page. The close button is
		/// passed on so a style can recolour it.
		/// </summary>
		protected override void SetDescriptionDisplayData()
		{
			ChangeWindowBg(WindowType.Normal);
			if (descriptionData.textData.Count > 1)
			{
				dataPageDescription.pageObject.SetActive(true);
				System.Text.StringBuilder builder = CYSAREX.Utility.getBuilderInstance();
				builder.Append((descriptionIdx + 1).ToString());
				builder.Append("/");
				builder.Append(descriptionData.textData.Count.ToString());
				dataPageDescription.pageLabel.text = "" + builder;
			}
			else
			{
				dataPageDescription.pageObject.SetActive(false);
			}

			if (descriptionIdx + 1 < descriptionData.textData.Count)
			{
				dataPageDescription.closeBtn.SetLabelText(mpb.ed.GetLanguageData("common_name_395"));
			}
			else
			{
				dataPageDescription.closeBtn.SetLabelText(mpb.ed.GetLanguageData("common_name_449"));
			}

			InitDescriptionObject();
			SetDescriptionBody(dataDescription, displayKind, dataPageDescription.closeBtn);
			descriptionScrollView = dataDescription.rootParent.GetComponent<UIScrollView>();
		}

		/// <summary>
		/// Builds the "$(OBJECT)" format: the text is split into pieces and the object names are
		/// listed in order, then entries become labels, stage banners or material icons, and layout
		/// runs.
		/// </summary>
		protected void SetMaterialSourceDisplayData(string _title, string _textDescription)
		{
			InitDescriptionObject();
			ChangeWindowBg();
			dataPageDescription.pageObject.SetActive(false);
			dataDescription.headerLabel.text = _title == null ? string.Empty : _title;
			string descriptionText = _textDescription;
			var textObject = GetSplitDescriptionText(descriptionText);
			var textureList = GetDescriptionTextureNameList(descriptionText);

			SetDescriptionObjectList(textObject, textureList);
			CreateDescriptionStageBannerObject(descriptionObjectList);

			dataPageDescription.closeBtn.SetLabelText(mpb.ed.GetLanguageData("common_name_449"));

			SingleObject<TutorialManager>.instance.tpm.StartCoroutine(ResizeDescriptionObject(dataDescription.rootParent));
		}

		protected void SetLotterySourceDisplayData(string _textDescription)
		{
			InitDescriptionObject();
			ChangeWindowBg();
			dataPageDescription.pageObject.SetActive(false);
			dataDescription.headerLabel.text = string.Empty;

			string descriptionText = _textDescription;
			var textObject = GetSplitDescriptionText(descriptionText);
			var textureList = GetDescriptionTextureNameList(descriptionText);

			SetDescriptionObjectList(textObject, textureList);

			dataPageDescription.closeBtn.SetLabelText(mpb.ed.GetLanguageData("common_name_449"));

			SingleObject<TutorialManager>.instance.tpm.StartCoroutine(ResizeDescriptionObject(dataDescription.rootParent));
		}

		protected override void InitDescriptionObject()
		{
			base.InitDescriptionObject();
			UIPanel panel = dataDescription.rootParent.GetComponent<UIPanel>();
			panel.alpha = 0.0f;

			NGUITools.DestroyChildren(dataDescription.rootParent.transform);
		}

		/// <summary>
		/// Example: "Intro$(OBJECT)101$Rest" splits into ["Intro", "101$Rest"] and then into
		/// ["Intro", "101", "Rest"].
		/// </summary>
		List<string> GetSplitDescriptionText(string text)
		{
			List<string> splitText = new List<string>();
			string[] separator_object = { "$(OBJECT)" };
			string[] separator_dollar = { "$" };
			string[] splitObject = text.Split(separator_object, System.StringSplitOptions.RemoveEmptyEntries);
			foreach (string objectText in splitObject)
			{
				string[] splitDollar = objectText.Split(separator_dollar, System.StringSplitOptions.RemoveEmptyEntries);
				for (int j = 0; j < splitDollar.Length; j++)
				{
					splitText.Add(splitDollar[j]);
				}
			}
			return splitText;
		}

		/// <summary>
		/// The first "$" piece after each marker is an object name. In the example above that gives
		/// ["101"]. Text starting with the marker, such as "$(OBJECT)7$x", also contributes "7"
		/// from the first chunk.
		/// </summary>
		List<string> GetDescriptionTextureNameList(string text)
		{
			List<string> textureName = new List<string>();
			string[] separator_object = { "$(OBJECT)" };
			string[] separator_dollar = { "$" };
			string[] splitObject = text.Split(separator_object, System.StringSplitOptions.RemoveEmptyEntries);
			if (text.IndexOf(separator_object[0]) == 0)
			{
				string[] splitDollar = splitObject[0].Split(separator_dollar, System.StringSplitOptions.RemoveEmptyEntries);
				textureName.Add(splitDollar[0]);
			}
			for (int i = 1; i < splitObject.Length; i++)
			{
				string[] splitDollar = splitObject[i].Split(separator_dollar, System.StringSplitOptions.RemoveEmptyEntries);
				textureName.Add(splitDollar[0]);
			}

			return textureName;
		}

		/// <summary>
		/// A null file name gives a label. A number gives a stage banner with margins 0/10.
		/// "prefix_id" with a numeric id gives an evolve material icon with margins 10/20. Anything
		/// else creates no object, and layout skips it.
		/// </summary>
		void CreateDescriptionStageBannerObject(List<DescriptionObject> _descriptionList)
		{
			for (int i = 0; i < _descriptionList.Count; i++)
			{
				if (_descriptionList[i].fileName == null)
				{
					_descriptionList[i].gameObject = CreateLabel(dataDescription.rootParent, _descriptionList[i]);
				}
				else
				{
					int stageId = 0;
					if (int.TryParse(_descriptionList[i].fileName, out stageId))
					{
						_descriptionList[i].gameObject = CreateStageBannerObject(stageId);
						_descriptionList[i].marginUp = 0;
						_descriptionList[i].marginDown = 10;
					}
					else
					{
						string[] evolveMaterialNameSplit = _descriptionList[i].fileName.Split('_');

						if (evolveMaterialNameSplit.Length > 1)
						{
							uint unitId = 0;
							if (uint.TryParse(evolveMaterialNameSplit[1], out unitId) == true)
							{
								_descriptionList[i].gameObject = CreateEvolveMaterialIconObject(unitId);
								_descriptionList[i].marginUp = 10;
								_descriptionList[i].marginDown = 20;
							}
						}
					}
				}
			}
		}
		private GameObject CreateStageBannerObject(int _stageId)
		{
			GameObject bannerEventStageBaseObject = Object.Instantiate<GameObject>(dataDescriptionCommon.descriptionBannerEventStageBasePrefab);
			bannerEventStageBaseObject.transform.parent = dataDescription.rootParent.transform;
			bannerEventStageBaseObject.transform.localScale = Vector3.one;
			UIPanel panel = dataDescription.rootParent.GetComponent<UIPanel>();
			BannerEventStageBase bannerEventStageBase = bannerEventStageBaseObject.GetComponent<BannerEventStageBase>();
			bannerEventStageBase.InitializeBanner(_stageId);

			bannerEventStageBaseObject.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0);
			return bannerEventStageBaseObject;
		}

		private GameObject CreateCharaIconObject(uint _chara_id)
		{
			DescriptionCharaIcon unitIcon = ResourceManager.CreateObject<DescriptionCharaIcon>(
				dataDescriptionCommon.descriptionCharaIconPrefab, dataDescription.rootParent.transform);
			unitIcon.transform.localScale = Vector3.one;
			UIPanel panel = dataDescription.rootParent.GetComponent<UIPanel>();
			unitIcon.SetCharaIconData(_chara_id);

			unitIcon.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0);
			return unitIcon.gameObject;
		}
		private GameObject CreateEvolveMaterialIconObject(uint _chara_id)
		{
			DescriptionEvolveMaterial materialIcon = ResourceManager.CreateObject<DescriptionEvolveMaterial>(
				dataDescriptionCommon.descriptionMaterialIconPrefab, dataDescription.rootParent.transform);
			materialIcon.transform.localScale = Vector3.one;
			UIPanel panel = dataDescription.rootParent.GetComponent<UIPanel>();
			materialIcon.SetMaterial(_chara_id);

			materialIcon.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0);
			return materialIcon.gameObject;
		}
		private GameObject CreateItemIconObject(GameConfig.PresentItemType _itemType, uint _itemId, uint _num)
		{
			DescriptionItemIcon itemIcon = ResourceManager.CreateObject<DescriptionItemIcon>(
				dataDescriptionCommon.descriptionItemIconPrefab, dataDescription.rootParent.transform);
			itemIcon.transform.localScale = Vector3.one;
			UIPanel panel = dataDescription.rootParent.GetComponent<UIPanel>();
			itemIcon.SetItemData(_itemType, _itemId, _num);

			itemIcon.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0);
			return itemIcon.gameObject;
		}
		/// <summary>
		/// Same scheme as GetSplitDescriptionText, with "[(2D)" as the marker and "]" ending the
		/// name.
		/// </summary>
		protected List<string> GetSplitText(string text)
		{
			List<string> splitText = new List<string>();
			string[] separator_object = { "[(2D)" };
			string[] separator_dollar = { "]" };
			string[] splitObject = text.Split(separator_object, System.StringSplitOptions.RemoveEmptyEntries);
			foreach (string objectText in splitObject)
			{
				string[] splitDollar = objectText.Split(separator_dollar, System.StringSplitOptions.RemoveEmptyEntries);
				for (int j = 0; j < splitDollar.Length; j++)
				{
					splitText.Add(splitDollar[j]);
				}
			}
			return splitText;
		}

		protected List<string> GetTextureNameList(string text)
		{
			List<string> textureName = new List<string>();
			string[] separator_object = { "[(2D)" };
			string[] separator_dollar = { "]" };
			string[] splitObject = text.Split(separator_object, System.StringSplitOptions.RemoveEmptyEntries);
			if (text.IndexOf(separator_object[0]) == 0)
			{
				string[] splitDollar = splitObject[0].Split(separator_dollar, System.StringSplitOptions.RemoveEmptyEntries);
				textureName.Add(splitDollar[0]);
			}
			for (int i = 1; i < splitObject.Length; i++)
			{
				string[] splitDollar = splitObject[i].Split(separator_dollar, System.StringSplitOptions.RemoveEmptyEntries);
				textureName.Add(splitDollar[0]);
			}

			return textureName;
		}

		/// <summary>
		/// Names are matched in order. A piece equal to the next expected name becomes a Texture
		/// entry; any other piece becomes a black label with CR/LF trimmed. Example: ["Intro",
		/// "101", "Rest"] with ["101"] gives Label, Texture, Label.
		/// </summary>
		protected void SetDescriptionObjectList(List<string> parseText, List<string> textureNameList)
		{
			descriptionObjectList.Clear();

			int idx = 0;
			for (int i = 0; i < parseText.Count; i++)
			{
				var description = new DescriptionObject();
				if ((idx < textureNameList.Count) && parseText[i].Equals(textureNameList[idx]))
				{
					description.objectType = ObjectType.Texture;
					description.fileName = textureNameList[idx];
					idx++;
				}
				else
				{
					System.Text.StringBuilder builder = CYSAREX.Utility.getBuilderInstance();
					string text = parseText[i].Trim(new char[] { '\r', '\n' });
					builder.Append("[000000]");
					builder.Append(text);
					builder.Append("[-]");
					description.labelString = "" + builder;
					description.objectType = ObjectType.Label;
				}
				descriptionObjectList.Add(description);
			}
		}

		/// <summary>
		/// A WindowType value of 1 switches to Decoration. Any other value switches to Normal.
		/// </summary>
		protected override void SetDiscriptionStyle(string[] _styleText)
		{
			base.SetDiscriptionStyle(_styleText);
			if (isDescriptionStyleContainsKey(StyleWindowType))
			{
				switch (intDescriptionStyleValue(StyleWindowType))
				{
					case 1:
						ChangeWindowBg(WindowType.Decoration);
						break;
					case 0:
					default:
						ChangeWindowBg(WindowType.Normal);
						break;
				}
			}
		}

		/// <summary>
		/// The standard close button is hidden when the body contains its own close link button.
		/// </summary>
		protected void SetCloseButton()
		{
			dataPageDescription.closeBtn.gameObject.SetActive(isExistCloseButton == false);
		}
    }

	/// <summary>
	/// False as soon as an enabled description for the current destination is not yet in
	/// playDescriptionNo. True otherwise.
	/// </summary>
	public bool isNowPlayDescriptionNo
	{
		get
		{
			foreach (var data in ed.getEnableDescriptionDisplayDataList)
			{
				if (data.isTransitMode((TransitMode)ed.transitParam.to) &&
					ed.userInfo.playDescriptionNo.Contains(data.id) == false)
				{
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// Each listed entry applies the tutorial data. The navigation window is then closed, and
	/// SetTouchEventCollider applies the data again.
	/// </summary>
	public void OpenNaviTutorialData(TransitParam _transitParam, TutorialData _tutorialData)
	{
		switch ((TutorialDataAsset.TutorialNaviEntry)_tutorialData.naviEntry)
		{
			case TutorialDataAsset.TutorialNaviEntry.Top:
				SetTutorialData(tutorial, _tutorialData);
				break;
			case TutorialDataAsset.TutorialNaviEntry.Center:
				SetTutorialData(tutorial, _tutorialData);
				break;
			case TutorialDataAsset.TutorialNaviEntry.Bottom:
				SetTutorialData(tutorial, _tutorialData);
				break;
		}

		CloseNaviWindow();
		SetTouchEventCollider(_tutorialData);
	}

	/// <summary>
	/// Switches sides: while the left message is showing, the right one opens, and the reverse.
	/// Otherwise the left one opens.
	/// </summary>
	private void SetNaviMessage(TutorialManager _tutorial, TutorialData _tutorialData)
    {
		switch (transitMode)
		{
			case TransitMode.Tutorial_NaviMessageLeft:
				pageNaviCharaMessageRight.Open();
				dataTutorialCommon.naviMessageWindowRight.SetNaviMessage(_tutorial, _tutorialData);
				break;
			case TransitMode.Tutorial_NaviMessageRight:
				pageNaviCharaMessageLeft.Open();
				dataTutorialCommon.naviMessageWindowLeft.SetNaviMessage(_tutorial, _tutorialData);
				break;
			default:
				pageNaviCharaMessageLeft.Open();
				dataTutorialCommon.naviMessageWindowLeft.SetNaviMessage(_tutorial, _tutorialData);
				break;
		}
		SetTutorialProgressText();
	}

	// ナビゲーションメッセージ表示
	public void OpenNaviMessageWindow(TransitParam _transitParam, TutorialData _tutorialData)
	{
		// The mask collider goes on first, so touches are blocked until SetTouchEventCollider
		// releases them.
		touchMaskCollider.enabled = true;
		// キャラクターの指定がない場合は、ナビゲーションウィンドウを開かない
		if (string.IsNullOrEmpty(_tutorialData.navigateImage) ||
			string.IsNullOrEmpty(_tutorialData.naviNameLangId) ||
			string.IsNullOrEmpty(_tutorialData.navigateLangId))
		{
			OpenNaviTutorialData(_transitParam, _tutorialData);
			return;
		}

		switch (transitMode)
		{
			case TransitMode.Tutorial_NaviMessageLeft:
				pageNaviCharaMessageRight.Close();
				tutorial.Destroy();
				break;
			case TransitMode.Tutorial_NaviMessageRight:
				pageNaviCharaMessageLeft.Close();
				tutorial.Destroy();
				break;
			default:
				pageNaviCharaMessageLeft.Close();
				tutorial.Destroy();
				break;
		}

		if (SingleObject<CommonManager>.isInstance != false)
		{
			SingleObject<CommonManager>.instance.SetTransitMaskCollider(true);
		}
		touchEventCollider.enabled = false;
		StartCoroutine(OpenNaviMessageWindowCoroutine(_transitParam, _tutorialData));
	}

	/// <summary>
	/// Waits 0.5 s of real time, unaffected by time scale, with footer icons disabled. It then
	/// waits until the current scene manager exists and all its pages are in, positions both
	/// windows by entry and opens one. Once tweens settle it sets the colliders, lowers the transit
	/// mask and clears isRunning.
	/// </summary>
	public IEnumerator OpenNaviMessageWindowCoroutine(TransitParam _transitParam, TutorialData _tutorialData)
	{
		if (isRunning)
		{
			yield break;
		}
		isRunning = true;

		float startTime = Time.realtimeSinceStartup + 0.5f;
		SingleObject<CommonManager>.instance.pageManager.dataPageCommon.footer.SetIconEnabled(false);
		while (startTime > Time.realtimeSinceStartup)
		{
			yield return null;
		}
		ManagerPageBase nowManager = SingleObject<SceneManager>.instance.GetNowSceneCache();
		while (nowManager == null)
		{
			nowManager = SingleObject<SceneManager>.instance.GetNowSceneCache();
			yield return null;
		}
		while (!nowManager.IsAllPageIn())
		{
			yield return null;
		}
		SingleObject<CommonManager>.instance.pageManager.dataPageCommon.footer.SetIconEnabled(true);

		switch ((TutorialDataAsset.TutorialNaviEntry)_tutorialData.naviEntry)
		{
			case TutorialDataAsset.TutorialNaviEntry.Top:
				dataTutorialCommon.naviMessageWindowLeft.transform.localPosition = new Vector3(0, TUTORIAL_MESSAGE_HEIGHT);
				dataTutorialCommon.naviMessageWindowRight.transform.localPosition = new Vector3(0, TUTORIAL_MESSAGE_HEIGHT);
				SetNaviMessage(tutorial, _tutorialData);
				break;
			case TutorialDataAsset.TutorialNaviEntry.Center:
				dataTutorialCommon.naviMessageWindowLeft.transform.localPosition = new Vector3(0, 0);
				dataTutorialCommon.naviMessageWindowRight.transform.localPosition = new Vector3(0, 0);
				SetNaviMessage(tutorial, _tutorialData);
				break;
			case TutorialDataAsset.TutorialNaviEntry.Bottom:
				dataTutorialCommon.naviMessageWindowLeft.transform.localPosition = new Vector3(0, -TUTORIAL_MESSAGE_HEIGHT);
				dataTutorialCommon.naviMessageWindowRight.transform.localPosition = new Vector3(0, -TUTORIAL_MESSAGE_HEIGHT);
				SetNaviMessage(tutorial, _tutorialData);
				break;
		}

		while (isTweenActive())
		{
			yield return null;
		}

		SetTouchEventCollider(_tutorialData);
		if (SingleObject<CommonManager>.isInstance != false)
		{
			SingleObject<CommonManager>.instance.SetTransitMaskCollider(false);
		}
		isRunning = false;
	}

	/// <summary>
	/// Only category 2 enables the full-screen tap collider; categories 4 and others disable it.
	/// The tutorial data and progress text are then applied.
	/// </summary>
	public void SetTouchEventCollider(TutorialData _tutorialData)
	{
		touchMaskCollider.enabled = false;
		if (_tutorialData.category == 4)
		{
			touchEventCollider.enabled = false;
		}
		else
		{
			touchEventCollider.enabled = (_tutorialData.category == 2) ? true : false;
		}

		SetTutorialData(tutorial, _tutorialData);
		SetTutorialProgressText();
	}

	public void SetTutorialProgressText()
	{
	}

	/// <summary>
	/// On an iPad Pro 3rd generation with the flag set, the alternative focus values are copied
	/// into the data object itself. The method then sets or clears the mask, the focus (offset 35),
	/// extra focus rects, a category 3 collider, a cursor with a 40-unit movement range, and the
	/// footer icon colours.
	/// </summary>
	void SetTutorialData(TutorialManager _tm ,TutorialData _tutorialData)
    {
		if (_tutorialData.isFocus_iPadPro3rd != 0 && SingleObject<SetCanvasBounds>.instance.IsIpadPro3rd())
        {
			_tutorialData.focusPosX = _tutorialData.focusPosX_iPadPro3rd;
			_tutorialData.focusPosY = _tutorialData.focusPosY_iPadPro3rd;
			_tutorialData.focusWidth = _tutorialData.focusWidth_iPadPro3rd;
			_tutorialData.focusHeight = _tutorialData.focusHeight_iPadPro3rd;
		}

		float x;
		if (_tutorialData.isMask != 0)
		{
			_tm.maskAlpha = _tutorialData.focusMaskAlpha;
			x = SetTutorialPivot(_tutorialData.focusPosX, (TutorialDataAsset.FocusPivot)_tutorialData.focusPivot);
			_tm.SetMask(contents, new Rect(x, _tutorialData.focusPosY, _tutorialData.focusWidth, _tutorialData.focusHeight), _tutorialData.focusMaskAlpha);
		}
		else
		{
			_tm.DestroyMask();
		}

		_tm.DestroyFocus();
		if (_tutorialData.isFocus != 0)
		{
			_tm.offset = 35;
			x = SetTutorialPivot(_tutorialData.focusPosX, (TutorialDataAsset.FocusPivot)_tutorialData.focusPivot);
			_tm.SetFocus(contents, new Rect(x, _tutorialData.focusPosY, _tutorialData.focusWidth, _tutorialData.focusHeight), 0);
		}

		foreach (var focusData in _tutorialData.focusList)
		{
			_tm.SetFocus(contents, focusData.GetRect(), focusData.emphasis);
		}

		if (_tutorialData.category == 3)
		{
			x = SetTutorialPivot(_tutorialData.focusPosX, (TutorialDataAsset.FocusPivot)_tutorialData.focusPivot);
			_tm.SetCollider(contents, new Rect(x, _tutorialData.focusPosY, _tutorialData.focusWidth, _tutorialData.focusHeight));
		}
		else
		{
			_tm.DestroyCollider();
		}

		if (_tutorialData.isCursor != 0)
		{
			_tm.movingRangeX = 40 * TutorialDataAsset.CursorDirectionX(_tutorialData.cursorPos);
			_tm.movingRangeY = 40 * TutorialDataAsset.CursorDirectionY(_tutorialData.cursorPos);
			float fromX = SetTutorialPivot(_tutorialData.cursorFromX, (TutorialDataAsset.FocusPivot)_tutorialData.focusPivot);
			float toX = SetTutorialPivot(_tutorialData.cursorToX, (TutorialDataAsset.FocusPivot)_tutorialData.focusPivot);
			_tm.SetCursor(contents, new Vector2(fromX, _tutorialData.cursorFromY), new Vector2(toX, _tutorialData.cursorToY), TutorialDataAsset.CursorRotation(_tutorialData.cursorPos));
		}
		else
		{
			_tm.DestroyCursor();
		}

		if (SingleObject<CommonManager>.isInstance != false)
		{
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.footer.SetIconColorEach(_tutorialData.footerIcon);
		}
	}

	// チュートリアル表示位置のXを基準位置に合わせて補正します.
	float SetTutorialPivot(float tutorialX, TutorialDataAsset.FocusPivot pivot)
	{
		// Example: with a virtual height of 1000 and an aspect of 0.6, halfWidth is 300. Left
		// pivot x 20 becomes -280, Right becomes 320, and other pivots are unchanged.
		float screenAspect = Mathf.Max((float)Screen.width / (float)Screen.height, SystemConfig.virtualScreenWidth / SystemConfig.virtualScreenHeight);
		float x = tutorialX;
		float halfWidth = SystemConfig.virtualScreenHeight * screenAspect / 2.0f;

		switch (pivot)
		{
			case TutorialDataAsset.FocusPivot.Left:
				x = (halfWidth * -1.0f) + tutorialX;
				break;
			case TutorialDataAsset.FocusPivot.Right:
				x = (halfWidth) + tutorialX;
				break;
			default:
				break;
		}
		return x;
	}

    /// <summary>
    /// Runs once SceneManager is initialised. It registers all pages, removes the debug label if
    /// present, hides every page and marks the manager ready.
    /// </summary>
    IEnumerator Start()
    {
		while (!SceneManager.isInitialize)
		{
			yield return null;
		}

		touchEventCollider.enabled = false;
		touchMaskCollider.enabled = false;
		isRunning = false;

		pages.AddPage(pageNaviCharaMessageLeft = new PageNaviCharaMessageLeft(this, rootPageNaviCharaMessageLeft));
		pages.AddPage(pageNaviCharaMessageRight = new PageNaviCharaMessageRight(this, rootPageNaviCharaMessageRight));
		pages.AddPage(pageDescriptionDisplay = new PageDescriptionDisplay(this, rootPageDescriptionDisplay));
		pages.AddPage(pageBeginnerAchievement = new PageBeginnerAchievement(this, rootPageBeginnerAchievement));
		pages.AddPage(pageBeginnerDescription = new PageBeginnerDescription(this, rootPageBeginnerDescription));
		pages.AddPage(pageAchievementTelop = new PageAchievementTelop(this, rootPageAchievementTelop));
		pages.AddPage(pageAchievementRewardConfirm = new PageAchievementRewardConfirm(this, rootPageAchievementRewardConfirm));

		//デバッグ表示があれば、削除する
		if (dataTutorialCommon.debugTutorialProgress)
		{
			DestroyObject(dataTutorialCommon.debugTutorialProgress.gameObject);
			dataTutorialCommon.debugTutorialProgress = null;
		}
		TransitPage(TransitMode.Tutorial_None);
		isReady = true;
    }

    /// <summary>
    /// Plain page for the left navigation message, shown by Tutorial_NaviMessageLeft.
    /// PageNaviCharaMessageRight mirrors it for the right side.
    /// </summary>
    public class PageNaviCharaMessageLeft : PageBase
	{
		public PageNaviCharaMessageLeft(ManagerPageBase mpb, Transform root) : base (mpb, root) { }

		public override void Start()
		{
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Tutorial_NaviMessageLeft == transitMode;
		}

		public void Open()
		{
			mpb.TransitPage(TransitMode.Tutorial_NaviMessageLeft);
		}

		public void Close()
		{
			mpb.TransitPage(TransitMode.Tutorial_None);
		}

		protected override void OnChange(bool isOn)
		{
			base.OnChange(isOn);
		}
	}

	public class PageNaviCharaMessageRight : PageBase
	{
		public PageNaviCharaMessageRight(ManagerPageBase mpb, Transform root) : base (mpb, root) { }

		public override void Start()
		{
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Tutorial_NaviMessageRight == transitMode;
		}

		public void Open()
		{
			mpb.TransitPage(TransitMode.Tutorial_NaviMessageRight);
		}

		public void Close()
		{
			mpb.TransitPage(TransitMode.Tutorial_None);
		}

		protected override void OnChange(bool isOn)
		{
			base.OnChange(isOn);
		}
	}

	/// <summary>
	/// Inspector references for the two navigation message windows and an optional debug label that
	/// Start removes.
	/// </summary>
	[System.Serializable]
	public class DataTutorialCommon
	{
		public UILabel debugTutorialProgress;
		public NaviMessageWindow naviMessageWindowLeft;
		public NaviMessageWindow naviMessageWindowRight;
    }
	[SerializeField]
	public DataTutorialCommon dataTutorialCommon;

	/// <summary>
	/// Needs a news id configured for the mode and non-null data. A count above 0 caps the number
	/// of views, a count of 0 allows one view, and any other count adds no limit. Example: count 3
	/// with 3 views gives false. IsNewsOpen must also agree.
	/// </summary>
	private bool IsOpenNewsState(Net.NewsData data, TransitMode _mode)
	{
		if (ed.GetNewsId((uint)_mode) > 0 && data != null)
		{
			int playNewsCount = ed.userInfo.GetPlayNewsCount(data.news_id);

			bool isCountZero = data.count == 0;
			bool isCountOver = data.count > 0;

			if (isCountOver && playNewsCount >= data.count)
			{
				return false;
			}
			if (isCountZero && playNewsCount >= 1)
			{
				return false;
			}
			if (ed.IsNewsOpen(data.news_id) == false)
			{
				return false;
			}
			return true;
		}
		return false;
	}

    /// <summary>
    /// Opens news for the current destination unless already shown there. When nothing opens, the
    /// next queued popup action is started instead.
    /// </summary>
    public void OpenNowNewsWindow()
	{
		Net.NewsData newsData = null;

		previousNews.CheckTransitAndClear((TransitMode)ed.transitParam.to);
		Net.NewsData eventData = ed.GetNewsData(ed.transitParam.to);
		if (IsOpenNewsState(eventData, (TransitMode)ed.transitParam.to))
		{
			if (previousNews.noList.Contains((int)eventData.news_id) == false)
			{
				previousNews.noList.Add((int)eventData.news_id);
				newsData = eventData;
			}
		}

		if (newsData == null)
		{
			um.DequeuePOPUP_Action();
			return;
		}

		SingleObject<WebViewManager>.instance.wvpm.OpenNewsAppealWebview(newsData.news_id);
	}

	/// <summary>
	/// Same test as OpenNowNewsWindow, but without recording the id or opening anything.
	/// </summary>
	public bool IsOpenNowNewsWindow()
	{
		Net.NewsData newsData = ed.GetNewsData(ed.transitParam.to);
		if (IsOpenNewsState(newsData, (TransitMode)ed.transitParam.to))
		{
			if (previousNews.noList.Contains((int)newsData.news_id) == false)
			{
				return true;
			}
		}

		return false;
	}

	public bool OpenNewsWindow(TransitParam _transitParam)
	{
		Net.NewsData newsData = null;

		previousNews.CheckTransitAndClear((TransitMode)_transitParam.to);
		Net.NewsData eventData = ed.GetNewsData(_transitParam.to);
		if (IsOpenNewsState(eventData, (TransitMode)_transitParam.to))
		{
			if (previousNews.noList.Contains((int)eventData.news_id) == false)
			{
				previousNews.noList.Add((int)eventData.news_id);
				newsData = eventData;
			}
		}

		if (newsData == null)
		{
			return false;
		}

		SingleObject<WebViewManager>.instance.wvpm.OpenNewsAppealWebview(newsData.news_id);
		return true;
	}

	/// <summary>
	/// Checks in order: mode and enabled flag, then the day limit, then view counts (skipped when
	/// _isInfinite), then country, IsDescriptionOpen, sub-state with rank and league title, and app
	/// version. In SceneLeague a season change also blocks the description.
	/// </summary>
	public static bool IsOpenDescriptionState2(DescriptionDisplayData data, TransitMode _mode, bool isOpen, bool _isInfinite)
	{
		ExternalData ed = SingleObject<ExternalData>.instance;
		if (data.isTransitMode(_mode) && data.enabled)
		{
			int playDisCount = ed.userInfo.GetPlayDescriptionCount(data.id);

			bool isCountZero = data.count == 0;
			bool isCountOver = data.count > 0;

			if (data.dayLimit > 0)
			{
				if (ed.userInfo.UpdatePlayDescriptionDate(data.id, data.dayLimit) == false)
				{
					return false;
				}
			}
			if (_isInfinite == false)
			{
				if (isCountOver && playDisCount >= data.count)
				{
					return false;
				}

				if (isCountZero && playDisCount >= 1)
				{
					return false;
				}
			}

			switch (data.country)
			{
			case 1:
				// Japan only
				if (!SystemConfig.isJapanRom)
				{
					return false;
				}
				break;

			case 2:
				// Rom only
				if (SystemConfig.isJapanRom)
				{
					return false;
				}
				break;

			default:
				break;
			}

			if (ed.IsDescriptionOpen(data.id) == false)
			{
				return false;
			}

			Net.RtPvP2Data leagueRankData = ed.selectedLeaguePlayerLeagueData;
			uint leagueTitlePt = 0;
			if (leagueRankData != null)
			{
				leagueTitlePt = leagueRankData.title_pt;
			}
			if (data.IsSubState(ed.getPlayerRank, ed.GetLeagueTitleID(leagueTitlePt), (int)ed.selectedSeasonType, isOpen, _isInfinite) == false)
			{
				return false;
			}

			string nowVersion = VersionInfo.Load().Version;
			string targetVersion = data.appVersion;
			if (VersionUtility.CompareTo(targetVersion, nowVersion, 3) == false)
			{
				return false;
			}
			switch(ed.transitParamScene)
            {
				case "SceneLeague":
					if(ed.isChangeLeagueSeason == true)
						return false;
					break;
            }

			return true;
		}

		return false;
	}

	bool IsOpenDescriptionState(DescriptionDisplayData _data, TransitMode _mode, bool _isOpen)
    {
		return IsOpenDescriptionState2(_data, _mode, _isOpen, false);
	}

    public bool IsOpenDescription(TransitMode _mode)
    {
		foreach (DescriptionDisplayData data in ed.getEnableDescriptionDisplayDataList)
		{
			if (IsOpenDescriptionState(data, _mode, false))
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Opens the first eligible description not yet shown for this destination, recording its id,
	/// and skips every entry when the destination is Battle_Battle. Returns whether one opened.
	/// </summary>
	public bool OpenDescriptionWindow(TransitParam _transitParam)
	{
		DescriptionDisplayData data = null;

		previousDescription.CheckTransitAndClear((TransitMode)_transitParam.to);
		foreach (DescriptionDisplayData eventData in ed.getEnableDescriptionDisplayDataList)
		{
			if (_transitParam.to == (uint)TransitMode.Battle_Battle) continue;
			if (IsOpenDescriptionState(eventData, (TransitMode)_transitParam.to, true))
			{
				if (previousDescription.noList.Contains(eventData.id))
				{
					continue;
				}
				else
				{
					previousDescription.noList.Add(eventData.id);
					data = eventData;
					break;
				}
			}
		}

		if (data == null)
		{
			return false;
		}


		pageDescriptionDisplay.Open(data);
		return true;
	}

	/// <summary>
	/// Considers only DailyOnce descriptions. When none is eligible, the next queued popup action
	/// runs instead.
	/// </summary>
	public void OpenNowDailyOnceDescriptionWindow()
	{
		DescriptionDisplayData data = null;

		previousDescription.CheckTransitAndClear((TransitMode)ed.transitParam.to);
		foreach (DescriptionDisplayData eventData in ed.getEnableDescriptionDisplayDataList)
		{
			if (eventData.subState != (uint)DescriptionDisplayData.SubState.DailyOnce) continue;
			if (IsOpenDescriptionState(eventData, (TransitMode)ed.transitParam.to, true))
			{
				if (previousDescription.noList.Contains(eventData.id))
				{
					continue;
				}
				else
				{
					previousDescription.noList.Add(eventData.id);
					data = eventData;
					break;
				}
			}
		}

		if (data == null)
		{
			um.DequeuePOPUP_Action();
			return;
		}

		pageDescriptionDisplay.Open(data);
	}

	/// <summary>
	/// Same as the daily variant but skips DailyOnce descriptions.
	/// </summary>
	public void OpenNowDescriptionWindow()
	{
		DescriptionDisplayData data = null;

		previousDescription.CheckTransitAndClear((TransitMode)ed.transitParam.to);
		foreach (DescriptionDisplayData eventData in ed.getEnableDescriptionDisplayDataList)
		{
			if (eventData.subState == (uint)DescriptionDisplayData.SubState.DailyOnce) continue;
			if (IsOpenDescriptionState(eventData, (TransitMode)ed.transitParam.to, true))
			{
				if (previousDescription.noList.Contains(eventData.id))
				{
					continue;
				}
				else
				{
					previousDescription.noList.Add(eventData.id);
					data = eventData;
					break;
				}
			}
		}

		if (data == null)
		{
			um.DequeuePOPUP_Action();
			return;
		}

		pageDescriptionDisplay.Open(data);
	}

	public bool IsOpenNowDescriptionWindow()
	{
		foreach (DescriptionDisplayData eventData in ed.getEnableDescriptionDisplayDataList)
		{
			if (eventData.subState == (uint)DescriptionDisplayData.SubState.DailyOnce) continue;
			if (IsOpenDescriptionState(eventData, (TransitMode)ed.transitParam.to, true))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Opens the first description whose page lists the mode, ignoring the state and count checks.
	/// </summary>
	public bool OpenDescriptionWindow(TransitMode _mode)
	{
		DescriptionDisplayData displayData = ed.descriptionDisplayDataList.Find(data => data.pageData.transitModeList.Contains(_mode));

		if (displayData == null)
		{
			return false;
		}

		pageDescriptionDisplay.Open(displayData);
		return true;
	}

	public bool OpenDescriptionWindow(int descriptionId)
	{
		DescriptionDisplayData displayData = ed.descriptionDisplayDataList.Find(data => data.id == descriptionId);

		if (displayData == null)
		{
			return false;
		}

		pageDescriptionDisplay.Open(displayData);
		return true;
	}
	
	public void OpenCustomMessage(string _title, string _text)
	{
		pageDescriptionDisplay.OpenCustomMessage(_title, _text);
	}

	public void OpenExceedLimitWindow(string _title, string _text)
	{
		pageDescriptionDisplay.OpenExceedLimit(_title, _text);
	}

	public void OpenLotteryWindow(string _text)
	{
		pageDescriptionDisplay.OpenLotteryWindow(_text);
	}

	public void ClearPreviousDescriptionNo()
	{
		previousDescription.noList.Clear();
	}

	/// <summary>
	/// Refreshes the achievement list, then runs the callback and loads the achievements scene. A
	/// failed response does neither.
	/// </summary>
	public void OpenAchievementTopPage(System.Action _callback = null)
    {
        nm.AchievementList(delegate (Net.CommonData res)
        {
            if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
            {
				if (_callback != null) { _callback(); }
				sm.LoadScene(SceneList.SceneAchievements, TransitMode.Achievements_PageTopMenu, false, false);
			}
        });
	}

	int achievementRank;
	public ExternalData.AchievementProgress rankAchievementProgress;
	/// <summary>
	/// Returns early while no web view manager is ready or a transit web view is open. The stored
	/// achievement data gets only the category. Progress not yet started (now at most 1, state
	/// before) shows the description with two buttons. now equal to max shows the description page
	/// without rewards. Anything else shows the achievement page.
	/// </summary>
	public void OpenRankAchievementWindow(int _achievemtCategory)
	{
		if (SingleObject<WebViewManager>.isInstance == false) { return; }
		if (SingleObject<WebViewManager>.instance.wvpm == null) { return; }
		if (SingleObject<WebViewManager>.instance.wvpm.isOpenTransitWebview == true) { return; }

		achievementRank = _achievemtCategory;
		rankAchievementProgress = ed.getAchievementProgress(achievementRank);
		dataPageBeginnerAchievement.achievementData = new ShinobiAchievementsData();
		dataPageBeginnerAchievement.achievementData.category = _achievemtCategory;

		if (rankAchievementProgress.now <= 1 && rankAchievementProgress.state == (int)ExternalData.AchievementProgress.progressState.before)
		{
			string descriptionID = ed.GetAchievementDescriptionId(_achievemtCategory);
			pageBeginnerDescription.OpenAchievementDescription(descriptionID, 2);
		}
		else if (rankAchievementProgress.now == rankAchievementProgress.max)
		{
			pageBeginnerDescription.OpenRankAchievement(false);
		}
		else
		{
			pageBeginnerAchievement.OpenRankAchievement();
		}
	}

	public void OpenRankAllAchievementWindow(int _achievemtCategory)
	{
		achievementRank = _achievemtCategory;
		dataPageBeginnerAchievement.achievementData = new ShinobiAchievementsData();
		dataPageBeginnerAchievement.achievementData.category = _achievemtCategory;

        string descriptionID = ed.GetAchievementDescriptionId(_achievemtCategory);
		pageBeginnerDescription.OpenAchievementDescription(descriptionID, 2);
	}

	public bool OpenAchievementDescription(int descriptionId)
	{
		DescriptionDisplayData displayData = ed.descriptionDisplayDataList.Find(data => data.id == descriptionId);

		if (displayData == null)
		{
			return false;
		}

		pageBeginnerDescription.OpenAchievementDescription(displayData, 2);
		return true;
	}

	public void OpenAchievementWindow(ShinobiAchievementsData achievementData, Net.AchievementKeyData keyData, bool isRewardEnable = false)
	{
		pageBeginnerAchievement.OpenAchievement(achievementData, keyData, isRewardEnable);
	}

	public override void Awake()
    {
		base.Awake();
	}

	/// <summary>
	/// The telop queue is checked every frame.
	/// </summary>
	protected override void Update()
	{
		base.Update();

		OpenAchievementTelop();
	}

	public void CloseNaviWindow()
	{
		TransitPage(TransitMode.Tutorial_None);
	}

	/// <summary>
	/// Taps are ignored while a navigation window is still animating in. Otherwise input is masked
	/// and the next local tutorial step plays.
	/// </summary>
	public void OnClickTouchEvent()
	{
		if (isTouchEvent() == false)
		{
			return;
		}
		SingleObject<TutorialManager>.instance.tpm.touchMaskCollider.enabled = true;
		SingleObject<TutorialManager>.instance.tpm.ed.NextLocalTutorial();
		SingleObject<TutorialManager>.instance.PlayTutorialEvent(false);
	}

	/// <summary>
	/// Also true while neither navigation root is active, so callers waiting on it keep waiting
	/// until a window appears and finishes animating.
	/// </summary>
	public bool isTweenActive()
	{
		if (rootPageNaviCharaMessageLeft.gameObject.activeSelf == false && rootPageNaviCharaMessageRight.gameObject.activeSelf == false)
		{
			return true;
		}

		if (rootPageNaviCharaMessageLeft.GetComponent<Tween>().IsActive == true)
		{
			return true;
		}

		if (rootPageNaviCharaMessageRight.GetComponent<Tween>().IsActive == true)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// A visible navigation window whose tween phase is below 1 is still animating in and blocks
	/// taps.
	/// </summary>
	public bool isTouchEvent()
	{
		if (rootPageNaviCharaMessageLeft.gameObject.activeSelf && (rootPageNaviCharaMessageLeft.GetComponent<Tween>().getPhase < 1.0f))
		{
			return false;
		}

		if (rootPageNaviCharaMessageRight.gameObject.activeSelf && (rootPageNaviCharaMessageRight.GetComponent<Tween>().getPhase < 1.0f))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// On the last page the window closes and follow-up handling starts. Otherwise it moves to the
	/// next page.
	/// </summary>
	public void OnClickDescriptionEvent()
	{
		if (isOpenDescriptionDisplay)
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
			if (pageDescriptionDisplay.isDescriptionEnd())
			{
				pageDescriptionDisplay.Close();
				StartCoroutine(CloseDescriptionEvent());
			}
			else
			{
				pageDescriptionDisplay.NextDescriptionPage();
			}
		}

		// 閉じるボタン用のイベントが登録されていたら呼び出す
		if (closeButtonCallBack != null)
		{
			closeButtonCallBack.Invoke();
			closeButtonCallBack = null;
		}
	}

	/// <summary>
	/// Waits for the close tween to reach phase 0 and for the window to report closed. It then
	/// lifts the mask. Lottery notices confirm the win with the server before moving on; other
	/// kinds move on directly.
	/// </summary>
	public System.Collections.IEnumerator CloseDescriptionEvent()
	{
		Tween tweenDescriptionDisplay = rootPageDescriptionDisplay.GetComponent<Tween>();
		if (tweenDescriptionDisplay)
		{
			while (0.0f < tweenDescriptionDisplay.getPhase)
			{
				yield return null;
			}
		}

		while (pageDescriptionDisplay.isOpenDescription == true)
		{
			yield return null;
		}
		
		touchMaskCollider.enabled = false;
		SingleObject<TutorialManager>.instance.DestroyMask();
		switch (pageDescriptionDisplay.getDisplayKind)
		{
			case PageDescriptionDisplay.DisplayKind.LotteryTicket:
				// 当選数を減らす
				nm.LotteryWinConfirm(ed.getLotteryId, delegate (Net.CommonData res)
				{
					if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
					{
						ed.ResetPlayerLotteryWinData();
						CheckDrawDescriptionPage();
					}
					return;
				});
				break;
			default:
				CheckDrawDescriptionPage();
				break;
		}
	}

	void CheckDrawDescriptionPage()
	{
		switch (ed.transitParam.to)
		{
			case (uint)TransitMode.Home_Home:
				// 次の説明を表示する
				OpenNowDescriptionWindow();
				break;

			default:
				// 次の説明を表示する
				SingleObject<TutorialManager>.instance.PlayDescriptionDisplayEvent();
				break;
		}
	}

	public void OnClickDescriptionPrevious()
	{
		pageDescriptionDisplay.PreviousDescriptionPage();
	}

	public void OnClickDescriptionNext()
	{
		pageDescriptionDisplay.NextDescriptionPage();
	}

	public bool isOpenDescriptionDisplay
    {
        get { return (transitMode == TransitMode.Tutorial_DescriptionDisplay) ? true : false; }
    }

	/// <summary>
	/// Closes every overlay page when the description window is open, and reports whether it did.
	/// </summary>
	public bool CheckOpenDescriptionDisplay()
    {
		if (isOpenDescriptionDisplay)
		{
			AllClose();
			return true;
		}
		return false;
	}

	public bool IsOpenAchievementPage()
    {
		if((transitMode == TransitMode.Tutorial_BeginnerDescription)
			|| (transitMode == TransitMode.Tutorial_BeginnerAchievement))
        {
			return true;
        }

		return false;
	}

	public bool IsOpenAchievementRewardConfirm()
	{
		if (transitMode == TransitMode.Tutorial_AchievementRewardConfirm)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Non-Tutorial achievements play the select sound and close. From the description page they
	/// first load the achievements top, closing after the list refresh. Tutorial achievements
	/// choose the sound by completion, close, refresh the home button, then claim the reward and
	/// chain to the next, or chain directly when progress is still before.
	/// </summary>
	public void OnClickRankAchievementClose()
	{
		PageBeginnerDescription closePage = GetBeginnerAchievementPage();
		// ビギナー以外はSE鳴らす
		if (dataPageBeginnerAchievement.achievementData != null && dataPageBeginnerAchievement.achievementData.category != (int)ShinobiAchievementsAsset.AchievementsCategory.Tutorial)
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
			if (closePage == pageBeginnerDescription)
			{
				OpenAchievementTopPage(delegate ()
				{
					if (closePage != null) { closePage.Close(); }
				});
			}
            else
            {
				if (closePage != null) { closePage.Close(); }
			}
			return;
		}

		if (rankAchievementProgress != null && rankAchievementProgress.state == (int)ExternalData.AchievementProgress.progressState.complete)
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		}
		else
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		}
		if (closePage != null) { closePage.Close(); }
		HomeManager hm = (HomeManager)sm.GetSceneCache(SceneList.SceneHome);
		if (hm != null)
		{
			hm.UpdateHomeBeginnerAchievementButton(rankAchievementProgress);
	   }
		if (rankAchievementProgress != null)
		{
			if (rankAchievementProgress.state == (int)ExternalData.AchievementProgress.progressState.complete)
			{
				ed.GetClearAchievementReward(rankAchievementProgress.id, () =>	{
					OpenNextRankAchievement();
					if (hm != null)
					{
						hm.UpdateHomeBeginnerAchievementButton(hm.ed.getAchievementProgress(1));// ビギナー用更新
						hm.UpdateHomePresentBoxButton();
					}
				});
			}
			else if (rankAchievementProgress.state == (int)ExternalData.AchievementProgress.progressState.before)
			{
				OpenNextRankAchievement();
			}
		}
	}

	public void OnClickAchievementRewardConfirm()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		pageAchievementRewardConfirm.Close();
	}

	/// <summary>
	/// After the list refresh, progress is re-read. At max the description page opens and an open
	/// home popup closes. If that page cannot open and the league tutorial battle is not done, a
	/// dialog offers the league. Otherwise the achievement page opens and the home popup updates.
	/// The system collider is released when nothing opened.
	/// </summary>
	public void OpenNextRankAchievement()
	{
		nm.AchievementList(delegate (Net.CommonData res)
		{
			if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
			{
				rankAchievementProgress = ed.getAchievementProgress(achievementRank);
				if (rankAchievementProgress == null) { return; }

				bool isOpen;
				var hm = (HomeManager)sm.GetSceneCache(SceneList.SceneHome);
				if (rankAchievementProgress.now == rankAchievementProgress.max)
				{
					isOpen = pageBeginnerDescription.OpenRankAchievement(false);
					if(hm != null && ed.beginnerPopupState == ExternalData.AchievementPopupState.opened)
					{
						hm.beginnerAchievementsPopup.Close();
					}
					if (isOpen == false && ed.isCompleteLeagueTutorialBattle == false)
					{
						cm.OpenCommonExDialog(CommonManager.CommonDialogType.BeginnerAchievementComplete,
						delegate (System.Action closeDialogYes)
						{
							closeDialogYes();
							um.OnClickLeague();
						},
						delegate (System.Action closeDialogNo)
						{
							closeDialogNo();
						});
						return;
					}
				}
				else
				{
					isOpen = pageBeginnerAchievement.OpenRankAchievement();
					if(hm != null)
					{
						hm.UpdateBeginnerAchievementPopup(rankAchievementProgress);
					}
				}
				if (isOpen == false)
				{
					cm.pageManager.dataPageCommon.SystemColliderEnable(false);
				}
			}
		});
	}

	/// <summary>
	/// The close callback is cleared before the popup queue advances, so UpdatePage does not run it
	/// again after closing.
	/// </summary>
	public void OnClickBeginnerAchievementCancel()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		var achivePage = GetBeginnerAchievementPage();
		if(achivePage != null)
		{
			achivePage.Close();
			achivePage.ClearCloseCallback();//ポップアップの閉じるを行います
			um.DequeuePOPUP_Action(achivePage.Close);
		}
	}

	[HideInInspector]
	public string sceneString = null;
	/// <summary>
	/// sceneString was chosen in OpenAchievement from the startup achievement-open data.
	/// </summary>
	public void OnClickBeginnerAchievementJump()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		var achivePage = GetBeginnerAchievementPage();
		if (achivePage != null)
		{
			achivePage.Close();
		}
		um.LoadSceneFromString(sceneString);
	}

	/// <summary>
	/// With no achievement data the page just closes. Otherwise the user's record matching the
	/// stored key's id and date is sent to AchievementGet. On success, non-Tutorial achievements
	/// show the reward dialog and Tutorial ones close, then the init events run.
	/// </summary>
	public void OnClickAchievementReceive()
    {
		if (dataPageBeginnerAchievement.achievementData == null) 
		{
            var beginnerPage = GetBeginnerAchievementPage();
            if (beginnerPage != null)
            {
                beginnerPage.Close();
            }
			return; 
		}

		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		//達成報酬受け取りフラグ用データ作成
		List<Net.AchievementKeyData> keyList = new List<Net.AchievementKeyData>();
		Net.AchievementData responceData = ed.u_achievementList.Find(
			data => data.achievement_id == dataPageBeginnerAchievement.achievementKeyData.achievement_id && data.daily_date == dataPageBeginnerAchievement.achievementKeyData.daily_date);
		Net.AchievementKeyData keyData = new Net.AchievementKeyData(responceData.achievement_id, responceData.daily_date);
		keyList.Add(keyData);
		var keyDictionary = ed.ConvertAchievementKeyListToDictionary(keyList);

		nm.AchievementGet(keyDictionary, delegate (Net.CommonData getRes)
		{
			if (NetworkManager.IsConflictResponseOk((StatusCode)getRes.status_code))
			{
				PageBeginnerDescription achievePage = GetBeginnerAchievementPage();
				if (achievePage != null)
				{
					if (dataPageBeginnerAchievement.achievementData.category != (int)ShinobiAchievementsAsset.AchievementsCategory.Tutorial)
					{
						string labelText = achievePage.rewardString + ed.GetLanguageData("system_564");// 「を入手！」;

						pageAchievementRewardConfirm.Open(labelText, achievePage.receiveRewards, null);
					}
					else
					{
						achievePage.Close();
					}
					InvokeAchievemenListInitEvent();
				}
			}
		});
	}

	/// <summary>
	/// Callbacks run after a reward claim succeeds. Adding the same delegate twice is ignored, and
	/// they run in the order added.
	/// </summary>
	List<System.Action> achievementListInitEvents = null;

	public void AddAchievemenListInitEvent(System.Action action)
	{
		if (achievementListInitEvents == null)
		{
			achievementListInitEvents = new List<System.Action>();
		}
		if (achievementListInitEvents.Contains(action)) { return; }
		achievementListInitEvents.Add(action);
	}

	public void RemoveAchievemenListInitEvent(System.Action action)
	{
		if (achievementListInitEvents == null) { return; }
		if (achievementListInitEvents.Contains(action) == false) { return; }
		achievementListInitEvents.Remove(action);
	}

	public void InvokeAchievemenListInitEvent()
	{
		if (achievementListInitEvents == null) { return; }
		foreach (System.Action action in achievementListInitEvents)
		{
			action();
		}
	}

	public void PlayStampSE()
    {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_LOGIN_MARK, SingleObject<ExternalData>.instance.getSEVolume);
	}

	/// <summary>
	/// The beginner description page is checked before the achievement page. Returns null when
	/// neither is on.
	/// </summary>
	public PageBeginnerDescription GetBeginnerAchievementPage()
    {
		if (pageBeginnerDescription.isOn)
		{
			return pageBeginnerDescription;
		}
		else if (pageBeginnerAchievement.isOn)
		{
			return pageBeginnerAchievement;
		}
		return null;
	}

	/// <summary>
	/// Returns early while a dialog, another overlay page, a fade, a listed scene or destination,
	/// or a scene not fully in is active. It then drops received entries and shows at most one
	/// entry per call.
	/// </summary>
	public void OpenAchievementTelop()
    {
		if (reserveAchievementTelop.Count == 0) { return; }
		if (ed.transitParam.to < 1100) { return; }// タイトルやスプラッシュと言ったページでポップアップを出さない
		if (cm.isOpenCommonDialogOpen) { return; }// ダイアログが出ている場合は出さない
		if (ed.isDisableTelop) { return; }		// 現在地によるUI開放の演出中にはポップアップ出さない
		if (pageAchievementTelop.isOn || pageAchievementTelop.isTweensOn()) { return; }
		if (pageDescriptionDisplay.isOn || pageDescriptionDisplay.isTweensOn()) { return; }
		if (pageBeginnerAchievement.isOn || pageBeginnerAchievement.isTweensOn()) { return; }
		if (pageBeginnerDescription.isOn || pageBeginnerDescription.isTweensOn()) { return; }

		//ガチャ連続演出中はキューを出さない
		if (ed.transitParam.scene == EnumExtensions.ToStringFromEnum(SceneList.SceneGachaResult)) { return; }
		if (ed.transitParam.scene == EnumExtensions.ToStringFromEnum(SceneList.SceneGashaView)) { return; }

        if (ed.transitParam.scene == EnumExtensions.ToStringFromEnum(SceneList.SceneBattle)) { return; }
		if (ed.transitParam.scene == EnumExtensions.ToStringFromEnum(SceneList.SceneBattleLoader)) { return; }
		if (ed.transitParam.scene == EnumExtensions.ToStringFromEnum(SceneList.SceneStoryPlayer)) { return; }
		if (ed.transitParam.scene == EnumExtensions.ToStringFromEnum(SceneList.SceneAchievements)) { return; }
		if (ed.transitParam.scene == EnumExtensions.ToStringFromEnum(SceneList.SceneSkillViewer)) { return; }

		if (ed.transitParam.to == (uint)TransitMode.TrehangGame_JigRow) { return; }
		if (ed.transitParam.to == (uint)TransitMode.TrehangGame_Parent) { return; }
		if (ed.transitParam.to == (uint)TransitMode.TrehangGame_Root) { return; }
		if (ed.transitParam.to == (uint)TransitMode.TrehangGame_Start) { return; }
		if (ed.transitParam.to == (uint)TransitMode.TrehangGame_Win) { return; }

		if (ed.transitParam.to == (uint)TransitMode.Gacha_Confirmation) { return; }

		if (ed.transitParam.to == (uint)TransitMode.Guild_SupportUnit) { return; }

		if (ed.transitParam.to == (uint)TransitMode.Result_Daily) { return; }

		if (ed.transitParam.to == (uint)TransitMode.LastAssault_Battle) { return; }

		if (ed.transitParam.to == (uint)TransitMode.Story_Ability) { return; }
		if (ed.transitParam.to == 90048) { return; }

        ManagerPageBase nowManager = SingleObject<SceneManager>.instance.GetNowSceneCache();
        if (nowManager == null) { return; }
        if (nowManager.IsAllPageIn() == false) { return; }

        if (cm.systemFade.InOperation()) { return; }

		// Iterates backwards so RemoveAt does not shift entries that are still to be checked.
		for (int i = reserveAchievementTelop.Count - 1; 0 <= i; i--)
		{
			if (ed.IsReceiveAchievement(reserveAchievementTelop[i]))
			{
				reserveAchievementTelop.RemoveAt(i);
			}
		}

		if (reserveAchievementTelop.Count == 0) { return; }

        // A Tutorial entry at the front opens the beginner popup, except on the listed result and
        // detail scenes or while beginner achievements are disabled.
        ShinobiAchievementsData isTopAchievementsData = ed.achievementsDataList.Find(data => data.id == reserveAchievementTelop[0].achievement_id);
        if (isTopAchievementsData.category == (int)ShinobiAchievementsAsset.AchievementsCategory.Tutorial)
        {
            if (ed.transitParam.scene == SceneList.SceneBattleResult.ToString()) 
			{
			}
			else if (ed.transitParam.scene == SceneList.SceneUnitDetail.ToString()) 
			{
			}
			else if (ed.transitParam.scene == SceneList.SceneLeagueResult.ToString()) 
			{
			}
			else if (ed.isDisableBeginnerAchievement)
			{
				// ビギナー達成項目開放直後なら再生しない
            }
			else
            {
                um.OpenBeginnerAchievement();

				reserveAchievementTelop.RemoveAt(0);
                return;
            }

            // ビギナー項目を出せない場合は通常項目を探す
            for (int i = 1; i < reserveAchievementTelop.Count; i++)
            {
                // Example: queue [T, A, B] on SceneBattleResult. A opens, and the queue becomes
                // [T, B], so T waits for a later frame.
                ShinobiAchievementsData achievementsData = ed.achievementsDataList.Find(data => data.id == reserveAchievementTelop[i].achievement_id);
                if (achievementsData.category != (int)ShinobiAchievementsAsset.AchievementsCategory.Tutorial)
                {
                    pageAchievementTelop.Open(reserveAchievementTelop[i]);
                    reserveAchievementTelop.RemoveAt(i);
                    return;
                }
            }
        }
        else
        {
            pageAchievementTelop.Open(reserveAchievementTelop[0]);
            reserveAchievementTelop.RemoveAt(0);
        }
    }

    public void AddAchievementTelop(List<Net.AchievementKeyData> openList)
	{
		reserveAchievementTelop.AddRange(openList);
	}

	/// <summary>
	/// True when any of the five non-navigation pages is on.
	/// </summary>
	public bool isOn()
    {
		return pageAchievementTelop.isOn || 
			pageDescriptionDisplay.isOn ||
			pageBeginnerAchievement.isOn ||
			pageBeginnerDescription.isOn ||
			pageAchievementRewardConfirm.isOn;
    }

	/// <summary>
	/// Closes each page that is on. Description pages follow their close link while closing.
	/// </summary>
	public void AllClose()
	{
		if (pageAchievementTelop.isOn) pageAchievementTelop.Close();
		if (pageDescriptionDisplay.isOn) pageDescriptionDisplay.Close();
		if (pageBeginnerAchievement.isOn) pageBeginnerAchievement.Close();
		if (pageBeginnerDescription.isOn) pageBeginnerDescription.Close();
		if (pageAchievementRewardConfirm.isOn) pageAchievementRewardConfirm.Close();
	}

    /// <summary>
    /// Only pages that are currently on are reset. The beginner description page's close link is
    /// also reset when it is on.
    /// </summary>
    public void ResetCloseLink()
    {
		if (pageDescriptionDisplay.isOn)
		{
			pageDescriptionDisplay.ResetCloseLink();
		}
		if (pageBeginnerAchievement.isOn)
		{
			pageBeginnerAchievement.ResetCloseLink();
		}
		if (pageBeginnerDescription.isOn)
		{
			pageBeginnerDescription.ResetCloseLink();
		}
	}

    /// <summary>
    /// Checks the description display first, then the beginner achievement page, then the beginner
    /// description page. Returns an empty string when none is on.
    /// </summary>
    public string GetCloseLinkString()
    {
		if (pageDescriptionDisplay.isOn)
		{
			return pageDescriptionDisplay.closeLink;
		}
		if (pageBeginnerAchievement.isOn)
		{
			return pageBeginnerAchievement.closeLink;
		}
		if (pageBeginnerDescription.isOn)
		{
			return pageBeginnerDescription.closeLink;
		}
		return string.Empty;
	}
}
