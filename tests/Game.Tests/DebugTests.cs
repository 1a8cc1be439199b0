using System;
using System.IO;
using Xunit;

public class DebugTests
{
    /// <summary>The debug pages change the player on the server: stamina, then PvP energy below its maximum, which
    /// schedules the energy notification; a unit id the master data lacks is refused (the game's failure dialog); the skill viewer plays a unit's skill.</summary>
    [Fact]
    public void DebugPagesChangeThePlayer()
    {
        string folder = Path.Combine(Path.GetTempPath(), "debug-test-" + Guid.NewGuid().ToString("N"));
        try
        {
            StartTests.Register(folder);
            string run = StartTests.Run(folder, "call OnClickNextPage;frames 300;call LoadSceneFromString ?scene=SceneDebugAPI&to=90002;frames 100;"
                + "call OnClickModStamina;frames 30;input staminaInput 77;call OnClickStaminaInputOK;frames 60;call OnClickFrameConfirmWindowYes;frames 30;"
                + "call OnClickModPvPEnergy;frames 30;input pvpEnergyInput 0;call OnClickPvPEnergyInputOk;frames 60;call OnClickFrameConfirmWindowYes;frames 30;"
                + "call OnClickAddChara;frames 30;input inputCharaId 99999;frames 10;call OnClickAddCharaStart;frames 60");
            string state = File.ReadAllText(Path.Combine(folder, "p", "server-state.json"));
            Assert.Contains("\"stamina\":77", state);
            Assert.Contains("\"pvp_energy\":0", state);
            Assert.Contains("[notification] 1 at", run.Substring(run.IndexOf("OnClickPvPEnergyInputOk")));
            Assert.Contains("[page] CommonManager Common_ConfirmFrameWindow", run.Substring(run.IndexOf("[call] DebugAPIPageManager.OnClickAddCharaStart")));
            Assert.DoesNotContain("\"chara_id\":99999", state);

            // The add-chara page's skill viewer plays the typed unit's skill on the viewer's enemy and comes back.
            string viewer = StartTests.Run(folder, "call OnClickNextPage;frames 300;call LoadSceneFromString ?scene=SceneDebugAPI&to=90002;frames 100;"
                + "call OnClickAddChara;frames 30;input inputCharaId 2;frames 10;call OnClickSkillViewerButton;frames 500");
            int open = viewer.IndexOf("[page] SceneSkillViewer SkillViewer_PageSkillView");
            Assert.True(open > 0, viewer);
            Assert.Contains("[page] SceneDebugAPI Debug_AddChara", viewer.Substring(open));
            Assert.DoesNotContain("Exception", viewer.Substring(open));
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
