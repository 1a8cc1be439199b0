#region Using Directives

using System;

#endregion

namespace ExitGames.Client.Photon.LoadBalancing
{
    /// <summary>
    /// Container class for info about a particular friend
    /// </summary>
    public class FriendInfo
    {
        /// <summary>Name of the player in this room</summary>
        public string Name { 
		// Setters are reachable only from this assembly or subclasses, so outside callers can read
		// these values but not change them.
		get; 
		protected internal set; 
	}
        /// <summary>Shows if the player in this room is online or not.</summary>
        public bool IsOnline { 
		get; 
		protected internal set; 
	}

        /// <summary>The room this player is in. Can be null if not in any room.</summary>
        public string Room { 
		get; 
		protected internal set; 
	}

        /// <summary>If set, flags this player as being in a room.</summary>
        public bool IsInRoom
        {
            get { return !String.IsNullOrEmpty(this.Room); }
        }

        /// <summary>
        /// Returns name, online state and room of this friend as text.
        /// </summary>
        public override string ToString()
        {
            // A null Room prints as empty quotes.
            return string.Format("{0}\t({1})\tin room: '{2}'", Name, (IsOnline ? "on" : "off"), Room);
        } 
    }
}
