/*
 * Wraps a MultiplayClient in one Unity component that runs room-based multiplayer. It creates the
 * client, picks a region from ping results, joins a lobby, creates or joins rooms, and sends and
 * receives battle data. Room attributes such as user id, rank and character stats are packed into
 * the room name as keyed text split by "_", and GetRoomInfoValue parses them back out.
 * ConnectStart makes CachedReceiveInfoCallback queue incoming battle events;
 * SetReceiveInfoCallback later installs the real handlers, and PopCachedReceiveInfo replays the
 * queue one event per call. Static fields keep the CreateClient arguments so ReConnect can rebuild
 * the same client.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using System;
using Net;
using System.Linq;
using Hashtable = ExitGames.Client.Photon.Hashtable;


namespace ExitGames.Client.MultiplayCode
{
    /// <summary>
    /// Gets singleton access from SingleObject. Create returns the instance already in the scene,
    /// or builds one from the prefab.
    /// </summary>
    public class MultiplayManager : SingleObject<MultiplayManager>
    {
        public enum MultiPlayEventCode : byte
        {
            SendParameters = 0,
            RequestLeave = 1,
            RequestSync = 2,
            SymbolChat = 3,
            SendInfo = 4,
        }

        /// <summary>
        /// Values start at 9. SendGuestInfoList puts RandomSeed (15) and OrderList (16) in one
        /// table with PlayerDataKey.DataJson (8), so byte values of the two enums must stay
        /// distinct for keys used together.
        /// </summary>
        public enum MultiPlayEventKey : byte
        {
            TargetID = 9,
            InfoType = 10,
            PosX = 11,
            PosY = 12,
            TargetState = 13,
            OtherState = 14,
            RandomSeed = 15,
            OrderList = 16,
            StampId = 17,
        }

        /// <summary>
        /// Each value's name is written as a text prefix before DataJson payloads.
        /// GetDataJsonFromHost matches it back by casting 0, 1, 2 and so on to this enum. Values
        /// must therefore stay numbered from 0 with no gaps, and no name may contain '{'.
        /// </summary>
        public enum JsonDataKind
        {
            NoData = 0,         // データ無し
            MultiPlayerList,    // マルチ用プレイヤーデータ
            GuestInfoList,      // クエスト情報
            LeagueTeam,         // リーグ用チーム情報
            LeagueTokkouStartTime, // 特攻開始日時
        }

        /// <summary>
        /// Byte keys for per-player parameters, numbered 0 to 9 in declaration order. DataJson (8)
        /// carries the kind-prefixed JSON that the send methods below produce.
        /// </summary>
        public enum PlayerDataKey : byte
        {
            multiId = 0,
            turn,
            position,
            isChange,
            action,
            SyncKey,
            ChatSymbol,
            ActiveBuddy,
            DataJson,
            EndKey,
        }

        public enum ChatSymbol : byte
        {
            SymbolNull = 0,
            Symbol01,
            Symbol02,
            Symbol03,
            Symbol04
        }

        /// <summary>
        /// Stored in connectCaller, which this class only holds and never reads.
        /// </summary>
        public enum CallerType : byte
        {
            Default,            // デフォルト
            Mail,               // メールでの招待
            SelectPlayMode,     // プレイモード選択画面
            LeagueMatching,        // リーグマッチング

        }

        /// <summary>
        /// PhaseNone is -1, which keeps the guest and host phases at 0 and 1. LeagueMatchingPhase
        /// reports PhaseNone whenever the client is in neither a lobby nor a room, whatever phase
        /// was last set.
        /// </summary>
        public enum MatchingPhase
        {
            PhaseNone = -1,     // フェーズ設定無し
            PhaseGuest,         // ゲスト
            PhaseHost,          // ホスト
        }

        /// <summary>
        /// Stored under MultiPlayEventKey.InfoType in each outgoing info table. The OnReceiveInfo
        /// handler in SetReceiveInfoCallback switches on it to pick which callback gets the data.
        /// </summary>
        public enum BattleInfoType
        {
            ActionInfo,
            NextInfo,
            Point,
            Stamp,
        }

        /// <summary>
        /// Short keys sent through SetRequestSync and SetRequestSyncSingle. The OnReceiveSync
        /// handler in SetReceiveInfoCallback reacts only to GiveUp, Continue, GameOver and
        /// GameExit; any other key passes through with no callback.
        /// </summary>
        public class SyncKeyString
        {
            public const string BattleStart     = "Bst";
            public const string Continue        = "Ctn";
            public const string GiveUp          = "Gvu";
            public const string GameOver        = "Gov";
            public const string GameExit        = "Gex";
            public const string LeagueHost      = "Rph";
            public const string LeagueGuest     = "Rpg";
            public const string LeagueReady     = "Rpr";
            public const string RematchReady    = "Frr";
        }

        /// <summary>
        /// One queued incoming event. Send replays it through whatever handler owner.Client holds
        /// at replay time, not the handler present when the event arrived.
        /// </summary>
        public interface IReceiveInfoCacheData
        {
            void Send(MultiplayManager owner);
        }

        /// <summary>
        /// Keeps the sender and the received table by reference until PopCachedReceiveInfo replays
        /// them through OnReceiveInfo.
        /// </summary>
        public class ReceiveCacheData : IReceiveInfoCacheData
        {
            private MultiplayPlayer senderPlayer;
            private Hashtable paramTable;

            public ReceiveCacheData(MultiplayPlayer senderPlayer, Hashtable paramTable)
            {
                this.senderPlayer = senderPlayer;
                this.paramTable = paramTable;
            }

            public void Send(MultiplayManager owner)
            {
                owner.Client.OnReceiveInfo(senderPlayer, paramTable);
            }
        }

        /// <summary>
        /// Holds only the sync key string. Replay hands it to OnReceiveSync.
        /// </summary>
        public class SyncCacheData : IReceiveInfoCacheData
        {
            private string key;

            public SyncCacheData(string key)
            {
                this.key = key;
            }

            public void Send(MultiplayManager owner)
            {
                owner.Client.OnReceiveSync(key);
            }
        }



        #region マルチのルーム
        /// <summary>ルーム情報データ</summary>
        public class RoomInfoData
            : CharaUnitData
        {
            /// <summary>利用者ユーザーID</summary>
            public ulong player_id;
            /// <summary>プレイヤー名</summary>
            public string player_name;
            /// <summary>プレイヤーランク</summary>
            public uint player_rank;
            /// <summary>募集メッセージ</summary>
            public string comment;
            /// <summary>パスワード</summary>
            public string password;
            /// <summary>開始ステージID</summary>
            public int stageId;
            /// <summary>開始ステージタイプ</summary>
            public int stageType;
            /// <summary>ミッションID</summary>
            public uint missionId;
            /// <summary>最大プレイヤー数</summary>
            public int maxPlayers;
            /// <summary>現在プレーヤー数</summary>
            public int playerCount;
            /// <summary>フレームID</summary>
            public uint frameId;
            /// <summary>传奇点数</summary>
            public int trendPoint;
            /// <summary>段位ID</summary>
            public ushort grade;

            /// <summary>Jsonデータに直す</summary>
            /// <returns></returns>
            public string ToDataString()
            {
                return StringUtil.Serialize(this, isIgnoreWriteProp:true);
            }


            /// <summary>
            /// Resets only the fields declared in this class, to zero or empty strings; it does not
            /// touch the inherited character fields.
            /// </summary>
            protected override void InitializeInternal()
            {
                // 内容クリア
                this.player_id = 0ul;
                this.player_name = "";
                this.player_rank = 0;
                this.comment = "";
                this.password = "";
                this.stageId = 0;
                this.stageType = 0;
                this.missionId = 0;
                this.maxPlayers = 0;
                this.playerCount = 0;
                this.frameId = 0;
                this.trendPoint = 0;
                this.grade =  0;
            }
        }

        /// <summary>ルーム情報データ</summary>
        public class RoomInfoDataLeague
        {
            /// <summary>利用者ユーザーID</summary>
            public ulong player_id;
            /// <summary>プレイヤー名</summary>
            public string player_name;
            /// <summary>プレイヤーランク</summary>
            public uint player_rank;
            // ルーム名
            public string roomName;
            /// <summary>シーズンID</summary>
            public uint seasonId;
            /// <summary>リーグ</summary>
            public uint leagueId;
            /// <summary>称号</summary>
            public uint titleId;
            /// <summary>総合レベル</summary>
            public uint totalLevel;
            /// <summary>敗北カウント</summary>
            public int winningStreak;
            /// <summary>传奇点数</summary>
            public int trendPoint;
            /// <summary>段位ID</summary>
            public ushort grade;

            /// <summary>引数無しコンストラクタ</summary>
            public RoomInfoDataLeague()
            {
            }

            /// <summary>コピーコンストラクタ</summary>
            /// <param name="source"></param>
            public RoomInfoDataLeague(RoomInfoDataLeague source)
            {
                // Copies each field one by one, so value-type fields in the copy can change
                // without affecting the source. Strings are shared, which is harmless because
                // strings are immutable.
                this.player_id = source.player_id;
                this.player_name = source.player_name;
                this.player_rank = source.player_rank;
                this.roomName = source.roomName;
                this.seasonId = source.seasonId;
                this.leagueId = source.leagueId;
                this.titleId = source.titleId;
                this.totalLevel = source.totalLevel;
                this.winningStreak = source.winningStreak;
                this.trendPoint = source.trendPoint;
                this.grade = source.grade;
            }
        }

        /// <summary>
        /// Every key starts with "_", the same character as ROOM_NAME_DELIMITER, so a value ends
        /// where the next key begins. Some keys begin with another key: "_c" and "_cl", "_s" and
        /// "_ss", "_t" and "_tp". Lookups take the first match, so the shorter key has to be
        /// written before the longer ones, as CreateRoom does.
        /// </summary>
        public class RoomInfoDataKey
        {
            // ルーム名に記載されているデータキー
            public const string PlayerId = "_u";       // 利用者ID
            public const string PlayerRank = "_r";     // 利用者ランク
            public const string CharaId = "_c";        // 使用キャラクターID
            public const string CharaLevel = "_l";     // 使用キャラクターレベル
            public const string ExLimitCount = "_e";   // リミットブレイク回数
            public const string CharaSkillLevel = "_csl";   // キャラクター スキルレベル追加補正合計
            public const string CharaLuck = "_cl";   // キャラクター 運追加補正合計
            public const string CharaAbility = "_ca";   // キャラクター アビリティ使用数
            public const string CharaPlus_s = "_cps";   // キャラクター S強化素材使用数
            public const string CharaPlus_a = "_cpa";   // キャラクター A 強化素材使用数
            public const string CharaPlus_d = "_cpd";   // キャラクター D 強化素材使用数
            public const string CharaPlus_sp = "_cpsp";   // キャラクター SP強化素材使用数
            public const string StageId = "_s";        // 開始ステージID
            public const string StageType = "_t";      // 開始ステージタイプ
            public const string MissionId = "_m";      // ミッションID
            public const string TotalLevel = "_o";     // 総合レベル([0]:アビリティ,[1]:武器,[2]:バッジ,[3]:アシストアイテム[4]:サポートチケット
            public const string PlayerLeague = "_pl";  // 段位（リーグ）
            public const string PlayerTitle = "_pt";   // 称号
            public const string PlayerWinning = "_pw"; // 連勝数
            public const string CreateCount = "_pc";   // リトライ回数
            public const string SeasonId = "_ss";      // シーズンID
            public const string FrameId = "_fi";       // フレームID
            public const string FriendBattleId = "_fb";//フレンドバトルID
            public const string TrendPoint = "_tp";    // 传奇点数
            public const string Grade = "_g";    // 段位ID

            //ルーム情報に記載しないデータキー(プロパティから取得)
            public const string RankMin = "_n";   // ランク最小値
            /// <summary>
            /// CreateRoom, CreateRoomForLeague and CreateRoomForLeagueFriendBattle never append
            /// these four range keys to a room name.
            /// </summary>
            public const string RankMax = "_x";   // ランク最大値
            public const string LevelMin = "_i";  // レベル最小値
            public const string LevelMax = "_a";  // レベル最大値
        }
        #endregion マルチのルーム

        /// <summary>
        /// Keys of room custom properties. GetRoomInfoData reads all three, falling back to
        /// "NoName" for a missing player name and to an empty string for comment and password.
        /// </summary>
        public class RoomsCustomPropaties
        {
            public const string playerName = "pn";      //プレイヤー名
            public const string password = "ps";        //パスワード
            public const string comment = "cm";         //コメント
        }

        #region 定数定義
        /// <summary>
        /// PING_SEND_COUNT and PING_TIMEOUT_INTERVAL go straight to MultiPing.SendStart in
        /// SendPing.
        /// </summary>
        public const int PING_SEND_COUNT = 3; //全サーバーへのPing送信の回数
        public const int PING_TIMEOUT_INTERVAL = 10000; //全サーバーへのPing送信のタイムアウト時間(ミリ秒)
        /// <summary>
        /// Also serves as the 1000 ms divisor that turns elapsed ticks into whole seconds in
        /// IsLeagueMatchingPhaseTime.
        /// </summary>
        public const int ALIVE_SYNC_INTERVAL = 1000;  //生存確認間隔(ミリ秒)
        public const int SUSPEND_EXTEND_TIME = 15;    //アプリ再開時に延長する時間（秒）
        /// <summary>
        /// Compared in IsMissingTiimeOver with the milliseconds since LocalPlayer.lastStateChange.
        /// </summary>
        public const int MISSING_INTERVAL = 15000; //リーグのマルチ参加中断とみなす時間
        public const int SYNC_TIMEOUT_INTERVAL = 6000; //(ミリ秒)
        /// <summary>
        /// Sets both the size of playerIdList and the room player limit in the league and
        /// friend-battle create methods.
        /// </summary>
        public const int LEAGUE_PLAYER_COUNT = 2; //リーグ戦プレイ人数
        public const int RETRY_COUNT_MAX = 3;  //再実行最大回数
        public const int RETRY_GET_ROOM_LIST_COUNT_MAX = 3;  //ルーム一覧取得の再実行最大回数
        public const int RETRY_COUNT_OVER = 6;  //タイムアウト時間を長めにする回数
        public const string DEFAULT_LOBBY_PREFIX = "_";
        /// <summary>
        /// The league create methods check whether the current lobby name contains these texts
        /// anywhere, not only at its start.
        /// </summary>
        public const string LEAGUE_LOBBY_PREFIX = "_RP";
        public const string LEAGUE_FRIEND_LOBBY_PREFIX = "_FB";
        public const string LEAGUE_FRIEND_REMATCH_LOBBY_PREFIX = "_FR";
        public const string LEAGUE_FRIEND_LOBBY_ID = "0000";
        /// <summary>
        /// The three name-building create methods start room names with "Rm" and end them with "_"
        /// plus a number.
        /// </summary>
        public const string ROOM_NAME_PREFIX = "Rm";
        public const string ROOM_NAME_DELIMITER = "_";
        /// <summary>
        /// SendPing picks the first available region whose name contains this text.
        /// </summary>
        public const string REGION_CODE_JAPAN = "jp";
        #endregion 定数定義

        //プロパティ
        #region プロパティ
        /// <summary>アプリケーションの中断時間格納用</summary>
        public int suspendTime { get; private set; }

        /// <summary>接続開始の呼び出し元</summary>
        public CallerType connectCaller { get; set; }

        /// <summary>入室予定のルーム情報</summary>
        public RoomInfo toEntryRoom { get; set; }

        /// <summary>部屋に参加している人のユーザーIDをマルチーDの番号通りの配列</summary>
        public string[] playerIdList { get; private set; }

        /// <summary>退出したプレイヤーのユーザーIDリスト/// </summary>
        public ulong[] leftPlayerIdList { get; private set; }

        /// <summary>リージョンコード取得</summary>
        public string regionCode
        {
            // Reads and writes go straight through to the client, so this property needs
            // CreateClient to have set Client first.
            get
            {
                return this.Client.regionCode;
            }
            set
            {
                this.Client.regionCode = value;
            }
        }

        /// <summary>失敗したかどうかのフラグ</summary>
        public bool isFailed
        {
            get
            {
                return _isFailed;
            }
            set
            {
                // Setting true clears the client's player info before the flag is stored. Setting
                // false leaves player info as it is.
                if (value)
                {
                    // 失敗扱いになる場合はプレイヤーデータをクリアする
                    this.Client.CleanPlayerInfo();
                }
                _isFailed = value;
            }
        }
        #endregion プロパティ


        #region プロパティ参照
        /// <summary>マルチクライアント</summary>
        public MultiplayClient Client { get; private set; }

        /// <summary>
        /// Snapshot of the ordered players, sized to three slots in CreateClient, filled by
        /// StandbyToBattle and cleared in ConnectStart. It is a separate array, so
        /// PullLeftPlayerName can still find players who have since left the room.
        /// </summary>
        public MultiplayPlayer[] MultiPlayerList { get; private set; }

        /// <summary>リーグマッチングタイムアウト時間</summary>
        public int LeagueMatchingInterval { get; private set; }

        /// <summary>リーグマッチングホスト待ち時間最小値</summary>
        public int LeagueMatchingHostPhaseIntervalMin { get; private set; }

        /// <summary>リーグマッチングホスト待ち時間最大値</summary>
        public int LeagueMatchingHostPhaseIntervalMax { get; private set; }

        /// <summary>リーグマッチングゲスト待ち時間最小値</summary>
        public int LeagueMatchingGuestPhaseIntervalMin { get; private set; }

        /// <summary>リーグマッチングゲスト待ち時間最大値</summary>
        public int LeagueMatchingGuestPhaseIntervalMax { get; private set; }

        /// <summary>リーグメッチングゲストフェイズ時間</summary>
        public int GuestPhaseSec = 5;

        /// <summary>リーグマッチングホストフェイズ時間</summary>
        public int HostPhaseSec = 5;

        /// <summary>リーグメッチング開始からの経過時間（秒）</summary>
        public int LeagueTimeoutAfterMatchingSec = 30;

        /// <summary>作成したルーム数</summary>
        public int CreateRoomCount { get; set; }

        /// <summary>
        /// リーグマッチングの待ち時間を再計算しセットしなおす
        /// </summary>
        public void UpdateLeagueMatchingPhaseInterval()
        {
            // 時間記録
            LeagueMatchingPhaseTime = Environment.TickCount;

            // ゲスト時間
            GuestPhaseSec = UnityEngine.Random.Range(LeagueMatchingGuestPhaseIntervalMin, LeagueMatchingGuestPhaseIntervalMax);

            // ホスト時間
            HostPhaseSec = UnityEngine.Random.Range(LeagueMatchingHostPhaseIntervalMin, LeagueMatchingHostPhaseIntervalMax);
        }


        /// <summary>自分のプレイヤー</summary>
        public MultiplayPlayer LocalPlayer
        {
            // Null before CreateClient. The cast requires the client's local player to be a
            // MultiplayPlayer.
            get
            {
                if (this.Client != null)
                {
                    return (MultiplayPlayer)this.Client.LocalPlayer;
                }
                return null;
            }
        }

        /// <summary>接続したロビーIDを返す</summary>
        public string LobbyId
        {
            get
            {
                // Gives an empty string rather than null outside a lobby. ReConnect passes this
                // value on to ConnectStart.
                return (this.Client.CurrentLobby != null) ? this.Client.CurrentLobby.Name : string.Empty;
            }
        }

        /// <summary>接続したRoomを返す</summary>
        public Room CurrentRoom
        {
            get
            {
                if (this.Client != null)
                {
                    return this.Client.CurrentRoom;
                }

                return null;
            }
        }

        /// <summary>現在のマルチルーム参加状態を取得する</summary>
        /// <returns>true : ルームに参加している</returns>
        public bool isCurrentRoom
        {
            get { return (CurrentRoom != null); }
        }

        /// <summary>ルーム情報一覧を返す</summary>
        public Dictionary<string, RoomInfo> RoomInfoList
        {
            get
            {
                if (this.Client != null)
                {
                    return this.Client.RoomInfoList;
                }

                return null;
            }
        }

        /// <summary>ロビーのルーム数を返す</summary>
        public int RoomCount
        {
            get
            {
                if (RoomInfoList != null)
                {
                    return RoomInfoList.Count;
                }

                return 0;
            }
        }

        /// <summary>ルーム作成者取得</summary>
        public MultiplayPlayer MasterPlayer
        {
            get
            {
                // Looks up the current master by MasterClientId, so the result follows the master
                // role. GetDataJsonFromHost reads the host's payload through this property.
                if (this.Client.CurrentRoom != null)
                {
                    return (MultiplayPlayer)this.CurrentRoom.GetPlayer(this.CurrentRoom.MasterClientId);
                }

                return null;
            }
        }

        /// <summary>ルーム作成者IDを返す</summary>
        public string RoomCreatePlayerID
        {
            get
            {
                // The creator is read from the "_u" value in the room name, not from
                // MasterClientId. It therefore stays the creator's id even after the master role
                // moves to another player.
                if (LocalPlayer == null || CurrentRoom == null)
                {
                    return null;
                }

                // ルーム名に記載されている情報を取得
                string roomCreatePlayerId = GetRoomInfoValue(CurrentRoom.Name, RoomInfoDataKey.PlayerId);

                return roomCreatePlayerId;
            }
        }


        /// <summary>自分が入室した部屋をホストとして作成したならtrue</summary>
        public bool IsHost
        {
            get;
            private set;
        }

        /// <summary>ホストが部屋にいるかどうか</summary>
        public bool IsHostPlayerExist
        {
            get
            {
                if (CurrentRoom == null)
                {
                    return false;
                }

                // Compares each player's UserId with the id parsed from the room name. It is true
                // only while the room's creator is still among its players.
                string roomCreatePlayerId = RoomCreatePlayerID;
                foreach (MultiplayPlayer player in CurrentRoom.Players.Values)
                {
                    if (player.UserId == roomCreatePlayerId)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>自分が入室した部屋のパスワードを返す</summary>
        public string RoomPassword
        {
            get
            {
                // Reads the "ps" custom property. A room without that property gives an empty
                // string.
                var cr = CurrentRoom;
                if (cr != null)
                {
                    return cr.CustomProperties.ContainsKey(RoomsCustomPropaties.password) ? (string)CurrentRoom.CustomProperties[RoomsCustomPropaties.password] : string.Empty;
                }
                return string.Empty;
            }
        }

        /// <summary>ルーム内プレイヤー数</summary>
        public int PlayerCountInRoom
        {
            get
            {
                if (CurrentRoom != null)
                {
                    // Before an order list exists, the raw player count is returned. Afterwards,
                    // entries other than "0" are counted and capped at the current player count.
                    // For example, ["11","0","12"] gives 2 with three players present, and 1 once
                    // only one player remains.
                    if (Client.OrderedIds == null)
                    {
                        return Client.CurrentRoom.Players.Count;
                    }

                    int count = 0;
                    for (int i = 0; i < Client.OrderedIds.Length; ++i)
                    {
                        if (Client.OrderedIds[i] != "0")
                        {
                            ++count;
                        }
                    }
                    return (count >= Client.CurrentRoom.Players.Count) ? Client.CurrentRoom.Players.Count : count;
                }
                return 0;
            }
        }

        /// <summary>ルーム内プレイヤー数</summary>
        public int PlayerCountOnStart
        {
            get
            {
                // Counts the entries of Client.OrderedPlayers, which StandbyToBattle asks the
                // client to build. It is 0 outside a room or before that list exists.
                if (CurrentRoom != null && Client.OrderedPlayers != null)
                {
                    return Client.OrderedPlayers.Length;
                }
                return 0;
            }
        }

        /// <summary>ルーム内プレイヤーID</summary>
        public string[] MultiList
        {
            get { return Client.OrderedIds; }
        }

        /// <summary>退出したプレイヤー数</summary>
        public int LeftPlayerCount
        {
            get { return Client.leftIdsCount; }
        }

        /// <summary>シード値を返す</summary>
        public uint randomSeed
        {
            get
            {
                // Zero when no client exists. SendGuestInfoList sets the client's seed on the
                // sending side.
                return (Client != null) ? Client.randomSeed : 0;
            }
        }

        /// <summary>クライアント置く態を返す</summary>
        public ClientState CurrentClientState
        {
            // Uninitialized when no client exists, so the state checks in LeagueMatchingPhase can
            // run before CreateClient.
            get { return (Client != null) ? Client.State : ClientState.Uninitialized; }
        }

        /// <summary>自分の最後の同期キー</summary>
        public string LastSyancKey
        {
            get
            {
                // Empty when there is no local player. ClearSync and ResetPrepare also set the
                // local key to empty.
                if (Client.LocalPlayer != null)
                {
                    return ((MultiplayPlayer)Client.LocalPlayer).SyncKey;
                }
                return string.Empty;
            }
        }

        /// <summary>バトル開始OKの状態かどうかを返す（ホスト不可）</summary>
        public bool IsBattleStartSyncReady
        {
            get
            {
                if (Client.LocalPlayer != null && !LocalPlayer.IsMasterClient)
                {
                    // The battle start sync (SendBattleReadySync) leaves the players in Prepare,
                    // so only that state counts as ready. The master client is always excluded.
                    if (LocalPlayer.ActionState >= MultiplayPlayer.ActionStateCode.Prepare &&
                        LocalPlayer.ActionState <= MultiplayPlayer.ActionStateCode.Prepare)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>自分の現在の行動状態を返す</summary>
        public MultiplayPlayer.ActionStateCode CurrentPlayerState
        {
            get
            {
                // A missing local player reports Disconnect, so callers cannot tell it apart from
                // a disconnected one.
                if (Client.LocalPlayer != null)
                {
                    return ((MultiplayPlayer)Client.LocalPlayer).ActionState;
                }
                return MultiplayPlayer.ActionStateCode.Disconnect;
            }
        }

        /// <summary>自分の一つ前の行動状態を返す</summary>
        public MultiplayPlayer.ActionStateCode PrevCurrentPlayerState
        {
            get
            {
                if (Client.LocalPlayer != null)
                {
                    return ((MultiplayPlayer)Client.LocalPlayer).ActionStatePrev;
                }
                return MultiplayPlayer.ActionStateCode.Disconnect;
            }
        }

        /// <summary>最後に切断された理由を返す</summary>
        public DisconnectCause LastDisconnectedCause
        {
            get
            {
                // Read from a static member of MultiplayClient, so the value survives ReConnect
                // replacing the client instance.
                return MultiplayClient.LastDisconnectedCause;
            }
        }

        /// <summary>最後にルームから退出した理由を返す</summary>
        public MultiplayClient.LeaveCause LastLeaveCause
        {
            get
            {
                return Client.LastLeaveCause;
            }
        }

        /// <summary>バトルの情報を取得したタイミングを引き渡す</summary>
        public short? CreateRoomResponse
        {
            // Nullable. ResetCreateRoomResponse asks the client to return it to its unset state.
            get { return Client.CreateRoomResponse; }
        }

        /// <summary>ゲーム進行スレッドのメソッドが呼ばれる状態かどうかを設定する</summary>
        public bool DoCheckGameThread
        {
            get
            {
                // Reads false and ignores writes while there is no client.
                return (Client != null) ? Client.DoCheckGameThread : false;
            }
            set
            {
                if (Client != null)
                {
                    Client.DoCheckGameThread = value;
                }
            }
        }

        /// <summary>マッチング開始と判定する時間
        /// 最後にロビーに入ろうとした時間を返す</summary>
        public int MatchingStartTime
        {
            get { return Client.joinLobbyTime; }
        }

        /// <summary>マッチング開始からの経過時間</summary>
        public int MatchingProgressTime
        {
            // Elapsed milliseconds since the last lobby join attempt. With joinLobbyTime 50000 and
            // TickCount 62500 this gives 12500. The int subtraction runs unchecked, so short spans
            // stay correct across a TickCount wrap.
            get { return Environment.TickCount - Client.joinLobbyTime; }
        }

        /// <summary>オブジェクトの行動中断とみなす時間か判定</summary>
        public bool IsMissingTiimeOver
        {
            get
            {
                if (LocalPlayer == null)
                {
                    return false;
                }

                // True once more than 15000 ms have passed since the local player's state last
                // changed; false when there is no local player.
                return ((Environment.TickCount - LocalPlayer.lastStateChange) > MISSING_INTERVAL);
            }
        }

        /// <summary>リーグマッチング中かどうか判定する</summary>
        public MatchingPhase LeagueMatchingPhase
        {
            get
            {
                // The stored phase is exposed only while the client is in a lobby or a room.
                // leagueMatchingPhase holds the raw value.
                if (CurrentClientState != ClientState.JoinedLobby
                    && CurrentClientState != ClientState.Joined)
                {
                    return MatchingPhase.PhaseNone;
                }

                return leagueMatchingPhase;
            }
        }

        /// <summary>リーグマッチング中かどうか判定する</summary>
        public string getLeagueMatchingPhaseString
        {
            get
            {
                // Goes through LeagueMatchingPhase, so outside a lobby or room it returns the
                // unset label even when a phase was chosen.
                switch(LeagueMatchingPhase)
                {
                    case MatchingPhase.PhaseHost: return "ホスト";
                    case MatchingPhase.PhaseGuest: return "ゲスト";
                }
                return "未設定";
            }
        }

        /// <summary>リーグマッチングタイミング判断用変数</summary>
        public MatchingPhase leagueMatchingPhase { get; private set; }

        /// <summary>リーグマッチングタイミング判断用本番用変数</summary>
        int LeagueMatchingPhaseTime { get; set; }

        /// <summary>
        /// リーグでマッチングのタイミングのフェーズかどうか
        /// </summary>
        public bool IsLeagueMatchingPhaseTime
        {
            get
            {
                // Elapsed ticks are divided by 1000 with integer truncation and compared against
                // the phase length in seconds. For example, 7300 ms into a guest phase of 5 s
                // gives 7 >= 5, so it is true; at 4999 ms it gives 4, so false. PhaseNone is
                // always false.
                switch(leagueMatchingPhase)
                {
                    // ゲストロビー再入室時間
                    case MatchingPhase.PhaseGuest:
                        return (((Environment.TickCount - LeagueMatchingPhaseTime) / ALIVE_SYNC_INTERVAL) >= (GuestPhaseSec));
                    
                    // ホストルーム作成時間
                    case MatchingPhase.PhaseHost:
                        return (((Environment.TickCount - LeagueMatchingPhaseTime) / ALIVE_SYNC_INTERVAL) >= (HostPhaseSec));

                    // それ以外はFalse
                    default:
                        return false;
                }
            }
        }
        /// <summary>
        /// リーグマッチングのタイミング用フェーズを変更する
        /// </summary>
        /// <param name="leagueMatchingPhase"></param>
        public void ChangeLeagueMatchingPhase(MatchingPhase leagueMatchingPhase)
        {
            // Restarts the phase clock along with the phase, so IsLeagueMatchingPhaseTime measures
            // from this call. UpdateLeagueMatchingPhaseInterval also restarts the same clock.
            LeagueMatchingPhaseTime = Environment.TickCount;
            this.leagueMatchingPhase = leagueMatchingPhase;
        }

        /// <summary>リーグマッチング中断とみなす時間か判定</summary>
        public bool IsLeagueMatchingTimeOutPhase
        {
            get
            {
                // A joinLobbyTime of 0 means no join time is set and is never a timeout. With an
                // interval of 30000 and a join 31000 ms ago, this is true.
                return (Client.joinLobbyTime != 0
                    && (Environment.TickCount - Client.joinLobbyTime) > LeagueMatchingInterval);
            }
        }

        /// <summary>Ping値を返す</summary>
        public int RoundTripTime
        {
            get
            {
                // Round-trip time as measured by the client's Photon peer.
                return this.Client.loadBalancingPeer.RoundTripTime;
            }
        }
        #endregion プロパティ参照

        /// <summary>
        /// Null until SendPing starts a round. CreateClient and ConnectStart set it back to null to
        /// force a new round or a name server connect.
        /// </summary>
        MultiPing pings;
        /// <summary>
        /// Region chosen after the first completed ping round. RestoreToOriginalRegion writes it
        /// back to regionCode.
        /// </summary>
        private string originalRegionCode = string.Empty;

        /// <summary>切断するが失敗したかのフラグ</summary>
        bool _isFailed;

        #region 生成及び初期化
        /// <summary>Awake</summary>
        protected void Awake()
        {
        }

        /// <summary>Start</summary>
        void Start()
        {
        }
        #endregion 生成及び初期化


        #region Update
        /// <summary>Update</summary>
        void Update()
        {
            // Runs every frame once a client exists. Cloud clients keep polling the ping round
            // first.
            if (Client != null)
            {
                if (Client.isCloud)
                {
                    //クラウド動作ならPingを送信する
                    SendPing();
                }

                // While the client's update thread runs, the frame calls ReceiveAliveGame. If the
                // thread has stopped while the client is still in a lobby or room, the connection
                // is dropped.
                if (Client.IsUpdateThreadActive)
                {
                    Client.ReceiveAliveGame();
                }
                else if (Client.State == ClientState.Joined
                    || Client.State == ClientState.JoinedLobby)
                {
                    // ロビーに分けれているのに更新スレッドが無い場合は切断する
                    Client.SetLeaveRoom(close:true);
                    // The leave comes before the disconnect. This is the only place in the class
                    // that leaves a room with close set to true.
                    Client.ExecuteDisconnect();
                }
            }
        }

        /// <summary>
        /// Works in two stages. The first call after the region server list arrives stops the
        /// connection and starts pinging every server host; later calls poll MultiPing until all
        /// replies are in. It returns true once the round is done, and keeps returning true on
        /// later frames because pings is not reset here.
        /// </summary>
        private bool SendPing()
        {
            if (pings == null)
            {
                if (Client.AvailableRegionsServers != null)
                {
                    // 接続を止めてPing送信を開始する
                    this.ConnectStop();
                    pings = new MultiPing();
                    // Each server entry is cut at its first ':', so only the host part is pinged.
                    // An entry "host:5055" becomes "host".
                    string[] currentRegionAdress = new string[Client.AvailableRegionsServers.Length];
                    for (int i = 0; i < Client.AvailableRegionsServers.Length; i++)
                    {
                        // http:// jp:port など余分な記載もあるので取る
                        currentRegionAdress[i] = Client.AvailableRegionsServers[i].Substring(0, Client.AvailableRegionsServers[i].IndexOf(":"));
                    }
                    pings.SendStart(currentRegionAdress, PING_SEND_COUNT, PING_TIMEOUT_INTERVAL);
                }
            }
            else
            {
                // Pingを求める
                if (pings.isDoneAll)
                {
                    // A region is chosen only when none is set yet and the round did not time out.
                    // Otherwise the current regionCode is kept, even if it is still empty.
                    if (string.IsNullOrEmpty(this.regionCode) && !pings.isTimeOut)
                    {
                        this.regionCode = string.Empty;

                        // Takes the first available region whose name contains "jp". If none
                        // matches, regionCode stays the empty string set just above.
                        foreach (string region in Client.AvailableRegions)
                        {
                            // リージョンの判定はjpから始まるサーバにする
                            if (region.IndexOf(REGION_CODE_JAPAN) > -1)
                            {
                                this.regionCode = region;
                                break;
                            }
                        }

                        // 元のリージョンとして記憶する
                        originalRegionCode = this.regionCode;
                    }
                    return true;
                }

                // Ping完了チェック
                pings.Update();
            }

            return false;

        }
        #endregion Update


        #region Life-cycle

        // アプリケーションの中断/再開時、再開時刻を計算する
        void OnApplicationPause(bool pauseStatus)
        {
            // Pausing stores the tick count. Resuming replaces it with the elapsed time: a pause
            // at 100000 and a resume at 112000 leave 12000. A resume with no stored value leaves
            // 0.
            if (pauseStatus)
            {
                suspendTime = Environment.TickCount;
            }
            else if (suspendTime != 0)
            {
                suspendTime = Environment.TickCount - suspendTime;
            }
        }

        /// <summary>中断時間をクリア</summary>
        public void ClearSuspendTime()
        {
            // Consumers of suspendTime call this after reading it. ConnectStart also resets the
            // value to 0.
            suspendTime = 0;
        }

        #endregion Life-cycle


        /// <summary>生成または取得</summary>
        public static new MultiplayManager Create()
        {
            /*アタッチされているはずのゲームオブジェクトを引っ張ってみる*/
            MultiplayManager attachedInstance = FindObjectOfType<MultiplayManager>();
            // The bool test uses UnityEngine.Object's overload, so a destroyed component also
            // counts as missing.
            if (attachedInstance)
            {
                /*アタッチされていたらそのインスタンスを返す*/
                return attachedInstance;
            }
            /*アタッチされていなかったらPrefabから生成*/
            UnityEngine.GameObject prefab = Instantiate(Resources.Load("Prefabs/Manager/MultiplayManager")) as UnityEngine.GameObject;
            // Renaming drops the "(Clone)" suffix that Unity adds to instantiated objects.
            prefab.name = "MultiplayManager";
            Transform trans = prefab.transform;
            trans.localScale = UnityEngine.Vector3.one;
            trans.localPosition = UnityEngine.Vector3.zero;
            attachedInstance = trans.GetComponent<MultiplayManager>();
            // Returns the singleton instance from SingleObject rather than the component fetched
            // on the line above.
            return SingleObject<MultiplayManager>.instance;
        }

        /// <summary>リーグ用のマッチング時間の設定を行う</summary>
        public void SetLeagueParameter(
            int leagueMatchingInterval,
            int leagueMatchingHostPhaseIntervalMin,
            int leagueMatchingHostPhaseIntervalMax,
            int leagueMatchingGuestPhaseIntervalMin,
            int leagueMatchingGuestPhaseIntervalMax
            )
        {
            // Only stores the bounds. The phase lengths change when
            // UpdateLeagueMatchingPhaseInterval draws new values with Random.Range; the int form
            // excludes the maximum, so min 3 and max 8 give 3 to 7.
            LeagueMatchingInterval = leagueMatchingInterval;
            LeagueMatchingHostPhaseIntervalMin = leagueMatchingHostPhaseIntervalMin;
            LeagueMatchingHostPhaseIntervalMax = leagueMatchingHostPhaseIntervalMax;
            LeagueMatchingGuestPhaseIntervalMin = leagueMatchingGuestPhaseIntervalMin;
            LeagueMatchingGuestPhaseIntervalMax = leagueMatchingGuestPhaseIntervalMax;
        }

        /// <summary>クライアント作成</summary>
        public MultiplayClient CreateClient(string appId, string version, string serverUrl,
            string userId, string playerName,
            Action<MultiplayClient, object> onUpdate = null, int updateInterval = 1000, bool isCloud = false)
        {
            // Arguments are copied into static fields so ReConnect can build an identical client
            // later.
            mArgAppId = appId;
            mArgVersion = version;
            mArgServerUrl = serverUrl;
            mArgUserId = userId;
            mArgPlayerName = playerName;
            mArgOnUpdate = onUpdate;
            mArgUpdateInterval = updateInterval;
            mArgIsCloud = isCloud;

            Client = new MultiplayClient(
                appId, version, serverUrl,
                userId, playerName, onUpdate, updateInterval, isCloud);

            // Three slots, matching the count StandbyToBattle passes to SetOrderedIdsList.
            MultiPlayerList = new MultiplayPlayer[3];

            // For cloud use, the ping round is reset. When no region is known yet, the update
            // thread starts and the client contacts the name server; with a region already set,
            // nothing connects here.
            if (isCloud)
            {
                pings = null;
                if (Client != null)
                {
                    if (string.IsNullOrEmpty(regionCode))
                    {
                        Client.StartThread(Client.OnUpdate);
                        Client.ConnectToNameServer();
                    }
                }
            }

            return Client;
        }

        /// <summary>
        /// Static, so the values are shared by every instance and kept across client replacements.
        /// ReConnect(string) overwrites the server URL for all later reconnects as well.
        /// </summary>
        private static string mArgAppId;
        private static string mArgVersion;
        private static string mArgServerUrl;
        private static string mArgUserId;
        private static string mArgPlayerName;
        private static Action<MultiplayClient, object> mArgOnUpdate;
        private static int mArgUpdateInterval;
        private static bool mArgIsCloud;

        /// <summary>クライアント作成(サーバーURL変更有り)</summary>
        public MultiplayClient ReConnect(string serverUrl)
        {
            mArgServerUrl = serverUrl;
            return ReConnect();
        }

        /// <summary>クライアント再作成</summary>
        public MultiplayClient ReConnect()
        {
            // The lobby name is read from the old client before ConnectStop, then passed to
            // ConnectStart so the new client asks for the same lobby. Without a client, an empty
            // id is passed.
            string lobbyId = string.Empty;
            if (Client != null)
            {
                //現在のロビーを取っておく
                lobbyId = LobbyId;
                ConnectStop();
            }

            Client = new MultiplayClient(
                mArgAppId, mArgVersion,
                mArgServerUrl,
                mArgUserId, mArgPlayerName,
                mArgOnUpdate, mArgUpdateInterval, mArgIsCloud);

            // ConnectStart's result is not checked. The new client is returned whether or not
            // connecting began.
            ConnectStart(lobbyId);

            return Client;
        }

        /// <summary>接続開始</summary>
        public bool ConnectStart(string lobbyID, string paramsJson = "")
        {
            //イベントの設定
            CachedReceiveInfoCallback();

            // CachedReceiveInfoCallback has already routed incoming events into the queue. Any
            // running update thread is stopped so a fresh one starts; if the start fails, it is
            // retried once after another stop.
            if (Client.IsUpdateThreadActive)
            {
                Client.StopThread();
            }

            if(!Client.StartThread(Client.OnUpdate))
            {
                Client.StopThread();
                if(!Client.StartThread(Client.OnUpdate))
                {
                    return false;
                }
            }

            // A cloud client still busy with the name server cannot connect yet, and the call
            // returns false with the thread running.
            if (Client.isCloud)
            {
                if (Client.State == ClientState.ConnectedToNameServer
                    || Client.State == ClientState.ConnectingToNameServer
                    || Client.State == ClientState.DisconnectingFromNameServer)
                {
                    return false;
                }

                //戦闘モードが決まって無い場合はサーバ振り分け（GetRegion）をする--Ping取得は敵索のロビー入室時にセットされる
                if (pings != null && pings.isDoneAll == false)
                {
                    // While a ping round is open, the call returns false without touching the
                    // lobby.
                    return false;
                }

                // With no region yet, the call contacts the name server and returns false. The
                // lobby connect happens only on a later call, once a region has been set.
                if (string.IsNullOrEmpty(regionCode))
                {
                    pings = null;

                    Client.ConnectToNameServer();
                    return false;
                }
            }

            //ロビー選択
            int lobbycnt = SingleObject<ExternalData>.instance.playerParamInfo == null ? 1 : SingleObject<ExternalData>.instance.playerParamInfo.BNElobbyCount;
            // The lobby count comes from ExternalData's player info and is 1 when that info is
            // absent. If the connect call fails, the update thread is stopped before returning
            // false.
            if (Client.ExcuteConnect(lobbyID, lobbycnt) == false)
            {
                //ロビー入室にできなかったときはスレッド停止
                Client.StopThread();
                return false;
            }

            // プレイヤーデータ初期化
            Hashtable param = new Hashtable() {
                { MultiplayPlayer.CustomPropertiesKey.UserId.ToString(), Client.UserId },
                { MultiplayPlayer.CustomPropertiesKey.ParamsJson.ToString(), paramsJson },
            };
            // The UserId and ParamsJson properties are written only after the lobby connect call
            // has succeeded.
            LocalPlayer.SetCustomProperties(param);

            //その他クリア
            IsHost = false;
            // Clearing isFailed through its property clears no player info. CleanPlayerInfo below
            // does that explicitly, after the arrays and suspend time are reset.
            isFailed = false;
            this.playerIdList = null;
            this.leftPlayerIdList = null;
            this.suspendTime = 0;
            Array.Clear(MultiPlayerList, 0, MultiPlayerList.Length);
            Client.CleanPlayerInfo();
            return true;
        }

        /// <summary>接続停止(Updateスレッドを止めて切断)</summary>
        public void ConnectStop()
        {
            // Leaves the room, stops the update thread and disconnects, in that order. It does
            // nothing without a client.
            if (Client != null)
            {
                LeaveRoom();
                Client.StopThread();
                Client.ExecuteDisconnect();
            }
        }

        /// <summary>指定ロビーIDに接続しているかチェックする</summary>
        /// <returns>そのロビーに入っているかどうか</returns>
        public bool IsConnectLobby(string lobbyId)
        {
            // True only in the JoinedLobby state with a lobby whose name matches exactly.
            if (Client.State == ClientState.JoinedLobby
                && Client.CurrentLobby != null && Client.CurrentLobby.Name == lobbyId)
            {
                return true;
            }
            return false;
        }

        /// <summary>ルーム作成要求</summary>
        public bool CreateRoom(uint playerRank, CharaData charaData, int maxPlayers, string roomPass, string comment, int stageId, int stagetype, uint missionId, uint frameId, int trendPoint, ushort grade)
        {
            // Works only in the JoinedLobby state. In any other state isFailed becomes true, which
            // also clears player info.
            if (Client.State == ClientState.JoinedLobby)
            {
                // Gives playerIdList one slot per allowed player for UpdatePlayerListInRoom to
                // fill.
                playerIdList = new string[maxPlayers];
                Array.Clear(playerIdList, 0, maxPlayers);
                // The name starts like "Rm_u123_r10_c5_l20_e0_csl…" for user 123, rank 10,
                // character 5 at level 20. Each value runs up to the next "_", and the final "_"
                // closes the grade value.
                string roomName = ROOM_NAME_PREFIX + RoomInfoDataKey.PlayerId + Client.UserId
                    + RoomInfoDataKey.PlayerRank + playerRank + RoomInfoDataKey.CharaId + charaData.chara_id + RoomInfoDataKey.CharaLevel + charaData.chara_level
                    + RoomInfoDataKey.ExLimitCount + charaData.exlimit_count
                    + RoomInfoDataKey.CharaSkillLevel + charaData.skill_level
                    + RoomInfoDataKey.CharaLuck + charaData.luck
                    + RoomInfoDataKey.CharaAbility + charaData.ability_count
                    + RoomInfoDataKey.CharaPlus_s + charaData.plus_s
                    + RoomInfoDataKey.CharaPlus_a + charaData.plus_a
                    + RoomInfoDataKey.CharaPlus_d + charaData.plus_d
                    + RoomInfoDataKey.CharaPlus_sp + charaData.plus_sp
                    + RoomInfoDataKey.StageId + stageId + RoomInfoDataKey.StageType + stagetype + RoomInfoDataKey.MissionId + missionId
                    + RoomInfoDataKey.FrameId + frameId
                    + RoomInfoDataKey.TrendPoint + trendPoint
                    + RoomInfoDataKey.Grade + charaData.grade
                    + ROOM_NAME_DELIMITER;

                //１－９９の番号をルーム名に付加
                roomName += (uint)Environment.TickCount % 100;

                // The name ends with TickCount modulo 100, a value from 0 to 99 placed after the
                // final "_", which no key lookup reads.
                Client.SetCreateRoom(roomName, maxPlayers, roomPass, comment);

                // IsHost marks this client as the room's creator. JoinRoom and ConnectStart set it
                // back to false.
                IsHost = true;

                isFailed = false;
                return true;
            }

            isFailed = true;
            return false;
        }

        /// <summary>ルーム作成要求(リーグ用)</summary>
        public bool CreateRoomForLeague(uint rank, uint seasonId, uint league, uint title, int winning, uint charaID, uint charaLevel, int exLimitCount, uint totalLevel, int stageId, int stagetype, uint missionId, int trendPoint, ushort grade)
        {
            if (Client.State == ClientState.JoinedLobby)
            {
                // Returns false without setting isFailed when the lobby name does not contain
                // "_RP", unlike the wrong-state case below.
                if (Client.CurrentLobby.Name.IndexOf(LEAGUE_LOBBY_PREFIX) < 0)
                {
                    // リーグ用ロビーではない
                    return false;
                }

                playerIdList = new string[LEAGUE_PLAYER_COUNT];
                Array.Clear(playerIdList, 0, LEAGUE_PLAYER_COUNT);
                // League names start with "_ss" for the season. "_pc" carries CreateRoomCount, so
                // rooms made by successive attempts get different names.
                string roomName = ROOM_NAME_PREFIX + RoomInfoDataKey.SeasonId + seasonId
                    + RoomInfoDataKey.PlayerId + Client.UserId + RoomInfoDataKey.PlayerRank + rank + RoomInfoDataKey.PlayerLeague + league + RoomInfoDataKey.PlayerTitle + title + RoomInfoDataKey.PlayerWinning + winning
                    + RoomInfoDataKey.CharaId + charaID + RoomInfoDataKey.CharaLevel + charaLevel + RoomInfoDataKey.ExLimitCount + exLimitCount + RoomInfoDataKey.TotalLevel + totalLevel
                    + RoomInfoDataKey.CreateCount + CreateRoomCount
                    + RoomInfoDataKey.TrendPoint + trendPoint
                    + RoomInfoDataKey.Grade + grade
                    + ROOM_NAME_DELIMITER;

                //１－９９の番号をルーム名に付加
                roomName += (uint)Environment.TickCount % 100;
                // League rooms get no password and no comment.
                Client.SetCreateRoom(roomName, LEAGUE_PLAYER_COUNT, null, null);

                IsHost = true;

                isFailed = false;

                // The count is written into the name before it is incremented, so the first league
                // room carries "_pc0".
                CreateRoomCount++;
                return true;
            }

            isFailed = true;
            return false;
        }

        /// <summary>ルーム作成要求(リーグ用)</summary>
        public bool CreateRoomForLeagueFriendBattle(uint rank, uint league, uint title, uint charaID, uint charaLevel, int exLimitCount, string roomID, int trendPoint, ushort grade)
        {
            // Builds the friend-battle name with "_fb" set to roomID. No timestamp suffix is
            // added, and the string overload below performs the state and lobby checks.
            string roomName = ROOM_NAME_PREFIX
                            + RoomInfoDataKey.PlayerId + Client.UserId + RoomInfoDataKey.PlayerRank + rank + RoomInfoDataKey.PlayerLeague + league + RoomInfoDataKey.PlayerTitle + title
                            + RoomInfoDataKey.CharaId + charaID + RoomInfoDataKey.CharaLevel + charaLevel + RoomInfoDataKey.ExLimitCount + exLimitCount + RoomInfoDataKey.FriendBattleId + roomID
                            + RoomInfoDataKey.TrendPoint + trendPoint
                            + RoomInfoDataKey.Grade + grade
                            + ROOM_NAME_DELIMITER;

            bool result = CreateRoomForLeagueFriendBattle(roomName, false);
            return result;
        }

        /// <summary>ルーム作成要求(フレンドバトル用)</summary>
        public bool CreateRoomForLeagueFriendBattle(string roomName, bool isRematch = false)
        {
            if (Client.State == ClientState.JoinedLobby)
            {
                // A rematch requires a lobby containing "_FR"; a first match requires one
                // containing "_FB".
                string lobbyPrefix = (!isRematch) ? LEAGUE_FRIEND_LOBBY_PREFIX : LEAGUE_FRIEND_REMATCH_LOBBY_PREFIX;
                if (Client.CurrentLobby.Name.IndexOf(lobbyPrefix) < 0)
                {
                    // リーグ用ロビーではない
                    return false;
                }

                playerIdList = new string[LEAGUE_PLAYER_COUNT];
                Array.Clear(playerIdList, 0, LEAGUE_PLAYER_COUNT);

                Client.SetCreateRoom(roomName, LEAGUE_PLAYER_COUNT, null, null);

                IsHost = true;

                isFailed = false;
                return true;
            }

            isFailed = true;
            return false;
        }

        /// <summary>ルーム入室要求</summary>
        public bool JoinRoom(RoomInfo targetRoom, string inputPass)
        {
            // IsHost is set to false only when the join request is accepted. A refused join leaves
            // IsHost and isFailed unchanged.
            if (Client.State == ClientState.JoinedLobby)
            {
                if (Client.SetJoinRoom(targetRoom, inputPass))
                {
                    IsHost = false;
                    return true;
                }
            }
            return false;
        }

        /// <summary>ルーム退出要求</summary>
        public void LeaveRoom()
        {
            // Uses close set to false. Only Update's stalled-thread path leaves with close set to
            // true.
            if (this.Client != null)
            {
                this.Client.SetLeaveRoom(close:false);
            }
        }

        /// <summary>ルームのプレイヤーリストを用意しているか判定</summary>
        /// <returns></returns>
        public bool UpdatePlayerListInRoom()
        {
            // Requires a current room and a playerIdList with at least MaxPlayers slots, which the
            // create methods provide. It copies each slot's UserId and reports whether any slot
            // received a different id.
            int length = CurrentRoom.MaxPlayers;
            MultiplayPlayer targetPlayer;
            bool isChenge = false;
            for (int i = 0; i < length; i++)
            {
                targetPlayer = GetPlayerByIndex(i);
                if (targetPlayer != null)
                {
                    if (targetPlayer.UserId != playerIdList[i])
                    {
                        playerIdList[i] = targetPlayer.UserId;
                        isChenge = true;
                    }
                }
                else
                {
                    // A slot that empties is cleared but does not count as a change.
                    playerIdList[i] = null;
                }
            }

            // An empty slot 0 means the list is not usable, and the method returns false whatever
            // changed.
            if (playerIdList[0] == null)
            {
                //自分がいないことはありえないので部屋に入っていないと判定する
                return false;
            }

            return isChenge;
        }

        /// <summary>プレイヤー取得(Index指定)</summary>
        /// <param name="index">プレイヤー番号</param>
        public MultiplayPlayer GetPlayerByIndex(int index)
        {
            // Returns null outside the Joined state, before the indexed list exists, or for an
            // index outside it.
            if (this.Client.State != ClientState.Joined)
            {
                return null;
            }

            if (this.Client.IndexedPlayers == null)
            {
                return null;
            }

            if (index < 0 || index >= this.Client.IndexedPlayers.Length)
            {
                return null;
            }

            return this.Client.IndexedPlayers[index];
        }

        /// <summary>プレイヤー取得</summary>
        /// <param name="targetID">目的プレイヤーID</param>
        public MultiplayPlayer GetPlayerByUserId(string targetID)
        {
            if (this.Client.State != ClientState.Joined)
            {
                return null;
            }

            if (this.Client.CurrentRoom == null)
            {
                return null;
            }

            // Linear search by UserId over the room's players. It returns null when there is no
            // match or the client is not in a room.
            foreach (MultiplayPlayer player in this.Client.CurrentRoom.Players.Values)
            {
                if (player.UserId == targetID)
                {
                    return player;
                }
            }
            return null;
        }

        /// <summary>退出したプレイヤーを辿る</summary>
        /// <returns>プレイヤーID</returns>
        public string PullLeftPlayerId()
        {
            return this.Client.PullLeftPlayerId();
		}

		public string PullLeftPlayerName()
		{
			// Matches the id the client returns against the battle-start snapshot and returns null
			// when it is not there.
			var leftId = this.Client.PullLeftPlayerId();
			for (int i = 0; i < MultiPlayerList.Length; ++i )
			{
				if (MultiPlayerList[i] != null && MultiPlayerList[i].UserId == leftId)
				{
					return MultiPlayerList[i].Name;
				}
			}

			return null;
		}

        /// <summary>対象を排除する</summary>
        public void KickPlayer(int targetPlayerID)
        {
            // Takes a player ID, not a slot index. KickPlayerByIndex converts a slot to a player
            // first.
            this.Client.SetRequestKick(targetPlayerID);
        }

        /// <summary>対象を排除する</summary>
        public void KickPlayer(MultiplayPlayer targetPlayer)
        {
            this.Client.SetRequestKick(targetPlayer.ID);
        }

        /// <summary>プレイヤー番号指定で排除するプレイヤー選択</summary>
        /// <returns>排除要求を出せたかどうか</returns>
        public bool KickPlayerByIndex(int index)
        {
            // Returns false without sending anything when the slot is empty or the client is not
            // in a room.
            MultiplayPlayer target = this.GetPlayerByIndex(index);
            if (target == null)
            {
                return false;
            }

            return this.Client.SetRequestKick(target.ID);
        }

        /// <summary>部屋を削除する</summary>
        public void DeleteRoom()
        {
            this.Client.SetDeleteRoom();
        }

        #region SyncKey
        /// <summary>同期キーのクリア</summary>
        public void ClearSync()
        {
            if (this.Client.LocalPlayer != null)
            {
                ((MultiplayPlayer)this.Client.LocalPlayer).SyncKey = string.Empty;
            }
        }

        /// <summary>戦闘開始待機状態からマッチング終了待機状態に戻す</summary>
        public void ResetPrepare()
        {
            // Acts only from Prepare. It goes back to Entered and clears the sync key, so
            // IsBattleStartSyncReady turns false.
            if (Client.LocalPlayer != null
                && CurrentPlayerState == MultiplayPlayer.ActionStateCode.Prepare)
            {
                ((MultiplayPlayer)Client.LocalPlayer).ActionState = MultiplayPlayer.ActionStateCode.Entered;
                ClearSync();
            }
        }

        /// <summary>直近の退室理由を返し、退室理由を初期化する</summary>
        public MultiplayClient.LeaveCause GetAndResetLeaveCause()
        {
            // Returns None when no client exists.
            if (this.Client != null)
            {
                return this.Client.GetAndResetLeaveCause();
            }
            return MultiplayClient.LeaveCause.None;
        }
        #endregion SyncKey

        #region UpdateParam
        /// <summary>ユーザー情報受信時と送信完了時のコールバック設定</summary>
        public void SetReceiveInfoCallback(
            System.Action<BattleInfoConnecter.ConnectInfo> receiveInfo,
            System.Action<BattleInfoConnecter.NextInfo> receiveNext,
            Action gameGiveup = null,
            Action gameContinue = null,
            Action gameOver = null,
            Action gameExit = null,
            Action<string, Vector2> receivePoint = null,
            Action<string, int> receiveStamp = null
            )
        {
            // 戦闘情報受信時
            this.Client.OnReceiveInfo = delegate (MultiplayPlayer senderPlayer, Hashtable paramTable)
            {
                // Tables without InfoType are ignored. Each branch reads the sender's stored
                // fields (turn, position, action, change), except Stamp, which takes StampId from
                // the table itself.
                if (paramTable.ContainsKey((byte)MultiPlayEventKey.InfoType))
                {
                    switch ((BattleInfoType)paramTable[(byte)MultiPlayEventKey.InfoType])
                    {
                        case BattleInfoType.ActionInfo:
                            if (receiveInfo != null)
                            {
                                BattleInfoConnecter.ConnectInfo tempConnectInfo = new BattleInfoConnecter.ConnectInfo();
                                tempConnectInfo.userId = senderPlayer.UserId;
                                tempConnectInfo.turn = senderPlayer.turn;
                                tempConnectInfo.px = senderPlayer.posX;
                                tempConnectInfo.py = senderPlayer.posY;
                                tempConnectInfo.action = senderPlayer.action;
                                tempConnectInfo.change = senderPlayer.isChange;

                                receiveInfo(tempConnectInfo);
                            }
                            break;
                        case BattleInfoType.NextInfo:
                            if (receiveNext != null)
                            {
                                BattleInfoConnecter.NextInfo tempNextInfo = new BattleInfoConnecter.NextInfo();
                                tempNextInfo.userId = senderPlayer.UserId;
                                tempNextInfo.turn = senderPlayer.turn;
                                receiveNext(tempNextInfo);
                            }
                            break;
                        case BattleInfoType.Point:
                            if (receivePoint != null)
                            {
                                Vector2 point = Vector2.zero;
                                point.x = senderPlayer.posX;
                                point.y = senderPlayer.posY;

                                receivePoint(senderPlayer.UserId, point);
                            }
                            break;
                        case BattleInfoType.Stamp:
                            if (receiveStamp != null)
                            {
                                receiveStamp(senderPlayer.UserId, (int)paramTable[(byte)MultiPlayEventKey.StampId]);
                            }
                            break;
                    }
                }
            };

            // バトル同期受信時
            this.Client.OnReceiveSync = delegate(string key)
            {
                // Only these four keys have callbacks, and each callback may be null.
                switch (key)
                {
                    case SyncKeyString.GiveUp:
                        if (gameGiveup != null)
                        {
                            gameGiveup();
                        }
                        break;
                    case SyncKeyString.Continue:
                        if (gameContinue != null)
                        {
                            gameContinue();
                        }
                        break;
                    case SyncKeyString.GameOver:
                        if (gameOver != null)
                        {
                            gameOver();
                        }
                        break;
                    case SyncKeyString.GameExit:
                        if (gameExit != null)
                        {
                            gameExit();
                        }
                        break;
                }
            };
        }

        /// <summary>受信コールバックをキャッシュ機能付きに差し替える</summary>
        private void CachedReceiveInfoCallback()
        {
            // Stale events from an earlier connection are dropped first. The handlers set here
            // only queue events until SetReceiveInfoCallback replaces them.
            this.receiveCache.Clear();

            // 戦闘情報受信時
            this.Client.OnReceiveInfo = (MultiplayPlayer senderPlayer, Hashtable paramTable) =>
            {
                this.receiveCache.Enqueue(new ReceiveCacheData(senderPlayer, paramTable));
            };

            // バトル同期受信時
            this.Client.OnReceiveSync = (key) =>
            {
                this.receiveCache.Enqueue(new SyncCacheData(key));
            };
        }

        /// <summary>キャッシュされていた情報を送信する</summary>
        public void PopCachedReceiveInfo()
        {
            // Replays at most one event per call, oldest first. Replaying before
            // SetReceiveInfoCallback runs sends the event back to the queuing handler, which puts
            // it at the end of the queue.
            if (this.receiveCache.Any())
            {
                this.receiveCache.Dequeue().Send(this);
            }
        }

        /// <summary>
        /// Filled by the handlers from CachedReceiveInfoCallback and drained by
        /// PopCachedReceiveInfo.
        /// </summary>
        public System.Collections.Generic.Queue<IReceiveInfoCacheData> receiveCache
            = new System.Collections.Generic.Queue<IReceiveInfoCacheData>();

        /// <summary>ユーザー情報送信</summary>
        public void SendInfo(BattleInfoConnecter.ConnectInfo info)
        {
            // Each value goes into both the outgoing table and LocalPlayer, so the local copy
            // matches what the other players receive.
            Hashtable paramTable = new Hashtable() 
            {
                { MultiPlayEventKey.InfoType, BattleInfoType.ActionInfo },
            };

            paramTable.Add(PlayerDataKey.turn, info.turn);
            LocalPlayer.turn = info.turn;
            paramTable.Add(MultiPlayEventKey.PosX, info.px);
            LocalPlayer.posX = info.px;
            paramTable.Add(MultiPlayEventKey.PosY, info.py);
            LocalPlayer.posY = info.py;
            paramTable.Add(PlayerDataKey.action, info.action);
            LocalPlayer.action = info.action;
            paramTable.Add(PlayerDataKey.isChange, info.change);
            LocalPlayer.isChange = info.change;

            // Passes EndAction and Playing. SendNext, SendPoint and SendStamp all pass Waiting
            // twice.
            this.Client.SetInfoData(paramTable, MultiplayPlayer.ActionStateCode.EndAction, MultiplayPlayer.ActionStateCode.Playing);
        }

        /// <summary>次のユーザーへのターン遷移を送信</summary>
        public void SendNext(BattleInfoConnecter.NextInfo info)
        {
            Hashtable paramTable = new Hashtable() 
            {
                { MultiPlayEventKey.InfoType, BattleInfoType.NextInfo },
            };

            // The turn is added to the table only when it differs from the local player's turn.
            if (info.turn != LocalPlayer.turn)
            {
                paramTable.Add(PlayerDataKey.turn, info.turn);
                LocalPlayer.turn = info.turn;
            }

            this.Client.SetInfoData(paramTable, MultiplayPlayer.ActionStateCode.Waiting, MultiplayPlayer.ActionStateCode.Waiting);
        }
        /// <summary>位置情報送信</summary>
        /// <param name="point">位置情報</param>
        public void SendPoint(Vector2 point)
        {
            // Unlike SendInfo, the position is not copied into LocalPlayer.
            Hashtable paramTable = new Hashtable()
            {
                { MultiPlayEventKey.InfoType, BattleInfoType.Point },
                { MultiPlayEventKey.PosX, point.x },
                { MultiPlayEventKey.PosY, point.y },
            };

            this.Client.SetInfoData(paramTable, MultiplayPlayer.ActionStateCode.Waiting, MultiplayPlayer.ActionStateCode.Waiting);
        }

        /// <summary>スタンプ送信</summary>
        /// <param name="stamp">送信するスタンプ</param>
        public void SendStamp(int stamp)
        {
            // Receivers get the stamp id through the StampId key in the Stamp branch of
            // OnReceiveInfo.
            Hashtable paramTable = new Hashtable()
            {
                { MultiPlayEventKey.InfoType, BattleInfoType.Stamp },
                { MultiPlayEventKey.StampId, stamp },
            };

            this.Client.SetInfoData(paramTable, MultiplayPlayer.ActionStateCode.Waiting, MultiplayPlayer.ActionStateCode.Waiting);
        }
        
        /// <summary>バトル状態へ移行したいことを送信する</summary>
        public bool SendBattleReadySync(Action syncCallback)
        {
            // Sets Prepare, the one state IsBattleStartSyncReady accepts. The callback goes to the
            // client along with the key.
            return this.Client.SetRequestSync(SyncKeyString.BattleStart, syncCallback, MultiplayPlayer.ActionStateCode.Prepare);
        }

        /// <summary>ゲーム同期キー『ギブアップ』を送信</summary>
        public bool SendGiveup()
        {
            // The single-form request takes no callback. Receivers see the key through
            // OnReceiveSync.
            return this.Client.SetRequestSyncSingle(SyncKeyString.GiveUp, MultiplayPlayer.ActionStateCode.GiveUp);
        }
    
        /// <summary>ゲーム同期キー『コンティニュー』を送信</summary>
        public bool SendContinue()
        {
            return this.Client.SetRequestSyncSingle(SyncKeyString.Continue, MultiplayPlayer.ActionStateCode.Continue);
        }
        
        /// <summary>ゲーム同期キー『ゲームオーバー』を送信</summary>
        public bool SendGameOver()
        {
            return this.Client.SetRequestSyncSingle(SyncKeyString.GameOver, MultiplayPlayer.ActionStateCode.GameOver);
        }

        /// <summary>ゲーム同期キー『ゲーム終了』を送信</summary>
        public bool SendGameExit()
        {
            // Sends the GameExit key but sets the GameOver action state.
            return this.Client.SetRequestSyncSingle(SyncKeyString.GameExit, MultiplayPlayer.ActionStateCode.GameOver);
        }
        #endregion UpdateParam

        #region Info
        /// <summary>パラメータ送信</summary>
        /// <param name="dataSet">送信データセット(キーは0始まりで、増えるたびに１増やしてください)</param>
        public void SetPlayerPrameters(MultiplayPlayer targetPlayer, params DictionaryEntry[] dataSet)
        {
            // Each key is unboxed as byte, so entries must carry boxed byte keys. Hashtable.Add
            // throws on a duplicate key.
            Hashtable paramTable = new Hashtable();
            foreach (DictionaryEntry set in dataSet)
            {
                paramTable.Add((byte)set.Key, set.Value);
            }

            // The values are applied to the player before being sent with its parameters.
            targetPlayer.SetParameters(paramTable);
            this.Client.SendPlayerParameters(targetPlayer, paramTable, true);
        }

        /// <summary>対象ユーザーへの位置更新送信</summary>
        public void SetPlayerPosition(MultiplayPlayer targetPlayer, int px, int py)
        {
            // The position is stored on the player before SendPlayerPosition sends it.
            targetPlayer.posX = px;
            targetPlayer.posY = py;
            this.Client.SendPlayerPosition(targetPlayer, true);
        }
        #endregion Info

        #region Data
        /// <summary>データをクライアントへ送信</summary>
        /// <param name="dataJson">データJsonの文字列</param>
        /// <param name="seed">同期させる乱数のシード値</param>
        public void SendGuestInfoList(string dataJson, uint seed)
        {
            // Sends the JSON, the seed as text, and the client's current order list.
            Hashtable paramTable = new Hashtable() {
                { (byte)PlayerDataKey.DataJson, dataJson },
                { (byte)MultiPlayEventKey.RandomSeed, seed.ToString() },
                { (byte)MultiPlayEventKey.OrderList, this.Client.OrderedIds },
            };
            LocalPlayer.SetParameters(paramTable);

            // 乱数シードは自クライアントも更新
            this.Client.randomSeed = seed;

            // グット情報作成
            paramTable[(byte)PlayerDataKey.DataJson] = JsonDataKind.GuestInfoList.ToString() + dataJson;
            // The DataJson entry is replaced before this send, so the table carries the kind name
            // followed by the JSON, such as "GuestInfoList{...}". GetDataJsonFromHost splits that
            // at the first '{'.
            this.Client.SendPlayerParameters(LocalPlayer, paramTable, true);
        }

        /// <summary>データをクライアントへ送信(種類指定有)</summary>
        /// <param name="kind">データ種類</param>
        /// <param name="dataJson">データJsonの文字列</param>
        /// <param name="seed">同期させる乱数のシード値</param>
        public void SendGuestInfoList(JsonDataKind kind, string dataJson, uint seed)
        {
            // Same as the overload above, but the caller chooses the kind, and no order list is
            // sent.
            Hashtable paramTable = new Hashtable() {
                { (byte)PlayerDataKey.DataJson, dataJson },
                { (byte)MultiPlayEventKey.RandomSeed, seed.ToString() },
            };
            LocalPlayer.SetParameters(paramTable);

            // 乱数シードは自クライアントも更新
            this.Client.randomSeed = seed;

            // グット情報作成
            paramTable[(byte)PlayerDataKey.DataJson] = kind.ToString() + dataJson;
            this.Client.SendPlayerParameters(LocalPlayer, paramTable, true);
        }

        /// <summary>Jsonデータを送信</summary>
        /// <param name="kind">データ種類</param>
        /// <param name="dataJson">データJsonの文字列</param>
        public void SendDataJson(JsonDataKind kind, string dataJson)
        {
            // Sends only the kind-prefixed JSON, with no seed and no order list.
            Hashtable paramTable = new Hashtable() {
                { (byte)PlayerDataKey.DataJson, dataJson },
            };
            LocalPlayer.SetParameters(paramTable);

            // グット情報作成
            paramTable[(byte)PlayerDataKey.DataJson] = kind.ToString() + dataJson;
            this.Client.SendPlayerParameters(LocalPlayer, paramTable, true);
        }

        /// <summary>ホストがクライアントへ送信したデータJsonの文字列を取得する</summary>
        /// <param name="kind">(out)データ種類取得</param>
        /// <returns>Json文字列（NULL=取得データ無し）</returns>
        public string GetDataJsonFromHost(out JsonDataKind kind)
        {
            // Kind starts as NoData, and it stays NoData when there is no host, no data, or no
            // known prefix.
            kind = JsonDataKind.NoData;
            MultiplayPlayer host = this.MasterPlayer;
            if (host == null)
            {
                return null;
            }

            // データチェック
            string resultJson = host.DataJson;
            // The host's DataJson is cleared on read, so each payload is returned once. A second
            // call gets null until new data arrives.
            host.DataJson = null;

            // データ取得対象あり判定
            if (resultJson == string.Empty)
            {
                resultJson = null;
            }

            string rtnJson = resultJson;

            // 先頭データに取得対象があるかチェック
            if (resultJson != null)
            {
                // For "LeagueTeam{...}", strTop is 10, the prefix "LeagueTeam" matches index 3,
                // and the JSON from '{' on is returned. A string starting with '{', or one with no
                // '{', is returned whole with kind NoData.
                int strTop = resultJson.IndexOf("{");
                if (strTop > 0)
                {
                    // 対象あり
                    string kindStr = resultJson.Substring(0, strTop);
                    // Walks the enum by number, so this lookup relies on the JsonDataKind values
                    // running 0 to 4 without gaps.
                    for (int i = 0; i < System.Enum.GetNames(typeof(JsonDataKind)).Length; ++i)
                    {
                        if (((JsonDataKind)i).ToString() == kindStr)
                        {
                            kind = (JsonDataKind)i;
                            break;
                        }
                    }
                }
                else
                {
                    // 対象無し
                    strTop = 0;
                }

                // When the prefix text is not a known name, the kind stays NoData but the prefix
                // is still cut off.
                rtnJson = resultJson.Substring(strTop);
            }
            return rtnJson;
        }


        /// <summary>ホストがクライアントへ送信したデータJsonの文字列を取得する</summary>
        /// <returns>Json文字列（NULL=取得データ無し）</returns>
        public string GetDataJsonFromHost()
        {
            // Also consumes the host's data, but returns it with any kind prefix left on.
            MultiplayPlayer host = this.MasterPlayer;
            if (host == null)
            {
                return null;
            }

            // データチェック
            string resultJson = host.DataJson;
            host.DataJson = null;

            // データ取得対象あり判定
            if (resultJson == string.Empty)
            {
                resultJson = null;
            }

            return resultJson;
        }
        #endregion Data

        /// <summary>マルチ用のメンバーリストを作ってバトルに移行する準備</summary>
        public void StandbyToBattle()
        {
            // Asks the client to order up to three players, then copies the ordered players into
            // the snapshot starting at slot 0.
            this.Client.SetOrderedIdsList(3);

            if (this.Client.OrderedPlayers != null)
            {
                this.Client.OrderedPlayers.CopyTo(MultiPlayerList, 0);
            }
        }

        /// <summary>プレイヤーのプレイ順を確認して回収できないプレイヤーがいた時はホストに全員付け替えて送る</summary>
        /// <returns>見つからなかったプレイヤー名のリスト</returns>
        public string CheckAndRebuildPlayersOrder()
        {
            // Starts with every slot holding the host's user id from ExternalData, and slot 0
            // always stays the host.
            string missingNames = string.Empty;
            string[] newChangeOrderList = new string[this.Client.OrderedIds.Length];
            string hostUserId = SingleObject<ExternalData>.instance.multi_player_list.multi_host.player_id.ToString();
            int i;
            for (i = 0; i < newChangeOrderList.Length; i++)
            {
                // 最初はホストで埋める
                newChangeOrderList[i] = hostUserId;
            }

            // Guests fill slots 1, 2 and so on in the order ExternalData's guest collection
            // enumerates them.
            int changePos = 1;
            foreach (MultiJoinPlayerData guest in SingleObject<ExternalData>.instance.multi_player_list.multi_guest.Values)
            {
                for (i = 0; i < MultiPlayerList.Length; i++)
                {
                    ulong targetID = 0;
                    if (MultiPlayerList[i] != null)
                    {
                        ulong.TryParse(MultiPlayerList[i].UserId, out targetID);
                    }
                    if (guest.player_id == targetID)
                    {
                        // 見つかったら抜ける
                        break;
                    }
                }

                // The loop ran to the end, so the guest is absent from the snapshot. The host id
                // stays in that slot and the name is added to the list. For example, guest A found
                // and guest B missing give [host, A, host] and return "B".
                if (i == MultiPlayerList.Length)
                {
                    // 見つからなかったら新しい配置の先頭データ（ホスト）入れて、記憶しておく
                    newChangeOrderList[changePos] = newChangeOrderList[0];
                    missingNames += (missingNames != string.Empty) ? ", " + guest.player_name : guest.player_name;
                }
                else
                {
                    // 見つかった時はそのまま入れておく
                    newChangeOrderList[changePos] = guest.player_id.ToString();
                }

                changePos++;
            }

            // 見つからないプレイヤーがいたら新配置に更新
            if (missingNames != string.Empty)
            {
                // OrderedIds is overwritten only when at least one guest was missing. The return
                // value is the comma-separated names, or empty.
                newChangeOrderList.CopyTo(this.Client.OrderedIds, 0);
            }

            return missingNames;
        }

        /// <summary>ミッションクリア時に途中退出したプレイヤーを確認してステータスにセットする</summary>
        public void CheckLeftPlayerAtMissionClear()
        {
            ulong targetId;

            // 退出時は全員分探しにいく
            var origList = new List<ulong>();
            // Without a live room or player index, every other player in the snapshot is treated
            // as having left.
            if (Client.State == ClientState.Disconnected
                || Client.IndexedPlayers == null || CurrentRoom == null)
            {
                foreach (MultiplayPlayer multiListData in this.MultiPlayerList)
                {
                    if (multiListData != null)
                    {
                        if (multiListData.UserId != Client.UserId)
                        {
                            // A UserId that does not parse as a number adds 0 to the list.
                            ulong.TryParse(multiListData.UserId, out targetId);
                            origList.Add(targetId);
                        }
                    }
                }
            }
            else
            {
                // バトル開始時のプレイヤー名リストを検索して、自クライアントと比較する
                for (int loop1 = 0; loop1 < MultiPlayerList.Length; ++loop1)
                {
                    if (MultiPlayerList[loop1] == null)
                    {
                        continue;
                    }

                    // 自クライアントとの比較をして見つからなかったプレイヤーを喪失したプレイヤーに定める
                    int loop2;
                    // A snapshot player counts as left when no current indexed player has the same
                    // UserId.
                    for (loop2 = 0; loop2 < Client.IndexedPlayers.Length; ++loop2)
                    {
                        if (Client.IndexedPlayers[loop2] != null
                            && MultiPlayerList[loop1].UserId == Client.IndexedPlayers[loop2].UserId)
                        {
                            break;
                        }
                    }

                    if (loop2 >= Client.IndexedPlayers.Length)
                    {
                        ulong.TryParse(MultiPlayerList[loop1].UserId, out targetId);
                        origList.Add(targetId);
                    }
                }
            }

            // Replaces the list on each call. An empty array means nobody was found to have left.
            this.leftPlayerIdList = origList.ToArray();
        }

        /// <summary>シンボルチャットの状態を送る</summary>
        /// <param name="symbol">向こう先指定せず送る</param>
        public void SetChatSymbol(ChatSymbol symbol)
        {
            // Sent to the whole room, with no target player.
            this.Client.SendChatSymbol(symbol);
        }

        /// <summary>受信者が保持するレスポンスコードを未取得にして、コールバックの完了タイミングを未定にする</summary>
        public void ResetCreateRoomResponse()
        {
            this.Client.ResetCreateRoomResponse();
        }

        /// <summary>状態更新用のコールバックを差し替える</summary>
        public void SetUpdateCallback(Action<MultiplayClient, object> callback)
        {
            // Replaces the callback on the current client only. The stored mArgOnUpdate is
            // unchanged, so ReConnect reinstalls the original callback.
            this.Client.OnUpdate = callback;
        }

        /// <summary>リージョンを元に戻す</summary>
        public void RestoreToOriginalRegion()
        {
            // Does nothing until SendPing has recorded a region.
            if (!string.IsNullOrEmpty(originalRegionCode))
            {
                regionCode = originalRegionCode;
            }
        }

        /// <summary>ルーム情報を取得→ルーム情報データ</summary>
        /// <returns></returns>
        public static RoomInfoData GetRoomInfoData(ExitGames.Client.Photon.LoadBalancing.RoomInfo info)
        {
            // Player counts come from the RoomInfo, the character and stage fields from the room
            // name, and the name, comment and password from custom properties.
            RoomInfoData roomData = new RoomInfoData();

            // プレイヤー情報
            roomData.playerCount = info.PlayerCount;
            roomData.maxPlayers = info.MaxPlayers;

            GetRoomInfoDataFromName(info.Name, roomData);

            // カスタムデータからデータ取得
            // プレーヤー名
            roomData.player_name = getRoomCustomPropertie(info, RoomsCustomPropaties.playerName, "NoName");

            // 募集コメント取得
            roomData.comment = getRoomCustomPropertie(info, RoomsCustomPropaties.comment, string.Empty);

            // パスワード取得
            roomData.password = getRoomCustomPropertie(info, RoomsCustomPropaties.password, string.Empty);

            return roomData;
        }

        /// <summary>ルーム名取得→ルーム情報データ</summary>
        /// <returns></returns>
        public static void GetRoomInfoDataFromName(string roomName, RoomInfoData infoData)
        {
            // ルーム名に記載されている情報を取得
            // パーティ者ID取得
            string pId = GetRoomInfoValue(roomName, RoomInfoDataKey.PlayerId);
            // A missing or unparseable rank, character id or character level falls back to 1; the
            // other fields fall back to 0.
            if (!ulong.TryParse(pId, out infoData.player_id))
            {
                infoData.player_id = 0;
            }

            // 利用者ランク取得
            string playerRank = GetRoomInfoValue(roomName, RoomInfoDataKey.PlayerRank);
            if (!uint.TryParse(playerRank, out infoData.player_rank))
            {
                infoData.player_rank = 1u;
            }

            // 使用キャラクター取得
            string id = GetRoomInfoValue(roomName, RoomInfoDataKey.CharaId);
            if (!uint.TryParse(id, out infoData.chara_id))
            {
                infoData.chara_id = 1u;
            }

            // 使用キャラレベル取得
            string charaLv = GetRoomInfoValue(roomName, RoomInfoDataKey.CharaLevel);
            if (!uint.TryParse(charaLv, out infoData.chara_level))
            {
                infoData.chara_level = 1u;
            }

            // リミットブレイク回数取得
            string exNum = GetRoomInfoValue(roomName, RoomInfoDataKey.ExLimitCount);
            if (!ushort.TryParse(exNum, out infoData.exlimit_count))
            {
                infoData.exlimit_count = 0;
            }

            // キャラクター スキルレベル追加補正合計
            string strSl = GetRoomInfoValue(roomName, RoomInfoDataKey.CharaSkillLevel);
            if (!uint.TryParse(strSl, out infoData.skill_level))
            {
                infoData.skill_level = 0;
            }

            // キャラクター 運追加補正合計
            string strLu = GetRoomInfoValue(roomName, RoomInfoDataKey.CharaLuck);
            if (!uint.TryParse(strLu, out infoData.luck))
            {
                infoData.luck = 0;
            }

            // キャラクター アビリティ使用数
            string strAb = GetRoomInfoValue(roomName, RoomInfoDataKey.CharaAbility);
            if (!uint.TryParse(strAb, out infoData.ability_count))
            {
                infoData.ability_count = 0;
            }

            // キャラクター S強化素材使用数
            string strPs = GetRoomInfoValue(roomName, RoomInfoDataKey.CharaPlus_s);
            if (!uint.TryParse(strPs, out infoData.plus_s))
            {
                infoData.plus_s = 0;
            }

            // キャラクター A 強化素材使用数
            string strPa = GetRoomInfoValue(roomName, RoomInfoDataKey.CharaPlus_a);
            if (!uint.TryParse(strPa, out infoData.plus_a))
            {
                infoData.plus_a = 0;
            }

            // キャラクター D 強化素材使用数
            string strPd = GetRoomInfoValue(roomName, RoomInfoDataKey.CharaPlus_d);
            if (!uint.TryParse(strPd, out infoData.plus_d))
            {
                infoData.plus_d = 0;
            }

            // キャラクター SP強化素材使用数
            string strPsp = GetRoomInfoValue(roomName, RoomInfoDataKey.CharaPlus_sp);
            if (!uint.TryParse(strPsp, out infoData.plus_sp))
            {
                infoData.plus_sp = 0;
            }

            // 開始ステージの確認
            string stageId = GetRoomInfoValue(roomName, RoomInfoDataKey.StageId);
            if (!int.TryParse(stageId, out infoData.stageId))
            {
                infoData.stageId = 0;
            }

            // 開始ステージタイプの確認
            string stagetypeStr = GetRoomInfoValue(roomName, RoomInfoDataKey.StageType);
            if (!int.TryParse(stagetypeStr, out infoData.stageType))
            {
                infoData.stageType = 0;
            }

            // ミッションIDの確認
            string strMissionId = GetRoomInfoValue(roomName, RoomInfoDataKey.MissionId);
            if (!uint.TryParse(strMissionId, out infoData.missionId))
            {
                infoData.missionId = 0;
            }

            // フレームIDの確認
            string strFrameId = GetRoomInfoValue(roomName, RoomInfoDataKey.FrameId);
            if (!uint.TryParse(strFrameId, out infoData.frameId))
            {
                infoData.frameId = 0;
            }

            // 傳奇點數の確認
            string strTrendPoint = GetRoomInfoValue(roomName, RoomInfoDataKey.TrendPoint);
            if (!int.TryParse(strTrendPoint, out infoData.trendPoint))
            {
                infoData.trendPoint = 0;
            }

            // 段位ーIDの確認
            string strGrade = GetRoomInfoValue(roomName, RoomInfoDataKey.Grade);
            if (!ushort.TryParse(strGrade, out infoData.grade))
            {
                infoData.grade = 0;
            }
        }

        /// <summary>ルーム情報を取得→ルーム情報データ</summary>
        /// <returns></returns>
        public static RoomInfoDataLeague GetRoomInfoDataLeague(ExitGames.Client.Photon.LoadBalancing.RoomInfo info)
        {
            // ルーム名解析＆取得
            RoomInfoDataLeague roomData = new RoomInfoDataLeague();
            GetRoomInfoDataFromNameLeague(info.Name, roomData);

            // カスタムデータからデータ取得
            // プレーヤー名
            roomData.player_name = getRoomCustomPropertie(info, RoomsCustomPropaties.playerName, "NoName");

            return roomData;
        }

        /// <summary>ルーム名取得→ルーム情報データ</summary>
        /// <returns></returns>
        public static void GetRoomInfoDataFromNameLeague(string roomName, RoomInfoDataLeague infoData)
        {
            // Keeps the full name so callers can still tell rooms apart.
            infoData.roomName = roomName;

            // ルーム名に記載されている情報を取得
            //シーズンIDID取得
            string seasonId = GetRoomInfoValue(roomName, RoomInfoDataKey.SeasonId);
            if (!uint.TryParse(seasonId, out infoData.seasonId))
            {
                infoData.seasonId = 0;
            }

            // パーティ者ID取得
            string pId = GetRoomInfoValue(roomName, RoomInfoDataKey.PlayerId);
            if (!ulong.TryParse(pId, out infoData.player_id))
            {
                infoData.player_id = 0;
            }

            // 利用者ランク取得
            string playerRank = GetRoomInfoValue(roomName, RoomInfoDataKey.PlayerRank);
            // Here a missing rank falls back to 0, unlike the 1 used by GetRoomInfoDataFromName.
            if (!uint.TryParse(playerRank, out infoData.player_rank))
            {
                infoData.player_rank = 0;
            }

            // 段位取得
            string playerLeague = GetRoomInfoValue(roomName, RoomInfoDataKey.PlayerLeague);
            if (!uint.TryParse(playerLeague, out infoData.leagueId))
            {
                infoData.leagueId = 0;
            }

            //称号ID取得
            string playerTitle = GetRoomInfoValue(roomName, RoomInfoDataKey.PlayerTitle);
            if (!uint.TryParse(playerTitle, out infoData.titleId))
            {
                infoData.titleId = 0;
            }

            //総合レベル取得
            string totalLevel = GetRoomInfoValue(roomName, RoomInfoDataKey.TotalLevel);
            if (!uint.TryParse(totalLevel, out infoData.totalLevel))
            {
                infoData.totalLevel = 0;
            }
            
            //連勝数取得
            string winning = GetRoomInfoValue(roomName, RoomInfoDataKey.PlayerWinning);
            if (!int.TryParse(winning, out infoData.winningStreak))
            {
                infoData.winningStreak = 0;
            }

            // 傳奇點数の確認
            string strTrendPoint = GetRoomInfoValue(roomName, RoomInfoDataKey.TrendPoint);
            if (!int.TryParse(strTrendPoint, out infoData.trendPoint))
            {
                infoData.trendPoint = 0;
            }

            // 段位-IDの確認
            string strGrade = GetRoomInfoValue(roomName, RoomInfoDataKey.Grade);
            if (!ushort.TryParse(strGrade, out infoData.grade))
            {
                infoData.grade = 0;
            }
        }

        /// <summary>ルームプロパティ取得</summary>
        /// <param name="target">対象ルーム</param>
        /// <param name="key">取得キー</param>
        /// <param name="defaultStr">プロパティ：マルチー時失敗時の文字列</param>
        /// <returns>対象文字列（失敗時、defaultStrの値）</returns>
        static string getRoomCustomPropertie(ExitGames.Client.Photon.LoadBalancing.RoomInfo target, string key, string defaultStr)
        {
            // Uses "as string", so a property that exists but is not a string gives null rather
            // than the default.
            string playerName = target.CustomProperties.ContainsKey(key) ? target.CustomProperties[key] as string : defaultStr;
            return playerName;
        }

        /// <summary>ルーム名から指定キーの値を取り出す</summary>
        /// <param name="name">ルーム名</param>
        /// <param name="key">データキー</param>
        /// <returns>キーの直後から次の区切り文字までの文字列</returns>
        public static string GetRoomInfoValue(string name, string key)
        {
            // Takes the first occurrence of the key and reads up to the next "_". For
            // "Rm_u123_r10_" and key "_r", start is 10 and the next "_" is at 12, so the result is
            // "10".
            int start = name.IndexOf(key) + key.Length;
            int length = name.IndexOf(ROOM_NAME_DELIMITER, start) - start;
            return name.Substring(start, length);
        }
    }
}
