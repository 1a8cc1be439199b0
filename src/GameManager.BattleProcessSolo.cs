/*
 * Runs a single-player battle against map-generated enemy waves as a phase machine stepped once
 * per frame. Initialize builds three buddy slots. The StartUp coroutine then builds the map waves,
 * fills the deck from the current team or interrupted data, loads thumbnails and units, and pairs
 * the front and back units. LoadEnd deploys the units and recreates saved enemies. Update steps
 * through the phases, holding most of them while isEvent is set and recording tutorial checkpoints
 * at turn boundaries. In the first in-app battle, clearing leads to a single fade exit instead of
 * the normal clear update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Net;
partial class GameManager
{
	partial class BattleProcessSolo : BattleProcessSupport, IBattleProcessAccessor
	{
		protected override int getCurrentDeckIndex{get{return index;}}
		protected override IBattleProcessAccessor accessor{get{return this;}}
		protected override RTPvPChamp.ClientRuleData[] rules{get{return null;}}

		/// <summary>
		/// Starts empty so StartUp can tell whether interrupted data already supplied a deck. Entry
		/// i belongs to slot i / 2, as the front unit when i is even.
		/// </summary>
		private CharaData[] myDeck = new CharaData[] { };
		/// <summary>
		/// emActionIdx is the position in enemyList during an enemy action phase, and emActionLen
		/// is the count taken at setup.
		/// </summary>
		private int emActionIdx;
		private int emActionLen;
		private bool isInAppGame;
		private bool inAppFinish;

		public bool isAutoMode
		{
			// Auto mode is available everywhere except the tutorial.
			get { return !gm.tutorialMng.isTutorial; }
		}

		public float thinkTime
		{
			get { return 0f; }
			set { }
		}

		public int selectDeck { get { return 0; } }

		public IEnumerable<BuddyUnit> deck
		{
			get { return _deck; }
		}
		public IEnumerable<BuddyUnit> view
		{
			get { return _deck; }
		}

		public IEnumerable<CharacterUnit> enemies
		{
			get { return enemyList; }
		}

		public IEnumerable<BuddyUnit> deck2
		{
			// Yields nothing, so the second deck is always empty.
			get { yield break; }
		}

		public bool isBattleStateChange { get { return true; } }
		
		public bool isNetwork { get { return false; } }

		public bool isMountOffset { get { return true; } }

		public bool isSyncWait { get { return false; } }
		public bool isHostPlayer { get { return true; } }

		public string BossBGM { get { return "bgm_6_battle_boss"; } }
		public int deadBossId { get { return 0; } }
		public int alertHP { get { return -1; } }

		public bool blind { set { } }

		#region setup

		public SpriteEffectController CreateStartEffect()
		{
			return gm.CreateStartEffect();
		}

		public SpriteEffectController CreateShadowEffect(CharacterUnit unit)
		{
			return gm.CreateShadowEffect(gm.container.panelCenterRoot);
		}

		private void ImmediateInterruptedData(Net.BattleInterruptedData data)
		{
			myDeck = data.startUnits;
		}

		public void InterruptedSetUp()
		{
			CheckInterruptedData(ImmediateInterruptedData);
		}

		public void Initialize()
		{
			isInAppGame = ed.IsInAppFirstBattle;

			gm.container.battleTowerManager.gameObject.SetActive(false);
			gm.container.networkTimer.cachedGameObject.SetActive(false);

			bcDetail = gm._bpMng.dataPageBattleCharaDetail.battleCharaDetail;

			// All three slots read life through the manager's same HP getters.
			_deck = new BuddyUnit[3];
			for(int i = 0; i < 3; ++i)
			{
				BuddyUnit buddy = _deck[i] = gm.CreateBuddyUnit<CharacterUnit>(gm.container.unitFrameParents[i]);
				buddy.SetHp(gm.GetHP, gm.GetMaxHP);
				buddy.SetSimulateHP(gm.SimulateHp);
				buddy.SetNumber(i);
			}

			if(gm.tutorialMng.isTutorial)
			{
				gm.container.autoIcon.cachedGameObject.SetActive(false);
				gm.container.speedIcon.cachedGameObject.SetActive(false);
			}

			// Every slot is marked as player 0.
			for(int i = 2; i >= 0; --i) { _deck[i].frame.SetPlayerNumber(0); }
		}

		public IEnumerator StartUp()
		{
			// Loads interrupted data if it has not been checked yet; ImmediateInterruptedData then
			// replaces myDeck with the saved starting units.
			if(isInterruptedCheck == false)
			{
				CheckInterruptedData(ImmediateInterruptedData);
			}
			bool isInterruption = gm.interruptedData != null;
			
			if(isInterruption)
			{
				// A restore reuses the saved seed before CreateWaveList and then applies the saved
				// map state; a new battle takes its seed from the tick count.
				gm.mapManager.seed = gm.interruptedData.map.seed;

				gm.mapManager.CreateWaveList();

				gm.interruptedData.map.Reflect(gm.mapManager);
			}
			else
			{
				gm.mapManager.seed = Environment.TickCount;

				gm.mapManager.CreateWaveList();
			}

			// Without a saved deck, the current team plus the friend unit is used. Each non-null
			// entry is replaced by its Clone, and null entries stay null.
			if(myDeck.Length == 0)
			{
				CharaData[] partyCharaDatas = ed.getCurrentTeamAddFriendCharaDatas;
				int max = partyCharaDatas.Length;
				myDeck = new CharaData[max];
				for(int i = 0; i < max; ++i)
				{
					myDeck[i] = partyCharaDatas[i] == null ? null : partyCharaDatas[i].Clone;
				}
			}

			// 中断データが存在するなら、1ウェーブ目のデッキを中断場面のデッキに差し替える
			BattleInterruptedData.InterruptedBuddy[] iBuddys = isInterruption ? gm.interruptedData.deck : null;
			int iBuddyLen = iBuddys == null ? 0 : iBuddys.Length;

			//ロード
			var loader = SingleObject<AssetBundleResource.ABRManager>.instance;
			PreLoadThumbnailIconTexture(myDeck);
			bool wait = true;
			// The load callback clears wait, and the coroutine yields one frame at a time until
			// then.
			loader.LoadUnitThumbnailTexture(thumbnailLoads, result => wait = false);
			while(wait)
			{
				yield return null;
			}

			// Goes from last to first. For example, i = 3 maps to slot 1 as the back unit, and i =
			// 4 to slot 2 as the front unit, the only index marked by the last argument of
			// SetUnitData.
			for(int i = myDeck.Length - 1; 0 <= i; --i)
			{
				CharaData data = myDeck[i];
				if(data == null) { continue; }

				CharacterUnit unit = null;
				int buddy = i / 2;
				bool isFront = (i % 2 == 0);
				unit = isFront ? _deck[buddy].front : _deck[buddy].back;
				//ユニットの生成/データの読み込み
				unit = SetUnitData(unit, data, GameConfig.BattleMode.Normal, i == 4);

				LoadUnit(unit);

				// 中断データを1ウェーブ目のユニットに反映する
				if(isInterruption && buddy < iBuddyLen)
				{
					iBuddys[buddy].GetUnit(isFront).Reflect(unit, true, ref gm.unitCurrentUniqueId);

					unit.UpdateChakraGauge();
				}

			}
			// When a slot has both units, each unit buffs the other. A slot with only a back unit
			// goes to the change manager.
			for(int i = 2; 0 <= i; --i)
			{
				BuddyUnit buddy = _deck[i];

				buddy.frame.AttrInit(buddy);

				if(buddy.isBack)
				{
					if(buddy.isFront)
					{
						buddy.front.SetBuddyBuff(buddy.back, isInterruption);
						buddy.back.SetBuddyBuff(buddy.front, isInterruption);
						}
					else
					{
						gm.changeMng.SetChangeBuddy(buddy);
					}
				}
			}

			if(iBuddys != null)
			{	// 中断データの復元がある場合、チェンジゲージの量やチェン許可を不正に書き換えられない様に抑制している
				for(int i = 2; 0 <= i; --i)
				{
					// Slots beyond the saved deck, or with a saved change flag that is true, are
					// passed to NoUpdateChangeBuddy. With a saved length of 2, slot 2 is always
					// passed, and slot 1 is skipped if its flag is false.
					if(i < iBuddyLen && iBuddys[i].change == false) { continue; }

					gm.changeMng.NoUpdateChangeBuddy(_deck[i]);
				}
			}
		}

		public void LoadEnd()
		{
			DeployFloorUnits(deck);

			// Each saved enemy is recreated from its wave id, level and type. The two callbacks
			// copy its saved state onto the new unit, and then Setup is called on the saved entry.
			if(isInterruptedSetUp)
			{
				CharacterUnit.InterruptedUnit[] iEnemies = gm.interruptedData.enemies;
				int iEmLen = iEnemies.Length;
				for(int i = 0; i < iEmLen; ++i)
				{
					CharacterUnit.InterruptedUnit enemy = iEnemies[i];

					WaveInfo info = enemy.waveData.info;
					gm.CreateWaveUnit(
						(uint)info.id,
						info.level,
						info.GetEnemyType(),
						e => enemy.ReflectLite(e),
						e => enemy.Reflect(e, false, ref gm.unitCurrentUniqueId));

					enemy.Setup();
				}
			}

			// Back units are parked at the shared back position and then mounted.
			foreach(CharacterUnit unit in gm.GetBackUnits())
			{
				unit.mapPosition = GameBattle.GameUtility.BackPosition;
				gm.MountMyUnit(unit, false);
			}
		}
		#endregion

		public void SetMapGimmick()
		{
			GimmickSetup();
			AddLoadGimmick();
		}

		#region loop

		public void NextLoadMap()
		{
			gm.container.vsLifeGauge.cachedGameObject.SetActive(false);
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
			case default(Phase):
				{
					CreateEnemyAtTurnStart();
				}
				NextPhase();
				break;
			case Phase.TurnChange:
			{
				// While an event runs, the phase repeats on every frame without advancing.
				if(isEvent == false)
				{
					UpdateInterruption();
					PreBuddyLastUpdate();

					TurnSetUp();

					// Uses the same wrapping rotation over three slots, keeping index when no slot
					// is accepted.
					for(int i = 1; i <= 3; i++)
					{
						int idx = (index + i) % 3;

						if(!UpdateSelectBuddy(idx)) continue;

						index = idx;
						break;
					}

					gm.helpMsg.ViewMessage(BattleHelpMessage.MessageType.None);

					BuddyChangeSetUp();

					checkPoint = BattleTutorialManager.CheckPoint.TurnChangeStart;

					NextPhase();
				}
			}
				break;
			case Phase.Prepared:
				{
					if(isEvent == false)
					{
						CreateEnemyAtTurnNextEnd();
						checkPoint = BattleTutorialManager.CheckPoint.TurnChangeEnd;
						NextPhase();
						UnitPreparation(phase == Phase.Touch);
					}
				}
				break;
			case Phase.Touch:
				{
					if(isEvent == false)
					{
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
				}
				break;
			case Phase.Action:
				{
					OtherInputUpdate();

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

					checkPoint = BattleTutorialManager.CheckPoint.ActionEnd;

					NextPhase();
				}
				break;
			case Phase.EnemyPrepared:
				{
					if(isEvent == false)
					{
						CreateEnemyAtTurnNextStart();

						foreach(CharacterUnit enemy in gm.GetEmUnits())
						{
							enemy.AIPreRefresh();
						}

						gm.AddSubAchivement(GameConfig.SubMissionConditionType.TurnCount, 1);

						NextPhase();
					}
				}
				break;
			case Phase.WaveSetup:
			case Phase.EnemySetUp:
				{
					EnemyTurnSetup();

					emActionIdx = 0;
					emActionLen = enemyList.Count;

					NextPhase();
				}
				break;
			case Phase.WaveAttack:
			case Phase.EnemyAction:
				{
					OtherInputUpdate();

					// Enemy actions also wait for an event to finish.
					if(isEvent || isAction) break;

					BeginEnemyAction();

					bool isEnd = true;
					// The index is advanced only when AIRefreshImmediate returns true, so an enemy
					// that started an action can act again on a later frame. Enemies whose
					// SetEnemyInfo returns false are passed over in the same frame.
					while(emActionIdx < emActionLen)
					{
						CharacterUnit enemy = enemyList[emActionIdx];
						if(SetEnemyInfo(enemy))
						{
							if(enemy.AIRefreshImmediate()) ++emActionIdx;

							isEnd = false;
							break;
						}

						++emActionIdx;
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
					if(isEvent == false)
					{
						checkPoint = BattleTutorialManager.CheckPoint.EnemyActionEnd;

						gm.markerMng.Clear();

						NextPhase();

						// The phase is RefreshWait only when no win or loss was detected, so
						// end-of-turn enemy creation is skipped once the battle is decided.
						if(phase == Phase.RefreshWait)
						{
							CreateEnemyAtTurnNextEnd();
						}

						foreach(CharacterUnit enemy in gm.GetEmUnits())
						{
							enemy.AIRefresh();
						}
					}
				}
				break;
			case Phase.RefreshWait:
			case Phase.RefreshGameOver:
			case Phase.RefreshGameClear:
				NextPhase();
				break;
			case Phase.NextFloor:
				{
					// Moves to the next floor only when both events and actions have finished.
					if(isEvent == false && isAction == false)
					{
						NextFloor();
						NextPhase();
					}
				}
				break;
			case Phase.GameClear:
				{
					if(isInAppGame)
					{
						FinishInAppClearUpdate();
					}
					else
					{
						UpdateClear();
					}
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

		/// <summary>
		/// Clears the help message on every frame, then waits until the finish effect, the sync
		/// actions, the actions and the events have all ended. The inAppFinish flag ensures
		/// InAppFadeExit runs only once.
		/// </summary>
		private void FinishInAppClearUpdate()
		{
			gm.helpMsg.ViewMessage(BattleHelpMessage.MessageType.None);

			if(gm.finishEffect) { return; }
			if(gm.syncActions.Any()) { return; }
			if(isAction) { return; }
			if(isEvent) { return; }

			if(inAppFinish) { return; }

			inAppFinish = true;

			InAppFadeExit();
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
		#endregion

		#region BattleProcessSupport

		#endregion

		#region IPotionAssistance

		public void UsePotion(BattleItemManager.PotionType type, GameBattle.GameUtility.ItemLevelType itemLevel) 
		{
			switch(type)
			{
			case BattleItemManager.PotionType.Heal:
			case BattleItemManager.PotionType.Chakra:
				// 即時処理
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
		#endregion

		#region IBattleAccessor

		public void InterruptedInternal(BattleInterruptedData interruptedData)
		{
			// Only the starting deck is saved; ImmediateInterruptedData reads it back into myDeck.
			interruptedData.startUnits = myDeck;
		}
		#endregion
	}
}
