/*
 * Runs the purchase confirmation page for all four confirm targets. On start it routes the back
 * key to cancel, creates the dialog window and product row on first use, and fills them from the
 * product in the current contents list whose shop id equals selectShopItemId. The dialog's OK and
 * cancel call the manager's OnClickBuyConfirmOk and OnClickBuyConfirmCancel.
 */
using System;
using UnityEngine;

public partial class NekobaaPageManager
{
	private class PageNekobaaBuyConfirm : PageBase
	{
		public PageNekobaaBuyConfirm(ManagerPageBase mpb, Transform root) 
			: base(mpb, root)
		{
		}

		DataPageNekobaaBuyConfirm dataNekobaaBuyConfirm
		{
			get { return nbpm.dataPageNekobaaBuyConfirm; }
		}

		public override void Start()
		{
			base.Start();
			
			// The handler clears itself before cancelling, so a second back press does not cancel
			// again.
			Action onInputAndroidBackAction = () =>
			{
				SingleObject<SceneManager>.instance.ClearBackKeyCallback();

				// 戻るボタンをおした時の処理を流している.
				nbpm.OnClickBuyConfirmCancel();
			};
			SingleObject<SceneManager>.instance.SetBackKeyCallback(onInputAndroidBackAction);

			// The window and row are built once and reused on later visits.
			if(dataNekobaaBuyConfirm.window == null) {
				dataNekobaaBuyConfirm.CreateWindow(nbpm.rootPageNekobaaBuyConfirm,
				                           nbpm.OnClickBuyConfirmOk, 
				                           nbpm.OnClickBuyConfirmCancel, 
				                           null);
				dataNekobaaBuyConfirm.InitListItem();
			}

			// If no product matches, the dialog keeps its previous contents.
			foreach(var product in nbpm.dataNowNekobaaContents.pageContents.scrollList.products) {
				if(product.shopId == nbpm.selectShopItemId) {
					dataNekobaaBuyConfirm.SetState(product);
					dataNekobaaBuyConfirm.UpdateUI();
					break;
				}
			}

			// (fix)購入確認画面に閉じるボタンがないので、元の画面の入力が効かないのでOnにする。
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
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
			return transitMode == TransitMode.Shop_NekobaaBuyConfirm ||
				transitMode == TransitMode.Shop_TrialCoinBuyConfirm ||
				transitMode == TransitMode.Shop_LeagueCoinBuyConfirm ||
				TransitMode.Shop_LimitedCoinConfirm == transitMode;
		}

		/// <summary>
		/// Always targets the gem shop's confirm page, whatever shop is active.
		/// </summary>
		public void Open()
		{
			mpb.sm.TransitTo(TransitMode.Shop_NekobaaBuyConfirm);
		}
	}
}
