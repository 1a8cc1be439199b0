/*
 * Drives the currency purchase screens and the age check in front of them, as pages registered
 * with the base page manager and switched by transit mode. Each nested page pairs with a
 * serializable data class, whose inspector-assigned labels and lists it reads through the outer
 * instance, and each page states which transit modes keep it on. Click handlers on the outer class
 * pick a battle or shop transit mode from the current scene name and ask sm to transit there. The
 * age flow runs from confirm to reconfirm (or to error) and then to registry complete, and players
 * under 20 are sent to a parental agreement page before the purchase list. Opening a purchase list
 * fetches store products, checks the first restored purchase with the server, and only then fills
 * the scrolling list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using Prime31;

/// <summary>
/// The page fields stay null until Start has run, so the Open methods at the bottom need Start to
/// have finished first.
/// </summary>
public class PurchasePageManager : ManagerPageBase 
{
	/// <summary>
	/// Label references for the age input page, assigned in the inspector; PageAgeConfirm reaches
	/// them through the outer instance.
	/// </summary>
	[Serializable]
	public class DataPageAgeConfirm
	{
		public UILabel inputBirthday;
		public UILabel productLimitAgeLabel;
		public UILabel productLimitPriceLabel;
		public UILabel productLimitCenterLabel;
	}

	public DataPageAgeConfirm dataPageAgeConfirm;

	public class PageAgeConfirm : PageBase 
	{
		public PageAgeConfirm(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{

		}

		/// <summary>
		/// Reads dataPageAgeConfirm through ppm on every access instead of caching it.
		/// </summary>
		PurchasePageManager.DataPageAgeConfirm pageAgeConfirm
		{
			get { return ppm.dataPageAgeConfirm; }
		}
		/// <summary>
		/// Whether the shared agreement page was open as of the previous Update; used to spot the
		/// frame on which it closes.
		/// </summary>
		private bool isPageAgreementOpen = false;
		
		/// <summary>
		/// Switches the system collider on while this page is active, and End switches it off
		/// again; the modal age, bonus and parent pages below follow the same pairing.
		/// </summary>
		public override void Start() 
		{
			base.Start();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End() 
		{
			base.End();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update() 
		{
			// The snapshot is taken before base.Update, so the check further down compares last
			// frame's agreement state with this frame's.
			bool isPageUpdateAgreementOpen = isPageAgreementOpen;
			
			base.Update();

			// On the frame the page turns on, fills the three limit labels from
			// GetProductLimitText by index, so that list must hold at least three entries or the
			// indexing throws.
			if (isOnChanged && isOn) {
				List<string> productConfirmText = mpb.nm.GetProductLimitText();
				pageAgeConfirm.productLimitAgeLabel.text = productConfirmText[0];
				pageAgeConfirm.productLimitPriceLabel.text = productConfirmText[1];
				pageAgeConfirm.productLimitCenterLabel.text = productConfirmText[2];
			}

			if(isTweensOnChanged && !isTweensOn()){
			}

			// If the agreement page closed this frame while this page is in, the system collider
			// is switched back on; for example, open last frame and closed now re-enables it,
			// while closed on both frames does nothing.
			isPageAgreementOpen = SingleObject<CommonManager>.instance.pageManager.pageAgreement.isOn;
            if (isPageIn)
            {
                if (isPageUpdateAgreementOpen && !isPageAgreementOpen)
                {
                    SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
                }
            }
		}
		
		public override bool isOnTransitMode(TransitMode transitMode) 
		{
			return TransitMode.Purchase_AgeConfirm == transitMode;
		}

		public void Open()
		{
			mpb.TransitPage(TransitMode.Purchase_AgeConfirm);
		}

		/// <summary>
		/// Copies the new state to every tween of the page and clears prevTween; with a null tweens
		/// list only the flags change. The other pages repeat this override.
		/// </summary>
		protected override void OnChange(bool isOn)
		{
			this.isOn = isOn;

			prevTween = false;
			
			if (tweens != null)
			{
				foreach (Tween tween in tweens)
					tween.isOn = this.isOn;
			}
		}
	}
	PageAgeConfirm pageAgeConfirm;

	/// <summary>
	/// Shown when the entered birthday fails checkBirthday; beyond its transit mode it only adds
	/// the collider handling.
	/// </summary>
	[Serializable]
	public class PageAgeError : PageBase 
	{
		public PageAgeError(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
			
		}
		
		public override void Start() 
		{
			base.Start();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End() 
		{
			base.End();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
		}


		public override void Update() 
		{
			base.Update();
			//ここからオーヴァーライド
			
			if (isOnChanged && isOn) {										//ページがアクティブになったら
			}
			
			if(isTweensOnChanged && !isTweensOn()){							//テンゥイーンが終了したら
			}
		}
		
		public override bool isOnTransitMode(TransitMode transitMode) 
		{
			return TransitMode.Purchase_AgeError == transitMode;
		}
		
		public void Open()
		{
			mpb.TransitPage(TransitMode.Purchase_AgeError);
		}
		
		protected override void OnChange(bool isOn)
		{
			this.isOn = isOn;
			
			prevTween = false;
			
			if (tweens != null)
			{
				foreach (Tween tween in tweens)
					tween.isOn = this.isOn;
			}
		}
	}
	PageAgeError pageAgeError;
	
	/// <summary>
	/// OnClickAgeConfirm writes the formatted year and month into these labels, and
	/// PageAgeRegistryComplete later copies them.
	/// </summary>
	[Serializable]
	public class DataPageAgeReconfirm
	{
		public UILabel labelBirthday;
		public UILabel labelBirthday_Year;
		public UILabel labelBirthday_Month;
	}
	
	public DataPageAgeReconfirm dataPageAgeReconfirm;
	
	public class PageAgeReconfirm : PageBase 
	{
		public PageAgeReconfirm(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
			
		}
		
		PurchasePageManager.DataPageAgeReconfirm pageAgeReconfirm
		{
			get { return ppm.dataPageAgeReconfirm; }
		}
		
		public override void Start() 
		{
			base.Start();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End() 
		{
			base.End();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
		}
		
		
		public override void Update() 
		{
			base.Update();
			//ここからオーヴァーライド
			
			if (isOnChanged && isOn) {										//ページがアクティブになったら
			}
			
			if(isTweensOnChanged && !isTweensOn()){							//テンゥイーンが終了したら
			}
		}
		
		public override bool isOnTransitMode(TransitMode transitMode) 
		{
			return TransitMode.Purchase_AgeReconfirm == transitMode;
		}
		
		public void Open()
		{
			mpb.TransitPage(TransitMode.Purchase_AgeReconfirm);
		}

		protected override void OnChange(bool isOn)
		{
			this.isOn = isOn;
			
			prevTween = false;
			
			if (tweens != null)
			{
				foreach (Tween tween in tweens)
					tween.isOn = this.isOn;
			}
		}
	}
	PageAgeReconfirm pageAgeReconfirm;
	
	[Serializable]
	public class DataPageAgeRegistryComplete
	{
		public UILabel completeMessage;
		public UILabel completeMessage_1;
		public UILabel completeMessage_2;
		public UILabel completeMessage_Year;
		public UILabel completeMessage_Month;
	}
	
	public DataPageAgeRegistryComplete dataPageAgeRegistryComplete;
	
	/// <summary>
	/// Final age page, reached after SaveAgeConfirm; on activation it loads two message strings and
	/// repeats the reconfirmed year and month.
	/// </summary>
	public class PageAgeRegistryComplete : PageBase 
	{
		public PageAgeRegistryComplete(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
			
		}
		
		PurchasePageManager.DataPageAgeRegistryComplete pageAgeRegistryComplete
		{
			get { return ppm.dataPageAgeRegistryComplete; }
		}

		public override void Start() 
		{
			base.Start();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End() 
		{
			base.End();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update() 
		{
			base.Update();
			//ここからオーヴァーライド
			
			if (isOnChanged && isOn) {										//ページがアクティブになったら
				// The two message labels are refilled from language entries system_239 and
				// system_240 each time the page turns on.
				ppm.dataPageAgeRegistryComplete.completeMessage_1.text = ppm.ed.GetLanguageData ("system_239");
				ppm.dataPageAgeRegistryComplete.completeMessage_2.text = ppm.ed.GetLanguageData ("system_240");
				
				// Reads the text the reconfirm labels already hold, so this page shows whatever
				// OnClickAgeConfirm last formatted, suffixes included.
				string yearString = ppm.dataPageAgeReconfirm.labelBirthday_Year.text;
				string monthString = ppm.dataPageAgeReconfirm.labelBirthday_Month.text;
				
				ppm.dataPageAgeRegistryComplete.completeMessage_Year.text = yearString;
				ppm.dataPageAgeRegistryComplete.completeMessage_Month.text = monthString;
			}
			
			if(isTweensOnChanged && !isTweensOn()){							//テンゥイーンが終了したら
			}
		}
		
		public override bool isOnTransitMode(TransitMode transitMode) 
		{
			return TransitMode.Purchase_AgeRegistryComplete == transitMode;
		}
		
		public void Open()
		{
			mpb.TransitPage(TransitMode.Purchase_AgeRegistryComplete);
		}
		
		protected override void OnChange(bool isOn)
		{
			this.isOn = isOn;
			
			prevTween = false;
			
			if (tweens != null)
			{
				foreach (Tween tween in tweens)
					tween.isOn = this.isOn;
			}
		}
	}
	PageAgeRegistryComplete pageAgeRegistryComplete;
	
	/// <summary>
	/// Holds the bonus dialog and the box list it shows; PageJewellPaymentBonus.Open replaces the
	/// list reference.
	/// </summary>
	[Serializable]
	public class DataPageJewellPaymentBonus
	{
		public PaymentItemDialog jewellPaymentBonusDialog;
		public List<Net.BoxData> list;

	}

	public DataPageJewellPaymentBonus dataPageJewellPaymentBonus;
	
	[Serializable]
	public class PageJewellPaymentBonus : PageBase 
	{
		public PageJewellPaymentBonus(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}
		
		PurchasePageManager.DataPageJewellPaymentBonus pageJewellPaymentBonus
		{
			get { return ppm.dataPageJewellPaymentBonus; }
		}
		
		public override void Start() 
		{
			base.Start();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);

			// Hands the current list and ed to the dialog with the Purchase_Bonus type, so the
			// list has to be stored before the page starts.
			pageJewellPaymentBonus.jewellPaymentBonusDialog.SetPaymentItemDialog(ExternalData.PaymentItemType.Purchase_Bonus, pageJewellPaymentBonus.list,this.mpb.ed,string.Empty);
		}

		public override void End() 
		{
			base.End();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update() 
		{
			base.Update();

			if (isOnChanged && isOn) {								//ページがアクティブになったら
				ppm.pageJewellPaymentBonus.Open(pageJewellPaymentBonus.list);
			}
			
			if(isTweensOnChanged && !isTweensOn()){					//テンゥイーンが終了したら
			}
		}
		
		public override bool isOnTransitMode(TransitMode transitMode) 
		{
			return TransitMode.Purchase_JewellPaymentBonus == transitMode;
		}
		public void Open(List<Net.BoxData> _list)
		{
			pageJewellPaymentBonus.list.Clear();
			pageJewellPaymentBonus.list = _list;
			mpb.TransitPage(TransitMode.Purchase_JewellPaymentBonus);
		}
		
	}
	PageJewellPaymentBonus pageJewellPaymentBonus;
	
	/// <summary>
	/// Scroll root, agreement button and list for the shop-side purchase page; UpdateItems forwards
	/// to the list.
	/// </summary>
	[Serializable]
	public class DataPageJewellPurchase
	{
		public Transform InfiniteScroll;
		public GameObject AgreementButton;
		
		public InfiniteScrollJewellPurchaseList jewellPurchaseList;
		public void UpdateItems()
		{
			jewellPurchaseList.UpdateItems();
		}
	}

	public DataPageJewellPurchase dataPageJewellPurchase;
	
	[Serializable]
	public class PageJewellPurchase : PageBase 
	{
		public PageJewellPurchase(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
			
		}
		
		PurchasePageManager.DataPageJewellPurchase pageJewellPurchase
		{
			get { return ppm.dataPageJewellPurchase; }
		}
		
		public override void Start() 
		{
			base.Start();
		}

		/// <summary>
		/// Restores completed Android transactions and verifies only the first one with the server.
		/// No restored purchase reports true, status OK consumes that product and reports true, and
		/// the purchase-limit, stone-limit, transfer, closed-item, unavailable and any other status
		/// report false. The callback is invoked from inside the asynchronous callbacks, not before
		/// this method returns.
		/// </summary>
		public void CheckRestore(Action<bool> _callback)
		{
			SceneList nextScene = SceneList.SceneShop;
			TransitMode transitMode = TransitMode.Shop_MenuTop;
			ManagerPageBase nextPage = mpb.sm.GetNowSceneCache();
			if(nextPage.battlePageManager != null){
				nextScene = SceneList.SceneBattle;
				transitMode = TransitMode.Battle_ContinueConfirm;
			}
			
			// Only index 0 is verified and consumed; any further restored purchases are left
			// untouched by this call.
			mpb.pm.productManager.RestoreAndroidCompletedTransactions(delegate(List<GooglePurchase> restorePurchaseList) {			//リストア
				if(restorePurchaseList.Count < 1){
					_callback(true);
					return;
				}
				
				mpb.nm.AndroidVerify(restorePurchaseList[0].originalJson, restorePurchaseList[0].signature, delegate(Net.CommonData verifyRes){		//サーバー検証
					// status_code is cast straight to StatusCode, so a value with no matching case
					// falls into default and reports false.
					StatusCode code = (StatusCode)verifyRes.status_code;
					if (code == StatusCode.ExceedPurchaseLimit ||							//もうこれ以上購入できない
					    code == StatusCode.ExceedStoneLimit) {
						_callback(false);
						return;
					} else {
						switch (code) {
						case StatusCode.OK:
							// Consuming the product after the server accepts it lets the same
							// product be bought again, and it happens before the callback, so the
							// list is built afterwards.
							GoogleIAB.consumeProduct(restorePurchaseList[0].productId);	//消費
							_callback(true);
							break;
						case StatusCode.TransferLimited:									//引き継ぎはできない
							_callback(false);
							break;
						case StatusCode.ClosedJewelShopItem:								//落とせよームでエラー
							_callback(false);
							break;
						case StatusCode.ServiceUnavailableShopPurchase:						//判定できないエラー
							_callback(false);
							break;
						default:
							_callback(false);
							break;
						}
					}
				});
			});
		}

		public override void End() 
		{
			base.End();
			pageJewellPurchase.jewellPurchaseList.SetActiveScrollBar(false);
		}

		public override void Update() 
		{
			base.Update();
			//ここからオーヴァーライド
			
			if (isOnChanged && isOn) {	
				SceneList nextScene = SceneList.SceneShop;
				TransitMode transitMode = TransitMode.Shop_MenuTop;
				pageJewellPurchase.InfiniteScroll.localPosition = new Vector3(0, 355);
				// A cached scene whose battlePageManager is set selects the battle return target
				// and a different list offset; for example, in battle the scroll sits at y 415
				// instead of 355, and a failed fetch returns to Battle_ContinueConfirm.
				ManagerPageBase nextPage = mpb.sm.GetNowSceneCache();
				if(nextPage.battlePageManager != null){
					nextScene = SceneList.SceneBattle;
					transitMode = TransitMode.Battle_ContinueConfirm;
					pageJewellPurchase.InfiniteScroll.localPosition = new Vector3(0, 415);
				}

				// ConnectOpen is matched by ConnectReset at the start of the product callback and
				// by ConnectClose after the restore check succeeds.
				cm.ConnectOpen(null);	//商品情報取得

				mpb.pm.productManager.RequestProductDataAndroid(mpb.nm.GetProductIdList().ToArray(),delegate(List<IAPProduct> productList) {		//商品情報取得

					cm.ConnectReset();
					// A null or empty product list shows the NoGoogleAccount dialog; once that
					// dialog is dismissed, nextScene loads with the transitMode chosen above, and
					// the list is never initialized on this path.
					if(productList == null || productList.Count < 1){
						cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NoGoogleAccount,(Action closeDialog) => {		//エラーダイアログヲ表示
							closeDialog();
							mpb.sm.LoadScene(nextScene,transitMode);
						});
						return;
					}
					
					mpb.nm.SetStoreProductListData(productList);									//商品のリストを作る
					
					// The list is built from storeProductList whatever CheckRestore reports, but
					// only after the restore check, so a restored purchase is settled before the
					// items appear.
					CheckRestore((bool isRestore) => {
						if(isRestore){}
						cm.ConnectClose();	
						pageJewellPurchase.jewellPurchaseList.Initialize(mpb.nm.storeProductList);
					});
				});
				SingleObject<PurchaseManager>.instance.IsPurchaseOpen = true;
				pageJewellPurchase.jewellPurchaseList.SetActiveScrollBar(true);
			}
			
			// When the closing tweens finish, this clears the list items and drops IsPurchaseOpen,
			// undoing what activation set.
			if(isTweensOnChanged && !isTweensOn()){							//テンゥイーンが終了したら
				pageJewellPurchase.jewellPurchaseList.ResetListItems(false);
				SingleObject<PurchaseManager>.instance.IsPurchaseOpen = false;
			}
		}
		
		/// <summary>
		/// Also stays on in the payment bonus mode, so opening the bonus page does not switch this
		/// page off.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode) 
		{
			return (transitMode == TransitMode.Purchase_JewellPurchase) ||
				(TransitMode.Purchase_JewellPaymentBonus == transitMode);
		}
		
		public void Open()
		{
			mpb.TransitPage(TransitMode.Purchase_JewellPurchase);
		}
		
		protected override void OnChange(bool isOn)
		{
			this.isOn = isOn;
			
			prevTween = false;
			
			if (tweens != null)
			{
				foreach (Tween tween in tweens)
					tween.isOn = this.isOn;
			}
		}
	}
	PageJewellPurchase pageJewellPurchase;
	
	/// <summary>
	/// Battle counterpart of DataPageJewellPurchase, with the same members.
	/// </summary>
	[Serializable]
	public class DataPageJewellPurchaseBattle
	{
		public Transform InfiniteScroll;
		public GameObject AgreementButton;
		
		public InfiniteScrollJewellPurchaseList jewellPurchaseList;
		public void UpdateItems()
		{
			jewellPurchaseList.UpdateItems();
		}
	}

	public DataPageJewellPurchaseBattle dataPageJewellPurchaseBattle;
	
	/// <summary>
	/// Follows the same flow as PageJewellPurchase on its own data; apart from its transit mode,
	/// the only difference is a battle scroll offset of 450 instead of 415.
	/// </summary>
	[Serializable]
	public class PageJewellPurchaseBattle : PageBase 
	{
		public PageJewellPurchaseBattle(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
			
		}
		
		PurchasePageManager.DataPageJewellPurchaseBattle pageJewellPurchaseBattle
		{
			get { return ppm.dataPageJewellPurchaseBattle; }
		}
		
		public override void Start() 
		{
			base.Start();
		}

		public override void Update() 
		{
			base.Update();
			//ここからオーヴァーライド
			
			if (isOnChanged && isOn) {	
				SceneList nextScene = SceneList.SceneShop;
				TransitMode transitMode = TransitMode.Shop_MenuTop;
				pageJewellPurchaseBattle.InfiniteScroll.localPosition = new Vector3(0, 355);
				ManagerPageBase nextPage = mpb.sm.GetNowSceneCache();
				if(nextPage.battlePageManager != null){
					nextScene = SceneList.SceneBattle;
					transitMode = TransitMode.Battle_ContinueConfirm;
					pageJewellPurchaseBattle.InfiniteScroll.localPosition = new Vector3(0, 450);
				}

				cm.ConnectOpen(null);	//商品情報取得

				mpb.pm.productManager.RequestProductDataAndroid(mpb.nm.GetProductIdList().ToArray(),delegate(List<IAPProduct> productList) {		//商品情報取得

					cm.ConnectReset();
					if(productList == null || productList.Count < 1){
						cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NoGoogleAccount,(Action closeDialog) => {		//エラーダイアログヲ表示
							closeDialog();
							mpb.sm.LoadScene(nextScene,transitMode);
						});
						return;
					}
					
					mpb.nm.SetStoreProductListData(productList);									//商品のリストを作る
					
					CheckRestore((bool isRestore) => {
						if(isRestore){}
						cm.ConnectClose();	
						pageJewellPurchaseBattle.jewellPurchaseList.Initialize(mpb.nm.storeProductList);
					});
				});
				SingleObject<PurchaseManager>.instance.IsPurchaseOpen = true;
				pageJewellPurchaseBattle.jewellPurchaseList.SetActiveScrollBar(true);
			}
			
			if(isTweensOnChanged && !isTweensOn()){							//テンゥイーンが終了したら
				pageJewellPurchaseBattle.jewellPurchaseList.ResetListItems(false);
				SingleObject<PurchaseManager>.instance.IsPurchaseOpen = false;
			}
		}

		/// <summary>
		/// Same restore check as PageJewellPurchase.CheckRestore: it reports true when nothing was
		/// restored, or when the first restored purchase verifies OK and is consumed, and false for
		/// every other status.
		/// </summary>
		public void CheckRestore(Action<bool> _callback)
		{
			SceneList nextScene = SceneList.SceneShop;
			TransitMode transitMode = TransitMode.Shop_MenuTop;
			ManagerPageBase nextPage = mpb.sm.GetNowSceneCache();
			if(nextPage.battlePageManager != null){
				nextScene = SceneList.SceneBattle;
				transitMode = TransitMode.Battle_ContinueConfirm;
			}
			
			mpb.pm.productManager.RestoreAndroidCompletedTransactions(delegate(List<GooglePurchase> restorePurchaseList) {			//リストア
				if(restorePurchaseList.Count < 1){
					_callback(true);
					return;
				}
				
				mpb.nm.AndroidVerify(restorePurchaseList[0].originalJson, restorePurchaseList[0].signature, delegate(Net.CommonData verifyRes){		//サーバー検証
					StatusCode code = (StatusCode)verifyRes.status_code;
					if (code == StatusCode.ExceedPurchaseLimit ||							//もうこれ以上購入できない
					    code == StatusCode.ExceedStoneLimit) {
						_callback(false);
						return;
					} else {
						switch (code) {
						case StatusCode.OK:
							GoogleIAB.consumeProduct(restorePurchaseList[0].productId);	//消費
							_callback(true);
							break;
						case StatusCode.TransferLimited:									//引き継ぎはできない
							_callback(false);
							break;
						case StatusCode.ClosedJewelShopItem:								//落とせよームでエラー
							_callback(false);
							break;
						case StatusCode.ServiceUnavailableShopPurchase:						//判定できないエラー
							_callback(false);
							break;
						default:
							_callback(false);
							break;
						}
					}
				});
			});
		}

		public override void End() 
		{
			base.End();
			pageJewellPurchaseBattle.jewellPurchaseList.SetActiveScrollBar(false);
		}

		
		public override bool isOnTransitMode(TransitMode transitMode) 
		{
			return (transitMode == TransitMode.Purchase_JewellPurchaseBattle) ||
				(TransitMode.Purchase_JewellPaymentBonus == transitMode);
		}
		
		public void Open()
		{
			mpb.TransitPage(TransitMode.Purchase_JewellPurchaseBattle);
		}
		
		protected override void OnChange(bool isOn)
		{
			this.isOn = isOn;
			
			prevTween = false;
			
			if (tweens != null)
			{
				foreach (Tween tween in tweens)
					tween.isOn = this.isOn;
			}
		}
	}
	PageJewellPurchaseBattle pageJewellPurchaseBattle;
	
	/// <summary>
	/// Parental agreement page, reached when getPlayerAge is under 20; it only toggles the collider
	/// and tweens, while OnClickParentAgreement and OnClickParentAgreementNG handle the choice.
	/// </summary>
	[Serializable]
	public class PageParentAgreePaymentConfirm : PageBase 
	{
		public PageParentAgreePaymentConfirm(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
			
		}

		public override void Start() 
		{
			base.Start();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
		}
		public override void End() 
		{
			base.End();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update() 
		{
			base.Update();
		}
		
		public override bool isOnTransitMode(TransitMode transitMode) 
		{
			return TransitMode.Purchase_ParentAgreePaymentConfirm == transitMode;
		}
		
		public void Open()
		{
			mpb.TransitPage(TransitMode.Purchase_ParentAgreePaymentConfirm);
		}
		protected override void OnChange(bool isOn)
		{
			this.isOn = isOn;
			
			prevTween = false;
			
			if (tweens != null)
			{
				foreach (Tween tween in tweens)
					tween.isOn = this.isOn;
			}
		}
	}

	/// <summary>
	/// Root transforms assigned in the inspector; Start hands each one to its page's constructor.
	/// </summary>
	public Transform rootPageParentAgreePaymentConfirm;
	PageParentAgreePaymentConfirm pageParentAgreePaymentConfirm;
	
	public Transform rootPageJewellPurchase;
	public Transform rootPageJewellPurchaseBattle;

	public Transform rootPageAgeConfirm;
	public Transform rootPageAgeReconfirm;
	public Transform rootPageAgeError;
	public Transform rootPageAgeRegistryComplete;

	public Transform rootPageJewellPaymentBonus;
	
	/// <summary>
	/// Polls once per frame until SceneManager.isInitialize is set, then registers all eight pages,
	/// transits to Purchase_None (a mode none of these pages matches) and sets isReady.
	/// </summary>
	IEnumerator Start()
	{
		while (!SceneManager.isInitialize)
			yield return null;
		
		pages.AddPage(pageParentAgreePaymentConfirm = new PageParentAgreePaymentConfirm(this, rootPageParentAgreePaymentConfirm));
		pages.AddPage(pageJewellPurchase = new PageJewellPurchase(this, rootPageJewellPurchase));
		pages.AddPage(pageJewellPurchaseBattle = new PageJewellPurchaseBattle(this, rootPageJewellPurchaseBattle));
		pages.AddPage(pageAgeConfirm = new PageAgeConfirm(this, rootPageAgeConfirm));
		pages.AddPage(pageAgeReconfirm = new PageAgeReconfirm(this, rootPageAgeReconfirm));
		pages.AddPage(pageAgeError = new PageAgeError(this, rootPageAgeError));
		pages.AddPage(pageAgeRegistryComplete = new PageAgeRegistryComplete(this, rootPageAgeRegistryComplete));
		pages.AddPage(pageJewellPaymentBonus = new PageJewellPaymentBonus(this, rootPageJewellPaymentBonus));
		
		TransitPage(TransitMode.Purchase_None);
		
		isReady = true;
	}
	
	/// <summary>
	/// Purchase_None matches none of this manager's pages, so every page here switches off.
	/// </summary>
	public void ClosePurchase() {
		TransitPage(TransitMode.Purchase_None);
	}
	
	/// <summary>
	/// birthdayBase is only read, in OnClickAgeConfirm, where its empty value causes the year and
	/// month templates to be built.
	/// </summary>
	private string birthdayBase = string.Empty;
	private string birthdayBase_Year = string.Empty;
	private string birthdayBase_Month = string.Empty;

	/// <summary>
	/// Scratch transit targets; each handler assigns the one it uses right before calling
	/// sm.TransitTo.
	/// </summary>
	TransitMode toNext;
	TransitMode toError;

	public override void Awake()
	{
		base.Awake();
	}
	
	protected override void Update()
	{
		base.Update();
	}
	
	/// <summary>
	/// Compares the current scene name with the string form of SceneList.SceneBattle to pick battle
	/// or shop modes, and the handlers below repeat this test; here the choice is between
	/// Battle_ContinueConfirm and Shop_MenuTop.
	/// </summary>
	public void OnClickCancelOKButton() {
		
		if(sm.nowScene.scene == EnumExtensions.ToStringFromEnum(SceneList.SceneBattle)){
			toNext = TransitMode.Battle_ContinueConfirm;
		}else{
			toNext = TransitMode.Shop_MenuTop;
		}
	
		sm.TransitTo(toNext);
	}
	
	/// <summary>
	/// Back goes to the purchase list mode of the current scene rather than to the shop top.
	/// </summary>
	public override void OnClickBackButton() {
		if(sm.nowScene.scene == EnumExtensions.ToStringFromEnum(SceneList.SceneBattle)){
			toNext = TransitMode.Battle_Shop_JewellPurchase;
		}else{
			toNext = TransitMode.Shop_JewellPurchase;
		}
		
		sm.TransitTo(toNext);
	}
	
	public void OnClickStaminaRecovery() {
		
	}
	
	public void OnClickPvpPointRecovery() {
		
	}

	public void OnClickUnitListExtension() {
		
	}
	
	public void OnClickMoveToShop() {
		
	}
	
	/// <summary>
	/// Ignored while the agreement page is open. Japan ROM builds show the agreement through
	/// AgreementOpen and close it from its callback, while other builds hand ed.agreementURL to
	/// Application.OpenURL.
	/// </summary>
	public void OnClickUserPolicy(){

		if (SingleObject<CommonManager>.instance.pageManager.pageAgreement.isOn) return;

		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		if(SystemConfig.isJapanRom)
		{
			cm.AgreementOpen(ed.GetAgreementData(), () => {
				cm.AgreementClose();
			});
		}
		else
		{
			Application.OpenURL (ed.agreementURL);
		}
	}
	
	/// <summary>
	/// Opens a confirm with language entry system_589, whose callback only closes the dialog.
	/// </summary>
	public void OnClickAgreementButton(){

		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		cm.AgreementConfirmOpen(ed.GetLanguageData("system_589"), delegate() {
			cm.CloseDialog();
		});
	}

	//購入確認
	public void OnClickParentAgreement(){
		
		// The parent agreed, so the flow continues to the purchase list of the current scene.
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		if(sm.nowScene.scene == EnumExtensions.ToStringFromEnum(SceneList.SceneBattle)){
			toNext = TransitMode.Battle_Shop_JewellPurchase;
		}else{
			toNext = TransitMode.Shop_JewellPurchase;
		}
		sm.TransitTo(toNext);	
	
	}
	//購入確認ＮＧ
	public void OnClickParentAgreementNG(){
		
		// The parent declined, so the dialog closes and the flow leaves for battle continue or the
		// shop top.
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		cm.CloseDialog();
		
		if(sm.nowScene.scene == EnumExtensions.ToStringFromEnum(SceneList.SceneBattle)){
			toNext = TransitMode.Battle_ContinueConfirm;
		}else{
			toNext = TransitMode.Shop_MenuTop;
		}
		sm.TransitTo(toNext);
	}

	/// <summary>
	/// Checks the typed birthday with ed.checkBirthday: a pass fills the reconfirm labels and moves
	/// to reconfirm, a fail moves to the age error page, in each case in the current scene's
	/// variant.
	/// </summary>
	public void OnClickAgeConfirm() {
		if (SingleObject<CommonManager>.instance.pageManager.pageAgreement.isOn) return;
		
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		
		if(sm.nowScene.scene == EnumExtensions.ToStringFromEnum(SceneList.SceneBattle)){
			toNext = TransitMode.Battle_Shop_AgeReconfirm;
			toError = TransitMode.Battle_Shop_AgeError;
		}else{
			toNext = TransitMode.Shop_AgeReconfirm;
			toError = TransitMode.Shop_AgeError;
		}
		
		// The substrings below read from fixed offsets 0, 4 and 6, so text shorter than eight
		// characters makes Substring throw.
		string retInput = dataPageAgeConfirm.inputBirthday.text;
		if (ed.checkBirthday(retInput))
		{
			if (birthdayBase == string.Empty)
			{
				birthdayBase_Year = "{0}" + ed.GetLanguageData("comnon_name_470");
				birthdayBase_Month = "{0}" + ed.GetLanguageData("comnon_name_471");
			}
			//Year_...
			string retYear = string.Format(birthdayBase_Year ,retInput.Substring(0,4),retInput.Substring(4,2),retInput.Substring(6,2));
			// The templates use only {0}, so the extra format arguments are ignored; for example,
			// input 19900415 gives 1990 plus the year suffix here and 04 plus the month suffix
			// below.
			dataPageAgeReconfirm.labelBirthday_Year.text = retYear;
			
			//Month_...
			string retMonth = string.Format(birthdayBase_Month ,retInput.Substring(4,2),retInput.Substring(4,2),retInput.Substring(6,2));
			dataPageAgeReconfirm.labelBirthday_Month.text = retMonth;
			
			sm.TransitTo(toNext);
		}
		else
		{
			//エラーじゃー
			sm.TransitTo(toError);
		}
	}
	
	/// <summary>
	/// Saves the birthday and moves to registry complete. The date is parsed again from the confirm
	/// page's input as four digits of year, two of month and two of day, so 19900415 becomes
	/// 1990-04-15.
	/// </summary>
	public void OnClickAgeReconfirm() {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		
		if(sm.nowScene.scene == EnumExtensions.ToStringFromEnum(SceneList.SceneBattle)){
			toNext = TransitMode.Battle_Shop_AgeRegistryComplete;
			toError = TransitMode.Battle_Shop_AgeConfirm;
		}else{
			toNext = TransitMode.Shop_AgeRegistryComplete;
			toError = TransitMode.Shop_AgeConfirm;
		}
			
		string retInput = dataPageAgeConfirm.inputBirthday.text;
			
		int year = 2000, month = 1, day = 1;
		if (!int.TryParse(retInput.Substring(0, 4), out year)) { }
		if (!int.TryParse(retInput.Substring(4, 2), out month)) { }
		if (!int.TryParse(retInput.Substring(6, 2), out day)) { }
		// The DateTime constructor throws if the parsed parts do not form a real date, such as a
		// month of 13.
		ed.SaveAgeConfirm(new System.DateTime(year, month, day));
		sm.TransitTo(toNext);	
	}
	
	/// <summary>
	/// Ignored while the agreement page is open; otherwise plays the cancel sound, closes any
	/// dialog and returns to battle continue or the shop top.
	/// </summary>
	public void OnClickToShopTop(){
		if (SingleObject<CommonManager>.instance.pageManager.pageAgreement.isOn) return;

		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
		if(sm.nowScene.scene == EnumExtensions.ToStringFromEnum(SceneList.SceneBattle)){
			toNext = TransitMode.Battle_ContinueConfirm;
		}else{
			toNext = TransitMode.Shop_MenuTop;
		}
		cm.CloseDialog();
		sm.TransitTo(toNext);
	}
	
	/// <summary>
	/// Back from reconfirm returns to the age confirm page of the current scene.
	/// </summary>
	public void OnClickRecounfirmBack(){
		if(sm.nowScene.scene == EnumExtensions.ToStringFromEnum(SceneList.SceneBattle)){
			toNext = TransitMode.Battle_Shop_AgeConfirm;
		}else{
			toNext = TransitMode.Shop_AgeConfirm;
		}
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
		sm.TransitTo(toNext);
	}
	
	/// <summary>
	/// Age gate after registration: a getPlayerAge under 20 goes to the parental agreement page and
	/// anything else to the purchase list; for example, 19 goes to ParentAgreePaymentConfirm and 20
	/// to JewellPurchase.
	/// </summary>
	public void OnClickAgeCompleteComfirm(){
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		if(sm.nowScene.scene == EnumExtensions.ToStringFromEnum(SceneList.SceneBattle)){
			toNext = TransitMode.Battle_Shop_JewellPurchase;
			toError = TransitMode.Battle_Shop_ParentAgreePaymentConfirm;
		}else{
			toNext = TransitMode.Shop_JewellPurchase;
			toError = TransitMode.Shop_ParentAgreePaymentConfirm;
		}
		if(ed.getPlayerAge < 20){
			sm.TransitTo(toError);
		}else{
			sm.TransitTo(toNext);
		}
	}
	
	/// <summary>
	/// From the age error page the player returns to age confirm to enter the birthday again.
	/// </summary>
	public void OnClickAgeErrorComfirm(){
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		if(sm.nowScene.scene == EnumExtensions.ToStringFromEnum(SceneList.SceneBattle)){
			toNext = TransitMode.Battle_Shop_AgeConfirm;
		}else{
			toNext = TransitMode.Shop_AgeConfirm;
		}
		sm.TransitTo(toNext);
	}

	/// <summary>
	/// Only plays the select sound; no transition happens here.
	/// </summary>
	public void OnClickPaymentBounsOk() {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
	}
	
	/// <summary>
	/// These openers forward to the page's Open, which passes that page's mode to mpb.TransitPage;
	/// they need Start to have created the pages.
	/// </summary>
	public void OpenAgeConfirm() {
		pageAgeConfirm.Open();
	}

	public void OpenAgeReconfirm() {
		pageAgeReconfirm.Open();
	}
	public void OpenParentAgreePaymentConfirm() {
		pageParentAgreePaymentConfirm.Open();
	}
	
	
	public void OpenAgeRegistryComplete() {
		pageAgeRegistryComplete.Open();
	}
	
	public void OpenAgeError() {
		pageAgeError.Open();
	}

	/// <summary>
	/// The shop and battle purchase lists are separate pages with separate modes, so callers pick
	/// the opener for their context.
	/// </summary>
	public void OpenJewelPurchase()
	{
		pageJewellPurchase.Open();
	}

	public void OpenJewelPurchaseBattle()
	{
		pageJewellPurchaseBattle.Open();
	}
}
