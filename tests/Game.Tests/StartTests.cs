using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

public class StartTests
{
    /// <summary>Runs the host, as README's start command does, with the typed commands on its input (and further settings).</summary>
    internal static string Run(string folder, string commands, params (string name, string value)[] settings) => Run(folder, out _, commands, settings);

    /// <summary>The same, giving also the errors that the game logged (Debug.LogError and the engine's own).</summary>
    internal static string Run(string folder, out string errorLog, string commands, params (string name, string value)[] settings)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
        };
        foreach (var (name, sub) in new[] { ("UNITY_PERSISTENT_DATA_PATH", "p"), ("UNITY_TEMPORARY_CACHE_PATH", "c"), ("UNITY_STREAMING_ASSETS_PATH", "s") })
            start.Environment[name] = Path.Combine(folder, sub);
        foreach (var (name, value) in settings) start.Environment[name] = value;
        using var host = Process.Start(start);
        // The errors the game logs are read too, so that a run that logs many does not stall on a full pipe.
        var errors = host.StandardError.ReadToEndAsync();
        host.StandardInput.Write(commands.Replace(';', '\n') + "\nquit\n");
        host.StandardInput.Close();
        string output = host.StandardOutput.ReadToEnd();
        Assert.True(host.WaitForExit(120000));
        errorLog = errors.Result;
        return output;
    }

    /// <summary>A first run in folder: it registers the player Tester, an empty name refused first, agrees to the first download, walks
    /// the tutorial (a back refused, its first and third stages' mission battles, a touch on each other stage's focus, the tutorial gacha) and goes on to Home.</summary>
    internal static string Register(string folder, params (string, string)[] settings) => Run(folder, "call OnClickAgreementCheckOk;frames 30;call OnClickNextPage;frames 100;input playerRegistNameInput;call OnClickPlayerRegist;frames 30;"
        + "call OnClickConfirmDialogYes;frames 30;input playerRegistNameInput Tester;call OnClickPlayerRegist;frames 100;call OnClickPlayerConfirmationOK;frames 400;"
        + "drag 360 250 360 100 10;frames 30;" + FirstBattleToHome, settings);

    /// <summary>The tutorial's first and third stages: Home's event item (the reel's, not Home's own handler), the event stages, its stage 1000
    /// and its newest mission (100001, then 100002), the tutorial's helper (its row shown) and the start; in the battle the guide's steps (GetTutorial0, then
    /// GetTutorial1) are walked to its last and the battle to its clear; the result goes on to Home at the next stage.</summary>
    internal static string TutorialBattle(string guide) => "call OnClickEventMission 2;until Mission_Event_Stage;frames 100;"
        + "call OnClickSelectEventStage 0;frames 100;call OnClickSelectEventMission;frames 100;call OnClickSoloMode;until Friend_Top_Support;frames 200;show;call OnClickSelectFriend;frames 200;"
        + "call OnClickMissionStartButton;until Battle_Main;frames 300;" + guide + "until Home_Home;frames 30;";

    /// <summary>The guides' touches: a tap above the map passes a message; the attack drags the unit whose turn it is from the map's
    /// right onto the enemies' one entrance, where each wave of the tutorial's maps comes in (its enemies pushed apart within the reach of
    /// an attack there); a tap on a unit's icon (the front of the first or second pair) changes its skill, a slide down from it changes
    /// its pair.</summary>
    static string Taps(int n) => string.Concat(Enumerable.Repeat("drag 320 1100 320 1100 1;frames 15;", n));
    const string Attack = "drag 600 500 256 957;frames 300;", Icon0 = "drag 106 121 106 121 1;frames 15;", Icon1 = "drag 320 121 320 121 1;frames 15;";

    /// <summary>GetTutorial0: the first attack on one; the next turn's icon touch and skill change and the attack on the three of the
    /// second wave; the boss wave's messages and the helper's attack on the boss and its minion; the chakra filled, two skill changes
    /// and the special attack on the boss; the last messages (show) and the last step (a tap on the victory).</summary>
    internal static readonly string Guide0 = Taps(5) + Attack + Taps(3) + Icon1 + Taps(2) + Attack + Taps(4) + "frames 200;" + Taps(5) + Attack + Taps(3)
        + "frames 100;" + Taps(4) + Icon0 + Taps(1) + Icon0 + Taps(2) + Attack + Taps(2) + "show;drag 600 500 256 957;";

    /// <summary>GetTutorial1: the first attack; the buddy change (a slide down on the second pair's icon; show, while its end's buddy status
    /// shows) and its back unit's attack;
    /// the helper's attack; the second floor's messages and the last step (show), where the helper, still coming in from the right
    /// off the field, has the turn (its drag finds no one), then the first pair's attack to the clear and a tap on the victory.</summary>
    internal static readonly string Guide1 = Taps(8) + Attack + Taps(3) + "drag 320 130 320 100 3;frames 30;show;frames 30;" + Taps(2) + Attack + Taps(5) + Attack
        + Taps(6) + "frames 200;" + Taps(3) + "show;" + Attack + Attack + "drag 600 500 256 957;";

    /// <summary>The in-app first battle played to its clear by drags (the first passes its guide's message if no drag
    /// before did; its enemies' moves are drawn anew each run: 4 or 7
    /// drags clear it in most runs, more at worse draws (a clean-clone CI run left one registration in it after 13); those after the clear do nothing), the downloader's yes and the
    /// tutorial to its end and Home, whose event demo (a new device's first Home plays it) ends on the event's stages; back from there, the
    /// first Home after the tutorial opens its popups, each closed: the news appeal in the web view (a description's close tapped while it
    /// is open does nothing), then the daily and the one-time descriptions. Seen, they do not open again.</summary>
    internal static readonly string FirstBattleToHome = string.Concat(Enumerable.Repeat("drag 360 250 360 700 10;frames 300;", 20)) + "call OnClickDialogYes;frames 250;call OnClickBackButton;until Home_Home;"
        + TutorialBattle(Guide0) + "call OnClickTouchEvent;frames 15;" + TutorialBattle(Guide1) + string.Concat(Enumerable.Repeat("call OnClickTouchEvent;frames 15;", 3))
        + "call LoadSceneFromString ?scene=SceneGacha&to=1800;frames 200;call OnClickSelectRareGasha;frames 30;call OnClickGashaStart;frames 60;"
        + "drag 360 900 360 200 10;frames 100;drag 360 600 360 600 1;frames 30;drag 360 600 360 600 1;until Mission_Event_Stage;"
        + "call OnClickBackButton;until Home_Home;frames 100;call OnClickDescriptionEvent;frames 30;call OnClickWebviewClose;frames 60;call OnClickDescriptionEvent;frames 60;call OnClickDescriptionEvent;frames 60";

    /// <summary>Asserts that the lines stand in text in this order; other lines may stand between them (a log that a load's end
    /// times). The notifications that the clock times are left out of the text first, so that they may also fall inside a
    /// line that holds several.</summary>
    internal static void InOrder(string text, params string[] lines)
    {
        text = System.Text.RegularExpressions.Regex.Replace(text, @"\[notification\][^\n]*\n", "");
        int at = 0;
        foreach (string line in lines)
        {
            at = text.IndexOf(line, at);
            Assert.True(at >= 0, line + " is missing or out of order in:\n" + text);
            at += line.Length;
        }
    }

    /// <summary>The shop's stamina recovery with jewels (to the rank's 30), from the login.</summary>
    internal const string StaminaRecovery = "call OnClickNextPage;frames 300;call LoadSceneFromString ?scene=SceneShop&to=2309;frames 100;call OnClickDialogYes;frames 100;call OnClickConfirmDialogYes;frames 100";

    /// <summary>Two devices on one server: players 1 and 2 registered in folder/a and folder/b (device ids a and b);
    /// the settings that a run of A needs (the shared server state, A's device).</summary>
    internal static (string a, (string, string)[] asA) RegisterTwo(string folder)
    {
        var state = ("GAME_SERVER_STATE", Path.Combine(folder, "state.json"));
        Register(Path.Combine(folder, "a"), state, ("UNITY_DEVICE_ID", "a"));
        Register(Path.Combine(folder, "b"), state, ("UNITY_DEVICE_ID", "b"));
        return (Path.Combine(folder, "a"), new[] { state, ("UNITY_DEVICE_ID", "a") });
    }

    /// <summary>The start: a first run registers (an empty name is refused) and reaches Home; a second run logs in as the saved player, opens Home's news banner and a news detail, the achievements, renames the player, opens the jewel history, recovers stamina with jewels, keeps a birthday and opens the event stages from Home's banner, then the gacha and its detail.</summary>
    [Fact]
    public void FirstRunRegistersAndSecondRunLogsIn()
    {
        string folder = Path.Combine(Path.GetTempPath(), "start-test-" + Guid.NewGuid().ToString("N"));
        try
        {
            string first = Register(folder);
            int empty = first.IndexOf("[input] playerRegistNameInput = \n"), valid = first.IndexOf("[input] playerRegistNameInput = Tester");
            Assert.True(empty > 0 && valid > empty, first);
            Assert.Contains("[page] CommonManager Common_ConfirmDialogWindow", first.Substring(empty, valid - empty));
            Assert.DoesNotContain("Connect_PlayerConfirmation", first.Substring(0, valid));
            Assert.Contains("[scene] SceneHome", first.Substring(valid));
            // The tutorial's first and third stages lead into their mission battles, whose guides (GetTutorial0, GetTutorial1) play to
            // their last steps: each group of messages opens the guide's window (11 in the first, the last after the special attack; 6 in
            // the second, the last on its second floor), the last step's attack clears the battle and the result goes on to Home at the
            // next stage.
            for (int start = 0, result = 0, i = 0; i < 2; i++)
            {
                start = first.IndexOf("[call] LocationPageManager.OnClickMissionStartButton", result + 1);
                result = first.IndexOf("[scene] SceneBattleResult", start + 1);
                Assert.True(start > 0 && result > start && first.IndexOf("[call] TutorialPageManager.OnClickTouchEvent", result) > 0, first);
                string battle = first.Substring(start, result - start);
                Assert.Equal(i == 0 ? 11 : 6, battle.Split("[page] TutorialManager Tutorial_NaviMessageRight").Length - 1);
                InOrder(battle, "[show] scene SceneBattle page Battle_Main", i == 0 ? "mapFloorLabel: 1/1" : "mapFloorLabel: 2/2");
                // The buddy change's end (GameManager.ChangeEndMotion) shows the swapped-in back unit's buddy status over it: its
                // buddy's skill's name key and value (atkup:10).
                if (i == 1)
                {
                    string change = battle.Substring(battle.IndexOf("[drag] 320,130 -> 320,100"));
                    Assert.Contains("damageCount: buddy_skill_name_1:10\n", change.Substring(0, change.IndexOf("[drag]", 1)));
                }
            }
            // The tutorial's helper rows show their units' name keys (units 10496, then 10023).
            InOrder(first, "nameValue: unit_name_10496\n", "nameValue: unit_name_10023\n");
            // The first Home after the tutorial (back from the event stages) opens Home's popups: the news whose page is Home in the
            // web view, where a description's close does nothing, then the daily and the one-time descriptions, each closed in turn.
            InOrder(first.Substring(first.LastIndexOf("[page] SceneMission Mission_Event_Stage")), "[page] SceneHome Home_Home", "WebView page: news 1: page 1100",
                "[call] TutorialPageManager.OnClickDescriptionEvent\n[call] WebviewPageManager.OnClickWebviewClose\n[page] TutorialManager Tutorial_DescriptionDisplay\n",
                "[call] TutorialPageManager.OnClickDescriptionEvent\n", "[call] TutorialPageManager.OnClickDescriptionEvent\n[page] TutorialManager Tutorial_None\n");

            // Home's banner reel holds the startup's two banners: the second (the arrow) opens the news in the web view, where
            // the news entry's row opens its detail; the close goes back to Home.
            string second = Run(folder, "call OnClickNextPage;frames 300;call OnClickBannerRight;frames 30;call OnClickHomeBanner;frames 30;"
                + "call OpenNewsDetailWebview 1;frames 30;call OnClickWebviewClose;frames 30;call OnClickAchievements;frames 200");
            Assert.Contains("[scene] SceneHome", second);
            Assert.DoesNotContain("Connect_PlayerRegist", second);
            Assert.DoesNotContain("Tutorial_DescriptionDisplay", second);
            int news = second.IndexOf("/webview/news?"), detail = second.IndexOf("/webview/news/detail?");
            Assert.True(news > 0 && detail > news, second);
            Assert.Contains("news_id=1\nWebView page: news 1: ", second.Substring(detail));
            // Home's achievements button opens the achievements screen on its top menu.
            Assert.Contains("[page] SceneAchievements Achievements_PageTopMenu", second);
            Assert.DoesNotContain("Exception", second);

            // The other menu's rename: the new name goes to the server, and the menu shows it from then on.
            string third = Run(folder, "call OnClickNextPage;frames 300;call LoadSceneFromString ?scene=SceneOtherMenu&to=2400;frames 200;call OnClickSelectOtherMenu 5;frames 100;"
                + "input InputName Renamed;call OnClickNameChangeButton;frames 60;call OnClickRenameConfirmButton;frames 100;call OnClickFrameConfirmWindowYes;frames 100");
            Assert.Contains("[page] SceneOtherMenu OtherMenu_RenameConfirm", third);
            Assert.DoesNotContain("Exception", third);
            // Then the jewel page's history opens the server's page of the player's jewels in the web view; back is refused
            // while it is open, and its close goes back to the menu, whose back works again. The menu's return to the title
            // asks first: no stays on the menu, yes goes to the title.
            string menu = Run(folder, "call OnClickNextPage;frames 300;call LoadSceneFromString ?scene=SceneOtherMenu&to=2400;frames 200;show;call OnClickSelectOtherMenu 3;frames 100;"
                + "call OnClickOpenUseJewelHistory;frames 30;call OnClickBackButton;frames 30;call OnClickWebviewClose;frames 30;call OnClickBackButton;frames 60;"
                + "call LoadSceneFromString ?scene=SceneOtherMenu&to=2400;frames 200;call OnClickSelectOtherMenu 11;frames 30;call OnClickDialogNo;frames 30;call OnClickSelectOtherMenu 11;frames 30;call OnClickDialogYes;until SceneTitle");
            InOrder(menu, "[page] SceneOtherMenu OtherMenu_GoToTitle\n[page] CommonManager Common_DialogWindow\n", "[call] CommonPageManager.OnClickDialogNo\n[page] SceneOtherMenu OtherMenu_Top\n",
                "[page] SceneOtherMenu OtherMenu_GoToTitle\n", "[call] CommonPageManager.OnClickDialogYes\n", "[scene] SceneTitle\n");
            Assert.Contains("Renamed", menu);
            int page = menu.IndexOf("WebView page: jewels: paid 0, free 50\n"), close = menu.IndexOf("[call] WebviewPageManager.OnClickWebviewClose");
            Assert.True(page > 0 && close > page, menu);
            Assert.DoesNotContain("OtherMenu_Top", menu.Substring(page, close - page));
            Assert.Contains("[page] SceneOtherMenu OtherMenu_Top", menu.Substring(close));

            // The shop's stamina recovery with jewels: the server refills it, and the game says so and goes back to the shop's top.
            // Then the jewel purchase asks the birthday: an empty one gets the game's error, a valid one is kept and the other
            // menu's birthday page shows it.
            string fourth = Run(folder, "call OnClickNextPage;frames 300;call LoadSceneFromString ?scene=SceneShop&to=2309;frames 100;call OnClickDialogYes;frames 100;call OnClickConfirmDialogYes;frames 100;"
                + "call OnClickSelectShopMenu 0;frames 60;input inputBirthday;call OnClickAgeConfirm;frames 60;call OnClickAgeErrorComfirm;frames 60;input inputBirthday 19900101;call OnClickAgeConfirm;frames 60;"
                + "call OnClickAgeReconfirm;frames 60;call LoadSceneFromString ?scene=SceneOtherMenu&to=2400;frames 200;call OnClickSelectOtherMenu 7;frames 60;call OnClickConfirmBirthdayButton;frames 60;show");
            int birthday = fourth.IndexOf("[input] inputBirthday = 19900101");
            Assert.True(birthday > 0, fourth);
            Assert.Contains("[page] SceneShop Shop_AgeError", fourth.Substring(0, birthday));
            Assert.Contains("birthdayLabel: 1990comnon_name_4701comnon_name_471", fourth.Substring(birthday));
            int yes = fourth.IndexOf("[call] CommonPageManager.OnClickDialogYes");
            Assert.True(yes > 0, fourth);
            Assert.Contains("[page] CommonManager Common_ConfirmDialogWindow", fourth.Substring(yes));
            Assert.Contains("[page] SceneShop Shop_MenuTop", fourth.Substring(yes));
            Assert.DoesNotContain("Exception", fourth);

            // The gacha screen opens on its top with the rare gacha the startup tables hold; its detail opens the server's page
            // of the gacha and its units in the web view, whose close goes back to the gacha (its back then goes home).
            // First Home's first banner goes where it says, the event stages' list.
            string gacha = Run(folder, "call OnClickNextPage;frames 300;call OnClickHomeBanner;frames 200;call LoadSceneFromString ?scene=SceneGacha&to=1800;frames 200;"
                + "call OnClickRareGashaDetail;frames 30;call OnClickWebviewClose;frames 30;call OnClickBackButton;frames 200");
            Assert.Contains("[page] SceneMission Mission_Event_Stage", gacha);
            Assert.Contains("[page] SceneGacha Gasha_Top", gacha);
            Assert.Contains("WebView page: Rare: units 2, 3\n", gacha);
            Assert.Contains("[scene] SceneHome", gacha.Substring(gacha.IndexOf("[call] WebviewPageManager.OnClickWebviewClose")));
            Assert.DoesNotContain("Exception", gacha);

            // Home's popups, none of which the runs above (a player who has seen the news and the descriptions, without those items)
            // opened. The items come from the beginner achievement 1009 (a first rare draw): received from the beginner list, then
            // taken from the box, where the server credits ticket 3 and limited gem 2 (the day's) and draws the lottery ticket, whose win it keeps for the next login.
            string items = Run(folder, "call OnClickNextPage;frames 300;call LoadSceneFromString ?scene=SceneGacha&to=1800;frames 200;call OnClickSelectRareGasha;frames 30;call OnClickGashaStart;frames 300;"
                + "drag 300 600 300 100;frames 100;call OpenBeginnerAchievement;frames 200;call OnClickSelectAchievementsReward;frames 100;call OnClickAchievementReceive;frames 100;"
                + "call OnClickBackButton;frames 60;call OnClickBackButton;until Home_Home;call OnClickPresentBox;frames 200;call OnClickAllGetPresent;frames 100");
            Assert.Contains("[page] ScenePresentBox PresentBox_AllConfirm", items);
            // At the next login Home opens the win (it names the lottery and its prize; its close goes on to the descriptions, seen),
            // then the ticket's and the gem's alerts; the news is not opened again.
            string state = Path.Combine(folder, "p", "server-state.json");
            const string Close = "call OnClickDescriptionEvent;frames 60;";
            string popups = Run(folder, "call OnClickNextPage;frames 300;show;" + Close + "call OnClickDialogYes;frames 60;call OnClickDialogYes;frames 60");
            InOrder(popups, "[page] TutorialManager Tutorial_DescriptionDisplay", "[show]", "[call] TutorialPageManager.OnClickDescriptionEvent",
                "[page] CommonManager Common_DialogWindow", "[call] CommonPageManager.OnClickDialogYes", "[page] CommonManager Common_CustumDialogWindow", "[call] CommonPageManager.OnClickDialogYes", "[page] CommonManager Common_In");
            Assert.DoesNotContain("Common_DialogWindow", popups.Substring(0, popups.IndexOf("[show]")));
            InOrder(popups.Substring(popups.IndexOf("[show]")), "lottery_name_1system_1075", "common_name_463", "system_564");
            Assert.DoesNotContain("WebView", popups);
            Assert.Contains("\"u_lottery_win\":{\"1\":{}}", File.ReadAllText(state));
            // Seen, they do not open again: the next login opens only the ticket's alert (its date is kept in memory).
            string again = Run(folder, "call OnClickNextPage;frames 300;call OnClickDialogYes;frames 60");
            Assert.DoesNotContain("WebView", again);
            Assert.DoesNotContain("Tutorial_DescriptionDisplay", again);
            Assert.Contains("[page] CommonManager Common_DialogWindow", again);
            Assert.DoesNotContain("Exception", popups + again);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
