using System;
using System.IO;
using Xunit;

public class RejoinTests
{
    /// <summary>A solo battle quit after its first turn: the next login asks to rejoin (mission/rejoin); no opens the
    /// confirmation, whose no goes back to the question, and yes goes back into the battle as it stood (the next unit's
    /// turn, the enemies where they were). Quit again, the battle is not offered a second time: the login goes home.</summary>
    [Fact]
    public void QuitBattleIsRejoinedOnce()
    {
        string folder = Path.Combine(Path.GetTempPath(), "rejoin-test-" + Guid.NewGuid().ToString("N"));
        try
        {
            var (a, asA) = StartTests.RegisterTwo(folder);
            StartTests.Run(a, StartTests.StaminaRecovery, asA);
            string battle = StartTests.Run(a, "call OnClickNextPage;until Home_Home;call OnClickStoryMission;until Mission_Story_Stage_Normal;call OnClickSelectStoryStage;until Mission_Story_Mission_Normal;call OnClickSelectStoryMission;until Mission_PlayMode;"
                + "call OnClickSoloMode;until Friend_Top_Support;call OnClickSelectFriend;until Location_Top_mission_Solo_Setting;call OnClickMissionStartButton;until Battle_Main;frames 300;drag 128 420 260 964;frames 300;show", asA);
            string quit = battle.Substring(battle.IndexOf("  unit hp", battle.LastIndexOf("[show]")));
            Assert.Contains("  unit hp 10", quit);
            Assert.Contains(" at 256 421 (turn), ", quit);

            string rejoin = StartTests.Run(a, "call OnClickNextPage;until Common_DialogWindow;call OnClickDialogNo;frames 30;call OnClickCustumDialogNo;frames 30;call OnClickDialogYes;until Battle_Main;frames 300;show", asA);
            StartTests.InOrder(rejoin, "[page] SceneDownLoader DownLoader_CheckRejoin\n", "[page] CommonManager Common_DialogWindow\n", "[call] CommonPageManager.OnClickDialogNo\n",
                "[page] CommonManager Common_CustumDialogWindow\n", "[call] CommonPageManager.OnClickCustumDialogNo\n", "[page] CommonManager Common_DialogWindow\n", "[call] CommonPageManager.OnClickDialogYes");
            Assert.Contains("[scene] SceneBattle", rejoin);
            Assert.EndsWith(quit, rejoin.Substring(0, rejoin.LastIndexOf('\n') + 1));
            Assert.DoesNotContain("Exception", rejoin);

            string again = StartTests.Run(a, "call OnClickNextPage;until Home_Home", asA);
            StartTests.InOrder(again, "[page] SceneDownLoader DownLoader_CheckRejoin\n", "[page] SceneDownLoader Transit_NONE\n", "[scene] SceneHome");
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
