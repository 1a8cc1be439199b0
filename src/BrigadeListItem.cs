/*
 * One page of the tower team carousel. SetItem looks up the team by index through mpb, which must
 * be set first, and fills each unit slot from that team's characters.
 */
using System;
using System.Collections.Generic;

/// <summary> 極限Lvの隊のカルーセルの1ページ (使い回され、SetItemで表示する隊が変わる) </summary>
public class BrigadeListItem : LanguageUtil
{
	public BrigadeListItemUnit[] itemUnits = new BrigadeListItemUnit[GameConfig.TOWER_BRIGADE_UNIT_MAX];

	[NonSerialized] public ManagerPageBase mpb = null;
	[NonSerialized] public int itemIndex = 0;
	[NonSerialized] public int teamIndex = 0;

	/// <summary> 隊を表示する (6枠、足りない枠は空) </summary>
	public void SetItem( int _teamIndex )
	{
		gameObject.name = _teamIndex.ToString();
		teamIndex = _teamIndex;

		BrigadeTeam team = mpb.towerPageManager.brigadeTeams[_teamIndex];
		List<Net.CharaData> charaDatas = ed.GetTowerTeamCharaDatas( (uint)team.teamNo );
		for( int i = 0; i < itemUnits.Length; i++ )
		{
			// Slots past the team's character count get null.
			itemUnits[i].SetState( i, ( i < charaDatas.Count ) ? charaDatas[i] : null, team.isChangePosition, team.teamNo );
		}
	}
}
