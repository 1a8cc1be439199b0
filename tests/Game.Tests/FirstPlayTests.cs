using System;
using System.IO;
using Xunit;

public class FirstPlayTests
{
    /// <summary>A new player's first run plays the in-app first battle with drags (one released off the map, which the
    /// game cancels) to its clear, which the server records (player/firstplay), then the downloader and the tutorial
    /// (the back refused, each stage's touch, the tutorial gacha, whose unit detail ends it); the server keeps the
    /// tutorial as ended (tutorial_id 7) and the game logs in anew to Home; the second run goes straight to Home.</summary>
    [Fact]
    public void FirstBattleAndTutorialRunToHomeOnce()
    {
        string folder = Path.Combine(Path.GetTempPath(), "firstplay-test-" + Guid.NewGuid().ToString("N"));
        try
        {
            string first = StartTests.Register(folder);
            int battle = first.IndexOf("[scene] SceneBattle\n"), download = first.IndexOf("[scene] SceneDownLoader");
            Assert.True(0 < battle && battle < download && download < first.IndexOf("[scene] SceneHome"), first);
            int back = first.IndexOf("[call] HomeManager.OnClickBackButton"), touch = first.IndexOf("[call] TutorialPageManager.OnClickTouchEvent");
            Assert.True(0 < back && back < touch, first);
            Assert.DoesNotContain("[scene]", first.Substring(back, touch - back));
            int draw = first.IndexOf("[call] GashaPageManager.OnClickGashaStart"), detail = first.IndexOf("[scene] SceneUnitDetail");
            int connect = first.IndexOf("[scene] SceneConnect", detail), home = first.LastIndexOf("[scene] SceneHome");
            Assert.True(touch < draw && draw < detail && detail < connect && connect < home, first);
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
