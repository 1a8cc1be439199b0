/*
 * Finishes immediately: the first Update calls EscapeSet on the unit and ends the action.
 */
using UnityEngine;

namespace GameBattle
{
  /// <summary>
  /// 逃げるタイプの情報
  /// </summary>
  public class EscapeInfo : ActionManager.ActionInfo
  {
    public EscapeInfo()
    {
    }

    void MoveEnd()
    {
      unit.EscapeSet();
    }

    protected override bool Start()
    {
      return true;
    }

    protected override void Update()
    {
      unit.EscapeSet();
      SetEnd();
    }

    /// <summary>
    /// Marks the action to ignore waiting once it has ended.
    /// </summary>
    protected override void AddEnd()
    {
      _isIgnoreWait = true;
    }
  }
}
