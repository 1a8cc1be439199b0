/// <summary>
/// Shows league ranking plates in a scroll view by turning each info into a numbered plate and
/// reusing a small pool of row objects. Initialize builds the plate list, creates up to
/// table.viewCount hidden rows and then calls UpdateList. Update calls UpdateList while max is at
/// least one. UpdateList acts only when the GetIdPos index changes and fills each visible index
/// that has no row by reassigning a pooled row through SetItem.
/// </summary>
public class InfiniteScrollLeagueRankingPlateList : InfiniteScrollBase {
	private System.Collections.Generic.List<InfiniteScrollLeagueRankingPlateListItem> items;
	private System.Collections.Generic.List<InfiniteScrollLeagueRankingPlateListItem.LeagueRankingPlate> leagueRankingPlates;

	public void Initialize(System.Collections.Generic.List<ExternalData.LeagueRankingPlateInfo> infos) {
		// A UnityException during setup is caught and dropped, which can leave the list only
		// partly built.
		try {
			ResetListItems(false);
			max = infos.Count;
			leagueRankingPlates = new System.Collections.Generic.List<InfiniteScrollLeagueRankingPlateListItem.LeagueRankingPlate>();
			// Plates are numbered from zero in input order, so plate i sits at index i; UpdateList
			// matches rows by this number.
			int listNo = 0;
			foreach (ExternalData.LeagueRankingPlateInfo info in infos) {
				leagueRankingPlates.Add(new InfiniteScrollLeagueRankingPlateListItem.LeagueRankingPlate(listNo++, info));
			}
			items = new System.Collections.Generic.List<InfiniteScrollLeagueRankingPlateListItem>();
			for (int i = 0; i < max; i++) {
				// The pool is capped at the view count: 30 plates with a viewCount of 6 create
				// rows 0 to 5.
				if (i >= infos.Count || i >= table.viewCount) {
					break;
				}
				InfiniteScrollLeagueRankingPlateListItem item = CreateItem(i);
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

	private InfiniteScrollLeagueRankingPlateListItem CreateItem(int listNo) {
		UnityEngine.GameObject itemObject = NGUITools.AddChild(table.gameObject, listItemPrefab);
		// Row n sits at y = -n * (cellHeight + cellPadiding), and SetItem later moves a reused row
		// to its new index the same way.
		itemObject.transform.localPosition = new UnityEngine.Vector3(0f, listNo * -(cellHeight + cellPadiding), 0f);
		itemObject.name = listNo.ToString();
		itemObject.SetActive(false);
		InfiniteScrollLeagueRankingPlateListItem item = itemObject.GetComponent<InfiniteScrollLeagueRankingPlateListItem>();
		if (item == null) {
			UnityEngine.Object.DestroyObject(itemObject);
			return null;
		}
		return item;
	}

	private void SetItem(int listNo, InfiniteScrollLeagueRankingPlateListItem.LeagueRankingPlate rankingPlate) {
		if (rankingPlate == null) {
			return;
		}
		// NTMath.RotateClamp over 0 to viewCount - 1 chooses which pooled row is refilled for this
		// index.
		InfiniteScrollLeagueRankingPlateListItem item = items[NTMath.RotateClamp(listNo, 0, table.viewCount - 1)];
		item.gameObject.transform.localPosition = new UnityEngine.Vector3(0f, listNo * -(cellHeight + cellPadiding), 0f);
		item.gameObject.name = listNo.ToString();
		item.listNo = listNo;
		item.rankingPlate = rankingPlate;
		item.mParentTrans = table.transform;
		item.manager = gameObject;
		item.scrollList = this;
		item.SetRankingPlateItem();
		item.gameObject.SetActive(true);
	}

	public override void UpdateList() {
		int idPos = GetIdPos(false);
		if (beforeIdPos == idPos) {
			return;
		}
		beforeIdPos = idPos;
		// The number of indices scanned from idPos equals the number of pooled rows, capped by
		// viewCount.
		int viewCount = table.viewCount >= items.Count ? items.Count : table.viewCount;
		for (int i = idPos; i < idPos + viewCount; i++) {
			if (i < 0 || i >= max) {
				continue;
			}
			InfiniteScrollLeagueRankingPlateListItem.LeagueRankingPlate rankingPlate = leagueRankingPlates[i];
			InfiniteScrollLeagueRankingPlateListItem found = null;
			foreach (InfiniteScrollLeagueRankingPlateListItem item in items) {
				// A row already carrying this plate is only reactivated and is not refilled.
				if (item.listNo == rankingPlate.listNo) {
					found = item;
					break;
				}
			}
			if (found != null) {
				if (!found.gameObject.activeSelf) {
					found.gameObject.SetActive(true);
				}
			} else {
				SetItem(i, rankingPlate);
			}
		}
		base.UpdateList();
	}
}
