using System;
using System.Collections.Generic;
using UnityEngine;
using Prime31;

/// <summary> アプリ内課金の管理 (課金ページと、ストアの商品・未消費購入の窓口) </summary>
public class PurchaseManager : SingleObject< PurchaseManager >
{
	/// <summary> ストアの窓口 (GoogleIAB) </summary>
	public class ProductManager
	{
		/// <summary> 未消費の購入を返す </summary>
		public void RestoreAndroidCompletedTransactions( Action< List< GooglePurchase > > _callback )
		{
			_callback( GoogleIAB.queryPurchases() );
		}

		/// <summary> 商品情報を返す </summary>
		public void RequestProductDataAndroid( string[] _productIds, Action< List< IAPProduct > > _callback )
		{
			_callback( GoogleIAB.querySkuDetails( _productIds ) );
		}

		/// <summary> 商品を買う (_callback に購入、買えなければ null) </summary>
		public void PurchaseAndroid( string _productId, string _token, Action< GooglePurchase > _callback )
		{
			GoogleIAB.purchaseProduct( _productId, _token, ( GooglePurchase purchase, string error ) => _callback( purchase ) );
		}
	}

	/// <summary> 課金ページ </summary>
	public PurchasePageManager ppm;

	/// <summary> ストアの窓口 </summary>
	public ProductManager productManager = new ProductManager();

	/// <summary> 課金画面を開いているか </summary>
	[HideInInspector]
	public bool IsPurchaseOpen;
}
