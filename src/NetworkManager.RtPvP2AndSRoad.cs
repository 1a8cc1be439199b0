/*
 * Sends the two-player real-time battle, quest and Android purchase-check requests to the server
 * and applies each response to ed's state. Every public method follows one path: call
 * cm.ConnectOpen, build a request body and a header derived from it, POST both to syvalixURL plus
 * an endpoint path, parse the JSON into the shared resData member, and switch on the verdict of
 * IsRequestOK. On Success each method writes response data into ed and then calls _success; on
 * ResourceError it calls _success with the response; on NetworkError it calls nothing. A transport
 * failure opens cm.OpenNetwokError with a retry that re-calls the same method with the same
 * arguments. resData, resultSRoadData, startSRoadData, androidCheckData, box_hash and box_count
 * are class members, so each new response overwrites what an earlier call left there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Net;
using System.Linq;

public partial class NetworkManager : SingleObject<NetworkManager> {

    #region リアルタイム対戦2p
    /// <summary>
    /// リアルタイム対戦2p 練習開始ゲスト
    /// </summary>
    /// <param name="_rtpvp2_id"></param>
    /// <param name="_success"></param>
    public void RtPvP2PracticeStartGuest(uint _rtpvp2_id, Action<CommonData> _success) {
        // A UnityException thrown inside this block is caught and dropped, so in that case neither
        // _success nor the retry dialog runs. The same try/catch shape wraps every request method
        // below.
        try {
            cm.ConnectOpen(null);
            // The guest practice start sends only the battle id; unlike the non-practice start
            // further down, no season id goes into the body.
            var bodyData = new RtPvP2PracticeStartGuestRequestBodyData(this, _rtpvp2_id);
            // The header is built from the finished body object, so the body must exist before
            // this call.
            var headerData = GetCommonRequestHeader(bodyData);

            hc.POST(syvalixURL + "api/rtpvp2/practicestartguest.json", headerData, bodyData, successText => {
                // The parsed response goes into the shared resData member, which the switch below
                // reads and passes to _success.
                resData = HttpConnect.JsonToObject<ResRtPvP2PracticeStartGuest>(successText);

                Action reqResult = () => {
                    // リクエストに成功した時の処理
                };
                // Only Success, ResourceError and NetworkError are handled; any other verdict
                // leaves the switch without calling _success.
                switch (IsRequestOK(resData, reqResult)) {
                    case ResponseType.Success:
                        // On success the selected league data is stored into userInfo through
                        // Clone, the matching flag is raised and the selected season type is kept
                        // as its integer value.
                        ed.userInfo.rtpvp2Data     = ed.selectedLeaguePlayerLeagueData.Clone();
                        ed.userInfo.isMatchingHash = true;
                        ed.userInfo.leagueSeasonType = (int)ed.selectedSeasonType;
                        // Save runs before _success, so the callback runs only after the updated
                        // userInfo has been saved.
                        ed.userInfo.Save();
                        _success(resData);
                        break;
                    case ResponseType.ResourceError:
                        // リソースエラー
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        // 接続エラー
                        break;
                }
            }, failedText => {
                cm.OpenNetwokError(() => {
                    // The retry closure holds the original arguments and re-enters this method
                    // from the top, including cm.ConnectOpen.
                    RtPvP2PracticeStartGuest(_rtpvp2_id, _success);
                });
            });
        } catch (UnityException) {
        }
    }

    /// <summary>
    /// リアルタイム対戦2p 練習開始ホスト
    /// </summary>
    /// <param name="_rtpvp2_id"></param>
    /// <param name="_opponent_player_id"></param>
    /// <param name="_hash"></param>
    /// <param name="_success"></param>
    public void RtPvP2PracticeStartHost(uint _rtpvp2_id, ulong _opponent_player_id, string _hash, Action<CommonData> _success, Action _exitScene) {
        // The host variant also sends the opponent's player id and the hash, and hands _exitScene
        // to IsRequestOK.
        try {
            cm.ConnectOpen(null);
            var bodyData = new RtPvP2PracticeStartHostRequestBodyData(this, _rtpvp2_id, _opponent_player_id, _hash);
            var headerData = GetCommonRequestHeader(bodyData);

            hc.POST(syvalixURL + "api/rtpvp2/practicestarthost.json", headerData, bodyData, successText => {
                resData = HttpConnect.JsonToObject<ResRtPvP2PracticeStartHost>(successText);

                Action reqResult = () => {
                    // リクエストに成功した時の処理
                };

                // Unlike the guest call, _exitScene is passed as a third argument to IsRequestOK;
                // what it does with it is decided inside that method.
                switch (IsRequestOK(resData, reqResult, _exitScene)) {
                    case ResponseType.Success:
                        ed.userInfo.rtpvp2Data = ed.selectedLeaguePlayerLeagueData.Clone();
                        ed.userInfo.isMatchingHash = true;
                        ed.userInfo.leagueSeasonType = (int)ed.selectedSeasonType;
                        // The host path also calls SetAPIFinishDate with the response before
                        // saving; the guest paths skip this step.
                        SetAPIFinishDate(resData);
                        ed.userInfo.Save();
                        _success(resData);
                        break;
                    case ResponseType.ResourceError:
                        // リソースエラー
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        // 接続エラー
                        break;
                }
            }, failedText => {
                cm.OpenNetwokError(() => {
                    // The retry passes _exitScene through unchanged so the repeated request keeps
                    // the same exit action.
                    RtPvP2PracticeStartHost(_rtpvp2_id, _opponent_player_id, _hash, _success, _exitScene);
                });
            });
        } catch (UnityException) {
        }
    }

    /// <summary>
    /// リアルタイム対戦2p 累計ランキング取得
    /// </summary>
    /// <param name="_rtpvp_id"></param>
    /// <param name="_success"></param>
    public void RtPvP2RRankingTotal(uint _rtpvp_id, Action<CommonData> _success) {
        // Fetches one ranking list for the given id and stores it for the caller; nothing is saved
        // to userInfo here.
        try {
            cm.ConnectOpen(null);
            var bodyData = new RtPvP2RRankingTotalBodyData(this, _rtpvp_id);
            var headerData = GetCommonRequestHeader(bodyData);

            hc.POST(syvalixURL + "api/rtpvp2/rrankingtotal.json", headerData, bodyData, successText => {
                resData = HttpConnect.JsonToObject<ResRtPvP2RRankingTotal>(successText);

                Action reqResult = () => {
                    // リクエストに成功した時の処理
                };

                var resType = IsRequestOK(resData, reqResult);
                switch (resType) {
                    case ResponseType.Success:
                        // The cast relies on resData having just been parsed as
                        // ResRtPvP2RRankingTotal above.
                        var resData4 = (ResRtPvP2RRankingTotal)resData;
                        // The list is stored in ed.rRankingTotalList; the title-based total
                        // ranking further down writes to ed.tRankingTotalList instead.
                        ed.rRankingTotalList = resData4.ranking_list;
                        _success(resData);
                        break;
                    case ResponseType.ResourceError:
                        // リソースエラー
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        // 接続エラー
                        break;
                }
            }, failedText => {
                cm.OpenNetwokError(() => {
                    RtPvP2RRankingTotal(_rtpvp_id, _success);
                });
            });
        } catch (UnityException) {
        }
    }
    
    /// <summary>
    /// リアルタイム対戦2p 結果登録
    /// </summary>
    /// <param name="_hash"></param>
    /// <param name="_result"></param>
    /// <param name="_giveup_type"></param>
    /// <param name="_turn"></param>
    /// <param name="_cattack"></param>
    /// <param name="_result_info"></param>
    /// <param name="_success"></param>
    public void RtPvP2Result(
    string _hash,
    uint _result,
    uint _giveup_type,
    uint _turn,
    uint _cattack,
    string _result_info,
    Action<CommonData> _success) {
        // Registers the outcome of a two-player match and, on success, applies the returned result
        // data and status to ed before clearing the locally kept match result.
        try {
            cm.ConnectOpen(null);
            // All six values go into the body as given; no range checks happen on this side.
            var bodyData = new RtPvP2ResultRequestBodyData(this, _hash, _result, _giveup_type, _turn, _cattack, _result_info);
            var headerData = GetCommonRequestHeader(bodyData);

            hc.POST(syvalixURL + "api/rtpvp2/result.json", headerData, bodyData, successText => {
                resData = HttpConnect.JsonToObject<ResRtPvP2Result>(successText);

                Action reqResult = () => {
                    // リクエストに成功した時の処理
                };
                var resType = IsRequestOK(resData, reqResult);
                switch (resType) {
                    case ResponseType.Success:
                        var resData8 = (ResRtPvP2Result)resData;
                        // The win, draw and lose result infos are all kept from one response,
                        // whatever the actual outcome was.
                        ed.win_result_info = resData8.win_result_info;
                        ed.draw_result_info = resData8.draw_result_info;
                        ed.lose_result_info = resData8.lose_result_info;
                        ed.u_rtpvp = resData8.u_rtpvp2;
                        // The returned status is applied with false as the second argument, then
                        // the three correction values are handed to the league result data.
                        ed.SetRtPvP2Data(resData8.u_status, false);
                        ed.leagueResultData.SetTokkouData(resData8.sa_correction_title_pt, resData8.sa_correction_ranking_pt, resData8.sa_correction_jewel_special);
                        ed.userInfo.UpdateLeagueInfo(resData8.u_rtpvp2);
                        // isCharaBoost is recomputed here, after the status and league info from
                        // this response have been written.
                        ed.isCharaBoost = ed.IsCharacterBoost();

                        // Clears the UIManager flag isFinishLeagueResultFriendRequest; SetData
                        // below resets the same flag.
                        SingleObject<UIManager>.instance.isFinishLeagueResultFriendRequest = false;

                        // userInfo is saved first and the league result data deleted afterwards,
                        // both before the caller is notified.
                        ed.userInfo.Save();
                        ed.DeleteLeagueResultData();

                        _success(resData);
                        break;
                    case ResponseType.ResourceError:
                        // リソースエラー
                        ed.DeleteLeagueSaveData();
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        // 接続エラー
                        break;
                }
            }, failedText => {
                cm.OpenNetwokError(() => {
                    RtPvP2Result(_hash, _result, _giveup_type, _turn, _cattack, _result_info, _success);
                });
            });
        } catch (UnityException) {
        }
    }

    /// <summary>
    /// リアルタイム対戦2p 開始ゲスト
    /// </summary>
    /// <param name="_rtpvp2_id"></param>
    /// <param name="_season_id"></param>
    /// <param name="_success"></param>
    public void RtPvP2StartGuest(uint _rtpvp2_id, uint _season_id, Action<CommonData> _success) {
        // Same flow as the practice guest start, but the body also carries the season id.
        try {
            cm.ConnectOpen(null);
            var bodyData = new RtPvP2StartGuestRequestBodyData(this, _rtpvp2_id, _season_id);
            var headerData = GetCommonRequestHeader(bodyData);

            hc.POST(syvalixURL + "api/rtpvp2/startguest.json", headerData, bodyData, successText => {
                resData = HttpConnect.JsonToObject<ResRtPvP2StartGuest>(successText);

                Action reqResult = () => {
                    // リクエストに成功した時の処理
                };
                switch (IsRequestOK(resData, reqResult)) {
                    case ResponseType.Success:
                        // The stored values match the practice start: the selected league data
                        // through Clone, the matching flag and the season type as an integer.
                        ed.userInfo.rtpvp2Data      = ed.selectedLeaguePlayerLeagueData.Clone();
                        ed.userInfo.isMatchingHash  = true;
                        ed.userInfo.leagueSeasonType = (int)ed.selectedSeasonType;
                        ed.userInfo.Save();
                        _success(resData);
                        break;
                    case ResponseType.ResourceError:
                        // リソースエラー
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        // 接続エラー
                        break;
                }
            }, failedText => {
                cm.OpenNetwokError(() => {
                    RtPvP2StartGuest(_rtpvp2_id, _season_id, _success);
                });
            });
        } catch (UnityException) {
        }
    }

    /// <summary>
    /// リアルタイム対戦2p 開始ホスト
    /// </summary>
    /// <param name="_rtpvp2_id"></param>
    /// <param name="_season_id"></param>
    /// <param name="_opponent_player_id"></param>
    /// <param name="_hash"></param>
    /// <param name="_success"></param>
    public void RtPvP2StartHost(uint _rtpvp2_id, uint _season_id, ulong _opponent_player_id, string _hash, Action<CommonData> _success, Action _exitScene) {
        // Same flow as the practice host start plus a season id in the body; _exitScene again goes
        // to IsRequestOK.
        try {
            cm.ConnectOpen(null);
            var bodyData = new RtPvP2StartHostRequestBodyData(this, _rtpvp2_id, _season_id, _opponent_player_id, _hash);
            var headerData = GetCommonRequestHeader(bodyData);

            hc.POST(syvalixURL + "api/rtpvp2/starthost.json", headerData, bodyData, successText => {
                resData = HttpConnect.JsonToObject<ResRtPvP2StartHost>(successText);

                Action reqResult = () => {
                    // リクエストに成功した時の処理
                };

                switch (IsRequestOK(resData, reqResult, _exitScene)) {
                    case ResponseType.Success:
                        ed.userInfo.rtpvp2Data      = ed.selectedLeaguePlayerLeagueData.Clone();
                        ed.userInfo.isMatchingHash  = true;
                        ed.userInfo.leagueSeasonType = (int)ed.selectedSeasonType;
                        // SetAPIFinishDate runs before Save, matching the practice host path.
                        SetAPIFinishDate(resData);
                        ed.userInfo.Save();
                        _success(resData);
                        break;
                    case ResponseType.ResourceError:
                        // リソースエラー
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        // 接続エラー
                        break;
                }
            }, failedText => {
                cm.OpenNetwokError(() => {
                    // The retry carries all six arguments, including _exitScene, into the repeated
                    // call.
                    RtPvP2StartHost(_rtpvp2_id, _season_id, _opponent_player_id, _hash, _success, _exitScene);
                });
            });
        } catch (UnityException) {
        }
    }

    /// <summary>
    /// リアルタイム対戦2p 順位前後ランキング取得
    /// </summary>
    /// <param name="_rtpvp2_id"></param>
    /// <param name="_title_id"></param>
    /// <param name="_success"></param>
    public void RtPvP2TRankingAround(uint _rtpvp2_id, uint _title_id, Action<CommonData> _success) {
        // Fetches the ranking around the player's position for a battle id and title id and stores
        // the list in ed.tRankingAroundList.
        try {
            cm.ConnectOpen(null);
            var bodyData = new RtPvP2TRankingAroundBodyData(this, _rtpvp2_id, _title_id);
            var headerData = GetCommonRequestHeader(bodyData);

            hc.POST(syvalixURL + "api/rtpvp2/trankingaround.json", headerData, bodyData, successText => {
                resData = HttpConnect.JsonToObject<ResRtPvP2TRankingAround>(successText);

                Action reqResult = () => {
                    // リクエストに成功した時の処理
                };

                var resType = IsRequestOK(resData, reqResult);
                switch (resType) {
                    case ResponseType.Success:
                        // The cast depends on the parse directly above using
                        // ResRtPvP2TRankingAround.
                        var resData6 = (ResRtPvP2TRankingAround)resData;
                        ed.tRankingAroundList = resData6.ranking_list;
                        _success(resData);
                        break;
                    case ResponseType.ResourceError:
                        // リソースエラー
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        // 接続エラー
                        break;
                }
            }, failedText => {
                cm.OpenNetwokError(() => {
                    RtPvP2TRankingAround(_rtpvp2_id, _title_id, _success);
                });
            });
        } catch (UnityException) {
        }
    }

    /// <summary>
    /// リアルタイム対戦2p 累計ランキング取得
    /// </summary>
    /// <param name="_rtpvp_id"></param>
    /// <param name="_title_id"></param>
    /// <param name="_success"></param>
    public void RtPvP2TRankingTotal(uint _rtpvp_id, uint _title_id, Action<CommonData> _success) {
        // Fetches the title-based total ranking and stores the returned list in
        // ed.tRankingTotalList; no userInfo save follows.
        try {
            cm.ConnectOpen(null);
            var bodyData = new RtPvP2TRankingTotalBodyData(this, _rtpvp_id, _title_id);
            var headerData = GetCommonRequestHeader(bodyData);

            hc.POST(syvalixURL + "api/rtpvp2/trankingtotal.json", headerData, bodyData, successText => {
                resData = HttpConnect.JsonToObject<ResRtPvP2TRankingTotal>(successText);

                Action reqResult = () => {
                    // リクエストに成功した時の処理
                };

                var resType = IsRequestOK(resData, reqResult);
                switch (resType) {
                    case ResponseType.Success:
                        var resData4 = (ResRtPvP2TRankingTotal)resData;
                        // Writing this list replaces any list held from a previous call.
                        ed.tRankingTotalList = resData4.ranking_list;
                        _success(resData);
                        break;
                    case ResponseType.ResourceError:
                        // リソースエラー
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        // 接続エラー
                        break;
                }
            }, failedText => {
                cm.OpenNetwokError(() => {
                    RtPvP2TRankingTotal(_rtpvp_id, _title_id, _success);
                });
            });
        } catch (UnityException) {
        }
    }

    /// <summary>
    /// リアルタイム対戦2p TOP取得
    /// </summary>
    /// <param name="_rtpvp2_id"></param>
    /// <param name="_isDeleteHash"></param>
    /// <param name="_success"></param>
    public void RtPvP2Top(uint _rtpvp2_id, bool _isDeleteHash, Action<CommonData> _success) {
        // Loads the league top data; _isDeleteHash is only forwarded to SetData, which decides
        // whether to delete all stored league result data.
        try {
            cm.ConnectOpen(null);
            var bodyData = new RtPvP2TopRequestBodyData(this, _rtpvp2_id);
            var headerData = GetCommonRequestHeader(bodyData);

            hc.POST(syvalixURL + "api/rtpvp2/top.json", headerData, bodyData, successText => {
                resData = HttpConnect.JsonToObject<ResRtPvP2Top>(successText);

                Action reqResult = () => { };
                // The top request is the only one here besides the light variant that handles a
                // GameDataUpdate verdict; it simply passes the response to _success.
                var resResult = IsRequestOK(resData, reqResult);
                switch (resResult) {
                    case ResponseType.Success:
                        SetData(resData, _isDeleteHash);
                        _success(resData);
                        break;
                    case ResponseType.ResourceError:
                        // リソースエラー
                        if (resData.status_code == 554) {
                            // Only for status code 554 is the response still applied through
                            // SetData before the callback; other resource errors leave ed
                            // unchanged.
                            SetData(resData, _isDeleteHash);
                        }

                        _success(resData);
                        break;
                    case ResponseType.GameDataUpdate:
                        // 強制アップデート
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        // 接続エラー
                        break;
                }
            }, failedText => {
                cm.OpenNetwokError(() => {
                    RtPvP2Top(_rtpvp2_id, _isDeleteHash, _success);
                });
            });
        } catch (UnityException) {
        }
    }
    /// <summary>
    /// Applies a top response to ed; the cast assumes the caller passes a ResRtPvP2Top, as
    /// RtPvP2Top does.
    /// </summary>
    private void SetData(CommonData resData, bool _isDeleteHash) {
        var resData8 = (ResRtPvP2Top)resData;
        // A null or empty u_rtpvp2 keeps the previous ed.u_rtpvp, so UpdateLeagueInfo below may
        // run on data from an earlier call.
        if (resData8.u_rtpvp2 != null && 0 < resData8.u_rtpvp2.Count) {
            ed.u_rtpvp         = resData8.u_rtpvp2;
        } 
        // The selected season id, cycle id and season type are reset to the currently open league,
        // replacing any earlier selection.
        ed.selectedSeasonId = ed.getOpenLeagueSeasonId;
        ed.selectedCycleId  = ed.getOpenLeagueCycleId;
        ed.selectedSeasonType = ed.GetCurrentLeagueSeasonType(ed.getLeagueOpenData);
        
        ed.userInfo.UpdateLeagueInfo(ed.u_rtpvp);

        SingleObject<UIManager>.instance.isFinishLeagueResultFriendRequest = false;
        // Special rules and matching points are recalculated after the league info update, so they
        // see this response's values.
        ed.SetCurrentSpecialRules();
        ed.SetLeagueMatchingPoint();

        // All league result data is deleted only when the caller asked for it; Save then persists
        // userInfo either way.
        if(_isDeleteHash) {
            ed.DeleteAllLeagueResultData();            
        }
        ed.userInfo.Save();
    }

    /// <summary>
    /// リアルタイム対戦2p TOP Light取得
    /// </summary>
    /// <param name="_rtpvp2_id"></param>
    /// <param name="_isDeleteHash"></param>
    /// <param name="_success"></param>
    public void RtPvP2TopLight(uint _rtpvp2_id, bool _isDeleteHash, Action<CommonData> _success) {
        // Lighter variant of the top call: it applies only the light league data and matching
        // points, not the season selection or league info.
        try {
            cm.ConnectOpen(null);
            var bodyData = new RtPvP2TopLightRequestBodyData(this, _rtpvp2_id);
            var headerData = GetCommonRequestHeader(bodyData);

            hc.POST(syvalixURL + "api/rtpvp2/toplight.json", headerData, bodyData, successText => {
                resData = HttpConnect.JsonToObject<ResRtPvP2TopLight>(successText);

                Action reqResult = () => {
                    // リクエストに成功した時の処理

                };
                var resResult = IsRequestOK(resData, reqResult);
                switch (resResult) {
                    case ResponseType.Success:
                        var resData2 = (ResRtPvP2TopLight)resData;
                        // The light data is applied before the matching points are recalculated,
                        // mirroring the order in SetData.
                        ed.SetLeagueLightData(resData2.u_rtpvp2_light);
                        ed.SetLeagueMatchingPoint();
                        // The optional deletion happens before Save, so a saved userInfo never
                        // still holds the deleted result data.
                        if(_isDeleteHash) {
                            ed.DeleteAllLeagueResultData();            
                        }
                        ed.userInfo.Save();
                        _success(resData);
                        break;
                    case ResponseType.GameDataUpdate:
                        // 強制アップデート
                        _success(resData);
                        break;
                    // Unlike RtPvP2Top, a resource error here never applies any of the response.
                    case ResponseType.ResourceError:
                        // リソースエラー
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        // 接続エラー
                        break;
                }
            }, failedText => {
                cm.OpenNetwokError(() => {
                    RtPvP2TopLight(_rtpvp2_id, _isDeleteHash, _success);
                });
            });
        } catch (UnityException) {
        }
    }
    #endregion

    #region クエスト
    /// <summary>
    /// クエスト挑戦中断API
    /// </summary>
    /// <param name="_hash"></param>
    /// <param name="_team_order"></param>
    /// <param name="_analysis"></param>
    /// <param name="_giveup_type"></param>
    /// <param name="_clear_map"></param>
    /// <param name="_success"></param>
    public void GiveUpSRoad(
    string _hash,
    string _team_order,
    string _analysis,
    ushort _giveup_type,
    ushort _clear_map,
    Action<CommonData> _success) {
        // Abandons a quest run and builds a result screen record from the server's reply, using
        // the sub mission clear states recorded before the run.
        try {
            cm.ConnectOpen(null);
            var bodyData = new GiveUpSRoadRequestBodyData(this, _hash, _team_order, _analysis, _giveup_type, _clear_map);
            var headerData = GetCommonRequestHeader(bodyData);

            hc.POST(syvalixURL + "api/sroad/giveup.json", headerData, bodyData, successText => {
                resData = HttpConnect.JsonToObject<ResGiveUpSRoad>(successText);

                // Here IsRequestOK receives a closure that repeats the whole give-up request with
                // the same arguments instead of a no-op.
                var resType = IsRequestOK(resData, () => {
                    GiveUpSRoad(_hash, _team_order, _analysis, _giveup_type, _clear_map, _success);
                });
                switch (resType) {
                    case ResponseType.Success:
                        var resData4 = (ResGiveUpSRoad)resData;
                        List<bool> missionSubTeamKeyList = new List<bool>();
                        List<bool> missionSubClearList = new List<bool>();
                        // Both lists take the stored clear flag of the first three sub missions,
                        // so a give-up reports no new clears; subMisisons must hold at least three
                        // entries.
                        for (int i = 0; 3 > i; i++) {
                            missionSubTeamKeyList.Add(ed.userInfo.selectMissionData.subMisisons[i].clear); // 一回目のクリア状態のまま反映
                            missionSubClearList.Add(ed.userInfo.selectMissionData.subMisisons[i].clear);
                        }
                        // The returned status feeds the coin and experience rewards and the new
                        // player rank in the result below.
                        var resuserData = resData4.item_save_info.u_status;

                        // Drop results are set with an empty event dictionary and false, so no
                        // event data comes from this path.
                        ed.SetCharaDropResultDatas(resData4.item_save_info, new Dictionary<string, EventInfoData>(), false);

                        // Campaign multipliers are fixed at 1f and the drop, mission, bonus and
                        // hit infos are null; getPlayerExp and getPlayerRank are read before
                        // SavePlayerData runs, while the new rank comes from resuserData.
                        ed.sroadResultData = new ExternalData.SRoadResultData(
                            missionSubTeamKeyList, // 一回目のクリア状態のまま反映
                            missionSubClearList,
                            ed.GetMissionCoins(resuserData), // ミッション報酬
                            ed.GetMissionExp(resuserData), // ミッション報酬
                            ed.getPlayerExp,
                            1f, // ミッションなのでキャンペーンなし
                            1f, // ミッションなのでキャンペーンなし
                            1f, // ミッションなのでキャンペーンなし
                            (int)ed.getPlayerRank,
                            (int)resuserData.player_rank,
                            resData4.sa_correction_jewel_normal,
                            null,
                            null,
                            null,
                            null,
                            resData4.map_event_info,
                            resData4.rare_map_event_info,
                            resData4.map_first_event_info,
                            new Dictionary<string, MissionSubEventInfoData>(),
                            resData4.item_save_info.u_chara);
                        
                        // Player data from the response is saved only after the result record has
                        // taken its values.
                        ed.SavePlayerData(resData4.item_save_info);

                        // クエスト情報
                        ed.UpdateSRoadInfo(resData4.u_sroad);

                        // The run is marked as given up, then the mission save data is deleted and
                        // userInfo saved before the callback.
                        ed.towerResultType = ExternalData.TowerResultType.Giveup;
                        ed.DeleteMissionSaveData();
                        ed.userInfo.Save();
                        _success(resData);
                        break;
                    case ResponseType.ResourceError:
                        // リソースエラー
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        // 接続エラー
                        break;
                }
            }, failedText => {
                cm.OpenNetwokError(() => {
                    GiveUpSRoad(_hash, _team_order, _analysis, _giveup_type, _clear_map, _success);
                });
            });
        } catch (UnityException) {
        }
    }

    /// <summary>
    /// クエスト　結果登録
    /// </summary>
    /// <param name="_hash"></param>
    /// <param name="_mission_sub_id_list"></param>
    /// <param name="_success"></param>
    public void ResultSRoad(
    string _hash,
    string _team_order,
    string _analysis,
    uint[] _mission_sub_id_list,
    uint _get_coin,
    uint _hit_count,
    Action<CommonData> _success) {
        // Registers a finished quest run and builds the result record, working out which sub
        // missions this run cleared from the server's reply.
        try {
            cm.ConnectOpen(null);
            var bodyData = new ResultSRoadRequestBodyData(this, _hash, _team_order, _analysis, _mission_sub_id_list, _get_coin, _hit_count);
            var headerData = GetCommonRequestHeader(bodyData);

            hc.POST(syvalixURL + "api/sroad/result.json", headerData, bodyData, successText => {
                resData = HttpConnect.JsonToObject<ResResultSRoad>(successText);

                // The closure passed to IsRequestOK repeats the same result request with all
                // original arguments.
                var resType = IsRequestOK(resData, () => {
                    ResultSRoad(_hash, _team_order, _analysis, _mission_sub_id_list, _get_coin, _hit_count, _success);
                });
                switch (resType) {
                    case ResponseType.Success:
                        // The response is kept in the resultSRoadData member for later use, and
                        // box hash and count are copied out next.
                        resultSRoadData = (ResResultSRoad)resData;
                        // The mission info is looked up by ed.missionId, which StartSRoad sets, so
                        // a start must come before this result.
                        var missionInfo = ed.GetMissionInfo(ed.missionId);
                        SetResResultSRoad(resultSRoadData);

                        var missionSubTeamKeyList = new List<bool>();
                        var missionSubClearList   = new List<bool>();
                        // Collects the mission_sub_id of every entry in mission_sub_event_info as
                        // the set of sub missions cleared this run.
                        var clearSubIDList        = resultSRoadData.mission_sub_event_info.Select(sub => sub.Value.mission_sub_id).ToList();
                        // For each of the first three sub missions the team key keeps the stored
                        // clear flag, while the clear flag is true when its id is in
                        // clearSubIDList; with ids 12, 13, 14 and cleared ids {12, 14} it becomes
                        // true, false, true.
                        for (var i = 0; 3 > i; i++) {
                            missionSubTeamKeyList.Add(ed.userInfo.selectMissionData.subMisisons[i].clear); // 一回目のクリア状態のまま反映
                            missionSubClearList.Add(clearSubIDList.Contains((uint)missionInfo.subMission[i].id)); // 今回でクリアしているか
                        }

                        var resuserData = resultSRoadData.item_save_info.u_status;

                        ed.SetCharaDropResultDatas(resultSRoadData.item_save_info, new Dictionary<string, EventInfoData>(), false);
                        // These three campaign types are looked up for the current stage and read
                        // back by type in the result record below.
                        var campaignMissionTypes = new GameConfig.MissionCampaignType[]{
                            GameConfig.MissionCampaignType.CoinCampaign,
                            GameConfig.MissionCampaignType.ExpCampaign,
                            GameConfig.MissionCampaignType.CharaExpCampaign,
                        };
                        var campaignValues = ed.GetStageCampaignData((uint)ed.stageId, campaignMissionTypes);

                        ed.sroadResultData = new ExternalData.SRoadResultData(
                            missionSubTeamKeyList, // 一回目のクリア状態のまま反映
                            missionSubClearList, // 今回でクリアしているか
                            ed.GetMissionCoins(resuserData), // ミッション報酬
                            ed.GetMissionExp(resuserData), // ミッション報酬
                            ed.getPlayerExp,
                            campaignValues[GameConfig.MissionCampaignType.CoinCampaign],
                            campaignValues[GameConfig.MissionCampaignType.ExpCampaign],
                            campaignValues[GameConfig.MissionCampaignType.CharaExpCampaign],
                            (int)ed.getPlayerRank,
                            (int)resuserData.player_rank,
                            resultSRoadData.sa_correction_jewel_normal,
                            resultSRoadData.drop_event_info,
                            resultSRoadData.mission_event_info,
                            resultSRoadData.mission_bonus_event_info,
                            resultSRoadData.hit_bonus_event_info,
                            resultSRoadData.map_event_info,
                            resultSRoadData.rare_map_event_info,
                            resultSRoadData.map_first_event_info,
                            resultSRoadData.mission_sub_event_info,
                            resultSRoadData.item_save_info.u_chara);
                        // Only the successful result applies stamina data from the returned
                        // status; the give-up path does not.
                        ed.SetPvPStaminaData(resuserData, false);
                        ed.SavePlayerData(resultSRoadData.item_save_info);

                        // クエスト情報
                        ed.UpdateSRoadInfo(resultSRoadData.u_sroad);

                        ed.towerResultType = ExternalData.TowerResultType.Clear;
                        // Mission progress is updated with the value 1 and the cleared sub mission
                        // ids gathered above.
                        ed.UpdateMissionProgress(ed.missionId, 1, clearSubIDList);

                        // Stage data is applied and mission save data deleted before userInfo is
                        // saved.
                        ed.ApplyAllStageData();
                        ed.DeleteMissionSaveData();
                        ed.userInfo.Save();
                        // On success _success is handed to ed.SetPlayAction instead of being
                        // called here, so when it runs depends on that method; the resource error
                        // path calls it directly.
                        ed.SetPlayAction(() => {
                            _success(resData);
                        });
                        break;
                    case ResponseType.ResourceError:
                        // リソースエラー
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        // 接続エラー
                        break;
                }
            }, failedText => {
                cm.OpenNetwokError(() => {
                    ResultSRoad(_hash, _team_order, _analysis, _mission_sub_id_list, _get_coin, _hit_count, _success);
                });
            });
        } catch (UnityException) {
        }
    }
    /// <summary>
    /// Overwrites the box_hash and box_count members with the values from the latest quest result.
    /// </summary>
    private void SetResResultSRoad(ResResultSRoad resData) {
        box_hash  = resData.box_hash;
        box_count = resData.box_count;
    }

    /// <summary>
    /// クエスト　挑戦開始
    /// </summary>
    /// <param name="_mission_id"></param>
    /// <param name="_team_chara_nos"></param>
    /// <param name="_success"></param>
    public void StartSRoad(uint _mission_id, string _team_chara_nos, Action<CommonData> _success) {
        // Starts a quest run, prepares ed for tower-mode battle and writes a fresh interruption
        // record for the run.
        try {
            cm.ConnectOpen(null);
            var bodyData = new StartSRoadRequestBodyData(this, _mission_id, _team_chara_nos);
            var headerData = GetCommonRequestHeader(bodyData);

            hc.POST(syvalixURL + "api/sroad/start.json", headerData, bodyData, successText => {
                resData = HttpConnect.JsonToObject<ResStartSRoad>(successText);

                // IsRequestOK receives a closure that calls sm.LoadScene(null) rather than a
                // retry.
                var resType = IsRequestOK(resData, () => {
                    sm.LoadScene(null);
                });
                switch (resType) {
                    case ResponseType.Success:
                        // Team changes are cached and the member-change flag cleared only when the
                        // tower team data reports a modification.
                        if (ed.ModifiedCharaTeamTowerData()) {
                            ed.CacheCharaTeamTowerData();
                            ed.isMemberChange = false;
                        }
                        // The mission set up locally is ed.selectedTowerMissionId; the _mission_id
                        // argument only goes into the request body.
                        var missionId     = ed.selectedTowerMissionId;
                        var missionInfo   = ed.GetMissionInfo(missionId);
                        ed.ResetUsedTowerTeams();
                        ed.SetMissionPlayMode(ExternalData.MissionPlayMode.Tower);
                        ed.battleMode     = GameConfig.BattleMode.Tower;

                        // ed.missionId set here is what ResultSRoad later uses to look up the
                        // mission info.
                        ed.missionId      = missionId;
                        ed.subMissionAchievementInfo = new ExternalData.SubMissionAchievementInfo(missionInfo.subMission);
                        ed.userInfo.ResetCurrentTeamLuck();
                        // The response is kept in startSRoadData, and its status, hash and enemy
                        // sets are copied into userInfo.
                        startSRoadData = (ResStartSRoad)resData;
                        ed.userInfo.playerData.u_status = startSRoadData.u_status;
                        ed.userInfo.hash = startSRoadData.hash;
                        ed.userInfo.enemySets = startSRoadData.enemy_sets;
                        // The finish date is set from the response before userInfo is saved.
                        SetAPIFinishDate(resData);
                        ed.userInfo.Save();

                        // 中断データ保存
                        var battleInterruptedData = BattleInterruptedData.Load();
                        // The interruption record is reset for the new run: interruption off,
                        // start units from the tower team, the mission id and the current project
                        // version, saved before _success.
                        battleInterruptedData.useInterruption = false;
                        battleInterruptedData.startUnits      = ed.GetTowerTeamAllCharaDatas().ToArray();
                        battleInterruptedData.map.missionId   = missionId;
                        battleInterruptedData.version         = SingleObject<ProjectManager>.instance.versionInfo.Version;
                        battleInterruptedData.Save();
                        _success(resData);
                        break;
                    case ResponseType.ResourceError:
                        // リソースエラー
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        // 接続エラー
                        break;
                }
            }, failedText => {
                cm.OpenNetwokError(() => {
                    StartSRoad(_mission_id, _team_chara_nos, _success);
                });
            });
        } catch (UnityException) {
        }
    }
    #endregion

    /// <summary>
    /// Checks an Android product with the server and keeps the reply in androidCheckData for later
    /// use.
    /// </summary>
    public void AndroidCheck(string _platform_product_id, ushort _product_limit_id, Action<CommonData> _success) {
        try {
            cm.ConnectOpen(null);

            // メンテによる制限解除中は購入制限を表示しない
            _product_limit_id = ed.userInfo.product_limit_lift_flag == 0 ? _product_limit_id : (ushort)0;

            // When product_limit_lift_flag is non-zero the limit id sent is 0; with flag 1 and id
            // 5 the body carries 0, with flag 0 it carries 5.
            var bodyData = new AndroidCheckRequestBodyData(this, _platform_product_id, _product_limit_id);
            var headerData = GetCommonRequestHeader(bodyData);

            hc.POST(syvalixURL + "api/shop/androidcheck.json", headerData, bodyData, successText => {
                resData = HttpConnect.JsonToObject<ResAndroidCheck>(successText);

                var resType = IsRequestOK(resData, () => {
                    // Both retries reuse the already adjusted limit id, and the adjustment gives
                    // the same value when applied again, so a retry sends the same body.
                    AndroidCheck(_platform_product_id, _product_limit_id, _success);
                });
                switch (resType) {
                    case ResponseType.Success:
                        // The reply is stored before _success, so the caller can read
                        // androidCheckData inside the callback.
                        androidCheckData = (ResAndroidCheck)resData;
                        _success(resData);
                        break;
                    case ResponseType.ResourceError:
                        // リソースエラー
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        // 接続エラー
                        break;
                }
            }, failedText => {
                cm.OpenNetwokError(() => {
                    AndroidCheck(_platform_product_id, _product_limit_id, _success);
                });
            });
        } catch (UnityException) {
        }
    }
}
