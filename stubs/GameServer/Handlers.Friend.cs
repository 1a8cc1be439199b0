// Stands in for the game's server: the friend, helper and mail calls between players. Each player keeps in
// Account.friend one entry a partner (Friend, Accept_Friend: a request sent and waiting, Not_Friend: a request
// received), and each call changes both sides; the entries sent to the game show the partner as he is now.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Net;

namespace GameServer
{
    partial class Handlers
    {
        // --- friend ---

        Account ByPlayerId(ulong id) => accounts.Values.FirstOrDefault(x => x.player_id == id);

        /// <summary>The partner with his helper unit (the one he set, else his first) and his league frame, and a's relation to him.</summary>
        static FriendData FriendEntry(Account partner, FriendData relation)
        {
            var p = partner.player;
            var chara = p.u_chara.TryGetValue(p.support_chara_no.ToString(), out var c) ? c : p.u_chara.Values.OrderBy(x => x.chara_no).FirstOrDefault() ?? new CharaData();
            return new FriendData(p.player_name, chara)
            {
                player_id = partner.player_id,
                public_id = p.public_id,
                player_rank = p.u_status.player_rank,
                last_access_date = partner.last_login,
                last_login_date = partner.last_login,
                in_date = relation?.in_date ?? default,
                friend_status = relation?.friend_status ?? (uint)FriendStatus.None,
                favorite_flag = relation?.favorite_flag ?? 0,
                rtpvp2_frame_id = LeagueFrame(partner),
            };
        }

        /// <summary>a's partners whose relation is status, as the game's lists key them (by player id).</summary>
        Dictionary<string, FriendData> Partners(Account a, FriendStatus status) => a.friend.Values
            .Where(f => f.friend_status == (uint)status && ByPlayerId(f.player_id) != null)
            .ToDictionary(f => f.player_id.ToString(), f => FriendEntry(ByPlayerId(f.player_id), f));

        static void Relate(Account a, Account partner, FriendStatus status) =>
            a.friend[partner.player_id.ToString()] = new FriendData { player_id = partner.player_id, friend_status = (uint)status, in_date = DateTime.Now };

        /// <summary>Ends the relation between a and the partner on both sides.</summary>
        void Unrelate(Account a, ulong partnerId)
        {
            a.friend.Remove(partnerId.ToString());
            ByPlayerId(partnerId)?.friend.Remove(a.player_id.ToString());
        }

        uint Count(Account a, FriendStatus status) => (uint)a.friend.Values.Count(f => f.friend_status == (uint)status);

        CommonData FriendSearch(JsonElement request, Account a)
        {
            var id = request.GetProperty("public_id").GetUInt64();
            var partner = accounts.Values.FirstOrDefault(x => x.player.public_id == id);
            if (partner == null) return new CommonData { status_code = (int)StatusCode.NoDataPlayerId };
            a.friend.TryGetValue(partner.player_id.ToString(), out var relation);
            return new NetworkManager.ResSearch { search_result = FriendEntry(partner, relation) };
        }

        /// <summary>Sends a request: waiting on a's side, received on the partner's.</summary>
        CommonData FriendRequest(JsonElement request, Account a)
        {
            var partner = ByPlayerId(request.GetProperty("partner_player_id").GetUInt64());
            if (partner == null || partner == a) return new CommonData { status_code = (int)StatusCode.NoDataPlayerId };
            if (a.friend.TryGetValue(partner.player_id.ToString(), out var f))
                return new CommonData { status_code = (int)(f.friend_status == (uint)FriendStatus.Friend ? StatusCode.AlreadyFriend : StatusCode.AlreadyFriendRequest) };
            if (Count(a, FriendStatus.Friend) >= a.player.u_status.friend_list_max) return new CommonData { status_code = (int)StatusCode.FullMyFriendList };
            Relate(a, partner, FriendStatus.Accept_Friend);
            Relate(partner, a, FriendStatus.Not_Friend);
            return new NetworkManager.ResRequest();
        }

        CommonData FriendRequestList(JsonElement request, Account a) => new NetworkManager.ResRequestList { request_list = Partners(a, FriendStatus.Accept_Friend) };

        CommonData FriendAcceptList(JsonElement request, Account a) => new NetworkManager.ResAcceptList { accept_list = Partners(a, FriendStatus.Not_Friend) };

        /// <summary>Accepts a received request: friends on both sides, if both lists have room.</summary>
        CommonData FriendAccept(JsonElement request, Account a)
        {
            var partner = ByPlayerId(request.GetProperty("partner_player_id").GetUInt64());
            if (partner == null || !a.friend.TryGetValue(partner.player_id.ToString(), out var f) || f.friend_status != (uint)FriendStatus.Not_Friend)
                return new CommonData { status_code = (int)StatusCode.NoDataPlayerId };
            if (Count(a, FriendStatus.Friend) >= a.player.u_status.friend_list_max) return new CommonData { status_code = (int)StatusCode.FullMyFriendList };
            if (Count(partner, FriendStatus.Friend) >= partner.player.u_status.friend_list_max) return new CommonData { status_code = (int)StatusCode.FullPartnerFriendList };
            Relate(a, partner, FriendStatus.Friend);
            Relate(partner, a, FriendStatus.Friend);
            return new NetworkManager.ResAccept { friend_new_count = Count(a, FriendStatus.Not_Friend), friend_accept_count = Count(a, FriendStatus.Accept_Friend) };
        }

        /// <summary>Denies received requests.</summary>
        CommonData FriendDeny(JsonElement request, Account a)
        {
            foreach (var id in request.GetProperty("deny_player_id_list").EnumerateArray().Select(x => x.GetUInt64()))
                if (a.friend.TryGetValue(id.ToString(), out var f) && f.friend_status == (uint)FriendStatus.Not_Friend) Unrelate(a, id);
            return new NetworkManager.ResDeny { friend_new_count = Count(a, FriendStatus.Not_Friend), friend_accept_count = Count(a, FriendStatus.Accept_Friend) };
        }

        /// <summary>Takes back requests that a sent.</summary>
        CommonData FriendCancel(JsonElement request, Account a)
        {
            foreach (var id in request.GetProperty("cancel_player_id_list").EnumerateArray().Select(x => x.GetUInt64()))
                if (a.friend.TryGetValue(id.ToString(), out var f) && f.friend_status == (uint)FriendStatus.Accept_Friend) Unrelate(a, id);
            return new NetworkManager.ResCancel();
        }

        CommonData FriendDelete(JsonElement request, Account a)
        {
            var id = request.GetProperty("partner_player_id").GetUInt64();
            if (!a.friend.TryGetValue(id.ToString(), out var f) || f.friend_status != (uint)FriendStatus.Friend) return new CommonData { status_code = (int)StatusCode.NoDataPlayerId };
            Unrelate(a, id);
            return new NetworkManager.ResDelete();
        }

        /// <summary>Marks a friend a favourite (favorite_type 1) or not (any other).</summary>
        CommonData FriendFavorite(JsonElement request, Account a)
        {
            if (!a.friend.TryGetValue(request.GetProperty("partner_player_id").GetUInt64().ToString(), out var f) || f.friend_status != (uint)FriendStatus.Friend)
                return new CommonData { status_code = (int)StatusCode.NoDataPlayerId };
            f.favorite_flag = (byte)(request.GetProperty("favorite_type").GetUInt16() == (int)GameConfig.FriendListFavoriteType.On ? 1 : 0);
            return new NetworkManager.ResFavorite();
        }

        // --- helper ---

        /// <summary>The unit that a shows the others as his helper.</summary>
        CommonData CharaSupport(JsonElement request, Account a)
        {
            var no = request.GetProperty("support_chara_no").GetUInt64();
            if (!a.player.u_chara.ContainsKey(no.ToString())) return new CommonData { status_code = (int)StatusCode.Conflict };
            a.player.support_chara_no = no;
            return new NetworkManager.ResCharaSupport();
        }

        /// <summary>The helpers a can take into a stage: his friends' helper units, then other players' as far as
        /// they have one.</summary>
        CommonData SupportList(JsonElement request, Account a)
        {
            var list = Partners(a, FriendStatus.Friend);
            foreach (var other in accounts.Values.Where(x => x != a && x.player.u_chara.Count > 0 && !list.ContainsKey(x.player_id.ToString())).Take(10))
            {
                a.friend.TryGetValue(other.player_id.ToString(), out var relation);
                list[other.player_id.ToString()] = FriendEntry(other, relation);
            }
            return new NetworkManager.ResSupportList { support_list = list.Where(f => f.Value.chara_id != 0).ToDictionary(f => f.Key, f => f.Value) };
        }

        /// <summary>The tap on a multi-play entry (a mail's invitation, for one): nothing to keep.</summary>
        CommonData TapMulti(JsonElement request, Account a) => new CommonData();

        // --- mail ---

        /// <summary>Stores the mail for its partner, who must be a's friend.</summary>
        CommonData MailSend(JsonElement request, Account a)
        {
            var id = request.GetProperty("partner_player_id").GetUInt64();
            var partner = ByPlayerId(id);
            if (partner == null || !a.friend.TryGetValue(id.ToString(), out var f) || f.friend_status != (uint)FriendStatus.Friend)
                return new CommonData { status_code = (int)StatusCode.NoDataPlayerId };
            string Text(string name) => request.TryGetProperty(name, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : string.Empty;
            var no = accounts.Values.SelectMany(x => x.mail.Values).Select(m => m.mail_no).DefaultIfEmpty(0UL).Max() + 1;
            partner.mail[no.ToString()] = new MailData
            {
                mail_no = no, in_date = DateTime.Now, partner_player_id = a.player_id, message = Text("message"),
                mission_id = request.GetProperty("mission_id").GetUInt32(), room_id = Text("room_id"), room_pass = Text("room_pass"),
                cluster_name = Text("cluster_name"), new_flag = 1,
            };
            return new CommonData();
        }

        /// <summary>protect_type 1 protects the mail, any other value takes the protection off; reading it is
        /// what the protection marks, so the mail is no longer new.</summary>
        CommonData MailProtect(JsonElement request, Account a)
        {
            if (!a.mail.TryGetValue(request.GetProperty("mail_no").GetUInt64().ToString(), out var m)) return new CommonData { status_code = (int)StatusCode.Conflict };
            m.protect_flag = (byte)(request.GetProperty("protect_type").GetUInt32() == 1 ? 1 : 0);
            m.new_flag = 0;
            return new NetworkManager.ResProtect { mail_hash = Hash(a.mail), mail_new_count = (ushort)a.mail.Values.Count(x => x.new_flag != 0) };
        }

        /// <summary>Deletes the listed mails but the protected ones.</summary>
        CommonData MailDelete(JsonElement request, Account a)
        {
            foreach (var no in request.GetProperty("delete_mail_no_list").EnumerateArray().Select(x => x.GetUInt64().ToString()))
                if (a.mail.TryGetValue(no, out var m) && m.protect_flag == 0) a.mail.Remove(no);
            return new NetworkManager.ResMailDelete { mail_hash = Hash(a.mail), mail_new_count = (ushort)a.mail.Values.Count(x => x.new_flag != 0) };
        }
    }
}
