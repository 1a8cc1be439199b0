using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

public class CoopTests
{
    /// <summary>Co-op rooms met and started, and their battles played to the clear. First A as a guest: A joins a room of
    /// B's from the first story mission's guest mode; then B's device (the host's peer, a second multiplay manager in the
    /// same process) hosts and A joins it from Home: B's player list (its player and A's join data) reaches A's standby,
    /// which names both; B's start (mission/startmultihost) hands A its hash and drop, and A's battle (its last start the
    /// tutorial's, on another map) holds B's units beside its own and the host's enemies (B's unit goes to its action
    /// event's point); both aim at the touch area's top edge below them until the clear, whose result
    /// (mission/resultmultiguest: no exp) adds A's drop: the drop view, and A holds unit 3. Then A hosts a room for the
    /// story's next mission (10101 is cleared) from the standby OK, B's device joins it from the lobby and sends its join
    /// data, which A's standby shows; A's start has the server start the mission for both (A's stamina spent, B's start
    /// kept). In the battle (BattleProcessMulti) each turn waits for B's turn end (a stamp that A taps meanwhile is not sent;
    /// one at its turn reaches B's device, and B's shows over B's place; so do the points of a touch in the other's turn,
    /// one of B's on a unit snapped to it, and one of B's while A waits shows nothing); A's buddies attack by drags, B's buddy
    /// by B's action events, until the clear, whose result goes to the server (mission/resultmultihost: A's mission
    /// cleared), and B's device sends its own (mission/resultmultiguest, with the hash that A's guest info list handed on:
    /// B's mission cleared, its drop held).</summary>
    [Fact]
    public void HostedRoomIsJoinedStartedAndCleared()
    {
        string folder = Path.Combine(Path.GetTempPath(), "coop-test-" + Guid.NewGuid().ToString("N"));
        try
        {
            var (a, asA) = StartTests.RegisterTwo(folder);
            // From the play mode (A's stamina short of the mission's: the recovery's no goes on to it): the guest's team page,
            // whose OK opens the room list of that mission, where the reload lists B's room (after player 12's) and its row's tap joins it.
            string join = StartTests.Run(a, "call OnClickNextPage;frames 300;call OnClickStoryMission;frames 200;call OnClickSelectStoryStage;frames 100;call OnClickSelectStoryMission;frames 100;"
                + "call OnClickDialogNo;until Mission_PlayMode;frames 30;call OnClickMultiGuestMode;frames 200;call OnClickOkButton;until Common_ConfirmDialogWindow;frames 10;call OnClickConfirmDialogYes;frames 10;"
                + "peer as 12 Other;peer ConnectStart _0;frames 5;peer SetCreateRoom Rm_u12_r1_c1_l1_e0_csl1_cl1_ca0_cps0_cpa0_cpd0_cpsp0_s1_t0_m10101_fi0_tp0_g1_7 3;frames 5;peer as 2 Tester;peer ConnectStart _0;frames 5;"
                + "peer SetCreateRoom Rm_u2_r1_c1_l1_e0_csl1_cl1_ca0_cps0_cpa0_cpd0_cpsp0_s1_t0_m10101_fi0_tp0_g1_5 3;frames 5;call OpenReloadRoom;frames 200;call OnClickMultiRoom 1;until Location_Top_mission_Guest_mode_standby;peer GetAndResetLeaveCause", asA);
            Assert.Contains("[page] SceneLocation Location_Top_mission_Guest_mode_standby", join.Substring(join.IndexOf("OpenReloadRoom")));
            // B's row (the second, after player 12's room) joins B's room, not the other whose name holds a 2 too.
            Assert.Contains("2 in its room", join.Substring(join.IndexOf("[peer] GetAndResetLeaveCause")));

            var asB = new[] { asA[0], ("UNITY_DEVICE_ID", "b") };
            StartTests.Run(Path.Combine(folder, "b"), StartTests.StaminaRecovery, asB);
            uint expBefore = Status(folder, 1).GetProperty("player_exp").GetUInt32();
            const string peerTurn = "peer SendNext;peer SendInfo 2 0 -35 -465;frames 400;", ownTurn = "peer SendNext;frames 100;drag 320 300 290 964 10;frames 400;";
            string run = StartTests.Run(a, "call OnClickNextPage;frames 300;call OnClickMultiStart;frames 200;call OnClickOkButton;until Common_ConfirmDialogWindow;frames 10;call OnClickConfirmDialogYes;frames 10;"
                + "peer as 2 Tester b;peer ConnectStart _0;frames 5;peer SetCreateRoom Rm_u2_r1_c1_l1_e0_csl1_cl1_ca0_cps0_cpa0_cpd0_cpsp0_s1_t0_m10101_fi0_tp0_g1_5 3;frames 5;"
                + "call OpenReloadRoom;frames 200;call OnClickMultiRoom;until PlayerNameValue1:Tester;show;peer startmultihost 10101;until Battle_Main;frames 100;show;"
                + peerTurn + "show;" + ownTurn + string.Concat(Enumerable.Repeat(peerTurn + ownTurn, 8)) + "call OnClickDialog;frames 100;call OnClickStartDropAction;frames 200;"
                + string.Concat(Enumerable.Repeat("drag 360 600 360 600 1;frames 60;", 3)), asA);
            int room = run.IndexOf(".OnClickMultiRoom\n");
            Assert.True(room > 0, run);
            Assert.True(run.Substring(room).Contains("PlayerNameValue0: Tester\n  PlayerNameValue1: Tester\n  PlayerNameValue2: -"), run);
            int battle = run.IndexOf("[scene] SceneBattle\n"), result = run.IndexOf("[scene] SceneBattleResult");
            Assert.True(battle > room && result > battle, run);
            var field = run.Substring(battle, run.IndexOf("[peer] SendNext", battle) - battle).Split('\n');
            Assert.Equal(3, field.Count(l => l.StartsWith("  unit hp")));
            Assert.Equal(2, field.Count(l => l.StartsWith("  enemy hp 200 ")));
            // B's unit (place 0) leaves its place (row 421) for the point of B's action event before A's first drag.
            string peerAction = run.Substring(battle, run.IndexOf("[drag]", battle) - battle);
            Assert.Matches(@"\[peer\] SendInfo (.*\n)*\[show\](.*\n)*  unit hp \d+ at \d+ (?!421,)\d+", peerAction);
            // The drop view holds the result until its taps; A holds the drop, unit 3.
            Assert.Matches(@"OnClickStartDropAction\n(.*\n)*\[drag\] (.*\n)*\[page\] SceneBattleResult BattleResult_FirstMeeting", run);
            // A's result went as a guest's (mission/resultmultiguest): no exp, where a solo result pays the stamina's.
            Assert.Equal(expBefore, Status(folder, 1).GetProperty("player_exp").GetUInt32());
            Assert.Contains("\"5\":{\"chara_no\":5,\"chara_exp\":0,\"growth_count\":0,\"favorite_flag\":0,\"chara_id\":3,", File.ReadAllText(Path.Combine(folder, "state.json")).Replace(" ", ""));

            StartTests.Run(a, StartTests.StaminaRecovery, asA);
            const string hostTurn = "peer SendNext;frames 100;drag 243 700 243 840 10;frames 400;", guestTurn = "peer SendNext;peer SendInfo 2 0 -90 -320;frames 400;";
            // A's first turn with the stamp menu open: a stamp tapped while the turns wait for B's turn end is not sent;
            // one tapped at A's turn reaches B, and B's stamp shows over B's place.
            const string stamps = "call OnClickOpenMultiStampMenu;frames 10;call OnClickMultiStampSelect;frames 10;peer SendNext;frames 100;call OnClickMultiStampSelect 1;frames 10;"
                + "peer SendStamp 1;frames 5;show;call OnClickOpenMultiStampMenu;frames 10;drag 243 700 243 840 10;frames 400;";
            // B's first turn: B's point while A waits for its turn end shows nothing, then or after; A's tap in B's turn reaches B;
            // B's points show on A's field as B's (place 1), on the unit where one falls on one.
            const string points = "peer SendPoint 75 172;peer SendNext;frames 30;drag 243 840 243 840 1;frames 5;show;peer SendPoint 0 0;frames 5;show;"
                + "peer SendPoint 75 172;frames 5;show;peer SendInfo 2 0 -90 -320;frames 400;";
            run = StartTests.Run(a, "call OnClickNextPage;frames 300;call OnClickStoryMission;frames 200;call OnClickSelectStoryStage;frames 100;call OnClickSelectStoryMission;frames 100;"
                + "call OnClickMultiMode;frames 200;call OnClickOkButton;frames 100;peer as 2 Tester b;peer ConnectStart _0;frames 10;peer JoinRoom Rm;frames 30;"
                + "peer SendDataJson MultiPlayerList {\"player_id\":2,\"player_name\":\"Peer\",\"u_chara_multi\":[{\"chara_id\":1,\"chara_level\":1},{\"chara_id\":2,\"chara_level\":1}]};until PlayerNameValue1:Peer;show;"
                + "call OnClickMissionTeamConfirmationButton;frames 30;call OnClickDialogYes;frames 600;" + stamps + points + hostTurn + string.Concat(Enumerable.Repeat(hostTurn + guestTurn + hostTurn, 5)) + "peer resultmultiguest", asA);
            int standby = run.IndexOf("[page] SceneLocation Location_Top_mission_Host_standby"), joined = run.IndexOf("[peer] JoinRoom True");
            Assert.True(standby > 0 && joined > standby, run);
            Assert.Contains("PlayerNameValue1: Peer", run.Substring(joined));
            battle = run.IndexOf("[scene] SceneBattle\n");
            Assert.True(battle > joined, run);
            string waited = run.Substring(battle, run.IndexOf("[peer] SendNext", battle) - battle);
            Assert.Contains("[call] MultiStampItemButton.OnClickMultiStampSelect", waited);
            StartTests.InOrder(run.Substring(battle), "[peer] SendNext", "[call] MultiStampItemButton.OnClickMultiStampSelect", "[peer] received stamp 2 from 1\n", "[show]", "  stamp 1 at place 1\n");
            Assert.Equal(1, Regex.Matches(run, @"\[peer\] received stamp").Count);
            string pointed = run.Substring(run.IndexOf("[peer] SendPoint", battle));
            StartTests.InOrder(pointed, "[peer] SendNext", "[drag] 243,840 -> 243,840\n[show]", "[peer] SendPoint", "[peer] received point -90.420746 -319.40845 from 1\n[show]",
                "  point of place 1 at 320 568\n", "[show]", "  point of place 1 at 384 421 on unit\n");
            Assert.DoesNotContain("  point of", pointed.Substring(0, pointed.IndexOf("[peer] received point")));
            Assert.Contains("[scene] SceneBattleResult", run.Substring(battle));
            Assert.DoesNotContain("Common_NetworkError", run.Substring(battle));

            using var doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(folder, "state.json")));
            var accounts = doc.RootElement.EnumerateObject().Select(p => p.Value).ToList();
            var host = accounts.Single(x => x.GetProperty("player_id").GetUInt64() == 1);
            var guest = accounts.Single(x => x.GetProperty("player_id").GetUInt64() == 2);
            // 10102's 5 stamina spent.
            Assert.Equal(25u, host.GetProperty("player").GetProperty("u_status").GetProperty("stamina").GetUInt32());
            Assert.Equal(1, host.GetProperty("player").GetProperty("u_mission").GetProperty("10102").GetProperty("clear_flag").GetInt32());
            Assert.Equal(1, guest.GetProperty("player").GetProperty("u_mission").GetProperty("10102").GetProperty("clear_flag").GetInt32());
            // The guest's drop, drawn at the host's start (unit 3), is added to its units at its result.
            Assert.Equal(3u, guest.GetProperty("player").GetProperty("u_chara").GetProperty("5").GetProperty("chara_id").GetUInt32());
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    /// <summary>The server's u_status of a player.</summary>
    static JsonElement Status(string folder, ulong player)
    {
        using var doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(folder, "state.json")));
        return doc.RootElement.EnumerateObject().Single(p => p.Value.GetProperty("player_id").GetUInt64() == player).Value.GetProperty("player").GetProperty("u_status").Clone();
    }
}
