using System.Collections.Generic;
using Xunit;

public class RankTableTests
{
    /// <summary>Rank tables: a rank's exp, stamina and cost come from the range that holds it, counted from that range's start; past the table, 0.</summary>
    [Fact]
    public void RankValueComesFromItsRange()
    {
        var info = new PlayerParamInfo();
        info.rankRanges = new List<RankRange>
        {
            new RankRange { startRank = 1, endRank = 9,
                expParam = new Exponent(100, 900, 9, 0, 1, 1, false),
                staminaParam = new Exponent(10, 26, 9, 0, 1, 1, false),
                costParam = new Exponent(20, 36, 9, 0, 1, 1, false) },
            new RankRange { startRank = 10, endRank = 18,
                expParam = new Exponent(1000, 9000, 9, 0, 1, 1, false),
                staminaParam = new Exponent(50, 66, 9, 0, 1, 1, false),
                costParam = new Exponent(40, 56, 9, 0, 1, 1, false) },
        };

        Assert.Equal(10, info.GetStamina(1));
        Assert.Equal(18, info.GetStamina(5));
        Assert.Equal(500, info.GetExp(5));
        Assert.Equal(28, info.GetCost(5));
        Assert.Equal(50, info.GetStamina(10));
        Assert.Equal(66, info.GetStamina(18));
        Assert.Equal(0, info.GetStamina(19));
    }
}
