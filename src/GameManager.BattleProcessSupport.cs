/*
 * Runs the battle turn flow for GameManager through BattleProcessSupport. It deploys and loads
 * buddies, sets up and advances turns, drives gimmicks, and settles clear, failure and give-up. It
 * also builds and applies network action info, runs the boss-defeat white fade and map change, and
 * applies potion items; RandomExItem and Remain are small data holders. currentBuddy, receiveInfo,
 * isSyncEvent, cacheWhiteTexture, cachedBeatOffUnits and rangeList/dispelList are shared across
 * calls, so order matters. BeatOffEnemy queues bosses and calls FadeInWhiteBoard, whose fade
 * callback starts ChangeLoadMap; that coroutine releases isSyncEvent only once loading ends.
 * GetPotion_Range and GetPotion_Dispel fill their lists, and the matching Effect method plays them
 * and empties them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.XPath;
using UnityEngine;
using ExitGames.Client.Photon;
using BattleCompute;
using GameBattle;
using ExitGames.Client.MultiplayCode;
using ItemLevelType = GameBattle.GameUtility.ItemLevelType;
using IModuleAccessor = GameBattle.GameUtility.IModuleAccessor;

public partial class GameManager : MonoBehaviour
{
	/// <summary>
	/// Describes one random extra effect candidate; only type and prob are set by the constructor,
	/// and the other public fields keep their defaults until a caller fills them.
	/// </summary>
	public class RandomExItem
	{
		/// <summary>
		/// Stored exactly as passed to the constructor; nothing here checks its range.
		/// </summary>
		public int														prob		= 0;

		public bool														oneSelect	= false;

		public BattleItemLeagueData.RandomExType						type		= BattleItemLeagueData.RandomExType.AtkUp;

		public CharacterUnit											user		= null;

		public IEnumerable<CharacterUnit>								target		= null;

		public string													effect		= string.Empty;

		public BattleItemLeagueData.EffectPoint							pointType;

		public RandomExItem(BattleItemLeagueData.RandomExType type, int prob)
		{
			this.type = type;
			this.prob = prob;
		}
	}

	public partial class Remain
	{
		/// <summary>
		/// Caps the starting life: Remain(5) gives Max 3 and Life 3, while Remain(2) gives 2 and 2;
		/// a negative argument passes through Mathf.Min unchanged, so isLife is false from the
		/// start.
		/// </summary>
		const int														MAX_LIFE = 3;

		/// <summary>
		/// Both counters are EntangledInt and are read and written only through Value.
		/// </summary>
		EntangledInt													max = null;
		EntangledInt													life = null;
		int																total = 0;

		public Remain(int life)
		{
			max = new EntangledInt(Mathf.Min(life, MAX_LIFE));
			this.life = new EntangledInt(max.Value);
		}

		/// <summary>
		/// True while at least one life is left.
		/// </summary>
		public bool isLife														{	get { return 0 < life.Value; }	}
		public int Max															{	get { return max.Value; }	}
		public int Life															{	get { return life.Value; }		}
		public int getTotal														{	get { return total; }		}

		/// <summary>
		/// Clamps at zero, so Life 1 becomes 0 and further calls keep it at 0; Max is not touched.
		/// </summary>
		public void Decrement													()
		{
			life.Value = Mathf.Max(life.Value - 1, 0);
		}
	}

	private abstract partial class BattleProcessSupport
	{
		/// <summary>
		/// Sends every front unit through waveMng.MyDeckEmit and, unless resuming an interrupted
		/// setup, places it on a deploy floor. The count stays at 0 when no buddy has a front, and
		/// then the wave counter is bumped.
		/// </summary>
		protected void DeployFloorUnits(IEnumerable<GameManager.BuddyUnit> deck)
		{
			// i counts every deck slot, including slots without a front, so a deck of [front,
			// empty, front] uses deploy floors 0 and 2.
			int i = 0;
			int deployCount = 0;
			foreach(GameManager.BuddyUnit b in deck)
			{
				if(b.isFront)
				{
					gm.waveMng.MyDeckEmit(b);
					if(!isInterruptedSetUp)
					{
						b.front.mapPosition = Map.ToPosition(gm.container.map.deployFloors[i]);
					}
					deployCount++;
				}
				i++;
			}
			if(deployCount == 0)
			{
				gm.waveMng.WaveCountIncrement();
			}
		}

		/// <summary>
		/// Queues the unit's order value into gm.usc's load list.
		/// </summary>
		protected void LoadUnit(CharacterUnit unit)
		{
			gm.usc.AddLoadList(unit.order);
		}

		/// <summary>
		/// Front and back are checked separately, so a buddy can queue zero, one or two loads.
		/// </summary>
		protected void LoadBuddy(GameManager.BuddyUnit buddy)
		{
			if(buddy.isFront)
			{
				LoadUnit(buddy.front);
			}
			if(buddy.isBack)
			{
				LoadUnit(buddy.back);
			}
		}

		/// <summary>
		/// Begins a turn: clears touch state, advances the turn counter and item timers, then
		/// clears buffs on every unit. Only non-enemies then get connect handling and
		/// PrevTurnUpdate.
		/// </summary>
		protected void TurnSetUp()
		{
			gm.touchMng.Reset();
			gm.touchBuddyUnit = null;
			_turn.Value++;
			gm.itemMng.TurnUpdate();
			foreach(CharacterUnit unit in allUnits)
			{
				unit.buff.CleanUp();
				if(unit.isEnemy)
				{
					continue;
				}
				// Player units mounted on the field refresh their connect buff and register with
				// connectMng; all others drop it.
				if(unit.isFieldMount)
				{
					unit.UpdateConnectBuff();
					gm.connectMng.Add(unit);
				}
				else
				{
					unit.ResetConnectBuff();
				}
				unit.PrevTurnUpdate();
			}
		}

		/// <summary>
		/// Applies friend boss boosts (full heal, barrier, full chakra) and then advances gimmicks
		/// for the selected buddy. If gimmick damage takes HP to 0, it marks gimmickDead and
		/// returns early, leaving isActiveEnemy set. The next call then skips the gimmick block and
		/// clears both flags.
		/// </summary>
		protected void BuddyChangeSetUp()
		{
			if(gm.friendBossBoost.IsFullHeal())
			{
				gm.DamageHeal_Full();
			}
			// barrier and turn are read only when IsBarrier returns true.
			int barrier, turn;
			if(gm.friendBossBoost.IsBarrier(out barrier, out turn))
			{
				foreach(CharacterUnit unit in gm.GetAllMyUnitPlate())
				{
					// The bool from AddBoostBarrier picks the label: the barrier label when
					// applied, the ineffective label otherwise.
					if(unit.buff.AddBoostBarrier(barrier, turn))
					{
						unit.SetStatusEffect(GameUtility.BarrierLabel, null);
					}
					else
					{
						unit.SetStatusEffect(GameUtility.IneffLabel, null);
					}
				}
			}
			if(gm.friendBossBoost.IsFullChakra())
			{
				foreach(CharacterUnit unit in gm.GetAllMyUnitPlate())
				{
					unit.ChakraMax();
				}
			}
			gm.boostMng.BoostCheck(gm.friendBossBoost);
			if(gm._gimmickView)
			{
				gm._gimmickView.SetActive(true);
			}
			if(!gm.gimmickDead)
			{
				// Walks forward and removes nothing here; removal is left to GimmickRefresh, which
				// walks backwards.
				for(int i=0; i<gm.gimmicks.size; ++i)
				{
					Gimmick.IGimmick gimmick = gm.gimmicks[i];
					gimmick.TurnDecrement();
					gimmick.TurnUpdate(selectBuddy, isActiveEnemy, true);
				}
				GimmickResult();
				GimmickRefresh();
				GimmickDamageResult(false);
				if(gm.currentHP.Value <= 0)
				{
					gm.gimmickDead = true;
					return;
				}
			}
			isActiveEnemy = false;
			gm.gimmickDead = false;
		}

		/// <summary>
		/// Sets the flag read by the next BuddyChangeSetUp's gimmick TurnUpdate; that method clears
		/// it again unless it returns early.
		/// </summary>
		public void IsWaveTurn()
		{
			isActiveEnemy = true;
		}

		/// <summary>
		/// Puts both halves of the current buddy back to the plain Attack type.
		/// </summary>
		protected void BuddyRefresh()
		{
			if(currentBuddy.isFront)
			{
				currentBuddy.front.attackType = CharacterBase.UseAttackType.Attack;
			}
			if(currentBuddy.isBack)
			{
				currentBuddy.back.attackType = CharacterBase.UseAttackType.Attack;
			}
		}

		/// <summary>
		/// Ends a round in a fixed order: gimmick result flags are cleared before gimmicks update.
		/// Alive units update after gimmicks, and the friend heal needs an alive player. Boosts
		/// then advance, and gimmick damage and connect buffs are settled last.
		/// </summary>
		protected void TurnUpdate()
		{
			foreach(CharacterUnit unit in allUnits)
			{
				unit.gRes.Reset();
			}
			gm.ViewMapSetCharacter();
			// Walks backwards with a null buddy, the same direction GimmickRefresh uses when it
			// removes entries.
			for(int i=gm.gimmicks.size-1; 0<=i; --i)
			{
				gm.gimmicks[i].TurnUpdate(null, true, false);
			}
			GimmickResult();
			GimmickRefresh();
			// Set by |= so one alive player unit is enough to allow the friend boss heal.
			bool hasPlayer = false;
			foreach(CharacterUnit unit in allUnits)
			{
				if(unit.isAlive)
				{
					unit.TurnUpdate();
					hasPlayer |= unit.isPlayer;
				}
			}
			if(hasPlayer)
			{
				int heal = gm.friendBossBoost.GetHealHp();
				if(0 < heal)
				{
					gm.DamageHeal(heal);
				}
			}
			gm.friendBossBoost.TurnNext();
			gm.enemyBossBoost.TurnNext();
			gm.boostMng.BoostCheck(gm.friendBossBoost);
			GimmickDamageResult(true);
		}

		/// <summary>
		/// With no current buddy, adopts the deck entry at getCurrentDeckIndex only if the index is
		/// in range. For a deck of 4, index 5 clamps to 3 and -1 clamps to 0, so neither matches
		/// and nothing is chosen. Otherwise it lowers the active buddy and idles its front.
		/// </summary>
		protected void PreBuddyLastUpdate()
		{
			if(currentBuddy == null)
			{
				int index = getCurrentDeckIndex;
				if(index == Mathf.Clamp(index, 0, _deck.Length - 1))
				{
					currentBuddy = _deck[index];
				}
				return;
			}
			currentBuddy.front.SetFrontRiseUp(false);
			currentBuddy.front.AnimIdle();
			if(currentBuddy.isBack)
			{
				currentBuddy.back.SetBackRiseUp(false);
			}
		}

		/// <summary>
		/// Returns false and keeps the previous currentBuddy when the slot has no front or its
		/// front is dead. Otherwise it makes the buddy current, tells touchMng, raises both units
		/// and plays a turn-start effect that destroys itself when done.
		/// </summary>
		protected bool UpdateSelectBuddy(int selectIdx)
		{
			GameManager.BuddyUnit buddy = _deck[selectIdx];
			if(!buddy.isFront || !buddy.front.isAlive)
			{
				return false;
			}
			currentBuddy = buddy;
			gm.touchMng.SetCurrentBuddy(currentBuddy);
			currentBuddy.front.SetFrontRiseUp(true);
			currentBuddy.front.AnimChainIdle();
			if(currentBuddy.isBack)
			{
				currentBuddy.back.SetBackRiseUp(true);
			}
			SpriteEffectController effect = gm.TurnStartEffect(currentBuddy.front.ControllerTrans);
			effect.SetPlayEndDestroy(true);
			effect.PlayEffect();
			return true;
		}

		/// <summary>
		/// Piles up chakra on each present half and enables the side view; the activation sound
		/// plays only when se is true.
		/// </summary>
		protected void UnitPreparation(bool se)
		{
			if(currentBuddy.isFront)
			{
				currentBuddy.front.PileUpChakra();
			}
			if(currentBuddy.isBack)
			{
				currentBuddy.back.PileUpChakra();
			}
			gm._viewer.sideEnable = true;
			if(se)
			{
				gm.audioMng.SE_UI_play(AudioManager.SE_Type.SE_CHAEA_ACTIVE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
			}
		}

		/// <summary>
		/// With waveSkip, rebuilds gimmicks from the saved interrupted statuses via Reflect;
		/// otherwise it creates them from the map's gimmick list via MapInit. Both branches map
		/// Attacker to enemy units, Defender to own units, and All or any other value to all alive
		/// units.
		/// </summary>
		protected void GimmickSetup()
		{
			if(gm.waveMng.waveSkip)
			{
				foreach(Gimmick.Status status in gm.interruptedData.gimmicks)
				{
					Gimmick.IGimmick gimmick = Gimmick.Create.Get(status.data.type);
					IEnumerable<CharacterUnit> units = null;
					switch(status.data.target)
					{
					case Gimmick.Target.Attacker:	units = gm.GetEmUnits();			break;
					case Gimmick.Target.Defender:	units = gm.GetMyUnits();			break;
					case Gimmick.Target.All:
					default:						units = gm.GetAliveAllUnits();		break;
					}
					gimmick.Reflect(status, units);
					gm.gimmicks.Add(gimmick);
				}
			}
			else
			{
				foreach(Gimmick.Info gimmickInfo in gm.container.map.mapGimmickList)
				{
					Gimmick.IGimmick gimmick = Gimmick.Create.Get(gimmickInfo.data.type);
					IEnumerable<CharacterUnit> units = null;
					switch(gimmickInfo.data.target)
					{
					case Gimmick.Target.Attacker:	units = gm.GetEmUnits();			break;
					case Gimmick.Target.Defender:	units = gm.GetMyUnits();			break;
					case Gimmick.Target.All:
					default:						units = gm.GetAliveAllUnits();		break;
					}
					gimmick.MapInit(gimmickInfo, units);
					gm.gimmicks.Add(gimmick);
				}
			}
		}

		/// <summary>
		/// Asks each gimmick, last first, to queue its own loads.
		/// </summary>
		protected void AddLoadGimmick()
		{
			for(int i=gm.gimmicks.size-1; 0<=i; --i)
			{
				gm.gimmicks[i].AddLoadList();
			}
		}

		/// <summary>
		/// Applies gimmick result flags to every unit, alive or not.
		/// </summary>
		protected void GimmickResult()
		{
			foreach(CharacterUnit unit in allUnits)
			{
				unit.TurnUpdate_GimmickResult();
			}
		}

		/// <summary>
		/// With isConnectUpdate false, only gimmick damage is applied. With true, non-enemies also
		/// repeat TurnSetUp's connect-buff and PrevTurnUpdate step.
		/// </summary>
		protected void GimmickDamageResult(bool isConnectUpdate)
		{
			foreach(CharacterUnit unit in allUnits)
			{
				unit.TurnUpdate_GimmickDamageResult();
				if(unit.isEnemy || !isConnectUpdate)
				{
					continue;
				}
				if(unit.isFieldMount)
				{
					unit.UpdateConnectBuff();
					gm.connectMng.Add(unit);
				}
				else
				{
					unit.ResetConnectBuff();
				}
				unit.PrevTurnUpdate();
			}
		}

		/// <summary>
		/// Returns before the mesh update when there are no gimmicks. It otherwise drops every
		/// gimmick whose TurnRefresh returns true and redraws the rest.
		/// </summary>
		protected void GimmickRefresh()
		{
			if(gm.gimmicks.size == 0)
			{
				return;
			}
			// Walks backwards so removing an entry does not shift the ones still to visit; i is
			// passed by reference, so RemoveGimmick may change it.
			for(int i=gm.gimmicks.size-1; 0<=i; --i)
			{
				if(gm.gimmicks[i].TurnRefresh())
				{
					gm.RemoveGimmick(ref i);
				}
			}
			gm.gimmickView.UpdateGimmickMesh(gm.gimmicks, true);
		}

		/// <summary>
		/// Creates the heal bar effect once and places it at the life gauge centre; Unity's object
		/// test lets a destroyed effect be rebuilt on the next call. In the NextFloor phase, the
		/// effect's destruction moves the tutorial checkpoint to NextFloorStart.
		/// </summary>
		public virtual void HealHPBarEffect()
		{
			if(!gm.healEffect)
			{
				gm.healEffect = gm.CreateHealBarEffect();
				gm.healEffect.SetPlayEndDestroy(true);
				gm.healEffect.cachedTransform.position = gm._container.lifeGauge.GetGlobalBarCenterPoint();
			}
			if(phase == GameManager.Phase.NextFloor)
			{
				gm.healEffect.SetDestroyEndCallback(()=>
				{
					checkPoint = BattleTutorialManager.CheckPoint.NextFloorStart;
				});
			}
			gm.healEffect.PlayEffect();
		}

		/// <summary>
		/// Shared finish once an action is fixed: hides help, disables the side view, plays the
		/// entry sound, drops any received info and hides the gimmick view, which BuddyChangeSetUp
		/// shows again.
		/// </summary>
		protected void FixStartAction()
		{
			gm.helpMsg.ViewMessage(BattleHelpMessage.MessageType.None);
			gm._viewer.sideEnable = false;
			gm.audioMng.SE_UI_play(AudioManager.SE_Type.SE_SELECT_ENTRY_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
			receiveInfo = null;
			if(gm._gimmickView)
			{
				gm._gimmickView.SetActive(false);
			}
		}

		/// <summary>
		/// Waits while a finish effect runs, sync actions are pending, or actionMng.ActionUpdate
		/// returns false. The first call that gets through starts the clear once, guarded by
		/// IsClear, and every later call only updates clearMng.
		/// </summary>
		protected void UpdateClear()
		{
			gm.helpMsg.ViewMessage(BattleHelpMessage.MessageType.None);
			if(gm.finishEffect)
			{
				return;
			}
			if(gm.syncActions.Any())
			{
				return;
			}
			if(!gm.actionMng.ActionUpdate())
			{
				return;
			}
			if(!gm.clearMng.IsClear())
			{
				gm.timeMng.SetTime_Clear(true);
				gm.clearMng.GameClear();
				SingleObject<MultiplayManager>.instance.CheckLeftPlayerAtMissionClear();
			}
			gm.clearMng.Update();
		}

		/// <summary>
		/// Like UpdateClear but without the finish-effect and action waits; a give-up idles all
		/// alive units first.
		/// </summary>
		protected void UpdateFailed(bool isGiveUp)
		{
			gm.helpMsg.ViewMessage(BattleHelpMessage.MessageType.None);
			if(gm.syncActions.Any())
			{
				return;
			}
			if(!gm.failedMng.IsFailed())
			{
				gm.timeMng.SetTime_Failed(true);
				if(isGiveUp)
				{
					foreach(CharacterUnit unit in gm.GetAliveAllUnits())
					{
						unit.AnimIdle();
					}
					gm.failedMng.GameGiveUp();
				}
				else
				{
					gm.failedMng.GameFailed();
				}
			}
			gm.failedMng.Update();
		}

		/// <summary>
		/// Sends the timeout info before resetting touch, then ends the touch action.
		/// </summary>
		protected void SendTimeOut()
		{
			gm.SendInfo(CreateTimeOutInfo());
			gm.touchMng.Reset();

			gm.EndTouchAction();
		}

		/// <summary>
		/// Starts from the touch manager's send info. action becomes 0 when the attacker's skill is
		/// bound, otherwise its attackType as a byte. A bound attacker sends its view position
		/// instead of the touched one.
		/// </summary>
		protected BattleInfoConnecter.ConnectInfo CreateConnectInfo()
		{
			CharacterUnit attacker = currentBuddy.front;
			BattleInfoConnecter.ConnectInfo info = gm.touchMng.GetSendInfo();
			info.action = (byte)(attacker.gRes.skillBind ? 0 : (int)attacker.attackType);
			info.change = (currentBuddy.change);
			if(attacker.buff.isBind())
			{
				Vector2 pos = attacker.viewPosition;
				info.px = pos.x;
				info.py = pos.y;
			}
			return info;
		}

		/// <summary>
		/// Builds a fresh info at the front unit's map position with action 0 and the buddy's
		/// change value.
		/// </summary>
		private BattleInfoConnecter.ConnectInfo CreateTimeOutInfo()
		{
			GameManager.BuddyUnit buddy = currentBuddy;
			BattleInfoConnecter.ConnectInfo info = new BattleInfoConnecter.ConnectInfo();
			info.px = buddy.front.mapPosition.x;
			info.py = buddy.front.mapPosition.y;
			info.action = 0;
			info.change = (buddy.change);
			return info;
		}

		/// <summary>
		/// Returns false without touching any state while the character detail is open.
		/// </summary>
		protected bool SetInfo(CharacterUnit unit, ActionManager.ActionInfo info)
		{
			if(isCharaDetail)
			{
				return false;
			}
			gm.actionMng.SetInfo(unit, info);
			gm.touchMng.Reset();
			FixStartAction();
			return true;
		}

		/// <summary>
		/// Needs receiveInfo to hold a value, since Nullable.Value throws otherwise. When the
		/// change value differs, it only switches buddies and returns false, keeping receiveInfo
		/// for a later call. Otherwise it applies the info, and FixStartAction clears receiveInfo.
		/// </summary>
		protected bool SetReceiveInfo(BuddyUnit buddy)
		{
			gm.touchMng.Reset();

			if(receiveInfo.Value.change != buddy.change)
			{
				gm.changeMng.SetChangeBuddy(buddy);
				return false;
			}
			ReflectActionInfo(buddy.front, receiveInfo.Value);
			FixStartAction();
			return true;
		}

		/// <summary>
		/// Always adds one attack; with action 0 it adds NormalAttackCount - 1 more. For example, a
		/// count of 3 queues three identical attacks, and a count of 1 or less queues one.
		/// </summary>
		protected void ReflectActionInfo(CharacterUnit unit, BattleInfoConnecter.ConnectInfo info)
		{
			gm.actionMng.SetInfo(unit, CreateReceiveAttackInfo(info));
			if(info.action == 0)
			{
				for(int i=1; i<unit.NormalAttackCount(); ++i)
				{
					gm.actionMng.SetInfo(unit, CreateReceiveAttackInfo(info));
				}
			}
		}

		/// <summary>
		/// Sets attackType on the current front unit as a side effect, which GetAttackInfo and the
		/// later paramInfo lookups read. Non-attacker units target their own side's deck, attackers
		/// the enemy deck, and search point and rotation come from that deck and the selected
		/// position.
		/// </summary>
		protected GameBattle.AttackInfo CreateReceiveAttackInfo(BattleInfoConnecter.ConnectInfo info)
		{
			CharacterUnit attacker = currentBuddy.front;
			attacker.attackType = (CharacterBase.UseAttackType)info.action;
			CharacterUnit.AttackParamInfo paramInfo = attacker.paramInfo;
			GameBattle.AttackInfo targetAttack = attacker.GetAttackInfo();
			targetAttack.selectPos = attacker.CalcCheckTargetPosition(new Vector2(info.px, info.py));
			targetAttack.targetDeck = !attacker.isAttacker ? gm.GetMyTargetDeck(attacker, paramInfo.targetType) : gm.GetEnemyTargetDeck(attacker, paramInfo.targetType);
			targetAttack.paramInfo = paramInfo;
			paramInfo.GetSearchPointRot(targetAttack.targetDeck, targetAttack.selectPos, out targetAttack.searchPos, out targetAttack.searchRot, null);
			return targetAttack;
		}

		/// <summary>
		/// At 0 HP, an AI attack whose paramInfo targets something is replaced by null and the
		/// enemy's stand effect is told to wait for destruction. isActiveEnemy is set only when
		/// actionMng accepts the info.
		/// </summary>
		protected bool SetEnemyInfo(CharacterUnit enemy)
		{
			ActionManager.ActionInfo actionInfo = enemy.GetAIActionInfo();
			if(gm.currentHP.Value == 0 && actionInfo != null && actionInfo is GameBattle.AttackInfo && (actionInfo as GameBattle.AttackInfo).paramInfo.isTarget)
			{
				actionInfo = null;
				enemy.DestroyStandEffectWait();
			}
			if(!gm.actionMng.SetInfo(enemy, actionInfo))
			{
				return false;
			}
			isActiveEnemy = true;
			return true;
		}

		protected void ResetMessage()
		{
			gm.helpMsg.ViewMessage(BattleHelpMessage.MessageType.None);
		}

		/// <summary>
		/// The first call shows the Bind message and returns false; later calls return false until
		/// it is closed, then reset its close type and return true once.
		/// </summary>
		protected bool UpdateBindMessage()
		{
			if(gm.helpMsg.messageType != BattleHelpMessage.MessageType.Bind)
			{
				gm.helpMsg.ViewMessage(BattleHelpMessage.MessageType.Bind);
				return false;
			}
			if(!gm.helpMsg.isClose)
			{
				return false;
			}
			gm.helpMsg.CloseTypeReset();
			return true;
		}

		protected void RefreshWait()
		{
			// Reads other players' input before sending the next step.
			gm.OtherInputUpdate();
			gm.SendNext();
		}

		protected void ConnectRefreshWait()
		{
			gm.helpMsg.ViewMessage(BattleHelpMessage.MessageType.ConnectWait);
		}

		/// <summary>
		/// Clears the cached change map id before switching back to main mode and queueing the next
		/// map load, exit, map heal and next-floor abilities.
		/// </summary>
		protected void NextFloor()
		{
			cachedChangeMapId.Value = 0;
			gm._bpMng.StartBattleMainMode();
			gm.AddLoadRoutine(gm.NextLoadMap());
			gm.ExitUnit();
			gm.DamageHeal_Map();
			gm.NextFloorAbilityUnit();
		}

		protected void InputUpdate()
		{
			gm.InputUpdate();
		}

		protected void OtherInputUpdate()
		{
			gm.OtherInputUpdate();
		}

		/// <summary>
		/// True only when a detail view exists and the external data flag says it is shown; the
		/// view is updated only then.
		/// </summary>
		protected bool UpdateCharaDetail()
		{
			if(!bcDetail || !ed.isBattleCharaDetail)
			{
				return false;
			}
			bcDetail.BattleUpdate();
			return true;
		}

		protected void UpdateInterruption()
		{
			gm.UpdateInterruption();
		}

		protected void CloseCharaDetail()
		{
			if(ed.isBattleCharaDetail)
			{
				gm.bpMng.CloseCharaDetail();
			}
		}

		protected void EnemyTurnSetup()
		{
		}

		/// <summary>
		/// Checks for total enemy defeat, which queues escapes, before clearing markers.
		/// </summary>
		protected void BeginEnemyAction()
		{
			CheckAllAttackerDestroy();
			gm.markerMng.Clear();
		}

		/// <summary>
		/// Drops finished gimmicks, redraws units on the map and rechecks friend boosts after
		/// enemies act.
		/// </summary>
		protected void EndEnemyAction()
		{
			GimmickRefresh();
			gm.ViewMapSetCharacter();
			gm.boostMng.BoostCheck(gm.friendBossBoost);
		}

		/// <summary>
		/// Calls to this method are compiled away unless one of these symbols is defined.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG_ROM")]
		[System.Diagnostics.Conditional("CHECK_ROM")]
		[System.Diagnostics.Conditional("STAGING_ROM")]
		protected void Debug_StatusLog()
		{
		}

		/// <summary>
		/// Skipped when the wave was skipped on resume; the NextStart variant below has no such
		/// check.
		/// </summary>
		protected virtual void CreateEnemyAtTurnStart()
		{
			if(gm.waveMng.waveSkip)
			{
				return;
			}
			gm.mapManager.CreateEnemyAtTurnStart();
		}

		protected virtual void CreateEnemyAtTurnNextStart()
		{
			gm.mapManager.CreateEnemyAtTurnStart();
		}

		protected virtual void CreateEnemyAtTurnNextEnd()
		{
			gm.mapManager.CreateEnemyAtTurnEnd();
		}

		protected virtual bool CheckAllDefenderDestroy()
		{
			return gm.currentHP.Value <= 0;
		}

		/// <summary>
		/// Priority order: HP at or below 0 gives RefreshGameOver even if every enemy is also gone;
		/// enemies left give nextPhase; otherwise a next map gives NextFloor, and the last case
		/// gives RefreshGameClear.
		/// </summary>
		protected virtual void CheckDestroyToNextPhase(GameManager.Phase nextPhase)
		{
			if(CheckAllDefenderDestroy())
			{
				phase = GameManager.Phase.RefreshGameOver;
			}
			else if(!CheckAllAttackerDestroy())
			{
				phase = nextPhase;
			}
			else if(ExistNextMap())
			{
				phase = GameManager.Phase.NextFloor;
			}
			else
			{
				phase = GameManager.Phase.RefreshGameClear;
			}
		}

		/// <summary>
		/// Besides answering, queues an EscapeInfo for every remaining enemy unit when mapManager
		/// reports all attackers destroyed.
		/// </summary>
		protected virtual bool CheckAllAttackerDestroy()
		{
			if(!gm.mapManager.CheckAllAttackerDestroy())
			{
				return false;
			}

			foreach(CharacterUnit unit in gm.GetEmUnits())
			{
				gm.actionMng.SetInfo(unit, new GameBattle.EscapeInfo());
			}
			return true;
		}

		protected virtual bool ExistNextMap()
		{
			return gm.mapManager.ExistNextMap();
		}

		/// <summary>
		/// Adds one hidden chakra to each own unit.
		/// </summary>
		public virtual void AddComboChakra(IModuleAccessor module)
		{
			foreach(CharacterUnit unit in gm.GetMyUnits())
			{
				unit.AddHiddenChakra(1);
			}
		}

		/// <summary>
		/// Emits one combo chakra from the given position for each own unit.
		/// </summary>
		public virtual void EmitComboChakra(IModuleAccessor module, Vector2 position)
		{
			foreach(CharacterUnit unit in gm.GetMyUnits())
			{
				unit.EmitComboChakra(1, position);
			}
		}

		/// <summary>
		/// Counts a character death for sub missions, runs the death reaction on all own units and
		/// refreshes back units' alive state; the base version always returns false.
		/// </summary>
		protected virtual bool DefeatUnit(CharacterUnit unit)
		{
			gm.AddSubAchivement(GameConfig.SubMissionConditionType.CharaDead, 1);
			foreach(CharacterUnit u in gm.GetAllMyUnits())
			{
				u.DeadAction();
			}
			foreach(CharacterUnit b in gm.GetBackUnits())
			{
				b.UpdateAlive();
			}
			return false;
		}

		/// <summary>
		/// Reports the kill to mapManager, uses the drop card unless the enemy was resurrected, and
		/// raises kill counts on own units. A boss killed while mapManager still reports active
		/// bosses, checked after the report, is queued for the white fade, which then runs. In that
		/// case it returns false; otherwise true.
		/// </summary>
		public virtual bool BeatOffEnemy(CharacterUnit unit)
		{
			gm.mapManager.ReceiveEnemyIsDead(unit);
			if(!unit.IsResurrected() && unit.isDropCard)
			{
				gm.CreateItemCard(unit).UseItem();
			}
			foreach(CharacterUnit u in gm.GetAllMyUnitPlate())
			{
				u.KillUp();
			}
			if(unit.isBoss && gm.mapManager.GetActiveBossCount() != 0)
			{
				cachedBeatOffUnits.Enqueue(unit);
				// The pool position is kept for any such boss, but the direction only for non-part
				// bosses; NextBossSetting consumes both.
				if(unit.isBeatOffPoolPosition)
				{
					cachedChangePoolPosition = unit.mapPosition;
					if(!unit.isBossParts)
					{
						cachedChangePoolDir = unit.dir;
					}
				}
				FadeInWhiteBoard();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Reuses the cached white board or creates one on the tutorial top panel, and exits the
		/// battle as cleared once the fade finishes.
		/// </summary>
		protected void InAppFadeExit()
		{
			cacheWhiteTexture = cacheWhiteTexture ?? gm.CreateWhiteBoard(gm.container.tutorialTopPanel.cachedTransform);
			gm.AddTask(new GameManager.FadeInOut(cacheWhiteTexture, (UITexture tex)=>
			{
				gm.ClearBattleExit();
			}, true));
		}

		/// <summary>
		/// Does nothing while a white board already exists, so several bosses queued before the
		/// fade share one fade. isSyncEvent stays true, holding the sync stopper, until
		/// ChangeLoadMap ends. The fade callback stops slow time, makes destructible parts escape,
		/// hides the queued dead units and starts the map change.
		/// </summary>
		public void FadeInWhiteBoard()
		{
			if(cacheWhiteTexture)
			{
				return;
			}

			isSyncEvent = true;
			gm.SetSyncStopper(()=>{return isSyncEvent;});

			cacheWhiteTexture = gm.CreateWhiteBoard(gm.container.panelHudUnderRoot);
			gm.AddTask(new GameManager.FadeInOut(cacheWhiteTexture, (UITexture tex)=>
			{
				gm.timeMng.SetTime_Slow(false);
				foreach(CharacterUnit emUnit in gm.GetEmUnits())
				{
					if(emUnit.bossParts != BossBase.Parts.Destructible)
					{
						continue;
					}
					emUnit.EscapeSet();
				}
				uint changeMapId = 0;
				foreach(CharacterUnit unit in cachedBeatOffUnits)
				{
					unit.HideDeadAction();
					// The last queued unit with a nonzero changeMapId decides the map; 0 means no
					// change.
					var mapId = unit.changeMapId;
					if(mapId != 0)
					{
						changeMapId = mapId;
					}
				}
				cachedBeatOffUnits.Clear();
				gm.StartCoroutine(ChangeLoadMap(changeMapId));
			}, true));
		}

		/// <summary>
		/// With id 0, it just releases the sync hold. Otherwise it starts the map load and removes
		/// map gimmicks, last first. It then queues gimmick loads for front and back units and
		/// waits for the map load to finish. If the map chip changed, alive deck units are moved to
		/// deploy floors by deck slot, like DeployFloorUnits. Resources and gimmicks finish loading
		/// before the hold is released.
		/// </summary>
		private IEnumerator ChangeLoadMap(uint mapId)
		{
			if(mapId == 0)
			{
				isSyncEvent = false;
				yield break;
			}

			cachedChangeMapId.Value = (int)mapId;
			gm.srm.MapListClear();
			gm.mapManager.ChangeLoadMap(mapId);
			// Lets one frame pass after starting the map change before gimmicks are touched.
			yield return null;

			if(0 < gm.gimmicks.size)
			{
				for(int i=gm.gimmicks.size-1; 0<=i; --i)
				{
					Gimmick.IGimmick gimmick = gm.gimmicks[i];
					if(gimmick.isMapGimmick)
					{
						gm.RemoveGimmick(ref i);
					}
				}
				yield return null;
			}
			foreach(CharacterUnit u in gm.GetMyUnits())
			{
				gm.usc.AddLoadGimmickList(u.order);
			}
			foreach(CharacterUnit u in gm.GetBackUnits())
			{
				gm.usc.AddLoadGimmickList(u.order);
			}

			gm.ReloadAIUnitGimmick();

			while(!gm.mapManager.isFinishedLoadMap)
			{
				yield return null;
			}

			if(gm._container.map.isChangeMapChip)
			{
				int i = 0;
				IVector2[] deployFloors = gm._container.map.deployFloors;
				foreach(var b in accessor.deck)
				{
					var unit = (CharacterUnit)b;
					if(unit.isAlive)
					{
						unit.mapPosition = GameManager.MapToAreaCenter(Map.ToPosition(deployFloors[i]));
						unit.UpdatePushPoint();
						unit.MountController();
					}
					i++;
				}
			}

			gm.SetGimmickLoadList();
			accessor.SetMapGimmick();
			yield return gm.StartCoroutine(gm.srm.LoadAll());
			yield return gm.StartCoroutine(gm.LoadEndGimmick());

			isSyncEvent = false;
		}

		/// <summary>
		/// Does nothing without a white board. It holds sync during the fade-out, and the callback
		/// releases it and destroys the texture. The cache is cleared at once, so a new
		/// FadeInWhiteBoard can create another board while this one fades.
		/// </summary>
		public void FadeOutWhiteBoard()
		{
			if(!cacheWhiteTexture)
			{
				return;
			}

			isSyncEvent = true;

			gm.AddTask(new GameManager.FadeInOut(cacheWhiteTexture, (UITexture tex)=>
			{
				isSyncEvent = false;
				GameUtility.SafeDestroyGameObject(ref tex);
			}, false));
			cacheWhiteTexture = null;
		}

		/// <summary>
		/// Applies the cached pool position and direction to the next boss, each only once, then
		/// clears them.
		/// </summary>
		public void NextBossSetting(CharacterUnit unit)
		{
			if(cachedChangePoolPosition.HasValue)
			{
				unit.mapPosition = GameManager.AreaCenterToMap(cachedChangePoolPosition.Value);
				cachedChangePoolPosition = null;
			}
			if(cachedChangePoolDir.HasValue)
			{
				unit.dir = cachedChangePoolDir.Value;
				cachedChangePoolDir = null;
			}
		}

		public virtual void CallGameOver()
		{
			gm.FailedBattleExit();
		}

		public void GiveUpBattleExit()
		{
			// Sets the GiveUp bit before handing off to the exit.
			_resultCode |= GameManager.ResultCode.GiveUp;
			gm.GiveUpBattleExit();
		}

		/// <summary>
		/// Normal adds ceil(half of front baseHp), so 101 gives 51; Rare adds the full baseHp;
		/// SRare adds ceil(75% of max HP), so max 1000 gives 750. The sum is capped at max HP and
		/// the label shows the real gain: 900 + 300 with max 1000 shows 100. Any other level gains
		/// 0 but still plays the sound and label.
		/// </summary>
		protected void GetPotion_Heal(ItemLevelType itemLevel, Vector2 position)
		{
			int nowHp = gm.currentHP.Value;
			int addHp = nowHp;
			gm.audioMng.SE_UI_play(AudioManager.SE_Type.SE_GET_HEAL_ITEM_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
			switch(itemLevel)
			{
			case ItemLevelType.Normal:
				addHp += Mathf.CeilToInt(currentBuddy.front.baseHp * 0.5f);
				gm.PlayHealCharaEffect(currentBuddy.front, itemLevel, false);
				break;
			case ItemLevelType.Rare:
				addHp += currentBuddy.front.baseHp;
				gm.PlayHealCharaEffect(currentBuddy.front, itemLevel, false);
				break;
			case ItemLevelType.SRare:
				addHp += Mathf.CeilToInt(gm.currentMaxHP.Value * 0.75f);
				foreach(CharacterUnit unit in gm.GetMyUnits())
				{
					gm.PlayHealCharaEffect(unit, itemLevel, false);
				}
				break;
			}
			addHp = Mathf.Min(addHp, gm.currentMaxHP.Value);
			gm.EmitHealLabel(addHp - nowHp, position);
			gm.currentHP.Value = addHp;
		}

		/// <summary>
		/// Normal gives the front unit 1 chakra, Rare 2, SRare 1 to each own unit; the sound plays
		/// after the switch for every level.
		/// </summary>
		protected void GetPotion_Chakra(ItemLevelType itemLevel, Vector2 position)
		{
			switch(itemLevel)
			{
			case ItemLevelType.Normal:
				currentBuddy.front.AddHiddenChakra(1);
				currentBuddy.front.EmitComboChakra(1, position);
				gm.PlayHealCharaEffect(currentBuddy.front, itemLevel, true);
				break;
			case ItemLevelType.Rare:
				currentBuddy.front.AddHiddenChakra(2);
				currentBuddy.front.EmitComboChakra(2, position);
				gm.PlayHealCharaEffect(currentBuddy.front, itemLevel, true);
				break;
			case ItemLevelType.SRare:
				foreach(CharacterUnit unit in gm.GetMyUnits())
				{
					unit.AddHiddenChakra(1);
					unit.EmitComboChakra(1, position);
					gm.PlayHealCharaEffect(unit, itemLevel, true);
				}
				break;
			}
			gm.audioMng.SE_UI_play(AudioManager.SE_Type.SE_GET_HEAL_ITEM_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		}

		/// <summary>
		/// Normal affects only the current buddy, Rare and SRare every deck buddy; -1 as the time
		/// leaves the buff timer untouched.
		/// </summary>
		protected void GetPotion_Range(ItemLevelType itemLevel)
		{
			int rangeTurn = ed.playerParamInfo.itemRangeTurn;
			switch(itemLevel)
			{
			case ItemLevelType.Normal:
				AddRangeItemTarget(currentBuddy, rangeTurn, -1);
				break;
			case ItemLevelType.Rare:
			case ItemLevelType.SRare:
				foreach(GameManager.BuddyUnit buddy in _deck)
				{
					AddRangeItemTarget(buddy, rangeTurn, -1);
				}
				break;
			}
		}

		/// <summary>
		/// Plays the rise-up effect for buddies gathered by GetPotion_Range and empties the list,
		/// so it must follow that call.
		/// </summary>
		protected void GetPotion_RangeEffect(ItemLevelType itemLevel, Vector2 position)
		{
			foreach(GameManager.BuddyUnit buddy in rangeList)
			{
				buddy.front.PlayRiseUpEffect();
			}
			rangeList.Clear();
		}

		/// <summary>
		/// Normal dispels only the current buddy, Rare and SRare every deck buddy.
		/// </summary>
		protected void GetPotion_Dispel(ItemLevelType itemLevel)
		{
			switch(itemLevel)
			{
			case ItemLevelType.Normal:
				AddDispelItemTarget(currentBuddy);
				break;
			case ItemLevelType.Rare:
			case ItemLevelType.SRare:
				foreach(GameManager.BuddyUnit buddy in _deck)
				{
					AddDispelItemTarget(buddy);
				}
				break;
			}
		}

		/// <summary>
		/// Plays effects for buddies gathered by GetPotion_Dispel and empties the list.
		/// </summary>
		protected void GetPotion_DispelEffect(ItemLevelType itemLevel, Vector2 position)
		{
			foreach(GameManager.BuddyUnit buddy in dispelList)
			{
				buddy.front.PlayRiseUpEffect();
			}
			dispelList.Clear();
		}

		/// <summary>
		/// Skips buddies already listed, without a front or with a dead front, so each buddy's
		/// debuffs are reset at most once per list.
		/// </summary>
		protected void AddDispelItemTarget(GameManager.BuddyUnit buddy)
		{
			if(dispelList.Contains(buddy))		return;
			if(buddy.front == null)				return;
			if(!buddy.front.isAlive)			return;
			buddy.front.buff.DebuffReset();
			dispelList.Add(buddy);
		}

		/// <summary>
		/// Same skip rules as dispel. The CircleChange buff is reset before the new value and turn
		/// count are added, and a timer is set only for a positive time. The attack range is then
		/// recomputed to match.
		/// </summary>
		protected void AddRangeItemTarget(GameManager.BuddyUnit buddy, int turn, float time)
		{
			if(rangeList.Contains(buddy))		return;
			if(buddy.front == null)				return;
			if(!buddy.front.isAlive)			return;
			IBuff rangeBuff = buddy.front.buff.GetBuff(BuffType.CircleChange);
			rangeBuff.Reset();
			rangeBuff.Add(8, turn);
			if(0 < time)
			{
				rangeBuff.Timer = time;
			}
			buddy.front.UpdateAttackRange();
			rangeList.Add(buddy);
		}
	}
}
