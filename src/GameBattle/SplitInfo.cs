/*
 * Plays a split animation on the acting unit, and on completion slot 0 changes that unit into
 * another character, while slots 1 and 2 create new units with a level and max count. The action
 * ends on the frame after the animation reports done.
 */
using UnityEngine;

namespace GameBattle
{
  public class SplitInfo : ActionManager.ActionInfo
  {
    uint characterId0;
    uint characterId1;
    uint characterId2;
    private CharacterUnit.SplitUnitData split;

    private uint level0 = 1;
    private uint level1 = 1;
    private uint level2 = 1;

    /// <summary>
    /// Slot 0 has no max, because it changes the existing unit instead of creating one.
    /// </summary>
    private uint max1 = 1;
    private uint max2 = 1;

    public SplitInfo(
      uint characterId0, uint level0,
      uint characterId1, uint level1, uint max1,
      uint characterId2, uint level2, uint max2)
    {
      this.characterId0 = characterId0;
      this.characterId1 = characterId1;
      this.characterId2 = characterId2;
      this.level0 = level0;
      this.level1 = level1;
      this.level2 = level2;
      this.max1 = max1;
      this.max2 = max2;
    }

    bool SplitUpdate()
    {
      if (split == null)
      {
        return false;
      }
      if (split.Update())
      {
        split = null;
      }
      return true;
    }

    /// <summary>
    /// A zero character id skips that slot; the change happens before the creations.
    /// </summary>
    void SplitEnd()
    {
      if (characterId0 != 0)
      {
        GameManager.instance.ChangeEmUnit(unit, characterId0, level0);
      }
      if (characterId1 != 0)
      {
        GameManager.instance.CreateEmUnit(unit, characterId1, level1, max1);
      }
      if (characterId2 != 0)
      {
        GameManager.instance.CreateEmUnit(unit, characterId2, level2, max2);
      }
    }

    protected override bool Start()
    {
      split = new CharacterUnit.SplitUnitData(unit, SplitEnd);
      return true;
    }

    protected override void Update()
    {
      if (SplitUpdate())
      {
        return;
      }
      SetEnd();
    }
  }
}
