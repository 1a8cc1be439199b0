/*
 * Builds a jewel purchase list that creates row objects only for the visible window. Each
 * Initialize overload joins the product id table from ed.nm with open products by platform product
 * id, keeps that table's order in jewels, spawns up to table.viewCount rows and sets max to the
 * count kept. Update then calls UpdateList each frame to add rows entering the window around
 * GetIdPos, and SetItem instantiates, positions and fills every row.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

/// <summary>
/// 宝石交換(海外)
/// </summary>
public class InfiniteScrollJewellPurchaseList : InfiniteScrollBase {
	public List<InfiniteScrollJewellPurchaseListItem.Jewel> jewels = null;
	/// <summary>
	/// 初期化.
	/// </summary>
	public void Initialize(List<IAPProduct> _IAPProductList){
		if( !listItemPrefab )return;
		
		//クリッピングの切り替え---------
		SetUniversalClippingPanelMode(UniversalClippingPanel.Mode.Base);
		ResetListItems(false);

		// プロダクトIDテーブルを取得
		List<string>					ids					= ed.nm.GetProductIdList();
		Dictionary<string, Net.ProductData>	productList			= new	Dictionary<string, Net.ProductData>();
		Dictionary<string, IAPProduct>	productStoreList		= new	Dictionary<string, IAPProduct>();
		
		foreach(var productData in _IAPProductList){
			// Keyed by store productId; a repeated id makes Dictionary.Add throw, which aborts the
			// initialization.
			productStoreList.Add(productData.productId, productData);
		}

		foreach(Net.ProductData data in ed.nm.GetProductDataList() ){
			// Products the server reports as not open are left out, so they never get a row.
			if(ed.nm.IsOpenProductItem(data.product_id) == false) continue;
			productList.Add(data.platform_product_id, data);
        }
		
		// max bounds this loop over the id table, then becomes the matched count: 6 ids with 4
		// matches leave max at 4.
		max = ids.Count;
		jewels = new List<InfiniteScrollJewellPurchaseListItem.Jewel>();
		
		for(int i = 0, j = 0; i < max; i++) {
            if(productList.ContainsKey(ids[i]) ==  false) continue;
            if(productStoreList.ContainsKey(ids[i]) == false) continue;

			Net.ProductData data		= productList[ids[i]];
			IAPProduct		product		= productStoreList[ids[i]];
			
			// listNo and menuId take the id-table index i, which runs ahead of the row index j
			// whenever ids are skipped; the row position comes from j.
			InfiniteScrollJewellPurchaseListItem.Jewel jewel = new InfiniteScrollJewellPurchaseListItem.Jewel( i, i, data, product );
			jewels.Add(jewel);
			
			//リストアップデート
			if( j < table.viewCount ){
				SetItem( jewel, j );
				j++;
			}
		}
		
		max = jewels.Count;
		//アイテムのサイズを設定
		SetItemSizeParameter(max);
	}
	
	public void Initialize(List<Net.ProductData> _productDataList){
		if( !listItemPrefab )return;
		
		//クリッピングの切り替え---------
		SetUniversalClippingPanelMode(UniversalClippingPanel.Mode.Base);
		ResetListItems(false);

		// プロダクトIDテーブルを取得
		List<string>					ids					= ed.nm.GetProductIdList();
		Dictionary<string, Net.ProductData>	productList			= new	Dictionary<string, Net.ProductData>();
		
		foreach(Net.ProductData data in _productDataList){
			if(ed.nm.IsOpenProductItem(data.product_id) == false) continue;
			productList.Add(data.platform_product_id, data);
		}
		
		max = ids.Count;
		jewels = new List<InfiniteScrollJewellPurchaseListItem.Jewel>();
		
		for(int i = 0, j = 0; i < max; i++) {
			if(productList.ContainsKey(ids[i]) ==  false) continue;
			
			Net.ProductData data		= productList[ids[i]];
			
			InfiniteScrollJewellPurchaseListItem.Jewel jewel = new InfiniteScrollJewellPurchaseListItem.Jewel( i, i, data);
			jewels.Add(jewel);
			
			//リストアップデート
			if( j < table.viewCount ){
				SetItem( jewel, j );
				j++;
			}
		}
		
		max = jewels.Count;
		//アイテムのサイズを設定
		SetItemSizeParameter(max);
	}

	public override void Update(){
		base.Update();
		if (max < 1) return;
		UpdateList();
	}

	public void UpdateItems(){
		Initialize(ed.nm.storeProductList);
	}
	
	//リストを更新する-----------------
	public override void UpdateList () {
		int pos = GetIdPos();

		// The child scan is skipped while the scroll position is unchanged since the last call.
		if( beforeIdPos == pos ){
			return;
		}
		beforeIdPos = pos;
		InfiniteScrollJewellPurchaseListItem[] list = table.GetComponentsInChildren<InfiniteScrollJewellPurchaseListItem>();
		int j = table.viewCount >= list.Length ? list.Length : table.viewCount;
		// Covers one row before pos through pos+j-1, clamped to 0..max-1; with pos 5 and j 4 it
		// visits indices 4 to 8.
		for( int i = pos - 1; i < pos + j; i++ ){
			if( i < 0 )continue;
			if( i > max -1) continue;
			InfiniteScrollJewellPurchaseListItem.Jewel item = jewels[i];
			bool isNoData = false;
			foreach(InfiniteScrollJewellPurchaseListItem t in list){
				if( t.listNo == i ){
					isNoData = true;
					break;
				}
			}
			// A child with the same listNo means that index already has a row, so no second object
			// is spawned for it.
			if( isNoData ){
				continue;
			}
			SetItem( item, i );
		}
		base.UpdateList();
	}
	
	private void SetData(InfiniteScrollJewellPurchaseListItem _jewellPurchaseListItem){
		_jewellPurchaseListItem.item.SetData(_jewellPurchaseListItem.jewel);
	}

	/// <summary>
	/// データを設定.
	/// </summary>
	private void SetItem(InfiniteScrollJewellPurchaseListItem.Jewel _jewel, int _listNo) {
		GameObject item = NGUITools.AddChild(table.gameObject, listItemPrefab);
		// 項目位置を初期化
		Vector3 pos = new Vector3(0, _listNo * -(cellHeight + cellPadiding), 0);
		item.transform.localPosition = pos;
		// リストNoをオブジェクトにつける
		item.name = _listNo.ToString();

		// リストアイテムへ情報を埋め込み
		InfiniteScrollJewellPurchaseListItem it = item.GetComponent<InfiniteScrollJewellPurchaseListItem>();
		// nullならば削除
		if (it == null || _jewel == null) {
			DestroyObject(item);
			return;
		}

		it.listNo	= _listNo;
		it.jewel	= _jewel;
		it.mParentTrans = table.transform;
		it.manager = gameObject;
		it.scrollList	= this;
		it.UpdateTableItem();

		// 内容を埋める.
		it.SetData(_jewel);
	}
}
