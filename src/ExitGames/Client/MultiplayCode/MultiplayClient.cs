/*
 * Wraps the Photon load-balancing client with a background loop that pumps network traffic,
 * reconnects after failures, detects silent peers and runs a key-matching sync handshake between
 * the players in a room. StartThread launches UpdateLoop. Each Update pass dispatches incoming
 * commands, and the library then calls the overridden OnStatusChanged, OnOperationResponse and
 * OnEvent on that same thread; each of them ends by handing its status, response or event to
 * OnUpdate. Room membership is kept in parallel arrays: IndexedPlayers sorted by actor number,
 * OrderedPlayers as a snapshot of it, OrderedIds as turn slots and LeftIds as a list of departed
 * user ids, with "0" marking an empty slot. The static CurrentRoomName and CurrentIdInRoom survive
 * a dropped connection, so the next lobby join re-enters the same room unless CleanPlayerInfo has
 * zeroed them.
 */
using System.Collections.Generic;
using System.Threading;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using UnityEngine;

namespace ExitGames.Client.MultiplayCode {
    using StatusCode = ExitGames.Client.Photon.StatusCode; // the global game enum StatusCode would hide Photon's
    public class MultiplayClient : LoadBalancingClient {

        /// <summary>
        /// Why the local player last left a room or failed to enter one. The leave, kick, delete
        /// and join paths set it, and GetAndResetLeaveCause reads it once.
        /// </summary>
        public enum LeaveCause : byte {
            None = 0,
            MySelf,
            Deleted,
            Kicked,
            WrongPass,
            Full,
            NotExist,
        }

        //切断の原因
        public static DisconnectCause LastDisconnectedCause { get; private set; }
        //概念としてのID
        public static int CurrentIdInRoom { get; private set; }
        //概念としてのルーム名
        public static string CurrentRoomName { get; private set; }

        /// <summary>
        /// These statics are shared by every instance, so a client created after a dropped
        /// connection still sees the previous room name and actor number. The start values mean the
        /// client is in no room.
        /// </summary>
        static MultiplayClient() {
            LastDisconnectedCause = DisconnectCause.None;
            CurrentIdInRoom = 0;
            CurrentRoomName = string.Empty;
        }

        //ロビー入りの時間(-> MultiplayState -> MultiplayManager)
        public int joinLobbyTime { get; private set; }

        //クラウドリージョンに接続を許可するか
        public bool isCloud { get; private set; }
        /// <summary>
        /// Used by ExcuteConnect and by the retry path only when isCloud is set. A cloud client
        /// with no region code never schedules a retry (see OnStatusChanged).
        /// </summary>
        public string regionCode { get; set; }  //あとから来る

        //インスタンス起動状態
        public Thread UpdateThread { get; private set; }
        /// <summary>
        /// Loop flag for UpdateLoop. StopThread or the game-alive watchdog in Update clears it, and
        /// the loop exits at its next check.
        /// </summary>
        private bool isThreadRunning;
        public bool IsOnUpdateExist { get; private set; }
        private System.Action<MultiplayClient, object> _OnUpdate;
        /// <summary>
        /// The setter keeps IsOnUpdateExist in step with the delegate, so every callback site tests
        /// a plain bool before invoking.
        /// </summary>
        public System.Action<MultiplayClient, object> OnUpdate {
            get { return _OnUpdate; }
            set {
                _OnUpdate = value;
                IsOnUpdateExist = (value != null);
            }
        }
        /// <summary>
        /// Completion callback of the current sync request. SetRequestSync sets it, and
        /// ExecuteCompleteSyncCallback clears it after a single invocation, so it fires at most
        /// once per request, whether by full agreement or by timeout.
        /// </summary>
        public System.Action OnCompleteSync { get; private set; }
        /// <summary>
        /// Invoked on a receiving client with the requester's key, after that client has answered a
        /// sync request.
        /// </summary>
        public System.Action<string> OnReceiveSync { get; set; }
        /// <summary>
        /// Invoked for each SendInfo event addressed to a known player, with that player and the
        /// raw event table.
        /// </summary>
        public System.Action<MultiplayPlayer, Hashtable> OnReceiveInfo { get; set; }
        
        /// <summary>
        /// When true, Update ends the loop if ReceiveAliveGame is not called for more than 15000 ms
        /// while the client is joined to a room or a lobby. StartThread turns it on.
        /// </summary>
        public bool DoCheckGameThread { get; set; }
        /// <summary>
        /// Sleep between Update passes. Every interval below is compared with elapsed TickCount
        /// using a strict greater-than, so a 50 ms interval fires on the first pass after 50 ms,
        /// roughly every 60 ms at this sleep.
        /// </summary>
        public const int THREAD_INTERVAL = 10; //スレッドの動作間隔
        /// <summary>
        /// These public constants match the defaults of intervalRetry and intervalComeback, but
        /// Update reads the fields.
        /// </summary>
        public const int RETRY_INTERVAL = 3000;
        public const int COMEBACK_INTERVAL = 2000;
        /// <summary>
        /// Timestamps come from Environment.TickCount, which wraps after about 24.9 days. The
        /// difference now - last stays correct across the wrap because int arithmetic is unchecked
        /// by default.
        /// </summary>
        internal int intervalDispatch = 50; //通信受信の動作間隔
        internal int lastDispatch = System.Environment.TickCount; //通信受信の最終動作時間
        internal int intervalSend = 50; //通信送信の動作間隔
        internal int lastSend = System.Environment.TickCount; //通信送信の最終動作時間
        /// <summary>
        /// Period of the in-room heartbeat: a position or empty sync request, followed by the
        /// missing-player check.
        /// </summary>
        internal int intervalMove = 1000; //送信メッセージの動作間隔
        /// <summary>
        /// ReceiveAliveGame refreshes this, and so does every Update pass while the watchdog is not
        /// armed. The 15000 ms limit therefore counts only from the moment the client is joined.
        /// </summary>
        internal int lastGameAlive = System.Environment.TickCount;
        internal int lastMove = System.Environment.TickCount; //送信メッセージの最終動作時間
        internal int intervalUiUpdate = 1000;  //UI更新の動作間隔
        internal int lastUiUpdate = System.Environment.TickCount;  //UI更新の最終動作時間
        internal int intervalRetry = 3000;  //接続リトライの動作間隔
        /// <summary>
        /// Zero means no retry is pending. OnStatusChanged sets it to the failure time, and Update
        /// then reconnects every intervalRetry until the count runs out or a Connect status clears
        /// it.
        /// </summary>
        internal int lastRetry;  //接続リトライの最終動作時間
        /// <summary>
        /// Only a Connect status or StartThread resets this count, so a leftover count shortens the
        /// next series of retries.
        /// </summary>
        public int RetryCount { get; private set; }   //リトライ回数
        internal int intervalComeback = 2000; //ホスト権移行から戻るまでの時間
        /// <summary>
        /// Nonzero while this client acts as temporary master. It holds the TickCount at which that
        /// role began.
        /// </summary>
        internal int lastComeback;
        /// <summary>
        /// Once a sync request has waited more than 6000 ms in a room, Update runs the completion
        /// callback anyway. lastSendSync returns to zero after the callback has run.
        /// </summary>
        internal int intervalSyncTimeOut = 6000;
        internal int lastSendSync;

        public LeaveCause LastLeaveCause { get; private set; }
        /// <summary>
        /// Null until the server answers OpCreateRoom, then the return code, where zero means
        /// success. It is reset before each create and by ResetCreateRoomResponse.
        /// </summary>
        public short? CreateRoomResponse { get; private set; }
        /// <summary>
        /// Set false after each successful plain lobby join and true when a GameList event arrives.
        /// </summary>
        public bool gotRoomList { get; private set; }
        /// <summary>
        /// Players in the room sorted by ascending actor number. It is rebuilt on every Join and
        /// Leave event.
        /// </summary>
        public MultiplayPlayer[] IndexedPlayers { get; private set; }
        /// <summary>
        /// Snapshot of IndexedPlayers taken by SetOrderedIdsList. UpdateOrderedIdsList pairs its
        /// indices with OrderedIds.
        /// </summary>
        public MultiplayPlayer[] OrderedPlayers { get; private set; }
        /// <summary>
        /// User ids per turn slot, with "0" for an unused slot. UpdateOrderedIdsList gives a
        /// departed player's slot to the master client's user id.
        /// </summary>
        public string[] OrderedIds { get; private set; }
        /// <summary>
        /// Departed user ids, filled from the front into "0" slots and drained by PullLeftPlayerId.
        /// </summary>
        public string[] LeftIds { get; private set; }
        /// <summary>
        /// Set from a RandomSeed string in a SendParameters event. A string that does not parse
        /// yields 0.
        /// </summary>
        public uint randomSeed { get; set; }
        /// <summary>
        /// This class only ever sets it to -1, on a fresh room entry and on leaving.
        /// </summary>
        public int TurnCount { get; private set; }

        /// <summary>
        /// Bounded log of symbol chats; AddSymbolChatLog keeps at most CHAT_LOG_MAX entries.
        /// </summary>
        public Queue<ChatData> ChatLogs { get; private set; }
        public const int CHAT_LOG_MAX = 10;

        /// <summary>
        /// Relies on CreatePlayer producing MultiplayPlayer instances; the as cast gives null for
        /// any other Player.
        /// </summary>
        public MultiplayPlayer LocalMultiPlayer { get { return LocalPlayer as MultiplayPlayer; } }
        /// <summary>
        /// A missing local player, or one with an actor number of zero or less, counts as absent,
        /// and the send and sync helpers return early on it.
        /// </summary>
        public bool IsLocalPlayerExist {
            get {
                if (LocalPlayer == null) { return false; }
                if (LocalPlayer.ID <= 0) { return false; }
                return true;
            }
        }
        /// <summary>
        /// Compares the room-info value stored under "_u" for the current room with the local
        /// UserId. This tells the room creator apart from a client that merely holds master-client
        /// status.
        /// </summary>
        public bool IsCreateRoomPlayer {
            get {
                if (LocalPlayer == null || CurrentRoom == null) { return false; }
                return (MultiplayManager.GetRoomInfoValue(CurrentRoom.Name, "_u") == LocalMultiPlayer.UserId);
            }
        }
        /// <summary>
        /// False both before the first start and after StopThread has cleared the reference.
        /// </summary>
        public bool IsUpdateThreadActive {
            get {
                if (UpdateThread == null) { return false; }
                return UpdateThread.IsAlive;
            }
        }

        /// <summary>
        /// Counts occupied LeftIds slots; for example {"u7","0","u3","0"} gives 2. A null LeftIds
        /// gives 0.
        /// </summary>
        public int leftIdsCount {
            get {
                int ret = 0;
                if( LeftIds != null ) {
                    for (int i = 0; i < LeftIds.Length; i++) {
                        if( LeftIds[i] != "0" ) { ret++; }
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Connects over UDP. The timing fields take the construction time as their start, and a
        /// new client begins with LeaveCause.None and no create response.
        /// </summary>
        public MultiplayClient(
                string appId,
                string version,
                string severUrl,
                string userId,
                string playerName ) : base( ConnectionProtocol.Udp ) {
            this.AppId = appId;
            this.UserId = userId;
            this.PlayerName = playerName;
            if (!isCloud) {
                this.MasterServerAddress = severUrl;
            }
            this.AppVersion = version;

            joinLobbyTime = 0;
            RetryCount = 0;
            // The capacity only presizes the queue; AddSymbolChatLog enforces the cap of
            // CHAT_LOG_MAX entries.
            ChatLogs = new Queue<ChatData>(CHAT_LOG_MAX);

            LastLeaveCause = LeaveCause.None;
            CreateRoomResponse = null;
            OnUpdate = null;
        }

        /// <summary>
        /// updateInterval becomes the period of the OnUpdate tick in Update. isCloud switches
        /// connecting and retrying to ConnectToRegionMaster with regionCode.
        /// </summary>
        public MultiplayClient(
                string appId,
                string version,
                string severUrl,
                string userId,
                string playerName,
                System.Action<MultiplayClient, object> onUpdate,
                int updateInterval,
                bool isCloud = false) : this(appId, version, severUrl, userId, playerName) {
            OnUpdate = onUpdate;
            intervalUiUpdate = updateInterval;
            this.isCloud = isCloud;
        }

        /// <summary>
        /// Factory the base client uses to make Player objects. If the current room already stores
        /// a player with this actor number, that instance is returned, so its SyncKey, LastUpdate
        /// and state persist. Only a new actor is constructed, given its properties and stored in
        /// the room.
        /// </summary>
        protected internal override Player CreatePlayer(string actorName, int actorNumber, bool isLocal, Hashtable actorProperties) {
            MultiplayPlayer newPlayer = null;
            if (CurrentRoom != null) {
                newPlayer = CurrentRoom.GetPlayer(actorNumber) as MultiplayPlayer;
            }
            if (newPlayer == null) {
                newPlayer = new MultiplayPlayer(actorName, actorNumber, isLocal, actorProperties);
                newPlayer.CacheProperties(actorProperties);

                if (CurrentRoom != null) {
                    CurrentRoom.StorePlayer(newPlayer);
                }
            }
            return newPlayer;
        }
        /// <summary>
        /// マルチプレイのスレッドを開始する
        /// </summary>
        public bool StartThread(System.Action<MultiplayClient, object> onUpdate) {
            // OnUpdate and the local room reference are reset before the thread check. If the old
            // thread is still alive it keeps running and the method returns false. Otherwise a new
            // thread is built, the retry and sync timers are zeroed and the watchdog is armed.
            OnUpdate = onUpdate;

            LocalMultiPlayer.ClearRoomReference();  //いったんリストから退出

            // A Thread object cannot be started twice, so a finished thread is replaced with a new
            // one.
            if (UpdateThread == null || !UpdateThread.IsAlive) {
                UpdateThread = new Thread(new ThreadStart(UpdateLoop));
            } else if (UpdateThread.IsAlive) {
                return false;
            }

            // Zero means no reconnect is pending and no sync request is outstanding in the new
            // run.
            RetryCount = 0;
            lastRetry = 0;
            lastSendSync = 0;

            DoCheckGameThread = true;
            isThreadRunning = true;
            // Runs as a background thread, so a loop that is never stopped does not keep the
            // process alive at exit.
            UpdateThread.IsBackground = true;
            UpdateThread.Start();
            return true;
        }

        public void StartThread(
                System.Action<MultiplayClient, object> onUpdate,
                int dispatch, int send, int move) {
            // Non-positive values keep the current interval. For example, (cb, 0, 100, 0) changes
            // only the send interval, to 100 ms.
            if (dispatch > 0) { intervalDispatch = dispatch; }
            if (send > 0) { intervalSend = send; }
            if (move > 0) { intervalMove = move; }
            StartThread(onUpdate);
        }

        /// <summary>
        /// スレッドを止める
        /// </summary>
        public void StopThread() {
            if (UpdateThread != null) {
                if (UpdateThread.IsAlive) {
                    // Join blocks until the loop sees the cleared flag, which takes at most one
                    // Update pass plus the 10 ms sleep. Called from the loop thread itself, Join
                    // would never return.
                    isThreadRunning = false;
                    UpdateThread.Join();
                }
                // Cleared so that IsUpdateThreadActive reports false and StartThread builds a
                // fresh thread.
                UpdateThread = null;
            }
        }

        /// <summary>
        /// 接続を実行する
        /// </summary>
        public bool ExcuteConnect(string lobbyID, int splitCount = 1) {
            // An empty lobby id is derived from the current second, which spreads clients over
            // splitCount lobbies. At second 37 with splitCount 4 the lobby is "_1"; the default
            // splitCount of 1 always gives "_0".
            if (string.IsNullOrEmpty(lobbyID)) {
                int now = TimeUtility.GetNow().Second;
                lobbyID = "_" + (now % splitCount);
            }
            // SetCreateRoom later creates rooms in this lobby.
            CurrentLobby = new TypedLobby(lobbyID, LobbyType.Default);

            // A true result only means the connect call was issued. Progress arrives later through
            // OnStatusChanged and OnOperationResponse.
            if (isCloud) {
                if (ConnectToRegionMaster(regionCode)) {
                    LocalMultiPlayer.ActionState = MultiplayPlayer.ActionStateCode.Connecting;
                    LastLeaveCause = LeaveCause.None;
                    return true;
                }
            } else {
                if (Connect()) {
                    LocalMultiPlayer.ActionState = MultiplayPlayer.ActionStateCode.Connecting;
                    LastLeaveCause = LeaveCause.None;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 接続を切り離して終了する
        /// </summary>
        public void ExecuteDisconnect() {
            // Marks the local player as disconnected at once, without waiting for the status
            // callback.
            Disconnect();
            LocalMultiPlayer.ActionState = MultiplayPlayer.ActionStateCode.Disconnect;
        }

        /// <summary>
        /// スレッドの動作関数
        /// </summary>
        public void UpdateLoop() {
            // Update runs on this thread, so every Photon callback and every OnUpdate invocation
            // also runs here rather than on the Unity main thread.
            while (isThreadRunning) {
                Update();
                Thread.Sleep(THREAD_INTERVAL);
            }
        }

        /// <summary>
        /// スレッドの更新関数
        /// </summary>
        public virtual void Update() {

            // Each task has its own last/interval pair, so receiving, sending and the UI tick run
            // at independent rates within one pass. Dispatch comes before send, so commands queued
            // by callbacks can go out in the same pass.
            if (System.Environment.TickCount - lastDispatch > intervalDispatch) {
                lastDispatch = System.Environment.TickCount;
                loadBalancingPeer.DispatchIncomingCommands();
            }
            if (System.Environment.TickCount - lastSend > intervalSend) {
                lastSend = System.Environment.TickCount;
                loadBalancingPeer.SendOutgoingCommands();
            }
            // A timer tick passes null, while the status, response and event callbacks pass their
            // own argument; OnUpdate can tell them apart this way.
            if (System.Environment.TickCount - lastUiUpdate > intervalUiUpdate) {
                lastUiUpdate = System.Environment.TickCount;
                if (IsOnUpdateExist) {
                    OnUpdate(this, null);
                }
            }


            // ゲーム側からの生存通知が途絶えたらスレッドを止める
            if (DoCheckGameThread && (State == ClientState.Joined || State == ClientState.JoinedLobby)) {
                // With the watchdog armed and the client joined, more than 15000 ms without
                // ReceiveAliveGame clears the loop flag. The pass returns at once, skipping
                // retries and room work.
                if (System.Environment.TickCount - lastGameAlive > 15000) {
                    isThreadRunning = false;
                    return;
                }
            } else {
                lastGameAlive = System.Environment.TickCount;
            }

            // 接続リトライ
            if (lastRetry != 0 && System.Environment.TickCount - lastRetry > intervalRetry) {
                // Retries run every intervalRetry (3000 ms). After the attempt that brings
                // RetryCount above 6, lastRetry is cleared, so one failure leads to at most seven
                // reconnect attempts from a zero count.
                lastRetry = System.Environment.TickCount;
                if (isCloud) {
                    ConnectToRegionMaster(regionCode);
                } else {
                    Connect();
                }
                RetryCount++;
                if(RetryCount > 6) {
                    lastRetry = 0;
                }
            }


            // ルーム内活動状態
            if ( CurrentRoom != null ) {


                // The temporary-master period ends in deletion. If master status has not returned
                // within intervalComeback (2000 ms), every player is kicked and this client
                // leaves. A Join event that arrives after master status has moved away cancels
                // this by zeroing lastComeback.
                if(lastComeback != 0 && System.Environment.TickCount - lastComeback > intervalComeback) {
                    // 代理監督権から戻れなかった為
                    SetDeleteRoom();
                    lastComeback = 0;
                }

                // 同期要求中の場合のタイムアウト
                if(System.Environment.TickCount - lastSendSync > intervalSyncTimeOut) {
                    // With no callback pending this does nothing, so the check can pass on every
                    // loop once lastSendSync is back to zero without side effects.
                    ExecuteCompleteSyncCallback();
                }


                // 自分が参加しているルームでの動作
                if (System.Environment.TickCount - lastMove > intervalMove) {
                    lastMove = System.Environment.TickCount;

                    // This doubles as a heartbeat. Whatever it raises reaches other clients'
                    // OnEvent, which refreshes this player's LastUpdate and keeps
                    // CheckPlayerMissing on those clients from marking it missing.
                    SendCurrentPositionOrSync();
                    CheckPlayerMissing();
                }
            }

            

        }

        /// <summary>
        /// An in-action player sends its position unreliably. Any other state raises a sync request
        /// with an empty key. Receivers discard that request in ReceiveRequestSync, but only after
        /// OnEvent has already recorded the sender as alive.
        /// </summary>
        private void SendCurrentPositionOrSync() {
            if (!IsLocalPlayerExist) { return; }
            MultiplayPlayer sendmsg = LocalPlayer as MultiplayPlayer;
            if ( sendmsg.ActionState == MultiplayPlayer.ActionStateCode.InAction ) {
                SendPlayerPosition( sendmsg, false );
            } else {
                SendRequestSync();
            }
        }
        private void CheckPlayerMissing() {
            int now = System.Environment.TickCount;
            bool isChangeMemberState = false;
            foreach (MultiplayPlayer player in CurrentRoom.Players.Values) {
                if( player.ID != LocalPlayer.ID ) {
                    // The range test relies on the ActionStateCode ordering. Only states from
                    // Entered up to but not including Missing can lapse, so players still entering
                    // or already missing are left alone. After 15000 ms without an event a player
                    // becomes Missing, and OnEvent restores its previous state on its next event.
                    if(	player.ActionState >= MultiplayPlayer.ActionStateCode.Entered && player.ActionState < MultiplayPlayer.ActionStateCode.Missing) {
                        if( now - player.LastUpdate > 15000 ) {
                            player.ActionState = MultiplayPlayer.ActionStateCode.Missing;
                            isChangeMemberState = true;
                        }
                    }
                }
            }
            if(isChangeMemberState) {
                // Missing players are treated as departed, so turn slots are reassigned once in
                // any pass where at least one player lapsed.
                UpdateOrderedIdsList();
            }
        }
        /// <summary>
        /// While DoCheckGameThread is on, the game must call this more often than every 15000 ms.
        /// </summary>
        public void ReceiveAliveGame() {
            lastGameAlive = System.Environment.TickCount;
        }
        /// <summary>
        /// Sets the local state and broadcasts it reliably. With atEndAction set, the position,
        /// change flag and action travel with the state, so receivers get the final values in one
        /// event.
        /// </summary>
        private void SetCurrentActionState(MultiplayPlayer.ActionStateCode state, bool atEndAction = false) {
            if ( !IsLocalPlayerExist ) { return; }
            MultiplayPlayer sendmsg = LocalPlayer as MultiplayPlayer;
            sendmsg.ActionState = state;
            Hashtable paramTable = new Hashtable {
                {MultiplayManager.MultiPlayEventKey.TargetState, state }
            };
            if(atEndAction) {
                paramTable.Add(MultiplayManager.MultiPlayEventKey.PosX, sendmsg.posX);
                paramTable.Add(MultiplayManager.MultiPlayEventKey.PosY, sendmsg.posY);
                paramTable.Add(MultiplayManager.PlayerDataKey.isChange, sendmsg.isChange );
                paramTable.Add(MultiplayManager.PlayerDataKey.action, sendmsg.action);
            }
            SendPlayerParameters( sendmsg, paramTable, true );
        }
        /// <summary>
        /// プレイヤーの座標情報を送信する
        /// </summary>
        public void SendPlayerPosition(MultiplayPlayer targetPlayer, bool isSendReliable) {
            // Position updates go through SendPlayerParameters, so they carry the player's actor
            // number as TargetID.
            if (targetPlayer == null) { return; }

            Hashtable paramTable = new Hashtable();
            paramTable.Add(MultiplayManager.MultiPlayEventKey.PosX, targetPlayer.posX);
            paramTable.Add(MultiplayManager.MultiPlayEventKey.PosY, targetPlayer.posY);

            SendPlayerParameters(targetPlayer, paramTable, isSendReliable);
        }

        /// <summary>
        /// プレイヤーに対する情報を送信する
        /// </summary>
        public void SendInfoData(Hashtable paramTable, bool isSendReliable) {
            // Raises the table unchanged. Unlike SendPlayerParameters it adds no TargetID, so
            // callers normally build the table through SetInfoData.
            loadBalancingPeer.OpRaiseEvent((byte)MultiplayManager.MultiPlayEventCode.SendInfo, paramTable, isSendReliable, null);
        }
        /// <summary>
        /// Tags the table with the sender's id and both states, and attaches the turn order only
        /// when this client is both master client and room creator. It applies the same states
        /// locally, then sends reliably. Receivers hand the table to the sender's SetParameters and
        /// give otherState to every other player, themselves included.
        /// </summary>
        public void SetInfoData(Hashtable paramTable, MultiplayPlayer.ActionStateCode myState, MultiplayPlayer.ActionStateCode otherState) {
            // Hashtable.Add throws if the caller's table already holds one of these keys.
            paramTable.Add(MultiplayManager.MultiPlayEventKey.TargetID, LocalPlayer.ID);
            paramTable.Add(MultiplayManager.MultiPlayEventKey.TargetState, myState);
            paramTable.Add(MultiplayManager.MultiPlayEventKey.OtherState, otherState);
            if(LocalPlayer.IsMasterClient && IsCreateRoomPlayer ) {
                paramTable.Add(MultiplayManager.MultiPlayEventKey.OrderList, OrderedIds );
            }

            if (CurrentRoom != null) {
                foreach (MultiplayPlayer player in CurrentRoom.Players.Values) {
                    if (player != null && player.ID != LocalPlayer.ID) {
                        player.ActionState = otherState;
                    }
                }
                LocalMultiPlayer.ActionState = myState;
            } else {
                // Outside a room only the local state changes, to Disconnect; the event is still
                // raised afterwards.
                LocalMultiPlayer.ActionState = MultiplayPlayer.ActionStateCode.Disconnect;
            }
            SendInfoData(paramTable, true);
        }

        /// <summary>
        /// 自分の状態を更新する
        /// </summary>
        public void SendPlayerParameters(MultiplayPlayer targetPlayer, Hashtable paramTable, bool isSendReliable) {
            if (targetPlayer == null) { return; }

            ParamLog("<SendParameters>", paramTable);
            // Indexer assignment rather than Add, so any TargetID already in the table is
            // overwritten with the target's actor number. Receivers apply the table to that
            // player.
            paramTable[MultiplayManager.MultiPlayEventKey.TargetID] = targetPlayer.ID;
            loadBalancingPeer.OpRaiseEvent((byte)MultiplayManager.MultiPlayEventCode.SendParameters, paramTable, isSendReliable, null);
        }

        /// <summary>
        /// 自分以外の状態を更新する
        /// </summary>
        public void SendParametersForAllPlayers(Hashtable paramTable, bool isSendReliable) {
            ParamLog("<SendParameters for All>", paramTable);
            // ALL_PLAYER_IN_ROOM as TargetID makes receivers apply the table to every player in
            // their room.
            paramTable[MultiplayManager.MultiPlayEventKey.TargetID] = MultiplayPlayer.ALL_PLAYER_IN_ROOM;
            loadBalancingPeer.OpRaiseEvent((byte)MultiplayManager.MultiPlayEventCode.SendParameters, paramTable, isSendReliable, null);
        }

        /// <summary>
        /// ルームを作成する
        /// </summary>
        public void SetCreateRoom(string roomName, int maxPlayers, string roomPass = null, string comment = null) {

            // Player name, password and comment become room properties and are also listed for the
            // lobby, so they appear in room lists. SetJoinRoom compares the password taken from
            // there. A null password or comment is stored as an empty string.
            Hashtable customRoomProp = new Hashtable();

            customRoomProp.Add(MultiplayManager.RoomsCustomPropaties.playerName, PlayerName);

            if (roomPass == null) { roomPass = string.Empty; }
            customRoomProp.Add(MultiplayManager.RoomsCustomPropaties.password, roomPass);

            if (comment == null) { comment = string.Empty; }
            customRoomProp.Add(MultiplayManager.RoomsCustomPropaties.comment, comment);

            LastLeaveCause = LeaveCause.None;
            CreateRoomResponse = null;

            LocalMultiPlayer.ActionState = MultiplayPlayer.ActionStateCode.Entering;

            string[] customRoomPropForLobby = new string[] { MultiplayManager.RoomsCustomPropaties.playerName, MultiplayManager.RoomsCustomPropaties.password, MultiplayManager.RoomsCustomPropaties.comment };

            // maxPlayers must lie in 0..255. The byte cast keeps only the low 8 bits, so 300
            // becomes 44.
            RoomOptions opRoomProp = new RoomOptions {
                MaxPlayers = (byte)maxPlayers,
                CustomRoomProperties = customRoomProp,
                CustomRoomPropertiesForLobby = customRoomPropForLobby
            };
            // The result arrives in OnOperationResponse as CreateGame. That case stores
            // CreateRoomResponse and, on success, enters the room with fresh state.
            OpCreateRoom( roomName, opRoomProp, CurrentLobby );
        }

        public void ResetCreateRoomResponse() {
            CreateRoomResponse = null;
        }

        /// <summary>
        /// Read-once access: the cause is returned and LastLeaveCause goes back to None, so the
        /// same leave is not reported twice.
        /// </summary>
        public LeaveCause GetAndResetLeaveCause() {
            LeaveCause ret = LastLeaveCause;
            LastLeaveCause = LeaveCause.None;
            return ret;
        }

        /// <summary>
        /// The password is checked on this client against the lobby copy of the room property. A
        /// room without that property has an empty password, which only an empty or null input
        /// matches. A mismatch sets WrongPass and returns false without any server call.
        /// </summary>
        public bool SetJoinRoom(RoomInfo targetRoom, string inputPass) {

            string pass = string.Empty;
            string key = MultiplayManager.RoomsCustomPropaties.password;
            if (targetRoom.CustomProperties.ContainsKey(key)) {
                pass = (string)targetRoom.CustomProperties[key];
            }

            inputPass = (inputPass != null) ? inputPass : string.Empty;
            if (inputPass != pass) {
                LastLeaveCause = LeaveCause.WrongPass;
                return false;
            }

            LastLeaveCause = LeaveCause.None;

            LocalMultiPlayer.ActionState = MultiplayPlayer.ActionStateCode.Entering;
            return OpJoinRoom(targetRoom.Name);
        }

        /// <summary>
        /// With close set, LastLeaveCause keeps its earlier value; otherwise the leave is recorded
        /// as MySelf. The return value is false when no local player or room exists.
        /// </summary>
        public bool SetLeaveRoom(bool close = false) {
            if (!IsLocalPlayerExist) { return false; }
            if (CurrentRoom == null) { return false; }
            if (!close) {
                LastLeaveCause = LeaveCause.MySelf;
            }
            SendLeaveRoom();
            return true;

        }

        /// <summary>
        /// Sends a kick addressed to ALL_PLAYER_IN_ROOM, and only when that send succeeds records
        /// Deleted and leaves. Other clients handle it in OnEvent's RequestLeave case and leave
        /// with cause Deleted.
        /// </summary>
        public bool SetDeleteRoom() {
            if (SetRequestKick(MultiplayPlayer.ALL_PLAYER_IN_ROOM)) {
                LastLeaveCause = LeaveCause.Deleted;
                SendLeaveRoom();
                return true;
            }
            return false;
        }

        /// <summary>
        /// The kick event itself is built and raised by the local MultiplayPlayer on this client's
        /// peer.
        /// </summary>
        public bool SetRequestKick(int targetPlayerID) {
            if (!IsLocalPlayerExist) { return false; }
            return LocalMultiPlayer.SendRequestKick(loadBalancingPeer, targetPlayerID);
        }

        private void SendLeaveRoom() {
            if (LocalMultiPlayer.ActionState != MultiplayPlayer.ActionStateCode.Disconnect) {
                LocalMultiPlayer.ActionState = MultiplayPlayer.ActionStateCode.InLobby;
            }
            // CleanPlayerInfo runs before OpLeaveRoom, so the zeroed CurrentIdInRoom stops the
            // next lobby join from trying to re-enter this room.
            CleanPlayerInfo();
            OpLeaveRoom();
        }

        /// <summary>
        /// OrderedIds and LeftIds are kept, so departed ids can still be pulled after leaving; a
        /// fresh room entry resets them.
        /// </summary>
        public void CleanPlayerInfo() {
            CurrentIdInRoom = 0;
            CurrentRoomName = string.Empty;
            IndexedPlayers = null;
            OrderedPlayers = null;
            TurnCount = -1;
        }

        /// <summary>
        /// init true means a new entry: turn count, seed, order, departure lists, chat log, last
        /// symbol and sync key are reset. init false means a re-entry after reconnection, and that
        /// state is kept so a game in progress can continue. Both cases record the room in the
        /// statics and announce the local player's info reliably.
        /// </summary>
        private void EnteredRoom(bool init) {

            if (CurrentRoom == null) { return; }

            if (init) {
                TurnCount = -1;
                lastComeback = 0;
                randomSeed = 0;
                OrderedIds = null;
                LeftIds = null;
                ChatLogs.Clear();
                LocalMultiPlayer.LastSymbol = MultiplayManager.ChatSymbol.SymbolNull;
                LocalMultiPlayer.SyncKey = string.Empty;
            }

            LocalMultiPlayer.ActionState = MultiplayPlayer.ActionStateCode.Entered;
            CurrentIdInRoom = LocalPlayer.ID;
            CurrentRoomName = CurrentRoom.Name;

            // Info is sent only once the server has assigned a positive actor number.
            if (LocalPlayer.ID > 0) {
                Hashtable paramTable = LocalMultiPlayer.GetPlayerInfo();
                SendPlayerParameters(LocalPlayer as MultiplayPlayer, paramTable, true);
            }
        }

        /// <summary>
        /// Rebuilds IndexedPlayers from the room's actor numbers, then refreshes the turn slots.
        /// </summary>
        private void SetIndexedPlayerList() {

            if (CurrentRoom == null) { return; }

            int playerCount = CurrentRoom.Players.Count;
            // A lone player is the local player, so the sort is skipped.
            if (playerCount == 1) {
                IndexedPlayers = new MultiplayPlayer[] { (MultiplayPlayer)LocalPlayer };
            } else {

                int[] playerIndex = new int[playerCount];
                int count = 0;
                foreach (int key in CurrentRoom.Players.Keys) {
                    playerIndex[count++] = key;
                }
                // Sorting the keys gives ascending actor numbers; for example keys {5, 2, 9}
                // produce players 2, 5 and 9.
                System.Array.Sort(playerIndex);

                IndexedPlayers = new MultiplayPlayer[playerCount];
                count = 0;
                while (count < playerCount) {
                    MultiplayPlayer tempPlayer = CurrentRoom.Players[playerIndex[count]] as MultiplayPlayer;
                    IndexedPlayers[count] = tempPlayer;
                    count++;
                }
            }

            // Arrivals and departures reach the turn slots at once; this returns early until
            // SetOrderedIdsList has run.
            UpdateOrderedIdsList();
        }

        /// <summary>
        /// Fails only when no player list has been built yet.
        /// </summary>
        public bool SetOrderedIdsList(int length) {

            if (IndexedPlayers == null) { return false; }

            // An existing OrderedIds, received from the master or kept across a re-entry, is not
            // rebuilt. Only a null list is filled with the current players in actor order: length
            // 4 with players u2 and u5 gives {"u2","u5","0","0"}.
            if(OrderedIds == null) {
                OrderedIds = new string[length];
                for (int i = 0; i < length; i++) {
                    OrderedIds[i] = "0";
                }
                int count = IndexedPlayers.Length;
                for (int i = 0; i < count; i++) {
                    OrderedIds[i] = IndexedPlayers[i].UserId;
                }
            }

            // LeftIds is always reset to length empty slots, even when OrderedIds was kept.
            LeftIds = new string[length];
            for (int i = 0; i < length; i++) {
                LeftIds[i] = "0";
            }

            if ( IndexedPlayers != null ) {
                OrderedPlayers = new MultiplayPlayer[IndexedPlayers.Length];
                // A copy, not the same array, so later rebuilds of IndexedPlayers do not shift the
                // indices that pair OrderedPlayers with OrderedIds.
                IndexedPlayers.CopyTo(OrderedPlayers, 0);
            }
            return true;
        }
        /// <summary>
        /// OrderedPlayers[i] is matched to OrderedIds[i] by index. A slot is dead when no room
        /// player with that user id is in a state other than Missing. Unless the slot holds the
        /// local user, its id goes into the first "0" slot of LeftIds and the slot takes the master
        /// client's user id. Example: ids {"u2","u5","u9"}, u5 gone, master u2 gives LeftIds
        /// {"u5","0","0"} and ids {"u2","u2","u9"}.
        /// </summary>
        private bool UpdateOrderedIdsList() {
            if (OrderedPlayers == null || OrderedIds == null){ return false; }
            int count = OrderedPlayers.Length;
            for (int i = 0; i < count; i++) {
                bool alive = false;
                foreach (MultiplayPlayer tempPlayer in CurrentRoom.Players.Values) {
                    if (tempPlayer.UserId == OrderedPlayers[i].UserId &&	tempPlayer.ActionState != MultiplayPlayer.ActionStateCode.Missing) {
                        alive = true;
                        break;
                    }
                }
                if (alive == false && OrderedIds[i] != LocalMultiPlayer.UserId) {
                    for (int j = 0; j < count ; j++) {
                        if( LeftIds[j] == "0" ) {
                            LeftIds[j] = OrderedIds[i];
                            break;
                        }
                    }
                    OrderedIds[i] = ((MultiplayPlayer)CurrentRoom.Players[CurrentRoom.MasterClientId]).UserId;
                }
            }

            // Only the real master client, and not one acting as TempMaster, broadcasts the list,
            // unreliably and without TargetID. Receivers treat that as addressed to all players
            // and copy the list in OnEvent.
            if (LocalPlayer.IsMasterClient && LocalMultiPlayer.ActionState != MultiplayPlayer.ActionStateCode.TempMaster ) {
                Hashtable paramTable = new Hashtable {
                    {MultiplayManager.MultiPlayEventKey.OrderList,OrderedIds }
                };
                loadBalancingPeer.OpRaiseEvent((byte)MultiplayManager.MultiPlayEventCode.SendParameters, paramTable, false, null);
            }
            return true;
        }
        /// <summary>
        /// Called on disconnection: every other user in the turn order now counts as departed. Each
        /// id is written to the first "0" slot unless an equal entry comes before it. For example,
        /// {"u5","0","0"} with ids {"me","u5","u9"} becomes {"u5","u9","0"}.
        /// </summary>
        public void SetLeftPlayers() {
            if (OrderedIds == null || LeftIds == null) { return; }
            for (int i = 0; i < OrderedIds.Length; i++) {
                if (OrderedIds[i] == LocalMultiPlayer.UserId) { continue; }
                for (int j = 0; j < LeftIds.Length; j++) {
                    if( LeftIds[j] == OrderedIds[i] ) {
                        break;
                    }
                    if( LeftIds[j] == "0" ) {
                        LeftIds[j] = OrderedIds[i];
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Removes and returns the first recorded departure, scanning from the front, and returns
        /// an empty string when none is recorded. Repeated calls drain LeftIds in slot order.
        /// </summary>
        public string PullLeftPlayerId() {
            for( int i = 0; i < LeftIds.Length; i++ ) {
                if ( LeftIds[i] != "0")
                {
                    string retVal = LeftIds[i];
                    LeftIds[i] = "0";
                    return retVal;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// 同期処理を要求する
        /// </summary>
        private void SendRequestSync(
                string syncKey = "",
                MultiplayPlayer.ActionStateCode? completeState = null,
                MultiplayPlayer.ActionStateCode? receiveState = null ) {
            // Raised reliably to the room without a TargetID, which is what marks it as a request
            // on receivers. The optional states travel with it: receivers adopt receiveState, and
            // the requester's final broadcast uses the completeState they echo back.
            Hashtable paramTable = new Hashtable {
                { MultiplayManager.PlayerDataKey.SyncKey, syncKey }
            };
            if (completeState != null) {
                paramTable.Add(MultiplayManager.MultiPlayEventKey.TargetState, completeState);
            }
            if (receiveState != null) {
                paramTable.Add(MultiplayManager.MultiPlayEventKey.OtherState, receiveState);
            }
            loadBalancingPeer.OpRaiseEvent((byte)MultiplayManager.MultiPlayEventCode.RequestSync, paramTable, true, null);
        }

        /// <summary>
        /// Starts the handshake. Other players' keys are cleared, the local key is set and the
        /// callback is stored. Each receiver adopts the key and replies to this client, and
        /// ReceiveRequestSync records each reply. When every player holds the local key, the
        /// optional completeState is broadcast and the callback runs. If that has not happened
        /// within 6000 ms, Update runs the callback anyway.
        /// </summary>
        public bool SetRequestSync(
                string syncKey,
                System.Action callback,
                MultiplayPlayer.ActionStateCode? completeState = null,
                MultiplayPlayer.ActionStateCode? receiveState = null) {
            if (!IsLocalPlayerExist) { return false; }

            foreach (MultiplayPlayer player in CurrentRoom.Players.Values) {
                if (player.ID == LocalPlayer.ID) { continue; }
                player.SyncKey = string.Empty;
            }
            // A non-empty key becomes the local key that every reply must match. With an empty key
            // receivers ignore the request, and only the timeout will run the callback.
            if(syncKey != string.Empty) {
                LocalMultiPlayer.SyncKey = syncKey;
            }
            OnCompleteSync = callback;
            // Starts the timeout clock that Update checks.
            lastSendSync = System.Environment.TickCount;
            SendRequestSync(syncKey, completeState, receiveState);
            return true;
        }

        
        /// <summary>
        /// Sets the key, and optionally receiveState, on every player locally instead of waiting
        /// for replies, and installs no callback, so completion is not tracked. Receivers still
        /// answer and adopt receiveState as in the full handshake.
        /// </summary>
        public bool SetRequestSyncSingle(string syncKey, MultiplayPlayer.ActionStateCode? receiveState = null) {
            if (!IsLocalPlayerExist) { return false; }
            
            foreach (MultiplayPlayer player in CurrentRoom.Players.Values) {
                if (player.ID == LocalPlayer.ID) { continue; }
                player.SyncKey = syncKey;
                if (receiveState != null) {
                    player.ActionState = (MultiplayPlayer.ActionStateCode)receiveState;
                }
            }
            LocalMultiPlayer.SyncKey = syncKey;
            
            SendRequestSync(syncKey, completeState: null, receiveState: receiveState);
            return true;
        }
        /// <summary>
        /// Splits on TargetID. When it is absent the event is a request from actorNr; when present
        /// it is a reply addressed to the client with that actor number.
        /// </summary>
        private void ReceiveRequestSync(int actorNr, Hashtable eventParams) {
            string syncKey = string.Empty;
            if (eventParams.ContainsKey((byte)MultiplayManager.PlayerDataKey.SyncKey)) {
                syncKey = (string)eventParams[(byte)MultiplayManager.PlayerDataKey.SyncKey];
            }
            // An empty or absent key ends handling here, which is how the heartbeat requests from
            // SendCurrentPositionOrSync are ignored.
            if (syncKey == string.Empty) { return; }

            if (!eventParams.ContainsKey((byte)MultiplayManager.MultiPlayEventKey.TargetID)) {
                // The receiver adopts the key and answers the requester reliably with the same key
                // and any TargetState. It then switches its own state to OtherState and notifies
                // the game through OnReceiveSync.
                LocalMultiPlayer.SyncKey = syncKey;

                Hashtable paramTable = new Hashtable {
                    { MultiplayManager.MultiPlayEventKey.TargetID, actorNr },
                    { MultiplayManager.PlayerDataKey.SyncKey, syncKey }
                };
                if (eventParams.ContainsKey((byte)MultiplayManager.MultiPlayEventKey.TargetState)) {
                    paramTable.Add(MultiplayManager.MultiPlayEventKey.TargetState, eventParams[(byte)MultiplayManager.MultiPlayEventKey.TargetState]);
                }
                loadBalancingPeer.OpRaiseEvent((byte)MultiplayManager.MultiPlayEventCode.RequestSync, paramTable, true, null);

                if (eventParams.ContainsKey((byte)MultiplayManager.MultiPlayEventKey.OtherState)) {
                    LocalMultiPlayer.ActionState = (MultiplayPlayer.ActionStateCode)eventParams[(byte)MultiplayManager.MultiPlayEventKey.OtherState];
                }

                if (OnReceiveSync != null) {
                    OnReceiveSync(syncKey);
                }

            } else if (LocalPlayer.ID == (int)eventParams[(byte)MultiplayManager.MultiPlayEventKey.TargetID]) {
                // Replies addressed to other clients are ignored. A reply to this client stores
                // the key on its sender.
                MultiplayPlayer tempPlayer = (MultiplayPlayer)CurrentRoom.GetPlayer(actorNr);
                tempPlayer.SyncKey = syncKey;

                // 全部達成したか
                bool isGameStart = true;
                // Every player, the local one included, must hold the local key. A player who has
                // not answered still has the empty key set by SetRequestSync, so the check fails
                // until the last reply arrives. With three players, the first reply gives 2 of 3
                // matching and the second gives 3 of 3.
                foreach (MultiplayPlayer player in CurrentRoom.Players.Values) {
                    if ((string)player.SyncKey != (string)LocalMultiPlayer.SyncKey) {
                        isGameStart = false;
                    }
                }
                if (isGameStart) {
                    // The TargetState echoed in the last reply becomes everyone's state: it is
                    // broadcast to all players and applied locally.
                    if(eventParams.ContainsKey((byte)MultiplayManager.MultiPlayEventKey.TargetState)) {
                        // targetStateは「相手が実行する状態」のことだが、ここでは「全体の状態」になる
                        MultiplayPlayer.ActionStateCode syncState = (MultiplayPlayer.ActionStateCode)eventParams[(byte)MultiplayManager.MultiPlayEventKey.TargetState];
                        Hashtable paramTable = new Hashtable {
                            {MultiplayManager.MultiPlayEventKey.TargetState  ,syncState },
                        };
                        SendParametersForAllPlayers(paramTable, true);
                        foreach (MultiplayPlayer player in CurrentRoom.Players.Values) {
                            player.ActionState = syncState;
                        }
                    }

                    // 同期動作終了
                    ExecuteCompleteSyncCallback();
                }
            }
        }

        /// <summary>
        /// Running the callback also resets the timeout clock and drops the callback, so neither
        /// the timeout nor a late reply can invoke it again.
        /// </summary>
        private void ExecuteCompleteSyncCallback() {
            if (OnCompleteSync != null) {
                this.OnCompleteSync();
                lastSendSync = 0;
                OnCompleteSync = null;
            }
        }

        /// <summary>
        /// Starts the comeback timer checked in Update and broadcasts TempMaster as the local
        /// state.
        /// </summary>
        private void SetTemporaryMaster() {
            lastComeback = System.Environment.TickCount;
            SetCurrentActionState(MultiplayPlayer.ActionStateCode.TempMaster, false);
        }

        /// <summary>
        /// Sent reliably, and the sender's own symbol is logged locally right away.
        /// </summary>
        public void SendChatSymbol(MultiplayManager.ChatSymbol symbol) {
            Hashtable paramTable = new Hashtable {
                {MultiplayManager.PlayerDataKey.ChatSymbol, (symbol) }
            };
            loadBalancingPeer.OpRaiseEvent((byte)MultiplayManager.MultiPlayEventCode.SymbolChat, paramTable, true, null);
            AddSymbolChatLog(LocalPlayer.ID, symbol);
        }

        /// <summary>
        /// Keeps the latest CHAT_LOG_MAX entries: with 10 logged, an 11th entry first drops the
        /// oldest. The symbol is also recorded as the sender's LastSymbol.
        /// </summary>
        private void AddSymbolChatLog(int id, MultiplayManager.ChatSymbol symbol) {
            if (ChatLogs.Count == CHAT_LOG_MAX) {
                ChatLogs.Dequeue();
            }
            ChatLogs.Enqueue(new ChatData(id, symbol));
			MultiplayPlayer now = CurrentRoom.GetPlayer (id) as MultiplayPlayer;
			now.LastSymbol = symbol;

        }




        /// <summary>
        /// PhotonCloud のコールバックの受理本体
        /// </summary>
        /// <param name="statusCode">受理コード</param>
        public override void OnStatusChanged( StatusCode statusCode ) {
            // Base handling runs first, so State and DisconnectedCause already reflect this status
            // when they are read below.
            base.OnStatusChanged(statusCode);

            bool isRetry = false;
            switch (statusCode) {
            // A successful connection ends any pending retry series and resets its count.
            case StatusCode.Connect:
                lastRetry = 0;
                RetryCount = 0;
                break;
            case StatusCode.EncryptionEstablished: //ネームサーバとの暗号化確立後にリージョンを取得する
                // Only on the name server: the region request is sent, and its response is handled
                // in OnOperationResponse.
                if (State == ClientState.ConnectedToNameServer) {
                    LocalMultiPlayer.ActionState = MultiplayPlayer.ActionStateCode.OnNameServer;
                    if (OpGetRegions()) {
                        LocalMultiPlayer.ActionState = MultiplayPlayer.ActionStateCode.GettingRegion;
                    }
                }
                break;

            // Receive exceptions, timeouts, server disconnects and connect exceptions all schedule
            // a retry, but only when none is pending, so a series already in progress keeps its
            // own clock and count.
            case StatusCode.ExceptionOnReceive:
            case StatusCode.TimeoutDisconnect:
                if (lastRetry == 0) {
                    isRetry = true;
                }
                break;

            case StatusCode.DisconnectByServer:
                if (lastRetry == 0) {
                    isRetry = true;
                }
                break;

            case StatusCode.ExceptionOnConnect:
            case StatusCode.Exception:
                if (lastRetry == 0) {
                    isRetry = true;
                }
                break;
            default:
                break;
            }

            // 正常なサーブが指定されている（かクラウドのリージョンが選択された）場合に再接続トライ
            if (isRetry) {
                // A cloud client without a region code has nowhere to reconnect to, so no retry is
                // scheduled for it.
                if (!isCloud || !string.IsNullOrEmpty(regionCode)) {
                    lastRetry = System.Environment.TickCount;
                }
            }


            //切断された
            if ( State == ClientState.Disconnected ) {
                // Clearing the lobby time lets the next lobby join record a new time. Every other
                // member of the turn order is moved into LeftIds.
                LocalMultiPlayer.ActionState = MultiplayPlayer.ActionStateCode.Disconnect;
                joinLobbyTime = 0;
                SetLeftPlayers();
            }


            // Keeps the last real cause in the static, so a later status whose cause is None does
            // not erase it.
            if( DisconnectedCause != DisconnectCause.None ) {
                LastDisconnectedCause = DisconnectedCause;
            }

            // Status codes reach OnUpdate after the internal bookkeeping above has run.
            if ( IsOnUpdateExist ) {
                //基底コールバック
                OnUpdate(this,statusCode);
            }
        }

        public override void OnOperationResponse( OperationResponse operationResponse ) {
            // Base handling updates client state first; the cases below only adjust local player
            // state and leave causes.
            base.OnOperationResponse(operationResponse);

            switch( operationResponse.OperationCode ) {

                // The region list has arrived, so the local player returns to the name-server
                // state.
                case OperationCode.GetRegions: //リージョン取得の応答
                    LocalMultiPlayer.ActionState = MultiplayPlayer.ActionStateCode.OnNameServer;
                    break;

                case OperationCode.JoinLobby:
                    //ロビーへの入場完了
                    if (operationResponse.ReturnCode == 0) {
                        // A nonzero CurrentIdInRoom after a lobby join means the connection
                        // dropped while in a room, so the client rejoins with the same room name
                        // and actor number instead of staying in the lobby.
                        if (CurrentIdInRoom > 0) { //概念IDが既に存在するならルーム状態であったことが分かるので前の名前でリエントリーを試みる
                            OpJoinRoom(CurrentRoomName,CurrentIdInRoom);
                            LocalMultiPlayer.ActionState = MultiplayPlayer.ActionStateCode.Entering;
                        } else {
                            // Only the first lobby join after a disconnection records its time;
                            // later joins keep it.
                            if(joinLobbyTime == 0 ) {
                                joinLobbyTime = System.Environment.TickCount;
                            }
                            LocalMultiPlayer.ActionState = MultiplayPlayer.ActionStateCode.InLobby;
                            gotRoomList = false;
                        }
                    }
                    break;
                
                case OperationCode.JoinGame:
                    // Server errors map to leave causes: full or closed gives Full and a missing
                    // room gives NotExist. Any other error leaves the cause unchanged. A client
                    // not already disconnected returns to the lobby state.
                    if( operationResponse.ReturnCode != 0 ) {
                        switch( operationResponse.ReturnCode ) {
                            case ErrorCode.GameFull:
                            case ErrorCode.GameClosed:
                                LastLeaveCause = LeaveCause.Full;
                                break;
                            case ErrorCode.GameDoesNotExist:
                                LastLeaveCause = LeaveCause.NotExist;
                                break;
                        }
                        if(LocalMultiPlayer.ActionState != MultiplayPlayer.ActionStateCode.Disconnect ) {
                            LocalMultiPlayer.ActionState = MultiplayPlayer.ActionStateCode.InLobby;
                        }
                    } else {
                        if (operationResponse.Parameters.ContainsKey(ParameterCode.ActorNr)) {
                            if (CurrentRoom != null) {
                                // On a re-entry, a room with no custom properties is left at once.
                                // Otherwise a client that finds itself master without being the
                                // creator acts as temporary master, and EnteredRoom(false) keeps
                                // the room state.
                                if (CurrentIdInRoom > 0) { //知っているルーム名とIDでもう一度入室する
                                    if (((Hashtable)CurrentRoom.CustomProperties).Count == 0) {
                                        SendLeaveRoom();
                                    } else {
                                        if (LocalPlayer.IsMasterClient && !IsCreateRoomPlayer) {
                                            SetTemporaryMaster(); //代理監督権限
                                        }
                                        EnteredRoom(false);
                                    }
                                } else { //新規の入室
                                    EnteredRoom(true);
                                }
                            }
                        }
                    }
                    break;

                case OperationCode.CreateGame:
                    // The return code is stored before the branch, so callers polling
                    // CreateRoomResponse see failures as well as success.
                    CreateRoomResponse = operationResponse.ReturnCode;
                    if (operationResponse.ReturnCode != 0) {
                        if(LocalMultiPlayer.ActionState != MultiplayPlayer.ActionStateCode.Disconnect ) {
                            LocalMultiPlayer.ActionState = MultiplayPlayer.ActionStateCode.InLobby;
                        }
                    } else {
                        EnteredRoom(true);
                    }
                    break;
                
                default: break; 
            }
            if( IsOnUpdateExist ) {
                OnUpdate(this, operationResponse);
            }
        }

        /// <summary>
        /// Base handling runs first. Any event then refreshes its sender's liveness, and the
        /// game-specific codes are handled in the switch. Every event is finally passed to
        /// OnUpdate.
        /// </summary>
        public override void OnEvent( EventData photonEvent ) {
            base.OnEvent(photonEvent);
            // Returns the custom content table, or null when the event carries none.
            System.Func<Hashtable> getParamHashtable = () => {
                object val;
                if(photonEvent.Parameters.TryGetValue((byte)ParameterCode.CustomEventContent, out val)) {
                    return (Hashtable)val;
                }
                return null;
            };
            // Resolves the player named by TargetID. Missing, broadcast or unknown targets give
            // null.
            System.Func<Hashtable, MultiplayPlayer> getTargetPlayer = (paramsTable) => {
                if (paramsTable.ContainsKey((byte)MultiplayManager.MultiPlayEventKey.TargetID) && (int)paramsTable[(byte)MultiplayManager.MultiPlayEventKey.TargetID] != MultiplayPlayer.ALL_PLAYER_IN_ROOM) {
                    return CurrentRoom.GetPlayer((int)paramsTable[(byte)MultiplayManager.MultiPlayEventKey.TargetID]) as MultiplayPlayer;
                }
                return null;
            };
            Hashtable eventHashtable;
            MultiplayPlayer targetPlayer = null;
            int targetPlayerID;

            //送信者の最終更新時間を記録する
            int actorID = photonEvent.Parameters.ContainsKey(ParameterCode.ActorNr) ? (int)photonEvent[ParameterCode.ActorNr] : MultiplayPlayer.ALL_PLAYER_IN_ROOM;
            // Any event from a known actor counts as a sign of life: LastUpdate is refreshed, and
            // a Missing player returns to its previous state with the turn slots recalculated.
            // Events without an actor number get ALL_PLAYER_IN_ROOM and are skipped by the
            // positive-id test.
            if(actorID > 0 && CurrentRoom != null ) {
                MultiplayPlayer alive = CurrentRoom.GetPlayer(actorID) as MultiplayPlayer;
                if ( alive != null ) {
                    alive.LastUpdate = System.Environment.TickCount;
                    if ( alive.ActionState == MultiplayPlayer.ActionStateCode.Missing ) {
                        alive.ActionState = alive.ActionStatePrev;
                        UpdateOrderedIdsList();
                    }
                }
            }

            // Event codes are compared as MultiPlayEventCode, so the library's own Join, GameList
            // and Leave codes are cast into that enum for their case labels.
            switch ( (MultiplayManager.MultiPlayEventCode)photonEvent.Code ) {

                case MultiplayManager.MultiPlayEventCode.SendParameters:
                    eventHashtable = getParamHashtable();
                    targetPlayerID = MultiplayPlayer.ALL_PLAYER_IN_ROOM;
                    // Without a TargetID the table is applied to every player, which is how the
                    // order-list broadcast from UpdateOrderedIdsList is received.
                    if (eventHashtable.ContainsKey((byte)MultiplayManager.MultiPlayEventKey.TargetID)) {
                        targetPlayerID = (int)eventHashtable[(byte)MultiplayManager.MultiPlayEventKey.TargetID];
                    }
                    if ( targetPlayerID != MultiplayPlayer.ALL_PLAYER_IN_ROOM ) {
                        targetPlayer = CurrentRoom.GetPlayer((int)eventHashtable[(byte)MultiplayManager.MultiPlayEventKey.TargetID]) as MultiplayPlayer;
                        if (targetPlayer != null) {
                            targetPlayer.SetParameters(eventHashtable);
                        }
                    } else {
                        foreach (MultiplayPlayer player in CurrentRoom.Players.Values) {
                            player.SetParameters(eventHashtable);
                        }
                    }

                    // The seed travels as a string and is parsed here into the unsigned value.
                    if (eventHashtable.ContainsKey((byte)MultiplayManager.MultiPlayEventKey.RandomSeed)) {
                        string seedStr = (string)eventHashtable[(byte)MultiplayManager.MultiPlayEventKey.RandomSeed];
                        uint seed = 0;
                        uint.TryParse(seedStr, out seed);
                        randomSeed = seed;
                    }
                    // The received order is copied and replaces the local list; LeftIds is left
                    // unchanged.
                    if (eventHashtable.ContainsKey((byte)MultiplayManager.MultiPlayEventKey.OrderList)) {
                        string[] receive = (string[])eventHashtable[(byte)MultiplayManager.MultiPlayEventKey.OrderList];
                        OrderedIds = new string[receive.Length];
                        receive.CopyTo(OrderedIds, 0);
                    }
                    break;
                case MultiplayManager.MultiPlayEventCode.RequestLeave: // リストから削除する
                    // Only a kick naming this client or the whole room makes it leave: its own id
                    // gives Kicked and the whole-room id gives Deleted.
                    int kickId = (int)getParamHashtable()[(byte)MultiplayManager.MultiPlayEventKey.TargetID];
                    if ( kickId == LocalPlayer.ID || kickId == MultiplayPlayer.ALL_PLAYER_IN_ROOM ) {
                        if (kickId == LocalPlayer.ID) {
                            LastLeaveCause = LeaveCause.Kicked;
                        } else {
                            LastLeaveCause = LeaveCause.Deleted;
                        }
                        SendLeaveRoom();
                    }
                    break;

                case MultiplayManager.MultiPlayEventCode.SymbolChat: eventHashtable = getParamHashtable();
                    MultiplayManager.ChatSymbol symbol = (MultiplayManager.ChatSymbol)eventHashtable[(byte)MultiplayManager.PlayerDataKey.ChatSymbol];
                    // Uses the actor number from the event as the sender, since the chat table
                    // carries only the symbol.
                    AddSymbolChatLog(actorID, symbol);
                    break;

                case MultiplayManager.MultiPlayEventCode.RequestSync:
                    eventHashtable = getParamHashtable();
                    ReceiveRequestSync(actorID, eventHashtable);
                    break;

                case MultiplayManager.MultiPlayEventCode.SendInfo:
                    eventHashtable = getParamHashtable();
                    // The named player takes the table through SetParameters, and every other
                    // player, this client included, adopts OtherState when it is present.
                    targetPlayer = getTargetPlayer(eventHashtable);
                    if(targetPlayer != null) {
                        targetPlayer.SetParameters(eventHashtable);
                        if( eventHashtable.ContainsKey( (byte)MultiplayManager.MultiPlayEventKey.OtherState ) ) {
                            foreach ( MultiplayPlayer other in CurrentRoom.Players.Values) {
                                if( other.ID != targetPlayer.ID) {
                                    other.ActionState = (MultiplayPlayer.ActionStateCode)(eventHashtable[(byte)MultiplayManager.MultiPlayEventKey.OtherState]);
                                }
                            }
                        }
                        if(OnReceiveInfo != null) {
                            OnReceiveInfo( targetPlayer, eventHashtable);
                        } else {
                            ExecuteDisconnect();
                        }
                    }
                    break;

                case (MultiplayManager.MultiPlayEventCode)EventCode.Join:
                    // 代理監督権中に本来のマスタが戻ってきた場合は、代理監督を止めて戻る
                    if (LocalMultiPlayer.ActionState == MultiplayPlayer.ActionStateCode.TempMaster && !LocalPlayer.IsMasterClient) {
                        lastComeback = 0;
                        SetCurrentActionState(LocalMultiPlayer.ActionStatePrev, false);
                    }

                    // ルーム内に入りました
                    if ( actorID != LocalPlayer.ID) {
                        Hashtable paramTable = LocalMultiPlayer.GetPlayerInfo();
                        SendPlayerParameters(LocalPlayer as MultiplayPlayer, paramTable, true);
                    }

                    // The player arrays are rebuilt after any join, including this client's own.
                    SetIndexedPlayerList();
                    break;

                case (MultiplayManager.MultiPlayEventCode)EventCode.GameList:
                    // Lets callers tell whether a room list has arrived since the last lobby join.
                    gotRoomList = true;
                    break;

                case (MultiplayManager.MultiPlayEventCode)EventCode.Leave:
                    // プレイヤーが退出した
                    if (LocalPlayer.IsMasterClient && !IsCreateRoomPlayer ) {
                        SetTemporaryMaster(); //代理監督に代わって送信してあげる
                    }

                    SetIndexedPlayerList();
                    break;

                default:
                    break;
            }


            //基底コールバック
            if (IsOnUpdateExist) {
                OnUpdate(this,photonEvent);
            }
        }

        private void ParamLog(string str, Hashtable paramTable) {
        }
        private void ActionLog(string str) {
        }


        #region オートデバッグログ

        /// <summary>
        /// Maps a code to the name of the public field that holds it, by reading every public field
        /// of ErrorCode through reflection with GetValue(null), as for static members. The instance
        /// exists only to reach its type. A code with no match gives "UnknownError:" plus the
        /// number.
        /// </summary>
        public static string GetErrorCodeString(int err) {
            ErrorCode ec = new ErrorCode();
            System.Reflection.FieldInfo[] fi = ec.GetType().GetFields();
            foreach( System.Reflection.FieldInfo f in fi) {
                if(err == (int)f.GetValue(null)) {
                    return f.Name;
                }
            }
            return "UnknownError:" + err;
        }
        /// <summary>
        /// Same reflection lookup over OperationCode fields; codes with no matching field give
        /// "UnknownOperation:" plus the number.
        /// </summary>
        public static string GetOperationCodeString(byte ope) {
            OperationCode oc = new OperationCode();
            System.Reflection.FieldInfo[] fi = oc.GetType().GetFields();
            foreach (System.Reflection.FieldInfo f in fi) {
                if (ope == (byte)f.GetValue(null)) {
                    return f.Name;
                }
            }
            return "UnknownOperation:" + ope;
        }
        /// <summary>
        /// Same reflection lookup over the library's EventCode fields.
        /// </summary>
        public static string GetEventCodeString(byte evt) {
            EventCode ec = new EventCode();
            System.Reflection.FieldInfo[] fi = ec.GetType().GetFields();
            foreach (System.Reflection.FieldInfo f in fi) {
                if (evt == (byte)f.GetValue(null)) {
                    return f.Name;
                }
            }
            // Codes that the library does not define are named through the game's own event enum.
            return ((MultiplayManager.MultiPlayEventCode)evt).ToString() + "(UserEvent)";
        }
        /// <summary>
        /// Same reflection lookup over ParameterCode fields; codes with no matching field give
        /// "UnknownParameter:" plus the number.
        /// </summary>
        public static string GetParameterCodeString(byte prm) {
            ParameterCode ec = new ParameterCode();
            System.Reflection.FieldInfo[] fi = ec.GetType().GetFields();
            foreach (System.Reflection.FieldInfo f in fi) {
                if (prm == (byte)f.GetValue(null)) {
                    return f.Name;
                }
            }
            return "UnknownParameter:" + prm;
        }

        #endregion オートデバッグログ

        #region ChatData
        /// <summary>
        /// One entry of the symbol chat log: the sending actor number and the symbol sent.
        /// </summary>
        public class ChatData {
            public int SenderId { get; set; }
            public MultiplayManager.ChatSymbol Symbol { get; set; }
            public ChatData(int id, MultiplayManager.ChatSymbol sym) {
                this.SenderId = id;
                this.Symbol = sym;
            }
            /// <summary>
            /// One line per entry: sender id and symbol name separated by a space, ending in a
            /// newline, so sender 3 gives "3 " followed by the symbol name.
            /// </summary>
            public string ToDataString() {
                return
                    string.Empty +
                    this.SenderId + " " +
                    this.Symbol.ToString() +
                    "\n";
            }
        }
        #endregion

    }
}
