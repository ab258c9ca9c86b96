// The game server stand-in, home lobby area of the web API: a real-money player's rewards page and the notices.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace OBDAVEL.Server
{
    public partial class WebApi
    {
        /// <summary>
        /// GetRewardDetails {UserId, SkinID} -> {Title, PageLink, Version} of the skin's rewards page (seed/rewards.json),
        /// for real-money players only; null otherwise.
        /// </summary>
        public object GetRewardDetails(JToken request, string[] pathArgs)
        {
            JObject player = State.PlayerById((request as JObject)?["UserId"]);
            if (player == null || Lobby.YN(player["IsPlayMoney"]) == "Y") return null;
            JObject reward = State.Table("rewards").OfType<JObject>().FirstOrDefault(r => Lobby.Text(r["SkinID"]) == Lobby.Text(player["SkinID"]));
            if (reward == null) return null;
            return new
            {
                Title = (string)reward["Title"],
                PageLink = Server.BaseUrl + (string)reward["Page"] + "?uid=" + Lobby.Text(player["UserId"]),
                Version = Lobby.Text(reward["Version"])
            };
        }

        /// <summary>
        /// GetNotifications {UserId, SkinID} -> [{Title, Message, Date}]: the active notices of seed/notifications.json
        /// for everybody (no UserId) or for that player, newest first.
        /// </summary>
        public object GetNotifications(JToken request, string[] pathArgs)
        {
            JObject player = State.PlayerById((request as JObject)?["UserId"]);
            if (player == null) return new object[0];
            return State.Table("notifications").OfType<JObject>()
                .Where(n => Lobby.YN(n["Active"]) == "Y" && (Lobby.Text(n["UserId"]) == "" || Lobby.Text(n["UserId"]) == Lobby.Text(player["UserId"])))
                .OrderByDescending(n => (string)n["Date"])
                .Select(n => new { Title = (string)n["Title"], Message = (string)n["Message"], Date = (string)n["Date"] })
                .ToList();
        }
    }
}
