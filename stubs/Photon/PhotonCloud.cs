// Stands in for the Photon server, which is not rebuilt: the lobbies and rooms of all the clients in this process.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ExitGames.Client.Photon.LoadBalancing
{
    /// <summary>
    /// The in-process cloud. A peer's operations run here, under Gate, when it sends them; the answers and events go
    /// into the incoming queue of each peer concerned and reach its client on that client's Service().
    /// </summary>
    internal static class PhotonCloud
    {
        internal static readonly object Gate = new object();
        static readonly Dictionary<string, CloudRoom> rooms = new Dictionary<string, CloudRoom>();
        static readonly List<LoadBalancingPeer> inLobbies = new List<LoadBalancingPeer>();

        internal class CloudRoom
        {
            public string Name, Lobby;
            public Hashtable Properties;
            public string[] LobbyProperties;
            public byte MaxPlayers;
            public int MasterClientId, LastActorNr;
            public readonly SortedDictionary<int, LoadBalancingPeer> Actors = new SortedDictionary<int, LoadBalancingPeer>();

            /// <summary>The room as its players see it, or as the lobby lists it (with the lobby's properties only).</summary>
            public RoomInfo Info(bool forLobby)
            {
                Hashtable shown = new Hashtable();
                foreach (KeyValuePair<object, object> p in Properties)
                {
                    if (!forLobby || (LobbyProperties != null && LobbyProperties.Contains(p.Key as string))) shown[p.Key] = p.Value;
                }
                return new RoomInfo(Name, shown, MaxPlayers, Actors.Count);
            }
        }

        /// <summary>Copies a table as the wire would: an enum key or value arrives as its underlying number.</summary>
        internal static Hashtable Serialize(Hashtable table)
        {
            if (table == null) return null;
            Hashtable copy = new Hashtable();
            foreach (KeyValuePair<object, object> entry in table) copy[Plain(entry.Key)] = Plain(entry.Value);
            return copy;
        }

        static object Plain(object value)
        {
            return value is Enum ? Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType())) : value;
        }

        static void Respond(LoadBalancingPeer peer, byte operationCode, short returnCode, Dictionary<byte, object> parameters = null)
        {
            OperationResponse response = new OperationResponse { OperationCode = operationCode, ReturnCode = returnCode };
            if (parameters != null) response.Parameters = parameters;
            peer.Receive(() => peer.client.OnOperationResponse(response));
        }

        static void Raise(LoadBalancingPeer peer, byte code, Dictionary<byte, object> parameters)
        {
            EventData data = new EventData { Code = code, Parameters = parameters };
            peer.Receive(() => peer.client.OnEvent(data));
        }

        /// <summary>One region, named as the game looks for it, on this machine.</summary>
        internal static void GetRegions(LoadBalancingPeer peer)
        {
            // This stub always answers with one region and a local address, whatever the
            // application asks for, whereas the real Photon name server lists the regions it
            // serves and the master server address of each.
            Respond(peer, OperationCode.GetRegions, 0, new Dictionary<byte, object> {
                { ParameterCode.Region, new[] { "jp" } }, { ParameterCode.Address, new[] { "localhost:5055" } } });
        }

        internal static void JoinLobby(LoadBalancingPeer peer, TypedLobby lobby)
        {
            peer.lobby = lobby == null ? string.Empty : lobby.Name;
            if (!inLobbies.Contains(peer)) inLobbies.Add(peer);
            Respond(peer, OperationCode.JoinLobby, 0);
            Raise(peer, EventCode.GameList, new Dictionary<byte, object> { { ParameterCode.GameList, List(peer.lobby) } });
        }

        static Dictionary<string, RoomInfo> List(string lobby)
        {
            return rooms.Values.Where(r => r.Lobby == lobby).ToDictionary(r => r.Name, r => r.Info(true));
        }

        static void ListChanged(string lobby)
        {
            foreach (LoadBalancingPeer peer in inLobbies)
            {
                if (peer.lobby == lobby) Raise(peer, EventCode.GameListUpdate, new Dictionary<byte, object> { { ParameterCode.GameList, List(lobby) } });
            }
        }

        internal static void CreateRoom(LoadBalancingPeer peer, string name, RoomOptions options, TypedLobby lobby, Hashtable actor)
        {
            if (rooms.ContainsKey(name)) { Respond(peer, OperationCode.CreateGame, ErrorCode.GameIdAlreadyExists); return; }
            CloudRoom room = new CloudRoom {
                Name = name, Lobby = lobby == null ? string.Empty : lobby.Name, MaxPlayers = options.MaxPlayers,
                Properties = options.CustomRoomProperties == null ? new Hashtable() : options.CustomRoomProperties.StripToStringKeys(),
                LobbyProperties = options.CustomRoomPropertiesForLobby };
            rooms[name] = room;
            Enter(peer, room, 0, actor, OperationCode.CreateGame);
        }

        internal static void JoinRoom(LoadBalancingPeer peer, string name, int actorNr, Hashtable actor)
        {
            CloudRoom room;
            if (!rooms.TryGetValue(name, out room)) Respond(peer, OperationCode.JoinGame, ErrorCode.GameDoesNotExist);
            else if (room.MaxPlayers > 0 && room.Actors.Count >= room.MaxPlayers) Respond(peer, OperationCode.JoinGame, ErrorCode.GameFull);
            else Enter(peer, room, actorNr, actor, OperationCode.JoinGame);
        }

        static void Enter(LoadBalancingPeer peer, CloudRoom room, int actorNr, Hashtable actor, byte operationCode)
        {
            Remove(peer);
            if (actorNr <= 0 || room.Actors.ContainsKey(actorNr)) actorNr = room.LastActorNr + 1;
            room.LastActorNr = Math.Max(room.LastActorNr, actorNr);
            if (room.Actors.Count == 0) room.MasterClientId = actorNr;
            room.Actors[actorNr] = peer;
            peer.room = room;
            peer.actorNr = actorNr;
            peer.actorProperties = actor;
            Respond(peer, operationCode, 0, new Dictionary<byte, object> {
                { ParameterCode.ActorNr, actorNr }, { ParameterCode.MasterClientId, room.MasterClientId },
                { ParameterCode.GameProperties, room.Info(false) },
                { ParameterCode.PlayerProperties, room.Actors.ToDictionary(a => a.Key, a => new Hashtable(a.Value.actorProperties)) } });
            foreach (LoadBalancingPeer member in room.Actors.Values)
            {
                Raise(member, EventCode.Join, new Dictionary<byte, object> { { ParameterCode.ActorNr, actorNr }, { ParameterCode.PlayerProperties, new Hashtable(actor) } });
            }
            ListChanged(room.Lobby);
        }

        internal static void LeaveRoom(LoadBalancingPeer peer)
        {
            CloudRoom room = peer.room;
            if (room == null) return;
            room.Actors.Remove(peer.actorNr);
            peer.room = null;
            if (room.Actors.Count == 0)
            {
                rooms.Remove(room.Name);
            }
            else
            {
                // The player with the lowest actor number takes over from a master client that left.
                if (room.MasterClientId == peer.actorNr) room.MasterClientId = room.Actors.Keys.First();
                foreach (LoadBalancingPeer member in room.Actors.Values)
                {
                    Raise(member, EventCode.Leave, new Dictionary<byte, object> { { ParameterCode.ActorNr, peer.actorNr }, { ParameterCode.MasterClientId, room.MasterClientId } });
                }
            }
            ListChanged(room.Lobby);
        }

        /// <summary>Takes the connection out of its lobby and its room.</summary>
        internal static void Remove(LoadBalancingPeer peer)
        {
            inLobbies.Remove(peer);
            peer.lobby = null;
            LeaveRoom(peer);
        }

        internal static void RaiseEvent(LoadBalancingPeer peer, byte eventCode, Hashtable content, int[] targetActors)
        {
            if (peer.room == null) return;
            foreach (KeyValuePair<int, LoadBalancingPeer> member in peer.room.Actors)
            {
                if (targetActors == null ? member.Value == peer : Array.IndexOf(targetActors, member.Key) < 0) continue;
                Raise(member.Value, eventCode, new Dictionary<byte, object> {
                    { ParameterCode.ActorNr, peer.actorNr }, { ParameterCode.CustomEventContent, content == null ? null : new Hashtable(content) } });
            }
        }

        internal static void SetActorProperties(LoadBalancingPeer peer, Hashtable properties)
        {
            if (peer.room == null) return;
            peer.actorProperties.Merge(properties);
            peer.actorProperties.StripKeysWithNullValues();
            foreach (LoadBalancingPeer member in peer.room.Actors.Values)
            {
                if (member != peer) Raise(member, EventCode.PropertiesChanged, new Dictionary<byte, object> { { ParameterCode.TargetActorNr, peer.actorNr }, { ParameterCode.Properties, new Hashtable(properties) } });
            }
        }
    }
}
