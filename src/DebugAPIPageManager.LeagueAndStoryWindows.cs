/*
 * Debug pages nested in DebugAPIPageManager, mostly built as pairs: a serializable Data class
 * holding UI widget references and a PageBase subclass that reaches that data through the manager
 * and reports one TransitMode in isOnTransitMode. Most league windows read the player's league
 * record for the open cycle from the ExternalData singleton in Start and write its counts into
 * UIInput fields. The RTPvP2 rank/title window edits a cloned record every Update and keeps title
 * points, title name and final status consistent with the preliminary title threshold. The story
 * demo pages reset their scroll list on the frame they turn on, and the user detail page shows a
 * placeholder friend record in a created LeagueFriendDetail.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class DebugAPIPageManager : ManagerPageBase {

	/// <summary>
	/// Widget holder for the combined title/ranking/win-loss window; each string property reads the
	/// input's label.text but writes its value, and returns null or ignores the write when the
	/// widget is unassigned.
	/// </summary>
	[System.Serializable]
	public class DataPageNinkaiRankTitleWinInputWindow {
		public UIInput itemTitlePtInput;
		public UIInput itemRankingPtInput;
		public UIInput itemWinInput;
		public UIInput itemLoseInput;
		public UIInput itemDrawInput;
		public UIInput itemCattackInput;
		public UIInput itemLosesInput;

		//---初期値表示---
		public void SetPlayerLeagueData() {
			// All five counts come from one record for the cycle id ed.getOpenLeagueCycleId
			// reports; cattackInput receives wins_count and losesInput receives loses_count, which
			// is a separate field from lose_count.
			ExternalData ed = SingleObject<ExternalData>.instance;
			Net.RtPvP2Data dt = ed.GetPlayerLeagueData(ed.getOpenLeagueCycleId);
			this.winInput = dt.win_count.ToString();
			this.loseInput = dt.lose_count.ToString();
			this.drawInput = dt.draw_count.ToString();
			this.cattackInput = dt.wins_count.ToString();
			this.losesInput = dt.loses_count.ToString();
		}


		/// <summary>
		/// Callers must handle null here, because an unassigned itemWinInput yields null rather
		/// than an empty string.
		/// </summary>
		public string winInput {
			get {
				if (this.itemWinInput != null) {
					return this.itemWinInput.label.text;
				}
				return null;
			}
			set {
				if (this.itemWinInput != null) {
					this.itemWinInput.value = value;
				}
			}
		}

		public string loseInput {
			get {
				if (this.itemLoseInput != null) {
					return this.itemLoseInput.label.text;
				}
				return null;
			}
			set {
				if (this.itemLoseInput != null) {
					this.itemLoseInput.value = value;
				}
			}
		}

		public string drawInput {
			get {
				if (this.itemDrawInput != null) {
					return this.itemDrawInput.label.text;
				}
				return null;
			}
			set {
				if (this.itemDrawInput != null) {
					this.itemDrawInput.value = value;
				}
			}
		}

		public string cattackInput {
			get {
				if (itemCattackInput != null) {
					return this.itemCattackInput.label.text;
				}
				return null;
			}
			set {
				if (this.itemCattackInput != null) {
					this.itemCattackInput.value = value;
				}
			}
		}

		public string losesInput {
			get {
				if (itemLosesInput != null) {
					return this.itemLosesInput.label.text;
				}
				return null;
			}
			set {
				if (this.itemLosesInput != null) {
					this.itemLosesInput.value = value;
				}
			}
		}

		//--称号ポイント初期設定表示--
		public void TitlePT_SetData() {
			ExternalData ed = SingleObject<ExternalData>.instance;
			Net.RtPvP2Data dt = ed.GetPlayerLeagueData(ed.getOpenLeagueCycleId);
			this.titlePtInput = dt.title_pt.ToString();
		}

		public string titlePtInput {
			get {
				if (this.itemTitlePtInput != null) {
					// Int32.Parse throws on empty or non-numeric text; a parsed value of 0 or less
					// rewrites label.text (not the input value) to "1", so reading this property
					// can change the display, e.g. "-5" becomes and returns "1".
					if (System.Int32.Parse(this.itemTitlePtInput.label.text) <= 0) { this.itemTitlePtInput.label.text = "1"; }
					return this.itemTitlePtInput.label.text;
				}
				return null;
			}
			set {
				if (this.itemTitlePtInput != null) {
					this.itemTitlePtInput.value = value;
				}
			}
		}

		//--ランキングポイント初期設定表示--
		public void RankingPT_SetData() {
			ExternalData ed = SingleObject<ExternalData>.instance;
			Net.RtPvP2Data dt = ed.GetPlayerLeagueData(ed.getOpenLeagueCycleId);
			this.rankingPtInput = dt.ranking_pt.ToString();
		}
		public string rankingPtInput {
			get {
				if (this.itemRankingPtInput != null) {
					return this.itemRankingPtInput.label.text;
				}
				return null;
			}
			set {
				if (this.itemRankingPtInput != null) {
					this.itemRankingPtInput.value = value;
				}
			}
		}
	}

	/// <summary>
	/// Page for Debug_NinkaiRankTitleWinInputWindow; its data lives on the manager and is reached
	/// by casting mpb.
	/// </summary>
	private class PageNinkaiRankTitleWinInputWindow : PageBase {
		public PageNinkaiRankTitleWinInputWindow(ManagerPageBase mpb, Transform root) : base(mpb, root) {
		}

		public DataPageNinkaiRankTitleWinInputWindow pageNinkaiRankTitleWinInputWindow {
			get { return ((DebugAPIPageManager)this.mpb).dataPageNinkaiRankTitleWinInputWindow; }
		}

		//--入力表示
		public override void Start() {
			base.Start();
			// Each of the three fills fetches the league record on its own, so they can run in any
			// order; together they populate every input of the window.
			this.pageNinkaiRankTitleWinInputWindow.TitlePT_SetData();
			this.pageNinkaiRankTitleWinInputWindow.SetPlayerLeagueData();
			this.pageNinkaiRankTitleWinInputWindow.RankingPT_SetData();
		}

		public override void End() {
		}

		public override void Update() {
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return TransitMode.Debug_NinkaiRankTitleWinInputWindow == transitMode;
		}
	}

	/// <summary>
	/// Holds the single rank input whose label text InputedPlayerRank parses.
	/// </summary>
	[System.Serializable]
	public class DataPagePlayerRankInputWindow {
		public UIInput playerRankInput;

		public string getInputPlayerRank {
			get {
				if (this.playerRankInput != null) {
					return this.playerRankInput.label.text;
				}
				return null;
			}
		}
	}
	[System.Serializable]
	public class PagePlayerRankInputWindow : PageBase {
		public PagePlayerRankInputWindow(ManagerPageBase mpb, Transform root) : base(mpb, root) {
		}

		public DataPagePlayerRankInputWindow pagePlayerRankInputWindow {
			get { return ((DebugAPIPageManager)this.mpb).dataPagePlayerRankInputWindow; }
		}

		public uint InputedPlayerRank { get {
			// uint.Parse throws on empty, negative or non-numeric text; the result is capped at
			// the rank of GetLastRank, e.g. input 999 with last rank 300 gives 300, while 0 passes
			// unchanged since there is no lower bound.
			uint result = uint.Parse(this.pagePlayerRankInputWindow.getInputPlayerRank);
			uint maxRank = (uint)SingleObject<ExternalData>.instance.GetLastRank().rank;
			result = (result > maxRank) ? maxRank : result;
			return result;
			} }

		public override void Start() {
			base.Start();
		}

		public override void End() {
		}

		public override void Update() {
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return TransitMode.Debug_PlayerRankInput == transitMode;
		}

		/// <summary>
		/// Opens by asking the manager to transit to Debug_PlayerRankInput; the page becomes active
		/// through isOnTransitMode matching that mode.
		/// </summary>
		public void Open() {
			this.mpb.TransitPage(TransitMode.Debug_PlayerRankInput);
		}
	}

	/// <summary>
	/// Dialog settings plus one button per league lock state and a reset button.
	/// </summary>
	[System.Serializable]
	public class DataPageRTPvP2LockStateWindow : CommonDialogSetting {
		public CommonButtonSetting lockButton;
		public CommonButtonSetting achivementButton;
		public CommonButtonSetting tutorialBatteleButton;
		public CommonButtonSetting tutorialBatteleWinButton;
		/// <summary>
		/// Unity does not serialize Dictionary fields, so this map starts null and is built from
		/// the four button fields by SetButtons.
		/// </summary>
		public Dictionary<ExternalData.LeagueLockState, CommonButtonSetting> StateChangeButtons;
		public CommonButtonSetting resetButton;
	}
	public class PageRTPvP2LockStateWindow : PageBase {
		public PageRTPvP2LockStateWindow(ManagerPageBase mpb, Transform root)
			: base(mpb, root) {
		}

		/// <summary>
		/// Reads the data through dapm instead of casting mpb as the other pages here do.
		/// </summary>
		public DataPageRTPvP2LockStateWindow dataRTPvP2LockStateWindow { get { return this.dapm.dataPageRTPvP2LockStateWindow; } }

		public override void Start() {
			base.Start();
			this.SetButtons();
		}

		public override void End() {
			base.End();
		}

		public override void Update() {
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return TransitMode.Debug_RTPvP2LockStateWindow == transitMode;
		}

		/// <summary>
		/// The dialog window is created only once, with rootPageRTPvP2LockStateWindow as parent and
		/// OnClickBack as its back handler; later opens reuse it and only refresh state and UI.
		/// </summary>
		public void Open() {
			//UIとのリンク
			if (this.dataRTPvP2LockStateWindow.window == null) {
				//画面生成
				this.dataRTPvP2LockStateWindow.CreateWindow(this.dapm.rootPageRTPvP2LockStateWindow, this.dapm.OnClickBack);
			}
			// The two empty strings leave the first SetState texts blank; the third is the text
			// passed for the back action.
			this.dataRTPvP2LockStateWindow.SetState(string.Empty, string.Empty, "戻る");

			this.dataRTPvP2LockStateWindow.UpdateUI();

			// Transits through the state machine directly, after the UI has been refreshed, rather
			// than through TransitPage.
			this.mpb.sm.TransitTo(TransitMode.Debug_RTPvP2LockStateWindow);
		}

		//PVPのロック状態を変更するボタンのラベルと機能を設定する
		public void SetButtons() {
			// The map is built only while null, so repeated Start calls reuse it: NotAchieved to
			// lockButton, Achievement to achivementButton, Locked to tutorialBatteleButton, Unlock
			// to tutorialBatteleWinButton.
			if(this.dataRTPvP2LockStateWindow.StateChangeButtons == null) {
				//ボタンの対応を設定
				this.dataRTPvP2LockStateWindow.StateChangeButtons =  new Dictionary<ExternalData.LeagueLockState, CommonButtonSetting>() {
				{ ExternalData.LeagueLockState.NotAchieved, this.dataRTPvP2LockStateWindow.lockButton },
				{ ExternalData.LeagueLockState.Achievement, this.dataRTPvP2LockStateWindow.achivementButton },
				{ ExternalData.LeagueLockState.Locked, this.dataRTPvP2LockStateWindow.tutorialBatteleButton },
				{ ExternalData.LeagueLockState.Unlock, this.dataRTPvP2LockStateWindow.tutorialBatteleWinButton }};
			}

			//条件達成を非アクティブに
			if(this.dapm.ed.getAchievementProgress(1).now >= this.dapm.ed.achievementsCategoryDataListOnlyTutorial.Count) {
				// The achievement button grays out once progress of achievement 1 reaches the
				// count of tutorial-only achievement data; the tutorial-win button grays out only
				// when that holds and the league tutorial battle is complete. Nothing here clears
				// gray-out again.
				this.dataRTPvP2LockStateWindow.achivementButton.ChangeGrayOutMode(true);

				//チュートリアル勝利を非アクティブに
				if (this.dapm.ed.isCompleteLeagueTutorialBattle) {
					this.dataRTPvP2LockStateWindow.tutorialBatteleWinButton.ChangeGrayOutMode(true);
				}
			}
		}
	}

	/// <summary>
	/// Matching group input, its toggle button and the collider that lets the input receive taps.
	/// </summary>
	[System.Serializable]
	public class DataPageRTPvP2MatchingGroupWindow {
		public UIInput itemMatchingGroupInput;
		public CommonButtonSetting matchingGroupButton;

		public Collider matchingGroupInputCollider;

		public void MatchingGP_SetData() {
		}

		public string matchingGroupInput {
			get {
				if (this.itemMatchingGroupInput != null) {
					return this.itemMatchingGroupInput.label.text;
				}
				return null;
			}
			set {
				if (this.itemMatchingGroupInput != null) {
					this.itemMatchingGroupInput.value = value;
				}
			}
		}

		/// <summary>
		/// Each call flips the state, with the button type as the only state: orange turns blueGray
		/// with label "ON" and disables and grays the input; any other type turns orange with "OFF"
		/// and re-enables it with white text. Two calls restore the starting look.
		/// </summary>
		public void SetMatchingGroupButton() {
			if (this.matchingGroupButton.buttonType == CommonButtonSetting.ButtonType.orange) {
				this.matchingGroupButton.SetButtonType(CommonButtonSetting.ButtonType.blueGray);
				this.matchingGroupButton.SetLabelText("ON");
				this.SetMatchingGroupInputActive(false);
				this.itemMatchingGroupInput.label.color = Color.gray;
			} else {
				this.matchingGroupButton.SetButtonType(CommonButtonSetting.ButtonType.orange);
				this.matchingGroupButton.SetLabelText("OFF");
				this.SetMatchingGroupInputActive(true);
				this.itemMatchingGroupInput.label.color = Color.white;
			}
		}

		/// <summary>
		/// Only the collider changes, so the input's text stays visible but cannot be tapped.
		/// </summary>
		public void SetMatchingGroupInputActive(bool isActive) {
			this.matchingGroupInputCollider.enabled = isActive;
		}
	}

	private class PageRTPvP2MatchingGroupWindow : PageBase {
		public PageRTPvP2MatchingGroupWindow(ManagerPageBase mpb, Transform root) : base(mpb, root) {
		}

		public DataPageRTPvP2MatchingGroupWindow dataRTPvP2MatchingGroupWindow {
			get { return ((DebugAPIPageManager)this.mpb).dataPageRTPvP2MatchingGroupWindow; }
		}

		//--入力表示
		public override void Start() {
			base.Start();
			this.dataRTPvP2MatchingGroupWindow.MatchingGP_SetData();
		}

		public override void End() {
		}

		public override void Update() {
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return TransitMode.Debug_RTPvP2MatchingGroupWindow == transitMode;
		}
	}

	/// <summary>
	/// Typed editor for the league record: inputs parse to numbers, and editData holds the edited
	/// copy that ApplyChange updates every frame.
	/// </summary>
	[System.Serializable]
	public class DataPageRTPvP2RankTitleWinInputWindow {
		public Net.RtPvP2Data editData;
		/// <summary>
		/// Set only by SetPlayerLeagueData; ApplyChange returns early while it is null, so no edits
		/// happen before the first load.
		/// </summary>
		ExternalData ed;
		[SerializeField]
		private UIInput itemTitlePtInput;
		[SerializeField]
		private UILabel itemTitleNameLabel;
		[SerializeField]
		private UIInput itemRankingPtInput;
		[SerializeField]
		private DebugCheckBox itemFinalStatusCheckBox;
		[SerializeField]
		private UIInput itemWinInput;
		[SerializeField]
		private UIInput itemLoseInput;
		[SerializeField]
		private UIInput itemDrawInput;
		[SerializeField]
		private UIInput itemWinsInput;
		[SerializeField]
		private UIInput itemLosesInput;

		public void SetPlayerLeagueData() {
			this.ed = SingleObject<ExternalData>.instance;
			Net.RtPvP2Data data = ed.GetPlayerLeagueData(this.ed.getOpenLeagueCycleId);
			// The setter for finalStatus checks the box only for value 1, so a stored 2 shows as
			// unchecked.
			this.titlePtInput = data.title_pt;
			this.rankingPtInput = data.ranking_pt;
			this.finalStatus = data.final_status;
			this.winInput = data.win_count;
			this.loseInput = data.lose_count;
			this.drawInput = data.draw_count;
			this.winsInput = data.wins_count;
			this.losesInput = data.loses_count;
			// editData takes the object data.Clone() returns, and SetTitleName must run after it
			// because it writes editData.title_id.
			this.editData = data.Clone();
			//称号名
			this.SetTitleName();
		}

		/// <summary>
		/// Falls back to 1 when the widget is missing or the text is not a uint (empty, negative,
		/// too large); typed "0" still parses to 0 and ApplyChange then raises it to 1.
		/// </summary>
		public uint titlePtInput {
			get {
				if(this.itemTitlePtInput != null) {
					uint result;
					if(uint.TryParse(this.itemTitlePtInput.label.text, out result)) {
						return result;
					}
				}
				return 1;
			}
			set {
				if(this.itemTitlePtInput != null) {
					this.itemTitlePtInput.value = value.ToString();
				}
			}
		}
		//称号名
		public void SetTitleName() {
			if (this.itemTitleNameLabel != null) {
				// The title id follows the points typed in the input, not editData.title_pt, so
				// the shown name matches what is on screen.
				this.editData.title_id = this.ed.GetLeagueTitleID(this.titlePtInput);
				this.itemTitleNameLabel.text = this.GetTitleName();
			}
		}
		//称号名
		public string GetTitleName() {
			// The name is the league text for the title id followed by that title's title string.
			RTPvPChampTitleData titleData = this.ed.GetLeagueTitleData(this.editData.title_id);
			string lpref = this.ed.GetLeagueLeagueText(this.editData.title_id);
			return lpref + titleData.title;
		}

		public uint rankingPtInput {
			get {
				if(this.itemRankingPtInput != null) {
					uint result;
					if(uint.TryParse(this.itemRankingPtInput.label.text, out result)) {
						return result;
					}
				}
				return 0;
			}
			set {
				if(this.itemRankingPtInput != null) {
					this.itemRankingPtInput.value = value.ToString();
				}
			}
		}
		/// <summary>
		/// The getter does not read the stored status; it derives one from the check box and
		/// editData.title_pt through GetFinalStatus.
		/// </summary>
		public byte finalStatus {
			get {
				if(this.itemFinalStatusCheckBox != null) {
					return this.GetFinalStatus();
				}
				return 0;
			}
			set {
				if(this.itemFinalStatusCheckBox != null) {
					this.itemFinalStatusCheckBox.SetCheckBox(value == 1);
				}
			}
		}

		/// <summary>
		/// Counts fall back to 0 when parsing fails, e.g. "70000" exceeds ushort's range and reads
		/// as 0; the other count properties below follow the same rule.
		/// </summary>
		public ushort winInput {
			get {
				if(this.itemWinInput != null) {
					ushort result;
					if(ushort.TryParse(this.itemWinInput.label.text, out result)) {
						return result;
					}
				}
				return 0;
			}
			set {
				if(this.itemWinInput != null) {
					this.itemWinInput.value = value.ToString();
				}
			}
		}

		public ushort loseInput {
			get {
				if(this.itemLoseInput != null) {
					ushort result;
					if(ushort.TryParse(this.itemLoseInput.label.text, out result)) {
						return result;
					}
				}
				return 0;
			}
			set {
				if(this.itemLoseInput != null) {
					this.itemLoseInput.value = value.ToString();
				}
			}
		}

		public ushort drawInput {
			get {
				if(this.itemDrawInput != null) {
					ushort result;
					if(ushort.TryParse(this.itemDrawInput.label.text, out result)) {
						return result;
					}
				}
				return 0;
			}
			set {
				if(this.itemDrawInput != null) {
					this.itemDrawInput.value = value.ToString();
				}
			}
		}

		public ushort winsInput {
			get {
				if(this.itemWinsInput != null) {
					ushort result;
					if(ushort.TryParse(this.itemWinsInput.label.text, out result)) {
						return result;
					}
				}
				return 0;
			}
			set {
				if(this.itemWinsInput != null) {
					this.itemWinsInput.value = value.ToString();
				}
			}
		}

		public ushort losesInput {
			get {
				if(this.itemLosesInput != null) {
					ushort result;
					if(ushort.TryParse(this.itemLosesInput.label.text, out result)) {
						return result;
					}
				}
				return 0;
			}
			set {
				if(this.itemLosesInput != null) {
					this.itemLosesInput.value = value.ToString();
				}
			}
		}

		/// <summary>
		/// Runs every Update of its page, so typed values move into editData as soon as they parse.
		/// </summary>
		public void ApplyChange() {
			if(this.ed == null) {
				return;
			}
			// The clamp writes back to the input, so a typed 0 is replaced on screen by 1.
			if(this.titlePtInput < 1) {
				this.titlePtInput = 1;
			}
			// Only a change in points recomputes the title and resets final status from the
			// threshold; e.g. with a threshold of 100, typing 150 stores status 1 and checks the
			// box, typing 50 stores 0 and unchecks it.
			if(this.editData.title_pt != this.titlePtInput) {
				this.editData.title_pt = this.titlePtInput;
				this.SetTitleName();
				this.SetFinalStatus();
			}
			// Ranking points and all counts are copied unconditionally on every call.
			this.editData.ranking_pt = this.rankingPtInput;
			// Checking the box makes the getter return 1; if points are below the threshold
			// SetTitlePoint raises them to it, e.g. 50 becomes 100. Unchecking with points at or
			// above the threshold yields 2, and points stay as they are.
			if(this.editData.final_status != this.finalStatus) {
				this.editData.final_status = this.finalStatus;
				this.SetTitlePoint();
			}
			this.editData.win_count = this.winInput;
			this.editData.lose_count = this.loseInput;
			this.editData.draw_count = this.drawInput;
			this.editData.wins_count = this.winsInput;
			this.editData.loses_count = this.losesInput;
		}

		//予選突破チェックに応じた data.final_statusの算出。更新タイミングではSetFinalStatusを使用
		private byte GetFinalStatus() {
			if (this.itemFinalStatusCheckBox.CheckFlag) {
				return 1;
			} else {
				return (this.editData.title_pt < this.GetPrelimTitlePoint()) ? (byte)0 : (byte)2;
			}
		}

		//予選突破チェックをdata.final_statusに従って真偽値設定
		private void SetFinalStatus() {
			// Writes the same value to editData and to the check box, so the next GetFinalStatus
			// agrees and ApplyChange sees no change.
			byte state = (this.editData.title_pt < this.GetPrelimTitlePoint()) ? (byte)0 : (byte)1;
			this.editData.final_status = state;
			this.finalStatus = state;
		}

		//PT調整をdata.final_statusに従って処理
		private void SetTitlePoint() {
			// Only raises points up to the threshold, never lowers them, and updates the input and
			// the title name to match.
			uint prelimPoint = this.GetPrelimTitlePoint();
			if(this.editData.final_status > 0 && this.editData.title_pt < this.GetPrelimTitlePoint()) {
				this.editData.title_pt = prelimPoint;
				this.titlePtInput = prelimPoint;
				this.SetTitleName();
			}
		}

		private uint GetPrelimTitlePoint() {
			RTPvPChampCycleData cycleData = this.ed.getOpenLeagueCycleData;
			// isJPResion selects prelimTitleId, otherwise prelimTitleId_Global; the threshold is
			// that title's titlePoint.
			RTPvPChampTitleData titleData = this.ed.GetLeagueTitleData((!this.ed.isJPResion) ? cycleData.prelimTitleId_Global : cycleData.prelimTitleId);
			return titleData.titlePoint;
		}
	}

	/// <summary>
	/// Start loads the record once; every Update then pushes input changes into editData through
	/// ApplyChange.
	/// </summary>
	private class PageRTPvP2RankTitleWinInputWindow : PageBase {
		public PageRTPvP2RankTitleWinInputWindow(ManagerPageBase mpb, Transform root) : base(mpb, root) {
		}

		public DataPageRTPvP2RankTitleWinInputWindow pageRTPvP2RankTitleWinInputWindow {
			get { return ((DebugAPIPageManager)this.mpb).dataPageRTPvP2RankTitleWinInputWindow; }
		}

		public override void Start() {
			base.Start();
			this.pageRTPvP2RankTitleWinInputWindow.SetPlayerLeagueData();
		}

		public override void End() {
		}

		public override void Update() {
			base.Update();
			this.pageRTPvP2RankTitleWinInputWindow.ApplyChange();
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return TransitMode.Debug_RTPvP2RankTitleWinInputWindow == transitMode;
		}
	}

	/// <summary>
	/// Ranking-point input shown as a string; the getter returns the label text or null without a
	/// widget.
	/// </summary>
	[System.Serializable]
	public class DataPageRankPointInputWindow {
		public UIInput itemRankingPtInput;

		//--ランキングポイント初期設定表示--
		public void SetData() {
			ExternalData ed = SingleObject<ExternalData>.instance;
			Net.RtPvP2Data dt = ed.GetPlayerLeagueData(ed.getOpenLeagueCycleId);
			this.rankingPtInput = dt.ranking_pt.ToString();
		}

		public string rankingPtInput {
			get {
				if (this.itemRankingPtInput != null) {
					return this.itemRankingPtInput.label.text;
				}
				return null;
			}
			set {
				if (this.itemRankingPtInput != null) {
					this.itemRankingPtInput.value = value;
				}
			}
		}
	}

	/// <summary>
	/// Fills the ranking-point input from the open cycle's record each time the page starts.
	/// </summary>
	private class PageRankPointInputWindow : PageBase {
		public PageRankPointInputWindow(ManagerPageBase mpb, Transform root) : base(mpb, root) {
		}

		public DataPageRankPointInputWindow pageRankPointInputWindow {
			get { return ((DebugAPIPageManager)this.mpb).dataPageRankPointInputWindow; }
		}

		//--入力表示
		public override void Start() {
			base.Start();
			this.pageRankPointInputWindow.SetData();
		}

		public override void End() {
		}

		public override void Update() {
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return TransitMode.Debug_RankPointInputWindow == transitMode;
		}
	}

	/// <summary>
	/// Holds the stamina input whose label text InputedStamina parses.
	/// </summary>
	[System.Serializable]
	public class DataPageStaminaInputWindow {
		public UIInput staminaInput;

		public string getInputStamina {
			get {
				if (this.staminaInput != null) {
					return this.staminaInput.label.text;
				}
				return null;
			}
		}
	}

	[System.Serializable]
	public class PageStaminaInputWindow : PageBase {
		public PageStaminaInputWindow(ManagerPageBase mpb, Transform root) : base(mpb, root) {
		}

		public DataPageStaminaInputWindow pageStaminaInputWindow {
			get { return ((DebugAPIPageManager)this.mpb).dataPageStaminaInputWindow; }
		}

		/// <summary>
		/// Unlike the player rank, there is no upper clamp; uint.Parse throws on null, empty,
		/// negative or non-numeric text.
		/// </summary>
		public uint InputedStamina { get { return uint.Parse(this.pageStaminaInputWindow.getInputStamina); } }

		public override void Start() {
			base.Start();
		}

		public override void End() {
		}

		public override void Update() {
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return TransitMode.Debug_StaminaInput == transitMode;
		}

		public void Open() {
			this.mpb.TransitPage(TransitMode.Debug_StaminaInput);
		}
	}

	/// <summary>
	/// Scroll list of missions for the story demo.
	/// </summary>
	[System.Serializable]
	public class DataPageStoryDemoMissionSelect {
		public InfiniteScrollDebugMissionList list;
	}

	private class PageStoryDemoMissionSelect : PageBase {
		public PageStoryDemoMissionSelect(ManagerPageBase mpb, Transform root) : base(mpb, root) {
		}

		DataPageStoryDemoMissionSelect pageUnitMenu { get { return this.dapim.dataPageStoryDemoMissionSelect; } }

		public override void Start() {
			base.Start();
		}

		public override void End() {
			base.End();
			this.pageUnitMenu.list.SetActiveScrollBar(false);
		}

		public override void Update() {
			base.Update();
			// isOnChanged && isOn is true on the frame the page turns on: the list disables
			// scrolling while the tutorial is open, rebuilds, shows its scroll bar and returns to
			// the top; End hides the scroll bar again.
			if (this.isOnChanged && this.isOn) {
				this.pageUnitMenu.list.table.SetMoving(!this.mpb.ed.isTutorialOpen);
				this.pageUnitMenu.list.Initialize();
				this.pageUnitMenu.list.SetActiveScrollBar(true);
				this.pageUnitMenu.list.ResetScrollPosition();
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return TransitMode.Debug_StoryDemoMissionSelect == transitMode;
		}
	}

	[System.Serializable]
	private class PageStoryDemoPlayer : PageBase {
		public PageStoryDemoPlayer(ManagerPageBase mpb, Transform root) : base(mpb, root) {
		}

		public override void Start() {
			base.Start();
		}

		public override void End() {
			base.End();
		}

		public override void Update() {
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return TransitMode.Debug_StoryDemoPlayer == transitMode;
		}
	}

	[System.Serializable]
	public class DataPageStoryDemoStageSelect {
		public InfiniteScrollDebugStageList list;
	}

	/// <summary>
	/// Same turn-on and End handling as the mission page, applied to the stage list.
	/// </summary>
	private class PageStoryDemoStageSelect : PageBase {
		public PageStoryDemoStageSelect(ManagerPageBase mpb, Transform root) : base(mpb, root) {
		}

		DataPageStoryDemoStageSelect pageUnitMenu { get { return this.dapim.dataPageStoryDemoStageSelect; } }

		public override void Start() {
			base.Start();
		}

		public override void End() {
			base.End();
			this.pageUnitMenu.list.SetActiveScrollBar(false);
		}

		public override void Update() {
			base.Update();
			if (this.isOnChanged && this.isOn) {
				this.pageUnitMenu.list.table.SetMoving(!this.mpb.ed.isTutorialOpen);
				this.pageUnitMenu.list.Initialize();
				this.pageUnitMenu.list.SetActiveScrollBar(true);
				this.pageUnitMenu.list.ResetScrollPosition();
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return TransitMode.Debug_StoryDemoStageSelect == transitMode;
		}
	}

	[System.Serializable]
	public class DataPageStoryDemoStorySelect {
		public InfiniteScrollDebugStoryList list;
	}

	/// <summary>
	/// Same turn-on and End handling as the mission page, applied to the story list.
	/// </summary>
	private class PageStoryDemoStorySelect : PageBase {
		public PageStoryDemoStorySelect(ManagerPageBase mpb, Transform root) : base(mpb, root) {
		}

		DataPageStoryDemoStorySelect pageUnitMenu { get { return this.dapim.dataPageStoryDemoStorySelect; } }

		public override void Start() {
			base.Start();
		}

		public override void End() {
			base.End();
			this.pageUnitMenu.list.SetActiveScrollBar(false);
		}

		public override void Update() {
			base.Update();
			if (this.isOnChanged && this.isOn) {
				this.pageUnitMenu.list.table.SetMoving(!this.mpb.ed.isTutorialOpen);
				this.pageUnitMenu.list.Initialize();
				this.pageUnitMenu.list.SetActiveScrollBar(true);
				this.pageUnitMenu.list.ResetScrollPosition();
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return TransitMode.Debug_StoryDemoStorySelect == transitMode;
		}
	}

	/// <summary>
	/// Title-point input filled from the open cycle's record; unlike the combined window, its
	/// getter applies no minimum.
	/// </summary>
	[System.Serializable]
	public class DataPageTitlePointInputWindow {
		public UIInput itemTitlePtInput;

		public void SetData() {
			ExternalData ed = SingleObject<ExternalData>.instance;
			Net.RtPvP2Data dt = ed.GetPlayerLeagueData(ed.getOpenLeagueCycleId);
			this.titlePtInput = dt.title_pt.ToString();
		}

		public string titlePtInput {
			get {
				if (this.itemTitlePtInput != null) {
					return this.itemTitlePtInput.label.text;
				}
				return null;
			}
			set {
				if (this.itemTitlePtInput != null) {
					this.itemTitlePtInput.value = value;
				}
			}
		}
	}

	/// <summary>
	/// Fills the title-point input each time the page starts.
	/// </summary>
	private class PageTitlePointInputWindow : PageBase {
		public PageTitlePointInputWindow(ManagerPageBase mpb, Transform root) : base(mpb, root) {
		}

		public DataPageTitlePointInputWindow pageTitlePointInputWindow {
			get { return ((DebugAPIPageManager)this.mpb).dataPageTitlePointInputWindow; }
		}

		//--入力表示
		public override void Start() {
			base.Start();
			this.pageTitlePointInputWindow.SetData();
		}

		public override void End() {
		}

		public override void Update() {
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return TransitMode.Debug_TitlePointInputWindow == transitMode;
		}
	}

	/// <summary>
	/// Page for Debug_TutorialInput with no data of its own; Open transits to it through the
	/// manager.
	/// </summary>
	[System.Serializable]
	public class PageTutorialInputWindow : PageBase {
		public PageTutorialInputWindow(ManagerPageBase mpb, Transform root) : base(mpb, root) {
		}

		public override void Start() {
			base.Start();
		}

		public override void End() {
		}

		public override void Update() {
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return TransitMode.Debug_TutorialInput == transitMode;
		}

		public void Open() {
			this.mpb.TransitPage(TransitMode.Debug_TutorialInput);
		}
	}

	/// <summary>
	/// Prefab and anchor used to create the friend detail view shown by PageUserDetailView.
	/// </summary>
	[System.Serializable]
	public class DataPageUserDetailView {
		public GameObject friendDetailPrefab;
		public Transform friendDetailAnchor;
	}

	[System.Serializable]
	private class PageUserDetailView : PageBase {
		/// <summary>
		/// Both are created at most once and kept across Start calls, so title changes from
		/// ChangeTitle persist between visits.
		/// </summary>
		public LeagueFriendDetail friendDetail;
		public Net.FriendData friendData;
		public PageUserDetailView(ManagerPageBase mpb, Transform root) : base(mpb, root) {
		}

		public uint titleId {
			get {
				return this.friendData.rtpvp2_title_id;
			}
			set {
				this.friendData.rtpvp2_title_id = value;
			}
		}

		public DataPageUserDetailView pageUserDetailView {
			get { return ((DebugAPIPageManager)this.mpb).dataPageUserDetailView; }
		}

		public override void Start() {
			base.Start();
			// League data is set before the detail view is filled; the view is instantiated under
			// friendDetailAnchor only on the first Start, and its whole hierarchy is then moved to
			// the layer named UI.
			this.mpb.ed.SetLeagueData();
			if (this.friendDetail == null) {
				this.friendDetail = ResourceManager.CreateObject<LeagueFriendDetail>(this.pageUserDetailView.friendDetailPrefab, this.pageUserDetailView.friendDetailAnchor);
			}
			this.SetDebugFriendData();
			this.friendDetail.gameObject.SetLayerRecursively(LayerMask.NameToLayer("UI"));
		}

		public override void End() {
			base.End();
		}

		public override void Update() {
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return TransitMode.Debug_UserDetailView == transitMode;
		}

		public void SetDebugFriendData() {
			// The placeholder uses the player's own name, rank and public id with fixed title,
			// character, level and luck values; later calls keep the existing record and only
			// redisplay it.
			if (this.friendData == null) {
				this.friendData = new Net.FriendData();
				this.friendData.player_name = this.mpb.ed.getPlayerName;
				this.friendData.player_rank = this.mpb.ed.getPlayerRank;
				this.friendData.public_id = this.mpb.ed.getPublicId;
				this.friendData.rtpvp2_title_id = 1;
				this.friendData.chara_id = 10013;
				this.friendData.chara_level = 1;
				this.friendData.luck = 1;
			}
			this.friendDetail.SetFriendDetail(this.friendData, LeagueFriendDetail.Caller.DebugAPI);
		}

		/// <summary>
		/// Steps the title id by count and wraps once over 1..selectedLeagueLastTitleId, e.g. with
		/// last id 20: 1 - 1 = 0 becomes 20, and 20 + 1 = 21 becomes 1; steps larger than the last
		/// id are not reduced further.
		/// </summary>
		public void ChangeTitle(int count) {
			int titleId = (int)this.titleId;
			int lastId = (int)this.mpb.ed.selectedLeagueLastTitleId;
			titleId += count;
			if (titleId < 1) {
				titleId += lastId;
			} else if (titleId > lastId) {
				titleId -= lastId;
			}
			this.titleId = (uint)titleId;
			this.SetDebugFriendData();
		}
	}

	[System.Serializable]
	public partial class DataPageWinLoseInputWindow {
		public UIInput itemWinInput;
		public UIInput itemLoseInput;
		public UIInput itemDrawInput;
		public UIInput itemCattackInput;

		//--入力退避--
		public void SetPlayerLeagueData() {
			// Only four counts are filled here, with cattackInput receiving wins_count;
			// loses_count is not shown in this window.
			ExternalData ed = SingleObject<ExternalData>.instance;
			Net.RtPvP2Data dt = ed.GetPlayerLeagueData(ed.getOpenLeagueCycleId);
			this.winInput = dt.win_count.ToString();
			this.loseInput = dt.lose_count.ToString();
			this.drawInput = dt.draw_count.ToString();
			this.cattackInput = dt.wins_count.ToString();
		}
	}
}
