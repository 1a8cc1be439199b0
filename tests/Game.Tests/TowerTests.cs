using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

public class TowerTests
{
    /// <summary>One registration (a new player at Home) that each test copies into its own folder.</summary>
    static readonly Lazy<string> Registered = new(() =>
    {
        string folder = Path.Combine(Path.GetTempPath(), "tower-player-" + Guid.NewGuid().ToString("N"));
        StartTests.Register(folder);
        return folder;
    });

    internal static string CopyOfRegistered()
    {
        string folder = Path.Combine(Path.GetTempPath(), "tower-test-" + Guid.NewGuid().ToString("N"));
        foreach (var file in Directory.GetFiles(Registered.Value, "*", SearchOption.AllDirectories))
        {
            var to = Path.Combine(folder, Path.GetRelativePath(Registered.Value, file));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(file, to);
        }
        return folder;
    }

    /// <summary>The rest of both floors after team 1's first decide (README's tower lines), to the result's first page.</summary>
    static readonly string Floors = string.Concat(Enumerable.Repeat("call OnClickBattleTower_DecideButton;frames 150;", 12))
        + "drag 360 600 360 600 1;frames 100;drag 360 600 360 600 1;frames 100;drag 360 600 360 600 1;until BattleResult_TowerMapReward;";

    /// <summary>The result's next button on each tower page (the first clear's after the map rewards on a first clear; twice on
    /// the teams' exp: the skip, then home).</summary>
    static string ResultPages(bool firstClear) => "frames 30;show;call SetMoveNextScecen;" + (firstClear ? "until BattleResult_TowerFirstClearReward;show;call SetMoveNextScecen;" : "")
        + "until BattleResult_TowerRareBossReward;show;call SetMoveNextScecen;until BattleResult_TowerGetCharaExp;show;call SetMoveNextScecen;frames 30;call SetMoveNextScecen;until Home_Home";

    static void AssertResultPages(string run, bool firstClear)
    {
        int main = run.IndexOf("[page] SceneBattleResult BattleResult_MainReward"), map = run.IndexOf("[page] SceneBattleResult BattleResult_TowerMapReward"),
            rare = run.IndexOf("[page] SceneBattleResult BattleResult_TowerRareBossReward"), exp = run.IndexOf("[page] SceneBattleResult BattleResult_TowerGetCharaExp");
        Assert.True(main > 0 && map > main && rare > map && exp > rare && run.IndexOf("[scene] SceneHome", exp) > exp, run);
        Assert.Equal(firstClear, run.Contains("[page] SceneBattleResult BattleResult_TowerFirstClearReward"));
        // The skip: the first tap on the teams' exp leaves the page on.
        Assert.Matches(@"BattleResult_TowerGetCharaExp\n(.*\n)*\[call\] BattleResultPageManager.SetMoveNextScecen\n\[call\] BattleResultPageManager.SetMoveNextScecen\n", run);
    }

    /// <summary>The server's state after the runs: the stamina left, both floors cleared, one first-clear unit in the box,
    /// units 1 to 4 at the level and exp given.</summary>
    static void AssertServer(string folder, int stamina, int level, int exp)
    {
        foreach (var a in JsonDocument.Parse(File.ReadAllText(Path.Combine(folder, "p", "server-state.json"))).RootElement.EnumerateObject())
        {
            var player = a.Value.GetProperty("player");
            Assert.Equal(stamina, player.GetProperty("u_status").GetProperty("stamina").GetInt32());
            Assert.Equal(2, player.GetProperty("u_sroad").GetProperty("30101").GetProperty("clear_map_max").GetInt32());
            var rewards = a.Value.GetProperty("box").EnumerateObject().Where(b => b.Value.GetProperty("message_title").GetString() == "Tower reward").ToList();
            Assert.Single(rewards);
            Assert.Equal(3, rewards[0].Value.GetProperty("chara_id").GetInt32());
            foreach (var no in new[] { "1", "2", "3", "4" })
            {
                Assert.Equal(level, player.GetProperty("u_chara").GetProperty(no).GetProperty("chara_level").GetInt32());
                Assert.Equal(exp, player.GetProperty("u_chara").GetProperty(no).GetProperty("chara_exp").GetInt32());
            }
        }
    }

    /// <summary>The tower from Home's reel: the first confirm warns and opens the team page; with no team the game's own
    /// check refuses the floor (the empty-team warning); the auto team then fills team 1, and the start has the server
    /// (sroad/start) spend the floor's 10 stamina, and the tower battle open with the team's HP (1100: units 1 to 4, the tutorial's draw among them)
    /// on its team picker, whose arrows turn to the next and previous team; both floors played, the result's tower pages, and
    /// a second run's (no first clear's reward).</summary>
    [Fact]
    public void TowerFloorStartsWithTheTeamAfterTheEmptyTeamIsRefused()
    {
        string folder = CopyOfRegistered();
        try
        {
            string run = StartTests.Run(folder, "call OnClickNextPage;frames 300;call OnClickTower;frames 200;call OnClickTowerTop_ConfirmButton;frames 60;"
                + "call OnClickFrameConfirmWindowYes;frames 60;call OnClickBackButton;frames 60;call OnClickTowerTop_ConfirmButton;frames 60;"
                + "call OnClickFrameConfirmWindowYes;frames 60;call OnClickTowerBrigade_AutoBrigadeTeam;frames 60;call OnClickDialogYes;frames 60;"
                + "call OnClickBackButton;frames 60;call OnClickTowerTop_ConfirmButton;frames 60;show;call OnClickTowerConfirmTeam_StartBattleButton;frames 300;"
                + "call OnClickBattleTower_RightButton;frames 60;call OnClickBattleTower_DecideButton;frames 150;show;call OnClickBattleTower_LeftButton;frames 60;call OnClickBattleTower_DecideButton;frames 150;show;"
                + "call ChangeAuto;frames 100;" + Floors + ResultPages(true));
            int refused = run.IndexOf("[page] SceneTower Tower_EmptyBrigadeWarning"), confirm = run.IndexOf("[page] SceneTower Tower_ConfirmTeam");
            Assert.True(refused > 0 && confirm > refused, run);
            Assert.Contains("teamTotalHp: 1100", run.Substring(confirm));
            int battle = run.IndexOf("[scene] SceneBattle\n");
            Assert.True(battle > confirm, run);
            Assert.Contains("[page] SceneBattle Battle_Main", run.Substring(battle));
            Assert.Contains("maxLabel: 1100", run.Substring(battle));
            // The picker's right arrow turns to team 2, which is empty: its decide is refused (no turn starts); the left
            // arrow turns back to team 1, whose decide sends it out.
            int right = run.IndexOf("[call] BattleTowerManager.OnClickBattleTower_RightButton"), left = run.IndexOf("[call] BattleTowerManager.OnClickBattleTower_LeftButton");
            Assert.True(right > battle && left > right, run);
            Assert.Contains("maxLabel: 0\n", run.Substring(right, left - right));
            Assert.DoesNotContain("(turn)", run.Substring(battle, left - battle));
            Assert.Contains("maxLabel: 1100\n", run.Substring(left));
            Assert.Contains("(turn)", run.Substring(left));
            // Both floors cleared, the result walks the map rewards (floor 1's coin 100), the first clear's (floor 1's unit 3),
            // the rare bosses and the teams' exp (its first tap skips the effects) to home; the server paid the rewards (the
            // unit in the box) and team 1's four units the exp of a level.
            AssertResultPages(run, true);
            Assert.Contains("rewardItemName0: common_name_72 common_name_463100", run.Substring(run.IndexOf("[page] SceneBattleResult BattleResult_TowerMapReward")));
            Assert.Contains("rewardItemName0: unit_name_3 ", run.Substring(run.IndexOf("[page] SceneBattleResult BattleResult_TowerFirstClearReward")));
            AssertServer(folder, 10, 2, 0);
            // A second run: the map reward again, no first clear's; the units gain the exp but no level.
            run = StartTests.Run(folder, "call OnClickNextPage;frames 300;call OnClickTower;until Tower_Top;frames 60;call OnClickTowerTop_ConfirmButton;until Tower_ConfirmTeam;"
                + "call OnClickTowerConfirmTeam_StartBattleButton;until Battle_Main;frames 300;call OnClickBattleTower_DecideButton;frames 150;call ChangeAuto;frames 100;" + Floors + ResultPages(false));
            AssertResultPages(run, false);
            AssertServer(folder, 0, 2, 10);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}

/// <summary>The tower battle left and rejoined, and a team picked by hand (a class of its own, so that it runs beside TowerTests on a copy of its registration).</summary>
public class TowerRejoinTests
{
    /// <summary>The auto team's start; left after a turn, the battle is rejoined at the next login as it stood; given up, team 1 is
    /// changed by hand on the unit list and plays the next start.</summary>
    [Fact]
    public void TowerBattleIsRejoinedAsItStoodAndATeamIsPickedByHand()
    {
        string folder = TowerTests.CopyOfRegistered();
        try
        {
            string run = StartTests.Run(folder, "call OnClickNextPage;frames 300;call OnClickTower;frames 200;call OnClickTowerTop_ConfirmButton;frames 60;"
                + "call OnClickFrameConfirmWindowYes;frames 60;call OnClickTowerBrigade_AutoBrigadeTeam;frames 60;call OnClickDialogYes;frames 60;"
                + "call OnClickBackButton;frames 60;call OnClickTowerTop_ConfirmButton;frames 60;call OnClickTowerConfirmTeam_StartBattleButton;until Battle_Main;frames 300;"
                + "call OnClickBattleTower_DecideButton;frames 150;drag 128 420 260 964;frames 300;call OnClickBattleTower_DecideButton;frames 150;show");
            // Left after the first turn (the next decide saves the battle), the next login offers the tower battle again
            // (sroad/rejoin), whose yes goes back into it as it stood: the floor, the team's HP, the units and enemies
            // where they were (the team picker waits for the next turn).
            string quit = run.Substring(run.LastIndexOf("[show]"));
            // Given up, the team page's all units then opens the unit list with team 1 chosen (its HP on the picker); a tap
            // takes unit 1 out, and the commit makes the three the team, saved: the confirm shows its HP, and it plays the next start.
            string rejoin = StartTests.Run(folder, "call OnClickNextPage;until Common_DialogWindow;call OnClickDialogYes;until Battle_Main;frames 300;show;"
                + "call OnClickBackButton;frames 30;call OnClickGiveUp;frames 30;call OnClickDialogYes;until Home_Home;frames 100;call OnClickTower;frames 200;call OnClickTowerTop_BrigadeButton;frames 60;"
                + "call OnClickTowerBrigade_SetAllUnits;frames 200;show;call OnClickSelectChara 0;frames 30;show;call OnClickTowerAddMultiCommit;frames 200;call OnClickBackButton;frames 60;"
                + "call OnClickTowerTop_ConfirmButton;frames 60;show;call OnClickTowerConfirmTeam_StartBattleButton;frames 300;call OnClickBattleTower_DecideButton;frames 150;show");
            StartTests.InOrder(rejoin, "[page] SceneDownLoader DownLoader_CheckRejoin\n", "[call] CommonPageManager.OnClickDialogYes\n", "[scene] SceneBattle\n");
            int giveUp = rejoin.IndexOf("[call] BattlePageManager.OnClickBackButton");
            string back = rejoin.Substring(rejoin.LastIndexOf("[show]", giveUp), giveUp - rejoin.LastIndexOf("[show]", giveUp));
            string Field(string show) => string.Join("\n", show.Split('\n').Where(l => l.StartsWith("  unit hp") || l.StartsWith("  enemy hp") || l.StartsWith("  mapFloorLabel") || l.StartsWith("  nowLabel"))
                .Select(l => System.Text.RegularExpressions.Regex.Replace(l, @" \(turn\)|, chakra .*", "")));
            Assert.Contains("  mapFloorLabel: 1/2", Field(quit));
            Assert.DoesNotContain(" at 128 421", Field(quit));
            Assert.Equal(Field(quit), Field(back));
            Assert.DoesNotContain("Exception", rejoin);
            int picked = rejoin.IndexOf("[call] UnitIconBase.OnClickSelectChara"), commit = rejoin.IndexOf("[call] UIManager.OnClickTowerAddMultiCommit");
            Assert.True(giveUp < picked && picked < commit, rejoin);
            Assert.Contains("  TotalHPLabel: 1100\n", rejoin.Substring(giveUp, picked - giveUp));
            Assert.Contains("  TotalHPLabel: 850\n", rejoin.Substring(picked, commit - picked));
            Assert.Contains("teamTotalHp: 850", rejoin.Substring(commit));
            Assert.Contains("(turn)", rejoin.Substring(rejoin.LastIndexOf("[scene] SceneBattle\n")));
            foreach (var a in JsonDocument.Parse(File.ReadAllText(Path.Combine(folder, "p", "server-state.json"))).RootElement.EnumerateObject())
            {
                Assert.Equal(0, a.Value.GetProperty("player").GetProperty("u_status").GetProperty("stamina").GetInt32());
                Assert.Equal(30101, a.Value.GetProperty("mission_start").GetProperty("mission_id").GetInt32());
            }
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
