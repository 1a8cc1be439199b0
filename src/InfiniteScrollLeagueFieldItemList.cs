/*
 * Shows a vertically scrolling list of GimmickData entries, each wrapped in an Item and drawn by
 * an InfiniteScrollLeagueFieldItemListItem row. Initialize builds the menus list and spawns rows
 * from one above the current scroll index to the end. Update then calls UpdateList every frame,
 * which does work only when the index from GetIdPos changes and spawns rows missing from the
 * visible window. SetItem is where rows are instantiated, positioned and bound to their data.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfiniteScrollLeagueFieldItemList : InfiniteScrollBase
{
	// ItemList.
	public List<InfiniteScrollLeagueFieldItemListItem.Item> menus;

	/// <summary>
	/// Initialize the specified _menuListItemDataList.
	/// </summary>
	/// <param name="_menuListItemDataList">Menu list item data list.</param>
	public void Initialize( List<GimmickData> _menuListItemDataList)
	{
		// Without a row prefab nothing is reset, so menus and max keep their previous values.
		if( listItemPrefab == null){ return;}
		// 一旦クリア
		ResetListItems(false);

    // List.
    max = _menuListItemDataList.Count;
    menus = new List<InfiniteScrollLeagueFieldItemListItem.Item>();
    for (int m = 0; m < max; m++)
    {
      var listItem = new InfiniteScrollLeagueFieldItemListItem.Item(_menuListItemDataList[m]);
      menus.Add(listItem);
    }

    int idPos = GetIdPos(false);
    // The upper bound idPos+max never limits this loop and negative ids are skipped, so every
    // index from idPos-1 to max-1 gets a row; at idPos 0 all max rows are created.
    for ( int id = idPos-1; id < idPos+max; id++ )
    {
      if (id < 0) { continue; }
      if (id > max - 1) { continue; }
      var obj = menus[id];
      SetItem(obj, id);
    }

		// 最終更新時のy軸サイズを代入.
		offsetHeight = 0.0f;
		/// アイテムの大きさパラメーターセット.
		SetItemSizeParameter(max);
	}

	public override void Update()
	{
		base.Update();

		if(max < 1){ return;}
		UpdateList();
	}

	/// <summary>
	/// Updates the list.
	/// </summary>
	public override void UpdateList()
	{
    int idPos = GetIdPos(false);
    if( beforeIdPos  == idPos ){ return; }
    beforeIdPos = idPos;

    InfiniteScrollLeagueFieldItemListItem[] childs = table.GetComponentsInChildren<InfiniteScrollLeagueFieldItemListItem>();
    // The window size is the smaller of viewCount and the number of rows already under the table,
    // so with no rows present nothing is spawned here.
    int v = table.viewCount > childs.Length ? childs.Length : table.viewCount;
    for (int id = idPos - 1; id < idPos + v; id++)
    {
      if (id < 0) { continue; }
      if (id > max - 1) { continue; }
      var obj = menus[id];
      bool spawn = false;
      // A row counts as present if any existing child already carries this list index, which keeps
      // the same index from being spawned twice.
      foreach (var child in childs )
      {
        if( child.listNo == id){
          spawn = true;
        }
      }
      if (spawn){ continue; }
      SetItem(obj, id);
    }

		base.UpdateList();
	}

	/// <summary>
	/// Sets the item.
	/// </summary>
	private void SetItem(InfiniteScrollLeagueFieldItemListItem.Item _menu , int _listNo)
	{
    if (menus.Count <= _listNo) { return; }

		GameObject go = NGUITools.AddChild(table.gameObject, listItemPrefab);
    // Rows stack downward: with cellHeight 100 and cellPadiding 10, list index 3 sits at y = -330.
    Vector3 pos = new Vector3( 0f, (float)_listNo * -(cellHeight + cellPadiding),0);
    go.transform.localPosition = pos;
		go.name = _listNo.ToString();

    // 表示インスタンス取得.
    InfiniteScrollLeagueFieldItemListItem instScrollItem = go.GetComponent<InfiniteScrollLeagueFieldItemListItem>();
    // A prefab without the row component, or a null entry, is discarded before any data is bound.
    if (instScrollItem == null || _menu == null) 
    {
      DestroyObject(go);
      return;
    }
    instScrollItem.listNo = _listNo;
    instScrollItem.item = _menu;
		// ScrollViewからの相対位置を指定する.
		instScrollItem.mParentTrans = table.transform;
		instScrollItem.manager = this.gameObject;
		instScrollItem.scrollList = this;
		instScrollItem.UpdateTableItem();

    // Set param.
    instScrollItem.SetData(_menu.itemVal);
  }
}
