/*
 * A row of the chapter mission list. Awake instantiates missionPrefab as a child and keeps the
 * MissionListItem inside it, and SetData, mode changes and Start all forward to that item. SetData
 * passes no limited-mission info, only campaign ids. Both click handlers play the select sound,
 * select the mission through UIManager and enter play mode from its callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollMissionListItem : InfiniteScrollItemBase
{
	public const float LIST_ITEM_MARGIN = 140f;


	#region Private Attribute
	private Transform m_transform;
	#endregion

	#region Public Attribute
	/// <summary>
	/// リスト関連
	/// </summary>
	public InfiniteScrollMissionList scrollList;

	public GameObject missionPrefab;
	public InfiniteScrollMissionListItem.Mission mission;
	private MissionListItem item;
	#endregion

	public override void Awake()
	{
		base.Awake();

		m_transform = transform;

		// Must run before any forwarding method, since they all use the item looked up at the end
		// of Awake.
		GameObject go = GameObject.Instantiate( missionPrefab ) as GameObject;
		Transform t = go.transform;
		t.parent = m_transform;
		t.localScale = Vector3.one;
		t.localPosition = Vector3.zero;

		item = GetComponentInChildren<MissionListItem>();
	}

	#region Public Method
	/// <summary>
	/// データ設定
	/// </summary>
	/// <param name="_new">新着?</param>
	/// <param name="_clear">クリア?</param>
	/// <param name="_missionId">件名ID</param>
	/// <param name="_missionInfo">件名情報</param>
	public void SetData( bool _new, bool _clear, uint _stageId, uint _publicStageId, uint _missionId, MissionInfo _missionInfo, List<uint> _campaigns = null )
	{
		//クエスト情報取得、各フラグ更新
		item.SetState(
			_new,
			_clear,
			_stageId,
			_publicStageId,
			_missionId,
			_missionInfo,
			null,
			_campaigns
		);
	}

	public void SetMainMode( MissionListItem.MissionListViewMode _mode )
	{
		item.ModeChange( _mode );
	}

	public void ModeChange( MissionListItem.MissionListViewMode _mode )
	{
		item.ModeChange( _mode );
	}

	public void Start()
	{
		item.Start();
	}

	public override void Update()
	{
		base.Update();
	}

	public void OnClickSelectStoryMission()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT );

        um.SetSelectMissionData( mission.missionId, () => {
			scrollList.mpb.sm.TransitTo( TransitMode.Mission_PlayMode, false, false );
		} );
	}

	/// <summary>
	/// Does the same as OnClickSelectStoryMission: it selects this row's mission and enters play
	/// mode.
	/// </summary>
	public void OnClickSelectHardMission()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT );

        um.SetSelectMissionData( mission.missionId, () => {
			scrollList.mpb.sm.TransitTo( TransitMode.Mission_PlayMode, false, false );
		} );
	}
	#endregion


	/// <summary>
	/// Data for one row; listNo is the contiguous view index assigned by
	/// InfiniteScrollMissionList.Initialize.
	/// </summary>
	[System.Serializable]
	public class Mission
	{
		public int listNo;
		public uint missionId;
		public MissionInfo missionInfo;
		public bool clear;

		public Mission( int _listNo, uint _missionId, MissionInfo _missionInfo, bool _clear )
		{
			listNo = _listNo;
			missionId = _missionId;
			missionInfo = _missionInfo;
			clear = _clear;
		}
	}
}
