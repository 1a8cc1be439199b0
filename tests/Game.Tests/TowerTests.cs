using System;
using System.IO;
using System.Text.Json;
using Xunit;

public class TowerTests
{
    /// <summary>The tower from Home's reel: the first confirm warns and opens the team page; with no team the game's own
    /// check refuses the floor (the empty-team warning); the auto team then fills team 1, and the start, with 5 stamina (the
    /// debug page's), opens the stamina recovery, whose yes spends a jewel and goes back to the team confirmation; its start
    /// has the server (sroad/start) spend the floor's 10 stamina, and the tower battle open with the team's HP (1100: units 1 to 4, the tutorial's draw among them)
    /// on its team picker, whose arrows turn to the next and previous team.</summary>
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
                + "call OnClickBattleTower_RightButton;frames 60;call OnClickBattleTower_DecideButton;frames 150;show;call OnClickBattleTower_LeftButton;frames 60;call OnClickBattleTower_DecideButton;frames 150;show");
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
            foreach (var a in JsonDocument.Parse(File.ReadAllText(Path.Combine(folder, "p", "server-state.json"))).RootElement.EnumerateObject())
            {
                Assert.Equal(20, a.Value.GetProperty("player").GetProperty("u_status").GetProperty("stamina").GetInt32());
                Assert.Equal(49, a.Value.GetProperty("player").GetProperty("u_status").GetProperty("stone_free").GetInt32());
                Assert.Equal(30101, a.Value.GetProperty("mission_start").GetProperty("mission_id").GetInt32());
            }
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
