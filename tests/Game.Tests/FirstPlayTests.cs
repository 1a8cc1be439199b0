using System;
using System.IO;
using Xunit;

public class FirstPlayTests
{
    /// <summary>A new player's first run walks the tutorial (the back refused, each stage's touch, the tutorial gacha,
    /// whose unit detail ends it), the server keeps the tutorial as ended (tutorial_id 7) and the game logs in anew to
    /// Home; the second run goes straight to Home.</summary>
    [Fact]
    public void TutorialRunsToHomeOnce()
    {
        string folder = Path.Combine(Path.GetTempPath(), "firstplay-test-" + Guid.NewGuid().ToString("N"));
        try
        {
            string first = StartTests.Register(folder);
            int back = first.IndexOf("[call] HomeManager.OnClickBackButton"), touch = first.IndexOf("[call] TutorialPageManager.OnClickTouchEvent");
            Assert.True(0 < back && back < touch, first);
            Assert.DoesNotContain("[scene]", first.Substring(back, touch - back));
            int draw = first.IndexOf("[call] GashaPageManager.OnClickGashaStart"), detail = first.IndexOf("[scene] SceneUnitDetail");
            int connect = first.IndexOf("[scene] SceneConnect", detail), home = first.LastIndexOf("[scene] SceneHome");
            Assert.True(touch < draw && draw < detail && detail < connect && connect < home, first);
            Assert.Contains("\"tutorial_id\":7", File.ReadAllText(Path.Combine(folder, "p", "server-state.json")));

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
