/*
 * Fills the league top page's season panel for the selected season type, deciding which labels,
 * slider, ranking block and caution text are shown and writing localized strings and deadlines
 * into them. It also runs a two-stage accordion for the menu buttons. StartAccordion only flips
 * the state, UpdateAccordion advances the background and then the buttons each frame, and
 * CommitAccordion pushes both progress values to the widgets. Campaign messages cycle through a
 * position and alpha tween pair, and the last tween sets a flag that CheckCampaignAnimCycle needs
 * before it starts the next cycle. InitializeAccordion must run before CommitAccordion,
 * UpdateAccordion or ResetAccordion, because they use the background and button array it assigns.
 */
using UnityEngine;
using System.Linq;
using System;

public partial class LeaguePageManager : ManagerPageBase
{
	public partial class PageLeagueTop : PageBase
	{
		/// <summary>
		/// Opening and Closing are the moving states in which UpdateAccordion changes the progress
		/// values; Closed and Opend are resting states.
		/// </summary>
		enum AccordionStatus
		{
			Closed,
			Opening,
			Opend,
			Closing,
		}

		/// <summary>
		/// SetSeasonInfo indexes this array by casting the selected season type to int, so the
		/// entry order must match the enum's values, and a value outside 0 to 3 throws.
		/// </summary>
		static readonly string[] seasonTypeStrings = new string[] 
		{
			"ninkai2_academy_txt",
			"ninkai2_training_time_txt",
			"ninkai2_qualifier_league_txt",
			"ninkai2_five_kage_league_txt",
		};

		/// <summary>
		/// Only Academy, and Exhibition before the prelim ends, turn the telop on; other cases
		/// leave it as it was and never hide it here.
		/// </summary>
		void SetAdviceTelopInfo()
		{
			switch (ed.selectedSeasonType)
			{
				case RTPvPChampSeasonData.SeasonType.Academy:
					dataPageLeagueTop.adviceTelop.SetActive(true);
					dataPageLeagueTop.adviceTelopLabel.text = ed.GetLanguageData( "system_1119" );
					break;
				case RTPvPChampSeasonData.SeasonType.Exhibition:
					if (!ed.isEndPrelim)
					{
						dataPageLeagueTop.adviceTelop.SetActive(true);
						dataPageLeagueTop.adviceTelopLabel.text = ed.GetLanguageData( "system_1122" );
					}
					break;
			}
		}

		void SetSpecialRuleInfo()
		{
			dataPageLeagueTop.specialRule.text = ed.GetLinkSpecialRuleString();
		}

		/// <summary>
		/// Creates the league plate under its anchor and then fills the points area by season type.
		/// Academy, Exhibition and Prelim show title points, while Final switches to ranking points
		/// and the current rank.
		/// </summary>
		void SetTitleRankingInfo()
		{
			leaguePlate = ResourceManager.CreateObject<LeagueLeaguePlate>(dataPageLeagueTop.leaguePlatePrefab, dataPageLeagueTop.leaguePlateAnchor);
			leaguePlate.SetLeaguePlate(ed.selectedSeasonId, rtpvpData.title_id);

			//----------------------------------------------------
			//	シーズン情報
			//----------------------------------------------------
			switch (ed.selectedSeasonType)
			{
				// チャレンジ環境では、称号位置などの情報を表示
				case RTPvPChampSeasonData.SeasonType.Academy:
					dataPageLeagueTop.pointString.text = ed.GetLanguageData( "common_name_641" );
					dataPageLeagueTop.currentPoint.text = ed.GetLanguageData( "system_664", rtpvpData.title_pt );
					// At or past the league's last title the bar is full; otherwise it shows the
					// precomputed fraction toward the next title.
					dataPageLeagueTop.titleSlider.value = (rtpvpData.title_id >= mpb.ed.selectedLeagueLastTitleId) ? 1.0f : mpb.ed.selectedLeaguePercentageToNextTitle;
					dataPageLeagueTop.adviceLabel.text = ed.GetLanguageData( "system_1120" );
					break;
				// チャレンジ環境（期間外）では、情報を閲覧不可にする
				case RTPvPChampSeasonData.SeasonType.Exhibition:
					dataPageLeagueTop.pointString.text = ed.GetLanguageData( "common_name_641" );
					dataPageLeagueTop.currentPoint.text = ed.GetLanguageData( "system_664", rtpvpData.title_pt );
					dataPageLeagueTop.titleSlider.gameObject.SetActive(false);
					dataPageLeagueTop.currentRankingInfo.SetActive(false);
					dataPageLeagueTop.cautionLabel.gameObject.SetActive(true);
					dataPageLeagueTop.adviceLabel.text = ed.GetLanguageData( "system_1125" );
					break;
				case RTPvPChampSeasonData.SeasonType.Prelim:
					dataPageLeagueTop.pointString.text = ed.GetLanguageData( "common_name_641" );
					dataPageLeagueTop.currentPoint.text = ed.GetLanguageData( "system_664", rtpvpData.title_pt );
					dataPageLeagueTop.titleSlider.value = (rtpvpData.title_id >= mpb.ed.selectedLeagueLastTitleId) ? 1.0f : mpb.ed.selectedLeaguePercentageToNextTitle;
					dataPageLeagueTop.titleSlider.gameObject.SetActive(true);
					dataPageLeagueTop.currentRankingInfo.SetActive(false);
					dataPageLeagueTop.cautionLabel.gameObject.SetActive(false);
					dataPageLeagueTop.adviceLabel.text = ed.GetLanguageData( "system_1124" );
					// 最大値に達したら、最大表示テキストを活性化する
					if (rtpvpData.title_pt >= ed.GetLeagueNecessaryTitlePoint(ed.isJPResion ? cycleData.prelimTitleId : cycleData.prelimTitleId_Global))
					{
						// Reached when title points meet the points needed for the cycle's prelim
						// title, which uses the JP or global title id depending on region.
						dataPageLeagueTop.maxLabel.SetActive(true);
					}
					break;
				// 決勝称号になったら、「ランキング」にする
				case RTPvPChampSeasonData.SeasonType.Final:
					dataPageLeagueTop.pointString.text = ed.GetLanguageData( "common_name_678" );
					dataPageLeagueTop.currentPoint.text = ed.GetLanguageData( "system_664", rtpvpData.ranking_pt );
					dataPageLeagueTop.titleSlider.gameObject.SetActive(false);
					dataPageLeagueTop.currentRankingInfo.SetActive(true);
					dataPageLeagueTop.cautionLabel.gameObject.SetActive(false);
					UpdateCurrentRanking();
					dataPageLeagueTop.adviceLabel.text = ed.GetLanguageData( "system_1121" );
					break;
			}
		}

		void SetSeasonInfo()
		{
			// The cast value picks the texture name, so Academy uses entry 0 only if its enum
			// value is 0.
			dataPageLeagueTop.seasonTypeTexture.fileName = seasonTypeStrings[(int)ed.selectedSeasonType];

			switch (ed.selectedSeasonType)
			{
				case RTPvPChampSeasonData.SeasonType.Academy:
					// アカデミー環境では、終了日時を非表示にする
					dataPageLeagueTop.limitTime.gameObject.SetActive(false);
					dataPageLeagueTop.nextSeason.text = string.Format( "{0} {1}", ed.GetLanguageData( "system_1118" ), ed.GetOpenLeagueSeasonString(openData) );
					// ずらす量を固定値で保持（デバイスによって 'nextSeasonLabel' のポジションが変化する為）
					dataPageLeagueTop.nextSeason.transform.localPosition = new Vector3(dataPageLeagueTop.nextSeason.transform.localPosition.x, 10.4f, dataPageLeagueTop.nextSeason.transform.localPosition.z);
					break;
				case RTPvPChampSeasonData.SeasonType.Exhibition:
					{
						// 予選称号確定日
						bool isEndPrelim = ed.isEndPrelim;
						// The deadline is one second before the prelim open date until the prelim
						// ends, then one second before the final open date. A 12:00:00 open time
						// becomes 11:59:59, which the minute format shows as 11:59, before any
						// shift that CalcTimeDifference applies.
						dataPageLeagueTop.limitTime.text = ed.GetLanguageData( "system_425", TimeUtility.CalcTimeDifference(!isEndPrelim ? openData.op_date_p.AddSeconds(-1) : openData.op_date_f.AddSeconds(-1)).ToString("yyyy/MM/dd HH:mm") );
						dataPageLeagueTop.nextSeason.text = string.Format("{0} {1}", ed.GetLanguageData( "system_1118" ), ed.GetLanguageData( !isEndPrelim ? "help_13_11" : "help_13_12" ));
					}
					break;
				case RTPvPChampSeasonData.SeasonType.Prelim:
					dataPageLeagueTop.limitTime.text = ed.GetLanguageData( "system_425", TimeUtility.CalcTimeDifference(openData.ed_date_p).ToString("yyyy/MM/dd HH:mm") );
					dataPageLeagueTop.nextSeason.text = string.Format("{0} {1}", ed.GetLanguageData( "system_1118" ), ed.GetLanguageData( "help_13_10" ));
					break;
				case RTPvPChampSeasonData.SeasonType.Final:
					// Writes the limit text from the guerrilla schedule before the label is moved
					// to its fixed height.
					UpdateFinalGuerrillaTime();
					// ずらす量を固定値で保持（デバイスによって 'limitTime' のポジションが変化する為）
					dataPageLeagueTop.limitTime.transform.localPosition = new Vector3(dataPageLeagueTop.limitTime.transform.localPosition.x, 9.0f, dataPageLeagueTop.limitTime.transform.localPosition.z);
					// 決勝大会環境では「次なるチャレンジ」情報を非表示
					dataPageLeagueTop.nextSeason.gameObject.SetActive(false);

					// The schedule appears only when the final's hours count as guerrilla and the
					// player has completed joining the final.
					if (ed.IsGuerrilla(openData.hours) && ed.isCompleteJoinFinal)
					{
						dataPageLeagueTop.schedule.SetActive(true);
					}
					break;
			}

		}

		/// <summary>ゲリラ開催の次の情報を更新する</summary>
		void UpdateFinalGuerrillaTime()
		{
			// Returns early outside the Final season, so a call for any other type leaves the
			// limit text untouched.
			if (ed.selectedSeasonType != RTPvPChampSeasonData.SeasonType.Final)
				return;

			bool isFinalGuerrilla;
			DateTime guerrillaTime = ed.GetGuerrillaOpenState(openData.hours, TimeUtility.GetNow(), openData.ed_date_f, out isFinalGuerrilla);
			// Uses system_1127 when the returned state is not guerrilla and system_425 when it is,
			// and formats the returned time in both cases.
			dataPageLeagueTop.limitTime.text = ed.GetLanguageData(!isFinalGuerrilla ? "system_1127" : "system_425", TimeUtility.CalcTimeDifference(guerrillaTime).ToString("yyyy/MM/dd HH:mm"));
		}

		/// <summary>
		/// Only Prelim fills the join panel; every other season type hides it.
		/// </summary>
		void SetFinalJoinInfo()
		{
			switch (ed.selectedSeasonType)
			{
				case RTPvPChampSeasonData.SeasonType.Prelim:
					var titleData = ed.GetLeagueTitleData(ed.isJPResion ? cycleData.prelimTitleId : cycleData.prelimTitleId_Global);
					var limitPoint = (int)titleData.titlePoint;
					var currentPoint = (int)rtpvpData.title_pt;
					// The remaining points are clamped at zero. With a limit of 500 and a current
					// total of 620, the difference is -120, so 0 is shown.
					dataPageLeagueTop.needTitlePoint.text = ed.GetLanguageData( "system_1128", Mathf.Clamp(limitPoint - currentPoint, 0f, 100000000f) );
					UpdateRemainJoinCount();
					// The bar is the ratio of current to required title points. For example, 250
					// of 1000 gives 0.25.
					dataPageLeagueTop.remainTitleBar.value = (1f / titleData.titlePoint) * rtpvpData.title_pt;
					if (ed.isCompleteJoinFinal)
					{
						dataPageLeagueTop.successJoinFinal.SetActive(true);
					}
					break;
				default:
					dataPageLeagueTop.finalLeagueInfo.SetActive(false);
					break;
			}
		}

		/// <summary>アコーディオンの初期化</summary>
		void InitializeAccordion()
		{
			// News is enabled only after the tutorial battle and when a current news id exists.
			// Reward and ranking need only the tutorial. Record is used without SetUp.
			bg = dataPageLeagueTop.bg;
			menuListButtons = new LeagueMenuButton[]
			{
				dataPageLeagueTop.newsButton.SetUp(ed.isCompleteLeagueTutorialBattle && ed.GetLeagueCurrentNewsId() != 0),
				dataPageLeagueTop.rewardButton.SetUp(ed.isCompleteLeagueTutorialBattle),
				dataPageLeagueTop.rankingButton.SetUp(ed.isCompleteLeagueTutorialBattle),
				dataPageLeagueTop.recordButton,
			};
			accordionStatus = AccordionStatus.Closed;
			buttonT = 0.0f;
			bgT = 0.0f;

			// Committing zero progress starts the panel collapsed, with the background and every
			// button fully transparent.
			CommitAccordion();
		}

		bool IsMovingAccordion()
		{
			return accordionStatus == AccordionStatus.Closing || accordionStatus == AccordionStatus.Opening;
		}

		public bool IsOpendAccordion()
		{
			return accordionStatus == AccordionStatus.Opend;
		}

		/// <summary>アコーディオンの更新</summary>
		void UpdateAccordion()
		{
			// Resting states skip the work, so the widgets are written only while something moves.
			if (!IsMovingAccordion())
				return;

			switch (accordionStatus)
			{
				case AccordionStatus.Opening:
					// Opening moves the background first at 9 per second, taking about 0.11 s,
					// then the buttons at 6 per second, taking about 0.17 s. Closing runs the same
					// steps in reverse order.
					bgT += Time.deltaTime * 9.0f;
					if (bgT >= 1.0f)
					{
						buttonT += Time.deltaTime * 6.0f;
						if (buttonT >= 1.0f)
						{
							accordionStatus = AccordionStatus.Opend;
						}
					}
					break;
				case AccordionStatus.Closing:
					buttonT -= Time.deltaTime * 6.0f;
					if (buttonT <= 0.0f)
					{
						bgT -= Time.deltaTime * 9.0f;
						if (bgT <= 0.0f)
						{
							accordionStatus = AccordionStatus.Closed;
						}
					}
					break;
			}

			// Clamping keeps a long frame's overshoot out of the widgets, and the opposite
			// direction then starts from exactly 0 or 1.
			bgT = Mathf.Clamp(bgT, 0.0f, 1.0f);
			buttonT = Mathf.Clamp(buttonT, 0.0f, 1.0f);

			CommitAccordion();
		}

		/// <summary>アコーディオンのoffsetを更新</summary>
		void CommitAccordion()
		{
			// The background's slide value and its alpha are both driven by the same progress.
			bg.value = bgT;
			bg.alpha = bgT;
			foreach (var button in menuListButtons)
			{
				button.UpdateAlpha(buttonT);
			}
		}

		public void StartAccordion()
		{
			// The sound plays on every press, even one that reverses a movement already in
			// progress.
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_TAB_CHOICE, SingleObject<ExternalData>.instance.getSEVolume, false);
			// A press during opening turns it into Closing from the current progress instead of
			// restarting, because the progress values are left unchanged.
			var opened = accordionStatus == AccordionStatus.Opening || accordionStatus == AccordionStatus.Opend;
			accordionStatus = opened ? AccordionStatus.Closing : AccordionStatus.Opening;
		}

		/// <summary>
		/// Jumps straight to the closed state without animating.
		/// </summary>
		void ResetAccordion()
		{
			accordionStatus = AccordionStatus.Closed;
			bgT = 0.0f;
			buttonT = 0.0f;
			CommitAccordion();
		}

		public void InitializeCampaignAnim()
		{
			// Before the tutorial battle the campaign block is hidden and the list is left as it
			// was.
			if (!ed.isCompleteLeagueTutorialBattle)
			{
				dataPageLeagueTop.campaignInfo.SetActive(false);
				return;
			}

			// Clearing first stops repeated calls from adding duplicate entries.
			campaignStringList.Clear();
			var camapigns = ed.GetRtPvP2CampaignData();
			foreach (var campaign in camapigns)
			{
				var data = campaign.Value;
				// Each entry has two lines: the campaign's localized text with its correction
				// value, then the end time of its hours and weeks schedule, bounded by its end
				// date.
				var endTime = ed.GetEndGuerrilla(data.hours, data.weeks, TimeUtility.GetNow(), data.ed_date);
				campaignStringList.Add( string.Format("{0}\n{1}", ed.GetLanguageData(GameConfig.rtpvpCampaignUIList[campaign.Key].text, data.correction), ed.GetLanguageData("system_425", endTime.ToString("yyyy/MM/dd HH:mm"))) );
			}

			campaignCount = campaignStringList.Count;
			campaignIdx = 0;
			// With no campaigns the block is hidden, with one the text is static, and with more
			// the tweens cycle through them.
			if (campaignCount == 0)
			{
				dataPageLeagueTop.campaignInfo.SetActive(false);
			}
			else if (campaignCount == 1)
			{
				dataPageLeagueTop.campaignLabel.text = campaignStringList[campaignIdx];
				// キャンペーン情報が1件だけの場合はアニメーションさせない
				return;
			}
			else
            {
				// The tweens are enabled only in the cycling case.
				dataPageLeagueTop.campaginTweenPosition.enabled = true;
				dataPageLeagueTop.campaignTweenAlpha.enabled = true;
				dataPageLeagueTop.campaignLabel.text = campaignStringList[campaignIdx];
				SetCampaignAnim();
			}
		}

		void SetCampaignAnim()
		{
			// The label waits 3 s, then slides from 0 to -45 in x while it fades out over 0.2 s.
			// The callback swaps the text and slides the next entry in from 45 to 0 while it fades
			// in after 0.5 s.
			SetCampaignTweenInfo(new Vector3(0f, 0f, 0f), new Vector3(-45f, 0f, 0f), 1f, 0f, 3f,
				// 反対側に移動し直して表示を切り替える
				() =>
				{
					// The index wraps with modulo, so with 3 campaigns it runs 0, 1, 2, 0.
					dataPageLeagueTop.campaignLabel.text = campaignStringList[campaignIdx = (campaignIdx + 1) % campaignCount];
					// Removing the finish callbacks before adding the next one stops this callback
					// from running again when the fade-in ends.
					dataPageLeagueTop.campaginTweenPosition.RemoveAllOnFinished();
					SetCampaignTweenInfo(new Vector3(45f, 0f, 0f), new Vector3(0f, 0f, 0f), 0f, 1f, 0.5f,
						() => 
						{
							// This raised flag lets CheckCampaignAnimCycle start the next cycle.
							isCampAnimEnd = true;
						}
					);
				}
			);
		}

		/// <summary>
		/// Gives both tweens the same delay and a 0.2 s duration, attaches the callback only to the
		/// position tween, and restarts both from their start values.
		/// </summary>
		void SetCampaignTweenInfo(Vector3 posFrom, Vector3 posTo, float alphaFrom, float alphaTo, float delay, System.Action callback = null)
		{
			TweenAlpha tweenAlpha = dataPageLeagueTop.campaignTweenAlpha;
			TweenPosition tweenPos = dataPageLeagueTop.campaginTweenPosition;

			tweenPos.from = posFrom;
			tweenPos.to = posTo;
			tweenAlpha.from = alphaFrom;
			tweenAlpha.to = alphaTo;
			tweenPos.delay = tweenAlpha.delay = delay;
			tweenPos.duration = tweenAlpha.duration = 0.2f;

			// AddOnFinished adds to the existing callbacks, so callers clear them with
			// RemoveAllOnFinished before they set up a new tween.
			tweenPos.AddOnFinished(() => { if (callback != null) callback(); });

			tweenPos.ResetToBeginning();
			tweenPos.PlayForward();

			tweenAlpha.ResetToBeginning();
			tweenAlpha.PlayForward();
		}

		/// <summary>
		/// Starts a new cycle only after the fade-in callback has raised the flag, then lowers the
		/// flag so the cycle starts once.
		/// </summary>
		public void CheckCampaignAnimCycle()
		{
			if (isCampAnimEnd)
			{
				dataPageLeagueTop.campaginTweenPosition.RemoveAllOnFinished();
				SetCampaignAnim();
				isCampAnimEnd = false;
			}
		}

		public void UpdateRemainJoinCount()
		{
			// The refresh button is hidden when no join count remains and is never shown again
			// here.
			dataPageLeagueTop.remainJoinNumber.text = ed.GetFinalJoinRemainString(mpb.ed.selectedCycleId);

			if (!ed.isRemainFinalJoinCount)
			{
				dataPageLeagueTop.remainUpdateButton.SetActive(false);
			}
		}

		public void UpdateCurrentRanking()
		{
			// Shows the rank value from the current PvP data in its localized format.
			dataPageLeagueTop.currentRank.text = ed.GetLanguageData("common_name_423", rtpvpData.ranking);
		}
	}
}
