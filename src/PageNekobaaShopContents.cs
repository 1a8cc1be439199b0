/*
 * Runs one contents page of the shop, Main or Sub, which the manager swaps between on tab clicks.
 * On first use, Start builds the contents object from the limited or normal prefab. It then shows
 * the point panel of the table entry matching the target, fills it (plus the banner for limited
 * shops), restores the saved attribute filter, asks the manager to refilter the list, and records
 * the listed products as seen. Update waits for the page-in transition to end, then offers to
 * leave the scene when the shop has no products, and keeps the filter saved.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public partial class NekobaaPageManager
{
	public class PageNekobaaShopContents : PageBase
	{
		GameConfig.PresentItemType consumePointType;
		/// <summary>
		/// Index into dataPageNekobaaShopContents, 0 for Main and 1 for Sub; the two-argument
		/// constructor leaves it at 0.
		/// </summary>
		int contentsKind;

		/// <summary>
		/// Keeps the empty-shop dialog from opening again on every later frame.
		/// </summary>
		bool isDialogOpen;

		public PageNekobaaShopContents(ManagerPageBase mpb, UnityEngine.Transform root) 
			: base(mpb, root)
		{
		}

		public PageNekobaaShopContents(ManagerPageBase mpb, UnityEngine.Transform root, 
		                               NekobaaPageManager.ContentsKind kind) : base(mpb, root)
		{
			contentsKind = (int)kind;
		}

		private DataPageNekobaaShopContents dataNekobaaContents
		{
			get { return nbpm.dataPageNekobaaShopContents[contentsKind]; }
		}

		public override void Start()
		{
			base.Start();
			isDialogOpen = false;
			// Once created, a page keeps its prefab; whether it is the limited one depends on the
			// target at the first start.
			if(dataNekobaaContents.pageContents == null)
			{
	            GameObject contentsPrefabSwitchable;
	            // 二つのプレファブを用意して、切り替え可能にする

	            if (nbpm.isLimitedShopPage)
	            {
	                contentsPrefabSwitchable = dataNekobaaContents.contentsLimitedPrefab;
	            }
	            else
	            {
	                contentsPrefabSwitchable = dataNekobaaContents.contentsPrefab;
	            }
	            
				dataNekobaaContents.pageContents = 
	                ResourceManager.CreateObject<NekobaaShopContents>(contentsPrefabSwitchable, 
				                             dataNekobaaContents.contentsParent);
				dataNekobaaContents.pageContents.nbpm = nbpm;
				dataNekobaaContents.pageContents.scrollList.mpb = nbpm;
			}

			int pointInfoIndex = -1;
	        TransitMode mode = (TransitMode)nbpm.ed.transitParam.to;

			var pageInfos = 
				(!nbpm.isLimitedShopPage) ? nbpm.pageInfoDataTable : nbpm.limitedPageInfoDataTable;

			dataNekobaaContents.pageContents.pointInfoLimited.gameObject.SetActive(false);

			// Every point panel is hidden, and the last table entry whose shop or confirm page
			// equals the target is chosen. For example, three panels and five limited entries with
			// the target at entry 4 give max 5 and pointInfoIndex 4.
			if (dataNekobaaContents.pageContents.pointInfos != null) {
				// 項目数が多いほうに合わせてループする。
				int max = Mathf.Max(dataNekobaaContents.pageContents.pointInfos.Length, pageInfos.Length);
				for (int i = 0; i < max; i++)
				{
					// Pointパネル無効化
					if (dataNekobaaContents.pageContents.pointInfos.Length > i)
					{
						dataNekobaaContents.pageContents.pointInfos[i].gameObject.SetActive(false);
					}

					// Tableの数の範囲か？
					if (pageInfos.Length > i)
					{
						// 当てはまらない場合
						if (mode != pageInfos[i].shopPage &&
							mode != pageInfos[i].confirmPage)
						{
							continue;
						}
						pointInfoIndex = i;
					}
				}
			}
			

			// With no match, no point panel is shown and the filter and seen-product steps are
			// skipped.
			if (pointInfoIndex == -1)
			{
				return;
			}

			// Limited shops share one panel, so there pointInfoIndex selects only the coin data,
			// not the panel.
			PointShopInfo pointShopinfo;
	        // 専用のプレファブが現在は存在しているので、
			pointShopinfo = (!nbpm.isLimitedShopPage) ?
	            dataNekobaaContents.pageContents.pointInfos[pointInfoIndex] : dataNekobaaContents.pageContents.pointInfoLimited;

			// ポイントパネルを有効にする
			pointShopinfo.gameObject.SetActive(true);


			// 不一致でReturn
			if (mode != pageInfos[pointInfoIndex].shopPage)
				return;

	        // 表示されるデータをセットする(期間限定ショップならば、追加でバナーが参照渡しされる)
	        // LimitedData
	        pointShopinfo.SetConsumePoint(
				pageInfos[pointInfoIndex].consumeItem, 
	            // 通常ショップならば、Nullが行く(function内部でチェックが行われて配置される処理となっている)
				(!nbpm.isLimitedShopPage) ? null : nbpm.limitedCoinInfo[pointInfoIndex]);


	        // Point移行後Prefab変更用の処理
	        if (nbpm.isLimitedShopPage)
	        {

	            // mission_stage_idからstage_categoryを取得する
	            var stageCategory = nbpm.ed.GetStageCategoryId((int)dataNekobaaContents.pageInfoData.limitedInfo.mission_stage_id);

	            // 限定ネコバーショッ
	            if (pointShopinfo.bannerNekobaaBase != null)
	            {
	                pointShopinfo.bannerNekobaaBase.SetNekoBaaLimitedBannerData(stageCategory, dataNekobaaContents.pageInfoData);
	            }
	        }

			// ユーザー情報にフィルターフィールドがない場合は、作成しておく。
			// (属性ごとの売り切れ状態を管理するためのフィールドと、
			// そのディクショナリのキーになる文字列の配列)
			// 属性フィルターフィールドの初期化をしておく
			if (mpb.ed.userInfo.pointShopFilter == null)
			{
				mpb.ed.userInfo.pointShopFilter = new Dictionary<string, bool[]>();
			}

			if (pointShopinfo.attributeButtons.Length > 0)
			{
				// Trueだけの配列でユーザー情報を初期化する
				var oldStrModeName = mpb.ed.transitParam.to.ToString();
				if (!mpb.ed.userInfo.pointShopFilter.ContainsKey(oldStrModeName))
				{
					mpb.ed.userInfo.pointShopFilter[oldStrModeName] = Enumerable.Repeat(true, GameConfig.UNIT_ATTRIBUTE_MAX).ToArray();
				}

				// The stored filter is taken whenever the contents page holds none or another shop's
				// (Main and Sub take turns, so a page is reused for other shops).
				if (dataNekobaaContents.attributeFilter != mpb.ed.userInfo.pointShopFilter[oldStrModeName])
				{
					dataNekobaaContents.attributeFilter = mpb.ed.userInfo.pointShopFilter[oldStrModeName];
					pointShopinfo.InitAttributeButtons(dataNekobaaContents.attributeFilter);
				}
			}

			// この処理で内部でちゃんとフィルタリングされたリストの状態になる
			nbpm.ApplyScrollListFilter();

			// 現在のページ情報を参照して、商品を取得する
	        var jewelShopType = dataNekobaaContents.pageInfoData.shopType;
	        uint jewelLimitedId = ((dataNekobaaContents.pageInfoData.limitedInfo != null) ? dataNekobaaContents.pageInfoData.limitedInfo.id : 0);

	        // 件数を返す
			var jewelShopUnseenProductsDataList = nbpm.nm.GetNekobaaProductList((uint)jewelShopType, jewelLimitedId);

			// 現在のストアのGem型の中で、ユーザーが未来へ進んでいて、かつ、格納されていない商品を格納する。
			int userInfoStoreShopAddCount = 0;

			// 取得した件数と取得件数についての処理を行う
			foreach(var data in jewelShopUnseenProductsDataList)
			{
				// Each Add call reports whether the id was new; user info is saved only when at
				// least one id was added.
				if (jewelShopType == GameConfig.JewelShopType.Limited) {
	                // 期間限定
	                if (mpb.ed.userInfo.AddSawJewelLimitedShopItems(data.jewel_shop_id))
					{
	                    ++userInfoStoreShopAddCount;
					}
				} else {
	                // その他
	                if (mpb.ed.userInfo.AddSawJewelShopItems(data.jewel_shop_id)) 
	                {
						++userInfoStoreShopAddCount;
					}
				}
			}

			// ユーザー情報の参照に変更があった場合
			if (userInfoStoreShopAddCount > 0)
			{
	            mpb.ed.userInfo.Save();
			}
		}

		public override void End()
		{
			base.End();

			//　前のデータが残らないようにするための処理
			dataNekobaaContents.pageContents.scrollList.SetActiveScrollBar(false);
		}

		public override void Update()
		{
			// Once the page is in and its tweens have stopped, this check and SaveAttributeFilter
			// run on every frame, and saving happens only on change.
			base.Update();

			// ページのトランジション終了を検知
			if (isPageIn && !isTweenActive())
			{
				if (dataNekobaaContents.pageInfoData != null)
				{
					var shopType = dataNekobaaContents.pageInfoData.shopType;
	                var itemCount = mpb.nm.GetNekobaaProductList((uint)shopType, dataNekobaaContents.pageInfoData.gemLimitedId).Count;
					// With zero products, closing the dialog loads the shop menu scene.
					if (!isDialogOpen && itemCount == 0) {
						isDialogOpen = true;
						cm.OpenConfirmDialog(
							CommonManager.ConfirmDialogType.NekobaaCloseItem,
							(closeDialog) =>
							{
								closeDialog();
								mpb.sm.LoadScene(SceneList.SceneShop, TransitMode.Shop_MenuTop);
							});
					}
				}
				mpb.nekobaaPageManager.SaveAttributeFilter();
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			if (dataNekobaaContents.pageInfoData == null)
			{
				return false;
			}

			// All limited entries share one confirm page, and Main and Sub can hold matching
			// infos, so only the page of the current kind answers to a confirm target.
			if (contentsKind != (int)nbpm.nowKind &&
				dataNekobaaContents.pageInfoData.confirmPage == transitMode)
			{
				return false;
			}

			return dataNekobaaContents.pageInfoData.shopPage == transitMode ||
				dataNekobaaContents.pageInfoData.confirmPage == transitMode;
		}
	}
}
