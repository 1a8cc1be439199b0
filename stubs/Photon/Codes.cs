// Stands in for Photon LoadBalancing's code tables (OperationCode, EventCode, ParameterCode, ErrorCode) and ClientState.
namespace ExitGames.Client.Photon.LoadBalancing
{
    public class OperationCode
    {
        public const byte GetRegions = 220;
        public const byte JoinLobby = 229;
        public const byte JoinGame = 226;
        public const byte CreateGame = 227;
    }

    public class EventCode
    {
        public const byte GameList = 230;
        public const byte GameListUpdate = 229;
        public const byte Join = 255;
        public const byte Leave = 254;
        public const byte PropertiesChanged = 253;
    }

    public class ParameterCode
    {
        public const byte ActorNr = 254;
        public const byte TargetActorNr = 253;
        public const byte Properties = 251;
        public const byte PlayerProperties = 249;
        public const byte GameProperties = 248;
        public const byte CustomEventContent = 245;
        public const byte GameList = 222;
        public const byte Region = 210;
        public const byte Address = 230;
        public const byte MasterClientId = 203;
    }

    public class ErrorCode
    {
        public const int GameIdAlreadyExists = 32766;
        public const int GameFull = 32765;
        public const int GameClosed = 32764;
        public const int GameDoesNotExist = 32758;
    }

    /// <summary>
    /// Only these states exist here, in an order of their own, so their numeric values do not match
    /// Photon's ClientState.
    /// </summary>
    public enum ClientState
    {
        Uninitialized, ConnectingToNameServer, ConnectedToNameServer, DisconnectingFromNameServer, ConnectingToMasterserver,
        ConnectedToMaster, JoinedLobby, Joined, Leaving, Disconnecting, Disconnected,
    }
}
