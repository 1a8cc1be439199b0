/*
 * Builds the scrolling list of stages for one category and spawns rows as the user scrolls.
 * Initialize filters the given stage ids through several availability checks and wraps each kept
 * stage in an InfiniteScrollStageListItem.Stage. It sorts them by sort_no in a direction chosen by
 * category and spawns only the first viewCount rows. UpdateList, run each frame from Update,
 * spawns rows for newly visible positions. SetItem fills each row with its stage and open data
 * and, outside the tutorial, adds a beginner mark.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollStageList : InfiniteScrollBase
{
	#region Serialize
	public List<InfiniteScrollStageListItem.Stage> stages;

	/// <summary>
	/// init beginner icon prefab.
	/// </summary>
	public GameObject beginnerIconPrefab;
	#endregion

	public UIManager um { get { return SingleObject<UIManager>.instance; } }

	#region Public Method
	public void Initialize( ManagerPageBase _mpb, int _category, Dictionary<int, bool> stageList = null )
	{
		mpb = _mpb;
		if ( !listItemPrefab ) return;

		ResetListItems();

		// A stageList left at its null default is treated as empty.
		if ( stageList == null ) stageList = new Dictionary<int, bool>();
		// max counts every input entry, filtered or not, so UpdateList also bounds its indexing by
		// stages.Count.
		max = stageList.Count;

		// Beginner stages are shown only while the Limited achievement category is not yet fully
		// complete.
		var isReleaseAchievement = !ed.getAchievementProgress( ( int )ShinobiAchievementsAsset.AchievementsCategory.Limited ).isAllcomplete;

		stages = new List<InfiniteScrollStageListItem.Stage>();
		int viewIndex = 0;
		foreach ( var kvpStage in stageList )
		{
			// A stage is dropped if it has no data, its open date has not come, its mission is not
			// open, no open data is found for it, it is a beginner stage after the Limited
			// achievements are complete, or it is limited-time with no remaining count.
			var stageData = ed.GetStageData( ( GameConfig.StageCategory )_category, kvpStage.Key );
			if ( stageData == null ) continue;

			// お知らせ配信日判定
			var isOpenDateStage = ed.IsOpenDateStage( ( GameConfig.StageCategory )_category, ( uint )stageData.id );
			if ( !isOpenDateStage ) continue;

			// お知らせ配信ミッション判定
			var isOpenMissionStage = ed.IsOpenMission( ( GameConfig.StageCategory )_category, ( uint )stageData.id );
			if ( !isOpenMissionStage ) continue;

            // 期間外ステージの場合は表示しない
            Net.StageOpenData stageOpenData = ed.GetOpenDataStageNearest(( uint )stageData.id);
            if(stageOpenData == null)
            {
                continue;
            }

			if ( stageData.subCategory == ( int )StageInfo.SubCategory.Beginner && !isReleaseAchievement )
			{
				continue;
			}

			// listNo and index start in filtering order, but the sort below reorders stages, so a
			// stage's position and its listNo can differ. Rows are placed by position.
			var stage = new InfiniteScrollStageListItem.Stage( viewIndex,
			                                                  viewIndex,
			                                                  stageOpenData.sort_no,
			                                                  stageData,
			                                                  kvpStage.Value,
			                                                  ed.IsNewStage( ( GameConfig.StageCategory )_category, ( uint )stageData.id ) );

			if ( stage.stageData.subCategory == ( int )StageInfo.SubCategory.LimitedTimes
			     && !ed.isRemainLimitedMissionCount( stageData.category, stageData.id ) )
			{
				continue;
			}

			stages.Add( stage );
			viewIndex++;
		}

		// SideStory, SideStoryHard and every unlisted category show the highest sort_no first;
		// Event and Trial show the lowest first.
		switch ( ( GameConfig.StageCategory ) _category )
		{
			case GameConfig.StageCategory.SideStory:
			case GameConfig.StageCategory.SideStoryHard:
				stages.Sort( InfiniteScrollStageListItem.Stage.CompareSortNoDesc );
				break;
			case GameConfig.StageCategory.Event:
			case GameConfig.StageCategory.Trial:
				stages.Sort( InfiniteScrollStageListItem.Stage.CompareSortNo );
				break;
			default:
				stages.Sort( InfiniteScrollStageListItem.Stage.CompareSortNoDesc );
				break;
		}

		// 表示アイテムを作る
		for ( int i = 0, count = Mathf.Min( stages.Count, table.viewCount ); i < count; i++ )
		{
			// Only as many rows as fit the view are created now. For 20 stages and a viewCount of
			// 8, rows 0 to 7 exist after Initialize.
			SetItem( stages[ i ], i );
		}

		// 行間調整
		offsetHeight = 50f;
		// The scroll height uses the filtered count, not max.
		SetItemSizeParameter( stages.Count );
	}

	// 常に呼ばれる
	public override void Update()
	{
		base.Update();

		if ( max < 1 ) return;

		UpdateList();
	}

	// listの更新処理
	public override void UpdateList()
	{
		int newIdPos = GetIdPos();

		// 前フレームで表示した要素が同じならば更新をかけない (更新停止処理)
		if ( beforeIdPos == newIdPos ) return;

		// 前回フレームで表示したIDを保存
		beforeIdPos = newIdPos;

		var children = table.GetComponentsInChildren<InfiniteScrollStageListItem>();
		// Visits at most min(viewCount, existing rows) positions, starting from the top visible
		// index.
		int loopCount = table.viewCount >= children.Length ? children.Length : table.viewCount;

		for ( int i = newIdPos; i < newIdPos + loopCount; i++ )
		{
			if ( i < 0 ) continue;
			if ( i > max - 1 ) continue;
			// Skips positions beyond the filtered stages, which max alone does not bound.
			if ( stages.Count < i + 1 ) continue;

			var item = stages[ i ];
			if ( item == null ) continue;

			bool hasData = false;

			foreach ( var child in children )
			{
				// Matches by position, since SetItem numbers each row by its index in stages.
				if ( child.listNo == i ) hasData = true;
			}

			if ( hasData ) continue;

			SetItem( item, i );
		}

		base.UpdateList();
	}

	private void SetItem( InfiniteScrollStageListItem.Stage _stage, int _listNo )
	{
		GameObject go = NGUITools.AddChild( table.gameObject, listItemPrefab );

		// Rows sit at y = -30 - listNo * (cellHeight + cellPadiding).
		Vector3 pos = new Vector3( 0f, -30 + ( _listNo * -( cellHeight + cellPadiding ) ), 0f );

		go.transform.localPosition = pos;
		go.name = _listNo.ToString();

		var indexObj = go.GetComponent<InfiniteScrollStageListItem>();
		// Destroys the new object and sets no data when the prefab lacks the item component or the
		// stage or its data is missing.
		if ( indexObj == null || _stage == null || _stage.stageData == null )
		{
			DestroyObject( go );
			return;
		}

		indexObj.listNo = _listNo;
		indexObj.stage = _stage;
		indexObj.mParentTrans = table.transform;
		indexObj.manager = gameObject;
		indexObj.scrollList = this;
		indexObj.UpdateTableItem();

        // お知らせ配信情報
        Net.StageOpenData stageOpenData = ed.GetOpenDateStage( _stage.stageData );

        // アイテムにデータをセットする
		indexObj.SetDataStageListItem( _stage, stageOpenData );

        // 初心者アイコンを配置
        if ( !SingleObject<TutorialManager>.instance.isTutorialPlay )
        {
            // The mark receives the row's transform, along with the player rank and the beginner
            // sign tables.
            um.CreateStageBeginnerMark( _stage.stageData, 
                                       ed.beginnerSignDataList,
                                       ed.beginnerSignCommonParameters,
                                       go.transform, 
                                       ed.getPlayerRank,
                                       beginnerIconPrefab );
        }
	}
	#endregion
}
