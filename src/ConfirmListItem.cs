/*
 * Shows one tower team in a confirmation list: SetItem looks the team up by index in the page
 * manager's brigadeTeams, writes its name and total HP, and fills six unit slots from the team's
 * character data.
 */
using System;
using System.Collections.Generic;
using Net;
using UnityEngine;

public class ConfirmListItem : LanguageUtil
{
    public UILabel teamNo;
    public UILabel teamTotalHp;
	
	public float itemHeight;

	public ConfirmListItemUnit[] itemUnits;
	
	[NonSerialized]
	public ManagerPageBase mpb;
	
	[NonSerialized]
	public int teamIndex;

	public ConfirmListItem()
	{
		itemUnits = new ConfirmListItemUnit[6];
	}

	public void SetItem( int _teamIndex )
	{
		name = _teamIndex.ToString();
		teamIndex = _teamIndex;

		BrigadeTeam data = mpb.towerPageManager.brigadeTeams[_teamIndex];

		SetTeamUnits( data.teamNo, GetCharaDatas(data), data.isChangePosition );
	}

	private List<CharaData> GetCharaDatas( BrigadeTeam brigadeTeam )
	{
		return ed.GetTowerTeamCharaDatas( (uint)brigadeTeam.teamNo );
	}
	
	private void SetTeamUnits( int _teamNo, List<CharaData> _charaDatas, bool _isChangePosition = false )
	{
		teamNo.text = ed.GetTowerTeamName( _teamNo );
		teamTotalHp.text = ed.GetTowerTeamHP( (uint)_teamNo ).ToString();
		
		for( int i = 0; i < 6; i++ )
		{
			CharaData charaData = null;
			
			ConfirmListItemUnit unit = itemUnits[i];
			
			// Indexing past the end, or into a null list, throws; the empty catch leaves charaData
			// null, so those slots are shown empty.
			try
			{
				charaData = _charaDatas[i];
			}
			catch( Exception )
			{
			}

			if( unit.unitIconBase != null )
			{
				if( charaData != null )
				{
					// A slot already showing the same character number is skipped so its icon is
					// not rebuilt.
					if( unit.unitIconBase.charaNo == charaData.chara_no ){ continue; }
				}
			}

			unit.SetState( i, charaData, _isChangePosition, ed );
		}
	}
}
