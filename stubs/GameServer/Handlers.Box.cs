// Stands in for the game's server: the present box (api/box/list.json, api/box/get.json) and what puts presents in it:
// the login bonus of a new day (from the startup tables), the rewards of achievements and the prizes of the lottery
// tickets taken from it (the lotteries are the master data that the game downloads).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;
using Net;

namespace GameServer
{
    partial class Handlers
    {
        NetworkManager.ResStartUp master;
        /// <summary>The startup tables, as the game gets them.</summary>
        NetworkManager.ResStartUp Master => master ??= StringUtil.Deserialize<NetworkManager.ResStartUp>(startUp, true);

        /// <summary>The presents not yet taken.</summary>
        static Dictionary<string, BoxData> Untaken(Account a) => a.box.Where(b => b.Value.pflag == 0).ToDictionary(b => b.Key, b => b.Value);

        /// <summary>Puts a present in the box under the next box number.</summary>
        static void AddBox(Account a, BoxData box, string title)
        {
            box.box_no = a.box.Count == 0 ? 1 : a.box.Values.Max(b => b.box_no) + 1;
            box.in_date = DateTime.Now;
            box.message_title = title;
            box.pflag = 0;
            a.box[box.box_no.ToString()] = box;
        }

        /// <summary>A reward's items as presents (a limited gem's item carries its count, the reward its id).</summary>
        static IEnumerable<BoxData> RewardBoxes(RewardCommon reward) => reward.GetRewardItemTypes().Select(item =>
        {
            var box = new BoxData { type = item.itemType, num = item.num };
            switch (box.ItemType)
            {
                case GameConfig.PresentItemType.Charactor: box.chara_id = item.value; break;
                case GameConfig.PresentItemType.GashaTicket: box.g_ticket_id = item.value; break;
                case GameConfig.PresentItemType.Gem_Limited: box.id = reward.gem_limited_id; break;
                case GameConfig.PresentItemType.LotteryTicket: box.id = item.value; break;
            }
            return box;
        });

        LotteryTicketListAsset.Contents lotteries;
        LotteryTicketListAsset.Contents Lotteries => lotteries ??= DataFile(Path.Combine("master", "masterdata", "lotteryticketlistbin", "lotteryticketlist.bytes")).JsonToObject<LotteryTicketListAsset.Contents>();

        /// <summary>Draws a ticket of the lottery: one of its ranks, each as likely, is won (rank 0, the no-prize one, has its
        /// items too, which the win's message lists). The win is kept for the player's notice at Home (api/player/lotterywinconfirm.json
        /// ends it) and the rank's items go into the box.</summary>
        void DrawLottery(Account a, uint id)
        {
            if (!Lotteries.rewards.TryGetValue(id.ToString(), out var ranks) || ranks.Count == 0) return;
            var rank = ranks[RandomNumberGenerator.GetInt32(ranks.Count)];
            if (!a.player.u_lottery_win.TryGetValue(id.ToString(), out var wins)) a.player.u_lottery_win[id.ToString()] = wins = new Dictionary<string, LotteryWinData>();
            if (!wins.TryGetValue(rank.lotteryRank.ToString(), out var win)) wins[rank.lotteryRank.ToString()] = win = new LotteryWinData { lottery_id = id, reward_id = rank.lotteryRank };
            win.num++;
            foreach (var box in RewardBoxes(rank)) AddBox(a, box, "Lottery prize");
        }

        /// <summary>The login bonus of a new day: the item packages of the startup tables for the player's continuity
        /// and total login counts (the continuity table starts again after its last day) go into the box.</summary>
        (byte continuity, byte total) LoginBonus(Account a)
        {
            bool Open(DateTime op, DateTime ed) => op <= DateTime.Now && DateTime.Now <= ed;
            var days = Master.m_loginbonus_continuity.Values.Where(d => Open(d.op_date, d.ed_date)).ToList();
            var day = days.Count == 0 ? 0 : (a.login_continuity_count - 1) % days.Max(d => d.login_count) + 1;
            var continuity = days.FirstOrDefault(d => d.login_count == day)?.item_package;
            var total = Master.m_loginbonus_total.Values.FirstOrDefault(d => Open(d.op_date, d.ed_date) && d.login_count == a.login_total_count)?.item_package;
            foreach (var (package, title) in new[] { (continuity, $"Login bonus: day {a.login_continuity_count} in a row"), (total, $"Login bonus: day {a.login_total_count}") })
                foreach (var item in package == null ? new ItemPackageData[0] : StringUtil.Deserialize<ItemPackageData[]>(package, true))
                    foreach (var box in BoxData.GetConvertItemPackageDataToBoxData(item)) AddBox(a, box, title);
            return ((byte)(continuity != null ? 1 : 0), (byte)(total != null ? 1 : 0));
        }

        CommonData BoxList(JsonElement request, Account a) => new NetworkManager.ResBoxList
        {
            u_box = Untaken(a),
            box_hash = Hash(a.box),
            box_count = (uint)Untaken(a).Count,
        };

        /// <summary>Takes the presents asked for: jewels (free ones), coin, friend points, gacha tickets, limited gems and
        /// units are credited, lottery tickets counted and drawn, and each box is marked taken. A box that is not there, or
        /// taken already, is left out. The limited gems and the lotteries reach the game with the player at its next login.</summary>
        CommonData BoxGet(JsonElement request, Account a)
        {
            var s = a.player.u_status;
            var charas = new Dictionary<string, CharaData>();
            var tickets = new Dictionary<string, GashaTicketPossessData>();
            var got = new List<ulong>();
            foreach (var no in request.GetProperty("box_no_list").EnumerateArray().Select(n => n.GetUInt64()))
            {
                if (!a.box.TryGetValue(no.ToString(), out var box) || box.pflag != 0) continue;
                switch (box.ItemType)
                {
                    case GameConfig.PresentItemType.Charactor:
                        for (uint i = 0; i < Math.Max(box.num, 1); i++)
                        {
                            var chara = new CharaData(box) { chara_no = NextCharaNo(a) };
                            a.player.u_chara[chara.chara_no.ToString()] = charas[chara.chara_no.ToString()] = chara;
                        }
                        break;
                    case GameConfig.PresentItemType.Jewel: s.stone_free += box.num; break;
                    case GameConfig.PresentItemType.Coin: s.coin += box.num; break;
                    case GameConfig.PresentItemType.FriendPoint: s.friend_point += box.num; break;
                    case GameConfig.PresentItemType.GashaTicket:
                        var key = box.g_ticket_id.ToString();
                        if (!a.player.u_g_ticket.TryGetValue(key, out var ticket))
                            a.player.u_g_ticket[key] = ticket = new GashaTicketPossessData { g_ticket_id = box.g_ticket_id };
                        ticket.g_ticket_num += box.num;
                        tickets[key] = ticket;
                        break;
                    case GameConfig.PresentItemType.Gem_Limited:
                        if (!a.player.u_jewel_limited.TryGetValue(box.id.ToString(), out var gem))
                            a.player.u_jewel_limited[box.id.ToString()] = gem = new JewelLimitedData { jewel_limited_id = box.id };
                        gem.num += box.num;
                        break;
                    case GameConfig.PresentItemType.LotteryTicket:
                        if (!a.player.u_lottery.TryGetValue(box.id.ToString(), out var lottery))
                            a.player.u_lottery[box.id.ToString()] = lottery = new LotteryData { lottery_id = box.id };
                        lottery.count += (ushort)box.num;
                        for (uint i = 0; i < box.num; i++) DrawLottery(a, box.id);
                        break;
                    default: continue;
                }
                box.pflag = 1;
                got.Add(no);
            }
            return new NetworkManager.ResGet
            {
                item_save_info = new ItemSaveInfoData { u_status = s, u_chara = charas, u_chara_material = new Dictionary<string, CharaMaterialData>(),
                    u_chara_book = new Dictionary<string, CharaBookData>(), u_g_ticket = tickets },
                get_box_no_list = got.ToArray(),
                expired_box_no_list = new ulong[0],
                box_hash = Hash(a.box),
                box_count = (uint)Untaken(a).Count,
            };
        }
    }
}
