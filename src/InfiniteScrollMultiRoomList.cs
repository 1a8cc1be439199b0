/*
 * Builds and scrolls a list of friend multiplayer rooms. Initialize turns each FriendData into a
 * numbered MultiRoomList entry and creates item objects only for the first table.viewCount rows.
 * Update then calls UpdateList every frame. When the scroll position moves to a new index,
 * UpdateList creates the rows that have come into view and are not yet present. SetItem places
 * each row, links it back to this list and has it fill its own display.
 */
using UnityEngine;
using System.Collections.Generic;
using Net;

/// <summary>
/// マルチ情報一覧表示インナースクロールクラス
/// </summary>
public class InfiniteScrollMultiRoomList : InfiniteScrollBase
{
	public List<InfiniteScrollMultiRoomListItem.MultiRoomList> multiRooms;

	/// <summary>
	/// Returns before clearing anything if no prefab is set. Entries follow the dictionary's
	/// enumeration order, and listNo and menuId get the same running count. A null friendList
	/// yields an empty list with max set to 0.
	/// </summary>
	public void Initialize(Dictionary<string, FriendData> friendList = null)
	{
		if (!listItemPrefab) return;

		ResetListItems();

		int count = 0;
		multiRooms = new List<InfiniteScrollMultiRoomListItem.MultiRoomList>();

		if (friendList != null)
		{
			foreach (var data in friendList.Values)
			{
				InfiniteScrollMultiRoomListItem.MultiRoomList menu = new InfiniteScrollMultiRoomListItem.MultiRoomList(count, count, data);
				multiRooms.Add(menu);
				count++;
			}
		}

		CreateMultiRoomList();
	}

	public override void Update()
	{
		base.Update();

		// With no entries there is nothing to page in, so row creation is skipped.
		if( this.max < 1 )	return;
		UpdateList();
	}

	public override void UpdateList()
	{

		int idPos = this.GetIdPos();
		if (this.beforeIdPos != idPos)
		{
			this.beforeIdPos = idPos;

			InfiniteScrollMultiRoomListItem[] items = table.GetComponentsInChildren<InfiniteScrollMultiRoomListItem>();

			// The loop bound is the smaller of the table's view count and the rows that already
			// exist.
			int viewCount = table.viewCount >= items.Length ? items.Length : table.viewCount;

			//ロード対象のインデックスによって更新
			for (int i = (idPos - 1); i < (idPos + viewCount); i++)
			{
				if (i < 0) continue;
				if (i > (max - 1)) continue;

				var addData = multiRooms[i];

				bool add = false;
				foreach (InfiniteScrollMultiRoomListItem data in items)
				{
					if (data.listNo == i)
					{
						add = true;
					}
				}

				// A row whose listNo already exists among the children is not created again.
				if (add) continue;

				SetItem(addData, i);
			}
			base.UpdateList();
		}
	}

	/// <summary>
	/// アイテム作成
	/// </summary>
	private void CreateMultiRoomList()
	{
		ResetListItems();

		this.max = this.multiRooms.Count;

		for( int i = 0; i < max; i++ )
		{
			var addRoom = multiRooms[i] as InfiniteScrollMultiRoomListItem.MultiRoomList;

			//最初に表示する分はその場で作る
			if (i < table.viewCount)
			{
				SetItem(addRoom, i);
			}
		}

		SetItemSizeParameter(max);
	}

	/// <summary>
	/// アイテム追加
	/// </summary>
	/// <param name="_menu">メニューID</param>
	/// <param name="_listNo">リストNo</param>
	private void SetItem(InfiniteScrollMultiRoomListItem.MultiRoomList _menu, int _listNo)
	{
		GameObject addItem = NGUITools.AddChild(table.gameObject, listItemPrefab);
		// Rows stack downward. With cellHeight 140 and padding 10, listNo 3 sits at y = -450.
		Vector3 pos       = new Vector3(0, _listNo * -(cellHeight + cellPadiding), 0);
		addItem.transform.localPosition = pos;
		addItem.name = _listNo.ToString();

		InfiniteScrollMultiRoomListItem item = addItem.GetComponent<InfiniteScrollMultiRoomListItem>();
		//データチェック
		if (item == null || _menu == null)
		{
			//データなし削除
			DestroyObject(addItem);
			// The created child is destroyed when the prefab lacks the item component or the entry
			// is null, and no row is kept for that index.
			return;
		}

		item.listNo = _listNo;
		item.multiRoomList = _menu;
		item.mParentTrans = table.transform;
		item.manager      = gameObject;
		item.scrollList = this;

		item.UpdateTableItem();

		item.SetData();
	}
}
