/*
 * Represents one participant in a multiplayer room: a local ActionState machine plus a loose table
 * of game values. Nearly every game value lives in ParamTable under PlayerDataKey keys. The typed
 * properties read it with a default when the key is absent and write to it directly. SetParameters
 * merges an incoming event table into that state, and GetPlayerInfo builds the reverse table with
 * byte keys plus the current ActionState, so the two round-trip. The master client can also raise
 * a leave request aimed at another player.
 */
using System;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using UnityEngine;

namespace ExitGames.Client.MultiplayCode
{ 
    public class MultiplayPlayer : Player
    {
        public const int ALL_PLAYER_IN_ROOM = -1;
        public const int SYNC_TIME_OUT_COUNT = 3000;

        /// <summary>
        /// Stored as a byte; SetParameters and GetPlayerInfo carry it through event tables under
        /// the TargetState key.
        /// </summary>
        public enum ActionStateCode : byte
        {
            Disconnect = 0,
            Connecting,
            GettingRegion,
            OnNameServer,
            InLobby,
            Entering,
            Entered,
            Prepare,
            Ready,
            Waiting,
            InAction,
            EndAction,
            Playing,
            Continue,
            GiveUp,
            GameOver,
            Missing,
            TempMaster,
        }

        public enum CustomPropertiesKey : byte
        {
            UserId,
            ParamsJson,
        }

        /// <summary>
        /// Starts at its default, Disconnect (0), so a new player reads Disconnect until something
        /// assigns a state.
        /// </summary>
        private ActionStateCode _actionstate;

        /// <summary>
        /// ParamTable is created before the SyncKey and LastSymbol setters run, because both write
        /// into it; LastUpdate starts at the current TickCount in milliseconds.
        /// </summary>
        public MultiplayPlayer(string name, int actorNr, bool isLocal, Hashtable playerProperties)
            : base(name, actorNr, isLocal, playerProperties)
        {
            ParamTable = new Hashtable();
            this.SyncKey = string.Empty;
            this.LastSymbol = MultiplayManager.ChatSymbol.SymbolNull;

            LastUpdate = System.Environment.TickCount;
            if (actorNr < 1)
            {
                this.ActionState = ActionStateCode.Disconnect;
            }
        }

        public ActionStateCode ActionState
        {
            get { return _actionstate; }
            // ActionStatePrev and lastStateChange move only on a real change, so assigning the
            // same state twice keeps the earlier previous state and timestamp; for example Ready,
            // then InAction, then InAction again leaves ActionStatePrev at Ready.
            set
            {
                if (_actionstate != value)
                {

                    ActionStatePrev = _actionstate;
                    lastStateChange = Environment.TickCount;
                }

                _actionstate = value;
            }
        }

        public ActionStateCode ActionStatePrev { get; private set; }
        /// <summary>
        /// Environment.TickCount value, in milliseconds, of the most recent ActionState change.
        /// </summary>
        public int lastStateChange { get; set; }


        public int LastUpdate { get; set; }

        public string UserId
        {
            // Reads the custom property whose key is the enum name as text, "UserId"; a non-string
            // value stored there makes the cast throw.
            get { return (string)base.CustomProperties[CustomPropertiesKey.UserId.ToString()]; }
        }
        public string ParamsJson
        {
            get { return (string)base.CustomProperties[CustomPropertiesKey.ParamsJson.ToString()]; }
        }

        /// <summary>
        /// Keys are boxed PlayerDataKey values; GetPlayerInfo relies on that when it casts each key
        /// back.
        /// </summary>
        public Hashtable ParamTable { get; internal set; }		// player data

        public int turn
        {
            // The accessors below share one pattern: a missing key gives a default (0 here), and a
            // present key is unboxed to the exact type, so a value stored as another numeric type
            // throws InvalidCastException.
            get { return (ParamTable.ContainsKey(MultiplayManager.PlayerDataKey.turn)) ? (int)ParamTable[MultiplayManager.PlayerDataKey.turn] : 0; }
            set { ParamTable[(MultiplayManager.PlayerDataKey.turn)] = value; }
        }

        internal string SyncKey
        {
            get { return (ParamTable.ContainsKey(MultiplayManager.PlayerDataKey.SyncKey)) ? (string)ParamTable[MultiplayManager.PlayerDataKey.SyncKey] : string.Empty; }
            set { ParamTable[(MultiplayManager.PlayerDataKey.SyncKey)] = value; }
        }
        public bool isChange
        {
            get { return (ParamTable.ContainsKey(MultiplayManager.PlayerDataKey.isChange)) ? (bool)ParamTable[MultiplayManager.PlayerDataKey.isChange] : false; }
            set { ParamTable[(MultiplayManager.PlayerDataKey.isChange)] = value; }
        }
        public byte action
        {
            get { return (ParamTable.ContainsKey(MultiplayManager.PlayerDataKey.action)) ? (byte)ParamTable[MultiplayManager.PlayerDataKey.action] : (byte)0; }
            set { ParamTable[(MultiplayManager.PlayerDataKey.action)] = value; }
        }

        public Vector3 position
        {
            // A missing position reads as (0, 0, 0).
            get { return (ParamTable.ContainsKey(MultiplayManager.PlayerDataKey.position)) ? (Vector3)ParamTable[MultiplayManager.PlayerDataKey.position] : new Vector3(0, 0); }
            set { ParamTable[(MultiplayManager.PlayerDataKey.position)] = value; }
        }

        public float posX
        {
            get { return (ParamTable.ContainsKey(MultiplayManager.PlayerDataKey.position)) ? position.x : 0; }
            set
            {
                // Hashtable's indexer yields null for a missing key, so this tests whether a
                // position is stored; without one, the new vector gets 0 on the other axes.
                // Example: posX = 5 on an empty table stores (5,0,0), then posY = 2 stores
                // (5,2,0).
                if (ParamTable[MultiplayManager.PlayerDataKey.position] != null)
                {
                    ParamTable[(MultiplayManager.PlayerDataKey.position)] = new Vector3((float)value, ((Vector3)ParamTable[MultiplayManager.PlayerDataKey.position]).y, ((Vector3)ParamTable[MultiplayManager.PlayerDataKey.position]).z);
                }
                else
                {
                    ParamTable[(MultiplayManager.PlayerDataKey.position)] = new Vector3((float)value, (float)0);
                }
            }
        }

        public float posY
        {
            get { return (ParamTable.ContainsKey(MultiplayManager.PlayerDataKey.position)) ? position.y : 0; }
            set
            {
                // Same rule as posX, keeping x and z of any stored position.
                if (ParamTable[MultiplayManager.PlayerDataKey.position] != null)
                {
                    ParamTable[(MultiplayManager.PlayerDataKey.position)] = new Vector3(((Vector3)ParamTable[MultiplayManager.PlayerDataKey.position]).x, (float)value, ((Vector3)ParamTable[MultiplayManager.PlayerDataKey.position]).z);
                }
                else
                {
                    ParamTable[(MultiplayManager.PlayerDataKey.position)] = new Vector3((float)0, (float)value);
                }
            }
        }
        public string DataJson
        {
            get { return (ParamTable.ContainsKey(MultiplayManager.PlayerDataKey.DataJson)) ? (string)ParamTable[MultiplayManager.PlayerDataKey.DataJson] : null; }
            set { ParamTable[(MultiplayManager.PlayerDataKey.DataJson)] = value; }
        }

        internal MultiplayManager.ChatSymbol LastSymbol
        {
            get { return (ParamTable.ContainsKey(MultiplayManager.PlayerDataKey.ChatSymbol)) ? (MultiplayManager.ChatSymbol)ParamTable[MultiplayManager.PlayerDataKey.ChatSymbol] : MultiplayManager.ChatSymbol.SymbolNull; }
            set { ParamTable[(MultiplayManager.PlayerDataKey.ChatSymbol)] = value; }
        }
        internal int activeBudy
        {
            // Reads -1 when no buddy value has been stored.
            get { return (ParamTable.ContainsKey(MultiplayManager.PlayerDataKey.ActiveBuddy)) ? (int)ParamTable[MultiplayManager.PlayerDataKey.ActiveBuddy] : -1; }
            set { ParamTable[(MultiplayManager.PlayerDataKey.ActiveBuddy)] = value; }
        }

        /// <summary>
        /// 受信した自分以外のユーザーパラメータをセットする
        /// </summary>
        // ほかのユーザーなら受け摂ったデータを更新する
        internal void SetParameters(Hashtable customEventContent)
        {
            // Each value is fetched again with the key cast to byte, so the incoming table is
            // expected to have byte keys.
            foreach (MultiplayManager.MultiPlayEventKey k in customEventContent.Keys)
            {
                switch (k)
                {
                    // TargetState is matched before the numeric range test, so it always goes
                    // through the ActionState setter and updates ActionStatePrev on a change.
                    case MultiplayManager.MultiPlayEventKey.TargetState:
                        {
                            this.ActionState = (ActionStateCode)customEventContent[(byte)k];
                        }
                        break;
                    default:
                        {
                            // Event keys below 9 are stored under the PlayerDataKey with the same
                            // number; null values are skipped so an existing entry stays as it
                            // was.
                            if ((byte)k < 9)
                            {
                                if (customEventContent[(byte)k] != null)
                                {
                                    ParamTable[(MultiplayManager.PlayerDataKey)k] = customEventContent[(byte)k];
                                }
                            }
                            else{
                                // Of the higher keys only PosX and PosY are used, through the
                                // setters that rebuild the position vector; the value must be a
                                // boxed float, and any other key is dropped.
                                switch (k)
                                {
                                    case MultiplayManager.MultiPlayEventKey.PosX:
                                        posX = (float)customEventContent[(byte)k];
                                        break;
                                    case MultiplayManager.MultiPlayEventKey.PosY:
                                        posY = (float)customEventContent[(byte)k];
                                        break;
                                }
                            }
                        }
                        break;
                }
            }
        }

        internal Hashtable GetPlayerInfo()
        {
            Hashtable h = new Hashtable();
            // Produces the shape SetParameters reads: each ParamTable entry under its byte key,
            // then the ActionState under TargetState.
            foreach (MultiplayManager.PlayerDataKey k in ParamTable.Keys)
            {
                h.Add((byte)k, ParamTable[k]);
            }
            h.Add((byte)MultiplayManager.MultiPlayEventKey.TargetState, this.ActionState);

            return h;
        }

        //送り先playerのだけ回答を返すため、event送信する必要あり
        internal bool SendRequestKick(Photon.LoadBalancing.LoadBalancingPeer peer, int targetPlayerID)
        {
            // Returns false without sending unless a peer is given, this player is master client,
            // and the target is another player; true only means the RequestLeave event was raised,
            // not that the target has left.
            if (peer == null) return false;
            if (!IsMasterClient) return false;
            if (targetPlayerID == ID) return false;

            Hashtable content;
            content = new Hashtable { { (byte)MultiplayManager.MultiPlayEventKey.TargetID, targetPlayerID } };
            peer.OpRaiseEvent((byte)MultiplayManager.MultiPlayEventCode.RequestLeave, content, true, null);

            return true;
        }

        public void ClearRoomReference()
        {
            // Drops the link to the room; when it is already null nothing changes.
            if (this.RoomReference != null)
            {
                this.RoomReference = null;
            }
        }

        public override string ToString()
        {
            // Layout is ID:'Name':ActionState:LastSymbol:SyncKey, followed by DataJson and the
            // custom properties.
            return string.Format("{0}:'{1}':{2}:{3}:{4} dataJson: {5} PlayerProps: {6}", this.ID, this.Name, this.ActionState, this.LastSymbol, this.SyncKey, this.DataJson, SupportClass.DictionaryToString(this.CustomProperties));
        }


    }
}
