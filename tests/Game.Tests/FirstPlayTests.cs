using System;
using System.IO;
using Xunit;

public class FirstPlayTests
{
    /// <summary>A new player's first run registers and quits inside the in-app first battle after a turn, its guide's first
    /// step (the app's resources) shown and passed by a tap; the next login
    /// plays the first battle again (first_play_flag still false), set up as the first time, with drags to its clear,
    /// which the server records (player/firstplay), then the downloader and the tutorial (the back refused, the first and third
    /// stages' story mission battles, each other stage's touch, the tutorial gacha, whose unit detail ends it); the server keeps the tutorial as ended (tutorial_id 7) and
    /// the game logs in anew to Home; the run after goes straight to Home. (Every other test's registration plays the
    /// first battle in the first run, a drag released off the map cancelled first.)</summary>
    [Fact]
    public void FirstBattleAndTutorialRunToHomeOnce()
    {
        string folder = Path.Combine(Path.GetTempPath(), "firstplay-test-" + Guid.NewGuid().ToString("N"));
        try
        {
            string quit = StartTests.Run(folder, "call OnClickAgreementCheckOk;frames 30;call OnClickNextPage;frames 100;input playerRegistNameInput Tester;call OnClickPlayerRegist;frames 100;"
                + "call OnClickPlayerConfirmationOK;frames 400;drag 360 600 360 600 1;frames 30;drag 360 250 360 700 10;frames 300");
            Assert.Contains("[scene] SceneBattle\n", quit);
            Assert.Contains("[page] TutorialManager Tutorial_NaviMessageRight", quit.Substring(quit.IndexOf("[scene] SceneBattle\n")));
            Assert.DoesNotContain("Exception", quit);
            string first = StartTests.Run(folder, "call OnClickNextPage;frames 600;" + StartTests.FirstBattleToHome);
            Assert.DoesNotContain("Exception", first);
            int battle = first.IndexOf("[scene] SceneBattle\n"), download = first.IndexOf("[scene] SceneDownLoader");
            Assert.True(0 < battle && battle < download && download < first.IndexOf("[scene] SceneHome"), first);
            int back = first.IndexOf("[call] HomeManager.OnClickBackButton"), story = first.IndexOf("[call] HomeListItemEvent.OnClickEventMission");
            Assert.True(0 < back && back < story, first);
            Assert.DoesNotContain("[scene]", first.Substring(back, story - back));
            int draw = first.IndexOf("[call] GashaPageManager.OnClickGashaStart"), detail = first.IndexOf("[scene] SceneUnitDetail");
            int connect = first.IndexOf("[scene] SceneConnect", detail), home = first.LastIndexOf("[scene] SceneHome");
            Assert.True(story < draw && draw < detail && detail < connect && connect < home, first);
            string state = File.ReadAllText(Path.Combine(folder, "p", "server-state.json"));
            Assert.Contains("\"tutorial_id\":7", state);
            Assert.Contains("\"first_play_flag\":true", state);

            string second = StartTests.Run(folder, "call OnClickNextPage;frames 300");
            Assert.Contains("[scene] SceneHome", second);
            Assert.DoesNotContain("[scene] SceneGacha", second);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
