using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using IModuleAccessor = GameBattle.GameUtility.IModuleAccessor;

public class BattleTests
{
    /// <summary>A solo start of the first story mission (A, with B's unit as helper, after the shop's stamina recovery and
    /// 90 exp from the debug page), given up from the menu (its settings' volume kept first); an event mission lost, continued and lost again, declined;
    /// then the first again: the battle loads its map, units and enemies, opens its main page and, played by two taps on
    /// the skill icon (the special attack, whose name shows as it plays; one on a unit whose turn it is not first) and drags
    /// (each turn's unit dragged to the touch area's top edge below the enemies; no auto), goes to its clear and the result
    /// screen without a fault; the result pays the mission's coins, keeps its sub-missions, raises A's rank, shows the
    /// helper met for the first time (after the drop view of the unit dropped and the drop complete's reward dialog), sends
    /// him a friend request and goes home.</summary>
    [Fact]
    public void SoloBattlePlaysToItsResultAndHome()
    {
        string folder = Path.Combine(Path.GetTempPath(), "battle-test-" + Guid.NewGuid().ToString("N"));
        try
        {
            var (a, asA) = StartTests.RegisterTwo(folder);
            StartTests.Run(a, StartTests.StaminaRecovery + ";call LoadSceneFromString ?scene=SceneDebugAPI&to=90002;frames 100;call OnClickAddPlayerExp;frames 30;input addExpInput 90;call OnClickAddPlayerExpInputOk;frames 60", asA);
            const string start = "call OnClickNextPage;until Home_Home;call OnClickStoryMission;until Mission_Story_Stage_Normal;call OnClickSelectStoryStage;until Mission_Story_Mission_Normal;call OnClickSelectStoryMission;until Mission_PlayMode;"
                + "call OnClickSoloMode;until Friend_Top_Support;call OnClickSelectFriend;until Location_Top_mission_Solo_Setting;call OnClickMissionStartButton;until Battle_Main;frames 300;";
            // Given up from the menu (the back button), its dialog's no first: the server ends the mission, the game goes
            // home; the stamina is recovered again there. The battle's first back opens the menu, which pauses the battle: a
            // drag changes nothing; back on the main page the battle goes on, and the next drag plays the turn. The menu's
            // settings open the common settings dialog; its OK keeps the BGM volume set there and goes back to the menu.
            // The debug page then leaves A one jewel, which the continue below spends.
            string giveUp = StartTests.Run(a, start + "call OnClickBackButton;frames 30;show;drag 128 420 260 964;frames 300;show;call OnClickBackButton;frames 30;drag 128 420 260 964;frames 300;show;"
                + "call OnClickBackButton;frames 30;call OnClickSetting;frames 30;input BgmSlider 0.25;call OnClickSettingOkButton;frames 30;call OnClickGiveUp;frames 30;call OnClickDialogNo;frames 30;call OnClickGiveUp;frames 30;"
                + "call OnClickDialogYes;until Home_Home;" + StartTests.StaminaRecovery.Substring("call OnClickNextPage;frames 300;".Length) + ";" + Jewels(1), asA);
            Assert.Matches(@"\[call\] BattlePageManager.OnClickBackButton\n((?!\[call\]).*\n)*\[page\] SceneBattle Battle_Menu\n", giveUp);
            // The prologue's end left the common wipe in; the battle's start takes it out, as every scene's start does.
            int shown = giveUp.IndexOf("[scene] SceneBattle\n");
            StartTests.InOrder(giveUp, "[scene] SceneStoryPlayer\n", "[scene] SceneBattle\n", "[show] scene SceneBattle page Battle_Menu\n");
            Assert.DoesNotContain("TransitionWipe", giveUp.Substring(shown, giveUp.IndexOf("[scene] SceneHome", shown) - shown));
            StartTests.InOrder(giveUp, "[page] SceneBattle Battle_Menu\n", "[drag]", "[call] BattlePageManager.OnClickBackButton\n", "[page] SceneBattle Battle_Main\n", "[drag]");
            var field = Regex.Matches(giveUp, @"(  (unit|enemy) hp .*\n)+");
            Assert.Equal(field[0].Value, field[1].Value);
            Assert.NotEqual(field[1].Value, field[2].Value);
            StartTests.InOrder(giveUp, "[page] SceneBattle Battle_Main\n", "[page] SceneBattle Battle_Menu\n", "[page] SceneBattle Battle_OtherMenu_Setting\n", "[page] CommonManager Common_OtherMenu_Setting\n",
                "[call] CommonPageManager.OnClickSettingOkButton\n", "[page] SceneBattle Battle_Menu\n", "[page] SceneBattle Battle_GiveUpConfirm\n");
            StartTests.InOrder(giveUp, "[page] SceneBattle Battle_GiveUpConfirm\n", "[page] CommonManager Common_DialogWindow\n", "[call] CommonPageManager.OnClickDialogNo\n", "[page] SceneBattle Battle_Menu");
            Assert.Matches(@"OnClickDialogYes\n(.*\n)*\[scene\] SceneHome", giveUp);
            Assert.DoesNotContain("mission_start", File.ReadAllText(Path.Combine(folder, "state.json")));
            // Lost: the event mission 20102's enemies (1002) beat the team in their first turn (or their second, whose drag
            // the continue page takes as nothing); the continue page's yes and
            // its confirmation's have the server take the jewel and refill the team. Lost again with no jewel, the yes opens
            // the jewel purchase over the battle (its list; a product's purchase is unpaid: the game's cancel dialog), whose
            // close comes back to the confirmation in the same battle; its no gives the mission up.
            string lost = StartTests.Run(a, "call OnClickNextPage;until Home_Home;call OnClickEventMission;until Mission_Event_Stage;call OnClickSelectEventStage;until Mission_Event_Mission;call OnClickSelectEventMission;until Mission_PlayMode;"
                + "call OnClickSoloMode;until Friend_Top_Support;call OnClickSelectFriend;until Location_Top_mission_Solo_Setting;call OnClickMissionStartButton;until Battle_Main;frames 100;drag 320 300 90 250;until Battle_Continue 900;drag 320 300 90 250;until Battle_Continue 900;call OnClickDialogYes;frames 60;"
                + "call OnClickCustumDialogYes;frames 200;show;drag 320 300 550 250;frames 300;drag 320 300 90 250;until Battle_Continue 900;drag 320 300 90 250;until Battle_Continue 900;call OnClickDialogYes;frames 60;"
                + "call OnClickCustumDialogYes;frames 200;show;call OnClickSelectPurchase;frames 60;call OnClickConfirmDialogYes;frames 30;call OnClickCancelOKButton;frames 60;show;call OnClickDialogNo;until Home_Home;"
                + Jewels(47) + ";" + StartTests.StaminaRecovery.Substring("call OnClickNextPage;frames 300;".Length), asA);
            StartTests.InOrder(lost, "[page] SceneBattle Battle_ContinueConfirm\n", "[page] CommonManager Common_CustumDialogWindow\n", "[call] CommonPageManager.OnClickCustumDialogYes\n");
            Assert.Contains("  unit hp 1102 at", lost);
            int purchase = lost.IndexOf("[call] JewellPurchaseListItem.OnClickSelectPurchase\n"), back = lost.IndexOf("[call] PurchasePageManager.OnClickCancelOKButton\n");
            Assert.True(purchase > 0 && back > purchase, lost);
            Assert.Contains("[show] scene SceneBattle page Battle_ContinueConfirm\n", lost.Substring(lost.LastIndexOf("[show]", purchase)));
            Assert.Contains("  name: 10\n", lost.Substring(lost.LastIndexOf("[show]", purchase), purchase - lost.LastIndexOf("[show]", purchase)));
            StartTests.InOrder(lost.Substring(purchase), "[page] CommonManager Common_ConfirmDialogWindow\n", "[call] PurchasePageManager.OnClickCancelOKButton\n",
                "[page] CommonManager Common_DialogWindow\n", "[show] scene SceneBattle page Battle_ContinueConfirm\n", "[call] CommonPageManager.OnClickDialogNo\n", "[scene] SceneHome");
            Assert.DoesNotContain("  name: 10\n", lost.Substring(back, lost.IndexOf("[call] CommonPageManager.OnClickDialogNo", back) - back));
            Assert.DoesNotContain("[scene]", lost.Substring(lost.IndexOf("[scene] SceneBattle\n") + 1, lost.IndexOf("[call] CommonPageManager.OnClickDialogNo", back) - lost.IndexOf("[scene] SceneBattle\n") - 1));
            Assert.Contains("  BgmSlider: 0.25\n", lost);
            Assert.Matches(@"\[page\] SceneBattle Battle_Continue\n(.*\n)*\[call\] CommonPageManager.OnClickDialogNo\n(.*\n)*\[scene\] SceneHome", lost);
            Assert.Contains("\"stone_free\":46,", File.ReadAllText(Path.Combine(folder, "state.json")).Replace(" ", ""));
            string run = StartTests.Run(a, start + "drag 213 121 213 121 20;frames 10;drag 107 121 107 121 20;frames 10;show;drag 320 300 290 964;frames 100;drag 533 121 533 121 20;frames 10;show;call OnClickBackButton;frames 30;"
                + "drag 533 121 533 121 1;frames 5;drag 107 121 107 121 1;frames 5;drag 107 121 107 121 1;frames 5;drag 128 420 260 1100;frames 100;show;drag 128 420 260 964;frames 60;show;frames 240;show;"
                + string.Concat(Enumerable.Repeat("drag 320 300 290 964;frames 300;", 8))
                + "call OnClickConfirmDialogYes;frames 30;call OnClickDialog;frames 30;call OnClickStartDropAction;frames 100;" + string.Concat(Enumerable.Repeat("drag 360 600 360 600 1;frames 60;", 3))
                + "until Common_PaymentItem 900;call OnClickPaymentItemOk;frames 30;drag 360 600 360 600 1;frames 60;call OnClickRequestOK;frames 30;call OnClickFriendDialogYes;frames 60;call OnClickConfirmDialogYes;frames 30;call SetMoveNextScecen;frames 100", asA);
            int battle = run.IndexOf("[scene] SceneBattle\n");
            Assert.True(battle > 0, run);
            string inBattle = run.Substring(battle);
            Assert.Contains("[page] SceneBattle Battle_Main", inBattle);
            // A long press on a unit's plate opens its detail (its skill and special attack), which holds the field: a drag
            // there plays no turn, a long press on another plate shows that one's; the back closes it and the battle goes
            // on. A long press between the plates opens nothing.
            int detail = inBattle.IndexOf("[page] SceneBattle Battle_CharaDetail\n");
            Assert.True(detail > inBattle.IndexOf("[drag] 213,121 -> 213,121\n") && inBattle.IndexOf("[drag] 107,121 -> 107,121\n") > detail, inBattle);
            StartTests.InOrder(inBattle.Substring(detail), "[show] scene SceneBattle page Battle_CharaDetail\n", "charaName: unit_name_3\n", "charaName2: unit_name2_3\n", "skillName: skill_name_4\n", "[drag] 320,300 -> 290,964\n",
                "[show] scene SceneBattle page Battle_CharaDetail\n", "charaName: unit_name_1\n", "charaName2: unit_name2_1\n", "skillName: skill_name_1\n", "sSkillName: skill_name_2\n",
                "unit hp 1102 at 128 421 (turn), chakra 2, Attack, icon 107 121\n", "[call] BattlePageManager.OnClickBackButton\n", "[page] SceneBattle Battle_Main\n", "[drag] 533,121 -> 533,121\n");
            // A drag released outside the touch area is the game's cancel: the front unit (at 128 420) keeps its turn. The
            // next takes it to an enemy, which loses HP; the next drags start
            // on empty ground, which takes the turn's unit. The drag after the victory sends the result and opens the
            // reward page; the server holds the mission as cleared.
            // A tap on the icon of a unit whose turn it is not changes nothing; two on the turn's unit's, its special attack
            // (chakra 2, two bars of 1), which beats the enemy in its reach and spends the chakra.
            Assert.Contains("  unit hp 1102 at 128 421 (turn), chakra 2, Secret, icon 107 121\n  unit hp 1102 at 256 421, chakra 1, Attack,", inBattle);
            int skill = inBattle.IndexOf("[drag] 128,420 -> 260,964\n");
            string secret = inBattle.Substring(skill, inBattle.IndexOf("[drag]", skill + 1) - skill);
            // Its name shows over the field as its motion starts.
            Assert.Contains("  cutInLabel: skill_name_2\n", secret.Substring(0, secret.LastIndexOf("[show]")));
            Assert.Single(Regex.Matches(secret.Substring(secret.LastIndexOf("[show]")), "  enemy hp "));
            Assert.Matches("chakra [01], Attack, icon 107 121", secret);
            Assert.Contains("[page] SceneBattleResult BattleResult_MainReward", inBattle);
            Assert.DoesNotContain("Exception", inBattle);
            string state = File.ReadAllText(Path.Combine(folder, "state.json")).Replace(" ", "");
            Assert.Contains("\"10101\":{\"mission_id\":10101,\"clear_flag\":1", state);
            // Its maxCoin (300) paid, and its sub-mission "no continue" kept.
            Assert.Contains("\"coin\":10300,", state);
            Assert.Matches(@"""10101"":\{(""\d+"":\{[^}]*\},)*""101012"":", state);
            // The drop drawn at the start (unit 3, carried by an enemy) shows in the drop view, whose taps end it; A holds it.
            Assert.Matches(@"OnClickStartDropAction\n(.*\n)*\[drag\] (.*\n)*\[page\] SceneBattleResult BattleResult_FirstMeeting", inBattle);
            Assert.Contains("\"5\":{\"chara_no\":5,\"chara_exp\":0,\"growth_count\":0,\"favorite_flag\":0,\"chara_id\":3,", state);
            // The drop is the mission's one drop unit (its missionDropComplete): the server's record sets its slot and, all
            // slots set, the complete, whose reward it puts in the box; the result shows it in its dialog after the drops.
            Assert.Contains("\"u_mission_drop_complete\":{\"10101\":{\"mission_id\":10101,\"drop_normal_1_flag\":1,\"drop_normal_2_flag\":0,\"drop_normal_3_flag\":0,\"drop_luck_flag\":0,\"drop_complete_flag\":1}}", state);
            Assert.Contains("\"message_title\":\"Dropcomplete\",\"message_detail\":\"\",\"num\":5,\"type\":2,\"pflag\":0,", state);
            StartTests.InOrder(inBattle, "OnClickStartDropAction\n", "[page] CommonManager Common_PaymentItem\n", "[call] CommonPageManager.OnClickPaymentItemOk\n", "[page] SceneBattleResult BattleResult_FirstMeeting");
            // 90 + 25 exp end rank 1 (100): rank 2, and its stamina (31) is full.
            Assert.Contains("\"player_exp\":115,\"player_rank\":2", state);
            Assert.Contains("\"stamina\":31,", state);
            // The counted rewards hand on to the helper met (B), whose row's request the server has from A (waiting, 2);
            // the next button goes home.
            int met = inBattle.IndexOf("[page] SceneBattleResult BattleResult_FirstMeeting");
            Assert.True(met > 0 && inBattle.IndexOf("[page] SceneBattleResult BattleResult_Friend_RequestConfirm") > met, inBattle);
            Assert.Contains("\"friend\":{\"2\":{\"friend_status\":2,", state);
            Assert.Contains("[scene] SceneHome", inBattle.Substring(met));

            // The side story's mission 70101 plays map 6, whose heal potion (full level) comes out after the first turn
            // where the second unit's drag (128 600) takes it: the team's HP, lowered by the enemies' first answer, is full
            // again before their next.
            string item = StartTests.Run(a, "call OnClickNextPage;frames 300;call OnClickStoryMission;frames 200;call OnClickSideStoryButton;frames 100;call OnClickSelectStoryStage;frames 100;call OnClickSelectStoryMission;frames 100;"
                + "call OnClickSoloMode;frames 200;call OnClickSelectFriend;frames 200;call OnClickMissionStartButton;until Battle_Main;until damageCount:connect_skill_battle_effect_1:10 300;show;"
                + "drag 107 121 107 121 20;frames 10;show;drag 320 121 320 121 20;call OnClickCSkillTab;frames 10;show;call CloseCharaDetail;frames 300;drag 128 420 500 700;frames 300;show;drag 256 420 128 600;frames 40;show;"
                + "call ChangeAuto;until m_nameText:story_1_name;show;frames 200;show", asA);
            int taken = item.LastIndexOf("[drag] 256,420 -> 128,600");
            Assert.True(taken > 0, item);
            Assert.DoesNotMatch("  unit hp 1102 at 256 421 \\(turn\\)", item.Substring(0, taken));
            Assert.Contains("  unit hp 1102 at 128 600 (turn)", item.Substring(taken));
            // Its auto battle goes on to map 7, whose boss wave plays the talk (story 1) over the battle; the common wipe that
            // the talk's end brings in goes out again as the battle goes on.
            StartTests.InOrder(item.Substring(taken), "[call] GameManager.ChangeAuto\n", "  m_nameText: story_1_name\n", "[show] scene SceneBattle page Battle_Main\n");
            Assert.DoesNotContain("TransitionWipe", item.Substring(item.LastIndexOf("[show]")));
            Assert.DoesNotContain("m_nameText", item.Substring(item.LastIndexOf("[show]")));
            Assert.DoesNotContain("Exception", item.Substring(item.IndexOf("[scene] SceneBattle\n")));
            // Unit 1's connect skill connects with the team at the start: its battle effect's key shows over it. A held icon opens
            // the unit's battle detail: unit 3's connect skills are none (the game's notice), unit 1's its connect skill's keys.
            StartTests.InOrder(item, "[page] SceneBattle Battle_Main\n", "  damageCount: connect_skill_battle_effect_1:10\n", "[drag] 107,121 -> 107,121\n", "  charaName: unit_name_3\n",
                "  warningLabel: common_name_728\n", "[call] BattleCharaDetail.OnClickCSkillTab\n", "  charaName: unit_name_1\n",
                "  detailLabel: connect_skill_explanation_1\n  numberLabel: 1\n  titleLabel: connect_skill_name_1\n", "[page] SceneBattle Battle_Main\n", "[drag] 128,420 -> 500,700\n");
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    /// <summary>The debug page's setting of A's jewels (free).</summary>
    static string Jewels(int n) => "call LoadSceneFromString ?scene=SceneDebugAPI&to=90002;frames 100;call OnClickModItem;frames 30;call OnClickModItemSelectJewel;frames 20;input itemNumInput " + n + ";call OnClickModItemInputOK;frames 60";

    /// <summary>An enemy's choice of target: the nearest (or farthest) unit other than the one it names, or the one with
    /// the least HP.</summary>
    [Fact]
    public void AIChoosesItsTarget()
    {
        var near = Unit(new Vector2(10, 0), 300);
        var far = Unit(new Vector2(0, 200), 50);
        var self = Unit(Vector2.zero, 10);
        var units = new[] { far, self, near };

        Assert.Same(near, GameBattle.GameUtility.GetNearTarget(Vector2.zero, units, self));
        Assert.Same(far, GameBattle.GameUtility.GetFarTarget(Vector2.zero, units, self));
        Assert.Same(self, GameBattle.GameUtility.GetLowHPTarget(Vector2.zero, units));
        Assert.Same(far, GameBattle.GameUtility.GetLowHPTarget(Vector2.zero, new[] { near, far }));
    }

    /// <summary>The rule an enemy's AI data chooses (aidata as the download loads it): its first state aims at the lowest
    /// HP; its interrupt, at half HP or less, switches to a state that takes the wave's default (the farthest unit); that
    /// state's action done, with no way on, the pattern starts over at its first state.</summary>
    [Fact]
    public void AIDataChoosesTheTargetRule()
    {
        var pattern = ("[{\"m_id\":7,\"m_AIPatternList\":["
            + "{\"m_SeqId\":0,\"m_StateType\":1,\"m_AIPattenData\":[{\"m_Type\":{\"m_AIType\":3}},"
            + "{\"m_SubStateType\":{\"m_AISubStateType\":1},\"m_Transit\":{\"m_Type\":1,\"m_Next\":[{\"m_Num\":50,\"m_Id\":1}]}}]},"
            + "{\"m_SeqId\":1,\"m_StateType\":0,\"m_AIPattenData\":[{\"m_Type\":{\"m_AIType\":-1}}]}]}]").ListJsonUtilityToObject<AIPattern.AIPatternList>()[0];
        var enemy = DispatchProxy.Create<AIPattern.IAIPatternChara, Module>();
        void Hp(float ratio) => ((Module)(object)enemy).values = new (string, object)[] { ("get__HpRatio", ratio), ("get__DefaultAI", AIPattern.AIType.Type.FarTarget) };
        Hp(0.6f);
        var ai = new AIPattern.AIPatternController(enemy, pattern);
        Assert.Equal(AIPattern.AIType.Type.LowHP, ai.GetAIType());
        Assert.False(ai.UpdateSubState());

        Hp(0.5f);
        Assert.True(ai.UpdateSubState());
        Assert.Equal(AIPattern.AIType.Type.FarTarget, ai.GetAIType());

        ai.OnFinishAction();
        ai.UpdateState();
        Assert.Equal(AIPattern.AIType.Type.LowHP, ai.GetAIType());
    }

    /// <summary>A unit of the battle as the target search reads it: its place on the map and its HP.</summary>
    static IModuleAccessor Unit(Vector2 mapPosition, int hp)
    {
        var unit = DispatchProxy.Create<IModuleAccessor, Module>();
        ((Module)(object)unit).values = new (string, object)[] { ("get_mapPosition", mapPosition), ("get_hp", hp) };
        return unit;
    }

    public class Module : DispatchProxy
    {
        internal (string name, object value)[] values;
        protected override object Invoke(MethodInfo method, object[] args) =>
            values.FirstOrDefault(v => v.name == method.Name).value ?? (method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null);
    }
}
