/*
 * Sets up one shop menu entry. SetData fills the name and icon from shop menu data, and for the
 * two coin-shop menus it checks whether any products exist and dims the entry when none do. It
 * then attaches a campaign item and badge by menu type and returns whether the entry is open.
 * Update rotates campaignEvents every two seconds, showing one at a time. The limited-coin menu
 * also gets sub icons, one per limited coin, with the latest end time first.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopMenuListItem : LanguageUtil
{
	private enum CampainKind : int {campaign, sale, gemShopSale}
	
	[HideInInspector]
	public List<GameObject> campaignEvents = new List<GameObject>();

	[HideInInspector]
	public int menuId;
	public UILabel name;
	public UISprite icon;
	public UISprite saleIcon;

	public GameObject		gemShopObject;
	public UISprite			gemValueIcon;
	public UILabel			gemShopLabel;

	public UITexture disabledTexture;

	private List<UISprite> iconSprites = new List<UISprite>();

	public List<GameObject> badge;

	public GameObject campaignParent;
	
	public CommonMenuListSubIcon commonMenuListSubIcon;

	private CampaignItemController campaignController;

	[HideInInspector]
	public bool gemShopItemEnabled = false;

	//sec
	public const float duration = 2f;
	
	//ボタン表示判定
	[HideInInspector]
	public bool init = false;
	//sec
	[HideInInspector]
	public float wait = 0f;
	[HideInInspector]
	public int animIndex = 0;
	
	void Update()
	{
		// After each switch wait is reset to 0 rather than reduced, so time beyond the two seconds
		// is dropped.
		wait += Time.deltaTime;
		if( wait > duration ){
			ModeChange();
			wait = 0f;
		}
	}

	public void OnDestroy() {
		foreach( UISprite spr in iconSprites ) {
			NGUITools.Destroy( spr );
		}
		iconSprites.Clear();
	}
	
	public void ModeChange()
	{
		if( campaignEvents.Count < 1 ) { return; }

		for( int i = 0; i < campaignEvents.Count; i++){

			// Example: with 3 events and animIndex 4, only event 1 is active.
			if( animIndex % campaignEvents.Count == i){
				campaignEvents[ i ].SetActive( true );
			}else{
				campaignEvents[ i ].SetActive( false );

			}

		}	
		animIndex++;
	}
	
	UISprite CreateCoinSprite( GameConfig.PresentItemType itemType, UIGrid iconGrid, UIAtlas iconAtlas, int iconDepth ) {
		UISprite sprite = NGUITools.AddWidget<UISprite>( iconGrid.gameObject );
		sprite.atlas = iconAtlas;
		sprite.spriteName = GameConfig.GetPointItemIconName( itemType );
		sprite.depth = iconDepth;
		// The sprite is one unit smaller than the grid cell, so a 40-wide cell gives width 39.
		sprite.width = ( int ) iconGrid.cellWidth - 1;
		sprite.height = ( int ) iconGrid.cellHeight - 1;
		return sprite;
	}
	
	/// <summary>
	/// Only badge 0 is used. SetData passes 0 for the regular shop and 999 for the limited shop,
	/// and a disabled shop always hides the badge.
	/// </summary>
	void SetNekobaaBadge(uint shopType){
		if( !gemShopItemEnabled) {
			badge[ 0 ].SetActive( false );
			return;
		}

		bool isNew;
		isNew = ed.nm.IsNewProductsExistAtNekobaaShop(shopType);

		badge[ 0 ].SetActive( isNew  );
	}

	void DisableBadge() {
		foreach( GameObject go in badge ) {
			go.SetActive( false );
		}
	}


	public bool SetData( InfiniteScrollShopMenuListItem.Menu _menu ){

		menuId = (int)_menu.itemData.menuId;

		name.text = ed.GetLanguageData( ed.playerParamInfo.GetShopMenuData( menuId ).langId);
		icon.spriteName = ed.playerParamInfo.GetShopMenuData( menuId ).getIconName;

		bool isSetData = false;
		switch(menuId) {
			case (int)UIManager.ShopMenuType.NekobaaShop: {
					// The first element of the count array decides whether the shop has products.
					gemShopItemEnabled = ed.nm.GetNekobaaProductCount()[ 0 ] > 0;

				isSetData = true;
				break;
			}
			case (int)UIManager.ShopMenuType.LimitedCoinShop: {
					gemShopItemEnabled = ed.nm.GetNekobaaProductLimitedCount()[ 0 ] > 0;
					SetMenuListSubIcon( GetNekoBaaLimitedSubIconSpriteNameList() );
					isSetData = true;

				break;
			}
		}

		bool isOpen = true;
		// Only the two coin-shop menus can end up closed. All widgets except disabledTexture are
		// dimmed to a quarter brightness, and the texture itself is shown.
		if( isSetData && !gemShopItemEnabled ) {
			UIWidget[] children = base.gameObject.GetComponentsInChildren<UIWidget>();
			for( int i = 0; i < children.Length; ++i ) {
				if( children[ i ] != disabledTexture ) {
					children[ i ].color = new Color( 0.25f, 0.25f, 0.25f );
				}
			}

			isOpen = false;
		}

		// The gem shop object is hidden for every menu.
		gemShopObject.SetActive( false );

		((Behaviour)disabledTexture).enabled = !isOpen;

		switch( (UIManager.ShopMenuType)menuId ) {

			case UIManager.ShopMenuType.JewelShop: 
			{
				this.cm.campaignUIManager.CreateCampainItem(
					ref this.campaignController,
					CampaignUIManager.CampaignType.Jewel, this.campaignParent.transform
				);
				DisableBadge();
				break;
			}

			case UIManager.ShopMenuType.NekobaaShop: {
				this.cm.campaignUIManager.CreateCampainItem(
					ref this.campaignController,
					CampaignUIManager.CampaignType.Nekobaa, this.campaignParent.transform
				);

				SetNekobaaBadge( 0 );
				break;
			}

			case UIManager.ShopMenuType.LimitedCoinShop: {
				this.cm.campaignUIManager.CreateCampainItem(
					ref this.campaignController,
					CampaignUIManager.CampaignType.LimitedNekobaa, this.campaignParent.transform
				);

				SetNekobaaBadge( 999 );

				break;
			}
			default : {
				
				DisableBadge();
				break;
			}
		}
		return isOpen;

	}

	public void SetMenuListSubIcon( List<string> subIconNameList ) {
		commonMenuListSubIcon.SetSubIcon( subIconNameList );
	}


	public List<string> GetNekoBaaLimitedSubIconSpriteNameList() {
		List<NekobaaPageManager.LimitedCoinData> limitedInfo = ed.nm.GetLimitedCoinDataList();

		// Sorts by end time, latest first, before the names are built.
		if( limitedInfo != null ) limitedInfo.Sort( ( NekobaaPageManager.LimitedCoinData a, NekobaaPageManager.LimitedCoinData b ) =>
		{
			return b.endTime.CompareTo( a.endTime );
		} );

		List<string> ret = new List<string>();

		if( limitedInfo == null ) {
			return ret;
		}

		for( int i = 0; i < limitedInfo.Count; ++i ) {
			string itemSpriteName = GameConfig.GetPresentItemIconName( GameConfig.PresentItemType.Gem_Limited, limitedInfo[ i ].id);
			// The "item_" prefix is stripped from each icon name before it is handed to the
			// sub-icon view.
			itemSpriteName = itemSpriteName.Replace( "item_", string.Empty );

			ret.Add( itemSpriteName );
		}

		return ret;
	}

}
