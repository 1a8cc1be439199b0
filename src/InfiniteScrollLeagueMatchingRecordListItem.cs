/// <summary>
/// Hosts one row of the league matching record list. Awake instantiates the display prefab under
/// the row, and Update hides the row once it scrolls out of range. The list assigns record and then
/// calls SetMatchingRecordItem to push the record into the display. A click plays a select sound,
/// requests the player's details, and on an OK response stores the chosen player and loads the
/// friend detail scene. The nested LeagueMatchingRecord holds one player's record with exactly six
/// character slots, built from a matching info or from opponent friend data, and converts back to
/// friend data.
/// </summary>
public class InfiniteScrollLeagueMatchingRecordListItem : InfiniteScrollItemBase {
	public UnityEngine.GameObject leagueMatchingRecordItemPrefab;
	public UnityEngine.BoxCollider boxCllider;
	protected LeagueMatchingRecordItem leagueMatchingRecordItem;
	
	[System.NonSerialized]
	public InfiniteScrollLeagueMatchingRecordList scrollList;
	[System.NonSerialized]
	public InfiniteScrollLeagueMatchingRecordListItem.LeagueMatchingRecord record;

	public LeagueMatchingRecordItem getLeagueMatchingRecordItem {
		get { return leagueMatchingRecordItem; }
	}

	public override void Awake() {
		base.Awake();
		// A listNo of -1 matches no record index, since records are numbered from zero, until a
		// list assigns a real number.
		listNo = -1;
		leagueMatchingRecordItem = GameObjectExtension.Instantiate<LeagueMatchingRecordItem>(leagueMatchingRecordItemPrefab, transform);
	}

	public override void Update() {
		// Until a list places the row, it has no parent transform and skips the visibility check.
		if (mParentTrans == null) {
			return;
		}
		if (scroller == null) {
			// The scroller is looked up from the parent once and then cached.
			scroller = mParentTrans.GetComponent<EndlessScroller>();
		}
		UnityEngine.Vector3 pos = mParentTrans.localPosition + mTrans.localPosition;
		// The row hides when its y relative to the scroll parent is more than two cells above or
		// more than viewCount cells below; with cellHeight 100 and viewCount 8, that is outside
		// the range 200 to -800.
		if (pos.y > scroller.cellHeight * 2f || pos.y < scroller.cellHeight * -scroller.viewCount) {
			gameObject.SetActive(false);
		}
	}

	public void SetMatchingRecordItem() {
		if (record != null) {
			leagueMatchingRecordItem.SetMatchingRecordItem(record);
		}
	}

	public void OnClickFriendListItem() {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		// When the transition target is one of these two ids, the back-key callback is cleared
		// before the scene changes.
		if (ed.transitParam.to == 3800u || ed.transitParam.to == 3805u) {
			sm.ClearBackKeyCallback();
		}
		// Deferred until the detail response arrives, so the scene loads with the friend data that
		// the response stored.
		System.Action callResultFriendDetail = () => {
			ed.selectPlayerId = record.playerId;
			ed.selectFriendData = ed.resultOpponentFriendData;
			ed.friendListType = ExternalData.FriendListType.LeagueRecordMatching;
			sm.LoadScene(SceneList.SceneFriend, TransitMode.Friend_Detail, false, false, null);
		};
		ed.nm.Detail(record.playerId, (Net.CommonData detailRes) => {
			// Only an OK conflict status continues; any other status ends the click without
			// loading a scene.
			if (NetworkManager.IsConflictResponseOk((StatusCode)detailRes.status_code)) {
				Net.PlayerData playerData;
				// The detail entry is looked up with the player id converted to a string key.
				ed.nm.detailData.player_detail_list.TryGetValue(record.playerId.ToString(), out playerData);
				ed.resultOpponentFriendData = new Net.FriendData(playerData);
				callResultFriendDetail();
			}
		});
	}

	public void SetBoxCollider(bool flag) {
		boxCllider.enabled = flag;
	}
	
	/// <summary>
	/// One player's record as a row shows it; both constructors always fill charas with six
	/// entries.
	/// </summary>
	[System.Serializable]
	public class LeagueMatchingRecord {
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
		public uint rankFrame;
		public Net.CharaData[] charas;
		public ExternalData.LeagueRecordMatchingInfo.Result result;
		public System.DateTime lastAccessDate;
		
		public LeagueMatchingRecord(int listNo, ExternalData.LeagueRecordMatchingInfo info) {
			// Pads the incoming characters to six: if info has three, slots 3 to 5 get a new
			// CharaData, and entries beyond six are dropped.
			Net.CharaData[] sourceCharas = new Net.CharaData[6];
			for (int i = 0; i < sourceCharas.Length; i++) {
				sourceCharas[i] = i < info.charas.Length ? info.charas[i] : new Net.CharaData();
			}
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
			rankFrame = info.rankFrame;
			charas = new Net.CharaData[6];
			for (int i = 0; i < charas.Length; i++) {
				// Each slot takes the padded source's Clone value instead of the source entry
				// itself.
				charas[i] = sourceCharas[i].Clone;
			}
			result = info.result;
			lastAccessDate = info.lastAccessDate;
		}

		/// <summary>
		/// Built from opponent friend data, the record has season and league set to zero, carries
		/// character data only in slot 0, and casts the int result to the Result enum.
		/// </summary>
		public LeagueMatchingRecord(Net.FriendData opponentData, int result) {
			listNo = 0;
			playerId = opponentData.player_id;
			playerRank = opponentData.player_rank;
			playerName = opponentData.player_name;
			publicId = opponentData.public_id;
			seasonId = 0u;
			leagueId = 0u;
			titleId = opponentData.rtpvp2_title_id;
			titlePoint = opponentData.rtpvp2_title_pt;
			rank = opponentData.rtpvp2_ranking;
			rankPoint = opponentData.rtpvp2_ranking_pt;
			rankFrame = opponentData.rtpvp2_frame_id;
			charas = new Net.CharaData[6];
			for (int i = 0; i < charas.Length; i++) {
				charas[i] = new Net.CharaData();
			}
			charas[0].chara_id = opponentData.chara_id;
			charas[0].chara_level = opponentData.chara_level;
			charas[0].grade = opponentData.grade;
			// Slots 1 to 5 get a zero id and level; their grade stays as the new CharaData had it.
			for (int i = 1; i < charas.Length; i++) {
				charas[i].chara_id = 0u;
				charas[i].chara_level = 0u;
			}
			this.result = (ExternalData.LeagueRecordMatchingInfo.Result)result;
			lastAccessDate = opponentData.last_access_date;
		}

		private ExternalData ed {
			get { return SingleObject<ExternalData>.instance; }
		}

		public Net.FriendData ToFriendData() {
			Net.FriendData friendData = new Net.FriendData();
			// The favorite flag is read from the stored friend data for this player; titlePoint
			// and result are not passed on.
			friendData.SetParamForLeagueRecord(playerId, playerRank, playerName, publicId, lastAccessDate, seasonId, leagueId, titleId, rank, rankPoint, rankFrame, charas, ed.GetFriendData(playerId).favorite_flag);
			return friendData;
		}
	}
}
