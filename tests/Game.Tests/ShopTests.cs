using System;
using System.IO;
using Xunit;

public class ShopTests
{
    /// <summary>The shop's list extends: the unit list and the friend list each grow by 5 for a jewel, on the server, and the game goes back to the shop's top.</summary>
    [Fact]
    public void UnitAndFriendListsAreExtended()
    {
        string folder = Path.Combine(Path.GetTempPath(), "shop-test-" + Guid.NewGuid().ToString("N"));
        try
        {
            StartTests.Register(folder);
            string run = StartTests.Run(folder, "call OnClickNextPage;frames 300;call LoadSceneFromString ?scene=SceneShop&to=2311;frames 100;call OnClickDialogYes;frames 100;call OnClickConfirmDialogYes;frames 60;"
                + "call LoadSceneFromString ?scene=SceneShop&to=2313;frames 100;call OnClickDialogYes;frames 100;call OnClickConfirmDialogYes;frames 60");
            Assert.Contains("[page] SceneShop Shop_MenuTop", run.Substring(run.IndexOf("Shop_FriendListExtend")));
            Assert.DoesNotContain("Exception", run);
            string state = File.ReadAllText(Path.Combine(folder, "p", "server-state.json"));
            Assert.Contains("\"chara_list_max\":105", state);
            Assert.Contains("\"friend_list_max\":35", state);
            Assert.Contains("\"stone_free\":48", state);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
