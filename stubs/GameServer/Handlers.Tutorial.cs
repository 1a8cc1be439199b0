// Stands in for the game's server: a new player's first play, the end of the in-app first battle (player/firstplay),
// and the tutorial's progress (player/tutorial), each kept in the player's state (ResPlayer).
using System.Text.Json;
using Net;

namespace GameServer
{
    partial class Handlers
    {
        /// <summary>The tutorial_id at which the tutorial is over.</summary>
        const int TutorialEnd = GameConfig.TUTORIAL_MAX_COUNT;

        /// <summary>The player has played the in-app first battle.</summary>
        CommonData FirstPlay(JsonElement request, Account a)
        {
            a.player.first_play_flag = true;
            return new CommonData();
        }

        /// <summary>The tutorial has come to the step tutorial_id; a step back, or past the tutorial's end, means the
        /// game's progress differs from the server's (Conflict).</summary>
        CommonData Tutorial(JsonElement request, Account a)
        {
            var id = request.GetProperty("tutorial_id").GetInt32();
            if (id <= a.player.tutorial_id || id > TutorialEnd) return new CommonData { status_code = (int)StatusCode.Conflict };
            a.player.tutorial_id = id;
            return new CommonData();
        }
    }
}
