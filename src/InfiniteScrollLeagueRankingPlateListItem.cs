/// <summary>
/// One row of the league ranking plate list. Awake instantiates the plate display under a set
/// anchor, and Update hides the row once it leaves its scroller's visible band. A click stores the
/// plate's league and title ids, then either requests the title ranking total and opens that page
/// on an OK response, or opens the title-select page directly. The nested LeagueRankingPlate copies
/// one plate's fields from an info.
/// </summary>
public class InfiniteScrollLeagueRankingPlateListItem : InfiniteScrollItemBase {
	public UnityEngine.GameObject leagueRankingPlateItemPrefab;
	public UnityEngine.Transform leagueRankingPlateItemAnchor;
	protected LeagueRankingPlateItem leagueRankingPlateItem;
	
	[System.NonSerialized]
	public InfiniteScrollLeagueRankingPlateList scrollList;
	[System.NonSerialized]
	public InfiniteScrollLeagueRankingPlateListItem.LeagueRankingPlate rankingPlate;

	public override void Awake() {
		base.Awake();
		// A listNo of -1 matches no plate number, since plates are numbered from zero.
		listNo = -1;
		leagueRankingPlateItem = GameObjectExtension.Instantiate<LeagueRankingPlateItem>(leagueRankingPlateItemPrefab, leagueRankingPlateItemAnchor);
	}

	public override void Update() {
		if (mParentTrans == null) {
			return;
		}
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

	public void SetRankingPlateItem() {
		if (rankingPlate != null) {
			leagueRankingPlateItem.SetRankingPlateItem(rankingPlate);
		}
	}

	public void OnClickRankingPlate() {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		// Both ids are stored before the branch, so the request and either page that opens can
		// read them.
		ed.selectedTitleRankingLeagueId = rankingPlate.leagueId;
		ed.selectedTitleRankingTitleId = rankingPlate.titleId;
		switch (ed.selectedRankingPlateType) {
		case ExternalData.LeagueRankingPlateType.Title:
			ed.nm.RtPvP2TRankingTotal(ed.selectedCycleId, ed.selectedTitleRankingTitleId, (Net.CommonData res) => {
				// If the status is not OK, no page opens.
				if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code, false, false)) {
					sm.GetNowSceneCache().leaguePageManager.OpenLeagueRankingTitleTotal();
				}
			});
			break;
		default:
			// Any plate type other than Title opens the title-select page without a network
			// request.
			sm.GetNowSceneCache().leaguePageManager.OpenLeagueRankingTitleSelectTitle();
			break;
		}
	}
	
	[System.Serializable]
	public class LeagueRankingPlate {
		public int listNo;
		public uint seasonId;
		public uint leagueId;
		public uint titleId;
		public bool isSelected;

		public LeagueRankingPlate(int listNo, ExternalData.LeagueRankingPlateInfo info) {
			this.listNo = listNo;
			seasonId = info.seasonId;
			leagueId = info.leagueId;
			titleId = info.titleId;
			isSelected = info.isSelected;
		}
	}
}
