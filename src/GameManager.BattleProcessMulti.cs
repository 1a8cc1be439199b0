/*
 * Two battle process classes nested in GameManager are shown: BattleProcessMulti runs a networked
 * co-op battle, and BattleProcessPvE sets up an arena battle against a fixed list of opponent
 * units. In Multi, StartUp is a coroutine that seeds the wave list, waits for unit thumbnails and
 * fills the three buddy slots; LoadEnd then deploys them. After that, Update runs once per frame
 * and dispatches on phase, and NextPhase holds the transition table. Remote input reaches the
 * class through ReceiveInfo and Next, which only set fields under locks; Update and
 * PrevFixedUpdate consume those fields. Markers and stamps pass between players through the
 * connecter and markerMng, gated by IsCommunicationPhase. PvE restores turn count, buddies and
 * enemies from interrupted data when gm.interruptedData is present.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AssetBundleResource;
using ExitGames.Client.MultiplayCode;

using GameBattle;
using BattleIndicatorManager = BattleGageManager.BattleIndicatorManager;
using BattleGageType = BattleGageManager.BattleGageType;
using RTPvPChamp;

public partial class GameManager : MonoBehaviour
{
    private partial class BattleProcessMulti : BattleProcessSupport, IBattleProcessAccessor
    {
        /// <summary>
        /// Coroutine; the caller must run it to the end, because units are assigned only after the
        /// thumbnail load callback fires. If that callback never runs, the loop below yields
        /// forever.
        /// </summary>
        public IEnumerator StartUp()
        {
            inputMng = InputManager.getInstance;
            halfScreen = gm.container.vrRoot.virtualHalfScreen;

            // The room's seed (the host's, sent with the guests' start) gives every player the same wave list.
            gm.mapManager.seed = (int)SingleObject<MultiplayManager>.instance.Client.randomSeed;
            gm.mapManager.CreateWaveList();
            gm.markerMng.SetCommunication(gm.CreatePointMarkerEffect, gm.CreatePointWaveEffect, gm.CreateStampFrame, _deck);

            // An empty myDeck means nothing was set earlier, so the multi team data becomes the
            // deck.
            if (myDeck.Length == 0)
            {
                myDeck = this.ed.getMultiTeamCharaData.ToArray();
            }
            PreLoadThumbnailIconTexture(myDeck);
            // The load callback clears this flag. Until then the loop yields one frame per pass.
            bool wait = true;

            SingleObject<ABRManager>.instance.LoadUnitThumbnailTexture(thumbnailLoads, (result) => {
                wait = false;
            });

            while (wait)
            {
                yield return null;
            }

            // myDeck is flat and holds pairs: even index d is the front of buddy d/2 and odd d is
            // its back. For example d=5 gives buddy 2 back and d=4 gives buddy 2 front. Null
            // entries are skipped, so that slot keeps whatever unit it already had.
            for (int d = myDeck.Length - 1; 0 <= d; d--)
            {
                Net.CharaData data = myDeck[d];
                if (data == null) continue;
                CharacterUnit unit = null;
                int deckIndex = d / 2;
                bool isFront = (d % 2) == 0;
                unit = isFront
                    ? _deck[deckIndex].front
                    : _deck[deckIndex].back;
                // SetUnitData returns the unit to use from here on, so its result replaces the
                // slot's unit before it is loaded.
                unit = SetUnitData(unit, data, GameConfig.BattleMode.Multi, false);
                LoadUnit(unit);
            }

            // Walks the three buddies from 2 down to 0. Every one gets AttrInit. One without a
            // back stops there. A full pair links its two units as buddy buffs both ways, and a
            // pair with only a back unit is handed to changeMng instead.
            for (int g = 2; 0 <= g; g--)
            {
                BuddyUnit buddy = _deck[g];
                buddy.frame.AttrInit(buddy);
                if (!buddy.isBack) continue;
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
        }

        /// <summary>
        /// Deploys the deck first. Every back unit is then moved to GameUtility.BackPosition and
        /// mounted with false as the second argument.
        /// </summary>
        public void LoadEnd()
        {
            DeployFloorUnits(deck);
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

        /// <summary>
        /// Hides the versus life gauge before the next map loads. NextLoadEnd has no extra work in
        /// this mode.
        /// </summary>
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

        /// <summary>
        /// Returns true only when a dialog is already open or the missing-host path below has just
        /// opened one. Every other outcome returns false, including the departed-players dialog.
        /// Outside a network session it does nothing, and it acts only in the listed phases, where
        /// no turn is mid-action.
        /// </summary>
        public bool DisconnectCheck()
        {
            if (!_isNetwork) return false;

            if (gm.isDialog) return true;

            switch (this.phase)
            {
                case Phase.Start:
                case Phase.Touch:
                case Phase.GameOver:
                case Phase.RefreshWait:
                case Phase.RefreshGameOver:
                case Phase.RefreshGameClear:
                    break;
                default:
                    return false;
            }

            var manager = SingleObject<MultiplayManager>.instance;
            bool isGameCleard = (this.phase == Phase.RefreshGameClear);

            // With no host left and this client not the host, the session cannot go on. The client
            // stops the connection, pauses sync, switches battleMode to Normal, leaves multiplay
            // and shows an error dialog. Closing that dialog resets the mission hash, saves, and
            // loads a scene chosen by IsHost as read at close time.
            bool isCompleteRole = manager.IsHostPlayerExist;

            if (isCompleteRole == false && !manager.IsHost)
            {
                SingleObject<MultiplayManager>.instance.ConnectStop();
                gm.connecter.SyncPause();
                gm.battleMode = GameConfig.BattleMode.Normal;
                _isNetwork = false;
                gm.connecter.ExitMulti();

                gm.isDialog = true;
                SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.MultiDisconnectError, (closeDialog) =>
                {
                    closeDialog();
                    this.ed.userInfo.ResetMissionHash();
                    this.ed.userInfo.Save();

                    if (SingleObject<MultiplayManager>.instance.IsHost)
                    {
                        SingleObject<SceneManager>.instance.LoadScene(
                        SceneList.SceneLocation,
                        TransitMode.Location_Top_mission_Host_Setting
                        );
                    }
                    else
                    {
                        SingleObject<SceneManager>.instance.LoadScene(
                        SceneList.SceneHome,
                        TransitMode.Home_Home
                        );
                    }
                });
                // isDialog was set above, so later calls return true at the isDialog check until a
                // scene loads.
                return true;
            }

            string stringUsers = string.Empty;

            // The first check rebuilds the player order and gets the names of those missing. An
            // empty string means nobody left.
            if (gm.isFirstDisconnectCheck)
            {
                gm.isFirstDisconnectCheck = false;

                stringUsers = SingleObject<MultiplayManager>.instance.CheckAndRebuildPlayersOrder();
                if (stringUsers == string.Empty) return false;
            }
            else
            {
                // Later checks use the departed-player queue. Each call pulls at most two names.
                // For example, with three players left the dialog shows "A, B", and the third name
                // is pulled when the dialog's callback calls this method again.
                if (manager.LeftPlayerCount == 0) return false;
                // When the transit target is Tower_Top, the battle moves to Battle_Menu and no
                // dialog is shown.
                if (ed.transitParam.to == (uint)TransitMode.Tower_Top)
                {
                    gm.bpMng.sm.TransitTo(TransitMode.Battle_Menu);
                    return false;
                }

                stringUsers = manager.PullLeftPlayerName();
                if (manager.LeftPlayerCount > 0)
                {
                    stringUsers += ", " + manager.PullLeftPlayerName();
                }
            }

            // A host left alone in the room drops to Normal mode and stops networking, but the
            // battle goes on and the dialog below still lists who left.
            if (manager.IsHost && manager.PlayerCountInRoom <= 1)
            {
                SingleObject<MultiplayManager>.instance.ConnectStop();
                gm.battleMode = GameConfig.BattleMode.Normal;
                _isNetwork = false;
                gm.connecter.ExitMulti();
            }

            // In RefreshGameClear no dialog is shown; the names pulled above are simply dropped.
            if (isGameCleard == false)
            {
                gm.connecter.SyncPause();
                // UpdateSelector runs before the dialog so that selector and timer reflect the
                // reduced player set.
                UpdateSelector();
                gm.isDialog = true;
                SingleObject<CommonManager>.instance.pageManager.pageConfirmDialogWindow.Open(
                /*title*/       string.Empty,
                    _body: string.Format(
                        GameUtility.DisconnectUser,
                        stringUsers
                        ),
                    yesButton: base.ed.GetLanguageData("common_name_372"),
                    _okCallback: (closeDialog) =>
                    {
                        // Closing the dialog restarts sync, clears isDialog and runs
                        // DisconnectNextCheck. It then checks again right away, so any remaining
                        // departed players get their own dialog.
                        closeDialog();
                        gm.connecter.SyncRestart();
                        gm.isDialog = false;
                        gm.connecter.DisconnectNextCheck();
                        DisconnectCheck();
                    },
                    _isCloseNowPage: false,
                    _buttonType: CommonButtonSetting.ButtonType.orange
                );
            }

            return false;
        }

        /// <summary>
        /// point is relative to the screen centre, because Update passes TouchPos minus halfScreen.
        /// With isSend false (touch, hold or move) the marker is only previewed locally. With
        /// isSend true (touch end) it must fall inside touchArea, in screen space, before this
        /// player's marker is reset and the point is sent.
        /// </summary>
        private void SendPointMsg(Vector2 point, bool isSend)
        {
            // While this player selects the command during Touch, touches are command input, not
            // markers.
            if (selectPlayer && phase == Phase.Touch) return;
            if (gm.blind) return;
            if (gm.updatePause) return;
            if (GameUtility.isSendMarker == false) return;

            if (IsCommunicationPhase() == false) return;

            if (isSend)
            {
                if (!touchArea.Contains(point + halfScreen)) return;
                gm.markerMng.ResetPointMarker(gm.connecter.currentIndex);
                gm.connecter.SendPoint(point);
            }
            else
            {
                ReceiveMarker(gm.connecter.currentIndex, point, false);
            }
        }

        /// <summary>
        /// Stamps use the looser phase test, so they can still be sent during GameClear.
        /// </summary>
        private void SendStamp(uint id)
        {
            if (!_isNetwork) return;
            if (gm.blind) return;

            if (IsCommunicationPhase(true) == false) return;

            gm.connecter.SendStamp((int)id);
        }

        /// <summary>
        /// Entry point for markers from other players. They are shown with isSend true, while local
        /// previews pass false.
        /// </summary>
        public void ReceiveMarker(int index, Vector2 point)
        {
            ReceiveMarker(index, point, true);
        }

        /// <summary>
        /// Snaps the marker to what lies under it. A live unit gives its mapPosition and radius 80.
        /// Otherwise a usable potion that is hit gives radius 55, and empty ground keeps 35. The
        /// potion loop has no break, so when several potions match, the last one wins.
        /// </summary>
        private void ReceiveMarker(int index, Vector2 point, bool isSend)
        {
            if (IsCommunicationPhase() == false) return;

            gm.SafeFollowConvertToPoint(ref point, true);

            float radius = 35;

            CharacterUnit unit = GameUtility.GetTouchTarget(point, null, gm.GetAliveAllUnits());
            MarkerManager.IMarkerPoint follow = null;
            if (unit)
            {
                point = unit.mapPosition;
                follow = unit;
                radius = 80;
            }
            else
            {
                foreach (BattleItemPotion item in gm.itemMng)
                {
                    if (!item.IsHit(point)) continue;
                    if (!item.isUseItem()) continue;
                    point = item.mapPosition;
                    follow = item;
                    radius = 55;
                }
            }

            // isFollow is judged on the snapped point, before y is flipped for markerMng's
            // coordinate system.
            bool isFollow = touchArea.Contains(point + halfScreen);
            point.y = -point.y;
            gm.markerMng.ViewPointMarker(index, radius, follow, point, isSend, isFollow);
        }

        /// <summary>
        /// Uses the stamp variant of the phase test, so stamps still show in GameClear.
        /// </summary>
        public void ReceiveStamp(int index, int stampId)
        {
            if (IsCommunicationPhase(true) == false) return;
            gm.markerMng.ViewStamp(index, (uint)stampId);
        }

        /// <summary>
        /// Runs once per frame. Each case does its phase's work and usually calls NextPhase; cases
        /// gated by isEvent or isAction simply return and retry on the next frame. After the phase
        /// work, a networked game forwards the current touch as a marker.
        /// </summary>
        public void Update()
        {
            switch (phase)
            {
                case Phase.Start:
                    CreateEnemyAtTurnStart();
                    NextPhase();
                    break;

                case Phase.TurnChange:
                    PreBuddyLastUpdate();
                    TurnSetUp();
                    {
                        // Tries buddies in turn order after the current one, wrapping around, with
                        // the current buddy last. For index 2 it checks 0, 1, then 2. The first
                        // buddy UpdateSelectBuddy accepts becomes index. If none is accepted,
                        // index and the selector stay as they were.
                        int count, check;
                        for (count = 1; count <= 3; count++)
                        {
                            check = (index + count) % 3;
                            if (!UpdateSelectBuddy(check)) continue;
                            index = check;
                            UpdateSelector();
                            break;
                        }
                    }
                    BuddyChangeSetUp();
                    checkPoint = BattleTutorialManager.CheckPoint.TurnChangeStart;
                    NextPhase();
                    break;

                case Phase.Prepared:
                    if (isEvent) break;
                    CreateEnemyAtTurnNextEnd();
                    checkPoint = BattleTutorialManager.CheckPoint.TurnChangeEnd;
                    NextPhase();
                    // Tells the units whether this turn takes input: true after the move to Touch,
                    // false when a bound or missing front unit sent the turn to Bind.
                    UnitPreparation(phase == Phase.Touch);
                    break;

                case Phase.Touch:

                    if (isEvent) break;
                    // syncInfo is the same lock ReceiveInfo uses. While received info is pending,
                    // local input is skipped. The phase advances only once SetReceiveInfo accepts
                    // the info for currentBuddy; otherwise the next frame tries again.
                    lock (syncInfo)
                    {
                        if (isReceiveInfo)
                        {
                            if (SetReceiveInfo(currentBuddy)) NextPhase();
                            break;
                        }
                    }
                    InputUpdate();
                    // A confirmed local command is sent out and the touch state reset, but the
                    // phase stays Touch. In this method the only way out of Touch is the
                    // received-info branch above.
                    if (isTouchFix)
                    {
                        CloseCharaDetail();
                        gm.SendInfo(CreateConnectInfo());
                        gm.touchMng.Reset();
                        break;
                    }

                    if (selectPlayer && _isNetwork)
                    {
                        // Counts the selecting player's time down, clamped at 0, and shows it on
                        // netTimer. For example, 0.01 s left and a 0.02 s frame gives 0, which
                        // closes the detail view and sends a timeout.
                        netTimer.SetTime(multiThinkTime = Mathf.Max(0, multiThinkTime - Time.deltaTime));
                        if (0 < multiThinkTime) break;
                        CloseCharaDetail();
                        SendTimeOut();
                    }
                    break;

                case Phase.Action:
                    OtherInputUpdate();
                    if (isAction) break;
                    // Markers are cleared only after the player action finishes, so they stay
                    // visible while it plays out.
                    gm.markerMng.Clear();
                    NextPhase();
                    break;

                case Phase.Bind:
                    if (UpdateBindMessage())
                    {
                        NextPhase();
                    }
                    break;

                case Phase.TurnUpdate:
                    BuddyRefresh();
                    TurnUpdate();
                    checkPoint = BattleTutorialManager.CheckPoint.ActionEnd;
                    NextPhase();
                    break;

                case Phase.EnemyPrepared:
                    if (isEvent) break;
                    CreateEnemyAtTurnNextStart();
                    foreach (CharacterUnit unit in gm.GetEmUnits())
                    {
                        unit.AIPreRefresh();
                    }
                    gm.AddSubAchivement(GameConfig.SubMissionConditionType.TurnCount, 1);
                    NextPhase();
                    break;

                case Phase.WaveSetup:
                case Phase.EnemySetUp:
                    EnemyTurnSetup();
                    // emActionLen takes the enemy count once, so enemies added during the action
                    // loop are not visited in this round.
                    emActionIdx = 0;
                    emActionLen = enemyList.Count;
                    NextPhase();
                    break;

                case Phase.WaveAttack:
                case Phase.EnemyAction:
                    OtherInputUpdate();
                    if (isEvent) break;
                    if (isAction) break;
                    BeginEnemyAction();
                    {
                        // Resumes at emActionIdx. Units for which SetEnemyInfo is false are passed
                        // over in the same frame. The first unit that gets info ends this frame's
                        // loop with end false. Its index moves on only if AIRefreshImmediate
                        // returns true; otherwise that same unit is handled again next frame.
                        // NextPhase runs only after every unit has been passed.
                        bool end = true;
                        while (emActionIdx < emActionLen)
                        {
                            CharacterUnit unit = enemyList[emActionIdx];
                            if (SetEnemyInfo(unit))
                            {
                                if (unit.AIRefreshImmediate()) emActionIdx++;
                                end = false;
                                break;
                            }

                            emActionIdx++;
                        }
                        EndEnemyAction();
                        if (end) NextPhase();
                    }
                    break;

                case Phase.WaveAtkEnd:
                case Phase.EnemyEnd:
                    if (isEvent) break;
                    checkPoint = BattleTutorialManager.CheckPoint.EnemyActionEnd;
                    gm.markerMng.Clear();
                    NextPhase();
                    // NextPhase chose the target through CheckDestroyToNextPhase. Next-end enemies
                    // are created only when that landed on RefreshWait.
                    if (phase == Phase.RefreshWait) CreateEnemyAtTurnNextEnd();
                    foreach (CharacterUnit unit in gm.GetEmUnits())
                    {
                        unit.AIRefresh();
                    }
                    break;

                case Phase.RefreshWait:
                case Phase.RefreshGameOver:
                case Phase.RefreshGameClear:
                    // These phases only wait. They leave through ReceiveNext once a Next signal
                    // arrives, and count -1 is passed to netTimer while waiting.
                    RefreshWait();
                    ConnectRefreshWait();
                    netTimer.SetCount(-1);
                    break;

                #region ゲーム進行フェーズ
                case Phase.NextFloor:
                    if (isEvent) break;
                    if (isAction) break;
                    NextFloor();
                    NextPhase();
                    break;

                case Phase.GameClear:
                    UpdateClear();
                    break;

                case Phase.GameOver:
                    UpdateFailed(false);
                    break;

                case Phase.GiveUp:
                    UpdateFailed(true);
                    break;

                case Phase.Recovery:
                    ResetMessage();
                    NextPhase();
                    break;
                #endregion
            }

            // Touch, hold and move only preview the marker locally; the release sends it.
            if (!_isNetwork) return;

            switch (inputMng.Action)
            {
                case InputManager.TouchAction.Touch:
                case InputManager.TouchAction.Hold:
                case InputManager.TouchAction.Move:
                    SendPointMsg(inputMng.TouchPos - halfScreen, false);
                    break;
                case InputManager.TouchAction.End:
                    SendPointMsg(inputMng.TouchPos - halfScreen, true);
                    break;
            }
        }

        /// <summary>
        /// Runs the connecter's update with false only during Start, then applies any pending Next
        /// before the fixed step.
        /// </summary>
        public void PrevFixedUpdate(bool battleUpdate)
        {
            gm.connecter.MultiUpdate(phase != Phase.Start);
            ReceiveNext();
        }

        public void FixedUpdate(bool battleUpdate)
        {
            UpdateCharaDetail();
        }

        /// <summary>
        /// Only stores the info. Update reads it during Touch under the same lock.
        /// </summary>
        public void ReceiveInfo(BattleInfoConnecter.ConnectInfo info)
        {
            lock (syncInfo) receiveInfo = info;
        }

        /// <summary>
        /// Sets a flag for ReceiveNext to consume in PrevFixedUpdate, keeping the phase change on
        /// the update path.
        /// </summary>
        public void Next()
        {
            lock (syncNext) receiveNext = true;
        }

        /// <summary>
        /// The flag is always cleared, so a Next that arrives outside the four refresh phases is
        /// dropped, not kept for later.
        /// </summary>
        private void ReceiveNext()
        {
            lock (syncNext)
            {
                if (!receiveNext) return;
                receiveNext = false;
                switch (phase)
                {
                    case Phase.RefreshWait:
                    case Phase.RefreshGameOver:
                    case Phase.RefreshGameClear:
                    case Phase.RefreshVSResult:
                        NextPhase();
                        break;
                }
            }
        }

        /// <summary>
        /// Heal and Chakra have no effect on use in this mode; only ChangeRange and ResetDebuff do
        /// work here.
        /// </summary>
        public void UsePotion(BattleItemManager.PotionType type, GameUtility.ItemLevelType itemLevel)
        {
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

        /// <summary>
        /// Plays the potion's pickup effect at position; all four potion types have a handler.
        /// </summary>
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

        public void InterruptedInternal(Net.BattleInterruptedData interruptedData)
        {
        }

        /// <summary>
        /// SetSelectorIndex reports whether this player chooses for buddy index. Non-selectors are
        /// switched to spectator touch. A networked selector gets the full think time again;
        /// otherwise netTimer, when present, receives count -1.
        /// </summary>
        private void UpdateSelector()
        {
            selectPlayer = gm.connecter.SetSelectorIndex(index);
            gm.helpMsg.ViewMessage(selectPlayer ? BattleHelpMessage.MessageType.WhoTouch : BattleHelpMessage.MessageType.WhoAuto);
            gm.touchMng.SetSpector(!selectPlayer);

            if (selectPlayer && _isNetwork)
            {
                multiThinkTime = MULTI_THINK_TIME;
            }
            else if (netTimer)
            {
                netTimer.SetCount(-1);
            }
        }

        /// <summary>
        /// Reads _phase, not phase. Markers are blocked in start, wave, refresh, floor change and
        /// defeat phases. GameClear allows stamps only, and every other phase allows both.
        /// </summary>
        public bool IsCommunicationPhase(bool isStamp = false)
        {
            switch (_phase)
            {
                case Phase.RefreshWait:
                case Phase.RefreshGameOver:
                case Phase.RefreshGameClear:
                case Phase.NextFloor:
                case Phase.GameOver:
                case Phase.GiveUp:
                    return false;

                case Phase.GameClear:
                    return isStamp;

                case Phase.WaveSetup:
                case Phase.WaveAttack:
                case Phase.WaveAtkEnd:
                    return false;

                case Phase.Start:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Transition table. The loop runs Start, WaveSetup, WaveAttack, WaveAtkEnd, RefreshWait,
        /// TurnChange, Prepared, then Touch and Action or Bind, then TurnUpdate, EnemyPrepared,
        /// EnemySetUp, EnemyAction, EnemyEnd and back to WaveSetup. The four
        /// CheckDestroyToNextPhase steps pick the target. GameClear, RefreshVSResult and any
        /// unlisted phase stay unchanged.
        /// </summary>
        private void NextPhase()
        {
            switch (phase)
            {
                case Phase.Start:
                    phase = Phase.WaveSetup;
                    break;
                case Phase.WaveSetup:
                    phase = Phase.WaveAttack;
                    break;
                case Phase.WaveAttack:
                    phase = Phase.WaveAtkEnd;
                    break;
                case Phase.WaveAtkEnd:
                    CheckDestroyToNextPhase(Phase.RefreshWait);
                    break;
                case Phase.TurnChange:
                    CheckDestroyToNextPhase(Phase.Prepared);
                    break;
                case Phase.Prepared:
                    // Touch requires a front unit that is not bound. Otherwise Bind is used, which
                    // skips Action and goes straight to TurnUpdate.
                    if (currentBuddy.isFront && !currentBuddy.front.buff.isBind()) phase = Phase.Touch;
                    else phase = Phase.Bind;
                    break;
                case Phase.Touch:
                    phase = Phase.Action;
                    break;
                case Phase.Action:
                    phase = Phase.TurnUpdate;
                    break;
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
                    CheckDestroyToNextPhase(Phase.WaveSetup);
                    break;
                case Phase.RefreshWait:
                    phase = Phase.TurnChange;
                    break;
                case Phase.RefreshGameClear:
                    phase = Phase.GameClear;
                    break;
                case Phase.RefreshGameOver:
                    phase = Phase.GameOver;
                    break;
                case Phase.NextFloor:
                    phase = Phase.Start;
                    break;
                case Phase.GameClear:
                    break;
                case Phase.GiveUp:
                    phase = Phase.Recovery;
                    break;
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

        /// <summary>
        /// Clears the shared stamp callback, then stops the connection only when networked and
        /// still in a room. The isInstance checks avoid creating the singletons during teardown.
        /// </summary>
        public void Destroy()
        {
            if (SingleObject<CommonManager>.isInstance)
                SingleObject<CommonManager>.instance.multiStampCallback = null;

            if (_isNetwork && SingleObject<MultiplayManager>.isInstance)
            {
                var manager = SingleObject<MultiplayManager>.instance;
                if (manager.CurrentRoom != null)
                {
                    manager.ConnectStop();
                }
            }
        }
    }

    private partial class BattleProcessPvE : BattleProcessSupport, IBattleProcessAccessor
    {
        private int emActionIdx;
        private int emActionLen;

        /// <summary>
        /// Empty by default; interrupted data may replace it, and Initialize turns a null back into
        /// empty.
        /// </summary>
        private string PvPEnemyPlayerName = string.Empty;
        private Net.CharaData[] pvpDatas;
        /// <summary>
        /// Turn count shown on netTimer. It starts from the arena turn setting and is overwritten
        /// by the saved turn when resuming.
        /// </summary>
        private EntangledInt pvpTurn;
        private BattleNetworkTimer netTimer;
        /// <summary>
        /// Starts as an empty array so that StartUp's Length check can tell no deck was restored.
        /// </summary>
        private Net.CharaData[] myDeck = new Net.CharaData[0];
        private EntangledInt pvpEmHP;
        private EntangledInt pvpEmMaxHP;
        private int uniqueId;

        public BattleProcessPvE()
        {
        }

        protected override int getCurrentDeckIndex { get { return index; } }
        protected override IBattleProcessAccessor accessor { get { return this; } }
        protected override RTPvPChamp.ClientRuleData[] rules { get { return null; } }

        /// <summary>
        /// Constant accessor answers for this mode: always auto, never networked, always host, no
        /// second deck.
        /// </summary>
        public bool isAutoMode { get { return true; } }

        /// <summary>
        /// Always 0; assignments are ignored.
        /// </summary>
        public float thinkTime { get { return 0; } set { } }

        public int selectDeck { get { return 0; } }
        public IEnumerable<BuddyUnit> deck { get { return _deck; } }
        public IEnumerable<BuddyUnit> view { get { return _deck; } }
        public IEnumerable<CharacterUnit> enemies { get { return enemyList; } }
        /// <summary>
        /// An iterator with only yield break, so every enumeration is empty.
        /// </summary>
        public IEnumerable<BuddyUnit> deck2 { get { yield break; } }

        public bool isBattleStateChange { get { return true; } }
        public bool isNetwork { get { return false; } }
        public bool isMountOffset { get { return true; } }

        public bool isSyncWait { get { return false; } }

        public bool isHostPlayer { get { return true; } }


        public string BossBGM { get { return "bgm_6_battle_boss"; } }

        public int deadBossId { get { return 0; } }
        public int alertHP { get { return -1; } }

        /// <summary>
        /// Writes are ignored in this mode.
        /// </summary>
        public bool blind { set { } }

        public SpriteEffectController CreateStartEffect()
        {
            return gm.CreateStartEffect();
        }

        public SpriteEffectController CreateShadowEffect(CharacterUnit unit)
        {
            // The unit argument is unused; the effect always goes under panelCenterRoot.
            return gm.CreateShadowEffect(gm.container.panelCenterRoot);
        }

        public void InterruptedSetUp() { }

        /// <summary>
        /// Callback for CheckInterruptedData. It copies the opponent name, this player's starting
        /// units and the opponent's starting units.
        /// </summary>
        private void ImmediateInterruptedData(Net.BattleInterruptedData data)
        {
            PvPEnemyPlayerName = data.enemyPlayerName;
            myDeck = data.startUnits;
            pvpDatas = data.startEnemies;
        }

        /// <summary>
        /// Must run before StartUp, since it creates the three buddies that StartUp fills. Each
        /// buddy gets HP getters from gm and its number 0 to 2.
        /// </summary>
        public void Initialize()
        {
            gm.container.battleTowerManager.gameObject.SetActive(false);
            bcDetail = gm._bpMng.dataPageBattleCharaDetail.battleCharaDetail;

            _deck = new BuddyUnit[3];
            for (int i = 0; i < 3; i++)
            {
                BuddyUnit buddy = _deck[i] = gm.CreateBuddyUnit<CharacterUnit>(gm.container.unitFrameParents[i]);
                buddy.SetHp(gm.GetHP, gm.GetMaxHP);
                buddy.SetSimulateHP(gm.SimulateHp);
                buddy.SetNumber(i);
            }

            // A random map is picked only when no interrupted data was applied.
            if (!CheckInterruptedData(ImmediateInterruptedData))
            {
                gm.mapManager.SetRandomMap();
            }

            if (PvPEnemyPlayerName == null) PvPEnemyPlayerName = string.Empty;

            pvpTurn = new EntangledInt(this.ed.PvPParamData.arenaTurn);
            // Opponent HP starts at 0 of 0; LoadEnd fills in real values when resuming.
            pvpEmHP = new EntangledInt(0);
            pvpEmMaxHP = new EntangledInt(0);

            gm.container.vsLifeGauge.SetPvPMode(true, PvPEnemyPlayerName);
            gm.container.vsLifeGauge.cachedGameObject.SetActive(true);
            gm.container.vsLifeGauge.SetLife(pvpEmHP, pvpEmMaxHP, 0, 0);
            netTimer = gm.container.networkTimer;
            netTimer.cachedGameObject.SetActive(true);
            netTimer.ChangeClockLayout();
            // Starts the timer at the turn count and shifts it down by the menu space.
            // warningCount 3 is set right after.
            netTimer.SetCount(pvpTurn.Value);
            netTimer.warningCount = 3;
            netTimer.cachedTransform.localPosition -= GameUtility.cMenuShiftSpace;

            // Hides each frame's lower part and sets player number 0 on all three.
            for (int i = 2; 0 <= i; i--)
            {
                UnitBattleGuageFrame frame = _deck[i].frame;
                frame.underFrame.gameObject.SetActive(false);
                frame.SetPlayerNumber(0);
            }
        }

        /// <summary>
        /// Same load-then-assign order as the multi StartUp. When resuming, each unit whose buddy
        /// index has a saved entry also takes its saved state.
        /// </summary>
        public IEnumerator StartUp()
        {
            gm.clearMng.SetClearEffectCallBack(gm.CreateVictoryEffect);
            gm.failedMng.SetFailedEffectCallBack(gm.CreateDefeatEffect);

            bool isInterruption = gm.interruptedData != null;

            if (myDeck.Length == 0)
            {
                myDeck = this.ed.getCurrentPvPTeamAddFriendCharaDatas;
            }
            Net.BattleInterruptedData.InterruptedBuddy[] iBuddys = isInterruption ? gm.interruptedData.deck : null;
            int iBuddyLen = iBuddys == null ? 0 : iBuddys.Length;

            PreLoadThumbnailIconTexture(myDeck);
            bool wait = true;

            SingleObject<ABRManager>.instance.LoadUnitThumbnailTexture(thumbnailLoads, (result) => {
                wait = false;
            });

            while (wait)
            {
                yield return null;
            }
            for (int d = myDeck.Length - 1; 0 <= d; d--)
            {
                Net.CharaData data = myDeck[d];
                if (data == null) continue;
                CharacterUnit unit = null;
                int dIndex = d / 2;
                bool isFront = (d % 2) == 0;
                unit = isFront
                    ? _deck[dIndex].front
                    : _deck[dIndex].back;
                unit = SetUnitData(unit, data, GameConfig.BattleMode.PvP, false);
                LoadUnit(unit);
                // Saved buddies are matched by index. For example, with two saved entries d=5
                // gives dIndex 2, which is not restored and keeps fresh values.
                if (isInterruption && dIndex < iBuddyLen)
                {
                    iBuddys[dIndex].GetUnit(isFront).Reflect(unit, true, ref gm.unitCurrentUniqueId);
                    unit.UpdateChakraGauge();
                }
            }

            for (int i = 2; 0 <= i; i--)
            {
                BuddyUnit buddy = _deck[i];
                buddy.frame.AttrInit(buddy);
            }

            // The saved turn replaces the starting count and is shown on the timer at once.
            if (isInterruption)
            {
                pvpTurn.Value = gm.interruptedData.turn;
                netTimer.SetCount(pvpTurn.Value);
            }

            // Records how many opponent units there are and queues a motion list for each one.
            gm.unitPvPLength = pvpDatas.Length;
            foreach (Net.CharaData data in pvpDatas)
            {
                AddPvPUnitMotionList(data.chara_id);
            }
        }

        /// <summary>
        /// Deploys the deck. Opponent units are created here only when resuming, so the other path
        /// handles them elsewhere.
        /// </summary>
        public void LoadEnd()
        {
            DeployFloorUnits(deck);

            if (isInterruptedSetUp)
            {
                CharacterUnit.InterruptedUnit[] iUnits = gm.interruptedData.enemies;
                // Only as many enemies as both lists hold are built. For example, 5 opponents with
                // 4 saved states gives 4 units, and the fifth is not created here.
                int min = Mathf.Min(pvpDatas.Length, iUnits.Length);

                CharacterEnemy[] array = new CharacterEnemy[min];
                for (int i = 0; i < min; i++)
                {
                    CharacterEnemy emUnit = array[i] = EmitEmUnit(pvpDatas[i]);
                    emUnit.SetHpBar(() => gm.CreateHpBar(gm.container.hpBarPrefab), -1);
                }

                // Life totals are set after every enemy is emitted and before the saved state is
                // applied to them.
                gm.SetPvPParamLife(pvpEmHP, pvpEmMaxHP);

                for (int i = 0; i < min; i++)
                    iUnits[i].Reflect(array[i], true, ref gm.unitCurrentUniqueId);
            }
        }

        public void SetMapGimmick()
        {
            GimmickSetup();
            AddLoadGimmick();
        }
    }
}
