using System;
using System.IO;
using System.Linq;
using System.Threading;
using ExitGames.Client.MultiplayCode;
using Xunit;

[Collection("Singletons")]
public class LeagueTests
{
    static void Wait(Func<bool> done)
    {
        for (int i = 0; i < 200 && !done(); i++) Thread.Sleep(50);
        Assert.True(done());
    }

    /// <summary>The friend battle's meeting: the game's league matching (UIManager.ConnectMultiLeague) makes the host's
    /// room under its room id; a second client in the same process finds the room by that id, joins and sends its team
    /// and the guest's "Rph"; the host takes the team as its opponent's and gets the key.</summary>
    [Fact]
    public void FriendBattleRoomIsMetByASecondClient()
    {
        var ed = SingleObject<ExternalData>.instance;
        ed.userInfo = new UserInfo();
        ed.userInfo.playerData = new NetworkManager.ResPlayer { u_chara = new(), u_chara_team_rtpvp2 = new() { ["1"] = new Net.CharaTeamLeagueData { team_no = 1, main_team_flag = 1 } } };
        ed.isFriendBattle = true;
        ed.myLeagueTeam = new ExternalData.LeagueTeam { playerID = 101, playerName = "Alice", teamCharacters = new Net.CharaData[0] };
        var host = SingleObject<MultiplayManager>.instance;
        host.CreateClient("app", "1.0", "localhost:5055", "101", "Alice");
        var um = SingleObject<UIManager>.instance;
        um.friendBattleMatchingMode = UIManager.FrienfBattleMatchingMode.Host;
        var guest = new UnityEngine.GameObject("guest").AddComponent<MultiplayManager>();
        guest.CreateClient("app", "1.0", "localhost:5055", "202", "Bob");
        try
        {
            um.ConnectMultiLeague(MultiplayManager.LEAGUE_FRIEND_LOBBY_PREFIX + "0000");
            Wait(() => host.CurrentPlayerState == MultiplayPlayer.ActionStateCode.Entered);
            string roomId = ed.userInfo.friendBattleRoomId;
            Assert.Equal(7, roomId.Length);

            Assert.True(guest.ConnectStart(MultiplayManager.LEAGUE_FRIEND_LOBBY_PREFIX + "0000"));
            string room = null;
            Wait(() => (room = System.Linq.Enumerable.FirstOrDefault(guest.RoomInfoList.Keys, k => MultiplayManager.GetRoomInfoValue(k, MultiplayManager.RoomInfoDataKey.FriendBattleId) == roomId)) != null);
            Assert.True(guest.JoinRoom(guest.RoomInfoList[room], null));
            Wait(() => guest.CurrentPlayerState == MultiplayPlayer.ActionStateCode.Entered && host.PlayerCountInRoom == 2);
            guest.SendDataJson(MultiplayManager.JsonDataKind.LeagueTeam, StringUtil.Serialize(new ExternalData.LeagueTeam { playerID = 202, playerName = "Bob" }, true));
            Wait(() => um.isInRoom);
            Assert.Equal(("Bob", 202ul), (ed.otherLeagueTeam.playerName, ed.otherLeagueTeam.playerID));
            guest.Client.SetRequestSyncSingle(MultiplayManager.SyncKeyString.LeagueHost);
            Wait(() => host.LastSyancKey == MultiplayManager.SyncKeyString.LeagueHost);
        }
        finally
        {
            host.ConnectStop();
            guest.ConnectStop();
            host.isFailed = guest.isFailed = true;
            ed.isFriendBattle = um.isInRoom = false;
        }
    }

    /// <summary>The league: a rare draw reaches the league's unlocking achievement. First a friend battle, hosted before
    /// any CPU match has set the league team (a new player's team holds its first unit), against B's device (the host's
    /// peer), given up; on the result page B's device ends its battle (ConnectStop) and joins the rematch room that the
    /// page makes again, and both accept: the rematch battle starts.
    /// Then the CPU match: from Home the league opens on the player's record, the unit list's clear and three taps make
    /// the league team, the matching finds no one in its time and meets the CPU opponent (rtpvp2/starthost), and the
    /// league battle against it is played by drags to its end: the VS result's tap reports the win (rtpvp2/result), whose
    /// title points and league coin the league result counts (10 over the first title's 100), and whose place in the cycle's
    /// ranking gives a frame: the next login's league top shows its notice, once. A later run makes the team
    /// the same way (the first run's units chosen, taken out by the clear) and its match is given up: a loss, 5 points
    /// taken. The record holds both, a row each; the title ranking lists a league's titles and the player's title its players,
    /// the player's row with the frame he holds.</summary>
    [Fact]
    public void LeagueMatchAgainstTheCpuIsPlayedToItsResult()
    {
        string folder = Path.Combine(Path.GetTempPath(), "league-test-" + Guid.NewGuid().ToString("N"));
        try
        {
            var (a, asA) = StartTests.RegisterTwo(folder);
            StartTests.Run(a, "call OnClickNextPage;frames 300;call LoadSceneFromString ?scene=SceneGacha&to=1800;frames 300;call OnClickSelectRareGasha;frames 30;call OnClickGashaStart;frames 100", asA);
            const string team = "{\"playerID\":2,\"playerName\":\"Peer\",\"playerRank\":1,\"titleId\":3,\"teamCharacters\":[{\"chara_id\":1,\"chara_level\":1},null,null,null,null,null]}";
            string run = StartTests.Run(a, "call OnClickNextPage;frames 300;call OnClickLeague;frames 300;call OnClickFriendBattle;frames 60;call OnClickMatching_FriendBattleHost;frames 200;"
                + "peer as 2 Peer b;peer ConnectStart _FB0000;frames 10;peer JoinRoom Rm_u1;frames 30;peer SendDataJson LeagueTeam " + team + ";frames 30;peer SetRequestSyncSingle Rph;frames 30;"
                + "call OcClickStartButton;frames 200;peer practicestartguest 1;until Battle_Main;frames 100;call OnClickBackButton;frames 10;call GameGiveUpExit;frames 10;peer ConnectStop;until LeagueResult_FriendBattle;frames 100;"
                + "call OnClickRematchButton;frames 10;peer ConnectStart _FR0000;frames 60;peer JoinRoom Rm_u1;frames 60;peer SetRequestSyncSingle Rpg;frames 100;peer practicestartguest 1;until Battle_Main;frames 100;"
                + "call OnClickBackButton;frames 10;call GameGiveUpExit;frames 10;peer ConnectStop;until LeagueResult_FriendBattle", asA);
            int rematch = run.IndexOf("[call] LeagueResultPageManager.OnClickRematchButton");
            int fought = run.IndexOf("[scene] SceneBattle"), result = run.IndexOf("[page] SceneLeagueResult LeagueResult_FriendBattle");
            Assert.True(fought > 0 && result > fought && rematch > result, run);
            Assert.Contains("[scene] SceneBattle", run.Substring(rematch));

            string drags = string.Concat(Enumerable.Repeat("drag 128 420 200 964;frames 150;drag 128 420 340 964;frames 150;", 16));
            const string top = "call OnClickNextPage;frames 300;call OnClickLeague;frames 300;", brigade = "call OnClickLeagueTop_BrigadeButton;frames 100;"
                + "call OnClickLeagueBrigade_SetAllUnits;frames 200;call OnClickLeagueAddMultiUnitsClear;call OnClickSelectChara 0;call OnClickSelectChara 1;call OnClickSelectChara 2;frames 10;"
                + "call OnClickLeagueAddMultiCommit;frames 200;call OnClickBackButton;frames 100;call OnClickLeagueConfirm;until Battle_Main 9000;frames 100;";
            run = StartTests.Run(a, out string errors, top + brigade + "show;" + drags + "frames 300;show;call OnClickRewardNextButton;frames 300", asA);
            run += StartTests.Run(a, out string later, top + "call OnClickChangeFrameInfoOk;frames 60;" + brigade + "call OnClickBackButton;frames 10;call GameGiveUpExit;frames 300;show;"
                + "call OnClickRewardNextButton;frames 300;call OnClickLeagueTop_MenuButton;frames 60;call OnClickLeagueTop_RecordButton;frames 200;show", asA);
            // The unit icons that the league fills while they are hidden (the matching's places, the record's rows) load when
            // they show, and the league battle's labels ask GameManager's object for their font, which answers.
            Assert.DoesNotContain("is inactive", errors + later);
            Assert.DoesNotContain("has no receiver", errors + later);
            Assert.Contains("[page] SceneLeague League_TopUnlock", run);
            int matching = run.IndexOf("[page] SceneLeague League_Matching");
            Assert.True(matching > 0, run);
            Assert.Contains("[scene] SceneBattle", run.Substring(matching));
            Assert.Contains("nameLabel: league_cpu_1", run.Substring(matching));
            int won = run.IndexOf("[scene] SceneLeagueResult"), lost = run.IndexOf("[scene] SceneLeagueResult", won + 1);
            Assert.True(won > matching && lost > won, run);
            string win = run.Substring(won, lost - won);
            Assert.Contains("nameValue: league_cpu_1", win);
            // The battle's end depends on the draws (the CPU's units move, the drags aim at two points): a win (the game's
            // result 1 in the server's log) counts 10 title points and a league coin, a draw or a loss at the first title none.
            bool victory = System.Text.RegularExpressions.Regex.Match(File.ReadAllText(Path.Combine(folder, "state.json")), @"""rtpvp2_log"":\[\{[^}]*""result"":(\d+)").Groups[1].Value == "1";
            Assert.True(win.Contains(victory ? "getTitlePointLabel: 10\n" : "getTitlePointLabel: 0\n"), win);
            Assert.Contains(victory ? "titlePointLabel: 110\n" : "titlePointLabel: 100\n", win);
            Assert.Contains(victory ? "getCoinLabel: 1\n" : "getCoinLabel: 0\n", win);
            // The win places the player first of the cycle by ranking points, in the cycle's ranking data's places 1-100, which
            // name frame 1: the next login's league top shows the frame's notice once (its OK closes it); a draw or a loss, none.
            Assert.DoesNotContain("Common_ChangeFrameInfoWindow", run.Substring(0, won));
            Assert.Equal(victory ? 1 : 0, run.Split("[page] CommonManager Common_ChangeFrameInfoWindow").Length - 1);
            Assert.Equal(victory, File.ReadAllText(Path.Combine(folder, "state.json")).Contains("\"rtpvp2_frame_info\":{\"rtpvp2_id\":1,\"ranking\":1,\"frame_id\":1}"));
            string points = victory ? "titlePointLabel: 105\n" : "titlePointLabel: 100\n";
            Assert.Contains(points, run.Substring(lost));
            int record = run.IndexOf("[page] SceneLeague League_RecordMatching", lost);
            Assert.True(record > lost, run);
            Assert.True(run.Substring(record).Contains(victory ? "winCountLabel: 1\n" : "winCountLabel: 0\n"), run.Substring(record));
            if (victory) Assert.Contains("loseCountLabel: 1\n", run.Substring(record));
            Assert.Equal(2, run.Substring(record).Split('\n').Count(l => l == "  nameValue: league_cpu_1"));

            // The reward choice: the title rewards open on the player's league (league 2: title 3's served reward); the arrow and
            // league 1's tab turn to league 1 (the prelim's academy, no list), the left arrow back; the ranking rewards list none
            // in the prelim but show the final's end. Then the title ranking: a league's plate lists its titles, the player's
            // title's plate its players.
            run = StartTests.Run(a, out errors, "call OnClickNextPage;frames 300;call OnClickLeague;frames 300;call OnClickLeagueTop_MenuButton;frames 60;call OnClickLeagueTop_RewardButton;frames 60;"
                + "call OnClickLeagueSelectReward_TitleButton;frames 100;show;call OnClickLeagueRewardTitle_RightButton;frames 100;show;call OnClickLeagueRewardTitle_LeftButton;frames 100;show;"
                + "call OnClickLeagueTab 0;frames 100;show;call OnClickBackButton;frames 60;call OnClickLeagueSelectReward_RankingButton;frames 100;show;call OnClickBackButton;frames 60;call OnClickBackButton;frames 60;"
                + "call OnClickLeagueTop_RankingButton;frames 60;"
                + "call OnClickLeagueSelectRanking_TitleButton;frames 100;call OnClickRankingPlate 0;frames 100;show;call OnClickRankingPlate 2;frames 200;show", asA);
            Assert.DoesNotContain("Common_ChangeFrameInfoWindow", run);
            string[] rewards = run.Split("[show]");
            Assert.Contains("[page] SceneLeague League_RewardTitle\n", rewards[0]);
            Assert.Contains("leagueLabel: league_name_2\n  rewardValue: league_title_3\n", rewards[1]);
            Assert.Contains("leagueLabel: league_name_1\n  leagueLabel: league_name_1\n", rewards[2]);
            Assert.Contains("leagueLabel: league_name_2\n  rewardValue: league_title_3\n", rewards[3]);
            Assert.Contains("[call] LeagueRewardTitleLeagueTab.OnClickLeagueTab\n", rewards[3]);
            Assert.Contains("leagueLabel: league_name_1\n  leagueLabel: league_name_1\n", rewards[4]);
            Assert.Contains("[page] SceneLeague League_RewardRanking\n", rewards[4]);
            Assert.Contains("pereodValueLabel: 2099/12/31 ", rewards[5]);
            int titles = run.IndexOf("[page] SceneLeague League_RankingTitleSelectTitle"), players = run.IndexOf("[page] SceneLeague League_RankingTitleTotal");
            Assert.True(titles > 0 && players > titles, run);
            Assert.Contains("titleLabel: league_title_5\n", run.Substring(titles, players - titles));
            Assert.Contains(points, run.Substring(players));
            // Its rows, filled before they show, load their icons when they show (the first list, rebuilt at once, is called back by none).
            Assert.Contains("nameLabel: Tester\n", run.Substring(players));
            // The player's row carries the frame he holds (rtpvp2/trankingtotal's frame_id), as the others' lists show him.
            Assert.Contains(victory ? "frame (Tester): userinfo_list_frame_01\n" : "frame (Tester): userinfo_list_frame_00\n", run.Substring(players));
            Assert.DoesNotContain("is inactive", errors);
            Assert.DoesNotContain("Exception", errors);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
