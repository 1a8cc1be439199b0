using Xunit;

public class VersionUtilityTests
{
    /// <summary>The tutorial's version check: data made for a newer app than this one is refused.</summary>
    [Fact]
    public void DataVersionMustNotBeNewerThanTheApp()
    {
        Assert.True(VersionUtility.CompareTo("1.2.0", "1.2.0", 3));
        Assert.True(VersionUtility.CompareTo("1.1.9", "1.2.0", 3));
        Assert.True(VersionUtility.CompareTo("1.1.10", "1.2.0", 3));
        Assert.False(VersionUtility.CompareTo("1.2.1", "1.2.0", 3));
        Assert.False(VersionUtility.CompareTo("1.x.0", "1.2.0", 3));
        Assert.False(VersionUtility.CompareTo(null, "1.2.0", 3));
    }
}
