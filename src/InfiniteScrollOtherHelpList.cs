/*
 * A scrolling list of help topics with two entry points. One Initialize builds top-level entries
 * from HelpMainDirectory items; the other builds entries from one directory's HelpSubDirectory
 * items. Both filter by the user's country code and player rank, wrap the kept entries in Menu
 * objects tagged Main or Sub, spawn rows around the current scroll index and size the scroll area
 * from the number kept. Update then drives UpdateList each frame; when the scroll index changes,
 * it fills in rows for newly reached indices and then calls the base class.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class InfiniteScrollOtherHelpList : InfiniteScrollBase
{
    public List<InfiniteScrollOtherHelpListItem.Menu>   menus;
    public GameObject helpListItemPrefabs;


//  ----------------------------------------------
	//	プレハブ生成
    //  引数：MenuListItemDataにkeyをつけて配列でほしい
//  ----------------------------------------------
    public void Initialize(List<HelpMainDirectory> _mainHelpList)
    {
        // An empty source list returns before the old rows are reset, so whatever was shown before
        // stays.
        if (_mainHelpList.Count < 1){ return; }

        //リスト初期化
        ResetListItems();

        menus = new List<InfiniteScrollOtherHelpListItem.Menu>();

        for (int i=0; i<_mainHelpList.Count; i++)
        {
            // no is the index in the source list, not in menus, and the two differ once entries
            // are filtered. For example, if entry 1 of 3 is dropped, source entry 2 becomes
            // menus[1] but keeps listNo 2, which the click handler stores as the selected help
            // index.
            int no = i;     //リスト番号として値取り込み
            // A main entry is kept only if at least one of its sub-entries passes the country
            // check and at least one passes the rank check; these need not be the same sub-entry.
            if (this.ChkSubHelpList(_mainHelpList[i].m_subDirectory) == false)
            {
                continue;
            }

            if (this.ChkSubHelpListPlayerRank(_mainHelpList[i].m_subDirectory) == false)
            {
                continue;
            }

            string title = ed.GetLanguageData(_mainHelpList[i].LangId);
            InfiniteScrollOtherHelpListItem.Menu menu
                        = new InfiniteScrollOtherHelpListItem.Menu(no, title, HelpListType.Main);
            menus.Add(menu);
        }
        //表示項目数
        max = menus.Count;

        //itemsの最大数か、minかで少ない方を回して上から生成
        int curIndex = GetIdPos();
        // The window spans max indices starting one above curIndex, so every kept entry gets a row
        // here; indices outside 0..max-1 are skipped.
        for (int i = curIndex - 1; i < curIndex + max; i++)
        {

            if (i < 0) {continue;}
            if (i > max - 1) {continue;}

            InfiniteScrollOtherHelpListItem.Menu menu = menus[i];
            SetItem(menu, i);         //初期配置
        }

        //オフセット代入
        offsetHeight = 50;

        //サイズ設定
        SetItemSizeParameter(max);
    }

    /// <summary>
    /// Returns true at the first sub-entry visible in the user's country. Country id 1 needs code
    /// JP, id 2 needs any other code, and any other id counts as visible everywhere. An empty list
    /// returns false.
    /// </summary>
    public bool ChkSubHelpList(List<HelpSubDirectory> _subHelpList)
    {
        foreach (HelpSubDirectory subHelpObj in _subHelpList)
        {
            switch (subHelpObj.m_countryId)
            {
                case 1:
                    if (ed.userInfo.country_code == "JP")
                    {
                        return true;
                    }
                    break;
                case 2:
                    if (ed.userInfo.country_code != "JP")
                    {
                        return true;
                    }
                    break;
                default:
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true at the first sub-entry that has no rank limit (0) or whose limit is above the
    /// player's rank; with rank 5, a limit of 6 passes and a limit of 5 does not. An empty list
    /// returns false.
    /// </summary>
    public bool ChkSubHelpListPlayerRank(List<HelpSubDirectory> _subHelpList)
    {
        foreach (HelpSubDirectory subHelpObj in _subHelpList)
        {
            if (subHelpObj.m_LimitedPlayerRank == 0)
            {
                //プレイヤーランク制限なし
                return true;
            }

            if((int)ed.getPlayerRank < subHelpObj.m_LimitedPlayerRank)
            {
                return true;
            }
        }
        return false;
    }

//  ----------------------------------------------
	//	プレハブ生成
    //  引数：MenuListItemDataにkeyをつけて配列でほしい
//  ----------------------------------------------
    public void Initialize(List<HelpSubDirectory> _subHelpList)
    {
        // Same empty-list early exit as the main-directory overload, leaving the current rows in
        // place.
        if (_subHelpList.Count < 1){ return; }

        //リスト初期化
        ResetListItems();

        menus = new List<InfiniteScrollOtherHelpListItem.Menu>();

        for (int i=0; i<_subHelpList.Count; i++)
        {
            int no = i;         //リスト番号として値取り込み

            int countryId = _subHelpList[i].m_countryId;

            // The country filter matches ChkSubHelpList: id 1 is kept only for JP, id 2 only for
            // other codes, and any other id is always kept. The continue moves on to the next
            // sub-entry.
            switch(countryId)
            {
                case 1:
                    if (ed.userInfo.country_code != "JP")
                    {
                        //国を参照しない場合は処理を抜ける
                        continue;
                    }
                    break;
                case 2:
                    if (ed.userInfo.country_code == "JP")
                    {
                        //国を参照しない場合は処理を抜ける
                        continue;
                    }
                    break;
            }
            // A nonzero rank limit hides the entry once the player's rank reaches it; this is the
            // same bound ChkSubHelpListPlayerRank uses.
            if(_subHelpList[i].m_LimitedPlayerRank != 0
                && (int)ed.getPlayerRank >= _subHelpList[i].m_LimitedPlayerRank)
            {
                //参照しているヘルプのランク制限で指定しているランク以上であった場合は処理を抜ける
                continue;
            }

            string title = ed.GetLanguageData(_subHelpList[i].m_titleLangId);
            InfiniteScrollOtherHelpListItem.Menu menu
                        = new InfiniteScrollOtherHelpListItem.Menu(no, title, HelpListType.Sub);
            menus.Add(menu);
        }
        //表示項目数
        max = menus.Count;

        //itemsの最大数か、minかで少ない方を回して上から生成
        int curIndex = GetIdPos();
        // The same full-range spawn as the main overload; offsetHeight is not assigned in this
        // overload.
        for (int i = curIndex - 1; i < curIndex + max; i++)
        {

            if (i < 0) {continue;}
            if (i > max - 1) {continue;}

            InfiniteScrollOtherHelpListItem.Menu menu = menus[i];
            SetItem(menu, i);         //初期配置
        }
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
        InfiniteScrollOtherHelpListItem[] items
                = table.GetComponentsInChildren<InfiniteScrollOtherHelpListItem>();
        // viewCount is the smaller of table.viewCount and the number of existing rows; with 8 rows
        // and a viewCount of 6, the window covers 6 indices starting at curIndex-1.
        int viewCount = (table.viewCount >= items.Length)? items.Length : table.viewCount;   //可視項目数

        //curIndex : index値
        for (int i=curIndex-1; i<(curIndex+viewCount); i++)
        {
            //データ範囲外
            if (i < 0)       continue;
            if(i >= max)     continue;

            InfiniteScrollOtherHelpListItem.Menu menu = menus[i];   //Listアイテム

            bool isExist = false;

            foreach (InfiniteScrollOtherHelpListItem item in items)
            {
                //アイテムが存在していたら作らない
                if (item.listNo == i)
                {
                    isExist = true;
                }

            }

            // Indices that already have a row are left alone, so each index is spawned at most
            // once per pass.
            if (isExist){ continue; }
            SetItem(menu, i);         //Listアイテムセット
        }
        base.UpdateList();
    }


//  ----------------------------------------------
	//	プレハブ生成
//  ----------------------------------------------
	private void SetItem(InfiniteScrollOtherHelpListItem.Menu _menu
                            ,int _listNo)
	{
		//リストアイテム追加
	    GameObject item = NGUITools.AddChild(table.gameObject, helpListItemPrefabs);
	    //位置
	    Vector3 pos = new Vector3(0, -30f + _listNo * -(cellHeight + cellPadiding), 0);
		// Rows are stacked downward from y = -30, moving by cellHeight plus cellPadiding per
		// index.
		item.transform.localPosition = pos;
		//名前
	    item.name = _listNo.ToString();
		InfiniteScrollOtherHelpListItem listItem = item.GetComponent<InfiniteScrollOtherHelpListItem>();

		//listItemPrefabにコンポーネントがついていなかった場合
		if (listItem == null || _menu == null)
		{
            // A prefab without InfiniteScrollOtherHelpListItem, or a null menu, leaves no row for
            // this index.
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

        // The row shows the menu's title and is given the source-list number, not the row index
        // _listNo.
        listItem.SetData(_menu.listNo , _menu.listTitle);
    }
}
