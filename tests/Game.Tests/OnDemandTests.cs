using System;
using System.IO;
using Xunit;

public class OnDemandTests
{
    /// <summary>The card textures are left to on-demand: a first login's Home (the team's cards) and the gacha's top (its
    /// banner units' cards) are reached through SceneOnDemand, which downloads them and goes on; a later visit goes
    /// straight in.</summary>
    [Fact]
    public void CardsAreDownloadedOnDemand()
    {
        string folder = Path.Combine(Path.GetTempPath(), "ondemand-test-" + Guid.NewGuid().ToString("N"));
        try
        {
            string first = StartTests.Register(folder);
            int home = first.IndexOf("[scene] SceneHome"), gacha = first.IndexOf("[call] UIManager.LoadSceneFromString");
            Assert.True(0 < home && home < gacha, first);
            Assert.Contains("[page] SceneOnDemand OnDemand_Top\n", first.Substring(0, home));
            string entry = first.Substring(gacha, first.IndexOf("[page] SceneGacha Gasha_Top") - gacha);
            Assert.Contains("[page] SceneOnDemand OnDemand_Top\n", entry);

            string again = StartTests.Run(folder, "call OnClickNextPage;frames 300;call LoadSceneFromString ?scene=SceneGacha&to=1800;frames 200");
            Assert.Contains("[page] SceneGacha Gasha_Top", again);
            Assert.DoesNotContain("[scene] SceneOnDemand", again);
            Assert.DoesNotContain("Common_NetworkError", first + again);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
