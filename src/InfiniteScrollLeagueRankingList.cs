/// <summary>
/// Shows league rankings in a scroll view by turning each info into a numbered entry and reusing a
/// small pool of row objects. Initialize builds the entry list, creates up to table.viewCount
/// hidden rows and then calls UpdateList, which runs again on each Update while max is at least
/// one. UpdateList acts only when the GetIdPos index changes and fills each visible index that
/// lacks a row by reassigning a pooled row. SetViewRanking scrolls to a given rank and forces a
/// refill.
/// </summary>
public class InfiniteScrollLeagueRankingList : InfiniteScrollBase {
	private System.Collections.Generic.List<InfiniteScrollLeagueRankingListItem> items;
	private System.Collections.Generic.List<InfiniteScrollLeagueRankingListItem.LeagueRanking> leagueRankings;

	public void Initialize(System.Collections.Generic.List<ExternalData.LeagueRankingInfo> infos) {
		// A UnityException during setup is caught and dropped, which can leave the list only
		// partly built.
		try {
			ResetListItems(false);
			max = infos.Count;
			leagueRankings = new System.Collections.Generic.List<InfiniteScrollLeagueRankingListItem.LeagueRanking>();
			// Entries are numbered from zero in input order, so entry i sits at index i;
			// UpdateList matches rows by this number.
			int listNo = 0;
			foreach (ExternalData.LeagueRankingInfo info in infos) {
				leagueRankings.Add(new InfiniteScrollLeagueRankingListItem.LeagueRanking(listNo++, info));
			}
			items = new System.Collections.Generic.List<InfiniteScrollLeagueRankingListItem>();
			for (int i = 0; i < max; i++) {
				// With 50 infos and a viewCount of 8, only rows 0 to 7 are created; a null result
				// from CreateItem is skipped.
				if (i >= infos.Count || i >= table.viewCount) {
					break;
				}
				InfiniteScrollLeagueRankingListItem item = CreateItem(i);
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

	private InfiniteScrollLeagueRankingListItem CreateItem(int listNo) {
		UnityEngine.GameObject itemObject = NGUITools.AddChild(table.gameObject, listItemPrefab);
		itemObject.transform.localPosition = new UnityEngine.Vector3(0f, listNo * -(cellHeight + cellPadiding), 0f);
		itemObject.name = listNo.ToString();
		// The row stays hidden until SetItem assigns a ranking to it.
		itemObject.SetActive(false);
		InfiniteScrollLeagueRankingListItem item = itemObject.GetComponent<InfiniteScrollLeagueRankingListItem>();
		if (item == null) {
			UnityEngine.Object.DestroyObject(itemObject);
			return null;
		}
		return item;
	}

	private void SetItem(int listNo, InfiniteScrollLeagueRankingListItem.LeagueRanking ranking) {
		if (ranking == null) {
			return;
		}
		// NTMath.RotateClamp over 0 to viewCount - 1 picks the pooled row to move and refill for
		// this index.
		InfiniteScrollLeagueRankingListItem item = items[NTMath.RotateClamp(listNo, 0, table.viewCount - 1)];
		item.gameObject.transform.localPosition = new UnityEngine.Vector3(0f, listNo * -(cellHeight + cellPadiding), 0f);
		item.gameObject.name = listNo.ToString();
		item.listNo = listNo;
		item.ranking = ranking;
		item.mParentTrans = table.transform;
		item.manager = gameObject;
		item.scrollList = this;
		item.SetRankingItem();
		item.gameObject.SetActive(true);
	}

	public override void UpdateList() {
		int idPos = GetIdPos(false);
		if (beforeIdPos == idPos) {
			return;
		}
		beforeIdPos = idPos;
		// With 8 rows and idPos 12, the loop scans entries 12 to 19 and skips any index outside 0
		// to max - 1.
		int viewCount = table.viewCount >= items.Count ? items.Count : table.viewCount;
		for (int i = idPos; i < idPos + viewCount; i++) {
			if (i < 0 || i >= max) {
				continue;
			}
			InfiniteScrollLeagueRankingListItem.LeagueRanking ranking = leagueRankings[i];
			InfiniteScrollLeagueRankingListItem found = null;
			foreach (InfiniteScrollLeagueRankingListItem item in items) {
				// A row that already carries this entry is only reactivated and is not refilled.
				if (item.listNo == ranking.listNo) {
					found = item;
					break;
				}
			}
			if (found != null) {
				if (!found.gameObject.activeSelf) {
					found.gameObject.SetActive(true);
				}
			} else {
				SetItem(i, ranking);
			}
		}
		base.UpdateList();
	}

	public void SetViewRanking(int rank) {
		// The target is the row before the match: a match at index 10 gives 9. If no rank matches,
		// FindIndex returns -1 and index becomes -2.
		int index = leagueRankings.FindIndex(item => item.rank == rank) - 1;
		SetIndexPos(index);
		// Clearing beforeIdPos makes UpdateList refill rows even if GetIdPos returns the old
		// index.
		beforeIdPos = -1;
		UpdateList();
	}

	protected void SetIndexPos(int index) {
		float pos = index * contentsHeight;
		// pos is divided by the scrollable range table.totalHeight - table.windowHeight, or by 1
		// when totalHeight is below the window height; for example, index 9 with contentsHeight
		// 110 and a range of 2200 moves to 0.45.
		float scrollHeight = !(totalHeight < table.windowHeight) ? table.totalHeight - table.windowHeight : 1f;
		table.MovePosition(pos / scrollHeight);
	}
}
