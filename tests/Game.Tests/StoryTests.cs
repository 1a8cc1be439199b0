using System;
using System.IO;
using Xunit;

public class StoryTests
{
    /// <summary>Home's event demo (the transitmodedata's Home entry): the first Home after the registration plays it through
    /// SceneStoryPlayer's EventDemo page and goes on to the event stages; the next login's Home does not play it again.</summary>
    [Fact]
    public void HomePlaysItsEventDemoOnce()
    {
        string folder = Path.Combine(Path.GetTempPath(), "story-test-" + Guid.NewGuid().ToString("N"));
        try
        {
            string first = StartTests.Register(folder);
            int home = first.LastIndexOf("[scene] SceneHome\n");
            Assert.True(home > 0, first);
            StartTests.InOrder(first.Substring(home), "[scene] SceneStoryPlayer\n", "[page] SceneStoryPlayer Transit_NONE\n", "[page] SceneStoryPlayer EventDemo");

            string second = StartTests.Run(folder, "call OnClickNextPage;frames 300");
            Assert.Contains("[page] SceneHome Home_Home", second);
            Assert.DoesNotContain("SceneStoryPlayer", second);
            Assert.DoesNotContain("Exception", first.Substring(home) + second);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
