// Stands in for the game's server: the debug API (apidebug/<name>.json) that the debug pages call. Each changes the
// player's state as its request says and answers with the whole player (ResPlayer), which the game stores.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Net;

namespace GameServer
{
    partial class Handlers
    {
        /// <summary>Registers the debug calls beside the others.</summary>
        void AddDebugCalls()
        {
            // A unit that the master data does not hold is refused.
            calls["apidebug/addchara.json"] = (r, a) => r.GetProperty("add_chara_list").EnumerateObject().All(e => Units.ContainsKey(e.Value.GetProperty("chara_id").GetUInt32()))
                ? DebugPlayer(a, () => AddDebugCharas(a, r.GetProperty("add_chara_list"))) : new CommonData { status_code = (int)StatusCode.BadRequest };
            calls["apidebug/modchara.json"] = (r, a) => DebugPlayer(a, () => ModDebugList(a.player.u_chara, r, "mod_chara_list"));
            calls["apidebug/modcharamaterial.json"] = (r, a) => DebugPlayer(a, () => ModDebugList(a.player.u_chara_material, r, "mod_chara_material_list"));
            calls["apidebug/modcharaBook.json"] = (r, a) => DebugPlayer(a, () => ModDebugList(a.player.u_chara_book, r, "add_mod_chara_book_list"));
            calls["apidebug/modmission.json"] = (r, a) => DebugPlayer(a, () => ModDebugList(a.player.u_mission, r, "add_mod_mission_list"));
            calls["apidebug/moditem.json"] = (r, a) => DebugPlayer(a, () => ModDebugItem(a, r.GetProperty("type").GetUInt32(), r.GetProperty("num").GetUInt32()));
            calls["apidebug/modstamina.json"] = (r, a) => DebugPlayer(a, () => a.player.u_status.stamina = r.GetProperty("stamina").GetUInt32());
            // The rank starts at the exp that ends the rank below it; exp added reaches the ranks it ends.
            calls["apidebug/modplayerrank.json"] = (r, a) => DebugPlayer(a, () =>
            {
                var s = a.player.u_status;
                s.player_rank = r.GetProperty("player_rank").GetUInt32();
                s.player_exp = rankTable.FirstOrDefault(t => t.rank == s.player_rank - 1)?.totalExp ?? 0;
            });
            calls["apidebug/addplayerexp.json"] = (r, a) => DebugPlayer(a, () =>
            {
                a.player.u_status.player_exp += r.GetProperty("add_player_exp").GetUInt32();
                RankUp(a.player.u_status);
            });
            calls["apidebug/modpvpenergy.json"] = (r, a) => DebugPlayer(a, () => a.player.u_status.pvp_energy = r.GetProperty("pvp_energy").GetUInt32());
            calls["apidebug/modtutorial.json"] = (r, a) => DebugPlayer(a, () => a.player.tutorial_id = r.GetProperty("tutorial_id").GetInt32());
            calls["apidebug/modfirstplay.json"] = (r, a) => DebugPlayer(a, () => a.player.first_play_flag = r.GetProperty("first_play_flag").GetBoolean());
            calls["apidebug/modgticket.json"] = (r, a) => DebugPlayer(a, () =>
            {
                var id = r.GetProperty("g_ticket_id").GetUInt32();
                a.player.u_g_ticket[id.ToString()] = new GashaTicketPossessData { g_ticket_id = id, g_ticket_num = r.GetProperty("g_ticket_num").GetUInt32() };
            });
            calls["apidebug/modpvppoint.json"] = (r, a) => DebugPlayer(a, () =>
            {
                var id = r.GetProperty("pvp_id").GetUInt32();
                if (!a.player.u_pvp.TryGetValue(id.ToString(), out var pvp)) a.player.u_pvp[id.ToString()] = pvp = new PlayerPvPData { pvp_id = id };
                pvp.pvp_point = r.GetProperty("pvp_point").GetUInt32();
            });
            // The league record of the cycle takes the counts, points, title and final status asked for.
            calls["apidebug/modrtpvp2.json"] = (r, a) => DebugPlayer(a, () =>
            {
                var record = StringUtil.Deserialize<RtPvP2Data>(r.GetRawText(), true);
                record.final_status = r.GetProperty("rtpvp2_final_status").GetByte();
                if (a.rtpvp2.TryGetValue(record.rtpvp2_id.ToString(), out var old)) (record.ranking, record.total_win_count, record.final_count) = (old.ranking, old.total_win_count, old.final_count);
                a.rtpvp2[record.rtpvp2_id.ToString()] = record;
            });
            calls["apidebug/resetgasha.json"] = (r, a) => DebugPlayer(a, () =>
            {
                a.player.u_gasha_rare_counter_each.Clear();
                a.player.u_gasha_stepup.Clear();
                a.player.u_gasha_free.Clear();
            });
            calls["apidebug/addbox.json"] = (r, a) =>
            {
                foreach (var e in StringUtil.Deserialize<Dictionary<string, EventInfoData>>(r.GetProperty("add_box_list").GetRawText(), true).Values)
                    AddBox(a, new BoxData(e), "Debug");
                return new NetworkManager.ResDebugAddBox { box_hash = Hash(a.box), box_count = (uint)Untaken(a).Count };
            };
            // A request to the player from the first other player on the server who is not its partner yet; none left:
            // refused.
            calls["apidebug/addfriendrequest.json"] = (r, a) =>
            {
                var other = accounts.Values.FirstOrDefault(o => o != a && !a.friend.ContainsKey(o.player_id.ToString()));
                if (other == null) return new CommonData { status_code = (int)StatusCode.NoDataPlayerId };
                Relate(other, a, FriendStatus.Accept_Friend);
                Relate(a, other, FriendStatus.Not_Friend);
                return new NetworkManager.ResAddFriendRequest { friend_accept_count = Count(a, FriendStatus.Accept_Friend) };
            };
            // The helper's points wait for the next login's date, which reports and credits them.
            calls["apidebug/addsupportpassive.json"] = (r, a) =>
            {
                a.support_passive.AddRange(r.GetProperty("add_friend_point_list").EnumerateArray().Select(p => p.GetUInt32()));
                return new CommonData();
            };
            calls["apidebug/delplayer.json"] = (r, a) =>
            {
                accounts.Remove(a.uuid);
                return new CommonData();
            };
            calls["apidebug/modlogincount.json"] = (r, a) => DebugPlayer(a, () =>
            {
                a.login_total_count = r.GetProperty("login_total_count").GetUInt32();
                a.login_continuity_count = r.GetProperty("login_continuity_count").GetUInt32();
            });
        }

        CommonData DebugPlayer(Account a, System.Action change)
        {
            change();
            return Player(default, a);
        }

        /// <summary>Each listed unit becomes num units of the player's, numbered after the last.</summary>
        void AddDebugCharas(Account a, JsonElement list)
        {
            foreach (var e in list.EnumerateObject())
                for (uint i = 0; i < e.Value.GetProperty("num").GetUInt32(); i++)
                {
                    var chara = StringUtil.Deserialize<CharaData>(e.Value.GetRawText(), true);
                    chara.chara_no = NextCharaNo(a);
                    a.player.u_chara[chara.chara_no.ToString()] = chara;
                }
        }

        /// <summary>Each listed entry replaces the player's entry of its key.</summary>
        static void ModDebugList<T>(Dictionary<string, T> table, JsonElement request, string name)
        {
            foreach (var e in request.GetProperty(name).EnumerateObject())
                table[e.Name] = StringUtil.Deserialize<T>(e.Value.GetRawText(), true);
        }

        /// <summary>Sets the count of an item, by the debug page's item types: 2 jewels (free), 3 normal, 4 rare and
        /// 5 special gems, 6 coin, 7 friend points, 8 gacha tickets.</summary>
        void ModDebugItem(Account a, uint type, uint num)
        {
            var s = a.player.u_status;
            switch ((GameConfig.PresentItemType)type)
            {
                case GameConfig.PresentItemType.Jewel: s.stone_free = num; break;
                case GameConfig.PresentItemType.Gem: s.jewel_normal = num; break;
                case GameConfig.PresentItemType.Gem_Rare: s.jewel_rare = num; break;
                case GameConfig.PresentItemType.Gem_Special: s.jewel_special = num; break;
                case GameConfig.PresentItemType.Coin: s.coin = num; break;
                case GameConfig.PresentItemType.FriendPoint: s.friend_point = num; break;
                // The tickets that the ticket gachas take.
                case GameConfig.PresentItemType.GashaTicket:
                    foreach (var id in Master.m_gasha_g_ticket.Values.SelectMany(g => new[] { g.type1_g_ticket_id, g.type2_g_ticket_id }).Distinct())
                        a.player.u_g_ticket[id.ToString()] = new GashaTicketPossessData { g_ticket_id = id, g_ticket_num = num };
                    break;
            }
        }
    }
}
