// Stands in for the game's server: the answers to api/<group>/<name>.json, by group, from each player's state, which
// the calls change as they ask. The answers are the game's own response classes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Net;

namespace GameServer
{
    partial class Handlers
    {
        /// <summary>One player's state.</summary>
        public partial class Account
        {
            public string uuid;
            public ulong player_id;
            public string ssid;
            /// <summary>Name, units, items, stamina (u_status), missions: what api/base/player.json answers.</summary>
            public NetworkManager.ResPlayer player;
            public Dictionary<string, Dictionary<string, AchievementData>> u_achievement = new Dictionary<string, Dictionary<string, AchievementData>>();
            public Dictionary<string, FriendData> friend = new Dictionary<string, FriendData>();
            public Dictionary<string, MailData> mail = new Dictionary<string, MailData>();
            public Dictionary<string, BoxData> box = new Dictionary<string, BoxData>();
            public uint login_total_count;
            public uint login_continuity_count;
            public DateTime last_login;
            public NetworkManager.ResPublish publish;
            /// <summary>When the PvP energy's next point started to recover (while it is below its maximum).</summary>
            public DateTime pvp_energy_since;
            /// <summary>The country the device named at registration.</summary>
            public string country;
            /// <summary>The token of the last jewel purchase check, which the purchase's data must carry.</summary>
            public string purchase_token;
            /// <summary>The friend points of the helper's uses that the next login's date reports.</summary>
            public List<uint> support_passive = new List<uint>();
        }

        readonly string assetBundleUrl, bannerUrl, startUp, newPlayer, statePath;
        readonly List<RankTableData> rankTable;
        /// <summary>Rare gacha id → the chara ids it draws from, each as likely (the rates are the server's).</summary>
        readonly Dictionary<string, uint[]> gashaRare;
        /// <summary>uuid (the device's consume key) → account.</summary>
        readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        readonly Dictionary<string, Func<JsonElement, Account, CommonData>> calls;

        /// <param name="bannerUrl">Where the server answers a banner's image, the path that the startup's banner names after it.</param>
        /// <param name="startUp">The JSON of the ResStartUp's master tables.</param>
        /// <param name="newPlayer">The JSON of the ResPlayer that a registration starts from.</param>
        /// <param name="statePath">The file the accounts are kept in between runs; null keeps them in memory only.</param>
        /// <param name="rankTable">The JSON of the rank table that the game's master data carries (each rank's stamina).</param>
        /// <param name="gashaRare">The JSON of the rare gachas' draw lists.</param>
        public Handlers(string assetBundleUrl, string bannerUrl, string startUp, string newPlayer, string statePath, string rankTable, string gashaRare)
        {
            this.gashaRare = StringUtil.Deserialize<Dictionary<string, uint[]>>(gashaRare, true);
            this.rankTable = StringUtil.Deserialize<List<RankTableData>>(rankTable, true);
            this.assetBundleUrl = assetBundleUrl;
            this.bannerUrl = bannerUrl;
            this.startUp = startUp;
            this.newPlayer = newPlayer;
            this.statePath = statePath;
            if (!string.IsNullOrEmpty(statePath) && File.Exists(statePath))
                accounts = StringUtil.Deserialize<Dictionary<string, Account>>(File.ReadAllText(statePath), true);
            calls = new Dictionary<string, Func<JsonElement, Account, CommonData>>
            {
                ["base/player.json"] = Player,
                ["base/date.json"] = Date,
                ["base/mail.json"] = Mail,
                ["box/list.json"] = BoxList,
                ["box/get.json"] = BoxGet,
                ["player/name.json"] = Name,
                ["player/lotterywinconfirm.json"] = LotteryWinConfirm,
                ["mail/list.json"] = MailList,
                ["shop/stamina.json"] = ShopStamina,
                ["shop/charaList.json"] = ShopCharaList,
                ["shop/friendList.json"] = ShopFriendList,
                ["shop/pvpenergy.json"] = PvPEnergy,
                ["shop/jewelshop.json"] = JewelShop,
                ["shop/jewelshoplist.json"] = JewelShopList,
                ["shop/jewelshoplimited.json"] = JewelShopLimited,
                ["shop/jewelshoplimitedlist.json"] = JewelShopLimitedList,
                ["shop/androidcheck.json"] = AndroidCheck,
                ["shop/androidverify.json"] = AndroidVerify,
                ["gasha/rare.json"] = GashaRare,
                ["mission/resultsolo.json"] = ResultSolo,
                ["mission/continue.json"] = Continue,
                ["mission/giveup.json"] = GiveUp,
                ["mission/rejoin.json"] = Rejoin,
                ["gasha/friend.json"] = GashaFriend,
                ["gasha/stepup.json"] = GashaStepUp,
                ["gasha/event.json"] = GashaEvent,
                ["gasha/gticket.json"] = GashaTicket,
                ["gasha/free.json"] = GashaFree,
                ["gasha/tutorial.json"] = GashaTutorial,
                ["mission/startsolo.json"] = StartSolo,
                ["chara/teammission.json"] = TeamMission,
                ["chara/sale.json"] = CharaSale,
                ["chara/favorite.json"] = CharaFavorite,
                ["chara/growth.json"] = CharaGrowth,
                ["chara/awake.json"] = CharaAwake,
                ["chara/awakematerial.json"] = CharaAwakeMaterial,
                ["chara/exlimit.json"] = CharaExLimit,
                ["friend/friendlist.json"] = FriendList,
                ["friend/search.json"] = FriendSearch,
                ["friend/request.json"] = FriendRequest,
                ["friend/requestlist.json"] = FriendRequestList,
                ["friend/acceptlist.json"] = FriendAcceptList,
                ["friend/accept.json"] = FriendAccept,
                ["friend/deny.json"] = FriendDeny,
                ["friend/cancel.json"] = FriendCancel,
                ["friend/delete.json"] = FriendDelete,
                ["friend/favorite.json"] = FriendFavorite,
                ["chara/support.json"] = CharaSupport,
                ["mission/supportlist.json"] = SupportList,
                ["mission/tapmulti.json"] = TapMulti,
                ["mission/startmultihost.json"] = StartMultiHost,
                ["mission/startmultiguest.json"] = StartMultiGuest,
                ["mission/resultmultihost.json"] = ResultMultiHost,
                ["mission/resultmultiguest.json"] = ResultMultiGuest,
                ["mail/send.json"] = MailSend,
                ["mail/protect.json"] = MailProtect,
                ["mail/delete.json"] = MailDelete,
                ["achievement/list.json"] = AchievementList,
                ["achievement/get.json"] = AchievementGet,
                ["transfer/publish.json"] = Publish,
                ["rtpvp2/checktitlereward.json"] = CheckTitleReward,
                ["sroad/start.json"] = StartSRoad,
                ["sroad/result.json"] = ResultSRoad,
                ["sroad/giveup.json"] = GiveUpSRoad,
                ["sroad/rejoin.json"] = Rejoin,
                ["player/firstplay.json"] = FirstPlay,
                ["player/tutorial.json"] = Tutorial,
                ["rtpvp2/top.json"] = RtPvP2Top,
                ["chara/teamrtpvp2.json"] = TeamRtPvP2,
                ["rtpvp2/matching.json"] = RtPvP2Matching,
                ["rtpvp2/starthost.json"] = RtPvP2StartHost,
                ["rtpvp2/startguest.json"] = RtPvP2StartGuest,
                ["rtpvp2/result.json"] = RtPvP2Result,
                ["rtpvp2/logcurrent.json"] = RtPvP2LogCurrent,
                ["rtpvp2/practicestarthost.json"] = RtPvP2PracticeStartHost,
                ["rtpvp2/practicestartguest.json"] = RtPvP2PracticeStartGuest,
                ["rtpvp2/practiceresult.json"] = RtPvP2PracticeResult,
                ["rtpvp2/practicelogcurrent.json"] = RtPvP2PracticeLogCurrent,
                ["rtpvp2/trankingtotal.json"] = RtPvP2TRankingTotal,
            };
            AddDebugCalls();
        }

        /// <summary>The answer to api/{call} (apidebug/{name} for the debug API), or null for a call this server does not know.</summary>
        public CommonData Answer(string call, JsonElement request)
        {
            CommonData answer;
            if (call == "base/startup.json") answer = StartUp();
            else if (call == "base/auth.json") answer = Auth(request);
            else if (call == "player/regist.json") answer = Regist(request);
            else if (call == "transfer/input.json") answer = Input(request);
            else if (!calls.TryGetValue(call, out var handler))
            {
                Console.Error.WriteLine($"[server] no answer for api/{call}");
                return null;
            }
            else
            {
                // The game leaves out a field that is null, e.g. the ssid before the first auth.
                var id = request.TryGetProperty("player_id", out var p) ? p.GetUInt64() : 0;
                var ssid = request.TryGetProperty("ssid", out var s) ? s.GetString() : null;
                var account = accounts.Values.FirstOrDefault(a => a.player_id == id && a.ssid == ssid);
                if (account != null) RecoverPvPEnergy(account);
                answer = account == null ? new CommonData { status_code = (int)StatusCode.Unauthorized } : handler(request, account);
                if (account != null) RecoverPvPEnergy(account);
                if (account != null && answer.status_code == 0) Advance(call, account);
                // The album (u_chara_book) holds each unit and material that the player has held.
                if (account != null) foreach (var held in account.player.u_chara.Values.Select(c => c.chara_id).Concat(account.player.u_chara_material.Values.Select(m => m.chara_id)))
                    account.player.u_chara_book.TryAdd(held.ToString(), new CharaBookData { chara_id = held, get_flag = 1 });
            }
            if (answer.status_code == 0) answer.status_code = (int)StatusCode.OK;
            answer.date = DateTime.Now;
            if (!string.IsNullOrEmpty(statePath)) File.WriteAllText(statePath, StringUtil.Serialize(accounts, true));
            return answer;
        }

        // --- base ---

        /// <summary>The master tables from startup.json; those that the game's ResStartUp leaves null are there empty,
        /// so that the game never meets a null; a banner's image at this server.</summary>
        CommonData StartUp()
        {
            var answer = DayEnd(StringUtil.Deserialize<NetworkManager.ResStartUp>(startUp, true));
            answer.base_url_assetbundle = assetBundleUrl;
            foreach (var b in answer.m_banner.Values) b.banner_img_url = bannerUrl + b.banner_img_url;
            return answer;
        }

        /// <summary>A gacha ticket's expiry or a limited gem's open row without an expiry date is the day's: it expires at midnight.</summary>
        static NetworkManager.ResStartUp DayEnd(NetworkManager.ResStartUp tables)
        {
            foreach (var t in tables.m_g_ticket_expire.Values.Where(t => t.expire_date == default)) t.expire_date = DateTime.Today.AddDays(1);
            foreach (var g in tables.m_jewel_limited_open.Values.Where(g => g.expire_date == default)) g.expire_date = DateTime.Today.AddDays(1);
            return tables;
        }

        /// <summary>A device without a player gets RequiredPlayerInfo, which sends the game to registration.</summary>
        CommonData Auth(JsonElement request)
        {
            if (!accounts.TryGetValue(request.GetProperty("uuid").GetString(), out var a))
                return new CommonData { status_code = (int)StatusCode.RequiredPlayerInfo };
            a.ssid = Guid.NewGuid().ToString("N");
            return new NetworkManager.ResAuth
            {
                player_id = a.player_id,
                ssid = a.ssid,
                box_hash = Hash(a.box),
                box_count = (uint)a.box.Values.Count(b => b.pflag == 0),
                friend_new_count = (uint)a.friend.Values.Count(f => f.friend_status == (int)FriendStatus.Not_Friend),
                friend_accept_count = (uint)a.friend.Values.Count(f => f.friend_status == (int)FriendStatus.Accept_Friend),
                present_info = Away(a) >= SpecialDays ? new[] { Gift(a, new PresentInfoData(), 1000, GameConfig.PresentItemType.Coin, "Special login bonus") } : new PresentInfoData[0],
            };
        }

        /// <summary>The comeback rule: a player away this many days gets the comeback bonus at the day's login, one
        /// away a year also the special one at its auth.</summary>
        const double ComebackDays = 30, SpecialDays = 365;

        static double Away(Account a) => a.last_login == default ? 0 : (DateTime.Now - a.last_login).TotalDays;

        /// <summary>A bonus as the game shows it (its one entry, the first login back), put in the box.</summary>
        static T Gift<T>(Account a, T info, uint num, GameConfig.PresentItemType type, string title) where T : PresentInfoData
        {
            var entry = new EventInfoData(1, num, (uint)type);
            AddBox(a, new BoxData(entry), title);
            info.message_title = title;
            info.login_count = 1;
            info.event_info = new Dictionary<string, EventInfoData> { ["1"] = entry };
            return info;
        }

        CommonData Player(JsonElement request, Account a)
        {
            a.player.box_hash = Hash(a.box);
            a.player.box_count = (uint)a.box.Values.Count(b => b.pflag == 0);
            return a.player;
        }

        /// <summary>The login of the day: counts the days the player came; a new day after the first gives the login
        /// bonus.</summary>
        CommonData Date(JsonElement request, Account a)
        {
            var today = DateTime.Now.Date;
            (byte continuity, byte total) bonus = (0, 0);
            LoginBonusComebackInfoData comeback = null;
            if (a.last_login.Date != today)
            {
                if (Away(a) >= ComebackDays) comeback = Gift(a, new LoginBonusComebackInfoData(), 5, GameConfig.PresentItemType.Jewel, "Comeback bonus");
                a.player.comeback_flag = (byte)(comeback != null ? 1 : 0);
                a.login_continuity_count = a.last_login.Date == today.AddDays(-1) ? a.login_continuity_count + 1 : 1;
                a.login_total_count++;
                if (a.last_login != default) bonus = LoginBonus(a);
                a.last_login = DateTime.Now;
            }
            var support = a.support_passive.ToArray();
            a.support_passive.Clear();
            a.player.u_status.friend_point += (uint)support.Sum(p => p);
            return new NetworkManager.ResDate
            {
                support_passive_friend_count = (uint)support.Length,
                support_passive_friend_point = (uint)support.Sum(p => p),
                login_total_count = a.login_total_count,
                login_continuity_count = a.login_continuity_count,
                login_continuity_flag = bonus.continuity,
                login_total_flag = bonus.total,
                box_hash = Hash(a.box),
                box_count = (uint)a.box.Values.Count(b => b.pflag == 0),
                u_status = a.player.u_status,
                loginbonus_comeback_info = comeback,
            };
        }

        /// <summary>How long the PvP energy takes to recover one point.</summary>
        const uint PvPEnergyRecoverySeconds = 1800;

        /// <summary>PvP energy below its maximum recovers a point each period, and the status tells the game the
        /// period and the seconds to the next point.</summary>
        static void RecoverPvPEnergy(Account a)
        {
            var s = a.player.u_status;
            if (s.pvp_energy >= PvPEnergyMax)
            {
                a.pvp_energy_since = default;
                s.pvp_energy_recovery_time = s.pvp_energy_next_recovery_time = 0;
                return;
            }
            if (a.pvp_energy_since == default) a.pvp_energy_since = DateTime.Now;
            var points = (uint)((DateTime.Now - a.pvp_energy_since).TotalSeconds / PvPEnergyRecoverySeconds);
            s.pvp_energy = Math.Min(PvPEnergyMax, s.pvp_energy + points);
            a.pvp_energy_since = a.pvp_energy_since.AddSeconds(points * PvPEnergyRecoverySeconds);
            s.pvp_energy_recovery_time = s.pvp_energy < PvPEnergyMax ? PvPEnergyRecoverySeconds : 0;
            s.pvp_energy_next_recovery_time = s.pvp_energy < PvPEnergyMax ? PvPEnergyRecoverySeconds - (uint)(DateTime.Now - a.pvp_energy_since).TotalSeconds : 0;
        }

        CommonData Mail(JsonElement request, Account a) => new NetworkManager.ResMail
        {
            mail_hash = Hash(a.mail),
            mail_new_count = (ushort)a.mail.Values.Count(m => m.new_flag != 0),
        };

        // --- player ---

        /// <summary>Makes the device's player with the name typed in (the game has checked it).</summary>
        CommonData Regist(JsonElement request)
        {
            var uuid = request.GetProperty("uuid").GetString();
            var id = accounts.Count == 0 ? 1 : accounts.Values.Max(x => x.player_id) + 1;
            var player = StringUtil.Deserialize<NetworkManager.ResPlayer>(newPlayer, true);
            player.player_name = request.GetProperty("player_name").GetString();
            player.public_id = 100000000 + id;
            accounts[uuid] = new Account { uuid = uuid, player_id = id, player = player, country = request.GetProperty("country").GetString() };
            return new CommonData();
        }

        /// <summary>Renames the player (the game has checked the name).</summary>
        CommonData Name(JsonElement request, Account a)
        {
            a.player.player_name = request.GetProperty("player_name").GetString();
            return new CommonData();
        }

        /// <summary>The player has seen the wins of the lottery lottery_id: they leave the player's wins.</summary>
        CommonData LotteryWinConfirm(JsonElement request, Account a)
        {
            var id = request.GetProperty("lottery_id").GetUInt32();
            foreach (var wins in a.player.u_lottery_win?.Values ?? Enumerable.Empty<Dictionary<string, LotteryWinData>>())
                foreach (var key in wins.Where(w => w.Value.lottery_id == id).Select(w => w.Key).ToList()) wins.Remove(key);
            return new NetworkManager.ResLotteryWinConfirm();
        }

        // --- mail ---

        /// <summary>The mails, with the players who sent them, friends or not.</summary>
        CommonData MailList(JsonElement request, Account a) => new NetworkManager.ResMailList
        {
            mail_count = (uint)a.mail.Count,
            u_mail = a.mail,
            player_list = a.mail.Values.Select(m => ByPlayerId(m.partner_player_id)).Where(p => p != null).Distinct()
                .ToDictionary(p => p.player_id.ToString(), p => (PlayerData)FriendEntry(p, a.friend.GetValueOrDefault(p.player_id.ToString()))),
            mail_hash = Hash(a.mail),
            mail_new_count = (ushort)a.mail.Values.Count(m => m.new_flag != 0),
        };

        // --- shop ---

        /// <summary>Stamina back to the rank's maximum for one jewel, the free ones spent first. Full stamina is
        /// refused; too few jewels mean the game's data differs from the server's (Conflict).</summary>
        CommonData ShopStamina(JsonElement request, Account a)
        {
            var s = a.player.u_status;
            var max = rankTable.First(r => r.rank == s.player_rank).stamina;
            if (s.stamina + s.stamina_over >= max) return new CommonData { status_code = (int)StatusCode.FullStamina };
            if (!SpendJewel(s)) return new CommonData { status_code = (int)StatusCode.Conflict };
            s.stamina = max;
            s.stamina_over = s.stamina_recovery_time = s.stamina_next_recovery_time = 0;
            return new NetworkManager.ResStamina { u_status = s };
        }

        // --- gasha ---

        /// <summary>Draws gasha_count units of the rare gacha for its price in jewels, the free ones spent first, into
        /// the player's units. Too few jewels mean the game's data differs from the server's (Conflict).</summary>
        CommonData GashaRare(JsonElement request, Account a)
        {
            var id = request.GetProperty("gasha_rare_id").GetUInt32();
            var count = request.GetProperty("gasha_count").GetUInt32();
            if (!gashaRare.TryGetValue(id.ToString(), out var list) || !Spend(a, request)) return new CommonData { status_code = (int)StatusCode.Conflict };
            return new NetworkManager.ResRare
            {
                item_save_info = Draw(a, list, count, out var drawn),
                gacha_event_info = drawn,
                gacha_bonus_event_info = new Dictionary<string, EventInfoData>(),
                gacha_addtion_event_info = new Dictionary<string, EventInfoData>(),
                u_gasha_rare_counter_each = new Dictionary<string, GashaRareCounterEachData>(),
                box_hash = Hash(a.box),
                box_count = (uint)a.box.Values.Count(b => b.pflag == 0),
            };
        }

        // --- friend ---

        CommonData FriendList(JsonElement request, Account a) => new NetworkManager.ResFriendList
        {
            friend_list = Partners(a, FriendStatus.Friend),
        };

        // --- achievement ---

        CommonData AchievementList(JsonElement request, Account a) => new NetworkManager.ResAchievementList { u_achievement = a.u_achievement };

        // --- transfer ---

        /// <summary>The transfer code: a new one once the old one may be published again.</summary>
        CommonData Publish(JsonElement request, Account a)
        {
            if (a.publish == null || DateTime.Now >= a.publish.republish_date)
            {
                const string letters = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
                a.publish = new NetworkManager.ResPublish
                {
                    transfer_code = new string(Enumerable.Range(0, 8).Select(_ => letters[RandomNumberGenerator.GetInt32(letters.Length)]).ToArray()),
                    republish_date = DateTime.Now.AddDays(1),
                    expired = DateTime.Now.AddDays(30),
                };
            }
            return new NetworkManager.ResPublish { transfer_code = a.publish.transfer_code, republish_date = a.publish.republish_date, expired = a.publish.expired };
        }

        // --- rtpvp2 ---

        /// <summary>No league season has ended for this player, so no title reward is put in the box.</summary>
        CommonData CheckTitleReward(JsonElement request, Account a) => new NetworkManager.ResRtPvP2CheckTitleReward
        {
            box_hash = Hash(a.box),
            box_count = (ushort)a.box.Values.Count(b => b.pflag == 0),
        };

        /// <summary>A data file beside the server, by its path under GameServerData.</summary>
        static string DataFile(string path) => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameServerData", path));

        /// <summary>The number the player's next unit gets: one after the last.</summary>
        static ulong NextCharaNo(Account a) => a.player.u_chara.Count == 0 ? 1 : a.player.u_chara.Values.Max(c => c.chara_no) + 1;

        /// <summary>A hash of a table, so that the game sees when its contents change.</summary>
        static string Hash(object table) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(StringUtil.Serialize(table, true)))).ToLowerInvariant();
    }
}
