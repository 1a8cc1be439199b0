using System;
using System.Collections;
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
	/// A row of the players met asks to send a friend request (the result's rows only ask: isOK).
	/// </summary>
	public void OpenFriendRequestConfirmWindow(FriendListItem friendListItem, bool isOK)
	{
		friendRequestItem = friendListItem;
		sm.TransitTo(TransitMode.BattleResult_Friend_RequestConfirm);
	}

	/// <summary>
	/// The result is over (the rewards counted, or the players met seen: its next button): back home.
	/// </summary>
	public void SetMoveNextScecen()
	{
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
