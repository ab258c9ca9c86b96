// The game server stand-in, tournament registration area: registration status, the player's tickets, registering
// (for the lobby's REGISTERPLAYER), the running tournaments a player sits out of and their tables, and the facts of a
// running tournament, from seed/tournaments.json and seed/tickets.json.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace OBDAVEL.Server
{
    public partial class WebApi
    {
        /// <summary>GetRegAllowedStatus, request {TourId, UserId}: TourRegData, as GetTournamentRegStatus.</summary>
        public object GetRegAllowedStatus(JToken request, string[] pathArgs)
        {
            return GetTournamentRegStatus(request, pathArgs);
        }

        /// <summary>
        /// TourTicketList, request {TourId, UserId}: [{TicketNo: "{TicketId} | {Name}"}], the player's available tickets
        /// whose name is the tournament's SpecificTicket or GenericTicket.
        /// </summary>
        public object TourTicketList(JToken request, string[] pathArgs)
        {
            JObject t = Tournament(request);
            if (t == null) return new JArray();
            return new JArray(Tickets((string)request["UserId"], t).Select(k => new JObject { ["TicketNo"] = k["TicketId"] + " | " + k["Name"] }));
        }

        /// <summary>
        /// GetRunningTourneyData, request {TourId, UserId}: the table the player sits at in the running tournament
        /// (as GetTournamentTables gives a table), null if he sits at none; he is back at it, no longer sitting out.
        /// </summary>
        public object GetRunningTourneyData(JToken request, string[] pathArgs)
        {
            JObject t = Tournament(request);
            JToken me = t == null ? null : Entrants(t).FirstOrDefault(e => (string)e["UserId"] == (string)request["UserId"]);
            if (me == null || (string)t["Status"] != "Running" || Num(me["Chips"]) <= 0 || (int)me["TableId"] == 0) return null;
            me["SittingOut"] = false;
            return ((JArray)GetTournamentTables(request, pathArgs)).OfType<JObject>().FirstOrDefault(table => (int)table["tableid"] == (int)me["TableId"]);
        }

        /// <summary>
        /// GetTourneyInfoData, request {TourId}: GetTourneyData, the facts shown at the tournament's table. Action time and
        /// time bank follow the speed.
        /// </summary>
        public object GetTourneyInfoData(JToken request, string[] pathArgs)
        {
            JObject t = Tournament(request);
            if (t == null) return null;
            var left = Entrants(t).Where(e => Num(e["Chips"]) > 0).ToList();
            var levels = (JArray)t["BlindLevels"];
            string Level(int no) => levels.Where(l => (int)l["Level"] == no).Select(l => Blinds(l) + (Num(l["Ante"]) > 0 ? " (" + AmountText(l["Ante"]) + ")" : "")).FirstOrDefault() ?? "-";
            var times = new Dictionary<string, string[]> { ["REGULAR"] = new[] { "20", "60" }, ["TURBO"] = new[] { "15", "45" }, ["FAST"] = new[] { "10", "30" } }[(string)t["Speed"]];
            return new JObject
            {
                ["Gametype"] = (string)t["GameType"] == "OH" ? "Omaha" : "Texas Hold'em", ["Limit"] = (string)t["Limit"] == "PL" ? "Pot Limit" : "No Limit",
                ["MoveTime"] = times[0] + " sec", ["BonusTime"] = times[1] + " sec",
                ["CurrentLevel"] = Level((int)t["CurrentLevel"]), ["NextLevel"] = Level((int)t["CurrentLevel"] + 1),
                ["CurrentPlacesPaid"] = ((JArray)t["Payouts"]).Count.ToString(), ["TotalPrize"] = PrizePool(t),
                ["LargestStack"] = AmountText(left.Count == 0 ? 0 : left.Max(e => Num(e["Chips"]))),
                ["AverageStack"] = AmountText(left.Count == 0 ? 0 : Math.Round(left.Average(e => Num(e["Chips"]))))
            };
        }

        #region Registration (lobby socket)
        /// <summary>
        /// Registers the player for the tournament, paying by mode: O freeroll, RM cash (buy-in + fee + bounty), TC tournament
        /// chips, VP VIP points, TK the ticket named. Returns the reply fields: Y or N, the tournament id, the message.
        /// </summary>
        internal string[] Register(JObject player, string tourId, string ticketId, string mode)
        {
            JObject t = Tournament(new JObject { ["TourId"] = tourId });
            if (t == null) return new[] { "N", tourId, "Tournament not found" };
            JArray entrants = Entrants(t);
            if (entrants.Any(e => (string)e["UserId"] == (string)player["UserId"])) return new[] { "N", tourId, "You are already registered for this tournament." };
            if (!RegistrationOpen(t)) return new[] { "N", tourId, "Registration is closed." };
            if (entrants.Count >= (int)t["MaxPlayers"]) return new[] { "N", tourId, "The tournament is full." };
            string balance = null, reason = null;
            double price = 0;
            JToken ticket = null;
            switch (mode)
            {
                case "O":
                    if (!IsFreeroll(t)) reason = "This tournament is not a freeroll.";
                    break;
                case "RM":
                    balance = "PlayerChip"; price = CashPrice(t);
                    break;
                case "TC":
                    balance = "PlayerTourneyChips"; price = Num(t["TourneyChips"]);
                    if (price <= 0) reason = "This tournament takes no tournament chips.";
                    break;
                case "VP":
                    balance = "VIPChips"; price = Num(t["VipPoints"]);
                    if (price <= 0) reason = "This tournament takes no VIP points.";
                    break;
                case "TK":
                    ticket = Tickets((string)player["UserId"], t).FirstOrDefault(k => (string)k["TicketId"] == ticketId);
                    if ((string)t["AcceptTicket"] != "Y" || ticket == null) reason = "You don't have a ticket for this tournament.";
                    break;
                default:
                    reason = "Unknown payment.";
                    break;
            }
            if (reason == null && balance != null && Num(player[balance]) < price) reason = "You don't have enough balance.";
            if (reason != null) return new[] { "N", tourId, reason };
            if (balance != null) player[balance] = Num(player[balance]) - price;
            if (ticket != null) ticket["Status"] = "Used";
            entrants.Add(new JObject
            {
                ["UserId"] = player["UserId"], ["Name"] = player["UserName"], ["Chips"] = t["StartingChips"], ["TableId"] = 0,
                ["Bounty"] = t["Bounty"].HasValues ? t["Bounty"]["Fee"] : 0, ["Payout"] = 0
            });
            return new[] { "Y", tourId, "You are registered for " + t["TourName"] + "." };
        }

        /// <summary>The running tournaments the player sits out of, still in (chips) and seated at a table.</summary>
        internal IEnumerable<JObject> SatOutTournaments(string userId)
        {
            return State.Table("tournaments").OfType<JObject>().Where(t => (string)t["Status"] == "Running" && Entrants(t).Any(e =>
                (string)e["UserId"] == userId && Num(e["Chips"]) > 0 && (int)e["TableId"] > 0 && e.Value<bool?>("SittingOut") == true));
        }

        internal static string GameImageOf(JObject t) => GameImage(t);

        /// <summary>The player's available tickets the tournament takes (its SpecificTicket or GenericTicket).</summary>
        private IEnumerable<JObject> Tickets(string userId, JObject t)
        {
            var names = new[] { (string)t["SpecificTicket"], (string)t["GenericTicket"] }.Where(n => !string.IsNullOrEmpty(n)).ToList();
            return State.Table("tickets").OfType<JObject>().Where(k => (string)k["UserId"] == userId && (string)k["Status"] == "Available" && names.Contains((string)k["Name"]));
        }
        #endregion
    }
}
