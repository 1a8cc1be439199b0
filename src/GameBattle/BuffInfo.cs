/*
 * Drives a buff action through three phases, one step per Update. Start creates a BuffUnitData
 * animation whose completion callback BuffEnd applies attack-up, protect and barrier to the units
 * matching up to three character ids. The Buff phase then runs a ResultUpdate over the units
 * BuffEnd returned, and End finishes the action. While an animation or result updater is active,
 * Update only advances that and returns.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameBattle
{
  public class BuffInfo : ActionManager.ActionInfo
  {
    public enum BuffPhase
    {
      Start,
      Buff,
      End,
    }
    private BuffPhase phase;
    /// <summary>
    /// A zero id means the slot is unused.
    /// </summary>
    private uint characterId0;
    private uint characterId1;
    private uint characterId2;
    private int atkUpValue;
    private int atkUpTurn = 1;
    private int protectValue;
    private int protectTurn = 1;
    private int barrierValue;
    private int barrierTurn = 1;
    private CharacterUnit.BuffUnitData buff;
    private ResultUpdate resultUpdater;
    private List<CharacterUnit> targets;

    public BuffInfo(
      uint characterId0, uint characterId1, uint characterId2,
      int atkUpValue, int atkUpTurn, int protectValue, int protectTurn, int barrierValue, int barrierTurn)
    {
      this.phase = BuffPhase.Start;
      this.characterId0 = characterId0;
      this.characterId1 = characterId1;
      this.characterId2 = characterId2;
      this.atkUpValue = atkUpValue;
      this.atkUpTurn = atkUpTurn;
      this.protectValue = protectValue;
      this.protectTurn = protectTurn;
      this.barrierValue = barrierValue;
      this.barrierTurn = barrierTurn;
    }

    /// <summary>
    /// Returns true while a buff animation exists, including the frame it finishes, so the next
    /// phase starts one frame later.
    /// </summary>
    bool BuffUpdate()
    {
      if (buff == null)
      {
        return false;
      }
      if (buff.Update())
      {
        buff = null;
      }
      return true;
    }

    /// <summary>
    /// Passed as the BuffUnitData callback, so targets are filled only when that callback runs;
    /// this must happen before the Buff phase builds the ResultUpdate.
    /// </summary>
    void BuffEnd()
    {
      targets = new List<CharacterUnit>();
      if (characterId0 != 0)
      {
        targets.AddRange(GameManager.instance.BuffEmUnit(characterId0, atkUpValue, atkUpTurn, protectValue, protectTurn, barrierValue, barrierTurn));
      }
      if (characterId1 != 0)
      {
        targets.AddRange(GameManager.instance.BuffEmUnit(characterId1, atkUpValue, atkUpTurn, protectValue, protectTurn, barrierValue, barrierTurn));
      }
      if (characterId2 != 0)
      {
        targets.AddRange(GameManager.instance.BuffEmUnit(characterId2, atkUpValue, atkUpTurn, protectValue, protectTurn, barrierValue, barrierTurn));
      }
    }

    /// <summary>
    /// Same pattern as BuffUpdate for the result display.
    /// </summary>
    bool ResultUpdate()
    {
      if (resultUpdater == null)
      {
        return false;
      }
      if (resultUpdater.Update())
      {
        resultUpdater = null;
      }
      return true;
    }

    protected override bool Start()
    {
      return true;
    }

    protected override void Update()
    {
      if (BuffUpdate())
      {
        return;
      }
      if (ResultUpdate())
      {
        return;
      }
      switch (phase)
      {
      case BuffPhase.Start:
        buff = new CharacterUnit.BuffUnitData(unit, BuffEnd);
        phase = BuffPhase.Buff;
        break;
      case BuffPhase.Buff:
        resultUpdater = new ResultUpdate(targets);
        phase = BuffPhase.End;
        break;
      case BuffPhase.End:
        SetEnd();
        break;
      }
    }
  }
}
