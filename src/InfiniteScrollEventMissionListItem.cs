/*
 * A row of the event mission list. Awake instantiates missionPrefab as a child and keeps the
 * MissionListItem found inside it, and data, mode changes, Start and the per-frame remaining-time
 * update are all forwarded to that item. For limited-time missions, the limited info also decides
 * whether the row's collider accepts clicks. Clicking selects the mission through UIManager and
 * then switches to play mode.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollEventMissionListItem : InfiniteScrollItemBase
{
	public const float LIST_ITEM_MARGIN = 140f;

	#region Private Attribute
	private Transform m_transform;
	#endregion

	#region Public Attribute
	/// <summary>
	/// リスト関連
	/// </summary>
	public InfiniteScrollEventMissionList scrollList;
	public GameObject missionPrefab;
	public InfiniteScrollEventMissionListItem.Mission mission;
	private MissionListItem item;
	public BoxCollider collider;
    private ExternalData.LimitedMissionInfo limitedMissoinInfo;
	#endregion

	public override void Awake()
	{
		base.Awake();

		m_transform = transform;

		// Awake must complete before SetData, ModeChange, SetMainMode or Start, because each of
		// them uses the item found at its end.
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
	public void SetData( bool _new, bool _clear, uint _stageId, uint _publicStageId, uint _missionId, MissionInfo _missionInfo,
                        ExternalData.LimitedMissionInfo _limitedMissoinInfo = null, List<uint> _campaigns = null )
	{
        limitedMissoinInfo = _limitedMissoinInfo;
        // Only limited missions change the collider. Without limited info, its enabled state is
        // left as it was.
        if ( _limitedMissoinInfo != null )
        {
            collider.enabled = _limitedMissoinInfo.CanChallenge();
        }

		//クエスト情報取得、各フラグ更新
		item.SetState(
			_new,
			_clear,
			_stageId,
			_publicStageId,
			_missionId,
			_missionInfo,
            _limitedMissoinInfo,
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

		// Runs every frame with the stored limited info, which is null for regular missions.
		item.SetRemainTime( collider, limitedMissoinInfo );
	}

	public void OnClickSelectEventMission()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT );
		
		// The transition to play mode happens only inside the callback given to
		// SetSelectMissionData.
		um.SetSelectMissionData( mission.missionId, () => {
			scrollList.mpb.sm.TransitTo( TransitMode.Mission_PlayMode, false, false );
		}
		);
	}
	#endregion


	/// <summary>
	/// Data for one row: listNo is the view index assigned in Initialize, and limitedMissionInfo is
	/// null for regular missions.
	/// </summary>
	[System.Serializable]
	public class Mission
	{
		public int listNo;
		public uint missionId;
		public MissionInfo missionInfo;
		public bool clear;
        public ExternalData.LimitedMissionInfo limitedMissionInfo;

        public Mission( int _listNo, uint _missionId, MissionInfo _missionInfo, bool _clear,
                       ExternalData.LimitedMissionInfo _limitedMissionInfo=null)
		{
			listNo = _listNo;
			missionId = _missionId;
			missionInfo = _missionInfo;
			clear = _clear;
            limitedMissionInfo = _limitedMissionInfo;
		}
	}
}
