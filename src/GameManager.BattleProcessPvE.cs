/*
 * Runs a turn-based battle against a fixed set of opposing units as a phase machine stepped once
 * per frame. Update does the work of the current phase, and NextPhase chooses the following one.
 * After the wave attack, the turn change, the player's turn update and the enemy end, the next
 * phase goes through CheckDestroyToNextPhase, so a win or a loss can break the cycle. All opposing
 * units share one life pool, pvpEmHP over pvpEmMaxHP, and every enemy-prepared phase spends one
 * turn of pvpTurn. Once no turns remain, the win and loss checks compare the player's HP with that
 * pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Net;
partial class GameManager
{
	partial class BattleProcessPvE : BattleProcessSupport, IBattleProcessAccessor
	{
		public void NextLoadMap()
		{
			// The pool must be reset before each map because GetPvPEmHP and GetPvPEmMaxHp only add
			// to it; without this, totals from the previous map would carry over.
			pvpEmHP.Value = pvpEmMaxHP.Value = 0;
		}

		public void NextLoadEnd()
		{
		}

		public HpBar CreateHpBar()
		{
			return gm.CreateHpBar(gm.container.hpBarPrefab);
		}

		public bool DisconnectCheck() { return false; }

		public void ReceiveMarker(int index, Vector2 point) { }

		public void ReceiveStamp(int index, int stampId) { }

		public void Update()
		{
			switch(phase)
			{
				// This is the starting state: it spawns the opposing units, then NextPhase goes to
				// TurnChange when restoring interrupted data and to RefreshWait otherwise.
				case default(Phase):
					{
						CreateEnemyAtTurnStart();
					}
					NextPhase();
					break;
				case Phase.TurnChange:
				{
					UpdateInterruption();
					PreBuddyLastUpdate();

					TurnSetUp();

					// Tries the three slots after the current one, wrapping around. For example,
					// with index 2 it tries 0, then 1, then 2 itself. The first slot that
					// UpdateSelectBuddy accepts becomes index; if none is accepted, index keeps
					// its value.
					for (int i = 1; i <= 3; i++)
					{
						int idx = (index + i) % 3;

						if(!UpdateSelectBuddy(idx)) continue;

						index = idx;
						break;
					}

					gm.helpMsg.ViewMessage(BattleHelpMessage.MessageType.None);

					BuddyChangeSetUp();

					NextPhase();
				}
				break;
				case Phase.Prepared:
					{
						// NextPhase runs first so that the argument tells UnitPreparation whether
						// the buddy goes on to act (Touch) or is bound (Bind).
						NextPhase();
						UnitPreparation(phase == Phase.Touch);
					}
					break;
				case Phase.Touch:
					{
						// Pending connect info is applied first. Otherwise auto mode takes the
						// front unit's AI choice. Manual mode reads input and, once the touch is
						// settled, stores it in receiveInfo, the same field ReceiveInfo writes.
						// NextPhase is only reached on the frame the info is applied.
						if(isReceiveInfo)
						{
							if(SetReceiveInfo(currentBuddy))
							{
								NextPhase();
							}
						}
						else
						{
							if(gm.updateAuto)
							{
								if(SetInfo(currentBuddy.front, currentBuddy.front.GetAIActionInfo()))
								{
									NextPhase();
								}
							}
							else
							{
								InputUpdate();

								if(isTouchFix)
								{
									CloseCharaDetail();

									receiveInfo = CreateConnectInfo();

									gm.touchMng.Reset();
								}
							}
						}
					}
					break;
				case Phase.Action:
					{
						OtherInputUpdate();

						// Stays in this phase on every frame while an action is still playing.
						if(isAction) break;

						gm.markerMng.Clear();

						NextPhase();
					}
					break;
				case Phase.Bind:
					{
						if(UpdateBindMessage())
						{
							NextPhase();
						}
					}
					break;
				case Phase.TurnUpdate:
					{
						BuddyRefresh();
						TurnUpdate();

						NextPhase();
					}
					break;
				case Phase.EnemyPrepared:
					{
						foreach(CharacterUnit enemy in gm.GetEmUnits())
						{
							enemy.AIPreRefresh();
						}

						// Each pass spends one turn, which feeds the turn-limit rules in
						// CheckAllDefenderDestroy and CheckAllAttackerDestroy.
						UpdatePvPTurn();

						NextPhase();
					}
					break;
				case Phase.WaveSetup:
				case Phase.EnemySetUp:
					{
						EnemyTurnSetup();

						// Takes the enemy count at setup, so the action phase walks at most that
						// many entries of enemyList.
						emActionIdx = 0;
						emActionLen = enemyList.Count;

						NextPhase();
					}
					break;
				case Phase.WaveAttack:
				case Phase.EnemyAction:
					{
						OtherInputUpdate();

						if(isAction) break;

						BeginEnemyAction();

						bool isEnd = true;
						// The index is advanced before each call, so no enemy is visited twice.
						// The first enemy whose SetEnemyInfo returns true stops the loop, and the
						// rest wait for later frames once isAction clears. The phase ends only on
						// a frame in which the remaining enemies are used up without starting an
						// action.
						while(emActionIdx < emActionLen)
						{
							CharacterUnit enemy = enemyList[emActionIdx++];
							if(SetEnemyInfo(enemy))
							{
								isEnd = false;
								break;
							}
						}

						EndEnemyAction();

						if(isEnd)
						{
							NextPhase();
						}
					}
					break;
				case Phase.WaveAtkEnd:
				case Phase.EnemyEnd:
					{
						gm.markerMng.Clear();

						// NextPhase runs first so a win or loss is already set, and every enemy's
						// AI is refreshed in either case.
						NextPhase();

						foreach(CharacterUnit enemy in gm.GetEmUnits())
						{
							enemy.AIRefresh();
						}
					}
					break;
				// These phases only move on, one frame after being entered.
				case Phase.RefreshWait:
				case Phase.RefreshGameOver:
				case Phase.RefreshGameClear:
					NextPhase();
					break;
				case Phase.GameClear:
					{
						UpdateClear();
					}
					break;
				case Phase.GameOver:
					{
						UpdateFailed(false);
					}
					break;
				case Phase.GiveUp:
					{
						UpdateFailed(true);
					}
					break;
				case Phase.Recovery:
					{
						ResetMessage();
						NextPhase();
					}
					break;
			}
		}

		public void PrevFixedUpdate(bool battleUpdate)
		{
		}

		public void FixedUpdate(bool battleUpdate)
		{
			UpdateCharaDetail();
		}

		public void ReceiveInfo(BattleInfoConnecter.ConnectInfo info)
		{
			receiveInfo = info;
		}

		public void Next() { }

		/// <summary>
		/// Kills every enemy except the given unit and always reports success.
		/// </summary>
		public override bool BeatOffEnemy(CharacterUnit unit)
		{
			foreach(CharacterUnit enemy in gm.GetAllEmUnits())
			{
				if(unit == enemy) continue;

				enemy.DeadAction();
			}
			return true;
		}

		/// <summary>
		/// Heal and Chakra do nothing when used here; their effects are applied through GetPotion
		/// at a map position.
		/// </summary>
		public void UsePotion(BattleItemManager.PotionType type, GameBattle.GameUtility.ItemLevelType itemLevel)
		{
			switch(type)
			{
				case BattleItemManager.PotionType.Heal:
				case BattleItemManager.PotionType.Chakra:
					break;
				case BattleItemManager.PotionType.ChangeRange:
					GetPotion_Range(itemLevel);
					break;
				case BattleItemManager.PotionType.ResetDebuff:
					GetPotion_Dispel(itemLevel);
					break;
			}
		}

		public void GetPotion(BattleItemManager.PotionType type, GameBattle.GameUtility.ItemLevelType itemLevel, Vector2 position)
		{
			switch(type)
			{
				case BattleItemManager.PotionType.Heal:
					GetPotion_Heal(itemLevel, position);
					break;
				case BattleItemManager.PotionType.Chakra:
					GetPotion_Chakra(itemLevel, position);
					break;
				case BattleItemManager.PotionType.ChangeRange:
					GetPotion_RangeEffect(itemLevel, position);
					break;
				case BattleItemManager.PotionType.ResetDebuff:
					GetPotion_DispelEffect(itemLevel, position);
					break;
			}
		}

		public void InterruptedInternal(BattleInterruptedData interruptedData)
		{
			// With no turn counter the saved turn is 0. The opposing unit data is stored as well,
			// so the battle can be rebuilt.
			interruptedData.turn = pvpTurn != null ? pvpTurn.Value : 0;
			interruptedData.enemyPlayerName = PvPEnemyPlayerName;
			interruptedData.startUnits = myDeck;
			interruptedData.startEnemies = pvpDatas;
		}

		/// <summary>
		/// Main cycle: RefreshWait, WaveSetup, WaveAttack, WaveAtkEnd, TurnChange, Prepared, then
		/// Touch and Action or Bind, TurnUpdate, EnemyPrepared, EnemySetUp, EnemyAction, EnemyEnd,
		/// and back to RefreshWait. GameClear has no successor.
		/// </summary>
		private void NextPhase()
		{
			switch(phase)
			{
				case default(Phase):
					if(isInterruptedSetUp)
					{
						phase = Phase.TurnChange;
					}
					else
					{
						phase = Phase.RefreshWait;
					}
					break;
				case Phase.WaveSetup:
					phase = Phase.WaveAttack;
					break;
				case Phase.WaveAttack:
					phase = Phase.WaveAtkEnd;
					break;
				case Phase.WaveAtkEnd:
					CheckDestroyToNextPhase(Phase.TurnChange);
					break;
				case Phase.TurnChange:
					CheckDestroyToNextPhase(Phase.Prepared);
					break;
				case Phase.Prepared:
					// The buddy can act only with a front unit that is not bound; anything else
					// goes to Bind.
					if(currentBuddy.isFront && !currentBuddy.front.buff.isBind())
					{
						phase = Phase.Touch;
					}
					else
					{
						phase = Phase.Bind;
					}
					break;
				case Phase.Touch:
					phase = Phase.Action;
					break;
				case Phase.Action:
				case Phase.Bind:
					phase = Phase.TurnUpdate;
					break;
				case Phase.TurnUpdate:
					CheckDestroyToNextPhase(Phase.EnemyPrepared);
					break;
				case Phase.EnemyPrepared:
					phase = Phase.EnemySetUp;
					break;
				case Phase.EnemySetUp:
					phase = Phase.EnemyAction;
					break;
				case Phase.EnemyAction:
					phase = Phase.EnemyEnd;
					break;
				case Phase.EnemyEnd:
					CheckDestroyToNextPhase(Phase.RefreshWait);
					break;
				case Phase.RefreshWait:
					phase = Phase.WaveSetup;
					break;
				case Phase.RefreshGameClear:
					phase = Phase.GameClear;
					break;
				case Phase.RefreshGameOver:
					phase = Phase.GameOver;
					break;
				case Phase.GameClear:
					break;
				case Phase.GiveUp:
				case Phase.GameOver:
					phase = Phase.Recovery;
					break;
				case Phase.Recovery:
					phase = Phase.RefreshWait;
					break;
			}
		}

		public void Report(BattleCompute.ComputeResult result)
		{
		}

		public void Destroy()
		{
		}

		private void AddPvPUnitMotionList(uint cid)
		{
			Unit unit = ed.GetUnit(cid, GameConfig.BattleMode.Normal);
			gm.usc.AddLoadList(GameBattle.GameUtility.OrderCreate(unit, new Skill[] { ed.GetSkill(unit.skillIdPvP), ed.GetSkill(unit.sSkillIdPvP) }));
		}

		/// <summary>
		/// Each call adds hp to the shared total and returns the same instance. If two enemies
		/// report 500 and 700, the pool holds 1200.
		/// </summary>
		private EntangledInt GetPvPEmMaxHp(int hp)
		{
			pvpEmMaxHP.Value += hp;
			return pvpEmMaxHP;
		}

		private EntangledInt GetPvPEmHP(int hp)
		{
			pvpEmHP.Value += hp;
			return pvpEmHP;
		}

		private CharacterEnemy EmitEmUnit(CharaData data)
		{
			// Each enemy is a new GameObject. Its HP callbacks point at the shared pool, and it
			// takes the value of uniqueId after incrementing it.
			CharacterEnemy enemy = new GameObject("unit", typeof(CharacterEnemy)).GetComponent<CharacterEnemy>();
			enemy.SetHPInt(GetPvPEmHP);
			enemy.SetMaxHPInt(GetPvPEmMaxHp);
			enemy.SetSimulateCall(gm.EmSimulateHp);
			enemy.SetNumber(++uniqueId);
			enemy.SetChakraEffect(gm.CreateChakraSignEffect);
			enemy.SetExAtkUpEffect(gm.CreateExAttackUpEffect);
			gm.EmitEmUnit(data, enemy);
			return enemy;
		}

		protected override void CreateEnemyAtTurnStart()
		{
			if(isInterruptedSetUp) return;

			// Slot i uses pvpDatas[i], so pvpDatas needs at least unitPvPLength entries. The enemy
			// spawns at the first enter position for slot i+1 if one exists. Otherwise the
			// player's deploy floor for that slot is mirrored horizontally, so x 200 becomes
			// virtualScreenWidth minus 200.
			for(int i = 0; i < gm.unitPvPLength; i++)
			{
				List<IVector2> enterPositions = gm.container.map.GetEnterPositions(i + 1);
				CharacterEnemy enemy = EmitEmUnit(pvpDatas[i]);
				if(enterPositions.Count != 0)
				{
					enemy.mapPosition = Map.ToPosition(enterPositions[0]);
				}
				else
				{
					Vector2 position = Map.ToPosition(gm.container.map.deployFloors[i]);
					position.x = SystemConfig.virtualScreenWidth - position.x;
					enemy.mapPosition = position;
				}
				enemy.dir = Vector2.left;
				enemy.SetHpBar(() => gm.CreateHpBar(gm.container.hpBarPrefab), -1);
			}

			gm.SetPvPParamLife(pvpEmHP, pvpEmMaxHP);
		}

		protected override bool CheckAllDefenderDestroy()
		{
			// The player loses at the turn limit only if their HP is strictly lower than the enemy
			// pool. For example, 300 against 400 is a loss, and 400 against 400 is not.
			if(pvpTurn.Value <= 0 && gm.currentHP.Value < pvpEmHP.Value)
			{
				return true;
			}
			return base.CheckAllDefenderDestroy();
		}

		protected override bool CheckAllAttackerDestroy()
		{
			if(pvpTurn.Value <= 0 && pvpEmHP.Value <= gm.currentHP.Value)
			{
				return true;
			}
			return pvpEmHP.Value <= 0;
		}

		protected override void CheckDestroyToNextPhase(Phase nextPhase)
		{
			// The loss is checked first, so when both conditions hold the result is game over.
			if(CheckAllDefenderDestroy())
			{
				phase = Phase.RefreshGameOver;
			}
			else if(CheckAllAttackerDestroy())
			{
				phase = Phase.RefreshGameClear;
			}
			else
			{
				phase = nextPhase;
			}
		}

		private void UpdatePvPTurn()
		{
			// Pre-decrement: the turn is spent before the timer shows the count, so 5 remaining
			// becomes 4.
			netTimer.SetCount(--pvpTurn.Value);
		}
	}
}
