/*
 * Runs the battle-screen touch handling and the floating battle labels, along with continue, heal,
 * pause gating, tutorial hints, the speed and auto toggles, and screen-space helpers. Touch input
 * is a small state machine kept in shared fields. A Touch hit-tests unit icons and stores
 * touchBuddyUnit, touchBuddyP and touchHoldTime. Later Hold/Move frames either drag toward a buddy
 * swap or count down to open a detail view, and End applies a swap or a skill toggle. Damage,
 * heal, miss and hit-count labels are built here and queued on labelMng. hitCount is reset by
 * StartDamageLabel and advanced by EmitHitLabel.
 */
using UnityEngine;
using System;
using System.Linq;
using GameUtility = GameBattle.GameUtility;

public partial class GameManager : MonoBehaviour
{
	#region gameover
	/// <summary>
	/// Only raises call_gameover; no phase change or UI work happens here.
	/// </summary>
	private void ReceiveGameOver()
	{
		call_gameover = true;
	}
	#endregion

	#region InputManager:YesNoButtonBox

	/// <summary>
	/// Dragging a buddy icon to swap needs both conditions: the process is in selection
	/// (process.selector) and the tutorial control mask allows BuddyChange. In every other case
	/// this returns false.
	/// </summary>
	private bool IsUseBuddyCheck()
	{
		if( process.selector )
		{
			if( tutorialMng.isCtrlMask( BattleTutorialManager.ControlMask.BuddyChange ) )
				return true;
		}
		return false;
	}

	#endregion

	#region InputManager

	/// <summary>
	/// Per-frame entry for the main input path. Nothing runs while updatePause is set, including
	/// the help-message refresh at the end.
	/// </summary>
	private void InputUpdate()
	{
		if( updatePause )
			return;

		var isDetail = ed.isBattleCharaDetail;

		// While a character detail view is open, touchMng gets no TouchUpdate, but
		// UnderInputUpdate still runs so the hold or release that closes the detail is seen.
		if( !isDetail )
		{
			// TouchやTapの判定
			touchMng.TouchUpdate();
		}

		// Detail表示で入る可能性があるのでupdateの前に
		UnderInputUpdate();

		if( process.selector )
		{
			// A SkillLack, SkillBind or ChangeBind warning stays on screen until helpMsg reports
			// isClose; only then does it fall through to default and get recomputed. In default
			// each later check overrides the earlier ones, so priority runs BindOperator >
			// RestrictAttack > SkillBindPoint > ExCounter > Skill/SkillSingle. For example, a unit
			// under both SkillBind and Bind shows BindOperator.
			switch( helpMsg.messageType )
			{
			case BattleHelpMessage.MessageType.SkillLack:
			case BattleHelpMessage.MessageType.SkillBind:
			case BattleHelpMessage.MessageType.ChangeBind: if( helpMsg.isClose ) goto default;	break;
			default:
				var unit = process.selectBuddy.front;

				var info = unit.paramInfo;
				var type = info.isSingle ? BattleHelpMessage.MessageType.SkillSingle : BattleHelpMessage.MessageType.Skill;

				if( info.compute.isExCounter() )
					type = BattleHelpMessage.MessageType.ExCounter;

				if( unit.buff.GetBuff( BattleCompute.BuffType.SkillBind ).isActive
						|| unit.gRes.skillBind
						)
					type = BattleHelpMessage.MessageType.SkillBindPoint;

				// RestrictAttack is chosen only when the unit's selected attack type is the plain
				// Attack, not a skill.
				if( unit.buff.isRestrictAttack()
						&& info.atkType == CharacterBase.UseAttackType.Attack
						)
					type = BattleHelpMessage.MessageType.RestrictAttack;

				if( unit.buff.isBind() )
					type = BattleHelpMessage.MessageType.BindOperator;

				helpMsg.ViewMessage( type );
				break;
			}
		}
	}
	/// <summary>
	/// Drives the touch state machine for the selected buddy pair. Touch picks the icon under the
	/// finger. Hold/Move either drags toward a buddy swap or, outside the tutorial, counts down to
	/// open the detail view. End hands off to EndTouchAction. isCharaDetail is refreshed from ed
	/// every frame before any case runs.
	/// </summary>
	private void UnderInputUpdate()
	{
		if( updateUnderPause )
			return;

		isCharaDetail = ed.isBattleCharaDetail;

		// 現BuddyE
		var buddy = process.selectBuddy;
		var input = InputManager.getInstance;

		switch( input.Action )
		{
		case InputManager.TouchAction.Touch:
			if( touchMng.isSelectUnit )
				break;

			// The icon rect is moved by the unit's transform position times half the virtual
			// screen height, which puts it in the same centre-origin, Y-flipped space as pos. With
			// a height of 1136, a unit at (0.5, -0.2) shifts the rect by (284, -113.6). Each Touch
			// also clears isBuddyChange and arms a 0.3 s hold countdown.
			var pos = input.TouchPos_Center.FlipY();
			var screenTop = SystemConfig.virtualScreenHeight * 0.5f;

			isBuddyChange = false;

			touchBuddyP = pos;
			touchBuddyUnit = null;

			// Back icons are tested first, so where a back icon and a front icon overlap, the back
			// unit wins. The first hit ends the loop.
			foreach( var unit in GetBackUnits() )
			{
				var iconRect = backIconArea;
				var rapper = ( (Vector2)unit.cacheTrans.position );
				rapper *= screenTop;
				iconRect.x += rapper.x;
				iconRect.y += rapper.y;

				if( iconRect.Contains( pos ) )
				{
					touchBuddyUnit = unit;
					
					// The drag visual starts only when the touched back icon belongs to the
					// currently selected buddy and that buddy has a back unit.
					if( IsUseBuddyCheck() )
					{
						if( buddy.back == touchBuddyUnit && buddy.isBack )
							changeMng.SetDrag( touchBuddyUnit.currentBuddy, false );
					}
					break;
				}
			}

			// Front icons are tested only when no back icon was hit.
			if( !touchBuddyUnit )
			{
				foreach( var unit in GetFrontUnits() )
				{
					var iconRect = frontIconArea;
					var rapper = ( (Vector2)unit.cacheTrans.position );
					rapper *= screenTop;
					iconRect.x += rapper.x;
					iconRect.y += rapper.y;

					if( iconRect.Contains( pos ) )
					{
						touchBuddyUnit = unit;

						if( IsUseBuddyCheck() )
						{
							if( buddy.front == touchBuddyUnit && buddy.isBack )
								changeMng.SetDrag( touchBuddyUnit.currentBuddy, true );
						}
						break;
					}
				}
			}

			// tapの場合は除外
			touchHoldTime = 0.3f;
			break;
		
		case InputManager.TouchAction.Hold:
		case InputManager.TouchAction.Move:
			// When the Touch frame hit no icon, later Hold/Move frames do nothing.
			if( touchBuddyUnit == null )
				break;
			
			if( IsUseBuddyCheck() )
			{
				// バディ更新チェック
				if( touchBuddyUnit == buddy.front
						|| touchBuddyUnit == buddy.back )
				{
					if( !isCharaDetail && buddy.isBack )
					{
						// Drag distance is measured from the touch-down point. A front icon counts
						// movement along -y and a back icon along +y. Either value is clamped to
						// 0..10.
						var move = input.TouchPos_Center.FlipY() - touchBuddyP;
						var moveScale = 0f;
						var isFront = buddy.front == touchBuddyUnit;

						if( isFront )
							moveScale = Mathf.Clamp( -move.y, 0, 10 );
						else
							moveScale = Mathf.Clamp( move.y, 0, 10 );

						// At the clamp limit of 10 the swap is committed and the touch ends at
						// once through the End case. Below the limit the drag visual gets
						// moveScale/50, so it ranges 0..0.2. For example, a front drag with move.y
						// = -4 gives moveScale 4 and Drag(0.08).
						if( 10 <= moveScale )
						{
							isBuddyChange = true;

							// その時点を発見したら終了
							goto case InputManager.TouchAction.End;
						}
						else
						{
							changeMng.Drag(touchBuddyUnit.currentBuddy, isFront, moveScale / 50f );
						}
					}
				}
			}

			// タップをしていかどうかor	通常押し攻撃
			if( !tutorialMng.isTutorial )
			{
				// A short swap drag also counts down here, so holding the icon long enough opens
				// the detail view. Once the detail view is open, the next Hold/Move frame takes
				// this branch immediately.
				touchHoldTime -= Time.deltaTime;
				if( touchHoldTime < 0 || isCharaDetail )
				{
					// Because isCharaDetail is set before jumping to End, EndTouchAction skips the
					// swap and the skill toggle.
					touchBuddyUnit.OpenDetail( _bpMng );

					// 詳細画面展開
					isCharaDetail = true;
				
					// その時点を発見したら終了
					goto case InputManager.TouchAction.End;
				}
			}
			break;
		
		case InputManager.TouchAction.End:
			EndTouchAction();
			break;
		}
	}
	/// <summary>
	/// Finishes a touch. It resets any drag visual, then applies either a committed buddy swap or a
	/// tap on the selected front unit, and finally forgets the touched unit. Clearing
	/// touchBuddyUnit makes a second End, such as the real release after a goto End, return early.
	/// </summary>
	private void EndTouchAction()
	{
		if( touchBuddyUnit == null )
			return;

		var buddy = process.selectBuddy;

		//ドラッグの事後設定
		if( IsUseBuddyCheck() )
		{
			if( buddy.isBack )
			{
				if( buddy.front == touchBuddyUnit )
					changeMng.ResetDrag( touchBuddyUnit.currentBuddy, true );
				else if( buddy.back == touchBuddyUnit )
					changeMng.ResetDrag( touchBuddyUnit.currentBuddy, false );
			}
		}

		// スキルチェンジタッチ
		if( !isCharaDetail )
		{
			if( isBuddyChange )
			{
				// The ChangeBind warning is shown, but SetChangeBuddy is still called. The swap
				// sound plays only when that call returns true.
				if( buddy.isChangeBind )
					helpMsg.ViewMessage( BattleHelpMessage.MessageType.ChangeBind );

				if( changeMng.SetChangeBuddy( buddy ) )
					audioMng.SE_UI_play( AudioManager.SE_Type.SE_BUDDY_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false );
			}
			else if( touchBuddyUnit == buddy.front
					&& process.selector
					)
			{
				// Under Bind or SkillBind a tap forces the attack type back to Attack. SkillBind
				// also warns, unless SkillBindPoint is already shown.
				if( touchBuddyUnit.buff.GetBuff( BattleCompute.BuffType.Bind ).isActive )
				{
					touchBuddyUnit.attackType = CharacterBase.UseAttackType.Attack;
				}
				else if( touchBuddyUnit.buff.GetBuff( BattleCompute.BuffType.SkillBind ).isActive )
				{
					touchBuddyUnit.attackType = CharacterBase.UseAttackType.Attack;
					if( helpMsg.messageType != BattleHelpMessage.MessageType.SkillBindPoint )
						helpMsg.ViewMessage( BattleHelpMessage.MessageType.SkillBind );
				}
				else if( tutorialMng.isCtrlMask( BattleTutorialManager.ControlMask.SkillChange ) )
				{
					// When the toggle fails and the unit is still on Attack, SkillLack is shown.
					// The tutorial checkpoint is passed whether or not the toggle succeeded.
					if( !touchBuddyUnit.UseAtkChange() && touchBuddyUnit.attackType == CharacterBase.UseAttackType.Attack )
						helpMsg.ViewMessage( BattleHelpMessage.MessageType.SkillLack );
					tutorialMng.CheckPointPass( BattleTutorialManager.CheckPoint.ChangeSkill );
				}
				// The stand motion is refreshed for every tap branch above, including the bound
				// cases.
				SelectStandMotion( touchBuddyUnit );
			}
		}

		touchBuddyUnit = null;
	}


	/// <summary>
	/// A reduced touch handler that only opens detail views. It hit-tests back and then front units
	/// of every buddy in process.view, skipping empty slots. It has no drag, swap or skill toggle,
	/// and End leaves touchBuddyUnit as it is.
	/// </summary>
	private void OtherInputUpdate()
	{
		if( updatePause || updateUnderPause )
			return;

		var input = InputManager.getInstance;

		switch( input.Action )
		{
		case InputManager.TouchAction.Touch:
			if( touchMng.isSelectUnit )
				break;

			// When a detail view is already shown, the hold time starts at 0, so the first
			// Hold/Move frame with a positive deltaTime opens the next detail.
			var pos = input.TouchPos_Center.FlipY();
			var screenTop = SystemConfig.virtualScreenHeight * 0.5f;

			touchBuddyP = pos;
			touchBuddyUnit = null;

			foreach( var buddy in process.view )
			{
				if( !buddy.isBack )
					continue;

				var unit = buddy.back;
				var iconRect = backIconArea;
				var rapper = ( (Vector2)unit.cacheTrans.position );
				rapper *= screenTop;
				iconRect.x += rapper.x;
				iconRect.y += rapper.y;

				if( iconRect.Contains( pos ) )
				{
					touchBuddyUnit = unit;
					break;
				}
			}

			if( !touchBuddyUnit )
			{
				foreach( var buddy in process.view )
				{
					if( !buddy.isFront )
						continue;

					var unit = buddy.front;
					var iconRect = frontIconArea;
					var rapper = ( (Vector2)unit.cacheTrans.position );
					rapper *= screenTop;
					iconRect.x += rapper.x;
					iconRect.y += rapper.y;

					if( iconRect.Contains( pos ) )
					{
						touchBuddyUnit = unit;
						break;
					}
				}
			}

			// tapの場合は除外
			touchHoldTime = ed.isBattleCharaDetail ? 0.0f : 0.3f;
			break;
		
		case InputManager.TouchAction.Hold:
		case InputManager.TouchAction.Move:
			if( touchBuddyUnit == null )
				break;
			
			// The squared length is compared with 5*5 to skip a square root. A move of (3, 4) has
			// length exactly 5, gives 25, and keeps the touch; anything longer cancels it.
			if( 5f * 5f < input.Move.sqrMagnitude )
			{
				touchBuddyUnit = null;
				break;
			}

			// タップをしていかどうかor 通常押し攻撃
			if( !tutorialMng.isTutorial && !blind )
			{
				// No detail countdown runs in the tutorial or while blind is set.
				touchHoldTime -= Time.deltaTime;
				if( touchHoldTime < 0 )
				{
					touchBuddyUnit.OpenDetail( _bpMng );

					// その時点を発見したら終了
					touchBuddyUnit = null;
					break;
				}
			}
			break;
		
		case InputManager.TouchAction.End:
			break;
		}
	}

	#endregion

	#region Phase:GameClear

	/// <summary>
	/// Clears the next-tap prompt by switching it to message None, then leaves through clearMng.
	/// </summary>
	private void TouchClearConnect()
	{
		nextTap.ViewMessage( BattleHelpMessage.MessageType.None );
		clearMng.GameExit();
	}

	#endregion

	#region Phase:GiveUp

	public void GameGiveUpExit()
	{
		// After a clear, give-up requests are ignored, so nothing is sent to connecter.
		if( process.phase == Phase.GameClear )
			return;

		connecter.SendGiveUp();
	}

	#endregion

	#region Phase:GameOver

	public bool IsGameOver()
	{
		return ( process.phase == Phase.GameOver );
	}

	/// <summary>
	/// Valid only from the GiveUp or GameOver phases. It restores HP to max, refreshes every plate,
	/// resets the action and touch managers, remounts the unit controllers, and moves to Recovery
	/// before telling failedMng to continue.
	/// </summary>
	private void GameContinue()
	{
		if( process.phase != Phase.GiveUp && process.phase != Phase.GameOver )
			return;
		
		timeMng.SetTime_Failed( false );
		audioMng.SEPlay( "SE_94_continue", ed.getSEVolume, false );
		
		// Each continue adds one to the Continue sub-mission condition.
		AddSubAchivement( GameConfig.SubMissionConditionType.Continue, 1 );

		currentHP.Value = currentMaxHP.Value;

		foreach( var unit in GetAllMyUnitPlate() )
		{
			unit.ContinueRefresh();
		}
		
		// ただの初期化
		actionMng.Reset();
		touchMng.Reset();

		// 問題なければ上層で呼び出そう
		foreach( var unit in GetMyUnits() )
			unit.MountController();
		
		process.phase = Phase.Recovery;

		failedMng.Continue();
	}

	private void ClearBattleExit()
	{
		bpMng.ClearBattleExit();
	}

	private void GiveUpBattleExit()
	{
		bpMng.GiveUpBattleExit();
	}

	private void ContinueBattle()
	{
		bpMng.ContinueBattle();
	}

	private void FailedBattleExit()
	{
		bpMng.FailedBattleExit();
	}

	private void DrawBattleExit()
	{
		bpMng.DrawBattleExit();
	}
	
	/// <summary>
	/// The full heal passes exactly the missing HP.
	/// </summary>
	private void DamageHeal_Full()
	{
		DamageHeal( currentMaxHP.Value - currentHP.Value );
	}

	private void DamageHeal_Map()
	{
		// The map heal rounds up the missing HP times the map's rate. With 75 missing and a rate
		// of 0.3, 22.5 becomes 23.
		DamageHeal( Mathf.CeilToInt( ( currentMaxHP.Value - currentHP.Value ) * container.map.GetDamageHealRate() ) );
	}

	/// <summary>
	/// Shows the heal number at the life gauge's centre as a HUD label with unique id 0 and plays
	/// the HP bar effect. It then adds to HP, capped at max, so the label shows the requested
	/// amount even if the cap cuts it.
	/// </summary>
	private void DamageHeal( int healValue )
	{
		CreateHealLabel(
				0,
				healValue,
				0,
				_container.lifeGauge.GetGlobalBarCenterPoint() * ( ScreenHeight * 0.5f ),
				true,
				renderQueue_unitPanel
				);

		process.HealHPBarEffect();

		currentHP.Value = Mathf.Min( currentMaxHP.Value, currentHP.Value + healValue );
		// Each unit gets its own heal effect, set to destroy itself when playback ends.
		SpriteEffectController obj;
		foreach( var unit in GetMyUnits() )
		{
			obj = CreateHealCharaEffect();
			unit.AttachHealEffectFakeTrans( obj );
			obj.SetPlayEndDestroy( true );
			obj.PlayEffect();
		}
	}
	
	/// <summary>
	/// Advances floor abilities for both the units from GetMyUnits and the back units.
	/// </summary>
	private void NextFloorAbilityUnit()
	{
		foreach( var unit in GetMyUnits() )
			unit.NextFloorAbility();

		foreach( var unit in GetBackUnits() )
			unit.NextFloorAbility();
	}

	private void UpdateMapFloorLabel()
	{
		// mapIndex counts from zero while the label counts from one. Index 0 of 5 maps shows
		// "1/5".
		container.mapFloorLabel.text = ( mapManager.mapIndex + 1 ) + "/" + mapManager.missionInfo.mapCount;
	}

	#endregion
	#region Navigation

	public void OnClickExitBattle()
	{
		ClearBattleExit();
	}
	
	#endregion
	
	#region InGame

	/// <summary>
	/// Keeps the longest pending stop. With timeStop at 0.5, GameStop(0.2) leaves it at 0.5.
	/// </summary>
	public void GameStop( float time )
	{
		timeStop = Mathf.Max( timeStop, time );
	}

	
	// IsPvP
	private void SetPvPParamLife( EntangledInt life, EntangledInt maxLife )
	{
		// arenaHp is a percentage. A value of 80 with a max of 1000 gives 800 after int
		// truncation, and current life is set to that same value, so life starts full.
		float scale = ed.PvPParamData.arenaHp * 0.01f;
		life.Value = maxLife.Value = (int)( maxLife.Value * scale );
	}

	/// <summary>
	/// Both helpers add into the shared HP counters and return the same instance, so callers hold
	/// the live value rather than a snapshot.
	/// </summary>
	private EntangledInt GetMaxHP( int hp )
	{
		currentMaxHP.Value += hp;
		return currentMaxHP;
	}

	private EntangledInt GetHP( int hp )
	{
		currentHP.Value += hp;
		return currentHP;
	}

	private void SimulateHp( int value )
	{
		container.lifeGauge.Simulate( value );
	}

	private void EmSimulateHp( int value )
	{
		container.vsLifeGauge.Simulate( value );
	}

	/// <summary>
	/// Replaces the HP objects themselves. Later GetHP/GetMaxHP calls then add into the new pair,
	/// and the gauge is rebound to it.
	/// </summary>
	private void SetSelectHP( EntangledInt newHP, EntangledInt newMaxHP )
	{
		currentHP = newHP;
		currentMaxHP = newMaxHP;
		container.lifeGauge.SetLife( newHP, newMaxHP, 0, 0 );
	}

	#endregion
	
	#region GamePause

	public bool SetGamePause( bool pause )
	{
		// Only a pause request is gated; unpausing always goes through. The return value tells
		// whether the request was applied.
		if( pause && !IsSetGamePause() )
			return false;

		SetUpdatePause( pause );
		return true;
	}

	/// <summary>
	/// Pause is refused during the tutorial, pending loads, an unfinished wipe, floor or finish
	/// effects, a wave, clear or fail sequences, a buddy change, an event pause or a heal effect.
	/// It is also refused unless process.isBattleStateChange is set.
	/// </summary>
	public bool IsSetGamePause()
	{
		if( tutorialMng.isTutorial )
			return false;
		if( loadQueue.Any() )
			return false;
		if( !wipe.isWipeOutEnd )
			return false;
		if( floorEffect )
			return false;
		if( finishEffect )
			return false;
		if( waveMng.IsWave() )
			return false;
		if( clearMng.IsClear() )
			return false;
		if( failedMng.IsFailed() )
			return false;
		if( changeMng.isChange() )
			return false;
		if( eventPause )
			return false;
		if( healEffect )
			return false;

		if( !process.isBattleStateChange )
			return false;

		return true;
	}

	#endregion

	#region Tutorial

	/// <summary>
	/// Applies a tutorial step in a fixed order: help text, then a focus highlight, then a cursor,
	/// then an optional chakra fill. Buddy-based focus and cursor cases do nothing when no buddy is
	/// selected.
	/// </summary>
	public void TutorialOpen( BattleTutorialManager.BattleTutorialEvent tutorialEvent )
	{
		var buddy = process.selectBuddy;

		helpMsg.ViewMessage( tutorialEvent.help );

		switch( tutorialEvent.focus )
		{
		case BattleTutorialManager.FocusType.Target:
			// The break after the first pass means only the first enemy is focused.
			foreach( var unit in GetEmUnits() )
			{
				tutorialMng.AddCharaFocus( unit );
				break;
			}
			break;
		case BattleTutorialManager.FocusType.HpBar:
			foreach( var unit in GetEmUnits() )
			{
				if( !unit.isBoss )
					tutorialMng.AddHPBarFocus( unit );
			}
			break;
		case BattleTutorialManager.FocusType.CurrentIcon:
			if( buddy != null )
				tutorialMng.AddIconFocus( buddy );
			break;
		case BattleTutorialManager.FocusType.IconAttribute:
			// Attribute icons are focused only for deck entries that have a front unit, and the HP
			// bars of every non-boss enemy are focused too.
			foreach( var item in process.deck )
			{
				if( !item.isFront )
					continue;
			
				tutorialMng.AddIconAttributeFocus( item );
			}
			foreach( var unit in GetEmUnits() )
			{
				if( !unit.isBoss )
					tutorialMng.AddHPBarFocus( unit );
			}
			break;
		case BattleTutorialManager.FocusType.Attribute:
			tutorialMng.AddAttributeFocus( container.attributeIcon );
			break;
		}

		switch( tutorialEvent.cursor )
		{
		case BattleTutorialManager.CursorType.ToTarget:
			if( buddy != null )
			{
				if( buddy.isFront )
				{
					foreach( var unit in GetEmUnits() )
					{
						tutorialMng.SetCursorTarget( buddy.front, unit );
						break;
					}
				}
			}
			break;
		case BattleTutorialManager.CursorType.ToFriend:
			if( buddy != null )
			{
				if( buddy.isFront )
				{
					foreach( var unit in GetMyUnits() )
					{
						if( unit == buddy.front )
							continue;
						tutorialMng.SetCursorTarget( buddy.front, unit );
						break;
					}
				}
			}
			break;
		case BattleTutorialManager.CursorType.ToSkill:
			if( buddy != null )
			{
				if( buddy.isFront )
				{
					// The cursor aims at the average position of the first tutorialEvent.target
					// enemies. With a target of 2 and three enemies, the first two are averaged.
					// If target is 0 or less, the first enemy alone is used.
					var center = Vector2.zero;
					var count = 0;

					foreach( var unit in GetEmUnits() )
					{
						center += unit.mapPosition;
						if( tutorialEvent.target <= ++count )
							break;
					}
					// With no enemies, count stays 0 and center stays at zero, so no division
					// happens.
					if( count != 0 )
						center /= count;

					{
						// The cursor direction runs from the front unit's circle offset to that
						// centre, with Y flipped.
						var rot = ( center - buddy.front.paramInfo.circle.OffsetToVector2() );

						tutorialMng.SetCursorTarget( buddy.front, rot.FlipY() );
					}
				}
			}
			break;
		case BattleTutorialManager.CursorType.IconSlide:
			if( buddy != null )
				tutorialMng.SetCursorIconSlide( buddy );
			break;
		case BattleTutorialManager.CursorType.IconTouch:
			if( buddy != null )
				tutorialMng.SetCursorIconTouch( buddy );
			break;
		}
		// For the ChakraMax mask, each of the player's units gets a self-destroying heal effect
		// and a full chakra.
		if( tutorialMng.isCtrlMask( BattleTutorialManager.ControlMask.ChakraMax ) )
		{
			SpriteEffectController obj;
			foreach( var unit in GetMyUnits() )
			{
				obj = CreateHealCharaEffect();
				unit.AttachHealEffectFakeTrans( obj );
				obj.SetPlayEndDestroy( true );
				obj.PlayEffect();
				unit.TutorialChakraMax();
			}
		}
	}

	public void TutorialViewClose()
	{
		tutorialMng.ViewClose();
	}

	#endregion
	
	#region SpeedIcon
	
	public bool IsAuto { get { return updateAuto; } }

	public bool IsTimeSpeed { get { return timeMng.IsTime_Double() || timeMng.IsTime_Triple(); } }

	public void ChangeAuto()
	{
		if( eventPause || process == null )
			return;

		// The XOR flips updateAuto only while process.isAutoMode is true. If it is false, the
		// state is unchanged.
		updateAuto ^= process.isAutoMode;
		UpdateAutoIcon();
	}

	public bool IsTimeDouble { get { return timeMng.IsTime_Double(); } }

	public bool IsTimeTriple { get { return timeMng.IsTime_Triple(); } }

	public void ChangeSpeed()
	{
		// Double and triple speed toggle independently. The icon shows "on" while either one is
		// active.
		timeMng.SetTime_Double( !timeMng.IsTime_Double() );
		UpdateSpeedIcon();
	}

	public void ChangeSpeed3()
	{
		timeMng.SetTime_Triple( !timeMng.IsTime_Triple() );
		UpdateSpeedIcon();
	}

	private void UpdateAutoIcon()
	{
		UpdateAutoIcon( false );
	}
	/// <summary>
	/// The auto plate is visible only while auto is on and either the battle state allows changes
	/// or fixedOnPlate is passed. While auto is on the screen never sleeps; otherwise the system
	/// sleep setting is restored.
	/// </summary>
	private void UpdateAutoIcon( bool fixedOnPlate )
	{
		container.autoIcon.fileName = !updateAuto ? "06_Auto_off" : "06_Auto_on";
		container.autoIcon.SetTexture( ResourceManager.ShaderFormat.RGBA );
		container.AutoPlayPlateObject.gameObject.SetActive( updateAuto & (process.isBattleStateChange || fixedOnPlate) );
		//コールバック上でBattleが終わった時に触れないのでここで同時に判定
		
		// Auto時はsleepを走らせっぱなしにする
		Screen.sleepTimeout = !updateAuto ? SleepTimeout.SystemSetting : SleepTimeout.NeverSleep;
	}
	private void UpdateSpeedIcon()
	{
		var isSpeedMode = timeMng.IsTime_Double() || timeMng.IsTime_Triple();
		container.SpeedBlender.blend = isSpeedMode;
		container.speedIcon.spriteName = !isSpeedMode ? "double_speed_btn_off" : "double_speed_btn_on";
		container.speedIcon.MakePixelPerfect();
	}

	#endregion

	#region DamageLabel

	/// <summary>
	/// Starts a new attack sequence by zeroing the hit counter that EmitHitLabel uses.
	/// </summary>
	public void StartDamageLabel()
	{
		ClearHits();
	}
	public void EndDamageLabel()
	{
		// Releases paused labels and skips their phases. Any chain effect then plays "out" and
		// destroys itself, and the field is cleared so the next chain starts fresh.
		DisablePauseAllLabels();
		SkipPhaseAllLabels();
		if( chainHitEf )
		{
			chainHitEf.PlayEffect( "out", string.Empty );
			chainHitEf.SetPlayEndDestroy( true );
			chainHitEf = null;
		}
	}

	private void EmitHitLabel( GameUtility.IModuleAccessor attacker, GameUtility.IModuleAccessor defender )
	{
		// The first hit is counted but shows no label. From the second hit on, a hits label with
		// the running count appears at a fixed HUD spot.
		if( ++hitCount < 2 )
			return;

		CreateHitsLabel( hitCount, new Vector2( 254f, 445f ), new Vector2( 250f, 470f ) );
		// At exactly SpecialChainHit hits by a player attacker, any old chain effect is destroyed
		// and replaced. Combo chakra is then emitted toward the defender, with x mirrored when the
		// world is mirrored.
		if( attacker.isPlayer
				&& hitCount == GameUtility.SpecialChainHit
				)
		{
			if( chainHitEf )
				GameObject.Destroy( chainHitEf.cachedGameObject );
			chainHitEf = CreateChainHitEffect();
			chainHitEf.PlayEffect( string.Empty, "out" );

			var targetPos = defender.viewPosition;
			if( GameUtility.mirrorWorld )
				targetPos.x = -targetPos.x;
			process.EmitComboChakra( attacker, targetPos );
		}
	}
	
	private void EmitDamageLabel( BattleLabelManager.DamageParams damageParams, GameUtility.IModuleAccessor defender )
	{
		// The label is anchored at the defender's waist, converted to follow space, and carries
		// the defender's unique id.
		int id = defender.uniqueId;
		var point = defender.WaistTopPosition;
		screenMng.FollowConvertToPoint( ref point );

		if( damageParams.isCritical )
		{
			CreateUniqueCriticalDamageLabel(
					id,
					damageParams.fromMainDamage,
					damageParams.toMainDamage,
					point );

			// A sub label appears when either sub value is present, and the missing side copies
			// the other. With from null and to 30, the label counts 30→30.
			if( damageParams.fromSubDamage.HasValue
					|| damageParams.toSubDamage.HasValue
					)
			{
				int from = !damageParams.fromSubDamage.HasValue ? damageParams.toSubDamage.Value : damageParams.fromSubDamage.Value;
				int to = !damageParams.toSubDamage.HasValue ? damageParams.fromSubDamage.Value : damageParams.toSubDamage.Value;

				CreateSubUniqueCriticalDamageLabel(
						id,
						from,
						to,
						point );

			}
		}
		else
		{
			CreateUniqueDamageLabel(
					id,
					damageParams.fromMainDamage,
					damageParams.toMainDamage,
					point );

			if( damageParams.fromSubDamage.HasValue
					|| damageParams.toSubDamage.HasValue
					)
			{
				int from = !damageParams.fromSubDamage.HasValue ? damageParams.toSubDamage.Value : damageParams.fromSubDamage.Value;
				int to = !damageParams.toSubDamage.HasValue ? damageParams.fromSubDamage.Value : damageParams.toSubDamage.Value;

				CreateSubUniqueDamageLabel(
						id,
						from,
						to,
						point );
			}
		}
	}
	
	private void EmitHealLabel( int healValue, bool forceHeal, CharacterUnit unit )
	{
		// Negative heals are dropped, but a heal of 0 still shows a label. A negative
		// GetInvertHealDamage result becomes a positive damage figure: -40 gives 40, while 0 or
		// more gives 0.
		if( healValue < 0 )
			return;

		int invertDamage = -Mathf.Min( 0, unit.GetInvertHealDamage( healValue ) );
		
		// Field-mounted units get a non-HUD label in follow space. Other units get a HUD label at
		// their transform position scaled by half the screen height, on a higher render queue.
		if( unit.isFieldMount )
		{
			var point = unit.WaistTopPosition;
			screenMng.FollowConvertToPoint( ref point );

			CreateHealLabel(
					unit.uniqueId + 1,
					healValue,
					invertDamage,
					point,
					false,
					container.panel.startingRenderQueue + 10
					);
		}
		else
		{
			CreateHealLabel(
					unit.uniqueId + 1,
					healValue,
					invertDamage,
					unit.cacheTrans.position * ( ScreenHeight * 0.5f ),
					true,
					renderQueue_unitPanel + 350
					);
		}
		// Only player units also trigger the HP bar effect.
		if( unit.isPlayer )
			process.HealHPBarEffect();
	}
	
	private void EmitHealLabel( int healValue, Vector2 position )
	{
		screenMng.FollowConvertToPoint( ref position );
		CreateHealLabel(
				0,
				healValue,
				0,
				position,
				false,
				container.panel.startingRenderQueue + 10
				);
	}
	
	private void EmitMissLabel( Vector2 position )
	{
		screenMng.FollowConvertToPoint( ref position );
		CreateMissLabel( position );
	}
	/// <summary>
	/// Mounted modules are placed in follow space. Others use their plate position and the
	/// unit-panel render queue. !isMount is passed in the same slot where CreateHealLabel passes
	/// labelHud.
	/// </summary>
	private void CreateDamageLabel( int fromDamage, int toDamage, GameUtility.IModuleAccessor module )
	{
		bool isMount = module.isFieldMount;
		
		var label = new BattleLabelManager.DamageLabel();
		label.fromDamage = fromDamage;
		label.toDamage = toDamage;
		label.rootScale = 1f;
		label.toUp = 50f;
		if( isMount ) {
			var point = module.WaistTopPosition;
			screenMng.FollowConvertToPoint( ref point );
			label.labelP = point;
		} else {
			label.labelP = module.platePosition;
			label.renderQueue = renderQueue_unitPanel + 350;
		}
		
		labelMng.AddLabel( label, 60, true, false, !isMount );
	}
	/// <summary>
	/// 一撃用の固有IDを持つダメージ表示
	/// </summary>
	/// <param name="uniqueId"></param>
	/// <param name="fromDamage"></param>
	/// <param name="toDamage"></param>
	/// <param name="position"></param>
	private void CreateUniqueDamageLabel( int uniqueId, int fromDamage, int toDamage, Vector2 position )
	{
		// Scale 1 and a 50-unit rise, tagged with the caller's unique id.
		var label = new BattleLabelManager.UniqueDamageLabel();
		label.fromDamage = fromDamage;
		label.toDamage = toDamage;
		label.rootScale = 1f;
		label.toUp = 50f;
		label.labelP = position;
		label.uniqueId = uniqueId;
		
		labelMng.AddLabel( label, 90, true, false );
	}
	/// <summary>
	/// クリティカル用の固有IDを持つダメージ表示
	/// </summary>
	/// <param name="uniqueId"></param>
	/// <param name="fromDamage"></param>
	/// <param name="toDamage"></param>
	/// <param name="position"></param>
	private void CreateUniqueCriticalDamageLabel( int uniqueId, int fromDamage, int toDamage, Vector2 position )
	{
		var label = new BattleLabelManager.UniqueCriticalDamageLabel();
		label.fromDamage = fromDamage;
		label.toDamage = toDamage;
		label.toUp = 50f;
		label.labelP = position;
		label.uniqueId = uniqueId;
		
		labelMng.AddLabel( label, 60, true, false, true, false, -1 );
	}
	/// <summary>
	/// 複合属性用サブ固有IDを持つダメージ表示
	/// </summary>
	/// <param name="uniqueId"></param>
	/// <param name="fromDamage"></param>
	/// <param name="toDamage"></param>
	/// <param name="position"></param>
	private void CreateSubUniqueDamageLabel( int uniqueId, int fromDamage, int toDamage, Vector2 position )
	{
		var label = new BattleLabelManager.UniqueSubDamageLabel();
		label.fromDamage = fromDamage;
		label.toDamage = toDamage;
		label.rootScale = 0.75f;
		label.toUp = 50f;
		// Sub labels are drawn at 0.75 scale, offset 50 right and 50 down from the main label, so
		// both stay readable.
		label.labelP = new Vector2( position.x + 50, position.y -50 );
		label.uniqueId = uniqueId;
		
		labelMng.AddLabel( label, 90, true, false );
	}
	/// <summary>
	/// 複合属性用クリティカル用サブ固有IDを持つダメージ表示
	/// </summary>
	/// <param name="uniqueId"></param>
	/// <param name="fromDamage"></param>
	/// <param name="toDamage"></param>
	/// <param name="position"></param>
	private void CreateSubUniqueCriticalDamageLabel( int uniqueId, int fromDamage, int toDamage, Vector2 position )
	{
		var label = new BattleLabelManager.UniqueSubCriticalDamageLabel();
		label.fromDamage = fromDamage;
		label.toDamage = toDamage;
		label.rootScale = 0.75f;
		label.toUp = 50f;
		label.labelP = new Vector2( position.x + 50, position.y -50 );
		label.uniqueId = uniqueId;
		
		labelMng.AddLabel( label, 60, true, false );
	}
	/// <summary>
	/// Shows the heal value and any reversed-heal damage together on one label. The caller chooses
	/// HUD placement and render queue.
	/// </summary>
	private void CreateHealLabel( int uniqueId, int healValue, int damageValue, Vector2 position, bool labelHud, int queue )
	{
		var label = new BattleLabelManager.HealLabel();
		label.heal			= healValue;
		label.damage		= damageValue;
		label.toUp			= 50f;
		label.labelP		= position;
		label.renderQueue	= queue;
		label.uniqueId		= uniqueId;
		labelMng.AddLabel( label, 60, true, false, labelHud );
	}

	private void CreateMissLabel( Vector2 position )
	{
		var label = new BattleLabelManager.MissLabel();
		label.toUp = 100f;
		label.labelP = position;

		labelMng.AddLabel( label, 60, true, false );
	}
	
	/// <summary>
	/// position sets the sprite and labelPos sets the number text. EmitHitLabel passes fixed HUD
	/// coordinates for both.
	/// </summary>
	private void CreateHitsLabel( int hitsValue, Vector2 position, Vector2 labelPos )
	{
		var label = new BattleLabelManager.HitsLabel();
		label.hits = hitsValue;
		label.labelP = labelPos;
		label.spriteP = position;

		labelMng.AddLabel( label, 60, true, false, true, true, -1 );
	}

	private void ClearHits()
	{
		hitCount = 0;
	}

	private void DisablePauseAllLabels()
	{
		labelMng.DisablePause();
	}
	private void SkipPhaseAllLabels()
	{
		labelMng.SkipPhase();
	}
	
	private void CreateStatusLabel( string text, Vector2 position )
	{
		var label = new BattleLabelManager.StatusLabel();
		label.toUp = 100f;
		label.labelP = position;
		label.text = text;

		labelMng.AddLabel( label, 60, true, false );
	}
	
	private void CreateBuddyLabel( string text, Vector2 position )
	{
		var label = new BattleLabelManager.StatusLabel();
		label.toUp = 100f;
		label.labelP = position;
		label.text = text;

		// Uses the StatusLabel type but a different AddLabel overload from CreateStatusLabel.
		labelMng.AddLabel( label, 60, 2 );
	}

	#endregion

	#region ScreenMng

	public void SafeZoomReset()
	{
		screenMng.ZoomReset();
	}
	public void SafeTargetFollowRoot( Transform followRoot, Transform zoomRoot )
	{
		screenMng.SetTargetFollowRoot( followRoot, zoomRoot );
	}
	public void SafeFollowTo( Vector2 followTo )
	{
		// x is mirrored when the world is mirrored, matching how EmitHitLabel treats positions.
		if( GameUtility.mirrorWorld )
			followTo.x = -followTo.x;
		screenMng.SetFollowTo( followTo );
	}
	public void SafeZoom( float zoomScale )
	{
		screenMng.SetZoom( zoomScale );
	}
	public void SafeFollowConvertToPoint( ref Vector2 point, bool flipY = false )
	{
		// The flip runs before and after the conversion, so it works in flipped space while the
		// caller keeps its own orientation. A y of 10 is converted as -10 and the result is
		// negated back.
		if( flipY )
			point.y = -point.y;
		screenMng.FollowConvertToPoint( ref point );
		if( flipY )
			point.y = -point.y;
	}
	public void SafeFollowConvertToPoint( ref Vector3 point, bool flipY )
	{
		if( flipY )
			point.y = -point.y;
		screenMng.FollowConvertToPoint( ref point );
		if( flipY )
			point.y = -point.y;
	}
	public void SafePointConvertToFollow( ref Vector2 point, bool flipY )
	{
		if( flipY )
			point.y = -point.y;
		screenMng.PointConvertToFollow( ref point );
		if( flipY )
			point.y = -point.y;
	}
	public void SafePointConvertToFollow( ref Vector3 point, bool flipY )
	{
		if( flipY )
			point.y = -point.y;
		screenMng.PointConvertToFollow( ref point );
		if( flipY )
			point.y = -point.y;
	}

	#endregion

	#region ComboChakra

	private bool ComboBonus( CharacterUnit unit, int combo, bool isChakra )
	{
		process.maxCombo = combo;
		// maxCombo is overwritten with the current combo, not kept as a maximum. Chakra is
		// granted, and true returned, only when combo reaches SpecialChainHit and isChakra is set.
		if( GameUtility.SpecialChainHit <= combo )
		{
			if( isChakra )
			{
				process.AddComboChakra( unit );
				return true;
			}
		}
		return false;
	}
	#endregion

	#region Item

	private void SetMapItem()
	{
		// A wave skip restores the saved items from interruptedData. Otherwise every potion in the
		// map's item list is added.
		if( waveMng.waveSkip )
		{
			// Wave続行
			interruptedData.item.Reflect( itemMng );
		}
		else
		{
			foreach( var items in container.map.mapItemList )
			{
				itemMng.AddPotion( items );
			}
		}
	}

	#endregion
}
