/*
 * Declares the option sets for Photon LoadBalancing connections: how a client authenticates, why
 * it was disconnected, how it joins or creates a room, which lobby kind it uses and how
 * matchmaking picks a room. The byte-backed enums fit in one byte, and DisconnectCause and
 * JoinType count up from zero.
 */
namespace ExitGames.Client.Photon.LoadBalancing
{
    public enum CustomAuthenticationType : byte
    {
        Custom = 0,
        Steam = 1,
        Facebook = 2,
        None = 255,
    }

    public enum DisconnectCause
    {
        None,
        DisconnectByServerUserLimit,
        ExceptionOnConnect,
        DisconnectByServer,
        TimeoutDisconnect,
        Exception,
        InvalidAuthentication,
        MaxCcuReached,
        InvalidRegion,
        OperationNotAllowedInCurrentState,
        CustomAuthenticationFailed,
    }

    public enum JoinMode : byte
    {
        Default = 0,
        CreateIfNotExists = 1,
        Rejoin = 2,
    }

    public enum JoinType
    {
        CreateRoom,
        JoinRoom,
        JoinRandomRoom,
        JoinOrCreateRoom,
    }

    public enum LobbyType : byte
    {
        Default = 0,
        /// <summary>
        /// Value 1 is skipped, so casting the byte 1 to LobbyType yields an unnamed value.
        /// </summary>
        SqlLobby = 2,
        AsyncRandomLobby = 3,
    }

    public enum MatchmakingMode : byte
    {
        FillRoom = 0,
        SerialMatching = 1,
        RandomMatching = 2,
    }
}
