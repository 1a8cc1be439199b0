using System;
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
