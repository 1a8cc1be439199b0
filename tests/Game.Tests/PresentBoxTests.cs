using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

public class PresentBoxTests
{
    /// <summary>The player's account in the server's state file.</summary>
    internal static JsonNode Account(string folder) => JsonNode.Parse(File.ReadAllText(Path.Combine(folder, "p", "server-state.json"))).AsObject().First().Value;

    /// <summary>A login on a new day shows the login bonus page and puts the bonus in the box; the box receives one (Home's
    /// count falls), then the rest: the server credits the jewels, the coin and the unit and marks the boxes taken.</summary>
    [Fact]
    public void NewDayLoginBonusIsReceivedFromTheBox()
    {
        string folder = Path.Combine(Path.GetTempPath(), "box-test-" + Guid.NewGuid().ToString("N"));
        try
        {
            StartTests.Register(folder);
            string path = Path.Combine(folder, "p", "server-state.json");
            var before = Account(folder);
            before["last_login"] = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss");
            File.WriteAllText(path, before.Root.ToJsonString());
            string run = StartTests.Run(folder, "call OnClickNextPage;frames 300;call OnClickLoginBonusOK;frames 200;show;call OnClickPresentBox;frames 200;call OnClickSelectPresent;frames 100;"
                + "call OnClickPresentBoxOk;frames 100;call OnClickBackButton;frames 200;show;call OnClickPresentBox;frames 200;call OnClickAllGetPresent;frames 100");
            Assert.Contains("[page] SceneDownLoader DownLoader_LoginBonus", run);
            Assert.Contains("presentCount: 3", run);
            Assert.Contains("[page] ScenePresentBox PresentBox_Confirm", run);
            Assert.Contains("presentCount: 2", run);
            Assert.Contains("[page] ScenePresentBox PresentBox_AllConfirm", run);
            Assert.DoesNotContain("Exception", run);
            var after = Account(folder);
            Assert.Equal(3, after["box"].AsObject().Count(b => (int)b.Value["pflag"] == 1));
            Assert.Equal((int)before["player"]["u_status"]["stone_free"] + 5, (int)after["player"]["u_status"]["stone_free"]);
            Assert.Equal((int)before["player"]["u_status"]["coin"] + 500, (int)after["player"]["u_status"]["coin"]);
            Assert.Equal(before["player"]["u_chara"].AsObject().Count + 1, after["player"]["u_chara"].AsObject().Count);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
