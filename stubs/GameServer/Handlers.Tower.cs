// Stands in for the game's server: the tower (sroad) calls, its start, result and giving up, from each player's state
// and the mission master data that the game's bundle carries.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Net;

namespace GameServer
{
    partial class Handlers
    {
        /// <summary>Starts a tower mission with the teams sent (the three teams' six places, chara numbers joined by
        /// commas, 0 for an empty place): spends its stamina, the overflow first. A mission the master data lacks, a
        /// member that is not among the player's units, no member at all, or too little stamina mean the game's data
        /// differs from the server's (Conflict).</summary>
        CommonData StartSRoad(JsonElement request, Account a)
        {
            var s = a.player.u_status;
            var id = request.GetProperty("mission_id").GetUInt32();
            var places = request.GetProperty("team_chara_nos").GetString().Split(',').Select(ulong.Parse).ToArray();
            var team = places.Where(no => no != 0).ToList();
            if (!Missions.TryGetValue(id, out var mission)) return new CommonData { status_code = (int)StatusCode.Conflict };
            if (team.Count == 0 || team.Any(no => !a.player.u_chara.ContainsKey(no.ToString()))) return new CommonData { status_code = (int)StatusCode.Conflict };
            var cost = (uint)mission.stamina;
            if (s.stamina + s.stamina_over < cost) return new CommonData { status_code = (int)StatusCode.Conflict };
            var over = Math.Min(s.stamina_over, cost);
            s.stamina_over -= over;
            s.stamina -= cost - over;
            a.mission_start = new MissionStart { mission_id = id, hash = Guid.NewGuid().ToString("N"), team = places };
            return new NetworkManager.ResStartSRoad { u_status = s, hash = a.mission_start.hash, enemy_sets = EnemySets(mission) };
        }

        /// <summary>A cleared tower mission: every map cleared, and as Cleared keeps it; each map's reward (the mission's
        /// mapClearReward, on the floor of its map) and, on the maps never cleared before, the first clear's
        /// (sroadmapclearreward), given as their kind says; the units of the teams used (team_order, of the start's teams)
        /// gain as much exp as the player. Another hash: Conflict.</summary>
        CommonData ResultSRoad(JsonElement request, Account a)
        {
            var started = Started(request, a);
            if (started == null) return new CommonData { status_code = (int)StatusCode.Conflict };
            var mission = Missions[started.mission_id];
            var (maps, first) = FloorRewards(a, started.mission_id, mission.mapCount);
            var teams = request.GetProperty("team_order").GetString().Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse);
            var units = teams.SelectMany(t => started.team.Skip((t - 1) * GameConfig.TOWER_BRIGADE_UNIT_MAX).Take(GameConfig.TOWER_BRIGADE_UNIT_MAX)).Where(no => a.player.u_chara.ContainsKey(no.ToString()))
                .Select(no => a.player.u_chara[no.ToString()]).Distinct().ToList();
            foreach (var chara in units) GainExp(chara, (uint)mission.stamina);
            return new NetworkManager.ResResultSRoad
            {
                map_event_info = maps,
                map_first_event_info = first,
                u_sroad = ClearMaps(a, started.mission_id, (ushort)mission.mapCount),
                u_mission_sub = Cleared(request, a, started, out var subs),
                mission_sub_event_info = subs,
                mission_event_info = new Dictionary<string, EventInfoData>(),
                drop_event_info = new Dictionary<string, EventInfoData>(),
                mission_bonus_event_info = new Dictionary<string, EventInfoData>(),
                hit_bonus_event_info = new Dictionary<string, EventInfoData>(),
                rare_map_event_info = new Dictionary<string, MapEventInfoData>(),
                item_save_info = Saved(a, a.player.u_chara.Values, new uint[0]),
                box_hash = Hash(a.box),
                box_count = (uint)Untaken(a).Count,
            };
        }

        /// <summary>The rewards of the mission's floors up to the count cleared: each map's (the mission's mapClearReward) and,
        /// on the floors never cleared before, the first clear's (sroadmapclearreward).</summary>
        (Dictionary<string, MapEventInfoData> maps, Dictionary<string, MapEventInfoData> first) FloorRewards(Account a, uint id, int cleared)
        {
            var mission = Missions[id];
            var before = a.player.u_sroad?.GetValueOrDefault(id.ToString())?.clear_map_max ?? 0;
            var firstClear = SRoadMapClearRewards.FirstOrDefault(r => r.missionId == id)?.rewardList ?? new List<SRoadMapClearRewardData>();
            return (MapRewards(a, mission, mission.mapClearReward.Select(r => (r.mapId, (RewardCommon)r.mapClearRewards)), 0, cleared),
                MapRewards(a, mission, firstClear.SelectMany(r => r.reward.Select(reward => (r.mapId, reward))), before, cleared));
        }

        List<SRoadMapClearReward> sroadMapClearRewards;

        /// <summary>The tower's first-clear rewards, from the sroadmapclearrewarddata bundle's data file.</summary>
        List<SRoadMapClearReward> SRoadMapClearRewards => sroadMapClearRewards ??= StringUtil.Deserialize<List<SRoadMapClearReward>>(
            DataFile("master/masterdata/sroadmapclearrewarddata/sroadmapclearreward.bytes"), true);

        /// <summary>The rewards of the maps (by map id) on the floors past the first `after` up to `upTo` (a map's floor is the first of
        /// the mission's maps with its id, as the tower page lists them), by floor number: coin and jewels go to the player's
        /// status, the rest to the present box.</summary>
        static Dictionary<string, MapEventInfoData> MapRewards(Account a, MissionInfo mission, IEnumerable<(uint mapId, RewardCommon reward)> rewards, int after, int upTo)
        {
            var maps = new Dictionary<string, MapEventInfoData>();
            foreach (var (mapId, reward) in rewards)
            {
                var floor = mission.mapList.IndexOf(mapId) + 1;
                if (floor <= after || floor > upTo) continue;
                var map = maps.TryGetValue(floor.ToString(), out var had) ? had : maps[floor.ToString()] = new MapEventInfoData(mapId, new Dictionary<string, EventInfoData>());
                foreach (var item in reward.GetRewardItemTypes())
                {
                    var e = new EventInfoData((uint)map.info.Count + 1, item.num, item.itemType, item.itemType == (uint)GameConfig.PresentItemType.GashaTicket ? item.value : 0);
                    if (item.itemType == (uint)GameConfig.PresentItemType.Charactor) { e.chara_id = item.value; e.chara_level = 1; }
                    map.info[e.seq.ToString()] = e;
                    switch ((GameConfig.PresentItemType)item.itemType)
                    {
                        case GameConfig.PresentItemType.Coin: a.player.u_status.coin += item.num; break;
                        case GameConfig.PresentItemType.Jewel: a.player.u_status.stone_free += item.num; break;
                        default: AddBox(a, new BoxData(e), "Tower reward"); break;
                    }
                }
            }
            return maps;
        }

        /// <summary>A unit's exp gained: its levels up to its maximum (the exp past it is lost).</summary>
        static void GainExp(CharaData chara, uint gained)
        {
            var unit = Units[chara.chara_id];
            var exp = chara.chara_exp + gained;
            for (var max = unit.GetMaxLevel(chara); chara.chara_level < max && exp >= unit.GetExp(chara.chara_level); chara.chara_level++) exp -= (uint)unit.GetExp(chara.chara_level);
            chara.chara_exp = chara.chara_level < unit.GetMaxLevel(chara) ? exp : 0;
        }

        /// <summary>Gives the started tower mission up: the floors cleared before (clear_map) are kept and pay their rewards as
        /// a clear's do; the floor given up pays nothing. Another hash: Conflict.</summary>
        CommonData GiveUpSRoad(JsonElement request, Account a)
        {
            var started = Started(request, a);
            if (started == null) return new CommonData { status_code = (int)StatusCode.Conflict };
            a.mission_start = null;
            var cleared = request.GetProperty("clear_map").GetInt32();
            var (maps, first) = FloorRewards(a, started.mission_id, cleared);
            return new NetworkManager.ResGiveUpSRoad
            {
                u_sroad = ClearMaps(a, started.mission_id, (ushort)cleared),
                map_event_info = maps,
                rare_map_event_info = new Dictionary<string, MapEventInfoData>(),
                map_first_event_info = first,
                item_save_info = Saved(a, a.player.u_chara.Values, new uint[0]),
            };
        }

        /// <summary>The player's tower progress with the mission's maps cleared up to the count given (the most ever
        /// cleared is kept).</summary>
        static Dictionary<string, SRoadData> ClearMaps(Account a, uint mission, ushort maps)
        {
            a.player.u_sroad ??= new Dictionary<string, SRoadData>();
            var before = a.player.u_sroad.GetValueOrDefault(mission.ToString())?.clear_map_max ?? 0;
            a.player.u_sroad[mission.ToString()] = new SRoadData(mission, Math.Max(before, maps));
            return a.player.u_sroad;
        }
    }
}
