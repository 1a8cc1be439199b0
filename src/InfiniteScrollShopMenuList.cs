/*
 * Builds a scrolling shop menu list from menu data. Initialize sorts the entries, drops those
 * whose menu ID is filtered out, and creates row objects only for the first rows that fit the
 * table's view count. Each frame, Update calls UpdateList, which reads the current scroll position
 * and creates any row in the window around it that has no instance yet. Rows are matched by their
 * listNo, so menus, max and each row's listNo must stay consistent between Initialize and later
 * updates.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/*
 * 無限スクロールテーブル
 * 
 */
public class InfiniteScrollShopMenuList :  InfiniteScrollBase
{
    public List<InfiniteScrollShopMenuListItem.Menu> menus;

    public void Initialize(List<MenuListItemData> _menuListItemDataList,bool isExistLimitedShop)
    {
        // Empty input returns before the reset, so rows from any earlier call stay in place.
        if (_menuListItemDataList.Count < 1)
        {
            return;
        }

		// PvP解禁状態を保持(オブジェクトが削除されていることもあるため)
		bool isExsistPvP = ed.isExsistOpenPvP;

        // リセット
        ResetListItems(false);

        // max counts the unfiltered entries, so the loops below also check menus.Count, since
        // filtering can leave fewer menus than max.
        max = _menuListItemDataList.Count;

        // menu
        // IDでソートしてから取り込む
        _menuListItemDataList.Sort(new MenuListItemData.Comparer());
        menus = new List<InfiniteScrollShopMenuListItem.Menu>();
        for (int i = 0; i < max; i++)
        {
			// PvP未解禁状態ではIDが2を除外する
			if(!isExsistPvP && _menuListItemDataList[i].menuId == 2)
			{
				continue;
			}

			// Menu ID 8 is skipped unless the caller reports a limited shop.
			if(!isExistLimitedShop && _menuListItemDataList[i].menuId == 8)
			{
				continue;
			}

            InfiniteScrollShopMenuListItem.Menu menu
                = new InfiniteScrollShopMenuListItem.Menu(_menuListItemDataList[i]);
            menus.Add(menu);
        }

        for (int i = 0; i < max; i++)
        {
            if (i >= menus.Count)
            {
                break;
            }
            InfiniteScrollShopMenuListItem.Menu menu = menus[i];
            // Only the first table.viewCount rows are created here; UpdateList creates the rest as
            // the list scrolls.
            if (i < table.viewCount)
            {
                SetItem(menu, i);
            }
        }
        offsetHeight = 50f;
        // The scroll size comes from the filtered count, not from max.
        SetItemSizeParameter(menus.Count);
    }

    public override void Update()
    {
        base.Update();
        if (max < 1)
        {
            return;
        }

        UpdateList();
    }
    
    public override void UpdateList()
    {
        int id = GetIdPos(false);
        // Nothing is rebuilt while the position index is unchanged, so rows are looked up only
        // when scrolling crosses a row boundary.
        if (beforeIdPos == id)
        {
            return;
        }
        beforeIdPos = id;

        int viewCount = 0;
        InfiniteScrollShopMenuListItem[] viewInfiniteScrollItems
            = table.GetComponentsInChildren<InfiniteScrollShopMenuListItem>();

        // The window length is the smaller of the table's view count and the number of rows
        // currently under the table.
        if (table.viewCount < viewInfiniteScrollItems.Length)
        {
            viewCount = table.viewCount;
        }
        else
        {
            viewCount = viewInfiniteScrollItems.Length;
        }

        // The window starts one row above the position index, and negative indices or indices past
        // the menus are skipped. For example, id 5 with viewCount 4 checks indices 4 to 8.
        int from_i = id - 1;
        for (int i = from_i; i < id + viewCount; i++)
        {
            if (i < 0)
            {
                continue;
            }

            if (i > max - 1)
            {
                continue;
            }
            if (menus.Count <= i)
            {
                continue;
            }
            InfiniteScrollShopMenuListItem.Menu menu = menus[i];

            // 現在の表示に同じ要素があるか確認
            bool isExist = false;
            foreach (InfiniteScrollShopMenuListItem viewInfiniteScrollItem in viewInfiniteScrollItems)
            {
                if (viewInfiniteScrollItem.listNo == i)
                {
                    isExist = true;
                }
            }

            if (isExist)
            {
                continue;
            }
            SetItem(menu, i);
        }


        base.UpdateList();
    }

    private void SetItem(InfiniteScrollShopMenuListItem.Menu _menu, int _listNo)
    {
        if (listItemPrefab == null)
        {
            return;
        }
        GameObject item = NGUITools.AddChild(table.gameObject,listItemPrefab);
        // Rows are stacked downward from y = -30. With cellHeight 100 and cellPadiding 10, row 2
        // sits at -30 - 2 × 110 = -250.
        item.transform.localPosition = new Vector3(0, -30 + _listNo * -(cellHeight + cellPadiding), 0);
        item.name = _listNo.ToString();
        InfiniteScrollShopMenuListItem menu = item.GetComponent<InfiniteScrollShopMenuListItem>();
        // The new object is destroyed when the prefab has no row component or no menu was passed,
        // so no blank row is left in the table.
        if (menu == null)
        {
            UnityEngine.Object.DestroyObject(item);
            return;
        }

        if (_menu == null)
        {
            UnityEngine.Object.DestroyObject(item);
            return;
        }
        // These fields are set before UpdateTableItem and SetData run, so both see the row's
        // number, menu and owners.
        menu.listNo = _listNo;
        menu.name = _menu.itemData.langId;
        menu.menu = _menu;
        menu.mParentTrans = table.transform;
        menu.manager = this.gameObject;
        menu.scrollList = this;
        menu.UpdateTableItem();
        menu.SetData(_menu);

    }

}
