/*
 * Wraps one row of the jewel list: Awake instantiates the prefab as a child and caches its
 * JewellPurchaseListItem, and SetData forwards a Jewel to it, so SetData must come after Awake.
 */
using UnityEngine;
using System;
using Prime31;
//リストでの１項目

public class InfiniteScrollJewellPurchaseListItem : InfiniteScrollItemBase
{
	public const float LIST_ITEM_MARGIN = 140f;
	
	private Transform m_transform;
	public	InfiniteScrollJewellPurchaseList	scrollList;
	public GameObject					prefab;
	public Jewel						jewel;
	public JewellPurchaseListItem item;
	
	[Serializable]
	public class Jewel{
		public int listNo;
		public int menuId;
		public Net.ProductData			productMasterData	= null;
		public IAPProduct				product				= null;
		
		public Jewel(int _listNo, int _menuId, Net.ProductData _productMasterData, IAPProduct _product) {
			listNo			= _listNo;
			menuId			= _menuId;
			productMasterData = _productMasterData;
			product			=_product;
		}

		//コンストラクタ
		public Jewel(int _listNo, int _menuId, Net.ProductData _product)
		{
			listNo			= _listNo;
			menuId			= _menuId;
			productMasterData = _product;
			// Builds an IAPProduct from the master data's platform product id and a title made of
			// a fixed prefix plus the amount.
			product			= new IAPProduct(_product.platform_product_id, "仮想通貨　"+ _product.num);
		}
	}
	
	/// <summary>
	/// マネージャー.
	/// </summary>
	public override void Awake () {
		base.Awake();
		m_transform = base.transform;
		// リスト項目を作る。
		GameObject	obj = (GameObject)Instantiate(prefab);
		Transform	t = obj.transform;
		t.parent		= this.m_transform;
		t.localScale	= Vector3.one;
		// Unit scale and zero position keep the content aligned with the row whatever transform
		// the prefab was saved with.
		t.localPosition	= Vector3.zero;

		// 項目情報へ参照を登録.
		item			= obj.GetComponent<JewellPurchaseListItem>();
	}

	public void SetData(Jewel _jewel){
		item.SetData(_jewel);
	}
	
	public override void Update(){
		base.Update();
	}
}
