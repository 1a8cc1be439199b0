// Stands in for the game's server: the end of a solo battle (its result with the drops, a continue, giving up), from the
// mission the player started (startsolo's hash and drops) and the mission master data.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Net;

namespace GameServer
{
    partial class Handlers
    {
        /// <summary>Jewels that a continue spends.</summary>
        const uint ContinueJewels = 1;

        /// <summary>Jewels that a mission's drop complete pays into the present box.</summary>
        const uint DropCompleteJewels = 5;

        /// <summary>For each map of the mission, one of its enemy sets (map master data: the packed bundle mapdatabin/map),
        /// drawn by the sets' rates.</summary>
        static uint[] EnemySets(MissionInfo mission) => mission.mapList.Select(id =>
        {
            var map = StringUtil.Deserialize<MapInfo>(DataFile("master/mapdatabin/map.bundle/map_" + id), true);
            int draw = Random.Shared.Next(Math.Max(1, map.enemySetList.Sum(e => e.rate)));
            foreach (var set in map.enemySetList)
                if ((draw -= set.rate) < 0) return (uint)set.enemySetId;
            return map.enemySetList.Select(e => (uint)e.enemySetId).FirstOrDefault();
        }).ToArray();

        /// <summary>For a mission with drop units (missionDropComplete), one of them on each map, carried by an enemy of the
        /// map's drawn set (named by its unit id, as the game books a beaten carrier); none for a mission without.</summary>
        static DropUnitData[] Drops(MissionInfo mission, uint[] sets)
        {
            var table = mission.missionDropComplete.dropUnits.Where(id => id != 0).ToArray();
            return table.Length == 0 ? new DropUnitData[0] : sets.Select((set, i) =>
            {
                var carriers = StringUtil.Deserialize<EnemySetData>(DataFile("master/enemysetdatabin/enemyset.bundle/enemyset_" + set), true).enemySet.Where(w => w.enabled && !w.isCommand()).ToArray();
                return new DropUnitData { map_id = mission.mapList[i], enemy = new[] { (uint)carriers[Random.Shared.Next(carriers.Length)].id }, ids = new[] { table[Random.Shared.Next(table.Length)] } };
            }).ToArray();
        }

        /// <summary>The started mission's drops but those the game excludes (per map, the carriers it did not beat), added
        /// to the player's units.</summary>
        static CharaData[] Dropped(JsonElement request, Account a, MissionStart started)
        {
            var excluded = request.TryGetProperty("exclude_drop_units", out var ex) && ex.ValueKind == JsonValueKind.Array ? ex.EnumerateArray()
                .SelectMany(e => e.GetProperty("enemy").EnumerateArray().Select(n => (e.GetProperty("map_id").GetUInt32(), n.GetUInt32()))).ToList() : new();
            var charas = new List<CharaData>();
            foreach (var drop in started.drops ?? new DropUnitData[0])
                for (int i = 0; i < drop.enemy.Length; i++)
                    if (!excluded.Remove((drop.map_id, drop.enemy[i])))
                    {
                        var chara = new CharaData(drop.ids[i]) { chara_no = NextCharaNo(a) };
                        charas.Add(a.player.u_chara[chara.chara_no.ToString()] = chara);
                    }
            return charas.ToArray();
        }

        /// <summary>The units dropped as the result's drop events (drop_event_info), which the result's drop view shows.</summary>
        static Dictionary<string, EventInfoData> DropEvents(CharaData[] dropped) =>
            dropped.Select((c, i) => new EventInfoData((uint)i + 1, 1, 1, c)).ToDictionary(e => e.seq.ToString());

        /// <summary>The started mission that the request's hash names, or null.</summary>
        static MissionStart Started(JsonElement request, Account a) =>
            a.mission_start != null && request.GetProperty("hash").GetString() == a.mission_start.hash ? a.mission_start : null;

        /// <summary>A cleared solo mission, as Cleared keeps it, with its drop-complete record (DropComplete). A hash other than the started mission's means the game's
        /// data differs from the server's (Conflict).</summary>
        CommonData ResultSolo(JsonElement request, Account a)
        {
            var started = Started(request, a);
            if (started == null) return new CommonData { status_code = (int)StatusCode.Conflict };
            var dropped = Dropped(request, a, started);
            var record = DropComplete(a, started.mission_id, dropped, out var luck, out var complete);
            return new NetworkManager.ResResultSolo
            {
                u_mission_sub = Cleared(request, a, started, out var subs),
                item_save_info = Saved(a, dropped, new uint[0]),
                u_mission_limited = new Dictionary<string, MissionLimitedData>(),
                mission_sub_event_info = subs,
                stage_event_info = new Dictionary<string, EventInfoData>(),
                drop_event_info = DropEvents(dropped),
                u_mission_drop_complete = record,
                drop_luck_event_info = luck,
                drop_complete_event_info = complete,
            };
        }

        /// <summary>The player's drop-complete record of a mission with drop info (missionDropComplete), as a result keeps
        /// it: the slot of each of its dropUnits that a kept drop is gets set, the luck one when the luck reward is drawn (by
        /// its luckDropRate, in tenths of a percent; jewels credited, as the game counts them, else into the box: luck), and
        /// complete once every slot is set (and the luck one, for a mission with luck rewards); when complete first turns on,
        /// its reward goes into the box (complete). The record as the result sends it; none for a mission without drop info.</summary>
        Dictionary<string, MissionDropCompleteData> DropComplete(Account a, uint missionId, CharaData[] dropped, out Dictionary<string, EventInfoData> luck, out Dictionary<string, EventInfoData> complete)
        {
            luck = new Dictionary<string, EventInfoData>();
            complete = new Dictionary<string, EventInfoData>();
            var info = Missions[missionId].missionDropComplete;
            var units = info.dropUnits.Take(3).ToArray();
            bool hasLuck = info.luckDropRewards.Count > 0;
            if (!units.Any(id => id != 0) && !hasLuck) return new Dictionary<string, MissionDropCompleteData>();
            a.player.u_mission_drop_complete ??= new Dictionary<string, MissionDropCompleteData>();
            var key = missionId.ToString();
            var r = a.player.u_mission_drop_complete.TryGetValue(key, out var had) ? had : a.player.u_mission_drop_complete[key] = new MissionDropCompleteData(missionId);
            bool Kept(int slot) => slot < units.Length && units[slot] != 0 && dropped.Any(c => c.chara_id == units[slot]);
            if (Kept(0)) r.drop_normal_1_flag = 1;
            if (Kept(1)) r.drop_normal_2_flag = 1;
            if (Kept(2)) r.drop_normal_3_flag = 1;
            if (hasLuck && Random.Shared.Next(1000) < info.luckDropRate)
            {
                var box = info.luckDropRewards[Random.Shared.Next(info.luckDropRewards.Count)].GetConvertRewardItem();
                if (box.ItemType == GameConfig.PresentItemType.Jewel) a.player.u_status.stone_free += box.num; else AddBox(a, box, "Luck drop");
                luck["1"] = new EventInfoData(1, box.num, box.type, box.g_ticket_id, box.id);
                r.drop_luck_flag = 1;
            }
            var flags = new[] { r.drop_normal_1_flag, r.drop_normal_2_flag, r.drop_normal_3_flag };
            if (r.drop_complete_flag == 0 && units.Select((id, i) => id == 0 || flags[i] != 0).All(set => set) && (!hasLuck || r.drop_luck_flag != 0))
            {
                r.drop_complete_flag = 1;
                var box = new BoxData { type = (uint)GameConfig.PresentItemType.Jewel, num = DropCompleteJewels };
                AddBox(a, box, "Drop complete");
                complete["1"] = new EventInfoData(1, box.num, box.type);
            }
            return new Dictionary<string, MissionDropCompleteData> { [key] = r };
        }

        /// <summary>A cleared mission (solo, co-op host, tower): the coins picked up (at most the mission's maxCoin), exp as
        /// much as the stamina spent, the rank that the exp reaches, the clear flag, and the sub-missions cleared (those of
        /// the mission's that the game sends: subs) kept with those cleared before, which it returns; the mission ends.</summary>
        Dictionary<string, MissionSubData> Cleared(JsonElement request, Account a, MissionStart started, out Dictionary<string, MissionSubEventInfoData> subs)
        {
            var mission = Missions[started.mission_id];
            var s = a.player.u_status;
            var coin = request.GetProperty("get_coin").GetUInt32();
            s.coin += mission.maxCoin == 0 ? coin : Math.Min(coin, mission.maxCoin);
            s.player_exp += (uint)mission.stamina;
            RankUp(s);
            subs = request.GetProperty("mission_sub_id_list").EnumerateArray().Select(e => e.GetUInt32()).Where(sub => mission.subMission.Any(m => m.id == sub))
                .ToDictionary(sub => sub.ToString(), sub => new MissionSubEventInfoData { mission_sub_id = sub, info = new Dictionary<string, EventInfoData>() });
            a.player.u_mission_sub ??= new Dictionary<string, Dictionary<string, MissionSubData>>();
            var key = started.mission_id.ToString();
            var cleared = a.player.u_mission_sub.TryGetValue(key, out var had) ? had : a.player.u_mission_sub[key] = new Dictionary<string, MissionSubData>();
            foreach (var sub in subs.Values) cleared[sub.mission_sub_id.ToString()] = new MissionSubData(started.mission_id, sub.mission_sub_id);
            a.player.u_mission ??= new Dictionary<string, MissionData>();
            a.player.u_mission[key] = new MissionData { mission_id = started.mission_id, clear_flag = 1 };
            a.mission_start = null;
            return cleared;
        }

        /// <summary>The rank that the player's exp reaches (a rank's totalExp is the exp that ends it, up to the table's last
        /// rank); a rank-up fills the stamina to the new rank's maximum, as the result's rank-up dialog tells.</summary>
        void RankUp(PlayerStatusData s)
        {
            var reached = (uint)Math.Min(rankTable.Max(r => r.rank), 1 + rankTable.Count(r => r.totalExp <= s.player_exp));
            if (reached <= s.player_rank) return;
            s.player_rank = reached;
            s.stamina = Math.Max(s.stamina, rankTable.First(r => r.rank == reached).stamina);
        }

        /// <summary>Continues a lost battle for jewels, the paid ones last; too few jewels or another hash: Conflict.</summary>
        CommonData Continue(JsonElement request, Account a)
        {
            var s = a.player.u_status;
            if (Started(request, a) == null || s.stone_free + s.stone_purchase < ContinueJewels) return new CommonData { status_code = (int)StatusCode.Conflict };
            var free = Math.Min(s.stone_free, ContinueJewels);
            s.stone_free -= free;
            s.stone_purchase -= ContinueJewels - free;
            return new NetworkManager.ResContinue { u_status = s };
        }

        /// <summary>Gives the started mission up: it ends without reward (another hash: Conflict).</summary>
        CommonData GiveUp(JsonElement request, Account a)
        {
            if (Started(request, a) == null) return new CommonData { status_code = (int)StatusCode.Conflict };
            a.mission_start = null;
            return new NetworkManager.ResGiveUp();
        }
    }
}
