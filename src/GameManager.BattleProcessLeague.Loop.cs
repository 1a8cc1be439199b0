/*
 * Runs the league battle one frame at a time as a phase machine. Update does the work for the
 * current phase and usually calls NextPhase, which maps each phase to the next one.
 * CheckDestroyToNextPhase replaces the normal next phase with the VS-result path when a side has
 * no life left or the turn limit is reached. Data from the other side comes in through ReceiveInfo
 * and Next, which only store values under the syncInfo and syncNext locks. The Touch phase reads
 * the stored info, and ReceiveNext, called from PrevFixedUpdate, releases the refresh-wait phases.
 * ResultCodeReflect records the outcome, and UpdateVSResult builds and plays the result screen
 * once pending actions finish.
 */
using System;
using System.Linq;
using GameBattle;
using Net;
using ExitGames.Client.MultiplayCode;
using UnityEngine;
using Exception = System.Exception;

public partial class GameManager
{
	private partial class BattleProcessLeague : BattleProcessSupport, IBattleProcessAccessor
	{
		/// <summary>
		/// Clears _isNetwork after stopping the connection, so a later Destroy skips its own
		/// ConnectStop call.
		/// </summary>
		private void Disconnect()
		{
			SingleObject<MultiplayManager>.instance.ConnectStop();
			_isNetwork = false;
			gm.battleMode = GameConfig.BattleMode.Normal;
			gm.connecter.ExitMulti();
		}
		/// <summary>
		/// Markers and stamps received during a league battle are ignored.
		/// </summary>
		public void ReceiveMarker(int index, Vector2 point)
		{

		}

		public void ReceiveStamp(int index, int stampId)
		{

		}
		/// <summary>
		/// Runs once per frame. Cases that break before calling NextPhase keep the same phase and
		/// try again on the next frame.
		/// </summary>
		public void Update()
		{
			switch (phase)
			{
				case GameManager.Phase.Start:
					NextPhase();
					break;
				// isNextUnit is cleared here and is set again only by ActiveBuddy during speed
				// processing. The StepUpdate transition depends on it.
				case GameManager.Phase.StepSetup:
					clockTimer.SetCount(-1);
					gm.helpMsg.ViewMessage(BattleHelpMessage.MessageType.None);
					isNextUnit = false;
					UpdatePassiveStatus(hostDeck);
					UpdatePassiveStatus(guestDeck);
					PreBuddyLastUpdate();
					TurnSetUp();
					bsViewer.Open();
					NextPhase();
					break;
				case GameManager.Phase.StepReady:
					// Waits here until the speed viewer reports open, then starts the next speed
					// step.
					if (!bsViewer.isOpen) { break; }
					speedMng.Next();
					NextPhase();
					break;
				case GameManager.Phase.StepUpdate:
					{
						this.OtherInputUpdate();
						// speedMng.Update returns false while the step is still running. Once it
						// finishes, NextPhase goes to TurnChange if a buddy was activated,
						// otherwise back to RefreshWait.
						if (!speedMng.Update())
						{
							break;
						}
						NextPhase();
						if (phase != GameManager.Phase.StepReady)
						{
							bsViewer.Close();
						}
					}
					break;
				case GameManager.Phase.TurnChange:
					ed.RecordTotalDamage();

					Net.BattleInterruptedData.RecordReport(lbr);

					UpdateSelector();

					{
						// Each buddy slot has two entries in hps: the front at index*2 and the
						// back at index*2+1, used when the current buddy has changed. For example,
						// slot 2 after a change reads hps[5].
						int lifeIndex = index * 2 + (currentBuddy != null && currentBuddy.change ? 1 : 0);
						gm.SetSelectHP(hps[lifeIndex].currentHP, hps[lifeIndex].currentMaxHP);
					}

					//Timer
					{
						// last is the number of turns left. Inside the countdown window the effect
						// sets countTimer when it finishes; otherwise countTimer is set at once.
						// For example, with countDown 3 and last 2, PlayCountDown(2) runs.
						int last = limit.GetLastTurn(_turn.Value);
						if (last <= limit.countDown)
						{
							PlayCountDown(last);
						}
						else
						{
							countTimer.SetCount(last);
						}
					}

					BuddyChangeSetUp();

					DefeatedResultReflect();

					gm.gimmickDead = false;
					checkPoint = BattleTutorialManager.CheckPoint.TurnChangeStart;
					// From TurnChange, NextPhase goes through CheckDestroyToNextPhase, so a
					// defeated side or the turn limit sends the battle to RefreshVSResult instead
					// of Prepared.
					NextPhase();
					break;
				case GameManager.Phase.Prepared:
					{
						checkPoint = BattleTutorialManager.CheckPoint.TurnChangeEnd;
						// NextPhase runs before UnitPreparation so that the flag it receives
						// reflects the updated phase.
						NextPhase();
						UnitPreparation(phase == GameManager.Phase.Touch);
					}
					break;
				case GameManager.Phase.Touch:
					// Info from the other side is read under the same lock that ReceiveInfo writes
					// under. The break inside ends this case for the frame.
					lock (syncInfo)
					{
						if (this.isReceiveInfo)
						{
							gm.touchMng.Reset();
							BattleInfoConnecter.ConnectInfo info = receiveInfo.Value;
							// If the received change flag differs from the local one, only the
							// buddy swap is applied and the phase stays at Touch.
							if (info.change != currentBuddy.change)
							{
								gm.changeMng.SetChangeBuddy(currentBuddy);
							}
							else
							{
								// The received point must be stored before ExItemAction, because
								// that method hit-tests items against cachedReceivePoint.
								receiveInfo.Value.SetVector2(ref cachedReceivePoint);
								this.ExItemAction();
								receiveAction = receiveInfo;
								FixStartAction();
								NextPhase();
							}
							break;
						}
					}
					// After a confirmed local touch, this side only sends its info. Leaving Touch
					// still waits until isReceiveInfo holds on a later frame.
					InputUpdate();
					if (isTouchFix)
					{
						CloseCharaDetail();
						gm.SendInfo(CreateConnectInfo());
						gm.touchMng.Reset();
					}
					else if (selectPlayer)
					{
						// The think time counts down by frame time and stops at zero. For example,
						// 0.02 left with a 0.033 frame gives 0, then CloseCharaDetail and
						// SendTimeOut run.
						multiThinkTime = Mathf.Max(0.0f, multiThinkTime - Time.deltaTime);
						clockTimer.SetTime(multiThinkTime);
						if (0.0f < multiThinkTime)
						{
							break;
						}
						CloseCharaDetail();
						this.SendTimeOut();
					}
					else if (isCPU)
					{
						// The CPU thinks over several frames. When it is not thinking,
						// SetAIActionInfo returning true moves the phase to Action.
						if (cpu.isThink)
						{
							cpu.Update();
						}
						else if (cpu.SetAIActionInfo())
						{
							gm.touchMng.Reset();
							NextPhase();
						}
					}
					break;
				case GameManager.Phase.Action:
					OtherInputUpdate();
					// Waits while an action is playing. A received action is applied once and
					// cleared, so advancing happens on a later frame when no action remains.
					if (isAction)
					{
						break;
					}
					if (receiveAction.HasValue)
					{
						ReflectActionInfo(currentBuddy.front, receiveAction.Value);
						receiveAction = null;
					}
					else
					{
						DefeatedResultReflect();
						gm.markerMng.Clear();
						NextPhase();
					}
					break;
				case GameManager.Phase.TurnUpdate:
					{
						// From TurnUpdate, NextPhase uses CheckDestroyToNextPhase with isEnd set,
						// so the turn that just ended counts toward the limit.
						BuddyRefresh();
						TurnUpdate();
						DefeatedResultReflect();
						checkPoint = BattleTutorialManager.CheckPoint.ActionEnd;
						NextPhase();
					}
					break;
				case GameManager.Phase.RefreshWait:
				case GameManager.Phase.RefreshGameOver:
				case GameManager.Phase.RefreshGameClear:
				case GameManager.Phase.RefreshVSResult:
					// These phases never call NextPhase here. They advance only through
					// ReceiveNext after Next has been called.
					if (isCPU) { RefreshWait_CPU(); }
					else { RefreshWait(); }
					ConnectRefreshWait();
					clockTimer.SetCount(-1);
					break;
				case GameManager.Phase.GameClear: UpdateClear(); break;
				case GameManager.Phase.GameOver: UpdateFailed(false); break;
				case GameManager.Phase.GiveUp: UpdateFailed(true); break;
				case GameManager.Phase.VSResult: UpdateVSResult(); break;
			}
		}
		public void PrevFixedUpdate(bool battleUpdate)
		{
			// Passes false only during the Start phase. The Unity object checks skip UI parts that
			// are unassigned or destroyed.
			this.gm.connecter.LeagueUpdate(phase != GameManager.Phase.Start);
			if (bsViewer) { bsViewer.BattleUpdate(); }
			if (bLeagueName) { bLeagueName.BattleUpdate(); }
			if (remainUIHost) { remainUIHost.BattleUpdate(); }
			if (remainUIGuest) { remainUIGuest.BattleUpdate(); }
			ReceiveNext();
		}
		/// <summary>
		/// Updates every buddy in both decks, then the character detail if it is showing, then all
		/// HP bars.
		/// </summary>
		public void FixedUpdate(bool battleUpdate)
		{
			for (int i = hostDeck.Length - 1; 0 <= i; i--)
			{
				hostDeck[i].LeagueUpdate();
			}
			for (int i = guestDeck.Length - 1; 0 <= i; i--)
			{
				guestDeck[i].LeagueUpdate();
			}
			if (UpdateCharaDetail())
			{
				bcDetail.LeagueUpdate();
			}
			HpBar.gUpdate();
		}
		public void ReceiveInfo(BattleInfoConnecter.ConnectInfo info)
		{
			lock (syncInfo)
			{
				// Keeps only the most recent info; a value not yet read is overwritten.
				this.receiveInfo = info;
			}
		}
		public void Next()
		{
			lock (syncNext)
			{
				receiveNext = true;
			}
		}

		/// <summary>
		/// Consumes the flag set by Next exactly once. It advances only from the four refresh
		/// phases; in any other phase the request is cleared and dropped.
		/// </summary>
		private void ReceiveNext()
		{
			lock (syncNext)
			{
				if (!receiveNext) { return; }
				receiveNext = false;
				switch (phase)
				{
					case GameManager.Phase.RefreshWait:
					case GameManager.Phase.RefreshGameOver:
					case GameManager.Phase.RefreshGameClear:
					case GameManager.Phase.RefreshVSResult:
						NextPhase();
						break;
				}
			}
		}
		private void RefreshWait_CPU()
		{
			gm.OtherInputUpdate();
			// Against the CPU, the local side sends the next signal itself once cpu.isLastConnect
			// is true.
			if (cpu.isLastConnect) { gm.SendNext(); }
		}
		public void UsePotion(BattleItemManager.PotionType type, GameUtility.ItemLevelType itemLevel)
		{
			// Covers potion effects that take no position. Heal and Chakra do nothing here, and
			// types not listed are ignored.
			switch (type)
			{
				case BattleItemManager.PotionType.Heal:
				case BattleItemManager.PotionType.Chakra:
					//対象を要求する場合は、結果の共有を行う必要がある。
					break;
				case BattleItemManager.PotionType.Bind:
					GetPotion_BindPvP(itemLevel);
					break;
				case BattleItemManager.PotionType.AtkUp:
					GetPotion_AtkUp(itemLevel);
					break;
				case BattleItemManager.PotionType.SpeedUp:
					GetPotion_SpeedUp(itemLevel);
					break;
				case BattleItemManager.PotionType.AtkDown:
					GetPotion_AtkDown(itemLevel);
					break;
				case BattleItemManager.PotionType.SpeedDown:
					GetPotion_SpeedDown(itemLevel);
					break;
				case BattleItemManager.PotionType.ChangeRange:
					GetPotion_ChangeRange(itemLevel);
					break;
				case BattleItemManager.PotionType.Multiple:
					GetPotion_Multiple(itemLevel);
					break;
				case BattleItemManager.PotionType.ResetDebuff:
					GetPotion_ResetDebuff(itemLevel);
					break;
			}
		}
		public void GetPotion(BattleItemManager.PotionType type, GameUtility.ItemLevelType itemLevel, Vector2 position)
		{
			switch (type)
			{
				case BattleItemManager.PotionType.Heal:
					GetPotion_HealPvP(itemLevel, position);
					break;
				case BattleItemManager.PotionType.Chakra:
					GetPotion_ChakraPvP(itemLevel, position);
					break;
				case BattleItemManager.PotionType.Multiple:
					GetPotion_Multiple(itemLevel, position);
					break;
				case BattleItemManager.PotionType.ExChakra:
					GetPotion_ExChakraPvP(itemLevel);
					break;
				case BattleItemManager.PotionType.AtkUp:
				case BattleItemManager.PotionType.SpeedUp:
					// Buffs take the front unit's isDefender as the side flag, and debuffs take
					// its negation, so the two point at opposite sides.
					ItemBuffEffect(false, currentBuddy.front.isDefender);
					break;
				case BattleItemManager.PotionType.AtkDown:
				case BattleItemManager.PotionType.SpeedDown:
					ItemBuffEffect(true, !currentBuddy.front.isDefender);
					break;
				case BattleItemManager.PotionType.ChangeRange:
					GetPotion_RangeEffect(itemLevel, position);
					break;
				case BattleItemManager.PotionType.ResetDebuff:
					GetPotion_DispelEffect(itemLevel, position);
					break;
				case BattleItemManager.PotionType.ExRandom:
					GetPotion_RandomEx();
					break;
			}
		}
		public void InterruptedInternal(BattleInterruptedData interruptedData)
		{

		}
		//=================================================================================================================
		private BattleSpeedIcon CreateIcon(BattleSpeedIcon prefab,
																			 Func<BattleSpeedIcon, SpriteEffectController> arrivalCall,
																			 Func<BattleSpeedIcon, SpriteEffectController> exCall,
																			 string se)
		{
			// prefab is reassigned to the new instance, so the caller gets the clone with its
			// render queue, sound and callbacks set, and it is registered with the speed viewer.
			prefab = GameObject.Instantiate(prefab);
			prefab.Initialize();
			prefab.startingRenderQueue = gm.renderQueue_unitPanel;
			prefab.SetSE(se);
			prefab.SetArrivalCallBack(arrivalCall);
			prefab.SetExCallBack(exCall);
			bsViewer.AddSpeedIcon(prefab);
			return prefab;
		}
		private BattleRemain CreateRemain(BattleRemain prefab, Remain data, bool isTopAnchor = false)
		{
			prefab = GameObject.Instantiate(prefab);
			prefab.Initialize(data);
			prefab.SetParticleCreate(() => gm.CreateParticle(gm.container.unitPanel,
																											 gm.renderQueue_unitPanel));
			// isTopAnchor chooses the parent: unitPanelTopRoot when true, otherwise the unit
			// panel's transform.
			prefab.cachedTransform.SetTransIdentity(!isTopAnchor ? this.gm.container.unitPanel.transform : gm.container.unitPanelTopRoot);
			return prefab;
		}
		private float GetThinkLimit()
		{
			float timer = this.limit.GetTimer(_turn.Value);
			// A negative timer from limit falls back to DEFAULT_MULTI_THINK_TIME. For example, -1
			// gives the default and 15 gives 15.
			return 0.0f <= timer ? timer : DEFAULT_MULTI_THINK_TIME;
		}
		private float GetCpuThinkLimit()
		{
			float timer = this.limit.GetTimer(_turn.Value);
			return 0.0f <= timer ? timer : DEFAULT_MULTI_THINK_TIME;
		}
		private void UpdateSelector()
		{
			// Index 0 is used when there is no current buddy or its front unit is a defender,
			// otherwise 1. Against the CPU, the local player selects on index 0; online, the
			// connecter decides.
			int selectIndex = currentBuddy == null || currentBuddy.front.isDefender ? 0 : 1;
			if (isCPU)
			{
				selectPlayer = selectIndex == 0;
			}
			else
			{
				selectPlayer = gm.connecter.SetSelectorIndex(selectIndex);
			}
			gm.helpMsg.ViewMessage((selectPlayer) ? BattleHelpMessage.MessageType.TurnSelectPlayer : BattleHelpMessage.MessageType.TurnSelectOpponent);
			//スペクターの状態更新
			gm.touchMng.SetSpector(!selectPlayer);
			//Develop::タイムアウト
			if (selectPlayer)
			{
				float zero = this.GetThinkLimit();
				this.multiThinkTime = zero;
				// Plays the shrink alert when this turn's limit is shorter than the previous one.
				// For example, last 20 and now 15 triggers it.
				if (zero < this.lastTime) { PlayShrinkAlert(); }
				this.lastTime = zero;
			}
			else
			{
				this.clockTimer.SetCount(-1);
				if (isCPU) { cpu.Refresh(currentBuddy, this.GetCpuThinkLimit()); }
			}
		}
		private void SetDefaultDeck(ref CharaData[] deck, bool isHost)
		{
			// Online, a deck that is not empty is kept. With the CPU, or with an empty deck, it is
			// replaced by this side's or the other side's league team, depending on whether isHost
			// matches isStartHost.
			if (deck.Length != 0 && !isCPU) { return; }
			//手持ちデータセット
			deck = isHost == this.isStartHost ? ed.myLeagueTeam.teamCharacters : ed.otherLeagueTeam.teamCharacters;
		}
		private void UnitDeckSetup(CharaData[] datas, BuddyUnit[] buddys, BattleItemLeagueData.Buff itemBuff, out Remain life)
		{
			int lifeCount = 0;
			// Entries come two per buddy: even indexes are the front and odd indexes the back, so
			// i=5 is the back of buddy 2. Null entries are skipped and not counted, so six entries
			// with one null give Remain(5).
			for (int i = datas.Length - 1; 0 <= i; i--)
			{
				CharaData data = datas[i];
				if (data == null) { continue; }

				int bIndex = i / 2;
				CharacterUnit unit = i % 2 != 0 ? buddys[bIndex].back : buddys[bIndex].front;
				unit = SetUnitData(unit, data, GameConfig.BattleMode.League, false);
				unit.SetSmokeEffectCreateCall(() => gm.CreateSmokeEffect_League() ?? gm.CreateSmokeEffect());
				unit.LeagueInitGauge(circleTexture);
				unit.SetItemBuff(itemBuff);
				unit.buff.TimerBuffStart();
				if (unit.isAttacker)
				{
					unit.SetFieldBuff(gm.GetEmField);
					unit.SetFieldBuffEnemy(gm.GetMyField);
					unit.SetCurrentDeck(gm.GetEmUnits());
					unit.SetEnemyDeck(gm.GetMyUnits());
					unit.SetTargetSelectCall(gm.GetEnemyTargetDeck);
				}
				LoadUnit(unit);
				lifeCount++;
			}
			life = new Remain(lifeCount);
			for (int i = 0, len = buddys.Length; i < len; i++)
			{
				BuddyUnit buddy = buddys[i];
				buddy.turnRate = speedInfo.waitTurn;
				buddy.frame.AttrInit(buddy);
				//スキンのリンクを貼っているのはattacherRoot以下にいる場合だけなので、
				//リンクの切り分けを表示状態で行う必要がある。
				buddy.ChangeLeagueLayout(itemBuff, alertLife);
				// A buddy with both units gets buddy buffs in both directions. A buddy with only a
				// back unit is handed to the change manager so the back unit is swapped in.
				if (buddy.isBack)
				{
					if (buddy.isFront)
					{
						buddy.front.SetBuddyBuff(buddy.back, false);
						buddy.back.SetBuddyBuff(buddy.front, false);
					}
					else
					{
						gm.changeMng.SetChangeBuddy(buddy);
					}
				}
				// The start point comes from the buddy's position, clamped to the last entry. For
				// example, two entries and buddy 3 give activePoints[1].
				int[] activePoints = speedInfo.startActivePoint;
				speedMng.AddUnitProcess(
					buddy,
					activePoints[Mathf.Min(i, activePoints.Length - 1)],
					ActiveBuddy);
			}
		}
		/// <summary>
		/// Speed manager callback. Buddies not in _deck, or refused by UpdateSelectBuddy, change
		/// nothing. Otherwise this sets index and isNextUnit, which StepUpdate reads.
		/// </summary>
		private void ActiveBuddy(BuddyUnit buddy)
		{
			int newIndex = _deck.IndexOf(buddy);
			if (newIndex < 0) { return; }
			if (!UpdateSelectBuddy(newIndex)) { return; }
			index = newIndex;
			isNextUnit = true;//次ユニットがある
			CheckEmitPotion();
		}
		private void NextPhase(bool isWin)
		{
			// Skips the normal order and goes straight to the clear or game-over refresh phase.
			phase = isWin ? GameManager.Phase.RefreshGameClear : GameManager.Phase.RefreshGameOver;
		}
		private void NextPhase()
		{
			// The end phases, and any phase not listed, keep their value.
			switch (phase)
			{
				case GameManager.Phase.Start: phase = GameManager.Phase.RefreshWait; break;
				case GameManager.Phase.StepSetup: phase = GameManager.Phase.StepReady; break;
				case GameManager.Phase.StepReady: phase = GameManager.Phase.StepUpdate; break;
				case GameManager.Phase.StepUpdate: phase = isNextUnit ? GameManager.Phase.TurnChange : GameManager.Phase.RefreshWait; break;
				case GameManager.Phase.TurnChange:
					CheckDestroyToNextPhase(GameManager.Phase.Prepared, false);
					break;
				case GameManager.Phase.Prepared: phase = GameManager.Phase.Touch; break;
				case GameManager.Phase.Touch: phase = GameManager.Phase.Action; break;
				case GameManager.Phase.Action:
				case GameManager.Phase.Bind:
					phase = GameManager.Phase.TurnUpdate;
					break;
				case GameManager.Phase.TurnUpdate:
					CheckDestroyToNextPhase(GameManager.Phase.RefreshWait, true);
					break;
				case GameManager.Phase.RefreshWait: phase = GameManager.Phase.StepSetup; break;
				case GameManager.Phase.RefreshGameClear: phase = GameManager.Phase.GameClear; break;
				case GameManager.Phase.RefreshGameOver: phase = GameManager.Phase.GameOver; break;
				case GameManager.Phase.RefreshVSResult: phase = GameManager.Phase.VSResult; break;
				case GameManager.Phase.GameClear: break;
				case GameManager.Phase.GiveUp: break;
				case GameManager.Phase.GameOver: break;
			}
		}
		public void Report(BattleCompute.ComputeResult result)
		{
			result.DamageReport(this.lbr);
		}
		public void Destroy()
		{
			// Each manager is released before its field is cleared. The multiplay connection is
			// stopped only while still online and in a room.
			if (leagueItemList != null) { leagueItemList.Release(); }
			leagueItemList = null;
			getItemStatus = null;
			if (speedMng != null) { speedMng.Destroy(); }
			speedMng = null;
			vsResultMng.Destroy();
			HpBar.gDestroy();
			GameUtility.SafeDestroy(ref this.circleTexture);
			if (this._isNetwork && SingleObject<MultiplayManager>.isInstance)
			{
				var manager = SingleObject<MultiplayManager>.instance;
				if (manager.CurrentRoom != null) { manager.ConnectStop(); }
			}
		}
		private void CheckDestroyToNextPhase(Phase nextPhase, bool isEnd)
		{
			bool isLoseH = !remainHost.isLife;
			bool isLoseG = !remainGuest.isLife;
			// isEnd adds one to the turn number, so the check made at the end of a turn counts
			// that turn.
			bool isLimit = limit.isTurnLimit(_turn.Value + (isEnd ? 1 : 0));
			if (isLimit || (isLoseH && isLoseG))
			{
				//Note::リミットオーバーはそのまま終了させる。
				if (isLimit) { this.countTimer.SetCount(0); }
				// Timeout is set both when the limit is reached and when both sides are out of
				// life. The winner is then chosen by remaining life.
				_resultCode |= ResultCode.Timeout;
				int hostLife = 0;
				int guestLife = 0;
				// hps holds the host units at 0–5 and the guest units at 6–11.
				for (int i = 5; 0 <= i; i--)
				{
					hostLife += this.hps[i].getLife;
					guestLife += this.hps[i + 6].getLife;
				}
				this.remainHost.SetTotalLife(hostLife);
				this.remainGuest.SetTotalLife(guestLife);
				int resultRemain = isStartHost ? Remain.Result(this.remainHost, this.remainGuest) : Remain.Result(this.remainGuest, this.remainHost);
				// The comparison is made from the local side: 0 is a draw, positive a victory,
				// negative a defeat.
				_resultCode |= resultRemain == 0 ? ResultCode.Draw : (0 < resultRemain ? ResultCode.Victory : ResultCode.Defeat);
				ResultCodeReflect();
			}
			else if (isLoseH || isLoseG)
			{
				// The local side lost if its own side is the one out of life. For example, a local
				// host with the host out of life gets Defeat; a local guest in that case gets
				// Victory.
				if (isStartHost == isLoseH) { _resultCode |= ResultCode.Defeat; }
				else { _resultCode |= ResultCode.Victory; }
				ResultCodeReflect();
			}
			else
			{
				phase = nextPhase;
			}
		}
		private void ResultCodeReflect()
		{
			// Any open battle menu or detail screen is sent back to Battle_Main before the result
			// is shown.
			var mode = (TransitMode)ed.transitParam.to;
			switch (mode)
			{
				case TransitMode.Battle_Menu:
				case TransitMode.Battle_GiveUpConfirm:
				case TransitMode.Battle_GiveUp:
				case TransitMode.Battle_CharaDetail:
				case TransitMode.Battle_OtherMenu_Setting:
					this.gm.bpMng.sm.TransitTo(TransitMode.Battle_Main, false, false);
					break;
			}
			// This value is captured by the draw callback: 0 creates the even effect, anything
			// else creates the remain-even effect.
			int resultRemain = Remain.CompareRemain(remainHost, remainGuest);
			vsResultMng.SetCreateVictoryEffectCallBack(gm.CreateVictoryEffect_League);
			vsResultMng.SetCreateDefeatEffectCallBack(gm.CreateDefeatEffect_League);
			vsResultMng.SetCreateDrawEffectCallBack(
				() => resultRemain == 0 ? gm.CreateEvenEffect() : gm.CreateRemainEvenEffect());
			vsResultMng.SetCreateResultUnitNameLabel(CreateResultUnitNameLabel);
			vsResultMng.SetCreateResultScoreLabel(CreateResultScoreLabel);
			phase = GameManager.Phase.RefreshVSResult;
			uint turnCount = (uint)gm.getTurn;
			uint comboCount = (uint)this.gm.getMaxCombo;
			// The surrender flag is 1 when GiveUp is set. The result data uses 1 for victory, 2
			// for defeat and 3 for draw, and victory is checked first.
			uint isSurrender = (uint)(GameManager.IsResultMatch(_resultCode, ResultCode.GiveUp) ? 1 : 0);
			if (GameManager.IsResultMatch(_resultCode, ResultCode.Victory))
			{
				ed.SetLeagueResultData(1, isSurrender, turnCount, comboCount);
				vsResultMng.SetEndCallBack(gm.ClearBattleExit);
			}
			else if (GameManager.IsResultMatch(_resultCode, ResultCode.Defeat))
			{
				ed.SetLeagueResultData(2, isSurrender, turnCount, comboCount);
				vsResultMng.SetEndCallBack(gm.FailedBattleExit);
			}
			else if (GameManager.IsResultMatch(_resultCode, ResultCode.Draw))
			{
				ed.SetLeagueResultData(3, isSurrender, turnCount, comboCount);
				vsResultMng.SetEndCallBack(gm.DrawBattleExit);
			}
		}
		protected override bool DefeatUnit(CharacterUnit unit)
		{
			// Defender units count against the host remain and host deck, all others against the
			// guest.
			BuddyUnit buddy = unit.currentBuddy;
			{
				unit.SetIconColor(Color.gray);
				unit.RemoveBuddyBuff();
			}
			if (unit.isDefender)
			{
				this.remainHost.Decrement();
				this.remainUIHost.RemoveLife(unit);
				int offset = hostDeck.IndexOf(buddy) * 2;
				// The bit is the buddy slot times 2, plus 1 unless the unit started as the front.
				// For example, the back of slot 2 gives 1<<5 = 32. It goes into the player or
				// opponent mask depending on isStartHost.
				int bit = 1 << (offset + (buddy.startFront == unit ? 0 : 1));
				if (isStartHost) { lbr.deadUnit_Player |= bit; }
				else { lbr.deadUnit_Opponent |= bit; }
				unit.DefeatAction(hostDeck, guestDeck);
			}
			else
			{
				this.remainGuest.Decrement();
				this.remainUIGuest.RemoveLife(unit);
				int offset = guestDeck.IndexOf(buddy) * 2;
				int bit = 1 << (offset + (buddy.startFront == unit ? 0 : 1));
				if (isStartHost) { lbr.deadUnit_Opponent |= bit; }
				else { lbr.deadUnit_Player |= bit; }
				unit.DefeatAction(guestDeck, hostDeck);
			}
			return true;
		}
		private void DefeatedResultReflect()
		{
			DefeatedResultReflect(hostDeck);
			DefeatedResultReflect(guestDeck);
		}
		private void DefeatedResultReflect(BuddyUnit[] deck)
		{
			// If a buddy's front unit is gone and its back unit is alive, the back unit loses its
			// buddy buff and is swapped in through the change manager.
			for (int i = deck.Length - 1; 0 <= i; i--)
			{
				BuddyUnit buddy = deck[i];
				bool isFrontAlive = false;
				if (buddy.isFront)
				{
					isFrontAlive = buddy.front.isAlive;
					buddy.front.DefeatFriendResultReflect(true);
				}
				if (buddy.isBack)
				{
					if (!isFrontAlive && buddy.back.isAlive)
					{
						buddy.back.RemoveBuddyBuff();
						gm.changeMng.SetChangeBuddy(buddy, true);
						buddy.front.DefeatFriendResultReflect(true);
					}
					else
					{
						buddy.back.DefeatFriendResultReflect(false);
					}
				}
			}
		}
		/// <summary>
		/// Waits for the finish effect, any pending sync actions and the action manager. The result
		/// manager is set up while IsUpdate is false and is then updated every frame.
		/// </summary>
		private void UpdateVSResult()
		{
			gm.helpMsg.ViewMessage(BattleHelpMessage.MessageType.None);
			if (gm.finishEffect) { return; }
			if (gm.syncActions.Any()) { return; }
			if (!gm.actionMng.ActionUpdate()) { return; }
			if (!vsResultMng.IsUpdate())
			{
				gm.timeMng.SetTime_Draw(true);
				InitVSResultManager();
			}
			vsResultMng.Update();
		}
		private void InitVSResultManager()
		{
			// The enemy prefab shows the other side and the player prefab shows the local side.
			// Team A is the opponent and Team B is the local side, whichever started as host.
			BattleRemain hostUI = CreateRemain(lContainer.enemyRemainPrefab, isStartHost ? remainGuest : remainHost);
			BattleRemain guestUI = CreateRemain(lContainer.playerRemainPrefab, isStartHost ? remainHost : remainGuest);
			remainHost.Reflect(isStartHost ? guestUI : hostUI);
			remainGuest.Reflect(isStartHost ? hostUI : guestUI);
			vsResultMng.SetTeamA(hostUI);
			vsResultMng.SetTeamB(guestUI);
			vsResultMng.Start(_resultCode);
		}
		private UILabel CreateResultUnitNameLabel(bool isHost)
		{
			UILabel prefab = GameObject.Instantiate(lContainer.unitNameLabel);
			// isHost true uses this side's league team name. The score label instead compares
			// isHost with isStartHost.
			prefab.text = (isHost ? ed.myLeagueTeam : ed.otherLeagueTeam).playerName;
			prefab.targetLanguage = gm.cachedGameObject;
			prefab.cachedTransform.SetTransIdentity(gm.container.unitPanel.cachedTransform);
			return prefab;
		}
		private UILabel CreateResultScoreLabel(bool isHost)
		{
			UILabel prefab = GameObject.Instantiate(lContainer.scoreLabel);
			prefab.text = (isHost == isStartHost ? remainHost : remainGuest).getTotal.ToString();
			prefab.targetLanguage = gm.cachedGameObject;
			prefab.cachedTransform.SetTransIdentity(gm.container.unitPanel.cachedTransform);
			return prefab;
		}
		private void SetBlind(bool blind)
		{
			this.bLeagueName.visible = !blind;
		}

		public override void HealHPBarEffect() { }
		public override void AddComboChakra(GameUtility.IModuleAccessor module)
		{
			// Every unit on the module's side gets one hidden chakra; a defender module means this
			// side's units.
			foreach (var unit in module.isDefender ? gm.GetMyUnits() : gm.GetEmUnits())
			{
				unit.AddHiddenChakra(1);
			}
		}
		public override void EmitComboChakra(GameUtility.IModuleAccessor module, Vector2 position)
		{
			foreach (var unit in module.isDefender ? gm.GetMyUnits() : gm.GetEmUnits())
			{
				unit.EmitComboChakra(1, position);
			}
		}
		public override void CallGameOver() { }
		//============================================================================
		private SpriteEffectController CreateArrival(BattleSpeedIcon icon, bool player)
		{
			return !player ? gm.CreateArrivalEffect_Enemy(icon) : gm.CreateArrivalEffect_Player(icon);
		}
		private void PlayCountDown(int count)
		{
			// Negative counts are ignored. countTimer is set when the effect ends, and only if
			// countTimer still exists by then.
			if (count < 0) { return; }
			var prefab = gm.CreateCountDownEffect();
			if (!prefab) { return; }
			prefab.PlayEffect((count + 1).ToString(), count.ToString());
			prefab.SetPlayEndDestroy(true);
			prefab.SetDestroyEndCallback(() => { if (this.countTimer) { this.countTimer.SetCount(count); } });
			gm.floorEffect = prefab;
		}
		private void PlayShrinkAlert()
		{
			SpriteEffectController prefab = gm.CreateShrinkAlertEffect();
			if (!prefab) { return; }
			prefab.PlayEffect();
			prefab.SetPlayEndDestroy(true);
		}
		//=================================================================================================================
		/// <summary>ランダム特殊フィールドを取得した際の処理です。</summary>
		private void ExItemAction()
		{
			// Each ExRandom item that is usable and hit at the received point queues its own
			// action on the current front unit.
			foreach (BattleItemPotion item in gm.itemMng)
			{
				if (item.potionType != BattleItemManager.PotionType.ExRandom) { continue; }
				if (!item.isUseItem()) { continue; }
				if (!item.IsHit(cachedReceivePoint)) { continue; }
				ItemActionInfo info = new ItemActionInfo();
				info.selectPos = cachedReceivePoint;
				info.item = item;
				info.effectCreate = GetExEffect;
				info.waitCall = WaitExEffect;
				info.labelPointCall = LabelPointCallback;
				info.endCall = ExCommit;
				info.targetCall = () => selectExItem.target;
				gm.actionMng.SetInfo(currentBuddy.front, info);
			}
		}
	}
}
