using System;
using System.IO;
using System.Linq;
using Xunit;

public class AchievementTests
{
    /// <summary>A rare gacha draw (one of its banner's units) achieves the first draw's achievement on the server; the
    /// achievements screen receives its reward, which the server puts in the box; the category's achieved tab lists it, the not-achieved tab after it does not. With friend points near their limit, the box refuses that present on
    /// the game's own error page.</summary>
    [Fact]
    public void GachaDrawAchievesAndTheRewardGoesToTheBox()
    {
        string folder = Path.Combine(Path.GetTempPath(), "achievement-test-" + Guid.NewGuid().ToString("N"));
        try
        {
            StartTests.Register(folder);
            StartTests.Run(folder, "call OnClickNextPage;frames 300;call LoadSceneFromString ?scene=SceneGacha&to=1800;frames 200;call OnClickSelectRareGasha;frames 50;call OnClickGashaStart;frames 100");
            string run = StartTests.Run(folder, "call OnClickNextPage;frames 300;call OnClickAchievements;frames 200;call OnClickReceiveAll;frames 100;"
                + "call OnClickkReceiveAllRewardConfirmOk;frames 60;call OnClickSelectCategoryItem;frames 150;call OnClickAchieve;frames 150;show;call OnClickNotAchieve;frames 150;show");
            Assert.Contains("[page] SceneAchievements Achievements_PageApplyAllRewardConfirm", run);
            // The received 2001 is on the achieved tab only: the not-achieved tab after it lists its own rows.
            var tabs = run.Split("[show]");
            Assert.Contains("achievement_title_2001", tabs[1]);
            Assert.DoesNotContain("achievement_title_2001", tabs[2]);
            Assert.DoesNotContain("Exception", run);
            var account = PresentBoxTests.Account(folder);
            Assert.Contains((int)account["player"]["u_chara"]["5"]["chara_id"], new[] { 2, 3 }); // the rare gacha's pool: its banner's units
            Assert.Equal(1, (int)account["u_achievement"]["2001"]["0000-00-00"]["send_flag"]);
            var box = account["box"].AsObject().Single().Value;
            Assert.Equal((7, 100, 0), ((int)box["type"], (int)box["num"], (int)box["pflag"]));

            string path = Path.Combine(folder, "p", "server-state.json");
            File.WriteAllText(path, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(path), "\"friend_point\":[0-9]+", "\"friend_point\":99950"));
            Assert.Contains("[page] ScenePresentBox PresentBox_Error", StartTests.Run(folder, "call OnClickNextPage;frames 300;call OnClickPresentBox;frames 200;call OnClickSelectPresent;frames 100"));
            Assert.Equal(0, (int)PresentBoxTests.Account(folder)["box"].AsObject().Single().Value["pflag"]);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
