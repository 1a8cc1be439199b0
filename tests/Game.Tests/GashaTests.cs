using System;
using System.IO;
using Xunit;

public class GashaTests
{
    /// <summary>The gacha's top labels its units by their name keys, field skills and skills. An event draw: its show, whose lever is pulled, its result, the new unit's detail and back to the gacha, where
    /// the jewels it cost are gone; the ticket gacha with no tickets of the kind asked shows the game's refusal.</summary>
    [Fact]
    public void EventDrawRunsThroughItsResult()
    {
        string folder = Path.Combine(Path.GetTempPath(), "gasha-test-" + Guid.NewGuid().ToString("N"));
        try
        {
            StartTests.Register(folder);
            string run = StartTests.Run(folder, "call OnClickNextPage;frames 300;call LoadSceneFromString ?scene=SceneGacha&to=1800;frames 200;"
                + "show;call OnClickSelectEventGasha Event;frames 30;show;call OnClickGashaStart;frames 60;"
                + "drag 360 900 360 200 10;frames 150;drag 360 600 360 600 1;frames 60;drag 360 600 360 600 1;frames 160;call OnClickNext;frames 100;"
                + "call OnClickSelectEventGasha Event;frames 30;show;call OnClickBackTicketGashaConfirm;frames 60;call OnclickSerectTicketGasha Ticket 0;frames 30;show");
            int view = run.IndexOf("[scene] SceneGashaView"), result = run.IndexOf("[scene] SceneGachaResult"), back = run.LastIndexOf("[scene] SceneGacha\n");
            Assert.True(0 < view && view < result && result < back, run);
            // The rare gacha's units (2 and 3) are labelled by their name keys, their cards by their field skill's explanation key.
            StartTests.InOrder(run, "charaName: unit_name_2\n", "fieldInfo: field_skill_explanation_1\n", "charaName: unit_name_3\n", "fieldInfo: field_skill_explanation_1\n", "[call] GashaButton.OnClickSelectEventGasha");
            // Their cards' skill boxes show their skills' name and explanation keys (unit 2's skill 1, unit 3's skill 4).
            StartTests.InOrder(run, "charaName: unit_name_2\n", "skillName: skill_name_1\n  skillInfo: skill_explanation_1\n", "charaName: unit_name_3\n", "skillName: skill_name_4\n  skillInfo: skill_explanation_4\n", "[call] GashaButton.OnClickSelectEventGasha");
            Assert.Contains("totalJewelNum: 50 ", run.Substring(0, view));
            Assert.Contains("totalJewelNum: 48 ", run.Substring(back));
            int ticket = run.IndexOf("[call] GashaButton.OnclickSerectTicketGasha");
            Assert.DoesNotContain("error: system_269", run.Substring(0, ticket));
            Assert.Contains("error: system_654", run.Substring(ticket));
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
