// Stands in for Photon LoadBalancing's LoadBalancingClient and LoadBalancingPeer; they talk to the in-process PhotonCloud.
using System.Collections.Generic;

namespace ExitGames.Client.Photon.LoadBalancing
{
    public class LoadBalancingPeer : PhotonPeer
    {
        internal readonly LoadBalancingClient client;
        // Where the cloud holds this connection: its lobby, or its room, actor number and actor properties there.
        internal string lobby;
        internal PhotonCloud.CloudRoom room;
        internal int actorNr;
        internal Hashtable actorProperties;

        internal LoadBalancingPeer(LoadBalancingClient client) { this.client = client; }

        /// <summary>Sends an event to the others in the room, or to the given actors only.</summary>
        public bool OpRaiseEvent(byte eventCode, Hashtable customEventContent, bool sendReliable, int[] targetActors)
        {
            // sendReliable is ignored here, while Photon uses it to choose between reliable and
            // unreliable sending.
            Hashtable content = PhotonCloud.Serialize(customEventContent);
            return Send(() => PhotonCloud.RaiseEvent(this, eventCode, content, targetActors));
        }

        internal bool OpSetPropertiesOfActor(Hashtable properties)
        {
            return Send(() => PhotonCloud.SetActorProperties(this, properties));
        }
    }

    /// <summary>
    /// The client: every operation is queued and each answer arrives through OnStatusChanged, OnOperationResponse or
    /// OnEvent on Service() (or the peer's Dispatch/SendOutgoingCommands). These base callbacks keep the state.
    /// </summary>
    public class LoadBalancingClient
    {
        public LoadBalancingPeer loadBalancingPeer { get; private set; }
        public string AppId { get; set; }
        public string AppVersion { get; set; }
        public string MasterServerAddress { get; set; }
        public string UserId { get; set; }
        public string PlayerName { get { return LocalPlayer.Name; } set { LocalPlayer.Name = value; } }
        public ClientState State { get; private set; }
        public DisconnectCause DisconnectedCause { get; private set; }
        public bool IsConnected { get { return State != ClientState.Uninitialized && State != ClientState.Disconnecting && State != ClientState.Disconnected; } }
        public TypedLobby CurrentLobby { get; set; }
        public Room CurrentRoom { get; private set; }
        public Player LocalPlayer { get; private set; }
        public Dictionary<string, RoomInfo> RoomInfoList { get; private set; }
        public string[] AvailableRegions { get; private set; }
        public string[] AvailableRegionsServers { get; private set; }

        /// <summary>
        /// The protocol argument is ignored here, unlike Photon, where it sets the peer's
        /// transport.
        /// </summary>
        public LoadBalancingClient(ConnectionProtocol protocol)
        {
            loadBalancingPeer = new LoadBalancingPeer(this);
            RoomInfoList = new Dictionary<string, RoomInfo>();
            LocalPlayer = CreatePlayer(string.Empty, -1, true, null);
        }

        protected internal virtual Player CreatePlayer(string actorName, int actorNumber, bool isLocal, Hashtable actorProperties)
        {
            return new Player(actorName, actorNumber, isLocal, actorProperties);
        }

        /// <summary>Connects to the master server; once connected the client joins CurrentLobby by itself.</summary>
        public bool Connect()
        {
            // MasterServerAddress, AppId and AppVersion play no part here, while Photon's client
            // connects to that address with that app.
            State = ClientState.ConnectingToMasterserver;
            return loadBalancingPeer.Send(() => loadBalancingPeer.Receive(() => OnStatusChanged(StatusCode.Connect)));
        }

        /// <summary>The in-process cloud has one region only, so this is Connect.</summary>
        public bool ConnectToRegionMaster(string region)
        {
            return Connect();
        }

        public bool ConnectToNameServer()
        {
            State = ClientState.ConnectingToNameServer;
            return loadBalancingPeer.Send(() =>
            {
                loadBalancingPeer.Receive(() => OnStatusChanged(StatusCode.Connect));
                loadBalancingPeer.Receive(() => OnStatusChanged(StatusCode.EncryptionEstablished));
            });
        }

        public bool OpGetRegions()
        {
            return loadBalancingPeer.Send(() => PhotonCloud.GetRegions(loadBalancingPeer));
        }

        public bool OpCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
        {
            if (!IsConnected) return false;
            Hashtable actor = LocalPlayer.ActorProperties();
            return loadBalancingPeer.Send(() => PhotonCloud.CreateRoom(loadBalancingPeer, roomName, roomOptions, typedLobby, actor));
        }

        /// <summary>Joins a room; a positive actorNumber is taken again when it is free (a return to the room).</summary>
        public bool OpJoinRoom(string roomName, int actorNumber = 0)
        {
            if (!IsConnected) return false;
            Hashtable actor = LocalPlayer.ActorProperties();
            return loadBalancingPeer.Send(() => PhotonCloud.JoinRoom(loadBalancingPeer, roomName, actorNumber, actor));
        }

        /// <summary>Leaves the room; the client then returns to the master server and its lobby.</summary>
        public bool OpLeaveRoom()
        {
            if (CurrentRoom == null) return false;
            State = ClientState.Leaving;
            return loadBalancingPeer.Send(() =>
            {
                PhotonCloud.LeaveRoom(loadBalancingPeer);
                loadBalancingPeer.Receive(() => OnStatusChanged(StatusCode.Connect));
            });
        }

        /// <summary>Drops what is not sent yet and leaves the lobby and room at once; Disconnect follows on Service().</summary>
        public void Disconnect()
        {
            if (!IsConnected) return;
            State = ClientState.Disconnecting;
            loadBalancingPeer.ClearOutgoing();
            lock (PhotonCloud.Gate) PhotonCloud.Remove(loadBalancingPeer);
            loadBalancingPeer.Receive(() => OnStatusChanged(StatusCode.Disconnect));
        }

        public void Service()
        {
            while (loadBalancingPeer.DispatchIncomingCommands()) { }
            while (loadBalancingPeer.SendOutgoingCommands()) { }
        }

        public virtual void OnStatusChanged(StatusCode statusCode)
        {
            switch (statusCode)
            {
                case StatusCode.Connect:
                    if (State == ClientState.Disconnecting) break;
                    if (State == ClientState.ConnectingToNameServer) { State = ClientState.ConnectedToNameServer; break; }
                    LeftRoom();
                    State = ClientState.ConnectedToMaster;
                    TypedLobby lobby = CurrentLobby;
                    // The lobby is joined right away here, without the authentication step that
                    // Photon's client performs first.
                    loadBalancingPeer.Send(() => PhotonCloud.JoinLobby(loadBalancingPeer, lobby));
                    break;
                case StatusCode.Disconnect:
                    if (State != ClientState.Disconnecting) break;   // a new connection was started since (Connect)
                    LeftRoom();
                    State = ClientState.Disconnected;
                    break;
            }
        }

        public virtual void OnOperationResponse(OperationResponse operationResponse)
        {
            // A failed response is dropped here and the state stays unchanged, while Photon's
            // client reacts to failed joins, for instance by going back to a lobby or master
            // state.
            if (operationResponse.ReturnCode != 0) return;
            switch (operationResponse.OperationCode)
            {
                case OperationCode.GetRegions:
                    AvailableRegions = (string[])operationResponse[ParameterCode.Region];
                    AvailableRegionsServers = (string[])operationResponse[ParameterCode.Address];
                    break;
                case OperationCode.JoinLobby:
                    State = ClientState.JoinedLobby;
                    break;
                case OperationCode.CreateGame:
                case OperationCode.JoinGame:
                    // A room is entered with a single response here, while Photon's client first
                    // gets a game server address from the master and then connects to it.
                    CurrentRoom = new Room((RoomInfo)operationResponse[ParameterCode.GameProperties], this);
                    CurrentRoom.MasterClientId = (int)operationResponse[ParameterCode.MasterClientId];
                    LocalPlayer.ID = (int)operationResponse[ParameterCode.ActorNr];
                    CurrentRoom.StorePlayer(LocalPlayer);
                    foreach (KeyValuePair<int, Hashtable> actor in (Dictionary<int, Hashtable>)operationResponse[ParameterCode.PlayerProperties])
                    {
                        if (actor.Key != LocalPlayer.ID) AddPlayer(actor.Key, actor.Value);
                    }
                    State = ClientState.Joined;
                    break;
            }
        }

        public virtual void OnEvent(EventData photonEvent)
        {
            switch (photonEvent.Code)
            {
                case EventCode.GameList:
                case EventCode.GameListUpdate:
                    RoomInfoList = (Dictionary<string, RoomInfo>)photonEvent[ParameterCode.GameList];
                    break;
                case EventCode.Join:
                    int joined = (int)photonEvent[ParameterCode.ActorNr];
                    if (CurrentRoom != null && CurrentRoom.GetPlayer(joined) == null) AddPlayer(joined, (Hashtable)photonEvent[ParameterCode.PlayerProperties]);
                    break;
                case EventCode.Leave:
                    if (CurrentRoom == null) break;
                    CurrentRoom.RemovePlayer((int)photonEvent[ParameterCode.ActorNr]);
                    CurrentRoom.MasterClientId = (int)photonEvent[ParameterCode.MasterClientId];
                    break;
                case EventCode.PropertiesChanged:
                    Player player = CurrentRoom == null ? null : CurrentRoom.GetPlayer((int)photonEvent[ParameterCode.TargetActorNr]);
                    if (player != null) player.CacheProperties((Hashtable)photonEvent[ParameterCode.Properties]);
                    break;
            }
        }

        void AddPlayer(int actorNr, Hashtable properties)
        {
            CurrentRoom.StorePlayer(CreatePlayer((string)properties[Player.NameKey], actorNr, false, properties));
        }

        void LeftRoom()
        {
            if (CurrentRoom == null) return;
            CurrentRoom = null;
            LocalPlayer.ID = -1;
            LocalPlayer.RoomReference = null;
        }
    }
}
