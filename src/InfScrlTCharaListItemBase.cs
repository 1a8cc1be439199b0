/*
 * Base class for pooled rows of the character list. The owning list sets listNo, itemData,
 * mParentTrans, manager and scrollList, then calls the subclass's SetItem. Update deactivates the
 * row once its position leaves the table's view band.
 */
using System;
using UnityEngine;

// キャラクター一覧用のスクロールアイテムの基底クラス
public abstract class InfScrlTCharaListItemBase : InfiniteScrollItemBase
{
	public	GameObject			listItemPrefab;					// リスト項目

	// メンバ用変数
	protected	TCharaListItem	listItem		= null;			// 一覧用アイテム
	[NonSerialized]	public		InfScrlTCharaListBase		scrollList		= null;			// スクロールリスト
	[NonSerialized]	public		TCharaListItemDataBase		itemData		= null;			// シーン上のデータ

	//BoxCollider
	public	BoxCollider	collider;		// このアイテムのコライダー
	public	UIButtonScale			uiButtonScale;	//!<	ボタンの拡大縮小

	/// <summary>
	/// データベース
	/// </summary>
	[System.Serializable]
	public class TCharaListItemDataBase
	{
		public int   listNo;		// リストの位置

		//コンストラクタ
		public TCharaListItemDataBase( int listNo )
		{
			this.listNo 			= listNo;
		}
	}

	/// <summary>
	/// 設定
	/// </summary>
	public abstract void SetItem();

	/// <summary>
	/// 起動
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		// -1 marks the row as unbound, so UpdateList's listNo match does not treat a fresh row as
		// row 0.
		listNo       = -1;		// リストの位置初期化
	}

	/// <summary>
	/// Unity更新
	/// </summary>
	public override void Update()
	{
		// A row that was never bound by the list has no parent transform and is left alone.
		if (mParentTrans == null) return;

		if (scroller == null) scroller = mParentTrans.GetComponent<EndlessScroller>();

		Vector3 pos = (mParentTrans.localPosition + mTrans.localPosition);

		// The position is the table's offset plus the row's own offset. With cellHeight 100 and
		// viewCount 6, the row stays active only while y is between -600 and 200.
		if (pos.y > scroller.cellHeight * 2 || pos.y < scroller.cellHeight * -scroller.viewCount)
		{
			gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// アイテムのコライダーの有効/無効を設定します
	/// </summary>
	public void SetItemsCollider(bool isActive)
	{
		collider.enabled	= isActive;
	}
}
