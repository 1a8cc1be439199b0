using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

public class PresentBoxTests
{
    /// <summary>The player's account in the server's state file.</summary>
    internal static JsonNode Account(string folder) => JsonNode.Parse(File.ReadAllText(Path.Combine(folder, "p", "server-state.json"))).AsObject().First().Value;

    /// <summary>Registers a player in folder and moves its last login back by days in the server's state; the account before.</summary>
    static JsonNode RegisterAway(string folder, int days)
    {
        StartTests.Register(folder);
        var before = Account(folder);
        before["last_login"] = DateTime.Now.AddDays(-days).ToString("yyyy-MM-dd HH:mm:ss");
        File.WriteAllText(Path.Combine(folder, "p", "server-state.json"), before.Root.ToJsonString());
        return before;
    }

    /// <summary>A login on a new day shows the login bonus page (its third total day a unit whose package gives no exlimit_count)
    /// and puts the bonus in the box; the box receives one (Home's count falls), then the rest: the server credits the jewels,
    /// the coin and the unit and marks the boxes taken.</summary>
    [Fact]
    public void NewDayLoginBonusIsReceivedFromTheBox()
    {
        string folder = Path.Combine(Path.GetTempPath(), "box-test-" + Guid.NewGuid().ToString("N"));
        try
        {
            var before = RegisterAway(folder, 1);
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

    /// <summary>A login after a year away: the server gives the special bonus (auth's present_info), the day-1 login bonus
    /// and the comeback bonus (base/date), each page's OK leading to the next and Home; both bonuses go into the box and
    /// the player is marked come back.</summary>
    [Fact]
    public void YearAwayLoginGetsSpecialAndComebackBonus()
    {
        string folder = Path.Combine(Path.GetTempPath(), "comeback-test-" + Guid.NewGuid().ToString("N"));
        try
        {
            RegisterAway(folder, 400);
            string run = StartTests.Run(folder, "call OnClickNextPage;frames 300;call OnClick 1;frames 100;call OnClickLoginBonusOK;frames 100;call OnClick 1;frames 300");
            int special = run.IndexOf("[page] SceneDownLoader DownLoader_SpecialLoginBonus"), normal = run.IndexOf("[page] SceneDownLoader DownLoader_LoginBonus"),
                comeback = run.IndexOf("[page] SceneDownLoader DownLoader_ComebackLoginBonus");
            Assert.True(special > 0 && normal > special && comeback > normal, run);
            Assert.Contains("[scene] SceneHome", run.Substring(comeback));
            Assert.DoesNotContain("Exception", run);
            var after = Account(folder);
            Assert.Equal(1, (int)after["player"]["comeback_flag"]);
            Assert.Contains(after["box"].AsObject(), b => (string)b.Value["message_title"] == "Special login bonus" && (int)b.Value["num"] == 1000);
            Assert.Contains(after["box"].AsObject(), b => (string)b.Value["message_title"] == "Comeback bonus" && (int)b.Value["num"] == 5);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
