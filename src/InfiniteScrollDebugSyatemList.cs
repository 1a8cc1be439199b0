/*
 * Builds and maintains an NGUI scrolling list of debug menu entries, creating row objects only for
 * indices near the current scroll position. Initialize sorts the supplied MenuListItemData, wraps
 * each entry in a Menu, spawns rows for the first table.viewCount indices and sizes the scroll
 * area. Update then calls UpdateList every frame, and UpdateList acts only when GetIdPos changes.
 * During scrolling, the row data and each row's title come from the player's debug system data
 * list held by mpb.ed, not from the list given to Initialize. Each row also receives
 * debugAPIPageManager so that its click can reach it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class InfiniteScrollDebugSyatemList : InfiniteScrollBase
{
    /// <summary>
    /// Row data in display order; index i here matches the listNo given to the row spawned for it.
    /// </summary>
    public List<InfiniteScrollDebugSystemListItem.Menu>   menus;
    public DebugAPIPageManager debugAPIPageManager;

//  ----------------------------------------------
	//	プレハブ生成
    //  引数：MenuListItemDataにkeyをつけて配列でほしい
//  ----------------------------------------------
    public void Initialize(List<MenuListItemData> _menuListItemDataList)
    {
        // Without a prefab no row can be spawned, so the method returns before anything is reset,
        // leaving max and the earlier rows as they were.
        if (listItemPrefab == null){ return; }

        //リスト初期化
        ResetListItems(true);

        //表示項目数
        max = _menuListItemDataList.Count;

        //Listを値で並び替え
        _menuListItemDataList.Sort(new MenuListItemData.Comparer());

        // The caller's list has just been sorted in place, so the order of menus, and so each
        // row's listNo, follows MenuListItemData.Comparer.
        menus = new List<InfiniteScrollDebugSystemListItem.Menu>();

        //_menuListItemDataListをベースに値が入った_itemsにパラーメータを入れ替えていく
        for (int i=0; i<max; i++)
        {
            InfiniteScrollDebugSystemListItem.Menu menuitem = new InfiniteScrollDebugSystemListItem.Menu(_menuListItemDataList[i]);
            menus.Add(menuitem);
        }

        //itemsの最大数か、minかで少ない方を回して上から生成
        for (int i=0; i<max; i++)
        {
            if(i >= menus.Count)break;

            InfiniteScrollDebugSystemListItem.Menu menu = menus[i];
            // Only the first table.viewCount indices get rows here; UpdateList creates the rest as
            // the scroll position reaches them.
            if (i < table.viewCount)
            {
                SetItem(menu, i);         //初期配置
            }
        }

        offsetHeight = 50;

        //サイズ設定
        SetItemSizeParameter(max);
    }

//  ----------------------------------------------
	//	更新
//  ----------------------------------------------
	public override void Update () 
    {
        base.Update();

        // An empty list has nothing to fill, so UpdateList is skipped while max is below 1.
        if (max < 1) {return;}

        UpdateList();
	}

//  ----------------------------------------------
	//	インデックス管理
	//	見えている領域のListItemを生成する。
	//	見えていない領域のListItemには生成しない。
	//	（内容の設定、パネルの有効無効がほとんど）
	//	UIScrollViewでも使われているドラッグパネルの移動を利用する
//  ----------------------------------------------
	public override void UpdateList ()
    {
        int curIndex = GetIdPos();

        // beforeIdPos caches the last scroll index, so the child search and row creation below run
        // only on frames where that index has changed.
        if (beforeIdPos == curIndex){ return; }            //変化なしなら何もしない

        beforeIdPos = curIndex;

        // These are the rows already under the table; their listNo values are used below so that
        // no index gets a second row.
        InfiniteScrollDebugSystemListItem[] items = table.GetComponentsInChildren<InfiniteScrollDebugSystemListItem>();

        // When table.viewCount does not exceed the number of existing rows, the window spans
        // items.Length indices; otherwise it spans the whole debug data list.
        int viewCount = (table.viewCount <= items.Length) ? items.Length : mpb.ed.playerParamInfo.getdebugSystemDataList.Count;   //可視項目数

        //curIndex : index値
        for (int i=curIndex-1; i<(curIndex+viewCount); i++)
        {
            // The window starts one index above curIndex, so a partly visible row above the top is
            // also filled; negative indices and indices at or past max are skipped.
            if (i < 0) continue;
            if(i > max-1) continue;

            // max and menus are rebuilt from the player's debug system data list on each pass, so
            // a row spawned here follows that list's current count and order.
            max = mpb.ed.playerParamInfo.getdebugSystemDataList.Count;

            menus = new List<InfiniteScrollDebugSystemListItem.Menu>();

            for (int j = 0; j < max; j++)
            {
                InfiniteScrollDebugSystemListItem.Menu menuitem = new InfiniteScrollDebugSystemListItem.Menu(mpb.ed.playerParamInfo.getdebugSystemDataList[j]);
                menus.Add(menuitem);
            }

            InfiniteScrollDebugSystemListItem.Menu menu = menus[i];   //Listアイテム

            bool isExist = false;

            foreach (InfiniteScrollDebugSystemListItem item in items)
            {
                //アイテムが存在していたら作らない
                if (item.listNo == i)
                {
                    isExist = true;
                }
            }

            // A row already showing index i is kept as it is; only missing indices get a new row.
            if (isExist){ continue; }

            //足りないアイテム
            SetItem(menu, i);         //Listアイテムセット
        }

        // Total height is a fixed 125 units per debug entry, e.g. 10 entries give 1250.
        table.totalHeight = 125 * mpb.ed.playerParamInfo.getdebugSystemDataList.Count;
	}


	/// <summary>
	/// Spawns one row under the table at a y offset taken from its index and fills it; with
	/// cellHeight 100 and cellPadiding 25, index 2 lands at -30 + 2 * -125 = -280.
	/// </summary>
	private void SetItem(InfiniteScrollDebugSystemListItem.Menu _menu ,int _listNo )
	{
        if (listItemPrefab == null ){ return; }

		//リストアイテム追加
	    GameObject item = NGUITools.AddChild(table.gameObject, listItemPrefab);
	    //位置
	    Vector3 pos = new Vector3(0, -30f + _listNo * -(cellHeight + cellPadiding), 0);
		item.transform.localPosition = pos;
		//名前
	    item.name = _listNo.ToString();

		InfiniteScrollDebugSystemListItem listItem = item.GetComponent<InfiniteScrollDebugSystemListItem>();

		//listItemPrefabにコンポーネントがついていなかった場合
		if (listItem == null || _menu == null)
		{
			// A prefab without the row component, or a null menu, yields an object that is
			// destroyed at once, so that index has no row until a later pass adds one.
			DestroyObject(item);
			return;
		}

		//重複登録回避：コンポーネントが同じでも状態を持っているので、直接はいらない
        listItem.listNo = _listNo;
		// The row gets its index, data, parent table and back-references before UpdateTableItem
		// runs. The title passed to SetData is read from the debug system data list at the same
		// index, so _listNo must be a valid index into that list.
		listItem.menu   = _menu;
		listItem.mParentTrans = table.transform;
        listItem.manager = this.gameObject;
        listItem.scrollList = this;
        listItem.UpdateTableItem();
        listItem.SetData(_menu.itemData.menuId,
                            mpb.ed.playerParamInfo.getdebugSystemDataList[_listNo].langId,
                             ref debugAPIPageManager);

    }
}
