// The game server stand-in, tournament area of the lobby: registering for a tournament, and the running tournaments
// a player sits out of (offered to him after login).
using System.Linq;
using Newtonsoft.Json.Linq;

namespace OBDAVEL.Server
{
    public partial class Lobby
    {
        /// <summary>
        /// REGISTERPLAYER\t{TourID}\t{email}\t{ticket|FREEROLLTICKET|}\tR\t{ip}\t{O|RM|TC|VP|TK}[\t{device}] ->
        /// REGISTERPLAYER\t{Y|N}\t{TourID}\t{message}: the player is added to the entrants and the price taken from the
        /// balance paid with (the client asks CREDITINFO for the new balance).
        /// </summary>
        public void On_REGISTERPLAYER(Session session, string[] fields)
        {
            string tourId = Field(fields, 1);
            JObject player = State.FindPlayer(Field(fields, 2));
            if (session.Player == null || !ReferenceEquals(player, session.Player)) { session.Send("REGISTERPLAYER", "N", tourId, "Please login first"); return; }
            string[] reply = Server.Api.Register(player, tourId, Field(fields, 3).Trim(), Field(fields, 6));
            session.Send(new[] { "REGISTERPLAYER" }.Concat(reply).ToArray());
        }

        /// <summary>
        /// RUNNINGTOURNEYS -> RUNNINGTOURNEYS[\t{TourID}\t{TourName}\t{game type image}]...: the running tournaments the
        /// player sits out of, still in and seated.
        /// </summary>
        public void On_RUNNINGTOURNEYS(Session session, string[] fields)
        {
            if (session.Player == null) { State.AddLog("RUNNINGTOURNEYS before login"); return; }
            var tourneys = Server.Api.SatOutTournaments((string)session.Player["UserId"]);
            session.Send(new[] { "RUNNINGTOURNEYS" }.Concat(tourneys.SelectMany(t => new[] { Text(t["TourID"]), (string)t["TourName"], WebApi.GameImageOf(t) })).ToArray());
        }
    }
}
