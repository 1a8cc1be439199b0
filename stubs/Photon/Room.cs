// Stands in for Photon LoadBalancing's RoomInfo, Room, Player, TypedLobby and RoomOptions.
using System.Collections.Generic;

namespace ExitGames.Client.Photon.LoadBalancing
{
    /// <summary>A room as a lobby lists it: only the properties named for the lobby are in CustomProperties.</summary>
    public class RoomInfo
    {
        public string Name { get; private set; }
        public Hashtable CustomProperties { get; private set; }
        public byte MaxPlayers { get; private set; }
        public int PlayerCount { get; protected set; }

        internal RoomInfo(string name, Hashtable customProperties, byte maxPlayers, int playerCount)
        {
            Name = name;
            CustomProperties = customProperties;
            MaxPlayers = maxPlayers;
            PlayerCount = playerCount;
        }
    }

    /// <summary>The room this client is in, with all its properties and players.</summary>
    public class Room : RoomInfo
    {
        internal readonly LoadBalancingClient client;
        public Dictionary<int, Player> Players { get; private set; }
        public int MasterClientId { get; internal set; }

        internal Room(RoomInfo info, LoadBalancingClient client)
            : base(info.Name, info.CustomProperties, info.MaxPlayers, 0)
        {
            this.client = client;
            Players = new Dictionary<int, Player>();
        }

        public Player GetPlayer(int id)
        {
            Player player;
            Players.TryGetValue(id, out player);
            return player;
        }

        public void StorePlayer(Player player)
        {
            Players[player.ID] = player;
            player.RoomReference = this;
            PlayerCount = Players.Count;
        }

        internal void RemovePlayer(int id)
        {
            Players.Remove(id);
            PlayerCount = Players.Count;
        }
    }

    public class Player
    {
        /// <summary>The actor property that carries the player's name.</summary>
        internal const byte NameKey = 255;

        readonly bool isLocal;
        public int ID { get; internal set; }
        public string Name { get; set; }
        public Hashtable CustomProperties { get; private set; }
        public Room RoomReference { get; protected internal set; }
        public bool IsMasterClient { get { return RoomReference != null && RoomReference.MasterClientId == ID; } }

        protected internal Player(string name, int actorID, bool isLocal, Hashtable actorProperties)
        {
            Name = name;
            ID = actorID;
            this.isLocal = isLocal;
            CustomProperties = new Hashtable();
            CacheProperties(actorProperties);
        }

        /// <summary>Takes over the name and the string-keyed properties that the room sent.</summary>
        public void CacheProperties(Hashtable properties)
        {
            if (properties == null) return;
            if (properties.ContainsKey(NameKey)) Name = (string)properties[NameKey];
            CustomProperties.MergeStringKeys(properties);
            CustomProperties.StripKeysWithNullValues();
        }

        /// <summary>Sets properties (a null value removes one); in a room the other players get them too.</summary>
        public void SetCustomProperties(Hashtable propertiesToSet)
        {
            Hashtable properties = propertiesToSet.StripToStringKeys();
            CustomProperties.Merge(properties);
            CustomProperties.StripKeysWithNullValues();
            if (isLocal && RoomReference != null) RoomReference.client.loadBalancingPeer.OpSetPropertiesOfActor(properties);
        }

        /// <summary>What the room learns of this player when it joins: its properties and its name.</summary>
        internal Hashtable ActorProperties()
        {
            return new Hashtable(CustomProperties) { { NameKey, Name } };
        }
    }

    /// <summary>A lobby, known by its name (the in-process cloud has default lobbies only).</summary>
    public class TypedLobby
    {
        public string Name { get; private set; }

        public TypedLobby(string name, LobbyType type)
        {
            Name = name;
        }
    }

    public class RoomOptions
    {
        public byte MaxPlayers;
        public Hashtable CustomRoomProperties;
        public string[] CustomRoomPropertiesForLobby;
    }
}
