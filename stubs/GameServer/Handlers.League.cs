// Stands in for the game's server: the league (rtpvp2) calls. The player's record in each open cycle (made at the
// first title of the first league past the academy on the first visit), the league team, a started battle (host or
// guest, against a player or a CPU of the league CPU data), its result (points by the league title master data, the
// places by ranking points and their frames by the league ranking data, kept once read) and the log of the cycle's
// battles; the friend battle's start, result and log. The logs, the title ranking and the friend entries show each
// player with the frame he holds now.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Net;

namespace GameServer
{
    partial class Handlers
    {
        public partial class Account
        {
            /// <summary>The player's league record in each cycle (rtpvp2_id → record).</summary>
            public Dictionary<string, RtPvP2Data> rtpvp2 = new Dictionary<string, RtPvP2Data>();
            /// <summary>The league battle started and not yet reported.</summary>
            public LeagueBattle rtpvp2_battle;
            /// <summary>The battles of the current cycle and the friend battles, newest last.</summary>
            public List<RtPvP2LogCurrentData> rtpvp2_log = new List<RtPvP2LogCurrentData>(), rtpvp2_practice_log = new List<RtPvP2LogCurrentData>();
        }

        /// <summary>A started league battle: the cycle, the opponent and whether it is a friend battle.</summary>
        public class LeagueBattle
        {
            public uint rtpvp2_id;
            public ulong opponent_player_id;
            public bool practice;
        }

        /// <summary>Title points a win gives and a loss takes.</summary>
        const uint LeagueWinPoints = 10, LeagueLosePoints = 5;

        List<RTPvPChampTitleData> leagueTitles;
        List<RTPvPChampTitleData> LeagueTitles => leagueTitles ??= StringUtil.Deserialize<List<RTPvPChampTitleData>>(
            DataFile(Path.Combine("master", "masterdata", "leaguetitle", "leaguetitle.bytes")), true).OrderBy(t => t.titlePoint).ToList();

        List<RTPvPChampCombinedRankingData> leagueRankings;
        List<RTPvPChampCombinedRankingData> LeagueRankings => leagueRankings ??= StringUtil.Deserialize<List<RTPvPChampCombinedRankingData>>(
            DataFile(Path.Combine("master", "rtpvpchampdatabin", "rtpvpchamprankingdatalist.bytes")), true);

        /// <summary>The frame the player holds now, by his place in the cycle's ranking (none before his first place).</summary>
        static uint LeagueFrame(Account p) => p?.player.rtpvp2_frame_info?.frame_id ?? 0;

        /// <summary>The league CPUs of every region.</summary>
        List<RTPvPChampCPUData> LeagueCPUs => StringUtil.Deserialize<Dictionary<int, List<RTPvPChampCPUData>>>(
            DataFile(Path.Combine("master", "masterdata", "leaguecpubin", "leaguecpu.bytes")), true).Values.SelectMany(l => l).ToList();

        /// <summary>The player's record in the cycle; a first visit starts at the first title past the academy's league.</summary>
        RtPvP2Data LeagueRecord(Account a, uint cycle)
        {
            if (!a.rtpvp2.TryGetValue(cycle.ToString(), out var r))
            {
                var first = LeagueTitles.First(t => t.leagueId > LeagueTitles[0].leagueId);
                a.rtpvp2[cycle.ToString()] = r = new RtPvP2Data { rtpvp2_id = cycle, title_id = first.titleId, title_pt = first.titlePoint };
            }
            return r;
        }

        CommonData RtPvP2Top(JsonElement request, Account a)
        {
            LeagueRecord(a, request.GetProperty("rtpvp2_id").GetUInt32());
            return new NetworkManager.ResRtPvP2Top { u_rtpvp2 = a.rtpvp2 };
        }

        /// <summary>Keeps the league teams the player set.</summary>
        CommonData TeamRtPvP2(JsonElement request, Account a)
        {
            var teams = StringUtil.Deserialize<Dictionary<string, CharaTeamLeagueData>>(request.GetProperty("u_chara_team_rtpvp2").GetRawText(), true);
            foreach (var t in teams) a.player.u_chara_team_rtpvp2[t.Key] = t.Value;
            return new CommonData();
        }

        /// <summary>The search's start, cancel or failure: nothing is kept but that the player is in the league.</summary>
        CommonData RtPvP2Matching(JsonElement request, Account a)
        {
            LeagueRecord(a, request.GetProperty("rtpvp2_id").GetUInt32());
            return new CommonData();
        }

        /// <summary>A battle starts against the opponent (a player on this server or a league CPU); an unknown one is
        /// refused (Conflict).</summary>
        CommonData StartLeagueBattle(Account a, uint cycle, ulong opponent, bool practice)
        {
            if (opponent != 0 && ByPlayerId(opponent) == null && LeagueCPUs.All(c => c.id != opponent))
                return new CommonData { status_code = (int)StatusCode.Conflict };
            a.rtpvp2_battle = new LeagueBattle { rtpvp2_id = cycle, opponent_player_id = opponent, practice = practice };
            return null;
        }

        CommonData RtPvP2StartHost(JsonElement request, Account a) =>
            StartLeagueBattle(a, request.GetProperty("rtpvp2_id").GetUInt32(), request.GetProperty("opponent_player_id").GetUInt64(), false)
            ?? new NetworkManager.ResRtPvP2StartHost();

        /// <summary>The guest's start: its opponent is the host whose battle names it.</summary>
        CommonData RtPvP2StartGuest(JsonElement request, Account a) =>
            StartLeagueBattle(a, request.GetProperty("rtpvp2_id").GetUInt32(), HostOf(a), false) ?? new NetworkManager.ResRtPvP2StartGuest();

        CommonData RtPvP2PracticeStartHost(JsonElement request, Account a) =>
            StartLeagueBattle(a, request.GetProperty("rtpvp2_id").GetUInt32(), request.GetProperty("opponent_player_id").GetUInt64(), true)
            ?? new NetworkManager.ResRtPvP2PracticeStartHost();

        CommonData RtPvP2PracticeStartGuest(JsonElement request, Account a) =>
            StartLeagueBattle(a, request.GetProperty("rtpvp2_id").GetUInt32(), HostOf(a), true) ?? new NetworkManager.ResRtPvP2PracticeStartGuest();

        /// <summary>The player whose started battle names a as its opponent (0 if none).</summary>
        ulong HostOf(Account a) => accounts.Values.FirstOrDefault(h => h.rtpvp2_battle?.opponent_player_id == a.player_id)?.player_id ?? 0;

        /// <summary>The name a log shows for the opponent: the player's or the CPU's.</summary>
        string OpponentName(ulong id) => ByPlayerId(id)?.player.player_name ?? LeagueCPUs.FirstOrDefault(c => c.id == id)?.userName ?? string.Empty;

        /// <summary>Ends the started battle into the log; null when none was started (the game's data differs: Conflict).</summary>
        LeagueBattle EndLeagueBattle(Account a, uint result, List<RtPvP2LogCurrentData> log)
        {
            var battle = a.rtpvp2_battle;
            if (battle == null) return null;
            a.rtpvp2_battle = null;
            log.Add(new RtPvP2LogCurrentData { seq = (uint)log.Count + 1, player_id = battle.opponent_player_id, player_name = OpponentName(battle.opponent_player_id), result = (ushort)result });
            return battle;
        }

        /// <summary>The league battle's result (GameConfig.LeagueResultType): a win adds title, ranking points and a league
        /// coin, a loss or giving up takes title points (not below the first title's); the title reached is the highest whose points
        /// the player holds; then the cycle's players are placed anew.</summary>
        CommonData RtPvP2Result(JsonElement request, Account a)
        {
            var result = request.GetProperty("result").GetUInt32();
            var battle = EndLeagueBattle(a, result, a.rtpvp2_log);
            if (battle == null || battle.practice) return new CommonData { status_code = (int)StatusCode.Conflict };
            var r = LeagueRecord(a, battle.rtpvp2_id);
            var answer = new NetworkManager.ResRtPvP2Result { u_rtpvp2 = a.rtpvp2, u_status = a.player.u_status };
            switch ((GameConfig.LeagueResultType)result)
            {
                case GameConfig.LeagueResultType.Win:
                    r.win_count++; r.wins_count++; r.loses_count = 0; r.total_win_count++;
                    r.title_pt += LeagueWinPoints;
                    r.ranking_pt += LeagueWinPoints;
                    a.player.u_status.jewel_special++;
                    answer.win_result_info.title_pt.base_pt = answer.win_result_info.title_pt.total_pt = LeagueWinPoints;
                    answer.win_result_info.ranking_pt.base_pt = answer.win_result_info.ranking_pt.total_pt = LeagueWinPoints;
                    answer.win_result_info.jewel_special.base_pt = answer.win_result_info.jewel_special.total_pt = 1;
                    break;
                case GameConfig.LeagueResultType.Lose:
                case GameConfig.LeagueResultType.Giveup:
                    r.lose_count++; r.loses_count++; r.wins_count = 0;
                    r.title_pt = Math.Max(LeagueTitles.First(t => t.titleId == r.title_id).titlePoint, r.title_pt - Math.Min(r.title_pt, LeagueLosePoints));
                    break;
                default:
                    r.draw_count++;
                    break;
            }
            r.title_id = Math.Max(r.title_id, LeagueTitles.Last(t => t.titlePoint <= r.title_pt).titleId);
            RankLeague(battle.rtpvp2_id);
            answer.sa_correction_title_pt = r.title_pt;
            answer.sa_correction_ranking_pt = r.ranking_pt;
            answer.sa_correction_jewel_special = a.player.u_status.jewel_special;
            return answer;
        }

        /// <summary>Places the cycle's players who hold ranking points by them, as they stand, and gives each the frame that the
        /// cycle's ranking data names for its place (none past its places), which the player's data carries (rtpvp2_frame_info,
        /// rtpvp2_frame_id) and the lists that show him to others (LeagueFrame).</summary>
        void RankLeague(uint cycle)
        {
            string key = cycle.ToString();
            var places = LeagueRankings.FirstOrDefault(c => c.rankingId == cycle)?.rankingDatas ?? new List<RTPvPChampRankingData>();
            var ranked = accounts.Values.Where(p => p.rtpvp2.TryGetValue(key, out var r) && r.ranking_pt > 0)
                .OrderByDescending(p => p.rtpvp2[key].ranking_pt).ToList();
            for (int i = 0; i < ranked.Count; i++)
            {
                var r = ranked[i].rtpvp2[key];
                r.ranking = (uint)i + 1;
                var place = places.FirstOrDefault(d => d.rankingStart <= r.ranking && r.ranking <= d.rankingEnd);
                ranked[i].player.rtpvp2_frame_info = new RtPvP2FrameInfoData { rtpvp2_id = cycle, ranking = r.ranking, frame_id = ranked[i].player.rtpvp2_frame_id = place?.frameId ?? 0 };
            }
        }

        CommonData RtPvP2PracticeResult(JsonElement request, Account a) =>
            EndLeagueBattle(a, request.GetProperty("result").GetUInt32(), a.rtpvp2_practice_log) is { practice: true }
                ? new NetworkManager.ResRtPvP2PracticeResult() : new CommonData { status_code = (int)StatusCode.Conflict };

        /// <summary>The log as the game lists it (seq → entry), each opponent with the frame he holds now (a CPU none).</summary>
        Dictionary<string, RtPvP2LogCurrentData> LogList(List<RtPvP2LogCurrentData> log) => log.ToDictionary(l => l.seq.ToString(), l => new RtPvP2LogCurrentData
            { seq = l.seq, player_id = l.player_id, player_name = l.player_name, opponent_info = l.opponent_info, frame_id = LeagueFrame(ByPlayerId(l.player_id)), result = l.result });

        CommonData RtPvP2LogCurrent(JsonElement request, Account a) => new NetworkManager.ResRtPvP2LogCurrent
        {
            log_list = LogList(a.rtpvp2_log),
        };

        /// <summary>The players of the cycle who hold the title, by their title points (player id → entry).</summary>
        CommonData RtPvP2TRankingTotal(JsonElement request, Account a)
        {
            var cycle = request.GetProperty("rtpvp2_id").GetUInt32().ToString();
            var title = request.GetProperty("title_id").GetUInt32();
            var ranked = accounts.Values.Where(p => p.rtpvp2.TryGetValue(cycle, out var r) && r.title_id == title)
                .OrderByDescending(p => p.rtpvp2[cycle].title_pt).ToList();
            return new NetworkManager.ResRtPvP2TRankingTotal
            {
                ranking_list = ranked.Select((p, i) => (p, r: p.rtpvp2[cycle], rank: (uint)i + 1)).ToDictionary(x => x.p.player_id.ToString(), x => new RtPvP2RankingData
                {
                    win_count = x.r.win_count, lose_count = x.r.lose_count, draw_count = x.r.draw_count, ranking = x.rank, player_name = x.p.player.player_name,
                    rtpvp2_info = LeagueInfo(x.p, x.r), frame_id = LeagueFrame(x.p),
                }),
            };
        }

        /// <summary>A player's league profile as the ranking carries it (format 1): the rank and the record's points, then the
        /// main league team's six places, field by field (id, level, ability count, luck, the four pluses, exlimit, grade).</summary>
        static string LeagueInfo(Account p, RtPvP2Data r)
        {
            var team = p.player.u_chara_team_rtpvp2.Values.FirstOrDefault(t => t.main_team_flag == 1);
            var members = new[] { team?.member1_chara_no, team?.member2_chara_no, team?.member3_chara_no, team?.member4_chara_no, team?.member5_chara_no, team?.member6_chara_no }
                .Select(no => p.player.u_chara.Values.FirstOrDefault(c => no != 0 && c.chara_no == no) ?? new CharaData()).ToList();
            var fields = new Func<CharaData, object>[] { c => c.chara_id, c => c.chara_level, c => c.ability_count, c => c.luck, c => c.plus_s, c => c.plus_a, c => c.plus_d, c => c.plus_sp, c => c.exlimit_count, c => c.grade };
            return string.Join(",", new object[] { 1, p.player.u_status.player_rank, r.title_pt, r.title_id, r.ranking_pt, r.ranking }.Concat(fields.SelectMany(f => members.Select(f))));
        }

        CommonData RtPvP2PracticeLogCurrent(JsonElement request, Account a) => new NetworkManager.ResRtPvP2PracticeLogCurrent
        {
            win_count = (uint)a.rtpvp2_practice_log.Count(l => l.result == (ushort)GameConfig.LeagueResultType.Win),
            lose_count = (uint)a.rtpvp2_practice_log.Count(l => l.result == (ushort)GameConfig.LeagueResultType.Lose),
            draw_count = (uint)a.rtpvp2_practice_log.Count(l => l.result == (ushort)GameConfig.LeagueResultType.Draw),
            log_list = LogList(a.rtpvp2_practice_log),
        };
    }
}
