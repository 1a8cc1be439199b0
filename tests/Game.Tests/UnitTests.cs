using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

/// <summary>The unit screens, each from a player who registered (the tutorial's draw) and had the debug page add two more units (1, 4, 5
/// and 6 of the same kind, 1 in a team; the list's default sort, rarity up, puts 2 and 3 first): the list's taps lead to the mix, whose level-up the server makes, the evolution and the sell.</summary>
public class UnitTests : IClassFixture<UnitTests.Player>, IDisposable
{
    public class Player : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "unit-test-" + Guid.NewGuid().ToString("N"));
        public Player()
        {
            StartTests.Register(Folder);
            const string add = "call OnClickAddChara;frames 30;input inputCharaId 1;frames 10;call OnClickAddCharaStart;frames 60;";
            StartTests.Run(Folder, "call OnClickNextPage;frames 300;call LoadSceneFromString ?scene=SceneDebugAPI&to=90002;frames 100;" + add + add);
        }
        public void Dispose() => Directory.Delete(Folder, true);
    }

    readonly string folder = Path.Combine(Path.GetTempPath(), "unit-test-" + Guid.NewGuid().ToString("N"));

    public UnitTests(Player player)
    {
        foreach (var file in Directory.GetFiles(player.Folder, "*", SearchOption.AllDirectories))
        {
            var to = Path.Combine(folder, Path.GetRelativePath(player.Folder, file));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(file, to);
        }
    }

    public void Dispose() => Directory.Delete(folder, true);

    /// <summary>The player as the server keeps it.</summary>
    JsonElement Status()
    {
        foreach (var a in JsonDocument.Parse(File.ReadAllText(Path.Combine(folder, "p", "server-state.json"))).RootElement.EnumerateObject()) return a.Value.GetProperty("player");
        throw new InvalidOperationException("no player");
    }

    /// <summary>The mix: unit 4 as the base, 5 and 6 as materials; the game asks about the abilities and the rare
    /// materials, the server levels 4 up to its maximum for 100 coins a material and level, adds the materials' luck
    /// (1 each, of its kind) as the page showed it before the mix, and the materials go; next goes back to the mix page
    /// (the base's level, its maximum, and the material board shown), over which the game offers the evolution of the
    /// unit at its maximum level (Common_CharaNextStepWindow), whose yes opens it. Then the debug page adds two of
    /// unit 2, and the mix of one with the other, of its kind and evolution tree, gains an ability: its effect plays and
    /// ends, the level counts up to 20 with the luck 2, and next goes on to the mix page.</summary>
    [Fact]
    public void MixLevelsTheBaseUpWithTwoMaterials()
    {
        const string add = "call OnClickAddChara;frames 30;input inputCharaId 2;frames 10;call OnClickAddCharaStart;frames 60;";
        string run = StartTests.Run(folder, "call OnClickNextPage;frames 300;call LoadSceneFromString ?scene=SceneUnit&to=1217;frames 200;call OnClickSelectChara 3;frames 200;"
            + "call OnClickSelectMaterialCharas;frames 200;call OnClickSelectChara 4;call OnClickSelectChara 5;frames 10;call OnClickMixAddMultiCommit;frames 200;show;"
            + "call OnClickMixStartButton;frames 100;call OnClickDialogYes;frames 100;call OnClickMixRareConfirmOk;frames 300;show;until beforeLevelLabel:system_576;frames 10;"
            + "call OnClickNext;until Common_CharaNextStepWindow;show;call OnClickCharaNextStepYesButton;until Evolve_Top;"
            + "call LoadSceneFromString ?scene=SceneDebugAPI&to=90002;frames 100;" + add + add + "call LoadSceneFromString ?scene=SceneUnit&to=1217;frames 200;call OnClickSelectChara 4;frames 200;"
            + "call OnClickSelectMaterialCharas;frames 200;call OnClickSelectChara 5;frames 10;call OnClickMixAddMultiCommit;frames 200;call OnClickMixStartButton;frames 100;"
            + "call OnClickDialogYes;frames 100;call OnClickMixRareConfirmOk;until beforeLevelLabel:20;until next:124;frames 10;show;call OnClickNext;until Mix_Top;show");
        Assert.Contains("[page] SceneMix Mix_RareConfirm", run);
        Assert.Contains("[page] SceneUnitDetail UnitDetail_Mix_UXView", run);
        StartTests.InOrder(run, "[show] scene SceneMix page Mix_Top", "LuckLabel: 2\n", "[show] scene SceneUnitDetail page UnitDetail_Status_Mix", "LuckLabel: 2\n",
            "[page] CommonManager Common_CharaNextStepWindow", "[show] scene SceneMix page Mix_Top", "currentLevel: system_576\n", "ExpLabel: 0\n", "oneDialog_Text: system_1062\n",
            "[page] SceneEvolve Evolve_Top", "[show] scene SceneUnitDetail page UnitDetail_Status_Mix", "beforeLevelLabel: 20\n", "LuckLabel: 2\n", "[show] scene SceneMix page Mix_Top");
        Assert.DoesNotContain("Common_NetworkError", run);
        var player = Status();
        Assert.Equal(20, player.GetProperty("u_chara").GetProperty("4").GetProperty("chara_level").GetInt32());
        Assert.Equal(2, player.GetProperty("u_chara").GetProperty("4").GetProperty("luck").GetInt32());
        // The materials went: units 1 to 4 and the one unit 2 left, which gained the ability.
        Assert.Equal(5, player.GetProperty("u_chara").EnumerateObject().Count());
        var gained = player.GetProperty("u_chara").EnumerateObject().Single(c => c.Value.GetProperty("chara_id").GetInt32() == 2).Value;
        Assert.Equal((20, 2, 1), (gained.GetProperty("chara_level").GetInt32(), gained.GetProperty("luck").GetInt32(), gained.GetProperty("ability_count").GetInt32()));
        Assert.Equal(9700, player.GetProperty("u_status").GetProperty("coin").GetInt32());
    }

    /// <summary>The evolution of unit 4 at its maximum level: with 9800 coins after the mix the game greys its button out
    /// (not enough coin); after the debug page sets the coin to 10000 it evolves 4 into unit 2 on the server, which takes
    /// the recipe's five materials and 10000 coins. Then the materials' list: its unit 90 awakens into 91 (chara/awakematerial),
    /// refused by the game at 0 coins, done after the debug page sets the coin to 10000. First the header's help on the evolution's
    /// and the limit break's lists opens each list's entry (4/1, 4/8 of homehelpdata2) and closes.</summary>
    [Fact]
    public void EvolveNeedsTheCoinAndTakesTheMaterials()
    {
        const string evolve = "call LoadSceneFromString ?scene=SceneUnit&to=1221;frames 200;call OnClickSelectChara 2;frames 200;show;";
        const string material = "call LoadSceneFromString ?scene=SceneUnit&to=1221;frames 200;call OnClickMaterialButton;frames 200;call OnClickSelectChara 0;frames 200;show;";
        const string help = "call OnClickHelpButton;frames 60;call OnClickCloseOtherMenuHelpDescription;frames 60;";
        string run = StartTests.Run(folder, "call OnClickNextPage;frames 300;call LoadSceneFromString ?scene=SceneUnit&to=1221;frames 200;" + help
            + "call LoadSceneFromString ?scene=SceneUnit&to=1222;frames 200;" + help + "call LoadSceneFromString ?scene=SceneUnit&to=1217;frames 200;call OnClickSelectChara 3;frames 200;"
            + "call OnClickSelectMaterialCharas;frames 200;call OnClickSelectChara 4;call OnClickSelectChara 5;frames 10;call OnClickMixAddMultiCommit;frames 200;"
            + "call OnClickMixStartButton;frames 100;call OnClickDialogYes;frames 100;call OnClickMixRareConfirmOk;frames 100;" + evolve
            + "call LoadSceneFromString ?scene=SceneDebugAPI&to=90002;frames 100;call OnClickModItem;frames 30;call OnClickModItemSelectCoin;frames 30;"
            + "input itemNumInput 10000;call OnClickModItemInputOK;frames 60;" + evolve + "call OnClickEvolveButton;until UnitDetail_Status_Evolve;"
            + material + "call LoadSceneFromString ?scene=SceneDebugAPI&to=90002;frames 100;call OnClickModItem;frames 30;call OnClickModItemSelectCoin;frames 30;"
            + "input itemNumInput 10000;call OnClickModItemInputOK;frames 60;" + material + "call OnClickEvolveButton;until UnitDetail_Status_Evolve;"
            + "call LoadSceneFromString ?scene=SceneUnit&to=1201;frames 200;call OnClickSelectChara 0;frames 200;call LoadSceneFromString ?scene=SceneUnit&to=1219;frames 200;show");
        int mix = run.IndexOf("[page] SceneUnit Unit_MixSelect");
        StartTests.InOrder(run.Substring(0, mix), "[page] SceneUnit Unit_EvolveSelect", "[call] SceneLabelContents.OnClickHelpButton", "[page] CommonManager Common_OtherMenu_HelpDescription",
            "[page] CommonManager Transit_NONE", "[page] SceneUnit Unit_ExceedLimitSelect", "[call] SceneLabelContents.OnClickHelpButton", "[page] CommonManager Common_OtherMenu_HelpDescription", "[page] CommonManager Transit_NONE");
        Assert.DoesNotContain("Exception", run.Substring(0, mix));
        int poor = run.IndexOf("[page] SceneEvolve Evolve_Top"), rich = run.IndexOf("[page] SceneEvolve Evolve_Top", poor + 1), end = run.IndexOf("OnClickMaterialButton");
        // The material awakening: unit 90 with two more of it into 91, for 200 coins (the button greyed at 0 coins as the evolution's above).
        int none = run.IndexOf("[page] SceneEvolve Evolve_Top", end), paid = run.IndexOf("[page] SceneEvolve Evolve_Top", none + 1);
        Assert.True(none > 0 && paid > none, run);
        Assert.Contains("PriceLabel: 200", run.Substring(none, paid - none));
        Assert.Contains("[page] SceneUnitDetail UnitDetail", run.Substring(paid));
        Assert.True(poor > 0 && rich > poor, run);
        Assert.Contains("label: comnon_name_494", run.Substring(poor, rich - poor));
        Assert.Contains("label: common_name_369", run.Substring(rich, end - rich));
        // The evolution's show, then its result.
        Assert.Matches("(?s)SceneUnitDetail UnitDetail_Evolve_UXView\n.*SceneUnitDetail UnitDetail_Status_Evolve\n", run.Substring(rich, end - rich));
        Assert.Contains("[page] SceneUnitDetail UnitDetail_Status\n", run.Substring(paid));
        Assert.Contains("albumNum: 6/6", run);
        Assert.DoesNotContain("Common_NetworkError", run);
        Assert.DoesNotContain("is inactive", run);
        var player = Status();
        Assert.Equal(2, player.GetProperty("u_chara").GetProperty("4").GetProperty("chara_id").GetInt32());
        Assert.Equal(9800, player.GetProperty("u_status").GetProperty("coin").GetInt32());
        Assert.Equal(0, player.GetProperty("u_chara_material").GetProperty("90").GetProperty("num").GetInt32());
        Assert.Equal(1, player.GetProperty("u_chara_material").GetProperty("91").GetProperty("num").GetInt32());
    }

    /// <summary>The location's all-change starts from the team (units 2, 1 and 3, cost 18 of 30): unit 4 tapped comes
    /// into the free place (26), unit 5 would go over the cost and is refused; the commit sets the team, and the position change's
    /// drags swap its first two, the second and the fourth, then the second and the third, which the server keeps when the location is left.</summary>
    [Fact]
    public void AllChangeSetsTheTeamWithinItsCost()
    {
        string run = StartTests.Run(folder, "call OnClickNextPage;frames 300;call LoadSceneFromString ?scene=SceneLocation&to=1500;frames 200;call OnClickUnitMemberAllChangeButton;frames 200;show;"
            + "call OnClickSelectChara 3;call OnClickSelectChara 4;frames 10;show;call OnClickAddMultiCommit;frames 200;"
            + "call OnClickUnitPositionChangeButton;frames 60;drag 320 789 320 1100;drag 320 789 320 687;drag 320 687 320 483;drag 320 687 320 585;frames 30;show;call OnClickUnitPositionChangeButton;frames 60;call OnClickBackButton;frames 200");
        Assert.Contains("TotalCostMax: 18/30", run);
        Assert.Contains("TotalCostMax: 26/30", run.Substring(run.IndexOf("OnClickSelectChara")));
        // The position change: unit 2's icon dropped off the card changes nothing, onto unit 4's (cost 8) swaps them; then
        // it goes from the second place over the third onto the fourth, over 10 frames, and swaps with unit 3 there; then
        // unit 3 from the second onto the third, which lies over the middle of the screen.
        Assert.Equal("8", System.Text.RegularExpressions.Regex.Match(run, @"(?s)320,687\n.*?CostValue: (\d)").Groups[1].Value);
        var team = Status().GetProperty("u_chara_team_mission").GetProperty("1");
        Assert.Equal("4 1 3 2 0", string.Join(" ", new[] { 1, 2, 3, 4, 5 }.Select(i => team.GetProperty("member" + i + "_chara_no").GetInt32())));
    }

    /// <summary>A unit's detail from the list (a unit 1, the third icon) shows its field and buddy skills' name and explanation keys and its connect skill's (the window of the units it connects with too) and goes back to the list. The sell: a unit 1 chosen (the first icon, the list sorted by attack, down, as the unit list was), the rare warning and the sell confirmation answered yes; the server pays its
    /// price and the list is rebuilt from the units left. Before it, the unit list sorted by attack.</summary>
    [Fact]
    public void SellPaysForTheChosenUnit()
    {
        string run = StartTests.Run(folder, "call OnClickNextPage;frames 300;call LoadSceneFromString ?scene=SceneUnit&to=1201;frames 200;call OnClickSelectChara 2;until UnitDetail_Status;frames 30;show;"
            + "call OnClickConnectSkillButton;frames 30;call OnClickConnectSkillDetail;frames 30;call OnClickTabLeftButton;frames 10;show;call OnClickNested2WindowButton;frames 30;show;call OnClickNested1WindowButton;frames 30;"
            + "call OnClickBackButton;until Unit_Top;frames 60;call OnClickSortButton;frames 60;"
            + "call OnClickSortCategory 2;call OnClickSortOrderDown;call OnClickSortFilterDecision;frames 60;show;"
            + "call LoadSceneFromString ?scene=SceneUnit&to=1223;frames 200;show;call OnClickSelectChara 0;frames 10;"
            + "call OnClickSellAddMultiCommit;frames 100;call OnClickMixRareConfirmOk;frames 100;call OnClickCharaListConfirmOk;frames 200;show");
        // The unit list's sort window, attack down: the four of unit 1 (attack 100), then the two of unit 3 (80).
        Assert.Contains("[page] SceneUnit Unit_Top", run.Substring(run.IndexOf("[page] SceneUnitDetail UnitDetail_Status")));
        StartTests.InOrder(run, "[show] scene SceneUnitDetail page UnitDetail_Status", "beforeMaxLevelLabel: 20\n", "fieldSkillName: field_skill_name_1\n  fieldSkillInfo: field_skill_explanation_1\n");
        StartTests.InOrder(run, "[show] scene SceneUnitDetail page UnitDetail_Status", "buddySkillName: buddy_skill_name_1\n  buddySkillInfo: buddy_skill_explanation_1\n", "[show] scene SceneUnit page Unit_Top");
        // Its connect skills' window lists the unit's connect skill by its name and explanation keys; the row opens the units
        // it connects with, headed by its name and state keys and its one tab (range 1), whose left arrow does nothing.
        StartTests.InOrder(run, "[call] CommonConnectSkillListItem.OnClickConnectSkillDetail", "[call] UnitDetailTabUnitWindowHeader.OnClickTabLeftButton",
            "  titleLabel: connect_skill_name_1\n  stateLabel: connect_skill_state_explanation_1\n  tabLabel: system_828\n", "[call] CommonPageManager.OnClickNested2WindowButton",
            "  titleLabel: connect_skill_name_1\n  detailLabel: connect_skill_explanation_1\n", "[call] CommonPageManager.OnClickNested1WindowButton");
        Assert.Contains("sortlabel: 100\n  sortlabel: 100\n  sortlabel: 100\n  sortlabel: 100\n  sortlabel: 80\n  sortlabel: 80\n", run);
        Assert.Contains("haveNum: [ffffff]6[-]/100", run);
        Assert.Contains("[page] SceneUnit Unit_SellConfirm", run);
        Assert.Contains("haveNum: [ffffff]5[-]/100", run.Substring(run.IndexOf("OnClickCharaListConfirmOk")));
        var player = Status();
        Assert.Equal(5, player.GetProperty("u_chara").EnumerateObject().Count());
        Assert.Equal(10300, player.GetProperty("u_status").GetProperty("coin").GetInt32());

        // With the list full (its maximum lowered to the 5 units left), the way to the missions opens the list-full dialog,
        // whose sell button leads here; back then leaves the sell list as it does when the sell list is opened otherwise.
        string path = Path.Combine(folder, "p", "server-state.json");
        File.WriteAllText(path, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(path), "\"chara_list_max\":[0-9]+", "\"chara_list_max\":5"));
        string full = StartTests.Run(folder, "call OnClickNextPage;frames 300;call LoadSceneFromString ?scene=SceneMission&to=1401;frames 200;"
            + "call onClickFulldialogDel;frames 200;call OnClickBackButton;frames 200");
        StartTests.InOrder(full, "[page] CommonManager Common_CharaListFullDialogWindow", "[page] SceneUnit Unit_SellAddMulti",
            "[call] UnitPageManager.OnClickBackButton", "[page] SceneUnitMenu UnitMenu_Top");
    }
}
