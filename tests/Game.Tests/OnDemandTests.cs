using System;
using System.IO;
using Xunit;

public class OnDemandTests
{
    /// <summary>The card textures are left to on-demand: the gacha's top, whose banner units' cards are not cached yet, is
    /// reached through SceneOnDemand, which downloads them and goes on; a second visit goes straight in.</summary>
    [Fact]
    public void GachaTopDownloadsItsCardsOnDemand()
    {
        string folder = Path.Combine(Path.GetTempPath(), "ondemand-test-" + Guid.NewGuid().ToString("N"));
        try
        {
            StartTests.Register(folder);
            string run = StartTests.Run(folder, "call OnClickNextPage;frames 300;call LoadSceneFromString ?scene=SceneGacha&to=1800;frames 200;"
                + "call LoadSceneFromString ?scene=SceneHome&to=1100;frames 200;call LoadSceneFromString ?scene=SceneGacha&to=1800;frames 200");
            string[] visits = run.Split("[call] UIManager.LoadSceneFromString");
            Assert.True(visits.Length == 4, run);
            Assert.Contains("[scene] SceneOnDemand\n[page] SceneOnDemand Transit_NONE\n[page] SceneOnDemand OnDemand_Top\n", visits[1]);
            Assert.Contains("[page] SceneGacha Gasha_Top", visits[1]);
            Assert.DoesNotContain("[scene] SceneOnDemand", visits[3]);
            Assert.Contains("[page] SceneGacha Gasha_Top", visits[3]);
            Assert.DoesNotContain("Common_NetworkError", run);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
