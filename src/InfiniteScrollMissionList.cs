/*
 * Builds the scrolling mission list for one story chapter and keeps rows spawned while the user
 * scrolls. Initialize records the category, sorts the missions, wraps each one that has mission
 * info in an InfiniteScrollMissionListItem.Mission and spawns its row through SetItem. Update then
 * calls UpdateList each frame to spawn rows for newly visible positions. Each row also receives
 * the campaign ids of the selected stage. BackHomeCommonDialog offers a confirmed return to the
 * home scene.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 各章のミッションリスト
/// </summary>
public class InfiniteScrollMissionList : InfiniteScrollMissionListBase
{
	#region Serialize
	public List<InfiniteScrollMissionListItem.Mission> missions;

	/// <summary>
	/// 初心者マークのテーブル
	/// </summary>
	private BeginnerSignDataAsset beginnerSignDataAsset;
	#endregion

	#region Integer
	/// <summary>
	/// ステージ情報
	/// </summary>
	public int stageCategory;
	#endregion


	#region Public Method
	public override void Initialize( ManagerPageBase _mpb, int _category, Dictionary<int, bool> _missionList, int _sortType )
	{
		try
		{
			// Stored so that rows spawned later by UpdateList use the same category as those built
			// here.
			stageCategory = _category;

			mode = MissionListItem.MissionListViewMode.Main;
			mpb = _mpb;
			// With no row prefab, Initialize returns before the old rows are cleared.
			if ( !listItemPrefab ) return;

			ResetListItems();

			max = _missionList.Count;

			missions = new List<InfiniteScrollMissionListItem.Mission>();

			int viewIndex = 0;
			// The order from SortByMissionList decides each mission's listNo and row position.
			foreach ( KeyValuePair<int, bool> kvp in SortByMissionList( _missionList, _sortType ) )
			{
				// Missions without info are dropped and their row index is reused, so rows stay
				// contiguous. max is reset to the kept count below.
				if ( !ed.missionInfoList.ContainsKey( ( uint )kvp.Key ) ) continue;

				var mission = new InfiniteScrollMissionListItem.Mission( viewIndex, ( uint )kvp.Key, ed.GetMissionInfo( ( uint )kvp.Key ), kvp.Value );
				SetItem( mission, viewIndex, _category );
				missions.Add( mission );

				viewIndex++;
			}

			max = missions.Count;

			offsetHeight = 50f;
			// Sizes the scroll area for the kept missions only.
			SetItemSizeParameter( max );
		}
		catch ( UnityException e )
		{
		}
	}

	public override void Start()
	{
		base.Start();

		var itemList = table.GetComponentsInChildren<InfiniteScrollMissionListItem>();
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
		// Returns early unless the top visible index changed since the last check.
		if ( beforeIdPos == newIdPos ) return;

		beforeIdPos = newIdPos;

		var children = table.GetComponentsInChildren<InfiniteScrollMissionListItem>();
		// At most min(viewCount, existing row count) positions are visited, starting at the top
		// visible index.
		int loopCount = table.viewCount >= children.Length ? children.Length : table.viewCount;

		for ( int i = newIdPos; i < ( newIdPos + loopCount ); i++ )
		{
			if ( i < 0 ) continue;
			if ( i > max - 1 ) continue;

			// There is no missions.Count guard here. Initialize sets max to missions.Count, so
			// the index stays in range.
			var mission = missions[ i ];

			bool hasData = false;

			foreach ( var item in children )
			{
				// Because Initialize assigns contiguous indices, listNo equals position i here, so
				// this asks whether row i already exists.
				if ( item.listNo == mission.listNo ) hasData = true;
			}

			if ( hasData ) continue;

			SetItem( mission, i, stageCategory );
		}

		base.UpdateList();
	}
	#endregion

	#region Private Method
	/// <summary>
	/// Spawns a row at y = -30 - listNo * (cellHeight + cellPadiding) and fills it. If the prefab
	/// lacks InfiniteScrollMissionListItem or the mission is null, the object is destroyed and no
	/// data is set.
	/// </summary>
	private void SetItem( InfiniteScrollMissionListItem.Mission _mission, int _listNo, int _category )
	{
		GameObject go = NGUITools.AddChild( table.gameObject, listItemPrefab );

		Vector3 pos = new Vector3( 0f, -30 + ( _listNo * -( cellHeight + cellPadiding ) ), 0f );

		go.transform.localPosition = pos;
		go.name = _listNo.ToString();

		var item_info = go.GetComponent<InfiniteScrollMissionListItem>();
		if ( item_info == null || _mission == null )
		{
			DestroyObject( go );
			return;
		}

		item_info.listNo = _listNo;
		item_info.mission = _mission;
		item_info.mParentTrans = table.transform;
		item_info.manager = gameObject;
		item_info.scrollList = this;
		item_info.UpdateTableItem();

		// The campaign list depends only on the selected stage, so every row receives the same
		// ids. Each key is cast to int and then to uint.
		var campaigns = new List<uint>();
		var missionCampaigns = ed.GetMissionCampaigns( ( uint )ed.userInfo.selectMissionData.stage_id ); // キャンペーン対象ステージ
		foreach ( var entry in missionCampaigns )
		{
			campaigns.Add( ( uint )( int )entry.Key );
		}

		item_info.SetMainMode( mode );
		item_info.SetData(
			ed.userInfo.IsNewMission( _mission.missionId ),
			_mission.clear,
			( uint )ed.userInfo.selectMissionData.stage_id,
			( uint )ed.userInfo.selectMissionData.stage_public_id,
			_mission.missionId,
			_mission.missionInfo,
			campaigns
		);
	}

	/// <summary>
	/// Updates the existing rows first, then stores the mode so rows spawned later receive it.
	/// </summary>
	public override void ModeChange( MissionListItem.MissionListViewMode _mode )
	{
		var children = table.GetComponentsInChildren<InfiniteScrollMissionListItem>();

		foreach ( var item in children )
		{
			item.ModeChange( _mode );
		}

		mode = _mode;
	}

	public void BackHomeCommonDialog()
	{
		// The OK callback plays the select sound, loads the home scene and then closes the dialog
		// through closeDialogOK.
		SingleObject<CommonManager>.instance.OpenConfirmDialog( CommonManager.ConfirmDialogType.StageNoList, ( closeDialogOK ) =>
															   {
			SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT );
			sm.LoadScene( SceneList.SceneHome, TransitMode.Home_Home, false, false );
			closeDialogOK();
		}
		);
	}
	#endregion
}
