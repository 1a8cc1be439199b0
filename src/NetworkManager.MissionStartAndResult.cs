/*
 * Sends the mission start, result, rejoin, support-list and tap-multi requests and, on success,
 * writes what the server returns into the shared game data before calling back the caller. Each
 * public method takes the same path: it builds a request body, derives the header from that body,
 * POSTs to a fixed endpoint, parses the reply into the shared resData field, classifies it with
 * IsRequestOK or IsRequestAction, and then switches on the result. Start calls store the mission
 * hash, enemy sets, drop lists and a fresh battle-interruption record. Result calls build a
 * MissionResultData, save player data, delete the mission save data and persist user info.
 * Support-list fetches are throttled through the new_support_update_time stamp, which a successful
 * fetch sets and a solo start clears.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public partial class NetworkManager : SingleObject<NetworkManager>
{
    /// <summary>
    /// Resumes a mission with the given hash. Success and GameDataUpdate or ResourceError each end
    /// in exactly one callback, while NetworkError only clears the stored mission hash and calls
    /// neither callback. Any response type not listed in the switch leaves local state untouched.
    /// </summary>
    public void Rejoin(string _hash, RejoinType type, System.Action<Net.CommonData> _success, System.Action<Net.CommonData> _failed)
    {
        // Only a UnityException raised inside this try block is caught and ignored, and neither
        // callback runs in that case; other exception types propagate to the caller.
        try {
            cm.ConnectOpen();
            // The enum goes into the path by its member name, as string.Format writes it, so the
            // endpoint is chosen by the RejoinType value rather than being fixed like the other
            // calls.
            string url = string.Format("{0}api/{1}/rejoin.json", syvalixURL, type);
            var reqData = new RejoinRequestBodyData(this, _hash);
            var header = GetCommonRequestHeader(reqData);
            // The same lambdas capture every argument so that a retry reissues exactly this call
            // with the same hash, type and callbacks.
            hc.POST(url, header, reqData, (successText) =>
            {
                // The reply is parsed as the plain common type, because rejoin reads nothing
                // beyond the fields that the classification needs.
                resData = HttpConnect.JsonToObject<Net.CommonData>(successText);
                // The delegate passed in re-sends this same rejoin request. The third argument is
                // false here, while the other methods use IsRequestOK instead.
                switch (IsRequestAction(resData, () => { Rejoin(_hash, type, _success, _failed); }, false))
                {
                    case ResponseType.Success:
                        // The achievement tracker is rebuilt from the sub-missions of the mission
                        // that is stored as selected, so that mission must be findable by
                        // GetMissionInfo, or the subMission access fails.
                        ed.subMissionAchievementInfo = new ExternalData.SubMissionAchievementInfo(ed.GetMissionInfo((uint)ed.userInfo.selectMissionData.mission_id).subMission);
                        ed.userInfo.IncrementRejoinCount();
                        ed.userInfo.Save();
                        _success(resData);
                        break;
                    // Both of these outcomes drop the stored hash before _failed runs, so a caller
                    // that checks the hash inside _failed already sees it cleared.
                    case ResponseType.GameDataUpdate:
                    case ResponseType.ResourceError:
                        ed.userInfo.ClearMissionHash(true);
                        _failed(resData);
                        break;
                    // The hash is cleared here too, but no callback runs, so the caller gets no
                    // notification on this path.
                    case ResponseType.NetworkError:
                        ed.userInfo.ClearMissionHash(true);
                        break;
                }
            }, (failedText) =>
            {
                // On a transport failure the delegate handed over repeats the whole Rejoin call,
                // including ConnectOpen and a freshly built body.
                cm.OpenNetwokError(() => { Rejoin(_hash, type, _success, _failed); });
            });
        }
        catch (UnityException) { }
    }

    /// <summary>
    /// Submits a multiplayer guest's mission result. A guest earns no coins, exp or sub-mission
    /// clears in the result it builds, but it does receive drops, box data and limited jewel
    /// rewards. ResourceError still calls _success, so the callback has to inspect resData itself.
    /// </summary>
    public void ResultMultiGuest(string _hash, ulong[] _leave_player_ids, Net.ExcludeDropUnitData[] _exclude_drop_units, Net.ExcludeDropGemData[] _exclude_drop_gems, System.Action<Net.CommonData> _success)
    {
        try {
            cm.ConnectOpen();
            var requestBodyData = new ResultMultiGuestRequestBodyData(this, _hash, _leave_player_ids, _exclude_drop_units, _exclude_drop_gems);
            var header = GetCommonRequestHeader(requestBodyData);
            // The endpoint is fixed, and the leaving players and the excluded drops travel only
            // inside the request body.
            hc.POST(syvalixURL + "api/mission/resultmultiguest.json", header, requestBodyData, (successText) =>
            {
                // The reply goes into the shared resData field, and every branch below reads it
                // from there rather than from a local variable.
                resData = HttpConnect.JsonToObject<ResResultMultiGuest>(successText);
                // The retry delegate re-sends the same guest result with identical arguments.
                var resType = IsRequestOK(resData, () => { ResultMultiGuest(_hash, _leave_player_ids, _exclude_drop_units, _exclude_drop_gems, _success); });
                switch (resType)
                {
                    case ResponseType.Success:
                        {
                            // The typed copy is kept in resultMultiGuestData, and the box fields
                            // are copied out before any other processing starts.
                            resultMultiGuestData = (ResResultMultiGuest)resData;
                            SetResResultMultiGuest(resultMultiGuestData);

                            // Count is never negative, so this check only rewrites 0 as 0.
                            int meetingCount = resultMultiGuestData.mission_meeting_event_info.Count;
                            // One entry is added per existing sub-mission, capped at
                            // SUB_MISSION_MAX. For example, a max of 3 with 2 selected
                            // sub-missions gives [clear0, clear1], and 5 sub-missions would be cut
                            // to the first 3.
                            List<bool> clearList = new List<bool>();
                            if (meetingCount <= 0)
                            {
                                meetingCount = 0;
                            }
                            // Each flag is read from selectMissionData as it stood before this
                            // result, and the guest never learns which sub-missions the run itself
                            // cleared.
                            for (int i = 0; i < GameConfig.SUB_MISSION_MAX; i++)
                            {
                                if (ed.userInfo.selectMissionData.subMisisons.Count > i)
                                {
                                    clearList.Add(ed.userInfo.selectMissionData.subMisisons[i].clear);
                                }
                            }

                            // The returned status is captured here. totalStone below compares it
                            // with ed.getPlayerFreeJewel, which is read before SavePlayerData runs
                            // further down.
                            Net.PlayerStatusData playerStatusData = resultMultiGuestData.item_save_info.u_status;
                            ed.userInfo.AddSupportCharasToAlbum();
                            ed.SetCharaDropResultDatas(resultMultiGuestData.item_save_info, resultMultiGuestData.drop_event_info, false, resultMultiGuestData.drop_luck_event_info);
                            ed.UpdateMissionDropComplete(null, resultMultiGuestData.drop_luck_event_info, null);

                            // When the clear-reward dictionary is empty, the else branch passes
                            // the dictionaries through unchanged. Otherwise one drop record is
                            // built per clear-reward event id.
                            int jewelCount = resultMultiGuestData.jewel_limited_clear_reward_event_info.Count;
                            if (jewelCount > 0)
                            {
                                var jewelLimitedList = new System.Collections.Generic.List<ExternalData.LimitedNekobaaDropData>();
                                // The ids come from this same dictionary, so the clear-reward
                                // lookup always matches. The allclear entry is copied only when
                                // that dictionary has the same id. For example, clear {a, b} with
                                // allclear {b} yields record a with clear only and record b with
                                // both.
                                var eventIds = resultMultiGuestData.jewel_limited_clear_reward_event_info.Keys.ToList();
                                for (int i = 0; i < jewelCount; i++)
                                {
                                    jewelLimitedList.Add(new ExternalData.LimitedNekobaaDropData());
                                    jewelLimitedList[i].jewel_limited_clear = new System.Collections.Generic.Dictionary<string, Net.EventInfoData>();
                                    if (resultMultiGuestData.jewel_limited_clear_reward_event_info.ContainsKey(eventIds[i]))
                                    {
                                        jewelLimitedList[i].jewel_limited_clear.Add(eventIds[i], resultMultiGuestData.jewel_limited_clear_reward_event_info[eventIds[i]]);
                                    }

                                    // A guest never gets host rewards, so the host slot stays null
                                    // rather than holding an empty dictionary.
                                    jewelLimitedList[i].jewel_limited_host = null;

                                    jewelLimitedList[i].jewel_limited_allclear = new System.Collections.Generic.Dictionary<string, Net.EventInfoData>();
                                    if (resultMultiGuestData.jewel_limited_allclear_reward_event_info.ContainsKey(eventIds[i]))
                                    {
                                        jewelLimitedList[i].jewel_limited_allclear.Add(eventIds[i], resultMultiGuestData.jewel_limited_allclear_reward_event_info[eventIds[i]]);
                                    }
                                }

                                //Queueに積んでまとめて入れる。
                                foreach(var var in jewelLimitedList)
                                {
                                    // Each record joins whatever is already waiting in the queue,
                                    // so records left over from earlier results stay ahead of
                                    // these ones.
                                    ed.limitedNekobaaDataQueue.Enqueue(var);
                                }
                                // After at least one enqueue this test is always true, so the
                                // record at the head of the queue becomes the current drop data
                                // and the rest stay queued for later.
                                if (ed.limitedNekobaaDataQueue.Count > 0)
                                {
                                    ed.limitedNekobaaDropDatas = ed.limitedNekobaaDataQueue.Dequeue();
                                }
                            }
                            else
                            {
                                // On this path the clear dictionary is empty, the host slot is
                                // null and only the allclear rewards can carry entries.
                                ed.limitedNekobaaDropDatas.Set(resultMultiGuestData.jewel_limited_clear_reward_event_info, null, resultMultiGuestData.jewel_limited_allclear_reward_event_info);
                            }

                            // The value is the free-stone gain, measured as the returned free
                            // stone minus the free jewel held locally and clamped at zero. For
                            // example, 150 returned against 120 held gives 30, while 100 against
                            // 120 gives 0 instead of -20.
                            int totalStone = Mathf.Clamp(((int)playerStatusData.stone_free - (int)ed.getPlayerFreeJewel), 0, int.MaxValue);
                            // A guest gets no coin, exp, campaign or sub-mission data here. Both
                            // clear lists are the same list (the sub-missions as they stood),
                            // coins and exp are 0, multipliers are 1.0, and the rank before and
                            // after are both the current rank.
                            ed.missionResultData = new ExternalData.MissionResultData(
                                clearList,
                                clearList,
                                0,
                                0,
                                (float)ed.getPlayerExp,
                                1.0f,
                                1.0f,
                                1.0f,
                                totalStone,
                                (int)ed.getPlayerRank,
                                (int)ed.getPlayerRank,
                                0,
                                resultMultiGuestData.drop_event_info,
                                null,
                                null,
                                null,
                                null,
                                null,
                                meetingCount);

                            // The stored mission hash is reset before the save and deletion, so
                            // that the saved user info no longer points at the finished mission.
                            ed.userInfo.ResetMissionHash();
                            ed.SavePlayerData(resultMultiGuestData.item_save_info);

                            ed.DeleteMissionSaveData();

                            ed.userInfo.Save();
                            _success(resData);
                        }
                        break;
                    // A resource error still reaches _success, with resData holding the error
                    // reply, and no local state has been changed at that point.
                    case ResponseType.ResourceError:
                        _success(resData);
                        break;
                    // No callback runs on a network error.
                    case ResponseType.NetworkError:
                        break;
                }
            },
            (failedText) =>
            {
                // The delegate handed over on a transport failure resends the identical guest
                // result.
                cm.OpenNetwokError(() => { ResultMultiGuest(_hash, _leave_player_ids, _exclude_drop_units, _exclude_drop_gems, _success); });
            });
        }
        catch (UnityException) { }
    }

    /// <summary>
    /// Copies the box count and box hash from a guest result into this manager's fields. The host
    /// and solo variants write the same two fields.
    /// </summary>
    void SetResResultMultiGuest(ResResultMultiGuest resData)
    {
        box_count = resData.box_count;
        box_hash = resData.box_hash;
    }

    /// <summary>
    /// Submits the host's multiplayer result. Unlike the guest path, it computes sub-mission clears
    /// from the reply, applies campaign multipliers, reports the rank before and after, and updates
    /// mission progress and stage data.
    /// </summary>
    public void ResultMultiHost(string _hash, uint[] _mission_sub_id_list, uint _get_coin, ulong[] _leave_player_ids, Net.ExcludeDropUnitData[] _exclude_drop_units, Net.ExcludeDropGemData[] _exclude_drop_gems, System.Action<Net.CommonData> _success)
    {
        try {
            cm.ConnectOpen();
            var requestBodyData = new ResultMultiHostRequestBodyData(this, _hash, _mission_sub_id_list, _get_coin, _leave_player_ids, _exclude_drop_units, _exclude_drop_gems);
            var header = GetCommonRequestHeader(requestBodyData);
            hc.POST(syvalixURL + "api/mission/resultmultihost.json", header, requestBodyData, (successText) =>
            {
                resData = HttpConnect.JsonToObject<ResResultMultiHost>(successText);
                // The retry delegate resends the same host result with identical arguments.
                var resType = IsRequestOK(resData, () => { ResultMultiHost(_hash, _mission_sub_id_list, _get_coin, _leave_player_ids, _exclude_drop_units, _exclude_drop_gems, _success); });
                switch (resType)
                {
                    case ResponseType.Success:
                        {
                            resultMultiHostData = (ResResultMultiHost)resData;
                            // The mission info is looked up by ed.missionId, while the clear flags
                            // below come from selectMissionData, so both must describe the same
                            // mission for the indexes to line up.
                            MissionInfo missionInfo = ed.GetMissionInfo(ed.missionId);
                            SetResResultMultiHost(resultMultiHostData);

                            int meetingCount = resultMultiHostData.mission_meeting_event_info.Count;
                            List<bool> clearList = new List<bool>();
                            List<bool> subClearList = new List<bool>();
                            // コーステータスとサブステータスを構築
                            var completeClearIDs =
                              resultMultiHostData.mission_sub_event_info.Select(sub => sub.Value.mission_sub_id).ToList();
                            if (meetingCount <= 0)
                            {
                                meetingCount = 0;
                            }
                            // Here the loop bound is the selected mission's sub-mission count, and
                            // missionInfo.subMission is indexed by the same i, so missionInfo
                            // needs at least as many sub-missions as that count.
                            for (int i = 0; i < GameConfig.SUB_MISSION_MAX; i++)
                            {
                                if (ed.userInfo.selectMissionData.subMisisons.Count > i)
                                {
                                    clearList.Add(ed.userInfo.selectMissionData.subMisisons[i].clear);
                                    // A sub-mission counts as cleared this run when its id appears
                                    // among the mission_sub_id values of the returned events. For
                                    // example, ids [101, 102, 103] with returned [102] give
                                    // [false, true, false].
                                    subClearList.Add(completeClearIDs.Contains((uint)missionInfo.subMission[i].id));
                                }
                            }

                            Net.PlayerStatusData playerStatusData = resultMultiHostData.item_save_info.u_status;
                            ed.userInfo.AddSupportCharasToAlbum();
                            ed.SetCharaDropResultDatas(resultMultiHostData.item_save_info, resultMultiHostData.drop_event_info, false, resultMultiHostData.drop_luck_event_info);
                            // The host, unlike the guest, passes the drop-complete data and its
                            // events, so completion progress is updated only on the host and solo
                            // paths.
                            ed.UpdateMissionDropComplete(resultMultiHostData.u_mission_drop_complete, resultMultiHostData.drop_luck_event_info, resultMultiHostData.drop_complete_event_info);

                            int jewelCount = resultMultiHostData.jewel_limited_clear_reward_event_info.Count;
                            if (jewelCount > 0)
                            {
                                var jewelLimitedList = new System.Collections.Generic.List<ExternalData.LimitedNekobaaDropData>();
                                // The same per-event construction as the guest path is used,
                                // except that host rewards are also copied whenever the host
                                // dictionary holds the same event id.
                                var eventIds = resultMultiHostData.jewel_limited_clear_reward_event_info.Keys.ToList();
                                for (int i = 0; i < jewelCount; i++)
                                {
                                    jewelLimitedList.Add(new ExternalData.LimitedNekobaaDropData());
                                    jewelLimitedList[i].jewel_limited_clear = new System.Collections.Generic.Dictionary<string, Net.EventInfoData>();
                                    if (resultMultiHostData.jewel_limited_clear_reward_event_info.ContainsKey(eventIds[i]))
                                    {
                                        jewelLimitedList[i].jewel_limited_clear.Add(eventIds[i], resultMultiHostData.jewel_limited_clear_reward_event_info[eventIds[i]]);
                                    }

                                    // An empty host dictionary is created for each record, so the
                                    // host slot is never null on this path, even when it has no
                                    // entry.
                                    jewelLimitedList[i].jewel_limited_host = new System.Collections.Generic.Dictionary<string, Net.EventInfoData>();
                                    if (resultMultiHostData.jewel_limited_host_reward_event_info.ContainsKey(eventIds[i]))
                                    {
                                        jewelLimitedList[i].jewel_limited_host.Add(eventIds[i], resultMultiHostData.jewel_limited_host_reward_event_info[eventIds[i]]);
                                    }

                                    jewelLimitedList[i].jewel_limited_allclear = new System.Collections.Generic.Dictionary<string, Net.EventInfoData>();
                                    if (resultMultiHostData.jewel_limited_allclear_reward_event_info.ContainsKey(eventIds[i]))
                                    {
                                        jewelLimitedList[i].jewel_limited_allclear.Add(eventIds[i], resultMultiHostData.jewel_limited_allclear_reward_event_info[eventIds[i]]);
                                    }
                                }

                                //Queueに積んでまとめて入れる。
                                foreach (var var in jewelLimitedList)
                                {
                                    ed.limitedNekobaaDataQueue.Enqueue(var);
                                }

                                // As on the guest path, the head of the queue becomes the current
                                // drop data, and the remaining records wait for later.
                                if (ed.limitedNekobaaDataQueue.Count > 0)
                                {
                                    ed.limitedNekobaaDropDatas = ed.limitedNekobaaDataQueue.Dequeue();
                                }
                            }
                            else
                            {
                                //ここでJewel系の報酬データを渡す。
                                ed.limitedNekobaaDropDatas.Set(resultMultiHostData.jewel_limited_clear_reward_event_info, null, resultMultiHostData.jewel_limited_allclear_reward_event_info);
                            }

                            // The order of these three types does not matter for the result,
                            // because the returned campaign data is read back by key when the
                            // result is built.
                            var missionCampaignTypes = new GameConfig.MissionCampaignType[]
                            {
                                GameConfig.MissionCampaignType.CoinCampaign,
                                GameConfig.MissionCampaignType.ExpCampaign,
                                GameConfig.MissionCampaignType.CharaExpCampaign
                            };
                            // Every one of the three types requested here is indexed below, so the
                            // campaign lookup has to return a value for each of them.
                            var campaignData = ed.GetStageCampaignData((uint)ed.stageId, missionCampaignTypes);

                            // The stone gain is computed before SavePlayerData runs, using the
                            // same clamp as the guest path. For example, 80 returned against 60
                            // held gives 20.
                            int totalStone = Mathf.Clamp(((int)playerStatusData.stone_free - (int)ed.getPlayerFreeJewel), 0, int.MaxValue);
                            // The rank before is the locally held rank and the rank after is the
                            // rank from the reply, so a rank-up shows as two different values
                            // here. Coins and exp come from ed's helpers applied to the returned
                            // status.
                            ed.missionResultData = new ExternalData.MissionResultData(
                                clearList,
                                subClearList,
                                (float)ed.GetMissionCoins(playerStatusData),
                                (float)ed.GetMissionExp(playerStatusData),
                                (float)ed.getPlayerExp,
                                campaignData[GameConfig.MissionCampaignType.CoinCampaign],
                                campaignData[GameConfig.MissionCampaignType.ExpCampaign],
                                campaignData[GameConfig.MissionCampaignType.CharaExpCampaign],
                                totalStone,
                                (int)ed.getPlayerRank,
                                (int)playerStatusData.player_rank,
                                0,
                                resultMultiHostData.drop_event_info,
                                resultMultiHostData.stage_event_info,
                                null,
                                null,
                                resultMultiHostData.mission_sub_event_info,
                                resultMultiHostData.item_save_info.u_chara,
                                meetingCount);

                            // Everything from this point on persists state, and it happens only
                            // after missionResultData has captured the values as they were before
                            // saving.
                            ed.AddOrReplaceLimitedMissionInfo(resultMultiHostData.u_mission_limited);
                            ed.SavePlayerData(resultMultiHostData.item_save_info);
                            ed.SetPvPStaminaData(playerStatusData, false);

                            // Progress is recorded for ed.missionId with a count of 1 and the
                            // sub-mission ids cleared in this run. Stage data is reapplied
                            // afterwards, so it reflects the updated progress.
                            ed.UpdateMissionProgress(ed.missionId, 1, completeClearIDs);
                            ed.ApplyAllStageData();

                            ed.DeleteMissionSaveData();
                            ed.userInfo.Save();

                            _success(resData);
                        }
                        break;
                    // As on the guest path, a resource error goes to _success unchanged, and no
                    // state has been written.
                    case ResponseType.ResourceError:
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        break;
                }
            },
            (failedText) =>
            {
                cm.OpenNetwokError(() => { ResultMultiHost(_hash, _mission_sub_id_list, _get_coin, _leave_player_ids, _exclude_drop_units, _exclude_drop_gems, _success); });
            });
        }
        catch (UnityException) { }
    }

    void SetResResultMultiHost(ResResultMultiHost resData)
    {
        box_hash = resData.box_hash;
        box_count = resData.box_count;
    }

    /// <summary>
    /// Submits a solo mission result. It shares most steps with the host result, but also subtracts
    /// luck-drop jewels from the stone gain, passes bonus and rare-map events, and defers _success
    /// through ed.SetPlayAction.
    /// </summary>
    public void ResultSolo(string _hash, uint[] _mission_sub_id_list, uint _get_coin, Net.ExcludeDropUnitData[] _exclude_drop_units, Net.ExcludeDropGemData[] _exclude_drop_gems, System.Action<Net.CommonData> _success)
    {
        try {
            cm.ConnectOpen();
            var requestBodyData = new ResultSoloRequestBodyData(this, _hash, _mission_sub_id_list, _get_coin, _exclude_drop_units, _exclude_drop_gems);
            var header = GetCommonRequestHeader(requestBodyData);
            hc.POST(syvalixURL + "api/mission/resultsolo.json", header, requestBodyData, (successText) =>
            {
                resData = HttpConnect.JsonToObject<ResResultSolo>(successText);
                var resType = IsRequestOK(resData, () => { ResultSolo(_hash, _mission_sub_id_list, _get_coin, _exclude_drop_units, _exclude_drop_gems, _success); });
                switch (resType)
                {
                    case ResponseType.Success:
                        {
                            resultSoloData = (ResResultSolo)resData;
                            // Solo uses the same missionId and selectMissionData pairing as the
                            // host path, so the same alignment between their sub-mission lists is
                            // required.
                            MissionInfo missionInfo = ed.GetMissionInfo(ed.missionId);
                            SetResResultSolo(resultSoloData);

                            List<bool> clearList = new List<bool>();
                            List<bool> subClearList = new List<bool>();

                            // コーステータスとサブステータスを構築
                            var completeClearIDs =
                              resultSoloData.mission_sub_event_info.Select(sub => sub.Value.mission_sub_id).ToList();
                            for (int i = 0; i < GameConfig.SUB_MISSION_MAX; i++)
                            {
                                if (ed.userInfo.selectMissionData.subMisisons.Count > i)
                                {
                                    clearList.Add(ed.userInfo.selectMissionData.subMisisons[i].clear);
                                    subClearList.Add(completeClearIDs.Contains((uint)missionInfo.subMission[i].id));
                                }
                            }

                            // Unlike the host path, limited mission info is applied here, before
                            // the drop data and the result are built.
                            ed.AddOrReplaceLimitedMissionInfo(resultSoloData.u_mission_limited);

                            Net.PlayerStatusData playerStatusData = resultSoloData.item_save_info.u_status;
                            ed.userInfo.AddSupportCharasToAlbum();
                            ed.SetCharaDropResultDatas(resultSoloData.item_save_info, resultSoloData.drop_event_info, false, resultSoloData.drop_luck_event_info);
                            ed.UpdateMissionDropComplete(resultSoloData.u_mission_drop_complete, resultSoloData.drop_luck_event_info, resultSoloData.drop_complete_event_info);

                            var missionCampaignTypes = new GameConfig.MissionCampaignType[]
                            {
                                GameConfig.MissionCampaignType.CoinCampaign,
                                GameConfig.MissionCampaignType.ExpCampaign,
                                GameConfig.MissionCampaignType.CharaExpCampaign
                            };
                            var campaignData = ed.GetStageCampaignData((uint)ed.stageId, missionCampaignTypes);

                            // 入手運命石(LUCK)の合計数
                            int totalJewelOfLuckDrop = GetLuckDropJewelNum(resultSoloData);

                            // Luck-drop jewels are taken out of the stone gain before clamping.
                            // For example, 200 returned minus 150 held minus 20 from luck drops
                            // gives 30, and any negative result becomes 0.
                            int totalStone = Mathf.Clamp(((int)playerStatusData.stone_free - (int)ed.getPlayerFreeJewel) - totalJewelOfLuckDrop, 0, int.MaxValue);
                            ed.missionResultData = new ExternalData.MissionResultData(
                                clearList,
                                subClearList,
                                (float)ed.GetMissionCoins(playerStatusData),
                                (float)ed.GetMissionExp(playerStatusData),
                                (float)ed.getPlayerExp,
                                campaignData[GameConfig.MissionCampaignType.CoinCampaign],
                                campaignData[GameConfig.MissionCampaignType.ExpCampaign],
                                campaignData[GameConfig.MissionCampaignType.CharaExpCampaign],
                                totalStone,
                                (int)ed.getPlayerRank,
                                (int)playerStatusData.player_rank,
                                (uint)resultSoloData.sa_correction_jewel_rare,
                                resultSoloData.drop_event_info,
                                resultSoloData.stage_event_info,
                                resultSoloData.mission_bonus_event_info,
                                resultSoloData.rare_map_event_info,
                                resultSoloData.mission_sub_event_info,
                                resultSoloData.item_save_info.u_chara,
                                0);

                            // Solo always sets the drop data directly from the clear rewards, with
                            // null host and allclear slots, and never touches the queue that the
                            // multiplayer paths fill.
                            ed.limitedNekobaaDropDatas.Set(resultSoloData.jewel_limited_clear_reward_event_info, null, null);

                            ed.SetPvPStaminaData(playerStatusData, false);
                            ed.SavePlayerData(resultSoloData.item_save_info);

                            ed.UpdateMissionProgress(ed.missionId, 1, completeClearIDs);
                            ed.ApplyAllStageData();

                            ed.DeleteMissionSaveData();

                            ed.userInfo.Save();

                            // _success is not called here but handed to ed.SetPlayAction, so the
                            // caller is notified only when that stored action runs, while resData
                            // is read at that later time.
                            ed.SetPlayAction(() =>
                            {
                                _success(resData);
                            });
                        }
                        break;
                    case ResponseType.ResourceError:
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        break;
                }
            },
            (failedText) =>
            {
                cm.OpenNetwokError(() => { ResultSolo(_hash, _mission_sub_id_list, _get_coin, _exclude_drop_units, _exclude_drop_gems, _success); });
            });
        }
        catch (UnityException) { }
    }

    void SetResResultSolo(ResResultSolo resData)
    {
        box_hash = resData.box_hash;
        box_count = resData.box_count;
    }

    /// <summary>
    /// 入手した特殊報酬(LUCK)のジュエル数
    /// </summary>
    /// <param name="res"></param>
    /// <returns></returns>
    int GetLuckDropJewelNum(ResResultSolo res)
    {
        // The sum starts at zero, so a result with no luck drops adds nothing to the stone
        // calculation.
        int rtn = 0;

        // Only entries whose type equals 2 are summed, and each num is cast to int. For example,
        // entries (2, 5), (1, 3) and (2, 10) give 15.
        foreach (var luckDropEvent in res.drop_luck_event_info.Values)
        {
            if (luckDropEvent.type != 2)  // ジュエル以外は無視
            {
                continue;
            }

            rtn += (int)luckDropEvent.num;
        }

        return rtn;
    }

    /// <summary>
    /// Tells the server that this player is starting a multiplayer mission as a guest. No hash,
    /// enemy sets or drop lists are stored here, only the achievement tracker and the
    /// battle-interruption record.
    /// </summary>
    public void StartMultiGuest(System.Action<Net.CommonData> _success, System.Action<Net.CommonData> _failed)
    {
        try {
            cm.ConnectOpen();
            var requestBodyData = new StartMultiGuestRequestBodyData(this);
            var header = GetCommonRequestHeader(requestBodyData);
            hc.POST(syvalixURL + "api/mission/startmultiguest.json", header, requestBodyData, (successText) =>
            {
                resData = HttpConnect.JsonToObject<ResStartMultiGuest>(successText);
                // The delegate given here calls sm.LoadScene rather than repeating the request,
                // unlike the result and support-list calls.
                var resType = IsRequestOK(resData, () => { sm.LoadScene(); });
                switch (resType)
                {
                    case ResponseType.Success:
                        {
                            ed.subMissionAchievementInfo = new ExternalData.SubMissionAchievementInfo(ed.GetMissionInfo((uint)ed.userInfo.selectMissionData.mission_id).subMission);
                            //マルチプレイゲストの立ち回り情報を更新
                            var battleInterruptedData = Net.BattleInterruptedData.Load();
                            // The stored record is reloaded, reset to not use interruption, given
                            // the current multi team as start units and stamped with the running
                            // version, then saved before _success runs.
                            battleInterruptedData.useInterruption = false;
                            battleInterruptedData.startUnits = ed.getMultiTeamCharaData.ToArray();
                            battleInterruptedData.version = ProjectManager.instance.versionInfo.Version;
                            battleInterruptedData.Save();

                            _success(resData);
                        }
                        break;
                    // Both ResourceError and GameDataUpdate go to _failed, while a network error
                    // calls neither callback.
                    case ResponseType.ResourceError:
                        _failed(resData);
                        break;
                    case ResponseType.NetworkError:
                        break;
                    case ResponseType.GameDataUpdate:
                        _failed(resData);
                        break;
                }
            },
            (failedText) =>
            {
                cm.OpenNetwokError(() => { StartMultiGuest(_success, _failed); });
            });
        }
        catch (UnityException) { }
    }

    /// <summary>
    /// Starts a multiplayer mission as host. The hash, status and enemy sets from the reply become
    /// the local mission state, and the battle mode is switched to Multi before the user info is
    /// saved.
    /// </summary>
    public void StartMultiHost(uint _mission_id, ushort[] _camp_mission_ids, ulong[] _guest_player_id_list, System.Action<Net.CommonData> _success, System.Action<Net.CommonData> _failed)
    {
        try {
            cm.ConnectOpen();
            var requestBodyData = new StartMultiHostRequestBodyData(this, _mission_id, _camp_mission_ids, _guest_player_id_list);
            var header = GetCommonRequestHeader(requestBodyData);
            hc.POST(syvalixURL + "api/mission/startmultihost.json", header, requestBodyData, (successText) =>
            {
                resData = HttpConnect.JsonToObject<ResStartMultiHost>(successText);
                var resType = IsRequestOK(resData, () => { sm.LoadScene(); });

                switch (resType)
                {
                    case ResponseType.Success:
                        {
                            startMultiHostData = (ResStartMultiHost)resData;

                            // The returned status replaces the local one, and the returned hash is
                            // the value that the later result and rejoin calls are expected to
                            // carry.
                            ed.userInfo.playerData.u_status = startMultiHostData.u_status;
                            ed.userInfo.hash = startMultiHostData.hash;
                            ed.userInfo.enemySets = startMultiHostData.enemy_sets;
                            ed.subMissionAchievementInfo = new ExternalData.SubMissionAchievementInfo(ed.GetMissionInfo(_mission_id).subMission);

                            // The finish date is set from the raw reply, before the support
                            // characters and drop lists are touched.
                            SetAPIFinishDate(resData);

                            //アルバムにサポート情報を登録
                            ed.userInfo.SetSupportCharas(ed.getMultiTeamCharaData);

                            // A drop list is replaced only when the reply includes one, so a null
                            // in the reply leaves the previously stored list in place instead of
                            // clearing it.
                            if (startMultiHostData.drop_units != null)
                            {
                                ed.userInfo.dropUnitsData = new System.Collections.Generic.List<Net.DropUnitData>(startMultiHostData.drop_units);
                            }
                            if (startMultiHostData.drop_gems != null)
                            {
                                ed.userInfo.dropGemsData = new System.Collections.Generic.List<Net.DropGemData>(startMultiHostData.drop_gems);
                            }

                            // The battle mode is set before Save, so the persisted user info is
                            // saved while the mode is already Multi.
                            ed.battleMode = GameConfig.BattleMode.Multi;
                            ed.userInfo.Save();

                            //マルチプレイホストの立ち回り情報を更新
                            var battleInterruptedData = Net.BattleInterruptedData.Load();
                            battleInterruptedData.useInterruption = false;
                            battleInterruptedData.startUnits = ed.getMultiTeamCharaData.ToArray();
                            battleInterruptedData.version = ProjectManager.instance.versionInfo.Version;
                            battleInterruptedData.Save();

                            _success(resData);
                        }
                        break;
                    case ResponseType.ResourceError:
                        _failed(resData);
                        break;
                    case ResponseType.NetworkError:
                        break;
                    case ResponseType.GameDataUpdate:
                        _failed(resData);
                        break;
                }
            },
            (failedText) =>
            {
                cm.OpenNetwokError(() => { StartMultiHost(_mission_id, _camp_mission_ids, _guest_player_id_list, _success, _failed); });
            });
        }
        catch (UnityException) { }
    }

    /// <summary>
    /// Starts a solo mission with a chosen support character. Its success path mirrors the host's,
    /// except that it clears the support-list throttle, keeps only the chosen support character,
    /// and sends resource errors to _success.
    /// </summary>
    public void StartSolo(uint _mission_id, ushort[] _camp_mission_ids, ulong _support_player_id, uint _support_chara_id, uint _support_chara_level, uint _support_skill_level, uint _support_ability_count, uint _support_luck, uint _add_friend_point, System.Action<Net.CommonData> _success)
    {
        try {
            cm.ConnectOpen();
            var requestBodyData = new StartSoloRequestBodyData(this, _mission_id, _camp_mission_ids, _support_player_id, _support_chara_id, _support_chara_level, _support_skill_level, _support_ability_count, _support_luck, _add_friend_point);
            var header = GetCommonRequestHeader(requestBodyData);
            hc.POST(syvalixURL + "api/mission/startsolo.json", header, requestBodyData, (successText) =>
            {
                resData = HttpConnect.JsonToObject<ResStartSolo>(successText);
                var resType = IsRequestOK(resData, () => { sm.LoadScene(); });
                switch (resType)
                {
                    // The throttle is reset first, so the next CheckUpdateSupportList call almost
                    // certainly returns true and a fresh support list gets fetched after this
                    // battle.
                    case ResponseType.Success:
                        {
                            // バトル開始したら次呼び出すまでは最短で戻す
                            ResetUpdateSupportListTime();

                            startSoloData = (ResStartSolo)resData;

                            ed.userInfo.playerData.u_status = startSoloData.u_status;
                            ed.userInfo.hash = startSoloData.hash;
                            ed.userInfo.enemySets = startSoloData.enemy_sets;
                            ed.subMissionAchievementInfo = new ExternalData.SubMissionAchievementInfo(ed.GetMissionInfo(_mission_id).subMission);

                            SetAPIFinishDate(resData);

                            // ソロ時は出撃キャラ以外を外す
                            ed.userInfo.SetSupportCharas(_support_chara_id);

                            // As on the host path, a missing drop list in the reply keeps the one
                            // already stored.
                            if (startSoloData.drop_units != null)
                            {
                                ed.userInfo.dropUnitsData = new System.Collections.Generic.List<Net.DropUnitData>(startSoloData.drop_units);
                            }
                            if (startSoloData.drop_gems != null)
                            {
                                ed.userInfo.dropGemsData = new System.Collections.Generic.List<Net.DropGemData>(startSoloData.drop_gems);
                            }

                            ed.userInfo.Save();

                            var battleInterruptedData = Net.BattleInterruptedData.Load();
                            battleInterruptedData.useInterruption = false;
                            // Solo records the current team plus the friend character as the start
                            // units, where the multiplayer paths record the multi team.
                            battleInterruptedData.startUnits = ed.getCurrentTeamAddFriendCharaDatas;
                            battleInterruptedData.version = ProjectManager.instance.versionInfo.Version;
                            battleInterruptedData.Save();

                            _success(resData);
                        }
                        break;
                    // Unlike StartMultiHost, a resource error goes to _success, so callers must
                    // inspect resData to tell it apart from success.
                    case ResponseType.ResourceError:
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        break;
                }
            },
            (failedText) =>
            {
                cm.OpenNetwokError(() => { StartSolo(_mission_id, _camp_mission_ids, _support_player_id, _support_chara_id, _support_chara_level, _support_skill_level, _support_ability_count, _support_luck, _add_friend_point, _success); });
            });
        }
        catch (UnityException) { }
    }

    /// <summary>
    /// Setting the stamp to zero makes the elapsed time in CheckUpdateSupportList equal to the
    /// current time, which exceeds any realistic minimum.
    /// </summary>
    private void ResetUpdateSupportListTime()
    {
        new_support_update_time = 0;
    }

    /// <summary>
    /// The stamp is taken from TimeUtility.GetNowTime, in whatever unit that returns, and
    /// CheckUpdateSupportList compares against it in the same unit.
    /// </summary>
    private void UpdateSupportListTime()
    {
        new_support_update_time = TimeUtility.GetNowTime();
    }

    /// <summary>
    /// Returns true when no list is cached, when the cached list has fewer than 5 entries, or when
    /// more time has passed since the last fetch than MinSupportUpdateTime allows.
    /// </summary>
    public bool CheckUpdateSupportList()
    {
        if (supportListData == null)
        {
            return true;
        }

        // A short list is always refetched, whatever its age. For example, 4 cached supports cause
        // a fetch even right after the last one.
        if (supportListData.support_list.Count < 5)
        {
            return true;
        }

        // サポート取得から一定時間が経過していれば更新する
        int now_time = TimeUtility.GetNowTime();
        // With the stamp at 1000 and the current time at 1030, the elapsed time is 30.
        int time = now_time - new_support_update_time;

        // The comparison is strict, so an elapsed time exactly equal to MinSupportUpdateTime still
        // returns false.
        if (time > MinSupportUpdateTime)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Fetches the support list. On success it stamps the fetch time and caches the reply for
    /// CheckUpdateSupportList.
    /// </summary>
    public void SupportList(System.Action<Net.CommonData> _success)
    {
        try {
            cm.ConnectOpen();
            var requestBodyData = new SupportListRequestBodyData(this);
            var header = GetCommonRequestHeader(requestBodyData);
            hc.POST(syvalixURL + "api/mission/supportlist.json", header, requestBodyData, (successText) =>
            {
                resData = HttpConnect.JsonToObject<ResSupportList>(successText);
                var resType = IsRequestOK(resData, () => { SupportList(_success); });
                switch (resType)
                {
                    // The stamp is taken before caching, so the throttle counts from the moment
                    // the reply was handled.
                    case ResponseType.Success:
                        UpdateSupportListTime();
                        supportListData = (ResSupportList)resData;
                        _success(resData);
                        break;
                    // A resource error reaches _success without updating the cache or the stamp,
                    // so the next check still sees the old state.
                    case ResponseType.ResourceError:
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        break;
                }
            },
            (failedText) =>
            {
                cm.OpenNetwokError(() => { SupportList(_success); });
            });
        }
        catch (UnityException) { }
    }

    /// <summary>
    /// Sends a tap-multi notice for the given scene. It stores nothing locally and passes any
    /// classified reply except a network error to _success.
    /// </summary>
    public void TapMulti(TapMultiScene _scene, System.Action<Net.CommonData> _success)
    {
        try {
            cm.ConnectOpen();
            var requestBodyData = new TapMultiRequestBodyData(this, _scene);
            var header = this.GetCommonRequestHeader(requestBodyData);
            this.hc.POST(this.syvalixURL + "api/mission/tapmulti.json", header, requestBodyData, (string successText) => {
                this.resData = HttpConnect.JsonToObject<Net.CommonData>(successText);
                var resType = IsRequestOK(resData, () => { TapMulti(_scene, _success); });
                switch (resType)
                {
                    case ResponseType.Success:
                        _success(resData);
                        break;
                    // GameDataUpdate and ResourceError share the success callback, so the caller
                    // has to tell them apart through resData.
                    case ResponseType.GameDataUpdate:
                    case ResponseType.ResourceError:
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        break;
                }
            },
            (string failedText) => {
                cm.OpenNetwokError(() => { TapMulti(_scene, _success); });
            });
        }
        catch (UnityException) { }
    }
}
