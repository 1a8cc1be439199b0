using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

public class CoopTests
{
    /// <summary>A co-op room met and started: A hosts a room for the first story mission from the standby OK, B's Photon
    /// client (the host's peer, a second client in the same process) finds it in the lobby and joins, and A's start has
    /// the server start the mission for both (mission/startmultihost: A's stamina spent, B's start and hash kept), which
    /// goes on to the battle loader.</summary>
    [Fact]
    public void HostedRoomIsJoinedAndStarted()
    {
        string folder = Path.Combine(Path.GetTempPath(), "coop-test-" + Guid.NewGuid().ToString("N"));
        string statePath = Path.Combine(folder, "state.json");
        var state = ("GAME_SERVER_STATE", statePath);
        string a = Path.Combine(folder, "a"), b = Path.Combine(folder, "b");
        try
        {
            StartTests.Register(a, state, ("UNITY_DEVICE_ID", "a"));
            StartTests.Register(b, state, ("UNITY_DEVICE_ID", "b"));
            StartTests.Run(a, "call OnClickNextPage;frames 300;call LoadSceneFromString ?scene=SceneShop&to=2309;frames 100;call OnClickDialogYes;frames 100;call OnClickConfirmDialogYes;frames 100", state, ("UNITY_DEVICE_ID", "a"));
            string run = StartTests.Run(a, "call OnClickNextPage;frames 300;call OnClickStoryMission;frames 200;call OnClickSelectStoryStage;frames 100;call OnClickSelectStoryMission;frames 100;"
                + "call OnClickMultiMode;frames 200;call OnClickOkButton;frames 100;peer as 2 Tester;peer ExcuteConnect _0;frames 10;peer SetJoinRoom Rm;frames 60;"
                + "call OnClickMissionTeamConfirmationButton;frames 30;call OnClickDialogYes;frames 200", state, ("UNITY_DEVICE_ID", "a"));
            int standby = run.IndexOf("[page] SceneLocation Location_Top_mission_Host_standby"), joined = run.IndexOf("[peer] SetJoinRoom True");
            Assert.True(standby > 0 && joined > standby, run);
            Assert.Contains("2 in its room", run.Substring(joined));
            Assert.Contains("[scene] SceneBattleLoader", run.Substring(joined));

            using var doc = JsonDocument.Parse(File.ReadAllText(statePath));
            var accounts = doc.RootElement.EnumerateObject().Select(p => p.Value).ToList();
            var host = accounts.Single(x => x.GetProperty("player_id").GetUInt64() == 1);
            var guest = accounts.Single(x => x.GetProperty("player_id").GetUInt64() == 2);
            Assert.Equal(5u, host.GetProperty("player").GetProperty("u_status").GetProperty("stamina").GetUInt32());
            Assert.Equal(10101u, guest.GetProperty("mission_start").GetProperty("mission_id").GetUInt32());
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
