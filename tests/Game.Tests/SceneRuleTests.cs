using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>What scenes, prefabs and bundles hold, by rule, through the host run.</summary>
public class SceneRuleTests
{
    static string Played(string name, string commands)
    {
        string folder = Path.Combine(Path.GetTempPath(), name + "-test-" + Guid.NewGuid().ToString("N"));
        try
        {
            StartTests.Register(folder);
            return StartTests.Run(folder, "call OnClickNextPage;frames 300;" + commands);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    /// <summary>A list builds its rows: the unit menu shows a row for each of its menus.</summary>
    [Fact]
    public void ListBuildsRows()
    {
        string run = Played("rows", "call LoadSceneFromString ?scene=SceneUnitMenu&to=1200;frames 200;show");
        Assert.Contains("[page] SceneUnitMenu UnitMenu_Top", run);
        Assert.True(run.Substring(run.IndexOf("[show]")).Split('\n').Count(l => l.StartsWith("  name: ")) > 1, run);
        Assert.DoesNotContain("Exception", run);
    }

    /// <summary>A row's view is of the kind its list's name tells: the event stages' rows show their stages (the
    /// countdown's group hides alone), and a tap leads to the stage's missions and on to the play mode.</summary>
    [Fact]
    public void EventStageRowsHoldEventViews()
    {
        string run = Played("event", "call OnClickEventMission;frames 200;show;call OnClickSelectEventStage;frames 100;call OnClickSelectEventMission;frames 100");
        Assert.Contains("  stageId: STAGE 01", run);
        Assert.Contains("[page] SceneMission Mission_Event_Mission", run);
        Assert.Contains("[page] SceneMission Mission_PlayMode", run);
        Assert.DoesNotContain("Exception", run);
    }

    /// <summary>Bundles with several entries: the gacha draw's show reads its prefabs by entry name, and the lever,
    /// pulled by a drag, ends it on the result scene.</summary>
    [Fact]
    public void PackedBundlesPlayTheGachaShow()
    {
        string run = Played("packed", "call LoadSceneFromString ?scene=SceneGacha&to=1800;frames 200;call OnClickSelectRareGasha;frames 30;"
            + "call OnClickGashaStart;frames 300;drag 300 600 300 100;frames 100");
        int drag = run.IndexOf("[drag]");
        Assert.True(drag > 0, run);
        Assert.DoesNotContain("Common_NetworkError", run.Substring(0, drag));
        Assert.Contains("[scene] SceneGachaResult", run.Substring(drag));
    }
}
