/*
 * Sends single POST requests through hc: one group sets player values on the server's apidebug
 * endpoints, and the other performs friend operations. Every request method follows the same path.
 * It calls cm.ConnectOpen, builds the request body, derives the common header from that body, and
 * posts to syvalixURL plus a fixed path. On a reply, it parses the JSON into the shared resData
 * field and classifies it with IsRequestOK. A transport failure goes to cm.OpenNetwokError with a
 * closure that repeats the whole call, so a retry reopens the connection and rebuilds body and
 * header from the captured arguments. Most debug calls replace and save ed.userInfo.playerData on
 * success, while friend calls store counters or the response in NetworkManager fields. Callers get
 * results only through the _success callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class NetworkManager : SingleObject<NetworkManager>
{

    /// <summary>
    /// Posts _stepup_count to the debug endpoint. On Success the returned ResPlayer replaces the
    /// cached player data and is saved before _success runs. ResourceError and NetworkError skip
    /// the save but still reach _success, while Auth returns without calling it.
    /// </summary>
    public void ModGashaStepUpCount ( uint _stepup_count , Action<Net.CommonData> _success )
    {
        try{
            //通信実行開始
            cm.ConnectOpen ();

            var rbdata = new ModGashaStepUpCountRequestBodyData  ( this, _stepup_count  );
            // The header is computed from the finished body, so it has to come after the body
            // constructor.
            var header = GetCommonRequestHeader<ModGashaStepUpCountRequestBodyData>( rbdata );

            hc.POST (
                syvalixURL + "apidebug/modgashastepupcount.json",
                header,
                rbdata,
                (string successText) => {
                    // Stored in the shared resData field rather than a local, so the casts and the
                    // _success call below read whatever this assignment put there.
                    resData = HttpConnect.JsonToObject<ResPlayer> ( successText, true );
                    // IsRequestOK receives a closure that repeats this call with the same captured
                    // count and callback, so any retry it triggers starts again from ConnectOpen.
                    var responseType = IsRequestOK ( resData, () => { ModGashaStepUpCount ( _stepup_count , _success ); } );

                    switch ( responseType )
                    {
                        case ResponseType.Success:
                            // The cast matches the type just parsed above. The cached player
                            // object is replaced as a whole, not merged field by field.
                            ed.userInfo.playerData = (ResPlayer)resData;
                            // Saved only after the assignment, so the stored copy is the one
                            // returned by the server.
                            ed.userInfo.Save ();
                            break;
                        case ResponseType.Auth:
                            // Auth leaves the callback without calling _success, so the caller's
                            // continuation does not run for this response.
                            return;
                        case ResponseType.ResourceError:
                            break;
                        case ResponseType.NetworkError:
                            break;
                    }
					// Reached for Success, ResourceError, NetworkError and any value without a
					// case, so a caller that needs to tell them apart must inspect resData itself.
					_success ( resData );
                },
                (string failedText) => {
                    //通信実行確認
                    cm.OpenNetwokError( () => { ModGashaStepUpCount ( _stepup_count , _success ); } );
                }
            );
        } catch ( UnityException e ) {
        }
    }

    /// <summary>
    /// Sends a ticket id and a count. Its response handling matches ModGashaStepUpCount: Success
    /// replaces and saves the cached player, Auth stops without a callback, and other results still
    /// reach _success.
    /// </summary>
    public void ModGashaTicket ( uint _g_ticket_id, uint _g_ticket_num , Action<Net.CommonData> _success )
    {

        try{
            //通信実行開始
            cm.ConnectOpen ();

            // Id and count are passed in that order, matching the parameter order of this method.
            var rbdata = new ModGashaTicketRequestBodyData  ( this, _g_ticket_id , _g_ticket_num  );
            var header = GetCommonRequestHeader<ModGashaTicketRequestBodyData>( rbdata );

            hc.POST (
                syvalixURL + "apidebug/modgticket.json",
                header,
                rbdata,
                (string successText) => {
                    resData = HttpConnect.JsonToObject<ResPlayer> ( successText, true );
                    // The retry closure captures both ids and the callback, so a repeated request
                    // sends the same pair.
                    var responseType = IsRequestOK ( resData, () => { ModGashaTicket ( _g_ticket_id, _g_ticket_num , _success ); } );

                    switch ( responseType )
                    {
                        case ResponseType.Success:
                            ed.userInfo.playerData = (ResPlayer)resData;
                            // Persists the player data returned after the ticket change.
                            ed.userInfo.Save ();
                            break;
                        case ResponseType.Auth:
                            return;
                        case ResponseType.ResourceError:
                            break;
                        case ResponseType.NetworkError:
                            break;
                    }
					_success ( resData );
                },
                (string failedText) => {
                    //通信実行確認
                    cm.OpenNetwokError( () => { ModGashaTicket ( _g_ticket_id, _g_ticket_num , _success ); } );
                }
            );
        } catch ( UnityException e ) {
        }
    }

    /// <summary>
    /// Sends an item type and amount unchanged. No check on either value is made here before
    /// sending. Success replaces and saves the cached player.
    /// </summary>
    public void ModItem ( uint _type, uint _num , Action<Net.CommonData> _success )
    {

        try{
            //通信実行開始
            cm.ConnectOpen ();

            var rbdata = new ModItemRequestBodyData  ( this, _type , _num  );
            var header = GetCommonRequestHeader<ModItemRequestBodyData>( rbdata );

            hc.POST (
                syvalixURL + "apidebug/moditem.json",
                header,
                rbdata,
                (string successText) => {
                    // Parsed as ResPlayer because the Success branch below stores it as the whole
                    // player.
                    resData = HttpConnect.JsonToObject<ResPlayer> ( successText, true );
                    var responseType = IsRequestOK ( resData, () => { ModItem ( _type, _num , _success ); } );

                    switch ( responseType )
                    {
                        case ResponseType.Success:
                            // After this, ed.userInfo.playerData reflects the server's item state
                            // from this response.
                            ed.userInfo.playerData = (ResPlayer)resData;
                            ed.userInfo.Save ();
                            break;
                        case ResponseType.Auth:
                            return;
                        case ResponseType.ResourceError:
                            break;
                        case ResponseType.NetworkError:
                            break;
                    }
					_success ( resData );
                },
                (string failedText) => {
                    //通信実行確認
                    cm.OpenNetwokError( () => { ModItem ( _type, _num , _success ); } );
                }
            );
        } catch ( UnityException e ) {
        }
    }

    /// <summary>
    /// Unlike most debug calls here, this parses the response only as Net.CommonData and changes
    /// nothing local on Success. The cached player data keeps whatever login counts it had before.
    /// </summary>
    public void ModLoginCount ( uint _login_total_count, uint _login_continuity_count , Action<Net.CommonData> _success )
    {
        try{
            //通信実行開始
            cm.ConnectOpen ();

            var rbdata = new ModLoginCountRequestBodyData  ( this, _login_total_count , _login_continuity_count  );
            var header = GetCommonRequestHeader<ModLoginCountRequestBodyData>( rbdata );

            hc.POST (
                syvalixURL + "apidebug/modlogincount.json",
                header,
                rbdata,
                (string successText) => {
                    // Parsed as the base type because no player fields are read from this
                    // response.
                    resData = HttpConnect.JsonToObject<Net.CommonData> ( successText, true );
                    var responseType = IsRequestOK ( resData, () => { ModLoginCount ( _login_total_count, _login_continuity_count , _success ); } );

                    switch ( responseType )
                    {
                        case ResponseType.Success:
                            // Nothing to apply locally; control falls through to _success.
                            break;
                        case ResponseType.Auth:
                            return;
                        case ResponseType.ResourceError:
                            break;
                        case ResponseType.NetworkError:
                            break;
                    }
					_success ( resData );
                },
                (string failedText) => {
                    //通信実行確認
                    cm.OpenNetwokError( () => { ModLoginCount ( _login_total_count, _login_continuity_count , _success ); } );
                }
            );
        } catch ( UnityException e ) {
        }
    }

    /// <summary>
    /// Sends a dictionary of mission entries keyed by string. On Success it updates local mission
    /// progress for each returned mission and then applies stage data. Only after that does it
    /// replace and save the cached player.
    /// </summary>
    public void ModMission ( Dictionary<string, Net.MissionData> _add_mod_mission_list , Action<Net.CommonData> _success )
    {
        try{
            //通信実行開始
            cm.ConnectOpen ();

            // The dictionary reference goes to the body as is. The retry closures capture the same
            // reference, so a retry sends its contents as they are at that moment.
            var rbdata = new ModMissionRequestBodyData  ( this, _add_mod_mission_list  );
            var header = GetCommonRequestHeader<ModMissionRequestBodyData>( rbdata );

            hc.POST (
                syvalixURL + "apidebug/modmission.json",
                header,
                rbdata,
                (string successText) => {
                    resData = HttpConnect.JsonToObject<ResPlayer> ( successText, true );
                    var responseType = IsRequestOK ( resData, () => { ModMission ( _add_mod_mission_list , _success ); } );

                    switch ( responseType )
                    {
                        case ResponseType.Success:
                            // Iterates the returned u_mission map, not the dictionary that was
                            // sent, so missions the server reports but were not sent are updated
                            // too.
                            foreach ( string missionKey in ((ResPlayer)resData).u_mission.Keys )
                            {
                                uint missionID;
                                // Keys that do not parse as uint, such as "abc" or "-1", are
                                // skipped silently. A key of "42" updates mission 42.
                                if ( uint.TryParse ( missionKey, out missionID ) )
                                {
                                    // Only the clear flag from each response entry is applied, and
                                    // every call gets a new empty list as its third argument.
                                    ed.UpdateMissionProgress ( missionID, ((ResPlayer)resData).u_mission[missionKey].clear_flag, new List<uint> () );
                                }
                            }
                            // Called once after the loop finishes rather than once per mission.
                            ed.ApplyAllStageData ();
                            // ApplyAllStageData above runs before this assignment, so at that
                            // point ed.userInfo.playerData still holds the previous player.
                            ed.userInfo.playerData = (ResPlayer)resData;
                            ed.userInfo.Save ();
                            break;
                        case ResponseType.Auth:
                            return;
                        case ResponseType.ResourceError:
                            break;
                        case ResponseType.NetworkError:
                            break;
                    }
					_success ( resData );
                },
                (string failedText) => {
                    //通信実行確認
                    cm.OpenNetwokError( () => { ModMission ( _add_mod_mission_list , _success ); } );
                }
            );
        } catch ( UnityException e ) {
        }
    }

    /// <summary>
    /// Sends a player rank value. On Success the returned player replaces the cached one and is
    /// saved, as in the other ResPlayer debug calls.
    /// </summary>
    public void ModPlayerRank ( uint _player_rank , Action<Net.CommonData> _success )
    {
        try{
            //通信実行開始
            cm.ConnectOpen ();

            var rbdata = new ModPlayerRankRequestBodyData  ( this, _player_rank  );
            var header = GetCommonRequestHeader<ModPlayerRankRequestBodyData>( rbdata );

            hc.POST (
                syvalixURL + "apidebug/modplayerrank.json",
                header,
                rbdata,
                (string successText) => {
                    resData = HttpConnect.JsonToObject<ResPlayer> ( successText, true );
                    // The retry closure repeats the call with the same rank and callback.
                    var responseType = IsRequestOK ( resData, () => { ModPlayerRank ( _player_rank , _success ); } );

                    switch ( responseType )
                    {
                        case ResponseType.Success:
                            // The rank in the cached player comes from the server response, not
                            // from _player_rank.
                            ed.userInfo.playerData = (ResPlayer)resData;
                            ed.userInfo.Save ();
                            break;
                        case ResponseType.Auth:
                            return;
                        case ResponseType.ResourceError:
                            break;
                        case ResponseType.NetworkError:
                            break;
                    }
					_success ( resData );
                },
                (string failedText) => {
                    //通信実行確認
                    cm.OpenNetwokError( () => { ModPlayerRank ( _player_rank , _success ); } );
                }
            );
        } catch ( UnityException e ) {
        }
    }

    /// <summary>
    /// Sends a PvP energy value. It is the only debug call here that, on Success, also pushes the
    /// new status into the PvP stamina data before saving.
    /// </summary>
    public void ModPvPEnergy ( uint _pvp_energy , Action<Net.CommonData> _success )
    {
        try{
            //通信実行開始
            cm.ConnectOpen ();

            var rbdata = new ModPvPEnergyRequestBodyData  ( this, _pvp_energy  );
            var header = GetCommonRequestHeader<ModPvPEnergyRequestBodyData>( rbdata );

            hc.POST (
                syvalixURL + "apidebug/modpvpenergy.json",
                header,
                rbdata,
                (string successText) => {
                    // The whole player is parsed because u_status is read from it below.
                    resData = HttpConnect.JsonToObject<ResPlayer> ( successText, true );
                    var responseType = IsRequestOK ( resData, () => { ModPvPEnergy ( _pvp_energy , _success ); } );

                    switch ( responseType )
                    {
                        case ResponseType.Success:
                            ed.userInfo.playerData = (ResPlayer)resData;
                            // Must run after the assignment above, because it reads u_status from
                            // the newly stored player. The second argument is always true here.
                            ed.SetPvPStaminaData (ed.userInfo.playerData.u_status, true);
                            // Saved after the stamina update, so the persisted player and the
                            // stamina data come from the same response.
                            ed.userInfo.Save ();
                            break;
                        case ResponseType.Auth:
                            return;
                        case ResponseType.ResourceError:
                            break;
                        case ResponseType.NetworkError:
                            break;
                    }
					_success ( resData );
                },
                (string failedText) => {
                    //通信実行確認
                    cm.OpenNetwokError( () => { ModPvPEnergy ( _pvp_energy , _success ); } );
                }
            );
        } catch ( UnityException e ) {
        }
    }

    /// <summary>
    /// Sends a PvP id and point value. On Success the returned player replaces the cached one and
    /// is saved.
    /// </summary>
    public void ModPvPPoint ( uint _pvp_id, uint _pvp_point , Action<Net.CommonData> _success )
    {
        try{
            //通信実行開始
            cm.ConnectOpen ();

            // Id first, then points, matching the parameter order of this method.
            var rbdata = new ModPvPPointRequestBodyData  ( this, _pvp_id , _pvp_point  );
            var header = GetCommonRequestHeader<ModPvPPointRequestBodyData>( rbdata );

            hc.POST (
                syvalixURL + "apidebug/modpvppoint.json",
                header,
                rbdata,
                (string successText) => {
                    resData = HttpConnect.JsonToObject<ResPlayer> ( successText, true );
                    var responseType = IsRequestOK ( resData, () => { ModPvPPoint ( _pvp_id, _pvp_point , _success ); } );

                    switch ( responseType )
                    {
                        case ResponseType.Success:
                            ed.userInfo.playerData = (ResPlayer)resData;
                            ed.userInfo.Save ();
                            break;
                        case ResponseType.Auth:
                            return;
                        case ResponseType.ResourceError:
                            break;
                        case ResponseType.NetworkError:
                            break;
                    }
					_success ( resData );
                },
                (string failedText) => {
                    //通信実行確認
                    cm.OpenNetwokError( () => { ModPvPPoint ( _pvp_id, _pvp_point , _success ); } );
                }
            );
        } catch ( UnityException e ) {
        }
    }

    /// <summary>
    /// Sends win and lose counts for one PvP id. On Success the returned player replaces the cached
    /// one and is saved.
    /// </summary>
    public void ModPvPWinLose ( uint _pvp_id, uint _win_count, uint _lose_count , Action<Net.CommonData> _success )
    {
        try{
            //通信実行開始
            cm.ConnectOpen ();

            // The three uint values pass through unchanged. Any range check happens outside this
            // method.
            var rbdata = new ModPvPWinLoseRequestBodyData  ( this, _pvp_id , _win_count , _lose_count  );
            var header = GetCommonRequestHeader<ModPvPWinLoseRequestBodyData>( rbdata );

            hc.POST (
                syvalixURL + "apidebug/modpvpwinlose.json",
                header,
                rbdata,
                (string successText) => {
                    resData = HttpConnect.JsonToObject<ResPlayer> ( successText, true );
                    var responseType = IsRequestOK ( resData, () => { ModPvPWinLose ( _pvp_id, _win_count, _lose_count , _success ); } );

                    switch ( responseType )
                    {
                        case ResponseType.Success:
                            ed.userInfo.playerData = (ResPlayer)resData;
                            ed.userInfo.Save ();
                            break;
                        case ResponseType.Auth:
                            return;
                        case ResponseType.ResourceError:
                            break;
                        case ResponseType.NetworkError:
                            break;
                    }
					_success ( resData );
                },
                (string failedText) => {
                    //通信実行確認
                    cm.OpenNetwokError( () => { ModPvPWinLose ( _pvp_id, _win_count, _lose_count , _success ); } );
                }
            );
        } catch ( UnityException e ) {
        }
    }

    /// <summary>
    /// Sends ten real-time PvP values plus a byte flag. On Success it replaces and saves the cached
    /// player like the other ResPlayer debug calls.
    /// </summary>
    public void ModRtPvP ( uint _rtpvp_id, uint _win_count, uint _lose_count, uint _draw_count, uint _wins_count, uint _title_pt, uint _title_id, uint _ranking_pt, uint _loses_count, byte _benefit_flag , Action<Net.CommonData> _success )
    {
        try{
            //通信実行開始
            cm.ConnectOpen ();

            // Arguments keep this method's own order, with the loses count after ranking points
            // and the flag last. ModRtPvP2 places the loses count right after the wins count, so
            // the two signatures are not interchangeable.
            var rbdata = new ModRtPvPRequestBodyData  ( this, _rtpvp_id , _win_count , _lose_count , _draw_count , _wins_count , _title_pt , _title_id , _ranking_pt , _loses_count , _benefit_flag  );
            var header = GetCommonRequestHeader<ModRtPvPRequestBodyData>( rbdata );

            hc.POST (
                syvalixURL + "apidebug/modrtpvp.json",
                header,
                rbdata,
                (string successText) => {
                    resData = HttpConnect.JsonToObject<ResPlayer> ( successText, true );
                    // The retry closure lists all eleven arguments again in the same order. A
                    // parameter added to the method must also be added here and in the failure
                    // closure.
                    var responseType = IsRequestOK ( resData, () => { ModRtPvP ( _rtpvp_id, _win_count, _lose_count, _draw_count, _wins_count, _title_pt, _title_id, _ranking_pt, _loses_count, _benefit_flag , _success ); } );

                    switch ( responseType )
                    {
                        case ResponseType.Success:
                            ed.userInfo.playerData = (ResPlayer)resData;
                            ed.userInfo.Save ();
                            break;
                        case ResponseType.Auth:
                            return;
                        case ResponseType.ResourceError:
                            break;
                        case ResponseType.NetworkError:
                            break;
                    }
					_success ( resData );
                },
                (string failedText) => {
                    //通信実行確認
                    cm.OpenNetwokError( () => { ModRtPvP ( _rtpvp_id, _win_count, _lose_count, _draw_count, _wins_count, _title_pt, _title_id, _ranking_pt, _loses_count, _benefit_flag , _success ); } );
                }
            );
        } catch ( UnityException e ) {
        }
    }

    /// <summary>
    /// The variant uses UInt16 for the five counts, so each holds 0 to 65535. A caller casting a
    /// larger uint keeps only the low 16 bits in an unchecked context; for example, 70000 becomes
    /// 4464.
    /// </summary>
    public void ModRtPvP2 ( uint _rtpvp_id, UInt16 _win_count, UInt16 _lose_count, UInt16 _draw_count, UInt16 _wins_count, UInt16 _loses_count, uint _title_pt, uint _title_id, uint _ranking_pt, byte _rtpvp2_final_status , Action<Net.CommonData> _success )
    {

        try{
            //通信実行開始
            cm.ConnectOpen ();

            // The body receives the narrowed 16-bit counts, so any truncation has already happened
            // before this call.
            var rbdata = new ModRtPvP2RequestBodyData  ( this, _rtpvp_id , _win_count , _lose_count , _draw_count , _wins_count , _loses_count , _title_pt , _title_id , _ranking_pt , _rtpvp2_final_status  );
            var header = GetCommonRequestHeader<ModRtPvP2RequestBodyData>( rbdata );

            hc.POST (
                syvalixURL + "apidebug/modrtpvp2.json",
                header,
                rbdata,
                (string successText) => {
                    resData = HttpConnect.JsonToObject<ResPlayer> ( successText, true );
                    // The retry closures capture the UInt16 values, so a retry resends exactly
                    // what the first attempt sent.
                    var responseType = IsRequestOK ( resData, () => { ModRtPvP2 ( _rtpvp_id, _win_count, _lose_count, _draw_count, _wins_count, _loses_count, _title_pt, _title_id, _ranking_pt, _rtpvp2_final_status , _success ); } );

                    switch ( responseType )
                    {
                        case ResponseType.Success:
                            ed.userInfo.playerData = (ResPlayer)resData;
                            ed.userInfo.Save ();
                            break;
                        case ResponseType.Auth:
                            return;
                        case ResponseType.ResourceError:
                            break;
                        case ResponseType.NetworkError:
                            break;
                    }
					_success ( resData );
                },
                (string failedText) => {
                    //通信実行確認
                    cm.OpenNetwokError( () => { ModRtPvP2 ( _rtpvp_id, _win_count, _lose_count, _draw_count, _wins_count, _loses_count, _title_pt, _title_id, _ranking_pt, _rtpvp2_final_status , _success ); } );
                }
            );
        } catch ( UnityException e ) {
        }
    }

    /// <summary>
    /// Takes the callback first and the flag second, the reverse of every other method here. It
    /// parses only Net.CommonData and changes nothing local on Success.
    /// </summary>
    public void ModShopiOSVerify511 ( Action<Net.CommonData> _success, byte _force_511_flag )
    {
        try{
            //通信実行開始
            cm.ConnectOpen ();

            // The body carries only the byte flag besides the common data taken from this.
            var rbdata = new ModShopiOSVerify511RequestBodyData  ( this, _force_511_flag  );
            var header = GetCommonRequestHeader<ModShopiOSVerify511RequestBodyData>( rbdata );

            hc.POST (
                syvalixURL + "apidebug/modshopiosverify511.json",
                header,
                rbdata,
                (string successText) => {
                    // Parsed as the base type because no player fields are used from this
                    // response.
                    resData = HttpConnect.JsonToObject<Net.CommonData> ( successText, true );
                    var responseType = IsRequestOK ( resData, () => { ModShopiOSVerify511 ( _success, _force_511_flag ); } );

                    switch ( responseType )
                    {
                        case ResponseType.Success:
                            break;
                        case ResponseType.Auth:
                            return;
                        case ResponseType.ResourceError:
                            break;
                        case ResponseType.NetworkError:
                            break;
                    }
					_success ( resData );
                },
                (string failedText) => {
                    //通信実行確認
                    cm.OpenNetwokError( () => { ModShopiOSVerify511 ( _success, _force_511_flag ); } );
                }
            );
        } catch ( UnityException e ) {
        }
    }

    /// <summary>
    /// Sends a stamina value. On Success the returned player, including its stamina, replaces the
    /// cached one and is saved.
    /// </summary>
    public void ModStamina ( uint _stamina , Action<Net.CommonData> _success )
    {
        try{
            //通信実行開始
            cm.ConnectOpen ();

            var rbdata = new ModStaminaRequestBodyData  ( this, _stamina  );
            var header = GetCommonRequestHeader<ModStaminaRequestBodyData>( rbdata );

            hc.POST (
                syvalixURL + "apidebug/modstamina.json",
                header,
                rbdata,
                (string successText) => {
                    resData = HttpConnect.JsonToObject<ResPlayer> ( successText, true );
                    // The retry closure repeats the call with the same stamina value and callback.
                    var responseType = IsRequestOK ( resData, () => { ModStamina ( _stamina , _success ); } );

                    switch ( responseType )
                    {
                        case ResponseType.Success:
                            ed.userInfo.playerData = (ResPlayer)resData;
                            ed.userInfo.Save ();
                            break;
                        case ResponseType.Auth:
                            return;
                        case ResponseType.ResourceError:
                            break;
                        case ResponseType.NetworkError:
                            break;
                    }
					_success ( resData );
                },
                (string failedText) => {
                    //通信実行確認
                    cm.OpenNetwokError( () => { ModStamina ( _stamina , _success ); } );
                }
            );
        } catch ( UnityException e ) {
        }
    }

    /// <summary>
    /// Sends one tutorial id. On Success the returned player replaces the cached one and is saved.
    /// </summary>
    public void ModTutorial ( uint _tutorial_id , Action<Net.CommonData> _success )
    {
        try{
            //通信実行開始
            cm.ConnectOpen ();

            // Only the tutorial id is added to the common body data.
            var rbdata = new ModTutorialRequestBodyData  ( this, _tutorial_id  );
            var header = GetCommonRequestHeader<ModTutorialRequestBodyData>( rbdata );

            hc.POST (
                syvalixURL + "apidebug/modtutorial.json",
                header,
                rbdata,
                (string successText) => {
                    resData = HttpConnect.JsonToObject<ResPlayer> ( successText, true );
                    var responseType = IsRequestOK ( resData, () => { ModTutorial ( _tutorial_id , _success ); } );

                    switch ( responseType )
                    {
                        case ResponseType.Success:
                            ed.userInfo.playerData = (ResPlayer)resData;
                            ed.userInfo.Save ();
                            break;
                        case ResponseType.Auth:
                            return;
                        case ResponseType.ResourceError:
                            break;
                        case ResponseType.NetworkError:
                            break;
                    }
					_success ( resData );
                },
                (string failedText) => {
                    //通信実行確認
                    cm.OpenNetwokError( () => { ModTutorial ( _tutorial_id , _success ); } );
                }
            );
        } catch ( UnityException e ) {
        }
    }

    /// <summary>
    /// Sends no values besides what the body takes from this. On Success the returned player
    /// replaces the cached one and is saved.
    /// </summary>
    public void ResetGasha ( Action<Net.CommonData> _success )
    {
        try{
            //通信実行開始
            cm.ConnectOpen ();

            // The body is built only from this, so every retry sends an identical request.
            var rbdata = new ResetGashaRequestBodyData  ( this  );
            var header = GetCommonRequestHeader<ResetGashaRequestBodyData>( rbdata );

            hc.POST (
                syvalixURL + "apidebug/resetgasha.json",
                header,
                rbdata,
                (string successText) => {
                    resData = HttpConnect.JsonToObject<ResPlayer> ( successText, true );
                    var responseType = IsRequestOK ( resData, () => { ResetGasha ( _success ); } );

                    switch ( responseType )
                    {
                        case ResponseType.Success:
                            ed.userInfo.playerData = (ResPlayer)resData;
                            ed.userInfo.Save ();
                            break;
                        case ResponseType.Auth:
                            return;
                        case ResponseType.ResourceError:
                            break;
                        case ResponseType.NetworkError:
                            break;
                    }
					_success ( resData );
                },
                (string failedText) => {
                    //通信実行確認
                    cm.OpenNetwokError( () => { ResetGasha ( _success ); } );
                }
            );
        } catch ( UnityException e ) {
        }
    }

    /// <summary>
    /// Friend calls branch differently from the debug calls above. Success applies local updates
    /// and then calls _success, and ResourceError calls _success without updating. NetworkError,
    /// Auth and any other value end with no callback at all.
    /// </summary>
    public void Accept ( ulong _partner_player_id , Action<Net.CommonData> _success )
	{
		try{
			//通信実行開始
			cm.ConnectOpen ();

			var rbdata = new AcceptRequestBodyData  ( this, _partner_player_id  );
			var header = GetCommonRequestHeader<AcceptRequestBodyData>( rbdata );

			hc.POST (
				syvalixURL + "api/friend/accept.json",
				header,
				rbdata,
				(string successText) => {
					// Parsed as ResAccept so the two friend counters can be read on Success.
					resData = HttpConnect.JsonToObject<ResAccept> ( successText, true );
					var responseType = IsRequestOK ( resData, () => { Accept ( _partner_player_id , _success ); } );

					switch ( responseType )
					{
						case ResponseType.Success:
							  // Counters are updated before _success, so the callback already sees
							  // the new values in friend_new_count and friend_accept_count.
							  SetResAccept ((ResAccept)resData);
							_success ( resData );
							break;
						case ResponseType.ResourceError:
							_success ( resData );
							break;
						case ResponseType.NetworkError:
							// NetworkError neither updates anything nor calls _success.
							break;
					}
				},
				(string failedText) => {
					//通信実行確認
					cm.OpenNetwokError( () => { Accept ( _partner_player_id , _success ); } );
				}
			);
		} catch ( UnityException e ) {
		}
	}

	/// <summary>
	/// Copies both counters from the response, overwriting rather than adding. For example, a
	/// response with friend_new_count 3 sets it to 3 whatever it held before.
	/// </summary>
	private void SetResAccept(ResAccept acceptData)
{
	friend_new_count = acceptData.friend_new_count;
	friend_accept_count = acceptData.friend_accept_count;
}


/// <summary>
/// Fetches the accept list. On Success it stores the response in acceptListData and resets the
/// accept counter before calling _success.
/// </summary>
public void AcceptList ( Action<Net.CommonData> _success )
	{
		try{
			//通信実行開始
			cm.ConnectOpen ();

			var rbdata = new AcceptListRequestBodyData  ( this  );
			var header = GetCommonRequestHeader<AcceptListRequestBodyData>( rbdata );

			hc.POST (
				syvalixURL + "api/friend/acceptlist.json",
				header,
				rbdata,
				(string successText) => {
					// Parsed as ResAcceptList so it can be kept in the acceptListData field.
					resData = HttpConnect.JsonToObject<ResAcceptList> ( successText, true );
					var responseType = IsRequestOK ( resData, () => { AcceptList ( _success ); } );

					switch ( responseType )
					{
						case ResponseType.Success:
							  // Stored in the field before the callback, so code running from
							  // _success can read the list from NetworkManager as well as from its
							  // argument.
							  acceptListData = (ResAcceptList)resData;
							  SetResAcceptList (acceptListData);
							_success ( resData );
							break;
						case ResponseType.ResourceError:
							_success ( resData );
							break;
						case ResponseType.NetworkError:
							break;
					}
				},
				(string failedText) => {
					//通信実行確認
					cm.OpenNetwokError( () => { AcceptList ( _success ); } );
				}
			);
		} catch ( UnityException e ) {
		}
	}

	/// <summary>
	/// Sets friend_accept_count to 0 after every successful list fetch and leaves friend_new_count
	/// unchanged.
	/// </summary>
	private void SetResAcceptList(ResAcceptList resData)
{
	friend_accept_count = 0;
}


/// <summary>
/// Sends a cancel type and an array of player ids. On Success it keeps the response in cancelData
/// before calling _success.
/// </summary>
public void Cancel ( ushort _cancel_type, ulong[] _cancel_player_id_list , Action<Net.CommonData> _success )
	{
		try{
			//通信実行開始
			cm.ConnectOpen ();

			// The array reference is captured by both retry closures, so a retry sends its
			// contents as they are at that time.
			var rbdata = new CancelRequestBodyData  ( this, _cancel_type , _cancel_player_id_list  );
			var header = GetCommonRequestHeader<CancelRequestBodyData>( rbdata );

			hc.POST (
				syvalixURL + "api/friend/cancel.json",
				header,
				rbdata,
				(string successText) => {
					resData = HttpConnect.JsonToObject<ResCancel> ( successText, true );
					var responseType = IsRequestOK ( resData, () => { Cancel ( _cancel_type, _cancel_player_id_list , _success ); } );

					switch ( responseType )
					{
						case ResponseType.Success:
							  // Kept in a field so it stays readable after the callback returns.
							  // No counters change on cancel.
							  cancelData = (ResCancel)resData;
							_success ( resData );
							break;
						case ResponseType.ResourceError:
							_success ( resData );
							break;
						case ResponseType.NetworkError:
							break;
					}
				},
				(string failedText) => {
					//通信実行確認
					cm.OpenNetwokError( () => { Cancel ( _cancel_type, _cancel_player_id_list , _success ); } );
				}
			);
		} catch ( UnityException e ) {
		}
	}

	/// <summary>
	/// Deletes a friend on the server. On Success it also removes that player from the local
	/// new-friend record and saves before calling _success.
	/// </summary>
	public void FriendDelete ( ulong _partner_player_id , Action<Net.CommonData> _success )
	{
		try{
			//通信実行開始
			cm.ConnectOpen ();

			var rbdata = new DeleteRequestBodyData  ( this, _partner_player_id  );
			var header = GetCommonRequestHeader<DeleteRequestBodyData>( rbdata );

			hc.POST (
				syvalixURL + "api/friend/delete.json",
				header,
				rbdata,
				(string successText) => {
					resData = HttpConnect.JsonToObject<ResDelete> ( successText, true );
					// The retry closure repeats the call with the same partner id and callback.
					var responseType = IsRequestOK ( resData, () => { FriendDelete ( _partner_player_id , _success ); } );

					switch ( responseType )
					{
						case ResponseType.Success:
							  deleteData = (ResDelete)resData;
							// Uses the partner id passed in, not anything from the response, to
							// choose what to remove locally.
							ed.userInfo.DeleteNewFriend(_partner_player_id);
							// Saved right after the removal so the persisted user info no longer
							// lists that player.
							ed.userInfo.Save ();
							_success ( resData );
							break;
						case ResponseType.ResourceError:
							_success ( resData );
							break;
						case ResponseType.NetworkError:
							break;
					}
				},
				(string failedText) => {
					//通信実行確認
					cm.OpenNetwokError( () => { FriendDelete ( _partner_player_id , _success ); } );
				}
			);
		} catch ( UnityException e ) {
		}
	}

	/// <summary>
	/// Denies requests from a list of player ids. On Success both friend counters are taken from
	/// the response before _success runs.
	/// </summary>
	public void Deny ( ulong[] _deny_player_id_list , Action<Net.CommonData> _success )
	{
		try{
			//通信実行開始
			cm.ConnectOpen ();

			// Like Cancel, the id array is captured by reference in the retry closures.
			var rbdata = new DenyRequestBodyData  ( this, _deny_player_id_list  );
			var header = GetCommonRequestHeader<DenyRequestBodyData>( rbdata );

			hc.POST (
				syvalixURL + "api/friend/deny.json",
				header,
				rbdata,
				(string successText) => {
					resData = HttpConnect.JsonToObject<ResDeny> ( successText, true );
					var responseType = IsRequestOK ( resData, () => { Deny ( _deny_player_id_list , _success ); } );

					switch ( responseType )
					{
						case ResponseType.Success:
							  // Applied before the callback, so the callback sees the updated
							  // counters.
							  SetResDeny ((ResDeny)resData);
							_success ( resData );
							break;
						case ResponseType.ResourceError:
							_success ( resData );
							break;
						case ResponseType.NetworkError:
							break;
					}
				},
				(string failedText) => {
					//通信実行確認
					cm.OpenNetwokError( () => { Deny ( _deny_player_id_list , _success ); } );
				}
			);
		} catch ( UnityException e ) {
		}
	}

	/// <summary>
	/// Sets the same two counters as SetResAccept, replacing the old values with those in the deny
	/// response.
	/// </summary>
	private void SetResDeny(ResDeny denyData)
{
	friend_new_count = denyData.friend_new_count;
	friend_accept_count = denyData.friend_accept_count;
}


/// <summary>
/// Sends a favorite type for one partner. On Success it stores the response in favoriteData before
/// calling _success.
/// </summary>
public void FriendFavorite ( ushort _favorite_type, ulong _partner_player_id , Action<Net.CommonData> _success )
	{
		try{
			//通信実行開始
			cm.ConnectOpen ();

			// The type comes before the partner id, matching the parameter order of this method.
			var rbdata = new FavoriteRequestBodyData  ( this, _favorite_type , _partner_player_id  );
			var header = GetCommonRequestHeader<FavoriteRequestBodyData>( rbdata );

			hc.POST (
				syvalixURL + "api/friend/favorite.json",
				header,
				rbdata,
				(string successText) => {
					resData = HttpConnect.JsonToObject<ResFavorite> ( successText, true );
					var responseType = IsRequestOK ( resData, () => { FriendFavorite ( _favorite_type, _partner_player_id , _success ); } );

					switch ( responseType )
					{
						case ResponseType.Success:
							  // No counters or saved user info change here; the response is only
							  // kept in the field.
							  favoriteData = (ResFavorite)resData;
							_success ( resData );
							break;
						case ResponseType.ResourceError:
							_success ( resData );
							break;
						case ResponseType.NetworkError:
							break;
					}
				},
				(string failedText) => {
					//通信実行確認
					cm.OpenNetwokError( () => { FriendFavorite ( _favorite_type, _partner_player_id , _success ); } );
				}
			);
		} catch ( UnityException e ) {
		}
	}

}
