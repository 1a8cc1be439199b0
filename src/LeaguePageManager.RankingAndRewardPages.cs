/*
 * Builds the league ranking, battle record and reward pages and the headers and overlays around
 * them. Each page reports through isOnTransitMode which transit modes show it, and reads shared
 * selection state from mpb.ed, such as season type, cycle id and league ids. Each page reaches its
 * serialized widgets through a data holder on lgpm. List pages derive from PageLeagueScrollBase,
 * which calls SetPage when the page turns on and can tween the page out, rebuild it and tween it
 * back in. The title reward page and its header share the selected league id through
 * SelectLeagueTab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Net;
using ExitGames.Client.MultiplayCode;

public partial class LeaguePageManager : ManagerPageBase {
	public partial class PageLeagueRankingScroller : PageLeagueScrollBase {
		/// <summary>
		/// Decides whether the selected ranking is out of season, picks the layout for the total
		/// views, loads the rows (or an empty list) and, for the "My" views, scrolls to the
		/// player's own rank.
		/// </summary>
		protected override void SetPage() {
			var closed = false;
			// Title rankings are open only in the Prelim season and world rankings only in the
			// Final season. For example, a Title ranking viewed during Final sets closed to true
			// and shows the system_1089 text.
			switch (worldRankingType) {
				case ExternalData.LeagueWorldRankingType.Title:
				default:
					closed = mpb.ed.selectedSeasonType != RTPvPChampSeasonData.SeasonType.Prelim;
					if (closed) {
						dataPageLeagueRankingScroller.nonPeriodicLabel.text = mpb.ed.GetLanguageData("system_1089");
					}
					break;
				case ExternalData.LeagueWorldRankingType.World:
					closed = mpb.ed.selectedSeasonType != RTPvPChampSeasonData.SeasonType.Final;
					if (closed) {
						dataPageLeagueRankingScroller.nonPeriodicLabel.text = mpb.ed.GetLanguageData("system_1093");
					}
					break;
			}

			// Only the two Total modes change the geometry. Every other mode keeps the sizes and
			// positions last applied here.
			switch (transitMode) {
				case TransitMode.League_RankingTitleTotal:
					dataPageLeagueRankingScroller.nonPeriodicBG.SetDimensions((int)dataPageLeagueRankingScroller.nonPeriodicBG.localSize.x, 650);
					dataPageLeagueRankingScroller.rankingHeader.localPosition = new Vector2(dataPageLeagueRankingScroller.rankingHeader.localPosition.x, 255f);
					dataPageLeagueRankingScroller.scrollContents.localPosition = new Vector2(dataPageLeagueRankingScroller.scrollContents.localPosition.x, 140f);
					dataPageLeagueRankingScroller.nonPeriodicLabel.gameObject.transform.localPosition = new Vector2(dataPageLeagueRankingScroller.nonPeriodicLabel.gameObject.transform.localPosition.x, 0f);
					dataPageLeagueRankingScroller.panel.baseClipRegion = new Vector4(0, -80, 750, 700);
					dataPageLeagueRankingScroller.scroller.windowHeight = 700;
					break;
				case TransitMode.League_RankingWorldTotal:
					dataPageLeagueRankingScroller.nonPeriodicBG.SetDimensions((int)dataPageLeagueRankingScroller.nonPeriodicBG.localSize.x, 715);
					dataPageLeagueRankingScroller.rankingHeader.localPosition = new Vector2(dataPageLeagueRankingScroller.rankingHeader.localPosition.x, 320f);
					dataPageLeagueRankingScroller.scrollContents.localPosition = new Vector2(dataPageLeagueRankingScroller.scrollContents.localPosition.x, 219f);
					dataPageLeagueRankingScroller.nonPeriodicLabel.gameObject.transform.localPosition = new Vector2(dataPageLeagueRankingScroller.nonPeriodicLabel.gameObject.transform.localPosition.x, 50f);
					dataPageLeagueRankingScroller.panel.baseClipRegion = new Vector4(0, -40, 750, 760);
					dataPageLeagueRankingScroller.scroller.windowHeight = 760;
					break;
			}

			// A closed ranking still initializes the list, but with an empty list, so rows from an
			// earlier visit are cleared and only the non-periodic message stays visible.
			var rankingInfos = new List<ExternalData.LeagueRankingInfo>();
			if (!closed) {
				rankingInfos = mpb.ed.GetLeagueRankingInfos(rankingType);
			}
			dataPageLeagueRankingScroller.scrollList.Initialize(rankingInfos);
			dataPageLeagueRankingScroller.nonPeriodicRoot.SetActive(closed);

			// Runs after Initialize so the rows exist before the list jumps to the player's
			// ranking. If there is no around-me data, the list stays at its default position.
			switch (transitMode) {
				case TransitMode.League_RankingTitleMy:
				case TransitMode.League_RankingWorldMy:
				case TransitMode.League_RankingWorldRecordMy:
					if (mpb.ed.getMyTRankingAroundData != null) {
						dataPageLeagueRankingScroller.scrollList.SetViewRanking((int)mpb.ed.getMyTRankingAroundData.ranking);
					}
					break;
			}
		}
		/// <summary>
		/// Returns true only for the eight team-detail ranking modes and false for every other
		/// mode.
		/// </summary>
		private bool IsTeamDetail(TransitMode transitMode) {
			switch (transitMode) {
				case TransitMode.League_TeamDetailRankingTitleTotal:
				case TransitMode.League_TeamDetailRankingTitleMy:
				case TransitMode.League_TeamDetailRankingWorldTotal:
				case TransitMode.League_TeamDetailRankingWorldFriend:
				case TransitMode.League_TeamDetailRankingWorldMy:
				case TransitMode.League_TeamDetailRankingWorldRecordTotal:
				case TransitMode.League_TeamDetailRankingWorldRecordFriend:
				case TransitMode.League_TeamDetailRankingWorldRecordMy:
					return true;
				default:
					return false;
			}
		}
	}
	/// <summary>
	/// Serializable holders like this one carry the widgets that the matching page reaches through
	/// its lgpm property.
	/// </summary>
	[Serializable]
	public class DataPageLeagueRankingTitleHeader {
		public CommonButtonSetting rankingTotalButton;
		public CommonButtonSetting rankingMyButton;
	}
	[Serializable]
	public class PageLeagueRankingTitleHeader : PageBase {
		public PageLeagueRankingTitleHeader(ManagerPageBase mpb, Transform root) : base(mpb, root) {}
		private DataPageLeagueRankingTitleHeader dataPageLeagueRankingTitleHeader { get { return lgpm.dataPageLeagueRankingTitleHeader; } }

		public override void Start() {
			base.Start();
			// Grays out the "My" button when the league title being viewed is not the title the
			// player's own ranking belongs to.
			dataPageLeagueRankingTitleHeader.rankingMyButton.ChangeGrayOutMode(mpb.ed.selectedLeagueTitleId != mpb.ed.selectedTitleRankingTitleId);
		}

		public override void End() {
			base.End();
		}

		public override void Update() {
			base.Update();
		}

		/// <summary>
		/// The header stays visible both for the ranking views and for team details opened from
		/// them.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode) {
			return (
				transitMode == TransitMode.League_RankingTitleTotal ||
				transitMode == TransitMode.League_RankingTitleMy ||
				transitMode == TransitMode.League_TeamDetailRankingTitleTotal ||
				TransitMode.League_TeamDetailRankingTitleMy == transitMode
			);
		}

		/// <summary>
		/// Turns on the button that matches the given mode and turns the other off. For the
		/// team-detail modes both buttons end up off.
		/// </summary>
		public void SetLeagueRankingTitleHeader(TransitMode transitMode) {
			var isSelectTotal = TransitMode.League_RankingTitleTotal == transitMode;
			dataPageLeagueRankingTitleHeader.rankingTotalButton.SetButtonType(isSelectTotal ? CommonButtonSetting.ButtonType.panelOn : CommonButtonSetting.ButtonType.panelOff, isSelectTotal);
			var isSelectMy = TransitMode.League_RankingTitleMy == transitMode;
			dataPageLeagueRankingTitleHeader.rankingMyButton.SetButtonType(isSelectMy ? CommonButtonSetting.ButtonType.panelOn : CommonButtonSetting.ButtonType.panelOff, isSelectMy);
		}
	}
	[Serializable]
	public class DataPageLeagueRankingTitleOver {
		public GameObject RankingWorldButton;
	}
	[Serializable]
	public class PageLeagueRankingTitleOver : PageBase {
		public PageLeagueRankingTitleOver(ManagerPageBase mpb, Transform root) : base(mpb, root) {}
		private DataPageLeagueRankingTitleOver dataLeagueRankingTitleOver { get { return lgpm.dataPageLeagueRankingTitleOver; } }

		/// <summary>
		/// Stays on across the league and title selection steps and both title ranking views.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode) {
			return (
				transitMode == TransitMode.League_RankingTitleSelectLeague ||
				transitMode == TransitMode.League_RankingTitleSelectTitle ||
				transitMode == TransitMode.League_RankingTitleTotal ||
				TransitMode.League_RankingTitleMy == transitMode
			);
		}
	}
	[Serializable]
	public class PageLeagueRankingTitleSelectLeague : PageBase {
		public PageLeagueRankingTitleSelectLeague(ManagerPageBase mpb, Transform root) : base(mpb, root) {}

		public override void Start() {
			base.Start();
			// Records that the ranking plate selection is by league, for later ranking requests to
			// read.
			mpb.ed.selectedRankingPlateType = ExternalData.LeagueRankingPlateType.League;
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return (
				TransitMode.League_RankingTitleSelectLeague == transitMode
			);
		}
	}
	[Serializable]
	public class PageLeagueRankingTitleSelectTitle : PageBase {
		public PageLeagueRankingTitleSelectTitle(ManagerPageBase mpb, Transform root) : base(mpb, root) {}

		public override void Start() {
			base.Start();
			// Same as the league selector, but marks the selection as by title.
			mpb.ed.selectedRankingPlateType = ExternalData.LeagueRankingPlateType.Title;
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return (
				TransitMode.League_RankingTitleSelectTitle == transitMode
			);
		}
	}

	[Serializable]
	public class PageLeagueRankingWorldOver : PageBase {
		public PageLeagueRankingWorldOver(ManagerPageBase mpb, Transform root) : base(mpb, root) {}

		/// <summary>
		/// Covers all world ranking and world record modes except the team-detail variants.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode) {
			return (
				transitMode == TransitMode.League_RankingWorldTotal ||
				transitMode == TransitMode.League_RankingWorldFriend ||
				transitMode == TransitMode.League_RankingWorldMy ||
				transitMode == TransitMode.League_RankingWorldRecord ||
				transitMode == TransitMode.League_RankingWorldRecordTotal ||
				transitMode == TransitMode.League_RankingWorldRecordFriend ||
				TransitMode.League_RankingWorldRecordMy == transitMode
			);
		}
	}

	[Serializable]
	public class DataPageLeagueRecordHeader {
		public CommonButtonSetting recordMatchingButton;
		public CommonButtonSetting friendBattleRecordMatchingButton;
	}
	[Serializable]
	public class PageLeagueRecordHeader : PageBase {
		public PageLeagueRecordHeader(ManagerPageBase mpb, Transform root) : base(mpb, root) {}
		private DataPageLeagueRecordHeader dataPageLeagueRecordHeader { get { return lgpm.dataPageLeagueRecordHeader; } }

		public override void Start() {
			base.Start();
		}

		public override void End() {
			base.End();
		}

		public override void Update() {
			base.Update();
		}

		/// <summary>
		/// Stays visible while a friend list or a friend request opened from a record view is shown
		/// on top.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode) {
			return (
				transitMode == TransitMode.League_RecordMatching ||
				transitMode == TransitMode.League_RecordSeason ||
				transitMode == TransitMode.League_FriendBattleRecordMatching ||
				transitMode == TransitMode.League_TeamDetailFriendList ||
				transitMode == TransitMode.League_TeamDetailFriendListFriendBattle ||
				TransitMode.League_FriendRequestConfirm == transitMode
			);
		}

		/// <summary>
		/// Only one of the two buttons can be on. League_RecordSeason turns both off.
		/// </summary>
		public void SetLeagueRecordHeader(TransitMode transitMode) {
			var isSelectRecordMatching = TransitMode.League_RecordMatching == transitMode;
			dataPageLeagueRecordHeader.recordMatchingButton.SetButtonType(isSelectRecordMatching ? CommonButtonSetting.ButtonType.panelOn :  CommonButtonSetting.ButtonType.panelOff, isSelectRecordMatching);
			var isSelectFriendBattleRecordMatching = TransitMode.League_FriendBattleRecordMatching == transitMode; 
			dataPageLeagueRecordHeader.friendBattleRecordMatchingButton.SetButtonType(isSelectFriendBattleRecordMatching ? CommonButtonSetting.ButtonType.panelOn :  CommonButtonSetting.ButtonType.panelOff, isSelectFriendBattleRecordMatching);
		}
	}

	[Serializable]
	public class DataPageLeagueMatchingRecord {
		public InfiniteScrollLeagueMatchingRecordList scrollList;
		public UILabel battleCountLabel;
		public UILabel winCountLabel;
		public UILabel loseCountLabel;
		public GameObject nonPeriodicRoot;
	}
	[Serializable]
	public class PageLeagueRecordMatching : PageLeagueScrollBase {
		public PageLeagueRecordMatching(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
		private DataPageLeagueMatchingRecord dataPageLeagueMatchingRecord { get { return lgpm.dataPageLeagueMatchingRecord; } }

		/// <summary>
		/// Requests the friend list each time the page starts. A successful reply does nothing
		/// here, and any other status code sends the player back to the boot scene after the
		/// confirm dialog.
		/// </summary>
		public override void Start() {
			base.Start();
			mpb.ed.friendListType = ExternalData.FriendListType.LeagueRecordMatching;
			SingleObject<NetworkManager>.instance.FriendList(ToEnglist);

			void ToEnglist(CommonData res) {
				if ((StatusCode)res.status_code == StatusCode.OK) {
					return;
				}

				// dialogYes is called before LoadScene, so the dialog's own handling runs before
				// the scene changes.
				cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, (dialogYes) => {
					dialogYes();
					SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false);
				});
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return (
				transitMode == TransitMode.League_RecordMatching ||
				transitMode == TransitMode.League_TeamDetailFriendList ||
				TransitMode.League_FriendRequestConfirm == transitMode
			);
		}

		/// <summary>
		/// Rebuilds the match record list and the totals from data already held in mpb.ed, then
		/// highlights the matching header tab.
		/// </summary>
		protected override void SetPage() {
			mpb.ed.friendListType = ExternalData.FriendListType.LeagueRecordMatching;
			dataPageLeagueMatchingRecord.scrollList.Initialize(mpb.ed.leagueRecordMatchingInfos);
			var winCnt = mpb.ed.selectedLeagueWinCount;
			var loseCnt = mpb.ed.selectedLeagueLoseCount;
			var drawCnt = mpb.ed.selectedLeagueDrawCount;
			// The battle total includes draws even though draws get no label of their own. For
			// example, 5 wins, 3 losses and 2 draws show 10 battles.
			var sumCnt = winCnt + loseCnt + drawCnt;
			dataPageLeagueMatchingRecord.battleCountLabel.text = sumCnt.ToString();
			dataPageLeagueMatchingRecord.winCountLabel.text = winCnt.ToString();
			dataPageLeagueMatchingRecord.loseCountLabel.text = loseCnt.ToString();
			// Shows the empty-state object only when there are no match records.
			dataPageLeagueMatchingRecord.nonPeriodicRoot.SetActive(mpb.ed.leagueRecordMatchingInfos.Count == 0);
			lgpm.pageLeagueRecordHeader.SetLeagueRecordHeader(TransitMode.League_RecordMatching);
		}

		/// <summary>
		/// Sets friendListType again before refreshing the rows, as Start and SetPage do, so the
		/// value matches this page when UpdateList runs.
		/// </summary>
		public void UpdateScrollList() {
			mpb.ed.friendListType = ExternalData.FriendListType.LeagueRecordMatching;
			dataPageLeagueMatchingRecord.scrollList.UpdateList();
		}
	}

	[Serializable]
	public class DataPageLeagueSeasonRecord {
		public InfiniteScrollLeagueSeasonRecordList scrollList;
		public GameObject nonPeriodicRoot;
	}
	[Serializable]
	public class PageLeagueRecordSeason : PageLeagueScrollBase {
		public PageLeagueRecordSeason(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
		private DataPageLeagueSeasonRecord dataPageLeagueSeasonRecord { get { return lgpm.dataPageLeagueSeasonRecord; } }

		public override bool isOnTransitMode(TransitMode transitMode) {
			return (
				TransitMode.League_RecordSeason == transitMode
			);
		}

		protected override void SetPage() {
			// Shows the empty-state object when the season record list is empty and turns both
			// record header buttons off.
			dataPageLeagueSeasonRecord.scrollList.Initialize(mpb.ed.leagueRecordSeasonInfos);
			dataPageLeagueSeasonRecord.nonPeriodicRoot.SetActive(mpb.ed.leagueRecordSeasonInfos.Count == 0);
			lgpm.pageLeagueRecordHeader.SetLeagueRecordHeader(TransitMode.League_RecordSeason);
		}
	}

	[Serializable]
	public class DataPageLeagueLeagueReward {
		public InfiniteScrollLeagueLeagueRewardList scrollList;
	}
	[Serializable]
	public class PageLeagueRewardLeague : PageLeagueScrollBase {
		public PageLeagueRewardLeague(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
		private DataPageLeagueLeagueReward dataPageLeagueLeagueReward { get { return lgpm.dataPageLeagueLeagueReward; } }

		public override bool isOnTransitMode(TransitMode transitMode) {
			return (
				TransitMode.League_RewardLeague == transitMode
			);
		}

		protected override void SetPage() {
			// Lists league rewards for the currently selected cycle.
			var leagueRewards = mpb.ed.GetLeagueLeagueRewards(mpb.ed.selectedCycleId);
			dataPageLeagueLeagueReward.scrollList.Initialize(leagueRewards);
		}
	}

	[Serializable]
	public class DataPageLeagueRankingReward {
		public GameObject nonPeriodicRoot;
		public UILabel pereodLabel;
		public UILabel pereodValueLabel;
		public UILabel closedLabel;
		public InfiniteScrollLeagueRankingRewardList scrollList;
		public UILabel rankingLabel;
	}
	[Serializable]
	public class PageLeagueRewardRanking : PageLeagueScrollBase {
		public PageLeagueRewardRanking(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
		private DataPageLeagueRankingReward dataPageLeagueRankingReward { get { return lgpm.dataPageLeagueRankingReward; } }

		/// <summary>
		/// The period labels and the closed label are mutually exclusive. The period text is
		/// assigned even when its label is hidden.
		/// </summary>
		public override void Start() {
			base.Start();
			var isExistSelectedLeague = mpb.ed.isExistSelectedLeague;
			dataPageLeagueRankingReward.pereodLabel.gameObject.SetActive(isExistSelectedLeague);
			dataPageLeagueRankingReward.pereodValueLabel.gameObject.SetActive(isExistSelectedLeague);
			dataPageLeagueRankingReward.closedLabel.gameObject.SetActive(!isExistSelectedLeague);
			dataPageLeagueRankingReward.pereodValueLabel.text = mpb.ed.selectedFinalLeaguePeriodText;
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return (
				TransitMode.League_RewardRanking == transitMode
			);
		}

		/// <summary>
		/// Ranking rewards are listed only in the Final season. In any other season an empty
		/// dictionary clears the list and the non-periodic message is shown.
		/// </summary>
		protected override void SetPage() {
			var isFinal = mpb.ed.selectedSeasonType == RTPvPChampSeasonData.SeasonType.Final;
			var leagueRewards = isFinal ? mpb.ed.GetLeagueRankingRewards(mpb.ed.selectedCycleId) : new Dictionary<uint, ExternalData.LeagueRewardInfo>();
			dataPageLeagueRankingReward.scrollList.Initialize(leagueRewards);
			dataPageLeagueRankingReward.nonPeriodicRoot.gameObject.SetActive(!isFinal);
			// The player's own ranking text is shown in both cases.
			dataPageLeagueRankingReward.rankingLabel.text = mpb.ed.getMyRRankingTotalText;
		}
	}
	[Serializable]
	public class PageLeagueRewardRankingOver : PageBase {
		public PageLeagueRewardRankingOver(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
		public override bool isOnTransitMode(TransitMode transitMode) {
			return (
				TransitMode.League_RewardRanking == transitMode
			);
		}
	}

	[Serializable]
	public class DataPageLeagueTitleReward {
		public InfiniteScrollLeagueTitleRewardList scrollList;
		public UILabel leagueLabel;
		public GameObject nonPeriodicRoot;
		public GameObject academyRoot;
	}
	[Serializable]
	public class PageLeagueRewardTitle : PageLeagueScrollBase {
		public enum LeagueIdOffset {
			Plus,
			Minus
		}
		/// <summary>
		/// A leagueId of 0 means no league is chosen yet. The field lives on the page instance, so
		/// the choice carries over when the page is shown again.
		/// </summary>
		private uint leagueId;
		public PageLeagueRewardTitle(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
		private DataPageLeagueTitleReward dataPageLeagueTitleReward { get { return lgpm.dataPageLeagueTitleReward; } }

		public override bool isOnTransitMode(TransitMode transitMode) {
			return (
				TransitMode.League_RewardTitle == transitMode
			);
		}

		/// <summary>
		/// On the first display, or after no leagues were found, picks a default league before
		/// building the list.
		/// </summary>
		protected override void SetPage() {
			if (leagueId == 0) {
				ChangeLeagueId(LeagueIdOffset.Plus);
			}
			var isPrelim = mpb.ed.selectedSeasonType == RTPvPChampSeasonData.SeasonType.Prelim;
			var titleRewards = new Dictionary<uint, ExternalData.LeagueRewardInfo>();
			// Outside Prelim the list is always empty and the non-periodic message is shown. In
			// Prelim, league id 1 shows the academy object with an empty list, and any other
			// league loads its title rewards for the selected cycle.
			if (isPrelim) {
				if (leagueId == 1) {
					dataPageLeagueTitleReward.academyRoot.SetActive(true);
				} else {
					dataPageLeagueTitleReward.academyRoot.SetActive(false);
					titleRewards = mpb.ed.GetLeagueTitleRewards(mpb.ed.selectedCycleId, leagueId);
				}
				dataPageLeagueTitleReward.nonPeriodicRoot.SetActive(false);
			} else {
				dataPageLeagueTitleReward.nonPeriodicRoot.SetActive(true);
				dataPageLeagueTitleReward.academyRoot.SetActive(false);
			}
			dataPageLeagueTitleReward.scrollList.Initialize(titleRewards);
			// An unknown league id leaves the label empty instead of failing.
			var targetLeague = mpb.ed.GetLeagueLeagueDataFromLeagueId(leagueId);
			dataPageLeagueTitleReward.leagueLabel.text = (targetLeague == null ? string.Empty : mpb.ed.GetLanguageData(targetLeague.leagueNameLangId));
			// Keeps the header tabs in step with the league shown here.
			mpb.leaguePageManager.pageLeagueRewardTitleHeader.SelectLeagueTab(leagueId);
		}

		/// <summary>
		/// Selecting the league already shown does nothing. Otherwise the header is updated at once
		/// and the list is rebuilt by SetPage once the out tween finishes.
		/// </summary>
		public void ChangePage(uint leagueId) {
			if (this.leagueId == leagueId) {
				return;
			}
			this.leagueId = leagueId;
			mpb.leaguePageManager.pageLeagueRewardTitleHeader.SelectLeagueTab(leagueId);
			ReopenPage();
		}
		/// <summary>
		/// Moves one league forward or back. Unlike the id overload, it always reopens the page.
		/// </summary>
		public void ChangePage(LeagueIdOffset offset) {
			ChangeLeagueId(offset);
			mpb.leaguePageManager.pageLeagueRewardTitleHeader.SelectLeagueTab(leagueId);
			ReopenPage();
		}
		/// <summary>
		/// Chooses a default league when none is set; otherwise it steps from the current league
		/// through GetLeagueId by +1 or -1.
		/// </summary>
		private void ChangeLeagueId(LeagueIdOffset offset) {
			var leagueIds = mpb.ed.GetLeagueLeagueIds();
			if (leagueIds.Count > 0) {
				if (leagueId == 0) {
					// In Prelim the default is the second league id and in other seasons the
					// first.
					leagueId = mpb.ed.selectedSeasonType == RTPvPChampSeasonData.SeasonType.Prelim ? leagueIds[1] : leagueIds[0];
				} else {
					leagueId = mpb.ed.GetLeagueId(leagueId, offset == LeagueIdOffset.Plus ? 1 : -1, true);
				}
			} else {
				// With no league ids the selection is reset to 0, so the next SetPage tries to
				// pick a default again.
				leagueId = 0;
			}
		}
	}

	[Serializable]
	public class DataPageLeagueRewardTitleHeader {
		public GameObject leagueTabPrefab;
		public Transform leagueTabAnchor;
		public UIGrid leagueTabGrid;
		public UILabel leagueLabel;
	}
	[Serializable]
	public class PageLeagueRewardTitleHeader : PageBase {
		private List<LeagueRewardTitleLeagueTab> leagueTabs = new List<LeagueRewardTitleLeagueTab>();
		public PageLeagueRewardTitleHeader(ManagerPageBase mpb, Transform root) : base(mpb, root) {}
		private DataPageLeagueRewardTitleHeader dataPageLeagueRewardTitleHeader { get { return lgpm.dataPageLeagueRewardTitleHeader; } }

		public override void Start() {
			base.Start();
			CreateLeagueTab();
		}

		public override void End() {
			base.End();
		}

		public override void Update() {
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return (
				TransitMode.League_RewardTitle == transitMode
			);
		}

		/// <summary>
		/// Reuses the existing tabs when their count matches the league ids. If the counts differ,
		/// the tabs are destroyed and rebuilt. For example, 4 existing tabs and 5 ids clear the
		/// anchor's children and create 5 new tabs.
		/// </summary>
		private void CreateLeagueTab() {
			var leagueIds = mpb.ed.GetLeagueLeagueIds();
			if (leagueTabs.Count > 0) {
				if (leagueTabs.Count != leagueIds.Count) {
					leagueTabs.Clear();
					NGUITools.DestroyChildren(dataPageLeagueRewardTitleHeader.leagueTabAnchor.transform);
				}
			}

			if (leagueTabs.Count == 0) {
				var seasonId = mpb.ed.selectedSeasonId;
				foreach (var leagueId in leagueIds) {
					var lrtlt = ResourceManager.CreateObject<LeagueRewardTitleLeagueTab>(dataPageLeagueRewardTitleHeader.leagueTabPrefab, dataPageLeagueRewardTitleHeader.leagueTabAnchor);
					lrtlt.SetLeagueTab(mpb.leaguePageManager, seasonId, leagueId);
					// Every new tab starts unselected. The page's SetPage later selects the
					// current league through SelectLeagueTab.
					lrtlt.SelectLeagueTab(false);
					leagueTabs.Add(lrtlt);
				}
				// Repositions the grid only after all tabs exist, so they are laid out in one
				// pass.
				dataPageLeagueRewardTitleHeader.leagueTabGrid.Reposition();
			}

			// Cleared here and filled by SelectLeagueTab once a league is chosen.
			dataPageLeagueRewardTitleHeader.leagueLabel.text = string.Empty;
		}

		/// <summary>
		/// Passes the id to every tab, and each tab handles the id itself. It then shows the
		/// league's localized name, or an empty label when the league is unknown.
		/// </summary>
		public void SelectLeagueTab(uint leagueId) {
			foreach (var leagueTab in leagueTabs) {
				leagueTab.SelectLeagueTab(leagueId);
			}
			var targetLeague = mpb.ed.GetLeagueLeagueDataFromLeagueId(leagueId);
			dataPageLeagueRewardTitleHeader.leagueLabel.text = (targetLeague == null ? string.Empty : mpb.ed.GetLanguageData(targetLeague.leagueNameLangId));
		}
	}

	[Serializable]
	public class DataPageLeagueRewardTitleOver {
		public GameObject RewardrankingButton;
	}
	[Serializable]
	public class PageLeagueRewardTitleOver : PageBase {
		public PageLeagueRewardTitleOver(ManagerPageBase mpb, Transform root) : base(mpb, root) {}
		private DataPageLeagueRewardTitleOver dataLeagueRewardTitleOver { get { return lgpm.dataPageLeagueRewardTitleOver; } }

		public override void End() {
			base.End();
		}

		public override void Update() {
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			// Shown together with the title reward page and its header.
			return TransitMode.League_RewardTitle == transitMode;
		}
	}

	/// <summary>
	/// Base for list pages. SetPage fills the page, and the phase field drives a tween out, a
	/// rebuild and a tween back in.
	/// </summary>
	[Serializable]
	public class PageLeagueScrollBase : PageBase {
		private enum Phase {
			Update,
			PageOut,
			PageIn
		}
		/// <summary>
		/// Starts as Update, the first enum value, meaning no transition is running.
		/// </summary>
		private Phase phase;
		public PageLeagueScrollBase(ManagerPageBase mpb, Transform root) : base(mpb, root) {}

		public override void Start() {
			base.Start();
		}
		public override void End() {
			base.End();
		}
		public override void Update() {
			base.Update();
			// On the frame the page turns on, SetPage runs directly and the phase is forced to
			// Update, cancelling any transition left from before.
			if (isOnChanged && isOn) {
				SetPage();
				ChangePhase(Phase.Update);
			}
			// Runs every frame, even while the page is off.
			UpdatePhase();
		}

		/// <summary>
		/// Starts the out tweens. UpdatePhase moves to PageIn when isPageOut is set, and PageIn
		/// runs SetPage and the in tweens.
		/// </summary>
		public void ReopenPage() {
			ChangePhase(Phase.PageOut);
		}
		/// <summary>
		/// Skips the out tween: the page is rebuilt at once and tweens in.
		/// </summary>
		public void ResetPage() {
			ChangePhase(Phase.PageIn);
		}
		/// <summary>
		/// Overridden by each list page to read its data and fill its widgets.
		/// </summary>
		protected virtual void SetPage() {}
		private void ChangePhase(Phase phase) {
			// Asking for the current phase again is ignored, so a second ReopenPage during PageOut
			// does not restart the tweens.
			if (this.phase == phase) {
				return;
			}
			this.phase = phase;
			switch (phase) {
				case Phase.Update:
					break;
				case Phase.PageOut:
					foreach (var tween in tweens) {
						tween.SetStartOut(tween.type);
					}
					break;
				case Phase.PageIn:
					// SetPage runs before the in tweens start, so the page slides in already
					// showing its new content.
					SetPage();
					foreach (var tween in tweens) {
						tween.SetStartIn(tween.type);
					}
					break;
			}
		}
		/// <summary>
		/// Polled from Update: PageOut waits for isPageOut and PageIn waits for isPageIn before
		/// moving to the next phase.
		/// </summary>
		private void UpdatePhase() {
			switch (phase) {
				case Phase.Update:
					break;
				case Phase.PageOut:
					if (isPageOut) {
						ChangePhase(Phase.PageIn);
					}
					break;
				case Phase.PageIn:
					if (isPageIn) {
						ChangePhase(Phase.Update);
					}
					break;
			}
		}
	}

	[Serializable]
	public class DataPageLeagueSelectFriendBattle {
	}
	[Serializable]
	public partial class PageLeagueSelectFriendBattle : PageBase {
		public PageLeagueSelectFriendBattle(ManagerPageBase mpb, Transform root) : base(mpb, root) {}
		private DataPageLeagueSelectFriendBattle dataPageLeagueSelectFriendBattle { get { return lgpm.dataPageLeagueSelectFriendBattle; } }
		protected MultiplayManager mm { get { return SingleObject<MultiplayManager>.instance; } }
		/// <summary>
		/// Reset to false on every Start.
		/// </summary>
		bool ExcuteTransitTo = false;

		/// <summary>
		/// Clears the multiplayer failure flag, the match flag, the last room name and the standby
		/// confirmation, and stops any running connection, so each visit starts from a clean
		/// matchmaking state.
		/// </summary>
		public override void Start() {
			base.Start();
			mm.isFailed = false;
			mpb.ed.isMatched = false;
			mpb.ed.lastFriendBattleRoomName = string.Empty;
			mm.ConnectStop();
			mpb.um.isClickStandbyOk = false;
			ExcuteTransitTo = false;
		}

		public override void End() {
			base.End();
		}

		public override void Update() {
			base.Update();
			// Checks for the target room every frame while the page is on, and not while it is
			// off.
			if (isOn) {
				CheckFoundTargetRoom();
			}
		}
		public override bool isOnTransitMode(TransitMode transitMode) {
			return (
				TransitMode.League_SelectFriendBattle == transitMode
			);
		}
	}
}
