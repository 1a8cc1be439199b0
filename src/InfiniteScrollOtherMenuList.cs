/*
 * A scrolling list of other-menu entries built from MenuListItemData. Initialize sorts the
 * caller's list in place, wraps each entry in a Menu, spawns a row for every entry around the
 * current scroll index and sizes the scroll area. Update calls UpdateList each frame; when the
 * scroll index changes, it adds rows for any index in the visible window that has none and then
 * runs the base update. Each row is filled straight from its MenuListItemData.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class InfiniteScrollOtherMenuList : InfiniteScrollBase
{
    public List<InfiniteScrollOtherMenuListItem.Menu>   menus;

//  ----------------------------------------------
	//	プレハブ生成
    //  引数：MenuListItemDataにkeyをつけて配列でほしい
//  ----------------------------------------------
    public void Initialize(List<MenuListItemData> _menuListItemDataList)
    {
        // Without a prefab, nothing is reset or built.
        if (!listItemPrefab){ return; }

        //リスト初期化
        ResetListItems();

        //表示項目数
        max = _menuListItemDataList.Count;

        //Listを値で並び替え
        _menuListItemDataList.Sort(new MenuListItemData.Comparer());

        // After the in-place sort, menus[i] and the row's listNo follow the comparer's order.
        menus = new List<InfiniteScrollOtherMenuListItem.Menu>();

        //_menuListItemDataListをベースに値が入った_itemsにパラーメータを入れ替えていく
        for (int i=0; i< max; i++)
        {
            InfiniteScrollOtherMenuListItem.Menu menu = new InfiniteScrollOtherMenuListItem.Menu(_menuListItemDataList[i]);
            menus.Add(menu);
        }

        //itemsの最大数か、minかで少ない方を回して上から生成
        int curIndex = GetIdPos();
        // The window spans max indices starting one above curIndex, so every entry gets a row
        // here; out-of-range indices are skipped.
        for (int i = curIndex - 1; i < curIndex + max; i++)
        {
            if (i < 0){continue;}
            if (i > max - 1){continue;}

            InfiniteScrollOtherMenuListItem.Menu menu = menus[i];
            SetItem(menu, i);         //初期配置
        }

        //オフセット代入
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

        if (beforeIdPos == curIndex){ return; }            //変化なしなら何もしない

        beforeIdPos = curIndex;
        InfiniteScrollOtherMenuListItem[] items
            = table.GetComponentsInChildren<InfiniteScrollOtherMenuListItem>();

        // viewCount is the smaller of table.viewCount and the existing row count, e.g. 5 with 7
        // rows and a viewCount of 5.
        int viewCount = (table.viewCount >= items.Length)
                        ? items.Length : table.viewCount;   //可視項目数

        //curIndex : index値
        for (int i=curIndex-1; i<(curIndex+viewCount); i++)
        {
            if (i < 0){continue;}
            if (i > max - 1){continue;}     //配列エラー防止

            InfiniteScrollOtherMenuListItem.Menu menu = menus[i];   //Listアイテム

            bool isExist = false;
            foreach (InfiniteScrollOtherMenuListItem item in items)
            {
                //アイテムが存在していたら作らない
                if (item.listNo == i)
                {
                    isExist = true;
                }

            }

            // Only indices without a row get one; existing rows keep their content.
            if (isExist){ continue; }
            SetItem(menu, i);         //Listアイテムセット
        }
        base.UpdateList();
    }


//  ----------------------------------------------
	//	プレハブ生成
//  ----------------------------------------------
	private void SetItem(InfiniteScrollOtherMenuListItem.Menu _menu,int _listNo)
	{
        // An index beyond menus returns before anything is instantiated, so no stray row object is
        // created.
        if (menus.Count <= _listNo){ return; }
		//リストアイテム追加
	    GameObject item = NGUITools.AddChild(table.gameObject, listItemPrefab);
	    //位置
	    Vector3 pos = new Vector3(0, -30f + _listNo * -(cellHeight + cellPadiding), 0);
		item.transform.localPosition = pos;
		//名前
	    item.name = _listNo.ToString();
		InfiniteScrollOtherMenuListItem listItem = item.GetComponent<InfiniteScrollOtherMenuListItem>();

		//listItemPrefabにコンポーネントがついていなかった場合
		if (listItem == null || _menu == null)
		{
            // A prefab lacking the row component, or a null menu, has its new object destroyed,
            // and that index stays empty.
            DestroyObject(item);
			return;
		}

		//重複登録回避：コンポーネントが同じでも状態を持っているので、直接はいらない
        listItem.listNo = _listNo;
		listItem.menu   = _menu;
		listItem.mParentTrans = table.transform;
        listItem.manager = this.gameObject;
        listItem.scrollList = this;
        listItem.UpdateTableItem();

        // The row's display is filled from the MenuListItemData itself; its menu id also drives
        // the click handler through listItem.menu.
        listItem.SetData(_menu.itemData);
    }
}
