/*
 * Builds and highlights the tab strip for the three fixed shops. Start finds the fixed table entry
 * whose shop page equals the current target and records its shop and confirm pages in the manager;
 * a target that matches no shop page stops there. Tabs are created once, only for shops with at
 * least one product, and each click goes to the manager's OnClickPageTab. Later starts only change
 * which tab looks selected.
 */
using System;
using System.Collections.Generic;

public partial class NekobaaPageManager
{
	public class PageNekobaaHeader : PageBase
	{
	    /// <summary>
	    /// Table indices of the shops that got a tab, in tab order; tabButtons[i] belongs to
	    /// pageInfoDataTable[pageInfoIndices[i]].
	    /// </summary>
	    private System.Collections.Generic.List<int> pageInfoIndices;

		public PageNekobaaHeader(ManagerPageBase mpb, UnityEngine.Transform root) 
			: base(mpb, root)
		{
		}

		DataPageNekobaaHeader dataNekobaaHeader
		{
			get { return nbpm.dataPageNekobaaHeader; }
		}

		public override void Start()
		{
			base.Start();

			TransitMode mode = (TransitMode)nbpm.ed.transitParam.to;
			int pageIndex = -1;
			if (nbpm.pageInfoDataTable != null)
			{
				for (int i = 0; i < nbpm.pageInfoDataTable.Length; i++)
				{
					if (mode == nbpm.pageInfoDataTable[i].shopPage)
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
			nbpm.shopTopPage = nbpm.pageInfoDataTable[pageIndex].shopPage;
			nbpm.confirmPage = nbpm.pageInfoDataTable[pageIndex].confirmPage;

			if(dataNekobaaHeader.tabButtons == null || dataNekobaaHeader.tabButtons.Count == 0) {
				dataNekobaaHeader.tabButtons = new System.Collections.Generic.List<NekobaaTabButton>();
				this.pageInfoIndices = new System.Collections.Generic.List<int>();

				var nekobaaShopCount = mpb.nm.GetNekobaaProductCount();	// 必ず全ショップのキーで生成される


				// For example, product counts of 3, 0 and 2 for the three shops give indices 0 and
				// 2, which makes two tabs.
				for (int i = 0; i < nbpm.pageInfoDataTable.Length; i++)
				{
					// 商品の件数が、０にもかかわらずタブを表示して、タブ押しても商品がない状態、
					// にならないために、商品と紐付くネコバーショップのタブを商品の数で表示数を絞る。
					if(nekobaaShopCount[(uint)nbpm.pageInfoDataTable[i].shopType] < 1)
						continue;
					
					this.pageInfoIndices.Add(i);
				}

				// With one shop or none left, the whole strip is hidden and no tabs are made.
				if(this.pageInfoIndices.Count <= 1) {
					dataNekobaaHeader.tabAnchor.gameObject.SetActive(false);
				} else {
					dataNekobaaHeader.tabAnchor.gameObject.SetActive(true);
					for (int i = 0; i < this.pageInfoIndices.Count; i++)
					{
						var button = ResourceManager.CreateObject<NekobaaTabButton>(dataNekobaaHeader.buttonPrefab, dataNekobaaHeader.tabAnchor);
						var pageInfo = nbpm.pageInfoDataTable[this.pageInfoIndices[i]];
						var label = mpb.ed.GetItemLanguage((uint)pageInfo.consumeItem, 0);
						// When gem trading is on, the gem tab's label gets a second line holding
						// "/" and the language entry for item 2.
						if(pageInfo.consumeItem == GameConfig.PresentItemType.Gem && mpb.ed.isNekobaaShop_TradeJewel) {
							var sb = CYSAREX.Utility.getBuilderInstance();
							sb.Append(label)
								.Append("\n")
								.Append("/")
								.Append(mpb.ed.GetItemLanguage(2, 0));
							label = sb.ToString();
						}
						// pageInfo is declared inside the loop, so each click handler keeps its
						// own entry.
						button.SetState(label, 
						                () => { nbpm.OnClickPageTab(pageInfo); }, 
						                nbpm.nm.IsNotSeenProductsExistAtNekobaaShop(pageInfo.shopType));
						dataNekobaaHeader.tabButtons.Add(button);
					}
					dataNekobaaHeader.tabGrid.Reposition();
				}
			}

			// The current tab becomes panelOn and loses its badge, while the others become
			// panelOff; this is skipped when there is at most one tab.
			if(this.pageInfoIndices != null && this.pageInfoIndices.Count > 1 &&
			   dataNekobaaHeader.tabButtons.Count > 1) {
				bool isCurrent;
				for (int i = 0; i < this.pageInfoIndices.Count; i++)
				{
					isCurrent = this.pageInfoIndices[i] == pageIndex;
					dataNekobaaHeader.tabButtons[i].buttonSetting.
					SetButtonType(isCurrent ? CommonButtonSetting.ButtonType.panelOn : CommonButtonSetting.ButtonType.panelOff, isCurrent);
					if(isCurrent)
					{
						dataNekobaaHeader.tabButtons[i].badgeObject.SetActive(false);
					}
				}
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Shop_NekobaaTop ||
				transitMode == TransitMode.Shop_NekobaaBuyConfirm ||
				transitMode == TransitMode.Shop_TrialCoinTop ||
				transitMode == TransitMode.Shop_TrialCoinBuyConfirm ||
				transitMode == TransitMode.Shop_LeagueCoinTop ||
				TransitMode.Shop_LeagueCoinBuyConfirm == transitMode;
		}
	}
}
