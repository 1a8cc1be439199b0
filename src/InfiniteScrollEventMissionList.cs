/*
 * Builds the scrolling mission list for one event stage and keeps its rows spawned as the user
 * scrolls. Initialize sorts the given missions, skips or hides some, wraps each kept one in an
 * InfiniteScrollEventMissionListItem.Mission and spawns its row through SetItem. It then hands the
 * rows to UIManager for beginner icons, either at once or after a one-time auto-scroll to the last
 * row. Update calls UpdateList every frame, which spawns rows for newly visible positions that no
 * existing row covers yet. The missions list and the mode field are shared by Initialize,
 * UpdateList, SetItem and ModeChange, so Initialize must run first.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// イベント個別のミッションリスト
/// </summary>
public class InfiniteScrollEventMissionList : InfiniteScrollMissionListBase
{
	#region Serialize
	public List<InfiniteScrollEventMissionListItem.Mission> missions;

    /// <summary>
    /// init beginner icon prefab.
    /// </summary>
    public GameObject beginnerIconPrefab;
	#endregion

	#region Integer
	public int eventCategory = 1;
	#endregion

	public UIManager um { get { return SingleObject<UIManager>.instance; } }

	#region Public Method
	/// <summary>
	/// Returns before clearing the old rows when no listItemPrefab is assigned. Otherwise the rows
	/// are rebuilt from _missionList, whose bool value is each mission's clear flag.
	/// </summary>
	public override void Initialize(ManagerPageBase _mpb, int _category, Dictionary<int, bool> _missionList, int _sortType)
	{
		try
		{
			mode = MissionListItem.MissionListViewMode.Main;
			mpb = _mpb;
			if ( !listItemPrefab ) return;

			ResetListItems();

			// max counts every entry of _missionList, including those skipped below. Update,
			// UpdateList and SetItemSizeParameter all work with it.
			max = _missionList.Count;

			missions = new List<InfiniteScrollEventMissionListItem.Mission>();

			int viewIndex = 0;
            var beginnerIconObjects = new List<GameObject>();
            foreach( KeyValuePair<int, bool> kvp in SortByMissionList( _missionList, _sortType ) )
            {
                GameObject beginnerIconObject = null;
				var missionId = ( uint )kvp.Key;

				// A mission with no info is skipped but still consumes a view index, so the next
				// mission's listNo and row position sit one step further down.
				if ( !ed.missionInfoList.ContainsKey( missionId ) )
				{
					viewIndex++;
					continue;
				}

				// Tutorial missions form a chain in GameConfig.TutorialMissionIds order: the first
				// is always shown, and each later one only once the previous one is cleared. For
				// ids [A, B, C] with only A cleared, A and B are shown and C is hidden. A hidden
				// tutorial mission does not advance viewIndex, so the next mission takes its row.
				if ( GameConfig.TutorialMissionIds.Contains( kvp.Key ) )
				{
					int index = GameConfig.TutorialMissionIds.IndexOf( kvp.Key );
					if ( index > 0 )
					{
						int prevIndex = index - 1;
						if ( GameConfig.TutorialMissionIds.Count - 1 < prevIndex ||
						    !ed.IsMissionClear( ( uint )GameConfig.TutorialMissionIds[ prevIndex ] ) )
						{
							continue;
						}
					}
				}
                var limitedInfo = ed.GetLimitedMission( missionId );
				var mission = new InfiniteScrollEventMissionListItem.Mission( viewIndex, ( uint )kvp.Key, ed.GetMissionInfo( ( uint )kvp.Key ), kvp.Value, limitedInfo );
				// SetItem returns the row object, which is appended to beginnerIconObjects in step
				// with missions. Index i of one therefore matches index i of the other in the icon
				// loops below.
				beginnerIconObject = SetItem( mission, viewIndex, eventCategory );
				missions.Add( mission );
                beginnerIconObjects.Add( beginnerIconObject );

				viewIndex++;
			}

			offsetHeight = 50f;
			SetItemSizeParameter( max );

			// Auto-scroll only happens when max is above this count of three.
			int quizViewCount = 3;

			// Auto-scroll is considered only outside the tutorial, below the beginner rank limit,
			// and while the scroll flag in userInfo is not yet set.
			if ( !SingleObject<TutorialManager>.instance.isTutorialPlay && 
                 ed.getPlayerRank < ed.beginnerSignCommonParameters.beginnerMaxPlayerRank &&
			     !ed.userInfo.IsBeginnerSignScrollStageId() )
			{
				if ( max > quizViewCount )
				{
					// The flag is set before scrolling, so this condition fails on later calls
					// while the flag stays set, and icons are then created immediately.
					ed.userInfo.AddBeginnerSignScrollStageId();

					// Scrolls to the last row and creates the beginner icons only from the
					// callback passed to SetAutoScroll.
					SetAutoScroll( max - 1, () =>
					{
                        for ( int i = 0; i < beginnerIconObjects.Count; i++ )
                        {
                            um.CreateMissionListBeginnerIcon( ed.userInfo.selectMissionData.stage_id, ed.getPlayerRank, beginnerIconObjects[ i ],
								                             ed.beginnerSignDataList, ed.beginnerSignCommonParameters,
								                             missions[ i ], beginnerIconPrefab );
                        }
                    } );
				}
				else
				{
                    for ( int i = 0; i < beginnerIconObjects.Count; i++ )
                    {
                        um.CreateMissionListBeginnerIcon( ed.userInfo.selectMissionData.stage_id, ed.getPlayerRank, beginnerIconObjects[ i ],
							                             ed.beginnerSignDataList, ed.beginnerSignCommonParameters,
							                             missions[ i ], beginnerIconPrefab );
                    }
				}
			}
			else
			{
                for ( int i = 0; i < beginnerIconObjects.Count; i++ )
                {
                    um.CreateMissionListBeginnerIcon( ed.userInfo.selectMissionData.stage_id, ed.getPlayerRank, beginnerIconObjects[ i ],
					                             ed.beginnerSignDataList, ed.beginnerSignCommonParameters,
					                             missions[ i ], beginnerIconPrefab );
                }
			}
		}
		catch ( UnityException e )
		{
		}
	}

	public override void Start()
	{
		base.Start();

		// Calls Start on each row spawned during Initialize, which forwards to the row's inner
		// MissionListItem.
		var itemList = table.GetComponentsInChildren<InfiniteScrollEventMissionListItem>();
		foreach ( var item in itemList )
		{
			item.Start();
		}
	}

	public override void Update()
	{
		base.Update();

		if ( max < 1 ) return;

		UpdateList();
	}

	public override void UpdateList()
	{
		int newIdPos = GetIdPos();
		// Rows are only checked again when the top visible index changes, so a list that is not
		// moving costs one GetIdPos call per frame.
		if ( beforeIdPos == newIdPos ) return;

		beforeIdPos = newIdPos;

		var children = table.GetComponentsInChildren<InfiniteScrollEventMissionListItem>();
		// Visits at most as many positions as there are existing rows, capped by table.viewCount.
		// For 6 rows and a viewCount of 8, positions newIdPos to newIdPos+5 are checked.
		int loopCount = table.viewCount >= children.Length ? children.Length : table.viewCount;

		for ( int i = newIdPos; i < ( newIdPos + loopCount ); i++ )
		{
			if ( i < 0 ) continue;
			if ( i > max - 1 ) continue;
			if ( i > missions.Count - 1 ) continue;

			var mission = missions[ i ];

			bool hasData = false;

			foreach ( var item in children )
			{
				// A position counts as filled when any existing row has the same listNo as the
				// mission stored at that index.
				if ( item.listNo == mission.listNo ) hasData = true;
			}

			if ( hasData ) continue;

			SetItem( mission, i, eventCategory );
		}

		// Reached only when the position changed, after any new rows were added.
		base.UpdateList();
	}
	#endregion

	#region Private Method
	/// <summary>
	/// Spawns one row under the table at y = -30 - listNo * (cellHeight + cellPadiding); with
	/// cellHeight 120 and cellPadiding 10, listNo 2 sits at -290. The object is returned even when
	/// it is destroyed because the prefab lacks the item component or the mission is null. In that
	/// case no data is set.
	/// </summary>
	private GameObject SetItem( InfiniteScrollEventMissionListItem.Mission _mission, int _listNo, int _category )
	{
		GameObject go = NGUITools.AddChild( table.gameObject, listItemPrefab );

		Vector3 pos = new Vector3( 0f, -30 + ( _listNo * -( cellHeight + cellPadiding ) ), 0f );

		go.transform.localPosition = pos;
		go.name = _listNo.ToString();

		var item_info = go.GetComponent<InfiniteScrollEventMissionListItem>();
		if ( item_info == null || _mission == null )
		{
			DestroyObject( go );
			return go;
		}

		item_info.listNo = _listNo;
		item_info.mission = _mission;
		item_info.mParentTrans = table.transform;
		item_info.manager = gameObject;
		item_info.scrollList = this;
		// The row gets its view mode before SetData. The new flag and the selected stage ids are
		// read from userInfo when the row is created.
		item_info.UpdateTableItem();

		item_info.SetMainMode( mode );
		item_info.SetData(
			ed.userInfo.IsNewMission( _mission.missionId ),
			_mission.clear,
			( uint )ed.userInfo.selectMissionData.stage_id,
			( uint )ed.userInfo.selectMissionData.stage_public_id,
			_mission.missionId,
			_mission.missionInfo,
			_mission.limitedMissionInfo
		);

		return go;
	}

	/// <summary>
	/// Pushes the mode to every existing row, then stores it so rows spawned later by SetItem
	/// receive it through SetMainMode.
	/// </summary>
	public override void ModeChange( MissionListItem.MissionListViewMode _mode )
	{
		var children = table.GetComponentsInChildren<InfiniteScrollEventMissionListItem>();

		foreach ( var item in children )
		{
			item.ModeChange( _mode );
		}

		mode = _mode;
	}
	#endregion
}
