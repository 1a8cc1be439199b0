using System;
using System.IO;
using Xunit;

public class StoryTests
{
    /// <summary>Home's event demo (the transitmodedata's Home entry): the first Home after the registration plays it through
    /// SceneStoryPlayer's EventDemo page and goes on to the event stages; the next login's Home does not play it again.
    /// The debug story demo plays story 1 (its dialogue's name and text keys shown), whose skip ends it at once, and
    /// story 2, which waits for a tap past its clip's end and goes on after it; each comes back to the story list, where the
    /// common wipe that the story's end brought in has gone out again.</summary>
    [Fact]
    public void HomePlaysItsEventDemoOnce()
    {
        string folder = Path.Combine(Path.GetTempPath(), "story-test-" + Guid.NewGuid().ToString("N"));
        try
        {
            string first = StartTests.Register(folder);
            int home = first.LastIndexOf("[scene] SceneHome\n", first.LastIndexOf("[scene] SceneMission\n"));
            Assert.True(home > 0, first);
            StartTests.InOrder(first.Substring(home), "[scene] SceneStoryPlayer\n", "[page] SceneStoryPlayer Transit_NONE\n", "[page] SceneStoryPlayer EventDemo");

            string second = StartTests.Run(folder, "call OnClickNextPage;frames 300;call LoadSceneFromString ?scene=SceneDebugAPI&to=90000;frames 100;"
                + "call OnClickStoryDemo;frames 60;call OnClickStage 0;frames 60;call OnClickMission 0;frames 60;call OnClickStory;frames 30;show;call Skip;frames 15;show;frames 55;show;"
                + "call OnClickBackButton;frames 60;call OnClickMission 1;frames 60;call OnClickStory;frames 200;show;drag 360 600 360 600 1;until Debug_StoryDemoStorySelect;show");
            Assert.Contains("[page] SceneHome Home_Home", second);
            StartTests.InOrder(second, "[show] scene SceneDebugAPI page Debug_StoryDemoPlayer\n", "  m_nameText: story_1_name\n  m_cildText: story_1_text\n",
                "[call] StoryDataList.Skip\n", "[show] scene SceneDebugAPI page Debug_StoryDemoPlayer\n", "  TransitionWipe: moving\n",
                "[page] SceneDebugAPI Debug_StoryDemoStorySelect\n", "[show] scene SceneDebugAPI page Debug_StoryDemoStorySelect\n",
                "[call] InfiniteScrollDebugStoryListItem.OnClickStory\n", "[show] scene SceneDebugAPI page Debug_StoryDemoPlayer\n", "  m_nameText: story_2_name\n",
                "[drag] 360,600 -> 360,600\n", "[page] SceneDebugAPI Debug_StoryDemoStorySelect\n");
            // The common wipe that the story's end brought in is out again once the story list shows.
            int list = second.IndexOf("[show] scene SceneDebugAPI page Debug_StoryDemoStorySelect\n");
            Assert.DoesNotContain("TransitionWipe", second.Substring(list, second.IndexOf("[call] InfiniteScrollDebugStoryListItem.OnClickStory", list) - list));
            Assert.DoesNotContain("TransitionWipe", second.Substring(second.LastIndexOf("[show]")));
            Assert.DoesNotContain("SceneStoryPlayer", second);
            Assert.DoesNotContain("Exception", first.Substring(home) + second);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
