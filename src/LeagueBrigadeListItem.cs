/*
 * Shows one league team as a card of six unit slots that the roll list reuses for different teams.
 * SetItem looks the team up in mpb.leaguePageManager.brigadeTeams, asks ed for its character data
 * and name, and passes each slot's data to a LeagueBrigadeListItemUnit. It then sets
 * special-effect icons and lays out the grid. For the team matching ed.getCurrentNinkaiTeamNo it
 * also marks which front-slot units have a connect skill that matches the other two front units.
 * mpb must be assigned before SetItem or any click handler runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LeagueBrigadeListItem : LanguageUtil
{
	/// <summary>
	/// Width in pixels of one unit slot; SetUnitGrid copies it into unitGrid.cellWidth on every
	/// refresh.
	/// </summary>
	private float unitWidth = 225f;	//ユニット１体の幅

	public UILabel teamNoLabel;
	public UILabel teamTotalHpLabel;
	public LeagueBrigadeListItemUnit [] itemUnits;
	public UIGrid unitGrid;

	[NonSerialized] public ManagerPageBase mpb = null;
	[NonSerialized] public int itemIndex = 0;
	[NonSerialized] public int teamIndex = 0;

	public LeagueBrigadeListItem()
	{
		// SetTeamUnits indexes slots 0 to 5 directly, so this array must hold at least six
		// entries.
		itemUnits = new LeagueBrigadeListItemUnit[6];
	}
	
	public void SetItem(int _teamIndex)
	{
		// Renaming the object to the team index makes each reused card identifiable by the team it
		// currently shows.
		gameObject.name = _teamIndex.ToString();

		teamIndex = _teamIndex;

		// brigadeTeams is indexed by the zero-based team index that the roll list adviser
		// computes, not by teamNo.
		LeagueBrigadeTeam team = mpb.leaguePageManager.brigadeTeams[_teamIndex];
		SetTeamUnits(team.teamNo, GetCharaDatas(team), team.isChangePosition);
	}

	private List<Net.CharaData> GetCharaDatas(LeagueBrigadeTeam brigadeTeam)
	{
		return ed.GetLeagueTeamCharaDatas(brigadeTeam.teamNo);
	}

	private void SetTeamUnits(int teamNo, List<Net.CharaData> charaDatas, bool _isChangePosition = false)
	{
		//チーム名
		teamNoLabel.text = string.Format("{0}{1}{2}", ed.GetLeagueTeamName(teamNo), ed.GetLanguageData("comnon_name_464"), ed.leagueTeamCount);	//☆のチームです
		
		//HP
		teamTotalHpLabel.text = ed.GetLeagueTeamHP(teamNo).ToString();

		//チーム連撃チームフラグ
		bool isCSkillTeam = (ed.getCurrentNinkaiTeamNo == teamNo);
		
		//ユニット情報設定
		for (int i = 0; i < 6; i++)
		{
			// A short, missing or null list throws here; the exception is swallowed and the slot
			// receives null, which SetState shows as an empty masked slot.
			Net.CharaData charaData = null;
			try
			{
				charaData = charaDatas[i];
			}
			catch (Exception) {}

			LeagueBrigadeListItemUnit item = itemUnits[i];
			//ユニットの状態
			item.SetState(
				i,
				charaData,
				_isChangePosition,
				teamNo
			);

			// 特効アイコン
			if (ed.getCurrentNinkaiTeamNo != teamNo || item.unit == null || ! ed.IsTokkouChara((int)item.unit.id, true))
			{
				// The icon is shown only when this is the current ninkai team, the slot holds a
				// unit, and ed.IsTokkouChara accepts its id; any other case clears it.
				item.unitIconBase.SetTokkouIcon(false);
			}
			else
			{
				item.unitIconBase.SetTokkouIcon(true);
			}
		}

		SetUnitGrid();

		//チーム連撃チームなら、連撃アイコンを出す
		if (isCSkillTeam)
		{
			// Slots 0, 2 and 4 are the front positions; only filled ones with a nonzero id become
			// main units, kept in slot order.
			List<Unit> mainCombinationUnits = new List<Unit>();
			for (int i = 0; i < itemUnits.Length; i++)
			{
				if (itemUnits[i].unit != null && itemUnits[i].unit.id != 0)
				{
					switch (i)
					{
						case 0:	//前衛1
						case 2:	//前衛2
						case 4:	//前衛3
							break;
						default:
							continue;
					}
					mainCombinationUnits.Add(itemUnits[i].unit); // 結合メインキャラ
				}
			}

			// Connect icons are evaluated only when all three front slots are filled; otherwise no
			// icon is changed.
			if (mainCombinationUnits.Count == 3) // メインキャラが 3 人なら
			{
				for (int i = 0; i < 3; i++) // メインキャラ数 3 人分ループ
				{
					List<Unit> baseUnits = new List<Unit>(); // 結合ベースキャラを格納するリスト
					// For main unit i, the other two front units are the partners, e.g. i = 1
					// gives the units from slots 0 and 4.
					for(int j = 0; j < 3; j++) { if (i == j) { continue; } baseUnits.Add(mainCombinationUnits[j]); } // i 番目以外のメインキャラは結合ベースキャラリストに加える

					bool flag = false; // 連撃可能表示のためのフラグ
					// Main unit i sits in slot i * 2, so i = 0, 1, 2 maps to slots 0, 2, 4. Each
					// nonzero skill id is checked against the partners; the first match turns the
					// icon on, and later skills cannot turn it off again.
					for (int skillIndex = 0; skillIndex < mainCombinationUnits[i].connectSkills.Length; skillIndex++) // メインキャラの連撃数
					{
						if (mainCombinationUnits[i].connectSkills[skillIndex] == 0) { continue; } // 連撃 ID が無ければ
						Unit[] matches = ed.ConnectSkillMatch(mainCombinationUnits[i].connectSkills[skillIndex], baseUnits.ToArray()); // 連撃 ID、結合ベースキャラリストを引数に連撃判定の結果を取得
						// ConnectSkillMatch is still called for later skills after a match; only
						// the icon update is skipped.
						if (flag) { continue; } // 連撃可能表示済みなら以降は変更しない
						if (matches.Length > 0) // 連撃可能なら
						{
							if(itemUnits[i * 2].unitIconBase == null) { continue; }
							itemUnits[i * 2].unitIconBase.SetCSkillIcon(true);
							flag = true;
						}
						else
						{
							if(itemUnits[i * 2].unitIconBase == null) { continue; }
							itemUnits[i * 2].unitIconBase.SetCSkillIcon(false);
						}
					}
				}
			}
			
			// These animations start only for the current ninkai team, after the icons above are
			// set.
			cm.PlayConnectSkillAnimRtPvPTeam();
			StartSwitchingAnimation();
		}

	}
	
	private void StartSwitchingAnimation()
	{
		for (int i = 0, max = itemUnits.Length; i < max; i++)
		{
			// Touches every slot's icon, including slots left empty by SetTeamUnits.
			itemUnits[i].unitIconBase.StartSwitchAnimation();
		}
	}

	private void SetUnitGrid()
	{
		//ユニット配置のグリッド用
		unitGrid.cellWidth = unitWidth;
		unitGrid.enabled = true;
		// Fixed local offset of the grid inside the card, reapplied on every refresh.
		Vector3 scrollPos = new Vector3(-36f, -31f);
		unitGrid.transform.localPosition = scrollPos;
	}

	public void OnClickTeamLeftButton()
	{
		// isRollListStatic mirrors the adviser's flag, which is true while the panel's clip offset
		// is still changing, so taps during a scroll are ignored.
		if (mpb.leaguePageManager.dataPageLeagueBrigadeTeam.rollListAdviser.isRollListStatic)
		{
			return;
		}
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		int index = mpb.leaguePageManager.dataPageLeagueBrigadeTeam.rollListAdviser.GetCenterItemIndex();
		// index - 1 can be negative; SetCenterChild wraps it by child count, e.g. -1 with 3
		// children centers child 2.
		mpb.leaguePageManager.dataPageLeagueBrigadeTeam.rollListAdviser.SetCenterChild(index - 1);
	}

	public void OnClickTeamRightButton()
	{
		if (mpb.leaguePageManager.dataPageLeagueBrigadeTeam.rollListAdviser.isRollListStatic)
		{
			return;
		}
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		int index = mpb.leaguePageManager.dataPageLeagueBrigadeTeam.rollListAdviser.GetCenterItemIndex();
		mpb.leaguePageManager.dataPageLeagueBrigadeTeam.rollListAdviser.SetCenterChild(index + 1);
	}

	public void OnClickConnectSkillButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		// Uses the teamIndex stored by the last SetItem, so the dialog opens for the team this
		// card currently shows.
		LeagueBrigadeTeam team = mpb.leaguePageManager.brigadeTeams[teamIndex];
		mpb.leaguePageManager.OpenConnectSkillDetail(team.teamNo);
	}

}
