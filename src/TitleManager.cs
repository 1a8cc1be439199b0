/*
 * Runs the title scene: Awake builds a rolling banner list from startup banner data, and Start
 * waits for common initialization, registers one page object per UI root, then fades out and
 * transits to the starting mode. Each nested page declares the TransitMode values it answers to
 * through isOnTransitMode, so several pages can be active for one mode, and most pages open their
 * dialog in Update when they switch on. The manager's button handlers play a sound effect and
 * request the next mode or scene, while the pages call back into those handlers from their dialog
 * callbacks. State shared between handlers includes publicId and transferCode (written on secret
 * code entry, read on inherit confirmation), titleMask (toggled by the overlay pages) and
 * WebViewManager.isLoadGDPR, which gates every GDPR handler. Handlers that use pageInputSecretCode
 * or pageGDPRAgreementConfirm rely on Start having built those pages first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System;
using System.Collections;
using UnityEngine;

public class TitleManager : ManagerPageBase
{
	/// <summary>
	/// Inspector references for the top page; fpsLabel mirrors ScreenUtility.targetFrameRate after
	/// the frame rate buttons change it, and allCacheButton is hidden by PageTitle while
	/// IsInAppFirstBattle is true.
	/// </summary>
	[Serializable]
	public class DataPageTop
	{
		public UICamera uiCamera;
		public UITexture titeleTexture;
		public UILabel fpsLabel;
		public GameObject allCacheButton;
	}

	/// <summary>
	/// Adds no members of its own; PageClearCaching relies on the window, CreateWindow, SetState
	/// and UpdateUI it inherits from CommonDialogSetting, and builds the window only once.
	/// </summary>
	[Serializable]
	public class DataPageClearCaching : CommonDialogSetting
	{

	}

	/// <summary>
	/// The three tab buttons line up with PageGDPRAgreementConfirm.ViewType and the three action
	/// buttons with AcceptPattern; adTargetingCheck and analyticsCheck hold the per-category
	/// choices, and agreementCheckBox is the single visible box that mirrors whichever of the two
	/// the current tab shows.
	/// </summary>
	[Serializable]
	public class DataPageGDPRAgreementConfirm
	{
		public GDPRDialogLayoutData layoutData;

		public CommonButtonSetting summaryBtnSetting;
		public CommonButtonSetting adTargetingBtnSetting;
		public CommonButtonSetting analyticsBtnSetting;

		public CommonButtonSetting acceptAllBtnSetting;
		public CommonButtonSetting acceptSelectedBtnSetting;
		public CommonButtonSetting rejectAllBtnSetting;

		public UICheckBox adTargetingCheck;
		public UICheckBox analyticsCheck;

		public Transform agreementCheckBoxRoot;
		public UICheckBox agreementCheckBox;
	}

	/// <summary>
	/// label is handed to CreateWindow when PageInheritSelect builds its confirmation window.
	/// </summary>
	[Serializable]
	public class DataPageInheritSelect : CommonDialogSetting
	{
		public UILabel label;
	}

	/// <summary>
	/// The OK button stays grayed out until both inputs hold exactly their characterLimit in
	/// characters, as checked by PageInputSecretCode.OnChangeOkButton.
	/// </summary>
	[Serializable]
	public class DataInputSecretCode
	{
		public CommonButtonSetting CbsSecretCodeInputOk;
		public UIInput publicIdInput;
		public UIInput transferCodeInput;
	}

	/// <summary>
	/// Awake fills bannerRollListAdviser.banners with instances of bannerListItemPrefab parented
	/// under bannerListContents.
	/// </summary>
	[Serializable]
	public class DataPageTitleBanner
	{
		public TitleBannerRollListAdviser bannerRollListAdviser;
		public Transform bannerListContents; // 実際のBanner要素の格納Transform
		public GameObject bannerListItemPrefab; // 実際のRollListItemプレハブ

		/// <summary>
		/// Set by PageTitle.Start from VersionInfo.Load().Version each time that page starts.
		/// </summary>
		public UILabel VersionId;
	}


	/// <summary>
	/// Plain get and set over _type with no extra logic.
	/// </summary>
	public Type type
	{
		get { return _type; }
		set { _type = value; }
	}

	public enum Type
	{
		TitleTop,
		End,
	}


	public DataPageTop dataPageTop;
	public DataPageClearCaching dataPageClearCaching;
	public DataPageGDPRAgreementConfirm dataPageGDPRAgreementConfirm;
	public DataPageInheritSelect dataPageInheritSelect;
	public DataInputSecretCode dataInputSecretCode;
	public DataPageTitleBanner dataPageTitleBanner;
	private Type _type;
	/// <summary>
	/// Each root Transform is handed to exactly one page constructor in Start; the page uses it as
	/// the root of its UI.
	/// </summary>
	public Transform rootPageTitleBase;
	public Transform rootPageTitle;
	public Transform rootPageClearCacheConfirm;
	public Transform rootPageClearCaching;
	public Transform rootPageDownloadAllCacheConfirm;
	public Transform rootPageDownloadedAllCache;
	public Transform rootPageDownloadCompleted;
	public Transform rootPageInheritSelect;
	public Transform rootPageInheritConfirm;
	public Transform rootPageTitleInheritTop;
	public Transform rootPageAgreementCheck;
	public Transform rootPageInputSecretCode;
	public Transform rootPageStartAgreementConfirm;
	public Transform rootPageStartPrivacyPolicyConfirm;
	public Transform rootPageStartAgreementJewelConfirm;
	public Transform rootPageGDPRAgreementConfirm;

	/// <summary>
	/// Stays null until Start builds the page, so OnChangeInput throws a NullReferenceException if
	/// an input fires before then.
	/// </summary>
	private PageInputSecretCode pageInputSecretCode;
	/// <summary>
	/// Stays null until Start builds the page; every GDPR click handler dereferences it after the
	/// isLoadGDPR check.
	/// </summary>
	private PageGDPRAgreementConfirm pageGDPRAgreementConfirm;

	// ログイン識別ID表示用
	public UILabel playerLabel;
	/// <summary>
	/// PageTitle.ShowUserId enables playerLabel and playerId only when the public id is at least 1,
	/// and writes the id as decimal text.
	/// </summary>
	public UILabel playerId;

	//　機種変更時開始用。破棄予定
	public string publicId;
	/// <summary>
	/// Filled from the input labels by OnClickInputSecretCodeOk and parsed and sent by
	/// OnClickInheritSelectOk; transferCode is sent as typed, while publicId must parse as a ulong.
	/// </summary>
	public string transferCode;

	/// <summary>
	/// Turned off once Start has finished waiting, then turned on in Start and off in End by the
	/// GDPR, inherit select, secret code input and inherit top pages.
	/// </summary>
	public GameObject titleMask;

	/// <summary>
	/// Each GDPR handler returns early while WebViewManager.isLoadGDPR is false, which Awake sets,
	/// so clicks on the GDPR dialog do nothing until that flag is true.
	/// </summary>
	public void OnClickGDPRAgreementConfirmAllOk()
	{
		if (!SingleObject<WebViewManager>.instance.isLoadGDPR)
		{
			return;
		}
		// AsseptAll makes ClosePage report both categories as accepted regardless of the check
		// boxes.
		pageGDPRAgreementConfirm.ClosePage(PageGDPRAgreementConfirm.AcceptPattern.AsseptAll);
	}

	public void OnClickGDPRAgreementConfirmOk()
	{
		if (!SingleObject<WebViewManager>.instance.isLoadGDPR)
		{
			return;
		}
		// AsseptSelected makes ClosePage report each category as its check box currently stands.
		pageGDPRAgreementConfirm.ClosePage(PageGDPRAgreementConfirm.AcceptPattern.AsseptSelected);
	}

	public void OnClickGDPRAgreementConfirmNo()
	{
		if (!SingleObject<WebViewManager>.instance.isLoadGDPR)
		{
			return;
		}
		// Reject makes ClosePage report both categories as refused.
		pageGDPRAgreementConfirm.ClosePage(PageGDPRAgreementConfirm.AcceptPattern.Reject);
	}

	public void OnClickSummaryTab()
	{
		if (!SingleObject<WebViewManager>.instance.isLoadGDPR)
		{
			return;
		}
		// ChangeViewType ignores a tab that is already shown and plays the select sound only when
		// the view really changes.
		pageGDPRAgreementConfirm.ChangeViewType(PageGDPRAgreementConfirm.ViewType.Summary);
	}

	public void OnClickAdTargetingTab()
	{
		if (!SingleObject<WebViewManager>.instance.isLoadGDPR)
		{
			return;
		}
		pageGDPRAgreementConfirm.ChangeViewType(PageGDPRAgreementConfirm.ViewType.AdTargeting);
	}

	public void OnClickAnalyticsTab()
	{
		if (!SingleObject<WebViewManager>.instance.isLoadGDPR)
		{
			return;
		}
		pageGDPRAgreementConfirm.ChangeViewType(PageGDPRAgreementConfirm.ViewType.Analytics);
	}

	public void OnClickGDPRAgreementCheckBox()
	{
		if (!SingleObject<WebViewManager>.instance.isLoadGDPR)
		{
			return;
		}
		pageGDPRAgreementConfirm.OnClickAgreementCheckBox();
	}

	/// <summary>
	/// Coroutine: yields one frame per loop until SceneManager.isInitializeCommon turns true, then
	/// registers every page and transits. isReady is set only inside the fade callback, so it stays
	/// false until the first page transition has been requested.
	/// </summary>
	IEnumerator Start()
	{
		//調整待ち;
		while (SceneManager.isInitializeCommon == false)
		{
			yield return null;
		}

		titleMask.SetActive(false);

		// ページの作成
		pages.AddPage(new PageTitleBase(this, this.rootPageTitleBase));
		pages.AddPage(new PageTitle(this, this.rootPageTitle));
		pages.AddPage(new PageClearCacheConfirm(this, this.rootPageClearCacheConfirm));
		pages.AddPage(new PageClearCaching(this, this.rootPageClearCaching));
		pages.AddPage(new PageDownloadAllCacheConfirm(this, this.rootPageDownloadAllCacheConfirm));
		pages.AddPage(new PageDownloadedAllCache(this, this.rootPageDownloadedAllCache));
		pages.AddPage(new PageDownloadCompleted(this, this.rootPageDownloadCompleted));
		pages.AddPage(new PageInheritSelect(this, this.rootPageInheritSelect));
		pages.AddPage(new PageInheritConfirm(this, this.rootPageInheritConfirm));
		pages.AddPage(new PageTitleInheritTop(this, this.rootPageTitleInheritTop));
		pages.AddPage(new PageAgreementCheck(this, this.rootPageAgreementCheck));
		pages.AddPage(new PageStartAgreementConfirm(this, this.rootPageStartAgreementConfirm));
		pages.AddPage(new PageStartPrivacyPolicyConfirm(this, this.rootPageStartPrivacyPolicyConfirm));
		pages.AddPage(new PageStartAgreementJewelConfirm(this, this.rootPageStartAgreementJewelConfirm));
		// The assignment inside the argument keeps a reference for OnChangeInput.
		pages.AddPage(pageInputSecretCode = new PageInputSecretCode(this, this.rootPageInputSecretCode));
		// The assignment inside the argument keeps a reference for the GDPR click handlers above.
		pages.AddPage(pageGDPRAgreementConfirm = new PageGDPRAgreementConfirm(this, this.rootPageGDPRAgreementConfirm));

		cm.SceneFadeOut(() =>
		{
			// CheckStartTransitMode is given Title_Title and ed.transitParam to pick the first
			// mode; the transition waits for the fade to finish.
			TransitPage(CheckStartTransitMode(TransitMode.Title_Title, ed.transitParam));
			isReady = true;
		});
	}

	/// <summary>
	/// Unity runs Awake before the Start coroutine, so banners are built and the GDPR flag is
	/// cleared before any page exists.
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		SetParam(SceneList.SceneTitle);

		// 初期化
		dataPageTitleBanner.bannerRollListAdviser.ResetListItems();

		// START UP バナーデータを取得し、表示する
		if (nm.startUpData != null && nm.startUpData.m_banner != null)
		{
			// index is both the count of created items and the slot number that sets each item's x
			// position.
			int index = 0;

			//お知らせ用
			foreach (Net.BannerData bannerData in nm.startUpData.m_banner.Values)
			{
				// Only entries with banner_division 1 go into this roll list.
				if (bannerData.banner_division != 1)
				{
					continue;
				}
				// Entries outside their op_date to ed_date window are skipped.
				if (!ed.IsOpenDateTime(bannerData.op_date, bannerData.ed_date))
				{
					continue;
				}
				// Entries whose comeback_limit_flag is anything other than ComebackLimitFlag.OFF
				// are skipped.
				if (bannerData.comeback_limit_flag != (int)ComebackLimitFlag.OFF)
				{
					continue;
				}

				// Items are laid out in a row at x = index * itemSize; for example with itemSize
				// 500 the third item (index 2) sits at x = 1000.
				BannerTitleBase bannerObj = ResourceManager.CreateObject<BannerTitleBase>(dataPageTitleBanner.bannerListItemPrefab, dataPageTitleBanner.bannerListContents, new Vector3(index * dataPageTitleBanner.bannerRollListAdviser.itemSize, 0f), Vector3.one);
				bannerObj.Initialize(dataPageTitleBanner.bannerRollListAdviser, bannerData, index);
				dataPageTitleBanner.bannerRollListAdviser.banners.Add(bannerObj);
				index++;
			}

			// With two or more valid banners but fewer than three items, the whole list is copied
			// until there are at least three; two banners become four items, while a single banner
			// or none is left as is.
			if (dataPageTitleBanner.bannerRollListAdviser.banners.Count > 1)
			{
				while (dataPageTitleBanner.bannerRollListAdviser.banners.Count < 3)
				{
					// length is captured before the inner loop so copies added during this pass
					// are not copied again in the same pass.
					int length = dataPageTitleBanner.bannerRollListAdviser.banners.Count;
					for (int i = 0; i < length; ++i)
					{
						BannerTitleBase bannerObj = dataPageTitleBanner.bannerRollListAdviser.banners[i];

						BannerTitleBase nextBannerObj = ResourceManager.CreateObject<BannerTitleBase>(dataPageTitleBanner.bannerListItemPrefab, dataPageTitleBanner.bannerListContents, new Vector3(index * dataPageTitleBanner.bannerRollListAdviser.itemSize, 0f), Vector3.one);
						// The copy reuses the source item's data but takes the next index and slot
						// position.
						nextBannerObj.Initialize(dataPageTitleBanner.bannerRollListAdviser, bannerObj.data, index);
						dataPageTitleBanner.bannerRollListAdviser.banners.Add(nextBannerObj);
						index++;
					}
				}
			}

			// index now equals the number of items created in this method, for example 4 after
			// duplicating two banners, and every item receives that same total.
			foreach (BannerTitleBase banner in dataPageTitleBanner.bannerRollListAdviser.banners)
			{
				banner.SetRate(index);
			}
		}


		// 画面リロードフラグ
		ed.ResetBeginnerPopupState();

		// GDPRリロードフラグ
		SingleObject<WebViewManager>.instance.isLoadGDPR = false;
	}

	/// <summary>
	/// Only empties the adviser's list of references; the banner objects are not destroyed here.
	/// </summary>
	public void OnDestroy()
	{
		dataPageTitleBanner.bannerRollListAdviser.banners.Clear();
	}

	protected override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// Stores the current rule version before choosing the next step. When the GDPR agreement must
	/// be shown, tracking is started later by PageGDPRAgreementConfirm.ClosePage instead of here.
	/// </summary>
	public void OnClickAgreementCheckOk()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		ed.userInfo.SetRuleData(ed.playerParamInfo.ruleVersion);

		if (ed.IsOpenGDPRAgreement())
		{
			LoadGDPR();
			return;
		}

		AdjustManager.TrackingManualStartGlobal();
		sm.TransitTo(TransitMode.Title_Title);
	}

    /// <summary>
    /// Shows the connecting page while the GDPR URL status is checked; a valid status goes to the
    /// GDPR confirmation, while an invalid status or an exception goes back to Title_Title, and the
    /// connecting page is closed in all three branches.
    /// </summary>
    private void LoadGDPR()
    {
        cm.pageManager.pageConnecting.Open();

        nm.GetURLStatusCode((bool isValid) =>
        {
            if (isValid)
            {
                sm.TransitTo(TransitMode.Title_GDPRAgreementConfirm);
				cm.pageManager.pageConnecting.Close();
            }
			else
			{
                sm.TransitTo(TransitMode.Title_Title);
                cm.pageManager.pageConnecting.Close();
            }
        }, (Exception e) =>
        {
            sm.TransitTo(TransitMode.Title_Title);
            cm.pageManager.pageConnecting.Close();
        });
    }

	/// <summary>
	/// Reloads the title scene itself in Title_Title mode rather than only changing page.
	/// </summary>
	public void OnClickAgreementCheckNo()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		sm.LoadScene(SceneList.SceneTitle, TransitMode.Title_Title);
	}

	/// <summary>
	/// On a Japan ROM the agreement text is shown in-game through Title_StartAgreementConfirm;
	/// otherwise ed.agreementURL opens outside the app.
	/// </summary>
	public void OnClickAgreementCheckAgreement()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		if(SystemConfig.isJapanRom)
		    sm.TransitTo(TransitMode.Title_StartAgreementConfirm);
		else
			Application.OpenURL(ed.agreementURL);
    }

	/// <summary>
	/// When no voice code is set, the title call plays with BGM lowered to 15% of the stored volume
	/// (1.0 becomes 0.15) and restored in the completion callback. The connect scene load is
	/// requested right away in either case, without waiting for the voice.
	/// </summary>
	public void NextPage()
	{
		if (ed.userInfo.GetVoiceCode() == VoiceManager.VoiceCategoryId.UndefindCharacterId)
		{
			SingleObject<CriAudioManager>.instance.SetVolume(CriAudioManager.AudioCategory.BGM, SingleObject<ExternalData>.instance.getBgmVolume * 0.15f);
			SingleObject<AudioManager>.instance.VoicePlay(SingleObject<ExternalData>.instance.GetTitleCallData(), SingleObject<ExternalData>.instance.getSEVolume, () =>
			{
				SingleObject<CriAudioManager>.instance.SetVolume(CriAudioManager.AudioCategory.BGM, SingleObject<ExternalData>.instance.getBgmVolume);
			});
		}

		sm.LoadScene(SceneList.SceneConnect, TransitMode.Connect_Connecting);
	}

	/// <summary>
	/// Opens the connecting indicator, then checks in a coroutine whether every asset bundle in the
	/// list trimmed by language, tutorial state and on-demand parameters is cached. True leads to
	/// Title_DownloadedAllCache and skips the bulk download question; false leads to
	/// Title_DownloadAllCacheConfirm.
	/// </summary>
	private void CheckCache()
	{
		cm.ConnectOpen();

		StartCoroutine(AssetBundleResource.ABRCache.IsAllCachedCoroutine(
			AssetBundleResource.ABRManager.TrimAssetBundle(nm.asset_bundle_list, ed.language.ToString(), ed.isFinishedTutorial, AssetBundleResource.ABRParams.onDemandParams), (result) =>
			{
				// The indicator is closed before either transition so it never stays over the next
				// dialog.
				cm.ConnectClose();

				if (result)
				{
					// キャッシュ済みの場合は一括保存確認を飛ばす
					sm.TransitTo(TransitMode.Title_DownloadedAllCache);
				}
				else
				{
					sm.TransitTo(TransitMode.Title_DownloadAllCacheConfirm);
				}
			}));
	}

	/// <summary>
	/// When isAgreeEula returns true the title scene reloads in Title_AgreementCheck mode;
	/// otherwise bulk caching is turned off and NextPage moves on to the connect scene.
	/// </summary>
	public void OnClickNextPage()
	{
		if (ed.userInfo.isAgreeEula(ed.playerParamInfo.ruleVersion))
		{
			sm.LoadScene(SceneList.SceneTitle, TransitMode.Title_AgreementCheck);
		}
		else
		{
			ed.isAllCache = false;
			this.NextPage();
		}
	}

	/// <summary>
	/// Keeps the currently selected target frame rate and applies the low quality setting before
	/// continuing.
	/// </summary>
	public void OnClickLowQuality()
	{
		// 品質が落ちても動作が軽くしたい場合はこっち
		ScreenUtility.SetLowQuality(ScreenUtility.targetFrameRate);
		OnClickNextPage();
	}

	/// <summary>
	/// Applies the high quality setting with a fixed 60 before continuing.
	/// </summary>
	public void OnClickHighQuality()
	{
		// 品質よく動かしたい場合はこっち
		ScreenUtility.SetHighQuality(60);
		OnClickNextPage();
	}

	/// <summary>
	/// The decrement is applied first and then clamped, so the rate never drops below 10; at 10 a
	/// press gives 9, which is reset to 10.
	/// </summary>
	public void OnClickDecFps()
	{
		if (--ScreenUtility.targetFrameRate < 10)
		{
			ScreenUtility.targetFrameRate = 10;
		}
		dataPageTop.fpsLabel.text = ScreenUtility.targetFrameRate.ToString();
	}

	public void OnClickIncFps()
	{
		// Clamped the same way at the top: at 60 a press gives 61, which is reset to 60.
		if (++ScreenUtility.targetFrameRate > 60)
		{
			ScreenUtility.targetFrameRate = 60;
		}
		dataPageTop.fpsLabel.text = ScreenUtility.targetFrameRate.ToString();
	}

	/// <summary>
	/// Moves to Title_ClearCacheConfirm, where PageClearCacheConfirm opens the confirmation window.
	/// </summary>
	public void OnClickDeleteCache()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		this.sm.TransitTo(TransitMode.Title_ClearCacheConfirm);
	}

	/// <summary>
	/// Does not transit directly; CheckCache decides between the two cache pages.
	/// </summary>
	public void OnClickDownloadAllCache()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		CheckCache();
	}


	/// <summary>
	/// Title_InheritTop turns on PageTitleInheritTop and PageTitle together.
	/// </summary>
	public void OnClickInheritButton()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		this.sm.TransitTo(TransitMode.Title_InheritTop);
	}

	/// <summary>
	//Click Button ClearCacheSelectOk
	/// </summary>
	public void OnClickClearCacheSelectOk()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // Title_ClearCaching turns on PageClearCaching, which resets the download state and shows
        // the completion window.
        this.sm.TransitTo(TransitMode.Title_ClearCaching);
    }

	/// <summary>
	//Click Button ClearCacheSelectCancel
	/// </summary>
	public void OnClickClearCacheSelectCancel()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		// The cancel sound differs from the select sound used by the other buttons.
		this.sm.TransitTo(TransitMode.Title_Title);
	}

	/// <summary>
	//Click Button ClearCacheCompleteOk
	/// </summary>
	public void OnClickClearCacheCompleteOk()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		// Scene objects are cleared before the boot scene is loaded, so the game restarts from
		// Boot_Top.
		sm.ClearSceneObject();

		this.sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
    }

	/// <summary>
	//Click Button DownloadAllCacheSelectOk
	/// </summary>
	public void OnClickDownloadAllCacheSelectOk()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// Marks that every asset should be downloaded before NextPage goes to the connect scene;
		// OnClickNextPage sets the same flag to false.
		ed.isAllCache = true;
		this.NextPage();
	}

	/// <summary>
	//Click Button DownloadedAllCacheSelectOk
	/// </summary>
	public void OnClickDownloadedAllCacheSelectOk()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// Returns to the title page once the already-cached notice is closed.
		this.sm.TransitTo(TransitMode.Title_Title);
	}

	/// <summary>
	//Click Button DownloadCompletedSelectOk
	/// </summary>
	public void OnClickDownloadCompletedSelectOk()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// Returns to the title page once the download-completed notice is closed.
		this.sm.TransitTo(TransitMode.Title_Title);
	}

	/// <summary>
	//Click Button InputSecretCodeOk
	/// </summary>
	public void OnClickInputSecretCodeOk()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// Reads the labels' displayed text rather than the input values, then moves to
		// Title_InheritSelect, whose confirmation window calls OnClickInheritSelectOk.
		publicId = dataInputSecretCode.publicIdInput.label.text;
		transferCode = dataInputSecretCode.transferCodeInput.label.text;

		this.sm.TransitTo(TransitMode.Title_InheritSelect);
	}

	/// <summary>
	//Click Button InputSecretCodeCancel
	/// </summary>
	public void OnClickInputSecretCodeCancel()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		// Returns to the title; the typed text is kept because PageInputSecretCode clears the
		// inputs only on its first open.
		this.sm.TransitTo(TransitMode.Title_Title);
	}

	/// <summary>
	//Click Button InheritSelectOk
	/// </summary>
	public void OnClickInheritSelectOk()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		ulong uPublicId = 0;

		if (!ulong.TryParse(publicId, out uPublicId))
		{
			//公開IDが正しく入力されていない
			OpenInheritFailureInputError();
			return;
		}

		nm.Input(uPublicId, transferCode,
		(Net.CommonData res) =>
		{
			switch ((StatusCode)res.status_code)
			{
				case StatusCode.OK:
					//入力成功
					OpenInheritSuccess();
					break;
				// A bad request reloads the whole title scene after the dialog is closed.
				case StatusCode.BadRequest:
					//不正なリクエスト
					cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.BadRequest, (System.Action closeDialog) =>
					{
						closeDialog();
						this.sm.LoadScene(SceneList.SceneTitle, TransitMode.Title_Title);
					});
					break;
				// Failures the user can correct send them back to Title_InputSecretCode, where the
				// previous entries are still in the inputs.
				case StatusCode.NoDataTransferCode:
					//データ引継ぎコードが一致しない
					OpenInheritFailureInputError(TransitMode.Title_InputSecretCode);
					break;
				case StatusCode.DeniedAccountTransferCode:
					//入力に失敗した（リトライ）
					OpenInheritFailureDeniedAccount(TransitMode.Title_InputSecretCode);
					break;
				case StatusCode.DeniedSelfTransferCode:
					//同一端末からのデータ引継ぎ
					OpenInheritFailureSameDevice(TransitMode.Title_InputSecretCode);
					break;
				// Maintenance reloads the title scene after the dialog is closed, like the bad
				// request case.
				case StatusCode.ServiceUnavailableTransfer:
					//全体メンテナンス中
					cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.Maintenance, (System.Action closeDialog) =>
					{
						closeDialog();
						this.sm.LoadScene(SceneList.SceneTitle, TransitMode.Title_Title);
					});
					break;
			}

		});
	}

	/// <summary>
	/// The title page is requested before the success window opens; the window's OK resets the
	/// download state and reloads the boot scene.
	/// </summary>
	public void OpenInheritSuccess()
	{
		sm.TransitTo(TransitMode.Title_Title);
		cm.OpenConfirmFrameWindow(CommonManager.ConfirmFrameWindowType.InheritSuccess, (System.Action closeDialog) =>
		{
			ed.userInfo.ResetDL();
			closeDialog();
			am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
			this.sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
		});
	}

	/// <summary>
	/// The default Title_Title is used for a local parse failure, while server-side failures pass
	/// Title_InputSecretCode so the user can retry.
	/// </summary>
	public void OpenInheritFailureInputError(TransitMode transitMode = TransitMode.Title_Title)
	{
		cm.OpenConfirmFrameWindow(CommonManager.ConfirmFrameWindowType.InheritFailureInputError, (System.Action closeDialog) =>
		{
			closeDialog();
			this.sm.TransitTo(transitMode);
			am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		});
	}

	public void OpenInheritFailureSameDevice(TransitMode transitMode = TransitMode.Title_Title)
	{
		cm.OpenConfirmFrameWindow(CommonManager.ConfirmFrameWindowType.InheritFailureSameDevice, (System.Action closeDialog) =>
		{
			closeDialog();
			this.sm.TransitTo(transitMode);
			am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		});
	}

	/// <summary>
	/// The yes callback closes the dialog and opens infomationURL without changing page; only the
	/// no callback transits and plays the select sound.
	/// </summary>
	public void OpenInheritFailureDeniedAccount(TransitMode transitMode = TransitMode.Title_Title)
	{
		cm.OpenCommonDialog(CommonManager.CommonDialogType.InheritFailureDeniedAccountError, (System.Action yes) =>
		{
			yes();
			Application.OpenURL(ed.playerParamInfo.infomationURL);
		}, (System.Action no)=>
		{
			no();
			this.sm.TransitTo(transitMode);
			am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		});
	}

	/// <summary>
	//Click Button InheritSelectCancel
	/// </summary>
	public void OnClickInheritSelectCancel()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		this.sm.TransitTo(TransitMode.Title_Title);
	}

	/// <summary>
	//Click Button PageInheritConfirmOk
	/// </summary>
	public void OnClickPageInheritConfirmOk()
	{
		// Both this confirmation and the inherit top OK lead to the same secret code input page.
		this.sm.TransitTo(TransitMode.Title_InputSecretCode);
	}

	/// <summary>
	//Click Button PageInheritConfirmCancel
	/// </summary>
	public void OnClickPageInheritConfirmCancel()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		this.sm.TransitTo(TransitMode.Title_InheritSelect);
	}

	public void OnClickTitleInferitTopOk()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		this.sm.TransitTo(TransitMode.Title_InputSecretCode);
	}

	/// <summary>
	//Input解除
	/// </summary>
	public void OnChangeInput()
	{
		pageInputSecretCode.OnChangeOkButton();
	}

	public void OnClickAgreementAppCurrencyButton()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		this.sm.TransitTo(TransitMode.Title_StartAgreementJewelConfirm);
	}

	public void OnClickPrivacyPolicyButton()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		// Same split as the agreement button: in-game page on a Japan ROM, external
		// privacyPolicyURL otherwise.
		if (SystemConfig.isJapanRom)
			sm.TransitTo(TransitMode.Title_StartPrivacyPolicyConfirm);
		else
			Application.OpenURL(ed.privacyPolicyURL);
	}

	#region PageAgreementCheck
	/// <summary>
	/// Stays on across Title_AgreementCheck and all three document pages, so its UI remains while a
	/// document is shown; its overrides only call the base class.
	/// </summary>
	public class PageAgreementCheck : PageBase
	{
		public PageAgreementCheck(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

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

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Title_AgreementCheck
				|| transitMode == TransitMode.Title_StartAgreementConfirm
				|| transitMode == TransitMode.Title_StartAgreementJewelConfirm
				|| transitMode == TransitMode.Title_StartPrivacyPolicyConfirm;
		}

		protected override void OnChange(bool isOn)
		{
			base.OnChange(isOn);
		}
	}
	#endregion

	#region PageClearCacheConfirm
	/// <summary>
	/// Opens the clear cache confirmation when it switches on; OK calls OnClickClearCacheSelectOk,
	/// while cancel only requests Title_Title without calling the close action it receives, and
	/// this page's End calls cm.CloseDialog.
	/// </summary>
	public class PageClearCacheConfirm : PageBase
	{
		public PageClearCacheConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{

		}
		public SceneManager sm
		{
			get
			{
				// Resolves the scene manager singleton on each access.
				return SingleObject<SceneManager>.instance;
			}
		}

		DataPageClearCaching pageClearCaching
		{
			get
			{
				return tm.dataPageClearCaching;
			}
		}
		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
			cm.CloseDialog();
		}

		public override void Update()
		{
			base.Update();

			// The window is opened only when both isOnChanged and isOn hold, not on every Update
			// while the page is on.
			if (this.isOnChanged && this.isOn)
			{
				cm.OpenFrameWindow(CommonManager.CommonFrameWindowType.ClearCacheConfirm, (System.Action closeDialog) =>
				{
					closeDialog();
					tm.OnClickClearCacheSelectOk();
				}, (System.Action closeDialog) =>
				{
					this.sm.TransitTo(TransitMode.Title_Title);
				});
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Title_ClearCacheConfirm;
		}
	}
	#endregion

	#region PageClearCaching
	/// <summary>
	/// Builds its dialog window once, then, when it switches on, resets the download state,
	/// requests Title_Title and shows the clear-complete window whose OK reloads the boot scene
	/// through OnClickClearCacheCompleteOk.
	/// </summary>
	public class PageClearCaching : PageBase
	{
		public PageClearCaching(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		DataPageClearCaching pageClearCaching
		{
			get
			{
				return tm.dataPageClearCaching;
			}
		}

		public override void Start()
		{
			base.Start();

			// The window check keeps the window from being built again when the page is shown a
			// second time.
			if (pageClearCaching.window == null)
			{
				pageClearCaching.CreateWindow(tm.rootPageClearCaching, null);
				pageClearCaching.SetState(tm.ed.GetLanguageData("ui_title_0009"), tm.ed.GetLanguageData("system_295"), null, null, false);
				pageClearCaching.UpdateUI();
			}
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
				// The download state is reset before the title page is requested and before the
				// completion window appears.
				mpb.ed.userInfo.ResetDL();
				mpb.sm.TransitTo(TransitMode.Title_Title);

				cm.OpenConfirmFrameWindow(CommonManager.ConfirmFrameWindowType.ClearCacheComplete, (System.Action closeDialog) =>
				{
					closeDialog();
					tm.OnClickClearCacheCompleteOk();
				});
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Title_ClearCaching;
		}

		protected override void OnChange(bool isOn)
		{
			base.OnChange(isOn);
		}
	}
	#endregion

	#region PageDownloadAllCacheConfirm
	/// <summary>
	/// When it switches on, offers the bulk download; OK calls OnClickDownloadAllCacheSelectOk,
	/// which sets isAllCache and heads to the connect scene, and cancel requests Title_Title.
	/// </summary>
	public class PageDownloadAllCacheConfirm : PageBase
	{
		public PageDownloadAllCacheConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{

		}

		public SceneManager sm
		{
			get
			{
				return SingleObject<SceneManager>.instance;
			}
		}

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
			cm.CloseDialog();
		}

		public override void Update()
		{
			base.Update();

			if (this.isOnChanged && this.isOn)
			{
				cm.OpenFrameWindow(CommonManager.CommonFrameWindowType.DownloadAllCacheConfirm, (System.Action closeDialog) =>
				{
					closeDialog();
					tm.OnClickDownloadAllCacheSelectOk();
				}, (System.Action closeDialog) =>
				{
					this.sm.TransitTo(TransitMode.Title_Title);
				});
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Title_DownloadAllCacheConfirm;
		}
	}
	#endregion

	#region PageDownloadCompleted
	/// <summary>
	/// When it switches on, shows the download-completed notice; its OK returns to the title
	/// through OnClickDownloadCompletedSelectOk.
	/// </summary>
	public class PageDownloadCompleted : PageBase
	{
		public PageDownloadCompleted(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{

		}

		public SceneManager sm
		{
			get
			{
				return SingleObject<SceneManager>.instance;
			}
		}

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
			cm.CloseDialog();
		}

		public override void Update()
		{
			base.Update();

			if (this.isOnChanged && this.isOn)
			{
				cm.OpenConfirmFrameWindow(CommonManager.ConfirmFrameWindowType.DownloadCompleted, (System.Action closeDialog) =>
				{
					closeDialog();
					tm.OnClickDownloadCompletedSelectOk();
				});
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Title_DownloadCompleted;
		}
	}
	#endregion

	#region PageDownloadedAllCache
	/// <summary>
	/// When it switches on, shows the notice that everything is already cached; its OK returns to
	/// the title.
	/// </summary>
	public class PageDownloadedAllCache : PageBase
	{
		public PageDownloadedAllCache(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{

		}

		public SceneManager sm
		{
			get
			{
				return SingleObject<SceneManager>.instance;
			}
		}

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
			cm.CloseDialog();
		}

		public override void Update()
		{
			base.Update();

			if (this.isOnChanged && this.isOn)
			{
				cm.OpenConfirmFrameWindow(CommonManager.ConfirmFrameWindowType.DownloadedAllCache, (System.Action closeDialog) =>
				{
					closeDialog();
					tm.OnClickDownloadedAllCacheSelectOk();
				});
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Title_DownloadedAllCache;
		}
	}
	#endregion

	#region PageGDPRAgreementConfirm
	/// <summary>
	/// Shows the GDPR consent dialog: tabs switch a webview between the summary and each tracking
	/// category, check boxes record per-category choice, and one of three buttons closes the page,
	/// reports the choice and returns to the title.
	/// </summary>
	public class PageGDPRAgreementConfirm : PageBase
    {
        /// <summary>
        /// Summary is 1, so AdTargeting is 2 and Analytics is 3; GetWebviewURL passes these numbers
        /// to GetGDPRConfirmURL.
        /// </summary>
        public enum ViewType
        {
            Summary = 1,
            AdTargeting,
            Analytics
        }

        public enum AcceptPattern
        {
            AsseptAll = 0,
            AsseptSelected,
            Reject
        }

        /// <summary>
        /// With multi-tracking the buttons use ACCEPT_ALL_STRING_ID and REJECT_ALL_STRING_ID,
        /// otherwise ACCEPT_STRING_ID and REJECT_STRING_ID.
        /// </summary>
        private static readonly string ACCEPT_ALL_STRING_ID = "system_949";
        private static readonly string ACCEPT_STRING_ID = "system_954";
        private static readonly string REJECT_ALL_STRING_ID = "system_948";
        private static readonly string REJECT_STRING_ID = "system_953";

        /// <summary>
        /// The tab shown last; it decides which check box the shared agreement box mirrors.
        /// </summary>
        private ViewType nowViewType = ViewType.Summary;

        /// <summary>
        /// While false, IsSetViewType lets any view through, so the first SetViewType(Summary) runs
        /// even though nowViewType already starts as Summary. It is never set back to false here,
        /// so a later Init calling SetViewType(Summary) while nowViewType is Summary changes
        /// nothing.
        /// </summary>
        private bool isInit = false;

        public PageGDPRAgreementConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {}

        DataPageGDPRAgreementConfirm gdprData
        {
            get { return tm.dataPageGDPRAgreementConfirm; }
        }

        public override void Start()
        {
            base.Start();
            Init();
        }

        /// <summary>
        /// Layout first, then the Summary view (which opens its webview), then the accept-selected
        /// button state and the mask; isInit is set last so the initial SetViewType is not skipped.
        /// </summary>
        private void Init()
        {
            InitLayout();
            SetViewType(ViewType.Summary);
            UpdateAcceptSelectedButton();
            tm.titleMask.SetActive(true);
            isInit = true;
        }

        /// <summary>
        /// With multi-tracking both category check boxes are drawn and the accept-selected button
        /// is shown; without it the check boxes and the shared agreement box are hidden. The
        /// category tab buttons appear only when their own update flag is set.
        /// </summary>
        private void InitLayout()
        {
            bool isMultiTracking = tm.ed.IsGDPRMultiTracking();
            gdprData.layoutData.Apply(isMultiTracking);
            gdprData.adTargetingBtnSetting.gameObject.SetActive(tm.ed.IsUpdateGDPRAgreementAdTracking());
            gdprData.analyticsBtnSetting.gameObject.SetActive(tm.ed.IsUpdateGDPRAgreementAnalytics());
            gdprData.acceptSelectedBtnSetting.gameObject.SetActive(tm.ed.IsGDPRMultiTracking());
            if (isMultiTracking)
            {
                gdprData.adTargetingCheck.Draw();
                gdprData.analyticsCheck.Draw();
            }
            else
            {
                gdprData.adTargetingCheck.Hide();
                gdprData.analyticsCheck.Hide();
                gdprData.agreementCheckBoxRoot.gameObject.SetActive(false);
            }
            gdprData.acceptAllBtnSetting.SetLabelText(GetAcceptAllBtnString());
            gdprData.rejectAllBtnSetting.SetLabelText(GetRejectAllBtnString());
        }

        private string GetAcceptAllBtnString()
        {
            if (tm.ed.IsGDPRMultiTracking())
            {
                return tm.ed.GetLanguageData(ACCEPT_ALL_STRING_ID);
            }
            return tm.ed.GetLanguageData(ACCEPT_STRING_ID);
        }

        private string GetRejectAllBtnString()
        {
            if (tm.ed.IsGDPRMultiTracking())
            {
                return tm.ed.GetLanguageData(REJECT_ALL_STRING_ID);
            }
            return tm.ed.GetLanguageData(REJECT_STRING_ID);
        }

        public override void End()
        {
            base.End();
            tm.titleMask.SetActive(false);
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Title_GDPRAgreementConfirm;
        }

        /// <summary>
        /// Toggles the shared box, then copies the new value into the current tab's check box. On
        /// the Summary tab there is no such box, so the method returns after toggling, with no
        /// sound and no button update.
        /// </summary>
        public void OnClickAgreementCheckBox()
        {
            bool isCount = !gdprData.agreementCheckBox.CheckFlag;
            gdprData.agreementCheckBox.SetCheckBox(isCount);

            UICheckBox target = GetCheckBox(nowViewType);
            if (target == null)
            {
                return;
            }
            target.SetCheckBox(isCount);
            // Re-evaluates whether accept-selected may be pressed after each change.
            UpdateAcceptSelectedButton();

            tm.am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, tm.ed.getSEVolume);
        }

        public void ChangeViewType(ViewType type)
        {
            if (!SetViewType(type))
            {
                return;
            }
            // SE
            tm.am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, tm.ed.getSEVolume);
        }

        /// <summary>
        /// Refocuses all three tabs, opens the tab's webview and syncs the shared box before
        /// recording the new view; returns false without any change when IsSetViewType rejects the
        /// view.
        /// </summary>
        bool SetViewType(ViewType type)
        {
            if (!IsSetViewType(type))
            {
                return false;
            }
            bool isSummary = type == ViewType.Summary;
            bool isAdTargeting = type == ViewType.AdTargeting;
            bool isAnalytics = type == ViewType.Analytics;
            SetFocusTab(isSummary, gdprData.summaryBtnSetting);
            SetFocusTab(isAdTargeting, gdprData.adTargetingBtnSetting);
            SetFocusTab(isAnalytics, gdprData.analyticsBtnSetting);
            // Webview
            OpenWebview(type);
            UpdateAgreementCheckBox(type);

            nowViewType = type;
            return true;
        }

        bool IsSetViewType(ViewType type)
        {
            if (!isInit)
            {
                return true;
            }
            // After Init, selecting the tab already shown is rejected.
            return type != nowViewType;
        }

        void SetFocusTab(bool isFocus, CommonButtonSetting btnSetting)
        {
            // The focused tab uses panelOn and the other two use panelOff.
            CommonButtonSetting.ButtonType type = isFocus ? CommonButtonSetting.ButtonType.panelOn : CommonButtonSetting.ButtonType.panelOff;
            btnSetting.SetButtonType(type, isFocus);
        }

        /// <summary>
        /// The shared box is shown only on the two category tabs and only with multi-tracking, and
        /// takes the value of that tab's own check box. On Summary, target is null, so focus is
        /// false.
        /// </summary>
        void UpdateAgreementCheckBox(ViewType type)
        {
            bool isView = type != ViewType.Summary;
            UICheckBox target = GetCheckBox(type);
            bool focus = target != null && target.CheckFlag;
            // Without multi-tracking nothing changes, so the shared box stays hidden as InitLayout
            // left it.
            if (!tm.ed.IsGDPRMultiTracking())
            {
                return;
            }
            gdprData.agreementCheckBoxRoot.gameObject.SetActive(isView);
            gdprData.agreementCheckBox.SetCheckBox(focus);
        }

        /// <summary>
        /// Summary has no check box and yields null, which callers test for.
        /// </summary>
        UICheckBox GetCheckBox(ViewType type)
        {
            switch(type)
            {
                case ViewType.AdTargeting:
                    return gdprData.adTargetingCheck;
                case ViewType.Analytics:
                    return gdprData.analyticsCheck;
            }
            return null;
        }

        /// <summary>
        /// The accept-selected button is grayed out unless at least one category is checked; ad off
        /// and analytics on leaves it active.
        /// </summary>
        void UpdateAcceptSelectedButton()
        {
            CommonButtonSetting target = gdprData.acceptSelectedBtnSetting;
            bool isAdAccept = GetCheckBox(ViewType.AdTargeting).CheckFlag;
            bool isAnalyticsAccept = GetCheckBox(ViewType.Analytics).CheckFlag;
            target.ChangeGrayOutMode(!(isAdAccept || isAnalyticsAccept));
        }

        /// <summary>
        /// The webview starts at y = 90 + WebViewManager.getWebviewPositionY and uses the virtual
        /// resolution rounded to whole numbers; isOpen is the callback handed to it.
        /// </summary>
        void OpenWebview(ViewType type)
        {
            string url = GetWebviewURL(type);
            if(url == string.Empty)
            {
                return;
            }

            VirtualResolution virtualResolution = WebviewPageManager.instance.wcd.resolution;
            int y = 90 + WebViewManager.getWebviewPositionY;
            int width = Mathf.RoundToInt(virtualResolution.virtualWidth);
            int height = Mathf.RoundToInt(virtualResolution.virtualHeight);

            SingleObject<WebViewManager>.instance.OpenWebView(url, 620, 620, 0, y, width, height, new WebPageGDPRCallback(isOpen));
        }

        /// <summary>
        /// Encrypts the network header parameters with EncryptRJ128, URL-escapes the result and
        /// inserts it into the chosen URL template through string.Format. Summary uses the summary
        /// URL, and both category tabs pass their ViewType number (2 or 3) to GetGDPRConfirmURL.
        /// </summary>
        string GetWebviewURL(ViewType type)
        {
			string header = mpb.nm.getWebviewHeaderParams;
			string viewerId = GameStateXML.EncryptRJ128(header, "<ENCRYPTION_KEY>", "<ENCRYPTION_IV>");
            string url = string.Empty;
            switch (type)
            {
                case ViewType.Summary:
                    url = mpb.ed.GetGDPRSummaryURL();
                    break;
                case ViewType.AdTargeting:
                case ViewType.Analytics:
                    url = mpb.ed.GetGDPRConfirmURL((int)type);
                    break;
            }
			return string.Format(url, WWW.EscapeURL(viewerId));
        }

        /// <summary>
        /// Marks the webview as open and reports whether this page is still on.
        /// </summary>
        bool isOpen()
        {
            WebviewPageManager.instance.wcd.isOpen = true;
            return isOn;
        }

        /// <summary>
        /// Closes the webview and starts tracking before reporting, so the event is sent with
        /// tracking running; the agreement is then stored and the title requested, with the sound
        /// last.
        /// </summary>
        public void ClosePage(AcceptPattern pattern)
        {
            SingleObject<WebViewManager>.instance.Close();

            AdjustManager.TrackingManualStartGlobal();
           

            if (tm.ed.IsUpdateGDPRAgreementAll())
            {
                TrackGDPREventAll(pattern);
            }
            else
            {
                TrackGDPREvent(pattern);
            }

            tm.ed.SetGDPRAgreement();

            // タイトルに戻る
            tm.sm.TransitTo(TransitMode.Title_Title);

            // SE
            tm.am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, tm.ed.getSEVolume);
        }

        /// <summary>
        /// When every category is being updated, one event carries both flags directly.
        /// </summary>
        private void TrackGDPREventAll(AcceptPattern pattern)
        {
            AdjustManager.GDPREvent(tm.ed.playerParamInfo.GetTrackEventToken("gdpr"), isAcceptAdTargeting(pattern, gdprData.adTargetingCheck), isAcceptAnalytics(pattern, gdprData.analyticsCheck));
        }

        /// <summary>
        /// Otherwise only the categories whose update flag is set are reported, keyed 0 for ad
        /// targeting and 1 for analytics; if only analytics is updated the dictionary holds just
        /// key 1.
        /// </summary>
        private void TrackGDPREvent(AcceptPattern pattern)
        {
            Dictionary<int, bool> dic = new Dictionary<int, bool>();
            if (tm.ed.IsUpdateGDPRAgreementAdTracking())
            {
                dic.Add(0, isAcceptAdTargeting(pattern, gdprData.adTargetingCheck));
            }
            if (tm.ed.IsUpdateGDPRAgreementAnalytics())
            {
                dic.Add(1, isAcceptAnalytics(pattern, gdprData.analyticsCheck));
            }
            AdjustManager.GDPREvent(tm.ed.playerParamInfo.GetTrackEventToken("gdpr"), dic);
        }

        /// <summary>
        /// AsseptAll gives true, AsseptSelected gives the check box state and Reject gives false;
        /// any other value keeps the initial false.
        /// </summary>
        private bool isAcceptAdTargeting(AcceptPattern pattern, UICheckBox target)
        {
            bool isAccept = false;
            switch (pattern)
            {
                case AcceptPattern.AsseptAll:
                    isAccept = true;
                    break;
                case AcceptPattern.AsseptSelected:
                    isAccept = target.CheckFlag;
                    break;
                case AcceptPattern.Reject:
                    isAccept = false;
                    break;
            }
            return isAccept;
        }

        /// <summary>
        /// Same mapping as isAcceptAdTargeting, applied to the analytics check box.
        /// </summary>
        private bool isAcceptAnalytics(AcceptPattern pattern, UICheckBox target)
        {
            bool isAccept = false;
            switch (pattern)
            {
                case AcceptPattern.AsseptAll:
                    isAccept = true;
                    break;
                case AcceptPattern.AsseptSelected:
                    isAccept = target.CheckFlag;
                    break;
                case AcceptPattern.Reject:
                    isAccept = false;
                    break;
            }
            return isAccept;
        }
    }
    #endregion

    #region PageInheritConfirm
    /// <summary>
    /// Answers only to Title_InheritConfirm and adds nothing beyond the base page behaviour.
    /// </summary>
    public class PageInheritConfirm : PageBase
	{
		public PageInheritConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{

		}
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

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Title_InheritConfirm;
		}

		protected override void OnChange(bool isOn)
		{
			base.OnChange(isOn);
		}
	}
	#endregion

	#region PageInheritSelect
	/// <summary>
	/// Builds its confirmation window once with OK and cancel bound to OnClickInheritSelectOk and
	/// OnClickInheritSelectCancel, and shows the title mask while on.
	/// </summary>
	public class PageInheritSelect : PageBase
	{
		public PageInheritSelect(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{

		}

		DataPageInheritSelect pageInheritSelect
		{
			get
			{
				return tm.dataPageInheritSelect;
			}
		}

		public override void Start()
		{
			base.Start();

			if (pageInheritSelect.window == null)
			{
				pageInheritSelect.CreateWindow(tm.rootPageInheritSelect, new System.Action(tm.OnClickInheritSelectOk), new System.Action(tm.OnClickInheritSelectCancel), pageInheritSelect.label);
				pageInheritSelect.SetState(string.Empty, tm.ed.GetLanguageData("ui_title_0020"), null, null, null, null, false);
				pageInheritSelect.UpdateUI();
			}

			mpb.titleManager.titleMask.SetActive(true);
		}

		public override void End()
		{
			// The mask is turned off before the base End runs.
			mpb.titleManager.titleMask.SetActive(false);
			base.End();
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Title_InheritSelect;
		}

		protected override void OnChange(bool isOn)
		{
			base.OnChange(isOn);
		}
	}
	#endregion

	#region PageInputSecretCode
	public class PageInputSecretCode : PageBase
	{
		/// <summary>
		/// True only until the first Start, so the inputs are emptied once per page object and kept
		/// on later opens.
		/// </summary>
		bool firstOpen;
		public PageInputSecretCode(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
			firstOpen = true;
		}

		public TitleManager.DataInputSecretCode inputSecretCode
		{
			get { return tm.dataInputSecretCode; }
		}

		public override void Start()
		{
			base.Start();

			if (firstOpen)
			{
				inputSecretCode.publicIdInput.value = string.Empty;
				inputSecretCode.transferCodeInput.value = string.Empty;
				firstOpen = false;
			}

			// The OK button starts grayed out on every Start; Update re-evaluates it when the page
			// switches on.
			inputSecretCode.CbsSecretCodeInputOk.ChangeGrayOutMode(true);

			mpb.titleManager.titleMask.SetActive(true);
		}

		public override void End()
		{
			mpb.titleManager.titleMask.SetActive(false);
			base.End();
		}

		public override void Update()
		{
			base.Update();

			if (this.isOnChanged && this.isOn)
			{
				OnChangeOkButton();
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Title_InputSecretCode;
		}

		protected override void OnChange(bool isOn)
		{
			base.OnChange(isOn);
		}

		/// <summary>
		/// Enables OK only when both label texts are exactly their character limits long; with a
		/// limit of 9 and 8 characters typed it stays grayed out.
		/// </summary>
		public void OnChangeOkButton()
		{
			if (inputSecretCode.publicIdInput.label.text.Length == inputSecretCode.publicIdInput.characterLimit &&
				inputSecretCode.transferCodeInput.label.text.Length == inputSecretCode.transferCodeInput.characterLimit)
			{
				inputSecretCode.CbsSecretCodeInputOk.ChangeGrayOutMode(false);
			}
			else
			{
				inputSecretCode.CbsSecretCodeInputOk.ChangeGrayOutMode(true);
			}
		}
	}
	#endregion

	#region PageStartAgreementConfirm
	/// <summary>
	/// When it switches on, shows the agreement text; the close callback opens the pageIn page and
	/// returns to Title_AgreementCheck.
	/// </summary>
	public class PageStartAgreementConfirm : PageBase
	{
		public PageStartAgreementConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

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

			if (this.isOnChanged && this.isOn)
			{
				cm.AgreementOpen(mpb.ed.GetAgreementData(), () =>
				{
					cm.pageManager.pageIn.Open();
					mpb.sm.TransitTo(TransitMode.Title_AgreementCheck);
				});
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Title_StartAgreementConfirm;
		}
	}
	#endregion

	#region PageStartAgreementJewelConfirm
	/// <summary>
	/// Same flow as PageStartAgreementConfirm, using the in-app currency document from
	/// GetCurrencyData.
	/// </summary>
	public class PageStartAgreementJewelConfirm : PageBase
	{
		public PageStartAgreementJewelConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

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

			if (this.isOnChanged && this.isOn)
			{
				cm.AgreementOpen(mpb.ed.GetCurrencyData(), () =>
				{
					cm.pageManager.pageIn.Open();
					mpb.sm.TransitTo(TransitMode.Title_AgreementCheck);
				});
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Title_StartAgreementJewelConfirm;
		}
	}
	#endregion

	#region PageStartPrivacyPolicyConfirm
	/// <summary>
	/// Same flow as PageStartAgreementConfirm, using the privacy policy document from
	/// GetPrivacyPolicyData.
	/// </summary>
	public class PageStartPrivacyPolicyConfirm : PageBase
	{
		public PageStartPrivacyPolicyConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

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

			if (this.isOnChanged && this.isOn)
			{
				cm.AgreementOpen(mpb.ed.GetPrivacyPolicyData(), () =>
				{
					cm.pageManager.pageIn.Open();
					mpb.sm.TransitTo(TransitMode.Title_AgreementCheck);
				});
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Title_StartPrivacyPolicyConfirm;
		}
	}
	#endregion

	#region PageTitle
	/// <summary>
	/// Stays on for the title and for every cache and inherit mode, so the title screen remains
	/// behind those dialogs; it also shows pending player notifications one by one.
	/// </summary>
	public class PageTitle : PageBase
	{
		public PageTitle(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{}

		/// <summary>
		/// Filled by the Auth callback in ShowUserId and drained by Update one entry at a time.
		/// </summary>
		private Queue<Net.PlayerNotificationData> notificationQueues = new Queue<Net.PlayerNotificationData>();

		public TitleManager.DataPageTop pageTop
		{
			get { return tm.dataPageTop; }
		}

		public TitleManager.DataPageTitleBanner pageTitleBanner
		{
			get { return tm.dataPageTitleBanner; }
		}

		public override void Start()
		{
			base.Start();
			ShowUserId();

			pageTitleBanner.VersionId.text = VersionInfo.Load().Version;
			pageTop.fpsLabel.text = ScreenUtility.targetFrameRate.ToString();

			// The Unity object check skips the button when none is assigned.
			if (pageTop.allCacheButton)
			{
				pageTop.allCacheButton.SetActive(!mpb.ed.IsInAppFirstBattle);
			}
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();

			if (this.isTweensOnChanged && !isTweensOn())
			{
				HideUserId();
			}

			// A queued notification opens only when neither notification dialog is open, so at
			// most one is shown at a time and the next waits for it to close.
			if (!cm.IsOpenNotificationDialog() && !cm.IsOpenNotificationConfirmDialog())
			{
				if (notificationQueues.Count > 0)
				{
					OpenNotificationDialog(notificationQueues.Dequeue());
				}
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Title_Title
				|| transitMode == TransitMode.Title_ClearCacheConfirm
				|| transitMode == TransitMode.Title_ClearCaching
				|| transitMode == TransitMode.Title_DownloadAllCacheConfirm
				|| transitMode == TransitMode.Title_DownloadedAllCache
				|| transitMode == TransitMode.Title_DownloadCompleted
				|| transitMode == TransitMode.Title_InheritTop
				|| transitMode == TransitMode.Title_InheritSelect
				|| transitMode == TransitMode.Title_InheritConfirm
				|| transitMode == TransitMode.Title_InputSecretCode;
		}

		protected override void OnChange(bool isOn)
		{
			base.OnChange(isOn);
		}

		/// <summary>
		/// A public id of 0 hides both labels. When startup data holds notifications, an Auth
		/// request runs and, on a response NetworkManager accepts, every notification is queued.
		/// </summary>
		private void ShowUserId()
		{
			UInt64 id = mpb.ed.getPublicId;
			if(id < 1)
			{
				tm.playerLabel.enabled = false;
				tm.playerId.enabled    = false;
			}
			else
			{
				tm.playerLabel.enabled = true;
				tm.playerId.enabled    = true;
				tm.playerId.text       = string.Format("{0}",id);
			}

			if (mpb.nm.startUpData.u_notification.Count > 0)
			{
				mpb.nm.Auth((Net.CommonData res_auth) =>
				{
					if (NetworkManager.IsConflictResponseOk((StatusCode)res_auth.status_code))
					{
						foreach (KeyValuePair<string, Net.PlayerNotificationData> data in mpb.nm.startUpData.u_notification)
						{
							notificationQueues.Enqueue(data.Value);
						}
					}
				});
			}
		}

		/// <summary>
		/// pattern1 captures the href of an empty anchor tag, and pattern2 strips every tag to form
		/// the body text, so '&lt;b&gt;Hi&lt;/b&gt;' becomes 'Hi'. A dialog tag can set the
		/// notification type, which stays normal if absent or if the regex throws.
		/// </summary>
		private void OpenNotificationDialog(Net.PlayerNotificationData _data)
		{
			string pattern1 = "<a\\s+href\\s*=\\s*['\"](.*)['\"]\\s*></a>";
			string pattern2 = "<[^>]*?>";

			MatchCollection matched = Regex.Matches(_data.message_detail, pattern1);
			string messageBody = Regex.Replace(_data.message_detail, pattern2, string.Empty);

			bool isHyperlink = matched.Count > 0 && matched[0].Groups.Count > 1;

			Net.DialogData dialogData = new Net.DialogData();
			dialogData.header = _data.message_title;
			dialogData.body = messageBody;

			// システムから表示されるお知らせのタイプ
			// normal: 通常表示
			// fatal:  致命的状態：ユーザの誤った挙動の影響あり/ゲームとの同時利用時の影響あり/致命的危険のレベル：無視するとかなり深刻な影響/通常操作不可
			// info:   案内：今後実施する予定の作業内容の告知/システムとの同時利用時の影響あり/通常操作可能
			string notificationPattern = "<dialog\\s+type\\s*=\\s*['\"](.*)['\"]\\s*></dialog>";
			string notificationType = "normal";
			try 
			{ 
				MatchCollection notificationMatched = Regex.Matches(_data.message_detail, notificationPattern);
				if (notificationMatched.Count > 0 && notificationMatched[0].Groups.Count > 1)
				{
					notificationType = notificationMatched[0].Groups[1].Value;
				}
			} 
			catch (Exception) 
			{

			}

			// Without a link only a confirm dialog is shown; its OK reports this notification id
			// and closes only on an accepted response.
			if (!isHyperlink)
			{
				cm.OpenNotificationConfirmDialog(dialogData, notificationType, (System.Action closeDialog) =>
				{
					List<uint> list = new List<uint>();
					list.Add((uint)_data.notification_id);
					mpb.nm.Notification(list, (Net.CommonData res) =>
					{
						if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
						{
							closeDialog();
							// After any one notification is acknowledged, every entry in
							// u_notification is cleared.
							mpb.nm.startUpData.u_notification.Clear();
						}
					});
				});
				return;
			}

			// With a link, the first callback opens the captured href after
			// ButtonUtility.CheckButtonWait with 1.0f, and the second reports the id and closes
			// like the confirm case.
			cm.OpenNotificationDialog(dialogData, notificationType, (System.Action daialog) =>
			{
				ButtonUtility.CheckButtonWait(1.0f, () =>
				{
					Application.OpenURL(matched[0].Groups[1].Value);
				});
			}, (System.Action closeDialog) =>
			{
				List<uint> list = new List<uint>();
				list.Add((uint)_data.notification_id);
				mpb.nm.Notification(list, (Net.CommonData res)=>
				{
					if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
					{
						closeDialog();
						mpb.nm.startUpData.u_notification.Clear();
					}
				});
			});
		}

		void HideUserId()
		{
		}

		/// <summary>
		/// Builds a texture path ending in japan when the ROM id equals ROM_ID_JAPAN and in others
		/// for any other ROM.
		/// </summary>
		string GetTitleTexturePath()
		{
			string romType;
			if (SystemConfig.getRomId == SystemConfig.ROM_ID_JAPAN)
			{
				romType = "japan";
			}
			else
			{
				romType = "others";
			}
			return string.Format("Textrue/title_game_logo_{0}", romType);
		}
	}
	#endregion

	#region PageTitleBase
	/// <summary>
	/// Turns on only while the title texture has a mainTexture and the mode is none of the listed
	/// title, cache, inherit, agreement, GDPR or secret code modes.
	/// </summary>
	public class PageTitleBase : PageBase
	{
		public PageTitleBase(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{

		}

		public TitleManager.DataPageTop pageTop
		{
			get
			{
				return tm.dataPageTop;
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

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return 	pageTop.titeleTexture.mainTexture != null && 
					   transitMode != TransitMode.Title_Title               &&
					   transitMode != TransitMode.Title_ClearCacheConfirm   &&
					   transitMode != TransitMode.Title_ClearCaching        &&
					   transitMode != TransitMode.Title_DownloadAllCacheConfirm &&
					   transitMode != TransitMode.Title_DownloadedAllCache  &&
					   transitMode != TransitMode.Title_DownloadCompleted   &&
					   transitMode != TransitMode.Title_InheritTop          &&
					   transitMode != TransitMode.Title_InheritSelect       &&
					   transitMode != TransitMode.Title_InheritConfirm      &&
					   transitMode != TransitMode.Title_AgreementCheck      &&
					   transitMode != TransitMode.Title_StartAgreementConfirm &&
					   transitMode != TransitMode.Title_StartAgreementJewelConfirm &&
					   transitMode != TransitMode.Title_StartPrivacyPolicyConfirm &&
					   transitMode != TransitMode.Title_GDPRAgreementConfirm &&
					   transitMode != TransitMode.Title_InputSecretCode;
		}

		protected override void OnChange(bool isOn)
		{
			base.OnChange(isOn);
		}
	}
	#endregion

	#region PageTitleInheritTop
	/// <summary>
	/// Shows the title mask while on; Open requests Title_InheritTop.
	/// </summary>
	[Serializable]
	public class PageTitleInheritTop : PageBase
	{
		public PageTitleInheritTop(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{

		}

		public override void Start()
		{
			base.Start();
			mpb.titleManager.titleMask.SetActive(true);
		}

		public override void End()
		{
			mpb.titleManager.titleMask.SetActive(false);
			base.End();
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Title_InheritTop;
		}

		public void Open()
		{
			mpb.sm.TransitTo(TransitMode.Title_InheritTop);
		}

		/// <summary>
		/// Replaces the base OnChange without calling it: stores isOn, resets prevTween and pushes
		/// the new state to every tween when the list exists.
		/// </summary>
		protected override void OnChange(bool isOn)
		{
			this.isOn = isOn;

			this.prevTween = false;

			if (tweens != null)
			{
				foreach (Tween tween in tweens)
				{
					tween.isOn = this.isOn;
				}
			}
		}
	}
	#endregion
}
