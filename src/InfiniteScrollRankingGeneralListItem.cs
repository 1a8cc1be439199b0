/*
 * Shows one row of the general arena ranking. GeneralRanking copies a ranking record into a row
 * model with its list position. The list assigns the row and parent transform, and SetItem passes
 * the row to the child RankingGeneralItem built in Awake. Update hides the row once it scrolls out
 * of view.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollRankingGeneralListItem : InfiniteScrollItemBase
{
	public GameObject rankingGeneralItemPrefab;

	[System.Serializable]
	public class GeneralRanking {
		public int listNo;
		public ulong ranking;
		public string name;
		public uint rank;
		public uint uid;
		public ulong oid;
		public uint apt;
		public uint wnum;
		public uint lnum;
		public uint frame;
		public Dictionary<string, Net.PvPMemberCharaData> teamCharas;
		public GeneralRanking(int listNo, Net.PvPRankingData arenaRank) {
			this.listNo = listNo;
			this.ranking = arenaRank.ranking;
			this.name = arenaRank.player_name;
			// The constructor sets uid and oid to 0 rather than copying them from the record.
			this.uid = 0;
			this.oid = 0;
			this.rank = arenaRank.player_rank;
			this.apt = arenaRank.pvp_point;
			this.wnum = arenaRank.win_count;
			this.lnum = arenaRank.lose_count;
			this.frame = arenaRank.rtpvp_frame_id;
			this.teamCharas = arenaRank.u_chara;
		}
	}

	[System.NonSerialized]
	public InfiniteScrollRankingGeneralList scrollList;
	[System.NonSerialized]
	public GeneralRanking generalRanking;

	private RankingGeneralItem rankingGeneralItem;

	#region Unity event functions

	public override void Awake()
	{
		base.Awake();
		// -1 matches no row, so the list's already-shown check never skips a row because of an
		// unassigned item.
		listNo = -1;
		rankingGeneralItem = GameObjectExtension.Instantiate<RankingGeneralItem>(rankingGeneralItemPrefab, this.transform);
	}

	public override void Update()
	{
		if(mParentTrans == null)
		{
			return;
		}

		if (scroller == null) {
			scroller = mParentTrans.GetComponent<EndlessScroller>();
		}

		Vector3 pos = mParentTrans.localPosition + mTrans.localPosition;
		// With cellHeight 80 and viewCount 6, the row stays active while y lies between -480 and
		// 160; once inactive it gets no Update calls until reactivated.
		if (pos.y > scroller.cellHeight * 2.0f ||
			pos.y < scroller.cellHeight * -scroller.viewCount) {
			this.gameObject.SetActive (false);
		}
	}

	#endregion

	public void SetItem(ArenaPageManager _apm)
	{
		if (generalRanking != null) {
			// アリーナランキング情報表示からの登場
			rankingGeneralItem.SetItem(_apm, generalRanking, !(_apm.transitMode == TransitMode.Arena_RankingRecord));
		}
	}

}
