// Stands in for the game's server: the gacha draws beside the rare one (friend, step-up, event, ticket, free,
// tutorial). Each checks the draw against the startup tables and the player's counters, spends what its kind costs
// and adds units drawn from its list, each as likely (the rates are the server's). A draw that the game's data should
// not have offered, or that the player cannot pay for, means the game's data differs from the server's (Conflict).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;
using Net;

namespace GameServer
{
    partial class Handlers
    {
        /// <summary>Friend gacha id, ticket gacha id → the chara ids it draws from (the rare gachas' lists are gashaRare).</summary>
        static readonly Dictionary<string, uint[]> gashaFriend = DrawLists("gashafriend.json"), gashaTicket = DrawLists("gashaticket.json");

        static Dictionary<string, uint[]> DrawLists(string file) =>
            StringUtil.Deserialize<Dictionary<string, uint[]>>(DataFile(file), true);

        /// <summary>Friend points, once_consume_num a draw.</summary>
        CommonData GashaFriend(JsonElement request, Account a)
        {
            var s = a.player.u_status;
            var id = request.GetProperty("gasha_friend_id").GetUInt32().ToString();
            var count = request.GetProperty("gasha_count").GetUInt32();
            var cost = request.GetProperty("consume_friend_point").GetUInt32();
            if (!Master.m_gasha_friend.TryGetValue(id, out var row) || !IsOpen(row.op_date, row.ed_date)) return new CommonData { status_code = (int)StatusCode.NotOpenGasha };
            if (cost != row.once_consume_num * count || s.friend_point < cost) return new CommonData { status_code = (int)StatusCode.Conflict };
            s.friend_point -= cost;
            return new NetworkManager.ResFriend { item_save_info = Draw(a, gashaFriend[id], count, out var drawn), gacha_event_info = drawn };
        }

        /// <summary>The event, event one-multi, daily and single gachas: jewels, within each type's limit (a number of
        /// draws in all, or of plays a day).</summary>
        CommonData GashaEvent(JsonElement request, Account a)
        {
            var types = new[] { SelectGashaData.GashaType.Event, SelectGashaData.GashaType.EventOneMulti, SelectGashaData.GashaType.DailySingle,
                SelectGashaData.GashaType.DailyEventOneMulti, SelectGashaData.GashaType.Single };
            if (!RareRow(request, types, out var row, out var refused)) return refused;
            var count = request.GetProperty("gasha_count").GetUInt32();
            var counter = Counter(a, row.gasha_rare_id);
            var type = (SelectGashaData.GashaType)row.gasha_rare_type;
            bool daily = type == SelectGashaData.GashaType.DailySingle || type == SelectGashaData.GashaType.DailyEventOneMulti;
            bool limited = type == SelectGashaData.GashaType.EventOneMulti || type == SelectGashaData.GashaType.Single;
            if (daily && counter.up_date == DateTime.Now.Date && counter.counter_daily >= row.continuity_count_limit
                || limited && counter.counter_all + count > (uint)row.continuity_count * row.continuity_count_limit
                || !Spend(a, request))
                return new CommonData { status_code = (int)StatusCode.Conflict };
            Count(a, counter, count);
            return new NetworkManager.ResEvent
            {
                item_save_info = Draw(a, gashaRare[row.gasha_rare_id.ToString()], count, out var drawn), gacha_event_info = drawn,
                gacha_bonus_event_info = new Dictionary<string, EventInfoData>(), gacha_addtion_event_info = new Dictionary<string, EventInfoData>(),
                u_gasha_rare_counter_each = new Dictionary<string, GashaRareCounterEachData> { [row.gasha_rare_id.ToString()] = counter },
                box_hash = Hash(a.box), box_count = (uint)a.box.Values.Count(b => b.pflag == 0),
            };
        }

        /// <summary>The step-up gacha: the rare gacha of the player's step, for jewels; the player goes a step on, until
        /// the steps have gone round loop_count_limit times.</summary>
        CommonData GashaStepUp(JsonElement request, Account a)
        {
            if (!RareRow(request, new[] { SelectGashaData.GashaType.Stepup }, out var row, out var refused)) return refused;
            var id = request.GetProperty("gasha_stepup_id").GetUInt16();
            var count = request.GetProperty("gasha_count").GetUInt32();
            if (!Master.m_gasha_stepup.TryGetValue(id.ToString(), out var stepup) || !IsOpen(stepup.op_date, stepup.ed_date)) return new CommonData { status_code = (int)StatusCode.NotOpenGasha };
            var steps = stepup.gasha_rare_ids.Split(',');
            if (!a.player.u_gasha_stepup.TryGetValue(id.ToString(), out var user)) user = new GashaUserStepupData { gasha_stepup_id = id };
            if (stepup.loop_count_limit > 0 && user.stepup_count >= stepup.loop_count_limit * steps.Length
                || steps[user.stepup_count % steps.Length] != row.gasha_rare_id.ToString() || !Spend(a, request))
                return new CommonData { status_code = (int)StatusCode.Conflict };
            user.stepup_count++;
            a.player.u_gasha_stepup[id.ToString()] = user;
            var counter = Counter(a, row.gasha_rare_id);
            Count(a, counter, 1);
            return new NetworkManager.ResStepUp
            {
                item_save_info = Draw(a, gashaRare[row.gasha_rare_id.ToString()], count, out var drawn), gacha_event_info = drawn,
                gacha_bonus_event_info = new Dictionary<string, EventInfoData>(), gacha_addtion_event_info = new Dictionary<string, EventInfoData>(),
                u_gasha_rare_counter_each = new Dictionary<string, GashaRareCounterEachData> { [row.gasha_rare_id.ToString()] = counter },
                u_gasha_stepup = new Dictionary<string, GashaUserStepupData> { [id.ToString()] = user },
                box_hash = Hash(a.box), box_count = (uint)a.box.Values.Count(b => b.pflag == 0),
            };
        }

        /// <summary>The daily free gacha: one unit, once a day, from its base gacha, or from its change gacha on the
        /// last draw of each rotation.</summary>
        CommonData GashaFree(JsonElement request, Account a)
        {
            if (!RareRow(request, new[] { SelectGashaData.GashaType.DailyFree }, out var row, out var refused)) return refused;
            var id = request.GetProperty("gasha_free_id").GetUInt16();
            if (!Master.m_gasha_free.TryGetValue(id.ToString(), out var free) || !IsOpen(free.op_date, free.ed_date)) return new CommonData { status_code = (int)StatusCode.NotOpenGasha };
            if (!a.player.u_gasha_free.TryGetValue(id.ToString(), out var user)) user = new GashaUserFreeData { gasha_free_id = id };
            var today = new[] { free.base_gasha_rare_id, free.change_gasha_rare_id }.Any(r => Counter(a, r).up_date == DateTime.Now.Date);
            var turn = user.counter % free.rotation_num == free.rotation_num - 1 ? free.change_gasha_rare_id : free.base_gasha_rare_id;
            if (today || row.gasha_rare_id != turn) return new CommonData { status_code = (int)StatusCode.Conflict };
            user.counter++;
            a.player.u_gasha_free[id.ToString()] = user;
            var counter = Counter(a, row.gasha_rare_id);
            Count(a, counter, 1);
            return new NetworkManager.ResFree
            {
                item_save_info = Draw(a, gashaRare[row.gasha_rare_id.ToString()], 1, out var drawn), gacha_event_info = drawn,
                gacha_bonus_event_info = new Dictionary<string, EventInfoData>(), gacha_addtion_event_info = new Dictionary<string, EventInfoData>(),
                u_gasha_rare_counter_each = new Dictionary<string, GashaRareCounterEachData> { [row.gasha_rare_id.ToString()] = counter },
                u_gasha_free = new Dictionary<string, GashaUserFreeData> { [id.ToString()] = user },
                box_hash = Hash(a.box), box_count = (uint)a.box.Values.Count(b => b.pflag == 0),
            };
        }

        /// <summary>The ticket gacha: one unit for the tickets of one of its two kinds.</summary>
        CommonData GashaTicket(JsonElement request, Account a)
        {
            var id = request.GetProperty("gasha_g_ticket_id").GetUInt16().ToString();
            var ticket = request.GetProperty("g_ticket_id").GetUInt32();
            var cost = request.GetProperty("consume_g_ticket_num").GetUInt16();
            if (!Master.m_gasha_g_ticket.TryGetValue(id, out var row) || !IsOpen(row.op_date, row.ed_date)) return new CommonData { status_code = (int)StatusCode.NotOpenGasha };
            var held = a.player.u_g_ticket.GetValueOrDefault(ticket.ToString());
            if (!row.GetSheets().Any(t => t.type_g_ticket_id == ticket && t.type_once_consume_num == cost) || held == null || held.g_ticket_num < cost)
                return new CommonData { status_code = (int)StatusCode.Conflict };
            held.g_ticket_num -= cost;
            var saved = Draw(a, gashaTicket[id], 1, out var drawn);
            saved.u_g_ticket[ticket.ToString()] = held;
            return new NetworkManager.ResTicket { item_save_info = saved, gacha_event_info = drawn };
        }

        /// <summary>The tutorial's gacha: as the rare one, for its price in jewels.</summary>
        CommonData GashaTutorial(JsonElement request, Account a)
        {
            if (!RareRow(request, new[] { SelectGashaData.GashaType.Tutorial }, out var row, out var refused)) return refused;
            if (!Spend(a, request)) return new CommonData { status_code = (int)StatusCode.Conflict };
            var counter = Counter(a, row.gasha_rare_id);
            Count(a, counter, request.GetProperty("gasha_count").GetUInt32());
            return new NetworkManager.ResTutorialGasha
            {
                item_save_info = Draw(a, gashaRare[row.gasha_rare_id.ToString()], request.GetProperty("gasha_count").GetUInt32(), out var drawn), gacha_event_info = drawn,
                gacha_bonus_event_info = new Dictionary<string, EventInfoData>(), gacha_addtion_event_info = new Dictionary<string, EventInfoData>(),
                u_gasha_rare_counter_each = new Dictionary<string, GashaRareCounterEachData> { [row.gasha_rare_id.ToString()] = counter },
                box_hash = Hash(a.box), box_count = (uint)a.box.Values.Count(b => b.pflag == 0),
            };
        }

        /// <summary>The open rare gacha row that the request's gasha_rare_id names, if it is of one of the types;
        /// else the answer that refuses it.</summary>
        bool RareRow(JsonElement request, SelectGashaData.GashaType[] types, out GashaRareData row, out CommonData refused)
        {
            var id = request.GetProperty("gasha_rare_id").GetUInt32().ToString();
            refused = null;
            if (!Master.m_gasha_rare.TryGetValue(id, out row) || !IsOpen(row.op_date, row.ed_date))
                refused = new CommonData { status_code = (int)StatusCode.NotOpenGasha };
            else if (!types.Contains((SelectGashaData.GashaType)row.gasha_rare_type) || !gashaRare.ContainsKey(id))
                refused = new CommonData { status_code = (int)StatusCode.Conflict };
            return refused == null;
        }

        static bool IsOpen(DateTime from, DateTime to) => from <= DateTime.Now && DateTime.Now <= to;

        /// <summary>Spends the request's consume_stone in jewels, the free ones first; false if the player has too few.</summary>
        static bool Spend(Account a, JsonElement request)
        {
            var s = a.player.u_status;
            var cost = request.GetProperty("consume_stone").GetUInt32();
            if (s.stone_free + s.stone_purchase < cost) return false;
            var free = Math.Min(s.stone_free, cost);
            s.stone_free -= free;
            s.stone_purchase -= cost - free;
            return true;
        }

        /// <summary>The player's counters of a rare gacha (a blank one before the first draw).</summary>
        static GashaRareCounterEachData Counter(Account a, uint id) =>
            a.player.u_gasha_rare_counter_each.TryGetValue(id.ToString(), out var c) ? c : new GashaRareCounterEachData { gasha_rare_id = id };

        /// <summary>Counts a play of draws units: the draws in all, the plays of the day (the day is the date alone, as
        /// the game compares it), kept with the player's counters.</summary>
        static void Count(Account a, GashaRareCounterEachData c, uint draws)
        {
            var today = DateTime.Now.Date;
            a.player.u_gasha_rare_counter_each[c.gasha_rare_id.ToString()] = c;
            c.counter_daily = (ushort)(c.up_date == today ? c.counter_daily + 1 : 1);
            c.counter_all += draws;
            c.up_date = today;
        }

        /// <summary>Adds count units from the list to the player's and says what was drawn, as the game's result
        /// screen reads it.</summary>
        static ItemSaveInfoData Draw(Account a, uint[] list, uint count, out Dictionary<string, EventInfoData> drawn)
        {
            drawn = new Dictionary<string, EventInfoData>();
            var charas = new Dictionary<string, CharaData>();
            for (uint i = 1; i <= count; i++)
            {
                var chara = new CharaData(list[RandomNumberGenerator.GetInt32(list.Length)]);
                chara.chara_no = NextCharaNo(a);
                a.player.u_chara[chara.chara_no.ToString()] = charas[chara.chara_no.ToString()] = chara;
                drawn[i.ToString()] = new EventInfoData(i, 1, 1, chara);
            }
            return new ItemSaveInfoData { u_status = a.player.u_status, u_chara = charas, u_chara_material = new Dictionary<string, CharaMaterialData>(),
                u_chara_book = new Dictionary<string, CharaBookData>(), u_g_ticket = new Dictionary<string, GashaTicketPossessData>() };
        }
    }
}
