/*
 * Holds shop rows and turns them into products ready for display. JewelShopListData copies either
 * a regular or a limited master record into one shape. For limited records, the id and sale-parent
 * id come from the limited fields, shop_type is 0 and jewel_limited_id is kept. Product parses the
 * serialized get and consume packages, picks the item to show, and works out stock limit, sale
 * state, effective price and display name. The list item component instantiates productPrefab in
 * Awake and forwards each Product to that child in SetData, so Awake has to run first.
 */
using System;
using UnityEngine;

public class JewelShopListData
{
	public ushort jewel_shop_id;
    public ushort shop_type;
    public ushort jewel_limited_id;
    public string consume_item_package;
    public string get_item_package;
    public byte limited_time_flag;
    public string new_withdraw_date;
    public ushort get_count;
    public byte sale_flag;
    public ushort sale_parent_jewel_shop_id;
    public ushort discount_rate;
    public uint sort_no;
    public DateTime op_date;
    public DateTime ed_date;

    /// <summary>
    /// The default constructor resets every field through Initialize, which uses empty strings and
    /// default dates.
    /// </summary>
    public JewelShopListData()
    {
        Initialize();
    }

    public JewelShopListData( Net.JewelShopMasterData _value )
    {
        jewel_shop_id = _value.jewel_shop_id;
        shop_type = _value.shop_type;
        // Regular shop rows never carry a limited id.
        jewel_limited_id = 0;
        consume_item_package = _value.consume_item_package;
        get_item_package = _value.get_item_package;
        limited_time_flag = _value.limited_time_flag;
        new_withdraw_date = _value.new_withdraw_date;
        get_count = _value.get_count;
        sale_flag = _value.sale_flag;
        sale_parent_jewel_shop_id = _value.sale_parent_jewel_shop_id;
        discount_rate = _value.discount_rate;
        sort_no = _value.sort_no;
        op_date = _value.op_date;
        ed_date = _value.ed_date;
    }

    public JewelShopListData( Net.JewelShopLimitedMasterData _value )
    {
        jewel_shop_id = _value.jewel_shop_limited_id;
        // Limited rows always have shop_type 0, and their limited id is kept below.
        shop_type = 0;
        jewel_limited_id = _value.jewel_limited_id;
        consume_item_package = _value.consume_item_package;
        get_item_package = _value.get_item_package;
        limited_time_flag = _value.limited_time_flag;
        new_withdraw_date = _value.new_withdraw_date;
        get_count = _value.get_count;
        sale_flag = _value.sale_flag;
        sale_parent_jewel_shop_id = _value.sale_parent_jewel_shop_limited_id;
        discount_rate = _value.discount_rate;
        sort_no = _value.sort_no;
        op_date = _value.op_date;
        ed_date = _value.ed_date;
    }

    public void Initialize()
    {
        jewel_shop_id = 0;
        shop_type = 0;
        jewel_limited_id = 0;
        consume_item_package = string.Empty;
        get_item_package = string.Empty;
        limited_time_flag = 0;
        new_withdraw_date = string.Empty;
        get_count = 0;
        sale_flag = 0;
        sale_parent_jewel_shop_id = 0;
        discount_rate = 0;
        sort_no = 0;
        op_date = new DateTime();
        ed_date = new DateTime();
    }
}

/// <summary>
/// Row component for InfiniteScrollNekobaaList; it owns a child NekobaaListItem that draws the
/// product.
/// </summary>
public class InfiniteScrollNekobaaListItem : InfiniteScrollItemBase
{
    /// <summary>
    /// One display-ready product built from a single JewelShopListData row.
    /// </summary>
    [System.Serializable]
    public class Product
    {
        /// <summary>
        /// listNo is the source row's index in the list passed to Initialize, and the list uses it
        /// to pick rows to remove.
        /// </summary>
        public int listNo;

		public uint shopId;
		public Net.ItemPackageData getItemData;
		/// <summary>
		/// For an active sale row, InfiniteScrollNekobaaList replaces this with the parent
		/// product's cost.
		/// </summary>
		public Net.ItemPackageData consumeItemData;
		public Net.ItemPackageData consumeItemDataAtSale;

        public DateTime releaseOpenTime;
        public DateTime releaseEndTime;

        public DateTime saleOpenTime;
        public DateTime saleEndTime;

		public int stockNumber;
		public int stockNumberBySale;
        
		/// <summary>
		/// practicalNum is the amount actually charged: the sale cost when isSale is set, otherwise
		/// the normal cost.
		/// </summary>
		public uint practicalNum;

		public string itemName;
        
		/// <summary>
		/// saleParentId is 0 for rows without the sale flag.
		/// </summary>
		public uint saleParentId;

		public bool isNew;
		public bool isLimitedNumber;
		public bool isSale;
		public bool isLimitedTime;

        public Product(int _listNo, JewelShopListData shopItemData)
        {
            ExternalData ed = SingleObject<ExternalData>.instance;

            listNo = _listNo;
            Net.ItemPackageData[] saleItemPackageData = StringUtil.Deserialize<Net.ItemPackageData[]>( shopItemData.get_item_package, true );
            // The consume package must hold at least one entry, because element 0 is read without
            // a check.
            Net.ItemPackageData[] consumedItemPackageData = StringUtil.Deserialize<Net.ItemPackageData[]>( shopItemData.consume_item_package, true );

            isLimitedTime = ( shopItemData.limited_time_flag != 0 ) ? true : false;
            shopId = shopItemData.jewel_shop_id;

            consumeItemData = consumedItemPackageData[ 0 ];

            // Picks the first package entry with a nonzero pflag, else entry 0; for example pflags
            // 0,1,1 select entry 1.
            int itemArrayNumber = 0;

            for( int i = 0; i < saleItemPackageData.Length; i++ )
            {
                if( saleItemPackageData[ i ].pflag != 0 )
                {
                    itemArrayNumber = i;
                    break;
                }
            }

            getItemData = saleItemPackageData[ itemArrayNumber ];

            releaseEndTime = shopItemData.ed_date;
            releaseOpenTime = shopItemData.op_date;
            isNew = SingleObject<NetworkManager>.instance.IsNewNekobaaShopProduct( shopItemData );

			//0で無制限
			stockNumber = shopItemData.get_count;

			// A get_count of 0 means unlimited stock, so only nonzero counts are treated as
			// limited.
			isLimitedNumber = ( stockNumber == 0 )? false : true;

			if( shopItemData.sale_flag != 0 ) {
				saleParentId = shopItemData.sale_parent_jewel_shop_id;

				stockNumberBySale = shopItemData.get_count;
				//0で無制限
				string shopIdKey = shopId.ToString();

				// With limited stock and a purchase record keyed by the shop id string, the sale
				// stays active only while stock exceeds the count bought. Example: stock 3 with 3
				// bought gives isSale false, and 1 bought gives true. Unlimited stock or no record
				// means the sale is active.
				if( stockNumberBySale > 0 && ed.userInfo.playerData.u_jewel_shop.ContainsKey( shopIdKey ) ) {
					isSale = ( stockNumberBySale - ed.userInfo.playerData.u_jewel_shop[ shopIdKey ].get_count > 0 ) ? true : false;
				} else {
					isSale = true;
				}
				
			} else {
				saleParentId = 0;
			}

			// isSale stays false for non-sale rows. The sale cost copies only type and num, and
			// the sale window reuses the release window.
			if( isSale ) {
                consumeItemDataAtSale = new Net.ItemPackageData();
                consumeItemDataAtSale.type = consumedItemPackageData[ 0 ].type;
                consumeItemDataAtSale.num = consumedItemPackageData[ 0 ].num;

                saleOpenTime = releaseOpenTime;
                saleEndTime = releaseEndTime;

                practicalNum = consumeItemDataAtSale.num;
			} else {
                practicalNum = consumeItemData.num;
			}

            // Characters are named through their unit's language id from chara_id[0]; every other
            // type goes through the item language lookup.
            switch( ( GameConfig.PresentItemType )getItemData.type )
            {
                case GameConfig.PresentItemType.Charactor:
                    Unit unit = ed.GetUnit( getItemData.chara_id[ 0 ] );
                    itemName = ed.GetLanguageData( unit.langId );
                    break;
                default:
                    itemName = ed.GetItemLanguage( getItemData.type, getItemData.g_ticket_id );
                    break;
            }
        }
    }

    private Transform m_transform;

    // コンポーネント
    public InfiniteScrollNekobaaList scrollList;

    public GameObject productPrefab;

	// データ
	public Product product;
  
    // GameObject

	public NekobaaListItem item;

    // Unityイベント
    public override void Awake()
    {
        base.Awake();

        m_transform = transform;

		// The product view prefab is attached under this row, with scale 1 and local position
		// zero.
		GameObject go = GameObject.Instantiate( productPrefab ) as GameObject;

		Transform trans = go.transform;
		trans.parent = m_transform;
		trans.localScale	= new Vector3( 1, 1, 1 );
		trans.localPosition = new Vector3( 0, 0, 0 );

		item = go.GetComponent<NekobaaListItem>();

    }

    public void SetData( Product _product )
    {
		// item is assigned only in Awake, so SetData relies on Awake having run.
		item.SetData(_product, false);
    }

    // Unityイベント
    public override void Update()
    {
        base.Update();
    }
}
