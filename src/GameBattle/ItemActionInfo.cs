/*
 * Runs a potion item use in phases, one per Update. The unit's map position is set to selectPos at
 * Start, the view walks there, then the item is used and selectCall runs. An optional effect is
 * then played under a blind screen that exempts the targets, followed by zoom reset and endCall.
 * The caller supplies the behaviour through the public delegates, and any that are null are
 * skipped; targetCall is called whenever effectCreate returns an effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameBattle
{
  /// <summary>
  /// 特効薬アクション
  /// </summary>
  public class ItemActionInfo : ActionManager.ActionInfo
  {
    public enum Phase
    {
      Start,
      Move,
      MoveEnd,
      Select,
      EffectIn,
      EffectOut,
      EffectEnd,
      End,
    }

    public BattleItemPotion item;
    public Action selectCall;
    public Func<bool> waitCall;
    public Func<SpriteEffectController> effectCreate;
    public Action labelPointCall;
    public Action endCall;
    public Func<IEnumerable<CharacterUnit>> targetCall;

    private Phase phase;
    private GameManager gm;
    private CharacterUnit.IUnitData move;
    private SpriteEffectController effect;
    private int efLabelId;
    public Vector2 selectPos = Vector2.zero;

    public ItemActionInfo()
    {
    }

    /// <summary>
    /// Skips the walk when the view is already at selectPos; otherwise it moves there and idles on
    /// arrival.
    /// </summary>
    void UnitRun()
    {
      if (unit.viewPosition == selectPos)
      {
        return;
      }
      move = new CharacterUnit.MoveUnitData(
        unit,
        unit.viewPosition,
        selectPos,
        true,
        u => { u.AnimIdle(); }
        );
    }

    protected override bool Start()
    {
      gm = GameManager.instance;
      UnitRefresh();
      // The logical position changes at once, while the view catches up through UnitRun in the
      // Move phase.
      unit.mapPosition = selectPos;
      return true;
    }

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

    protected override void Update()
    {
      if (MoveUpdate())
      {
        return;
      }
      switch (phase)
      {
      case Phase.Start:
        phase = Phase.Move;
        break;
      case Phase.Move:
        UnitRun();
        phase = Phase.MoveEnd;
        break;
      case Phase.MoveEnd:
        if (item != null && item.isUseItem())
        {
          item.UseItem();
        }
        if (selectCall != null)
        {
          selectCall();
        }
        phase = Phase.Select;
        break;
      case Phase.Select:
        // 開始
        if (waitCall != null && waitCall())
        {
          break;
        }
        if ((effect = (effectCreate == null) ? null : effectCreate()) != null)
        {
          effect.PlayEffectLabelNext(ref efLabelId);
          unit.ParentLinkController(effect);
          // The units returned by targetCall are exempt from the blind.
          _noBlindTargets = targetCall().ToList();
          BeginBlindScreen();
          // ターゲットにセルフが含まれていない場合、ブラインドの影響を受ける事になるのでブラインドを解除
          if (!_noBlindTargets.Contains(unit))
          {
            unit.BlindRestart();
          }
        }
        phase = Phase.EffectIn;
        break;
      case Phase.EffectIn:
        // The Unity bool check on effect is false when no effect was created.
        if (effect)
        {
          // アニメチェック
          if (effect.isPlay())
          {
            break;
          }

          // 明示的なラベル指定あり
          if (effect.IsLabelData())
          {
            effect.PlayEffectLabelNext(ref efLabelId);
          }

          effect.SetPlayEndDestroy(true);
          effect.SetDestroyEndCallback(() => EndBlindScreen());
        }
        if (labelPointCall != null)
        {
          labelPointCall();
        }
        phase = Phase.EffectOut;
        break;
      case Phase.EffectOut:
        // Waits until the effect object has been destroyed by its play-end setting, or has failed
        // to load; in the load-failure case it is destroyed here.
        if (effect && !effect.IsLoadFailed())
        {
          break;
        }
        if (effect)
        {
          GameObject.Destroy(effect.cachedGameObject);
        }
        gm.SafeZoomReset();
        phase = Phase.EffectEnd;
        break;
      case Phase.EffectEnd:
        if (endCall != null)
        {
          endCall();
        }
        phase = Phase.End;
        break;
      case Phase.End:
        SetEnd();
        break;
      }
    }
  }
}
