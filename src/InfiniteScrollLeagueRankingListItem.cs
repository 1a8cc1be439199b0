/// <summary>
/// One row of the league ranking list. Awake instantiates the ranking display under the row, and
/// Update hides the row once it leaves the visible band of its scroller. The list sets ranking and
/// calls SetRankingItem to push it into the display. The nested LeagueRanking copies one player's
/// ranking fields from an info and can convert them into friend data.
/// </summary>
public class InfiniteScrollLeagueRankingListItem : InfiniteScrollItemBase {
	public UnityEngine.GameObject leagueRankingItemPrefab;
	protected LeagueRankingItem leagueRankingItem;

	[System.NonSerialized]
	public InfiniteScrollLeagueRankingList scrollList;
	[System.NonSerialized]
	public InfiniteScrollLeagueRankingListItem.LeagueRanking ranking;

	public override void Awake() {
		base.Awake();
		// A listNo of -1 matches no entry number, since entries are numbered from zero.
		listNo = -1;
		leagueRankingItem = GameObjectExtension.Instantiate<LeagueRankingItem>(leagueRankingItemPrefab, transform);
	}

	public override void Update() {
		if (mParentTrans == null) {
			return;
		}
		// The scroller is taken from the parent once and cached; rows without a parent skip the
		// check.
		if (scroller == null) {
			scroller = mParentTrans.GetComponent<EndlessScroller>();
		}
		UnityEngine.Vector3 pos = mParentTrans.localPosition + mTrans.localPosition;
		// With cellHeight 100 and viewCount 8, the row hides when its y relative to the parent is
		// above 200 or below -800.
		if (pos.y > scroller.cellHeight * 2f || pos.y < scroller.cellHeight * -scroller.viewCount) {
			gameObject.SetActive(false);
		}
	}

	public void SetRankingItem() {
		if (ranking != null) {
			leagueRankingItem.SetRankingItem(ranking);
		}
	}
	
	[System.Serializable]
	public class LeagueRanking {
		public int listNo;
		public ulong playerId;
		public uint playerRank;
		public string playerName;
		public ulong publicId;
		public uint seasonId;
		public uint leagueId;
		public uint titleId;
		public uint titlePoint;
		public uint rank;
		public uint rankPoint;
		public uint win;
		public uint lose;
		public uint frameId;
		public Net.CharaData[] charas;
		
		public LeagueRanking(int listNo, ExternalData.LeagueRankingInfo info) {
			this.listNo = listNo;
			playerId = info.playerId;
			playerRank = info.playerRank;
			playerName = info.playerName;
			publicId = info.public_id;
			seasonId = info.seasonId;
			leagueId = info.leagueId;
			titleId = info.titleId;
			titlePoint = info.titlePoint;
			rank = info.rank;
			rankPoint = info.rankPoint;
			win = info.win;
			lose = info.lose;
			frameId = info.frameId;
			// charas points at the info's own array, so changes to one are seen through the other.
			charas = info.charas;
		}

		private ExternalData ed {
			get { return SingleObject<ExternalData>.instance; }
		}

		public Net.FriendData ToFriendData() {
			Net.FriendData friendData = new Net.FriendData();
			// The favorite flag is read from the stored friend data for this player; titlePoint,
			// win and lose are not passed on.
			friendData.SetParamForLeagueRanking(playerId, playerRank, playerName, publicId, seasonId, leagueId, titleId, rank, rankPoint, frameId, charas, ed.GetFriendData(playerId).favorite_flag);
			return friendData;
		}
	}
}
