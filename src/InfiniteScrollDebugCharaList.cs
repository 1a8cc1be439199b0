/*
 * Drives a scrolling debug list of character menu rows on an NGUI table. Initialize wraps each
 * caller entry in a Menu and builds row objects only for the first table.viewCount entries. Update
 * then calls UpdateList every frame, which adds rows near the scroll position that have no object
 * yet. SetItem turns one Menu into a placed row and passes it the shared DebugAPIPageManager.
 * Initialize has to run first, because UpdateList indexes into menus.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class InfiniteScrollDebugCharaList : InfiniteScrollBase
{
	public List<InfiniteScrollDebugCharaListItem.Menu> menus;
	public DebugAPIPageManager debugAPIPageManager;

	//===============================================
	//UnityMethod
	//===============================================
	public void Initialize(List<MenuListItemData> _menuListItemDataList)
	{
		// Without a prefab nothing is reset or built, and menus keeps whatever it held before.
		if(listItemPrefab == null) return;

		ResetListItems(true);

		max = _menuListItemDataList.Count;
        
		// List.Sort reorders the caller's list in place, so row index n follows the comparer's
		// order rather than the order passed in.
		_menuListItemDataList.Sort(new MenuListItemData.Comparer());

		menus = new List<InfiniteScrollDebugCharaListItem.Menu>();

		//アイテムの情報をリスト
		for(int i = 0; i < max; ++i)
		{
			MenuListItemData itemData = _menuListItemDataList[i];
			var m = new InfiniteScrollDebugCharaListItem.Menu(itemData);
			menus.Add(m);
		}

		//アイテムの描画処理
		for(int n = 0; n < max; ++n)
		{
			if(n >= menus.Count) break;

			var menu = menus[n];
			// Only visible rows are built here; the rest are created by UpdateList as the view
			// scrolls.
			if(n < table.viewCount)
			{
				SetItem(menu, n);
			}
		}

		//以下メインスクロール時とかの処理
		offsetHeight = 50f;
		SetItemSizeParameter(max);
	}

	public override void Update()
	{
		base.Update();
		if(max < 1) return;
		UpdateList();
	}

	public override void UpdateList()
	{
		//updateListだけど、実質スクロール時の描画処理の実態です
		int getPos = GetIdPos(false);

		// Rows are rebuilt only when the scroll index changes, so a still view costs one GetIdPos
		// call per frame.
		if(beforeIdPos == getPos) return;
		beforeIdPos = getPos;

		//その瞬間の、スクロール範囲の中にあるアイテムオブジェクトを全部とる
		var infiniteScrollList = table.GetComponentsInChildren<InfiniteScrollDebugCharaListItem>();

		//スクロール範囲内のアイテムオブジェクト数分描画
		int d = (table.viewCount <= infiniteScrollList.Length) ? infiniteScrollList.Length : ed.playerParamInfo.getDebugDialogDataList.Count;
		max = ed.playerParamInfo.getDebugDialogDataList.Count;
		// The window starts one row above getPos so that a partly visible row is covered. For
		// example, getPos 4 with d 6 visits n = 3 to 9, and indices below 0 or past max-1 are
		// skipped.
		for(int n = getPos - 1; n < (getPos + d); ++n)
		{
			if(n < 0)
			{
				continue;
			}
			if(n > max-1) 
			{
				continue;
			}

			//最大数以下なら、表示
			var menu = menus[n];
			bool isFindFlag = false;

			foreach (var child in infiniteScrollList)
			{
				if(child.listNo == n)
				{
					isFindFlag = true;
				}
			}

			if(isFindFlag) continue;

			//n番目にすでにプレハブがあったらとばす
			SetItem(menu, n);
		}
		table.totalHeight = (int)(125 * ed.playerParamInfo.getDebugDialogDataList.Count);
	}
	//===============================================
	//PrivateMethod
	//===============================================
	private void SetItem(InfiniteScrollDebugCharaListItem.Menu _menu, int _listNo)
	{
		if(listItemPrefab == null) return;

		var menuPrefab = NGUITools.AddChild(table.gameObject, listItemPrefab);
		// Rows stack downward from y = -30; with cellHeight 100 and cellPadiding 25, row 2 sits at
		// -30 - 250 = -280.
		var squarePos = new Vector3(0f, ((float)(( -30f ) + (_listNo * -(cellHeight + cellPadiding))))+0f, 0f);
		menuPrefab.transform.localPosition = squarePos;

		//プレハブにコンポーネント用スクリプトつける
		var sampleScript = menuPrefab.GetComponent<InfiniteScrollDebugCharaListItem>();

		//プレハブのディレクトリ名をIDに変更
		menuPrefab.name = _listNo.ToString();

		// A prefab without the row component, or a null menu, leaves no object behind.
		if(sampleScript == null || _menu == null)
		{
			DestroyObject(menuPrefab);
			return;
		}

		sampleScript.listNo = _listNo;
		sampleScript.menu = _menu;
		sampleScript.mParentTrans = (table.transform as Transform);
		sampleScript.manager = this.gameObject;
		sampleScript.scrollList = this;
		sampleScript.UpdateTableItem();
		sampleScript.SetData( _menu.itemData.menuId, _menu.itemData.langId, ref debugAPIPageManager );
	}
}
