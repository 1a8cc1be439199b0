using System;
using System.IO;
using Xunit;

public class TitleTests
{
    /// <summary>The title's download-all: after the first login it downloads what the login left to on-demand (the card
    /// textures), then says everything is cached; after a cache clear (which boots again) it asks, downloads through the
    /// downloader and comes back to the title's download-completed page.</summary>
    [Fact]
    public void DownloadAllAfterCacheClear()
    {
        string folder = Path.Combine(Path.GetTempPath(), "title-test-" + Guid.NewGuid().ToString("N"));
        try
        {
            StartTests.Register(folder);
            string run = StartTests.Run(folder, "call OnClickDownloadAllCache;frames 60;call OnClickFrameWindowYes;frames 300;call OnClickDialogYes;frames 300;"
                + "call OnClickFrameConfirmWindowYes;frames 30;call OnClickDownloadAllCache;frames 60;call OnClickFrameConfirmWindowYes;frames 30;"
                + "call OnClickDeleteCache;frames 30;call OnClickFrameWindowYes;frames 60;call OnClickFrameConfirmWindowYes;frames 300;"
                + "call OnClickDownloadAllCache;frames 60;call OnClickFrameWindowYes;frames 300;call OnClickDialogYes;frames 300");
            int clear = run.IndexOf("[call] TitleManager.OnClickDeleteCache");
            Assert.True(clear > 0, run);
            string before = run.Substring(0, clear);
            int completed = before.IndexOf("[page] SceneTitle Title_DownloadCompleted");
            Assert.True(completed > 0, before);
            Assert.Contains("[page] SceneTitle Title_DownloadedAllCache", before.Substring(completed));
            string after = run.Substring(clear);
            Assert.Contains("[scene] SceneBoot", after);
            Assert.Contains("[page] SceneTitle Title_DownloadAllCacheConfirm", after);
            Assert.Contains("[page] SceneTitle Title_DownloadCompleted", after.Substring(after.IndexOf("[scene] SceneDownLoader")));
            Assert.DoesNotContain("Exception", run);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
