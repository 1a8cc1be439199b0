/*
 * Configures one story or side-story row for the mission-select and stage-select lists. Both
 * public entry points go through SetState, which applies the base setup and loads the matching
 * banner: side-story categories use the loader and all others use storyBanner. SetState then
 * places the banner and the info block with the layout for the current screen. On mission select,
 * the banner layout also depends on whether ed reports a tokkou for the category.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ミッション選択内のリストアイテム.
/// </summary>
public class StageListItem : StageListItemBase
{
	public	BannerStoryStageBase	storyBanner;		/// ストーリーバナー.
	public	Transform				infoParent;			/// BannerUtilityからストーリーアイテムの情報へ位置を調整するための親オブジェクト

	// サイドストーリーバナー用
	public StageBannerLoader sideStoryBanner;  //サイドストーリー用のバナーローダ

	/// <summary>
	/// Mission-select banner placements: the Enable pair is used when a tokkou exists for the
	/// category and shrinks the banner to 0.6 scale, while the Disable pair keeps full scale.
	/// </summary>
	private static readonly Vector2 MissionBannerPosEnableTokkou	= new Vector2(-223,-26);
	private static readonly Vector2 MissionBannerPosDisableTokkou	= new Vector2(-253,-15);
	private static readonly Vector2 MissionBannerScaleEnableTokkou	= new Vector2(0.6f,0.6f);
	private static readonly Vector2 MissionBannerScaleDisableTokkou = new Vector2(1.0f, 1.0f);

	/// <summary>
	/// Stage-select position; only localPosition is applied there, and the scale is not touched.
	/// </summary>
	private static readonly Vector2 StageBannerPos	= new Vector2(-100,-15);

	/// MISSION選択画面用.
	public void SetTypeMissionStage( StageData _stageData )
	{
		var data	= new InfiniteScrollStageListItem.Stage( 0, 0, 0, _stageData, false, false );
		SetState(data, true);
	}

	/// STAGE選択画面用.
	public void SetTypeStageList( InfiniteScrollStageListItem.Stage stage )
	{
		SetState(stage, false);
	}

	/// ステージ設定.
	private void SetState( InfiniteScrollStageListItem.Stage _stage, bool isPageMissionSelect , List<string> _campaigns = null, List<Color> _colors = null)
	{
		// Any exception is swallowed, so a failure partway through leaves the row partly set.
		try
		{
		    var range = (GameConfig.StageCategory)_stage.stageData.category;

		    SetStateCommon(_stage,isPageMissionSelect);

            if (range == GameConfig.StageCategory.SideStory
                || range == GameConfig.StageCategory.SideStoryHard)
		    {
                if (sideStoryBanner != null)
		        {
                    // Side-story banners load with the SideStory category even for SideStoryHard
                    // stages, and with an empty completion callback.
                    this.sideStoryBanner.LoadIconTexture(GameConfig.StageCategory.SideStory, _stage.stageData.imageId, () => { });
		        }
		    }
            else
            {
                if (this.storyBanner != null)
			    {
				    this.storyBanner.Initialize((uint)_stage.stageData.imageId);
			    }
            }

			// Mission select uses smaller fonts (38 and 35) and an info block further left (-140)
			// than stage select (42 and 38, at -6).
			if ( isPageMissionSelect)
			{
				/// 特攻の有無.
				bool isValidTokkou = ed.IsExistTokkou(range);
				/// バナー位置調整.
				SetBannertTransformByMissionSelect(isValidTokkou, range);
				/// レイアウト調整
				infoParent.localPosition =	new Vector3(-140,-45);
				stageId.fontSize = 38;
				stageName.fontSize = 35;
			}
			else
			{
				/// バナー位置調整.
				SetBannerTransformByStageSelect(range);
				/// レイアウト調整
				infoParent.localPosition =	new Vector3(-6,-45);
				stageId.fontSize = 42;
				stageName.fontSize = 38;
			}
		}
		catch (Exception) { };
	}

	/// <summary>
	/// バナー座標調整by MissionSelect.
	/// </summary>
	public void SetBannertTransformByMissionSelect(bool isValidTokkou, GameConfig.StageCategory stageCategory)
	{
		// Only story and side-story categories move a banner; any other category leaves both
		// banners where they are.
		switch (stageCategory)
		{
		case GameConfig.StageCategory.Story:
		case GameConfig.StageCategory.StoryHard:
			{
				if (!isValidTokkou)
				{
					storyBanner.transform.localPosition = MissionBannerPosDisableTokkou;
					storyBanner.transform.localScale = MissionBannerScaleDisableTokkou;
				}
				else
				{
					storyBanner.transform.localPosition = MissionBannerPosEnableTokkou;
					storyBanner.transform.localScale = MissionBannerScaleEnableTokkou;
				}
			}
			break;

		case GameConfig.StageCategory.SideStory: // 対象：サイドストーリー
		case GameConfig.StageCategory.SideStoryHard://対象：サイドストーリーハード
		{
             if (!isValidTokkou)
			{
					sideStoryBanner.transform.localPosition = MissionBannerPosDisableTokkou;
					sideStoryBanner.transform.localScale = MissionBannerScaleDisableTokkou;
			}
			else
			{
					sideStoryBanner.transform.localPosition = MissionBannerPosEnableTokkou;
					sideStoryBanner.transform.localScale = MissionBannerScaleEnableTokkou;
			}
		}
		break;
		}
	}

	/// <summary>
	/// バナー座標調整by StageSelect.
	/// </summary>
	public void SetBannerTransformByStageSelect(GameConfig.StageCategory stageCategory)
	{
		// Story categories move storyBanner and side-story categories move sideStoryBanner; other
		// categories change nothing.
		switch (stageCategory)
		{
		case GameConfig.StageCategory.Story:
		case GameConfig.StageCategory.StoryHard:
			{
				storyBanner.transform.localPosition = StageBannerPos;
			}
			break;

		case GameConfig.StageCategory.SideStory://ステージ選択
		case GameConfig.StageCategory.SideStoryHard://ステージ選択
		    {
                sideStoryBanner.transform.localPosition = StageBannerPos;
		    }
		    break;
		}
	}
}
