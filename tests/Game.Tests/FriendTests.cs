using System;
using System.IO;
using Xunit;

public class FriendTests
{
    /// <summary>Two devices on one server: B searches an unknown id (the game's dialog), then A's id and sends a request;
    /// A finds B by id and accepts, and the game goes back to the accept list; both are friends on the server. A then opens
    /// the mail edit and cancels, refusing in the dialog: the draft stays.</summary>
    [Fact]
    public void RequestIsAccepted()
    {
        string folder = Path.Combine(Path.GetTempPath(), "friend-test-" + Guid.NewGuid().ToString("N"));
        var state = ("GAME_SERVER_STATE", Path.Combine(folder, "state.json"));
        string a = Path.Combine(folder, "a"), b = Path.Combine(folder, "b");
        try
        {
            StartTests.Register(a, state, ("UNITY_DEVICE_ID", "a"));
            StartTests.Register(b, state, ("UNITY_DEVICE_ID", "b"));
            string request = StartTests.Run(b, "call OnClickNextPage;frames 300;call OnClickSelectFriendMenu 2;frames 100;input uiInputFriendId 100000009;call OnClickSerchStartButton;frames 60;"
                + "call OnClickConfirmDialogYes;frames 30;input uiInputFriendId 100000001;call OnClickSerchStartButton;frames 60;call OnClickFriendRequest;frames 60;call OnClickFriendDialogYes;frames 100",
                state, ("UNITY_DEVICE_ID", "b"));
            Assert.Contains("[page] CommonManager Common_ConfirmDialogWindow", request.Substring(0, request.IndexOf("[input] uiInputFriendId = 100000001")));
            Assert.Contains("\"friend_status\":2", File.ReadAllText(state.Item2));
            string accept = StartTests.Run(a, "call OnClickNextPage;frames 300;call OnClickSelectFriendMenu 2;frames 100;input uiInputFriendId 100000002;call OnClickSerchStartButton;frames 60;"
                + "call OnClickFriendAcceptOk;frames 60;call OnClickFriendDialogYes;frames 100;"
                + "call LoadSceneFromString ?scene=SceneMailBox&to=2501;frames 200;call OnClickCancelButton;frames 30;call OnClickDialogNo;frames 30;show",
                state, ("UNITY_DEVICE_ID", "a"));
            Assert.Contains("[page] SceneFriend Friend_Top_Accept", accept.Substring(accept.IndexOf("[call] CommonPageManager.OnClickFriendDialogYes")));
            Assert.Contains("mailLabel: system_641", accept.Substring(accept.IndexOf("[call] CommonPageManager.OnClickDialogNo")));
            string saved = File.ReadAllText(state.Item2);
            Assert.Equal(2, saved.Split("\"friend_status\":1").Length - 1);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
