/*
 * Plays a change animation on the acting unit, and when it completes, ChangeEnd asks GameManager
 * to change that unit into the given character at the given level; the action ends on the frame
 * after the animation reports done.
 */
using UnityEngine;

namespace GameBattle
{
  public class ChangeInfo : ActionManager.ActionInfo
  {
    uint characterId;
    private uint level = 1;
    private CharacterUnit.ChangeUnitData change;

    public ChangeInfo(uint characterId, uint level)
    {
      this.characterId = characterId;
      this.level = level;
    }

    /// <summary>
    /// Returns true while the animation exists, including the frame it completes.
    /// </summary>
    bool ChangeUpdate()
    {
      if (change == null)
      {
        return false;
      }
      if (change.Update())
      {
        change = null;
      }
      return true;
    }

    void ChangeEnd()
    {
      GameManager.instance.ChangeEmUnit(unit, characterId, level);
    }

    protected override bool Start()
    {
      change = new CharacterUnit.ChangeUnitData(unit, ChangeEnd);
      return true;
    }

    protected override void Update()
    {
      if (ChangeUpdate())
      {
        return;
      }
      SetEnd();
    }
  }
}
