/// <summary>
/// Lists league random battle items in a scroll view, creating a new row object for each visible
/// index that has none. Initialize wraps each data entry in an Item and creates rows from one index
/// before the scroll position up to the end of the list. Update calls UpdateList while there is at
/// least one item. UpdateList acts only when the scroll index changes: it collects the rows now
/// under the table and adds rows for in-range indices that no row carries.
/// </summary>
public class InfiniteScrollLeagueRandomItemList: InfiniteScrollBase {
	public System.Collections.Generic.List<InfiniteScrollLeagueRandomItemListItem.Item> menus ;
	
	public void Initialize(System.Collections.Generic.List<BattleItemLeagueData.ExTypeContains> _menuListItemDataList) {
		// Without a row prefab the list is left untouched, including its existing rows and max.
		if (!listItemPrefab) {
			return;
		}
		ResetListItems(false);
		max = _menuListItemDataList.Count;
		menus = new System.Collections.Generic.List<InfiniteScrollLeagueRandomItemListItem.Item>();
		for (int i = 0; i < max; i++) {
			menus.Add(new InfiniteScrollLeagueRandomItemListItem.Item(_menuListItemDataList[i]));
		}
		int idPos = GetIdPos(false);
		// The loop starts one index above the scroll position; with idPos 0 and max 5 it tries -1
		// to 4 and skips -1.
		for (int i = idPos - 1; i < idPos + max; i++) {
			if (i < 0 || i > max - 1) {
				continue;
			}
			SetItem(menus[i], i);
		}
		offsetHeight = 0f;
		SetItemSizeParameter(max);
	}

	public override void Update() {
		base.Update();
		if (max < 1) {
			return;
		}
		UpdateList();
	}

	public override void UpdateList() {
		int idPos = GetIdPos(false);
		if (beforeIdPos == idPos) {
			return;
		}
		beforeIdPos = idPos;
		InfiniteScrollLeagueRandomItemListItem[] listItems = table.GetComponentsInChildren<InfiniteScrollLeagueRandomItemListItem>();
		// The number of indices scanned equals the number of existing rows, capped by viewCount.
		int viewCount = table.viewCount >= listItems.Length ? listItems.Length : table.viewCount;
		for (int i = idPos - 1; i < idPos + viewCount; i++) {
			if (i < 0 || i > max - 1) {
				continue;
			}
			bool exists = false;
			// A linear search over the existing rows detects whether index i is already shown.
			foreach (InfiniteScrollLeagueRandomItemListItem listItem in listItems) {
				if (listItem.listNo == i) {
					exists = true;
				}
			}
			if (exists) {
				continue;
			}
			SetItem(menus[i], i);
		}
		base.UpdateList();
	}

	private void SetItem(InfiniteScrollLeagueRandomItemListItem.Item _menu, int _listNo) {
		// An index past the end of menus creates nothing.
		if (menus.Count <= _listNo) {
			return;
		}
		UnityEngine.GameObject itemObject = NGUITools.AddChild(table.gameObject, listItemPrefab);
		itemObject.transform.localPosition = new UnityEngine.Vector3(0f, _listNo * -(cellHeight + cellPadiding), 0f);
		itemObject.name = _listNo.ToString();
		InfiniteScrollLeagueRandomItemListItem listItem = itemObject.GetComponent<InfiniteScrollLeagueRandomItemListItem>();
		// If the prefab lacks the row component or the menu is null, the new object is destroyed
		// and no row is added.
		if (listItem == null || _menu == null) {
			UnityEngine.Object.DestroyObject(itemObject);
			return;
		}
		listItem.listNo = _listNo;
		listItem.item = _menu;
		listItem.mParentTrans = table.transform;
		listItem.manager = gameObject;
		listItem.scrollList = this;
		listItem.UpdateTableItem();
		listItem.SetData(_menu.itemVal);
	}
}
