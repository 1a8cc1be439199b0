/*
 * Handles one row of the unit menu list. In Awake it creates the visual menu prefab as a child,
 * and SetData passes each row's data to that child. A tap registers the owning list's rebuild as a
 * callback, then passes the menu id to the UI manager.
 */
using UnityEngine;
using System;

/// <summary>
/// インフィニット・スクロールの個別生成クラス。
/// シーン毎に作る
/// </summary>
public class InfiniteScrollUnitMenuListItem : InfiniteScrollItemBase
{
	public const float LIST_ITEM_MARGIN = 140f;

	/// <summary>リストアイテムの座標管理</summary>
	private Transform m_transform;

	public InfiniteScrollUnitMenuList scrollList;

	public GameObject	menuPrefab;

	/// <summary>
	/// Holds one menu entry's data so the list can store and pass it around.
	/// </summary>
	[Serializable]
	public class Menu
	{
		public MenuListItemData itemData;
		public Menu(MenuListItemData _itemData)
		{
			itemData = _itemData;
		}
	}
	public Menu menu;

	public UnitMenuListItem item;
	/// <summary>
	/// 初期化処理
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		m_transform = transform;
		{
			// The prefab child is created at the row's origin with unit scale; every later SetData
			// call goes to its UnitMenuListItem.
			GameObject child = UnityEngine.Object.Instantiate(menuPrefab) as GameObject;
			Transform t = child.transform;
			t.parent = m_transform;
			t.localScale = Vector3.one;
			t.localPosition = Vector3.zero;
			item = child.GetComponent<UnitMenuListItem>();
		}
	}

	/// <summary>
	/// リストアイテムに表示するデータを設定
	/// </summary>
	/// <param name="_itemData">表示するデータ</param>
	public void SetData(MenuListItemData _itemData)
	{
		// Null data leaves the row's current display unchanged.
		if(_itemData != null) item.SetData(_itemData);
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	public override void Update()
	{
		base.Update();
	}
	/// <summary>
	/// ユニットメニューボタンをタッチした時の処理
	/// </summary>
	public void OnClickSelectUnitMenu()
	{
		// Hands the UI manager a way to rebuild this list later.
		um.ResetUnitMenuScroll = scrollList.InitializeScroll;
		SingleObject<UIManager>.instance.OnClickSelectUnitMenu(menu.itemData.menuId,
			delegate(int id)
			{
				// The callback rebuilds the scroll right away only when the returned id is
				// TokkouChara.
				var menuMode = (UIManager.UnitMenuType)id;
				switch(menuMode)
				{
					case UIManager.UnitMenuType.TokkouChara: scrollList.InitializeScroll(); break;
				}
			}
		);
	}
}
