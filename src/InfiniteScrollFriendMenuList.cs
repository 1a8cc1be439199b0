/*
 * Builds a lazily populated friend menu list. Initialize sorts the given entries in place, wraps
 * each in a Menu and creates rows from just above the scroll position onward. UpdateList adds any
 * missing rows in the visible window whenever the scroll position index changes. Each row is
 * placed by its index, named after it and given back-references before its data is set.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/**
 * 無限スクロールフレンドメニューリスト.
 */
public class InfiniteScrollFriendMenuList : InfiniteScrollBase
{
	// メニューデータ
	public List<InfiniteScrollFriendMenuListItem.Menu> menus;

	/**
	 * 初期化.
	 */
	public void Initialize(List<MenuListItemData> _menuListItemDataList)
	{
		// プレハブが登録されていなければ処理終了
		if(!listItemPrefab) return;
		
		// リストアイテムを削除
		ResetListItems();
		
		// 最大値を取得
		max = _menuListItemDataList.Count;

		// データソート
		_menuListItemDataList.Sort(new MenuListItemData.Comparer());
		
		// メニューのリスト作成
		menus = new List<InfiniteScrollFriendMenuListItem.Menu> ();
		for(int i = 0; i < max; i++)
		{
			InfiniteScrollFriendMenuListItem.Menu menu = new InfiniteScrollFriendMenuListItem.Menu(_menuListItemDataList[i]);
			menus.Add(menu);
		}

		// 最初に表示する要素を決める
		int scrollPos = GetIdPos();
		// Starts one row above the scroll position, and the bounds checks below skip indices
		// outside 0 to max minus one; with scrollPos 0 and five entries, this creates rows 0 to 4.
		int startPos = scrollPos - 1;
		int endPos = scrollPos + max;

		for (int j = startPos; j < endPos; j ++)
		{
			if (j < 0) continue;
			if (j > max - 1) continue;

			InfiniteScrollFriendMenuListItem.Menu mission = menus[j];
			this.SetItem (mission, j);
		}

		// アイテム縦の幅のオフセットを決める
		offsetHeight = 50f;

		// 縦幅と横幅のパラメータを決める
		SetItemSizeParameter(max);
	}
	
	/**
	 * Update.
	 */
	public override void Update()
	{
		// 親のUpdate
		base.Update();
		
		// データが無ければ処理終了
		if(max < 1) return;
		
		// リスト更新
		UpdateList();
	}

	/**
	 * リスト更新.
	 */
	public override void UpdateList()
	{
		// スクロール位置を取得
		int scrollPos = this.GetIdPos();
		
		// 表示の上限・下限を定義する前の位置から変わっていなければ何もせず終了
		if(beforeIdPos == scrollPos) return;
		
		// 前のスクロール位置を記録する
		beforeIdPos = scrollPos;
		
		// 今表示しているGameObjectを一通り取得する
		var listItems = table.GetComponentsInChildren<InfiniteScrollFriendMenuListItem>();
		
		// 最大値を超える場合は切り捨てる
		int viewCount = table.viewCount >= listItems.Length ? listItems.Length : table.viewCount;
		
		// 仮で取得しているから、上限と下限を見て、その数値になっていないやつは削除する
		for(int i = scrollPos - 1; i < scrollPos + viewCount; i++)
		{
			// 最小値より小さい場合、スキップ
			if(i < 0) continue;
			
			// 最大値より大きい場合、スキップ
			if(i > max - 1) continue;
			
			// 新規ミッション
			InfiniteScrollFriendMenuListItem.Menu mission = menus[i];
			
			// 既存のミッションと新規のミッションを取得する
			bool isExist = false;
			// A row counts as present when any existing child carries the same listNo.
			foreach(InfiniteScrollFriendMenuListItem lItem in listItems)
			{
				// リスト番号と新規のミッション番号が同じである場合、処理しない
				if(lItem.listNo == i) isExist = true;
			}
			
			// 登録済みであれば処理終了
			if(isExist) continue;
			
			// ものも無ければ、その値のリストを作る処理
			this.SetItem(mission, i);
		}
		
		// 親のUpdate
		base.UpdateList();
	}

	/**
	 * アイテムセット.
	 */
	private void SetItem(InfiniteScrollFriendMenuListItem.Menu _menu, int _listNo)
	{
		// リスト位置が最大値以上である場合、処理終了
		if(menus.Count <= _listNo) return;
		
		// GameObjectを生成する
		GameObject listItemRoot = NGUITools.AddChild(table.gameObject, listItemPrefab);
		
		// 位置調整
		Vector3 pos = new Vector3(0, -30f + _listNo * - (cellHeight + cellPadiding), 0);
		// Rows step down by cellHeight plus cellPadiding from -30; for example, 140 and 10 put row
		// 2 at -330.
		listItemRoot.transform.localPosition = pos;
		listItemRoot.name = _listNo.ToString();
		
		// InfiniteScrollItemBaseのコンポーネントを取る
		InfiniteScrollFriendMenuListItem listItem = listItemRoot.GetComponent<InfiniteScrollFriendMenuListItem>();
		
		// コンポーネントが取れていなかったら抜ける
		if(listItem == null || _menu == null)
		{
			// The created object is destroyed when the prefab lacks the row component or no menu
			// is given.
			UnityEngine.Object.DestroyObject(listItemRoot);
			return;
		}
		
		// 各要素を入れる
		listItem.listNo = _listNo;
		// The menu is stored on the row so that a later click can read its menu id.
		listItem.menu = _menu;
		listItem.mParentTrans = table.transform;
		listItem.manager = gameObject;
		listItem.scrollList = this;
		listItem.UpdateTableItem();

		// データ登録
		listItem.SetData(_menu.itemData);
	}
}
