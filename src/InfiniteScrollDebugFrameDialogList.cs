/*
 * Lists the league ranking frames for preview, using the same lazy row building as the other debug
 * lists. Initialize reads GameConfig.leagueRankingFrameNameList, resolves each value to text
 * through GetLanguageData, and wraps each key and text in a Menu. UpdateList, called each frame
 * from Update, adds rows as the view scrolls. SetItem positions each row and passes it its data.
 * count keeps the number of frames for the scroll window and the content height.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class InfiniteScrollDebugFrameDialogList : InfiniteScrollBase
{
	public List<InfiniteScrollDebugFrameDialogListItem.Menu> menus;
	public DebugAPIPageManager debugAPIPageManager;
	public int count = 0;

	//===============================================
	//UnityMethod
	//===============================================
	public void Initialize()
	{
		if(listItemPrefab == null) return;

		ResetListItems(true);

		var _menuListItemDataList = GameConfig.leagueRankingFrameNameList;
		// count is fixed at Initialize time; for example, 12 frames give a totalHeight of 125 * 12
		// = 1500 in UpdateList.
		count = GameConfig.leagueRankingFrameNameList.Count;
		max = GameConfig.leagueRankingFrameNameList.Count;
		menus = new List<InfiniteScrollDebugFrameDialogListItem.Menu>();

		//アイテムの情報をリスト
		foreach (var item in _menuListItemDataList)
		{
			var frameName = ed.GetLanguageData(item.Value);
			var itemData = new MenuListItemData((int)item.Key, (int)item.Key, MenuListItemData.RomType.All, frameName, string.Empty);
			var m = new InfiniteScrollDebugFrameDialogListItem.Menu(itemData);

			menus.Add(m);
		}

		//アイテムの描画処理
		for (int i = 0; i < max; ++i)
		{
			if (i >= menus.Count) break;

			var menu = menus[i];
			// Only visible rows are built now; UpdateList creates the others when they scroll into
			// view.
			if (i < table.viewCount)
			{
				SetItem(menu, i);
			}
		}

		//以下メインスクロール時とかの処理
		offsetHeight = 50f;
		SetItemSizeParameter(max);
	}

	public override void Update()
	{
		base.Update();
		if (max < 1) return;
		UpdateList();
	}

	public override void UpdateList()
	{
		//updateListだけど、実質スクロール時の描画処理の実態です
		int getPos = GetIdPos(false);

		// Returns early while the scroll index is unchanged.
		if (beforeIdPos == getPos) return;
		beforeIdPos = getPos;

		//その瞬間の、スクロール範囲の中にあるアイテムオブジェクトを全部とる
		var infiniteScrollList = table.GetComponentsInChildren<InfiniteScrollDebugFrameDialogListItem>();

		//スクロール範囲内のアイテムオブジェクト数分描画
		int d = (table.viewCount <= infiniteScrollList.Length) ? infiniteScrollList.Length : count;
		// max is taken from menus.Count, so the index guard below always matches the list built in
		// Initialize.
		max = menus.Count;
		// Visits getPos - 1 through getPos + d - 1; for example, getPos 0 with d 5 visits -1 to 4,
		// and -1 is skipped.
		for (int n = getPos - 1; n < (getPos + d); ++n)
		{
			if (n < 0)
			{
				continue;
			}
			if (n > max - 1)
			{
				continue;
			}

			//最大数以下なら、表示
			var menu = menus[n];
			bool isFindFlag = false;

			foreach (var child in infiniteScrollList)
			{
				if (child.listNo == n)
				{
					isFindFlag = true;
				}
			}

			if (isFindFlag) continue;

			//n番目にすでにプレハブがあったらとばす
			SetItem(menu, n);
		}
		table.totalHeight = (int)(125 * count);
	}
	//===============================================
	//PrivateMethod
	//===============================================
	private void SetItem(InfiniteScrollDebugFrameDialogListItem.Menu _menu, int _listNo)
	{
		if (listItemPrefab == null) return;

		var menuPrefab = NGUITools.AddChild(table.gameObject, listItemPrefab);
		// Rows sit 30 left and step down by cellHeight + cellPadiding from y = -30.
		var squarePos = new Vector3(-30f, (float)((-30f) + (_listNo * -(cellHeight + cellPadiding))) + 0f, 0f);
		menuPrefab.transform.localPosition = squarePos;

		//プレハブにコンポーネント用スクリプトつける 
		var sampleScript = menuPrefab.GetComponent<InfiniteScrollDebugFrameDialogListItem>();

		//プレハブのディレクトリ名をIDに変更
		menuPrefab.name = _listNo.ToString();

		// A prefab without the row component, or a null menu, is destroyed again.
		if (sampleScript == null || _menu == null)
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
		sampleScript.SetData(_menu.itemData.menuId, _menu.itemData.langId, ref debugAPIPageManager);
	}
}
