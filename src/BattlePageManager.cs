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
	}

	public void StartBattleMainMode()
	{
		sm.TransitTo(TransitMode.Battle_Main);
	}

	public void OpenCharaDetail(Net.CharaData charaData, CharacterUnit unit, Skill skill, Skill secret)
	{
		dataPageBattleCharaDetail.battleCharaDetail.SetCharaData(charaData, unit, skill, secret);
		ed.isBattleCharaDetail = true;
		sm.TransitTo(TransitMode.Battle_CharaDetail);
	}

	public void CloseCharaDetail()
	{
		ed.isBattleCharaDetail = false;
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
	/// coins and the most hits).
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
			sm.LoadScene(SceneList.SceneLeagueResult, TransitMode.LeagueResult_Reward);
			return;
		}
		if (ed.battleMode == GameConfig.BattleMode.Normal)
		{
			GameManager gm = GameManager.instance;
			nm.ResultSolo(ed.userInfo.hash, ed.getSubMissionAchievements.ToArray(), ed.userInfo.selectMissionData.getCoin, gm.excludeDrops, gm.excludeGems, res =>
			{
				if (NetworkManager.IsMissionResponseOk((StatusCode)res.status_code))
				{
					sm.LoadScene(SceneList.SceneBattleResult, TransitMode.BattleResult_MainRewardPrepare);
				}
			});
			return;
		}
		if (ed.battleMode == GameConfig.BattleMode.Tower)
		{
			nm.ResultSRoad(ed.userInfo.hash, ed.GetUsedTowerTeam(), ed.GetTowerAnalysis(), ed.getSubMissionAchievements.ToArray(),
				ed.userInfo.selectMissionData.getCoin, (uint)GameManager.instance.getMaxCombo, res =>
			{
				if (NetworkManager.IsMissionResponseOk((StatusCode)res.status_code))
				{
					sm.LoadScene(SceneList.SceneBattleResult, TransitMode.BattleResult_MainRewardPrepare);
				}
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
			sm.LoadScene(SceneList.SceneLeagueResult, TransitMode.LeagueResult_Reward);
			return;
		}
		sm.TransitTo(TransitMode.Battle_Continue);
	}

	public void DrawBattleExit()
	{
		sm.LoadScene(SceneList.SceneLeagueResult, TransitMode.LeagueResult_Reward);
	}

	public void ContinueBattle()
	{
		sm.TransitTo(TransitMode.Battle_Main);
	}

	/// <summary>
	/// Giving up ends the battle without a reward: a league battle shows its result, any other
	/// goes home.
	/// </summary>
	public void GiveUpBattleExit()
	{
		if (ed.battleMode == GameConfig.BattleMode.League)
		{
			sm.LoadScene(SceneList.SceneLeagueResult, TransitMode.LeagueResult_Reward);
			return;
		}
		sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
	}
}
