/*
 * Shared base of both mission lists: it holds the current view mode and makes each list implement
 * Initialize and ModeChange.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class InfiniteScrollMissionListBase : InfiniteScrollBase
{
	protected MissionListItem.MissionListViewMode mode;

	public abstract void Initialize( ManagerPageBase _mpb, int _category, Dictionary<int, bool> _missionList, int _sortType );
	public abstract void ModeChange( MissionListItem.MissionListViewMode _mode );
}
