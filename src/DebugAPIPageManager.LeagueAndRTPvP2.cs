/*
 * Debug-page button handlers that edit league and RTPvP2 player records, open lock-state and
 * special-rule subpages, change gasha counters, and script the beginner trials through chained API
 * calls. Most handlers play the select sound and then either switch screens through sm, open a
 * page object, or send an nm request whose callback checks the status before showing a confirm
 * dialog and switching screens. Edit handlers read their values from the matching dataPage object
 * and its inputs. The trial helpers nest mission, gasha and growth requests and call the caller's
 * callback only when every step in the chain succeeds. A failed step leaves the chain stopped,
 * with no message.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Net;

public partial class DebugAPIPageManager : ManagerPageBase {
    //============================================================
    // 共通
    //============================================================
    /// <summary>
    /// ユーザーデータ表示ウィンドウ：１シーズン後へ変更
    /// </summary>
    public void OnClickUserDetailNextLeague() {
        // Plays the select sound at the volume stored in ExternalData before doing anything else.
        // The same opening line begins most handlers below.
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // Reads the league that holds the current title. The next league is one higher, but wraps
        // back to 1 once it would pass the league holding selectedLeagueLastTitleId.
        uint curLeagueId = ed.GetLeagueId(pageUserDetailView.titleId);
        uint nextLeagueId = ed.GetLeagueId(pageUserDetailView.titleId) + 1u;
        // Example: with three leagues, where the last selectable title sits in league 3, stepping
        // on from league 3 gives 4 and is reset to 1.
        if (nextLeagueId > ed.GetLeagueId(ed.selectedLeagueLastTitleId)) {
            nextLeagueId = 1u;
        }
        // Title ranges are inclusive, hence the +1. A league whose titles run from 1 to 5 holds 5
        // titles.
        var curLeagueTitleCnt = ed.GetLastTitleId(curLeagueId) - ed.GetFirstTitleId(curLeagueId) + 1;
        var nextLeagueTitleCnt = ed.GetLastTitleId(nextLeagueId) - ed.GetFirstTitleId(nextLeagueId) + 1;

        // Worked numbers: the current league holds titles 1 to 5 (5 titles), the next holds 6 to
        // 10 (5 titles), and the shown title is 3. That gives 5 + 5 - 3 = 7, capped at the current
        // league's count of 5, so 5 is passed. From title 3 that is 3 + 5 = 8, the third title of
        // the next league, the same position as 3 in the current one. The sum is computed in uint
        // before the cast to int.
        int indexPriorityNextLeague = (int)(nextLeagueTitleCnt + ed.GetLastTitleId(curLeagueId) - pageUserDetailView.titleId);
        // The cap is the current league's size. When the next league is larger, say 8 titles, the
        // value 8 + 5 - 3 = 10 is still cut to 5.
        int nextIndex = Mathf.Min(indexPriorityNextLeague, (int)curLeagueTitleCnt);

        pageUserDetailView.ChangeTitle(nextIndex);
    }
    /// <summary>
    /// ユーザーデータ表示ウィンドウ：称号ID更新（▼）
    /// </summary>
    public void OnClickUserDetailPrevTitle() {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        pageUserDetailView.ChangeTitle(-1);
    }
    /// <summary>
    /// Counterpart of the ▼ button: passes +1 to ChangeTitle where that button passes -1.
    /// </summary>
    public void OnClickUserDetailNextTitle() {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        pageUserDetailView.ChangeTitle(1);
    }

    //============================================================
    // 忍界武闘場
    //============================================================
    //------------------------------------
    // Rank/Title/WinInput
    //------------------------------------
    /// <summary>
    /// ランク/称号/WIN変更ボタン
    /// </summary>
    public void OnClickRankTitleWinInputWindow() {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        // Fetches the league top data for the open season first. The input window opens only when
        // the response passes IsLeagueResponseOk; on any other status the screen stays as it is.
        nm.RtPvPTop(ed.getOpenLeagueSeasonId, true, (res) => {
            if(NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code)) {
                sm.TransitTo(TransitMode.Debug_NinkaiRankTitleWinInputWindow);
            }
        });
    }
    /// <summary>
    /// マッチンググループウィンドウへボタン
    /// </summary>
    public void OnClickMatchingGroupWindow() {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // Unlike its sibling buttons, this one switches screens straight away without fetching
        // league data first.
        sm.TransitTo(TransitMode.Debug_NinkaiMatchingGroupWindow);
    }
    /// <summary>
    /// 武闘場勝ち負け入力ボタン
    /// </summary>
    public void OnClickWinLoseInputWindow() {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // Same fetch-then-open order as the rank/title button, so the window opens only after a
        // successful league top response.
        nm.RtPvPTop(ed.getOpenLeagueSeasonId, true, (res) => {
            if(NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code)) {
                sm.TransitTo(TransitMode.Debug_WinLoseInputWindow);
            }
        });
    }
    /// <summary>
    /// 称号ポイント変更ウィンドウへボタン
    /// </summary>
    public void OnClickTitlePointInputWindow() {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // Opens the title point window only after the league top request for the open season
        // passes IsLeagueResponseOk.
        nm.RtPvPTop(ed.getOpenLeagueSeasonId, true, (res) => {
            if(NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code)) {
                sm.TransitTo(TransitMode.Debug_TitlePointInputWindow);
            }
        });
    }
    /// <summary>
    /// ランクポイント変更ウィンドウへボタン
    /// </summary>
    public void OnClickRankPointInputWindow() {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // Opens the rank point window under the same condition: a league top response for the open
        // season that passes IsLeagueResponseOk.
        nm.RtPvPTop(ed.getOpenLeagueSeasonId, true, (res) => {
            if(NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code)) {
                sm.TransitTo(TransitMode.Debug_RankPointInputWindow);
            }
        });
    }
    /// <summary>
    /// CPUと固定で戦うモード
    /// </summary>
    public void OnClickForcedCpuBattleModeWindow() {
    }
    /// <summary>
    /// RTPvPプレイヤー更新結果
    /// </summary>
    public void OnClickLeaguePlayerUpdateResult() {
        // Seeds the locals from the selected player's current league data. The parses below
        // replace them.
        RtPvP2Data playerLeagueData = ed.selectedLeaguePlayerLeagueData;

        //更新前の忍界武闘場プレイヤーデータ
        uint rtpvp_id = ed.getOpenLeagueSeasonId;
        // uint.TryParse always writes its out argument, so each count read here is replaced by the
        // parsed input, or by 0 just before an early return.
        uint win_count = playerLeagueData.win_count;
        uint lose_count = playerLeagueData.lose_count;
        uint draw_count = playerLeagueData.draw_count;
        uint wins_count = playerLeagueData.wins_count;
        uint title_pt = playerLeagueData.title_pt;
        uint title_id = playerLeagueData.title_id;
        uint ranking_pt = playerLeagueData.ranking_pt;
        uint loses_count = playerLeagueData.loses_count;
        // Sent as _benefit_flag and fixed at 0, whatever the stored record holds.
        byte initial_break_count = 0;

        // Every input must parse as an unsigned integer. Empty, negative, fractional or too-large
        // text (above 4294967295) ends the handler at once, with no request and no dialog.
        if (!uint.TryParse(dataPageNinkaiRankTitleWinInputWindow.winInput, out win_count)) {// 入力された内容を更新後の忍界武闘場プレイヤーデータに入れる
            return;
        }
        if (!uint.TryParse(dataPageNinkaiRankTitleWinInputWindow.loseInput, out lose_count)) {
            return;
        }
        if (!uint.TryParse(dataPageNinkaiRankTitleWinInputWindow.drawInput, out draw_count)) {
            return;
        }
        if (!uint.TryParse(dataPageNinkaiRankTitleWinInputWindow.cattackInput, out wins_count)) {
            return;
        }
        if (!uint.TryParse(dataPageNinkaiRankTitleWinInputWindow.titlePtInput, out title_pt)) {
            return;
        }
        // The title is not typed in. It is looked up from the parsed title points, and the result
        // is turned into text and parsed back, so a result that is not a non-negative whole number
        // stops the update.
        if (!uint.TryParse(ed.GetLeagueTitleID(title_pt).ToString(), out title_id)) {
            return;
        }
        if (!uint.TryParse(dataPageNinkaiRankTitleWinInputWindow.rankingPtInput, out ranking_pt)) {
            return;
        }
        if (!uint.TryParse(dataPageNinkaiRankTitleWinInputWindow.losesInput, out loses_count)) {
            return;
        }
        // The season id comes from the open season, not from the edited record. Everything else
        // comes from the inputs, except the benefit flag, which is fixed at 0.
        nm.ModRtPvP(
            _rtpvp_id: rtpvp_id,
            _win_count: win_count,
            _lose_count: lose_count,
            _draw_count: draw_count,
            _wins_count: wins_count,
            _title_pt: title_pt,
            _title_id: title_id,
            _ranking_pt: ranking_pt,
            _loses_count: loses_count,
            _benefit_flag: initial_break_count, 
            (res) => {
                // The confirm dialog, and the return to the league API page, appear only for a
                // status that passes IsLeagueResponseOk.
                if(NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code)) {
                    OpenConfirmDialog(
                        "",
                        "忍界武闘場プレイヤーデータを\n更新しました",
                        () => {
                            sm.TransitTo(TransitMode.Debug_NinkaiAPI);
                        },
                        true
                    );
                }
            }
        );
    }
    //------------------------------------
    // RT_PvP2
    //------------------------------------
    /// <summary>
    /// （忍界頂上決戦）ランク/称号/WIN変更ボタン
    /// </summary>
    public void OnClickRTPvP2RankTitleWinInputWindow() {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        // RTPvP2 is fetched by the open league cycle id, where the older league uses the season
        // id.
        nm.RtPvP2Top(ed.getOpenLeagueCycleId, true, (res) => {
            if(NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code)) {
                sm.TransitTo(TransitMode.Debug_RTPvP2RankTitleWinInputWindow);
            }
        });
    }
    /// <summary>
    /// データ変更ボタン
    /// </summary>
    public void OnClickRTPvP2DataInputOk() {
        // Takes every value from the record being edited in the RTPvP2 window. The counts here are
        // ushort, while the older league uses uint.
        Net.RtPvP2Data data = dataPageRTPvP2RankTitleWinInputWindow.editData;

        uint rtpvp2_id = data.rtpvp2_id;
        ushort win_count = data.win_count;
        ushort lose_count = data.lose_count;
        ushort draw_count = data.draw_count;
        ushort wins_count = data.wins_count;
        ushort loses_count = data.loses_count;
        uint title_pt = data.title_pt;
        uint title_id = data.title_id;
        uint ranking_pt = data.ranking_pt;
        // The record's final_status is forwarded as _rtpvp2_final_status.
        byte initial_break_count = data.final_status;

        // Once the league tutorial battle is complete, a title that counts as academy league is
        // refused. A dialog is shown, its close action does nothing, and no request is sent.
        if (ed.isCompleteLeagueTutorialBattle && ed.IsAcademyLeague(title_id)) {
            OpenConfirmDialog(
                "",
                "既にアカデミーリーグ修了済です\nアカデミーリーグに変更できません",
                () => {}, 
                false);
            return;
        }
        nm.ModRtPvP2(
            _rtpvp_id: rtpvp2_id,
            _win_count: win_count,
            _lose_count: lose_count,
            _draw_count: draw_count,
            _wins_count: wins_count,
            _loses_count: loses_count,
            _title_pt: title_pt,
            _title_id: title_id,
            _ranking_pt: ranking_pt,
            _rtpvp2_final_status: initial_break_count, 
            (res) => {
                if(NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code)) {
                    // After a successful edit, the top data is fetched again with the edited
                    // record's own id, so the dialog appears only once fresh data has arrived.
                    nm.RtPvP2Top(rtpvp2_id, true, (res2) => {
                        if(NetworkManager.IsLeagueResponseOk((StatusCode)res2.status_code)) {
                            OpenConfirmDialog(
                                "",
                                "忍界頂上決戦プレイヤーデータを\n更新しました",
                                () => {
                                    // 最新データ更新
                                    dataPageRTPvP2RankTitleWinInputWindow.SetPlayerLeagueData();
                                    // The close action first reloads the window's player data
                                    // through SetPlayerLeagueData, then returns to the same window
                                    // so it shows the saved values.
                                    sm.TransitTo(TransitMode.Debug_RTPvP2RankTitleWinInputWindow);
                                },
                                true
                            );
                        }
                    });
                }
            }
        );
    }
    //------------------------------------
    // MatchingGroup
    //------------------------------------
    /// <summary>
    /// マッチンググループウィンドウへボタン
    /// </summary>
    public void OnClickRTPvP2MatchingGroupWindow() {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        sm.TransitTo(TransitMode.Debug_RTPvP2MatchingGroupWindow);
    }
    /// <summary>
    /// マッチンググループ更新OKボタン
    /// </summary>
    public void OnClickRTPvP2MatchingGroupOk() {
        //マッチンググループの入力チェック
        uint matching_group_id = 0u;
        // An orange group button means a group is chosen. Text that does not parse falls back to
        // 99999u, the value also used for not taking part. For example, "abc" and an empty field
        // both give 99999.
        if (dataPageRTPvP2MatchingGroupWindow.matchingGroupButton.buttonType == CommonButtonSetting.ButtonType.orange) {//グループ選択
            if (!uint.TryParse(dataPageRTPvP2MatchingGroupWindow.matchingGroupInput, out matching_group_id)) {
                matching_group_id = 99999u;
            }
        } else {//不参加
            matching_group_id = 99999u;
        }

        // not API call
        OpenConfirmDialog(
            "",
            "忍界頂上決戦マッチンググループを\n更新しました",
            () => {
                // Returns to the matching group window once the dialog closes.
                sm.TransitTo(TransitMode.Debug_RTPvP2MatchingGroupWindow);
            },
            true );
    }
    /// <summary>
    /// ONOFFグループのON/OFF切り替え
    /// </summary>
    public void OnClickRTPvP2MatchingGroupToggle( ) {
        // Leaves the on/off switch of the group button to the data page.
        dataPageRTPvP2MatchingGroupWindow.SetMatchingGroupButton();
    }
    //------------------------------------
    // LockState
    //------------------------------------
    /// <summary>
    /// 忍界頂上決戦ロック状態ウィンドウへのボタン
    /// </summary>
    public void OnClickRTPvP2LockState() {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        pageRTPvP2LockStateWindow.Open();
    }
    /// <summary>
    /// 各ロック状態ボタン
    /// </summary>
    public void OnClickRTPvP2LockStateUpdate( CommonButtonSetting button ) {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // When the state buttons list is null, the handler stops after the sound and refreshes
        // nothing.
        if (dataPageRTPvP2LockStateWindow.StateChangeButtons == null) {
            return;
        }

        // Rebuilds the lock state buttons from the page's current state.
        pageRTPvP2LockStateWindow.SetButtons( );
    }
    /// <summary>
    /// 角ロック状態ボタン
    /// </summary>
    public void OnClickRTPvP2LockStateReset() {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        // Reset calls the same SetButtons as the update button, without its null check on
        // StateChangeButtons.
        pageRTPvP2LockStateWindow.SetButtons();
    }
    /// <summary>
    /// CPUと固定で戦うモード
    /// </summary>
    public void OnClickRTPvP2ForcedCpuBattleModeWindow() {
    }
    
    /// <summary>
    /// F称号解除
    /// </summary>
    public void OnClickRTPvP2ClearFRank() {

        // The threshold is the title points of the title with id 3. The list must contain that
        // title, because Find returns no entry when none matches and .titlePoint is read straight
        // away.
        List<RTPvPChampTitleData> lisTitleData = ed.GetLeagueTitleDatas();
        uint EPoint = lisTitleData.Find( (title) => title.titleId == 3 ).titlePoint;

        // Does nothing when every tutorial achievement is already counted as done and the open
        // cycle's title points already reach the title-3 threshold. Otherwise the trials are
        // cleared first and the record is reset afterwards.
        if (ed.achievementsCategoryDataListOnlyTutorial.Count <= ed.getAchievementProgress(1).now) {
            if( ed.GetPlayerLeagueData( ed.getOpenLeagueCycleId).title_pt >= EPoint ) {
                return;
            }
        }
        // A non-null callback is passed, so the all-trials helper skips its own dialog and runs
        // the reset below when it finishes.
        DebugBeginnerAchievementClearAll(()=>{
            uint rtpvp2_id = ed.getOpenLeagueCycleId;
            ushort win_count = 0;
            ushort lose_count = 0;
            ushort draw_count = 0;
            ushort wins_count = 0;
            ushort loses_count = 0;
            // The record is rewritten with all counts and ranking points at 0, the title fixed at
            // 3 and the points set exactly to the threshold.
            uint title_pt = EPoint;
            uint title_id = 3;
            uint ranking_pt = 0;
            byte initial_break_count = 0;

            // Applies the same academy-league guard as the manual edit, checked only after the
            // trials have been cleared.
            if (ed.isCompleteLeagueTutorialBattle && ed.IsAcademyLeague(title_id)) {
                OpenConfirmDialog(
                    "",
                    "既にアカデミーリーグ修了済です\nアカデミーリーグに変更できません",
                    () => {}, 
                    false);
                return;
            }
            nm.ModRtPvP2(
                _rtpvp_id: rtpvp2_id,
                _win_count: win_count,
                _lose_count: lose_count,
                _draw_count: draw_count,
                _wins_count: wins_count,
                _loses_count: loses_count,
                _title_pt: title_pt,
                _title_id: title_id,
                _ranking_pt: ranking_pt,
                _rtpvp2_final_status: initial_break_count, 
                (res) => {
                    if(NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code)) {
                        nm.RtPvP2Top(rtpvp2_id, true, (res2) => {
                            if(NetworkManager.IsLeagueResponseOk((StatusCode)res2.status_code)) {
                                OpenConfirmDialog(
                                    "",
                                    "忍界頂上決戦プレイヤーデータを\n更新しました",
                                    () => {
                                        // 最新データ更新
                                        dataPageRTPvP2RankTitleWinInputWindow.SetPlayerLeagueData();
                                        // After the reload, this path returns to the lock state
                                        // window instead of the input window.
                                        sm.TransitTo(TransitMode.Debug_RTPvP2LockStateWindow);
                                    },
                                    true
                                );
                            }
                        });
                    }
                }
            );
        });
    }
    
    /// <summary>
    /// （忍界頂上決戦）特別ルール状態ウィンドウへのボタン
    /// </summary>
    public void OnClickRTPvP2SpecialRule() {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // Opens the special rule page object directly, with no request.
        pageRTPvP2SpecialRule.Open();
    }
    //============================================================
    // API - ガシャ
    //============================================================
    /// <summary>
    /// ガシャ回数リセットボタン
    /// </summary>
    public void OnClickGashaCountResetButton() {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        // Success here means exactly StatusCode.OK, not the league status check. Both outcomes
        // show a dialog and return to the gasha API page.
        nm.ResetGasha((res) => {
            StatusCode status_code = (StatusCode)res.status_code;
            if (status_code != StatusCode.OK) {
                OpenConfirmDialog(
                    "",
                    "ガシャ回数更新に失敗しました",
                    () => {
                        sm.TransitTo(TransitMode.Debug_GashaAPI);
                    },
                    true
                );
            }
            else {
                OpenConfirmDialog(
                    "",
                    "ガシャ回数を更新しました",
                    () => {
                        sm.TransitTo(TransitMode.Debug_GashaAPI);
                    },
                    true
                );
            }
        });
    }
    /// <summary>
    /// ガシャ回数リセットウィンドウへボタン
    /// </summary>
    public void OnClickGashaPageButton() {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        sm.TransitTo(TransitMode.Debug_GashaCountResetWindow);
    }
    /// <summary>
    /// ステップガシャ回数更新ボタン
    /// </summary>
    public void OnClickModStepGashaButton() {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        // The count typed into the step gasha window is sent unchanged. Only StatusCode.OK counts
        // as success.
        nm.ModGashaStepUpCount(pageModStepGashaWindow.InputedGashaCount, (res) => {
            StatusCode status_code = (StatusCode)res.status_code;
            if (status_code != StatusCode.OK) {
                OpenConfirmDialog(
                    "",
                    "ステップガシャ回数更新に失敗しました",
                    () => {
                        sm.TransitTo(TransitMode.Debug_GashaAPI);
                    },
                    true
                );
            }
            else {
                OpenConfirmDialog(
                    "",
                    "ステップガシャ回数を更新しました",
                    () => {
                        sm.TransitTo(TransitMode.Debug_GashaAPI);
                    },
                    true
                );
            }
        });
    }
    /// <summary>
    /// 無料忍宝石ガシャ回数更新ボタン
    /// </summary>
    public void OnClickModFreeGashaButton() {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        // Sends the count typed into the free gasha window. Failure and success differ only in the
        // dialog text.
        nm.ModGashaFreeCounter(pageModFreeGashaWindow.InputedGashaCount, (res) => {
            StatusCode status_code = (StatusCode)res.status_code;
            if (status_code != StatusCode.OK) {
                OpenConfirmDialog(
                    "",
                    "忍宝石0個回数更新に失敗しました",
                    () => {
                        sm.TransitTo(TransitMode.Debug_GashaAPI);
                    },
                    true
                );
            }
            else {
                OpenConfirmDialog(
                    "",
                    "忍宝石0個回数を更新しました",
                    () => {
                        sm.TransitTo(TransitMode.Debug_GashaAPI);
                    },
                    true
                );
            }
        });
    }
    /// <summary>
    /// ステップガシャ回数更新ウィンドウへのボタン
    /// </summary>
    public void OnClickModStepGashaPageButton() {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        // Opens the step gasha count window.
        sm.TransitTo(TransitMode.Debug_ModStepGashaWindow);
    }
    /// <summary>
    /// 無料忍宝石ガシャ回数更新ウィンドウへのボタン
    /// </summary>
    public void OnClickModFreeGashaPageButton() {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        // Opens the free gasha count window.
        sm.TransitTo(TransitMode.Debug_ModFreeGashaWindow);
    }
    /// <summary>
    /// マッチンググループ：マッチンググループ更新OKボタン
    /// </summary>
    public void OnClickUpdateMatchingGroup() {
        //マッチンググループの入力チェック
        uint matching_group_id = 0u;
        // Same input rules as the RTPvP2 matching group handler: non-numeric text, or a button
        // that is not orange, gives 99999u. The dialog then returns to the league API page.
        if (dataPageNinkaiMatchingGroupWindow.matchingGroupButton.buttonType == CommonButtonSetting.ButtonType.orange) {//グループ選択
            if (!uint.TryParse(dataPageNinkaiMatchingGroupWindow.matchingGroupInput, out matching_group_id)) {
                matching_group_id = 99999u;
            }
        } else {//不参加
            matching_group_id = 99999u;
        }
        OpenConfirmDialog(
            "",
            "忍界武闘場マッチンググループを\n更新しました",
            () => {
                sm.TransitTo(TransitMode.Debug_NinkaiAPI);
            },
            true
        );
    }
    /// <summary>
    /// Handler with no summary that toggles the league matching group button through its data page.
    /// </summary>
    public void OnClickChangeMatchingGroupEnable() {
        dataPageNinkaiMatchingGroupWindow.SetMatchingGroupButton();
    }

    //------------------------------------
    // ロック状態
    //------------------------------------
    /// <summary>
    /// 忍界武闘場ロック状態ウィンドウへのボタン
    /// </summary>
    public void OnClickLeagueLockState() {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // Opens the league lock state page object with no request.
        pageNinkaiLockStateWindow.Open();
    }
    /// <summary>
    /// 忍界武闘場ロック状態ボタン
    /// </summary>
    public void OnClickLeagueLockStateUpdate( CommonButtonSetting button ) {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // With no state buttons on the league page, the handler ends after the sound.
        if (dataPageNinkaiLockStateWindow.StateChangeButtons == null) {
            return;
        }

        pageNinkaiLockStateWindow.SetButtons( );
    }
    /// <summary>
    /// 忍界武闘場ロック状態ボタン
    /// </summary>
    public void OnClickLeagueLockStateReset() {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        // Refreshes the league lock state buttons, with no null check before the call.
        pageNinkaiLockStateWindow.SetButtons();
    }

    //============================================================
    // API - システム
    //============================================================
    public void OnClickCreateTitleRewardUsers( ) {
        // Both system buttons only show a dialog and return to the system API page; no request is
        // made.
        OpenConfirmDialog(
            "",
            "Unityエディタでのみ使用可能です",
            () => { sm.TransitTo( TransitMode.Debug_SystemAPI ); },
            true
        );
    }
    public void OnClickSendTitleRewardUsers( ) {
        // Same dialog-only behaviour as the create button.
        OpenConfirmDialog(
            "",
            "Unityエディタでのみ使用可能です",
            () => { sm.TransitTo( TransitMode.Debug_SystemAPI ); },
            true
        );
    }
    //============================================================
    // トライアルクリア用 APIを呼び出します
    //============================================================
    // ミッション開始 終了 
    // ミッションID ： _missionId
    public void DebugMissionClear( uint _missionId, uint _charaId, System.Action _callback ) {
        // スタミナ回復
        nm.ModStamina( ed.getMaxStamina, ( resModStamina ) => {
            // The chain starts by setting stamina to the maximum. Later steps run only when each
            // status passes its check; otherwise the chain ends and _callback is never called.
            if( NetworkManager.IsConflictResponseOk( (StatusCode)resModStamina.status_code ) ) {
                // キャラID取得
                Unit unit = ed.GetUnit(_charaId, GameConfig.BattleMode.Normal);
                // A missing unit, or one with id 0, for the given character stops the mission
                // before it starts.
                if( unit != null && unit.id > 0 ) {
#region MissionStart
                    
                    // Stores the mission id on ExternalData before the start request is sent.
                    ed.missionId = _missionId;

                    FriendData support_chara = new FriendData();
                    support_chara.player_name = ed.GetLanguageData(unit.langId);
                    support_chara.chara_id = _charaId;
                    // Mission 100001 takes the support title from index 0 of
                    // tutorialSupportCharaTitleId; every other mission takes index 1.
                    int useTutorialSupportCharaTitleIdIndex = _missionId == 100001 ? 0 : 1;
                    support_chara.rtpvp2_title_id = ed.playerParamInfo.tutorialSupportCharaTitleId[useTutorialSupportCharaTitleIdIndex];

                    // Only the name, character id and title id are set on the support entry. The
                    // player id, level, skill level and ability count come from a freshly
                    // constructed FriendData, and luck is sent as its value plus one.
                    nm.StartSolo(
                        _mission_id: _missionId, 
                        _camp_mission_ids: new ushort[0], 
                        _support_player_id: support_chara.player_id,
                        _support_chara_id: support_chara.chara_id,
                        _support_chara_level: support_chara.chara_level,
                        _support_skill_level: support_chara.skill_level,
                        _support_ability_count: support_chara.ability_count,
                        _support_luck: support_chara.luck + 1,
                        _add_friend_point: 0u, (resStartSolo)=>{
#region ResultSolo
                            if(NetworkManager.IsMissionResponseOk((StatusCode)resStartSolo.status_code)) {
                                // Cast to the solo-start response type so its drop_units can be
                                // read.
                                NetworkManager.ResStartSolo res = (NetworkManager.ResStartSolo)resStartSolo;
                                List<Net.ExcludeDropUnitData> dropUnits = new List<Net.ExcludeDropUnitData>();
                                    // Builds the drop list for the result call. An entry is
                                    // skipped when either its enemy or its ids array is empty. For
                                    // kept entries, ids is copied into the enemy field together
                                    // with map_id.
                                    foreach (var drop in res.drop_units) {
                                        //勝利時 ドロップ報酬
                                        if (drop.enemy.Length < 1 || drop.ids.Length < 1) {
                                            continue;
                                        }
                                        Net.ExcludeDropUnitData exUnit = new Net.ExcludeDropUnitData();
                                        exUnit.map_id = drop.map_id;
                                        exUnit.enemy = drop.ids;
                                        dropUnits.Add(exUnit);
                                    }
                                    // Its stamina value drives the header stamina update that
                                    // wraps the result request.
                                    MissionInfo missionInfo = ed.GetMissionInfo (_missionId);
                                    cm.SetTransitMaskCollider (true);// ロード中止対応 マスク追加
                                    //スタートミッション
                                    //new mission use
                                    ed.userInfo.DeleteNewMission( ed.userInfo.missionId );

                                    // スタミナ消費
                                    cm.HeaderStaminaInfoUpdate( missionInfo.stamina, () => {
                                        // The result is sent with the user hash, empty arrays, 0
                                        // and the collected drops. Only a status that passes
                                        // IsMissionResponseOk reaches _callback.
                                        ed.nm.ResultSolo( ed.userInfo.hash, new uint[0], 0, dropUnits.ToArray(), new ExcludeDropGemData[0], (resResultSolo)=>{
                                            if(NetworkManager.IsMissionResponseOk((StatusCode)resResultSolo.status_code)) {
                                                if (_callback != null) {
                                                    _callback();
                                                }
                                            }
                                        });                                    
                                    });
                            }
#endregion
                        });
#endregion
                }
            }
        });
    }
    // ガシャ 
    public void DebugStartRareGasha( System.Action _callback ) {
        // Ensures only one draw per call: the first Rare or Event entry met in the Values order.
        // When no such entry exists, _callback is never called.
        bool isGasha = false;
        foreach (var gacha in nm.startUpData.m_gasha_rare.Values) {
            if (gacha == null) {
                continue;
            }
            switch ((SelectGashaData.GashaType)gacha.gasha_rare_type) {
            case SelectGashaData.GashaType.Rare:
            case SelectGashaData.GashaType.Event:
                //ガシャは実際に引いてみる
                if( !isGasha ) {
                    isGasha = true; 
                    // Fills the shared selectGashaData for one draw at the entry's single-draw
                    // cost. The total is taken from the player's current count.
                    ed.selectGashaData.gasha_id = gacha.gasha_rare_id;
                    ed.selectGashaData.play_count = 1;
                    ed.selectGashaData.bonus_flag = gacha.bonus_flag;
                    ed.selectGashaData.bonus_count= gacha.bonus_count;
                    ed.selectGashaData.used = gacha.once_consume_num;
                    ed.selectGashaData.total = ed.getPlayerJewel;
                    ed.selectGashaData.gasha_type = (SelectGashaData.GashaType)gacha.gasha_rare_type;

                    // Sends the single-draw cost as the amount for item 2 before the draw. A
                    // non-OK status ends the chain.
                    nm.ModItem(2, ed.selectGashaData.used, resJewel => {
                        StatusCode status_code = (StatusCode)resJewel.status_code;
                        if (status_code != StatusCode.OK) {
                            return;
                        }
                        nm.RareGasha( ed.selectGashaData.gasha_id, ed.selectGashaData.play_count, ed.selectGashaData.used, res => {
                            if(NetworkManager.IsGashaResponseOk((StatusCode)res.status_code, true)) {
                                // The free count is reduced only after the draw succeeds, and
                                // before the callback runs.
                                ed.deletefirstFreeGashaCount( ed.selectGashaData.gasha_id );//無料回数を減らす
                                if( _callback != null ) {
                                    _callback();
                                }
                            }                        
                        } );
                    } );
                }
                break;
            }
        }
    }
    // 集将 (ランダム集将)
    public void DebugMixStart( uint _chara_id, System.Action _callback ) {
        // ボクトウ 6  99999999 設定
        nm.ModItem( 6, 99999999, resModItemCoin => {
            // Item 6 is set to 99999999 first. Nothing further runs unless that status passes
            // IsConflictResponseOk.
            if( NetworkManager.IsConflictResponseOk( (StatusCode)resModItemCoin.status_code )) {
                //主材料情報
                Dictionary<string, EventInfoData> dicEvent = new Dictionary<string, EventInfoData>();
                EventInfoData mainEvnt = new EventInfoData( new CharaData( _chara_id ) ); // 集める キャラid
                mainEvnt.seq        = 1; // シリアルNo。
                mainEvnt.type       = 1; // //集将画面から一番最初に入ってきたイベントは1を入れる
                mainEvnt.num        = 2; // 集将 2
                // Raises skill level and luck to at least 1, so a new entry with 0 in either is
                // sent with 1.
                mainEvnt.skill_level= (mainEvnt.skill_level < 1 ) ? 1 : mainEvnt.skill_level;            
                mainEvnt.luck       = (mainEvnt.luck < 1 ) ? 1 : mainEvnt.luck;
                // The entry is keyed by its seq number as text, here "1".
                dicEvent.Add( mainEvnt.seq.ToString(), mainEvnt );
                
                nm.AddChara( dicEvent, res => {
                    StatusCode status_code = (StatusCode)res.status_code;
                    // A non-OK status leaves the first branch empty, so nothing further happens
                    // and _callback is not called.
                    if( status_code != StatusCode.OK ) {
                    }
                    else {
                        //同じＩＤの所有キャラを取得
                        List<CharaData> lstCharaData = new List<CharaData>();
                        // Gathers every owned character whose chara_id matches, after the add
                        // request.
                        foreach( CharaData cdata in ed.userInfo.playerData.u_chara.Values ) {
                            if( cdata.chara_id == _chara_id ) {
                                lstCharaData.Add( cdata );
                            }
                        }
                        // At least two copies are needed, one as the base and one as the material.
                        // With one copy the helper ends without calling _callback.
                        if( lstCharaData.Count < 2 ) {
                            return;
                        }
                        
                        // The first copy becomes the selected base character. The second is added
                        // to selectCharaList with its type3 and chara_no.
                        ed.SetSelectCharaData( lstCharaData[ 0 ] );
                        //メイン設定
                        Unit u1 = ed.GetUnit( lstCharaData[ 1 ].chara_id, GameConfig.BattleMode.Normal );
                        ed.selectCharaList.Add( new ExternalData.SelectUICharaData( lstCharaData[ 1 ].chara_id, (uint)u1.type3, 1, lstCharaData[ 1 ].chara_no, 0 ) );

                        List<uint> camp_growth_id_list = new List<uint>();//isObjectプロパティ:true/false、のIDリスト
                        // Collects the id of every non-null entry in m_camp_growth, and they are
                        // all sent with the growth request.
                        foreach( var camp_growth in nm.startUpData.m_camp_growth.Values ) {
                            if( camp_growth != null ) {
                                camp_growth_id_list.Add( camp_growth.camp_growth_id );
                            }
                        }
                        // 副材料
                        nm.CharaGrowth( ed.selectCharaData.chara_no, ed.selectCharaNoList.ToArray(), ed.selectMaterialNoList, ed.getMixCost, camp_growth_id_list.ToArray(), resCharaGrowth => {//集将
                            // _callback runs only when the growth status passes
                            // IsConflictResponseOk.
                            if( NetworkManager.IsConflictResponseOk( (StatusCode)resCharaGrowth.status_code ) ) {
                                if (_callback != null) {
                                    _callback();
                                }
                            }
                        } );
                    }
                } );
            }
        } );
    }
    //============================================================
    // DebugTrial
    //============================================================
    public void OnClickDebugBeginnerAchievementClearAll() {
        // Does nothing once the tutorial achievement list count is at or below the progress of
        // achievement category 1. Otherwise the all-trials helper runs with no callback, so it
        // shows its own dialog.
        if (ed.achievementsCategoryDataListOnlyTutorial.Count <= ed.getAchievementProgress(1).now) {
            return;
        }
        DebugBeginnerAchievementClearAll(null);
    }
    /// <summary>
    /// Passes 10 to the numbered helper. A null callback shows the all-trials dialog and goes to
    /// the lock state window; a non-null callback runs instead of the dialog.
    /// </summary>
    private void DebugBeginnerAchievementClearAll(System.Action _callback) {

        DebugBeginnerAchievementClear_n(10, ()=>{
            if (_callback == null) {
                OpenConfirmDialog(
                    "",
                    "全トライアルを達成しました",
                    () => {
                        sm.TransitTo( TransitMode.Debug_RTPvP2LockStateWindow );
                    },
                    false);
            }
            else {
                _callback();
            }
        });
    }

    /// <summary>
    /// The no-argument overloads pass their own number to the numbered helper. When it finishes,
    /// they refresh the trial list and open a dialog that returns to the trial update screen.
    /// </summary>
    public void DebugBeginnerAchievementClear_1() {
        DebugBeginnerAchievementClear_n(1, ()=>{
            InfiniteScrollDebugBeginnerArchivementList.UpdateListFlag_Active();
            OpenConfirmDialog("", "トライアルを達成しました", () => { sm.TransitTo( TransitMode.Debug_BeginnerAchievementUpdate ); }, false);
        });
    }
    /// <summary>
    /// When achievement 1000 already reports progress, the callback runs at once, so a chained
    /// caller carries on without sending any request.
    /// </summary>
    public void DebugBeginnerAchievementClear_1(System.Action _callback) {
        if (ed.IsAchievementProg(1000)) {
            if(_callback != null) _callback();
            return;
        }

        // The manager is generic over uint because the queued task carries two uint arguments,
        // 100101 and 10013.
        DebugTaskManager.CallbackTaskManager<uint> manager = new DebugTaskManager.CallbackTaskManager<uint>(this);

        // The single mission task carries the success handler built from achievement 1000, a log
        // text and _callback.
        manager.TaskStack(DebugTaskManager.TaskFuncNames.MissionClear, GetSuccessResponse(1000,"DebugBeginnerAchievementClear_1 OK", _callback), 100101, 10013);
        manager.TaskExec();
    }
    public void DebugBeginnerAchievementClear_2() {
        DebugBeginnerAchievementClear_n(2, ()=>{
        InfiniteScrollDebugBeginnerArchivementList.UpdateListFlag_Active();
           OpenConfirmDialog("", "トライアルを達成しました", () => { sm.TransitTo( TransitMode.Debug_BeginnerAchievementUpdate ); }, false);
        });
    }
    /// <summary>
    /// Skips straight to the callback when achievement 1001 already reports progress.
    /// </summary>
    public void DebugBeginnerAchievementClear_2(System.Action _callback) {
        if (ed.IsAchievementProg(1001)) {
            if(_callback != null) _callback();
            return;
        }
        // The non-generic manager is used because the gasha task takes no extra arguments.
        DebugTaskManager.CallbackTaskManager manager = new DebugTaskManager.CallbackTaskManager(this);
        
        manager.TaskStack(DebugTaskManager.TaskFuncNames.RareGasha, GetSuccessResponse(1001,"DebugBeginnerAchievementClear_2 OK", _callback));
        manager.TaskExec();
    }
    public void DebugBeginnerAchievementClear_3() {
        DebugBeginnerAchievementClear_n(3, ()=>{
           InfiniteScrollDebugBeginnerArchivementList.UpdateListFlag_Active();
           OpenConfirmDialog("", "トライアルを達成しました", () => { sm.TransitTo( TransitMode.Debug_BeginnerAchievementUpdate ); }, false);
        });
    }
    public void DebugBeginnerAchievementClear_3(System.Action _callback) {
        // Same early-out for achievement 1002.
        if (ed.IsAchievementProg(1002)) {
            if(_callback != null) _callback();
            return;
        }
        DebugTaskManager.CallbackTaskManager<uint> manager = new DebugTaskManager.CallbackTaskManager<uint>(this);

        // Three mission tasks are queued with the ids 100102, 100103 and 100104. Only the last one
        // carries the success handler, so _callback depends on that final task.
        manager.TaskStack(DebugTaskManager.TaskFuncNames.MissionClear,null, 100102, 10013);
        manager.TaskStack(DebugTaskManager.TaskFuncNames.MissionClear,null, 100103, 10013);
        manager.TaskStack(DebugTaskManager.TaskFuncNames.MissionClear,GetSuccessResponse(1002,"DebugBeginnerAchievementClear_3 OK", _callback), 100104, 10013);
        manager.TaskExec();
    }
    public void DebugBeginnerAchievementClear_4() {
        DebugBeginnerAchievementClear_n(4, ()=>{
           InfiniteScrollDebugBeginnerArchivementList.UpdateListFlag_Active();
           OpenConfirmDialog("", "トライアルを達成しました", () => { sm.TransitTo( TransitMode.Debug_BeginnerAchievementUpdate ); }, false);
        });
    }
    public void DebugBeginnerAchievementClear_4(System.Action _callback) {
        // Same early-out for achievement 1003. Otherwise one mission task is queued with 200101
        // and 10013.
        if (ed.IsAchievementProg(1003)) {
            if(_callback != null) _callback();
            return;
        }
        DebugTaskManager.CallbackTaskManager<uint> manager = new DebugTaskManager.CallbackTaskManager<uint>(this);

        manager.TaskStack(DebugTaskManager.TaskFuncNames.MissionClear, GetSuccessResponse(1003,"DebugBeginnerAchievementClear_4 OK", _callback), 200101, 10013);
        manager.TaskExec();
    }
    public void DebugBeginnerAchievementClear_5() {
        // Fifth trial entry point. It follows the no-argument pattern: run the numbered helper
        // with 5, then refresh the list and show the dialog.
        DebugBeginnerAchievementClear_n(5, ()=>{
           InfiniteScrollDebugBeginnerArchivementList.UpdateListFlag_Active();
           OpenConfirmDialog("", "トライアルを達成しました", () => { sm.TransitTo( TransitMode.Debug_BeginnerAchievementUpdate ); }, false);
        });
    }
}
