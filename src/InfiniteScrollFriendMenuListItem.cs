/*
 * Wraps one friend-menu row in the infinite list. Awake instantiates the menu prefab as a child
 * and keeps its FriendMenuListItem, SetData forwards data to it, and a click passes the stored
 * menu id to the UI manager.
 */
using System;
using UnityEngine;

/**
 * 無限スクロールフレンドメニューリストアイテム.
 */
public class InfiniteScrollFriendMenuListItem : InfiniteScrollItemBase
{
	#region Constant variable.

	// 一段の間隔
	public const float LIST_ITEM_MARGIN = 140f;
	#endregion

	#region Public.

	// リストスクロール
	public InfiniteScrollFriendMenuList scrollList;
	
	// 変遷リストプレハブ
	public GameObject menuPrefab;
	
	// 変遷リスト
	public Menu menu;
	public FriendMenuListItem item;
	#endregion
	
	#region Private.

	// トランスフォーム
	private Transform m_transform;
	#endregion
	#region Function.

	/**
	 * 初期化.
	 */
	public override void Awake()
	{
		// 親処理
		base.Awake();
		
		// トランスフォーム
		m_transform = transform;
		
		// プレハブを生成
		GameObject prefab = UnityEngine.Object.Instantiate(menuPrefab) as GameObject;
		// The clone is parented at the row's origin with unit scale so that it lines up with the
		// row.
		Transform tra = prefab.transform;
		tra.parent = m_transform;
		tra.localScale = Vector3.one;
		tra.localPosition = Vector3.zero;

		// スクリプト取得.
		item = prefab.GetComponent<FriendMenuListItem>();
	}

	/**
	 * データセット.
	 */
	public void SetData(MenuListItemData _itemData)
	{
		// Relies on Awake having already filled item from the instantiated prefab.
		item.SetData(_itemData);
	}
	
	/**
	 * Update.
	 */
	public override void Update()
	{
		// 親処理
		base.Update();
	}

	/**
	 * フレンドメニュー選択.
	 */
	public void OnClickSelectFriendMenu()
	{
		// UIマネージャー内でタップ処理を呼ぶ
		SingleObject<UIManager>.instance.OnClickSelectFriendMenu(this.menu.itemData.menuId);
	}
	#endregion
	#region Model.

	/**
	 * メニュー.
	 */
	[Serializable]
	public class Menu
	{
		/**
		 * 初期化.
		 */
		public Menu(MenuListItemData _itemData)
		{
			// コンストラクタ
			itemData = _itemData;
		}
		/// <summary>
		/// Set by the list when the row is created, and read when the row is clicked.
		/// </summary>
		public MenuListItemData itemData;
	}
	#endregion
}
