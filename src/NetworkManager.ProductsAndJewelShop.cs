/*
 * Decides which shop products and jewel-shop entries to show, using the start-up master data in
 * startUpData and the player's purchase records in ed.userInfo.playerData, and builds the headers
 * sent with every request. Product visibility runs through IsOpenProductItem, which chains the
 * date, bonus, own-sale, child-sale and sibling-chain checks; each of these scans
 * GetProductDataList and compares purchase counts with caps such as sale_get_count or get_count.
 * The jewel-shop methods run the same loop over m_jewel_shop or m_jewel_shop_limited, filter by
 * shop type or limited gem id and by open dates, and answer the sale, new, unseen, list and count
 * questions. The request helpers measure Content-Length from the encrypted body and store each
 * response check in prevResponseType, which IsFailed reads. Many loops here read startUpData and
 * player data without null checks, so both must be loaded before these methods are called.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System;
using System.Globalization;
using UnityEngine;
using Prime31;

public partial class NetworkManager : SingleObject<NetworkManager>
{
    /// <summary>
    /// Stores the caller's array reference as given; ClearBoxExpired later passes this same
    /// reference to ed.RemovePresent.
    /// </summary>
    private void SetBoxExpired(ulong[] box_expired)
    {
        box_expires = box_expired;
    }

    /// <summary>
    /// Returns the stored reference, which is null before any set and after ClearBoxExpired.
    /// </summary>
    public ulong[] GetBoxExpired()
    {
        return box_expires;
    }

    /// <summary>
    /// Removes the expired presents from the present list before dropping the reference. A later
    /// GetBoxExpired then returns null.
    /// </summary>
    public void ClearBoxExpired()
    {
        ed.RemovePresent(box_expires);
        box_expires = null;
    }

    /// <summary>
    /// Clears both revision-update flags together.
    /// </summary>
    public void ResetUpdateRevision()
    {
        is_update_main_revision = false;
        is_update_assetbundle_revision = false;
    }

    /// <summary>
    /// Read from ExternalData on every access rather than cached; GetCommonRequestHeader sends it
    /// as the X-Uuid header.
    /// </summary>
    public static string consumekey
    {
        get { return SingleObject<ExternalData>.instance.getConsumeKey; }
    }

	/// <summary>
	/// True while a bonus product is open and the player has not reached its get_count. It is false
	/// outside its date range, while a child sale product is open, or when there is no bonus data.
	/// For example, get_count 3 with 2 bought leaves 1, so it returns true.
	/// </summary>
	public bool IsOpenBonusParentProductData( ushort _product_id )
	{
		Net.ProductBonusMasterData productBonusData = GetProductBonusData( _product_id );
		if( productBonusData != null )
		{
			//開催期間外
			if(! ed.IsOpenDateTime( productBonusData.op_date, productBonusData.ed_date ) )
			{
				return false;
			}
			//子商品チェック
			if( IsOpenSaleChildProductData( _product_id ) )
			{
				// A bonus parent gives way while any open child product under this id still has
				// sale stock left.
				return false;
			}
			//既に上限いっっぱい買ってる
			if( null == ed.userInfo.playerData.u_product_bonus )
			{
				// With no bonus purchase table at all, nothing has been used yet, so the full
				// get_count is available.
				return true;
			}
			if( false == ed.userInfo.playerData.u_product_bonus.ContainsKey( productBonusData.product_bonus_id.ToString() ) )
			{
				return true;
			}
			int nGetCount = productBonusData.get_count;
			// Purchase records are keyed by product_bonus_id as a string, not by the product id
			// passed in.
			int nMyGetCount = (int)ed.userInfo.playerData.u_product_bonus[ productBonusData.product_bonus_id.ToString() ].get_count;
			// A get_count of 0 returns true only when there is no record; with a record, 0 minus
			// anything is never positive, so it falls to false.
			if( nGetCount - nMyGetCount > 0 )
			{
				return true;
			}
		}
		return false;
	}

	/**
	 *  現在の商品ジェム制限数取得
	 */
	public int GetProductSALECount( ushort _product_id )
	{
		// Reads the master product row, not the date-filtered sale list, so this count ignores
		// open dates.
		Net.ProductData productData = ed.nm.GetMasterProductData( _product_id );
		int nGetCount = productData.sale_get_count;
		// A cap of 0 or less gives 0 here, while IsProductSale treats the same 0 as no limit, so a
		// 0 from this method alone cannot tell "no cap" from "none left".
		if( nGetCount <= 0 ) {
			return 0;
		}
		if( false == ed.userInfo.playerData.u_product_sale.ContainsKey( _product_id.ToString() ) )
		{
			return nGetCount;
		}
		int nMyGetCount = ed.userInfo.playerData.u_product_sale[ _product_id.ToString() ].get_count;
		// For example, sale_get_count 5 with 2 bought returns 3. If the recorded count exceeds the
		// cap, the result is negative.
		return nGetCount - nMyGetCount;
	}

	/// <summary>
	/// Returns the first open product with this id. A product outside its dates is treated as
	/// absent, so IsOpenSaleProductData reports false for it.
	/// </summary>
	private Net.ProductData GetSaleProductData( ushort _product_id )
	{
		foreach( Net.ProductData pData in GetProductDataList() )
		{
			//開催期間外
			if (!ed.IsOpenDateTime(pData.op_date, pData.ed_date))
			{
				continue;
			}
			if( pData.product_id == _product_id )
			{
               return pData;
			}
		}
		return null;
	}

	/// <summary>
	/// Collects every open product that names this id as its sale parent, in list order. Unlike
	/// GetSaleChildProductDataList, id 0 is not special here.
	/// </summary>
	private List<Net.ProductData> GetSaleChildProductData( ushort _product_id )
	{
		List<Net.ProductData> productData = new List<Net.ProductData>();
		foreach( Net.ProductData pData in GetProductDataList() )
		{
			//開催期間外
			if (!ed.IsOpenDateTime(pData.op_date, pData.ed_date))
			{
				continue;
			}
			if( pData.sale_parent_product_id == _product_id )
			{
                productData.Add(pData);
			}
		}
		return productData;
	}

    private List<Net.ProductData> GetSaleChildProductDataList(ushort _sale_parent_product_id)
    {
        List<Net.ProductData> productData = new List<Net.ProductData>();
        // Id 0 means "no parent". It returns an empty list instead of matching every product
        // without a parent.
        if (_sale_parent_product_id < 1)
        {
            return productData;
        }
        List<Net.ProductData> allProductData = GetProductDataList();
        // FindAll keeps the order of GetProductDataList, and IsSaleParentProductTree relies on
        // that order to rank siblings.
        productData = allProductData.FindAll(data => TimeUtility.IsOpenDateTime(data.op_date,data.ed_date) && data.sale_parent_product_id == _sale_parent_product_id );

        return productData;
    }

	/// <summary>
	/// Ignores open dates, so a closed child still marks its parent.
	/// </summary>
	private bool IsSaleParentProduct( ushort _product_id )
	{
		foreach( Net.ProductData pData in GetProductDataList() )
		{
			if( pData.sale_parent_product_id == _product_id )
			{
                return true;
			}
		}
		return false;
	}

	/// <summary> 通常商品のセール対象かどうか判定 </summary>
	public bool IsOpenSaleProductData( ushort _product_id )
	{
		// A product that is missing or out of its dates gives null here and so false; otherwise
		// the answer comes only from its own sale cap.
		Net.ProductData productData = GetSaleProductData( _product_id );
        if (productData == null)
        {
            return false;
        }

        return IsProductSale(productData);
	}

	/// <summary> 子商品のセール対象かどうか判定 </summary>
	public bool IsOpenSaleChildProductData( ushort _product_id )
	{
		List<Net.ProductData> productData = GetSaleChildProductData( _product_id );
		// With no open child products there is nothing on sale under this id.
		if( null == productData || 1 > productData.Count )
		{
			return false;
		}

		// One open child with stock left is enough; the order of children does not matter here.
		foreach (Net.ProductData pData in productData)
		{
            if (IsProductSale(pData))
            {
				return true;
            }
		}
		return false;
	}

    /// <summary>
    /// Returns true while the player may still buy at the sale price. If there is no purchase
    /// record, or sale_get_count is 0, there is no cap. For example, a cap of 3 with 2 bought gives
    /// true, and with 3 bought gives false.
    /// </summary>
    private bool IsProductSale(Net.ProductData productData)
    {
        // Sale purchase records are keyed by product id as a string.
        System.Collections.Generic.Dictionary<string, Net.ProductSaleData> userProductData = ed.userInfo.playerData.u_product_sale;
        if (null == userProductData)
        {
            return true;
        }

        ushort nGetCount = productData.sale_get_count;
        // A count of 0 means unlimited here, not "none left".
        if (0 == nGetCount)
        {
            return true;
        }
        string strProductID = productData.product_id.ToString();
        // A product with no record counts as 0 bought, so with a cap of 1 an unbought product is
        // still on sale.
        ushort nBuyCount = userProductData.ContainsKey(strProductID) ? userProductData[strProductID].get_count : (ushort)0;
        if (nBuyCount < nGetCount)
        {
            return true;
        }
        return false;
    }

	/// <summary> セール子商品の親ツリーを辿ってOP可能なものを判定(true=OP可能) </summary>
	public bool IsSaleParentProductTree( ushort _sale_child_product_id )
	{
        // Finds the siblings: the open products that share this product's sale parent. Only the
        // first sibling, in list order, that still has sale stock may be shown. If no sibling has
        // stock, the product is allowed through.
        Net.ProductData saleProductData = GetSaleProductData(_sale_child_product_id);
        // A product whose parent id is 0 gets an empty list, the loop does not run, and the method
        // returns true.
        List<Net.ProductData> saleChildProductData = GetSaleChildProductDataList(saleProductData.sale_parent_product_id);
        // Example: siblings A (cap 1, bought 1), B (cap 2, bought 0) and C, in that order. A is
        // skipped as sold out, B is the first with stock, so only B returns true and A and C
        // return false.
        for (int i = 0; i < saleChildProductData.Count; i++)
        {
            // Null entries are skipped, so they never take a place in the chain.
            if (saleChildProductData[i] == null)
            {
                continue;
            }

            if (IsProductSale(saleChildProductData[i]))
            {
                // Siblings form a chain. A later one only opens once every earlier one has been
                // bought up to its cap.
                return _sale_child_product_id == saleChildProductData[i].product_id;
            }
        }

        return true;
	}

	/// <summary> 開店条件を全部クリアして商品がOPしていいかどうか </summary>
	public bool IsOpenProductItem( ushort _product_id )
	{
		// Every check must pass, and the first failure returns false. The order only decides which
		// check ends the call; each check is independent.
		if( !IsOpenDateProductData( _product_id ) )
		{
			return false;
		}
		if( !IsOpenBonusProductData( _product_id ) )
		{
			return false;
		}
		// This also hides a product whose own sale cap has been reached. A product with
		// sale_get_count 0 always passes this step.
		if( !IsOpenSaleProductData( _product_id ) )
		{
			return false;
		}
		// The result is negated: a parent is hidden while any of its open children still has sale
		// stock.
		if( IsOpenSaleChildProductData( _product_id ) )
		{
			return false;
		}
        // Last, among products that share a sale parent, only the first one with stock left
        // passes.
        if (!IsSaleParentProductTree(_product_id))
        {
			return false;
        }
		return true;
	}

    //年齢制限文言リスト
    public List<string> GetProductLimitText()
    {
        // Builds three parallel strings with one row per limit entry, holding the age label, the
        // amount and the times. The returned list always has exactly three items, which are empty
        // strings when there is no limit data.
        List<string> text_list = new List<string>();
        string age = string.Empty;
        string amount = string.Empty;
        string times = string.Empty;
        
        //年齢制限メッセージ作成
        if (startUpData != null && startUpData.m_product_limit != null)
        {
            //age ageend
            foreach (System.Collections.Generic.KeyValuePair<string, Net.ProductLimitData> ele in startUpData.m_product_limit)
            {
                ushort age_min = ele.Value.start_age;
                ushort age_max = ele.Value.end_age;
                uint limit_price = ele.Value.limit_price;
                // The lift flag only affects the open-ended rows below; bounded rows still show
                // their price limit when it is set.
                bool is_all_nothing = (SingleObject<ExternalData>.instance.userInfo.product_limit_lift_flag != 0) ? true : false;

                //範囲未満時
                if (age_min == 0)
                {
                    age += string.Format("{0}{1}:\n", age_max, ed.GetLanguageData("system_604"));
                    // The "#,0" format adds group separators and drops decimals, so 10000 prints
                    // as "10,000" with the current culture's separator.
                    amount += string.Format("{0:#,0}{1}\n", limit_price, ed.GetLanguageData("system_619"));
                    // The limit count shown is the enum member's numeric value.
                    times += string.Format("{0}{1}\n", (int)ProductLimitManager.DIR_PRODUCT_LIMIT_TIMES, ed.GetLanguageData("system_607"));
                    continue;
                }
                //範囲内
                else if (age_min != 0 && age_max != 0)
                {
                    age += string.Format("{0}{1}{2}{3}{4}:\n", age_min, ed.GetLanguageData("system_605"), ed.GetLanguageData("system_606"), age_max, ed.GetLanguageData("system_605"));
                    amount += string.Format("{0:#,0}{1}\n", limit_price, ed.GetLanguageData("system_619"));
                    times += string.Format("{0}{1}\n", (int)ProductLimitManager.DIR_PRODUCT_LIMIT_TIMES, ed.GetLanguageData("system_607"));
                    continue;
                }
                //範囲以上
                else if( (age_max == 0 && limit_price == 0) || is_all_nothing)
                {
                    age += string.Format("{0}{1}:", age_min, ed.GetLanguageData("system_608"));
                    amount += string.Format("{0}", ed.GetLanguageData("system_622"));
                    times += string.Format("{0}{1}", (int)ProductLimitManager.DIR_PRODUCT_LIMIT_TIMES, ed.GetLanguageData("system_607"));
                }
                else
                {
                    age += string.Format("{0}{1}:", age_min, ed.GetLanguageData("system_608"));
                    amount += string.Format("{0:#,0}{1}", limit_price, ed.GetLanguageData("system_619"));
                    times += string.Format("{0}{1}", (int)ProductLimitManager.DIR_PRODUCT_LIMIT_TIMES, ed.GetLanguageData("system_607"));
                }
            }
        }

        text_list.Add(age);
        text_list.Add(amount);
        text_list.Add(times);

        return text_list;
    }

    /// <summary>
    /// ストアの商品リストをセットする。
    /// この商品リストとサーバの商品リストを連結して価格表示に使う。
    /// </summary>
    /// <param name="_storeProductList">ストアの商品列</param>
    public void SetStoreProductListData( List<IAPProduct> _storeProductList )
    {
        // Only the reference is stored; GetStoreProductData searches this list, so it must be set
        // first, because a foreach over a null list throws.
        storeProductList = _storeProductList;
    }

    /// <summary>
    /// _platform_product_idでマッチする商品をセットしたストア商品データを取り出す。
    /// あればストアの商品リストから探し出し、なければnullを返します。
    /// </summary>
    /// <param name="_platform_product_id">_プラットフォーム端末商品ID</param>
    public IAPProduct GetStoreProductData( string _platform_product_id )
    {
        // Linear scan that returns the first entry whose productId is ordinally equal to the given
        // id.
        foreach ( IAPProduct storeProductData in storeProductList )
        {
            if ( storeProductData.productId == _platform_product_id )
            {
                return storeProductData;
            }
        }
        return null;
    }

    // 商品IDリスト.
    public List<string> GetProductIdList()
    {
        List<string> list = new List<string>();

        // With no start-up data the list is empty. Otherwise each platform id appears once, in the
        // order it was first seen.
        if ( startUpData != null )
        {
            foreach ( Net.ProductData data in GetProductDataList() )
	        {
                if ( !list.Contains( data.platform_product_id ) )
                {
                    list.Add( data.platform_product_id );
                }
	        }
        }

        return list;
    }

    /// <summary>
    /// ネコ商店にセール対象商品が存在しているか判定.
    /// </summary>
    public bool IsNekobaaShopInSale( uint shopType )
    {
        // Any exception thrown inside is swallowed and reported as "no sale".
        try
        {
            if ( ed.userInfo == null || ed.userInfo.playerData == null )
            {
                return false;
            }

            // A shopType of 0 takes in every shop type.
            foreach (Net.JewelShopMasterData jewelShopData in startUpData.m_jewel_shop.Values)
            {
                // 指定なし or 指定の商店種別しか見ない.
                if (shopType != 0 && jewelShopData.shop_type != shopType)
                {
                    continue;
                }

                // セール対象最初の１件みっけたら返却.
                if (jewelShopData.sale_flag != (ushort)GameConfig.SaleJewelShop.NORMAL)
                {
                    string strJewelShopID = jewelShopData.jewel_shop_id.ToString();
                    // 期間情報未取得時にEnableBtnに入ってくるので念のためのチェック.
                    if ( jewelShopData == null || !ExternalData.isInstance || ed.userInfo == null || ed.userInfo.playerData == null || ed.userInfo.playerData.u_jewel_shop == null )
                    {
                        continue;
                    }
                    // bne指定購入数(ジェム数)が1以上
                    if( jewelShopData.get_count > 0 && ed.userInfo.playerData.u_jewel_shop.ContainsKey(strJewelShopID) )
                    {
                        if( ( jewelShopData.get_count - ed.userInfo.playerData.u_jewel_shop[strJewelShopID].get_count ) > 0)
                        {
                            return true;
                        }
                    }
                    //ジェムが買えるなら
                    else
                    {
                        return true;
                    }
                }
            }

            // そもそもネコ商店にセール対象商品が1件もない場合はfalse.
            return false;
        }
        catch ( Exception )
        {
            return false;
        }
    }

    /// <summary>
    /// 青錠ネコ商店にセール対象商品が存在しているか判定.
    /// </summary>
    public bool IsNekobaaShopLimitedInSale(uint limitedGemId)
    {
        // Works like IsNekobaaShopInSale over the limited table, with limitedGemId 0 meaning every
        // gem. There is no try/catch here, so exceptions reach the caller.
        foreach (Net.JewelShopLimitedMasterData jewelShopData in startUpData.m_jewel_shop_limited.Values)
        {
            if (limitedGemId != 0 && jewelShopData.jewel_limited_id != limitedGemId) continue;

            if (jewelShopData.sale_flag != (ushort)GameConfig.SaleJewelShop.NORMAL)
            {
                string strJewelShopID = jewelShopData.jewel_shop_limited_id.ToString();
                // Purchase records for limited entries are keyed by jewel_shop_limited_id.
                if (jewelShopData.get_count > 0 && ed.userInfo.playerData.u_jewel_shop_limited.ContainsKey(strJewelShopID))
                {
                    if ((jewelShopData.get_count - ed.userInfo.playerData.u_jewel_shop_limited[strJewelShopID].get_count) > 0)
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
        }
        return false;
    }

    // ネコ商 新作チェック(指定ショップ).
    public bool IsNewProductsExistAtNekobaaShop(uint shopType)
    {
        // The limited shop is passed on with its default gem id 0, so every limited gem is
        // searched.
        if (shopType == (int)GameConfig.JewelShopType.Limited)
        {
            return IsNewProductsExistAtNekobaaShopLimited();
        }

        foreach (Net.JewelShopMasterData jewelShopData in startUpData.m_jewel_shop.Values)
        {
            // 指定なし or 指定の商店種別しか見ない.
            if ( shopType != 0 && jewelShopData.shop_type != shopType )
            {
                continue;
            }

            // 開催期間中しか見ない.
            if (!ed.IsOpenDateTime(jewelShopData.op_date, jewelShopData.ed_date))
            {
                continue;
            }

            // 新作商品が1件見つかったらOK.
            if (IsNewNekobaaShopProduct(new JewelShopListData(jewelShopData)))
            {
                return true;
            }
        }

        // 新作商品が見つからない場合はFalse.
        return false;
    }

    // ネコ商 新作チェック(青錠).
    public bool IsNewProductsExistAtNekobaaShopLimited(uint limitedGemId = 0)
    {
        foreach (Net.JewelShopLimitedMasterData jewelShopData in startUpData.m_jewel_shop_limited.Values)
        {
            // A gem id of 0 takes in every limited gem.
            if (limitedGemId != 0 && jewelShopData.jewel_limited_id != limitedGemId) continue;

            // 開催期間中しか見ない.
            if (!ed.IsOpenDateTime(jewelShopData.op_date, jewelShopData.ed_date))
            {
                continue;
            }

            // 新作商品が1件見つかったらOK.
            if (IsNewNekobaaShopProduct(new JewelShopListData(jewelShopData)))
            {
                return true;
            }
        }

        // 新作商品が見つからない場合はFalse.
        return false;
    }

    // ネコ商 未見チェック(指定ショップ).
    public bool IsNotSeenProductsExistAtNekobaaShop(GameConfig.JewelShopType shopType)
    {
        // The limited shop is passed on with the default gem id 0, which covers all limited gems.
        if (shopType == GameConfig.JewelShopType.Limited)
        {
            return IsNotSeenProductsExistAtNekobaaShopLimited();
        }

        // Every unseen open entry is counted, but only whether the count is above zero reaches the
        // caller.
        int notSeenProductCount = 0;

        foreach (Net.JewelShopMasterData jewelShopData in startUpData.m_jewel_shop.Values)
        {
            // 指定なし or 指定の商店種別しか見ない.
            if ( shopType != GameConfig.JewelShopType.None && jewelShopData.shop_type != (int)shopType)
            {
                continue;
            }

            // 開催期間外は見ない.
            if (!ed.IsOpenDateTime(jewelShopData.op_date, jewelShopData.ed_date))
            {
                continue;
            }

            // 未見商品があったらOK.
            if ( ed.userInfo.IsSawJewelShopItems( (ushort)jewelShopData.jewel_shop_id ) ) 
            {
                continue;
            }

            notSeenProductCount++;
        }

        // 未見商品数が1以上にあったらOK
        return ( 0 < notSeenProductCount ? true : false ); 
    }

    // ネコ商 未見チェック(青錠).
    public bool IsNotSeenProductsExistAtNekobaaShopLimited( uint limitedGemId = 0 )
    {
        int notSeenProductCount = 0;

        foreach (Net.JewelShopLimitedMasterData jewelShopData in startUpData.m_jewel_shop_limited.Values)
        {
            // A gem id of 0 takes in every limited gem.
            if (limitedGemId != 0 && jewelShopData.jewel_limited_id != limitedGemId) continue;

            // 開催期間外は見ない.
            if (!ed.IsOpenDateTime(jewelShopData.op_date, jewelShopData.ed_date))
            {
                continue;
            }

            // 未見商品があったらOK.
            if (ed.userInfo.IsSawJewelLimitedShopItems((ushort)jewelShopData.jewel_shop_limited_id))
            {
                continue;
            }

            notSeenProductCount++;
        }

        // 未見商品数が1以上にあったらOK
        return (0 < notSeenProductCount ? true : false); 
    }

    /// <summary>
    /// ネコ商プロダクト指定ショップ取得
    /// </summary>
    public List<JewelShopListData> GetNekobaaProductList(uint shopType, uint limitedGemId)
    {
        // The gem id is used only for the limited shop and ignored for every other type.
        if (shopType == (int)GameConfig.JewelShopType.Limited)
        {
            return GetNekobaaProductLimitedList(limitedGemId);
        }
        else
        {
            return GetNekobaaProductList(shopType);
        }
    }

    /// <summary>
    /// ネコ商プロダクト指定ショップ取得
    /// </summary>
    public List<JewelShopListData> GetNekobaaProductList(uint shopType)
    {
        // Unlike the sale and new checks, a shopType of 0 here matches only rows whose shop_type
        // is 0 and does not mean all shops.
        Dictionary<string, Net.JewelShopMasterData> dictionaryData = startUpData.m_jewel_shop;
        List<JewelShopListData> resultData = new List<JewelShopListData>();
        JewelShopListData newData;

        //商品データ
        foreach (Net.JewelShopMasterData playerData in dictionaryData.Values)
        {
            //指定した商店のみ返す
            if (playerData.shop_type != shopType)
            {
                continue;
            }

            //期間内のみ
			if (ed.IsOpenDateTime( playerData.op_date, playerData.ed_date ) )
            {
                newData = new JewelShopListData(playerData);

                //内容取得
                newData.jewel_shop_id = playerData.jewel_shop_id;
                newData.shop_type = playerData.shop_type;

                resultData.Add(newData);
            }
        }
        // Sorted by ascending sort_no. List.Sort is not stable, so entries with equal sort_no may
        // come out in any order.
        resultData.Sort((a, b) => (int)(a.sort_no - b.sort_no));
        return resultData;
    }

    /// <summary>
    /// ネコ商プロダクト指定ショップ取得
    /// </summary>
    public List<JewelShopListData> GetNekobaaProductLimitedList(uint limitedGemId)
    {
        List<JewelShopListData> resultData = new List<JewelShopListData>();

        //リリース前は表示させない
        if (ed.getReleaseGemLimitedOpenData(limitedGemId) == null)
        {
            return resultData;
        }

        Dictionary<string, Net.JewelShopLimitedMasterData> dictionaryData = startUpData.m_jewel_shop_limited;
        JewelShopListData newData;

        //商品データ
        foreach (Net.JewelShopLimitedMasterData playerData in dictionaryData.Values)
        {
            //限定ID指定の場合だけその限定IDの商品のみ返す
            if (limitedGemId != 0 && playerData.jewel_limited_id != limitedGemId) continue;

            //期間内のみ
			if (ed.IsOpenDateTime( playerData.op_date, playerData.ed_date ) )
            {
                newData = new JewelShopListData(playerData);

                //内容取得
                newData.jewel_shop_id = playerData.jewel_shop_limited_id;
                newData.shop_type = (ushort)GameConfig.JewelShopType.Limited;
                newData.jewel_limited_id = playerData.jewel_limited_id;

                resultData.Add(newData);
            }
        }
        resultData.Sort((a, b) => (int)(a.sort_no - b.sort_no));
        return resultData;
    }

    /// <summary>
    /// ネコ商プロダクト数取得
    /// </summary>
    public System.Collections.Generic.Dictionary<uint, int> GetNekobaaProductCount()
    {
        Dictionary<string, Net.JewelShopMasterData> dictionaryData = startUpData.m_jewel_shop;
        Dictionary<uint, int> resultData = new Dictionary<uint, int>();

        // Every enum member starts at 0, so each known shop type is present in the result even
        // when it has no items.
        foreach (GameConfig.JewelShopType type in System.Enum.GetValues(typeof(GameConfig.JewelShopType)))
        {
            resultData.Add((uint)type, 0);
        }

        //商品数
        foreach (Net.JewelShopMasterData playerData in dictionaryData.Values)
        {
            //セール対象は除外
            if (playerData.sale_flag != (ushort)GameConfig.SaleJewelShop.NORMAL)
            {
                // Sale entries are left out, so the counts cover normal items only.
                continue;
            }

            //期間内のみ
			if (ed.IsOpenDateTime( playerData.op_date, playerData.ed_date ) )
            {
                //各ショップ商品数加算
                resultData[playerData.shop_type] += 1;

                //全ショップ商品数加算
				if (playerData.shop_type != (ushort)GameConfig.JewelShopType.None)
				{
					resultData[(ushort)GameConfig.JewelShopType.None] += 1;
				}
            }
        }

        return resultData;
    }

    /// <summary>
    /// ネコ商プロダクト数(青錠)取得
    /// </summary>
    public System.Collections.Generic.Dictionary<ushort, int> GetNekobaaProductLimitedCount()
    {
        Dictionary<string, Net.JewelShopLimitedMasterData> dictionaryData = startUpData.m_jewel_shop_limited;
        Dictionary<ushort, int> resultData = new Dictionary<ushort, int>();

        // Key 0 holds the total across gems; per-gem keys are added the first time they are seen.
        // Example: gem 3 with two open items and gem 5 with one give {0: 3, 3: 2, 5: 1}.
        resultData.Add((ushort)0, 0);

        //商品数
        foreach (Net.JewelShopLimitedMasterData playerData in dictionaryData.Values)
        {
            //セール対象は除外
            if (playerData.sale_flag != (ushort)GameConfig.SaleJewelShop.NORMAL)
            {
                continue;
            }

            // A limited gem with no release data is left out of the counts, just as it is left out
            // of the list.
            if (ed.getReleaseGemLimitedOpenData(playerData.jewel_limited_id) == null)
            {
                continue;
            }

            //期間内のみ
			if (ed.IsOpenDateTime( playerData.op_date, playerData.ed_date ) )
            {
                if (!resultData.ContainsKey(playerData.jewel_limited_id))
                {
                    resultData.Add(playerData.jewel_limited_id, 0);
                }
                //各ショップ商品数加算
                resultData[playerData.jewel_limited_id] += 1;

                //全ショップ商品数加算
				if (playerData.jewel_limited_id != 0)
				{
					resultData[(ushort)0] += 1;
				}
            }
        }

        return resultData;
    }

    /// <summary>
    /// A parsable new_withdraw_date always decides the result, even when it is already past. In
    /// that case the op_date age rule is skipped and the method returns false.
    /// </summary>
    public bool IsNewNekobaaShopProduct( JewelShopListData productData )
    {
        // new新商品配信日が定められている商品は個別指定を優先する.
        DateTime dt;
        // The date must match this exact invariant format. Any other text, null or empty falls
        // through to the op_date rule.
        if ( DateTime.TryParseExact( productData.new_withdraw_date, "yyyy-MM-dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out dt ) )
        {
            // A future withdraw date keeps the item new until that moment.
            if ( dt > TimeUtility.GetNow() )
            {
                return true;
            }
        }
            // それ以外はop_dateからの経過日数で判動.
        else if ( ( TimeUtility.GetNow() - productData.op_date ).TotalDays < (int)GameConfig.ActiveDay.ShopNew )
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 限定ジェム関連データを取得
    /// </summary>
    public List<NekobaaPageManager.LimitedCoinData> GetLimitedCoinDataList()
    {
        List<NekobaaPageManager.LimitedCoinData> arrayData = new List<NekobaaPageManager.LimitedCoinData>();

        // The counts act as a filter: a gem is listed only when it has at least one open,
        // released, non-sale item.
        Dictionary<ushort, int> productCount = ed.nm.GetNekobaaProductLimitedCount();

        //プレイヤーが持っている限定ジェム分まわす
        foreach (Net.JewelLimitedMasterData jewelLimited in ed.nm.startUpData.m_jewel_limited_open.Values)
        {
            uint limitedGemId = jewelLimited.jewel_limited_id;
            // Gem ids are narrowed to ushort to match the keys of the count dictionary.
            if (!productCount.ContainsKey((ushort)limitedGemId) ||
                productCount[(ushort)limitedGemId] == 0)
            {
                continue;
            }
            //有効期限
            DateTime date = new DateTime();
            date = jewelLimited.expire_date;

            ushort banner = jewelLimited.banner_id;
            int missionCount = 0 ;
            uint missionStageId = 0 ;
            // With no mission stage table, the stage id stays 0 and no stages are counted.
            if (ed.nm.startUpData.m_jewel_limited_mission_stage != null)
            {
                foreach (Net.JewelLimitedMissionStageMasterData limitedMissionStage in ed.nm.startUpData.m_jewel_limited_mission_stage.Values)
                {
                    if (jewelLimited.jewel_limited_id == limitedMissionStage.jewel_limited_id)
                    {
                        missionStageId = limitedMissionStage.mission_stage_id;
                        missionCount++;
                    }
                }
                // A mission stage id is kept only when exactly one stage belongs to this gem. With
                // none or with several, it is 0.
                if (missionCount != 1)
                {
                    missionStageId = 0;
                }
            }

            ushort limitedNews = jewelLimited.news_id;
            string limitedName = ed.GetGemLimitedName(limitedGemId);
            uint gemNum = 0;

            //限定ジェムのロスト済みの判動.正直これはあまりよくない気がする
            foreach (Net.JewelLimitedData jewelLimitedPlayerData in ed.userInfo.playerData.u_jewel_limited.Values)
            {
                if (jewelLimitedPlayerData.jewel_limited_id == jewelLimited.jewel_limited_id)
                {
                    gemNum = jewelLimitedPlayerData.num;
                }
            }
            //ジェムパック作成
            NekobaaPageManager.LimitedCoinData addData = new NekobaaPageManager.LimitedCoinData(limitedGemId, limitedName, gemNum, date, banner, missionStageId, limitedNews);
            arrayData.Add(addData);
        }

        return arrayData;
    }

    /// <summary>
    /// These response holders are read-only from outside; only NetworkManager code can assign them.
    /// </summary>
    public ResMailList mailListData { get; private set; }
    public ResAcceptList acceptListData { get; private set; }
    public ResRequestList requestListData { get; private set; }
    public ResFriendList friendListData { get; private set; }
    public ResSearch searchData { get; private set; }
    public ResRequest requestData { get; private set; }
    public ResCancel cancelData { get; private set; }
    public ResAccept acceptData { get; private set; }
    public ResDeny denyData { get; private set; }
    public ResDelete deleteData { get; private set; }
    public ResFavorite favoriteData { get; private set; }
    public ResSupportList supportListData { get; private set; }
    public ResStartSolo startSoloData { get; private set; }
    public ResResultSolo resultSoloData { get; private set; }
    public ResStartMultiHost startMultiHostData { get; private set; }
    public ResStartSRoad startSRoadData { get; private set; }
    public ResResultSRoad resultSRoadData { get; private set; }
    public ResMail mailData { get; private set; }
    public ResMailDelete mailDeleteData { get; private set; }
    public ResProtect protectData { get; private set; }
    public ResGrowth growthData { get; private set; }//育成申請取得したデータ
    /// <summary>
    /// Sets growthData to null, so later reads see null until a new value is stored.
    /// </summary>
    public void ResetGrowthData()
    {
        growthData = null;
    }
    public ResCharaAwake charaAwakeData { get; private set; }//限界突破申請取得データ
    public ResCharaAwakeMaterial charaAwakeMaterialData { get; private set; }//限界突破申請取得データ
    public ResSale saleData { get; private set; }
    public ResContinue continueData { get; private set; }
    public ResResultMultiHost resultMultiHostData { get; private set; }
    public ResResultMultiGuest resultMultiGuestData { get; private set; }
	public ResIosVerify iosVerifyData{ get; private set; }
	public ResAndroidCheck androidCheckData{ get; private set; }
	public ResAndroidVerify androidVerifyData{ get; private set; }
    public ResShopCharaList shopCharaListData { get; private set; }
    public ResShopFriendList shopFriendListData { get; private set; }
    public ResStamina staminaData { get; private set; }
    public ResPvPEnergy pvpEnergyData { get; private set; }
    public ResJewelShop jewelShopData { get; private set; }
    public ResJewelShopList jewelShopListData { get; private set; }
    public ResJewelShopLimited jewelShopLimitedData { get; private set; }
    public ResJewelShopLimitedList jewelShopLimitedListData { get; private set; }
    public ResOpponentList opponentListData { get; private set; }
    public ResPvPStart pvpStartData { get; private set; }
    public ResPvPResult pvpResultData { get; private set; }
    public ResRankingSelf rankingSelfData { get; private set; }
    public ResRankingTotal rankingTotalData { get; private set; }
    /// <summary>
    /// Holds the same response type as rankingTotalData, kept in its own slot.
    /// </summary>
    public ResRankingTotal rankingAroundData { get; private set; }
    public ResRankingFriend rankingFriendData { get; private set; }
    public ResRankingLogList rankingLogListData { get; private set; }
    public ResRankingLog rankingLogData { get; private set; }
    public ResDetail detailData { get; private set; }

    /// <summary>
    /// Plain accessors over backing fields, with no range checks or change notifications.
    /// </summary>
    public uint friend_new_count
    {
        get { return _friend_new_count; }
        set { _friend_new_count = value; }
    }
    public uint friend_request_count
    {
        get { return _friend_request_count; }
        set { _friend_request_count = value; }
    }
    public uint friend_accept_count
    {
        get { return _friend_accept_count; }
        set { _friend_accept_count = value; }
    }

    public Net.CommonData resData { get; private set; }
    
    public static string assetbundleURL { get; private set; }
    /// <summary>
    /// Each of these shortcuts reads its singleton instance on every access; none is cached here.
    /// </summary>
    public ExternalData ed { get { return ExternalData.instance; } }
    public SceneManager sm { get { return SceneManager.instance; } }
    public CommonManager cm { get { return CommonManager.instance; } }
    public PreCommonManager pcm { get { return PreCommonManager.instance; } }
    public HttpConnect hc { get { return HttpConnect.instance; } }

    // BNE変動項目.
    public string syvalixURL
    {
        get
        {
            // The URL is resolved from the region on first use and then cached. Assigning null or
            // empty forces a new lookup on the next read.
            if (string.IsNullOrEmpty(_syvalixURL))
            {
                // The player's numeric region_code is cast to RegionList to pick the region asset
                // entry.
                _syvalixURL = ed.rm.GetRegionAssetData((GameConfig.RegionList)ed.userInfo.region_code).regionUrl;
            }
            return _syvalixURL;
        }
        set
        {
            _syvalixURL = value;
        }
    }

    /// <summary>
    /// 入ってる文字の、Byte数を数字で返す
    /// SJIS以下はユニコードの場合
    /// </summary>
    /// <param name="stTarget"></param>
    /// <returns></returns>
    public static int LenByte(string stTarget)
    {
        // Counts a character as 1 if its UTF-8 form is a single byte and as 2 otherwise, so the
        // result is a width-style measure, not the true byte count. For example, "aあ" gives 1 + 2
        // = 3, although its UTF-8 form is 4 bytes.
        int iLenByte;

        try
        {
            // バイト数を返します
            iLenByte = 0;	//初期化

            //1文字ずつ文字列を解析する
            char[] characters = stTarget.ToCharArray();
            System.Text.Encoding ecdShiftJis = System.Text.Encoding.GetEncoding("utf-8");
            for (int i = 0; i < characters.Length; i++)
            {
                int iCharBytes = ecdShiftJis.GetByteCount(characters, i, 1);	//文字列を1文字だけ抜き出してバイト数を計算
                iLenByte += (iCharBytes <= 1 ? 1 : 2);
            }

            return iLenByte;

        }
        catch
        {
            // 失敗したときは0を返します
            return 0;
        }
    }

    /// <summary>
    /// Returns the byte length of the encrypted, UTF-8-encoded serialized body. The Content-Length
    /// header must match what is actually sent, so it has to be measured after encryption and not
    /// on the raw data.
    /// </summary>
    public static int GetContentLength<T> (T _data)
    {
        // This serializes and encrypts the body again just to measure it, so every header build
        // repeats that work.
        string data = StringUtil.Serialize(_data, true);
        string encrypted_data = GameStateXML.EncryptRJ128(data, "YOUR_RJ128_KEY__", "YOUR_RJ128_IV___");
        byte[] sendData = Encoding.UTF8.GetBytes(encrypted_data);
        return (int)sendData.Length;
    }

    public string getWebviewHeaderParams
    {
        get
        {
            // プラットフォームごとにMsgpackの書式をそろえる
            DeviceType deviceType = DeviceOptions.GetDeviceType();

            // Enum values such as the device type and language are inserted by name, and all
            // values are put in as their plain ToString text.
            return string.Format("platform={0}&region={1}&tz={2}&language={3}&app_package_id={4}&country={5}&player_id={6}",
                deviceType, ed.userInfo.region_code, DeviceOptions.GetTimeZoneData(), (UILabel.Language)SingleObject<ExternalData>.instance.userInfo.language,
                SystemConfig.getRomId, ed.userInfo.country_code, ed.getPlayerId);
        }
    }

    /// <summary>
    /// With the genuineness check failed and unavailable, this returns a fresh random 32-character
    /// hex string on every call. Otherwise it looks up the key by app version, and an unknown
    /// version gives an empty string.
    /// </summary>
    public static string GetAppAuthKey(string _versionCode)
    {
        if (!genuine && !genuineCheckAvailable)
        {
            // The "N" format is 32 hex digits with no hyphens, so Substring(0, 32) keeps the whole
            // string.
            return Guid.NewGuid().ToString("N").Substring(0, 32);
        }
        else
        {
            if (SystemConfig.appAuthKey.ContainsKey(_versionCode))
            {
                return SystemConfig.appAuthKey[_versionCode];
            }
            else
            {
                return string.Empty;
            }
        }
    }

    public Dictionary<string, string> GetCommonRequestHeader<T>(T _data)
    {
        // The country header defaults to the player's stored country code.
        return GetCommonRequestHeader<T>(_data, ed.userInfo.country_code);
    }

    /// <summary>
    /// The header set and the body length both depend on _data. The header must be rebuilt for each
    /// request body.
    /// </summary>
    public Dictionary<string, string> GetCommonRequestHeader<T>(T _data, string country_code)
    {
        // Dictionary.Add throws on a repeated key, so each header name can be added only once.
        Dictionary<string, string> output = new Dictionary<string, string>();

        // プラットフォームごとにMsgpackの書式をそろえる
        DeviceType deviceType = DeviceOptions.GetDeviceType();

        output.Add("Content-Type", "text/plain");
        // The length comes from the encrypted form of the same _data that will be sent.
        output.Add("Content-Length", GetContentLength<T>(_data).ToString());
        output.Add("X-Platform", deviceType.ToString());
        output.Add("X-Platform-Version", SystemInfo.operatingSystem);
        output.Add("X-Model", SystemInfo.deviceModel);
        output.Add("X-Sim", "0");

        output.Add("X-Uuid", consumekey);

        output.Add("X-Platform-User-Id", DeviceOptions.getPlatformUserId());
        output.Add("X-Ad-Id", DeviceOptions.getAdvertisingID());
        // The request id is sent as-is, so retries that keep resuestRetryId can be matched up by
        // the server.
        output.Add("X-Request-Id", resuestRetryId.ToString());
        output.Add("X-App-Version", VersionInfo.Load().Version);
        output.Add("X-App-Auth-Key", GetAppAuthKey(VersionInfo.Load().Version));
        // Both revision headers come from the current main_revision and assetbundle_revision
        // values at the moment the header is built.
        output.Add("X-Main-Revision", ed.nm.main_revision.ToString());
        output.Add("X-Assetbundle-Revision", ed.nm.assetbundle_revision.ToString());
        output.Add("X-App-Package-Id", SystemConfig.getRomId.ToString());
        output.Add("X-Region", ed.userInfo.region_code.ToString());
        output.Add("X-Timezone", DeviceOptions.GetTimeZoneData());
        output.Add("X-Country", country_code);
        output.Add("X-Currency", DeviceOptions.getLocalCurrencyCode());
        output.Add("X-Language", ed.language.ToString());
        output.Add("X-Player-Id", ed.getPlayerId.ToString());
        
        // Headerの値はmd5 checksumの計算の対象になり、
        // Mono互換のために署名処理を行う前はすべてToString()に変換しておく必要があります。
        List<string> keys = new List<string>(output.Keys);

        foreach (string key in keys)
        {
            output[Convert.ToString(key)] = Convert.ToString(output[key]);
        }

        return output;
	}

	// 最後に通知されたレスポンスタイプ
    public ResponseType prevResponseType
    {
		get{ return _prevResponseType; }
		private set{ _prevResponseType = value; }
	}

	// 失敗したリクエストがあるかどうかを取得
	public bool IsFailed {
		get{
			// Any last response other than Success counts as failed, even when the HTTP layer
			// itself succeeded.
			if (ResponseType.Success != prevResponseType) {
				return true;
			}
			// The HTTP layer's own failure flag also counts, even when the last response check
			// passed.
			if( hc.IsFailed )
			{
				return true;
			}
			return false;
		}
	}

    /// <summary>
    /// Every check through here overwrites prevResponseType, which IsFailed reads.
    /// </summary>
    public ResponseType IsRequestOK(object _data)
    {
        // Uses a no-op auth callback and the Dialog window action.
        return IsRequestOK(_data, () => { });
    }

    public ResponseType IsRequestOK(object _data, Action authCallback, bool is_update_revision = false)
    {
        // Uses a no-op exit-scene callback and always the Dialog window action, storing the result
        // before returning it.
        prevResponseType = IsRequestAction(_data, authCallback, () => { }, is_update_revision, ResponseWindowAction.Dialog);
		return prevResponseType;
    }

    public ResponseType IsRequestOK(object _data, Action authCallback, Action exitSceneCallback, bool is_update_revision = false)
    {
        // Same as above, but with a caller-supplied exit-scene callback.
        prevResponseType = IsRequestAction(_data, authCallback, exitSceneCallback, is_update_revision, ResponseWindowAction.Dialog);
		return prevResponseType;
    }

    // 他の画面に遷移しないタイプ.
    public ResponseType IsRequestAction(object _data, Action retryCallback, bool is_update_revision, ResponseWindowAction _windowAction = ResponseWindowAction.Dialog)
    {
        // Uses a no-op exit-scene callback and does not update prevResponseType, so IsFailed does
        // not see checks made through this overload.
        return IsRequestAction(_data, retryCallback, () => { }, is_update_revision, _windowAction);
    }
}
