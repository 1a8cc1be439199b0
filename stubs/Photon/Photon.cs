// Stands in for Photon's client core (ExitGames.Client.Photon): Hashtable, the status codes, operation responses,
// events and the peer. No network: the peer queues its operations and callbacks, and PhotonCloud answers them in process.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ExitGames.Client.Photon
{
    /// <summary>Photon's Hashtable: a dictionary whose indexer gives null for a missing key.</summary>
    public class Hashtable : Dictionary<object, object>
    {
        public Hashtable() { }
        public Hashtable(IDictionary<object, object> source) : base(source) { }

        public new object this[object key]
        {
            get { object value; TryGetValue(key, out value); return value; }
            set { base[key] = value; }
        }
    }

    public enum StatusCode
    {
        Connect, Disconnect, Exception, ExceptionOnConnect, ExceptionOnReceive, TimeoutDisconnect, DisconnectByServer,
        EncryptionEstablished,
    }

    public enum ConnectionProtocol : byte { Udp, Tcp }

    public class OperationResponse
    {
        public byte OperationCode;
        public short ReturnCode;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
        public object this[byte parameterCode] { get { object v; Parameters.TryGetValue(parameterCode, out v); return v; } }
    }

    public class EventData
    {
        public byte Code;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
        public object this[byte parameterCode] { get { object v; Parameters.TryGetValue(parameterCode, out v); return v; } }
    }

    public class SupportClass
    {
        public static string DictionaryToString(IDictionary dictionary)
        {
            if (dictionary == null) return "null";
            return "{" + string.Join(", ", dictionary.Keys.Cast<object>().Select(k => k + "=" + dictionary[k])) + "}";
        }
    }

    /// <summary>
    /// The connection: operations wait in the outgoing queue until SendOutgoingCommands hands them to the in-process
    /// cloud; what the cloud answers waits in the incoming queue until DispatchIncomingCommands calls it back.
    /// </summary>
    public class PhotonPeer
    {
        readonly Queue<Action> incoming = new Queue<Action>();
        readonly Queue<Action> outgoing = new Queue<Action>();

        /// <summary>No network lies between the clients, so the round trip takes no time.</summary>
        public int RoundTripTime { get { return 0; } }

        internal bool Send(Action operation) { lock (outgoing) outgoing.Enqueue(operation); return true; }
        internal void Receive(Action callback) { lock (incoming) incoming.Enqueue(callback); }
        internal void ClearOutgoing() { lock (outgoing) outgoing.Clear(); }

        /// <summary>Calls back one received message; false when none was waiting.</summary>
        public bool DispatchIncomingCommands()
        {
            Action callback;
            lock (incoming)
            {
                if (incoming.Count == 0) return false;
                callback = incoming.Dequeue();
            }
            callback();
            return true;
        }

        /// <summary>Hands every queued operation to the cloud; false: nothing is left to send.</summary>
        public bool SendOutgoingCommands()
        {
            Action[] operations;
            lock (outgoing) { operations = outgoing.ToArray(); outgoing.Clear(); }
            lock (LoadBalancing.PhotonCloud.Gate) foreach (Action operation in operations) operation();
            return false;
        }
    }
}
