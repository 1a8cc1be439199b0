/*
 * Configures one event-stage row in the stage and mission lists. Both public entry points go
 * through SetState, which runs the shared base setup, the banner and the sub-category tag. When
 * open data is given, SetState then decides whether the stage is open now. Open stages count down
 * to closedTime via ResetRemainDate; closed ones count to the next opening via ResetAgainDate.
 * LateUpdate, also called directly at the end of both resets, rewrites the label each frame from
 * closedTime, isOpenStage and the stored callback while the label's parent is active.
 */
using UnityEngine;
using System;

/// <summary>
/// ステージ選択内のリストアイテム.
/// </summary>
public class StageEventListItem : StageListItemBase
{
	public	BannerEventStageBase		banner;				/// イベントバナー.
	public	UILabel						openTime;			/// オープン期間.
	public GameObject					missionSubTypeObject;/// サブタイプ.
	public  UISprite					missionSubTypeBg;	//minion taypeの背景
	public  UISprite					missionsubTypeBgPattern;//minion taypeの背景（模様）
	public  UILabel						missionSubTypeLabel;//minion taypeの文字
	public	GameObject					DisableStage;		/// 挑戦不可
	public	GameObject					DisableStageNews;	/// 挑戦不可の詳細リンク

	/// <summary>
	/// Target time read by LateUpdate: the end of the open period, a guerrilla or daily end, or the
	/// next opening, depending on which reset method set it last.
	/// </summary>
	private	DateTime					closedTime;			/// 終了日時.
	private	bool						isOpenStage;		/// オープン期間かどうか.
	/// <summary>
	/// Handed to ed on every LateUpdate label refresh; null for mission-select rows.
	/// </summary>
	private System.Action				onChangeStageRemainTime;// ステージ残り時間　コールバック

	private UILabel						debugStageIdLabel;	/// デバッグラベル.
	public	GameObject					debugStageIdLabelPrefab;

	/// <summary>
	/// MISSION選択画面用.
	/// </summary>
	public void SetTypeMissionStage(StageData _stageData)
	{
		// Mission-select rows are built from the stage data alone, with zero indices and no new or
		// clear flags, and get no open data, so the counter and both overlays stay hidden.
		var data = new InfiniteScrollStageListItem.Stage(0, 0, 0, _stageData, false, false);
		SetState(data, true);
	}

	/// <summary>
	/// STAGE選択画面用.
	/// </summary>
	public void SetTypeStageList( InfiniteScrollStageListItem.Stage _stage, Net.StageOpenData stageOpenData, System.Action _onChangeStageRemainTime )
	{
		SetState(_stage, false, stageOpenData, _onChangeStageRemainTime );
	}

	/// <summary>
	/// ステージ設定.
	/// </summary>
	private void SetState(InfiniteScrollStageListItem.Stage _stage, bool isPageMissionSelect,
		Net.StageOpenData stageOpenData = null, System.Action _onChangeStageRemainTime = null)
	{
		/// 共通処理.
		try
		{
			// The two try blocks are separate, so an exception in the banner or tag setup still
			// lets the timer block run; exceptions in either block are swallowed.
			SetStateCommon(_stage, isPageMissionSelect);
			if (banner != null)
			{
				// Downloaded banners are keyed by stage id, bundled ones by image id, chosen by a
				// player setting.
				if (ed.playerParamInfo.isUseDownLoadEventBanner)
				{
					banner.InitializeBanner(_stage.stageData.id);
				}
				else
				{
					banner.Initialize((uint)_stage.stageData.imageId);
				}
			}

			//ミッション一覧用.
			StageInfo.SubCategory str = StageInfo.SubCategory.None;
			// Mission-select rows keep None, which hides the tag through SetSubType's default
			// branch.
			if (!isPageMissionSelect)
			{
				/// サブタイプ.
				str = (StageInfo.SubCategory)_stage.stageData.subCategory;
			}

			SetSubType(str);
		}
		catch (Exception) { };

		/// イベント用.
		try
		{
            //ステージ残り時間　コールバック
            onChangeStageRemainTime = _onChangeStageRemainTime;
			// Null open data means no schedule: the counter's parent and both overlays are hidden.
			if (stageOpenData != null)
			{
				/// カウンター表示.
				isOpenStage = ed.IsOpenStage(stageOpenData.mission_stage_id);

				if(isOpenStage){
					ResetRemainDate(stageOpenData);
				}
				else{
					//開催期間外
					ResetAgainDate(stageOpenData);
				}

				/// 挑戦可能かどうか.
				DisableStage.SetActive(!isOpenStage);
				// The details link shows whenever a news id is set, whether or not the stage is
				// open.
				DisableStageNews.SetActive(stageOpenData.news_id > 0);
			}
			else
			{
				DisableStage.SetActive(false);
				DisableStageNews.SetActive(false);
				openTime.transform.parent.gameObject.SetActive(false);
			}

		}
		catch { };
	}

	/// <summary>
	/// サブタイプ設定.
	/// </summary>
	private void SetSubType(StageInfo.SubCategory subCategory)
	{
		// Each listed category sets its localized label and two colours and shows the tag; any
		// category not listed hides it.
		switch ( subCategory )
		{
		case StageInfo.SubCategory.Growth:
			missionSubTypeLabel.text = ed.GetLanguageData("common_name_11");
			missionSubTypeBg.color = new Color(89f / 255.0f, 162.0f / 255.0f, 253.0f / 255.0f);
			missionsubTypeBgPattern.color = new Color(118.0f / 255.0f, 228.0f / 255.0f, 1.0f);
			missionSubTypeObject.SetActive(true);
			break;
		case StageInfo.SubCategory.Awake:
			missionSubTypeLabel.text = ed.GetLanguageData("common_name_13");
			missionSubTypeBg.color = new Color(1.0f, 237.0f / 255.0f, 36.0f / 255.0f);
			missionsubTypeBgPattern.color = new Color(116.0f / 255.0f, 189.0f / 255.0f, 191.0f / 255.0f);
			missionSubTypeObject.SetActive(true);
			break;
		case StageInfo.SubCategory.GetCoin:
			missionSubTypeLabel.text = ed.GetLanguageData( "common_name_609" ) ;
			missionSubTypeBg.color = new Color(0.0f, 185.0f / 255.0f, 74.0f / 255.0f);
			missionsubTypeBgPattern.color = new Color( 1.0f, 252.0f / 255.0f, 0.0f );
			missionSubTypeObject.SetActive(true);
			break;

		case StageInfo.SubCategory.Campaign:
		case StageInfo.SubCategory.Boos:
		case StageInfo.SubCategory.Event:
		case StageInfo.SubCategory.Tutorial:
		case StageInfo.SubCategory.Beginner:
			missionSubTypeLabel.text = ed.GetLanguageData("common_name_608");
			missionSubTypeBg.color = new Color(1.0f, 180.0f / 255.0f, 36.0f / 255.0f);
			missionsubTypeBgPattern.color = new Color(1.0f, 1.0f, 41.0f / 255.0f);
			missionSubTypeObject.SetActive(true);
			break;

		case StageInfo.SubCategory.ExLimit:
			missionSubTypeLabel.text = ed.GetLanguageData("common_name_539");
			missionSubTypeBg.color = new Color(59.0f / 255.0f, 221.0f / 255.0f, 231.0f / 255.0f);
			missionsubTypeBgPattern.color = new Color(235.0f / 255.0f, 249.0f / 255.0f, 250.0f / 255.0f);
			missionSubTypeObject.SetActive(true);
			break;

		case StageInfo.SubCategory.Extras:
			missionSubTypeLabel.text = ed.GetLanguageData("common_name_552");
			missionSubTypeBg.color = new Color(1.0f, 60.0f / 255.0f, 88.0f / 255.0f);
			missionsubTypeBgPattern.color = new Color(39.0f / 255.0f, 47.0f / 255.0f, 96.0f / 255.0f);
			missionSubTypeObject.SetActive(true);
			break;

		case StageInfo.SubCategory.LimitedTimes:
			missionSubTypeLabel.text = ed.GetLanguageData("common_name_774");
			missionSubTypeBg.color = new Color(215.0f / 255.0f, 49.0f / 255.0f, 134.0f / 255.0f);
			missionsubTypeBgPattern.color = new Color(1.0f, 171.0f / 255.0f, 242.0f / 255.0f);
			missionSubTypeObject.SetActive(true);
			break;

		default:
			missionSubTypeObject.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// 残り時間更新(イベント用).
	/// </summary>
	private void ResetRemainDate(Net.StageOpenData stageOpenData)
	{
		openTime.width = 175;
		openTime.height = 27;

		// During the tutorial the counter is hidden and closedTime keeps its previous value.
		if (ed.isNowTutorialPlay)
		{
			openTime.transform.parent.gameObject.SetActive(false);
			return;
		}

		closedTime = stageOpenData.ed_date;
		DateTime now = TimeUtility.GetNow();


		// The guerrilla and daily checks run before the day limit and break out with their own end
		// time, so the 1000-day cut applies only to other stages; for example, an end 1200 days
		// away hides the counter and one 3 days away shows it.
		do
		{
			TimeSpan diff = closedTime - now;
			// Days are taken from ed_date before any guerrilla or daily replacement, and
			// TimeSpan.Days truncates, so 999 days and 23 hours still shows.
			int days = diff.Days;


			/// 期間限定イッキ狩りは残り時間が秒、分、時間表記にする
			if (ed.IsGuerrilla(stageOpenData))
			{
				closedTime = ed.GetRemainGuerrilla(stageOpenData, now);
				break;
			}
			/// デイリーミッションは残り時間が秒、分、時間表記にする
			if (ed.IsDailyMission(stageOpenData))
			{
				closedTime = ed.GetRemainDaily(stageOpenData, now);
				break;
			}

			/// 1000日以上(開催中の場合、9999年であることを前提)はカウントしない
			if (days >= 1000)
			{
				openTime.transform.parent.gameObject.SetActive(false);
				return;
			}

		} while (false);

		openTime.transform.parent.gameObject.SetActive(true);

		LateUpdate();
	}

	/// <summary>
	/// 次回開催時間更新(イベント用).
	/// </summary>
	private void ResetAgainDate(Net.StageOpenData stageOpenData)
	{
		openTime.width = 175;
		openTime.height = 27;

		if (ed.isNowTutorialPlay)
		{
			openTime.transform.parent.gameObject.SetActive(false);
			return;
		}

		DateTime now = TimeUtility.GetNow();

		//近い開催日を取得
		closedTime = ed.GetAgainDate(stageOpenData, now);

		//日数を求める
		double totalDay = (closedTime - now).TotalDays;

		// Uses fractional TotalDays, so 999.5 days still shows the counter while 1000.0 hides it.
		if (totalDay >= 1000.0f)
		{
			openTime.transform.parent.gameObject.SetActive(false);
			return;
		}

		openTime.transform.parent.gameObject.SetActive(true);
		LateUpdate();
	}

	/// <summary>
	/// 桁数調整.
	/// </summary>
	private void LateUpdate()
	{
		// Also the Unity per-frame callback; skipping while hidden means closedTime is read only
		// after a reset method has shown the counter.
		if (!openTime.transform.parent.gameObject.activeSelf) return;

		// isOpenStage chooses between time until close and time until the next opening.
		if (isOpenStage)
		{
            openTime.text = ed.GetStageRemainTime(closedTime, onChangeStageRemainTime);
        }
		else
		{
			openTime.text = ed.GetStageAgainTime(closedTime, onChangeStageRemainTime);
        }
	}
}
