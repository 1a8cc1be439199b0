using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using BattleCompute;
using BattleScript;
using UnityEngine;
using Xunit;

[Collection("Singletons")]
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
        // Each effect reports its own type: the speed-up below a HP share is not the attack-up's, nor the added critical
        // damage rank the critical damage factor.
        Assert.Equal(new[] { ScriptType.AtkUpHPLessThan, ScriptType.SpdUpHPLessThan, ScriptType.CriticalDamageUp, ScriptType.AddCriticalDamageUp },
            new Param("AtkUpHPLessThan:30%:2&SpdUpHPLessThan:30%:20%&CriticalDamageUp:x1.5&AddCriticalDamageUp:1:2").Select(d => d.type));
    }

    /// <summary>A connect skill whose units must have none of its states (limited 3, "other than"; here attributes 1 and 2):
    /// units of attributes 3 and 4 pass; a unit of either attribute stops it, the first listed as the last.</summary>
    [Fact]
    public void OtherThanConnectSkillStopsOnAnyOfItsStates()
    {
        var ed = SingleObject<ExternalData>.instance;
        var skill = new ConnectSkill { id = 1, stateType = 2, stateParamId = "1,2", limited = 3 };
        Unit Of(int attr) => new Unit { id = 1, attr = attr };
        Assert.Equal(2, ed.ConnectSkillMatch(skill, Of(3), Of(4)).Length);
        Assert.Empty(ed.ConnectSkillMatch(skill, Of(3), Of(2)));
        Assert.Empty(ed.ConnectSkillMatch(skill, Of(3), Of(1)));
    }

    /// <summary>Damage with buffs: a skill that raises its user's attack (ATK_UP, the '_' puts it on the user, rank 2 for
    /// 3 turns) buffs the user before its hit, which then deals 4/3 (the player parameters' rank 2) of the plain attack's; a
    /// two-hit skill on a target that counters the attribute sends half of each hit back.</summary>
    [Fact]
    public void AttackUpRaisesTheHit()
    {
        // The hit's random draws (the critical roll) come from the battle's GameManager; the buff ranks from the player parameters.
        var gm = (GameManager)RuntimeHelpers.GetUninitializedObject(typeof(GameManager));
        typeof(GameManager).GetField("rMT", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(gm, new Utility.RandomMT(1));
        typeof(CharacterUnitCompute).GetField("gGm", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, gm);
        BuffStatus.DefaultSetting();
        ICalculateObject user = Fighter(false), enemy = Fighter(true);
        var compute = new CharacterUnitCompute();
        compute.SetOwner(user);

        compute.SetScriptDetail("attack:x1");
        compute.DamageComputes(new[] { enemy }, null, false, null, Vector2.zero);
        Assert.Equal(100, enemy.computeResult.damage.mainE);

        compute.SetScriptDetail("ATK_UP:2:3&attack:x1");
        compute.DamageComputes(new[] { enemy }, null, false, null, Vector2.zero);
        Assert.Equal(134, enemy.computeResult.damage.mainE);
        Assert.Equal(3, user.buff.GetBuff(BuffType.AtkUp).getTurn);

        // A two-hit skill (AttackLink x1, x1) on a target that counters its attribute (half back): each hit is cancelled
        // and half of it goes back to the attacker.
        enemy.ability.attrCounter[0] = 0.5f;
        compute.SetScriptDetail("AttackLink:1:1");
        compute.DamageComputes(new[] { enemy }, null, false, null, Vector2.zero);
        Assert.Equal(0, enemy.computeResult.damage.mainE);
        Assert.Equal(2 * 67, user.computeResult.counterDmg[enemy]);
    }

    /// <summary>A fighter as the damage code reads it: 100 power, no defence, attribute 1, its own buffs and passives.</summary>
    static ICalculateObject Fighter(bool defender)
    {
        var passive = new PassiveStatus();
        passive.ResetBuffResult();
        var fighter = DispatchProxy.Create<ICalculateObject, BattleTests.Module>();
        ((BattleTests.Module)(object)fighter).values = new (string, object)[] {
            ("get_computeResult", new ComputeResult()), ("get_buff", new BuffStatus()), ("get_passive", passive),
            ("get_ability", new AbilityBuff(string.Empty)), ("get_isDefender", defender), ("get_attribute", 1), ("get_power", 100),
            ("get_atkRate", 1f), ("get_riseRate", 1f), ("get_defRate", 1f), ("get_criticalDamage", 1f) };
        return fighter;
    }
}
