/*
 * Drives the league page's transitions: starting and cancelling matching, reloading the match
 * histories, and opening the ranking and team detail windows. Normal matching goes from ToMatching
 * into ToLeagueMacthing, which sends a search-start request. Only on an OK response does it set
 * the matching timings, join the group's lobby and show the matching page. Friend battles join a
 * shared friend lobby instead. History views fetch their data, convert it into ed, rebuild the
 * page if it is already on, and then transit.
 */
using System.Collections.Generic;
using UnityEngine;
using Net;
using ExitGames.Client.MultiplayCode;

public partial class LeaguePageManager
{
    /// <summary>
    /// 対戦・好敵手対戦の共通入口: 好敵手対戦はホストかゲストかを選ぶ画面へ、対戦はマッチングへ進む.
    /// </summary>
    public void OnClickMatching_Common(Transform effectUXAnchor, bool isFriendBattle)
    {
        // A friend battle skips the select sound and all matching setup here; it only opens the
        // host/guest choice screen, and only if CheckLeagueOnButton allows it.
        if (isFriendBattle)
        {
            if (CheckLeagueOnButton(TransitMode.League_SelectFriendBattle))
            {
                sm.TransitTo(TransitMode.League_SelectFriendBattle);
            }
            return;
        }

        // The sound plays before the check, so it is heard even when CheckLeagueOnButton refuses
        // the transition.
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        if (CheckLeagueOnButton(TransitMode.League_Matching))
        {
            ToMatching(UIManager.FrienfBattleMatchingMode.None);
        }
    }

    /// <summary>
    /// マッチング開始 (1回目). isClickMatchingButton keeps a second tap from starting another
    /// search; PageLeagueTop.Start clears it when the top page comes back.
    /// </summary>
    public void ToMatching(UIManager.FrienfBattleMatchingMode mode)
    {
        // Once the flag is set, any later call returns here without touching um or ed.
        if (isClickMatchingButton)
        {
            return;
        }
        isClickMatchingButton = true;

        // The first-time setup and the clearing of the CPU battle flags happen only on this path;
        // ToMatching2ndTime calls ToLeagueMacthing directly and skips them.
        um.SetMatching1stTime();
        um.forceCPUBattle = false;
        um.isStartMatchingCpu = false;
        ToLeagueMacthing(mode);
    }

    /// <summary>募集時間延長: 2回目のマッチング (呼び出し側が2回目にセット済み)</summary>
    public void ToMatching2ndTime()
    {
        ToLeagueMacthing(UIManager.FrienfBattleMatchingMode.None);
    }

    /// <summary>
    /// 自分のチームを決めてロビーへつなぐ. 対戦 (None) は検索開始を送ってからマッチング画面へ;
    /// 好敵手対戦は部屋選択画面に残り、部屋に入るとそこからマッチング画面へ進む.
    /// </summary>
    public void ToLeagueMacthing(UIManager.FrienfBattleMatchingMode mode)
    {
        um.friendBattleMatchingMode = mode;
        // Any mode other than None counts as a friend battle, so this one method serves both
        // flows.
        ed.isFriendBattle = mode != UIManager.FrienfBattleMatchingMode.None;
        // The team is converted before the branch, so both the friend lobby and the search request
        // use the converted team.
        ed.myLeagueTeam = ed.myLeagueTeam.ConvertLeagueTeamData(ed);

        if (ed.isFriendBattle)
        {
            // Clears the room-not-found flag and marks standby as accepted before joining; every
            // friend battle joins the same lobby, the prefix plus "0000".
            um.notFountTargetRoom = false;
            um.isClickStandbyOk = true;
            um.ConnectMultiLeague(MultiplayManager.LEAGUE_FRIEND_LOBBY_PREFIX + "0000");
            return;
        }

        nm.RtPvP2Matching(ed.selectedCycleId, ed.selectedSeasonId, NetworkManager.RtPvP2MatchingStatus.SearchStart, (CommonData res) =>
        {
            // On a non-OK status the callback returns without joining a lobby or changing page.
            if (!NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code))
            {
                return;
            }
            var league = ed.playerParamInfo.league;
            // The matching time and the min/max host and guest phase intervals come from the
            // player's league parameters and are set before the lobby connection starts.
            SingleObject<MultiplayManager>.instance.SetLeagueParameter(league.leagueMatchingTime,
                league.leagueMatchingHostPhaseInterval_min, league.leagueMatchingHostPhaseInterval_max,
                league.leagueMatchingGuestPhaseInterval_min, league.leagueMatchingGuestPhaseInterval_max);
            // One lobby per matching group, e.g. group 3 is "_RP0000003".
            um.ConnectMultiLeague(MultiplayManager.LEAGUE_LOBBY_PREFIX + string.Format("{0:D7}", ed.selectedLeagueMatchingGroup));
            sm.TransitTo(TransitMode.League_Matching);
        });
    }

    /// <summary>マッチング中のキャンセルボタン (チームの準備が始まったらキャンセルできない)</summary>
    public void OnClickMatching_CancelMatchingButton()
    {
        // Cancel does nothing when the matching page is off or the team is already being
        // initialized.
        if (!pageLeagueMatching.isOn || cm.IsMatchingTeamInitializing())
        {
            return;
        }
        nm.RtPvP2Matching(ed.selectedCycleId, ed.selectedSeasonId, NetworkManager.RtPvP2MatchingStatus.Cancel, (CommonData res) =>
        {
            if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code))
            {
                // Matching stops on the client only after the server accepts the cancel; a refused
                // cancel leaves the search running.
                pageLeagueMatching.StopMatching();
            }
        });
    }

    /// <summary>メニューボタン: 順位・戦績・報酬のボタンのアコーディオンを開く (開いていれば閉じる)</summary>
    public void OnClickLeagueTop_MenuButton()
    {
        pageLeagueTop.StartAccordion();
    }

    /// <summary>
    /// 対戦履歴を取り直して履歴画面へ. The page also answers the team detail and friend request
    /// modes, so when it is already on only its list is built again.
    /// </summary>
    public void OpenLeagueRecordMatching()
    {
        nm.RtPvP2LogCurrent(ed.selectedCycleId, (CommonData res) =>
        {
            if (!NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code))
            {
                return;
            }
            // The fetched log is converted into ed before the page reads it.
            ed.ConvertLeagueRecordMatchingInfos();
            // When the page is already on, ResetPage rebuilds its list from the new data before
            // the transit.
            if (pageLeagueRecordMatching.isOn)
            {
                pageLeagueRecordMatching.ResetPage();
            }
            sm.TransitTo(TransitMode.League_RecordMatching);
        });
    }

    /// <summary>対戦履歴画面の再読込み</summary>
    public void ResetLeagueRecordMatching()
    {
        OpenLeagueRecordMatching();
    }

    /// <summary>好敵手対戦履歴画面の再読込み</summary>
    public void ResetLeagueFriendBattleRecordMatching()
    {
        // Follows the same fetch, convert, reset and transit order as OpenLeagueRecordMatching,
        // but this request takes no cycle id.
        nm.RtPvP2PracticeLogCurrent((CommonData res) =>
        {
            if (!NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code))
            {
                return;
            }
            ed.ConvertLeagueFriendBattleRecordMatchingInfos();
            if (pageLeagueFriendBattleRecordMatching.isOn)
            {
                pageLeagueFriendBattleRecordMatching.ResetPage();
            }
            sm.TransitTo(TransitMode.League_FriendBattleRecordMatching);
        });
    }

    /// <summary>称号ランキング (全体) を開く. ランキングは呼び出し側が取得済み</summary>
    public void OpenLeagueRankingTitleTotal()
    {
        pageLeagueRankingTitleHeader.SetLeagueRankingTitleHeader(TransitMode.League_RankingTitleTotal);
        sm.TransitTo(TransitMode.League_RankingTitleTotal);
    }

    /// <summary>称号ランキングの称号選択を開く</summary>
    public void OpenLeagueRankingTitleSelectTitle()
    {
        sm.TransitTo(TransitMode.League_RankingTitleSelectTitle);
    }

    public void OpenFriendRequestConfirmWindow(FriendListItem _friendListItem, bool _isOK)
    {
        pageLeagueFriendRequestConfirm.Open(_friendListItem, _isOK);
    }

    public void OpenFriendListTeamDetailWindow(FriendListItem _friendListItem, TransitMode _transitMode)
    {
        pageLeagueTeamDetail.OpenFriendListTeamDetail(_friendListItem, _transitMode);
    }

    public void OpenRankingTeamDetailWindow(LeagueRankingItem _leagueRankingItem, TransitMode _transitMode)
    {
        pageLeagueTeamDetail.OpenRankingTeamDetail(_leagueRankingItem, _transitMode);
    }

    /// <summary>チームの連撃詳細 (全員分); 空きの枠は空のユニットで埋める</summary>
    public void OpenConnectSkillDetail(int teamNo)
    {
        List<CharaData> charaDatas = new List<CharaData>();
        List<Unit> units = new List<Unit>();
        foreach (CharaData charaData in ed.GetLeagueTeamCharaDatas(teamNo))
        {
            // A slot is empty when it is null or its chara_id is below 1 (for example 0). It gets
            // a blank CharaData and a blank Unit, so both lists keep one entry per team slot in
            // the same order.
            bool isEmpty = charaData == null || charaData.chara_id < 1;
            charaDatas.Add(isEmpty ? new CharaData() : charaData);
            units.Add(isEmpty ? new Unit() : ed.GetUnit(charaData.chara_id, GameConfig.BattleMode.Normal));
        }
        cm.OpenNested1Window(CommonManager.CommonNestedWindowType.TeamConnectSkillDetail, (closeDialog) =>
        {
            // The window's callback only closes it.
            closeDialog();
        }, units, CommonManager.TeamConnectSkillDetailType.TeamAll, charaDatas);
    }
}
