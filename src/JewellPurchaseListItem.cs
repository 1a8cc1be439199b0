/*
 * Fills and drives one product row of the jewel shop. SetData looks up master data for the store
 * product, writes name, price and amount, creates icons once, decides whether the player may buy,
 * applies bonus, present and sale displays, moves everything to layer 20 and greys the row when
 * buying is blocked. It also records which campaign flags were open; both click handlers call
 * IsUpdateCampaignData first, which compares those flags with current ones from ed.nm and shows a
 * confirm dialog on any change.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class JewellPurchaseListItem : LanguageUtil
{
	InfiniteScrollJewellPurchaseListItem.Jewel jewel;
	public Transform contents = null;
	public UISprite bg = null;
	[HideInInspector] public int menuId;
	public UILabel name		= null;
	public UILabel price	= null;
	public UILabel amountLabel = null;
	
	public GameObject campaign = null;
	public GameObject saleCmpaign = null;
	public GameObject detailObject = null;
	public GameObject presentItemPrefab = null;
	public GameObject unitIconBasePrefab = null;
	public GameObject unitIconTexturePrefab = null;
	public CommonButtonSetting buttonSetting = null;
	public BoxCollider detailButtonCollider = null;
	
	public Transform jewelSpriteParent = null;
	public Transform presentUnitIconParent = null;
	public Transform presentItemIconParent = null;
	
	public UILabel bonusCountLabel = null;
	public GameObject bonusCountObject = null;
	public UITexture bonusDetailButton = null;
	public UISprite bonusDetailLabelBg = null;
	public UILabel bonusDetailLabel = null;
	public UISprite bonusIconBg = null;
	public UILabel purcahseLimitLabel = null;
	
	public UILabel saleLabel = null;

	/// <summary>
	/// Created lazily and kept for the object's life, so repeated SetData calls reuse the same
	/// icons.
	/// </summary>
	private PresentIconBase presentIconBase = null;
	private PresentIconBase bonusItemIconBase = null;
	private UnitIconBase bonusUnitIconBase = null;

	// プレゼント情報が変わっているか？
	public bool isCampaign { get; private set; }
	/// <summary>
	/// Together with isCampaign, these flags are a snapshot taken in SetData; IsUpdateCampaignData
	/// compares them with fresh values to detect a campaign that changed while the row was shown.
	/// </summary>
	public bool isSaleCampaign { get; private set; }
	public bool isChildSaleCampaign { get; private set; }

	//アイコンプレハブを生成
	private void CreateProductIcon()
	{
		if( presentIconBase == null ){
			presentIconBase = ResourceManager.CreateObject<PresentIconBase>(presentItemPrefab, jewelSpriteParent);
		}
	}

	//プレハブを生成
	private void CreateProductBonusIcon()
	{
		//ボーナスのユニットアイコン
		if( bonusUnitIconBase == null ){
			bonusUnitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, presentUnitIconParent);
			bonusUnitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, bonusUnitIconBase.transform);
		}

		//ボーナスアイテムのアイコン
		if( bonusItemIconBase == null ){
			bonusItemIconBase = ResourceManager.CreateObject<PresentIconBase>(presentItemPrefab, presentItemIconParent);
		}
	}

	/// <summary>
	/// 制限有のマスクを表示する
	/// </summary>
	/// <param name="_enabled"></param>
	private void SetPurchaseLimitMask(bool _enabled)
	{
		// Passing true tints every sprite under contents and each listed label grey, calls
		// SetActive(false) on the product and bonus item icons, greys the button and shows the
		// limit label; false restores the white tint and lighter background and passes the reverse
		// states. The three icon fields must already exist.
		var sprites = contents.GetComponentsInChildren<UISprite>();
		var color = _enabled == false ?  new Color(1f, 1f, 1f) : new Color(0.3137255f, 0.3137255f, 0.3137255f);
		foreach(var sprite in sprites ){
			sprite.color = color;
		}

		bg.color = _enabled == false ? new Color( 0.9098039f, 0.8627451f, 0.7647059f ) : new Color( 0.3137255f, 0.3137255f, 0.3137255f );
		name.color = color;
		price.color = color;
		amountLabel.color = color;
		bonusCountLabel.color = color;
		bonusDetailLabel.color = color;
		bonusDetailButton.color = color;
		bonusDetailLabelBg.color = color;
		saleLabel.color = color;

		presentIconBase.SetActive( _enabled == false );
		bonusItemIconBase.SetActive( _enabled == false );
		bonusUnitIconBase.SetDisableColor( _enabled );
		buttonSetting.ChangeGrayOutMode( _enabled );

		purcahseLimitLabel.enabled = _enabled;
	}

	private void SetLayer(){
		// Runs after the icons are created so that every descendant, including those new objects,
		// ends on layer 20.
		foreach(Transform t in gameObject.GetComponentsInChildren<Transform>()){
			t.gameObject.layer = 20;
		}
	}

	/// <summary>
	/// 【ボーナス】情報を更新.
	/// </summary>
	private bool SetProductBonusCount(ushort _productId)
	{
		//ボーナスカウント情報取得とボーナス用のUI
		List<NetworkManager.PurchaseBonusCount> list = ed.nm.GetPurchaseBonusCountList( _productId );
		bool isActive = list.Count > 0 && _productId > 0;
		bonusCountObject.SetActive( isActive && list[0].bonusCount > 0 );
		
		if( list.Count > 0 ){
			int bonusCount = list[0].bonusCount;
			bonusCountLabel.text = string.Format( ed.GetLanguageData("common_name_538"), bonusCount );
			bonusDetailLabel.text = list[0].bonusDetail;
		}

		// True only when a bonus entry exists, productId is above 0 and the first entry's
		// bonusCount is nonzero; the labels above are set even when productId is 0.
		return isActive && list[0].bonusCount != 0;
	}
	
	/// <summary>
	/// 【セール】情報を更新.
	/// </summary>
	private bool SetProductSaleCount(ushort _productId)
	{
		//セールカウント情報取得とセール用のUI
		int count = ed.nm.GetProductSALECount( _productId );
		bool isActive = count > 0;
		// Reuses the bonus count widgets for the sale count and hides the bonus detail text,
		// overriding what SetProductBonusCount showed.
		bonusCountObject.SetActive( isActive );
		bonusCountLabel.text = string.Format( ed.GetLanguageData("common_name_538"), count );
		bonusDetailLabel.enabled = false;;
		bonusDetailLabelBg.enabled = false;;
		
		return isActive;
	}

	/// <summary>
	/// 【プレゼント】情報を更新.
	/// </summary>
	private bool GetPresentIconBase(ushort _productId, List<Net.BoxData> _presentList)
	{
		// The first non-null entry with a nonzero pflag decides the icon: type 1 shows a unit icon
		// and hides the item icon, any other type the reverse. If none qualifies, both are hidden
		// and false is returned.
		foreach(Net.BoxData data in _presentList){
			if( data == null ) continue;
			if( data.pflag == 0 ) continue;
			if( data.type == 1 ){
				bonusItemIconBase.SetEnable(false);
				bonusUnitIconBase.SetPurchasePresentUnit(data);
			}else{
				bonusUnitIconBase.DisableIcon();
				bonusItemIconBase.EditItemData((IPresentItemData)data);
			}
			return true;
		}
		
		bonusUnitIconBase.DisableIcon();
		bonusItemIconBase.SetEnable(false);
		return false;
	}

	public void SetData(InfiniteScrollJewellPurchaseListItem.Jewel _jewel)
	{
		// Only UnityException is caught and dropped; such an exception stops the remaining steps
		// and leaves the row partly updated.
		try{
			jewel = _jewel;
			uint				priceAmount	= 0;
			uint				sortNo		= 1;
			ushort				productId	= 0;
			ushort				parentProductId	= 0;
			string				productName	= string.Empty;
			ushort				amount		= 0;
			ushort				iconId		= 0;
			Net.ProductData		data		= null;
			Net.ProductData		parentData		= null;
			IAPProduct			parentProduct	= null;
			
			// Without a store product or matching master data the defaults stand: empty name,
			// amount 0, productId 0 and price 0, and the campaign flags keep their previous
			// values.
			if( jewel != null && jewel.product != null ) {
				data = ed.nm.GetMasterProductItemData( jewel.product.productId );
				if( data != null ){
					productId		= data.product_id;
					parentProductId = data.sale_parent_product_id;
					// Store prices are in micro units, so 2000000 becomes 2 for the age limit
					// check.
					priceAmount		= (uint)(jewel.product.priceAmountMicros/ 1000000);
					productName		= data.name;
					sortNo			= data.sort_no;
					amount			= data.num;
					iconId			= data.icon_id;
					parentData		= ed.nm.GetMasterProductData( parentProductId );
					if( parentData != null ){
						parentProduct	= ed.nm.GetStoreProductData( parentData.platform_product_id );
					}

					isCampaign      = ed.nm.IsOpenBonusParentProductData(productId);
					isSaleCampaign      = ed.nm.IsOpenSaleProductData(productId);
					isChildSaleCampaign      = ed.nm.IsOpenSaleChildProductData(productId);
				}
			}
			
			name.text	= productName;
			price.text	= ed.getPurchaseItemPriceCurrencyCode( jewel.product );
			
			// Icons must exist before the bonus, present and mask steps below, which use these
			// fields directly.
			CreateProductIcon();
			CreateProductBonusIcon();

			amountLabel.text = ed.getPurchaseItemAmountText( amount );
			
			//年齢に応じた制限を取得する
			bool isLimit = ed.nm.IsProductLimit( priceAmount, (ushort)ed.getPlayerAge );

			//制限解除が0か1で切り替え
			if( ed.userInfo.product_limit_lift_flag != 0 )
			{
				// A nonzero lift flag makes isLimit true regardless of price and age.
				isLimit = true;
			}
			
			// isLimit true keeps the row purchasable: the detail collider is enabled and
			// SetPurchaseLimitMask below receives false.
			detailButtonCollider.enabled = isLimit;
			
			ed.presentIconType = ExternalData.PresentIconType.Black_Frame;
			presentIconBase.EditJewelPurchaseItem( iconId );
			
			//ボーナスアイコン情報と中のリストを取得
			List<Net.BoxData> presentList = ed.nm.GetPurchaseBonusList(productId);
			
			//ボーナス情報が存在しなければfalse
			bool isDetail = presentList != null && presentList.Count > 0;
			
			//ボーナス情報があれば詳細ボタンを表示
			detailObject.SetActive(isDetail);
			
			if( campaign ) {
				campaign.SetActive(SetProductBonusCount(productId));
				
				//ユニットアイテムボーナスの置換処理
				bonusIconBg.enabled = GetPresentIconBase( productId, presentList);
			}else{
				bonusUnitIconBase.DisableIcon();
				bonusItemIconBase.SetEnable(false);
			}
			
			// The sale display needs the parent product's store data for the original price; it
			// replaces the price text with colour-tagged original and sale prices and switches the
			// campaign object to the sale count.
			if(ed.nm.IsOpenSaleProductData(productId) == true && parentProduct != null){
				saleCmpaign.SetActive( true );
				price.text = string.Format("[808080]{0}[FFFFFF] → [FCFF00]{1}[FFFFFF]",
				                           ed.getPurchaseItemPriceCurrencyCode( parentProduct ),
				                           ed.getPurchaseItemPriceCurrencyCode( jewel.product ));
				campaign.SetActive(SetProductSaleCount(productId));
			}else{
				saleCmpaign.SetActive( false );
			}

			//表示レイヤー
			SetLayer();

			//制限状態の切り替え
			SetPurchaseLimitMask(!isLimit);
		}catch( UnityException ex  ){
		}
	}

	//購入画面へボタンが押された際の処理
	public void OnClickSelectPurchase()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		
		// The button is greyed before the campaign check, so it stays grey when the confirm dialog
		// is shown instead.
		buttonSetting.ChangeGrayOutMode(true);
		if( IsUpdateCampaignData() ){
			return;
		}
		//接続中のみ表示（暫定）
		cm.ConnectOpen();
		um.OnClickSelectPurchase( jewel.product.productId );
	}
	//ボーナス表示ボタン
	public void OnClickSelectPurchaseDetail()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		
		if( IsUpdateCampaignData() ){
			return;
		}
		
		Net.ProductData	productData = ed.nm.GetMasterProductItemData( jewel.product.productId );
		if( productData != null ){
			List<Net.BoxData> list			= ed.nm.GetPurchaseBonusList(productData.product_id);
			cm.OpenPaymentDialog(ExternalData.PaymentItemType.Purchase_Bonus ,
			                     ed.GetLanguageData("system_630"),
			                     list,
			                     ()=>{cm.CloseDialog();}
			                     );
			// The label is found by its full path below CommonManager(Clone) right after
			// OpenPaymentDialog, so this needs that call to have built the dialog synchronously
			// under exactly this hierarchy.
			GameObject obj = GameObject.Find("CommonManager(Clone)").gameObject;
			obj = obj.transform.Find("UniversalResolutionLayer/SystemDialogLayer/Anchor/Event/PagePaymentItem/CommonDialog(Clone)/CommonButton(Clone)/BaseBg/Label").gameObject;
			UILabel label = obj.GetComponent<UILabel>();
			label.text = SingleObject<ExternalData>.instance.GetLanguageData("common_name_257");
		}
	}

	private bool IsUpdateCampaignData(){
		// 現在表示している情報と、現在鯖が持っているキャンペーン情報と不一致
		if( jewel != null && jewel.productMasterData != null ){
			Net.ProductData data = jewel.productMasterData;

			bool isUpdateTerm = false;
			bool nextCampaign		= ed.nm.IsOpenBonusParentProductData(data.product_id);
			bool nextSaleCampaign	= ed.nm.IsOpenSaleProductData(data.product_id);
			bool nextChildSaleCampaign	= ed.nm.IsOpenSaleChildProductData(data.product_id);

			if( isCampaign != nextCampaign ) isUpdateTerm = true;
			if( isSaleCampaign != nextSaleCampaign ) isUpdateTerm = true;
			if( isChildSaleCampaign != nextChildSaleCampaign ) isUpdateTerm = true;

			if( isUpdateTerm ){

				cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.ShopCampaignUpdate, (closeDialogOK) => {closeDialogOK();sm.BackAction();});
				return true;
			}
		}

		return false;
	}
}
