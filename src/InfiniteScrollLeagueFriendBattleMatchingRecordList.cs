/// <summary>
/// Shows league friend-battle matching records in a scroll view by turning each info into a
/// numbered record and reusing a small pool of row objects. Initialize builds the record list,
/// creates up to table.viewCount hidden rows and then calls UpdateList; Update calls UpdateList
/// whenever max is at least one. UpdateList does work only when the index from GetIdPos changes,
/// and fills each visible index that no pooled row already carries by reassigning a pooled row
/// through SetItem. Initialize must set items, leagueRecords and max before UpdateList runs,
/// because UpdateList reads all three.
/// </summary>
public class InfiniteScrollLeagueFriendBattleMatchingRecordList : InfiniteScrollBase {
	private System.Collections.Generic.List<InfiniteScrollLeagueFriendBattleMatchingRecordListItem> items;
	private System.Collections.Generic.List<InfiniteScrollLeagueFriendBattleMatchingRecordListItem.LeagueFriendBattleMatchingRecord> leagueRecords;
	
	
	public void Initialize(System.Collections.Generic.List<ExternalData.LeagueFriendBattleRecordMatchingInfo> infos) {
		// A UnityException thrown anywhere in setup is caught and dropped, which can leave the
		// list only partly built.
		try {
			ResetListItems(false);
			leagueRecords = new System.Collections.Generic.List<InfiniteScrollLeagueFriendBattleMatchingRecordListItem.LeagueFriendBattleMatchingRecord>();
			// Records are numbered from zero in input order, so record i sits at index i in
			// leagueRecords; UpdateList relies on this when it matches rows to records by listNo.
			int listNo = 0;
			foreach (ExternalData.LeagueFriendBattleRecordMatchingInfo info in infos) {
				leagueRecords.Add(new InfiniteScrollLeagueFriendBattleMatchingRecordListItem.LeagueFriendBattleMatchingRecord(listNo++, info));
			}
			max = infos.Count;
			items = new System.Collections.Generic.List<InfiniteScrollLeagueFriendBattleMatchingRecordListItem>();
			for (int i = 0; i < max; i++) {
				// The pool is capped at the view count: with 50 infos and a viewCount of 8, only
				// rows 0 to 7 are created.
				if (i >= infos.Count || i >= table.viewCount) {
					break;
				}
				// A prefab without the row component yields null and is skipped, so items can hold
				// fewer rows than viewCount.
				InfiniteScrollLeagueFriendBattleMatchingRecordListItem item = CreateItem(i);
				if (item != null) {
					items.Add(item);
				}
			}
			UpdateList();
			SetItemSizeParameter(max);
		} catch (UnityEngine.UnityException) {
		}
	}

	public override void Update() {
		base.Update();
		if (max < 1) {
			return;
		}
		UpdateList();
	}

	private InfiniteScrollLeagueFriendBattleMatchingRecordListItem CreateItem(int listNo) {
		UnityEngine.GameObject itemObject = NGUITools.AddChild(table.gameObject, listItemPrefab);
		// Rows stack downward at y = -n * (cellHeight + cellPadiding); for example, row 3 with
		// height 100 and padding 10 sits at -330.
		itemObject.transform.localPosition = new UnityEngine.Vector3(0f, listNo * -(cellHeight + cellPadiding), 0f);
		itemObject.name = listNo.ToString();
		// New rows start hidden, and SetItem activates a row only after a record has been assigned
		// to it.
		itemObject.SetActive(false);
		InfiniteScrollLeagueFriendBattleMatchingRecordListItem item = itemObject.GetComponent<InfiniteScrollLeagueFriendBattleMatchingRecordListItem>();
		if (item == null) {
			UnityEngine.Object.DestroyObject(itemObject);
			return null;
		}
		return item;
	}

	private void SetItem(int listNo, InfiniteScrollLeagueFriendBattleMatchingRecordListItem.LeagueFriendBattleMatchingRecord record) {
		if (record == null) {
			return;
		}
		// The pool slot comes from NTMath.RotateClamp over 0 to viewCount - 1, so an existing row
		// is moved and refilled instead of a new object being created.
		InfiniteScrollLeagueFriendBattleMatchingRecordListItem item = items[NTMath.RotateClamp(listNo, 0, table.viewCount - 1)];
		item.gameObject.transform.localPosition = new UnityEngine.Vector3(0f, listNo * -(cellHeight + cellPadiding), 0f);
		item.gameObject.name = listNo.ToString();
		item.listNo = listNo;
		item.record = record;
		item.mParentTrans = table.transform;
		item.manager = gameObject;
		item.scrollList = this;
		item.SetMatchingRecordItem();
		item.gameObject.SetActive(true);
	}

	public override void UpdateList() {
		int idPos = GetIdPos(false);
		if (beforeIdPos == idPos) {
			return;
		}
		beforeIdPos = idPos;
		// The loop scans at most as many indices as there are pooled rows; with 8 rows and idPos
		// 12 it covers records 12 to 19.
		int viewCount = table.viewCount >= items.Count ? items.Count : table.viewCount;
		for (int i = idPos; i < idPos + viewCount; i++) {
			// Near either end of the list the window reaches past the records, and those indices
			// are skipped.
			if (i < 0 || i >= max) {
				continue;
			}
			InfiniteScrollLeagueFriendBattleMatchingRecordListItem.LeagueFriendBattleMatchingRecord record = leagueRecords[i];
			InfiniteScrollLeagueFriendBattleMatchingRecordListItem found = null;
			foreach (InfiniteScrollLeagueFriendBattleMatchingRecordListItem item in items) {
				// A row that already carries this record is only reactivated, and its content is
				// left as it was set.
				if (item.listNo == record.listNo) {
					found = item;
					break;
				}
			}
			if (found != null) {
				if (!found.gameObject.activeSelf) {
					found.gameObject.SetActive(true);
				}
			} else {
				SetItem(i, record);
			}
		}
		base.UpdateList();
	}
}
