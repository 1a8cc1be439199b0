/*
 * Drives the point shop scene. Start waits for common setup, registers the two header pages, the
 * confirm page and two contents pages (Main and Sub), and picks a page info table: either the
 * fixed three-shop table or one entry per limited coin, sorted by end time. The contents pages
 * take turns: each tab click flips nowKind and hands the newly current kind the clicked page info,
 * and dataNowNekobaaContents returns the page of the current kind. Purchases go out from
 * OnClickBuyConfirmOk, whose responses refresh that page's scroll list, and the attribute filter
 * is copied into saved user info before pages switch.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Net;

public partial class NekobaaPageManager : ManagerPageBase
{
	/// <summary>
	/// Set by whichever header page starts for the current target; OK and cancel both return here.
	/// </summary>
	[HideInInspector] public TransitMode shopTopPage;
	[HideInInspector] public TransitMode confirmPage;
	/// <summary>
	/// Shop id of the product to buy: the confirm page shows the listed product with this id, and
	/// OK sends it.
	/// </summary>
	[HideInInspector] public uint selectShopItemId;

	public Transform rootPageNekobaaHeader;
	public Transform rootPageNekobaaHeaderLimited;
	public Transform rootPageNekobaaBuyConfirm;
	public Transform rootPageNekobaaContentsMain;
	public Transform rootPageNekobaaContentsSub;

	public DataPageNekobaaBuyConfirm dataPageNekobaaBuyConfirm;
	public DataPageNekobaaHeader dataPageNekobaaHeader;
	public DataPageNekobaaHeaderLimid dataPageNekobaaHeaderLimited;
	public DataPageNekobaaShopContents[] dataPageNekobaaShopContents;

	/// <summary>
	/// Fixed entries for the non-limited shops; PageInfoData derives each shop type from the
	/// consumed item.
	/// </summary>
	public readonly PageInfoData[] pageInfoDataTable = new PageInfoData[]
	{
		new PageInfoData(
			TransitMode.Shop_NekobaaTop,
			TransitMode.Shop_NekobaaBuyConfirm,
			GameConfig.PresentItemType.Gem),
		new PageInfoData(
			TransitMode.Shop_TrialCoinTop,
			TransitMode.Shop_TrialCoinBuyConfirm,
			GameConfig.PresentItemType.Gem_Rare),
		new PageInfoData(
			TransitMode.Shop_LeagueCoinTop,
			TransitMode.Shop_LeagueCoinBuyConfirm,
			GameConfig.PresentItemType.Gem_Special)
	};

	/// <summary>
	/// Limited table entry i gets page i from this list, so after Start's sort the first page
	/// belongs to the coin ending soonest.
	/// </summary>
	public readonly TransitMode[] limitedShopPages = 
	{
		TransitMode.Shop_LimitedCoinFirst,
		TransitMode.Shop_LimitedCoinSecond,
		TransitMode.Shop_LimitedCoinThird,
		TransitMode.Shop_LimitedCoinFourth,
		TransitMode.Shop_LimitedCoinFifth,
	};

	/// <summary>
	/// Start fills this only when the current target is a limited page.
	/// </summary>
	public PageInfoData[] limitedPageInfoDataTable;
    public List<LimitedCoinData> limitedCoinInfo = new List<LimitedCoinData>();

	/// <summary>
	/// True from when DelayUpdateList enables the panel until one frame after the list update.
	/// </summary>
	public bool isUpdatingList { get; private set; }

	public ContentsKind nowKind { get; private set; }

    /// <summary>
    /// Every limited-shop check in these pages goes through this comparison of the numeric transit
    /// target.
    /// </summary>
    public bool isLimitedShopPage
    {
        get { return (int)ed.transitParam.to >= 2323; }
    }

	/// <summary>
	/// Counts the tabs of the limited header on limited pages, otherwise those of the standard
	/// header.
	/// </summary>
	public int tabButtonNumber
	{
		get
		{
			if (isLimitedShopPage)
			{
				return dataPageNekobaaHeaderLimited.limitedTabButtons.Count;
			}
			return dataPageNekobaaHeader.tabButtons.Count;
		}
	}

	public IEnumerator Start()
	{
		// Waits frame by frame until common setup is done before touching shared data.
		while(!SceneManager.isInitializeCommon)
			yield return null;

		pages.AddPage(new PageNekobaaHeader(this, rootPageNekobaaHeader));
		pages.AddPage(new PageNekobaaHeaderLimited(this, rootPageNekobaaHeaderLimited));
		pages.AddPage(new PageNekobaaBuyConfirm(this, rootPageNekobaaBuyConfirm));
		pages.AddPage(new PageNekobaaShopContents(this, rootPageNekobaaContentsMain, ContentsKind.Main));
		pages.AddPage(new PageNekobaaShopContents(this, rootPageNekobaaContentsSub, ContentsKind.Sub));

        // Sorted ascending by end time, so index 0 is the coin whose shop closes first.
        limitedCoinInfo = ed.nm.GetLimitedCoinDataList();
        // 残り時間順にページング処理を行いたいので、
        // ソートして、左から順に終了期が早いように予定されるリミテッドショップのページを表示する。
        limitedCoinInfo.Sort((a, b) =>
            {
                return a.endTime.CompareTo(b.endTime);
            });

		PageInfoData[] pageInfos = null;

        if (isLimitedShopPage)
		{
			// One entry per limited coin, all sharing Shop_LimitedCoinConfirm and carrying their
			// coin data.
			limitedPageInfoDataTable = new PageInfoData[limitedCoinInfo.Count];
			for (int i = 0; i < limitedPageInfoDataTable.Length; i++)
			{
				limitedPageInfoDataTable[i] = new PageInfoData(
					limitedShopPages[i],
					TransitMode.Shop_LimitedCoinConfirm,
					GameConfig.PresentItemType.Gem_Limited,
                    limitedCoinInfo[i]);
			}
			pageInfos = limitedPageInfoDataTable;
		}
		else
		{
			pageInfos = pageInfoDataTable;
		}

		nowKind = ContentsKind.Main;
		// Main first gets entry 0 as a fallback. The loop below replaces it with the entry whose
		// shop or confirm page equals the target, and the last match wins. For example, a target
		// of Shop_TrialCoinBuyConfirm selects the second fixed entry.
		dataPageNekobaaShopContents[(int)nowKind].pageInfoData = pageInfos[0];

		// 動的な件数分のTableからMainかSubの最初のページデータを求める処理
		TransitMode nowPage = (TransitMode)ed.transitParam.to;
		for (int i = 0; i < pageInfos.Length; i++)
		{
			if (nowPage == pageInfos[i].shopPage || nowPage == pageInfos[i].confirmPage)
			{
				dataPageNekobaaShopContents[(int)nowKind].pageInfoData = pageInfos[i];
			}
		}

		isUpdatingList = false;
		// Lets OnEnable repeat the fade and starting transition when the object is enabled again.
		isStartDone = true;

		cm.SceneFadeOut(() =>
			{
				// isReady is set only after the fade, so Update does nothing until the first
				// transition has been requested.
				TransitPage(CheckStartTransitMode(TransitMode.Shop_NekobaaTop, ed.transitParam));
				isReady = true;
			});
	}

	void OnEnable()
	{
		if (SceneManager.isInitializeCommon && isStartDone)
		{
			cm.SceneFadeOut(() =>
				{
					TransitPage(CheckStartTransitMode(TransitMode.Shop_NekobaaTop, ed.transitParam));
					isReady = true;
				});
		}
	}

	public override void Awake()
	{
		base.Awake();

		SetParam(SceneList.SceneNekobaa);
	}

	protected override void Update()
	{
		if(!isReady)
			return;

		base.Update();
	}

	public void OnClickBuyConfirmOk()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT);

		// Limited shops use their own request; both pass the response to ConfirmBuyResponse.
		if(dataNowNekobaaContents.pageInfoData.shopType != GameConfig.JewelShopType.Limited)
		{
			ed.nm.JewelShop(selectShopItemId, (res) =>
				{
					ConfirmBuyResponse(res);
				});
		}
		else
		{
			ed.nm.JewelShopLimited(selectShopItemId, (res) =>
				{
					ConfirmBuyResponse(res);
				});
		}

		// The return to the shop top happens at once, without waiting for the response.
		sm.TransitTo(shopTopPage);
	}

	void ConfirmBuyResponse(CommonData res)
	{
		uint shopType = (uint)dataNowNekobaaContents.pageInfoData.shopType;
		uint limitedGemId = (shopType == 999u) ?
			dataNowNekobaaContents.pageInfoData.limitedInfo.id : 0;

		// On success, the list refresh waits until the success dialog is closed, and the active
		// info panel is updated first if one exists. On failure, the list is refreshed at once.
		if (NetworkManager.IsJewelShopResponseOk((StatusCode)res.status_code))
		{
			cm.OpenConfirmDialog(
				CommonManager.ConfirmDialogType.NekobaaBuySuccess,
				(closeDialog) =>
				{
					closeDialog();

					var infoObject = dataNowNekobaaContents.pageContents.activeInfoObject;
					if (infoObject != null)
					{
						infoObject.UpdateValue();
					}
					dataNowNekobaaContents.pageContents.scrollList.
						UpdateListItem(
						shopType,
						limitedGemId,
						infoObject != null ? infoObject.isEnableAttributes : null);
				});
		}
		else
		{
			dataNowNekobaaContents.pageContents.scrollList.
				UpdateListItem(
				shopType, 
				limitedGemId, 
				dataNowNekobaaContents.pageContents.activeInfoObject.isEnableAttributes);
		}
	}

	public void OnClickBuyConfirmCancel()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO);
		
		// Undoes the collider enabling done when the confirm page starts, and drops its back-key
		// handler.
		SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
		SingleObject<SceneManager>.instance.ClearBackKeyCallback();
		sm.TransitTo(shopTopPage);
	}

	public void OnClickPageTab(PageInfoData info)
	{
		// Clicking the tab of the page already shown does nothing.
		if((uint)info.shopPage == ed.transitParam.to)
			return;
		
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT);

		// Saves the outgoing page's filter before nowKind changes, since SaveAttributeFilter reads
		// the current kind.
		SaveAttributeFilter();

		// Alternates between Main and Sub, so the clicked shop is shown in the kind not currently
		// on screen. For example, with Main showing the gem shop, a click fills Sub with the
		// clicked info and transits to it.
		nowKind = (nowKind != ContentsKind.Main) ? ContentsKind.Main : ContentsKind.Sub;
		dataPageNekobaaShopContents[(int)nowKind].pageInfoData = info;

		sm.TransitTo(info.shopPage);
	}
    
	public void OnClickPageTab(PageInfoData info, int _index)
    {
        // The limited tab is marked as selected before the early return, even when it is the
        // current page.
        dataPageNekobaaHeaderLimited.nekobaaLimitedTabRollListAdviser.SelectTabButtonUiActive(_index);
        if((uint)info.shopPage == ed.transitParam.to)
			return;
		
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT);

		SaveAttributeFilter();

		nowKind = (nowKind != ContentsKind.Main) ? ContentsKind.Main : ContentsKind.Sub;
		dataPageNekobaaShopContents[(int)nowKind].pageInfoData = info;

		sm.TransitTo(info.shopPage);
	}

	/// <summary>
	/// Copies the active panel's attribute toggles into attributeFilter element by element. Because
	/// attributeFilter is the same array stored in pointShopFilter, this changes the saved
	/// dictionary, and Save runs only if some entry differed. Nothing happens while the page has no
	/// contents or the panel has no attribute buttons.
	/// </summary>
	public void SaveAttributeFilter()
	{
		var shopContents = dataPageNekobaaShopContents[(int)nowKind];
		if(shopContents.pageContents == null)
			return;

		bool isChanged = false;
		var buyInfo = shopContents.pageContents.activeInfoObject;
		if(buyInfo != null && buyInfo.attributeButtons.Length > 0)
		{
			for(int j = 0; j < GameConfig.UNIT_ATTRIBUTE_MAX; j++)
			{
				if(shopContents.attributeFilter[j] != buyInfo.isEnableAttributes[j])
				{
					shopContents.attributeFilter[j] = buyInfo.isEnableAttributes[j];
					isChanged = true;
				}
			}
		}
		if(isChanged)
			ed.userInfo.Save();
	}

	public void ApplyScrollListFilter()
	{
		StartCoroutine(DelayUpdateList());
	}

	/// <summary>
	/// Waits one frame before updating the list and another before clearing isUpdatingList; when
	/// the filter leaves no items, the scroll panel is switched off.
	/// </summary>
	IEnumerator DelayUpdateList()
	{
		dataNowNekobaaContents.pageContents.scrollList.scrollPanel.enabled = true;

		isUpdatingList = true;
		yield return null;
		var shopType = (uint)dataNowNekobaaContents.pageInfoData.shopType;
		var limitedGemId = dataNowNekobaaContents.pageInfoData.gemLimitedId;
		var isExistItem = dataNowNekobaaContents.pageContents.scrollList.
			UpdateListItem(
			shopType,
			limitedGemId,
			dataNowNekobaaContents.pageContents.activeInfoObject.isEnableAttributes);

		// 該当データなし
		if (!isExistItem)
		{
			dataNowNekobaaContents.pageContents.scrollList.scrollPanel.enabled = false;
		}

		yield return null;
		isUpdatingList = false;
	}

	public DataPageNekobaaShopContents dataNowNekobaaContents
	{
		get { return dataPageNekobaaShopContents[(int)nowKind]; }
	}

	public enum ContentsKind
	{
		Main,
		Sub,
	};
    /// <summary>
    /// Read-only data for one limited coin; the short constructor leaves end time, banner, news and
    /// stage ids at their defaults.
    /// </summary>
    public class LimitedCoinData
    {
        public LimitedCoinData(uint _id, string _name, uint _num)
        {
            id = _id;
            name = _name;
            num = _num;
        }

        public LimitedCoinData(uint _id, string _name, uint _num, DateTime _endTime, ushort _banner_id, uint _mission_stage_id, ushort _news_id)
        {
            id = _id;
            name = _name;
            num = _num;
            endTime = _endTime;
            banner_id = _banner_id;
            news_id = _news_id;
            mission_stage_id = _mission_stage_id;
        }
        public uint id { get; private set; }

        public string name { get; private set; }

        public uint num { get; private set; }

        public DateTime endTime { get;private set; }

        public ushort banner_id { get; private set; }

        public ushort news_id { get; private set; }

        public uint mission_stage_id { get; private set; }
    }

	/// <summary>
	/// Pairs a shop page with its confirm page and consumed item. shopType follows from the
	/// consumed item, and any item outside the four gem types leaves it at its default. limitedInfo
	/// is set only for limited shops, and gemLimitedId turns its absence into 0.
	/// </summary>
	public class PageInfoData
	{
		public TransitMode shopPage;
		public TransitMode confirmPage;
		public GameConfig.JewelShopType shopType;
		public GameConfig.PresentItemType consumeItem;
		public LimitedCoinData limitedInfo;

		public PageInfoData(TransitMode shop, TransitMode confirm, GameConfig.PresentItemType consume, LimitedCoinData limited = null)
		{
			shopPage = shop;
			confirmPage = confirm;
			consumeItem = consume;
			switch (consumeItem)
			{
				case GameConfig.PresentItemType.Gem:
					shopType = GameConfig.JewelShopType.Nekobaa;
					break;

				case GameConfig.PresentItemType.Gem_Rare:
					shopType = GameConfig.JewelShopType.Trial;
					break;

				case GameConfig.PresentItemType.Gem_Special:
					shopType = GameConfig.JewelShopType.League;
					break;

				case GameConfig.PresentItemType.Gem_Limited:
					shopType = GameConfig.JewelShopType.Limited;
                    break;
			}

			limitedInfo = limited;
		}

		public uint gemLimitedId
		{
			get { return (limitedInfo != null) ? limitedInfo.id : 0; }
		}
	}
}
