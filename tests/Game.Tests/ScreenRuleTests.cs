using System;
using Xunit;

[Collection("Singletons")]
public class ScreenRuleTests
{
    /// <summary>Result handling: with no screen up to show a dialog, only 200 lets a reply through.</summary>
    [Fact]
    public void OnlyOkResponseIsAccepted()
    {
        Assert.True(NetworkManager.IsConflictResponseOk(StatusCode.OK));
        Assert.False(NetworkManager.IsConflictResponseOk(StatusCode.Conflict));
        Assert.True(NetworkManager.IsStartUpConflictResponseOk(StatusCode.OK));
        Assert.False(NetworkManager.IsStartUpConflictResponseOk(StatusCode.InternalServerError));
        Assert.True(NetworkManager.IsMissionResponseOk(StatusCode.OK));
        Assert.False(NetworkManager.IsMissionResponseOk(StatusCode.ClosedMission));
    }

    /// <summary>Time windows (banners, gacha, shop sales): open from the open time to the end time, both included; closed once the end has passed.</summary>
    [Fact]
    public void OpenWindowIncludesBothEdges()
    {
        var ed = SingleObject<ExternalData>.instance;
        var open = new DateTime(2024, 5, 1, 10, 0, 0);
        var end = new DateTime(2024, 5, 31, 23, 59, 59);

        Assert.True(ed.IsOpenDateTime(open, end, open));
        Assert.True(ed.IsOpenDateTime(open, end, end));
        Assert.False(ed.IsOpenDateTime(open, end, open.AddSeconds(-1)));
        Assert.False(ed.IsOpenDateTime(open, end, end.AddSeconds(1)));

        Assert.False(ed.IsCloseDateTime(TimeUtility.GetNow().AddHours(1)));
        Assert.True(ed.IsCloseDateTime(TimeUtility.GetNow().AddSeconds(-1)));
    }

    /// <summary>Growth campaigns: two open at once of one type (cost cut) count once, with the first's correction (in thousandths).</summary>
    [Fact]
    public void GrowthCampaignsOfOneTypeCountOnce()
    {
        var ed = SingleObject<ExternalData>.instance;
        var now = TimeUtility.GetNow();
        Net.GrowthCampData Cut(uint id, ushort correction) => new Net.GrowthCampData { camp_growth_id = id, camp_growth_type = (ushort)GameConfig.GrowthCampaignType.CostCutCampaign,
            correction = correction, op_date = now.AddDays(-1), ed_date = now.AddDays(1) };
        ed.SetGrowthCampaignListData(new() { ["1"] = Cut(1, 500), ["2"] = Cut(2, 800) });
        try
        {
            Assert.Single(ed.GetGrowthCampaigns());
            Assert.Equal(0.5f, ed.getOpenGrowthCampaignValue(GameConfig.GrowthCampaignType.CostCutCampaign));
        }
        finally
        {
            ed.growthCampaignListData.Clear();
        }
    }

    /// <summary>The name check at registration: an NG word, a space, an empty name or an unsupported character is refused.</summary>
    [Fact]
    public void NgNameIsRefused()
    {
        var rm = SingleObject<ResourceManager>.instance;
        rm.ngWords["Japanese"] = new[] { "baka" };

        Assert.False(rm.IsNgWord("Japanese", "Hanzo"));
        Assert.False(rm.IsNgWord("Japanese", "はんぞう"));
        Assert.True(rm.IsNgWord("Japanese", "xBAKAx"));
        Assert.True(rm.IsNgWord("Japanese", "Han zo"));
        Assert.True(rm.IsNgWord("Japanese", ""));
        Assert.True(rm.IsNgWord("Japanese", "Hanzo\u263A"));
    }
}
