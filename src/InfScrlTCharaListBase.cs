/*
 * Drives a vertical list that reuses a small pool of row objects. Initialize clears the table,
 * lets the subclass read its arguments through CastData, creates at most table.viewCount rows
 * through CreateItem, lays them out, then sizes the scroll area. Each frame Update calls
 * UpdateList. UpdateList gets a position from GetIdPos and, only when it differs from the previous
 * frame, walks that window of itemDatas. For each index it reactivates the row already bound to
 * that listNo, or rebinds a pooled row through SetItem. Subclasses must fill itemDatas with at
 * least max entries before UpdateList runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class InfScrlTCharaListBase : InfiniteScrollBase
{
	/// <summary>
	/// Written over the x position of the scroll bar that the base class creates, in
	/// CreateScrollBar.
	/// </summary>
	public float						scrollBarPositionX	= 0.0f;		// スクロールバー位置
	public float						scrollBarScaleX		= 0.0f;		// スクロールバーサイズ

	// メンバ変数
	protected List<InfScrlTCharaListItemBase>					items		= null;		// アイテム
	/// <summary>
	/// Indexed by list position. The listNo of each entry is matched against item.listNo to find
	/// the row that is already bound.
	/// </summary>
	protected List<InfScrlTCharaListItemBase.TCharaListItemDataBase>	itemDatas	= null;		// アイテムのデータ

	/// <summary>
	/// 可変長引数のキャスト
	/// </summary>
	/// <param name="data"> 可変長引数配列 </param>
	/// <returns> true:成功 false:失敗 </returns>
	public abstract bool CastData( params object[] data );

	/// <summary>
	/// アイテム用のデータを生成します。
	/// </summary>
	/// <returns> アイテム用のデータリスト </returns>
	public abstract List<InfScrlTCharaListItemBase.TCharaListItemDataBase> CreateItemDatas( params object[] values );

	/// <summary>
	/// アイテムを生成します。
	/// </summary>
	/// <param name="listNo"> リストの番号 </param>
	/// <returns> 生成したアイテム </returns>
	protected abstract InfScrlTCharaListItemBase CreateItem( int listNo );

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="data"> 可変長引数 </param>
	public void Initialize( params object[] data )
	{
		try{
			// リストの初期化
			ResetListItems( false );

			// Moves the table back to the top before the rows are rebuilt.
			table.MovePosition(0);

			// データのキャストに失敗していたら終了
			if(!CastData(data))
			{
				return;
			}

			// アイテムの生成
			items	= new List<InfScrlTCharaListItemBase>();

			// アイテム数分作成
			for (int i = 0; i < max; ++i)
			{
				// 表示件数上限に達したら終了
				if( i >= table.viewCount ) break;

				// A null result is skipped, so the pool can end up with fewer than viewCount rows.
				InfScrlTCharaListItemBase item = CreateItem(i);

				if (item)
				{
					items.Add(item);
				}
			}

			// リストを更新
			UpdateList();

			//リストのスクロール位置初期化
			table.mDeltaScrollY	= 0;

			// スクロールができるかセット
			SetItemSizeParameter( max );
		}
		catch(UnityException){
		}
	}

	// 毎フレーム更新
	public override void Update()
	{
		base.Update();

		// With no data there is nothing to lay out, so UpdateList is not run.
		if( max < 1 ) return;

		UpdateList();
	}

	/// アイテムの更新
	void SetItem( int listNo, InfScrlTCharaListItemBase.TCharaListItemDataBase itemData )
	{
		if( itemData == null ) return;

		// listNo covers all the data, but the pool holds at most viewCount rows, so the pool slot
		// is taken from the range 0..viewCount-1.
		int itemNo = NTMath.RotateClamp( listNo, 0, table.viewCount - 1 );
		InfScrlTCharaListItemBase item = items[itemNo];
		// The row pitch is the cell height plus the padding. With cellHeight 100 and cellPadiding
		// 8, listNo 3 gives y = -324.
		Vector3 position = new Vector3( 0.0f, listNo * -( this.cellHeight + this.cellPadiding ), 0.0f );;

		item.gameObject.transform.localPosition	= position;
		// The object name is the list number, which makes each row easy to spot in the hierarchy.
		item.gameObject.name					= listNo.ToString();
		item.listNo								= listNo;
		item.itemData							= itemData;
		// These back references let the row's Update read the table's position and reach its
		// owning list.
		item.mParentTrans						= table.transform;
		item.manager							= this.gameObject;
		item.scrollList							= this;
		item.SetItem();

		item.gameObject.SetActive( true );

		// 初期化
		item.uiButtonScale.Reset();
	}

	/// <summary>
	/// 全セル更新
	/// </summary>
	public override void UpdateList()
	{
		// The loop treats this value as the first list index of the visible window.
		int idPos = GetIdPos( false );

		// 変わってないなら抜ける
		if( beforeIdPos == idPos ) return;
		// Caching the value lets later frames skip the work. ResetListItems sets it to -1 so the
		// next call runs.
		beforeIdPos = idPos;

		// テーブル内のセル数と配列のサイズの少ない方
		int length	= ( ( table.viewCount >= items.Count ) ? items.Count : table.viewCount );

		// 表示位置のみアクティブに
		for( int i = idPos; i < idPos + length; ++i )
		{
			// 捨てるセルを探す || 下にシフト
			if( i < 0 ) continue;

			//データ数Max以下から生成
			if( i >= max ) continue;

			// The loop skips negative indices and indices at or above max. For example, idPos -1
			// with length 5 and max 3 visits -1..3 and binds only 0, 1 and 2.
			InfScrlTCharaListItemBase.TCharaListItemDataBase tCharaListItemData = itemDatas[ i ];
			bool isCollect = false;
			InfScrlTCharaListItemBase item = null;

			// 格納済データの検索
			foreach( InfScrlTCharaListItemBase listItem in items )
			{
				// Rows are found by listNo, so a row keeps matching its old index until SetItem
				// rebinds it.
				if( listItem.listNo == tCharaListItemData.listNo )
				{
					item	= listItem;
					isCollect = true;
					break;
				}
			}

			// 格納されていたならアクティブに
			if(isCollect)
			{
				if( !item.gameObject.activeSelf ) item.gameObject.SetActive(true);
			}
			else
			{
				// 見つからないならアイテムを更新
				SetItem( i, tCharaListItemData );
			}
		}

		// The base update runs after the rows have been placed.
		base.UpdateList();
	}

	/// <summary>
	/// スクロールバーを生成・再生成・破棄
	/// </summary>
	public override void CreateScrollBar()
	{
		// The base call resolves the panel and creates or removes the bar. This override then
		// replaces only the x position and x scale.
		base.CreateScrollBar();

		if( scrollBarObj == null ) return;

		// スクロールバーサイズを変更
		Vector3 pos = scrollBarObj.transform.localPosition;
		Vector3 scale = scrollBarObj.transform.localScale;

		pos.x   = scrollBarPositionX;
		scale.x = scrollBarScaleX;
		scrollBarObj.transform.localPosition   = pos;
		scrollBarObj.transform.localScale	   = scale;
	}


	/// <summary>
	/// スクロール情報を再設定します。
	/// </summary>
	public void SetScrollInfo()
	{
		// セルサイズ設定（セル数＊セルサイズ＋メニューの高さ）
		totalHeight	= cellHeight * max + cellPadiding * ( max + 1 );

		// Panelのリサイズ
		BoxCollider collider = table.GetComponent<Collider>() as BoxCollider;
		// With cellHeight 100, padding 8 and max 3, totalHeight is 300 + 32 = 332, and the center
		// y is -166 + 50 = -116, so the top edge sits half a cell above the first row's origin.
		collider.size		= new Vector3( cellWidth, totalHeight, 1 );
		collider.center 	= new Vector3( 0, ( totalHeight * -0.5f ) + ( cellHeight * 0.5f ), 0 );

		// Tableのサイズ変更
		table.totalHeight	= totalHeight + offsetHeight;

		// セルの高さ格納
		contentsHeight		= cellHeight + cellPadiding;

		// スクロールできなくなったらスクロールバーを隠す
		if( table.totalHeight <= Panel.height )
		{
			// When the content fits inside the panel, the bar is hidden and left uninitialized.
			if( ScrollBarClass != null ) ScrollBarClass.gameObject.SetActive( false );
			return;
		}
		else
		{
			if( ScrollBarClass != null ) ScrollBarClass.gameObject.SetActive( true );
		}

		// スクロールバーの初期化
		if( ScrollBarClass != null )
		{
			// Resetting the state to Start lets the base Update handle the slide-in again.
			state = PageMenuSlideIn.State.Start;

			ScrollBarClass.Initalize( table, Panel.height );
			ScrollBarClass.NobPosReset();
		}
	}

	/// <summary>
	/// アイテムのコライダーの有効/無効を設定します
	/// </summary>
	/// <param name="isActive"> true:有効にする </param>
	public void SetItemsCollider(bool isActive)
	{
		// Passes the flag on to each pooled row's own collider.
		foreach(InfScrlTCharaListItemBase item in items)
		{
			item.SetItemsCollider( isActive );
		}
	}
}
