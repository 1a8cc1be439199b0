using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class TransferTests
{
    /// <summary>The account transfer: the player publishes a code; a second device (another device id, the same server)
    /// gives a wrong code and gets the game's dialog, then the right one, takes the account over and logs in as that player.</summary>
    [Fact]
    public void SecondDeviceTakesTheAccountWithThePublishedCode()
    {
        string folder = Path.Combine(Path.GetTempPath(), "transfer-test-" + Guid.NewGuid().ToString("N"));
        try
        {
            StartTests.Register(Path.Combine(folder, "first"));
            string publish = StartTests.Run(Path.Combine(folder, "first"), "call OnClickNextPage;frames 300;call LoadSceneFromString ?scene=SceneOtherMenu&to=2400;frames 200;"
                + "call OnClickSelectOtherMenu 6;frames 100;call OnClickInheritConfirmOK;frames 100;show");
            string id = Regex.Match(publish, @"UserIdValue: (\d+)").Groups[1].Value, code = Regex.Match(publish, @"SecretCodeValue: (\w+)").Groups[1].Value;
            Assert.True(id.Length > 0 && code.Length > 0, publish);

            var second = new[] { ("UNITY_DEVICE_ID", "second"), ("GAME_SERVER_STATE", Path.Combine(folder, "first", "p", "server-state.json")) };
            string input = $"call OnClickAgreementCheckOk;frames 30;call OnClickInheritButton;frames 30;call OnClickTitleInferitTopOk;frames 30;input publicIdInput {id};input transferCodeInput WRONG999;"
                + $"call OnClickInputSecretCodeOk;frames 30;call OnClickInheritSelectOk;frames 100;call OnClickFrameConfirmWindowYes;frames 30;"
                + $"input publicIdInput {id};input transferCodeInput {code};call OnClickInputSecretCodeOk;frames 30;call OnClickInheritSelectOk;frames 100;call OnClickFrameConfirmWindowYes;frames 300";
            string run = StartTests.Run(Path.Combine(folder, "second"), input, second);
            int right = run.IndexOf($"[input] transferCodeInput = {code}");
            Assert.True(right > 0, run);
            // The wrong code: the game's failure window, back to the input.
            Assert.Contains("[page] CommonManager Common_ConfirmFrameWindow", run.Substring(0, right));
            Assert.Contains("[page] SceneTitle Title_InputSecretCode", run.Substring(run.IndexOf("WRONG999"), right - run.IndexOf("WRONG999")));
            // The right code: the success window, whose OK starts the game anew; the second device then logs in as that player
            // (its first Home plays the event's demo, as a new device's does, which ends on the event's stages).
            Assert.Contains("[scene] SceneBoot", run.Substring(right));
            string login = StartTests.Run(Path.Combine(folder, "second"), "call OnClickNextPage;until Common_DialogWindow;call OnClickDialogYes;until Mission_Event_Stage;frames 30;call LoadSceneFromString ?scene=SceneHome&to=1100;until Home_Home;frames 30;show", second);
            Assert.DoesNotContain("Connect_PlayerRegist", login);
            Assert.True(login.Contains("name: Tester"), login);
            Assert.DoesNotContain("Exception", run + login);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
