/*
 * Shows the unit menu as a vertical scroll list with one menu entry per row. Initialize sorts the
 * menu data, wraps each item in a Menu and creates objects for the first visible rows. Update then
 * calls UpdateList every frame, and UpdateList creates any row near the scroll position that has
 * no object yet. InitializeScroll rebuilds the whole list from the player's menu data and resets
 * the scroll state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ユニットメニュー一覧のスクロールリストクラス
/// </summary>
public class InfiniteScrollUnitMenuList : InfiniteScrollBase
{
	public List<InfiniteScrollUnitMenuListItem.Menu> menus;

	public UIManager um{get{return SingleObject<UIManager>.instance;}}
	/// <summary>
	/// 初期化処理
	/// </summary>
	public void Initialize(List<MenuListItemData> _menuListItemDataList)
	{
		if(listItemPrefab == null) return;

		// Clears existing items before the list is rebuilt.
		ResetListItems(true);

		//Maxを求める
		max = _menuListItemDataList.Count;
		
		//リストのソート
		_menuListItemDataList.Sort(new MenuListItemData.Comparer());
		
		//リストの作成
		menus = new List<InfiniteScrollUnitMenuListItem.Menu>();
		for(int i = 0; i < max; i ++)
		{
			var menu = new InfiniteScrollUnitMenuListItem.Menu(_menuListItemDataList[i]);
			menus.Add(menu);
		}

		//初期表示アイテムを追加
		for(int i = 0; i < max; i ++)
		{
			if(i >= menus.Count) break;

			var menu = menus[i];
			// Only rows inside the view get objects now; the rest are created by UpdateList.
			if(i < table.viewCount) SetItem(menu, i);
		}
		offsetHeight = 50;
		SetItemSizeParameter(max);
	}
	
	public override void Update()
	{
		base.Update();
		
		if(max < 1) return;
		UpdateList();
	}
	
	/// <summary>
	/// スクロールコンテンツの更新処理
	/// </summary>
	public override void UpdateList()
	{
		var idPos = GetIdPos(false);
		// Does nothing until the scroll row changes.
		if(beforeIdPos == idPos) return;
		beforeIdPos = idPos;
		
		//最大表示する数を求める
		var itemLength = table.GetComponentsInChildren<InfiniteScrollUnitMenuListItem>();
		// The row count is capped by how many item objects already exist under the table.
		var viewCount = table.viewCount >= itemLength.Length ? itemLength.Length : table.viewCount;
		// Starts one row above the current row.
		for(int j= (idPos-1); j<(idPos+viewCount); ++j)
		{
			if(j < 0) continue;
			if(j > max-1) continue;
			
			//表示用データを取得
			var menu = menus[j];
			
			//生成する項目が既にある場合はスキップ
			var createFlg = false;
			// A row counts as present if any existing item has its listNo.
			foreach(var i in itemLength) if(i.listNo == j) createFlg = true;
			if(createFlg) continue;
			
			//表示項目生成
			SetItem(menu, j);
		}
	}
	
	/// <summary>
	/// スクロールに表示するアイテムの作成処理
	/// </summary>
	/// <param name="_menu">表示データ</param>
	/// <param name="_listNo">リストの番号</param>
	private void SetItem(InfiniteScrollUnitMenuListItem.Menu _menu, int _listNo)
	{
		if(listItemPrefab == null) return;

		// Unlike the unit list, this always creates a new object and never reuses one.
		var obj = NGUITools.AddChild(table.gameObject, listItemPrefab);
		
		//ポジションを設定
		var localPos = new Vector3(0, -30 + _listNo * -(cellHeight + cellPadiding), 0);
		obj.transform.localPosition = localPos;
		
		obj.name = _listNo.ToString();
		var group = obj.GetComponent<InfiniteScrollUnitMenuListItem>();
		if(group==null || _menu == null)
		{
			DestroyObject(obj);
			return;
		}
		group.listNo = _listNo;
		group.menu = _menu;
		group.mParentTrans = table.transform;
		group.manager = gameObject;
		group.scrollList = this;
		group.UpdateTableItem();
		group.SetData(_menu.itemData);
	}
	
	public void InitializeScroll()
	{
		// Table scrolling is turned off while the tutorial is open.
		table.SetMoving(!ed.isTutorialOpen);
		Initialize(ed.playerParamInfo.getUnitMenuDataList);
		SetActiveScrollBar(true);
		ResetScrollPosition();
		// Opening the menu clears the mission play mode.
		ed.SetMissionPlayMode(ExternalData.MissionPlayMode.None);
	}
}
