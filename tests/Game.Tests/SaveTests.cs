using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>PlayerPrefs, the env var that places them and the singletons are shared: these tests run one at a time in a temp folder.</summary>
[CollectionDefinition("Singletons")]
public class SingletonCollection : ICollectionFixture<TempPlayerFolder> { }

public sealed class TempPlayerFolder : IDisposable
{
    readonly string path = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    public TempPlayerFolder() => Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", path);

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
        if (Directory.Exists(path)) Directory.Delete(path, true);
    }
}

[Collection("Singletons")]
public class SaveTests
{
    /// <summary>The save: what is saved comes back in a new load; a corrupted save resets the profile, in its own slot alone.</summary>
    [Fact]
    public void SaveComesBackAndCorruptSaveResets()
    {
        var saved = new UserInfo().Load(1);
        saved.playerId = 4242ul;
        saved.birthDay = "0101";
        saved.Save(1);

        var loaded = new UserInfo().Load(1);
        Assert.Equal(4242ul, loaded.playerId);
        Assert.Equal("0101", loaded.birthDay);

        var other = new UserInfo().Load(0);
        other.playerId = 77ul;
        other.Save(0);
        PlayerPrefs.SetString(UserInfo.ConvertSh256Hex("UserInfo", 1), "corrupted");
        var reset = new UserInfo().Load(1);
        Assert.Equal(0ul, reset.playerId);
        Assert.Null(reset.birthDay);
        Assert.Equal(77ul, new UserInfo().Load(0).playerId);
        PlayerPrefs.DeleteKey(UserInfo.ConvertSh256Hex("UserInfo", 0));
    }
}
