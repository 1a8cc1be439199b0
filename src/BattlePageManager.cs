using System;
using UnityEngine;

/// <summary>
/// バトルシーンのページ管理: the battle's menus and windows. The battle itself runs in
/// GameManager; this manager opens the character detail and the tower windows, and leaves the
/// battle when GameManager reports its end.
/// </summary>
public class BattlePageManager : ManagerPageBase
{
	[Serializable]
	public class DataPageBattleCharaDetail
	{
		public BattleCharaDetail battleCharaDetail;
	}

	public Transform rootPageBattleCharaDetail;
	public DataPageBattleCharaDetail dataPageBattleCharaDetail = new DataPageBattleCharaDetail();

	/// <summary>
	/// The boost shown by the boss boost window.
	/// </summary>
	[NonSerialized]
	public BossBoost bossBoost;

	public override void Awake()
	{
		base.Awake();
		SetParam(SceneList.SceneBattle);
		pages.AddPage(new PageBattleCharaDetail(this, rootPageBattleCharaDetail));
	}

	/// <summary>
	/// The unit detail's page: its root shows while the detail is open.
	/// </summary>
	private class PageBattleCharaDetail : PageBase
	{
		public PageBattleCharaDetail(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public override bool isOnTransitMode(TransitMode transitMode) { return transitMode == TransitMode.Battle_CharaDetail; }
	}

	/// <summary>
	/// As every scene's manager starts, the fade that the scene change put in (or the wipe that a story's end left in)
	/// goes out; GameManager opens the main page once its load behind the battle's own wipe is done.
	/// </summary>
	private System.Collections.IEnumerator Start()
	{
		while (!SceneManager.isInitializeCommon) yield return null;
		cm.SceneFadeOut(() => isReady = true);
	}

	/// <summary>
	/// The battle pauses (GameManager.SetGamePause) while its menu and the pages opened from it are open, and goes on
	/// once it leaves them: back on its main page, or the give-up's effect. The unit detail is open while its page is
	/// (ed.isBattleCharaDetail, which holds the field's touches): its back (to the main page) closes it.
	/// </summary>
	public override void TransitPage(TransitMode _transitMode)
	{
		bool wasMenu = IsMenu(transitMode);
		base.TransitPage(_transitMode);
		ed.isBattleCharaDetail = _transitMode == TransitMode.Battle_CharaDetail;
		if (IsMenu(_transitMode) != wasMenu) GameManager.instance.SetGamePause(!wasMenu);
	}

	private static bool IsMenu(TransitMode mode)
	{
		return mode == TransitMode.Battle_Menu || mode == TransitMode.Battle_GiveUpConfirm || mode == TransitMode.Battle_OtherMenu_Setting;
	}

	public void StartBattleMainMode()
	{
		sm.TransitTo(TransitMode.Battle_Main);
	}

	public void OpenCharaDetail(Net.CharaData charaData, CharacterUnit unit, Skill skill, Skill secret)
	{
		sm.TransitTo(TransitMode.Battle_CharaDetail);
		dataPageBattleCharaDetail.battleCharaDetail.SetCharaData(charaData, unit, skill, secret);
	}

	public void CloseCharaDetail()
	{
		sm.TransitTo(TransitMode.Battle_Main);
	}

	public void OpenBossBoostWindow(BossBoost boost)
	{
		bossBoost = boost;
		sm.TransitTo(TransitMode.Battle_BossBoost);
	}

	public bool IsOpenBossBoostWindow()
	{
		return transitMode == TransitMode.Battle_BossBoost;
	}

	public void OpenDefeatAllTeamsConfirmWindow()
	{
		sm.TransitTo(TransitMode.Battle_DefeatAllTeamsConfirm);
	}

	public bool IsOpenDefeatAllTeamsConfirmWindow()
	{
		return transitMode == TransitMode.Battle_DefeatAllTeamsConfirm;
	}

	/// <summary>
	/// A cleared battle goes to its result (the in-app first battle to the downloader): the league result for a league battle, the battle
	/// result otherwise, a solo mission's once the server has its result (coins, sub-missions,
	/// the drops not taken), a tower's once the server has its (the teams used, sub-missions,
	/// coins and the most hits), a co-op mission's once the server has the host's or the guest's.
	/// </summary>
	public void ClearBattleExit()
	{
		// The in-app first battle's end: the server records the first play (FirstPlay puts the
		// player's own units back), and the downloader fetches the game's data.
		if (ed.IsInAppFirstBattle)
		{
			nm.FirstPlay(res => sm.LoadScene(SceneList.SceneDownLoader, TransitMode.DownLoader_DownLoader));
			return;
		}
		if (ed.battleMode == GameConfig.BattleMode.League)
		{
			LeagueBattleExit(GameConfig.LeagueResultType.Win);
			return;
		}
		System.Action<Net.CommonData> toResult = res =>
		{
			if (NetworkManager.IsMissionResponseOk((StatusCode)res.status_code))
			{
				// The mission's epilogue (story play on) plays before the result, as its story page goes on to it.
				ed.SetMissionStoryMode(ed.missionId, GameConfig.StoryMode.Epilogue,
					() => sm.LoadScene(ed.userInfo.isStoryPlay ? SceneList.SceneStoryPlayer : SceneList.SceneBattleResult, ed.userInfo.isStoryPlay ? TransitMode.StoryPlayer_Top : TransitMode.BattleResult_MainRewardPrepare),
					() => sm.LoadScene(SceneList.SceneBattleResult, TransitMode.BattleResult_MainRewardPrepare));
			}
		};
		if (ed.battleMode == GameConfig.BattleMode.Normal)
		{
			GameManager gm = GameManager.instance;
			nm.ResultSolo(ed.userInfo.hash, ed.getSubMissionAchievements.ToArray(), ed.userInfo.selectMissionData.getCoin, gm.excludeDrops, gm.excludeGems, toResult);
			return;
		}
		// A co-op clear reports who left the room since the start; the host's result carries the sub-missions and coins.
		if (ed.battleMode == GameConfig.BattleMode.Multi)
		{
			GameManager gm = GameManager.instance;
			ExitGames.Client.MultiplayCode.MultiplayManager mm = SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance;
			mm.CheckLeftPlayerAtMissionClear();
			if (ed.GetMissionPlayMode() == ExternalData.MissionPlayMode.MultiHost)
			{
				nm.ResultMultiHost(ed.userInfo.hash, ed.getSubMissionAchievements.ToArray(), ed.userInfo.selectMissionData.getCoin, mm.leftPlayerIdList, gm.excludeDrops, gm.excludeGems, toResult);
				return;
			}
			nm.ResultMultiGuest(ed.userInfo.hash, mm.leftPlayerIdList, gm.excludeDrops, gm.excludeGems, toResult);
			return;
		}
		if (ed.battleMode == GameConfig.BattleMode.Tower)
		{
			// The teams' units as they were before the result (the saved result replaces them), for its teams' exp page.
			var before = ed.GetTowerTeamAllCharaDatas();
			nm.ResultSRoad(ed.userInfo.hash, ed.GetUsedTowerTeam(), ed.GetTowerAnalysis(), ed.getSubMissionAchievements.ToArray(),
				ed.userInfo.selectMissionData.getCoin, (uint)GameManager.instance.getMaxCombo, res =>
			{
				ed.sroadResultData.beforeCharas = before;
				toResult(res);
			});
			return;
		}
		sm.LoadScene(SceneList.SceneBattleResult, TransitMode.BattleResult_MainRewardPrepare);
	}

	/// <summary>
	/// A lost battle offers to continue; a league battle has no continue and goes to its result.
	/// </summary>
	public void FailedBattleExit()
	{
		if (ed.battleMode == GameConfig.BattleMode.League)
		{
			LeagueBattleExit(GameConfig.LeagueResultType.Lose);
			return;
		}
		sm.TransitTo(TransitMode.Battle_Continue);
		cm.OpenCommonDialog(CommonManager.CommonDialogType.BattleContinue, close => { close(); ContinueConfirm(); },
			close => { close(); GiveUp(MissionGiveUpType.Continue); }, ed.getPlayerJewel);
	}

	/// <summary>
	/// The continue's confirmation: too few jewels offer the jewel purchase over the battle (its close comes back to
	/// this page, which asks again); else the server takes the jewels (continue.json) and the battle goes on with the
	/// team's HP refilled. No gives the mission up.
	/// </summary>
	private void ContinueConfirm()
	{
		sm.TransitTo(TransitMode.Battle_ContinueConfirm);
		if (ed.getPlayerJewel <= 0)
		{
			cm.OpenCommonDialog(CommonManager.CommonDialogType.JewelPurchase, close =>
			{
				close();
				pm.ppm.OpenJewelPurchaseBattle();
				StartCoroutine(ContinueConfirmAfterPurchase());
			}, close => { close(); GiveUp(MissionGiveUpType.Continue); });
			return;
		}
		cm.OpenCommonDialog(CommonManager.CommonDialogType.BattleContinueConfirm, close =>
		{
			close();
			nm.Continue(ed.userInfo.hash, 0, res =>
			{
				if (NetworkManager.IsMissionResponseOk((StatusCode)res.status_code)) GameManager.instance.CallContinue();
			});
		}, close => { close(); GiveUp(MissionGiveUpType.Continue); }, ed.getPlayerJewel);
	}

	private System.Collections.IEnumerator ContinueConfirmAfterPurchase()
	{
		yield return new WaitUntil(() => pm.ppm.transitMode == TransitMode.Purchase_None);
		ContinueConfirm();
	}

	/// <summary>
	/// The menu's give up (the back button opens the menu): its dialog's yes gives the mission up.
	/// </summary>
	public void OnClickGiveUp()
	{
		sm.TransitTo(TransitMode.Battle_GiveUpConfirm);
		cm.OpenCommonDialog(CommonManager.CommonDialogType.BattleGiveUp, close => { close(); GiveUp(MissionGiveUpType.Menu); },
			close => { close(); sm.TransitTo(TransitMode.Battle_Menu); });
	}

	/// <summary>
	/// The menu's settings: the common settings dialog in its battle layout (no language change, no push or story
	/// rows), as the other menu opens it; its close goes back to the menu.
	/// </summary>
	public void OnClickSetting()
	{
		sm.TransitTo(TransitMode.Battle_OtherMenu_Setting);
		cm.OpenMenuSettingDialog(true, false, () => { cm.CloseDialog(); sm.TransitTo(TransitMode.Battle_Menu); });
	}

	/// <summary>
	/// The server ends the mission (giveup.json without reward; a tower's sroad/giveup with the rewards of the floors cleared
	/// before); from the menu the give-up effect plays first, a lost battle's (whose defeat has played) leaves at once.
	/// </summary>
	private void GiveUp(MissionGiveUpType type)
	{
		sm.TransitTo(TransitMode.Battle_GiveUp);
		System.Action<Net.CommonData> given = res =>
		{
			if (!NetworkManager.IsMissionResponseOk((StatusCode)res.status_code)) return;
			if (type == MissionGiveUpType.Menu) GameManager.instance.GameGiveUp();
			else GiveUpBattleExit();
		};
		// A tower's give-up (sroad/giveup) carries the teams used and the floors cleared, as a restart's does.
		if (ed.battleMode == GameConfig.BattleMode.Tower)
		{
			nm.GiveUpSRoad(ed.userInfo.hash, ed.GetUsedTowerTeam(), ed.GetTowerAnalysis(), (ushort)type, (ushort)GameManager.instance.mapIndex, given);
			return;
		}
		nm.GiveUp((ushort)type, ed.userInfo.hash, 0, given);
	}

	public void DrawBattleExit()
	{
		LeagueBattleExit(GameConfig.LeagueResultType.Draw);
	}

	public void ContinueBattle()
	{
		sm.TransitTo(TransitMode.Battle_Main);
	}

	/// <summary>
	/// Giving up ends the battle: a league battle is reported and shown as a loss given up (as its end saves a
	/// surrender), a tower's shows its result (the floors cleared before, as a refused rejoin's), any other goes home.
	/// </summary>
	public void GiveUpBattleExit()
	{
		if (ed.battleMode == GameConfig.BattleMode.League)
		{
			LeagueBattleExit(GameConfig.LeagueResultType.Lose, 1u);
			return;
		}
		if (ed.battleMode == GameConfig.BattleMode.Tower)
		{
			ed.sroadResultData.beforeCharas = ed.GetTowerTeamAllCharaDatas();
			ed.sroadResultData.clearMap = GameManager.instance.mapIndex;
			ed.sroadResultData.maxHit = GameManager.instance.getMaxCombo;
			ed.sroadResultData.denyContinue = true;
			sm.LoadScene(SceneList.SceneBattleResult, TransitMode.BattleResult_MainRewardPrepare);
			return;
		}
		sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
	}

	/// <summary>
	/// A league battle's end: the result the battle saved (SetLeagueResultData; else _result) goes to the server
	/// (rtpvp2/result, a friend battle's to practiceresult) and ed.leagueResultData is built from it with the points held
	/// before the battle, as a restart's report builds it, for the result scene.
	/// </summary>
	private void LeagueBattleExit(GameConfig.LeagueResultType _result, uint _giveup = 0u)
	{
		UserInfo.OpponentPlayerData saved = ed.userInfo.opponentPlayerData;
		uint type = saved.leagueResultType != 0 ? saved.leagueResultType : (uint)_result;
		uint giveup = saved.leagueResultType != 0 ? saved.giveupType : _giveup;
		ed.leagueResultData = ed.GetLeagueResultData((GameConfig.LeagueResultType)type);
		Net.RtPvP2Data pre = ed.userInfo.rtpvp2Data;
		System.Action<Net.CommonData> toResult = res =>
		{
			if (!NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code)) return;
			ed.leagueResultData.preRankPoint = pre.ranking_pt;
			ed.leagueResultData.preTitlePoint = pre.title_pt;
			ed.leagueResultData.preRanking = pre.ranking;
			ed.leagueResultData.preTitleId = pre.title_id;
			ed.DeleteLeagueResultData();
			sm.LoadScene(SceneList.SceneLeagueResult, ed.isFriendBattle ? TransitMode.LeagueResult_FriendBattle : TransitMode.LeagueResult_Reward);
		};
		if (ed.isFriendBattle)
		{
			nm.RtPvP2PracticeResult(ed.userInfo.hash, type, giveup, toResult);
			return;
		}
		nm.RtPvP2Result(ed.userInfo.hash, type, giveup, saved.turn, saved.combo, ed.GetLeagueResultInfo(), toResult);
	}
}
