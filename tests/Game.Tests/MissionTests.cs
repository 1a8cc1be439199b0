using System;
using System.IO;
using System.Text.Json;
using Xunit;

public class MissionTests
{
    const string ToMission = "call OnClickNextPage;frames 300;call OnClickStoryMission;frames 200;call OnClickSelectStoryStage;frames 100;call OnClickSelectStoryMission;frames 100;";
    const string ToLocation = "call OnClickSoloMode;until Friend_Top_Support;frames 30;call OnClickSelectFriend;until Location_Top_mission_Solo_Setting;frames 200;";

    /// <summary>A's solo start of the first story mission with B's unit as helper: with too little stamina its row opens the
    /// stamina recovery, whose no goes on to the play mode, where the server refuses the start and the game's dialog leads back
    /// to the title; the recovery's yes spends a jewel and goes on to the play mode, and the start spends the mission's stamina on
    /// the server (the team changed by the deck arrow is kept there) and goes through SceneBattleLoader to SceneBattle; with no
    /// jewel the recovery's yes opens its jewel error, whose no goes back to the list.
    /// Between them, the special-attack window lists the second event stage's units, from its button and from the unit
    /// menu (the first stage's entry, expired, shows none), whose stage row opens that stage's missions and starts one (left to the next login), the level button gives the game's "no stages" dialog, whose OK goes back to the story, and the trial
    /// list's row opens its stage's news and leads to the trial mission's play mode (its row, not a hidden list's: the side
    /// story's lists sit under their pages' roots). Then, after the debug page's clear of the normal
    /// missions, the side story's list (its banner art served: no network error page), the level button to its hard list
    /// and the hard stage's mission start as the story's (the team list first rolls to the main team, which the start waits for).</summary>
    [Fact]
    public void SoloStartSpendsStamina()
    {
        string folder = Path.Combine(Path.GetTempPath(), "mission-test-" + Guid.NewGuid().ToString("N"));
        string statePath = Path.Combine(folder, "state.json");
        try
        {
            var (a, asA) = StartTests.RegisterTwo(folder);
            string refused = StartTests.Run(a, ToMission + "call OnClickDialogNo;until Mission_PlayMode;frames 30;" + ToLocation + "call OnClickMissionStartButton;until Common_ConfirmDialogWindow;frames 30;call OnClickConfirmDialogYes;until SceneTitle", asA);
            StartTests.InOrder(refused, "[page] SceneMission Mission_StaminaRecovery\n", "[call] CommonPageManager.OnClickDialogNo\n", "[page] SceneMission Mission_PlayMode\n");
            int start = refused.IndexOf("[call] LocationPageManager.OnClickMissionStartButton");
            Assert.True(start > 0, refused);
            Assert.Contains("[page] CommonManager Common_ConfirmDialogWindow", refused.Substring(start));
            Assert.Contains("[scene] SceneTitle", refused.Substring(start));
            Assert.Equal(20u, Player(statePath).GetProperty("u_status").GetProperty("stamina").GetUInt32());

            string trial = StartTests.Run(a, "call OnClickNextPage;frames 300;call LoadSceneFromString ?scene=SceneMission&to=1406;until Mission_Event_Stage;frames 100;call OnClickSelectEventStage 1;until Mission_Event_Mission;"
                + "call OnClickTokkouButton;until Common_TokkouCharaListWithDetail;frames 30;show;call OnClickBackButton;frames 30;call OnClickBackButton;until Mission_Event_Stage;frames 100;call OnClickSelectEventStage 0;until Mission_Event_Mission;"
                + "call OnClickTokkouButton;frames 30;call LoadSceneFromString ?scene=SceneMission&to=1401;frames 200;call OnClickLevelChangeButton;frames 100;"
                + "call OnClickConfirmDialogYes;frames 60;call OnClickTrialButton;frames 100;"
                + "call OnClickDisableOpenNews;frames 60;call OnClickWebviewClose;frames 60;call OnClickSelectEventStage 0;frames 150;call OnClickSelectEventMission;frames 100;"
                + "call LoadSceneFromString ?scene=SceneUnitMenu&to=1200;until UnitMenu_Top;frames 100;call OnClickSelectUnitMenu;until Common_TokkouCharaListWithStage;frames 30;show;"
                + "call OnClickItem;until Common_TokkouCharaStage;frames 30;call OnClickItem 2;until Mission_Event_Mission;frames 30;show;call OnClickSelectEventMission;until Mission_PlayMode;frames 30;" + ToLocation + "call OnClickMissionStartButton;until Battle_Main", asA);
            // The second event stage's special attack (units 1 and 2, in force) opens its window from the stage's button,
            // listing them by detail, and from the unit menu's row, by stage; the first stage's, expired, gives that stage no
            // button and its unit (3) no row. The unit's stage row opens stage 102's missions (the trial stage chosen before) and starts 20201.
            StartTests.InOrder(trial, "[call] TokkouButton.OnClickTokkouButton\n", "[page] CommonManager Common_TokkouCharaListWithDetail\n", "  firstName: unit_name_2\n", "  firstName: unit_name_1\n",
                "host: SceneMission has no handler OnClickTokkouButton\n", "[page] CommonManager Common_TokkouCharaListWithStage\n", "  firstName: unit_name_2\n", "  firstName: unit_name_1\n",
                "[page] CommonManager Common_TokkouCharaStage\n", "[scene] SceneMission\n", "  name: mission_name_20201\n", "  stageName: stage_name_102\n", "[scene] SceneBattle\n");
            Assert.Contains("\"mission_start\":{\"mission_id\":20201,", File.ReadAllText(statePath));
            int byStage = trial.IndexOf("[page] CommonManager Common_TokkouCharaListWithStage");
            Assert.DoesNotContain("unit_name_3", trial.Substring(byStage, trial.IndexOf("[call]", byStage) - byStage));
            // The hard list has no stage before the story's stage 1 is cleared (the tutorial's cleared stage is no story stage).
            StartTests.InOrder(trial, "[call] MissionPageManager.OnClickLevelChangeButton\n", "[page] CommonManager Common_ConfirmDialogWindow\n",
                "[call] CommonPageManager.OnClickConfirmDialogYes\n", "[page] SceneMission Mission_Story_Stage_Normal\n");
            Assert.True(trial.Contains("WebView page: news 1"), trial);
            Assert.Contains("[page] SceneMission Mission_Event_Mission_Trial\n", trial);
            StartTests.InOrder(trial, "[call] InfiniteScrollEventMissionListItem.OnClickSelectEventMission\n", "[page] SceneMission Mission_PlayMode");
            string started = StartTests.Run(a, ToMission.Replace("frames 300;", "until Common_DialogWindow;call OnClickDialogNo;until Common_CustumDialogWindow;call OnClickCustumDialogYes;until Home_Home;frames 100;") + "call OnClickDialogYes;until Common_ConfirmDialogWindow;frames 30;call OnClickConfirmDialogYes;until Mission_PlayMode;frames 30;" + ToLocation + "call OnClickDeckRightButton;frames 100;call OnClickMissionStartButton;until Battle_Main", asA);
            int loader = started.IndexOf("[scene] SceneBattleLoader");
            Assert.True(loader > 0, started);
            Assert.Contains("[scene] SceneBattle\n", started.Substring(loader));
            var player = Player(statePath);
            Assert.Equal(5u, player.GetProperty("u_status").GetProperty("stamina").GetUInt32());
            Assert.Equal(49u, player.GetProperty("u_status").GetProperty("stone_free").GetUInt32());
            Assert.Equal(1, player.GetProperty("u_chara_team_mission").GetProperty("2").GetProperty("main_team_flag").GetInt32());
            string side = StartTests.Run(a, "call OnClickNextPage;frames 300;call OnClickDialogNo;frames 30;call OnClickCustumDialogYes;frames 300;call LoadSceneFromString ?scene=SceneDebugAPI&to=90000;frames 100;"
                + "call OnClickModItem;frames 20;call OnClickModItemSelectJewel;frames 20;input itemNumInput 0;call OnClickModItemInputOK;frames 60;call OnClickFrameConfirmWindowYes;frames 30;"
                + "call LoadSceneFromString ?scene=SceneMission&to=1401;frames 200;call OnClickSelectStoryStage;frames 100;call OnClickSelectStoryMission;frames 100;call OnClickDialogYes;until Common_CustumDialogWindow;frames 30;call OnClickCustumDialogNo;until Mission_Story_Mission_Normal;"
                + "call LoadSceneFromString ?scene=SceneDebugAPI&to=90000;frames 100;call OnClickOpenNormalMission;frames 60;call OnClickFrameConfirmWindowYes;frames 30;"
                + "call LoadSceneFromString ?scene=SceneMission&to=1406;frames 200;call OnClickSideStoryButton;frames 100;call OnClickLevelChangeButton;frames 100;call OnClickSelectHardStage;frames 100;call OnClickSelectHardMission;frames 100;"
                + "call OnClickSoloMode;until Friend_Top_Support;frames 30;call OnClickSelectFriend;until Location_Top_mission_Solo_Setting;frames 200;call OnClickMissionStartButton;until Battle_Main", asA);
            StartTests.InOrder(side, "[page] SceneMission Mission_StaminaRecovery\n", "[call] CommonPageManager.OnClickDialogYes\n", "[page] SceneMission Mission_StaminaRecoveryJewelError\n",
                "[call] CommonPageManager.OnClickCustumDialogNo\n", "[page] SceneMission Mission_Story_Mission_Normal\n");
            Assert.DoesNotContain("Common_NetworkError", side);
            Assert.Contains("[page] SceneMission Mission_Story_Mission_SideStoryHard\n", side);
            Assert.Contains("[scene] SceneBattle\n", side);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    /// <summary>The first player's state on the server.</summary>
    static JsonElement Player(string statePath)
    {
        using var doc = JsonDocument.Parse(File.ReadAllText(statePath));
        foreach (var account in doc.RootElement.EnumerateObject())
            if (account.Value.GetProperty("player_id").GetUInt64() == 1) return account.Value.GetProperty("player").Clone();
        throw new InvalidOperationException("no first player");
    }
}
