using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// バトルリザルトのページ管理: the reward pages after a battle, and the count-up of reward
/// numbers that the league result shares.
/// </summary>
public class BattleResultPageManager : ManagerPageBase
{
	[Serializable]
	public class DataPageBattleResultReward
	{
		public GameObject okButton;
	}

	public Transform rootPageBattleResultMainReward;
	/// <summary>The host's result: sub-missions, coins, exp, rank and drops.</summary>
	public ResultHostDialog resultHostDialog;

	private const float cCountUpTime = 1f;

	public DataPageBattleResultReward dataPageBattleResultMainReward = new DataPageBattleResultReward();
	public DataPageBattleResultReward dataPageBattleResultGuestReward = new DataPageBattleResultReward();

	[Serializable]
	public class DataPageBattleResultFirstMeeting
	{
		/// <summary>The players met in the battle, each with its friend request button.</summary>
		public InfiniteScrollFriendList friendList;
	}

	public Transform rootPageBattleResultFirstMeeting;
	public DataPageBattleResultFirstMeeting dataPageBattleResultFirstMeeting = new DataPageBattleResultFirstMeeting();

	[Serializable]
	public class DataPageBattleResultTowerReward
	{
		/// <summary>The rewards, a row a floor.</summary>
		public InfiniteScrollMapRewardList rewardList;
	}

	public Transform rootPageBattleResultTowerMapReward;
	public DataPageBattleResultTowerReward dataPageBattleResultTowerMapReward = new DataPageBattleResultTowerReward();
	public Transform rootPageBattleResultTowerFirstClearReward;
	public DataPageBattleResultTowerReward dataPageBattleResultTowerFirstClearReward = new DataPageBattleResultTowerReward();

	[Serializable]
	public class DataPageBattleResultTowerRareBossReward
	{
		public ResultTowerRareBossReward rareBossReward;
		/// <summary>A floor's rare boss reward (ResultTowerRareBossRewardItem), one a floor in itemGrid.</summary>
		public GameObject itemPrefab;
		public UIGrid itemGrid;
	}

	public Transform rootPageBattleResultTowerRareBossReward;
	public DataPageBattleResultTowerRareBossReward dataPageBattleResultTowerRareBossReward = new DataPageBattleResultTowerRareBossReward();

	[Serializable]
	public class DataPageBattleResultTowerGetCharaExp
	{
		/// <summary>A team's units before and after the result (ResultTowerTeamItem), one a team in teamGrid.</summary>
		public GameObject teamItemPrefab;
		public UIGrid teamGrid;
	}

	public Transform rootPageBattleResultTowerGetCharaExp;
	public DataPageBattleResultTowerGetCharaExp dataPageBattleResultTowerGetCharaExp = new DataPageBattleResultTowerGetCharaExp();
	private PageBattleResultTowerGetCharaExp pageBattleResultTowerGetCharaExp;

	/// <summary>
	/// The friend row the request confirmation is about.
	/// </summary>
	[NonSerialized]
	public FriendListItem friendRequestItem;

	public override void Awake()
	{
		base.Awake();
		SetParam(SceneList.SceneBattleResult);
	}

	private IEnumerator Start()
	{
		while (!SceneManager.isInitializeCommon)
		{
			yield return null;
		}
		// Pages are added before the fade, so the transit in its callback finds them.
		pages.AddPage(new PageBattleResultMainReward(this, rootPageBattleResultMainReward, resultHostDialog));
		pages.AddPage(new PageBattleResultFirstMeeting(this, rootPageBattleResultFirstMeeting));
		pages.AddPage(new PageBattleResultFriendRequestConfirm(this, null));
		pages.AddPage(new PageBattleResultTowerReward(this, rootPageBattleResultTowerMapReward, TransitMode.BattleResult_TowerMapReward, dataPageBattleResultTowerMapReward));
		pages.AddPage(new PageBattleResultTowerReward(this, rootPageBattleResultTowerFirstClearReward, TransitMode.BattleResult_TowerFirstClearReward, dataPageBattleResultTowerFirstClearReward));
		pages.AddPage(new PageBattleResultTowerRareBossReward(this, rootPageBattleResultTowerRareBossReward));
		pages.AddPage(pageBattleResultTowerGetCharaExp = new PageBattleResultTowerGetCharaExp(this, rootPageBattleResultTowerGetCharaExp));
		cm.SceneFadeOut(() =>
		{
			TransitPage(CheckStartTransitMode(TransitMode.BattleResult_MainRewardPrepare, ed.transitParam));
			isReady = true;
		});
	}

	/// <summary>
	/// The rewards of the battle: the result dialog hides the OK button, then, once the page is
	/// past its preparation, counts the rewards up and goes on by itself.
	/// </summary>
	public class PageBattleResultMainReward : PageBase
	{
		private readonly ResultHostDialog dialog;
		private bool opened;

		public PageBattleResultMainReward(ManagerPageBase mpb, Transform root, ResultHostDialog dialog) : base(mpb, root)
		{
			this.dialog = dialog;
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.BattleResult_MainRewardPrepare || transitMode == TransitMode.BattleResult_MainReward;
		}

		public override void Start()
		{
			base.Start();
			opened = false;
			dialog.PageStart();
		}

		public override void Update()
		{
			base.Update();
			if (!isOn) return;
			if (mpb.transitMode != TransitMode.BattleResult_MainReward)
			{
				sm.TransitTo(TransitMode.BattleResult_MainReward);
				return;
			}
			if (opened) return;
			opened = true;
			dialog.Open();
		}

		public override void End()
		{
			base.End();
			dialog.PageEnd();
		}
	}

	/// <summary>
	/// The players met in the battle (the helper of a solo battle), once the rewards are counted: the friend list, its
	/// rows as the result shows them (a request button, grayed for a friend), fills after the server's friend list, which
	/// tells the friends. The page stays under the request confirmation.
	/// </summary>
	public class PageBattleResultFirstMeeting : PageBase
	{
		public PageBattleResultFirstMeeting(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.BattleResult_FirstMeeting || transitMode == TransitMode.BattleResult_Friend_RequestConfirm;
		}

		public override void Start()
		{
			base.Start();
			var brpm = (BattleResultPageManager)mpb;
			mpb.ed.friendListType = ExternalData.FriendListType.ResultFriendRequest;
			mpb.nm.FriendList(res =>
			{
				if ((StatusCode)res.status_code != StatusCode.OK)
				{
					cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, closeDialog =>
					{
						closeDialog();
						sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
					});
					return;
				}
				brpm.dataPageBattleResultFirstMeeting.friendList.Initialize(mpb.ed.getFirstMeetingPlayerList, mpb.ed.sortFilterState.data.sortType, mpb.ed.sortFilterState.data.sortOrder, null, mpb);
			});
		}
	}

	/// <summary>
	/// A row's friend request (FriendListItem.OnClickRequestOK): the friend dialog asks, and its yes sends the request
	/// to the player; the server's answer is told in a dialog (sent, or why not), and then, as after a no, the page of
	/// the players met shows again. It has no root; the page exists only for its transit mode.
	/// </summary>
	public class PageBattleResultFriendRequestConfirm : PageBase
	{
		public PageBattleResultFriendRequestConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.BattleResult_Friend_RequestConfirm;
		}

		public override void Start()
		{
			base.Start();
			FriendListItem item = ((BattleResultPageManager)mpb).friendRequestItem;
			Net.FriendData friendData = item.friendData;
			cm.OpenCommonFriendDialog(friendData, mpb.ed.GetLanguageData("system_134"), string.Format(mpb.ed.GetLanguageData("system_458"), friendData.player_name),
				mpb.ed.GetLanguageData("ui_other_0053"), mpb.ed.GetLanguageData("ui_other_0052"), friendDialogClose =>
			{
				friendDialogClose?.Invoke();
				mpb.nm.Request(friendData.player_id, res =>
				{
					StatusCode status = (StatusCode)res.status_code;
					CommonManager.ConfirmDialogType told;
					switch (status)
					{
					case StatusCode.OK: told = CommonManager.ConfirmDialogType.FriendRequestApply; break;
					case StatusCode.AlreadyFriendRequest: told = CommonManager.ConfirmDialogType.FriendAlreadyRequest; break;
					case StatusCode.AlreadyFriend: told = CommonManager.ConfirmDialogType.FriendAlready; break;
					case StatusCode.FullMyFriendList: told = CommonManager.ConfirmDialogType.FullMyFriendList; break;
					case StatusCode.FullMyFriendRequestList: told = CommonManager.ConfirmDialogType.FullMyFriendRequestList; break;
					case StatusCode.FullPartnerFriendList: told = CommonManager.ConfirmDialogType.FullPartnerFriendList; break;
					case StatusCode.FullPartnerFriendAcceptList: told = CommonManager.ConfirmDialogType.FullPartnerFriendRequestList; break;
					default:
						cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, dialogYes =>
						{
							dialogYes();
							sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
						});
						return;
					}
					// Sent, or sent before, or friends already: the row's button grays out.
					if (status == StatusCode.OK || status == StatusCode.AlreadyFriendRequest || status == StatusCode.AlreadyFriend)
					{
						item.resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode(true);
					}
					cm.OpenConfirmDialog(told, closeDialog =>
					{
						closeDialog();
						sm.TransitTo(TransitMode.BattleResult_FirstMeeting);
					}, status == StatusCode.OK ? friendData.player_name : string.Empty);
				});
			}, friendDialogClose =>
			{
				friendDialogClose?.Invoke();
				sm.TransitTo(TransitMode.BattleResult_FirstMeeting);
			});
		}
	}

	/// <summary>
	/// The tower's rewards of the floors cleared: the maps' (map_event_info) or, on the floors cleared for the first time,
	/// the first clear's (map_first_event_info).
	/// </summary>
	public class PageBattleResultTowerReward : PageBase
	{
		private readonly TransitMode mode;
		private readonly DataPageBattleResultTowerReward data;

		public PageBattleResultTowerReward(ManagerPageBase mpb, Transform root, TransitMode mode, DataPageBattleResultTowerReward data) : base(mpb, root)
		{
			this.mode = mode;
			this.data = data;
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == mode;
		}

		public override void Start()
		{
			base.Start();
			ExternalData.SRoadResultData result = mpb.ed.sroadResultData;
			data.rewardList.Initialize(mode == TransitMode.BattleResult_TowerMapReward ? result.map_event_info : result.map_first_event_info);
		}
	}

	/// <summary>
	/// The tower's rare bosses: a floor each, stamped with its reward where the run met one (rare_map_event_info), grayed
	/// where not; the whole grayed when it met none.
	/// </summary>
	public class PageBattleResultTowerRareBossReward : PageBase
	{
		private ResultTowerRareBossRewardItem[] items;

		public PageBattleResultTowerRareBossReward(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.BattleResult_TowerRareBossReward;
		}

		public override void Start()
		{
			base.Start();
			var data = ((BattleResultPageManager)mpb).dataPageBattleResultTowerRareBossReward;
			if (items == null)
			{
				items = CreateItems<ResultTowerRareBossRewardItem>(data.itemPrefab, data.itemGrid, mpb.ed.GetMissionInfo(mpb.ed.missionId).mapCount);
				foreach (ResultTowerRareBossRewardItem item in items)
				{
					item.Initialize();
				}
			}
			Dictionary<string, Net.MapEventInfoData> rare = mpb.ed.sroadResultData.rare_map_event_info ?? new Dictionary<string, Net.MapEventInfoData>();
			for (int i = 0; i < items.Length; i++)
			{
				Net.MapEventInfoData map;
				bool met = rare.TryGetValue((i + 1).ToString(), out map) && map.info.Count > 0;
				if (met)
				{
					items[i].SetState(i + 1, new List<Net.EventInfoData>(map.info.Values)[0]);
				}
				else
				{
					items[i].SetActive(false);
				}
				items[i].SetStamp(met);
			}
			data.rareBossReward.SetEnabled(rare.Count > 0);
		}
	}

	/// <summary>
	/// The tower's teams with their units before and after the result's exp (a team with no unit hidden): the gauges fill
	/// and the level-ups play; a tap skips them.
	/// </summary>
	public class PageBattleResultTowerGetCharaExp : PageBase
	{
		private ResultTowerTeamItem[] teams;

		public PageBattleResultTowerGetCharaExp(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.BattleResult_TowerGetCharaExp;
		}

		public override void Start()
		{
			base.Start();
			var data = ((BattleResultPageManager)mpb).dataPageBattleResultTowerGetCharaExp;
			if (teams == null)
			{
				// Six places a team, as the teams' units before the result are listed.
				teams = CreateItems<ResultTowerTeamItem>(data.teamItemPrefab, data.teamGrid, mpb.ed.sroadResultData.beforeCharas.Count / GameConfig.TOWER_BRIGADE_UNIT_MAX);
				foreach (ResultTowerTeamItem team in teams)
				{
					team.InitUnitItems();
					team.InitIconInUnitItems();
				}
			}
			for (int i = 0; i < teams.Length; i++)
			{
				teams[i].teamName.text = string.Format(mpb.ed.GetLanguageData(LanguageConfig.TowerPageManager.TowerTeamNo), (i + 1).ToString());
				teams[i].gameObject.SetActive(teams[i].SetUnitIconItems(i));
			}
			data.teamGrid.Reposition();
			foreach (ResultTowerTeamItem team in teams)
			{
				team.StartEffects();
			}
		}

		/// <summary>
		/// Skips the effects still playing; false when none was.
		/// </summary>
		public bool SkipEffects()
		{
			bool running = false;
			foreach (ResultTowerTeamItem team in teams)
			{
				if (team.IsRunningEffects())
				{
					running = true;
					team.SkipEffects();
				}
			}
			return running;
		}
	}

	/// <summary>
	/// count copies of the prefab in the grid, as their T.
	/// </summary>
	private static T[] CreateItems<T>(GameObject prefab, UIGrid grid, int count) where T : Component
	{
		T[] items = new T[count];
		for (int i = 0; i < count; i++)
		{
			items[i] = GameObjectExtension.Instantiate<T>(prefab, grid.transform);
		}
		grid.Reposition();
		return items;
	}

	/// <summary>
	/// A row of the players met asks to send a friend request (the result's rows only ask: isOK).
	/// </summary>
	public void OpenFriendRequestConfirmWindow(FriendListItem friendListItem, bool isOK)
	{
		friendRequestItem = friendListItem;
		sm.TransitTo(TransitMode.BattleResult_Friend_RequestConfirm);
	}

	/// <summary>
	/// The result's next button (the rewards counted, or the players met seen): back home. The tower's result goes on
	/// through its pages first: the maps' rewards, the first clear's (when there is one), the rare bosses, the teams' exp
	/// (whose first tap skips the effects still playing).
	/// </summary>
	public void SetMoveNextScecen()
	{
		if (ed.battleMode == GameConfig.BattleMode.Tower)
		{
			switch (transitMode)
			{
			case TransitMode.BattleResult_MainReward:
				sm.TransitTo(TransitMode.BattleResult_TowerMapReward);
				return;
			case TransitMode.BattleResult_TowerMapReward:
				sm.TransitTo(ed.sroadResultData.map_first_event_info != null && ed.sroadResultData.map_first_event_info.Count > 0
					? TransitMode.BattleResult_TowerFirstClearReward : TransitMode.BattleResult_TowerRareBossReward);
				return;
			case TransitMode.BattleResult_TowerFirstClearReward:
				sm.TransitTo(TransitMode.BattleResult_TowerRareBossReward);
				return;
			case TransitMode.BattleResult_TowerRareBossReward:
				sm.TransitTo(TransitMode.BattleResult_TowerGetCharaExp);
				return;
			case TransitMode.BattleResult_TowerGetCharaExp:
				if (pageBattleResultTowerGetCharaExp.SkipEffects())
				{
					return;
				}
				break;
			}
		}
		sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
	}

	/// <summary>
	/// One frame of counting a reward up from from to to: now climbs and total with it, the labels
	/// show them (through format when given), and onStep runs for each frame that counted. A fixed
	/// duration counts in cCountUpTime seconds, otherwise a tenth of what is left each frame. True
	/// once now has reached to.
	/// </summary>
	public static bool countUpRewardLabel(bool isFixedDuration, int from, ref int now, int to, ref int total, string format, UILabel nowLabel, UILabel totalLabel, bool autoToString, Action onStep)
	{
		if (to <= now)
		{
			now = to;
			SetLabel(nowLabel, format, now, autoToString);
			SetLabel(totalLabel, format, total, autoToString);
			return true;
		}
		int step = isFixedDuration
			? Mathf.CeilToInt((to - from) * Time.deltaTime / cCountUpTime)
			: (to - now) / 10;
		step = Mathf.Clamp(step, 1, to - now);
		now += step;
		total += step;
		SetLabel(nowLabel, format, now, autoToString);
		SetLabel(totalLabel, format, total, autoToString);
		if (onStep != null)
		{
			onStep();
		}
		return to <= now;
	}

	private static void SetLabel(UILabel label, string format, int value, bool autoToString)
	{
		if (!label || !autoToString)
		{
			return;
		}
		label.text = string.IsNullOrEmpty(format) ? value.ToString() : string.Format(format, value);
	}
}
