using System;
using System.IO;
using Xunit;

public class DebugTests
{
    /// <summary>The other debug calls, each answered from the player's state: rank 3 (its exp starts at rank 2's 300), 250
    /// exp, 5 of each ticket, a present, a friend request (refused: no other player), helper points, PvP points, the
    /// league record, the gacha counts, all units (one batch of three), every mission cleared, and the unit page's own
    /// level and luck inputs (the add-unit page has inputs of the same names).</summary>
    const string Y = "frames 60;call OnClickFrameConfirmWindowYes;frames 30;";
    const string Debug = "call OnClickModPlayerRank;frames 20;input playerRankInput 3;call OnClickModPlayerRankInputOk;" + Y
        + "call OnClickAddPlayerExp;frames 20;input addExpInput 250;call OnClickAddPlayerExpInputOk;" + Y
        + "call OnClickModItem;frames 20;call OnClickModItemSelectGashaTicket;frames 20;input itemNumInput 5;call OnClickModItemInputOK;" + Y
        + "call OnClickAddBox;frames 20;call OnClickModItemSelectCoin;frames 20;input itemNumInput 1000;call OnClickModItemInputOK;" + Y
        + "call OnClickAddFriendRequest;" + Y + "call OnClickAddSupportPlus5;" + Y
        + "call OnClickModPvPPoint;frames 20;input pointInput 30;call OnClickPvPPointInputOk;" + Y
        + "call OnClickRTPvP2RankTitleWinInputWindow;frames 60;call OnClickRTPvP2DataInputOk;frames 100;call OnClickFrameConfirmWindowYes;frames 30;"
        + "call OnClickGashaCountResetButton;" + Y + "call OnClickAddCharaAll;frames 30;call OnClickFrameWindowYes;frames 200;call OnClickFrameConfirmWindowYes;frames 30;"
        + "call OnClickOpenNormalMission;" + Y + "call OnClickModChara;frames 30;input inputLevel 15;input inputLuck 3;frames 10;call OnClickModCharaStart;" + Y;

    /// <summary>The debug pages change the player on the server: stamina, then PvP energy below its maximum, which
    /// schedules the energy notification; a unit id the master data lacks is refused (the game's failure dialog); the skill viewer plays a unit's skill;
    /// the story demo plays a story mission's story.</summary>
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
                + "call OnClickAddChara;frames 30;input inputCharaId 99999;frames 10;call OnClickAddCharaStart;frames 60;call OnClickFrameConfirmWindowYes;frames 30;" + Debug);
            string state = File.ReadAllText(Path.Combine(folder, "p", "server-state.json"));
            Assert.Contains("\"player_exp\":550,\"player_rank\":3", state);
            Assert.Contains("\"g_ticket_id\":2,\"g_ticket_num\":5", state);
            Assert.Contains("\"chara_id\":1,\"chara_level\":15", state);
            Assert.Contains("\"stamina\":77", state);
            Assert.Contains("\"pvp_energy\":0", state);
            Assert.Contains("[notification] 1 at", run.Substring(run.IndexOf("OnClickPvPEnergyInputOk")));
            Assert.Contains("[page] CommonManager Common_ConfirmFrameWindow", run.Substring(run.IndexOf("[call] DebugAPIPageManager.OnClickAddCharaStart"), run.IndexOf("OnClickModPlayerRank") - run.IndexOf("[call] DebugAPIPageManager.OnClickAddCharaStart")));
            Assert.DoesNotContain("\"chara_id\":99999", state);

            // The add-chara page's skill viewer plays the typed unit's skill on the viewer's enemy and comes back. Then the story
            // demo's first row opens story stage 1 (the row's number is its public id), its first mission's stories and plays one.
            string viewer = StartTests.Run(folder, "call OnClickNextPage;frames 300;call LoadSceneFromString ?scene=SceneDebugAPI&to=90002;frames 100;"
                + "call OnClickAddChara;frames 30;input inputCharaId 2;frames 10;call OnClickSkillViewerButton;until SkillViewer_PageSkillView;until Debug_AddChara;"
                + "call LoadSceneFromString ?scene=SceneDebugAPI&to=90000;frames 100;call OnClickStoryDemo;frames 60;call OnClickStage 0;frames 60;"
                + "call OnClickMission 0;frames 60;call OnClickStory;frames 60");
            int open = viewer.IndexOf("[page] SceneSkillViewer SkillViewer_PageSkillView");
            Assert.True(open > 0, viewer);
            Assert.Contains("[page] SceneDebugAPI Debug_AddChara", viewer.Substring(open));
            StartTests.InOrder(viewer.Substring(open), "[call] InfiniteScrollDebugStageListItem.OnClickStage\n", "[page] SceneDebugAPI Debug_StoryDemoMissionSelect\n",
                "[call] InfiniteScrollDebugMissionListItem.OnClickMission\n", "[page] SceneDebugAPI Debug_StoryDemoStorySelect\n",
                "[call] InfiniteScrollDebugStoryListItem.OnClickStory\n", "[page] SceneDebugAPI Debug_StoryDemoPlayer\n");
            Assert.DoesNotContain("Exception", viewer.Substring(open));
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
