// Stands in for the game's server: the achievements' counters, which the game's calls advance (achievementcounters.json
// names the condition, ShinobiAchievementsData.state, that each call counts), and api/achievement/get.json, which puts
// the rewards of achieved entries in the present box. The achievements are the master data that the game downloads.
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
        List<ShinobiAchievementsData> achievements;
        List<ShinobiAchievementsData> Achievements => achievements ??= StringUtil.Deserialize<List<ShinobiAchievementsData>>(
            DataFile(Path.Combine("master", "masterdata", "achievementsdata", "achievementsdata.bytes")), true);

        Dictionary<string, int> counters;
        /// <summary>Call → the condition (state) it counts.</summary>
        Dictionary<string, int> Counters => counters ??= StringUtil.Deserialize<Dictionary<string, int>>(DataFile("achievementcounters.json"), true);

        /// <summary>One more for each achievement whose condition the call counts; achieved at its target (value1). The
        /// daily ones count by the day.</summary>
        void Advance(string call, Account a)
        {
            if (!Counters.TryGetValue(call, out var state)) return;
            foreach (var m in Achievements.Where(m => m.state == state && m.isEnable))
            {
                var date = m.category == (int)ShinobiAchievementsAsset.AchievementsCategory.Daily ? DateTime.Now.ToString(AchievementData.daily_date_format) : AchievementData.daily_date_default;
                if (!a.u_achievement.TryGetValue(m.id.ToString(), out var days)) a.u_achievement[m.id.ToString()] = days = new Dictionary<string, AchievementData>();
                if (!days.TryGetValue(date, out var d)) days[date] = d = new AchievementData { achievement_id = (uint)m.id, daily_date = date };
                if (d.achieved_flag != 0) continue;
                d.counter++;
                if (d.counter >= m.value1) d.achieved_flag = 1;
            }
        }

        /// <summary>Receives the rewards of the achieved entries asked for: each item of the reward goes into the box
        /// and the entry is marked sent. An entry not achieved, or sent already, is left out.</summary>
        CommonData AchievementGet(JsonElement request, Account a)
        {
            var asked = StringUtil.Deserialize<Dictionary<string, Dictionary<string, AchievementKeyData>>>(request.GetProperty("achievement_list").GetRawText(), true);
            foreach (var key in asked.Values.SelectMany(d => d.Values))
            {
                if (!a.u_achievement.TryGetValue(key.achievement_id.ToString(), out var days) || !days.TryGetValue(key.daily_date, out var d)) continue;
                var m = Achievements.FirstOrDefault(x => x.id == key.achievement_id);
                if (m == null || d.achieved_flag == 0 || d.send_flag != 0) continue;
                d.send_flag = 1;
                foreach (var box in RewardBoxes(m.rewardData)) AddBox(a, box, "Achievement reward");
            }
            return new NetworkManager.ResAchievementGet { box_hash = Hash(a.box), box_count = (uint)Untaken(a).Count };
        }
    }
}
