/*
 * Defines the nested pages and data holders behind the unit detail screen. PageDetailStatus shows
 * one character. Its Start decides arrow visibility from the previous scene's mode and registers
 * the Next callbacks in ExternalData. PageStart loads the card and may start a growth coroutine
 * that Update steps once per frame while input stays locked. ToNextChara picks the neighbour in
 * the list the user came from and restarts the page behind a fade. The three effect pages play
 * mix, evolve or limit effects on the MixUXcontroller held by DataPageMixUXView, lower the BGM,
 * and then transit into a status mode that PageDetailStatus animates.
 */
using UnityEngine;
using System.Collections;
using GameBattle;

public partial class UnitDetailPageManager : ManagerPageBase
{
	/// <summary>
	/// Page for every UnitDetail_Status* mode listed in isOnTransitMode. beforeMode and
	/// beforeScene, captured in Start, decide arrow visibility, which list ToNextChara walks, and
	/// the parameter mode PageStart sets.
	/// </summary>
	[System.Serializable]
	public class PageDetailStatus : PageBase
	{
		public UnitDetail unitDetail;
		DataPageUnitDetail dataPageUnitDetail{get{return udpm.dataPageUnitDetail;}}

		/// <summary>
		/// Selects which team array ToNextCharaAtLocation walks.
		/// </summary>
		enum LocationDeckType
		{
			MissionPlayerOnly,
			MissionPlayerWithFriend,
			PvP,
			Tower,
			League,
		}

		/// <summary>
		/// Only Location_Top_mission_Solo_Setting uses the team that includes a friend. Every mode
		/// not listed, including Location_Top and Home_Home, falls back to the player-only team.
		/// </summary>
		private LocationDeckType deckType
		{
			get
			{
				switch(beforeMode)
				{
					case TransitMode.Tower_BrigadeTeamTop:		return LocationDeckType.Tower;
					case TransitMode.League_BrigadeTeam:
					case TransitMode.League_BrigadeTeamLocked:	return LocationDeckType.League;
					case TransitMode.Arena_Location:
					case TransitMode.Arena_Confirm:				return LocationDeckType.PvP;
					case TransitMode.Location_Top_mission_Solo_Setting:		return LocationDeckType.MissionPlayerWithFriend;
					default:									return LocationDeckType.MissionPlayerOnly;
				}
			}
		}

		/// <summary>
		/// A coroutine that Update steps by hand once per frame. Non-null means an effect is still
		/// running, which makes the Mix Next callback request a skip instead of leaving.
		/// </summary>
		private IEnumerator growthEnumerator;

		/// <summary>
		/// Assigned only in Mix mode; End stops it if it was set.
		/// </summary>
		private UnitExp unitExp;
		private MixUXcontroller uxEffect;

		/// <summary>
		/// All times are in seconds from the start of one ability reveal. The icon turns white
		/// after 0.5 and its overlay fades out over 1/3 s, reaching alpha 0 at about 0.83.
		/// </summary>
		const float cAbilityOpenTime = 0.5f;
		const float cAbilityOpenMultiTime = 3f;
		/// <summary>
		/// The scale animation starts at 0.4 and runs for 1/3 s, so moveTime reaches 1 at about
		/// 0.73.
		/// </summary>
		const float cAbilityAnimStartTime = 0.4f;
		const float cAbilityAnimMultiTime = 3f;

		/// <summary>
		/// Set by the Mix Next callback while growth runs. The coroutines check it at fixed points,
		/// and GrowthUpdate clears it once before the level phase.
		/// </summary>
		private bool skip;
		/// <summary>
		/// The Next callbacks act only while this is true. PageStart sets it; a callback that
		/// completes and PageEnd clear it, so one tap cannot act twice.
		/// </summary>
		private bool pageStart;
		/// <summary>
		/// Set after ToNextChara restarts the page; Update fades back out once the new card reports
		/// isLoadComplete.
		/// </summary>
		private bool isFade = false;
		/// <summary>
		/// Lets Update re-enable the main UI camera once, after the first card reports
		/// isKeptCompleted.
		/// </summary>
		private bool isFirst = false;
		private TransitMode beforeMode;
		private string beforeScene;

		public PageDetailStatus(ManagerPageBase mpb, Transform root) : base(mpb, root){
		}
		
		/// <summary>
		/// The controller may still be unassigned before Start runs, hence the check.
		/// </summary>
		public void SetChangeView(bool _isUnitDetail)
		{
			if(uxEffect) uxEffect.ActiveExpress(_isUnitDetail);
		}

		/// <summary>
		/// Leaves the main UI camera off; Update turns it back on through isFirst or isFade.
		/// </summary>
		public override void Start ()
		{
			base.Start();

			mpb.ed.isDisableTelop = false;

			unitDetail = udpm.dataPageUnitDetail.unitDetail;
			uxEffect = udpm.dataPageMixUXView.uxController;

			skip = false;
			pageStart = false;
			isFirst = true;

			udpm.SetEnableMainUICamera(false);

			// Captured by both callbacks below, so they act on the mode this page started with
			// even if transitParam changes later.
			TransitMode to = (TransitMode)(uint)mpb.ed.transitParam.to;

			udpm.SetAllTabAvailable(true);
			udpm.SetChangeViewButtonAvailable(true);
			udpm.SetUnitDetailColliderAvailable(true);

			// The express effect and footer colliders are only set up for first-get, gacha or
			// tutorial entries.
			if(to == TransitMode.UnitDetail_Status_GetFirst || to == TransitMode.UnitDetail_Status_Gasha || mpb.ed.isNowTutorialPlay)
			{
				if(SingleObject<ExternalData>.instance.IsSelectCharaExpress)
				{
					uxEffect.PlayExpressUX();
				}
				cm.pageManager.dataPageCommon.FooterColliderEnableWithoutUICamera(true);
			}
			// Resetting to 0 makes the card-view arrow offset land at y = -220.
			udpm.dataPageUnitDetail.arrowPosY = 0;

			TransitParam lastTransit = mpb.sm.GetLastScene();
			beforeMode = (TransitMode)(uint)lastTransit.to;
			beforeScene = lastTransit.scene;

			// The arrow shows when coming from selection lists and team screens. From Location_Top
			// it shows only if the long-pressed chara_no is in the current team. From Mix_Top it
			// shows only if the long-pressed data differs from the selected data by !=. From
			// Arena_Confirm it shows only if chara_no is non-zero.
			var isActive = false;
			switch(beforeMode)
			{
				case TransitMode.Unit_LocationSelectOne:
				case TransitMode.Unit_LocationSelectOne_Mission_Solo:
				case TransitMode.Unit_LocationSelectOne_Mission_Host:
				case TransitMode.Unit_LocationSelectOne_Mission_Guest:
				case TransitMode.Unit_LocationSelectOne_Mission_Guest_mode:
				case TransitMode.Unit_LocationAddMulti:
				case TransitMode.Unit_LocationAddMulti_Mission_Solo:
				case TransitMode.Unit_LocationAddMulti_Mission_Host:
				case TransitMode.Unit_LocationAddMulti_Mission_Guest:
				case TransitMode.Unit_LocationAddMulti_Mission_Guest_mode:
				case TransitMode.Unit_MixSelect:
				case TransitMode.Unit_MixAddMulti:
				case TransitMode.Unit_Album_Top:
				case TransitMode.Unit_EvolveSelect:
				case TransitMode.Unit_ExceedLimitSelect:
				case TransitMode.Unit_SellAddMulti:
				case TransitMode.Unit_PvPSelectOne:
				case TransitMode.Unit_PvPAddMulti:
				case TransitMode.Unit_TowerSelectOne:
				case TransitMode.Unit_TowerAddMulti:
				case TransitMode.Unit_Material:
				case TransitMode.Unit_LeagueSelectOne:
				case TransitMode.Unit_LeagueAddMulti:
				case TransitMode.Unit_HelperSelect:
				case TransitMode.Unit_HelperSelect_Location:
				case TransitMode.Location_Top_mission_Solo_Setting:
				case TransitMode.Location_Top_mission_Host_Setting:
				case TransitMode.Location_Top_mission_Guest_Setting:
				case TransitMode.Location_Top_mission_Guest_mode_Setting:
					isActive = true;
					break;

				case TransitMode.Location_Top:
					var team = mpb.ed.getCurrentTeamCharaDatas;
					var id = mpb.ed.longPressCharaDataDetail.chara_no;
					for(var i = 0; i < team.Length; i++)
					{
						if(team[i] != null && team[i].chara_no == id)
						{
							isActive = true;
							break;
						}
					}
					break;

				case TransitMode.Home_Home:
				case TransitMode.Unit_Top:
				case TransitMode.Arena_Location:
				case TransitMode.Tower_BrigadeTeamTop:
				case TransitMode.League_BrigadeTeam:
				case TransitMode.League_BrigadeTeamLocked:
					isActive = true;
					break;

				case TransitMode.Mix_Top:
					if(mpb.ed.longPressCharaDataDetail != mpb.ed.selectCharaData) isActive = true;
					break;

				case TransitMode.Arena_Confirm:
					if(mpb.ed.longPressCharaDataDetail.chara_no != 0) isActive = true;
					break;
			}
			// Page jumps always hide the arrows, whatever the previous mode allowed.
			if(to == TransitMode.UnitDetail_StatusPageJump) isActive = false;
			udpm.dataPageUnitDetail.arrow.SetActive(isActive);

			dataPageUnitDetail.SetChangeViewCharaData(mpb.ed.isDefaultUnitDetailBg);

			// Plain status modes go back with BackAction. Result modes load their return scene and
			// null both callbacks, so they cannot fire from the next scene.
			SingleObject<ExternalData>.instance.charaDetailNextCallback = ()=>
			{
				if(!pageStart) return;
				switch(to)
				{
					case TransitMode.UnitDetail_StatusPageJump:
					case TransitMode.UnitDetail_Status:
						mpb.sm.BackAction();

						break;

					// A tap while growth runs only sets skip and returns before pageStart is
					// cleared, so a later tap can still leave. In a tutorial the callback also
					// returns early, after disabling the footer.
					case TransitMode.UnitDetail_Status_Mix:
						if(this.growthEnumerator != null)
						{
							skip = true;
							
							return;
						}
						cm.pageManager.dataPageCommon.FooterColliderEnable(false);

						if(mpb.ed.isNowTutorialPlay) return;

						SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO,SingleObject<ExternalData>.instance.getSEVolume);

						// If the selected base character has hit its mix limit, control goes back
						// to unit selection instead of Mix_Top. A null selection or chara_id 0
						// always leads to Mix_Top.
						bool isExceedLimit = false;
						if(mpb.ed.selectCharaData != null && mpb.ed.selectCharaData.chara_id > 0)
						{
							var selectUnit = mpb.ed.GetUnit(mpb.ed.selectCharaData.chara_id);
							if(selectUnit.isMixLimitStatus(mpb.ed.selectCharaData))
							{
								isExceedLimit = true;
							}
						}

						if(!isExceedLimit)
						{
							SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneMix,TransitMode.Mix_Top);
						}
						else
						{
							SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneUnit,TransitMode.Unit_MixSelect);
						}
						SingleObject<ExternalData>.instance.charaDetailNextCallback = null;
						SingleObject<ExternalData>.instance.charaDetailNextUnderCallback = null;
						break;
					
					case TransitMode.UnitDetail_Status_Evolve:
						SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO,SingleObject<ExternalData>.instance.getSEVolume);
						SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneUnit,TransitMode.Unit_EvolveSelect);
						SingleObject<ExternalData>.instance.charaDetailNextCallback = null;
						SingleObject<ExternalData>.instance.charaDetailNextUnderCallback = null;
						cm.pageManager.dataPageCommon.FooterColliderEnable(false);
						break;

					case TransitMode.UnitDetail_Status_ExceedLimit:
						SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO,SingleObject<ExternalData>.instance.getSEVolume);
						SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneUnit,TransitMode.Unit_ExceedLimitSelect);
						SingleObject<ExternalData>.instance.charaDetailNextCallback = null;
						SingleObject<ExternalData>.instance.charaDetailNextUnderCallback = null;
						cm.pageManager.dataPageCommon.FooterColliderEnable(false);
						break;

					// Both blazing and revert results return to the evolve selection list.
					case TransitMode.UnitDetail_Status_BlazingEvolve:
					case TransitMode.UnitDetail_Status_RevertEvolve:
						SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO,SingleObject<ExternalData>.instance.getSEVolume);
						SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneUnit,TransitMode.Unit_EvolveSelect);
						SingleObject<ExternalData>.instance.charaDetailNextCallback = null;
						SingleObject<ExternalData>.instance.charaDetailNextUnderCallback = null;
						cm.pageManager.dataPageCommon.FooterColliderEnable(false);
						break;

					// First-get plays a cancel sound before leaving, while the gacha case leaves
					// silently.
					case TransitMode.UnitDetail_Status_GetFirst:
						SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO,SingleObject<ExternalData>.instance.getSEVolume);
						ExitGasha();
						break;

					case TransitMode.UnitDetail_Status_Gasha:
						ExitGasha();
						break;
				}
				pageStart = false;

			};
			
			// The lower callback acts only in the gacha modes; in other modes it leaves pageStart
			// untouched.
			SingleObject<ExternalData>.instance.charaDetailNextUnderCallback = ()=>
			{
				if(!pageStart) return;
				switch(to)
				{
					case TransitMode.UnitDetail_Status_GetFirst:
					case TransitMode.UnitDetail_Status_Gasha:
						ExitGasha();
						pageStart = false;
						break;
				}
			};
		}
		
		/// <summary>
		/// Exit order: a one-time gacha event first, then the multi-gacha result scene, otherwise
		/// LoadScene(null). Both callbacks are cleared in every case.
		/// </summary>
		private void ExitGasha()
		{
			if(SingleObject<ExternalData>.instance.isOneTimeGasha)
			{
				mpb.um.ExitGashaEvent();
			}
			else if(SingleObject<ExternalData>.instance.isMultiGasha)
			{
				SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneGachaResult,TransitMode.GashaResult_Result);
			}
			else
			{
				SingleObject<SceneManager>.instance.LoadScene(null);
			}
			cm.pageManager.dataPageCommon.FooterColliderEnable(false);

			SingleObject<ExternalData>.instance.charaDetailNextCallback = null;
			SingleObject<ExternalData>.instance.charaDetailNextUnderCallback = null;
		}

		/// <summary>
		/// Stops the gauge, resets the effect controller, hides the arrows and restores their y to
		/// arrowPosY. It then drops the coroutine so Update stops stepping it, before PageEnd.
		/// </summary>
		public override void End ()
		{
			base.End();
			
			if(unitExp) unitExp.End();

			if(uxEffect) uxEffect.Reset();

			udpm.dataPageUnitDetail.arrow.SetActive(false);
			Vector3 arrowPos = udpm.dataPageUnitDetail.arrow.transform.localPosition;
			arrowPos.y = udpm.dataPageUnitDetail.arrowPosY;
			udpm.dataPageUnitDetail.arrow.transform.localPosition = arrowPos;

			growthEnumerator = null;
			PageEnd();
		}

		public override void Update ()
		{
			base.Update();

			// PageStart runs only on the frame the page turns on.
			if(this.isOnChanged && this.isOn)
			{
				PageStart();
			}
			
			// One growth step per frame; the field is nulled once the coroutine finishes.
			if(this.growthEnumerator != null && !this.growthEnumerator.MoveNext())
			{
				growthEnumerator = null;
			}

			// Waits for the card load before fading out and restoring the camera, so the fade
			// covers the loading.
			if(isFade && unitDetail.isLoadComplete)
			{
				isFade = false;
				cm.SceneFadeOut(()=>
				{
					udpm.SetEnableMainUICamera(true);
				});
			}

			if(isFirst && unitDetail.isKeptCompleted)
			{
				isFirst = false;
				udpm.SetEnableMainUICamera(true);
			}

            //マルチミッションでホストからのミッション情報待ち.
            if( mpb.ed.GetMissionPlayMode() == ExternalData.MissionPlayMode.MultiGuest && mpb.um.CheckReceiveMissionDataGuest() )
            {
                // Runs every frame while a multi-guest mission waits, for as long as mission data
                // is reported received.
                mpb.um.OnClickSelectMissionStageMultiGuest();
            }
        }

		/// <summary>
		/// Opening from SceneLeague forces League parameters. Other scenes force Normal, except
		/// page jumps, which keep the current mode.
		/// </summary>
		public void PageStart()
		{
			pageStart = true;

			//１.性能確認:リーグシーンで開いた場合
			switch(beforeScene)
			{
				case "SceneLeague":
					if(mpb.ed.paramMode != GameConfig.BattleMode.League) mpb.ed.paramMode = GameConfig.BattleMode.League;
					break;
				default://それ以外
                    TransitMode mode = this.mpb.transitMode;
                    switch(mode)
                    {
                        case TransitMode.UnitDetail_StatusPageJump:
                            //ここでは変更しない
                            break;
                        default:
                            if(mpb.ed.paramMode != GameConfig.BattleMode.Normal) mpb.ed.paramMode = GameConfig.BattleMode.Normal;
                            break;
                    }
					break;
			}
            //長押し前のデータが残っている場合は消しておく.
            if (mpb.ed.IsLongPressCharaDataDetail)
            {
                //New消す
                mpb.ed.userInfo.DeleteNewChara(mpb.ed.longPressCharaDataDetail);
                // Long-press data is shown without effects. Otherwise the selected character is
                // shown, and StartEffect runs only when Initialize returns true.
                mpb.ed.userInfo.DeleteNewCharaMaterial(mpb.ed.longPressCharaDataDetail);

                unitDetail.Initialize(mpb.ed.longPressCharaDataDetail,mpb.ed.selectCharaTexture);
            }
            else if(unitDetail.Initialize(mpb.ed.selectCharaData,mpb.ed.selectCharaTexture))
            {
                StartEffect();
            }
			// The texture is used once, then cleared so the next open does not reuse it.
			mpb.ed.SetSelectCharaTexture(null);

			//カード表示
			if(!udpm.dataPageUnitDetail.isChangeView)
			{
				// Reapplies the layout that matches isChangeView, so a restart through the arrows
				// keeps card view.
				udpm.SetChangeViewObject(true, true);
			}else
			{
				udpm.SetChangeViewObject(false, true);
			}
		}

		public void PageEnd()
        {
			pageStart = false;

            // Long-press data is kept while skillViewerUnitData holds a unit with id above 0.
            if(mpb.ed.skillViewerUnitData == null || mpb.ed.skillViewerUnitData.id <= 0)
            {
                mpb.ed.ClearLongPressCharaDataDetail();
            }

            // Calls UpdateStatusData on the mix result data, then removes the card and hides the
            // mission button.
            udpm.ed.mixResultData.UpdateStatusData();
			
			unitDetail.DeleteUnitDetailCard();

			dataPageUnitDetail.DisableSetting();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// The modes in which this page turns on; any other mode returns false.
			switch(transitMode)
			{
				case TransitMode.UnitDetail_Status:
				case TransitMode.UnitDetail_Status_GetFirst:
				case TransitMode.UnitDetail_Status_Mix:
				case TransitMode.UnitDetail_Status_Evolve:
				case TransitMode.UnitDetail_Status_ExceedLimit:
				case TransitMode.UnitDetail_Status_Gasha:
				case TransitMode.UnitDetail_Status_BlazingEvolve:
				case TransitMode.UnitDetail_Status_RevertEvolve:
				case TransitMode.UnitDetail_StatusPageJump:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Effect modes lock tabs, the view toggle and detail colliders before assigning the
		/// coroutine, and each coroutine unlocks them at its end.
		/// </summary>
		void StartEffect()
		{
			switch(mpb.transitMode)
			{
				case TransitMode.UnitDetail_Status_ExceedLimit:
					udpm.SetAllTabAvailable(false);
					udpm.SetChangeViewButtonAvailable(false);
					udpm.SetUnitDetailColliderAvailable(false);			
					growthEnumerator = LimitUpdate();
					break;

				case TransitMode.UnitDetail_Status_BlazingEvolve:
				case TransitMode.UnitDetail_Status_RevertEvolve:
					udpm.SetAllTabAvailable(false);
					udpm.SetChangeViewButtonAvailable(false);
					udpm.SetUnitDetailColliderAvailable(false);
					growthEnumerator = BlazingUpdate(mpb.transitMode == TransitMode.UnitDetail_Status_BlazingEvolve);
					break;
				
				case TransitMode.UnitDetail_Status_Mix:
					unitDetail.TabEnableStatus(mpb.ed.getDetailUnitData);
					unitExp = unitDetail.status.expGauge;
					unitExp.gameObject.SetActive(true);
					udpm.SetAllTabAvailable(false);
					udpm.SetChangeViewButtonAvailable(false);
					udpm.SetUnitDetailColliderAvailable(false);
					
					growthEnumerator = GrowthUpdate();
					// The first step runs the setup up to the first yield, so the gauge and the
					// grayed abilities show right away.
					growthEnumerator.MoveNext();//初回は１度進める
					break;

				default:
					// With no effect to wait for, the tutorial advances now.
					if(mpb.ed.isNowTutorialPlay)
					{
						SingleObject<TutorialManager>.instance.PlayNextEvent();
					}
					break;
			}
		}

		/// <summary>進化限界突破演出(共通ではない)</summary>
		private IEnumerator LimitUpdate()
		{
			var uxResult = false;

			if(!skip)
			{
				uxResult = false;
				uxEffect.PlayLimitUX(()=>uxResult = true);
				while(!uxResult) yield return null;
			}

			udpm.SetAllTabAvailable(true);
			udpm.SetChangeViewButtonAvailable(true);
			udpm.SetUnitDetailColliderAvailable(true);
		}
		
		/// <summary>進化限界突破演出(共通ではない)</summary>
		private IEnumerator BlazingUpdate(bool isAdvance)
		{
			var uxResult = false;

			if(!skip)
			{
				uxResult = false;
				uxEffect.PlayDetailBlazingUX(isAdvance, ()=>uxResult = true);
				while(!uxResult) yield return null;
			}

			udpm.SetAllTabAvailable(true);
			udpm.SetChangeViewButtonAvailable(true);
			udpm.SetUnitDetailColliderAvailable(true);
		}

		/// <summary>成長演出(共通ではない)</summary>
		private IEnumerator GrowthUpdate()
		{
			Net.CharaData baseChara = udpm.ed.mixResultData.oldCharaData;
			Net.CharaData newChara = udpm.ed.mixResultData.newCharaData;
			Unit baseUnit = udpm.ed.GetUnit(baseChara.chara_id);
			uint baseLevel = baseChara.chara_level;

			IEnumerator ExpSync = null;

			var uxResult = false;
			int currentMaxExp = baseUnit.GetExp(baseLevel);
			uint currentExp = baseChara.chara_exp;

			var baseAbl = (int)baseChara.ability_count;
			var newAbl = (int)newChara.ability_count;

			// At max level the gauge is initialized 1 of 1, which shows it full.
			if(baseLevel < baseUnit.GetMaxLevel(baseChara))
			{	
				unitExp.Initialize((int)currentExp,currentMaxExp);
			}
			else//MAX
			{
				unitExp.Initialize(1,1);
			}
			unitDetail.status.SetParamFromLevel(baseChara,baseLevel);
			// Indices baseAbl to newAbl-1 are the newly unlocked abilities; 2 to 4 grays indices 2
			// and 3.
			for(var i = baseAbl; i < newAbl; i++)
			{
				unitDetail.abilityList[i].color = Color.gray;
			}
			
			yield return null;
			if(baseAbl < newAbl)
			{
				var abls = unitDetail.abilityList;
				// One overlay texture and shader serve every reveal; the texture is destroyed
				// after the loop.
				var shader = Shader.Find("Custom/NT/MinusAddBlend Colored");
				var addTex = new GameObject("add",typeof(UITexture)).GetComponent<UITexture>();
				addTex.cachedGameObject.SetActive(false);
				for(var i = baseAbl; i < newAbl; i++)
				{
					// A skip never shortens the first reveal (i == baseAbl). Later abilities are
					// just turned white and their cost applied.
					if(skip && i != baseAbl)
					{
						//skip
						abls[i].color = Color.white;
						// The cost is recomputed for an ability count of i+1 at each step.
						mpb.ed.SetUnitCost(unitDetail.status.cost,baseUnit,(uint)(i+1));
						continue;
					}
					var startTime = Time.time;
					var baseScl = abls[i].cachedTransform.localScale;
					mpb.ed.SetUnitCost(unitDetail.status.cost,baseUnit,(uint)(i+1));
					uxResult = false;

					uxEffect.PlayAbilityUX(()=>uxResult = true);
					GameUtility.SetAddTextureChild(abls[i],addTex,shader);
					// Runs until the ability effect's callback fires; the timing constants drive
					// colour, overlay alpha and scale.
					while(!uxResult)
					{
						var currentTime = Time.time;
						if(cAbilityOpenTime < currentTime - startTime)
						{
							abls[i].color = Color.white;
							addTex.alpha = 1f - Mathf.Clamp01((currentTime-startTime-cAbilityOpenTime)*cAbilityOpenMultiTime);
						}
						var moveTime = Mathf.Clamp01((currentTime - startTime - cAbilityAnimStartTime) * cAbilityAnimMultiTime);
						abls[i].cachedTransform.localScale = GameUtility.RankUpLerpToVec3(moveTime);
						
						yield return null;
					}
					addTex.cachedGameObject.SetActive(false);
					// The scale is restored after each reveal, since the animation leaves it at
					// its last value.
					abls[i].cachedTransform.localScale = baseScl;
				}
				GameObject.Destroy(addTex.cachedGameObject);
				//release
				abls = null;
			}
			
			if(udpm.ed.mixResultData.GetMaxLuckAchievement())
			{
				uxResult = false;
				uxEffect.PlayLuckUpUX(()=>uxResult = true);
				while(!uxResult) yield return null;
			}
			
			// Clearing skip here means a tap made during the ability phase does not also skip the
			// levels.
			skip = false;
			var level = udpm.ed.mixResultData.GetLevelDiff();
			uint current = 0;
			// Each pass fills the gauge to the current level's max, plays level-up and shows the
			// next level's stats, then restarts exp at 0. For example, base 10 with a difference
			// of 2 fills level 10, shows 11, fills 11 from 0, and shows 12.
			while(current < level)
			{
				currentMaxExp = baseUnit.GetExp(baseLevel + current);
				ExpSync = unitExp.ExpStartSync((int)currentExp,currentMaxExp,currentMaxExp);
				while(ExpSync.MoveNext())
				{
					if(skip)
					{
						unitExp.Skip();
					}
					yield return null;
				}
				current++;

				uxResult = false;
				unitDetail.status.SetParamFromLevel(newChara,baseLevel + current);
				uxEffect.PlayLevelUpUX(()=>uxResult = true);
				while(!uxResult) yield return null;

				currentExp = 0;
				// A skip during the level phase jumps straight to the final level after the
				// current level-up effect.
				if(skip)
				{
					current = level;
					unitDetail.status.SetParamFromLevel(newChara,baseLevel + current);
				}
			}
			// Below max level the gauge fills from currentExp to the new exp, or is set directly
			// if skipped; at max it is left as it is.
			if(baseLevel + current < baseUnit.GetMaxLevel(baseChara))
			{
				currentMaxExp = baseUnit.GetExp(baseLevel + current);
				if(skip)
				{
					unitExp.Initialize((int)newChara.chara_exp,currentMaxExp);
				}
				else
				{
					ExpSync = unitExp.ExpStartSync((int)currentExp,(int)newChara.chara_exp,currentMaxExp);
					while(ExpSync.MoveNext())
					{
						if(skip)
						{
							unitExp.Skip();
						}
						yield return null;
					}
				}
			}
			ExpSync = null;

			udpm.SetAllTabAvailable(true);
			udpm.SetChangeViewButtonAvailable(true);
			udpm.SetUnitDetailColliderAvailable(true);

			if(mpb.ed.isNowTutorialPlay)
			{
				SingleObject<TutorialManager>.instance.PlayNextEvent();
			}
			yield return null;
		}

		public void ToNextChara(int dir)
		{
			// The list walked depends on the previous screen. The default case uses isCharaButton
			// to pick the character list or the material list.
			switch(this.beforeMode)
			{
				case TransitMode.Location_Top:
				case TransitMode.Location_Top_mission_Solo_Setting:		
				case TransitMode.Location_Top_mission_Host_Setting:
				case TransitMode.Location_Top_mission_Guest_Setting:
				case TransitMode.Location_Top_mission_Guest_mode_Setting:
				case TransitMode.Home_Home:
				case TransitMode.Arena_Confirm:
				case TransitMode.Arena_Location:
				case TransitMode.Tower_BrigadeTeamTop:
				case TransitMode.League_BrigadeTeam:
				case TransitMode.League_BrigadeTeamLocked:
					ToNextCharaAtLocation(dir,deckType);
					break;
				
				case TransitMode.Unit_Album_Top:
					ToNextCharaAtAlbum(dir);
					break;

				case TransitMode.Mix_Top:
					ToNextCharaAtMixMaterial(dir);
					break;

				default:
					if(mpb.ed.isCharaButton)	ToNextCharaAtCharacterList(dir);
					else						ToNextCharaAtMaterialList(dir);
					break;
			}
			udpm.SetEnableMainUICamera(false);
			// After the fade-in and the ToUnitDetail on-demand step, the header reopens and
			// PageStart reloads. isFade then lets Update fade out once loading completes.
			cm.SceneFadeIn(()=>
			{
				OnDemandManager.OnDemand(OnDemandManager.OnDemandType.ToUnitDetail,()=>
				{
					stm.stpm.OpenHeader();
					PageStart();
					isFade = true;
				});
			});
		}

		/// <summary>
		/// Steps through selectCharaNoList with wrap-around. With [5,7,9], going forward from 9
		/// gives 5 and going back from 5 gives 9. Forward from a number not in the list stays on
		/// the target; backward from one gives the last entry.
		/// </summary>
		private void ToNextCharaAtMixMaterial(int dir)
		{
			var target = mpb.ed.longPressCharaDataDetail.chara_no;
			ulong? selectChara = null, prevChara = null;
			var find = false;
			
			if(dir >= 0)
			{
				//次の選択中を探す.
				foreach(var v in mpb.ed.selectCharaNoList)
				{
					if(find)
					{
						selectChara = v; break;
					}
					else
					{
						if(prevChara == null) prevChara = v;
					}

					if(target == v) find = true;
				}
				
				//見つからないか選択する前提している.
				if(selectChara == null)
				{
					if(find) selectChara = prevChara;
					else	 selectChara = target;
				}
			}
			else
			{
				//前の選択中を探す.
				foreach(var v in mpb.ed.selectCharaNoList)
				{
					prevChara = v;
					if(target == v) find = true;

					if(!find) selectChara = v;
				}

				//見つからないか選択する前提している.
				if(selectChara == null)
				{
					selectChara = prevChara;
				}
			}

			mpb.ed.SetLongPressCharaDataDetail(mpb.ed.GetPlayerCharaData(selectChara.Value));
		}

		/// <summary>
		/// Uses the long-press data if present, else the selected character; null team slots are
		/// skipped.
		/// </summary>
		private void ToNextCharaAtLocation(int dir,LocationDeckType deckType)
		{
			Net.CharaData target = null;
			if(mpb.ed.IsLongPressCharaDataDetail)
			{
				target = mpb.ed.longPressCharaDataDetail;
			}
			else
			{
				target = mpb.ed.selectCharaData;
			}

			Net.CharaData[] teams;
			switch(deckType)
			{
				case LocationDeckType.League:
					teams = mpb.ed.currentLeagueTeamCharaDatas.ToArray();
					break;
				case LocationDeckType.Tower:
					teams = mpb.ed.GetTowerTeamCharaDatas(mpb.ed.currentTowerTeamNo).ToArray();
					break;
				case LocationDeckType.PvP:
					teams = mpb.ed.getCurrentPvPTeamCharaDatas;
					break;
				case LocationDeckType.MissionPlayerWithFriend:
					teams = mpb.ed.getCurrentTeamAddFriendCharaDatas;
					break;
				case LocationDeckType.MissionPlayerOnly:
				default:
					teams = mpb.ed.getCurrentTeamCharaDatas;
					break;
			}

			var firstChara = (Net.CharaData)null;
			var nextChara = (Net.CharaData)null;
			var find = false;

			// Forward takes the next non-null slot and wraps to the first; a target not in the
			// team stays put.
			if(dir >= 0)
			{
				foreach(var v in teams)
				{
					if(find && v != null)
					{
						nextChara = v;
						break;
					}

					if(v != null)
					{
						if(firstChara == null) firstChara = v;
						
						if(target.chara_no == v.chara_no)
						{
							// Swaps in the team's own instance of the target.
							target = v;
							find = true;
						}
					}
				}

				if(nextChara == null)
				{
					if(find) nextChara = firstChara;
					else	 nextChara = target;
				}
			}
			else
			{
				// Backward keeps the last non-null slot before the target. With [A,null,B,C],
				// going back from A finds nothing and wraps to C.
				foreach(var v in teams)
				{
					if(v != null)
					{
						firstChara = v;

						if(target.chara_no == v.chara_no)
						{
							find = true;
						}
						
						if(!find) nextChara = v;
					}
				}

				if(nextChara == null) nextChara = firstChara;
			}
			
			mpb.ed.SetLongPressCharaDataDetail(nextChara);
		}

		/// <summary>
		/// ユニットのリーダー候補ページ.
		/// </summary>
		private void ToNextCharaAtAlbum(int dir)
		{
			// Walks the unit list cached by the unit scene, counting only entries where
			// IsAlbumChara is true, by unit id.
			var um = (UnitPageManager)mpb.sm.GetSceneCache(SceneList.SceneUnit);
			var units = um.dataPageTop.list;
			var id = mpb.ed.selectCharaData.chara_id;
			uint? nextId = null, prevId = null;
			var find = false;

			if(dir >= 0)
			{
				//ループで回す場合の判別.
				foreach(var v in units.units)
				{
					if(find && mpb.ed.IsAlbumChara(v.unit.id))
					{
						nextId = v.unit.id;
						break;
					}
					else if(mpb.ed.IsAlbumChara(v.unit.id))
					{
						if(prevId == null) prevId = v.unit.id;

						if(id == v.unit.id) find = true;
					}
				}
				
				if(nextId == null)
				{
					if(find) nextId = prevId;
					else	 nextId = id;
				}
			}
			else
			{
				//ループで回す場合の判別.
				foreach(var v in units.units)
				{
					if(mpb.ed.IsAlbumChara(v.unit.id))
					{
						prevId = v.unit.id;

						if(id == v.unit.id) find = true;

						if(!find) nextId = v.unit.id;
					}
				}

				if(nextId == null) nextId = prevId;
			}

			// Album navigation sets the selection by id and clears long-press data, so PageStart
			// takes the selected path.
			mpb.ed.ClearLongPressCharaDataDetail();
			mpb.ed.SetSelectCharaData(nextId.Value);
		}

		/// <summary>
		/// キャラクターリスト.
		/// </summary>
		private void ToNextCharaAtCharacterList(int dir)
		{
			var um = (UnitPageManager)mpb.sm.GetSceneCache(SceneList.SceneUnit);
			var units = um.dataPageTop.list;
			var no = mpb.ed.longPressCharaDataDetail.chara_no;
			ulong? nextNo = null;
			var find = false;

			if(dir >= 0)
			{
				//ループで回す場合の判別.
				foreach(var v in units.units)
				{
					if(find)
					{
						nextNo = v.chara_no;
						break;
					}

					if(no == v.chara_no) find = true;
				}
				
				//最後
				if(nextNo == null)
				{
					if(find) 	nextNo = units.units[0].chara_no;
					else	 	nextNo = no;
				}
				if(nextNo == 0 && nextNo != null) nextNo = units.units[1].chara_no;
			}
			else
			{
				//ループで回す場合の判別.
				foreach(var v in units.units)
				{
					if(no == v.chara_no) break;
					
					nextNo = v.chara_no;
				}
				
				// Backward takes the entry before the current one. If there is none, or its
				// chara_no is 0, the last entry is used.
				if(nextNo == null || (nextNo == 0 && nextNo != null)) nextNo = units.units[units.units.Count-1].chara_no;
			}
			
			mpb.ed.SetLongPressCharaDataDetail(mpb.ed.GetPlayerCharaData(nextNo.Value));
		}

		/// <summary>
		/// マテリアルリスト.
		/// </summary>
		private void ToNextCharaAtMaterialList(int dir)
		{
			var um = (UnitPageManager)mpb.sm.GetSceneCache(SceneList.SceneUnit);
			var units = um.dataPageTop.list;
			var chara = mpb.ed.longPressCharaDataDetail;
			Net.CharaData nextChara = null;
			var find = false;

			if(dir >= 0)
			{
				//ループで回す場合の判別.
				foreach(var v in units.units)
				{
					if(find)
					{
						nextChara = v;
						break;
					}

					if(chara == v) find = true;
				}
				
				//最後
				if(nextChara == null)
				{
					if(find) 	nextChara = units.units[0];
					else	 	nextChara = chara;
				}
				if(nextChara.chara_id == 0) nextChara = units.units[1];
			}
			else
			{
				//ループで回す場合の判別.
				foreach(var v in units.units)
				{
					if(chara == v) break;
					
					nextChara = v;
				}
				
				if(nextChara == null || nextChara.chara_id == 0) nextChara = units.units[units.units.Count-1];
			}
			
			mpb.ed.SetLongPressCharaDataDetail(nextChara);
		}
	}

	/// <summary>
	/// Plays evolve-style effects. isOnTransitMode claims the evolve, blazing and revert effect
	/// modes, while the exceed-limit effect belongs to PageExceedLimitUXView.
	/// </summary>
	[System.Serializable]
	public class PageEvolveUXView : PageBase
	{
		/// <summary>
		/// BGM volume saved before it is lowered, and restored in the completion callback.
		/// </summary>
		private float tempBgmVolume;

		public PageEvolveUXView(ManagerPageBase mpb, Transform root) : base(mpb, root){
			// Each of the three effect pages calls this; the controller is created only once and
			// then shared.
			pageMixUXView.InitUXController();
		}
		
		DataPageUnitDetail dataPageUnitDetail{get{return udpm.dataPageUnitDetail;}}
		
		DataPageMixUXView pageMixUXView{get{return udpm.dataPageMixUXView;}}

		/// <summary>
		/// Destroys the shared controller held by DataPageMixUXView, if it exists.
		/// </summary>
		public void OnDestroy()
		{
			if(this.pageMixUXView.uxController != null)
			{
				GameObject.DestroyObject(this.pageMixUXView.uxController);
			}
		}

		public override void Start ()
		{
			base.Start();
			// Hides the detail layout and the view toggle, and removes the card while the effect
			// plays.
			udpm.SetChangeViewObject(false, false);
			dataPageUnitDetail.unitDetail.DeleteUnitDetailCard();
			dataPageUnitDetail.SetChangeDetailButtonSetting(mpb.ed.transitParam.to);
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.FooterColliderEnable(true);
		}
		
		public override void End (){
			base.End();
		}
		
		public override void Update ()
		{
			base.Update();
			
			if(this.isOnChanged && this.isOn)
			{
				switch(mpb.transitMode)
				{
                    case TransitMode.UnitDetail_Evolve_UXView: PlayEvolveUXConnect(GameConfig.EvolveType.Evolve); break;
					case TransitMode.UnitDetail_BlazingEvolve_UXView: PlayEvolveUXConnect(GameConfig.EvolveType.Blazing); break;
					case TransitMode.UnitDetail_RevertEvolve_UXView: PlayEvolveUXConnect(GameConfig.EvolveType.Revert); break;
					case TransitMode.UnitDetail_ExceedLimit_UXView: PlayEvolveUXConnect(GameConfig.EvolveType.Exlimit); break;
				}
			}
			
			if(isTweensOnChanged && !isTweensOn())
			{
				
			}
		}
		
		/// <summary>
		/// On completion the controller is reset, BGM restored and SE stopped, and the page
		/// transits to the matching status mode, where PageDetailStatus plays its follow-up effect.
		/// </summary>
		public void PlayEvolveUXConnect(GameConfig.EvolveType _type)
		{
			pageMixUXView.uxController.PlayEvolveUXConnect(_type, ()=>
			                                       {
                pageMixUXView.uxController.Reset();

				SingleObject<CriAudioManager>.instance.SetVolume(CriAudioManager.AudioCategory.BGM, tempBgmVolume);
				SingleObject<CriAudioManager>.instance.StopSE();
				
				cm.CommonEnabled(false);

				switch(_type)
				{
					case GameConfig.EvolveType.Evolve: mpb.sm.TransitTo(TransitMode.UnitDetail_Status_Evolve); break;
					case GameConfig.EvolveType.Blazing: mpb.sm.TransitTo(TransitMode.UnitDetail_Status_BlazingEvolve); break;
					case GameConfig.EvolveType.Revert: mpb.sm.TransitTo(TransitMode.UnitDetail_Status_RevertEvolve); break;
					case GameConfig.EvolveType.Exlimit: mpb.sm.TransitTo(TransitMode.UnitDetail_Status_ExceedLimit); break;
					default: mpb.sm.TransitTo(TransitMode.UnitDetail_Status_Evolve); break;
				}
			});

			//BGMを下げる.
			tempBgmVolume = SingleObject<ExternalData>.instance.getBgmVolume;
			// BGM drops to 15% of the setting while the effect plays, e.g. 0.8 becomes 0.12.
			SingleObject<CriAudioManager>.instance.SetVolume(CriAudioManager.AudioCategory.BGM, SingleObject<ExternalData>.instance.getBgmVolume * 0.15f);

			//進化した時の効果音を鳴らす.
			SingleObject<CriAudioManager>.instance.PlayJG("JG_5_evolution");
			
		}
		
		public override bool isOnTransitMode(TransitMode transitMode){
			return transitMode == TransitMode.UnitDetail_Evolve_UXView || transitMode == TransitMode.UnitDetail_BlazingEvolve_UXView || TransitMode.UnitDetail_RevertEvolve_UXView == transitMode;
		}
	}

	/// <summary>
	/// Exceed-limit effect page. It always returns to UnitDetail_Status_ExceedLimit and does not
	/// reset the controller in its callback; PageDetailStatus.End resets it later.
	/// </summary>
	[System.Serializable]
	public class PageExceedLimitUXView : PageBase
	{
		private float tempBgmVolume;

		public PageExceedLimitUXView(ManagerPageBase mpb, Transform root) : base(mpb, root){
			pageMixUXView.InitUXController();
		}
		
		DataPageUnitDetail dataPageUnitDetail{get{return udpm.dataPageUnitDetail;}}
		
		DataPageMixUXView pageMixUXView{get{return udpm.dataPageMixUXView;}}
		
		public void OnDestroy()
		{
			if(this.pageMixUXView.uxController != null)
			{
				GameObject.DestroyObject(this.pageMixUXView.uxController);
			}
		}
		
		public override void Start ()
		{
			base.Start();
			udpm.SetChangeViewObject(false, false);
			dataPageUnitDetail.unitDetail.DeleteUnitDetailCard();
			dataPageUnitDetail.SetChangeDetailButtonSetting(mpb.ed.transitParam.to);
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.FooterColliderEnable(true);
		}
		
		public override void End (){
			base.End();
		}
		
		public override void Update ()
		{	
			base.Update();
			
			if(this.isOnChanged && this.isOn)
			{
				switch(mpb.transitMode)
				{
				case TransitMode.UnitDetail_Evolve_UXView: PlayEvolveUXConnect(GameConfig.EvolveType.Evolve); break;
				case TransitMode.UnitDetail_BlazingEvolve_UXView: PlayEvolveUXConnect(GameConfig.EvolveType.Blazing); break;
				case TransitMode.UnitDetail_RevertEvolve_UXView: PlayEvolveUXConnect(GameConfig.EvolveType.Revert); break;
				case TransitMode.UnitDetail_ExceedLimit_UXView: PlayEvolveUXConnect(GameConfig.EvolveType.Exlimit); break;
				}
			}
			
			if(isTweensOnChanged && !isTweensOn())
			{
				
			}
		}
		
		public void PlayEvolveUXConnect(GameConfig.EvolveType _type)
		{
			pageMixUXView.uxController.PlayEvolveUXConnect(_type, ()=>
			{
				SingleObject<CriAudioManager>.instance.SetVolume(CriAudioManager.AudioCategory.BGM, tempBgmVolume);
				SingleObject<CriAudioManager>.instance.StopSE();
				
				cm.CommonEnabled(false);

				mpb.sm.TransitTo(TransitMode.UnitDetail_Status_ExceedLimit);
			});

			//BGMを下げる.
			tempBgmVolume = SingleObject<ExternalData>.instance.getBgmVolume;
			SingleObject<CriAudioManager>.instance.SetVolume(CriAudioManager.AudioCategory.BGM, SingleObject<ExternalData>.instance.getBgmVolume * 0.15f);
			
			//進化した時の効果音を鳴らす.
			SingleObject<CriAudioManager>.instance.PlayJG("JG_5_evolution");
		}
		
		public override bool isOnTransitMode(TransitMode transitMode){
			return transitMode == TransitMode.UnitDetail_ExceedLimit_UXView;
		}
	}
	
	/// <summary>
	/// Holds the one MixUXcontroller that the effect pages and PageDetailStatus use.
	/// </summary>
	[System.Serializable]
	public class DataPageMixUXView
	{
		public Transform view3DContents;
		[HideInInspector]
		public MixUXcontroller uxController;
		public Transform topLayerTransform;
		
		/// <summary>
		/// Created lazily under view3DContents by whichever page constructor runs first; later
		/// calls return at once.
		/// </summary>
		public void InitUXController()
		{
			if(this.uxController != null) return;
			
			if(this.uxController == null)
			{
				uxController = new GameObject("ux",typeof(MixUXcontroller)).GetComponent<MixUXcontroller>();
				uxController.SetParentIdentity(view3DContents);
			}
		}
	}

	/// <summary>
	/// Mix result page. Start records the mix materials and clears the selection, and turning on
	/// plays the success effect for the growth correction type.
	/// </summary>
	[System.Serializable]
	public class PageMixUXView : PageBase
	{
		private float tempBgmVolume;

		public PageMixUXView(ManagerPageBase mpb, Transform root) : base(mpb, root){
			pageMixUXView.InitUXController();
		}
		
		DataPageUnitDetail dataPageUnitDetail{get{return udpm.dataPageUnitDetail;}}
		
		DataPageMixUXView pageMixUXView{get{return udpm.dataPageMixUXView;}}

		public void OnDestroy()
		{
			if(this.pageMixUXView.uxController != null)
			{
				GameObject.DestroyObject(this.pageMixUXView.uxController);
			}
		}

		public override void Start ()
		{
			base.Start();
			dataPageUnitDetail.SetChangeDetailButtonSetting(mpb.ed.transitParam.to);
			udpm.SetChangeViewObject(false, false);
			dataPageUnitDetail.unitDetail.DeleteUnitDetailCard();
			mpb.ed.SetSelectMixMaterialCharaList();
			mpb.ed.selectCharaList.Clear();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.FooterColliderEnable(true);
		}
		
		public override void End (){
			base.End();
		}
		
		public override void Update ()
		{
			base.Update();
			
			if(this.isOnChanged && this.isOn)
			{
				pageMixUXView.uxController.PlaySuccessUX(mpb.nm.growthData.growth_correction_type, ()=>
				{
					SingleObject<CriAudioManager>.instance.SetVolume(CriAudioManager.AudioCategory.BGM, tempBgmVolume);

					cm.CommonEnabled(false);
					// UnitDetail_Status_Mix makes PageDetailStatus run GrowthUpdate on the mix
					// result data.
					mpb.sm.TransitTo(TransitMode.UnitDetail_Status_Mix);
				});

				//BGMを下げる.
				tempBgmVolume = SingleObject<ExternalData>.instance.getBgmVolume;
				// Lowers BGM to 15% like the evolve pages; the callback restores the saved value.
				SingleObject<CriAudioManager>.instance.SetVolume(CriAudioManager.AudioCategory.BGM, SingleObject<ExternalData>.instance.getBgmVolume * 0.15f);

				//合成した時の効果音を鳴らす.
				SingleObject<CriAudioManager>.instance.PlayJG("JG_5_evolution");
				
			}
			
			if(isTweensOnChanged && !isTweensOn())
			{
				
			}
		}
		
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.UnitDetail_Mix_UXView;
		}
	}

	/// <summary>
	/// Scene references for the detail screen; isChangeView true means card view is active.
	/// </summary>
	[System.Serializable]
	public class DataPageUnitDetail
	{
		public UnitDetail unitDetail;
		public GameObject infoBg;				//現状はUI化するのが手間なので余計なオブジェクトを残している。
		public GameObject ability;				//現状はUI化するのが手間なので余計なオブジェクトを残している。
		public GameObject infoPanel;			//現状はUI化するのが手間なので余計なオブジェクトを残している。
		public GameObject tabs;					//現状はUI化するのが手間なので余計なオブジェクトを残している。
		public GameObject abilityObject;		//現状はUI化するのが手間なので余計なオブジェクトを残している。
		public GameObject arrow;				//表示非表示設定統一したいので名前変えとく。
		public UISprite changeViewSprite;
		public GameObject detailKumoObject;
		
		//カード周りの管理.
		public Camera backLayerCamera;			//シーン内で実際に描画している商品ボードの描画対象.
		public UIPanel scrollView;				//カードのスクロールビュー.
		public Transform scrollViewParent;
		public BoxCollider nextCollider;		//カード表示時のほかユニット選択できるコライダー.
		public BoxCollider detailNextCollider;	//詳細表示時用のほかユニット選択できるコライダー.
		public BoxCollider pickUpCollider;		//ピックアップアイコンを押した際のコライダー.
		/// <summary>
		/// Base arrow Y; card view offsets the arrows from it and End restores it.
		/// </summary>
		public float arrowPosY;					//左右の矢印ポジションYを記憶.
		public GameObject ChangeDetailButton_Mission;				//コネクトスキル用ボタン.
		
		public void SetDetailKumoObject(bool _active)
		{
			detailKumoObject.SetActive(_active);
		}
		
		public bool isChangeView
		{
			get;set;
		}
		
		/// <summary>
		/// The mission button is hidden for every effect mode and for first-get, and shown
		/// otherwise; both branches tolerate a missing object.
		/// </summary>
		public void SetChangeDetailButtonSetting(uint _transitMode)
		{
			switch((TransitMode)_transitMode)
			{
				case TransitMode.UnitDetail_Mix_UXView:
				case TransitMode.UnitDetail_Evolve_UXView:
				case TransitMode.UnitDetail_ExceedLimit_UXView:
				case TransitMode.UnitDetail_BlazingEvolve_UXView:
				case TransitMode.UnitDetail_RevertEvolve_UXView:
				case TransitMode.UnitDetail_Status_GetFirst:
					if(ChangeDetailButton_Mission != null)
					{
						ChangeDetailButton_Mission.SetActive(false);	
					}
					break;
				default:
					if(ChangeDetailButton_Mission != null)
					{
						ChangeDetailButton_Mission.SetActive(true);	
					}
					break;
			}
		}
		
		/// <summary>
		/// Hides the mission button when the status page ends.
		/// </summary>
		public void DisableSetting()
		{
			if(ChangeDetailButton_Mission != null)
			{
				ChangeDetailButton_Mission.SetActive(false);	
			}
		}

		/// <summary>
		/// Does nothing until a card exists. True gives the detail layout: nextCollider on, card at
		/// UNIT_DETAIL_POSITION and scroll parent at the origin. False gives the pickup layout:
		/// pickUpCollider on, card at the pickup position and scroll parent 55 units lower. Both
		/// reset the scroll offset first.
		/// </summary>
		public void SetChangeViewCharaData(bool _isUnitDetail)
		{
			if(unitDetail.unitCardBase != null)
			{
				nextCollider.enabled = _isUnitDetail;
				pickUpCollider.enabled = !_isUnitDetail;

				scrollView.clipOffset = Vector2.zero;
				scrollView.transform.localPosition = Vector3.zero;
				pickUpCollider.transform.localPosition = Vector3.zero;
				
				Transform _parent = unitDetail.unitCardBase.transform.parent;
				if(!_isUnitDetail)
				{
					changeViewSprite.spriteName = "charadetail_enlarge_btn";
					_parent.localPosition = GameConfig.UNIT_DETAIL_PICKP_POSITION;
					scrollViewParent.localPosition = new Vector3(0,-55,0);
				}else
				{
					changeViewSprite.spriteName = "charadetail_reduce_btn";
					_parent.localPosition = GameConfig.UNIT_DETAIL_POSITION;
					scrollViewParent.localPosition = Vector3.zero;
				}
			}
		}
	}

	/// <summary>
	/// Holds the view toggle button that SetChangeViewObject shows or hides and
	/// SetChangeViewButtonAvailable locks.
	/// </summary>
	[System.Serializable]
	public class DataPageUnitDetailOptionPanel
	{
		public GameObject changeViewButton;
	}
}
