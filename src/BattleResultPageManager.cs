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

	/// <summary>
	/// The friend row the request confirmation is about, and whether it asks to accept.
	/// </summary>
	[NonSerialized]
	public FriendListItem friendRequestItem;
	[NonSerialized]
	public bool friendRequestOK;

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

	public void OpenFriendRequestConfirmWindow(FriendListItem friendListItem, bool isOK)
	{
		friendRequestItem = friendListItem;
		friendRequestOK = isOK;
		sm.TransitTo(TransitMode.BattleResult_Friend_RequestConfirm);
	}

	/// <summary>
	/// The result is over: back home.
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
