using System.Linq;
using BattleScript;
using Xunit;

public class BattleRuleTests
{
    /// <summary>The attribute chart: 1 beats 2, 2 beats 3, 3 beats 1; 4 and 5 only beat each other; out of range is neutral or no rule.</summary>
    [Fact]
    public void AttributeChartGivesTheAdvantage()
    {
        const float boost = 2f;     // AttrTwice (1 until the battle loads its data) times the boost
        Assert.Equal(boost, GameBattle.GameUtility.AttributeConflict(1, 2, boost, false));
        Assert.Equal(boost, GameBattle.GameUtility.AttributeConflict(2, 3, boost, false));
        Assert.Equal(boost, GameBattle.GameUtility.AttributeConflict(3, 1, boost, false));
        Assert.Equal(1f, GameBattle.GameUtility.AttributeConflict(2, 1, boost, false));
        Assert.Equal(1f, GameBattle.GameUtility.AttributeConflict(2, 2, boost, false));
        Assert.Equal(boost, GameBattle.GameUtility.AttributeConflict(4, 5, boost, false));
        Assert.Equal(1f, GameBattle.GameUtility.AttributeConflict(4, 1, boost, false));
        Assert.Equal(1f, GameBattle.GameUtility.AttributeConflict(1, 0, boost, false));
        Assert.Null(GameBattle.GameUtility.AttributeConflict(0, 1, boost, false));
    }

    /// <summary>Skill scripts: entries split on '&amp;' and ':', names match without case or '_', unknown names are skipped, '%' is a fraction.</summary>
    [Fact]
    public void SkillScriptIsParsed()
    {
        var details = new Param("Attack:x1.5&&Heal:30&NoSuchEffect:1&ABS_ATTACK:25%&").ToList();

        Assert.Equal(new[] { ScriptType.Attack, ScriptType.Heal, ScriptType.AbsAttack }, details.Select(d => d.type));
        Assert.Equal(1.5f, details[0].Rate(0));
        Assert.Equal(30, details[1].Fix(0));
        Assert.Equal(0.25f, details[2].Rate(0));
        Assert.True(details[2].current);
        Assert.False(details[0].current);
    }
}
