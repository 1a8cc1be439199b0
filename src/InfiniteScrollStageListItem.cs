/*
 * A row of the stage list. Awake instantiates stagePrefab as a child and picks its story view
 * (StageListItem) or, when none exists, its event view (StageEventListItem). SetDataStageListItem
 * fills whichever view was found and rewires the row's UIEventTrigger. Stages that are not open
 * yet get a handler that shows their news; other stages get the saved click handlers. The click
 * handlers record reward info on the mission page manager, select the stage through UIManager and
 * switch to a screen chosen by the selected category.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollStageListItem : InfiniteScrollItemBase
{
	public const float LIST_ITEM_MARGIN = 140f;

	#region Private Attribute
	private Transform m_transform;
	#endregion

	#region Public Attribute
	/// <summary>
	/// リスト関連
	/// </summary>
	public InfiniteScrollStageList scrollList;
	public GameObject stagePrefab;
	public InfiniteScrollStageListItem.Stage stage;

	/// <summary>
	/// ストーリー用
	/// </summary>
	private StageListItem storyItem;

	/// <summary>
	/// イベント用
	/// </summary>
	private StageEventListItem eventItem;
	private UIEventTrigger eventTrigger;

	private Net.StageOpenData stageOpenData;
	private List<EventDelegate> previousEventDelegateList;
	#endregion

	private bool isChangeStageRemain = false;

	public override void Awake()
	{
		base.Awake();

		m_transform = transform;

		GameObject go = GameObject.Instantiate( stagePrefab ) as GameObject;
		Transform t = go.transform;
		t.parent = m_transform;
		t.localScale = Vector3.one;
		t.localPosition = Vector3.zero;

		storyItem = GetComponentInChildren<StageListItem>();
		// The event view is looked up only when no story view exists, so the later branches use
		// exactly one of the two.
		if ( storyItem == null ) eventItem = GetComponentInChildren<StageEventListItem>();

		eventTrigger = GetComponent<UIEventTrigger>();
	}

	#region Public Method
	public void SetDataStageListItem( ListItemBase _listItem, Net.StageOpenData _stageOpenData )
	{
		// The cast throws InvalidCastException unless the argument is a Stage.
		var item = (InfiniteScrollStageListItem.Stage)_listItem;

		stageOpenData = _stageOpenData;
		// Reset so that OnChangeStageRemainTime can request one reload for this data.
		isChangeStageRemain = false;

		if ( storyItem == null )
		{
			eventItem.SetTypeStageList( item, stageOpenData, OnChangeStageRemainTime );
		}
		else
		{
			storyItem.SetTypeStageList( item );
		}

		// Saves the trigger's onClick delegates when no saved copy exists or the copy is empty, so
		// they can be put back after the disabled-stage handler has replaced them.
		if ( previousEventDelegateList == null || previousEventDelegateList.Count < 1 )
		{
			previousEventDelegateList = new List<EventDelegate>( eventTrigger.onClick );
		}

		eventTrigger.onClick.Clear();

		if ( !ed.IsOpenStage( stageOpenData.mission_stage_id ) )
		{
			// The handler is bound by method name, so renaming OnClickDisableOpenNews breaks this
			// binding.
			eventTrigger.onClick.Add( new EventDelegate( this, "OnClickDisableOpenNews" ) );
		}
		else
		{
			eventTrigger.onClick = previousEventDelegateList;
		}
	}

	public override void Update()
	{
		base.Update();
	}
	#endregion

	#region Private Method
	private void OnChangeStageRemainTime()
	{
		// Fires at most once per SetDataStageListItem call, so repeated callbacks from the event
		// view cause a single ReloadEventStageList.
		if ( isChangeStageRemain ) return;

		isChangeStageRemain = true;
		scrollList.mpb.missionPageManager.ReloadEventStageList();
	}

	public void OnClickSelectStoryStage()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT );
		scrollList.mpb.missionPageManager.rewardJewelInfo = storyItem.rewardJewelInfo;
		// Story leads to the story mission list and every other category to the side-story normal
		// one; the SideStory check below repeats that choice.
		TransitMode transit = scrollList.mpb.missionPageManager.selectedCategory == GameConfig.StageCategory.Story ? TransitMode.Mission_Story_Mission_Normal : TransitMode.Mission_Story_Mission_SideStoryNormal;
		if ( scrollList.mpb.missionPageManager.selectedCategory == GameConfig.StageCategory.SideStory )
		{
			transit = TransitMode.Mission_Story_Mission_SideStoryNormal;
		}

		um.SetSelectStageData(
			stage.index,
			stage.stageData,
			() =>
			{
				scrollList.mpb.sm.TransitTo( transit, false, false );
			}
		);
	}

	public void OnClickSelectHardStage()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT );
		scrollList.mpb.missionPageManager.rewardJewelInfo = storyItem.rewardJewelInfo;
		// StoryHard leads to the hard mission list, SideStoryHard to the side-story hard one, and
		// any other category to side-story normal.
		TransitMode transit = scrollList.mpb.missionPageManager.selectedCategory == GameConfig.StageCategory.StoryHard ? TransitMode.Mission_Story_Mission_Hard : TransitMode.Mission_Story_Mission_SideStoryNormal;
		if ( scrollList.mpb.missionPageManager.selectedCategory == GameConfig.StageCategory.SideStoryHard )
		{
			transit = TransitMode.Mission_Story_Mission_SideStoryHard;
		}

		um.SetSelectStageData(
			stage.index,
			stage.stageData,
			() =>
			{
				scrollList.mpb.sm.TransitTo( transit, false, false );
			}
		);
	}

	public void OnClickSelectEventStage()
	{
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT );
		scrollList.mpb.missionPageManager.rewardJewelInfo = eventItem.rewardJewelInfo;
		// Event leads to the event mission list and every other category to the trial list.
		TransitMode transit = scrollList.mpb.missionPageManager.selectedCategory == GameConfig.StageCategory.Event ? TransitMode.Mission_Event_Mission : TransitMode.Mission_Event_Mission_Trial;

		um.SetSelectStageData(
			stage.index,
			stage.stageData,
			() =>
			{
				scrollList.mpb.sm.TransitTo( transit, false, false );
			}
		);
	}

	public void OnClickDisableOpenNews()
	{
		if ( stageOpenData == null ) return;
		// There is no news to show when news_id is 0 or less, so the click is ignored.
		if ( stageOpenData.news_id < 1 ) return;

		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT );

		um.SetSelectStageData(
			stage.index,
			stage.stageData,
			() =>
			{
				scrollList.mpb.missionPageManager.OnClickNewsDisplayStageUI( stageOpenData );
			}
		);
	}
	#endregion


	[System.Serializable]
	public class Stage : ListItemBase
	{
		public uint sort_no;
		public StageData stageData;
		public bool clear;
		public bool isNew;

		/// <summary>
		/// listNo and index go to ListItemBase; index is what the click handlers pass to
		/// SetSelectStageData.
		/// </summary>
		public Stage( int _listNo, int _index, uint _sort_no, StageData _stageData, bool _clear, bool _isNew )
			: base( _listNo, _index )
		{
			sort_no = _sort_no;
			stageData = _stageData;
			clear = _clear;
			isNew = _isNew;
		}

		/// <summary>
		/// Lowest sort_no first, with ties broken by higher stage id first. For (sort 1, id 5),
		/// (sort 1, id 7) and (sort 2, id 3), the order is id 7, id 5, id 3.
		/// </summary>
		public static int CompareSortNo( InfiniteScrollStageListItem.Stage x, InfiniteScrollStageListItem.Stage y )
		{
			if ( x.sort_no > y.sort_no ) return 1;
			if ( x.sort_no < y.sort_no ) return -1;
			if ( x.stageData.id < y.stageData.id ) return 1;
			if ( x.stageData.id > y.stageData.id ) return -1;
			return 0;
		}

		/// <summary>
		/// Highest sort_no first, with ties broken by lower stage id first. The same three stages
		/// order as id 3, id 5, id 7.
		/// </summary>
		public static int CompareSortNoDesc( InfiniteScrollStageListItem.Stage x, InfiniteScrollStageListItem.Stage y )
		{
			if ( x.sort_no < y.sort_no ) return 1;
			if ( x.sort_no > y.sort_no ) return -1;
			if ( x.stageData.id > y.stageData.id ) return 1;
			if ( x.stageData.id < y.stageData.id ) return -1;
			return 0;
		}
	}
}
