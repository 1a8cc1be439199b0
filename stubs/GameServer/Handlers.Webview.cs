// Stands in for the game's server: the pages its web view opens (webview/<page>?<the player's web view parameters>),
// the plainest text from the player's state and the data the server keeps.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace GameServer
{
    partial class Handlers
    {
        /// <summary>The page at webview/{page}, or null for a page, player or entry this server does not have.</summary>
        public string Page(string page, NameValueCollection q)
        {
            var a = accounts.Values.FirstOrDefault(x => x.player_id.ToString() == q["player_id"]);
            string Gasha(string name, uint[] units) => $"{name}: units {string.Join(", ", units)}";
            string News(Net.NewsData n) => $"news {n.news_id}: page {n.page_id}, {n.op_date:yyyy-MM-dd} to {n.ed_date:yyyy-MM-dd}";
            if (a == null) return null;
            switch (page)
            {
                case "jewelhistory": return $"jewels: paid {a.player.u_status.stone_purchase}, free {a.player.u_status.stone_free}";
                case "gasha/detail":
                    if (q["gasha_rare_id"] is string r && Master.m_gasha_rare.TryGetValue(r, out var rare) && gashaRare.TryGetValue(r, out var ru)) return Gasha(rare.name, ru);
                    if (q["gasha_friend_id"] is string f && Master.m_gasha_friend.TryGetValue(f, out var friend)) return Gasha(friend.name, gashaFriend[f]);
                    if (q["gasha_g_ticket_id"] is string t && Master.m_gasha_g_ticket.TryGetValue(t, out var ticket)) return Gasha(ticket.name, gashaTicket[t]);
                    return null;
                case "news/detail": return Master.m_news.GetValueOrDefault(q["news_id"] ?? "") is Net.NewsData n ? News(n) : null;
                case "news": case "event": return string.Join("\n", Master.m_news.Values.Select(News).DefaultIfEmpty("no news"));
                default: return null;
            }
        }
    }
}
