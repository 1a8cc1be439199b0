/*
 * Answers questions about the league (real-time PvP championship) that is open now and about the
 * player's standing in it. The open league is found by scanning the open-period records for one
 * whose dates include the current time. Its cycle, season type, season and stage are then derived
 * from that record. SelectOpenLeague copies these into the selected IDs, although most "selected"
 * getters still re-read the open league and its cycle directly rather than those IDs.
 * LoadLeagueSeasonResources is a coroutine that fills missing league tables through the
 * asset-bundle manager and reports success or failure once every load has finished. The Set
 * methods at the end replace whole tables with data parsed from loaded assets.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using AssetBundleResource;
using UnityEngine;
using Object = UnityEngine.Object;

public partial class ExternalData : SingleObject<ExternalData>
{
	//------------------------------------------------------------
	// リーグ
	//------------------------------------------------------------
	public StageData GetLeagueStageData(uint stageId)
	{
        // A stage ID of 0 means none and gives null; otherwise every category is searched in enum
        // order, indexing stageInfo.stages by the category's int value, and the first stage with a
        // matching ID wins.
        if(stageId > 0)
        {
            foreach(GameConfig.StageCategory key in Enum.GetValues(typeof(GameConfig.StageCategory)))
            {
                foreach(StageData stage in this.stageInfo.stages[(int)key].stageList)
                {
                    if(stage.id == stageId)
                    {
                        return stage;
                    }
                }
            }
        }
        return null;
	}

	public bool SetLeagueMissionData()
	{
		// The selected IDs must be refreshed before anything is read; false means no open period
		// covers the current time, while true is still returned if the stage or mission lookup
		// then finds nothing, leaving selectMissionData untouched.
		SelectOpenLeague();
		if(isExistSelectedLeague == false)
		{
			return false;
		}
		StageData stageData = selectedLeagueStageData;
		if (stageData != null)
		{
			uint mID = selectedLeagueMissionId;
			MissionInfo missionInfo = selectedLeagueMissionInfo;
			if (missionInfo != null)
			{
				// The stage part is filled first and the mission part second, both from the same
				// stage, so the mission's public ID is the stage's.
				userInfo.selectMissionData.SetStageData(
					stageData.id,
					stageData.publicID,
					stageData.name,
					GetLanguageData(stageData.langStageNameId),
					GetStageCategoryId(stageData.id));
				userInfo.selectMissionData.SetMissionData(
					(int)mID,
					IsMissionClear(mID),
					stageData.publicID,
					GetLanguageData(missionInfo.langMissionTitleId),
					GetSubMissionProgress(mID),
					false);
			}
		}
		return true;
	}

	public List<RTPvPChampLeagueListData> GetLeagueLeagueDatas()
	{
		return leagueLeagueDatas;
	}

	public List<RTPvPChampTitleData> GetLeagueTitleDatas()
	{
		return leagueTitleDatas;
	}

	public List<RTPvPChampTitleRewardData> GetLeagueTitleRewardDatas(uint cycleId)
	{
		// FirstOrDefault on a dictionary yields a default pair when the key is absent, whose Value
		// is null, so an unloaded cycle gives null.
		return leagueTitleRewardDatas.FirstOrDefault(x => x.Key == cycleId).Value;
	}

	public List<RTPvPChampRankingData> GetLeagueRankingDatas(uint cycleId)
	{
		return leagueRankingDatas.FirstOrDefault(x => x.Key == cycleId).Value;
	}

	public RTPvPChampItemInfo GetLeagueItemDatas(uint seasonId)
	{
		// Gives null for a season whose item data has not been loaded.
		return leagueItemDatas.ContainsKey(seasonId) ? leagueItemDatas[seasonId] : null;
	}

	public bool IsLeagueItemUpdate(uint seasonId)
	{
		// Reports a change when the league's item set for the season differs from the user's; with
		// no league data for the season it reports no change.
		var itemInfo = GetLeagueItemDatas(seasonId);
		if(itemInfo == null) return false;

		// Potion types are reduced to distinct values, while the ex-type arrays are compared as
		// they come, so duplicates there count toward the length.
		var leaguePotionTypes = itemInfo.itemDatas.Select(n => n.potionType).Distinct().ToList();
		var leagueExTypes = itemInfo.GetExTypes();

		var userPotionTypes = userInfo.leagueItemInfo.itemDatas.Select(n => n.potionType).Distinct().ToList();
		var userExTypes = userInfo.leagueItemInfo.GetExTypes();

		// Equal counts are required before the membership loops, which is what keeps
		// userPotionTypes[i] in range while i runs over the league count; for example league
		// potions {1,2} and user {1,3} pass the count check but 3 is missing, so true.
		if(userPotionTypes.Count != leaguePotionTypes.Count || userExTypes.Length != leagueExTypes.Length)
		{
			return true;
		}
		for(var i = 0; i < leaguePotionTypes.Count; i++)
		{
			if(!leaguePotionTypes.Contains(userPotionTypes[i]))
			{
				return true;
			}
		}
		for(var i = 0; i < leagueExTypes.Length; i++)
		{
			if(Array.IndexOf(userExTypes, leagueExTypes[i]) < 0)
			{
				return true;
			}
		}

		return false;
	}

	public DescriptionDisplayData getDescriptionDisplayDataForSeasonType
	{
		get
		{
			Net.RtPvP2Data playerLeagueData = selectedLeaguePlayerLeagueData;
			uint titlePt = 0;
			if(playerLeagueData != null)
			{
				titlePt = playerLeagueData.title_pt;
			}
			bool isExpertSkipEnable = false;
			bool isJumpPoint = true;

			// Returns the first enabled description entry that TutorialPageManager agrees to open
			// for the current transition parameters and whose sub-state is the league season type;
			// null if none qualifies.
			foreach(DescriptionDisplayData data in getEnableDescriptionDisplayDataList)
			{
				if(TutorialPageManager.IsOpenDescriptionState2(data, transitParamTo, isExpertSkipEnable, isJumpPoint))
				{
					if(data.subState == (int)DescriptionDisplayData.SubState.LeagueSeasonType)
					{
						return data;
					}
				}
			}
			return null;
		}
	}

	public IEnumerator LoadLeagueSeasonResources
	(
		uint cycleId,
		uint seasonId,
		Action succeeded,
		Action failed
	)
	{
		bool isFailed = false;
		// A cycle ID of 0 fails at once without loading anything.
		if(cycleId == 0)
		{
			isFailed = true;
		}
		else
		{
			// The league and title lists are shared across cycles, so they are loaded only while
			// empty.
			if(leagueLeagueDatas.Count == 0)
			{
				yield return SingleObject<ABRManager>.instance.LoadLeagueLeagueDatas((List<RTPvPChampLeagueListData> leagueDatas) =>
				{
					if(leagueDatas != null)
					{
						leagueLeagueDatas = leagueDatas;
					}
				},
				(string name) =>
				{
					isFailed = true;
				});
			}
			if(leagueTitleDatas.Count == 0)
			{
				yield return SingleObject<ABRManager>.instance.LoadLeagueTitleDatas((List<RTPvPChampTitleData> titleDatas) =>
				{
					if(titleDatas != null)
					{
						leagueTitleDatas = titleDatas;
					}
				},
				(string name) =>
				{
					isFailed = true;
				});
			}
			if(leagueTitleRewardDatas == null)
			{
				leagueTitleRewardDatas = new Dictionary<uint, List<RTPvPChampTitleRewardData>>();
			}
			// Reward and ranking data are requested on every call, but only the first list stored
			// for a cycle is kept because of the ContainsKey check.
			yield return SingleObject<ABRManager>.instance.LoadLeagueTitleRewardDatas(cycleId, (List<RTPvPChampTitleRewardData> titleRewardDatas) =>
			{
				if(titleRewardDatas != null && !leagueTitleRewardDatas.ContainsKey(cycleId))
				{
					leagueTitleRewardDatas.Add(cycleId, titleRewardDatas);
				}
			},
			(string name) =>
			{
				isFailed = true;
			});
			// A failed load only sets isFailed; the remaining loads still run one after another.
			if(leagueRankingDatas == null)
			{
				leagueRankingDatas = new Dictionary<uint, List<RTPvPChampRankingData>>();
			}
			yield return SingleObject<ABRManager>.instance.LoadLeagueRankingDatas(cycleId, (List<RTPvPChampRankingData> rankingDatas) =>
			{
				if(rankingDatas != null && !leagueRankingDatas.ContainsKey(cycleId))
				{
					leagueRankingDatas.Add(cycleId, rankingDatas);
				}
			},
			(string name) =>
			{
				isFailed = true;
			});
			if(leagueItemDatas == null)
			{
				leagueItemDatas = new Dictionary<uint, RTPvPChampItemInfo>();
			}
			// Item data is loaded only when some asset bundle path contains the first league item
			// parameter, and a newer result replaces the cached entry for the season.
			if(nm.asset_bundle_list.Any(ab => ab.asset_path.Contains(AssetBundleResource.ABRParams.leagueItemParams[0])))
			{
				yield return SingleObject<ABRManager>.instance.LoadLeagueItemData(seasonId, userInfo.region_code, (RTPvPChampItemInfo item) =>
				{
					if(item != null)
					{
						if(leagueItemDatas.ContainsKey(seasonId))
						{
							leagueItemDatas[seasonId] = item;
						}
						else
						{
							leagueItemDatas.Add(seasonId, item);
						}
					}
				},
				(string name) =>
				{
					isFailed = true;
				});
			}
			
			// SetLeagueData runs even when one of the loads failed.
			SetLeagueData();
		}
		// Exactly one callback runs, after every yield above has completed; either may be null.
		if(isFailed)
		{
			if(failed != null)
			{
				failed();
			}
		}
		else
		{
			if(succeeded != null)
			{
				succeeded();
			}
		}
	}

	public Net.RtPvP2Data GetPlayerLeagueData(uint cycleId)
	{
		Net.RtPvP2Data value;
		// Player league records are keyed by the cycle ID as a decimal string; a missing map or
		// key gives null.
		if(u_rtpvp != null && u_rtpvp.TryGetValue(cycleId.ToString(), out value))
		{
			return value;
		}
		return null;
	}

	public Net.RtPvP2RankingData getMyRRankingTotalData
	{
		get
		{
			// Ranking entries are keyed by the player ID as a string, and a missing key gives the
			// default pair with a null Value, so null means the player is not ranked.
			Net.RtPvP2RankingData myRRankingTotalData = rRankingTotalList.FirstOrDefault(x => x.Key == getPlayerId.ToString()).Value;
			if (myRRankingTotalData != null)
			{
				return myRRankingTotalData;
			}

			return null;
		}
	}

	public string getMyRRankingTotalText
	{
		get
		{
			// The rank is inserted into a localized format string, with "-" standing in when the
			// player has no entry.
			var rankFormatText = GetLanguageData("common_name_423");
			var myRRankingTotalData = getMyRRankingTotalData;

			return string.Format(rankFormatText, myRRankingTotalData == null ? "-" : myRRankingTotalData.ranking.ToString());
		}
	}

	public Net.RtPvP2RankingData getMyRRankingRecordTotalData
	{
		get
		{
			Net.RtPvP2RankingData myRRankingRecordTotalData = rRankigLog.FirstOrDefault(x => x.Key == getPlayerId.ToString()).Value;
			if (myRRankingRecordTotalData != null)
			{
				return myRRankingRecordTotalData;
			}

			return null;
		}
	}

	public string getMyRRankingRecordTotalText
	{
		get
		{
			var rankFormatText = GetLanguageData("common_name_423");
			var myRRankingRecordTotalData = getMyRRankingRecordTotalData;

			return string.Format(rankFormatText, myRRankingRecordTotalData == null ? "-" : myRRankingRecordTotalData.ranking.ToString());
		}
	}

	public Net.RtPvP2RankingData GetPlayerTRankingData(ulong _player_id)
	{
		// Same lookup as the player's own total ranking, but for any player ID.
		Net.RtPvP2RankingData myTRankingTotalData = tRankingTotalList.FirstOrDefault(x => x.Key == _player_id.ToString()).Value;
		if (myTRankingTotalData != null) {
			return myTRankingTotalData;
		}

		return null;
	}

	public Net.RtPvP2RankingData getMyTRankingTotalData
	{
		get
		{
			Net.RtPvP2RankingData myTRankingTotalData = tRankingTotalList.FirstOrDefault(x => x.Key == getPlayerId.ToString()).Value;
			if(myTRankingTotalData != null)
			{
				return myTRankingTotalData;
			}

			return null;
		}
	}

	public Net.RtPvP2RankingData getMyTRankingAroundData
	{
		get
		{
			Net.RtPvP2RankingData myTRankingAroundData = tRankingAroundList.FirstOrDefault(x => x.Key == getPlayerId.ToString()).Value;
			if(myTRankingAroundData != null)
			{
				return myTRankingAroundData;
			}

			return null;
		}
	}

	public string getMyTRankingTotalText
	{
		get
		{
			var rankFormatText = GetLanguageData("common_name_423");
			var myTRankingTotalData = getMyTRankingTotalData;

			return string.Format(rankFormatText, myTRankingTotalData == null ? "-" : myTRankingTotalData.ranking.ToString());
		}
	}

	public string getMyTRankingAroundText
	{
		get
		{
			var rankFormatText = GetLanguageData("common_name_423");
			var myTRankingAroundData = getMyTRankingAroundData;

			return string.Format(rankFormatText, myTRankingAroundData == null ? "-" : myTRankingAroundData.ranking.ToString());
		}
	}

	public Net.RtPvP2OpenData getLeagueOpenData
	{
		get
		{
			// The first record whose op and ed dates include now, as judged by IsOpenDateTime, is
			// returned; with overlapping periods the dictionary's enumeration order decides which
			// one.
			if(m_rtpvp_open == null)
			{
				return null;
			}
			foreach (KeyValuePair<string, Net.RtPvP2OpenData> rtpvp_open in m_rtpvp_open)
			{
				if(IsOpenDateTime(rtpvp_open.Value.op_date, rtpvp_open.Value.ed_date))
				{
					return rtpvp_open.Value;
				}
			}
			return null;
		}
	}

	public string GetLeagueOpenDateText(uint _rtpvp_id)
	{
		// Both dates are formatted with a trailing slash and joined by a wave dash; an unknown ID
		// gives an empty string.
		Net.RtPvP2OpenData rtpvp_open = m_rtpvp_open.FirstOrDefault(x => x.Key == _rtpvp_id.ToString()).Value;
		if (rtpvp_open != null)
		{
			return rtpvp_open.op_date.ToString("yyyy/MM/dd/") + "〜" + rtpvp_open.ed_date.ToString("yyyy/MM/dd/");
		}
		return string.Empty;
	}

	public bool isExistOpenLeague
	{
		get { return getLeagueOpenData != null; }
	}

	public StageData openLeagueStageData
	{
		get
		{
			// The open stage comes from the open season's stageId, so it is null when no league is
			// open or no season data is found.
			if(getLeagueOpenData != null)
			{
				RTPvPChampSeasonData seasonData = GetOpenSeasonData();
				if(seasonData != null)
				{
					return GetStageData((int)seasonData.stageId);
				}
			}
			return null;
		}
	}

	public uint openLeagueTitleId
	{
		get
		{
			// The player's title in the open cycle, or 0 when there is no record for it.
			Net.RtPvP2Data playerLeagueData = GetPlayerLeagueData(getOpenLeagueCycleId);
			if(playerLeagueData != null)
			{
				return playerLeagueData.title_id;
			}
			return 0;
		}
	}

	public uint openLeagueStageId
	{
		get
		{
			if(openLeagueStageData != null)
			{
				return (uint)openLeagueStageData.id;
			}
			return 0;
		}
	}

	public uint getOpenLeagueSeasonId
	{
		get
		{
			if(getLeagueOpenData != null)
			{
				// Until the league tutorial battle is complete the season ID is 0, so the selected
				// season is unset as well.
				if(isCompleteLeagueTutorialBattle == false)
				{
					return 0;
				}
				Net.RtPvP2OpenData rtpvp = getLeagueOpenData;
				RTPvPChampCycleData cycleData = GetLeagueCycleData(rtpvp.rtpvp2_id);
				if(cycleData == null)
				{
					return 0;
				}
				uint seasonId = 0;
				RTPvPChampSeasonData.SeasonType openLeagueSeasonType = GetOpenLeagueSeasonType(rtpvp);
				// The season type picks one of the cycle's three season IDs; any other type leaves
				// 0, which GetSeasonData is then asked about.
				switch(openLeagueSeasonType)
				{
				case RTPvPChampSeasonData.SeasonType.Exhibition:
					seasonId = cycleData.seasonId_e;
					break;
				case RTPvPChampSeasonData.SeasonType.Prelim:
					seasonId = cycleData.seasonId_p;
					break;
				case RTPvPChampSeasonData.SeasonType.Final:
					seasonId = cycleData.seasonId_f;
					break;
				}
				RTPvPChampSeasonData seasonData = GetSeasonData(seasonId);
				if(seasonData != null)
				{
					return seasonData.seasonId;
				}
			}
			return 0;
		}
	}

	public DateTime openLeagueEdDate
	{
		get
		{
			// With no open league this falls back to now, so the remaining time works out to zero.
			Net.RtPvP2OpenData rtpvp = getLeagueOpenData;
			if(rtpvp != null)
			{
				return rtpvp.ed_date;
			}
			return TimeUtility.GetNow();
		}
	}

	public string openLeagueRankingRemainTime
	{
		get
		{
			DateTime date = openLeagueEdDate;	//終了予定日.
			// The largest nonzero unit is shown: 1 day 5 hours shows the day text with 1, 0 days 3
			// hours 20 minutes shows 3 hours, and under a minute shows seconds clamped at 0 so a
			// past end date shows 0.
			TimeSpan span = date - TimeUtility.GetNow();
			
			int days = span.Days;
			string remnantText = string.Empty;
			int hour = span.Hours;
			int minute = span.Minutes;
			int second = span.Seconds;
			// The four unit formats are looked up once and cached in fields; the day text being
			// empty triggers the lookup.
			if(string.IsNullOrEmpty(restDayText))
			{
				restDayText = GetLanguageData("system_463");
				restHourText = GetLanguageData("system_464");
				restMiniteText = GetLanguageData("system_465");
				restScondText = GetLanguageData("common_name_532");
			}

			if(days > 0) {
				// 「リーグ終了まであとxx日」
				remnantText = string.Format(restDayText, days);
			} else if(hour > 0) {
				remnantText = string.Format(restHourText, hour);
			} else if(minute > 0) {
				remnantText = string.Format(restMiniteText, minute);
			} else {
				remnantText = string.Format(restScondText, Mathf.Max(0, second));
			}
			
			return string.Format(GetLanguageData("common_name_690"), remnantText);
		}
	}

	public int leagueStamina
	{
		get
		{
			// Stamina counts both the regular and the overflow energy.
			return (int)(userInfo.playerData.u_status.league_energy + userInfo.playerData.u_status.league_energy_over);
		}
	}

	public string leagueStaminaRecoveryTimeText
	{
		get
		{
			// At 5 or more stamina no recovery time is shown; otherwise the seconds from
			// UpdateLeagueStamina are shown as minutes and seconds, for example 125 gives "02:05",
			// and 3700 gives "01:40" because the minutes wrap at 60.
			if(leagueStamina >= 5)
			{
				return string.Empty;
			}
			int time = userInfo.UpdateLeagueStamina();
			string timeFormat = System.String.Format("{0:00}:{1:00}", (time / 60) % 60, time % 60);
			return string.Format(GetLanguageData("system_627"), timeFormat);
		}
	}

	public bool IsPreOpenLeagueSeasonId()
	{
		uint opponentSeasonId = opponentPlayerData.seasonId;
		uint openLeagueSeasonId = getOpenLeagueSeasonId;
		
		// False only when the opponent is in a different season that is in the pre-open list while
		// the open season is not; every other case gives true.
		if(opponentSeasonId != openLeagueSeasonId &&
		   playerParamInfo.league.preOpenSeasonIds.Containts(opponentSeasonId) &&
		   !playerParamInfo.league.preOpenSeasonIds.Containts(openLeagueSeasonId))
		{
			return false;
		}
		return true;
	}

	public string GetLeagueResultInfo(bool _isUseCacheData=false)
	{
		// Cached battle data must be reflected into the totals and the report before the values
		// are read.
		if(_isUseCacheData)
		{
			ReflectTotalDamage();
			Net.BattleInterruptedData.ReflectReport(ref leagueBattleReport );
		}

		List<string> list = new List<string>();
		// A missing report is replaced by a default one so the string can still be built.
		LeagueBattleReport LEAGUE_BATTLE_REPORT =leagueBattleReport == null ? new LeagueBattleReport():leagueBattleReport;
		list.Add("2");
		// The two damage values are swapped when this side is not the host, so the first is always
		// damageTo for a host and damageFrom otherwise.
		list.Add((LEAGUE_BATTLE_REPORT.isHost ? damageTo : damageFrom).ToString());
		list.Add((LEAGUE_BATTLE_REPORT.isHost ? damageFrom : damageTo).ToString());
		list.Add(LEAGUE_BATTLE_REPORT.deadUnit_Player.ToString());
		list.Add(LEAGUE_BATTLE_REPORT.deadUnit_Opponent.ToString());
		// MostPlayer appends further entries, and the list is then joined with commas, for example
		// "2,1200,800,1,3," followed by those entries.
		LEAGUE_BATTLE_REPORT.MostPlayer(list);
		// ダメージの算出に使用したコレクションのリセット.
		Net.BattleInterruptedData.ResetReport();
		// The report collections have already been reset, so a second call without cached data
		// starts from empty totals.
		string info = string.Join(",", list.ToArray()); 
		return info;
	}

	public void SelectOpenLeague()
	{
		// Each value is recomputed from the open-period records, so these three can only be
		// consistent if the time does not cross a period boundary between them.
		selectedLeagueStageId = openLeagueStageId;
		selectedSeasonId = getOpenLeagueSeasonId;
		selectedCycleId = getOpenLeagueCycleId;
	}

	public Net.RtPvP2Data selectedLeaguePlayerLeagueData
	{
		// Uses the open cycle, not selectedCycleId, so it follows the open league even if the
		// selected IDs are stale.
		get { return GetPlayerLeagueData(getOpenLeagueCycleId); }
	}

	public StageData selectedLeagueStageData
	{
		get
		{
			if(openLeagueStageData != null)
			{
				// The open stage's ID is resolved again among the league stage categories, so a
				// stage that is missing there gives null.
				return GetLeagueStageData((uint)openLeagueStageData.id);
			}
			return null;
		}
	}

	public bool isExistSelectedLeague
	{
		get
		{
			// Re-checks the dates of a record that was already chosen by the same date test.
			Net.RtPvP2OpenData rtpvp = getLeagueOpenData;
			if(rtpvp != null)
			{
				if(IsOpenDateTime(rtpvp.op_date, rtpvp.ed_date))
				{
					return true;
				}
			}
			return false;
		}
	}

	public DateTime selectedLeagueEdDate
	{
		get
		{
			// With no open league the current time is returned instead of an end date.
			Net.RtPvP2OpenData rtpvp = getLeagueOpenData;
			if(rtpvp == null)
			{
				return TimeUtility.GetNow();
			}
			return rtpvp.ed_date;
		}
	}

	public uint selectedLeagueMissionId
	{
		get
		{
			StageData stageData = selectedLeagueStageData;
			if(stageData != null)
			{
				//ミッションIDは1ステージ1件で登録されているため、最初の1つを取得.
				uint? missionId = stageData.missionList.FirstOrDefault();
				if(missionId != null)
				{
					return (uint)missionId;
				}
			}
			return 0;
		}
	}
	
	public MissionInfo selectedLeagueMissionInfo
	{
		get
		{
			uint mID = selectedLeagueMissionId;
			// A mission ID of 0 or an unknown ID gives null.
			if(missionInfoList.ContainsKey(mID))
			{
				return missionInfoList[mID];
			}
			return null;
		}
	}

	//選択中リーグ戦のスタミナ消費値を返す.
	public int selectedLeagueStamina
	{
		get
		{
			MissionInfo mission = selectedLeagueMissionInfo;
			if(mission != null)
			{
				return mission.stamina;
			}
			return 0;
		}
	}
	
	//最終日時を[年／月／日、時分]表記で返す. [ 例：2014/09/13 10:00 ]
	public string selectedFinalLeaguePeriodText
	{
		get
		{
			Net.RtPvP2OpenData rtpvp = getLeagueOpenData;
			if(rtpvp == null)
			{
				return string.Empty;
			}
			// The final-season end date is passed through TimeUtility.CalcTimeDifference before it
			// is formatted and inserted into the localized text; with no open league the result is
			// empty.
			return string.Format(GetLanguageData("{0}"),TimeUtility.CalcTimeDifference(rtpvp.ed_date_f).ToString("yyyy/MM/dd HH:mm"));
		}
	}
	
	//指定シーズンデータを返す.
	public RTPvPChampSeasonData selectedLeagueSeasonData
	{
		get
		{
			// Relies on selectedSeasonId having been set by SelectOpenLeague; with no match the
			// result is null.
			RTPvPChampSeasonData season = leagueSeasonDatas.FirstOrDefault(x => x.seasonId == selectedSeasonId);
			if(season != null)
			{
				return season;
			}
			return null;
		}
	}
	
	//称号ポイントを返す.
	public uint selectedLeagueTitlePoint
	{
		get
		{
			Net.RtPvP2Data playerLeagueData = selectedLeaguePlayerLeagueData;
			if(playerLeagueData != null)
			{
				return playerLeagueData.title_pt;
			}

			return 0;
		}
	}

	//次の称号までの値を返す. 自分:30 / 次の称号:50
	public uint selectedLeagueTitlePointToNextTitle
	{
		get
		{
			// The point gap between the thresholds of the current and the next title, for example
			// 100 and 180 give 80; the int subtraction is clamped at 0 before casting back.
			int myTitle = (int)GetLeagueNecessaryTitlePoint(selectedLeagueTitleId);
			int nextTitle = (int)GetLeagueNecessaryTitlePoint(selectedLeagueNextTitleId);
			return (uint)Math.Max(0, nextTitle - myTitle);
		}
	}
	
	//次の称号までの残り値を返す. 残りxxxpt
	public uint selectedLeagueRemainTitlePointToNextTitle
	{
		get
		{
			int myPoint = (int)selectedLeagueTitlePoint;
			// For example 140 points against a next threshold of 180 leaves 40; points above the
			// threshold give 0 rather than wrapping around as uint.
			int nextTitle = (int)GetLeagueNecessaryTitlePoint(selectedLeagueNextTitleId);
			return (uint)Math.Max(0, nextTitle - myPoint);
		}
	}
	
	//次の称号までの割合を返す. 0.0 ~ 1.0
	public float selectedLeaguePercentageToNextTitle
	{
		get
		{
			int myTitle = (int)GetLeagueNecessaryTitlePoint(selectedLeagueTitleId);
			int nextTitle = (int)GetLeagueNecessaryTitlePoint(selectedLeagueNextTitleId);
			int myPoint = (int)selectedLeagueTitlePoint;
			// Progress is measured from the current title's threshold, so thresholds 100 and 180
			// with 140 points give 40/80 = 0.5; a zero gap, as when the next title resolves to the
			// same threshold, returns 0 instead of dividing by zero.
			uint notchCount = (uint)Math.Max(0, nextTitle - myTitle);
			uint myNotch = (uint)Math.Max(0, myPoint - myTitle);
			if((uint)notchCount == 0)
			{
				return 0;
			}
			return Mathf.Clamp01((float)myNotch / (float)notchCount);
		}
	}

	//称号IDを返す (100～20700)
	public uint selectedLeagueTitleId
	{
		get
		{
			Net.RtPvP2Data playerLeagueData = selectedLeaguePlayerLeagueData;
			if(playerLeagueData != null)
			{
				return playerLeagueData.title_id;
			}
			return 0;
		}
	}

	//次の称号IDを返す (100～20700)
	public uint selectedLeagueNextTitleId
	{
		get
		{
			return GetTitleId(selectedSeasonId, selectedLeagueTitleId, 1, false);	//所属に関係なく、+1の称号で返却.
		}
	}

	//最終称号IDを返す (100～20700)
	public uint selectedLeagueLastTitleId
	{
		get
		{
			// The last element of the season's title list is taken, so the list order decides the
			// result; an empty list gives 0.
			List<uint> ids = GetLeagueTitleIds();
			if(ids.Count > 0)
			{
				return ids[ids.Count - 1];	//シーズンの最終称号を取得.
			}
			return 0;
		}
	}

	//尚選択中のシーズンに存在する称号IDか.
	public bool isExistSelectedLeagueTitleId
	{
		get
		{
			return GetLeagueTitleIds().Contains(selectedLeagueTitleId);
		}
	}

	//リーグIDを返す (1～150)
	public uint selectedLeagueLeagueId
	{
		get
		{
			return GetLeagueId(selectedLeagueTitleId);
		}
	}
	
	//リーグ名を返す (ゴールド3や準チャンピオン等)
	public string selectedLeagueLeagueText
	{
		get
		{
			return GetLeagueLeagueText(selectedLeagueTitleId);
		}
	}

	//称号名を返す (リーグをシーズンでクリアして手に入る称号名。canseled表記で返却する)(銀板、無双の商人...等)
	public string selectedLeagueTitleText
	{
		get
		{
			return GetLeagueTitleText(selectedLeagueTitleId);
		}
	}
	
	//指定シーズンの勝ち回数を返す.
	public uint selectedLeagueWinCount
	{
		get
		{
			Net.RtPvP2Data playerLeagueData = selectedLeaguePlayerLeagueData;
			if(playerLeagueData != null)
			{
				return playerLeagueData.win_count;
			}

			return 0;
		}
	}
	
	//負け回数を返す.
	public uint selectedLeagueLoseCount
	{
		get
		{
			Net.RtPvP2Data playerLeagueData = selectedLeaguePlayerLeagueData;
			if(playerLeagueData != null)
			{
				return playerLeagueData.lose_count;
			}

			return 0;
		}
	}
	
	//引き分け回数を返す.
	public uint selectedLeagueDrawCount
	{
		get
		{
			Net.RtPvP2Data playerLeagueData = selectedLeaguePlayerLeagueData;
			if(playerLeagueData != null)
			{
				return playerLeagueData.draw_count;
			}

			return 0;
		}
	}
	
	//試合数を返す.
	public uint selectedLeagueTotalMatchCount
	{
		get
		{
			// Sums the three uint counts, so with no player record the total is 0.
			return selectedLeagueWinCount + selectedLeagueLoseCount + selectedLeagueDrawCount;
		}
	}

	//連勝数を返す.
	public uint selectedLeagueWinningStreak
	{
		get
		{
			Net.RtPvP2Data playerLeagueData = selectedLeaguePlayerLeagueData;
			if(playerLeagueData != null)
			{
				return playerLeagueData.wins_count;
			}

			return 0;
		}
	}

	//連敗数を返す.
	public uint selectedLeagueLosingStreak
	{
		get
		{
			Net.RtPvP2Data playerLeagueData = selectedLeaguePlayerLeagueData;
			if(playerLeagueData != null)
			{
				return playerLeagueData.loses_count;
			}

			return 0;
		}
	}

	//ランキングポイントを返す.
	public uint selectedLeagueRankPoint
	{
		get
		{
			Net.RtPvP2Data playerLeagueData = selectedLeaguePlayerLeagueData;
			if(playerLeagueData != null)
			{
				return playerLeagueData.ranking_pt;
			}

			return 0;
		}
	}
	
	//ランキングを返す.
	public uint selectedLeagueRank
	{
		get
		{
			Net.RtPvP2Data playerLeagueData = selectedLeaguePlayerLeagueData;
			if(playerLeagueData != null)
			{
				return playerLeagueData.ranking;
			}

			return 0;
		}
	}

	//リーグマッチングポイントをセットする.
	public void SetLeagueMatchingPoint()
	{
		if(userInfo != null)
		{
			// Each win is worth 2 and each loss -1, for example 7 wins and 4 losses give 10; the
			// value may be negative and is stored as the next season's base before saving.
			int winLosePoint = ((int)selectedLeagueWinCount * 2) - (int)selectedLeagueLoseCount;
			
			userInfo.nextMatchingPt = winLosePoint;
			userInfo.Save(0);
		}
	}

	//リーグマッチングポイントを上書きする.
	public void ChangeSeasonLeagueMatchingPoint()
	{
		if(userInfo != null)
		{
			// Reads nextMatchingPt as last stored by SetLeagueMatchingPoint, subtracts the
			// next-season deduction and clamps to 0..max, for example 10 minus 4 gives 6.
			userInfo.matchingPt = Mathf.Clamp(userInfo.nextMatchingPt - (int)playerParamInfo.league.matchingPtNextSeason, 0, (int)playerParamInfo.league.maxMatchingPoint);
			
			userInfo.Save(0);
		}
	}
	
	//マッチングポイントの値を返す. ※確定前の地点も返す.
	public uint selectedLeagueMatchingPoint
	{
		get{
			// The current season's win/loss points are added to the stored base and clamped, for
			// example 10 plus 6 gives 16 under a maximum of 20; without userInfo only the season
			// points are clamped.
			int winLosePoint = ((int)selectedLeagueWinCount * 2) - (int)selectedLeagueLoseCount;
			if(userInfo != null)
			{
				winLosePoint += userInfo.matchingPt;
				return (uint)Mathf.Clamp(winLosePoint, 0, (int)playerParamInfo.league.maxMatchingPoint);
			}

			return (uint)Mathf.Clamp(winLosePoint, 0, (int)playerParamInfo.league.maxMatchingPoint);
		}
	}
	
	public void SetLeagueCycleData(Object asset)
	{
		// Each Set method replaces a whole table; the ranking and item setters also replace the
		// dictionaries that LoadLeagueSeasonResources caches per cycle and per season.
		leagueCycleDatas = rm.LoadLeagueCycleData(asset);
	}

	public void SetLeagueRankingFrameData(Object asset)
	{
		leagueRankingFrameDatas = rm.LoadLeagueRankingFrameData(asset);
	}

	public void SetLeagueLeagueData(Object asset)
	{
		leagueLeagueDatas = rm.LoadLeagueLeagueData(asset);
	}
	
	public void SetLeagueParamData(Object asset)
	{
		leagueParamData = rm.LoadLeagueParamData(asset);
	}

	public void SetLeagueRankingListData(Object asset)
	{
		leagueRankingDatas = rm.LoadLeagueRankingListData(asset);
	}

	public void SetLeagueItemListData(Object asset)
	{
		leagueItemDatas = rm.LoadLeagueItemListData(asset);
	}

	public void SetLeagueresultBonusData(Object asset)
	{
		leagueResultBonusDatas = rm.LoadLeagueResultBonusData(asset);
	}

	public void SetLeagueSeasonData(Object asset)
	{
		leagueSeasonDatas = rm.LoadLeagueSeasonData(asset);
	}

	public void SetLeagueTitleData(Object asset)
	{
		leagueTitleDatas = rm.LoadLeagueTitleData(asset);
	}
	
	public void SetLeagueCPUData(Object asset)
	{
		leagueCPUDataList = rm.LoadLeagueCPUData(asset);
	}
	
	public void SetLeagueSpecialRuleData(Object asset)
	{
		specialRuleDatas = rm.LoadSpecialRuleParamData(asset);
	}
	
	public void SetLeagueMatchingData(Object asset)
	{
		matchingAssetData = rm.LoadMatchingParamData(asset);
	}
}
