/*
 * Works out whether timed stages are open now or when they next open, chooses which schedule
 * applies to a stage, and keeps the player's mission clear, sub-mission and drop-complete records
 * in step. Schedules are Net.StageOpenData entries in nm.startUpData.m_mission_stage_open. The
 * code indexes each entry's hours string by hour of day and its weeks string by weekday, treating
 * '1' as an open slot and '0' as a closed one. GetAgainDate chains GetAgainDays and GetAgainHours
 * to find the next opening, and the stage lookups use it both to rank several schedules for one
 * stage and to decide banner visibility. Clear state is held twice: in playerMissions, keyed by
 * mission id, and in the string-keyed dictionaries under userInfo.playerData, which the update
 * methods write together. UpdateMissionDropComplete fills the current* drop collections, which the
 * getters and Exist checks then read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Net;

public partial class ExternalData : SingleObject<ExternalData>
{
    /// <summary>
    /// Returns the end of the current open run. Starting at currentTime's hour, it counts
    /// consecutive '1' slots in the hours string, adds that many hours and truncates to the hour.
    /// With '1' at indices 4 to 6 and '0' at 7, a time of 04:30 gives 3 and returns 07:00. If the
    /// current slot is not '1', or the hour lies beyond the string, the count is 0 and the start of
    /// the current hour is returned. The scan does not wrap past the end of the string.
    /// </summary>
    public DateTime GetRemainGuerrilla(Net.StageOpenData _openData, DateTime currentTime)
    {
        char[] array = _openData.hours.ToCharArray();
        int num = array.Length;
        int i = currentTime.Hour;
        int num2 = 0;
        while (i < num)
        {
            // Stopping at the first slot that is not '1' means only the unbroken run from now
            // counts; open slots after a gap are ignored.
            if (array[i++] != '1')
            {
                break;
            }
            num2++;
        }
        DateTime dateTime = currentTime.AddHours((double)num2);
        return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, 0, 0);
    }

    /// <summary>
    /// Returns midnight at the end of the current run of open weekdays. The starting weekday comes
    /// from TimeUtility.GetNow(), but the day count is added to currentTime, so the result matches
    /// currentTime's week only when both fall on the same weekday.
    /// </summary>
    public DateTime GetRemainDaily(Net.StageOpenData _openData, DateTime currentTime)
    {
        List<char> list = new List<char>();
        DateTime now = TimeUtility.GetNow();
        int num = (int)now.DayOfWeek;
        // The weeks string is appended twice so that a run starting late in the week can continue
        // into the next week. With weeks "1100011" on a Friday (5), indices 5, 6, 7 and 8 are '1'
        // and 9 is '0', so 4 days are added and Tuesday 00:00 is returned.
        list.AddRange(_openData.weeks.ToCharArray());
        list.AddRange(_openData.weeks.ToCharArray());
        int count = list.Count;
        int i = num;
        int num2 = 0;
        while (i < count)
        {
            if (list[i++] != '1')
            {
                break;
            }
            num2++;
        }
        DateTime dateTime = currentTime.AddDays((double)num2);
        return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, 0, 0, 0);
    }

    /// <summary>
    /// Finds the next opening at or after compareTime. It returns TimeUtility.GetStandingDate()
    /// when the window's ed_date has already passed or when the next opening would fall after it.
    /// The day is chosen first by GetAgainDays, then the hour within that day by GetAgainHours.
    /// </summary>
    public DateTime GetAgainDate(Net.StageOpenData _openData, DateTime compareTime)
    {
        TimeSpan timeSpan = _openData.ed_date - compareTime;
        if (timeSpan.TotalSeconds < 0.0)
        {
            return TimeUtility.GetStandingDate();
        }
        DateTime dateTime = this.GetAgainDays(_openData, compareTime);
        DateTime dateTime2 = this.GetAgainHours(_openData, dateTime, compareTime);
        // If the hourly scan ran into a different day of the month, the search restarts from 00:00
        // of that day, so the weekday and hour rules are applied again to the new date.
        if (dateTime2.Day != dateTime.Day)
        {
            return this.GetAgainDate(_openData, new DateTime(dateTime2.Year, dateTime2.Month, dateTime2.Day, 0, 0, 0));
        }
        // The opening found can lie past the window's end even when compareTime did not, so it is
        // checked against ed_date a second time.
        if ((_openData.ed_date - dateTime2).TotalSeconds < 0.0)
        {
            return TimeUtility.GetStandingDate();
        }
        return dateTime2;
    }

    /// <summary>
    /// Returns the start of the next open hour. From currentTime's hour it counts consecutive '0'
    /// slots, wrapping with modulo into the next day, then adds that many hours and truncates to
    /// the hour. With '0' at hours 22, 23 and 0 and '1' at 1, a time of 22:15 gives 3 and returns
    /// 01:00 the next day. An open current slot gives 0, which is the current hour. An all-'0'
    /// string stops after one full lap, adding its length, and an empty string skips the loop.
    /// </summary>
    public DateTime GetAgainGuerrilla(Net.StageOpenData _openData, DateTime currentTime)
    {
        char[] array = _openData.hours.ToCharArray();
        int num = array.Length;
        int i = currentTime.Hour;
        int num2 = 0;
        while (num2 < num)
        {
            // Only '0' counts as closed; any other character ends the scan and is taken as the
            // opening slot.
            if (array[i++ % num] != '0')
            {
                break;
            }
            num2++;
        }
        DateTime dateTime = currentTime.AddHours((double)num2);
        return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, 0, 0);
    }

    /// <summary>
    /// Counts closed ('0') weekdays from currentTime's weekday, wrapping over the doubled weeks
    /// list, and returns midnight of the first open day. With weeks "1000001" on a Monday, indices
    /// 1 to 5 are '0' and 6 is '1', so 5 days are added and Saturday 00:00 is returned. An open
    /// current day returns today's midnight. With no '1' anywhere, the loop stops after count
    /// steps, which is two weeks.
    /// </summary>
    public DateTime GetAgainDaily(Net.StageOpenData _openData, DateTime currentTime)
    {
        List<char> list = new List<char>();
        int num = (int)currentTime.DayOfWeek;
        list.AddRange(_openData.weeks.ToCharArray());
        list.AddRange(_openData.weeks.ToCharArray());
        int count = list.Count;
        int i = num;
        int num2 = 0;
        while (num2 < count)
        {
            if (list[i++ % count] != '0')
            {
                break;
            }
            num2++;
        }
        DateTime dateTime = currentTime.AddDays((double)num2);
        return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, 0, 0, 0);
    }

    /// <summary>
    /// Picks the day on which the next opening can happen: op_date if it is still in the future,
    /// otherwise compareDate itself. Only daily missions then move that to midnight of the next
    /// open weekday. Other schedules return it with its time of day unchanged.
    /// </summary>
    private DateTime GetAgainDays(Net.StageOpenData _openData, DateTime compareDate)
    {
        TimeSpan timeSpan = _openData.op_date - compareDate;
        DateTime dateTime = (timeSpan.TotalSeconds <= 0.0) ? compareDate : _openData.op_date;
        if (this.IsDailyMission(_openData))
        {
            return this.GetAgainDaily(_openData, dateTime);
        }
        return dateTime;
    }

    /// <summary>
    /// Sets the hour on the day chosen by GetAgainDays. On op_date's own day the hour is reset to
    /// op_date's hour, so the opening is not placed before the start hour that day. Non-guerrilla
    /// schedules stop there. Guerrilla schedules move on to the next open hour slot.
    /// </summary>
    private DateTime GetAgainHours(Net.StageOpenData _openData, DateTime openDays, DateTime currentDate)
    {
        if (this.IsSameDay(_openData.op_date, openDays))
        {
            openDays = new DateTime(openDays.Year, openDays.Month, openDays.Day, _openData.op_date.Hour, 0, 0);
        }
        if (!this.IsGuerrilla(_openData))
        {
            return openDays;
        }
        if (this.IsSameDay(currentDate, openDays))
        {
            // On the current day the scan starts from the current hour when that is later, so an
            // hour already past today is not returned.
            if (currentDate.Hour > openDays.Hour)
            {
                openDays = new DateTime(openDays.Year, openDays.Month, openDays.Day, currentDate.Hour, 0, 0);
            }
            openDays = this.GetAgainGuerrilla(_openData, openDays);
        }
        else
        {
            // On any other day the scan starts from whatever hour openDays already carries, such
            // as 00:00 when it came from GetAgainDaily.
            openDays = this.GetAgainGuerrilla(_openData, openDays);
        }
        return openDays;
    }

    /// <summary>
    /// Two times count as the same day only when their day-of-month numbers match and they are less
    /// than 24 hours apart. The second test stops, for example, 5 March 10:00 and 5 April 10:00
    /// from matching on the day number alone.
    /// </summary>
    private bool IsSameDay(DateTime date1, DateTime date2)
    {
        if ((date1.Day != date2.Day ? false : true) == false)
        {
            return false;
        }
        // Takes the absolute difference, so the order of the two arguments does not matter.
        double num = (date2 - date1).TotalHours;
        if (num < 0.0)
        {
            num *= -1.0;
        }
        return num < 24.0;
    }

    /// <summary>
    /// A schedule counts as open now only when all four checks pass: mission group, weekday, hour,
    /// and the op_date to ed_date window. The first check that fails ends the test.
    /// </summary>
    private bool IsOpenStageConditions(Net.StageOpenData openData)
    {
        if (!this.IsOpenMissionGroup(openData))
        {
            return false;
        }
        if (!this.IsOpenWeek(openData))
        {
            return false;
        }
        if (!this.IsOpenHours(openData))
        {
            return false;
        }
        if (!this.IsOpenDateTime(openData.op_date, openData.ed_date))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// In tutorial play only stage 1000 is open, and outside tutorial play stage 1000 is never
    /// open. Otherwise a stage is open when any of its schedule entries passes all conditions,
    /// since several entries can share a mission_stage_id. The result is false when start-up data
    /// is not loaded.
    /// </summary>
    public bool IsOpenStage(uint _stageId)
    {
        if (this.isNowTutorialPlay)
        {
            return _stageId == 1000u;
        }
        if (this.nm.startUpData != null && this.nm.startUpData.m_mission_stage_open != null && _stageId != 1000u)
        {
            foreach (Net.StageOpenData current in this.nm.startUpData.m_mission_stage_open.Values)
            {
                if (current.mission_stage_id == _stageId)
                {
                    if (this.IsOpenStageConditions(current))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Decides whether a stage stays listed although it may not be open now. The schedule must
    /// reopen no later than ed_date and must not have ended yet. A next opening later than ed_date,
    /// or an ed_date already past, returns false before the subcategory is looked at.
    /// </summary>
    public bool IsDisableBanner(Net.StageOpenData openData, StageInfo.SubCategory _subCategory)
    {
        DateTime now = TimeUtility.GetNow();
        DateTime againDate = this.GetAgainDate(openData, now);
        TimeSpan timeSpan = openData.ed_date - againDate;
        if (timeSpan.TotalSeconds < 0.0)
        {
            return false;
        }
        if ((openData.ed_date - now).TotalSeconds < 0.0)
        {
            return false;
        }
        return this.IsDisableBannerSubcategory(_subCategory);
    }

    /// <summary>
    /// Subcategory rule shared by IsDisableBanner and GetOpenDateStages: only GetCoin and Extras
    /// return true.
    /// </summary>
    public bool IsDisableBannerSubcategory(StageInfo.SubCategory _subCategory)
    {
        StageInfo.SubCategory subCategory = _subCategory;
        if (subCategory == StageInfo.SubCategory.GetCoin || subCategory == StageInfo.SubCategory.Extras)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Checks only the date window and ignores the mission group, weekday and hour rules, so a
    /// stage that is closed for the current hour still passes.
    /// </summary>
    private bool IsOpenDateStageConditions(Net.StageOpenData openData)
    {
        return this.IsOpenDateTime(openData.op_date, openData.ed_date);
    }

    /// <summary>
    /// Unlike IsOpenStage, this tests a single chosen schedule from GetOpenDataStageNearest. It
    /// also accepts a stage that is closed now but passes IsDisableBanner. Outside tutorial play
    /// with data loaded, _stageId must name a stage in _category, because stageData.subCategory is
    /// read directly.
    /// </summary>
    public bool IsOpenDateStage(GameConfig.StageCategory _category, uint _stageId)
    {
        StageData stageData = this.GetStageData(_category, (int)_stageId);
        if (this.isNowTutorialPlay)
        {
            return _stageId == 1000u;
        }
        if (this.nm.startUpData != null && this.nm.startUpData.m_mission_stage_open != null && _stageId != 1000u)
        {
            Net.StageOpenData openDataStageNearest = this.GetOpenDataStageNearest(_stageId);
            if (openDataStageNearest == null)
            {
                return false;
            }
            return this.IsOpenStageConditions(openDataStageNearest) || this.IsDisableBanner(openDataStageNearest, (StageInfo.SubCategory)stageData.subCategory);
        }
        return false;
    }

    /// <summary>
    /// Chooses one schedule for a stage that may have several. No entries gives null, and a single
    /// entry is returned whatever its state. Otherwise the first entry that is open now wins.
    /// Failing that, the entry with the earliest GetAgainDate is returned, using the standing date
    /// as the starting bound, so an entry is chosen only if it reopens strictly before that date;
    /// ties keep the earlier entry in the list. Callers must first check that startUpData and
    /// m_mission_stage_open are loaded, because this method reads them directly.
    /// </summary>
    public Net.StageOpenData GetOpenDataStageNearest(uint _stageId)
    {
        List<Net.StageOpenData> list = (from _stage in this.nm.startUpData.m_mission_stage_open.Values
        where _stage.mission_stage_id == _stageId
        select _stage).ToList<Net.StageOpenData>();
        int count = list.Count;
        if (count == 0)
        {
            return null;
        }
        if (count == 1)
        {
            return list[0];
        }
        Net.StageOpenData openData;
        foreach (Net.StageOpenData current in list)
        {
            if (this.IsOpenStageConditions(current))
            {
                openData = current;
                return openData;
            }
        }
        Net.StageOpenData result = null;
        DateTime now = TimeUtility.GetNow();
        DateTime standingDate = TimeUtility.GetStandingDate();
        for (int i = 0; i < count; i++)
        {
            DateTime againDate = this.GetAgainDate(list[i], now);
            // Example: with entries reopening at 12:00 and 09:00 tomorrow, the first replaces the
            // standing date, then the second is earlier and replaces it, so the 09:00 entry is
            // returned.
            double totalSeconds = (standingDate - againDate).TotalSeconds;
            if (totalSeconds > 0.0)
            {
                result = list[i];
                standingDate = againDate;
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the schedule to show for a stage. In tutorial play this is the stage-1000 entry.
    /// When the stage is open or passes the banner rule it is the chosen entry, which is not null
    /// because IsOpenDateStage returns false when no entry exists. Otherwise it is an empty
    /// StageOpenData rather than null.
    /// </summary>
    public Net.StageOpenData GetOpenDateStage(StageData stageData)
    {
        if (this.isNowTutorialPlay)
        {
            return this.GetOpenStage(1000u);
        }
        if (this.IsOpenDateStage((GameConfig.StageCategory)stageData.category, (uint)stageData.id))
        {
            return this.GetOpenDataStageNearest((uint)stageData.id);
        }
        return new Net.StageOpenData();
    }

    /// <summary>
    /// Collects the schedule entries of the category's stages that should be listed, and returns an
    /// empty list in tutorial play. An entry inside its date window is added even when it is closed
    /// for the current hour or weekday. Outside the window, GetCoin and Extras stages are still
    /// added. One stage can add several entries, one for each matching schedule.
    /// </summary>
    public List<Net.StageOpenData> GetOpenDateStages(GameConfig.StageCategory _category)
    {
        List<Net.StageOpenData> list = new List<Net.StageOpenData>();
        if (this.isNowTutorialPlay)
        {
            return list;
        }
        List<StageData> stageDatas = this.GetStageDatas(_category);
        foreach (StageData current in stageDatas)
        {
            uint @id = (uint)current.id;
            if (this.nm.startUpData != null && this.nm.startUpData.m_mission_stage_open != null && @id != 1000u)
            {
                foreach (Net.StageOpenData current2 in this.nm.startUpData.m_mission_stage_open.Values)
                {
                    if (current2.mission_stage_id == @id)
                    {
                        if (!this.IsOpenDateStageConditions(current2))
                        {
                            if (this.IsDisableBannerSubcategory((StageInfo.SubCategory)current.subCategory))
                            {
                                list.Add(current2);
                            }
                            else if (this.IsOpenStageConditions(current2))
                            {
                                list.Add(current2);
                            }
                        }
                        else
                        {
                            list.Add(current2);
                        }
                    }
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Entries are keyed by the decimal string of their open id, so the ushort is converted the
    /// same way for the lookup. An unknown id or missing data gives null.
    /// </summary>
    public Net.StageOpenData GetOpenStageIdData(ushort _mission_stage_open_id)
    {
        if (this.nm.startUpData != null && this.nm.startUpData.m_mission_stage_open != null && this.nm.startUpData.m_mission_stage_open.ContainsKey(_mission_stage_open_id.ToString()))
        {
            return this.nm.startUpData.m_mission_stage_open[_mission_stage_open_id.ToString()];
        }
        return null;
    }

    /// <summary>
    /// Returns the first matching entry that is open now. Otherwise it returns an empty
    /// StageOpenData, not null. Stage 1000 is not excluded here, which lets GetOpenDateStage use
    /// this method in tutorial play.
    /// </summary>
    public Net.StageOpenData GetOpenStage(uint _stageId)
    {
        if (this.nm.startUpData != null && this.nm.startUpData.m_mission_stage_open != null)
        {
            foreach (Net.StageOpenData current in this.nm.startUpData.m_mission_stage_open.Values)
            {
                if (current.mission_stage_id == _stageId)
                {
                    if (this.IsOpenStageConditions(current))
                    {
                        return current;
                    }
                }
            }
        }
        return new Net.StageOpenData();
    }

    /// <summary>
    /// A stage is new only when it has a progress entry for its category and every one of its
    /// missions is still new for the user. A stage with an empty mission set counts as new, and the
    /// first mission that is not new ends the check.
    /// </summary>
    public bool IsNewStage(GameConfig.StageCategory _category, uint _stageId)
    {
        Dictionary<int, bool> dictionary = null;
        switch (_category)
        {
            case GameConfig.StageCategory.Story:
                if (!this.progressStoryMissions.ContainsKey((int)_stageId))
                {
                    return false;
                }
                dictionary = this.progressStoryMissions[(int)_stageId];
                break;
            case GameConfig.StageCategory.StoryHard:
                if (!this.progressHardMissions.ContainsKey((int)_stageId))
                {
                    return false;
                }
                dictionary = this.progressHardMissions[(int)_stageId];
                break;
            case GameConfig.StageCategory.Event:
                if (!this.progressEventMissions.ContainsKey((int)_stageId))
                {
                    return false;
                }
                dictionary = this.progressEventMissions[(int)_stageId];
                break;
            case GameConfig.StageCategory.Trial:
                if (!this.progressTrialMissions.ContainsKey((int)_stageId))
                {
                    return false;
                }
                dictionary = this.progressTrialMissions[(int)_stageId];
                break;
            case GameConfig.StageCategory.SRoad:
                if (!this.progressSRoadMissions.ContainsKey((int)_stageId))
                {
                    return false;
                }
                dictionary = this.progressSRoadMissions[(int)_stageId];
                break;
            case GameConfig.StageCategory.SideStory:
                if (!this.progressSideStoryMissions.ContainsKey((int)_stageId))
                {
                    return false;
                }
                dictionary = this.progressSideStoryMissions[(int)_stageId];
                break;
            case GameConfig.StageCategory.SideStoryHard:
                if (!this.progressSideStoryHardMissions.ContainsKey((int)_stageId))
                {
                    return false;
                }
                dictionary = this.progressSideStoryHardMissions[(int)_stageId];
                break;
        }
        foreach (KeyValuePair<int, bool> current in dictionary)
        {
            if (!this.userInfo.IsNewMission((uint)current.Key))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Searches categories in enum order, using each value as an index into stageInfo.stages and
    /// skipping values past its end. The first category holding the stage id wins. An id found
    /// nowhere also returns Story, so a Story result does not prove that the id exists.
    /// </summary>
    public GameConfig.StageCategory GetStageCategoryId(int _stage_id)
    {
        foreach (GameConfig.StageCategory stageCategory in Enum.GetValues(typeof(GameConfig.StageCategory)))
        {
            if ((int)stageCategory < this.stageInfo.stages.Count)
            {
                foreach (StageData current in this.stageInfo.stages[(int)stageCategory].stageList)
                {
                    if (current.id == _stage_id)
                    {
                        return stageCategory;
                    }
                }
            }
        }
        return GameConfig.StageCategory.Story;
    }

    /// <summary>
    /// Runs the same search by mission id over each stage's missionList, again falling back to
    /// Story for unknown ids.
    /// </summary>
    public GameConfig.StageCategory GetMissionCategoryId(uint _mission_id)
    {
        foreach (GameConfig.StageCategory stageCategory in Enum.GetValues(typeof(GameConfig.StageCategory)))
        {
            if ((int)stageCategory < this.stageInfo.stages.Count)
            {
                foreach (StageData current in this.stageInfo.stages[(int)stageCategory].stageList)
                {
                    if (current.missionList.Contains(_mission_id))
                    {
                        return stageCategory;
                    }
                }
            }
        }
        return GameConfig.StageCategory.Story;
    }

    /// <summary>
    /// A stage counts as open for play when at least one of its missions can still be played.
    /// Missions with no info, missions not marked onlyOnce, and onlyOnce missions not yet cleared
    /// all count. For a stage with two onlyOnce missions that are both cleared, num stays 0 and the
    /// result is false. SRoad and any other category not in the switch leave dictionary null and
    /// return false.
    /// </summary>
    public bool IsOpenMission(GameConfig.StageCategory _category, uint _stageId)
    {
        int num = 0;
        Dictionary<int, bool> dictionary = null;
        switch (_category)
        {
            case GameConfig.StageCategory.Story:
                if (!this.progressStoryMissions.ContainsKey((int)_stageId))
                {
                    return false;
                }
                dictionary = this.progressStoryMissions[(int)_stageId];
                break;
            case GameConfig.StageCategory.StoryHard:
                if (!this.progressHardMissions.ContainsKey((int)_stageId))
                {
                    return false;
                }
                dictionary = this.progressHardMissions[(int)_stageId];
                break;
            case GameConfig.StageCategory.Event:
                if (!this.progressEventMissions.ContainsKey((int)_stageId))
                {
                    return false;
                }
                dictionary = this.progressEventMissions[(int)_stageId];
                break;
            case GameConfig.StageCategory.Trial:
                if (!this.progressTrialMissions.ContainsKey((int)_stageId))
                {
                    return false;
                }
                dictionary = this.progressTrialMissions[(int)_stageId];
                break;
            case GameConfig.StageCategory.SideStory:
                if (!this.progressSideStoryMissions.ContainsKey((int)_stageId))
                {
                    return false;
                }
                dictionary = this.progressSideStoryMissions[(int)_stageId];
                break;
            case GameConfig.StageCategory.SideStoryHard:
                if (!this.progressSideStoryHardMissions.ContainsKey((int)_stageId))
                {
                    return false;
                }
                dictionary = this.progressSideStoryHardMissions[(int)_stageId];
                break;
        }
        if (dictionary != null)
        {
            foreach (KeyValuePair<int, bool> current in dictionary)
            {
                uint key = (uint)current.Key;
                MissionInfo missionInfo = this.GetMissionInfo(key);
                if (missionInfo == null || !missionInfo.onlyOnce || !this.IsMissionClear(key))
                {
                    num++;
                }
            }
        }
        return num > 0;
    }

    public bool IsSubMissionClear(uint _mission_id, int _subMissionId)
    {
        // Sub-mission clears are stored under two string keys, first the mission id and then the
        // sub-mission id. A missing level anywhere in the chain gives false.
        return this.userInfo != null && this.userInfo.playerData != null && this.userInfo.playerData.u_mission_sub != null && this.userInfo.playerData.u_mission_sub.ContainsKey(_mission_id.ToString()) && this.userInfo.playerData.u_mission_sub[_mission_id.ToString()].ContainsKey(_subMissionId.ToString());
    }

    public List<uint> getSubMissionAchievements
    {
        get
        {
            // Returns an empty list, not null, when no achievement info is loaded.
            if (this.subMissionAchievementInfo != null)
            {
                return this.subMissionAchievementInfo.getSubMissionAchievements;
            }
            return new List<uint>();
        }
    }

    public bool isInterrupted
    {
        get
        {
            return this.userInfo != null && this.userInfo.selectMissionData != null && this.userInfo.selectMissionData.isInterrupted;
        }
    }

    /// <summary>
    /// Replaces the cached clear flag while carrying over the sub-missions already recorded for the
    /// mission; a mission seen for the first time starts with none. The flag is then mirrored into
    /// playerData.u_mission under the mission id string, overwriting any earlier record there.
    /// </summary>
    public void UpdatePlayerMissionData(uint _mission_id, byte _clear_flag)
    {
        List<uint> list = new List<uint>();
        if (this.playerMissions.ContainsKey(_mission_id))
        {
            foreach (MissionSubData current in this.playerMissions[_mission_id].mission_sub)
            {
                list.Add(current.mission_sub_id);
            }
            this.playerMissions[_mission_id] = new ExternalData.MissionClearData(_mission_id, _clear_flag, list);
        }
        else
        {
            this.playerMissions.Add(_mission_id, new ExternalData.MissionClearData(_mission_id, _clear_flag, list));
        }
        if (this.userInfo != null && this.userInfo.playerData != null && this.userInfo.playerData.u_mission != null)
        {
            MissionData missionData = new MissionData();
            missionData.mission_id = _mission_id;
            missionData.clear_flag = _clear_flag;
            if (this.userInfo.playerData.u_mission.ContainsKey(_mission_id.ToString()))
            {
                this.userInfo.playerData.u_mission[_mission_id.ToString()] = missionData;
            }
            else
            {
                this.userInfo.playerData.u_mission.Add(_mission_id.ToString(), missionData);
            }
        }
    }

    /// <summary>
    /// Records a play result. Sub-missions cleared in the current selectMissionData are merged into
    /// _sub_missions first, so the caller's list is modified and gains each cleared id once. The
    /// cache entry and both player data mirrors are then replaced rather than merged, and
    /// u_mission_sub for the mission is rebuilt from the merged list alone. selectMissionData must
    /// be set, because it is read before any null check.
    /// </summary>
    public void UpdateMissionProgress(uint _mission_id, byte _clear_flag, List<uint> _sub_missions)
    {
        foreach (SubMissionData current in this.userInfo.selectMissionData.subMisisons)
        {
            if (current.clear)
            {
                if (!_sub_missions.Contains(current.id))
                {
                    _sub_missions.Add(current.id);
                }
            }
        }
        if (this.playerMissions.ContainsKey(_mission_id))
        {
            this.playerMissions[_mission_id] = new ExternalData.MissionClearData(_mission_id, _clear_flag, _sub_missions);
        }
        else
        {
            this.playerMissions.Add(_mission_id, new ExternalData.MissionClearData(_mission_id, _clear_flag, _sub_missions));
        }
        if (this.userInfo != null && this.userInfo.playerData != null && this.userInfo.playerData.u_mission != null)
        {
            MissionData missionData = new MissionData();
            missionData.mission_id = _mission_id;
            missionData.clear_flag = _clear_flag;
            if (this.userInfo.playerData.u_mission.ContainsKey(_mission_id.ToString()))
            {
                this.userInfo.playerData.u_mission[_mission_id.ToString()] = missionData;
            }
            else
            {
                this.userInfo.playerData.u_mission.Add(_mission_id.ToString(), missionData);
            }
            if (this.userInfo.playerData.u_mission_sub != null)
            {
                Dictionary<string, MissionSubData> dictionary = new Dictionary<string, MissionSubData>();
                // Dictionary.Add throws on a repeated key, so _sub_missions must not already hold
                // a duplicate id; the merge above adds none of its own.
                foreach (uint current in _sub_missions)
                {
                    dictionary.Add(current.ToString(), new MissionSubData(_mission_id, current));
                }
                if (this.userInfo.playerData.u_mission_sub.ContainsKey(_mission_id.ToString()))
                {
                    this.userInfo.playerData.u_mission_sub[_mission_id.ToString()] = dictionary;
                }
                else
                {
                    this.userInfo.playerData.u_mission_sub.Add(_mission_id.ToString(), dictionary);
                }
            }
        }
    }

    /// <summary>
    /// Returns the player data dictionary itself rather than a copy, so changes made by the caller
    /// alter stored state. Returns null when player data is not loaded.
    /// </summary>
    public Dictionary<string, MissionData> getPlayerMissionClearData
    {
        get
        {
            if (this.userInfo != null && this.userInfo.playerData != null && this.userInfo.playerData.u_mission != null)
            {
                return this.userInfo.playerData.u_mission;
            }
            return null;
        }
    }

    /// <summary>
    /// Reads only the local cache. A mission counts as cleared only after SetMissionClearData or
    /// one of the update methods has recorded it with a non-zero flag.
    /// </summary>
    public bool IsMissionClear(uint _mission_id)
    {
        ExternalData.MissionClearData missionClearData = null;
        if (this.playerMissions.ContainsKey(_mission_id))
        {
            missionClearData = this.playerMissions[_mission_id];
        }
        return missionClearData != null && missionClearData.clear_flag != 0;
    }

    /// <summary>
    /// Returns each cleared sub-mission id once and skips null entries. An unknown mission gives an
    /// empty list.
    /// </summary>
    public List<uint> GetSubMissionClearData(uint _mission_id)
    {
        List<uint> list = new List<uint>();
        if (!this.playerMissions.ContainsKey(_mission_id))
        {
            return list;
        }
        List<MissionSubData> mission_sub = this.playerMissions[_mission_id].mission_sub;
        if (mission_sub != null)
        {
            foreach (MissionSubData current in mission_sub)
            {
                if (current == null)
                {
                    continue;
                }
                if (!list.Contains(current.mission_sub_id))
                {
                    list.Add(current.mission_sub_id);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Always returns exactly three entries, one for each slot. Slots past the mission's defined
    /// sub-missions are filled with id 0, "NO DATA" and not cleared. A mission with two
    /// sub-missions yields two real entries and one placeholder.
    /// </summary>
    public List<SubMissionData> GetSubMissionProgress(uint _missionId)
    {
        MissionInfo missionInfo = this.GetMissionInfo(_missionId);
        List<uint> subMissionClearData = this.GetSubMissionClearData(_missionId);
        List<SubMissionData> list = new List<SubMissionData>();
        for (int i = 0; i < 3; i++)
        {
            uint num = 0u;
            string name = "NO DATA";
            bool clear = false;
            if (missionInfo.subMission.Count < i + 1)
            {
                list.Add(new SubMissionData(num, name, clear));
            }
            else
            {
                num = (uint)missionInfo.subMission[i].id;
                name = this.GetLanguageData(missionInfo.subMission[i].langSubMissionNameId);
                clear = subMissionClearData.Contains((uint)missionInfo.subMission[i].id);
                list.Add(new SubMissionData(num, name, clear));
            }
        }
        return list;
    }

    /// <summary>
    /// Loads server clear records into the cache without overwriting, so a mission already cached
    /// keeps its entry. The cache check uses the record's mission_id, while sub-missions are looked
    /// up by the dictionary key string. Only sub-missions whose own mission_id matches that key are
    /// kept.
    /// </summary>
    public void SetMissionClearData(Dictionary<string, MissionData> _u_mission_data, Dictionary<string, Dictionary<string, MissionSubData>> _u_mission_sub)
    {
        foreach (KeyValuePair<string, MissionData> current in _u_mission_data)
        {
            if (!this.playerMissions.ContainsKey(current.Value.mission_id))
            {
                List<MissionSubData> list = new List<MissionSubData>();
                if (_u_mission_sub.ContainsKey(current.Key))
                {
                    foreach (KeyValuePair<string, MissionSubData> current2 in _u_mission_sub[current.Key])
                    {
                        if (current.Key == current2.Value.mission_id.ToString())
                        {
                            list.Add(current2.Value);
                        }
                    }
                }
                ExternalData.MissionClearData missionClearData = new ExternalData.MissionClearData(current.Value, list);
                this.playerMissions.Add(missionClearData.mission_id, missionClearData);
            }
        }
    }

    /// <summary>
    /// Rebuilds currentDropLuckRewards from the event rewards. Character ids already flagged new in
    /// dropResultDatas are gathered first. A character reward is marked isFirst only when it is not
    /// in the album and not already in that set, and each such id is then added so it is first only
    /// once. Example: two rewards for the same character, absent from the album and from the drop
    /// results, give isFirst true and then false, with isNew true on both.
    /// </summary>
    public void SetDropLuckEventData(List<EventInfoData> infoDatas, List<ExternalData.DropResultData> dropResultDatas)
    {
        List<uint> list = new List<uint>();
        foreach (ExternalData.DropResultData current in dropResultDatas)
        {
            if (current.isNew && !list.Contains(current.charaData.chara_id))
            {
                list.Add(current.charaData.chara_id);
            }
        }
        this.currentDropLuckRewards.Clear();
        foreach (EventInfoData current2 in infoDatas)
        {
            ExternalData.DropCompleteEventData dropCompleteEventData = new ExternalData.DropCompleteEventData();
            dropCompleteEventData.boxData = new BoxData(current2);
            if ((GameConfig.PresentItemType)current2.type == GameConfig.PresentItemType.Charactor)
            {
                dropCompleteEventData.unit = this.GetUnit(current2.chara_id, GameConfig.BattleMode.Normal);
                dropCompleteEventData.isNew = !this.IsGetAlbumChara(current2.chara_id);
                if (!list.Contains(current2.chara_id) && dropCompleteEventData.isNew)
                {
                    dropCompleteEventData.isFirst = true;
                    list.Add(current2.chara_id);
                }
                else
                {
                    dropCompleteEventData.isFirst = false;
                }
            }
            else
            {
                dropCompleteEventData.unit = null;
                dropCompleteEventData.isNew = false;
                dropCompleteEventData.isFirst = false;
            }
            this.currentDropLuckRewards.Add(dropCompleteEventData);
        }
    }

    /// <summary>
    /// Complete rewards carry no unit and no new or first flags. The list is cleared first, so each
    /// call replaces its contents.
    /// </summary>
    public void SetDropCompleteEventData(List<EventInfoData> infoDatas)
    {
        this.currentDropCompleteRewards.Clear();
        foreach (EventInfoData current in infoDatas)
        {
            ExternalData.DropCompleteEventData dropCompleteEventData = new ExternalData.DropCompleteEventData();
            dropCompleteEventData.boxData = new BoxData(current);
            dropCompleteEventData.unit = null;
            dropCompleteEventData.isNew = false;
            dropCompleteEventData.isFirst = false;
            this.currentDropCompleteRewards.Add(dropCompleteEventData);
        }
    }

    /// <summary>
    /// Wraps the stored record in a new DropCompleteData, or returns null when there is none.
    /// userInfo.playerData must be loaded.
    /// </summary>
    public ExternalData.DropCompleteData GetMissionDropCompleteData(uint missionId)
    {
        MissionDropCompleteData missionDropCompleteData;
        if (this.userInfo.playerData.u_mission_drop_complete != null && this.userInfo.playerData.u_mission_drop_complete.TryGetValue(missionId.ToString(), out missionDropCompleteData))
        {
            return new ExternalData.DropCompleteData(missionDropCompleteData);
        }
        return null;
    }

    /// <summary>
    /// Takes only the first record from the server dictionary; with none, it falls back to a clone
    /// of the stored record for the current missionId. The three current collections are cleared
    /// before anything else is set, so an earlier call's results are gone even on the early return
    /// below. The record then replaces the stored one. currentDroppedCompleteDatas receives the
    /// previous record paired with the change computed by GetOnChanged, or with the whole record
    /// when none was stored.
    /// </summary>
    public void UpdateMissionDropComplete(Dictionary<string, MissionDropCompleteData> _u_mission_drop_complete, Dictionary<string, EventInfoData> _drop_luck_event_info, Dictionary<string, EventInfoData> _drop_complete_event_info)
    {
        MissionDropCompleteData missionDropCompleteData = null;
        if (_u_mission_drop_complete != null && _u_mission_drop_complete.Count > 0)
        {
            foreach (MissionDropCompleteData current in _u_mission_drop_complete.Values)
            {
                missionDropCompleteData = current;
                break;
            }
        }
        else
        {
            if (this.userInfo != null && this.userInfo.playerData != null && this.userInfo.playerData.u_mission_drop_complete != null && this.userInfo.playerData.u_mission_drop_complete.ContainsKey(missionId.ToString()))
            {
                missionDropCompleteData = this.userInfo.playerData.u_mission_drop_complete[missionId.ToString()].Clone();
            }
        }
        this.currentDroppedCompleteDatas.Clear();
        this.currentDropLuckRewards.Clear();
        this.currentDropCompleteRewards.Clear();
        if (missionDropCompleteData != null)
        {
            if (this.userInfo == null || this.userInfo.playerData == null)
            {
                // Returning here also skips building the luck and complete reward lists below,
                // which stay empty after the clears.
                return;
            }
            if (this.userInfo.playerData.u_mission_drop_complete == null)
            {
                this.userInfo.playerData.u_mission_drop_complete = new Dictionary<string, MissionDropCompleteData>();
            }
            MissionDropCompleteData missionDropCompleteData2;
            MissionDropCompleteData onChanged;
            if (this.userInfo.playerData.u_mission_drop_complete.ContainsKey(missionDropCompleteData.mission_id.ToString()))
            {
                missionDropCompleteData2 = this.userInfo.playerData.u_mission_drop_complete[missionDropCompleteData.mission_id.ToString()];
                onChanged = MissionDropCompleteData.GetOnChanged(missionDropCompleteData2, missionDropCompleteData);
                // The stored record is removed so that the Add below does not hit an existing key.
                this.userInfo.playerData.u_mission_drop_complete.Remove(missionDropCompleteData.mission_id.ToString());
            }
            else
            {
                // With no stored record, an empty one for the mission serves as the previous
                // state, and the whole incoming record counts as the change.
                missionDropCompleteData2 = new MissionDropCompleteData(missionDropCompleteData.mission_id);
                onChanged = missionDropCompleteData;
            }
            this.userInfo.playerData.u_mission_drop_complete.Add(missionDropCompleteData.mission_id.ToString(), missionDropCompleteData);
            this.currentDroppedCompleteDatas.Add(onChanged.mission_id, new ExternalData.DroppedCompleteData(missionDropCompleteData2, onChanged));
        }
        if (_drop_luck_event_info != null)
        {
            // Luck rewards use dropResultDataList to decide which characters were already new in
            // this result.
            this.SetDropLuckEventData(new List<EventInfoData>(_drop_luck_event_info.Values), this.dropResultDataList);
        }
        if (_drop_complete_event_info != null)
        {
            this.SetDropCompleteEventData(new List<EventInfoData>(_drop_complete_event_info.Values));
        }
    }

    /// <summary>
    /// Never returns null; an unknown mission yields a fresh DroppedCompleteData built from the id
    /// alone.
    /// </summary>
    public ExternalData.DroppedCompleteData GetDroppedCompleteData(uint missionId)
    {
        ExternalData.DroppedCompleteData result;
        if (this.currentDroppedCompleteDatas.TryGetValue(missionId, out result))
        {
            return result;
        }
        return new ExternalData.DroppedCompleteData(missionId);
    }

    public bool IsDropCompleted(uint missionId)
    {
        // Reads the flag from the dropped side of the record built by the last
        // UpdateMissionDropComplete.
        ExternalData.DroppedCompleteData droppedCompleteData = this.GetDroppedCompleteData(missionId);
        return droppedCompleteData != null && droppedCompleteData.dropped.drop_complete_flag;
    }

    /// <summary>
    /// True only when the list is non-empty and every reward has a recognised type. A single
    /// unrecognised type makes the whole list report false.
    /// </summary>
    public bool ExistCurrentDropLuckRewards()
    {
        if (this.currentDropLuckRewards.Count > 0)
        {
            using (List<ExternalData.DropCompleteEventData>.Enumerator enumerator = this.currentDropLuckRewards.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    ExternalData.DropCompleteEventData current = enumerator.Current;
                    if (!this.IsValidBoxDataType(current.boxData))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Applies the same test to the complete rewards.
    /// </summary>
    public bool ExistCurrentDropCompleteRewards()
    {
        if (this.currentDropCompleteRewards.Count > 0)
        {
            using (List<ExternalData.DropCompleteEventData>.Enumerator enumerator = this.currentDropCompleteRewards.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    ExternalData.DropCompleteEventData current = enumerator.Current;
                    if (!this.IsValidBoxDataType(current.boxData))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        return false;
    }

    private bool IsValidEventInfoType(EventInfoData data)
    {
        return this.IsValidPresentItemType(data.type);
    }

    private bool IsValidBoxDataType(BoxData boxData)
    {
        return this.IsValidPresentItemType(boxData.type);
    }

    /// <summary>
    /// Whitelist of accepted reward types; None and any value not listed are rejected.
    /// </summary>
    private bool IsValidPresentItemType(uint type)
    {
        switch ((GameConfig.PresentItemType)type)
        {
            case GameConfig.PresentItemType.Charactor:
            case GameConfig.PresentItemType.Jewel:
            case GameConfig.PresentItemType.Gem:
            case GameConfig.PresentItemType.Gem_Rare:
            case GameConfig.PresentItemType.Gem_Special:
            case GameConfig.PresentItemType.Coin:
            case GameConfig.PresentItemType.FriendPoint:
            case GameConfig.PresentItemType.GashaTicket:
            case GameConfig.PresentItemType.Gem_Limited:
            case GameConfig.PresentItemType.LotteryTicket:
                return true;
            case GameConfig.PresentItemType.None:
                return false;
            default:
                return false;
        }
    }

    /// <summary>
    /// Returns one multiplier for each requested campaign type, using 1 when that campaign is not
    /// active for the stage. Requesting types A and B with only A active at 1.5 gives {A: 1.5, B:
    /// 1}. Each type must be requested only once, because Dictionary.Add throws on a repeated key.
    /// </summary>
    public Dictionary<GameConfig.MissionCampaignType, float> GetStageCampaignData(uint targetStageId, params GameConfig.MissionCampaignType[] checkCampaigns)
    {
        Dictionary<GameConfig.MissionCampaignType, float> dictionary = new Dictionary<GameConfig.MissionCampaignType, float>();
        Dictionary<GameConfig.MissionCampaignType, float> missionCampaigns = this.GetMissionCampaigns(targetStageId);
        for (int i = 0; i < checkCampaigns.Length; i++)
        {
            float num;
            if (!missionCampaigns.TryGetValue(checkCampaigns[i], out num))
            {
                num = 1f;
            }
            dictionary.Add(checkCampaigns[i], num);
        }
        return dictionary;
    }

    /// <summary>
    /// Because of the break, only the first entry is examined: its num counts when its type matches
    /// rewardType, otherwise the result is 0. Dictionary enumeration order is not specified, so
    /// with several entries the one examined is not fixed.
    /// </summary>
    public static int getRewardValue(Dictionary<string, EventInfoData> eventInfoData, GameConfig.PresentItemType rewardType)
    {
        int num = 0;
        if (eventInfoData != null)
        {
            foreach (EventInfoData current in eventInfoData.Values)
            {
                num += ((current.type != (uint)rewardType) ? 0 : ((int)current.num));
                break;
            }
        }
        return num;
    }

    public List<int> enemySetIds
    {
        get
        {
            // Returns a new list on each call, with each uint id cast to int.
            if (this.userInfo != null && this.userInfo.enemySets != null)
            {
                return new List<uint>(this.userInfo.enemySets).ConvertAll<int>((uint val) => (int)val);
            }
            return new List<int>();
        }
    }

    public void ResetStageData()
    {
    }

    public int stageTypeIndex
    {
        get
        {
            // Stored on userInfo, so any other holder of that object sees the same value.
            return this.userInfo.stageTypeIndex;
        }
        set
        {
            this.userInfo.stageTypeIndex = value;
        }
    }

    public int stageId
    {
        get
        {
            return this.userInfo.stageId;
        }
        set
        {
            this.userInfo.stageId = value;
        }
    }

    public uint missionId
    {
        get
        {
            // Also used by UpdateMissionDropComplete as the fallback key when the server sends no
            // drop record.
            return this.userInfo.missionId;
        }
        set
        {
            this.userInfo.missionId = value;
        }
    }

    public uint getPvPMissionId
    {
        get
        {
            // Returns the first key of playerMissions in enumeration order, or 0 when the cache is
            // empty. Dictionary gives no order guarantee, so the result is fixed only when a
            // single mission is cached.
            if (this.playerMissions.Count > 0)
            {
                foreach (uint current in this.playerMissions.Keys)
                {
                    return current;
                }
            }
            return 0u;
        }
    }

    public uint[] missionIds
    {
        get
        {
            // Exposes userInfo's array itself, so changing its elements changes the stored ids.
            return this.userInfo.missionIds;
        }
        set
        {
            this.userInfo.missionIds = value;
        }
    }
}
