using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

public class TowerTests
{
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
    /// units 1 to 4 at level 2 and the exp given.</summary>
    static void AssertServer(string folder, int stamina, params int[] exps)
    {
        foreach (var a in JsonDocument.Parse(File.ReadAllText(Path.Combine(folder, "p", "server-state.json"))).RootElement.EnumerateObject())
        {
            var player = a.Value.GetProperty("player");
            Assert.Equal(stamina, player.GetProperty("u_status").GetProperty("stamina").GetInt32());
            Assert.Equal(2, player.GetProperty("u_sroad").GetProperty("30101").GetProperty("clear_map_max").GetInt32());
            var rewards = a.Value.GetProperty("box").EnumerateObject().Where(b => b.Value.GetProperty("message_title").GetString() == "Tower reward").ToList();
            Assert.Single(rewards);
            Assert.Equal(3, rewards[0].Value.GetProperty("chara_id").GetInt32());
            for (int no = 1; no <= 4; no++)
            {
                Assert.Equal(2, player.GetProperty("u_chara").GetProperty(no.ToString()).GetProperty("chara_level").GetInt32());
                Assert.Equal(exps[no - 1], player.GetProperty("u_chara").GetProperty(no.ToString()).GetProperty("chara_exp").GetInt32());
            }
        }
    }

    /// <summary>The player's coin on the server.</summary>
    static int Coin(string folder) => JsonDocument.Parse(File.ReadAllText(Path.Combine(folder, "p", "server-state.json"))).RootElement.EnumerateObject().Single()
        .Value.GetProperty("player").GetProperty("u_status").GetProperty("coin").GetInt32();

    /// <summary>The tower from Home's reel: the first confirm warns and opens the team page; with no team the game's own
    /// check refuses the floor (the empty-team warning); the auto team then fills team 1, and the start, with 5 stamina (the
    /// debug page's), opens the stamina recovery, whose yes spends a jewel and goes back to the team confirmation; its start
    /// has the server (sroad/start) spend the floor's 10 stamina, and the tower battle open with the team's HP (1100: units 1 to 4, the tutorial's draw among them)
    /// on its team picker, whose arrows turn to the next and previous team; both floors played, the result's tower pages, and
    /// a second run's (no first clear's reward) with team 2 picked by hand, left after its turns and rejoined; a last one given up on floor 2.</summary>
    [Fact]
    public void TowerFloorStartsWithTheTeamAfterTheEmptyTeamIsRefused()
    {
        string folder = Path.Combine(Path.GetTempPath(), "tower-test-" + Guid.NewGuid().ToString("N"));
        try
        {
            StartTests.Register(folder);
            string run = StartTests.Run(folder, "call OnClickNextPage;frames 300;call LoadSceneFromString ?scene=SceneDebugAPI&to=90002;frames 100;call OnClickModStamina;frames 30;"
                + "input staminaInput 5;call OnClickStaminaInputOK;frames 60;call OnClickFrameConfirmWindowYes;frames 30;call OnClickTower;frames 200;call OnClickTowerTop_ConfirmButton;frames 60;"
                + "call OnClickFrameConfirmWindowYes;frames 60;call OnClickBackButton;frames 60;call OnClickTowerTop_ConfirmButton;frames 60;"
                + "call OnClickFrameConfirmWindowYes;frames 60;call OnClickTowerBrigade_AutoBrigadeTeam;frames 60;call OnClickDialogYes;frames 60;"
                + "call OnClickBackButton;frames 60;call OnClickTowerTop_ConfirmButton;frames 60;show;call OnClickTowerConfirmTeam_StartBattleButton;frames 100;"
                + "call OnClickDialogYes;until Common_ConfirmDialogWindow;frames 30;call OnClickConfirmDialogYes;until Tower_ConfirmTeam;frames 30;call OnClickTowerConfirmTeam_StartBattleButton;frames 300;"
                + "call OnClickBattleTower_RightButton;frames 60;call OnClickBattleTower_DecideButton;frames 150;show;call OnClickBattleTower_LeftButton;frames 60;call OnClickBattleTower_DecideButton;frames 150;show;"
                + "call ChangeAuto;frames 100;" + Floors + ResultPages(true));
            int refused = run.IndexOf("[page] SceneTower Tower_EmptyBrigadeWarning"), confirm = run.IndexOf("[page] SceneTower Tower_ConfirmTeam");
            Assert.True(refused > 0 && confirm > refused, run);
            Assert.Contains("teamTotalHp: 1100", run.Substring(confirm));
            StartTests.InOrder(run, "[page] SceneTower Tower_StaminaRecovery\n", "[call] CommonPageManager.OnClickDialogYes\n", "[page] SceneTower Tower_ConfirmTeam\n", "[scene] SceneBattle\n");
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
            // The result's coins are what the server credited (the status' coin before and after): the clear's 200 (the
            // mission's maxCoin) and floor 1's map reward once.
            Assert.Contains("MoneyLabel: 300\n", run.Substring(run.IndexOf("[page] SceneBattleResult BattleResult_TowerMapReward")));
            Assert.Contains("rewardItemName0: unit_name_3 ", run.Substring(run.IndexOf("[page] SceneBattleResult BattleResult_TowerFirstClearReward")));
            AssertServer(folder, 20, 0, 0, 0, 0);
            Assert.Contains("\"stone_free\":49,", File.ReadAllText(Path.Combine(folder, "p", "server-state.json")).Replace(" ", ""));
            // A second run with team 2 picked by hand from the unit list: the list's first unit (unit 2) is in team 1,
            // so the game asks first (no leaves it out, yes takes it); the commit makes it team 2 and takes it out of team 1.
            run = StartTests.Run(folder, "call OnClickNextPage;frames 300;call OnClickTower;until Tower_Top;frames 60;call OnClickTowerTop_BrigadeButton;until Tower_BrigadeTeamTop;frames 30;"
                + "call OnClickTowerBrigade_ChangeTeam 1;frames 30;call OnClickTowerBrigade_SetAllUnits;until Unit_TowerAddMulti;frames 30;call OnClickSelectChara 0;until Common_DialogWindow;show;"
                + "call OnClickDialogNo;until Unit_TowerAddMulti;frames 30;show;call OnClickSelectChara 0;until Common_DialogWindow;call OnClickDialogYes;until Unit_TowerAddMulti;frames 30;show;"
                + "call OnClickTowerAddMultiCommit;until Tower_BrigadeTeamTop;frames 30;call OnClickBackButton;until Tower_Top;frames 60;call OnClickTowerTop_ConfirmButton;until Tower_ConfirmTeam;show;"
                + "call OnClickTowerConfirmTeam_StartBattleButton;until Battle_Main;frames 300;call OnClickBattleTower_RightButton;frames 60;show;"
                + "call OnClickBattleTower_DecideButton;frames 150;call ChangeAuto;frames 100;call OnClickBattleTower_DecideButton;frames 150;call OnClickBattleTower_DecideButton;frames 150;show");
            string[] picked = run.Split("[show]");
            Assert.Contains("page Unit_TowerConfirmAddMulti", picked[1]);
            Assert.Contains("TotalHPLabel: 0\n", picked[2]);
            string hp = Regex.Match(picked[3], @"TotalHPLabel: (\d+)\n").Groups[1].Value;
            Assert.NotEqual("0", hp);
            Assert.Contains($"teamTotalHp: {hp}\n", picked[4]);
            Assert.Contains($"maxLabel: {hp}\n", picked[5]);
            Assert.Contains("(turn)", picked[6]);
            Assert.DoesNotContain("Exception", run);
            // Left after team 2's first turn, the battle is rejoined at the next login as it was saved at the turn's change:
            // floor 1, team 2 (its HP), the enemies hit; it plays on to the result (the map reward again, no first clear's),
            // and only team 2's unit gains the exp.
            run = StartTests.Run(folder, "call OnClickNextPage;until Common_DialogWindow;call OnClickDialogYes;until Battle_Main;frames 300;show;"
                + "call OnClickBattleTower_DecideButton;frames 150;call ChangeAuto;frames 100;" + Floors + ResultPages(false));
            string rejoined = run.Substring(run.IndexOf("[show]"));
            Assert.Contains($"maxLabel: {hp}\n", rejoined);
            Assert.Contains("mapFloorLabel: 1/2\n", rejoined);
            Assert.Contains("enemy hp ", rejoined);
            Assert.DoesNotContain("enemy hp 200 ", rejoined.Substring(0, rejoined.IndexOf("[call]")));
            AssertResultPages(run, false);
            AssertServer(folder, 10, 0, 10, 0, 0);
            // Given up from the battle's menu on floor 2 (floor 1 cleared: the decides wait for floor 2): the result shows
            // floor 1's map reward, credited once (coin 100), and no first clear's (both floors cleared before).
            int coin = Coin(folder);
            run = StartTests.Run(folder, out string errors, "call OnClickNextPage;frames 300;call OnClickTower;until Tower_Top;frames 60;call OnClickTowerTop_ConfirmButton;until Tower_ConfirmTeam;"
                + "call OnClickTowerConfirmTeam_StartBattleButton;until Battle_Main;frames 300;call ChangeAuto;frames 100;"
                + string.Concat(Enumerable.Repeat("call OnClickBattleTower_DecideButton;until mapFloorLabel:2/2 150;", 12)) + "frames 200;call OnClickBackButton;frames 30;"
                + "call OnClickGiveUp;until Battle_GiveUpConfirm;call OnClickDialogYes;until BattleResult_TowerMapReward;frames 30;show;call SetMoveNextScecen;"
                + "until BattleResult_TowerRareBossReward;call SetMoveNextScecen;until BattleResult_TowerGetCharaExp;call SetMoveNextScecen;until Home_Home");
            StartTests.InOrder(run, "[page] SceneBattleResult BattleResult_MainReward\n", "[page] SceneBattleResult BattleResult_TowerMapReward\n",
                "MoneyLabel: 100\n", "rewardItemName0: common_name_72 common_name_463100\n", "[page] SceneBattleResult BattleResult_TowerRareBossReward\n",
                "[page] SceneBattleResult BattleResult_TowerGetCharaExp\n", "[scene] SceneHome\n");
            Assert.DoesNotContain("BattleResult_TowerFirstClearReward", run);
            Assert.DoesNotContain("Exception", run + errors);
            Assert.Equal(coin + 100, Coin(folder));
            AssertServer(folder, 0, 0, 10, 0, 0);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
