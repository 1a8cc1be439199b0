/*
 * Plays a resurrect animation on the acting unit, and on completion asks GameManager to resurrect
 * the given character id; the action ends on the frame after the animation reports done.
 */
using UnityEngine;

namespace GameBattle
{
  public class ResurrectInfo : ActionManager.ActionInfo
  {
    uint characterId;
    private CharacterUnit.ResurrectUnitData resurrect;

    public ResurrectInfo(uint characterId)
    {
      this.characterId = characterId;
    }

    /// <summary>
    /// Returns true while the animation exists, including the frame it completes.
    /// </summary>
    bool ResurrectUpdate()
    {
      if (resurrect == null)
      {
        return false;
      }
      if (resurrect.Update())
      {
        resurrect = null;
      }
      return true;
    }

    void RessurectEnd()
    {
      GameManager.instance.ResurrectEmUnit(characterId);
    }

    protected override bool Start()
    {
      resurrect = new CharacterUnit.ResurrectUnitData(unit, RessurectEnd);
      return true;
    }

    protected override void Update()
    {
      if (ResurrectUpdate())
      {
        return;
      }
      SetEnd();
    }
  }
}
