using System;
using System.IO;
using Xunit;

public class NekobaaTests
{
    /// <summary>The limited shop first: the shop menu lists its row, which opens it; its two goods are bought with the
    /// limited coins (30, 20, 0 left) and go into the present box. Then, by the shop's menu, the Nekobaa shop: a tap on the
    /// 10-point good buys it, and the server takes the points and adds the coins (the page shows the points left once its
    /// dialog is closed); a good dearer than the 20 left is refused by the server (the game's dialog, whose OK goes to the
    /// title; no points taken).</summary>
    [Fact]
    public void GoodIsBoughtWithPointsAndRefusedWithTooFew()
    {
        string folder = Path.Combine(Path.GetTempPath(), "nekobaa-test-" + Guid.NewGuid().ToString("N"));
        try
        {
            StartTests.Register(folder);
            string run = StartTests.Run(folder, "call OnClickNextPage;frames 300;call LoadSceneFromString ?scene=SceneShop&to=2300;frames 100;show;call OnClickSelectShopMenu 8;frames 150;"
                + "call OnClickSelectProduct x5000;frames 100;call OnClickBuyConfirmOk;frames 100;call OnClickConfirmDialogYes;frames 60;call OnClickSelectProduct common_name_73;frames 100;"
                + "call OnClickBuyConfirmOk;frames 100;call OnClickConfirmDialogYes;frames 60;show;call LoadSceneFromString ?scene=SceneShop&to=2300;frames 100;"
                + "call LoadSceneFromString ?scene=SceneNekobaa&to=2317;frames 100;"
                + "call OnClickSelectProduct x5000;frames 100;call OnClickBuyConfirmOk;frames 100;call OnClickConfirmDialogYes;frames 60;show;"
                + "call OnClickSelectProduct common_name_73;frames 100;show;call OnClickBuyConfirmOk;frames 100;call OnClickConfirmDialogYes;frames 300");
            int refused = run.LastIndexOf("[call] NekobaaPageManager.OnClickBuyConfirmOk"), nekobaa = run.LastIndexOf("[scene] SceneNekobaa");
            Assert.True(refused > nekobaa && nekobaa > 0, run);
            Assert.Contains("  name: common_name_624\n", run);
            Assert.Contains("[page] SceneNekobaa Shop_LimitedCoinFirst", run);
            Assert.Contains("  pointValue: 0\n", run.Substring(0, nekobaa));
            Assert.Contains("  pointValue: 20\n", run.Substring(nekobaa, refused - nekobaa));
            Assert.Contains("  needPoint: 500\n", run.Substring(0, refused));
            Assert.Contains("[page] CommonManager Common_ConfirmDialogWindow", run.Substring(refused));
            Assert.Contains("[scene] SceneTitle", run.Substring(refused));
            Assert.DoesNotContain("Exception", run);
            string state = File.ReadAllText(Path.Combine(folder, "p", "server-state.json"));
            Assert.Contains("\"jewel_normal\":20,", state);
            Assert.Contains("\"coin\":15000,", state);
            Assert.Contains("\"1\":{\"jewel_shop_id\":1,\"get_count\":1}", state);
            Assert.DoesNotContain("\"jewel_shop_id\":3", state);
            Assert.Contains("\"u_jewel_limited\":{\"1\":{\"jewel_limited_id\":1,\"num\":0}}", state);
            Assert.Contains("\"message_title\":\"Limited shop\",\"message_detail\":\"\",\"num\":5,\"type\":2,", state);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
