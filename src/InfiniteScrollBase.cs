using System;
using UnityEngine;

/// <summary>
/// 無限スクロールリストのベース (InfiniteScrollExBase に行の高さ固定のリスト用の機能を足したもの)
/// </summary>
public class InfiniteScrollBase : InfiniteScrollExBase
{
	/// <summary> アイテムの縦幅 </summary>
	public float cellHeight;

	/// <summary> 1行分の高さ (cellHeight + cellPadiding) </summary>
	protected float contentsHeight;

	public virtual void Start()
	{
	}

	/// <summary>
	/// 表示の先頭の行番号。_isCheckChange なら前回 (beforeIdPos) と同じ時は -1 を返し、違えば beforeIdPos を更新する
	/// </summary>
	public int GetIdPos( bool _isCheckChange = false )
	{
		int idPos = Mathf.Max( 0, (int)( table.transform.localPosition.y / ( cellHeight + cellPadiding ) ) );
		if( _isCheckChange )
		{
			if( idPos == beforeIdPos ){ return -1; }
			beforeIdPos = idPos;
		}
		return idPos;
	}

	/// <summary> アイテム数から全体の縦幅を決める </summary>
	protected void SetItemSizeParameter( int _itemMax )
	{
		SetItemSizeParameter( _itemMax * ( cellHeight + cellPadiding ), _itemMax, cellHeight * 0.5f );
	}

	/// <summary> 指定の行が先頭に来るまでスクロールしてから callback </summary>
	protected void SetAutoScroll( int _index, Action _callback )
	{
		float range = table.totalHeight - table.windowHeight;
		table.MovePosition( range > 0 ? Mathf.Clamp01( _index * ( cellHeight + cellPadiding ) / range ) : 0f );
		beforeIdPos = -1;
		UpdateList();
		if( _callback != null ){ _callback(); }
	}
}
