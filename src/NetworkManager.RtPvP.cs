/*
 * Sends the real-time PvP league, ranking and practice-match requests to the game server as JSON
 * POSTs and passes the answers back to callers. Every public method follows one path:
 * cm.ConnectOpen, build the endpoint's body object from this manager and the arguments, derive
 * headers from that body with GetCommonRequestHeader, then hc.POST to syvalixURL plus a fixed
 * endpoint path. The success handler parses the text into the endpoint's response type and stores
 * it in the shared resData field. It then classifies it with IsRequestOK, writes selected values
 * into ed (and, for title rewards, into box_hash and box_count), and only then calls the caller's
 * callback. A transport failure hands cm.OpenNetwokError a retry lambda that calls the same method
 * again with the same arguments.
 */
using UnityEngine;
using Net;
using System;

public partial class NetworkManager : SingleObject<NetworkManager> {

    //--------------------------THE LEAGUE-----------------------------
    /* LEAGUE RTPVP */

    public void RtPvPPracticeLogCurrent(Action<CommonData> _success) {
        // Every request below uses this layout. The try covers only the code that runs during this
        // call. A UnityException thrown while opening, building or posting is caught and dropped,
        // so _success is never called and the caller gets no other notice. Exceptions of any other
        // type still reach the caller.
        try {
            cm.ConnectOpen();
            var request = new RtPvPPracticeLogCurrentBodyData(this);
            // The header is built from the finished request object, so the body has to be
            // constructed first; swapping these two lines would leave nothing to pass in.
            var head = GetCommonRequestHeader(request);
            // The endpoint path is appended to syvalixURL with no separator added, so the base
            // value must already end with a slash for the joined address to be well formed.
            hc.POST(
                syvalixURL+"api/rtpvp/practicelogcurrent.json",
                head,
                request,
                (successText) => {
                    // The parsed response goes into the shared resData field rather than a local,
                    // and the switch below reads it back right away. Every handler in this class
                    // overwrites the same field, so it holds whatever the most recently handled
                    // response set.
                    resData = HttpConnect.JsonToObject<ResRtPvPPracticeLogCurrent>(successText);
                    // IsRequestOK turns the parsed response into a ResponseType. Only the Success
                    // and ResourceError branches reach _success; for NetworkError and any other
                    // value this handler skips the callback.
                    ResponseType res = IsRequestOK(resData);
                    switch (res) {
                    case ResponseType.Success:
                        ResRtPvPPracticeLogCurrent resClone = (ResRtPvPPracticeLogCurrent)resData;
                        // The three counters are copied into ed.u_rtpvpPractice before _success
                        // runs, so the callback already sees the new totals. The values are
                        // replaced, not added to.
                        ed.u_rtpvpPractice.win_count = resClone.win_count;
                        ed.u_rtpvpPractice.lose_count = resClone.lose_count;
                        ed.u_rtpvpPractice.draw_count = resClone.draw_count;
                        _success(resData);
                        break;
                    // ResourceError still hands resData to the caller, so a callback can receive a
                    // response that IsRequestOK did not mark as Success and must tell the two
                    // cases apart itself. No ed fields are updated on this path.
                    case ResponseType.ResourceError:
                        _success(resData);
                        break;
                    // NetworkError and unknown results stop here: nothing in this handler calls
                    // _success or sends the request again.
                    case ResponseType.NetworkError:
                        break;
                    default:
                        break;
                    }
                },
                (failedText) => {
                    // On a transport failure the failure text is ignored, and cm.OpenNetwokError
                    // gets a lambda that calls this method again with the same callback. Each
                    // retry builds a new body and header and runs ConnectOpen again. A failure on
                    // the retry goes through this same path, so a request can be retried any
                    // number of times.
                    cm.OpenNetwokError(() => {
                        RtPvPPracticeLogCurrent(_success);
                    });
                }
            );
        } catch (UnityException) {
            
        }
    }
    /// <summary>
    /// Reports the outcome of a practice match identified by _hash. The two branches clean up
    /// differently before the callback: Success calls ed.DeleteLeagueResultData, while
    /// ResourceError calls ed.DeleteLeagueSaveData. Which stored data is cleared therefore depends
    /// on how IsRequestOK classified the response.
    /// </summary>
    public void RtPvPPracticeResult(string _hash, uint _result, uint _giveup_type, Action<CommonData> _success) {
        try {
            cm.ConnectOpen();
            var request = new RtPvPPracticeResultRequestBodyData(this, _hash, _result, _giveup_type);
            var head = GetCommonRequestHeader(request);
            hc.POST(
                syvalixURL+"api/rtpvp/practiceresult.json",
                head,
                request,
                (successText) => {
                    resData = HttpConnect.JsonToObject<ResRtPvPPracticeResult>(successText);
                    ResponseType res = IsRequestOK(resData);
                    switch (res) {
                    case ResponseType.Success:
                        ed.DeleteLeagueResultData();
                        _success(resData);
                        break;
                    case ResponseType.ResourceError:
                        ed.DeleteLeagueSaveData();
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        break;
                    default:
                        break;
                    }
                },
                (failedText) => {
                    cm.OpenNetwokError(() => {
                        RtPvPPracticeResult(_hash, _result, _giveup_type, _success);
                    });
                }
            );
        } catch (UnityException) {
            
        }
    }
    /// <summary>
    /// Starts a practice match as guest. The body carries nothing beyond this manager. On Success
    /// the selected league data and season are written into ed.userInfo and saved before the
    /// callback.
    /// </summary>
    public void RtPvPPracticeStartGuest(Action<CommonData> _success) {
        try {
            cm.ConnectOpen();
            var request = new RtPvPPracticeStartGuestRequestBodyData(this);
            var head = GetCommonRequestHeader(request);
            hc.POST(
                syvalixURL+"api/rtpvp/practicestartguest.json",
                head,
                request,
                (successText) => {
                    resData = HttpConnect.JsonToObject<ResRtPvPPracticeStartGuest>(successText);
                    ResponseType res = IsRequestOK(resData);
                    switch (res) {
                    case ResponseType.Success:
                        // The stored value is Clone() of the selection as it is when the response
                        // arrives, not when the request was sent. A selection changed while the
                        // request is in flight is therefore what gets stored.
                        ed.userInfo.rtpvp2Data = ed.selectedLeaguePlayerLeagueData.Clone();
                        // The season enum is stored as its underlying integer: if the selected
                        // member's value is 2, leagueSeasonType becomes 2.
                        ed.userInfo.leagueSeasonType = (int)ed.selectedSeasonType;
                        // isMatchingHash is set true on every successful start, whether guest or
                        // host and whether league or practice. None of the handlers in this file
                        // set it back to false.
                        ed.userInfo.isMatchingHash = true;
                        // Save runs after all three assignments, so the persisted copy holds the
                        // updated data, season and flag together. Calling it earlier would save
                        // the old values.
                        ed.userInfo.Save();
                        _success(resData);
                        break;
                    case ResponseType.ResourceError:
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        break;
                    default:
                        break;
                    }
                },
                (failedText) => {
                    cm.OpenNetwokError(() => {
                        RtPvPPracticeStartGuest(_success);
                    });
                }
            );
        } catch (UnityException) {
            
        }
    }
    /// <summary>
    /// Starts a practice match as host against _opponent_player_id with the match _hash. Unlike the
    /// guest call, it passes _exitScene into IsRequestOK. On Success it also gives the response to
    /// SetAPIFinishDate before userInfo is saved.
    /// </summary>
    public void RtPvPPracticeStartHost(ulong _opponent_player_id, string _hash, Action<CommonData> _success, Action _exitScene) {
        try {
            cm.ConnectOpen();
            var request = new RtPvPPracticeStartHostRequestBodyData(this, _opponent_player_id, _hash);
            var head = GetCommonRequestHeader(request);
            hc.POST(
                syvalixURL+"api/rtpvp/practicestarthost.json",
                head,
                request,
                (successText) => {
                    resData = HttpConnect.JsonToObject<ResRtPvPPracticeStartHost>(successText);
                    // This overload of IsRequestOK also receives _exitScene. This method never
                    // invokes _exitScene itself and otherwise only passes it to the retry.
                    ResponseType res = IsRequestOK(resData, _exitScene);
                    switch (res) {
                    case ResponseType.Success:
                        ed.userInfo.rtpvp2Data = ed.selectedLeaguePlayerLeagueData.Clone();
                        ed.userInfo.leagueSeasonType = (int)ed.selectedSeasonType;
                        ed.userInfo.isMatchingHash = true;
                        // SetAPIFinishDate gets resData after the userInfo fields are set and
                        // before Save, so anything it writes into userInfo is part of the same
                        // save.
                        SetAPIFinishDate(resData);
                        ed.userInfo.Save();
                        _success(resData);
                        break;
                    case ResponseType.ResourceError:
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        break;
                    default:
                        break;
                    }
                },
                (failedText) => {
                    cm.OpenNetwokError(() => {
                        RtPvPPracticeStartHost(_opponent_player_id, _hash, _success, _exitScene);
                    });
                }
            );
        } catch (UnityException) {
            
        }
    }

    /// <summary>
    /// Requests the ranking around the player for league _rtpvp_id. Success stores nothing in ed;
    /// the caller reads the ranking from the ResRtPvPRRankingAround handed to _success as
    /// CommonData.
    /// </summary>
    public void RtPvPRRankingAround(uint _rtpvp_id, Action<CommonData> _success) {
        try {
            cm.ConnectOpen();
            var request = new RtPvPRRankingAroundBodyData(this, _rtpvp_id);
            var head = GetCommonRequestHeader(request);
            hc.POST(
                syvalixURL+"api/rtpvp/rrankingaround.json",
                head,
                request,
                (successText) => {
                    resData = HttpConnect.JsonToObject<ResRtPvPRRankingAround>(successText);
                    ResponseType res = IsRequestOK(resData);
                    switch (res) {
                    case ResponseType.Success:
                        ResRtPvPRRankingAround resClone = (ResRtPvPRRankingAround)resData;
                        _success(resData);
                        break;
                    case ResponseType.ResourceError:
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        break;
                    default:
                        break;
                    }
                },
                (failedText) => {
                    cm.OpenNetwokError(() => {
                        RtPvPRRankingAround(_rtpvp_id, _success);
                    });
                }
            );
        } catch (UnityException) {
            
        }
    }
    /// <summary>
    /// Friend ranking for league _rtpvp_id. Like the other ranking calls it keeps no state and only
    /// passes the parsed ResRtPvPRRankingFriend on to _success.
    /// </summary>
    public void RtPvPRRankingFriend(uint _rtpvp_id, Action<CommonData> _success) {
        try {
            cm.ConnectOpen();
            var request = new RtPvPRRankingFriendBodyData(this, _rtpvp_id);
            var head = GetCommonRequestHeader(request);
            hc.POST(
                syvalixURL+"api/rtpvp/rrankingfriend.json",
                head,
                request,
                (successText) => {
                    resData = HttpConnect.JsonToObject<ResRtPvPRRankingFriend>(successText);
                    ResponseType res = IsRequestOK(resData);
                    switch (res) {
                    case ResponseType.Success:
                        ResRtPvPRRankingFriend resClone = (ResRtPvPRRankingFriend)resData;
                        _success(resData);
                        break;
                    case ResponseType.ResourceError:
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        break;
                    default:
                        break;
                    }
                },
                (failedText) => {
                    cm.OpenNetwokError(() => {
                        RtPvPRRankingFriend(_rtpvp_id, _success);
                    });
                }
            );
        } catch (UnityException) {
            
        }
    }
    /// <summary>
    /// The callback comes first here and _rtpvp_id second, unlike the neighbouring ranking calls.
    /// The retry lambda keeps that order when it calls this method again.
    /// </summary>
    public void RtPvPRRankingLog(Action<CommonData> _success, uint _rtpvp_id) {
        try {
            cm.ConnectOpen();
            var request = new RtPvPRRankingLogBodyData(this, _rtpvp_id);
            var head = GetCommonRequestHeader(request);
            hc.POST(
                syvalixURL+"api/rtpvp/rrankinglog.json",
                head,
                request,
                (successText) => {
                    resData = HttpConnect.JsonToObject<ResRtPvPRRankingLog>(successText);
                    ResponseType res = IsRequestOK(resData);
                    switch (res) {
                    case ResponseType.Success:
                        ResRtPvPRRankingLog resClone = (ResRtPvPRRankingLog)resData;
                        _success(resData);
                        break;
                    case ResponseType.ResourceError:
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        break;
                    default:
                        break;
                    }
                },
                (failedText) => {
                    cm.OpenNetwokError(() => {
                        RtPvPRRankingLog(_success, _rtpvp_id);
                    });
                }
            );
        } catch (UnityException) {
            
        }
    }
    /// <summary>
    /// Fetches the list of past ranking logs. On Success the list is stored in ed.rRankigLogList
    /// before _success runs, so code run from the callback can read it from ed.
    /// </summary>
    public void RtPvPRankingLogList(Action<CommonData> _success) {
        try {
            cm.ConnectOpen();
            var request = new RtPvPRankingLogListBodyData(this);
            var head = GetCommonRequestHeader(request);
            hc.POST(
                syvalixURL+"api/rtpvp/rrankingloglist.json",
                head,
                request,
                (successText) => {
                    resData = HttpConnect.JsonToObject<ResRtPvPRankingLogList>(successText);
                    ResponseType res = IsRequestOK(resData);
                    switch (res) {
                    case ResponseType.Success:
                        ResRtPvPRankingLogList resClone = (ResRtPvPRankingLogList)resData;
                        // The list from the response is assigned as it comes. A null or empty
                        // m_rtpvp_list is stored the same way and replaces any earlier list.
                        ed.rRankigLogList = resClone.m_rtpvp_list;
                        _success(resData);
                        break;
                    case ResponseType.ResourceError:
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        break;
                    default:
                        break;
                    }
                },
                (failedText) => {
                    cm.OpenNetwokError(() => {
                        RtPvPRankingLogList(_success);
                    });
                }
            );
        } catch (UnityException) {
            
        }
    }
    /// <summary>
    /// Total ranking for league _rtpvp_id. The parsed ResRtPvPRRankingTotal goes straight to
    /// _success, with nothing kept in ed.
    /// </summary>
    public void RtPvPRRankingTotal(uint _rtpvp_id, Action<CommonData> _success) {
        try {
            cm.ConnectOpen();
            var request = new RtPvPRRankingTotalBodyData(this, _rtpvp_id);
            var head = GetCommonRequestHeader(request);
            hc.POST(
                syvalixURL+"api/rtpvp/rrankingtotal.json",
                head,
                request,
                (successText) => {
                    resData = HttpConnect.JsonToObject<ResRtPvPRRankingTotal>(successText);
                    ResponseType res = IsRequestOK(resData);
                    switch (res) {
                    case ResponseType.Success:
                        ResRtPvPRRankingTotal resClone = (ResRtPvPRRankingTotal)resData;
                        _success(resData);
                        break;
                    case ResponseType.ResourceError:
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        break;
                    default:
                        break;
                    }
                },
                (failedText) => {
                    cm.OpenNetwokError(() => {
                        RtPvPRRankingTotal(_rtpvp_id, _success);
                    });
                }
            );
        } catch (UnityException) {
            
        }
    }
    /// <summary>
    /// Reports the result of a league match. _hash identifies the match, and _turn, _cattack and
    /// _result_info are sent along with the result and give-up codes. On Success nothing in ed
    /// changes; on ResourceError the league save data is deleted before the callback.
    /// </summary>
    public void RtPvPResult(string _hash, uint _result, uint _giveup_type, uint _turn, uint _cattack, string _result_info, Action<CommonData> _success) {
        try {
            cm.ConnectOpen();
            var request = new RtPvPResultRequestBodyData(this, _hash, _result, _giveup_type, _turn, _cattack, _result_info);
            var head = GetCommonRequestHeader(request);
            hc.POST(
                syvalixURL+"api/rtpvp/result.json",
                head,
                request,
                (successText) => {
                    resData = HttpConnect.JsonToObject<ResRtPvPResult>(successText);
                    ResponseType res = IsRequestOK(resData);
                    switch (res) {
                    case ResponseType.Success:
                        ResRtPvPResult resClone = (ResRtPvPResult)resData;
                        _success(resData);
                        break;
                    case ResponseType.ResourceError:
                        // Only this error branch clears save data here. After a Success the stored
                        // league data is left as it is by this method.
                        ed.DeleteLeagueSaveData();

                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        break;
                    default:
                        break;
                    }
                },
                (failedText) => {
                    cm.OpenNetwokError(() => {
                        RtPvPResult(_hash, _result, _giveup_type, _turn, _cattack, _result_info, _success);
                    });
                }
            );
        } catch (UnityException) {
            
        }
    }
    /// <summary>
    /// Starts a league match as guest in league _rtpvp_id. On Success it stores the same userInfo
    /// fields as the practice guest start and saves them before the callback.
    /// </summary>
    public void RtPvPStartGuest(uint _rtpvp_id, Action<CommonData> _success) {
        try {
            cm.ConnectOpen();
            var request = new RtPvPStartGuestRequestBodyData(this, _rtpvp_id);
            var head = GetCommonRequestHeader(request);
            hc.POST(
                syvalixURL+"api/rtpvp/startguest.json",
                head,
                request,
                (successText) => {
                    resData = HttpConnect.JsonToObject<ResRtPvPStartGuest>(successText);
                    ResponseType res = IsRequestOK(resData);
                    switch (res) {
                    case ResponseType.Success:
                        ed.userInfo.rtpvp2Data = ed.selectedLeaguePlayerLeagueData.Clone();
                        ed.userInfo.leagueSeasonType = (int)ed.selectedSeasonType;
                        ed.userInfo.isMatchingHash = true;
                        ed.userInfo.Save();
                        _success(resData);
                        break;
                    case ResponseType.ResourceError:
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        break;
                    default:
                        break;
                    }
                },
                (failedText) => {
                    cm.OpenNetwokError(() => {
                        RtPvPStartGuest(_rtpvp_id, _success);
                    });
                }
            );
        } catch (UnityException) {
            
        }
    }
    /// <summary>
    /// Starts a league match as host in league _rtpvp_id against _opponent_player_id. It matches
    /// RtPvPPracticeStartHost but adds the league id to the body. All three arguments and both
    /// callbacks are passed unchanged to the retry.
    /// </summary>
    public void RtPvPStartHost(uint _rtpvp_id, ulong _opponent_player_id, string _hash, Action<CommonData> _success, Action _exitScene) {
        try {
            cm.ConnectOpen();
            var request = new RtPvPStartHostRequestBodyData(this, _rtpvp_id, _opponent_player_id, _hash);
            var head = GetCommonRequestHeader(request);
            hc.POST(
                syvalixURL+"api/rtpvp/starthost.json",
                head,
                request,
                (successText) => {
                    resData = HttpConnect.JsonToObject<ResRtPvPStartHost>(successText);
                    ResponseType res = IsRequestOK(resData, _exitScene);
                    switch (res) {
                    case ResponseType.Success:
                        ed.userInfo.rtpvp2Data = ed.selectedLeaguePlayerLeagueData.Clone();
                        ed.userInfo.leagueSeasonType = (int)ed.selectedSeasonType;
                        ed.userInfo.isMatchingHash = true;
                        // As in the practice host start, SetAPIFinishDate gets the parsed response
                        // before Save, so the saved userInfo includes whatever it sets.
                        SetAPIFinishDate(resData);
                        ed.userInfo.Save();
                        _success(resData);
                        break;
                    case ResponseType.ResourceError:
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        break;
                    default:
                        break;
                    }
                },
                (failedText) => {
                    cm.OpenNetwokError(() => {
                        RtPvPStartHost(_rtpvp_id, _opponent_player_id, _hash, _success, _exitScene);
                    });
                }
            );
        } catch (UnityException) {
            
        }
    }
    /// <summary>
    /// Title ranking around the player for league _rtpvp_id and title _title_id. Both ids go into
    /// the body and both are used again by the retry.
    /// </summary>
    public void RtPvPTRankingAround(uint _rtpvp_id, uint _title_id, Action<CommonData> _success) {
        try {
            cm.ConnectOpen();
            var request = new RtPvPTRankingAroundBodyData(this, _rtpvp_id, _title_id);
            var head = GetCommonRequestHeader(request);
            hc.POST(
                syvalixURL+"api/rtpvp/trankingaround.json",
                head,
                request,
                (successText) => {
                    resData = HttpConnect.JsonToObject<ResRtPvPTRankingAround>(successText);
                    ResponseType res = IsRequestOK(resData);
                    switch (res) {
                    case ResponseType.Success:
                        ResRtPvPTRankingAround resClone = (ResRtPvPTRankingAround)resData;
                        _success(resData);
                        break;
                    case ResponseType.ResourceError:
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        break;
                    default:
                        break;
                    }
                },
                (failedText) => {
                    cm.OpenNetwokError(() => {
                        RtPvPTRankingAround(_rtpvp_id, _title_id, _success);
                    });
                }
            );
        } catch (UnityException) {
            
        }
    }
    /// <summary>
    /// Total title ranking for the given league and title ids, passed to _success without touching
    /// ed.
    /// </summary>
    public void RtPvPTRankingTotal(uint _rtpvp_id, uint _title_id, Action<CommonData> _success) {
        try {
            cm.ConnectOpen();
            var request = new RtPvPTRankingTotalBodyData(this, _rtpvp_id, _title_id);
            var head = GetCommonRequestHeader(request);
            hc.POST(
                syvalixURL+"api/rtpvp/trankingtotal.json",
                head,
                request,
                (successText) => {
                    resData = HttpConnect.JsonToObject<ResRtPvPTRankingTotal>(successText);
                    ResponseType res = IsRequestOK(resData);
                    switch (res) {
                    case ResponseType.Success:
                        ResRtPvPTRankingTotal resClone = (ResRtPvPTRankingTotal)resData;
                        _success(resData);
                        break;
                    case ResponseType.ResourceError:
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        break;
                    default:
                        break;
                    }
                },
                (failedText) => {
                    cm.OpenNetwokError(() => {
                        RtPvPTRankingTotal(_rtpvp_id, _title_id, _success);
                    });
                }
            );
        } catch (UnityException) {
            
        }
    }
    /// <summary>
    /// Loads the top data for league _rtpvp_id and passes the parsed ResRtPvPTop to _success;
    /// nothing is stored in ed.
    /// </summary>
    public void RtPvPTop(uint _rtpvp_id, bool _isDeleteHash, Action<CommonData> _success) {
        try {
            cm.ConnectOpen();
            var request = new RtPvPTopRequestBodyData(this, _rtpvp_id);
            var head = GetCommonRequestHeader(request);
            hc.POST(
                syvalixURL+"api/rtpvp/top.json",
                head,
                request,
                (successText) => {
                    resData = HttpConnect.JsonToObject<ResRtPvPTop>(successText);
                    ResponseType res = IsRequestOK(resData);
                    switch (res) {
                    case ResponseType.Success:
                        ResRtPvPTop resClone = (ResRtPvPTop)resData;
                        _success(resData);
                        break;
                    case ResponseType.ResourceError:
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        break;
                    default:
                        break;
                    }
                },
                (failedText) => {
                    cm.OpenNetwokError(() => {
                        RtPvPTop(_rtpvp_id, _isDeleteHash, _success);
                    });
                }
            );
        } catch (UnityException) {
            
        }
    }


    //---------------------------THE LEAGUE2-------------------------
    /* LEAGUE RTPVP2 */

    public void RtPvP2CheckTitleReward(Action<CommonData> _success) {
        // Asks the second league's endpoint about pending title rewards. On Success SetEvent
        // copies the box values from the response into this manager before _success runs, so the
        // callback can read box_hash and box_count from the manager.
        try {
            cm.ConnectOpen();
            var request = new RtPvP2CheckTitleRewardRequestBodyData(this);
            var head = GetCommonRequestHeader(request);
            hc.POST(
                syvalixURL+"api/rtpvp2/checktitlereward.json",
                head,
                request,
                (successText) => {
                    resData = HttpConnect.JsonToObject<ResRtPvP2CheckTitleReward>(successText);
                    ResponseType res = IsRequestOK(resData);
                    switch (res) {
                    case ResponseType.Success:
                        ResRtPvP2CheckTitleReward resClone = (ResRtPvP2CheckTitleReward)resData;
                        SetEvent(resClone);
                        _success(resData);
                        break;
                    case ResponseType.ResourceError:
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        break;
                    default:
                        break;
                    }
                },
                (failedText) => {
                    cm.OpenNetwokError(() => {
                        RtPvP2CheckTitleReward(_success);
                    });
                }
            );
        } catch (UnityException) {
            
        }
    }
    /// <summary>
    /// Copies the reward box hash and count from a title-reward response into fields of this
    /// manager. Each call replaces both fields with whatever the response holds, even when those
    /// values are empty or zero.
    /// </summary>
    void SetEvent(ResRtPvP2CheckTitleReward resData)
    {
        box_hash = resData.box_hash;
        box_count = resData.box_count;
    }
    /// <summary>
    /// Current log for the second league with id _rtpvp2_id. On Success log_list replaces
    /// ed.logListCurrent before the callback.
    /// </summary>
    public void RtPvP2LogCurrent(uint _rtpvp2_id, Action<CommonData> _success) {
        try {
            cm.ConnectOpen();
            var request = new RtPvP2LogCurrentBodyData(this, _rtpvp2_id);
            var head = GetCommonRequestHeader(request);
            hc.POST(
                syvalixURL+"api/rtpvp2/logcurrent.json",
                head,
                request,
                (successText) => {
                    resData = HttpConnect.JsonToObject<ResRtPvP2LogCurrent>(successText);
                    ResponseType res = IsRequestOK(resData);
                    switch (res) {
                    case ResponseType.Success:
                        ResRtPvP2LogCurrent resClone = (ResRtPvP2LogCurrent)resData;
                        ed.logListCurrent = resClone.log_list;
                        _success(resData);
                        break;
                    case ResponseType.ResourceError:
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        break;
                    default:
                        break;
                    }
                },
                (failedText) => {
                    cm.OpenNetwokError(() => {
                        RtPvP2LogCurrent(_rtpvp2_id, _success);
                    });
                }
            );
        } catch (UnityException) {
            
        }
    }
    /// <summary>
    /// Sends a matching status for league _rtpvp2_id and season _season_id. The response is parsed
    /// as plain CommonData, so the callback gets only the common fields. Neither branch updates any
    /// state.
    /// </summary>
    public void RtPvP2Matching(uint _rtpvp2_id, uint _season_id, RtPvP2MatchingStatus _result, Action<CommonData> _success) {
        try {
            cm.ConnectOpen();
            var request = new RtPvP2MatchingRequestBodyData(this, _rtpvp2_id, _season_id, _result);
            var head = GetCommonRequestHeader(request);
            hc.POST(
                syvalixURL+"api/rtpvp2/matching.json",
                head,
                request,
                (successText) => {
                    resData = HttpConnect.JsonToObject<CommonData>(successText);
                    ResponseType res = IsRequestOK(resData);
                    switch (res) {
                    case ResponseType.Success:
                        CommonData resClone = resData;
                        _success(resData);
                        break;
                    case ResponseType.ResourceError:
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        break;
                    default:
                        break;
                    }
                },
                (failedText) => {
                    cm.OpenNetwokError(() => {
                        RtPvP2Matching(_rtpvp2_id, _season_id, _result, _success);
                    });
                }
            );
        } catch (UnityException) {
            
        }
    }
    public void RtPvP2PracticeLogCurrent(Action<CommonData> _success) {
        try {
            cm.ConnectOpen();
            // The body reads ed.selectedCycleId at call time, so a cycle must be selected before
            // calling. A retry calls this method again and reads the field anew, using whatever
            // cycle is selected at that moment.
            var request = new RtPvP2PracticeLogCurrentBodyData(this, ed.selectedCycleId);
            var head = GetCommonRequestHeader(request);
            hc.POST(
                syvalixURL+"api/rtpvp2/practicelogcurrent.json",
                head,
                request,
                (successText) => {
                    resData = HttpConnect.JsonToObject<ResRtPvP2PracticeLogCurrent>(successText);
                    ResponseType res = IsRequestOK(resData);
                    switch (res) {
                    case ResponseType.Success:
                        ResRtPvP2PracticeLogCurrent resClone = (ResRtPvP2PracticeLogCurrent)resData;
                        ed.u_rtpvpPractice.win_count = resClone.win_count;
                        ed.u_rtpvpPractice.lose_count = resClone.lose_count;
                        ed.u_rtpvpPractice.draw_count = resClone.draw_count;
                        // Besides the win, lose and draw counters shared with the first league's
                        // practice log, this response also fills ed.logListFriendBattle. Both the
                        // counters and the list are set before the callback.
                        ed.logListFriendBattle = resClone.log_list;
                        _success(resData);
                        break;
                    case ResponseType.ResourceError:
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        break;
                    default:
                        break;
                    }
                },
                (failedText) => {
                    cm.OpenNetwokError(() => {
                        RtPvP2PracticeLogCurrent(_success);
                    });
                }
            );
        } catch (UnityException) {
            
        }
    }
    /// <summary>
    /// Reports a practice match result for the second league. Success clears the league result data
    /// and resets the UIManager flag isFinishLeagueResultFriendRequest. ResourceError clears the
    /// league save data instead and leaves the flag alone.
    /// </summary>
    public void RtPvP2PracticeResult(string _hash, uint _result, uint giveup_type, Action<CommonData> _success) {
        try {
            cm.ConnectOpen();
            var request = new RtPvP2PracticeResultRequestBodyData(this, _hash, _result, giveup_type);
            var head = GetCommonRequestHeader(request);
            hc.POST(
                syvalixURL+"api/rtpvp2/practiceresult.json",
                head,
                request,
                (successText) => {
                    resData = HttpConnect.JsonToObject<ResRtPvP2PracticeResult>(successText);
                    ResponseType res = IsRequestOK(resData);
                    switch (res) {
                    case ResponseType.Success:
                        ed.DeleteLeagueResultData();
                        // The flag is reached through the UIManager singleton and reset before
                        // _success, so UI code run from the callback already sees false.
                        SingleObject<UIManager>.instance.isFinishLeagueResultFriendRequest = false;
                        _success(resData);
                        break;
                    case ResponseType.ResourceError:
                        ed.DeleteLeagueSaveData();
                        _success(resData);
                        break;
                    case ResponseType.NetworkError:
                        break;
                    default:
                        break;
                    }
                },
                (failedText) => {
                    cm.OpenNetwokError(() => {
                        RtPvP2PracticeResult(_hash, _result, giveup_type, _success);
                    });
                }
            );
        } catch (UnityException) {
            
        }
    }


}
