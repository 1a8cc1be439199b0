/*
 * Shows league battle items, expanding each input entry into up to three rows, one per grade (0
 * normal, 1 rare, 2 super rare), before spawning and scrolling them. Initialize chooses grades
 * from the entry's rank, its isGrowth flag and whether that grade's image exists. Three lists,
 * cleared on every call, keep each potion type to at most one row per grade. The grade index is
 * stored as itemLevel and passed to the row's SetData, and Update with UpdateList adds rows only
 * when the scroll index changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfiniteScrollLeagueItemList : InfiniteScrollBase
{
	// ItemList.
	public List<InfiniteScrollLeagueItemListItem.Item> menus;
	public GameObject contents;
  /// <summary>
  /// Potion types that already have a row of the matching grade; cleared at the start of
  /// Initialize.
  /// </summary>
  private List<BattleItemManager.PotionType> nomalList = new List<BattleItemManager.PotionType>();
  private List<BattleItemManager.PotionType> rareList = new List<BattleItemManager.PotionType>();
  private List<BattleItemManager.PotionType> srareList = new List<BattleItemManager.PotionType>();

  /// <summary>
  /// Initialize the specified _menuListItemDataList.
  /// </summary>
  /// <param name="_menuListItemDataList">Menu list item data list.</param>
  public void Initialize( List<BattleItemLeagueData.Info> _menuListItemDataList)
	{
		if( listItemPrefab == null){ return;}
		// 一旦クリア
		ResetListItems(false);

    // List.
    max = _menuListItemDataList.Count;

		LeagueParamData param = ed.leagueParamData;
    nomalList.Clear();
    rareList.Clear();
    srareList.Clear();

    menus = new List<InfiniteScrollLeagueItemListItem.Item>();
    for (int m = 0; m < max; m++)
    {
			var item = param.itemData.GetItemDetail(_menuListItemDataList[m].potionType);

			// Normal grade: ranks 0, 3, 5 and 6, if the item has a normal image.
			if (_menuListItemDataList[m].rank == 0 || _menuListItemDataList[m].rank == 3 || _menuListItemDataList[m].rank == 5 || _menuListItemDataList[m].rank == 6)
			{
				// 通常画像がある場合は通常画像リストに追加する
				if (!string.IsNullOrEmpty(item.imageNomal))
				{
          if(!nomalList.Contains(item.type)){
            var listItemNomal = new InfiniteScrollLeagueItemListItem.Item(item, 0);
            menus.Add(listItemNomal);
            nomalList.Add(item.type);
          }
				}
			}
			// Rare grade: ranks 1, 3, 4 and 6, plus ranks 0 and 5 when isGrowth is set. For
			// example, rank 0 without growth gives only a normal row; with growth it also gets a
			// rare row.
			if (_menuListItemDataList[m].rank == 1 || _menuListItemDataList[m].rank == 3 || _menuListItemDataList[m].rank == 4 || _menuListItemDataList[m].rank == 6
				|| (((_menuListItemDataList[m].rank == 0 && _menuListItemDataList[m].isGrowth 
				|| (_menuListItemDataList[m].rank == 5 && _menuListItemDataList[m].isGrowth)))))
			{
				// レア画像がある場合はレアリストに追加する
				if (!string.IsNullOrEmpty(item.imageRare))
				{
          if(!rareList.Contains(item.type)){
            var listItemRare = new InfiniteScrollLeagueItemListItem.Item(item, 1);
            menus.Add(listItemRare);
            rareList.Add(item.type);
          }
				}
			}
			// Super rare grade: ranks 2, 4, 5 and 6, plus ranks 0, 1 and 3 when isGrowth is set,
			// so rank 3 with growth yields all three grades.
			if (_menuListItemDataList[m].rank == 2 || _menuListItemDataList[m].rank == 4 || _menuListItemDataList[m].rank == 5 || _menuListItemDataList[m].rank == 6
                || (((_menuListItemDataList[m].rank == 0 && _menuListItemDataList[m].isGrowth || (_menuListItemDataList[m].rank == 1 && _menuListItemDataList[m].isGrowth) || (_menuListItemDataList[m].rank == 3 && _menuListItemDataList[m].isGrowth)))))
			{
				// s-レア画像がある場合はs-レアリストに追加する
				if (!string.IsNullOrEmpty(item.imageSRara))
				{
          if(!srareList.Contains(item.type)){
					  var listItemSRare = new InfiniteScrollLeagueItemListItem.Item(item, 2);
					  menus.Add(listItemSRare);
            srareList.Add(item.type);
          }
				}
			}
		}
		
		// max held the input count; it must become the number of expanded rows, which can be
		// larger or smaller after grading and de-duplication.
		max = menus.Count;

    int idPos = GetIdPos(false);
    // Spawns every row from idPos-1 to the end, skipping negative ids.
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

    InfiniteScrollLeagueItemListItem[] childs = table.GetComponentsInChildren<InfiniteScrollLeagueItemListItem>();
    int v = table.viewCount > childs.Length ? childs.Length : table.viewCount;
    for (int id = idPos - 1; id < idPos + v; id++)
    {
      if (id < 0) { continue; }
      if (id > max - 1) { continue; }
      var obj = menus[id];
      bool spawn = false;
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
	private void SetItem(InfiniteScrollLeagueItemListItem.Item _menu , int _listNo)
	{
    if (menus.Count <= _listNo) { return; }

		GameObject go = NGUITools.AddChild(table.gameObject, listItemPrefab);
    // Rows stack downward but are shifted up by 20: list index 2 with cellHeight 100 and
    // cellPadiding 10 sits at y = -200.
    Vector3 pos = new Vector3( 0f, 20f + (float)_listNo * -(cellHeight + cellPadiding),0);
    go.transform.localPosition = pos;
		go.name = _listNo.ToString();

    // 表示インスタンス取得.
    InfiniteScrollLeagueItemListItem instScrollItem = go.GetComponent<InfiniteScrollLeagueItemListItem>();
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
    instScrollItem.SetData(_menu.itemVal, _menu.itemLevel);
  }

}
