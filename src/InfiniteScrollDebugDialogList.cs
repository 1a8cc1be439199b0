/*
 * Drives the scrolling list of debug dialog entries, using the same lazy row building as the other
 * debug lists. Initialize sorts the caller's entries, wraps each in a Menu and creates objects for
 * the visible rows only. UpdateList, called from Update every frame, adds the rows that scroll
 * into range. SetItem positions each new row and passes it the menu id, text and
 * DebugAPIPageManager. An empty list leaves max at 0, so Update never calls UpdateList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class InfiniteScrollDebugDialogList : InfiniteScrollBase
{
	public List<InfiniteScrollDebugDialogListItem.Menu> menus;
	public DebugAPIPageManager debugAPIPageManager;

	//===============================================
	//UnityMethod
	//===============================================
	public void Initialize(List<MenuListItemData> _menuListItemDataList)
	{
		if(listItemPrefab == null) return;

		ResetListItems(true);

		max = _menuListItemDataList.Count;
        
		// The sort changes the caller's list in place, so row n is the n-th entry in comparer
		// order.
		_menuListItemDataList.Sort(new MenuListItemData.Comparer());

		menus = new List<InfiniteScrollDebugDialogListItem.Menu>();

		//アイテムの情報をリスト
		for(int i = 0; i < max; ++i)
		{
			MenuListItemData itemData = _menuListItemDataList[i];
			var m = new InfiniteScrollDebugDialogListItem.Menu(itemData);
			menus.Add(m);
		}

		//アイテムの描画処理
		for(int n = 0; n < max; ++n)
		{
			if(n >= menus.Count) break;

			var menu = menus[n];
			// Rows past viewCount are left for UpdateList.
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

		// beforeIdPos makes repeat calls at the same scroll index do nothing.
		if(beforeIdPos == getPos) return;
		beforeIdPos = getPos;

		//その瞬間の、スクロール範囲の中にあるアイテムオブジェクトを全部とる
		var infiniteScrollList = table.GetComponentsInChildren<InfiniteScrollDebugDialogListItem>();

		//スクロール範囲内のアイテムオブジェクト数分描画
		int d = (table.viewCount <= infiniteScrollList.Length) ? infiniteScrollList.Length : ed.playerParamInfo.getDebugDialogDataList.Count;
		max = ed.playerParamInfo.getDebugDialogDataList.Count;
		// d is the number of existing row objects when at least viewCount exist; otherwise it is
		// the full entry count. The loop covers getPos - 1 through getPos + d - 1.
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

			// An index that already has a row object with that listNo is not built again.
			if(isFindFlag) continue;

			//n番目にすでにプレハブがあったらとばす
			SetItem(menu, n);
		}
		// Content height is 125 per entry, so 8 entries give 1000.
		table.totalHeight = (int)(125 * ed.playerParamInfo.getDebugDialogDataList.Count);
	}
	//===============================================
	//PrivateMethod
	//===============================================
	private void SetItem(InfiniteScrollDebugDialogListItem.Menu _menu, int _listNo)
	{
		if(listItemPrefab == null) return;

		var menuPrefab = NGUITools.AddChild(table.gameObject, listItemPrefab);
		// Here rows are shifted 30 left; y follows the same -30 minus listNo times (cellHeight +
		// cellPadiding) rule as the other lists.
		var squarePos = new Vector3(-30f, (float)(( -30f ) + (_listNo * -(cellHeight + cellPadiding)))+0f, 0f);
		menuPrefab.transform.localPosition = squarePos;

		//プレハブにコンポーネント用スクリプトつける 
		var sampleScript = menuPrefab.GetComponent<InfiniteScrollDebugDialogListItem>();

		//プレハブのディレクトリ名をIDに変更
		menuPrefab.name = _listNo.ToString();

		// The new object is destroyed when it lacks the row component or has no menu.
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
