/*
 * Gathers room entries from a range of Photon lobbies, visiting them one after another on a worker
 * thread with a fresh collector client per lobby. The call order is Initialize, then
 * StartGetRoomList, then UpdatePhoton repeatedly from the owning loop. UpdatePhoton calls Service,
 * which delivers lobby events into the client callback, while the worker thread creates, waits on
 * and destroys each client. Results build up in roomParams keyed by player id, and each list event
 * also reports the whole set through onUpdateRoomParamsCallback. When the worker finishes, isDone
 * goes true and the next UpdatePhoton tears down the thread and client.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ExitGames.Client;
using ExitGames.Client.MultiplayCode;
using ExitGames.Client.Photon.LoadBalancing;
using ExitGames.Client.PhotonRoomCollector;

public class PhotonRoomCollector {

    public bool      isInitialized { get; set; }
    public PhotonRoomCollectorClient   client { get; private set; }
    /// <summary>
    /// Starts true, so UpdatePhoton before any StartGetRoomList only runs the teardown path.
    /// </summary>
    public bool      isDone        { get; private set; }
    public ErrorCode error         { get; private set; }

    /// <summary>
    /// Kept across lobbies and across runs; only Initialize and Clear empty it.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, RoomParam> roomParams { get; private set; }
    public System.Action<List<RoomParam>>                        onUpdateRoomParamsCallback { get; set; }

    //IP接続先に指定するリージョンのトークン表
    public enum RegionToken {
        asia,      //アジア:シンガポール
        au,        //オーストラリア:メルボルン
        cae,       //カナダ(東):モントリオール
        eu,        //ヨーロッパ:アムステルダム
        jp,        //日本:東京
        sa,        //南米:サンパウロ
        us,        //米国(東):ワシントン
        usw,       //米国(西):サンノゼ
    }

    /// <summary>
    /// The ordinal indexes both matcingIdOffsets and regionAssetDatas, so all three must stay in
    /// the same order.
    /// </summary>
    public enum MatchingId {
        TST,   // TST用
        CHK,   // チェックリリース用
        STG,   // 実機ステージング用
        JDG,   // 本番
        BNE,   // ブリーの泉
    }

    /// <summary>
    /// Display names in RegionToken order; index with (int)token.
    /// </summary>
    public static readonly string[] regionTokenTexts = {
        "アジア:シンガポール",
        "オーストラリア:メルボルン",
        "カナダ(東):モントリオール",
        "ヨーロッパ:アムステルダム",
        "日本:東京",
        "南米:サンパウロ",
        "米国(東):ワシントン",
        "米国(西):サンノゼ",
    };

    public enum ErrorCode {
        None  = 0,
        Error = 1,
    }

    public PhotonRoomCollector()
    {
        this.isInitialized = false;
        this.client        = null;
        this.isDone        = true;
        this.error         = ErrorCode.None;
        this.roomParams    = new System.Collections.Generic.Dictionary<string, RoomParam>();
    }

    public void UpdatePhoton()
    {
        // clientLock keeps DestroyClient on the worker thread from disconnecting and nulling the
        // client while Service is running here.
        lock (this.clientLock) {
            if (this.client != null) {
                this.client.Service();
            }
        }

        // Once the worker has set isDone, every call takes the teardown path; repeating it has no
        // further effect because StopGetRoomList and DestroyClient skip null fields.
        if (this.isDone) {
            StopGetRoomList();
        }
    }

    public ClientState GetPhotonState()
    {
        if (this.client != null) {
            return this.client.State;
        }

        return ClientState.Uninitialized;
    }

    public string GetLobbyName()
    {
        if (this.client != null && this.client.CurrentLobby != null) {
            return this.client.CurrentLobby.Name;
        }
        return string.Empty;
    }

    //---------------------------------------------

    private System.Threading.Thread photonThread;
    private readonly object clientLock = new object();

    /// <summary>
    /// Added to each matching group number to form the lobby number; for example STG group 5 gives
    /// 300005.
    /// </summary>
    private static readonly uint[] matcingIdOffsets =
    {
        100000u,	// TST
        200000u,	// CHK
        300000u,	// STG
        400000u,	// JDG
        0,			// BNE	ブリーの泉
    };

    /// <summary>
    /// One list per MatchingId, filled once by LoadRegionAssets and reused after Clear.
    /// </summary>
    private List<RegionAssetData>[] regionAssetDatas;

    private GameConfig.RegionList regionList;
    private RegionToken           regionToken;
    private MatchingId            matchingId;
    private uint                  maxMatchingGroup;
    private string                appVersion;
    private string                userId;
    private int                   photonGetRoomInfosTime;

    /// <summary>
    /// Group number used only when maxMatchingGroup is 0.
    /// </summary>
    private uint debugMatchingGroup = 99999;

    public class RoomParam
    {
        public ulong    playerId;
        public uint     playerRank;
        public string   roomName;
        public uint     seasonId;
        public uint     leagueId;
        public uint     titleId;
        public uint     totalLevel;
        public int      winningStreak;
        public int      playerCount;
        public int      maxPlayers;
        public int      trendPoint;
        //--------------------------------
        public RoomParam(){
        }

        /// <summary>
        /// Player, season, league and the other fields come from parsing the room name through
        /// MultiplayManager; only PlayerCount and MaxPlayers come from RoomInfo itself.
        /// </summary>
        public RoomParam(RoomInfo roomInfo)
        {
            MultiplayManager.RoomInfoDataLeague roominfoDataLeague = new MultiplayManager.RoomInfoDataLeague();
            MultiplayManager.GetRoomInfoDataFromNameLeague(roomInfo.Name, roominfoDataLeague);
            playerId         = roominfoDataLeague.player_id;
            playerRank       = roominfoDataLeague.player_rank   ; 
            roomName         = roomInfo.Name                    ; 
            seasonId         = roominfoDataLeague.seasonId      ;
            leagueId         = roominfoDataLeague.leagueId      ;
            titleId          = roominfoDataLeague.titleId       ;
            totalLevel       = roominfoDataLeague.totalLevel    ;
            winningStreak    = roominfoDataLeague.winningStreak ;
            playerCount      = roomInfo.PlayerCount             ;
            maxPlayers       = roomInfo.MaxPlayers              ;
            trendPoint       = roominfoDataLeague.trendPoint    ;

        }
    };

    public void Initialize(GameConfig.RegionList regionList, RegionToken regionToken, MatchingId matchingId, uint maxMatchingGroup, string appVersion, string userId, int matchingTime)
    {
        // Later calls are ignored until Clear resets isInitialized, so settings cannot change
        // mid-run.
        if (!this.isInitialized) {
            this.regionList = regionList;
            this.regionToken = regionToken;
            this.matchingId = matchingId;
            this.maxMatchingGroup = maxMatchingGroup;
            this.appVersion = appVersion;
            this.userId = userId;
            photonGetRoomInfosTime = matchingTime;
            roomParams.Clear();
            LoadRegionAssets();

            this.isInitialized = true;
        }
    }

    public void Clear()
    {
        // Collection stops first, so no client is left to add entries once roomParams is cleared.
        StopGetRoomList();
        if (this.isInitialized) {
            this.roomParams.Clear();
            this.isInitialized = false;
        }
    }

    private void CreateClient(string lobbyId)
    {
        // Does nothing when a client already exists or no region data is found; in the second case
        // WaitClientState times out and the lobby is skipped.
        if (this.client == null) {
            RegionAssetData regionAssetData = GetRegionAssetData(this.regionList, this.matchingId);
            if (regionAssetData != null) {
                this.client = new PhotonRoomCollectorClient();
                this.client.MasterServerAddress = string.Empty;
                this.client.AppId = regionAssetData.photonAppId;
                this.client.AppVersion = this.appVersion;
                this.client.UserId = this.userId;
                // Runs from OnEvent during Service, which means on the thread calling
                // UpdatePhoton.
                this.client.onEventGameListCallback = (RoomInfoList) => {
                    foreach (KeyValuePair<string, RoomInfo> roomInfo in RoomInfoList) {
                        var roomParam = new RoomParam(roomInfo.Value);
                        // The first entry per playerId wins; a later list with new counts for the
                        // same player does not replace it.
                        if (!this.roomParams.ContainsKey(roomParam.playerId.ToString()))
                        {
                            this.roomParams.Add(roomParam.playerId.ToString(), roomParam);
                        }
                    }
                    if (this.onUpdateRoomParamsCallback != null) {
                        this.onUpdateRoomParamsCallback(this.roomParams.Values.ToList());
                    }
                };
                // The lobby is set before connecting, and the region code comes from RegionToken's
                // name.
                this.client.CurrentLobby = new TypedLobby(lobbyId, LobbyType.Default);
                this.client.ConnectToRegionMaster(this.regionToken.ToString());
            }
        }
    }

    private void DestroyClient()
    {
        lock (this.clientLock) {
            if (this.client != null) {
                this.client.Disconnect();
                this.client = null;
            }
        }
    }

    private void LoadRegionAssets()
    {
        // Loaded once per instance; Clear does not reset it.
        if (this.regionAssetDatas != null) {
            return;
        }

        // Sized by the MatchingId count; a missing prefab or component gives an empty list, so
        // later lookups for that id throw ArgumentOutOfRangeException.
        this.regionAssetDatas = new List<RegionAssetData>[System.Enum.GetNames(typeof(MatchingId)).Length];
        UnityEngine.GameObject tstPrefab = UnityEngine.Resources.Load("Data/Regjon/RegionAssetTST") as UnityEngine.GameObject;
        UnityEngine.GameObject chkPrefab = UnityEngine.Resources.Load("Data/Regjon/RegionAssetCHK") as UnityEngine.GameObject;
        UnityEngine.GameObject stgPrefab = UnityEngine.Resources.Load("Data/Regjon/RegionAssetSTG") as UnityEngine.GameObject;
        UnityEngine.GameObject bnePrefab = UnityEngine.Resources.Load("Data/Regjon/RegionAssetBNE") as UnityEngine.GameObject;
        RegionAsset tstRegionAsset = (tstPrefab != null) ? tstPrefab.GetComponent<RegionAsset>() : null;
        RegionAsset chkRegionAsset = (chkPrefab != null) ? chkPrefab.GetComponent<RegionAsset>() : null;
        RegionAsset stgRegionAsset = (stgPrefab != null) ? stgPrefab.GetComponent<RegionAsset>() : null;
        RegionAsset bneRegionAsset = (bnePrefab != null) ? bnePrefab.GetComponent<RegionAsset>() : null;
        this.regionAssetDatas[(int)MatchingId.TST] = (tstRegionAsset != null) ? new List<RegionAssetData>(tstRegionAsset.regionList) : new List<RegionAssetData>();
        this.regionAssetDatas[(int)MatchingId.CHK] = (chkRegionAsset != null) ? new List<RegionAssetData>(chkRegionAsset.regionList) : new List<RegionAssetData>();
        this.regionAssetDatas[(int)MatchingId.STG] = (stgRegionAsset != null) ? new List<RegionAssetData>(stgRegionAsset.regionList) : new List<RegionAssetData>();
        this.regionAssetDatas[(int)MatchingId.JDG] = (bneRegionAsset != null) ? new List<RegionAssetData>(bneRegionAsset.regionList) : new List<RegionAssetData>();	  // 新しい本番 ブリーの泉
        this.regionAssetDatas[(int)MatchingId.BNE] = (bneRegionAsset != null) ? new List<RegionAssetData>(bneRegionAsset.regionList) : new List<RegionAssetData>();	  // ブリーの泉
    }

    private RegionAssetData GetRegionAssetData(GameConfig.RegionList regionList, MatchingId matchingId)
    {
        // regionList is 1-based: value 1 reads index 0, while 0 or a value past the list end
        // throws.
        return this.regionAssetDatas[(int)matchingId][((int)regionList)-1];
    }

    private string GetLobbyId(uint lobbyId)
    {
        // Pads to seven digits, so 300005 becomes _RP0300005.
        return "_RP" + string.Format("{0:D7}", lobbyId);
    }

    //---------------------------------------------

    public void StartGetRoomList()
    {
        // Ignored while a thread is recorded; only StopGetRoomList clears the field, so after a
        // finished run UpdatePhoton or Clear must run before starting again.
        if (this.photonThread == null) {
            this.isDone = false;
            this.error = ErrorCode.None;
            this.photonThread          = new System.Threading.Thread(UpdateRoomList);
            this.photonThread.Priority = System.Threading.ThreadPriority.Normal;
            this.photonThread.Start();
        }
    }

    public void StopGetRoomList()
    {
        if (this.photonThread != null) {
            // isDone is set before aborting so UpdatePhoton sees the run as finished; Abort raises
            // ThreadAbortException inside UpdateRoomList wherever it is running.
            this.isDone = true;

            if (this.photonThread.IsAlive) {
                this.photonThread.Abort();
            }
            this.photonThread = null;
        }
        DestroyClient();
    }

    private      void UpdateRoomList()
    {
        List<string> lobbyIdList = new List<string>();
        
        // Builds lobby names for groups 0 to maxMatchingGroup-1 plus the MatchingId offset; for
        // example STG with 3 groups gives _RP0300000, _RP0300001 and _RP0300002.
        for (int roomId = 0; roomId < this.maxMatchingGroup; ++roomId) {
            lobbyIdList.Add(GetLobbyId((uint)roomId + matcingIdOffsets[(int)this.matchingId]));
        }

        //maxMatchingGroupが0のときのみデバッグ用にlobbyIdList追加(0以上だと効かない)
        if (this.maxMatchingGroup == 0) {
            // With STG this adds 99999 + 300000 = 399999, giving _RP0399999.
            lobbyIdList.Add(GetLobbyId(debugMatchingGroup + matcingIdOffsets[(int)this.matchingId]));
        }

        // Each lobby is visited in turn: connect, wait up to photonJoinedLobbyTime, spend
        // photonGetRoomInfosTime while UpdatePhoton delivers room lists, then disconnect. Three
        // groups with matchingTime 2000 take up to 3 × (3000 + 2000) = 15000 ms.
        foreach (string lobbyId in lobbyIdList) {
            CreateClient(lobbyId);
            // A lobby that does not connect in time is dropped and the loop moves on.
            if (!WaitClientState(ClientState.JoinedLobby, photonJoinedLobbyTime)) {
                DestroyClient();
                continue;
            }

            Wait(photonGetRoomInfosTime);
            DestroyClient();
        }

        // Reached only when the thread was not aborted; error is always None on this path.
        this.isDone = true;
        this.error = ErrorCode.None;
    }

    const int photonJoinedLobbyTime = 3000;

    /// <summary>
    /// Spins on TickCount without sleeping, keeping the worker busy the whole time; the subtraction
    /// stays correct across TickCount wrapping in unchecked arithmetic. Always returns true.
    /// </summary>
    private bool Wait(int msec)
    {
        int t = System.Environment.TickCount;
        do {
        } while (System.Environment.TickCount - t < msec);

        return true;
    }

    private bool WaitClientState(ClientState state, int msec)
    {
        int t = System.Environment.TickCount;
        // Returns true as soon as the client reports ConnectedToMaster, and false after msec
        // milliseconds.
        while (System.Environment.TickCount - t < msec) {
            if (this.client != null && this.client.State == ClientState.ConnectedToMaster) {
                return true;
            }
        }

        return false;
    }

    private bool WaitToGetRoomInfos(int msec)
    {
        int t = System.Environment.TickCount;
        while (System.Environment.TickCount - t < msec) {
            // Returns true once any room has arrived in RoomInfoList, and false on timeout.
            if (this.client != null && this.client.RoomInfoList.Any()) {
                return true;
            }
        }

        return false;
    }

}
