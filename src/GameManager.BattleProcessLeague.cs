/*
 * Sets up and runs a three-versus-three league battle inside GameManager. It builds host and guest
 * decks of buddy units, gives each buddy front and back life packs, and creates the league timers,
 * speed gauge, item data and map gimmicks. Once all of that exists, it brings the units onto the
 * map. Initialize must run before the StartUp coroutine and LoadEnd, since both read the
 * containers, speed info and decks it creates, and DisconnectCheck does nothing until Initialize
 * has run. A CPU opponent is driven by CPUPlayer, which counts down a random think time and then
 * either swaps or acts. Disconnects are found from the room player count, or for CPU matches from
 * reachability and a timeout; they record a league result, open a dialog and advance the phase.
 */
using AssetBundleResource;
using ExitGames.Client.MultiplayCode;
using GameBattle;
using Net;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#region バトル処理(P3)
public partial class GameManager
{
    #region CPU

    /// <summary>
    /// Holds the timing and decision state for a CPU opponent: a think countdown, the swap choice
    /// made in Refresh, and a reachability timeout used by DisconnectCheck_CPU.
    /// </summary>
    private class CPUPlayer
    {
        /// <summary>
        /// Seconds left before the CPU acts; isThink stays true while this is above zero.
        /// </summary>
        private float think;
        /// <summary>
        /// Swap state the CPU wants its buddy to be in; SetAIActionInfo queues a swap when it
        /// differs from buddy.change.
        /// </summary>
        private bool change;
        private BuddyUnit buddy;
        private GameManager gm;

        /// <summary>
        /// Environment.TickCount at the last time the network was reported reachable, or at
        /// construction.
        /// </summary>
        private int tick;
        /// <summary>
        /// Whether the network was reachable at the last timeOut assignment; Update freezes the
        /// think countdown while this is false.
        /// </summary>
        private bool lastConnect;

        public CPUPlayer()
        {
            gm = GameManager.instance;
            tick = System.Environment.TickCount;
            isDisconnect = false;
        }

        public bool isThink
        {
            get { return 0 < think; }
        }
        public bool isDisconnect { get; private set; }
        /// <summary>タイムアウト管理用タイムオーバーを初期化するフラグ。</summary>
        public bool timeOut
        {
            set
            {
                // Assigning true restarts the timeout from now, and assigning false keeps the old
                // tick, so isTimeOut turns true after more than 16 seconds without reachability.
                // For example, a tick of 100000 and a current count of 116001 give 16001 ms, which
                // is past 16000.
                tick = (lastConnect = value) ? System.Environment.TickCount : tick;
            }
        }
        /// <summary> タイムしているか？</summary>
        public bool isTimeOut
        {
            // Elapsed milliseconds since the last reachable check, compared against 16000 ms.
            get { return 16000 < System.Environment.TickCount - tick; }
        }
        public bool isLastConnect
        {
            get { return lastConnect; }
        }
        public void Update()
        {
            // Without a connection the countdown pauses, so the CPU does not act while offline.
            if (!lastConnect)
            {
                return;
            }
            think -= Time.deltaTime;
        }

        /// <summary>
        /// 次のアクションをとるまでの思考時間と交代の有無を決める。
        /// </summary>
        public void Refresh(BuddyUnit buddy, float limit)
        {
            this.buddy = buddy;
            // Random.value * .5 + .25 lies in [0.25, 0.75], so a limit of 20 gives a think time of
            // 5 to 15 seconds.
            think = (Random.value * .5f + .25f) * limit;
            if (buddy != null)
            {
                // The XOR flips the current swap state only when the buddy has a living back unit,
                // is not swap-bound, and a 10% roll passes. Otherwise change equals buddy.change
                // and no swap is requested.
                change = buddy.change ^ (buddy.isBack && buddy.back.isAlive && Random.value < .1f && !buddy.isChangeBind);
            }
        }

        /// <summary>
        /// Returns false when a swap was queued instead of an action. Returns true when action info
        /// was set or when there is no buddy to act for.
        /// </summary>
        public bool SetAIActionInfo()
        {
            if (buddy == null)
            {
                return true;
            }
            // A mismatch means Refresh decided to swap the front and back units.
            if (buddy.change != change)
            {
                gm.changeMng.SetChangeBuddy(buddy);
                return false;
            }
            // The front unit's own AI chooses the action that is handed to the action manager.
            gm.actionMng.SetInfo(buddy.front, buddy.front.GetAIActionInfo());
            return true;
        }

        /// <summary>
        /// Marks the disconnect as handled so DisconnectCheck_CPU stops checking.
        /// </summary>
        public void SetDisconnect()
        {
            isDisconnect = true;
        }
    }
    #endregion CPU

    #region バトルプロセス(P3)

    private partial class BattleProcessLeague : BattleProcessSupport, IBattleProcessAccessor
    {
        const float DEFAULT_MULTI_THINK_TIME = 20f;     // デフォルトの思考時間 20秒
        /// <summary>
        /// Pixel size of the circle texture created in StartUp.
        /// </summary>
        private const int CIRCLE_TEXTURE_SIZE = 110;

        /// <summary>
        /// Built in Initialize from league parameters and consumed by StartUp when it creates
        /// speedMng.
        /// </summary>
        private BattleSpeedManager.Info speedInfo;
        private BattleLeagueContainer lContainer;
        private int emActionIdx;
        private int emActionLen;

        //--拠点ＨＰ
        private Remain remainHost;
        private Remain remainGuest;
        private BattleRemain remainUIHost;
        private BattleRemain remainUIGuest;

        private LeagueParamData.Limit limit;
        private BattleItemLeagueData itemData;
        private LeagueItemInfo itemInfo;
        private RTPvPChamp.ClientRuleData[] ruleDataList;
        private BetterList<BattleItemLeagueData.Item> leagueItemList;
        private Gimmick.Type? exGimmickType = null;
        private Utility.RandomMT exSeed;
        private RandomExItem selectExItem;
        private SpriteEffectController selectOpenExEffect;
        private LeagueParamData.Sound lSound;
        private BattleItemManager.LeagueItemStatus getItemStatus;
        private float multiThinkTime;
        private bool isStartHost;
        private bool isInitialized = false;
        /// <summary>
        /// Latched once by DisconnectCheck_Default when the room drops to one or zero players; it
        /// stays None while both players remain.
        /// </summary>
        private GameManager.ResultCode disconnectResult = ResultCode.None;
        /// <summary>
        /// Set in Initialize for CPU matches; cpu is only created in that case.
        /// </summary>
        private bool isCPU;
        private CPUPlayer cpu;
        private ExternalData.LeagueBattleReport lbr;
        private BattleNetworkTimer clockTimer;
        private BattleNetworkTimer countTimer;
        private bool isNextUnit;
        private bool receiveNext;
        private BattleInfoConnecter.ConnectInfo? receiveAction;
        private Texture2D circleTexture;
        private BattleSpeedManager speedMng;
        private BattleSpeedViewer bsViewer;
        private BattleUILeagueName bLeagueName;

        /// <summary>
        /// Starting characters for each side; CheckInterruptedData may replace them before StartUp
        /// builds the decks.
        /// </summary>
        private Net.CharaData[] host = new Net.CharaData[0];
        private Net.CharaData[] guest = new Net.CharaData[0];
        /// <summary>
        /// Two life packs per buddy (front, back) for six buddies, sized to 12 in Initialize.
        /// </summary>
        private LifePack[] hps = new LifePack[0];
        private BattleItemLeagueData.Buff hostItemBuff = new BattleItemLeagueData.Buff();
        private BattleItemLeagueData.Buff guestItemBuff = new BattleItemLeagueData.Buff();
        private List<RandomExItem> exTypeList = new List<RandomExItem>();
        private List<BuddyUnit> exTarget = new List<BuddyUnit>();
        private Vector2 exFieldPoint = Vector2.zero;
        private Gimmick.Controller gCtrl = new Gimmick.Controller();
        //--危機チェック
        private int alertLife = -1;
        //--更新時間計測用
        private float lastTime = -1f;
        private bool _isNetwork = true;
        private object syncNext = new object();
        private object syncInfo = new object();
        /// <summary>
        /// Three buddies per side, filled in Initialize; the empty defaults let allUnits enumerate
        /// safely before that.
        /// </summary>
        private BuddyUnit[] hostDeck = new BuddyUnit[0];
        private BuddyUnit[] guestDeck = new BuddyUnit[0];
        private Vector2 cachedReceivePoint = Vector2.zero;
        private BattleVSResultManager vsResultMng = new BattleVSResultManager();

        public BattleProcessLeague()
        {
            BattleSpeedIcon.Reset();
        }

        /// <summary>
        /// Yields host buddies then guest buddies, front before back for each buddy, and skips
        /// empty front or back slots.
        /// </summary>
        protected override IEnumerable<CharacterUnit> allUnits
        {
            get
            {
                foreach (var info in hostDeck)
                {
                    if (info.isFront)
                    {
                        yield return info.front;
                    }
                    if (info.isBack)
                    {
                        yield return info.back;
                    }
                }
                foreach (var info in guestDeck)
                {
                    if (info.isFront)
                    {
                        yield return info.front;
                    }
                    if (info.isBack)
                    {
                        yield return info.back;
                    }
                }
            }
        }

        protected override int getCurrentDeckIndex
        {
            get { return index; }
        }

        protected override IBattleProcessAccessor accessor
        {
            get { return this; }
        }

        protected override RTPvPChamp.ClientRuleData[] rules
        {
            get { return ruleDataList; }
        }

        public bool isAutoMode
        {
            get { return false; }
        }

        /// <summary>
        /// Writes are ignored until Initialize sets limit, and are then clamped to [0,
        /// GetThinkLimit()].
        /// </summary>
        public float thinkTime
        {
            get { return multiThinkTime; }
            set
            {
                if (limit == null)
                {
                    return;
                }
                multiThinkTime = Mathf.Clamp(value, 0, GetThinkLimit());
            }
        }

        public int selectDeck
        {
            get { return 0; }
        }

        /// <summary>
        /// Combined six-slot deck: host buddies at 0–2 and guest buddies at 3–5.
        /// </summary>
        public IEnumerable<BuddyUnit> view
        {
            get { return this._deck; }
        }

        /// <summary>
        /// Yields only the guest deck's front units, whichever side the local player is on.
        /// </summary>
        public IEnumerable<CharacterUnit> enemies
        {
            get
            {
                foreach (var buddy in guestDeck)
                {
                    if (buddy.isFront)
                    {
                        yield return buddy.front;
                    }
                }
            }
        }

        public IEnumerable<BuddyUnit> deck
        {
            get { return hostDeck; }
        }

        public IEnumerable<BuddyUnit> deck2
        {
            get { return guestDeck; }
        }

        /// <summary>
        /// CPU matches report as networked regardless of _isNetwork.
        /// </summary>
        public bool isNetwork { get { return _isNetwork || isCPU; } }
        public bool isMountOffset { get { return false; } }
        /// <summary>
        /// Sync waiting only applies to real network play, not to CPU matches.
        /// </summary>
        public bool isSyncWait { get { return _isNetwork && !gm.connecter.isSync; } }

        // ホストのプレイヤー
        public bool isHostPlayer { get { return isStartHost; } }

        public string BossBGM { get { return "bgm_6_battle_boss"; } }
        public int deadBossId { get { return 0; } }
        public int alertHP { get { return alertLife; } }
        public bool blind { set { SetBlind(value); } }
        public bool isBattleStateChange { get { return !vsResultMng.IsUpdate(); } }

        /// <summary>
        /// The setter records a combo only when the current buddy's front isDefender flag equals
        /// isStartHost; other writes are dropped.
        /// </summary>
        public override int maxCombo
        {
            get { return base.maxCombo; }
            set
            {
                if (currentBuddy != null && currentBuddy.front.isDefender == isStartHost)
                {
                    base.maxCombo = value;
                }
            }
        }

        public SpriteEffectController CreateStartEffect()
        {
            return gm.CreateBattleStartEffect();
        }

        /// <summary>
        /// Picks the host or guest shadow effect by whether the unit is player-controlled. If that
        /// returns null, it falls back to the generic shadow under panelCenterRoot.
        /// </summary>
        public SpriteEffectController CreateShadowEffect(CharacterUnit unit)
        {
            SpriteEffectController effect = unit.isPlayerControl
                                          ? gm.CreateShadowEffect_LHost()
                                          : gm.CreateShadowEffect_LGuest();
            return effect == null
                   ? gm.CreateShadowEffect(gm.container.panelCenterRoot)
                   : effect;
        }

        /// <summary>
        /// Callback for CheckInterruptedData: restores the saved starting units for both sides.
        /// </summary>
        private void ImmediateInterruptedData(BattleInterruptedData data)
        {
            host = data.startUnits;
            guest = data.startEnemies;
        }
        public void InterruptedSetUp()
        {
        }
        public void Initialize()
        {
            isInitialized = true;

            // A new report is shared with ed so that later steps, such as the host flag and the
            // opponent ids, are written into it.
            ed.leagueBattleReport = lbr = new ExternalData.LeagueBattleReport();
            HpBar.gInit();
            // CPU matches get a fresh random generator on gm.rMT.
            if (gm.bpMng.um.isStartMatchingCpu)
            {
                cpu = new CPUPlayer();
                gm.rMT = new Utility.RandomMT();
                isCPU = true;
            }

            LeagueParamData p = ed.leagueParamData;
            bcDetail = gm._bpMng.dataPageBattleCharaDetail.battleCharaDetail;
            lContainer = gm.container.leaguePrefabContainer;

            vsResultMng.Initialize();

            speedInfo = new BattleSpeedManager.Info();
            // waitTurn is converted from milliseconds to seconds, so 1500 becomes 1.5.
            speedInfo.waitTurn = p.waitTurn * 0.001f;
            speedInfo.activePoint = p.goalPoint;
            speedInfo.startActivePoint = p.startPointList;
            speedInfo.SetUp();
            // Falls back to an empty LeagueItemInfo when the open season has no item data.
            itemInfo = ed.GetLeagueItemDatas(ed.getOpenLeagueSeasonId) ?? new LeagueItemInfo();
            // Friend battles use no special rules.
            ruleDataList = !ed.isFriendBattle
                         ? ed.GetLeagueSpecialRuleData(ed.GetCurrentSpecialRuleIds())
                         : new RTPvPChamp.ClientRuleData[0];

            limit = p.limit;
            itemData = p.itemData;
            lSound = p.sound;
            alertLife = p.alertLife;

            // Random source for choosing the ex item point and gimmick field in SetMapGimmick.
            exSeed = gm.CreateMT();
            Rect area = GameManager.touchArea;
            // Shifts the touch area into coordinates centred on the screen for the gimmick
            // controller.
            area.position -= GameManager.halfScreen;
            gCtrl.SetArea(area);
            gCtrl.SetCreateUI(parent => gm.CreateUISprite(parent, null));

            //--アイテムリストを作る
            exTypeList.Clear();
            // One RandomExItem per ex type; the list's count is later passed to GetItemList.
            foreach (BattleItemLeagueData.RandomExType randomExType in itemInfo.GetExTypes())
            {
                exTypeList.Add(new RandomExItem(randomExType, 0));
            }
            SetUpExItem(p);

            this.leagueItemList = itemInfo.GetItemList(exTypeList.Count);
            //--
            gm.container.battleTowerManager.gameObject.SetActive(false);
            //--
            // --- CPU対戦の場合は切断済みのホストとして扱う
            if (isCPU)
            {
                // In a CPU match the result is pre-flagged Win and the local side acts as host.
                // The network session is then dropped at once.
                _resultCode |= GameManager.ResultCode.Win;
                this.isStartHost = true;
                Disconnect();
            }
            else
            {
                // In a real match the host role comes from the multiplayer manager and is also
                // stored in the report.
                isStartHost = lbr.isHost = SingleObject<MultiplayManager>.instance.IsHost;
            }
            // ---
            GameBattle.GameUtility.mirrorWorld = !isStartHost;
            // The map uses the larger of the two teams' league ids.
            uint leagueId = GameBattle.GameUtility.Max(
                                ed.GetLeagueId(ed.myLeagueTeam.titleId),
                                ed.GetLeagueId(ed.otherLeagueTeam.titleId));
            gm.mapManager.SetLeagueMap(ed.leagueLeagueDatas.FirstOrDefault(l => l.leagueId == leagueId));

            // The callback stores the previous PvP item status in getItemStatus.
            gm.itemMng.SetPrevResultPvP(i => getItemStatus = i);

            //--UnitFrameBaseCreate
            _deck = new BuddyUnit[6];
            // Layout is [front, back] per buddy.
            hps = new LifePack[2 * 6];
            hostDeck = new BuddyUnit[3];
            guestDeck = new BuddyUnit[3];

            // Iteration i builds host buddy i at _deck[i] and guest buddy i at _deck[3+i]. Host
            // life packs go to 2i and 2i+1, guest ones to (3+i)*2 and +1; for i = 1, the host uses
            // 2,3 and the guest uses 8,9.
            for (int i = 0; i < 3; i++)
            {
                int index = i * 2;
                _deck[i] = hostDeck[i] = gm.CreateBuddyUnit<CharacterHost>(
                                        gm.container.unitFrameParents[i],
                                        true);
                var buddy = _deck[i];

                hps[index] = new LifePack(buddy.front);
                var hostFrontHpPack = hps[index];
                hps[index + 1] = new LifePack(buddy.back);
                var hostBackHpPack = hps[index + 1];
                // The lambdas capture per-iteration locals, so each buddy's HP callbacks reach its
                // own life packs.
                buddy.SetFrontHp(hp => hostFrontHpPack.CreateHP(hp), max => hostFrontHpPack.CreateMax(max));
                buddy.SetBackHP(hp => hostBackHpPack.CreateHP(hp), max => hostBackHpPack.CreateMax(max));
                // Host-deck units are player-controlled only when the local player is host; the
                // guest deck gets the opposite flag.
                buddy.isPlayer = isStartHost;
                buddy.front.SetControlPlayer(isStartHost);
                buddy.back.SetControlPlayer(isStartHost);
                buddy.SetNumber(i);

                int lifeIdx = (3 + i) * 2;
                _deck[3 + i] = guestDeck[i] = gm.CreateBuddyUnit<CharacterGuest>(
                                            gm.container.unitFrameParents[3 + i],
                                            true);
                buddy = _deck[3 + i];
                hps[lifeIdx] = new LifePack(buddy.front);
                var guestFrontHpPack = hps[lifeIdx];
                hps[lifeIdx + 1] = new LifePack(buddy.back);
                var guestBackHpPack = hps[lifeIdx + 1];
                buddy.SetFrontHp(hp => guestFrontHpPack.CreateHP(hp), max => guestFrontHpPack.CreateMax(max));
                buddy.SetBackHP(hp => guestBackHpPack.CreateHP(hp), max => guestBackHpPack.CreateMax(max));
                buddy.isPlayer = !isStartHost;
                buddy.front.SetControlPlayer(!isStartHost);
                buddy.back.SetControlPlayer(!isStartHost);
                buddy.SetNumber(i);

                // Selects the opponent's buddy (guest when local is host, host otherwise) and
                // gives it a smaller upper plate.
                buddy = _deck[(isStartHost ? 1 : 0) * 3 + i];
                buddy.plateScale = 0.64f;
                buddy.isUpperPlate = true;
            }

            // The opponent's top frame root gets a widget anchored to the camera root. It is
            // centred horizontally and spans from the vertical centre up to 667 units below the
            // top edge.
            UnityEngine.Transform root = gm.container.unitFrameTopRoots[isStartHost ? 1 : 0];
            UIWidget widget = root.gameObject.AddComponent<UIWidget>();
            if (widget)
            {
                widget.SetAnchor(gm.container.CameraRoot);
                widget.updateAnchors = UIRect.AnchorUpdate.OnUpdate;
                widget.leftAnchor.Set(.5f, -1f);
                widget.rightAnchor.Set(.5f, 1f);
                widget.bottomAnchor.Set(.5f, 0f);
                widget.topAnchor.Set(1f, -667f);
            }

            // The opponent's life bars are scaled 0.64 to match the smaller plates.
            var lifeBarParent = gm.container.unitFrameRoots[isStartHost ? 1 : 0];
            lifeBarParent.localScale = Vector3.one * 0.64f;
            lifeBarParent.localPosition = new Vector3(-128, 600, 0);
            // Runs after the decks exist, so restored host and guest arrays are in place before
            // StartUp calls SetDefaultDeck.
            CheckInterruptedData(ImmediateInterruptedData);
            gm.container.autoIcon.cachedGameObject.SetActive(false);
            gm.container.speedIcon.cachedGameObject.SetActive(false);
            gm.container.lifeGauge.cachedGameObject.SetActive(false);

            // --- リーグ専用タイマーを作る
            var obj = GameObject.Instantiate(lContainer.leagueTimePrefab) as BattleLeagueTimer;
            // The league timer is parented under unitPanelTopRoot, and the generic network timer
            // is destroyed in its place.
            GameBattle.GameUtility.SetTransIdentity(obj.transform, gm.container.unitPanelTopRoot);
            if (gm.container.networkTimer)
            {
                GameObject.Destroy(gm.container.networkTimer.cachedGameObject);
            }
            clockTimer = obj.clock;
            // The clock starts with a count of -1 and the think limit as its maximum.
            clockTimer.SetCount(-1);
            clockTimer.SetLimit(GetThinkLimit());
            clockTimer.warningCount = ed.leagueParamData.alertClock;
            countTimer = obj.turn;
            // The turn counter shows the remaining turns from the current turn.
            countTimer.SetCount(limit.GetLastTurn(_turn.Value));
            countTimer.warningCount = limit.GetWarningTurn();
            // --- 属性アイコン
            if (gm.container.attributeIcon)
            {
                gm.container.attributeIcon.SetActive(false);
            }
            if (gm.container.stageInfo)
            {
                gm.container.stageInfo.SetActive(false);
            }
            // --- 交代順の表示
            for (int i = 3 - 1; 0 <= i; --i)
            {
                hostDeck[i].frame.SetPlayerRanking(i + 1);
                guestDeck[i].frame.SetPlayerRanking(i + 1);
            }
        }

        /// <summary>
        /// Coroutine that runs after Initialize. It fills the decks, builds the speed gauge and
        /// league name UI, waits for thumbnails, then sets up both decks and their remain UI.
        /// </summary>
        public IEnumerator StartUp()
        {
            gm.waveMng.SetMountInCall((unit) => MoveInUnit(unit));
            gm.clearMng.SetClearEffectCallBack(() => gm.CreateVictoryEffect_League());
            gm.failedMng.SetFailedEffectCallBack(() => gm.CreateDefeatEffect_League());
            gm.failedMng.SetFailedCallBack(() => gm.FailedBattleExit());

            circleTexture = GameBattle.GameUtility.CreateCircleTexture(CIRCLE_TEXTURE_SIZE, 0.4f);

            //--デッキ初期化
            SetDefaultDeck(ref host, true);
            SetDefaultDeck(ref guest, false);
            // The report stores the opponent's character ids, using 0 for empty slots.
            lbr.tmt = (!isStartHost ? host : guest).Select(c => c == null ? 0u : (uint)c.chara_id).ToArray();

            #region 行動ゲージ
            speedMng = new BattleSpeedManager(speedInfo);
            speedMng.Initialize();

            bsViewer = GameObject.Instantiate(lContainer.speedViewerPrefab) as BattleSpeedViewer;
            bsViewer.Initialize();
            GameBattle.GameUtility.SetTransIdentity(bsViewer.cachedTransform, gm.container.unitPanel.cachedTransform);
            speedMng.SetViewer(bsViewer);
            #endregion 行動ゲージ

            #region リーグ名表示
            bLeagueName = GameObject.Instantiate(lContainer.bUILeaugeName) as BattleUILeagueName;
            bLeagueName.Initialize(ed.otherLeagueTeam.playerName);
            bLeagueName.SetActiveCPU(!ed.isCompleteLeagueTutorialBattle);
            GameBattle.GameUtility.SetTransIdentity(bLeagueName.transform, gm.container.hudPanelTopRoot);
            #endregion リーグ名表示

            PreLoadThumbnailIconTexture(host);
            PreLoadThumbnailIconTexture(guest);
            // Yields each frame until the thumbnail loader's callback clears wait.
            bool wait = true;
            SingleObject<ABRManager>.instance.LoadUnitThumbnailTexture(thumbnailLoads,
                                                                       result => wait = false);
            while (wait)
            {
                yield return null;
            }
            // The icon factory must be set before each UnitDeckSetup. The host deck gets player
            // icons only when the local player is host, and the guest deck gets the reverse.
            if (isStartHost)
            {
                speedMng.SetCreateIcon(() => CreateIcon(lContainer.playerIconPrefab, icon => CreateArrival(icon, true), null, lSound.GetGoalSE(true)));
            }
            else
            {
                speedMng.SetCreateIcon(() => CreateIcon(lContainer.enemyIconPrefab, icon => CreateArrival(icon, false), null, lSound.GetGoalSE(false)));
            }
            UnitDeckSetup(host, hostDeck, hostItemBuff, out remainHost);

            if (!isStartHost)
            {
                speedMng.SetCreateIcon(() => CreateIcon(lContainer.playerIconPrefab, icon => CreateArrival(icon, true), null, lSound.GetGoalSE(true)));
            }
            else
            {
                speedMng.SetCreateIcon(() => CreateIcon(lContainer.enemyIconPrefab, icon => CreateArrival(icon, false), null, lSound.GetGoalSE(false)));
            }
            UnitDeckSetup(guest, guestDeck, guestItemBuff, out remainGuest);

            // Each side's remain UI uses the player prefab for the local side and the enemy prefab
            // for the opponent.
            remainUIHost = CreateRemain(!isStartHost ? lContainer.enemyRemainPrefab : lContainer.playerRemainPrefab, remainHost, !isStartHost);
            remainUIGuest = CreateRemain(!isStartHost ? lContainer.playerRemainPrefab : lContainer.enemyRemainPrefab, remainGuest, isStartHost);
            remainUIHost.SetSE(lSound.RemainDownSE_From, lSound.RemainDownSE_To);
            remainUIGuest.SetSE(lSound.RemainDownSE_From, lSound.RemainDownSE_To);
        }

        /// <summary>
        /// Places front units on the map, emits both decks with the local player's deck first, then
        /// parks every back unit off-field.
        /// </summary>
        public void LoadEnd()
        {
            #region ユニット登場
            for (int i = 0, imax = hostDeck.Length; i < imax; i++)
            {
                BuddyUnit buddy = hostDeck[i];
                if (!buddy.isFront)
                {
                    continue;
                }
                // Host fronts start at the deploy floor for their slot.
                buddy.front.mapPosition = MapToAreaCenter(Map.ToPosition(gm.container.map.deployFloors[i]));
                gm.AddPushUnit(buddy.front);
            }
            for (int i = 0, imax = guestDeck.Length; i < imax; i++)
            {
                BuddyUnit buddy = guestDeck[i];
                if (!buddy.isFront)
                {
                    continue;
                }
                // Guest fronts use the first enter position for slot i+1. Without one, the host
                // deploy floor is mirrored so that x becomes screen width minus x.
                List<IVector2> arrivals = gm.container.map.GetEnterPositions(i + 1);
                if (0 < arrivals.Count)
                {
                    buddy.front.mapPosition = MapToAreaCenter(Map.ToPosition(arrivals[0]));
                }
                else
                {
                    Vector2 pos = Map.ToPosition(gm.container.map.deployFloors[i]);
                    pos.x = SystemConfig.virtualScreenWidth - pos.x;
                    buddy.front.mapPosition = MapToAreaCenter(pos);
                }
                gm.AddPushUnit(buddy.front);
            }
            // Pushes one character update after all fronts have been queued.
            gm.PushCharacterUpdate();

            // If local is host, hostDeck is emitted first; if local is guest, guestDeck is emitted
            // first.
            WaveIn(!isStartHost ? guestDeck : hostDeck);
            WaveIn(!isStartHost ? hostDeck : guestDeck);

            gm.waveMng.WaveCountIncrement();
            gm.waveMng.SetEmpty();
            // Back units are moved to the shared back position and mounted without being shown in
            // the field.
            foreach (CharacterUnit unit in gm.GetBackUnits())
            {
                unit.mapPosition = GameBattle.GameUtility.BackPosition;
                gm.MountMyUnit(unit, false);
            }
            #endregion ユニット登場
        }
        /// <summary>
        /// Emits only buddies whose front slot is filled.
        /// </summary>
        private void WaveIn(BuddyUnit[] deck)
        {
            for (int i = 0, imax = deck.Length; i < imax; i++)
            {
                if (!deck[i].isFront)
                {
                    continue;
                }
                gm.waveMng.MyDeckEmit(deck[i]);
            }
        }

        public void SetMapGimmick()
        {
            // Sets up base gimmicks first; the ex trap gimmick is added afterwards.
            GimmickSetup();

            //--罠
            if (exGimmickType.HasValue)
            {
                Gimmick.Type type = exGimmickType.Value;
                uint mapId = gm.container.map.mapId;
                // Expects at most one point entry per map, because SingleOrDefault throws if it
                // finds several.
                BattleItemLeagueData.ExItemPoint point =
                    itemData.exParam.exItemPointList.SingleOrDefault(p => p.mapId == mapId);
                // With no points for this map, exFieldPoint keeps its current value, which is zero
                // by default.
                if (point != null && point.points.Any())
                {
                    exFieldPoint = point.points[exSeed.Next(point.points.Count)];
                }
                var fields = ed.leagueParamData.itemFields.Where(g => g.data.type == type).ToArray();
                if (fields.Any())
                {
                    // One field of the trap type is chosen at random, and each of its waves
                    // becomes a gimmick. Only the last wave gets the final-wave flag (imax <= i +
                    // 1).
                    Gimmick.Variable field = fields[exSeed.Next(fields.Length)];
                    for (int i = 0, imax = field.waves.Count; i < imax; i++)
                    {
                        Gimmick.Wave wave = field.waves[i];
                        Gimmick.IGimmick gimmick = Gimmick.Create.Get(type);
                        gimmick.WaveInit(field.data, wave, exFieldPoint, imax <= i + 1, gCtrl);
                        SingleObject<EffectSpriteCreate>.instance.AddLoadGimmick(wave.map);
                        gm.gimmicks.Add(gimmick);
                    }
                }
            }

            // Queues loading for all the gimmicks registered above.
            AddLoadGimmick();
        }

        public void NextLoadMap()
        {
            // Hides the VS life gauge before the next map loads.
            gm.container.vsLifeGauge.cachedGameObject.SetActive(false);
        }

        public void NextLoadEnd()
        {
        }

        /// <summary>
        /// 体力バーを作成
        /// </summary>
        /// <returns></returns>
        public HpBar CreateHpBar()
        {
            HpBar bar = gm.CreateHpBar(gm.container.hpBarPrefab);
            return bar;
        }

        /// <summary>
        /// Returns true only while a dialog is open, because both specific checks always return
        /// false. Before Initialize nothing is checked.
        /// </summary>
        public bool DisconnectCheck()
        {
            if (gm.isDialog)
            {
                return true;
            }
            if (!isInitialized)
            {
                return false;
            }
            return isCPU ? DisconnectCheck_CPU() : DisconnectCheck_Default();
        }
        private bool DisconnectCheck_CPU()
        {
            // Stops once the disconnect was handled or a league result already exists.
            if (cpu.isDisconnect || ed.isLeagueResultData)
            {
                return false;
            }
            // Reachability feeds the CPU timeout, and an unreachable network stops the timer from
            // being refreshed.
            cpu.timeOut = UnityEngine.Application.internetReachability != NetworkReachability.NotReachable;
            // A timeout only counts in the Start, Touch and RefreshWait phases, where it opens the
            // window as a loss.
            switch (phase)
            {
                case Phase.Start:
                case Phase.Touch:
                case Phase.RefreshWait:
                    {
                        if (cpu.isTimeOut)
                        {
                            OpenDisconnectWindow(false);
                            cpu.SetDisconnect();
                        }
                        break;
                    }
            }
            return false;
        }

        private bool DisconnectCheck_Default()
        {
            if (!_isNetwork)
            {
                return false;
            }

            // Latched once: zero players means this client lost the room (Disconnect), and one
            // means the opponent left (EnemyDisconnect).
            if (disconnectResult == ResultCode.None)
            {
                int playerCount = SingleObject<MultiplayManager>.instance.PlayerCountInRoom;
                if (playerCount <= 1)
                {
                    disconnectResult = (playerCount == 0) ? ResultCode.Disconnect : ResultCode.EnemyDisconnect;
                }
            }
            // During play or waiting, a latched disconnect opens the window. On the result
            // screens, the phase simply advances once the room has one player or fewer.
            switch (phase)
            {
                case Phase.Start:
                case Phase.Touch:
                    {
                        // Nothing is opened after a give-up was sent or a league result was
                        // already recorded.
                        if (gm.isSendGiveUp || ed.isLeagueResultData)
                        {
                            return false;
                        }
                        if (disconnectResult == ResultCode.None)
                        {
                            return false;
                        }
                        OpenDisconnectWindow(disconnectResult == ResultCode.EnemyDisconnect);
                        break;
                    }
                case Phase.RefreshGameOver:
                case Phase.RefreshGameClear:
                case Phase.RefreshVSResult:
                    {
                        if (1 < SingleObject<MultiplayManager>.instance.PlayerCountInRoom)
                        {
                            break;
                        }
                        NextPhase();
                        break;
                    }
                case Phase.RefreshWait:
                    {
                        if (gm.isSendGiveUp || ed.isLeagueResultData)
                        {
                            return false;
                        }
                        if (disconnectResult == ResultCode.None)
                        {
                            return false;
                        }
                        OpenDisconnectWindow(disconnectResult == ResultCode.EnemyDisconnect);
                        break;
                    }
            }
            return false;
        }
        /// <summary>
        /// Returns from any battle submenu to Battle_Main, records a win or loss result, shows a
        /// dialog, then disconnects.
        /// </summary>
        private void OpenDisconnectWindow(bool isWin)
        {
            switch ((TransitMode)ed.transitParam.to)
            {
                case TransitMode.Battle_Menu:
                case TransitMode.Battle_GiveUpConfirm:
                case TransitMode.Battle_GiveUp:
                case TransitMode.Battle_CharaDetail:
                case TransitMode.Battle_OtherMenu_Setting:
                    gm.bpMng.sm.TransitTo(TransitMode.Battle_Main, false);
                    break;
            }
            string msgForm;
            if (isWin)
            {
                // If the local player had called give up, the result code gets Lose and message
                // system_794 is used, even though the league result data is still written as Win.
                msgForm = ed.GetLanguageData(gm.call_giveup ? "system_794" : "system_796");
                _resultCode |= gm.call_giveup ? ResultCode.Lose : ResultCode.EnemyDisconnect;
                // リーグ戦果データ
                ed.SetLeagueResultData(
                    _type: (uint)GameConfig.LeagueResultType.Win,
                    _giveup: 0,
                    _turn: (uint)gm.getTurn,
                    _combo: (uint)gm.getMaxCombo);
                ed.leagueResultData = ed.GetLeagueResultData(GameConfig.LeagueResultType.Win);
            }
            else
            {
                // A local disconnect is recorded as a loss with give-up code 2.
                msgForm = ed.GetLanguageData("system_797");
                _resultCode |= ResultCode.Disconnect;
                // リーグ戦果データ
                ed.SetLeagueResultData(
                    _type: (uint)GameConfig.LeagueResultType.Lose,
                    _giveup: 2,
                    _turn: (uint)gm.getTurn,
                    _combo: (uint)gm.getMaxCombo);
                ed.leagueResultData = ed.GetLeagueResultData(GameConfig.LeagueResultType.Lose);
            }
            // Keeps DisconnectCheck returning true until the dialog callback clears this and moves
            // to the next phase with isWin.
            gm.isDialog = true;
            SingleObject<CommonManager>.instance.pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                msgForm,
                ed.GetLanguageData("common_name_372"),
                closeDialog =>
                {
                    closeDialog();
                    gm.isDialog = false;
                    NextPhase(isWin);
                }, false, CommonButtonSetting.ButtonType.orange);
            // Disconnect runs immediately, before the dialog is closed.
            Disconnect();
        }
    }
    #endregion バトルプロセス(P3)
}

#endregion バトル処理(P3)
