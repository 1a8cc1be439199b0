/*
 * Two clients connect to a local server and wait in a lobby. One creates a room, the other lists
 * and joins it, and then position, chat and info events are exchanged and checked on the receiving
 * side. NewClient gives each client a user-id custom property. Pump services both clients in turn
 * until a condition holds, so each step waits for network replies instead of sleeping. The finally
 * block disconnects both clients and services them once, then clears room state that other tests
 * in the collection share.
 */
using System;
using ExitGames.Client.MultiplayCode;
using ExitGames.Client.Photon;
using Xunit;

/// <summary>
/// Tests in the same xUnit collection never run in parallel, so the static room state is not
/// touched by two tests at once.
/// </summary>
[Collection("Singletons")]
public class MultiplayTests
{
    static MultiplayClient NewClient(string userId, string name)
    {
        var client = new MultiplayClient("app", "1.0", "localhost:5055", userId, name, null, 1000, false);
        // The key is the enum member's name; the other player's view of this client reports this
        // value as UserId, as the join check asserts.
        client.LocalPlayer.SetCustomProperties(new Hashtable { { MultiplayPlayer.CustomPropertiesKey.UserId.ToString(), userId } });
        return client;
    }

    static void Pump(Func<bool> done, params MultiplayClient[] clients)
    {
        // At most 50 rounds, each servicing every client once; the assert after the loop turns a
        // timeout into a test failure instead of a hang.
        for (int i = 0; i < 50 && !done(); i++) foreach (MultiplayClient c in clients) c.Service();
        Assert.True(done());
    }

    /// <summary>Real-time multiplay: a room made in a lobby is listed and joined, and position, chat and info events reach the other player.</summary>
    [Fact]
    public void RoomIsListedJoinedAndEventsReachTheOtherPlayer()
    {
        MultiplayClient host = NewClient("101", "Alice"), guest = NewClient("202", "Bob");
        try
        {
            host.ExcuteConnect("_mptest");
            guest.ExcuteConnect("_mptest");
            Pump(() => host.LocalMultiPlayer.ActionState == MultiplayPlayer.ActionStateCode.InLobby
                && guest.LocalMultiPlayer.ActionState == MultiplayPlayer.ActionStateCode.InLobby, host, guest);

            // The listed room reports rank 7, which appears only in this name, so the listing data
            // is read back from it.
            string roomName = MultiplayManager.ROOM_NAME_PREFIX + "_u101_r7_";
            host.SetCreateRoom(roomName, 2, null, "come along");
            Pump(() => guest.RoomInfoList.ContainsKey(roomName) && host.CreateRoomResponse != null, host, guest);
            Assert.Equal((short)0, host.CreateRoomResponse);
            Assert.True(host.IsCreateRoomPlayer);
            MultiplayManager.RoomInfoData listed = MultiplayManager.GetRoomInfoData(guest.RoomInfoList[roomName]);
            // A null password lists as empty, and the host alone gives a count of 1 out of the
            // maximum of 2.
            Assert.Equal((101ul, 7u, "Alice", "come along", "", 1, 2), (listed.player_id, listed.player_rank, listed.player_name, listed.comment, listed.password, listed.playerCount, listed.maxPlayers));

            Assert.True(guest.SetJoinRoom(guest.RoomInfoList[roomName], null));
            // Both sides must settle: the guest needs a current room, and the host must see the
            // second player.
            Pump(() => guest.CurrentRoom != null && host.CurrentRoom.Players.Count == 2, host, guest);
            var hostSeen = (MultiplayPlayer)guest.CurrentRoom.GetPlayer(host.LocalPlayer.ID);
            Assert.Equal(("Alice", "101"), (hostSeen.Name, hostSeen.UserId));

            host.LocalMultiPlayer.posX = 3.5f;
            host.LocalMultiPlayer.posY = -2f;
            host.SendPlayerPosition(host.LocalMultiPlayer, true);
            guest.SendChatSymbol(MultiplayManager.ChatSymbol.Symbol02);
            MultiplayPlayer infoFrom = null;
            // The handler is set before SetInfoData so the info event cannot arrive unobserved.
            guest.OnReceiveInfo = (player, table) => infoFrom = player;
            // Per the asserts below, the first state appears on the guest's view of the host, and
            // the second appears on the guest's own player.
            host.SetInfoData(new Hashtable(), MultiplayPlayer.ActionStateCode.EndAction, MultiplayPlayer.ActionStateCode.Playing);
            Pump(() => infoFrom != null && host.ChatLogs.Count == 1, host, guest);

            Assert.Equal((3.5f, -2f), (hostSeen.posX, hostSeen.posY));
            MultiplayClient.ChatData chat = host.ChatLogs.Peek();
            Assert.Equal((guest.LocalPlayer.ID, MultiplayManager.ChatSymbol.Symbol02), (chat.SenderId, chat.Symbol));
            // The callback receives the same player object the room holds, not a separate copy.
            Assert.Same(hostSeen, infoFrom);
            Assert.Equal(MultiplayPlayer.ActionStateCode.EndAction, hostSeen.ActionState);
            Assert.Equal(MultiplayPlayer.ActionStateCode.Playing, ((MultiplayPlayer)guest.CurrentRoom.GetPlayer(guest.LocalPlayer.ID)).ActionState);
        }
        finally
        {
            host.ExecuteDisconnect();
            guest.ExecuteDisconnect();
            // One more service call per client sends the queued disconnects.
            host.Service();
            guest.Service();
            host.CleanPlayerInfo(); // the room name and id are static: leave them empty for whoever comes next
        }
    }
}
