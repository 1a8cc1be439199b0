/*
 * Drives the tower battle. Three teams of three buddies share a nine-slot _deck, with one team in
 * battle (deckIdx) and one shown during selection (viewDeckIdx), and each team has an HP pool in
 * deckHP and deckMaxHP. Initialize builds the slots and markers, and InterruptedSetUp restores
 * team data before StartUp loads maps, thumbnails and characters; LoadEnd then places units and
 * saved enemies. Update runs each frame, switches on phase and calls NextPhase to advance.
 * Changing team teleports the old front units out, reloads the map in a coroutine and mounts the
 * new team before moving on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameBattle;
using Net;

public partial class GameManager : MonoBehaviour
{
	/// <summary>
	/// バトル処理：塔
	/// </summary>
	private partial class BattleProcessTower : BattleProcessSupport, IBattleProcessAccessor
	{
		/// <summary>
		/// Reads gm's container at construction, so that container has to exist by the time this
		/// object is built.
		/// </summary>
		public BattleProcessTower()
		{
			btMng = gm.container.battleTowerManager;
		}

		/// <summary>
		/// Cursor and count for the enemies acting this turn. emActionLen is fixed at setup, so
		/// enemies added to enemyList afterwards are not reached in the same pass.
		/// </summary>
		private int emActionIdx;
		private int emActionLen;

		/// <summary>
		/// Team indexes run from 0 to 2, which is one less than the team numbers exchanged with
		/// btMng and ed.
		/// </summary>
		private int deckIdx;
		private int viewDeckIdx;
		/// <summary>
		/// One bit per slot of the outgoing team, set in EndTeleport. The reload starts once all
		/// three bits are set, giving the value 7.
		/// </summary>
		private int changeBit;

		/// <summary>
		/// Id of the tower boss already beaten on this floor. While it is non-zero, BeatOffEnemy
		/// grants no further boost; NextLoadEnd clears it.
		/// </summary>
		private int _deadBossId;

		private BattleTowerManager btMng;
		private bool dialogWait;
		private BattleFailedManager defeatMng;

		private DeployMarker[] deployMarkers;
		/// <summary>
		/// Team HP pools: the three buddies of team k all add into deckHP[k] and deckMaxHP[k]
		/// through GetHP and GetMaxHP.
		/// </summary>
		private EntangledInt[] deckHP;
		private EntangledInt[] deckMaxHP;

		/// <summary>
		/// Six entries per team, front and back in turn. It stays empty until interrupted data or
		/// StartUp fills it.
		/// </summary>
		private CharaData[] myDeck = new CharaData[0];

		protected override int getCurrentDeckIndex
		{
			// Maps the slot within the active team to the nine-slot deck. For example, index 1 on
			// team 2 gives 1 + 2*3 = 7, and a negative index stays -1.
			get { return index < 0 ? -1 : index + deckIdx * 3; }
		}
		protected override IBattleProcessAccessor accessor { get { return this; } }
		protected override RTPvPChamp.ClientRuleData[] rules { get { return null; } }

		public bool isAutoMode { get { return true; } }	// 塔は自動なので、自動モードをtrueにします

		public float thinkTime
		{
			get { return 0f; }
			set { }
		}
		public int selectDeck { get { return deckIdx; } }
		public bool isBattleStateChange { get { return !btMng.isSelectingTeam; } }
		public IEnumerable<BuddyUnit> deck { get { return GetIndexDeck(deckIdx); } }
		public IEnumerable<BuddyUnit> view { get { return GetIndexDeck(viewDeckIdx); } }
		public IEnumerable<CharacterUnit> enemies { get { return enemyList; } }
		public IEnumerable<BuddyUnit> deck2 { get { yield break; } }
		public bool isNetwork { get { return false; } }
		public bool isMountOffset { get { return true; } }
		public bool isSyncWait { get { return dialogWait; } }	// NOTE : ダイアログ表示待ち中
		public bool isHostPlayer { get { return true; } }
		public string BossBGM { get { return "BGM_013_battle_shinobi_boss"; } }
		public int deadBossId { get { return _deadBossId; } }
		public int alertHP
		{
			get { return -1; }
		}
		public bool blind
		{
			set { }
		}

		public SpriteEffectController CreateStartEffect()
		{
			return gm.CreateTowerStart();
		}

		public SpriteEffectController CreateShadowEffect(CharacterUnit unit)
		{
			return gm.CreateShadowEffect(gm.container.panelCenterRoot);
		}

		private void ImmediateInterruptedData(Net.BattleInterruptedData data)
		{
			myDeck = data.startUnits;
		}

		/// <summary>
		/// Rebuilds the tower team list from saved state and returns early when
		/// CheckInterruptedData returns false. startUnits holds six units per team, so team i reads
		/// entries i*6 to i*6+5; team 2 (teamNo 3), for example, reads entries 12 to 17. A null
		/// entry becomes chara number 0.
		/// </summary>
		public void InterruptedSetUp()
		{
			// インタラプト中断
			if (!CheckInterruptedData(ImmediateInterruptedData)) { return; }
			deckIdx = gm.interruptedData.selectDeck;
			gm.interruptedData.BossBoostReflect(gm.friendBossBoost);
			ed.userInfo.towerTeams = new List<TowerTeamData>();
			for (int i=0; i<3; ++i)
			{
				TowerTeamData teamData = new TowerTeamData();
				teamData.teamNo = (uint)(i + 1);
				CharaData current;
				current = gm.interruptedData.startUnits[i * 6 + 0];
				teamData.member1CharaNo = (current != null ? current.chara_no : 0);
				current = gm.interruptedData.startUnits[i * 6 + 1];
				teamData.member2CharaNo = (current != null ? current.chara_no : 0);
				current = gm.interruptedData.startUnits[i * 6 + 2];
				teamData.member3CharaNo = (current != null ? current.chara_no : 0);
				current = gm.interruptedData.startUnits[i * 6 + 3];
				teamData.member4CharaNo = (current != null ? current.chara_no : 0);
				current = gm.interruptedData.startUnits[i * 6 + 4];
				teamData.member5CharaNo = (current != null ? current.chara_no : 0);
				current = gm.interruptedData.startUnits[i * 6 + 5];
				teamData.member6CharaNo = (current != null ? current.chara_no : 0);
				ed.userInfo.towerTeams.Add(teamData);
			}
			ed.userInfo.towerUsedTeams = gm.interruptedData.towerUsedTeams;
			ed.userInfo.towerDefeat = gm.interruptedData.towerDefeat;
			_deadBossId = gm.interruptedData.deadBossId;
		}

		public void Initialize()
		{
			// DefeatEnd is registered as the failure callback, so the end of a team loss moves the
			// battle on.
			defeatMng = new BattleFailedManager();
			defeatMng.Initialize();
			defeatMng.SetFailedCallBack(DefeatEnd);
			defeatMng.SetFailedEffectCallBack(gm.CreateDefeatEffect);

			btMng.gameObject.SetActive(true);
			gm.container.networkTimer.cachedGameObject.SetActive(false);

			// Image
			bcDetail = gm._bpMng.dataPageBattleCharaDetail.battleCharaDetail;

			// Each group of three frame parents hangs under its team's root, so each root later
			// handed to btMng.SetTeamRoots carries a whole team.
			for (int k = 0; k < 3; ++k)
			{
				gm.container.unitFrameParents[k * 3 + 0].parent = gm.container.unitFrameRoots[k];
				gm.container.unitFrameParents[k * 3 + 1].parent = gm.container.unitFrameRoots[k];
				gm.container.unitFrameParents[k * 3 + 2].parent = gm.container.unitFrameRoots[k];
			}

			deckHP = new EntangledInt[3];
			deckMaxHP = new EntangledInt[3];

			for (int k = 0; k < 3; ++k)
			{
				deckHP[k] = new EntangledInt(0);
				deckMaxHP[k] = new EntangledInt(0);
			}

			deployMarkers = new DeployMarker[3];
			for (int k = 0; k < 3; ++k)
			{
				deployMarkers[k] = new DeployMarker();
			}

			// Slot k belongs to team k/3, and its HP callbacks add into that team's shared pool.
			// For example, slots 3, 4 and 5 all feed deckHP[1]. idx is declared inside the loop,
			// so each lambda keeps its own team.
			_deck = new BuddyUnit[9];
			for (int k = 0; k < 9; ++k)
			{
				BuddyUnit buddy = _deck[k] = gm.CreateBuddyUnit<CharacterUnit>(gm.container.unitFrameParents[k], true);
				int idx = k / 3;
				buddy.SetHp(hp => GetHP(idx, hp), hp => GetMaxHP(idx, hp));
				buddy.SetSimulateHP(gm.SimulateHp);
				buddy.SetNumber(k);
			}

			// Shows team 0 for now; StartUp later applies the real deckIdx through StartDeck.
			ChangeDeck(0);

			btMng.SetTeamRoots(gm.container.unitFrameRoots[0], gm.container.unitFrameRoots[1], gm.container.unitFrameRoots[2]);
			if (gm.tutorialMng.isTutorial)
			{
				gm.container.autoIcon.cachedGameObject.SetActive(false);
				gm.container.speedIcon.cachedGameObject.SetActive(false);
			}

			// Passes 1, 2 or 3 to each frame, according to its position within its team.
			for ( int i = 8; 0 <= i; --i)
				_deck[i].frame.SetPlayerRanking( (i % 3) + 1);

			if( gm.tutorialMng.isTutorial)
			{
				gm.container.autoIcon.cachedGameObject.SetActive(false);
				gm.container.speedIcon.cachedGameObject.SetActive(false);
			}
		}

		public IEnumerator StartUp()
		{
			// StartDeck runs first, so that deckIdx, restored by InterruptedSetUp when resuming,
			// picks the team and the view.
			StartDeck(deckIdx);

			bool isInterruption = gm.interruptedData != null;
			if (isInterruption)
			{
				// A resumed battle reuses the saved map seed and then applies the saved map state,
				// so the wave list is rebuilt the same way. A new battle seeds from the tick
				// count.
				gm.mapManager.seed = gm.interruptedData.map.seed;
				gm.mapManager.CreateWaveList();
				gm.interruptedData.map.Reflect(gm.mapManager);
			}
			else
			{
				gm.mapManager.seed = System.Environment.TickCount;
				gm.mapManager.CreateWaveList();
			}

			// myDeck may already hold units taken from interrupted data; only an empty array is
			// refilled from the saved tower teams.
			if (myDeck.Length == 0)
			{
				myDeck = ed.GetTowerTeamAllCharaDatas().ToArray();
			}

			BattleInterruptedData.InterruptedBuddy[] iBuddys = isInterruption ? gm.interruptedData.deck : null;
			int iBuddyLen = iBuddys != null ? iBuddys.Length : 0;

			// サムネイル読み込み
			PreLoadThumbnailIconTexture(myDeck);
			// The coroutine yields each frame until the thumbnail load callback clears wait.
			bool wait = true;
			SingleObject<AssetBundleResource.ABRManager>.instance.LoadUnitThumbnailTexture(thumbnailLoads, result => { wait = false; });
			while (wait)
			{
				yield return null;
			}

			for (int k = myDeck.Length - 1; 0 <= k; --k)
			{
				CharaData data = myDeck[k];
				// An empty place is saved as a blank unit (chara number 0), as JsonUtility writes a null.
				if (data == null || data.chara_no == 0) continue;

				// Entries come in front/back pairs: entry k goes to buddy k/2, as its front when k
				// is even. For example, entry 7 is the back of buddy 3. Saved unit state is
				// reapplied only to buddies that the saved deck covers.
				int buddyIdx = k / 2;
				bool isFront = k % 2 == 0;
				CharacterUnit unit = isFront ? _deck[buddyIdx].front : _deck[buddyIdx].back;
				unit = SetUnitData(unit, data, GameConfig.BattleMode.Tower, false);
				if (isInterruption && buddyIdx < iBuddyLen)
				{
					iBuddys[buddyIdx].GetUnit(isFront).Reflect(unit, true, ref gm.unitCurrentUniqueId);
					unit.UpdateChakraGauge();
				}
			}

			// Only the active team's three buddies are loaded here.
			for (int k = 2; 0 <= k; --k)
			{
				LoadBuddy(_deck[deckIdx * 3 + k]);
			}

			for (int i = 8; 0 <= i; --i)
			{
				BuddyUnit buddy = _deck[i];
				buddy.frame.AttrInit(buddy);
				// A buddy with both units gives each unit the other's buddy buff. A back unit
				// without a front is handed to the change manager.
				if (buddy.isBack)
				{
					if (buddy.isFront)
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

			if (iBuddys != null)
			{
				// When resuming, buddies whose saved entry has change cleared are skipped. All
				// others, including any past the end of the saved array, go to
				// NoUpdateChangeBuddy.
				for (int i = 8; 0 <= i; --i)
				{
					if (i < iBuddyLen && !iBuddys[i].change) continue;
					gm.changeMng.NoUpdateChangeBuddy(_deck[i]);
				}
			}
		}

		public void LoadEnd()
		{
			DeployFloorUnits(deck);

			if (isInterruptedSetUp)
			{
				CharacterUnit.InterruptedUnit[] enemies = gm.interruptedData.enemies;
				int wLen = enemies.Length;
				for (int k = 0; k < wLen; ++k)
				{
					var enemy = enemies[k];
					var data = enemy.waveData.info;
					gm.CreateWaveUnit((uint)data.id, data.level, data.GetEnemyType(), e => { enemy.ReflectLite(e); }, e => { enemy.Reflect(e, false, ref gm.unitCurrentUniqueId); });
					enemy.Setup();
				}
			}

			SpriteEffectController deployEffect = null;
			// Each marker receives the effect returned by the previous one, starting from null.
			for (int k = 0; k < 3; ++k)
			{
				DeployMarker deployMarker = deployMarkers[k];
				deployEffect = deployMarker.DeployCreate(gm, deployEffect, k);
				deployMarker.SetDeployPosition(gm.container.map.deployFloors[k]);
			}

			foreach (CharacterUnit unit in gm.GetBackUnits())
			{
				unit.mapPosition = GameUtility.BackPosition;
				gm.MountMyUnit(unit, false);
			}
		}

		public void SetMapGimmick()
		{
			GimmickSetup();
			AddLoadGimmick();
		}

		public void NextLoadMap()
		{
			gm.container.vsLifeGauge.cachedGameObject.SetActive(false);
		}

		public void NextLoadEnd()
		{
			for (int k = 0; k < 3; ++k)
			{
				deployMarkers[k].SetDeployPosition(gm.container.map.deployFloors[k]);
			}
			// A new floor clears the beaten-boss id, so that floor's boss can grant a boost again.
			_deadBossId = 0;
		}

		public HpBar CreateHpBar()
		{
			return gm.CreateHpBar(gm.container.hpBarPrefab);
		}

		public bool DisconnectCheck()
		{
			return false;
		}

		public void ReceiveMarker(int index, Vector2 point)
		{
		}

		public void ReceiveStamp(int index, int stampId)
		{
		}

		public void Update()
		{
			switch (phase)
			{
				case Phase.Start:
					CreateEnemyAtTurnStart();
					NextPhase();
					break;

				case Phase.ChangeDeck:
					if (isEvent) return;
					StartChangeDeck();
					NextPhase();
					break;

				//チーム変更画面
				case Phase.ChangeWait:
					OtherInputUpdate();
					UpdateChangeDeck();
					break;

				case Phase.ChangeStart:
					break;

				case Phase.TurnChange:
					UpdateInterruption();
					PreBuddyLastUpdate();
					TurnSetUp();
					// Tries the next three slots in turn, starting after the current one and
					// wrapping around, and takes the first that UpdateSelectBuddy accepts. For
					// example, from index 2 it tries 0, 1 and then 2. If none is accepted, index
					// is left unchanged.
					for (int i = 1; i <= 3; ++i)
					{
						int next = (index + i) % 3;
						if (!UpdateSelectBuddy(next + deckIdx * 3))
						{
							continue;
						}
						index = next;
						break;
					}
					gm.helpMsg.ViewMessage(BattleHelpMessage.MessageType.None);
					BuddyChangeSetUp();
					checkPoint = BattleTutorialManager.CheckPoint.TurnChangeStart;
					NextPhase();
					break;

				//エネミーの補充
				case Phase.Prepared:
					if (isEvent) return;
					CreateEnemyAtTurnNextEnd(); //ターン終了時エネミー配置処理 (現在生存している敵が配置可能チップに存在した場合、その次のターンから出現するエネミーを配置する)
					checkPoint = BattleTutorialManager.CheckPoint.TurnChangeEnd;
					NextPhase();
					// NextPhase has just chosen between Touch and Bind, so the argument tells
					// UnitPreparation whether input will be taken.
					UnitPreparation(phase == Phase.Touch);	//現在行動中のキャラの入力受付前の処理
					break;

				//タッチ受付
				case Phase.Touch:
					if (isEvent) return;
					// Input comes, in order, from a received info, from the AI when auto is on, or
					// from touch. A fixed touch only builds receiveInfo, which a later frame
					// applies through the first branch.
					if (isReceiveInfo)
					{
						if (SetReceiveInfo(currentBuddy))
						{
							NextPhase();
						}
					}
					else if (gm.updateAuto)
					{
						if (SetInfo(currentBuddy.front, currentBuddy.front.GetAIActionInfo()))
						{
							NextPhase();
						}
					}
					else
					{
						InputUpdate();
						if (isTouchFix)
						{
							CloseCharaDetail();
							receiveInfo = CreateConnectInfo();
							gm.touchMng.Reset();
						}
					}
					break;

				case Phase.Action:
					OtherInputUpdate();
					if (isAction) break;
					gm.markerMng.Clear();
					NextPhase();
					break;

				case Phase.Bind:
					if (UpdateBindMessage()) NextPhase();
					break;

				case Phase.TurnUpdate:
					BuddyRefresh();
					TurnUpdate();
					checkPoint = BattleTutorialManager.CheckPoint.ActionEnd;
					NextPhase();
					break;

				//エネミーの補充
				case Phase.EnemyPrepared:
					if (isEvent) return;
					CreateEnemyAtTurnNextStart(); //ターン開始時エネミー配置処理 (現在生存している敵が配置可能チップに存在した場合、その次のターンから出現するエネミーを配置する)
					foreach (CharacterUnit unit in gm.GetEmUnits())
					{
						unit.AIPreRefresh();
					}
					gm.AddSubAchivement(GameConfig.SubMissionConditionType.TurnCount, 1);
					NextPhase();
					break;

				//NOTE: 敵の行動開始前
				case Phase.EnemySetUp:
				case Phase.WaveSetup:
					EnemyTurnSetup();
					// The acting count is taken once here, so the action loop covers only the
					// enemies present at this point.
					emActionIdx = 0;
					emActionLen = enemyList.Count;
					NextPhase();
					break;

				//NOTE: 敵が一体ずつ皆とっかかる処理
				case Phase.EnemyAction:
				case Phase.WaveAttack:
					{
						OtherInputUpdate();
						if (isAction) break;
						if (!BossBoostGet()) break;
						BeginEnemyAction();
						if (isAction) break;
						if (!BossBoostGet()) break;
						// Enemies are tried one at a time from emActionIdx. The first one that
						// SetEnemyInfo accepts ends this frame's pass, and the index moves past it
						// only when AIRefreshImmediate returns true; otherwise the same enemy is
						// tried again next frame. The phase advances only after the whole list has
						// been passed.
						bool more = true;
						while (emActionIdx < emActionLen)
						{
							CharacterUnit unit = enemyList[emActionIdx];
							if (SetEnemyInfo(unit))
							{
								if (unit.AIRefreshImmediate())
								{
									++emActionIdx;
								}
								more = false;
								break;
							}
							++emActionIdx;
						}
						EndEnemyAction();
						if (more)
						{
							NextPhase();
						}
					}
					break;

				//NOTE: 敵の行動終了
				case Phase.EnemyEnd:
				case Phase.WaveAtkEnd:
					if (isEvent) return;
					checkPoint = BattleTutorialManager.CheckPoint.EnemyActionEnd;
					gm.markerMng.Clear();
					NextPhase();
					// Extra enemy placement runs only when this step leads into RefreshWait.
					if (phase == Phase.RefreshWait)
					{
						CreateEnemyAtTurnNextEnd(); //ターン終了時エネミー配置処理 (現在生存している敵が配置可能チップに存在した場合、その次のターンから出現するエネミーを配置する)
					}
					foreach (CharacterUnit unit in gm.GetEmUnits())
					{
						unit.AIRefresh();
					}
					break;

				case Phase.RefreshWait:
				case Phase.RefreshGameOver:
				case Phase.RefreshGameClear:
					NextPhase();
					break;

				case Phase.NextFloor:
					if (isEvent) return;
					// Waits for running actions and the boss boost before applying the friend boss
					// boost and moving to the next floor.
					if (isAction) break;
					if (!BossBoostGet()) break;
					gm.boostMng.BoostCheck(gm.friendBossBoost, true);
					NextFloor();
					NextPhase();
					break;

				//クリア
				case Phase.GameClear:
					UpdateClear();
					break;

				//ゲームオーバー塔専用
				case Phase.GameOverTowerSetup:
					UpdateGameOverTowerSetup();
					break;

				//ゲームオーバー
				case Phase.GameOverTower:
					UpdateGameOverTower();
					break;

				//ゲームオーバー
				case Phase.GameOver:
					UpdateFailed(false);
					break;

				case Phase.TeamDefeat:
					UpdateDefeat(); //チーム全滅敗北演出
					break;

				//ギブアップ
				case Phase.GiveUp:
					UpdateFailed(true);
					break;

				case Phase.Recovery:
					ResetMessage();
					NextPhase();
					break;
			}
		}

		public void PrevFixedUpdate(bool battleUpdate)
		{
		}

		public void FixedUpdate(bool battleUpdate)
		{
			UpdateCharaDetail();
			dialogWait = false;
		}

		private void StartChangeDeck()
		{
			// A team whose HP pool is zero or less is drawn gray. The selection callbacks receive
			// team numbers 1 to 3 and convert them back to indexes.
			List<int> hps = new List<int>();
			for (int k = 0; k < 3; ++k)
			{
				int hp = deckHP[k].Value;
				hps.Add(hp);
				Color buddyColor = hp <= 0 ? Color.gray : Color.white;
				for (int l = 0; l < 3; ++l)
				{
					_deck[k * 3 + l].color = buddyColor;
				}
			}

			btMng.SelectTeam(hps, number => ChangeDeck((int)number - 1), number => SelectDeck((int)number - 1));
			gm.UpdateAutoIcon();
			btMng.EnableDecideButton(true);
		}

		private void UpdateChangeDeck()
		{
			// チーム選択
			btMng.EnableDecideButton(gm.bpMng.transitMode == TransitMode.Battle_Main);
		}

		private void UpdateDeployMarker(int setDeckId)
		{
			// During an interrupted setup every marker is hidden. Otherwise each of the three
			// markers shows only when the matching buddy of the given team has a front unit.
			if (isInterruptedSetUp) setDeckId = -1;
			for (int k = 2; 0 <= k; --k)
				if (setDeckId < 0) deployMarkers[k].SetActive(false);
				else { BuddyUnit buddy = _deck[setDeckId * 3 + k]; deployMarkers[k].SetActive(buddy.isFront); }
		}

		public void ReceiveInfo(BattleInfoConnecter.ConnectInfo info)
		{
			receiveInfo = info;
		}

		public void Next()
		{
		}

		public override bool BeatOffEnemy(CharacterUnit unit)
		{
			//NOTE: 既に塔ボスを倒している場合ブーストしない
			//NOTE: ボスモンスターのパーツではない
			//NOTE: ボスIDがない
			if (_deadBossId != 0)
				return base.BeatOffEnemy(unit);

			if (unit.bossId == 0)
				return base.BeatOffEnemy(unit);

			if (unit.bossParts == BossBase.Parts.Destructible)
				return base.BeatOffEnemy(unit);

			gm.friendBossBoost.SetBoost(btMng.GetBossBoost(unit.bossId));
			_deadBossId = unit.bossId;
			return base.BeatOffEnemy(unit);
		}

		public void UsePotion(BattleItemManager.PotionType type, GameUtility.ItemLevelType itemLevel)
		{
			// Heal and Chakra do nothing on use here; only range and dispel potions act, while
			// GetPotion handles all four kinds at a position.
			switch (type)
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

		public void GetPotion(BattleItemManager.PotionType type, GameUtility.ItemLevelType itemLevel, Vector2 position)
		{
			switch (type)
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
			// Saves the full unit list, so a resumed battle can restore it in
			// ImmediateInterruptedData.
			interruptedData.startUnits = myDeck;
		}

		private EntangledInt GetHP(int i, int hp)
		{
			// Adds hp to the team's pool and returns the shared object, so every buddy on that
			// team reads the same value.
			deckHP[i].Value += hp;
			return deckHP[i];
		}

		private EntangledInt GetMaxHP(int i, int hp)
		{
			deckMaxHP[i].Value += hp;
			return deckMaxHP[i];
		}

		private void StartDeck(int index)
		{
			// Sets the active team and tells btMng, whose team numbers start at 1.
			uint teamNo = (uint)(index + 1);
			deckIdx = index;
			btMng.SetSelectTeamCallback(number => ChangeDeck((int)number - 1), number => SelectDeck((int)number - 1));
			btMng.ChangeTeam(teamNo);
			ChangeDeck(index);
		}

		private void ChangeDeck(int index)
		{
			// Changes only the view and records the team as used. Outside team selection, viewing
			// another team switches btMng back to the active one, and markers show only during the
			// ChangeDeck phase.
			viewDeckIdx = index;
			gm.SetSelectHP(deckHP[index], deckMaxHP[index]);

			ed.UpdateUsedTowerTeam((uint)(index + 1));

			if (phase == Phase.ChangeWait)
			{
				UpdateDeployMarker(index);
			}
			else
			{
				if (index != deckIdx) btMng.ChangeTeam((uint)(deckIdx + 1));
				UpdateDeployMarker(phase == Phase.ChangeDeck ? index : -1);
			}
		}

		private void SelectDeck(int index)
		{
			// Picking the active team again advances the phase twice and hides the markers.
			// Picking another team clears the selection and teleports each living front of the old
			// team to the back position, or finishes that slot at once, before ChangeDeck updates
			// the view.
			NextPhase();
			CloseCharaDetail();

			if (deckIdx == index)
			{
				if (!btMng.isAutoSelected)
				{
					SpriteEffectController effect = gm.CreateSortiePressEffect();
					effect.SetPlayEndDestroy(true);
					effect.PlayEffect();
				}
				gm.UpdateAutoIcon(true);
				NextPhase();
				UpdateDeployMarker(-1);
			}
			else
			{
				this.index = -1;
				changeBit = 0;
				PreBuddyLastUpdate();
				currentBuddy = null;
				int lastIdx = deckIdx;
				deckIdx = index;
				for (int k = 0; k < 3; ++k)
				{
					// Each slot sets its own bit. Whichever slot finishes last, through a teleport
					// callback or directly, starts the reload.
					int bitI = 1 << k;
					BuddyUnit buddy = _deck[lastIdx * 3 + k];
					if (buddy.isFront && buddy.front.isAlive)
					{
						gm.unitAction.Add(
							new CharacterUnit.TeleportUnitData(buddy.front, 0f, () => EndTeleport(bitI, buddy, lastIdx))
							{
								exitPoint = GameUtility.BackPosition,
							});
						gm.tempUnitUpdate.Add(buddy.front);
					}
					else
					{
						EndTeleport(bitI, buddy, lastIdx);
					}
				}

				if (gm.unitAction.size != 0)
				{
					gm.audioMng.SE_UI_play(AudioManager.SE_Type.SE_BUDDY_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
				}

				ChangeDeck(index);
			}
		}

		private bool EndTeleport(int bit, BuddyUnit endBuddy, int lastIdx)
		{
			changeBit |= bit;
			// The reload coroutine starts only once all three bits are set.
			if (changeBit != 7)
				return false;
			gm.StartCoroutine(ReloadUnitWaitSync(lastIdx));
			return false;
		}

		private IEnumerator ReloadUnitWaitSync(int lastIdx)
		{
			// Waits for every queued unit action, including the teleports, before removing the old
			// team's sprites and reloading the map.
			while (gm.unitAction.size != 0)
				yield return null;
			gm.tempUnitUpdate.Clear();
			for (int k = 0; k < 3; ++k)
			{
				int buddyI = lastIdx * 3 + k;
				BuddyUnit buddy = _deck[buddyI];
				if (buddy.isFront) buddy.front.RemoveSpriteController();
				if (buddy.isBack) buddy.back.RemoveSpriteController();
			}

			IEnumerator rout = gm.LoadCoroutine(gm.ReloadMap());
			// Steps the load coroutine by hand, so its yields pass through this one.
			while (rout.MoveNext()) { yield return rout.Current; }

			MemberIn();

			gm.UpdateAutoIcon();
			NextPhase();
		}

		private void MemberIn()
		{
			for (int k = 0; k < 3; ++k)
			{
				BuddyUnit buddy = _deck[deckIdx * 3 + k];
				if (buddy.isFront)
				{
					CharacterUnit front = buddy.front;
					if (front.isAlive)
					{
						gm.MountMyUnit(front, true);
						front.MountController();
						Vector2 endPoint, from = GameManager.MapToAreaCenter(Map.ToPosition(gm.container.map.deployFloors[k]));
						front.mapPosition = from;
						endPoint = from;
						// Living front units start on their deploy floor and walk left by one
						// scaled screen height, stopping no further left than 0.6 of that
						// distance. For example, with OUT_SIZE 100 and x 30, x becomes max(-70,
						// -60) = -60. Back units are parked at the back position.
						float OUT_SIZE = SystemConfig.virtualScreenHeight * gm.screenRate;
						endPoint.x = Mathf.Max(endPoint.x - OUT_SIZE, -OUT_SIZE * 0.6f);

						gm.unitAction.Add(new CharacterUnit.MoveUnitData(front, endPoint, front.mapPosition, false, u => { gm.AddPushUnit(u); u.AnimIdle(); }));
					}
				}
				if (buddy.isBack)
				{
					CharacterUnit back = buddy.back;
					gm.MountMyUnit(back, false);
					back.mapPosition = GameUtility.BackPosition;
				}
			}
		}

		private void UpdateGameOverTowerSetup()
		{
			btMng.OpenDefeatAllTeamsConfirmWindow();
			NextPhase();
		}

		private void UpdateGameOverTower()
		{
			if (!btMng.IsOpenDefeatAllTeamsConfirmWindow())
			{
				NextPhase();
			}
		}

		private void UpdateDefeat()
		{
			// The defeat sequence starts only once: the first call sets failed time, starts the
			// defeat and records the team loss. Every call then updates it.
			if (!defeatMng.IsFailed())
			{
				gm.timeMng.SetTime_Failed(true);
				defeatMng.GameDefeat();
				ed.DefeatUsedTowerTeam();
			}
			defeatMng.Update();
		}

		private void DefeatEnd()
		{
			// Runs as defeatMng's failure callback: it continues the manager, clears failed time
			// and advances the phase.
			PreBuddyLastUpdate();
			defeatMng.Continue();
			gm.timeMng.SetTime_Failed(false);
			NextPhase();
		}

		private IEnumerable<BuddyUnit> GetIndexDeck(int idx)
		{
			// Yields up to three buddies of team idx and stops at the end of _deck.
			for (int k = idx * 3, i = 0; i < 3; ++i)
			{
				if (k + i >= _deck.Length) break;
				yield return _deck[k + i];
			}
		}
	}
}
