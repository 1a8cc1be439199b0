/*
 * Base for stage list rows, holding the shared labels, marks, category decoration and clear-reward
 * display. SetStateCommon, called by subclasses before their own banner work, sets the new and
 * clear marks, picks the roll sprites and frame colour from itemCategoryInfos, and fills the stage
 * id and name. On stage select only, it also creates the campaign item and refreshes the
 * clear-reward gem object.
 */
using UnityEngine;
using System.Collections.Generic;
using Net;

public class StageListItemBase : LanguageUtil
{

	public GameObject campaignParent;
	/// <summary>
	/// Passed by ref on each stage-select update, so the campaign UI manager can assign it and get
	/// it back on later calls.
	/// </summary>
	private CampaignItemController campaignController;

	public	UILabel	stageId;
	public	UILabel	stageName;
	public	GameObject	newMark;		/// New表示用.
	public	GameObject	clearMark;		/// Clear表示用.
	public	GameObject	RewardJewelStagePrefab;
	protected	StageRewardJewelObject RewardJewelStageObject;

	/// アイテム情報が入っている背景
	public UISprite bgFrame;
	/// 左側の巻紙
	public UISprite leftRoll;
	/// 右側の巻紙
	public UISprite rightRoll;

	/// <summary>
	/// Last result of GetRewardJewelInfo; set only on stage select when the prefab and the reward
	/// setting are both present.
	/// </summary>
	public ExternalData.RewardJewelInfo	rewardJewelInfo;

	// Time-attack categories of another version that GameConfig.StageCategory lacks (growing it would change its
	// Enum.GetValues loops that index stageInfo.stages): values no stage of this version has.
	private const int TimeAttack = 105, TimeAttackHard = 106;

	public static Color colorStory = new Color(65.0f / 255.0f, 112.0f / 255.0f, 65.0f / 255.0f);		/// ストーリー表示用.
	public static Color colorHard = new Color(170.0f / 255.0f, 17.0f / 255.0f, 17.0f / 255.0f);			/// ハード表示用.
	public static Color colorEvent = new Color(207.0f / 255.0f, 167.0f / 255.0f, 9.0f / 255.0f);		/// イベント表示用.
	public static Color colorTrial = new Color(29.0f / 255.0f, 140.0f / 255.0f, 156.0f / 255.0f);		/// トライアル表示用.

	/// MissionCategoryごとのアイテム情報
	protected class ItemCategoryInfo {
		/// 巻紙のスプライトの名前
		public string rollSpriteName;
		/// 背景のカラー
		public Color bgFrameColor;
		/// コンストラクタ
		public ItemCategoryInfo( string rollName, Color bgColor ) {
			rollSpriteName = rollName;
			bgFrameColor = bgColor;
		}
	}
	/// MissionCategoryに対応したItemCategoryInfo
	protected static Dictionary<GameConfig.StageCategory, ItemCategoryInfo> itemCategoryInfos = new Dictionary<GameConfig.StageCategory, ItemCategoryInfo> {
		{ GameConfig.StageCategory.Story, new ItemCategoryInfo( "stage_list_decoration01", colorStory ) },
		{ GameConfig.StageCategory.StoryHard, new ItemCategoryInfo( "stage_list_decoration02", colorHard ) },
		{ GameConfig.StageCategory.Event, new ItemCategoryInfo( "stage_list_decoration03", colorEvent ) },
		{ GameConfig.StageCategory.Trial, new ItemCategoryInfo( "stage_list_decoration04", colorTrial ) },
	    { GameConfig.StageCategory.SideStory, new ItemCategoryInfo( "stage_list_decoration05", colorStory ) },
	    { GameConfig.StageCategory.SideStoryHard, new ItemCategoryInfo( "stage_list_decoration06", colorHard ) },
	};
	/// Stageの表示項目の更新(ミッション選択・ステージ選択共通）
	public virtual void SetStateCommon( InfiniteScrollStageListItem.Stage _stage, bool isPageMissionSelect = false )
	{
		newMark.SetActive(_stage.isNew);
		clearMark.SetActive(_stage.clear);

		// The raw int category is cast; values without a case leave the rolls and frame colour as
		// they were.
		SetStageCategory((GameConfig.StageCategory)_stage.stageData.category);

		if (stageId != null)
		{
			/// タイムアタックはID非表示にする.
			if (_stage.stageData.category == TimeAttack ||
				_stage.stageData.category == TimeAttackHard)
			{
				stageId.text = ed.GetLanguageData("common_name_799");
			}
			else
			{
				// D2 pads to at least two digits: publicID 7 shows as STAGE 07, and 123 as STAGE
				// 123.
				stageId.text = string.Format("STAGE {0:D2}"	, _stage.stageData.publicID);
			}
		}

		if (stageName != null)
		{
			/// ステージ.
			stageName.text = ed.GetLanguageData(_stage.stageData.langStageNameId);
		}

		// The campaign item and clear reward are updated only on stage select; mission select
		// leaves whatever they last showed.
		if (!isPageMissionSelect)
		{
			cm.campaignUIManager.CreateMissionCampainItem( ref campaignController, CampaignUIManager.MissionCampaignType.Mission,
				campaignParent.transform, _stage.stageData.id );
		}
		// クリア報酬
		if ( !isPageMissionSelect )
		{
			SetClearReward( _stage );
		}
	}

	protected void SetStageCategory( GameConfig.StageCategory category ) {
		switch ( category ) {
		// 巻紙の色を切り替え 
		case GameConfig.StageCategory.Story:
		case GameConfig.StageCategory.Event:
		case GameConfig.StageCategory.StoryHard:
		case GameConfig.StageCategory.Trial:
                case GameConfig.StageCategory.SideStory:
                case GameConfig.StageCategory.SideStoryHard: {
			leftRoll.spriteName = itemCategoryInfos[category].rollSpriteName;
			rightRoll.spriteName = itemCategoryInfos[category].rollSpriteName;

			// 背景の色を切り替え 
			bgFrame.color = itemCategoryInfos[category].bgFrameColor;
			break;
		}
		}
	}

	// クリア報酬表示
	protected void SetClearReward( InfiniteScrollStageListItem.Stage _stage )
	{
		// クリア報酬　
		if ( RewardJewelStagePrefab && ed.playerParamInfo.useStoryStageClearReaward )
		{
			// The reward object is created at most once per item and is refreshed on later
			// calls when the stage changes.
			// クリア報酬情報取得
			rewardJewelInfo = ed.GetRewardJewelInfo( _stage.stageData.missionList );

			// クリア報酬宝石の報酬個数が１個以上
			if ( rewardJewelInfo.groupCount > 0 )
			{
				if ( !RewardJewelStageObject )
				{
					RewardJewelStageObject = ResourceManager.CreateObject<StageRewardJewelObject>( RewardJewelStagePrefab, transform );
				}
				RewardJewelStageObject.gameObject.SetActive( true );
				RewardJewelStageObject.SetState( rewardJewelInfo.jewelNow, rewardJewelInfo.jewelTotal );
			}
			else if ( RewardJewelStageObject )
			{
				RewardJewelStageObject.gameObject.SetActive( false );
			}
		}
	}
}
