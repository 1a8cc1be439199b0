/*
 * Builds the tab strip for limited shops, one tab per limited coin in end-time order. Start looks
 * the current target up in the limited table and records its shop and confirm pages in the
 * manager. It creates the tabs on first use, registering each with the roll list adviser, and then
 * hides the current tab's badge. With four or more coins the strip scrolls from the top-left and
 * shows arrows; with fewer it is centered, reset and fixed.
 */
using System;
using System.Collections.Generic;

public partial class NekobaaPageManager
{
	public class PageNekobaaHeaderLimited : PageBase
	{
	    public PageNekobaaHeaderLimited(ManagerPageBase mpb, UnityEngine.Transform root)
			: base(mpb, root)
		{
		}

	    DataPageNekobaaHeaderLimid dataHeaderLimited
		{
	        get { return nbpm.dataPageNekobaaHeaderLimited; }
		}

		public override void Start()
		{
			base.Start();

			TransitMode mode = (TransitMode)nbpm.ed.transitParam.to;
			int pageIndex = -1;
			if (nbpm.limitedPageInfoDataTable != null)
			{
				for (int i = 0; i < nbpm.limitedPageInfoDataTable.Length; i++)
				{
					if (mode == nbpm.limitedPageInfoDataTable[i].shopPage)
					{
						pageIndex = i;
						break;
					}
				}
			} 
			if (pageIndex == -1)
			{
				return;
			}
			nbpm.shopTopPage = nbpm.limitedPageInfoDataTable[pageIndex].shopPage;
			nbpm.confirmPage = nbpm.limitedPageInfoDataTable[pageIndex].confirmPage;

			// データが存在しない場合
			if (nbpm.limitedCoinInfo.Count <= 1 && !nbpm.isLimitedShopPage)
			{
	            // Hidden only when at most one coin exists and the target is not a limited page.
	            dataHeaderLimited.tabAnchor.gameObject.SetActive(false);
	            return;
			}
	        dataHeaderLimited.tabAnchor.gameObject.SetActive(true);

			if (dataHeaderLimited.limitedTabButtons == null || dataHeaderLimited.limitedTabButtons.Count == 0)
			{
				dataHeaderLimited.limitedTabButtons = new List<NekobaaLimitedTabButton>();

				for (int i = 0; i < nbpm.limitedCoinInfo.Count; i++)
				{
					// ボタン生成
					var button = ResourceManager.CreateObject<NekobaaLimitedTabButton>(dataHeaderLimited.buttonPrefab, dataHeaderLimited.tabAnchor);
	                button.transform.localScale = dataHeaderLimited.nekobaaLimitedTabRollListAdviser.tabButtonScale;
					// The index lets the click handler tell the adviser which tab to mark. The
					// badge shows whether the coin's shop has unseen products, and stays off
					// without limited info.
					button.index = i;
					dataHeaderLimited.limitedTabButtons.Add(button);
	                dataHeaderLimited.nekobaaLimitedTabRollListAdviser.nekobaaTabButtons.Add(button);
	                dataHeaderLimited.nekobaaLimitedTabRollListAdviser.Initialize(i);

					// ボタンがもつ情報を作成
					var pageInfo = nbpm.limitedPageInfoDataTable[i];

					// パラメータをセットする
	                button.SetState(nbpm.limitedCoinInfo[i].name, nbpm.limitedCoinInfo[i].id, () =>
	                    {
	                        nbpm.OnClickPageTab(pageInfo, button.index);
	                    }, (pageInfo.limitedInfo != null) ? nbpm.nm.IsNotSeenProductsExistAtNekobaaShopLimited(pageInfo.limitedInfo.id) : false);
				}

			}

			// Current選択時のターゲットマークを無効にする
			bool isCurrent;
			for (int i = 0; i < dataHeaderLimited.limitedTabButtons.Count; i++)
			{
				isCurrent = (i == pageIndex);
				// Only the current tab's badge is touched here; the button types are left as they
				// are.
				if (isCurrent)
				{
					dataHeaderLimited.limitedTabButtons[i].badgeObject.SetActive(false);
				}
			}

			// 件数が４件未満　-> false
			// 件数が４件以上　-> true
			bool isRightArrow = (nbpm.limitedCoinInfo.Count < 4) ? false : true;

	        // For example, 3 coins give a centered pivot, a reset position, and no scrolling or
	        // arrows; 5 coins give TopLeft with scrolling and arrows on.
	        dataHeaderLimited.uiScrollView.contentPivot = isRightArrow ? 
	            UIWidget.Pivot.TopLeft : UIWidget.Pivot.Center;
			if (!isRightArrow)
			{
				dataHeaderLimited.uiScrollView.ResetPosition();
			}
			dataHeaderLimited.uiScrollView.enabled = isRightArrow;
			dataHeaderLimited.arrowButtonAnchor.gameObject.SetActive(isRightArrow);
	        dataHeaderLimited.nekobaaLimitedTabRollListAdviser.TabButtonSetPalam(dataHeaderLimited.limitedTabButtons);
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Shop_LimitedCoinFirst ||
				transitMode == TransitMode.Shop_LimitedCoinSecond ||
				transitMode == TransitMode.Shop_LimitedCoinThird ||
				transitMode == TransitMode.Shop_LimitedCoinFourth ||
				transitMode == TransitMode.Shop_LimitedCoinFifth ||
				TransitMode.Shop_LimitedCoinConfirm == transitMode;
		}
	}
}
