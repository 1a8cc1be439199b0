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
            var team = request.GetProperty("team_chara_nos").GetString().Split(',').Select(ulong.Parse).Where(no => no != 0).ToList();
            if (!Missions.TryGetValue(id, out var mission)) return new CommonData { status_code = (int)StatusCode.Conflict };
            if (team.Count == 0 || team.Any(no => !a.player.u_chara.ContainsKey(no.ToString()))) return new CommonData { status_code = (int)StatusCode.Conflict };
            var cost = (uint)mission.stamina;
            if (s.stamina + s.stamina_over < cost) return new CommonData { status_code = (int)StatusCode.Conflict };
            var over = Math.Min(s.stamina_over, cost);
            s.stamina_over -= over;
            s.stamina -= cost - over;
            a.mission_start = new MissionStart { mission_id = id, hash = Guid.NewGuid().ToString("N") };
            return new NetworkManager.ResStartSRoad { u_status = s, hash = a.mission_start.hash, enemy_sets = EnemySets(mission) };
        }

        /// <summary>A cleared tower mission: every map cleared, and as Cleared keeps it; the units come back as they are (no
        /// unit exp here). Another hash: Conflict.</summary>
        CommonData ResultSRoad(JsonElement request, Account a)
        {
            var started = Started(request, a);
            if (started == null) return new CommonData { status_code = (int)StatusCode.Conflict };
            return new NetworkManager.ResResultSRoad
            {
                u_sroad = ClearMaps(a, started.mission_id, (ushort)Missions[started.mission_id].mapCount),
                u_mission_sub = Cleared(request, a, started, out var subs),
                mission_sub_event_info = subs,
                mission_event_info = new Dictionary<string, EventInfoData>(),
                drop_event_info = new Dictionary<string, EventInfoData>(),
                mission_bonus_event_info = new Dictionary<string, EventInfoData>(),
                hit_bonus_event_info = new Dictionary<string, EventInfoData>(),
                map_event_info = new Dictionary<string, MapEventInfoData>(),
                rare_map_event_info = new Dictionary<string, MapEventInfoData>(),
                map_first_event_info = new Dictionary<string, MapEventInfoData>(),
                item_save_info = Saved(a, a.player.u_chara.Values, new uint[0]),
                box_hash = Hash(a.box),
                box_count = (uint)Untaken(a).Count,
            };
        }

        /// <summary>Gives the started tower mission up: it ends without reward, keeping the maps cleared before
        /// (clear_map). Another hash: Conflict.</summary>
        CommonData GiveUpSRoad(JsonElement request, Account a)
        {
            var started = Started(request, a);
            if (started == null) return new CommonData { status_code = (int)StatusCode.Conflict };
            a.mission_start = null;
            return new NetworkManager.ResGiveUpSRoad
            {
                u_sroad = ClearMaps(a, started.mission_id, (ushort)request.GetProperty("clear_map").GetInt32()),
                map_event_info = new Dictionary<string, MapEventInfoData>(),
                rare_map_event_info = new Dictionary<string, MapEventInfoData>(),
                map_first_event_info = new Dictionary<string, MapEventInfoData>(),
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
