/*
 * Builds and keeps a scrolling product list for the shop that creates row objects only when
 * needed. Initialize turns raw shop rows into Product objects and can filter character products by
 * attribute. It then drops each listing whose place is taken by a sale entry, creates row objects
 * for the first visible rows and stores the final count in max. Every frame, Update calls
 * UpdateList, which works out the visible index window and creates any rows that are missing.
 * UpdateListItem fetches rows for a shop type and limited gem id, and only re-initializes when
 * rows come back.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollNekobaaList : InfiniteScrollBase
{

    public List<InfiniteScrollNekobaaListItem.Product> products { get; private set; }

    public void Initialize( List<JewelShopListData> itemList ,bool[] isEnabledAttributes = null)
    {
        ResetListItems( false );

        // With no rows the method returns before products and max are reassigned, so this class
        // leaves them holding the previous call's values.
        if( itemList.Count < 1 )
            return;

        products = new List<InfiniteScrollNekobaaListItem.Product>();
        for( int i = 0; i < itemList.Count; i++ )
        {
            InfiniteScrollNekobaaListItem.Product product = new InfiniteScrollNekobaaListItem.Product( i, itemList[ i ] );

            //キャラクターの商品データの場合、属性でソートが可能になっている
            //現状、ジュエルショップ(ネコバァマーケット)はキャラを購入する場合、キャラの属性を選ばなければならない
            //小規模な変更で実装できるように下のようにしている。ガチャならアトラスデータをそのまま使えるが、ショップはアトラスデータを使わないため
            if( isEnabledAttributes != null && product.getItemData.type == ( uint )GameConfig.PresentItemType.Charactor ) {

                Unit data = ed.GetUnit( product.getItemData.chara_id[ 0 ] );

                // attr is treated as 1-based, so attribute 1 reads flag 0; a character product
                // whose flag is false is skipped, while non-character items are always kept.
                if( isEnabledAttributes[ data.attr - 1 ] ) {
                    products.Add( product );
                }
            } else {
				products.Add(product);
			}

        }
        
        // Collects the listNo of every product to hide: non-sale products that still carry a
        // saleParentId (a sale row whose stock is used up), and the parent of each active sale
        // row. Example: A (shopId 10) and B (sale, saleParentId 10, isSale true) gives B A's cost
        // and removes A, so only B is shown.
        List<int> parent = new List<int>();

        //販促品以外を代入
        for( int i = 0; i < products.Count; ++i )
        {
			if( !products[ i ].isSale ) {
				if( products[ i ].saleParentId != 0 ) {
					parent.Add( products[ i ].listNo );
				}
				continue;
			}

            for( int o = 0; o < products.Count; ++o ) {
				if( products[ o ].shopId != products[ i ].saleParentId ) {
                    continue;
				}
                // The sale row takes its parent's normal cost here, while its own price stays in
                // consumeItemDataAtSale.
                products[ i ].consumeItemData = products[ o ].consumeItemData;
                parent.Add( products[ o ].listNo );
             
            }
        }

        foreach(int en in parent)
        {
            // Searches from the end and removes one match per collected listNo; a listNo added
            // twice removes a second product only if two share that listNo.
            for( int o = products.Count; o-- > 0; )
            {
				if( products[ o ].listNo == en ) {
					products.Remove( products[ o ] );
					break;
				}
            }
        }

        for( int i = 0; i < products.Count; i++ )
        {
			if( i >= products.Count ) {
				break;
			}
				
            // Only rows inside the view count get objects now; UpdateList creates the rest lazily
            // as scrolling exposes them.
            if( i < table.viewCount )
                SetItem( i, products[ i ] );
        }

        // max bounds the window in UpdateList and makes Update skip work while the list is empty.
        max = products.Count;
        SetItemSizeParameter( products.Count );
    }

    #region ==================== MonoBehaviour Function ==========
    public override void Update()
    {
        base.Update();

        if( max < 1 )
        return;

        UpdateList();
    }
    #endregion ================ MonoBehaviour Function ==========

    #region ==================== Public Function =================

    // リストを更新します
    public override void UpdateList()
    {
        int idPos = GetIdPos();

        // 最後の更新から変更なし
        if( beforeIdPos == idPos )
            return;

        beforeIdPos = idPos;

        var itemObjects = table.GetComponentsInChildren<InfiniteScrollNekobaaListItem>();
        // Clamps the window size to the smaller of the view count and the number of existing row
        // objects.
        int itemObjectCount = table.viewCount >= itemObjects.Length ? itemObjects.Length : table.viewCount;

        // Scans one row before the top index through the end of the window; example idPos 5 and
        // count 6 checks indexes 4 to 10, skipping any below 0 or at or above max.
        for( int i = idPos - 1; i < idPos + itemObjectCount; i++ )
        {
            if( i < 0 )
                continue;

            if( i > max - 1 )
                continue;

            // 該当プレハブが生成されてるか
            bool isExist = false;
            // A row counts as present when any existing child already has the same listNo.
            foreach( var itemObj in itemObjects )
            {
                if( itemObj.listNo == i )
                    isExist = true;
            }

            if( isExist )
                continue;

            // 生成
            if( i < products.Count )
                SetItem( i, products[ i ] );
        }

        // The base update runs after missing rows have been created.
        base.UpdateList();
    }
	#endregion ================ Public Function =================

	#region ==================== Private Function ================
	/// <summary>
	/// Creates one row under the table, stacked downward by listNo: cellHeight 100 and padding 10
	/// put row 3 at y -330. The object is named by its index, and it is destroyed again if the
	/// prefab lacks the row component or product is null.
	/// </summary>
	private void SetItem( int listNo, InfiniteScrollNekobaaListItem.Product product )
    {
        if( listItemPrefab == null )
            return;

        GameObject o = NGUITools.AddChild( table.gameObject, listItemPrefab );

        Vector3 pos = new Vector3( 0, listNo * -( cellHeight + cellPadiding ), 0 );
        o.transform.localPosition = pos;
        o.name = listNo.ToString();

        var item = o.GetComponent<InfiniteScrollNekobaaListItem>();
        if( item == null || product == null )
        {
            GameObject.DestroyObject( o );
            return;
        }

        item.listNo = listNo;
        item.product = product;

        item.mParentTrans = table.transform;
        item.manager = gameObject;
        item.scrollList = this;

        // Table state is updated before SetData fills the row's contents.
        item.UpdateTableItem();
        item.SetData( product );
    }
    #endregion ================ Private Function ================

    public bool UpdateListItem(uint shopType, uint limitedGemId, bool[] isEnabledAttributes = null)
    {
		List<JewelShopListData> list = mpb.nm.GetNekobaaProductList( shopType, limitedGemId );

		// An empty result leaves the current list untouched and reports false.
		if( list.Count == 0 ) {
			return false;
		}

		Initialize(list, isEnabledAttributes);
        return true;
    }
}
