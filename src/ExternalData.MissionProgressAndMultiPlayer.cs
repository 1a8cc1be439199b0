/*
 * Turns stage master data and the player's mission clear records into per-category progress maps,
 * answers stage and mission lookups, and holds the state of the current mission selection, the
 * multiplayer lobby and post-battle results. ApplyAllStageData rebuilds every progress map in
 * turn. Each builder clears its two dictionaries, walks its category's stage list to decide which
 * stages are open and cleared, then records a per-mission clear flag and reports unplayed missions
 * through userInfo.AddNewMission. The play mode stored in userInfo.missionMode steers
 * IsAvailableMilestone, the player lists and the team layout. multi_player_list holds the host and
 * guest entries that are added, removed, serialized and finally laid out by getMultiTeamCharaData.
 */
using UnityEngine;
using System.Collections.Generic;
using Net;

public partial class ExternalData : SingleObject<ExternalData>
{

    /// <summary>
    /// ミッション終了後のドロップユニットデータ
    /// </summary>
    public List<DropUnitData> missionDrops
    {
        // Returns the live list held by userInfo, so callers see and change the stored drops. When
        // userInfo is null, each call hands out a new empty list, and anything added to it is not
        // kept.
        get
        {
            if (userInfo != null)
            {
                return userInfo.dropUnitsData;
            }
            return new List<DropUnitData>();
        }
    }

    /// <summary>
    /// ミッション終了後のドロップジェムデータ
    /// </summary>
    public List<DropGemData> missionGemDrops
    {
        // Same pattern as missionDrops: the stored gem list when userInfo exists, otherwise a
        // throwaway empty list.
        get
        {
            if (userInfo != null)
            {
                return userInfo.dropGemsData;
            }
            return new List<DropGemData>();
        }
    }

    /// <summary>
    /// True only once the load phase has reached End.
    /// </summary>
    public bool isLoadGameDataFinished
    {
        get { return IsLoadGameDataPhase(LoadGameDataPhase.End); }
    }

    /// <summary>
    /// True as soon as the phase has left Start, so both flags are true after loading ends.
    /// </summary>
    public bool isLoadGameDataStarted
    {
        get { return !IsLoadGameDataPhase(LoadGameDataPhase.Start); }
    }

    /// <summary>
    /// 一番最初に全マスターデータ反映
    /// ミッション開始前に呼ぶ
    /// </summary>
    public  void ApplyAllData()
    {
        // Delegates to ApplyAllStageData, which is all the master data applied here.
        ApplyAllStageData();
    }

    /// <summary>
    /// ステージ情報の全マスターデータ反映
    /// ミッション開始前に呼ぶ
    /// </summary>
    public  void ApplyAllStageData()
    {
        // SetSideStoryHardMissionProgress reads progressSideStoryStages, which
        // SetSideStoryMissionProgress fills, so those two calls must keep this order. Event and
        // Trial share one builder that writes to different dictionaries per category.
        SetStoryMissionProgress();
        SetHardMissionProgress();
        SetEventMissionProgress(GameConfig.StageCategory.Event);
        SetEventMissionProgress(GameConfig.StageCategory.Trial);
        SetSRoadMissionProgress();
        SetSideStoryMissionProgress();
        SetSideStoryHardMissionProgress();

        // Stamped with the current time after every map is rebuilt; ResetStageListUpdateTimer sets
        // it back to 0.
        newDungeonListUpdateTime = TimeUtility.GetNowTime();
    }

    /// <summary>
    /// new判断
    /// </summary>
    public bool IsNewMission(Dictionary<uint, MissionClearData> missions, uint missionId)
    {
        // A mission is new when the player has no record for its id at all; any record, cleared or
        // not, makes it not new.
        if (missions.ContainsKey(missionId))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// new判断
    /// </summary>
    public bool IsNewMission(uint missionId)
    {
        if (playerMissions.ContainsKey(missionId))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// クリア済み判定
    /// </summary>
    public bool IsClearMission(Dictionary<uint, MissionClearData> missions, uint missionId)
    {
        // Checking for a record first keeps the indexer from throwing on an unknown id; a mission
        // without a record counts as not cleared.
        if (IsNewMission(missions, missionId))
        {
            return false;
        }
        return IsClearMission(missions[missionId]);
    }

    /// <summary>
    /// クリア済み判定
    /// </summary>
    public bool IsClearMission(MissionClearData mission)
    {
        // Only the MissionState.Clear value counts; any other stored flag value is not clear.
        return mission.clear_flag == (int)MissionState.Clear;
    }

    /// <summary>
    /// ステージデータ取得
    /// </summary>
    public StageData GetStageData(GameConfig.StageCategory _category, int _stageId)
    {
        // The category enum value doubles as the index into stageInfo.stages, so a category past
        // the end of that list yields null instead of an out-of-range exception. The search is
        // linear and returns the first stage with a matching id.
        if (stageInfo.stages.Count < (int)_category + 1) return null;

        foreach (StageData info in stageInfo.stages[(int)_category].stageList)
        {
            if (info.id == _stageId)
            {
                return info;
            }
        }

        return null;
    }

    /// <summary>
    /// ステージデータ取得
    /// </summary>
    public StageData GetStageData(int _stageId)
    {
        // The category is derived from the stage id itself; the same bounds check and linear
        // search as the other overload follow.
        GameConfig.StageCategory category = GetStageCategoryId(_stageId);
        if (stageInfo.stages.Count < (int)category + 1) return null;

        foreach (StageData info in stageInfo.stages[(int)category].stageList)
        {
            if (info.id == _stageId)
            {
                return info;
            }
        }

        return null;
    }

    /// <summary>
    /// ステージデータ取得
    /// </summary>
    public List<StageData> GetStageDatas(GameConfig.StageCategory _category)
    {
        // Always returns a list, empty when the category is out of range. It is a new list holding
        // the same StageData objects, so adding or removing entries leaves the master list alone,
        // but editing a stage does not.
        List<StageData> stageDatas = new List<StageData>();
        if (stageInfo.stages.Count < (int)_category + 1) return stageDatas;

        foreach (StageData info in stageInfo.stages[(int)_category].stageList)
        {
            stageDatas.Add(info);
        }
        return stageDatas;
    }

    /// <summary>
    /// ミッションIDを取得
    /// </summary>
    public uint GetMissionId(int battleType, int type, int stageIndex, int missionIndex)
    {
        return stageInfo.GetMissionId(type, stageIndex, missionIndex);
    }

    /// <summary>
    /// ミッション情報
    /// </summary>
    public MissionInfo GetMissionInfo(uint _missionId)
    {
        // Null when the id has no master entry. getSelectMissionStamina checks for that, while the
        // event and S.ROAD builders dereference the result for cleared missions.
        if (missionInfoList.ContainsKey(_missionId))
        {
            return missionInfoList[_missionId];
        }
        return null;
    }

    /// <summary>
    /// ミッション情報
    /// </summary>
    public MissionInfo GetMissionInfo(int battleType, int type, int stageIndex, int missionIndex)
    {
        return stageInfo.GetMissionInfo(type, stageIndex, missionIndex);
    }

    /// <summary>
    /// プレイモードを取得
    /// クエスト画面を表示するタイミングで活用
    /// </summary>
    public MissionPlayMode GetMissionPlayMode()
    {
        // missionMode is stored as a ushort and cast straight back, so any stored number maps to
        // the enum value with that number.
        if (userInfo != null)
        {
            return (MissionPlayMode)userInfo.missionMode;
        }
        return MissionPlayMode.None;
    }

    /// <summary>
    /// マイルストーン有効判定
    /// </summary>
    public bool IsAvailableMilestone()
    {
        // 互換性
        if (!Net.BattleInterruptedData.CheckVersion())
            return false;

        // セーブデータ存在判定
        if (string.IsNullOrEmpty(userInfo.hash))
        {
            // Reached when no saved hash exists, as after DeleteMissionSaveData clears it.
            // userInfo itself is read without a guard above, so it must be loaded before this
            // runs.
            return false;
        }

        // 1回でもRejoinしていたら無効
        if (userInfo.rejoinCount > 0)
        {
            return false;
        }

        // 遷移前のボタンによって判定
        switch (GetMissionPlayMode())
        {
            // Solo keeps whatever battleMode is already set. The other accepted modes also switch
            // battleMode, so calling this check changes state.
            case MissionPlayMode.Solo:
                return true;
            case MissionPlayMode.PvP:
                battleMode = GameConfig.BattleMode.PvP;
                return true;
            case MissionPlayMode.Tower:
                battleMode = GameConfig.BattleMode.Tower;
                return true;
            // League and FriendBattle both map to the League battle mode.
            case MissionPlayMode.League:
            case MissionPlayMode.FriendBattle:
                battleMode = GameConfig.BattleMode.League;
                return true;
            // Any mode not listed above, including the multiplayer host and guest modes, gives
            // false.
            default:
                return false;
        }
    }

    /// <summary>
    /// ミッションプレイモードを設定
    /// </summary>
    /// <param name="_mode"></param>
    public void SetMissionPlayMode(MissionPlayMode _mode)
    {
        if (userInfo != null)
        {
            // Stored as a ushort. The value 0 is what ResetMissionPlayMode writes and what
            // isMissionSelected treats as nothing selected.
            userInfo.missionMode = (ushort)_mode;
        }
    }

    /// <summary>
    /// ミッションプレイモードをリセット
    /// </summary>
    public void ResetMissionPlayMode()
    {
        if (userInfo != null)
        {
            userInfo.missionMode = 0;
        }
    }

    /// <summary>
    /// ミッションが選択されているか
    /// </summary>
    public bool isMissionSelected
    {
        get
        {
            if (userInfo != null)
            {
                // Any nonzero stored mode counts as a selection.
                return userInfo.missionMode != 0;
            }
            return false;
        }
    }

    /// <summary>
    /// ステージデータのリロードフラグを更新
    /// </summary>
    public void ResetStageListUpdateTimer()
    {
        newDungeonListUpdateTime = 0;
    }

    #region プレイヤーステータス関数

    /// <summary>
    /// ストーリーステージの進行度情報をセット
    /// </summary>
    public  void SetStoryMissionProgress()
    {
        // Both maps are rebuilt from scratch on every call, so entries from an earlier player
        // state never survive.
        progressStoryStages.Clear();
        progressStoryMissions.Clear();

        // The Story list is indexed without a bounds check, so it must exist. The first pass walks
        // stages in list order and enters every enabled stage that has missions as false. It flips
        // a stage to true when its last mission is cleared and stops at the first stage whose last
        // mission is not, so the map holds the cleared stages plus at most one open, uncleared
        // stage.
        foreach (StageData info in stageInfo.stages[(int)GameConfig.StageCategory.Story].stageList)
        {
            if (!info.enabled) continue;

            int missionCount = info.missionList.Count;
            int lastMissionIndex = missionCount - 1;
            // Stages without missions are skipped; lastMissionIndex is used only after this check,
            // so -1 never reaches the indexer.
            if (missionCount < 1) continue;

            if (!progressStoryStages.ContainsKey(info.id))
            {
                progressStoryStages.Add(info.id, false);
            }

            // ステージのラスト
            if (IsClearMission(playerMissions, info.missionList[lastMissionIndex]) == false)
            {
                // Breaking leaves this stage in the map as false and keeps every later stage out
                // of it.
                break;
            }

            progressStoryStages[info.id] = true;
        }

        // The second pass builds a mission id to cleared map for each recorded stage. Example: S1
        // with missions 1, 2 and 3 all cleared, and S2 with 4 cleared and 5 not, give S1
        // {1:true,2:true,3:true} and S2 {4:true,5:false}, and mission 5 is passed to
        // AddNewMission.
        foreach (KeyValuePair<int, bool> kvPair in progressStoryStages)
        {
            StageData stage = GetStageData(GameConfig.StageCategory.Story, kvPair.Key);

            if (stage != null)
            {
                Dictionary<int, bool> missionProgressLevel = new Dictionary<int, bool>();

                foreach (uint m in stage.missionList)
                {
                    if (IsClearMission(playerMissions, m) == false)
                    {
                        if (progressStoryMissions.ContainsKey((int)m) != true)
                        {
                            // The first uncleared mission is recorded as false and the stage's map
                            // is registered at once, because the return below skips the
                            // registration after the loop.
                            missionProgressLevel.Add((int)m, false);

                            if (!progressStoryMissions.ContainsKey(stage.id))
                            {
                                progressStoryMissions.Add(stage.id, missionProgressLevel);
                                // Only this one next mission is reported as new for the main
                                // story.
                                userInfo.AddNewMission(m);
                            }
                            // This is a return, not a break: the whole method ends, so stages
                            // after the first stage holding an uncleared mission get no mission
                            // map.
                            return;
                        }
                    }
                    else
                    {
                        if (progressStoryMissions.ContainsKey((int)m) != true)
                        {
                            missionProgressLevel.Add((int)m, true);
                        }
                        else
                        {
                            missionProgressLevel[(int)m] = true;
                        }
                    }
                }

                // Stages whose missions are all cleared reach here and are registered with an
                // all-true map.
                if (!progressStoryMissions.ContainsKey(stage.id))
                {
                    progressStoryMissions.Add(stage.id, missionProgressLevel);
                }
            }
        }
    }

    /// <summary>
    /// サイドストーリーステージの進行度情報をセット
    /// </summary>
    public void SetSideStoryMissionProgress()
    {
        progressSideStoryStages.Clear();
        progressSideStoryMissions.Clear();

        // Returns with both maps empty when stageInfo has no list at the SideStory index.
        if (stageInfo.stages.Count <= (int)GameConfig.StageCategory.SideStory)
        {
            return;
        }
        // Unlike the main story, this pass does not stop at an uncleared stage. Every enabled
        // stage with missions gets an entry, which is true only when its last mission is cleared.
        foreach (StageData info in stageInfo.stages[(int)GameConfig.StageCategory.SideStory].stageList)
        {
            if (!info.enabled) continue;

            int missionCount = info.missionList.Count;
            int lastMissionIndex = missionCount - 1;
            if (missionCount < 1) continue;

            if (!progressSideStoryStages.ContainsKey(info.id))
            {
                progressSideStoryStages.Add(info.id, false);
            }

            // ステージのラスト
            if (IsClearMission(playerMissions, info.missionList[lastMissionIndex]))
            {
                progressSideStoryStages[info.id] = true;
            }
        }

        foreach (KeyValuePair<int, bool> kvPair in progressSideStoryStages)
        {
            StageData stage = GetStageData(GameConfig.StageCategory.SideStory, kvPair.Key);

            if (stage != null)
            {
                Dictionary<int, bool> missionProgressLevel = new Dictionary<int, bool>();

                foreach (uint m in stage.missionList)
                {
                    if (IsClearMission(playerMissions, m) == false)
                    {
                        if (progressSideStoryMissions.ContainsKey((int)m) != true)
                        {
                            missionProgressLevel.Add((int)m, false);

                            if (!progressSideStoryMissions.ContainsKey(stage.id))
                            {
                                progressSideStoryMissions.Add(stage.id, missionProgressLevel);
                                userInfo.AddNewMission(m);
                            }
                            // The break leaves only this stage's mission loop, so each side story
                            // stage gets its own next mission reported as new, not just the first
                            // stage.
                            break;
                        }
                    }
                    else
                    {
                        if (progressSideStoryMissions.ContainsKey((int)m) != true)
                        {
                            missionProgressLevel.Add((int)m, true);
                        }
                        else
                        {
                            missionProgressLevel[(int)m] = true;
                        }
                    }
                }

                if (!progressSideStoryMissions.ContainsKey(stage.id))
                {
                    progressSideStoryMissions.Add(stage.id, missionProgressLevel);
                }
            }
        }
    }

    /// <summary>
    /// サイドストーリーHARDステージの進行度情報をセット
    /// </summary>
    public void SetSideStoryHardMissionProgress()
    {
        progressSideStoryHardStages.Clear();
        progressSideStoryHardMissions.Clear();

        // Returns with both maps empty when the SideStoryHard list is absent.
        if (stageInfo.stages.Count <= (int)GameConfig.StageCategory.SideStoryHard)
        {
            return;
        }

        List<StageData> list = stageInfo.stages[(int)GameConfig.StageCategory.SideStoryHard].stageList;

        int hardCount = 0;
        List<uint> line = new List<uint>();

        // Nothing is built unless CheckClearSideStoryStage returns true; otherwise both maps stay
        // empty.
        bool clearAll = CheckClearSideStoryStage();

        if (clearAll)
        {
            // Each HARD stage names the side story stage that opens it through openStageId. It
            // opens only when that id is in progressSideStoryStages with true, so
            // SetSideStoryMissionProgress must have run earlier in the same refresh.
            foreach (StageData info in stageInfo.stages[(int)GameConfig.StageCategory.SideStoryHard].stageList)
            {
                bool flag = false;

                foreach (KeyValuePair<int, bool> kvpair in progressSideStoryStages)
                {
                    if (kvpair.Key == info.openStageId && kvpair.Value == true)
                    {
                        flag = true;
                        line.Add(info.openStageId);
                        break;
                    }
                }

                // A HARD stage whose opening stage is not cleared gets no entry.
                if (!flag)
                {
                    hardCount++;
                    continue;
                }

                // hardCount indexes list, which is this same HARD stage list. It advances on the
                // skip path above and at the end of the loop body.
                var dat = list[hardCount];

                if (!progressSideStoryHardStages.ContainsKey(dat.id))
                {
                    int missionCount = dat.missionList.Count;
                    int lastMissionIndex = missionCount - 1;
                    if (missionCount < 1) continue;

                    uint lastMissionId = dat.missionList[lastMissionIndex];

                    // An opened HARD stage with missions is recorded with whether its last mission
                    // is cleared. An uncleared one does not stop later HARD stages from opening.
                    bool isClear = IsClearMission(playerMissions, lastMissionId) ? true : false;
                    progressSideStoryHardStages.Add(dat.id, isClear);
                }

                hardCount++;
            }

            // The second pass mirrors the side story one. Cleared missions are true, and the first
            // uncleared one is false and reported through AddNewMission, which ends that stage's
            // loop.
            foreach (KeyValuePair<int, bool> kvPair in progressSideStoryHardStages)
            {
                StageData stage = GetStageData(GameConfig.StageCategory.SideStoryHard, kvPair.Key);

                if (stage != null)
                {
                    Dictionary<int, bool> missionProgressLevel = new Dictionary<int, bool>();

                    foreach (uint m in stage.missionList)
                    {
                        if (IsClearMission(playerMissions, m) == false)
                        {
                            if (!progressSideStoryHardMissions.ContainsKey((int)m))
                            {
                                missionProgressLevel.Add((int)m, false);

                                if (!progressSideStoryHardMissions.ContainsKey(stage.id))
                                {
                                    progressSideStoryHardMissions.Add(stage.id, missionProgressLevel);
                                    userInfo.AddNewMission(m);
                                }
                                break;
                            }
                        }
                        else
                        {
                            if (!progressSideStoryHardMissions.ContainsKey((int)m))
                            {
                                missionProgressLevel.Add((int)m, true);
                            }
                            else
                            {
                                missionProgressLevel[(int)m] = true;
                            }
                        }
                    }

                    if (!progressSideStoryHardMissions.ContainsKey(stage.id))
                    {
                        progressSideStoryHardMissions.Add(stage.id, missionProgressLevel);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 高難度ステージの進行度情報をセット
    /// </summary>
    public  void SetHardMissionProgress()
    {
        progressHardStages.Clear();
        progressHardMissions.Clear();

        // Main-story HARD stages are paired with Story stages by position, with hardCount walking
        // the HARD list as cleared Story stages are passed. Neither list is bounds-checked against
        // stageInfo.stages.
        List<StageData> list = stageInfo.stages[(int)GameConfig.StageCategory.StoryHard].stageList;

        int hardCount = 0;
        foreach (StageData info in stageInfo.stages[(int)GameConfig.StageCategory.Story].stageList)
        {
            if (!info.enabled) continue;

            int missionCount = info.missionList.Count;
            int lastMissionIndex = missionCount - 1;
            if (missionCount < 1) continue;

            if (IsClearMission(playerMissions, info.missionList[lastMissionIndex]) == false)
            {
                // Stops at the first Story stage that is not cleared, so no HARD stage beyond the
                // story progress opens.
                break;
            }

            // Also stops once the HARD list has no stage at the current position.
            if (list.Count < hardCount + 1)
            {
                break;
            }

            StageData hardStageData = list[hardCount];
            // A disabled HARD stage is skipped without advancing hardCount.
            if (!hardStageData.enabled) continue;

            if (!progressHardStages.ContainsKey(hardStageData.id))
            {
                int storyMissionCount = hardStageData.missionList.Count;
                int storyLastMissionIndex = storyMissionCount - 1;
                if (storyMissionCount < 1) continue;

                uint storyLastMissionId = hardStageData.missionList[storyLastMissionIndex];

                // The first HARD stage whose last mission is not cleared is entered as false and
                // ends the pass, so the map holds the cleared HARD stages plus at most one open
                // one. Example: Story S1 and S2 cleared, S3 not, with H1 cleared and H2 not, gives
                // {H1:true, H2:false}, and the walk ends at H2.
                if (IsClearMission(playerMissions, storyLastMissionId) == false)
                {
                    progressHardStages.Add(hardStageData.id, false);

                    // HARDステージ出現演出用に所持
                    userInfo.SetHardMissionState(UserInfo.HardMissionState.OpenNow);
                    // The OpenNow state is written on every refresh that reaches an uncleared HARD
                    // stage, not only on the first unlock.
                    break;
                }

                progressHardStages.Add(hardStageData.id, true);
            }

            ++hardCount;
        }

        // In this second pass, duplicate mission ids are filtered against the stage's own map. The
        // loop ends at the first uncleared mission, after registering the map and reporting that
        // mission as new.
        foreach (KeyValuePair<int, bool> kvPair in progressHardStages)
        {
            StageData stage = GetStageData(GameConfig.StageCategory.StoryHard, kvPair.Key);
            if (stage != null)
            {
                Dictionary<int, bool> missionProgressLevel = new Dictionary<int, bool>();

                foreach (uint m in stage.missionList)
                {
                    if (IsClearMission(playerMissions, m) == false)
                    {
                        if (!missionProgressLevel.ContainsKey((int)m))
                        {
                            missionProgressLevel.Add((int)m, false);

                            if (!progressHardMissions.ContainsKey(stage.id))
                            {
                                progressHardMissions.Add(stage.id, missionProgressLevel);
                                userInfo.AddNewMission(m);
                            }
                            break;
                        }
                    }
                    else
                    {
                        if (!missionProgressLevel.ContainsKey((int)m))
                        {
                            missionProgressLevel.Add((int)m, true);
                        }
                        else
                        {
                            missionProgressLevel[(int)m] = true;
                        }
                    }
                }

                if (!progressHardMissions.ContainsKey(stage.id))
                {
                    progressHardMissions.Add(stage.id, missionProgressLevel);
                }
            }
        }
    }

    /// <summary>
    /// イベントステージの進行度情報をセット
    /// </summary>
    public  void SetEventMissionProgress(GameConfig.StageCategory category)
    {
        Dictionary<int, bool> stages = null;
        Dictionary<int, Dictionary<int, bool>> missionProgress = null;

        // Event and Trial share this builder and differ only in the target dictionaries. Any other
        // category leaves both null, so callers must pass one of these two or the Clear calls
        // throw.
        if (category == GameConfig.StageCategory.Event)
        {
            stages = progressEventStages;
            missionProgress = progressEventMissions;
        }
        else if (category == GameConfig.StageCategory.Trial)
        {
            stages = progressTrialStages;
            missionProgress = progressTrialMissions;
        }


        stages.Clear();
        missionProgress.Clear();

        // The category list is indexed without a bounds check.
        foreach (StageData info in stageInfo.stages[(int)category].stageList)
        {
            if (!info.enabled) continue;

            int missionCount = info.missionList.Count;

            if (missionCount < 0) continue;

            if (!stages.ContainsKey(info.id))
            {
                stages.Add(info.id, false);
            }

            int playerMissionCount = 0;

            // Every mission in the stage that has no player record is reported to AddNewMission,
            // and each cleared one is counted.
            foreach (uint missionId in info.missionList)
            {
                if (IsNewMission(playerMissions, missionId))
                {
                    userInfo.AddNewMission(missionId);
                }
                else
                {
                    if (IsClearMission(playerMissions[missionId]))
                    {
                        playerMissionCount++;
                    }
                }
            }

            // A stage is cleared only when every one of its missions is; a stage with no missions
            // has 0 of 0 and so counts as cleared.
            if (playerMissionCount == missionCount)
            {
                stages[info.id] = true;
            }
        }

        // The second pass lists each mission with its clear flag but drops cleared missions whose
        // MissionInfo is marked onlyOnce. Example: missions 10 (cleared, onlyOnce), 11 (cleared)
        // and 12 (no record) give {11:true, 12:false}, and the stage stays false because 2 of 3
        // are cleared.
        foreach (KeyValuePair<int, bool> kvPair in stages)
        {
            StageData stage = GetStageData(category, kvPair.Key);

            if (stage != null)
            {
                Dictionary<int, bool> missionProgressLevel = new Dictionary<int, bool>();

                foreach (uint m in stage.missionList)
                {
                    if (missionProgressLevel.ContainsKey((int)m) == false)
                    {
                        bool isClear = IsClearMission(playerMissions, m);
                        MissionInfo missionInfo = GetMissionInfo(m);
                        // Short-circuiting reads onlyOnce only when isClear is true, so every
                        // cleared mission must have a MissionInfo entry.
                        if (isClear && missionInfo.onlyOnce)
                            continue;

                        missionProgressLevel.Add((int)m, isClear);
                    }
                }

                if (!missionProgress.ContainsKey(stage.id))
                {
                    missionProgress.Add(stage.id, missionProgressLevel);
                }
            }
        }
    }

    /// <summary>
    /// S.ROADステージの進行度情報をセット
    /// </summary>
    public  void SetSRoadMissionProgress()
    {
        progressSRoadStages.Clear();
        progressSRoadMissions.Clear();

        // Returns with both maps empty when the S.ROAD list is absent.
        if (stageInfo.stages.Count <= (int)GameConfig.StageCategory.SRoad)
        {
            return;
        }
        // Follows the same rules as SetEventMissionProgress. All unrecorded missions are reported
        // as new, a stage is true when all its missions are cleared, and cleared onlyOnce missions
        // are left out of the mission map.
        foreach (StageData info in stageInfo.stages[(int)GameConfig.StageCategory.SRoad].stageList)
        {
            if (!info.enabled) continue;

            int missionCount = info.missionList.Count;

            if (missionCount < 0) continue;

            if (!progressSRoadStages.ContainsKey(info.id))
            {
                progressSRoadStages.Add(info.id, false);
            }

            int playerMissionCount = 0;

            foreach (uint missionId in info.missionList)
            {
                if (IsNewMission(playerMissions, missionId))
                {
                    userInfo.AddNewMission(missionId);
                }
                else
                {
                    if (playerMissions.ContainsKey(missionId))
                    {
                        if (IsClearMission(playerMissions[missionId]))
                        {
                            playerMissionCount++;
                        }
                    }
                }
            }

            if (playerMissionCount == missionCount)
            {
                if (progressSRoadStages.ContainsKey(info.id))
                {
                    progressSRoadStages[info.id] = true;
                }
            }
        }

        foreach (KeyValuePair<int, bool> kvPair in progressSRoadStages)
        {
            StageData stage = GetStageData(GameConfig.StageCategory.SRoad, kvPair.Key);

            if (stage != null)
            {
                Dictionary<int, bool> missionProgressLevel = new Dictionary<int, bool>();

                foreach (uint m in stage.missionList)
                {
                    if (missionProgressLevel.ContainsKey((int)m) == false)
                    {
                        bool isClear = IsClearMission(playerMissions, m);
                        MissionInfo missionInfo = GetMissionInfo(m);
                        if (isClear && missionInfo.onlyOnce)
                            continue;

                        missionProgressLevel.Add((int)m, isClear);
                    }
                }

                if (!progressSRoadMissions.ContainsKey(stage.id))
                {
                    progressSRoadMissions.Add(stage.id, missionProgressLevel);
                }
            }
        }
    }

    /// <summary>
    /// プレイヤーの進行状況が含まれているか
    /// </summary>
    public bool isExistStageMissionList
    {
        get
        {
            // A selected mission is required; without one there is no stage to look up.
            if (userInfo == null || userInfo.selectMissionData == null) return false;

            Dictionary<int, Dictionary<int, bool>> progressStageMissions = null;
            // stageTypeIndex picks which progress map to inspect; any category not listed leaves
            // the map null and the answer false.
            switch ((GameConfig.StageCategory)stageTypeIndex)
            {
                case GameConfig.StageCategory.Story:
                    progressStageMissions = progressStoryMissions;
                    break;
                case GameConfig.StageCategory.StoryHard:
                    progressStageMissions = progressHardMissions;
                    break;
                case GameConfig.StageCategory.SideStory:
                    progressStageMissions = progressSideStoryMissions;
                    break;
                case GameConfig.StageCategory.SideStoryHard:
                    progressStageMissions = progressSideStoryHardMissions;
                    break;
                case GameConfig.StageCategory.Event:
                    progressStageMissions = progressEventMissions;
                    break;
                case GameConfig.StageCategory.SRoad:
                    progressStageMissions = progressSRoadMissions;
                    break;
                case GameConfig.StageCategory.Trial:
                    progressStageMissions = progressTrialMissions;
                    break;
            }

            // True only when the selected stage has a map with at least one mission. A stage that
            // was never reached gives false, and so does an Event or S.ROAD stage whose missions
            // are all cleared onlyOnce ones.
            return progressStageMissions != null && progressStageMissions.ContainsKey(userInfo.selectMissionData.stage_id) && progressStageMissions[userInfo.selectMissionData.stage_id].Count > 0;
        }
    }

    /// <summary>
    /// ミッション選択時のスタミナ取得
    /// </summary>
    public int getSelectMissionStamina
    {
        get
        {
            if (userInfo != null && userInfo.selectMissionData != null)
            {
                MissionInfo info = GetMissionInfo((uint)userInfo.selectMissionData.mission_id);
                if (info != null)
                {
                    // During a half-stamina campaign for the selected stage, the cost is halved
                    // with integer division, so 15 becomes 7 and 1 becomes 0.
                    if (IsStaminaHalfCampaign((uint)userInfo.selectMissionData.stage_id) == true)
                    {
                        return info.stamina / 2;
                    }
                    else
                    {
                        return info.stamina;
                    }
                }
            }

           // 0 when nothing is selected or the mission has no master entry.
           return 0;
        }
    }

    /// <summary>
    /// ミッション情報を削除
    /// </summary>
    public void DeleteMissionSaveData()
    {
        // Clearing the hash makes IsAvailableMilestone return false afterwards, and rejoinCount
        // and the drop lists are reset with it. The drop lists are cleared in place, so lists
        // obtained earlier through missionDrops and missionGemDrops empty too.
        if (userInfo != null)
        {
            userInfo.hash = string.Empty;
            userInfo.rejoinCount = 0;
            userInfo.dropUnitsData.Clear();
            userInfo.dropGemsData.Clear();
        }
    }

    /// <summary>
    /// ストーリーモードを設定
    /// </summary>
    public void SetMissionStoryMode(uint _missionId, GameConfig.StoryMode _mode, System.Action _StoryStart, System.Action _StoryCancel)
    {
        // Neither callback runs when the mission has no master entry.
        MissionInfo info = GetMissionInfo(_missionId);
        if (info != null)
        {
            // Each mode reads its own event id. A positive id stores a new MissionStoryData and
            // goes on to _StoryStart; otherwise _StoryCancel runs and missionStoryData is left as
            // it was.
            switch (_mode)
            {
                case GameConfig.StoryMode.Prologue:
                    if(info.prologueEventId > 0)
                        missionStoryData = new MissionStoryData(_missionId, (int)_mode, (uint)info.prologueEventId);
                    else
                    {
                        _StoryCancel();
                        return;
                    }
                    break;
                case GameConfig.StoryMode.Epilogue:
                    if (info.epilogueEventId > 0)
                        missionStoryData = new MissionStoryData(_missionId, (int)_mode, (uint)info.epilogueEventId);
                    else
                    {
                        _StoryCancel();
                        return;
                    }
                    break;
                case GameConfig.StoryMode.Talk:
                    if (info.talkEventId > 0)
                        missionStoryData = new MissionStoryData(_missionId, (int)_mode, (uint)info.talkEventId);
                    else
                    {
                        _StoryCancel();
                        return;
                    }
                    break;
            }

            // A mode outside the three cases also reaches here and starts the story with
            // missionStoryData unchanged. Both callbacks are invoked without a null check.
            _StoryStart();
        }
    }

    /// <summary>
    /// バトルドロップユニットデータを取得(仮)
    /// </summary>
    public Dictionary<int, List<Unit>> getBattleDropUnitDatas
    {
        get
        {
            // A new dictionary is built on every read. Buckets 1 to 4 are created up front, so
            // those keys exist even when nothing dropped.
            Dictionary<int, List<Unit>> unitData = new Dictionary<int, List<Unit>>();

            for (int rareIndex = 1; rareIndex <= 4; ++rareIndex)
            {
                if (!unitData.ContainsKey(rareIndex))
                {
                    unitData.Add(rareIndex, new List<Unit>());
                }
            }

            if (userInfo != null && userInfo.dropUnitsData != null)
            {
                foreach (Net.DropUnitData dropData in userInfo.dropUnitsData)
                {
                    // Each enemy id in each drop entry is looked up as a Normal-mode unit; ids
                    // that resolve to null or to a unit with id 0 are skipped.
                    foreach (uint id in dropData.enemy)
                    {
                        Unit unit = GetUnit(id, GameConfig.BattleMode.Normal);

                        if (unit != null && unit.id > 0)
                        {
                            int index = 0;

                            // Every rarity at or above SSR is gathered into the SSR
                            // bucket.
                            if (unit.rare >= Rare.SSR)
                            {
                                index = Rare.SSR;
                            }
                            else
                            {
                                index = unit.rare;
                            }

                            // A rarity outside the pre-made buckets gets a bucket on demand, and a
                            // null bucket is replaced before use.
                            if (unitData.ContainsKey(index))
                            {
                                if (unitData[index] == null)
                                {
                                    unitData[index] = new List<Unit>();
                                }
                            }
                            else
                            {
                                unitData.Add(index, new List<Unit>());
                            }

                            unitData[index].Add(unit);
                        }
                    }
                }
            }

            return unitData;
        }
    }

    /// <summary>
    /// 初対面のプレイヤー一覧
    /// </summary>
    public List<FriendData> getFirstMeetingPlayerList
    {
        get
        {
            List<FriendData> friendDatas = new List<FriendData>();

            // Solo lists only userInfo.friendData, with userInfo read unguarded. Every other mode
            // copies getMultiPlayerList, which is empty outside the two multiplayer modes.
            if (GetMissionPlayMode() == MissionPlayMode.Solo)
            {
                friendDatas.Add(userInfo.friendData);
            }
            else
            {
                foreach (FriendData friendData in getMultiPlayerList)
                {
                    friendDatas.Add(friendData);
                }
            }

            return friendDatas;
        }
    }

    /// <summary>
    /// トータルドロップ率
    /// </summary>
    public int GetTotalLuckDropRate(int missionRate, int leaderRate)
    {
        // The sum is clamped to 0..1000, so 700 + 450 gives 1000 and -50 + 20 gives 0.
        return Mathf.Clamp(missionRate + leaderRate, 0, 1000);
    }

    /// <summary>
    /// ミッションで稼いだコインのみを返す（リザルト用）
    /// </summary>
    public uint GetMissionCoins(PlayerStatusData result_status)
    {
        // The result is the gain over the coin count still held locally, so it must be read before
        // that count is updated to the result, or it comes out as 0. Example: 1200 held and 1500
        // in the result gives 300.
        uint now_coin = getPlayerCoin_Unlimit;
        // A result below the held amount returns 0, because subtracting would wrap the unsigned
        // value.
        if (result_status.coin < now_coin)
            return 0;

        return result_status.coin - now_coin;
    }

    /// <summary>
    /// ミッションで稼いだ経験値のみを返す（リザルト用）
    /// </summary>
    public uint GetMissionExp(PlayerStatusData result_status)
    {
        // Same rule for experience: the gain over the locally held value, or 0 when the result is
        // lower.
        uint now_exp = getPlayerExp;
        if (result_status.player_exp < now_exp)
            return 0;

        return result_status.player_exp - now_exp;
    }

    /// <summary>
    /// 報酬ジュエル数情報を返す
    /// </summary>
    /// <param name="stageMissionList">特定のステージのミッションIDリスト</param>
    /// <returns>RewardJewelInfo</returns>
    public RewardJewelInfo GetRewardJewelInfo(List<uint> stageMissionList)
    {
        // Each reward row is a group of mission ids. A row counts toward groupCount if any of its
        // ids belongs to the given stage. It counts as cleared when every id belongs here and is
        // cleared, and it adds to jewelTotal unless it holds an id from another stage.
        RewardJewelInfo rewardJewel = new RewardJewelInfo();

        foreach (RewardJewelData rewardJewelData in rewardJewelDataList.rewardJewelList)
        {
            bool isFirstStageMission = true;    // このステージのミッションがまだ見つかっていないかどうか
            bool isOtherStageMission = false;   // このステージ以外のミッションを含むかどうか
            int clearCount = 0;

            foreach (string sMissionId in rewardJewelData.missionIdList)
            {
                uint missionId;
                // Ids that fail to parse are skipped but still count in missionIdList.Count, so a
                // row holding one can never reach the cleared total.
                if (uint.TryParse(sMissionId, out missionId))
                {
                    // このステージにかかわっている
                    if (stageMissionList.Contains(missionId))
                    {
                        if (isFirstStageMission)
                        {
                            rewardJewel.groupCount++;
                            isFirstStageMission = false;
                        }
                        // クリアしていた
                        if (IsClearMission(playerMissions, missionId))
                        {
                            clearCount++;
                        }
                    }
                    else
                    {
                        isOtherStageMission = true;
                        // One foreign mission ends the scan. groupCount may already have risen for
                        // this row, but the row adds nothing to jewelTotal.
                        break;
                    }
                }
            }


            // The isFirstStageMission test excludes rows with no mission from this stage. Example:
            // stage missions {101,102,103} and row {101,102} with reward 5, both cleared, add 1 to
            // groupCount and clearCount and 5 to jewelNow and jewelTotal. Row {103,201} with
            // reward 10 raises groupCount but stays out of jewelTotal.
            if ((clearCount == rewardJewelData.missionIdList.Count) && !isFirstStageMission)
            {
                rewardJewel.clearCount++;
                rewardJewel.jewelNow += rewardJewelData.reward;
            }

            // An empty row, or one with no parseable ids, has no foreign mission either and so
            // still adds its reward here.
            if (!isOtherStageMission)
            {
                rewardJewel.jewelTotal += rewardJewelData.reward;
            }

        }

        return rewardJewel;
    }

    /// <summary>
    /// 報酬ジュエルの達成条件メッセージを返す
    /// </summary>
    public string GetRewardJewelText(uint _mission_id)
    {
        string destCondition = string.Empty; // 達成条件のメッセージ
        // Only the first row whose id list holds this mission id, compared as a string, is used.
        RewardJewelData rewardJewRow = rewardJewelDataList.rewardJewelList.Find(x => x.missionIdList.Contains(_mission_id.ToString()));
        if (rewardJewRow != null)
        {
            switch (GetMissionCategoryId(_mission_id))
            {
                case GameConfig.StageCategory.Story:
                case GameConfig.StageCategory.StoryHard:
                case GameConfig.StageCategory.SideStory:
                case GameConfig.StageCategory.SideStoryHard:
                    // For the story-type categories, the text appears only on the row's last
                    // mission and only while that mission is not cleared.
                    if (rewardJewRow.missionIdList.Count > 0)
                    {
                        string lastMissionId = rewardJewRow.missionIdList[rewardJewRow.missionIdList.Count - 1];
                        uint missionId = 0;
                        if (uint.TryParse(lastMissionId, out missionId))
                        {
                            if (missionId == _mission_id)
                            {
                                if (!IsMissionClear(missionId))
                                {
                                    destCondition = string.Format(GetLanguageData("system_725"), rewardJewRow.reward);
                                }
                            }
                        }
                    }
                    break;
                case GameConfig.StageCategory.Event:
                case GameConfig.StageCategory.SRoad:
                case GameConfig.StageCategory.Trial:
                    // For Event, S.ROAD and Trial, the text appears on an uncleared mission of the
                    // row once every other mission in it is cleared. Example: row {1,2,3} with 1
                    // and 2 cleared gives text for 3. If the asked mission is itself cleared, the
                    // result is empty at once.
                    if (rewardJewRow.missionIdList.Count > 0)
                    {
                        int total = 0;
                        foreach (string missionIdStr in rewardJewRow.missionIdList)
                        {
                            uint missionId = 0;
                            if (uint.TryParse(missionIdStr, out missionId))
                            {
                                if (IsMissionClear(missionId))
                                {
                                    if (_mission_id == missionId)
                                    {
                                        return string.Empty;
                                    }
                                    total++;
                                }
                            }
                        }

                        if (rewardJewRow.missionIdList.Count - 1 == total)
                        {
                            destCondition = string.Format(GetLanguageData("system_725"), rewardJewRow.reward);
                        }
                    }
                    break;
            }
        }
        // Empty for categories not listed and for rows that do not meet their rule.
        return destCondition;
    }

    /// <summary>
    /// マルチプレイヤーリストデータを再作成
    /// </summary>
    public void ResetMultiPlayerListData()
    {
        // The whole object is replaced, so references to the previous list are not updated.
        multi_player_list = new Net.MultiPlayerListData();
    }

    /// <summary>
    /// マルチプレイヤーのリストを返す
    /// </summary>
    public List<FriendData> getMultiPlayerList
    {
        get
        {
            List<FriendData> friendDatas = new List<FriendData>();

            // The host sees every guest. A guest sees the host first, then the other guests with
            // its own player id left out, and any other mode gets an empty list. multi_player_list
            // is read without a null check, so it must exist.
            switch (GetMissionPlayMode())
            {
                case MissionPlayMode.MultiHost:
                    if (multi_player_list.multi_guest != null && multi_player_list.multi_guest.Count > 0)
                    {
                        foreach (MultiJoinPlayerData multiData in multi_player_list.multi_guest.Values)
                        {
                            friendDatas.Add(new FriendData(multiData));
                        }
                    }
                    break;
                case MissionPlayMode.MultiGuest:
                    if (multi_player_list.multi_host != null)
                    {
                        friendDatas.Add(new FriendData(multi_player_list.multi_host));
                    }

                    if (multi_player_list.multi_guest != null && multi_player_list.multi_guest.Count > 0)
                    {
                        foreach (MultiJoinPlayerData multiData in multi_player_list.multi_guest.Values)
                        {
                            if (multiData.player_id != getPlayerId)
                                friendDatas.Add(new FriendData(multiData));
                        }
                    }
                    break;
                default:
                    return friendDatas;
            }
            return friendDatas;
        }
    }

    /// <summary>
    /// マルチ参加者情報を文字列に変換
    /// </summary>
    public string SerializeMultiJoinGuestData
    {
        get
        {
            // Builds this player's own guest entry; AddMultiGuestData(string) deserializes the
            // same MultiJoinPlayerData type.
            MultiJoinPlayerData player_guest_data = new MultiJoinPlayerData();
            player_guest_data.player_id = getPlayerId;
            player_guest_data.player_name = getPlayerName;
            player_guest_data.player_rank = getPlayerRank;
            RtPvP2Data pvpData = selectedLeaguePlayerLeagueData;

            if (pvpData != null)
            {
                player_guest_data.rtpvp2_title_id = pvpData.title_id;
                player_guest_data.rtpvp2_title_pt = pvpData.title_pt;
                player_guest_data.rtpvp2_ranking = pvpData.ranking;
                player_guest_data.rtpvp2_ranking_pt = pvpData.ranking_pt;
            }
            else
            {
                player_guest_data.rtpvp2_title_id = 0;
                player_guest_data.rtpvp2_title_pt = 0;
                player_guest_data.rtpvp2_ranking = 0;
                player_guest_data.rtpvp2_ranking_pt = 0;
            }

            List<CharaData> charaList = new List<CharaData>();
            CharaData[] currentList = getCurrentTeamCharaDatas;
            // Exactly two characters are sent: the first two of the current team, padded with
            // empty CharaData when the team is shorter. getMultiTeamCharaData stops early for any
            // guest carrying fewer than two.
            for (int i = 0; i < 2; ++i)
            {
                if (currentList.Length < i + 1)
                {
                    charaList.Add(new CharaData());
                }
                else
                {
                    charaList.Add(currentList[i]);
                }
            }
            player_guest_data.u_chara_multi = charaList;

            return StringUtil.Serialize(player_guest_data, false);
        }
    }

    /// <summary>
    /// マルチプレイヤーリスト初期化
    /// </summary>
    public void InitializeMultiPlayerList()
    {
        // Only the host seeds the list; in any other mode this does nothing.
        if (GetMissionPlayMode() != MissionPlayMode.MultiHost)
        {
            return;
        }

        multi_player_list.Initialize();

        MultiJoinPlayerData player_host_data = new MultiJoinPlayerData();
        player_host_data.player_id = getPlayerId;
        player_host_data.player_name = getPlayerName;
        player_host_data.player_rank = getPlayerRank;
        RtPvP2Data pvpData = selectedLeaguePlayerLeagueData;
        if (pvpData != null)
        {
            player_host_data.rtpvp2_title_id = selectedLeaguePlayerLeagueData.title_id;
            player_host_data.rtpvp2_title_pt = selectedLeaguePlayerLeagueData.title_pt;
            player_host_data.rtpvp2_ranking = selectedLeaguePlayerLeagueData.ranking;
            player_host_data.rtpvp2_ranking_pt = selectedLeaguePlayerLeagueData.ranking_pt;
        }
        else
        {
            // Without selected league data, the host still reports its own league title id,
            // whereas the guest entry sends 0.
            player_host_data.rtpvp2_title_id = getLeagueTitleIdInPlayerData;
            player_host_data.rtpvp2_title_pt = 0;
            player_host_data.rtpvp2_ranking = 0;
            player_host_data.rtpvp2_ranking_pt = 0;
        }
        // The host keeps its whole current team, not just two characters; getMultiTeamCharaData
        // reads indices 0 to 3 from it when guests are present.
        player_host_data.u_chara_multi = new List<CharaData>(getCurrentTeamCharaDatas);

        multi_player_list.multi_host = player_host_data;
    }

    /// <summary>
    /// マルチユーザーを追加
    /// </summary>
    public void AddMultiGuestData(string _guestDataJson)
    {
        // The JSON is parsed as a MultiJoinPlayerData, the type SerializeMultiJoinGuestData
        // produces.
        MultiJoinPlayerData playerData = StringUtil.Deserialize<Net.MultiJoinPlayerData>(_guestDataJson, false);
        AddMultiGuestData(playerData);
    }

    /// <summary>
    /// マルチユーザーを追加
    /// </summary>
    public void AddMultiGuestData(MultiJoinPlayerData _guestData)
    {
        // Null entries, ids below 1 and ids already present are ignored, so a repeated join adds
        // nothing. Keys are the player_id converted with ToString.
        if (_guestData == null)
        {
            return;
        }

        if (_guestData.player_id < 1)
        {
            return;
        }

        if (multi_player_list.multi_guest.ContainsKey(_guestData.player_id.ToString()))
        {
            return;
        }

        // Existing guests are copied into a new dictionary with the new guest inserted last, and
        // the field is then pointed at it. Code still holding the old dictionary does not see the
        // addition.
        Dictionary<string, MultiJoinPlayerData> newMultiGuestData = new Dictionary<string, MultiJoinPlayerData>();

        foreach (MultiJoinPlayerData data in multi_player_list.multi_guest.Values)
        {
            newMultiGuestData.Add(data.player_id.ToString(), data);
        }
        newMultiGuestData.Add(_guestData.player_id.ToString(), _guestData);

        multi_player_list.multi_guest = newMultiGuestData;
    }

    /// <summary>
    /// The key must be in the same ToString form of player_id that AddMultiGuestData uses; unknown
    /// keys are ignored.
    /// </summary>
    public void RemoveMultiGuestData(string _guestID)
    {
        if (!multi_player_list.multi_guest.ContainsKey(_guestID))
        {
            return;
        }

        multi_player_list.multi_guest.Remove(_guestID);
    }


    /// <summary>
    /// Same removal, keyed by the guest's player_id and ignoring null entries and ids below 1.
    /// </summary>
    public void RemoveMultiGuestData(MultiJoinPlayerData _guestData)
    {
        if (_guestData == null)
        {
            return;
        }

        if (_guestData.player_id < 1)
        {
            return;
        }

        if (!multi_player_list.multi_guest.ContainsKey(_guestData.player_id.ToString()))
        {
            return;
        }

        multi_player_list.multi_guest.Remove(_guestData.player_id.ToString());
    }

    /// <summary>
    /// マルチプレイヤーデータを文字列に変換
    /// </summary>
    public string SerializeMultiPlayerList()
    {
        // Returns null instead of serializing when no list exists.
        if (multi_player_list == null)
        {
            return null;
        }

        string _targetString = StringUtil.Serialize(multi_player_list, false);
        return _targetString;
    }

    /// <summary>
    /// 文字列をマルチプレイヤーデータに変換
    /// </summary>
    public MultiPlayerListData DeserializeMultiPlayerList(string _multi_player_list_json)
    {
        // Null or empty input gives null. The parsed list is returned, not stored in
        // multi_player_list.
        if (string.IsNullOrEmpty(_multi_player_list_json))
        {
            return null;
        }

        MultiPlayerListData _targetData = StringUtil.Deserialize<MultiPlayerListData>(_multi_player_list_json, false);
        return _targetData;
    }
    
    /// <summary>
    /// マルチに参加した人たちのCharaDatasを取得
    /// 取得順番は
    /// A1A2主B1B2受C1C2
    /// A->HOST B->マルチ参加者@join時間順 C->助っ人
    /// </summary>
    public List<CharaData> getMultiTeamCharaData
    {
        get
        {
            List<CharaData> charaDatas = new List<CharaData>();

            if (multi_player_list == null)
            {
                return new List<CharaData>();
            }

            if (multi_player_list.multi_host == null)
            {
                return new List<CharaData>();
            }

            // The layout depends on how many guests have joined. With more than two guests,
            // neither case matches and an empty list is returned.
            int currentJoinMemberCount = multi_player_list.multi_guest.Count;

            switch (currentJoinMemberCount)
            {
                // With no guests, the list holds the host's first two characters followed by four
                // empty CharaData, six entries in all. A host with fewer than two characters
                // returns early with what has been added so far.
                case 0: // 未配信
                    for (int i = 0; i < 6; ++i)
                    {
                        if (i < 2) // A1A2
                        {
                            if (multi_player_list.multi_host.u_chara_multi.Count < (i + 1))
                                return charaDatas;

                            charaDatas.Add(multi_player_list.multi_host.u_chara_multi[i]);
                        }
                        else
                        {
                            charaDatas.Add(new CharaData());
                        }
                    }
                    break;
                case 1: // 一人参加
                case 2: // 二人参加
                    // i also advances inside the guest loop, once per guest character, so the B
                    // slots can use up more than two loop steps. Example with one guest holding
                    // two characters: i=0,1 add host[0] and host[1]. At i=2 the guest adds two and
                    // i ends at 4, the loop step makes it 5, and i=5,6 add host[2] and host[3]
                    // through i - 3, giving six entries.
                    for (int i = 0; i < 7; ++i)
                    {
                        if (i < 2) // A1A2
                        {
                            if (multi_player_list.multi_host.u_chara_multi.Count < (i + 1))
                                return charaDatas;

                            charaDatas.Add(multi_player_list.multi_host.u_chara_multi[i]);
                        }
                        else if (i < 4) // B1B2
                        {
                            // Guests are taken in the order the dictionary's Values yields them.
                            // Null entries are skipped, and a guest with fewer than two characters
                            // ends the whole build early.
                            foreach (MultiJoinPlayerData data in multi_player_list.multi_guest.Values)
                            {
                                if (data == null)
                                {
                                    continue;
                                }

                                if (data.u_chara_multi.Count < 2)
                                    return charaDatas;

                                // Every character the guest sent is added, not just two. With two
                                // guests of two characters each, i reaches 7 here, so no host C
                                // slots follow and the list is host[0], host[1] and the four guest
                                // characters.
                                foreach (CharaData charaData in data.u_chara_multi)
                                {
                                    charaDatas.Add(charaData);
                                    i++;
                                }
                            }
                        }
                        else // C1C2
                        {
                            // The C slots need at least four host characters; otherwise the list
                            // is returned without them.
                            if (multi_player_list.multi_host.u_chara_multi.Count < 4)
                                return charaDatas;

                            charaDatas.Add(multi_player_list.multi_host.u_chara_multi[i - 3]);
                        }
                    }
                    break;
            }

            return charaDatas;
        }
    }

    #endregion
}
