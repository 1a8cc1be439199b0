/*
 * Drives a looping horizontal roll of tower team cards: the panel's clip offset divided by
 * itemSize gives a scroll position, which is folded modulo the team count to pick the current team
 * stored in ed.currentTowerTeamNo. After Initialize, the first Update snaps the panel to the
 * stored team and lays out every card around it through SetCenterTeam. Each later Update
 * recomputes the team and, once the roll has moved a whole item onto another team, reassigns which
 * team each card shows.
 */
using System;
using System.Collections.Generic;
using Net;
using UnityEngine;

public class BrigadeRollListAdviser : RollListAdviser
{
	public float rate;
	[NonSerialized]
	public ManagerPageBase mpb;

	private bool isResetAll;

	public float defaultWidth { get; set; }

	public override void Awake()
	{
		base.Awake();
	}

	public override void Start()
	{
		base.Start();

		defaultWidth = scrollView.localPosition.x;
		rate = 3.0f / itemSize;

		max = contents.childCount;
	}

	public override void Initialize(int _setIndex = 0)
	{
		max = contents.childCount;
		isResetAll = false;
		initFlag = true;
	}

	public void Update()
	{
		if( !initFlag ){ return; }

		if( !isResetAll )	{ ResetAllItems(); }

		UpdateCurrentTeamNo();
	}

	/// <summary>
	/// Example with 3 teams, current team 1 and clip offset 4.0 items: diff 4.0, absPlot
	/// ((int)5.0/3)*3 = 3, defTeamIndex 0, |4-3| = 1 so the roll has moved; teamIndex 4%3 = 1
	/// differs from 0, so the current team becomes 2. isReset forces the reassignment either way.
	/// </summary>
	private void UpdateCurrentTeamNo( bool isReset = false )
	{
		if( ed.userInfo.towerTeams.Count == 0 ){ return; }
		
		int add = ed.userInfo.towerTeams.Count;

		double diff = Math.Round( (double)(panel.clipOffset.x / itemSize), 1 );
		double absPlot = ( (int)(diff + ( diff < 0 ? -1 : 1 )) / add ) * add;
		double defTeamIndex = (double)(ed.currentTowerTeamNo - 1);

		if( diff < 0 )
		{
			defTeamIndex = -((add-defTeamIndex)%add);
		}

		bool isUpordate = Math.Abs( diff - (absPlot+defTeamIndex) ) >= 1;

		// The cast truncates toward zero and C# % keeps the sign, so diff -1.0 gives -1, lifted to
		// add-1, the last team.
		int teamIndex = (int)diff % add;
		if( teamIndex < 0 ){ teamIndex += add; }

		bool isReallyUpordate = ( ed.currentTowerTeamNo - 1 ) != (uint)teamIndex;

		if( (isUpordate && isReallyUpordate ) || isReset )
		{
			int tmpSetTeamIndex = teamIndex + 1;

			if( ed.currentTowerTeamNo != tmpSetTeamIndex )
			{
				ed.isMemberChangeConnectSkillAnimFlag = true;
			}

			ed.currentTowerTeamNo = (uint)( tmpSetTeamIndex );

			List<BrigadeListItem> listItems = mpb.towerPageManager.brigadeListItems;

			if( listItems.Count > 0 )
			{
				int set;
				int idx;
				int plot;
				int froLen = listItems.Count;

				double len = Math.Round( (double)(panel.clipOffset.x / itemSize), 1 );
				set = (int)len % froLen;
				if( set < 0 ){ set += froLen; }

				for( int i = 0; i < listItems.Count; i++ )
				{
					// Continuing the example with 3 cards: set is 1, so card 1 gets team 1, card 2
					// team 2, and card 0 (idx 2, the last slot, so plot 3) gets team 0, the one
					// before the centre.
					idx = ( listItems[i].itemIndex - set ) % froLen;
					if( idx < 0 ){ idx += froLen; }

					plot = idx < froLen - 1 ? 0 : froLen;

					listItems[i].SetItem( (teamIndex+idx+add-plot)%add );
				}
			}
		}
	}

	public int GetTeamIndex()
	{
		UpdateCurrentTeamNo();
		int ret = (int)(ed.currentTowerTeamNo-1);
		return ret;
	}

	public override void SetCenterChild( int _setIndex = 0 )
	{
		if( contents.childCount < 1 ){ return; }

		// A negative index counts back from the end: -1 with 3 children gives 2.
		int num = _setIndex % (contents.childCount);
		if( num < 0 ){ num = contents.childCount + num; }

		centerOnChild.CenterOn( contents.GetChild( num ) );
	}

	public void SetCenterTeam( int _setTeamIndex = 0 )
	{
		int list = ed.userInfo.towerTeams.Count;
		if( list == 0 ){ return; }

		double setIdx = Math.Round( (double)(panel.clipOffset.x / itemSize), 1 );
		int teamIndex = (int)setIdx % list;
		if( teamIndex < 0 ){ teamIndex += list; }

		int setTeamIndex = teamIndex + 1;

		ed.currentTowerTeamNo = (uint)( setTeamIndex );

		List<BrigadeListItem> listItems = mpb.towerPageManager.brigadeListItems;

		if( listItems.Count > 0 )
		{
			for( int i = 0; i < listItems.Count; i++ )
			{
				int itemidx = ( listItems[i].itemIndex - teamIndex ) % listItems.Count;
				if( itemidx < 0 ){ itemidx += listItems.Count; }

				int plot = itemidx < listItems.Count - 1 ? 0 : listItems.Count;

				int teamidx = (teamIndex+itemidx+list-plot)%list;

				Vector3 vec = listItems[i].transform.localPosition;

				// dist is wrapped so cards sit on both sides of the centre: with 3 teams and
				// teamIndex 0, team 2 gives dist 2, turned into -1 and placed one itemSize to the
				// left.
				int dist = (teamidx - teamIndex ) % list;
				if( dist >= list - 1 )
				{
					dist -= list;
				}
				else if( dist <= ( list - 1 ) * -1 )
				{
					dist += list;
				}

				vec.x = ( teamIndex + dist ) * itemSize;

				listItems[i].transform.localPosition = vec;

				listItems[i].SetItem( teamidx );
				if( !listItems[i].transform.gameObject.activeSelf )
				{
					listItems[i].transform.gameObject.SetActive( true );
				}
			}
			
			// キャラクターの中央揃えを行う
			BrigadeListItem targetData = listItems.Find(
				(BrigadeListItem data) => {
					return (data.teamIndex == teamIndex);
				}
			);
			if(targetData != null)
			{
				centerOnChild.CenterOn(targetData.transform);	
			}
		}
	}

	public int GetCenterItemIndex()
	{
		double diff = Math.Round( (double)(panel.clipOffset.x / itemSize), 1 );
		int teamIndex = (int)diff % contents.childCount;
		if( teamIndex < 0 ){ teamIndex += contents.childCount; }
		return teamIndex;
	}

	public void ResetAllItems()
	{
		int nowTeamIndex = (int)ed.currentTowerTeamNo-1;

		Vector3 vec = panel.transform.localPosition;
		Vector2 off = panel.clipOffset;

		// clipOffset and panel position get opposite values so team number n is shown at n-1
		// items, e.g. team 3 at 2 * itemSize.
		off.x = nowTeamIndex * itemSize;
		vec.x = -off.x;
		panel.clipOffset = off;
		panel.transform.localPosition = vec;

		int num = nowTeamIndex % max;

		SetCenterTeam( nowTeamIndex );
		isResetAll = true;
	}
}
