/*
 * Presents the general arena ranking as a recycled scrolling list. Initialize turns the ranking
 * dictionary into ordered GeneralRanking rows, creates at most viewCount item objects and returns
 * the player's own ranking. Once Initialize has stored the page manager, each Update calls
 * UpdateList, which maps the scroll position to a window of rows and moves pooled items onto rows
 * not yet shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollRankingGeneralList : InfiniteScrollBase
{
	private ArenaPageManager apm;

	private List<InfiniteScrollRankingGeneralListItem> items;

	private List<InfiniteScrollRankingGeneralListItem.GeneralRanking> generalRankings;

	#region Unity event functions

	public void Awake()
	{
	}

	public override void Update()
	{
		base.Update();

		if(max < 1)
		{
			return;
		}

        if(apm != null)
		{
		    UpdateList();
		}
	}

	#endregion


	/// <summary>
	/// 最初に1回呼び出して初期化
	/// </summary>
	public ulong Initialize(ArenaPageManager _apm, Dictionary<string, Net.PvPRankingData> arenaRanks)
	{
		// Null or empty input returns 0 and leaves the list untouched.
		if (arenaRanks == null || arenaRanks.Count < 1) {
			return 0;
		}

		max = arenaRanks.Count;
		ulong myRank = 0;
        string myId = _apm.ed.getPlayerId.ToString();
		ResetListItems();
		generalRankings = new List<InfiniteScrollRankingGeneralListItem.GeneralRanking>();
		int i = 0;
		// Rows get listNo in the dictionary's enumeration order; the player's ranking comes from
		// the entry whose key equals the player id as a string, and stays 0 if none matches.
		foreach (KeyValuePair<string, Net.PvPRankingData> entry in arenaRanks) {
			InfiniteScrollRankingGeneralListItem.GeneralRanking generalRanking = new InfiniteScrollRankingGeneralListItem.GeneralRanking(i, entry.Value);
			generalRankings.Add(generalRanking);
            if (entry.Key == myId)
            {
                myRank = generalRanking.ranking;
            }

			++i;
		}

		items = new List<InfiniteScrollRankingGeneralListItem>();
		for(int idNo = 0; idNo < max; idNo++)
		{
			if (idNo >= arenaRanks.Count) {
				break;
			}
			if (idNo >= table.viewCount) {
				break;
			}
			InfiniteScrollRankingGeneralListItem item = CreateItem(idNo);
			if (item != null) {
				items.Add(item);
			}
		}
		// apm must be set before UpdateList, because SetItem passes it on to each item.
		apm = _apm;
		
		UpdateList();
		
		SetItemSizeParameter(max);

		return myRank;
	}


	/// <summary>
	/// Table下にTableの子供としてPrefab生成
	/// </summary>
	private InfiniteScrollRankingGeneralListItem CreateItem(int listNo)
	{
		GameObject item = NGUITools.AddChild(this.table.gameObject, listItemPrefab);
		// y = -30 - listNo × (cellHeight + cellPadiding); with cellHeight 80 and padding 10, row 3
		// sits at -300.
		Vector3 pos = new Vector3(0, -30 + (listNo * -(cellHeight + cellPadiding)),0);
		item.transform.localPosition = pos;
		item.name = listNo.ToString();

		var cs = item.GetComponent<InfiniteScrollRankingGeneralListItem>();

		// A prefab without the item component is destroyed and skipped, so the pool can hold fewer
		// than viewCount items.
		if (cs == null) {
			DestroyObject(item);
			return null;
		}
		return cs;
	}

	private void SetItem(ArenaPageManager _apm, int listNo, InfiniteScrollRankingGeneralListItem.GeneralRanking generalRanking)
	{

		if (generalRanking == null) {
			return;
		}

		int targetNo = NTMath.RotateClamp(listNo, 0, this.table.viewCount - 1);
		InfiniteScrollRankingGeneralListItem item = this.items[targetNo];

		Vector3 pos = new Vector3(0, -30 + (listNo * -(cellHeight + cellPadiding)), 0);
		item.gameObject.transform.localPosition = pos;
		item.gameObject.name = listNo.ToString();
		item.listNo = listNo;
		item.generalRanking = generalRanking;
		item.mParentTrans = this.table.transform;
		item.manager = this.gameObject;
		item.scrollList = this;

		item.UpdateTableItem();
		item.SetItem(_apm);
		item.gameObject.SetActive(true);
	}

	public override void UpdateList()
	{
		int currentId = GetIdPos();
		// Nothing is repositioned until the scroll position id changes.
		if(beforeIdPos == currentId)
			return;

		beforeIdPos = currentId;

		// The window length is the smaller of viewCount and the pool size.
		int endIdx = (table.viewCount >= items.Count) ? items.Count : table.viewCount;

		// idNo == listNo
		for(int idNo = currentId; idNo < currentId + endIdx; idNo++)
		{
			if(idNo < 0)
				continue;

			if(idNo > max - 1)
				continue;

			var generalRanking = generalRankings[idNo];
			
			// itemの移動処理がはさまるので、すでに場所に移動させてあるものは再度移動させない。
			// （listItem側のUpdateでの移動処理でバラバラになる場合があるため）
			bool isAlreadyMoved = false;
			foreach(var item in items)
			{
				if(item.listNo == generalRanking.listNo)
					isAlreadyMoved = true;
			}
			if(isAlreadyMoved)
				continue;

			SetItem(this.apm, idNo, generalRanking);
		}

		base.UpdateList();
	}
}
