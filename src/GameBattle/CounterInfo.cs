/*
 * Runs a counterattack by the acting unit against the alive units in its
 * computeResult.counterList. Start resets results and refreshes passive status on both sides, then
 * calls CounterCompute; if no target is alive the action does not start. Update steps through the
 * phases: teleport to each target in turn for multi-attack motions, otherwise attack in place;
 * then return to the map position, commit the computed damage, show the results and restore the
 * buff display. Any teleport move in progress runs before the phase switch.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameBattle
{
  /// <summary>
  /// 反撃情報
  /// </summary>
  public class CounterInfo : ActionManager.ActionInfo
  {
    enum CounterPhase
    {
      Start,
      Teleport,
      Attack,
      AttackEnd,
      Compute,
      Result,
      End
    };
    private CounterPhase phase;
    /// <summary>
    /// Index of the next target to teleport to, counting down; -1 means no more teleports.
    /// </summary>
    private int teleport = -1;
    private List<CharacterUnit> targets;
    private CharacterUnit.TeleportUnitData move;
    private ResultUpdate result;
    private CharacterUnit dirTarget;
    private Vector2 startDir = Vector2.zero;

    public CounterInfo()
    {
    }

    /// <summary>
    /// Called when the teleport arrives: faces the unit against the target's direction and starts
    /// the attack animation.
    /// </summary>
    bool Attack()
    {
      unit.dirInverse = dirTarget.dir;
      unit.AnimAttack();
      return false;
    }

    bool Idle()
    {
      unit.dir = startDir;
      unit.AnimIdle();
      return false;
    }

    /// <summary>
    /// Unlike the other update helpers, this returns false on the frame the move finishes, so the
    /// phase switch runs in that same frame.
    /// </summary>
    bool MoveUpdate()
    {
      if (move == null)
      {
        return false;
      }
      if (move.Update())
      {
        move = null;
      }
      return (move == null) ? false : true;
    }

    protected override bool Start()
    {
      var ai = unit.attackInfo;
      targets = new List<CharacterUnit>();
      foreach (CharacterUnit target in unit.computeResult.counterList)
      {
        if (target.isAlive)
        {
          target.computeResult.Reset();
          target.UpdatePassiveStatus();
          targets.Add(target);
        }
      }
      unit.computeResult.Reset();
      unit.UpdatePassiveStatus();
      
      unit.SetChainHitEffect(false);
      bool battle = false;
      // Only alive targets were added above, so this is false exactly when the list is empty.
      foreach (var target in targets)
      {
        if (target.isAlive)
        {
          battle = true;
          break;
        }
      }
      if (battle == false)
      {
        return false;
      }
      EmitChainEffect(unit, false);
      ai.compute.CounterCompute(targets.ConvertAll<BattleCompute.ICalculateObject>(u => u));
      // For example, with three targets and a multi-attack motion this starts at 2 and visits
      // targets 2, 1 and 0 in that order.
      teleport = unit.isMultiAttackMotion() ? (targets.Count - 1) : -1;
      phase = CounterPhase.Start;
      return true;
    }

    protected override void Update()
    {
      if (MoveUpdate())
      {
        return;
      }
      switch (phase)
      {
      case CounterPhase.Start:
        GameManager.instance.StartDamageLabel();
        unit.buffVisible = false;
        if (0 <= teleport)
        {
          phase = CounterPhase.Teleport;
        }
        else
        {
          phase = CounterPhase.Attack;
          unit.AnimAttack();
        }
        break;
      case CounterPhase.Teleport:
        dirTarget = targets[teleport--];
        move = new CharacterUnit.TeleportUnitData(unit, dirTarget.viewPosition, Attack);
        phase = CounterPhase.Attack;
        unit.SetUserTargets(dirTarget);
        break;
      case CounterPhase.Attack:
        // Waits for the attack animation to end, then either teleports to the next target or
        // finishes attacking.
        if (!unit.isPlay())
        {
          if (0 <= teleport)
          {
            phase = CounterPhase.Teleport;
          }
          else
          {
            phase = CounterPhase.AttackEnd;
          }
        }
        break;
      case CounterPhase.AttackEnd:
        // After teleporting, the view position differs from the map position, so the unit
        // teleports back and goes idle on arrival.
        if (unit.viewPosition != unit.mapPosition)
        {
          move = new CharacterUnit.TeleportUnitData(unit, unit.mapPosition, Idle);
        }
        else
        {
          unit.AnimIdle();
        }
        phase = CounterPhase.Compute;
        break;
      case CounterPhase.Compute:
        // Damage is committed only after all animations have played, and the damage labels are
        // closed right after.
        unit.attackInfo.compute.ComputeCommit();
        GameManager.instance.EndDamageLabel();
        phase = CounterPhase.Result;
        result = new ResultUpdate(targets);
        break;
      case CounterPhase.Result:
        if (result.Update())
        {
          phase = CounterPhase.End;
        }
        break;
      case CounterPhase.End:
        unit.buffVisible = true;
        SetEnd();
        break;
      }
    }
  }
}
