/*
 * Sends character requests (favorites, support, limit break, growth, sale, team setups) and a set
 * of debug requests under apidebug/ to the server as JSON POSTs, one NetworkManager method per
 * endpoint. Every method runs the same steps in the same order: cm.ConnectOpen, build a request
 * body object that also receives this manager, get the common header for that body, then hc.POST
 * to syvalixURL plus a path. The success lambda parses the reply into the shared resData field and
 * asks IsRequestOK for a ResponseType. It then updates local state through ed or through fields
 * such as growthData, saleData, box_hash and friend_accept_count before the caller's callback
 * runs. IsRequestOK and cm.OpenNetwokError each receive a lambda that calls the same method again
 * with the same arguments, so a retry repeats the whole sequence from the top.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Net;

public partial class NetworkManager : SingleObject<NetworkManager> { 

    #region -------------------------------------------------- POST

    #region カレイドクロニクラ

    #region チャレンジキャラ

    #region お気に入り指定

    /// <summary>
    /// お気に入り指定
    /// </summary>
    /// <param name="_on_chara_no_list">On chara_noリスト.</param>
    /// <param name="_off_chara_no_list">Off chara_noリスト.</param>
    /// <param name="_success">成功処理.</param>
    public void CharaFavarite(ulong[] _on_chara_no_list, ulong[] _off_chara_no_list, Action<Net.CommonData> _success)
    {
        // Only a UnityException thrown synchronously inside this block is caught, and it is
        // discarded. For that attempt neither the success nor the failure lambda is reached
        // through this path, and the caller gets no signal.
        try
        {
            // A retry re-enters the method from the top, so cm.ConnectOpen is called again on each
            // attempt, not just once per user action.
            cm.ConnectOpen();

            // リクエスト
            CharaFavariteRequestBodyData sendRequestBodyData = new CharaFavariteRequestBodyData(this,
                                                                                                _on_chara_no_list,
                                                                                                _off_chara_no_list
                                                                                                );
            // GetCommonRequestHeader takes the body object, so the body must be built before the
            // header. Both are rebuilt on every attempt.
            Dictionary<string, string> header = GetCommonRequestHeader(sendRequestBodyData);

            // Favorites go out as two chara-number arrays, one to turn on and one to turn off.
            // Nothing beyond CommonData is read from the reply.
            hc.POST(syvalixURL + "api/chara/favorite.json", header, sendRequestBodyData,

                (successText) =>
                {
                    // resData is a member of this manager, not a local. Whichever request's lambda
                    // runs next overwrites it.
                    resData = HttpConnect.JsonToObject<CommonData>(successText);

                    // IsRequestOK receives a lambda that re-sends with the original two arrays and
                    // the same _success. A retried request therefore ends in the same callback as
                    // the first.
                    ResponseType response = IsRequestOK(resData, () =>
                    {
                        CharaFavarite(_on_chara_no_list, _off_chara_no_list, _success);
                    });

                    // Success and ResourceError both pass the parsed reply to _success. Every
                    // other ResponseType falls to default, where _success is never called, so a
                    // caller cannot count on its callback for those outcomes.
                    switch (response)
                    {
                        case ResponseType.Success:
                            _success(resData);
                            break;
                        case ResponseType.ResourceError:
                            _success(resData);
                            break;
                        default:
                            break;
                    }
                },

                (failedText) =>
                {
                    // A failed POST never reaches _success here. The only continuation is the
                    // retry lambda handed to cm.OpenNetwokError.
                    cm.OpenNetwokError(() =>
                    {
                        CharaFavarite(_on_chara_no_list, _off_chara_no_list, _success);
                    });
                }

            );
        }
        catch (UnityException) { }
    }

    #endregion

    #region サポート登録

    /// <summary>
    /// サポート登録
    /// </summary>
    /// <param name="_support_chara_no">サポート登録キャラNO.</param>
    /// <param name="_success">成功処理.</param>
    public void CharaSupport(ulong _support_chara_no, Action<Net.CommonData> _success)
    {
        // Exceptions are handled exactly as in CharaFavarite: a synchronous UnityException is
        // dropped with no callback.
        try
        {
            cm.ConnectOpen();

            // リクエスト
            CharaSupportRequestBodyData sendRequestBodyData = new CharaSupportRequestBodyData(this,
                                                                                                _support_chara_no
                                                                                                );
            Dictionary<string, string> header = GetCommonRequestHeader(sendRequestBodyData);

            // Only one chara number is sent. The reply is parsed as ResCharaSupport, although
            // nothing in this method reads its fields.
            hc.POST(syvalixURL + "api/chara/support.json", header, sendRequestBodyData,

                (successText) =>
                {
                    // The caller receives this ResCharaSupport typed as CommonData and must cast
                    // it to reach its own fields.
                    resData = HttpConnect.JsonToObject<ResCharaSupport>(successText);

                    // The retry repeats the request with the same _support_chara_no.
                    ResponseType response = IsRequestOK(resData, () =>
                    {
                        CharaSupport(_support_chara_no, _success);
                    });

                    // Same outcome mapping as CharaFavarite: Success and ResourceError call
                    // _success, and everything else is silent.
                    switch (response)
                    {
                        case ResponseType.Success:
                            _success(resData);
                            break;
                        case ResponseType.ResourceError:
                            _success(resData);
                            break;
                        default:
                            break;
                    }
                },

                (failedText) =>
                {
                    // The network-error retry reuses the original chara number and callback
                    // unchanged.
                    cm.OpenNetwokError(() =>
                    {
                        CharaSupport(_support_chara_no, _success);
                    });
                }

            );
        }
        catch (UnityException) { }
    }

    #endregion

    #region 限界突破

    /// <summary>
    /// 限界突破.
    /// </summary>
    /// <param name="_base_chara_no">_base_chara_no.</param>
    /// <param name="_material_chara_id_list">_material_chara_id_list.</param>
    /// <param name="_consume_coin">_consume_coin.</param>
    /// <param name="_success">成功時処理.</param>
    public void CharaExLimit(ulong _base_chara_no, Dictionary<string, CharaMaterialData> _material_chara_id_list, uint _consume_coin, Action<Net.CommonData> _success)
    {
        try
        {
            cm.ConnectOpen();

            // リクエスト
            ExLimitRequestBodyData sendRequestBodyData = new ExLimitRequestBodyData(this,
                                                                                    _base_chara_no,
                                                                                    _material_chara_id_list,
                                                                                    _consume_coin
                                                                                    );
            Dictionary<string, string> header = GetCommonRequestHeader(sendRequestBodyData);

            // The request carries the base chara number, a string-keyed dictionary of material
            // data and a coin amount, all taken from the caller as given.
            hc.POST(syvalixURL + "api/chara/exlimit.json", header, sendRequestBodyData,

                (successText) =>
                {
                    // Parsing as ResExLimit is what makes the cast in the Success branch valid.
                    resData = HttpConnect.JsonToObject<ResExLimit>(successText);

                    // The retry resends all three inputs plus _success, including the same
                    // material dictionary object.
                    ResponseType response = IsRequestOK(resData, () =>
                    {
                        CharaExLimit(_base_chara_no, _material_chara_id_list, _consume_coin, _success);
                    });

                    switch (response)
                    {
                        // Only Success touches local data. ResourceError passes the reply straight
                        // to _success without saving anything.
                        case ResponseType.Success:
                            ResExLimit exLimitData = (ResExLimit)resData;
                            // item_save_info from the reply is saved first, so the lookup on the
                            // next line runs only after local player data has taken in the reply.
                            ed.SavePlayerData(exLimitData.item_save_info);
                            // The base character is fetched by _base_chara_no after the save. That
                            // post-save data is what SetAfterExLimitCharaData receives.
                            ed.SetAfterExLimitCharaData(ed.GetPlayerCharaData(_base_chara_no));
                            // _success runs only after both local updates, so the callback sees
                            // the saved state.
                            _success(resData);
                            break;
                        case ResponseType.ResourceError:
                            _success(resData);
                            break;
                        default:
                            break;
                    }
                },

                (failedText) =>
                {
                    // On a transport failure the same four arguments are kept for the retry
                    // lambda.
                    cm.OpenNetwokError(() =>
                    {
                        CharaExLimit(_base_chara_no, _material_chara_id_list, _consume_coin, _success);
                    });
                }

            );
        }
        catch (UnityException) { }
    }

    #endregion

    #region 成長

    /// <summary>
    /// 成長.
    /// </summary>
    /// <param name="_base_chara_no">_base_chara_no.</param>
    /// <param name="_material_chara_no_list">_material_chara_no_list.</param>
    /// <param name="_consume_coin">_consume_coin.</param>
    /// <param name="_success">成功時処理.</param>
    public void CharaGrowth(ulong _base_chara_no, ulong[] _material_chara_no_list, Dictionary<string, CharaMaterialData> _material_chara_id_list, uint _consume_coin, uint[] _camp_growth_ids, Action<Net.CommonData> _success)
    {
        try
        {
            // Growth has no special handling before the request. The tutorial check applies only
            // on the failure path below.
            cm.ConnectOpen();

            // リクエスト
            GrowthRequestBodyData sendRequestBodyData = new GrowthRequestBodyData(this,
                                                                                  _base_chara_no,
                                                                                  _material_chara_no_list,
                                                                                  _material_chara_id_list,
                                                                                  _consume_coin,
                                                                                  _camp_growth_ids
                                                                                );
            Dictionary<string, string> header = GetCommonRequestHeader(sendRequestBodyData);

            // One growth request sends a chara-number array, a string-keyed material dictionary, a
            // coin amount and camp growth ids together.
            hc.POST(syvalixURL + "api/chara/growth.json", header, sendRequestBodyData,

                (successText) =>
                {
                    // Parsed as ResGrowth, which the Success branch casts and keeps in growthData.
                    resData = HttpConnect.JsonToObject<ResGrowth>(successText);

                    ResponseType response = IsRequestOK(resData, () =>
                    {
                        CharaGrowth(_base_chara_no, _material_chara_no_list, _material_chara_id_list, _consume_coin, _camp_growth_ids, _success);
                    });

                    switch (response)
                    {
                        case ResponseType.Success:

                            // Both locals start null and are only filled inside the Success
                            // branch.
                            CharaData beforeData = null;
                            CharaData afterData = null;

                            // beforeData must be read before SavePlayerData applies the reply.
                            // Read afterwards, it would be the same post-save lookup as afterData.
                            beforeData = ed.GetPlayerCharaData(_base_chara_no); // 育成前キャラデータ取得

                            // Storing the typed reply in the growthData field keeps it reachable
                            // after this lambda returns.
                            growthData = (ResGrowth)resData;
                            ed.SavePlayerData(growthData.item_save_info);

                            // afterData is looked up with the same chara number as beforeData, now
                            // after the save.
                            afterData = ed.GetPlayerCharaData(_base_chara_no);

                            // The previous mix result is reset first. Only then is it given this
                            // before/after pair, so values from an earlier result are not mixed
                            // in.
                            ed.ResetMixResultData();
                            ed.mixResultData.SetCharaData(beforeData, afterData);
                            // The post-growth data also becomes the selected character.
                            ed.SetSelectCharaData(afterData);

                            // _success is not called directly. It is handed to ed.SetPlayAction,
                            // and the closure reads the resData field when it runs, not when it is
                            // created.
                            ed.SetPlayAction
                            (
                                () => { _success(resData); }
                            );
                            break;
                        // ResourceError skips all local updates and the SetPlayAction step, and
                        // calls _success immediately.
                        case ResponseType.ResourceError:
                            _success(resData);
                            break;
                        default:
                            break;
                    }
                },

                (failedText) =>
                {
                    // This is the only failure path in the file with a condition inside its retry
                    // lambda.
                    cm.OpenNetwokError(() =>
                    {

                        // If a TutorialManager instance exists and isTutorialPlay is true, the
                        // retry is replaced: SceneBoot is loaded with Boot_Top, and the return
                        // stops CharaGrowth from being called again.
                        if (SingleObject<TutorialManager>.isInstance &&
                            SingleObject<TutorialManager>.instance.isTutorialPlay)
                        {
                            SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
                            return;
                        }

                        // Outside a tutorial, the retry sends all six original arguments again.
                        CharaGrowth(_base_chara_no, _material_chara_no_list, _material_chara_id_list, _consume_coin, _camp_growth_ids, _success);
                    });
                }

            );
        }
        catch (UnityException) { }
    }

    #endregion

    #region 売却

    /// <summary>
    /// 売却.
    /// </summary>
    /// <param name="_sale_chara_no_list">売却キャラNOリスト.</param>
    /// <param name="_success">成功時処理.</param>
    public void Sale(ulong[] _sale_chara_no_list, Dictionary<string, CharaMaterialData> _sale_chara_id_list, uint _get_coin, Action<Net.CommonData> _success)
    {
        try
        {
            cm.ConnectOpen();

            // リクエスト
            SaleRequestBodyData sendRequestBodyData = new SaleRequestBodyData(this,
                                                                            _sale_chara_no_list,
                                                                            _sale_chara_id_list,
                                                                            _get_coin);
            Dictionary<string, string> header = GetCommonRequestHeader(sendRequestBodyData);

            // The expected coin amount is sent along with both the chara-number array and the
            // string-keyed material dictionary.
            hc.POST(syvalixURL + "api/chara/sale.json", header, sendRequestBodyData,

                (successText) =>
                {
                    // Parsed as ResSale so the Success branch can cast it.
                    resData = HttpConnect.JsonToObject<ResSale>(successText);

                    ResponseType response = IsRequestOK(resData, () =>
                    {
                        Sale(_sale_chara_no_list, _sale_chara_id_list, _get_coin, _success);
                    });

                    switch (response)
                    {
                        case ResponseType.Success:
                            // The typed reply stays in the saleData field after the lambda
                            // returns.
                            saleData = (ResSale)resData;
                            // Local player data is saved from item_save_info before _success runs,
                            // so the callback sees the updated data.
                            ed.SavePlayerData(saleData.item_save_info);
                            _success(resData);
                            break;
                        case ResponseType.ResourceError:
                            _success(resData);
                            break;
                        default:
                            break;
                    }
                },

                (failedText) =>
                {
                    // The retry resends all three inputs and _success.
                    cm.OpenNetwokError(() =>
                        {
                            Sale(_sale_chara_no_list, _sale_chara_id_list, _get_coin, _success);
                        });
                }

            );
        }
        catch (UnityException) { }
    }

    #endregion

    #endregion

    #region チャレンジキャラデータ

    #region ミッション設定

    /// <summary>
    /// ミッション設定.
    /// </summary>
    /// <param name="_u_chara_team_mission">ミッションデータ.</param>
    /// <param name="_success">成功時処理.</param>
    public void TeamMission(Dictionary<string, CharaTeamMissionData> _u_chara_team_mission, Action<Net.CommonData> _success, Action<string> _failed)
    {
        // These team setup methods also take a _failed callback. It is called only for
        // ResponseType outcomes, never for a transport failure.
        try
        {
            cm.ConnectOpen();

            // リクエスト
            TeamMissionRequestBodyData sendRequestBodyData = new TeamMissionRequestBodyData(this,
                                                                                            _u_chara_team_mission
                                                                                        );
            Dictionary<string, string> header = GetCommonRequestHeader(sendRequestBodyData);

            // Mission teams are posted as a string-keyed dictionary of CharaTeamMissionData, and
            // the reply is read as plain CommonData.
            hc.POST(syvalixURL + "api/chara/teammission.json", header, sendRequestBodyData,

                (successText) =>
                {
                    resData = HttpConnect.JsonToObject<CommonData>(successText);

                    // The retry lambda carries both _success and _failed, so a retried request can
                    // still reach either.
                    ResponseType response = IsRequestOK(resData, () =>
                    {
                        TeamMission(_u_chara_team_mission, _success, _failed);
                    });

                    // Auth produces no callback at all. NetworkError and every unlisted
                    // ResponseType call _failed with string.Empty, so no reason text reaches the
                    // caller.
                    switch (response)
                    {
                        // For Auth neither _success nor _failed is called.
                        case ResponseType.Auth:
                            break;
                        case ResponseType.Success:
                            // As in CharaGrowth, success is deferred through ed.SetPlayAction, and
                            // the closure reads resData when it finally runs.
                            ed.SetPlayAction
                            (
                                () => { _success(resData); }
                            );
                            break;
                        case ResponseType.ResourceError:
                            // ResourceError is passed to _success at once, not deferred.
                            _success(resData);
                            break;
                        case ResponseType.NetworkError:
                            // ネットワーク無し
                            _failed(string.Empty);
                            break;
                        default:
                            // Unlisted outcomes behave exactly like NetworkError.
                            _failed(string.Empty);
                            break;
                    }
                },

                (failedText) =>
                {
                    // A transport failure does not call _failed. It goes to cm.OpenNetwokError
                    // with a retry that keeps both callbacks.
                    cm.OpenNetwokError(() =>
                    {
                        TeamMission(_u_chara_team_mission, _success, _failed);
                    });
                }

            );
        }
        catch (UnityException) { }
    }

    #endregion

    #region PvP設定

    /// <summary>
    /// PvP設定.
    /// </summary>
    /// <param name="_u_chara_team_pvp">PvPチームデータ.</param>
    /// <param name="_success">成功処理.</param>
    public void TeamPvP(Dictionary<string, CharaTeamPvPData> _u_chara_team_pvp, Action<Net.CommonData> _success, Action<string> _failed)
    {
        try
        {
            cm.ConnectOpen();

            // リクエスト
            TeamPvPRequestBodyData sendRequestBodyData = new TeamPvPRequestBodyData(this,
                                                                                    _u_chara_team_pvp
                                                                                    );
            Dictionary<string, string> header = GetCommonRequestHeader(sendRequestBodyData);

            // PvP teams are a string-keyed dictionary of CharaTeamPvPData posted to teampvp.json.
            hc.POST(syvalixURL + "api/chara/teampvp.json", header, sendRequestBodyData,

                (successText) =>
                {
                    resData = HttpConnect.JsonToObject<CommonData>(successText);

                    ResponseType response = IsRequestOK(resData, () =>
                    {
                        TeamPvP(_u_chara_team_pvp, _success, _failed);
                    });

                    // The mapping matches TeamMission except for Success.
                    switch (response)
                    {
                        case ResponseType.Auth:
                            break;
                        // Here Success calls _success immediately rather than deferring through
                        // ed.SetPlayAction as TeamMission and TeamRtPvP do.
                        case ResponseType.Success:
                            _success(resData);
                            break;
                        case ResponseType.ResourceError:
                            _success(resData);
                            break;
                        case ResponseType.NetworkError:
                            // ネットワーク無し
                            _failed(string.Empty);
                            break;
                        default:
                            // Anything not listed, other than Auth, reports failure with an empty
                            // string.
                            _failed(string.Empty);
                            break;
                    }
                },

                (failedText) =>
                {
                    // The retry keeps the original dictionary and both callbacks.
                    cm.OpenNetwokError(() =>
                    {
                        TeamPvP(_u_chara_team_pvp, _success, _failed);
                    });
                }

            );
        }
        catch (UnityException) { }
    }

    #endregion

    #region RtPvP設定

    /// <summary>
    /// RtPvP設定.
    /// </summary>
    /// <param name="_u_chara_team_rtpvp">RtPvPチームデータ.</param>
    /// <param name="_success">成功処理.</param>
    public void TeamRtPvP(Dictionary<string, CharaTeamLeagueData> _u_chara_team_rtpvp, Action<Net.CommonData> _success, Action<string> _failed)
    {
        try
        {
            cm.ConnectOpen();

            // リクエスト
            TeamLeagueRequestBodyData sendRequestBodyData = new TeamLeagueRequestBodyData(this,
                                                                                    _u_chara_team_rtpvp
                                                                                    );
            Dictionary<string, string> header = GetCommonRequestHeader(sendRequestBodyData);

            // RtPvP teams use CharaTeamLeagueData inside a TeamLeagueRequestBodyData and are
            // posted to teamrtpvp.json.
            hc.POST(syvalixURL + "api/chara/teamrtpvp.json", header, sendRequestBodyData,

                (successText) =>
                {
                    resData = HttpConnect.JsonToObject<CommonData>(successText);

                    ResponseType response = IsRequestOK(resData, () =>
                    {
                        TeamRtPvP(_u_chara_team_rtpvp, _success, _failed);
                    });

                    // Same outcome mapping as TeamMission, including silence on Auth.
                    switch (response)
                    {
                        case ResponseType.Auth:
                            break;
                        case ResponseType.Success:
                            // Success is deferred through ed.SetPlayAction, the same as for
                            // mission teams.
                            ed.SetPlayAction
                            (
                                () => { _success(resData); }
                            );
                            break;
                        case ResponseType.ResourceError:
                            _success(resData);
                            break;
                        case ResponseType.NetworkError:
                            // ネットワーク無し
                            _failed(string.Empty);
                            break;
                        default:
                            _failed(string.Empty);
                            break;
                    }
                },

                (failedText) =>
                {
                    cm.OpenNetwokError(() =>
                    {
                        // The retry re-posts the same dictionary with both callbacks.
                        TeamRtPvP(_u_chara_team_rtpvp, _success, _failed);
                    });
                }

            );
        }
        catch (UnityException) { }
    }
    #endregion 

    #region RtPvP2設定

    /// <summary>
    /// RtPvP2設定.
    /// </summary>
    /// <param name="_u_chara_team_rtpvp2">RtPvP2チームデータ.</param>
    /// <param name="_success">成功処理.</param>
    public void TeamRtPvP2(Dictionary<string, CharaTeamLeagueData> _u_chara_team_rtpvp2, Action<Net.CommonData> _success, Action<string> _failed)
    {
        try
        {
            cm.ConnectOpen();

            // リクエスト
            TeamLeague2RequestBodyData sendRequestBodyData = new TeamLeague2RequestBodyData(this,
                                                                                    _u_chara_team_rtpvp2
                                                                                    );
            Dictionary<string, string> header = GetCommonRequestHeader(sendRequestBodyData);

            // The dictionary type is the same as in TeamRtPvP, but the body is a
            // TeamLeague2RequestBodyData and the path is teamrtpvp2.json.
            hc.POST(syvalixURL + "api/chara/teamrtpvp2.json", header, sendRequestBodyData,

                (successText) =>
                {
                    resData = HttpConnect.JsonToObject<CommonData>(successText);

                    ResponseType response = IsRequestOK(resData, () =>
                    {
                        TeamRtPvP2(_u_chara_team_rtpvp2, _success, _failed);
                    });

                    // The outcome mapping is identical to TeamRtPvP.
                    switch (response)
                    {
                        case ResponseType.Auth:
                            break;
                        case ResponseType.Success:
                            // Success is deferred through ed.SetPlayAction.
                            ed.SetPlayAction
                            (
                                () => { _success(resData); }
                            );
                            break;
                        case ResponseType.ResourceError:
                            _success(resData);
                            break;
                        case ResponseType.NetworkError:
                            // ネットワーク無し
                            _failed(string.Empty);
                            break;
                        default:
                            _failed(string.Empty);
                            break;
                    }
                },

                (failedText) =>
                {
                    cm.OpenNetwokError(() =>
                    {
                        // The retry re-posts with the same dictionary and both callbacks.
                        TeamRtPvP2(_u_chara_team_rtpvp2, _success, _failed);
                    });
                }

            );
        }
        catch (UnityException) { }
    }
    #endregion 
    #endregion

    #region 宝箱追加

    /// <summary>
    /// 宝箱追加.
    /// </summary>
    /// <param name="_add_box_list">宝箱追加リスト.</param>
    /// <param name="_success">成功処理.</param>
    public void AddBox(Dictionary<string, EventInfoData> _add_box_list, Action<Net.CommonData> _success)
    {
        try
        {
            cm.ConnectOpen();

            // リクエスト
            AddBoxRequestBodyData sendRequestBodyData = new AddBoxRequestBodyData(this,
                                                                                  _add_box_list
                                                                                    );
            Dictionary<string, string> header = GetCommonRequestHeader(sendRequestBodyData);

            // From this method on, the endpoints sit under apidebug/ instead of api/chara/.
            hc.POST(syvalixURL + "apidebug/addbox.json", header, sendRequestBodyData,

                (successText) =>
                {
                    // The reply is parsed as ResDebugAddBox so its box fields can be copied out on
                    // Success.
                    resData = HttpConnect.JsonToObject<ResDebugAddBox>(successText);

                    ResponseType response = IsRequestOK(resData, () =>
                    {
                        AddBox(_add_box_list, _success);
                    });

                    // This switch has no Auth case. Every ResponseType therefore reaches the
                    // _success call after it, and only Success changes state.
                    switch (response)
                    {
                        case ResponseType.Success:
                            // The cast relies on the ResDebugAddBox parse a few lines above.
                            SetResDebugAddBox((ResDebugAddBox)resData);
                            break;
                        case ResponseType.ResourceError:
                            break;
                        default:
                            break;
                    }

                    // _success runs for every outcome here, including ResourceError and unlisted
                    // types. The character calls above call it only for Success and ResourceError.
                    _success(resData);
                },

                (failedText) =>
                {
                    cm.OpenNetwokError(() =>
                    {
                        AddBox(_add_box_list, _success);
                    });
                }

            );
        }
        catch (UnityException) { }
    }

    /// <summary>
    /// Copies box_hash and box_count from the reply into this manager's fields, replacing any
    /// earlier values instead of combining with them.
    /// </summary>
    private void SetResDebugAddBox(ResDebugAddBox resData)
    {
        box_hash = resData.box_hash;
        box_count = resData.box_count;
    }

    #endregion

    #region キャラ追加

    /// <summary>
    /// キャラ追加.
    /// </summary>
    /// <param name="_add_chara_list">キャラ追加リスト.</param>
    /// <param name="_success">成功処理.</param>
    public void AddChara(Dictionary<string, EventInfoData> _add_chara_list, Action<Net.CommonData> _success)
    {
        try
        {
            cm.ConnectOpen();

            // リクエスト
            AddCharaRequestBodyData sendRequestBodyData = new AddCharaRequestBodyData(this,
                                                                                      _add_chara_list
                                                                                      );
            Dictionary<string, string> header = GetCommonRequestHeader(sendRequestBodyData);

            hc.POST(syvalixURL + "apidebug/addchara.json", header, sendRequestBodyData,

                (successText) =>
                {
                    // The reply is read as a complete ResPlayer.
                    resData = HttpConnect.JsonToObject<ResPlayer>(successText);

                    ResponseType response = IsRequestOK(resData, () =>
                    {
                        AddChara(_add_chara_list, _success);
                    });

                    // In this and the following debug calls, Auth returns before _success. Every
                    // other outcome falls through to the _success call after the switch.
                    switch (response)
                    {
                        case ResponseType.Auth:
                            return;
                        case ResponseType.Success:
                            // The local playerData is replaced by the reply object as a whole and
                            // then saved through ed.userInfo.Save.
                            ed.userInfo.playerData = (ResPlayer)resData;
                            ed.userInfo.Save();
                            break;
                        case ResponseType.ResourceError:
                            break;
                        default:
                            break;
                    }

                    // Reached for Success, ResourceError and unlisted outcomes alike, so the
                    // caller must inspect the reply to tell them apart.
                    _success(resData);
                },

                (failedText) =>
                {
                    cm.OpenNetwokError(() =>
                    {
                        // The retry re-sends the same add list.
                        AddChara(_add_chara_list, _success);
                    });
                }

            );
        }
        catch (UnityException) { }
    }
    #endregion

    #region フレンド申請追加

    /// <summary>
    /// フレンド申請追加.
    /// </summary>
    /// <param name="_success">成功処理.</param>
    public void AddFriendRequest( Action<Net.CommonData> _success)
    {
        try
        {
            cm.ConnectOpen();

            // リクエスト
            AddFriendRequestRequestBodyData sendRequestBodyData = new AddFriendRequestRequestBodyData(this);
            // The body is built from this manager alone, so no caller input is sent.
            Dictionary<string, string> header = GetCommonRequestHeader(sendRequestBodyData);

            hc.POST(syvalixURL + "apidebug/addfriendrequest.json", header, sendRequestBodyData,

                (successText) =>
                {
                    // Parsed as ResAddFriendRequest so friend_accept_count can be read on Success.
                    resData = HttpConnect.JsonToObject<ResAddFriendRequest>(successText);

                    ResponseType response = IsRequestOK(resData, () =>
                    {
                        AddFriendRequest(_success);
                    });

                    switch (response)
                    {
                        case ResponseType.Auth:
                            return;
                        case ResponseType.Success:
                            // The count from the reply overwrites friend_accept_count, and no
                            // local player data is saved.
                            friend_accept_count = ((ResAddFriendRequest)resData).friend_accept_count;
                            break;
                        case ResponseType.ResourceError:
                            break;
                        default:
                            break;
                    }

                    // For all outcomes except Auth, the caller receives the reply.
                    _success(resData);
                },

                (failedText) =>
                {
                    cm.OpenNetwokError(() =>
                    {
                        // The retry takes no arguments beyond _success.
                        AddFriendRequest(_success);
                    });
                }

            );
        }
        catch (UnityException) { }
    }

    #endregion

    #region プレイヤー経験値追加

    /// <summary>
    /// プレイヤー経験値追加.
    /// </summary>
    /// <param name="_add_player_exp">プレイヤー経験値追加量.</param>
    /// <param name="_success">成功処理.</param>
    public void AddPlayerExp(uint _add_player_exp, Action<Net.CommonData> _success)
    {
        try
        {
            cm.ConnectOpen();

            // リクエスト
            AddPlayerExpRequestBodyData sendRequestBodyData = new AddPlayerExpRequestBodyData(this,
                                                                                              _add_player_exp
                                                                                              );
            Dictionary<string, string> header = GetCommonRequestHeader(sendRequestBodyData);

            // A single uint amount is sent, and the server replies with a full ResPlayer.
            hc.POST(syvalixURL + "apidebug/addplayerexp.json", header, sendRequestBodyData,

                (successText) =>
                {
                    resData = HttpConnect.JsonToObject<ResPlayer>(successText);

                    ResponseType response = IsRequestOK(resData, () =>
                    {
                        AddPlayerExp(_add_player_exp, _success);
                    });

                    switch (response)
                    {
                        case ResponseType.Auth:
                            return;
                        case ResponseType.Success:
                            // The whole local playerData is replaced and saved, the same as in
                            // AddChara.
                            ed.userInfo.playerData = (ResPlayer)resData;
                            ed.userInfo.Save();
                            break;
                        case ResponseType.ResourceError:
                            break;
                        default:
                            break;
                    }

                    // Reached for every outcome except Auth.
                    _success(resData);
                },

                (failedText) =>
                {
                    cm.OpenNetwokError(() =>
                    {
                        AddPlayerExp(_add_player_exp, _success);
                    });
                }

            );
        }
        catch (UnityException) { }
    }

    #endregion

    #region フレンドポイント追加

    /// <summary>
    /// フレンドポイント追加.
    /// </summary>
    /// <param name="_add_friend_point_list">フレンドポイント追加リスト.</param>
    /// <param name="_success">成功処理.</param>
    public void AddSupportPassive(uint[] _add_friend_point_list, Action<Net.CommonData> _success)
    {
        try
        {
            cm.ConnectOpen();

            // リクエスト
            AddSupportPassiveRequestBodyData sendRequestBodyData = new AddSupportPassiveRequestBodyData(this,
                                                                                                        _add_friend_point_list
                                                                                                        );
            Dictionary<string, string> header = GetCommonRequestHeader(sendRequestBodyData);

            // The uint array is posted as given, and the reply is read as CommonData.
            hc.POST(syvalixURL + "apidebug/addsupportpassive.json", header, sendRequestBodyData,

                (successText) =>
                {
                    resData = HttpConnect.JsonToObject<CommonData>(successText);

                    ResponseType response = IsRequestOK(resData, () =>
                    {
                        AddSupportPassive(_add_friend_point_list, _success);
                    });

                    // Success and ResourceError alike change no local state here. Only Auth skips
                    // the callback.
                    switch (response)
                    {
                        case ResponseType.Auth:
                            return;
                        case ResponseType.Success:
                            break;
                        case ResponseType.ResourceError:
                            break;
                        default:
                            break;
                    }

                    // The caller gets the reply for every outcome except Auth.
                    _success(resData);
                },

                (failedText) =>
                {
                    cm.OpenNetwokError(() =>
                    {
                        AddSupportPassive(_add_friend_point_list, _success);
                    });
                }

            );
        }
        catch (UnityException) { }
    }

    #endregion

    #region データ削除 

    /// <summary>
    /// データ削除.
    /// </summary>
    /// <param name="_success">成功処理.</param>
    public void DelPlayer(Action<Net.CommonData> _success)
    {
        try
        {
            cm.ConnectOpen();

            // リクエスト
            DelPlayerRequestBodyData sendRequestBodyData = new DelPlayerRequestBodyData(this);
            Dictionary<string, string> header = GetCommonRequestHeader(sendRequestBodyData);

            // Nothing but this manager goes into the body. On Success nothing local is cleared
            // here, so any local reset is left to _success.
            hc.POST(syvalixURL + "apidebug/delplayer.json", header, sendRequestBodyData,

                (successText) =>
                {
                    resData = HttpConnect.JsonToObject<CommonData>(successText);

                    ResponseType response = IsRequestOK(resData, () =>
                    {
                        DelPlayer(_success);
                    });

                    // Only Auth stops the callback.
                    switch (response)
                    {
                        case ResponseType.Auth:
                            return;
                        case ResponseType.Success:
                            break;
                        case ResponseType.ResourceError:
                            break;
                        default:
                            break;
                    }

                    // _success is called with the reply even when the outcome is not Success.
                    _success(resData);
                },

                (failedText) =>
                {
                    cm.OpenNetwokError(() =>
                    {
                        DelPlayer(_success);
                    });
                }

            );
        }
        catch (UnityException) { }
    }

    #endregion

    #region キャラ編集

    /// <summary>
    /// キャラ編集.
    /// </summary>
    /// <param name="_mod_chara_list">キャラ編集リスト.</param>
    /// <param name="_success">成功処理.</param>
    public void ModChara(Dictionary<string, CharaData> _mod_chara_list, Action<Net.CommonData> _success)
    {
        try
        {
            cm.ConnectOpen();

            // リクエスト
            ModCharaRequestBodyData sendRequestBodyData = new ModCharaRequestBodyData(this,
                                                                                      _mod_chara_list
                                                                                    );
            Dictionary<string, string> header = GetCommonRequestHeader(sendRequestBodyData);

            // Character edits are sent as a string-keyed dictionary of CharaData, and a full
            // ResPlayer comes back.
            hc.POST(syvalixURL + "apidebug/modchara.json", header, sendRequestBodyData,

                (successText) =>
                {
                    resData = HttpConnect.JsonToObject<ResPlayer>(successText);

                    ResponseType response = IsRequestOK(resData, () =>
                    {
                        ModChara(_mod_chara_list, _success);
                    });

                    switch (response)
                    {
                        case ResponseType.Auth:
                            return;
                        case ResponseType.Success:
                            // On Success the edited player replaces the local playerData and is
                            // saved.
                            ed.userInfo.playerData = (ResPlayer)resData;
                            ed.userInfo.Save();
                            break;
                        case ResponseType.ResourceError:
                            break;
                        default:
                            break;
                    }

                    // Reached for every outcome except Auth.
                    _success(resData);
                },

                (failedText) =>
                {
                    cm.OpenNetwokError(() =>
                    {
                        // The retry sends the same edit dictionary.
                        ModChara(_mod_chara_list, _success);
                    });
                }

            );
        }
        catch (UnityException) { }
    }

    #endregion

    #region 図鑑編集

    /// <summary>
    /// 図鑑編集.
    /// </summary>
    /// <param name="_add_mod_chara_book_list">図鑑編集リスト.</param>
    /// <param name="_success">成功処理.</param>
    public void ModCharaBook(Dictionary<string, CharaBookData> _add_mod_chara_book_list, Action<Net.CommonData> _success)
    {
        try
        {
            cm.ConnectOpen();

            // リクエスト
            ModCharaBookRequestBodyData sendRequestBodyData = new ModCharaBookRequestBodyData(this,
                                                                                              _add_mod_chara_book_list
                                                                                            );
            Dictionary<string, string> header = GetCommonRequestHeader(sendRequestBodyData);

            // Book edits are sent as a string-keyed dictionary of CharaBookData, with a full
            // ResPlayer in reply.
            hc.POST(syvalixURL + "apidebug/modcharaBook.json", header, sendRequestBodyData,

                (successText) =>
                {
                    resData = HttpConnect.JsonToObject<ResPlayer>(successText);

                    ResponseType response = IsRequestOK(resData, () =>
                    {
                        ModCharaBook(_add_mod_chara_book_list, _success);
                    });

                    switch (response)
                    {
                        case ResponseType.Auth:
                            return;
                        case ResponseType.Success:
                            // On Success the local playerData is replaced and saved, the same as
                            // in ModChara.
                            ed.userInfo.playerData = (ResPlayer)resData;
                            ed.userInfo.Save();
                            break;
                        case ResponseType.ResourceError:
                            break;
                        default:
                            break;
                    }

                    _success(resData);
                },

                (failedText) =>
                {
                    cm.OpenNetwokError(() =>
                    {
                        // The retry reuses the original dictionary.
                        ModCharaBook(_add_mod_chara_book_list, _success);
                    });
                }

            );
        }
        catch (UnityException) { }
    }

    #endregion

    #region 育成素材

    /// <summary>
    /// 育成素材.
    /// </summary>
    /// <param name="_mod_chara_material_list">育成素材リスト.</param>
    /// <param name="_success">成功処理.</param>
    public void ModCharaMaterial(Dictionary<string, CharaMaterialData> _mod_chara_material_list, 
                                bool isAddItem, 
                                Action<Net.CommonData> _success)
    {
        try
        {
            cm.ConnectOpen();

            // When isAddItem is true, each requested count becomes a total by adding the player's
            // current count for that key, so the server receives the sum, not the increase. For
            // example, num 5 requested for key "101" while u_chara_material["101"].num is 3 sends
            // 8.
            if (isAddItem == true && ed.userInfo != null)
            {
                foreach (string keyStr in _mod_chara_material_list.Keys)
                {
                    // Keys the player does not hold yet are skipped, so their requested number is
                    // sent unchanged.
                    if (ed.userInfo.playerData.u_chara_material.ContainsKey(keyStr) == false)
                    {
                        continue;
                    }

                    // This writes into the caller's CharaMaterialData objects in place. After the
                    // call, the caller's dictionary holds the totals, not the original amounts.
                    _mod_chara_material_list[keyStr].num += ed.userInfo.playerData.u_chara_material[keyStr].num;
                }
            }

            // リクエスト
            ModCharaMaterialRequestBodyData sendRequestBodyData = new ModCharaMaterialRequestBodyData(this,
                                                                                                      _mod_chara_material_list);
            Dictionary<string, string> header = GetCommonRequestHeader(sendRequestBodyData);

            // Whatever the dictionary holds at this point is sent, summed or not.
            hc.POST(syvalixURL + "apidebug/modcharamaterial.json", header, sendRequestBodyData,

                (successText) =>
                {
                    resData = HttpConnect.JsonToObject<ResPlayer>(successText);

                    ResponseType response = IsRequestOK(resData, () =>
                    {
                        // This retry passes false for isAddItem because the dictionary already
                        // holds totals. Adding the held counts again would turn 8 into 11 in the
                        // example above.
                        ModCharaMaterial(_mod_chara_material_list, false, _success);
                    });

                    switch (response)
                    {
                        case ResponseType.Auth:
                            return;
                        case ResponseType.Success:
                            // On Success the local playerData is replaced by the reply and saved.
                            ed.userInfo.playerData = (ResPlayer)resData;
                            ed.userInfo.Save();
                            break;
                        case ResponseType.ResourceError:
                            break;
                        default:
                            break;
                    }

                    _success(resData);
                },

                (failedText) =>
                {
                    cm.OpenNetwokError(() =>
                    {
                        // The network-error retry also passes false, for the same reason: the
                        // totals have already been added once.
                        ModCharaMaterial(_mod_chara_material_list, false, _success);
                    });
                }

            );
        }
        catch (UnityException) { }
    }

    #endregion

    #region TOPフラグ

    /// <summary>
    /// TOPフラグ.
    /// </summary>
    /// <param name="_first_play_flag">初回プレイフラグ.</param>
    /// <param name="_success">成功処理.</param>
    public void ModFirstPlay(bool _first_play_flag, Action<Net.CommonData> _success)
    {
        try
        {
            cm.ConnectOpen();

            // リクエスト
            ModFirstPlayRequestBodyData sendRequestBodyData = new ModFirstPlayRequestBodyData(this,
                                                                                              _first_play_flag
                                                                                            );
            Dictionary<string, string> header = GetCommonRequestHeader(sendRequestBodyData);

            // A single bool is sent, and the reply is a full ResPlayer.
            hc.POST(syvalixURL + "apidebug/modfirstplay.json", header, sendRequestBodyData,

                (successText) =>
                {
                    resData = HttpConnect.JsonToObject<ResPlayer>(successText);

                    ResponseType response = IsRequestOK(resData, () =>
                    {
                        ModFirstPlay(_first_play_flag, _success);
                    });

                    switch (response)
                    {
                        case ResponseType.Auth:
                            return;
                        case ResponseType.Success:
                            // On Success the local playerData is replaced and saved.
                            ed.userInfo.playerData = (ResPlayer)resData;
                            ed.userInfo.Save();
                            break;
                        case ResponseType.ResourceError:
                            break;
                        default:
                            break;
                    }

                    _success(resData);
                },

                (failedText) =>
                {
                    cm.OpenNetwokError(() =>
                    {
                        // The retry sends the same flag value.
                        ModFirstPlay(_first_play_flag, _success);
                    });
                }

            );
        }
        catch (UnityException) { }
    }

    #endregion

    #region 無料ガシャ回数

    /// <summary>
    /// 無料ガシャ回数.
    /// </summary>
    /// <param name="counter">無料ガシャ回数.</param>
    /// <param name="_success">成功処理.</param>
    public void ModGashaFreeCounter(uint counter, Action<Net.CommonData> _success)
    {
        try
        {
            cm.ConnectOpen();

            // リクエスト
            ModGashaFreeCounterRequestBodyData sendRequestBodyData = new ModGashaFreeCounterRequestBodyData(this,
                                                                                                            counter
                                                                                            );
            Dictionary<string, string> header = GetCommonRequestHeader(sendRequestBodyData);

            // The counter is sent exactly as given, not added to the player's current value,
            // unlike ModCharaMaterial with isAddItem.
            hc.POST(syvalixURL + "apidebug/modgashafreecounter.json", header, sendRequestBodyData,

                (successText) =>
                {
                    resData = HttpConnect.JsonToObject<ResPlayer>(successText);

                    ResponseType response = IsRequestOK(resData, () =>
                    {
                        ModGashaFreeCounter(counter, _success);
                    });

                    switch (response)
                    {
                        case ResponseType.Auth:
                            return;
                        case ResponseType.Success:
                            // On Success the reply replaces the local playerData and is saved.
                            ed.userInfo.playerData = (ResPlayer)resData;
                            ed.userInfo.Save();
                            break;
                        case ResponseType.ResourceError:
                            break;
                        default:
                            break;
                    }

                    _success(resData);
                },

                (failedText) =>
                {
                    cm.OpenNetwokError(() =>
                    {
                        // The retry re-sends the same counter value.
                        ModGashaFreeCounter(counter, _success);
                    });
                }

            );
        }
        catch (UnityException) { }
    }

    #endregion

    #endregion
    #endregion --------------------------------------------------

}
