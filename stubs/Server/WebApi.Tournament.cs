// The game server stand-in, tournament area of the web API: the tournament lobby's lists and one tournament's
// details, registration status, entries, tables, payouts and blind structure, from seed/tournaments.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace OBDAVEL.Server
{
    public partial class WebApi
    {
        /// <summary>
        /// GetTournamentList, request MTTTableFilter: {"MTTGameTables": [...]} of the tournaments the filters let
        /// through (arrays GameTableType, GameSpeed, Limit, TourType, TourStatus: empty lets all through; "True"
        /// flags PVT private only, LR late registration open only, HE hide empty, HF hide full, isReEntryFlag
        /// re-entry only).
        /// </summary>
        public object GetTournamentList(JToken request, string[] pathArgs)
        {
            return new JObject { ["MTTGameTables"] = new JArray(Filtered(request).Select(LobbyItem)) };
        }

        /// <summary>GetSTTTables, request SNGTableFilter: {"SNGGameTables": [...]}, the sit and gos the filters let through.</summary>
        public object GetSTTTables(JToken request, string[] pathArgs)
        {
            return new JObject { ["SNGGameTables"] = new JArray(Filtered(request).Where(t => (bool)t["IsSTT"]).Select(LobbyItem)) };
        }

        /// <summary>GetTournamentDetails, request {TourId, UserId}: the TournamentInfo of the tournament, null if there is none.</summary>
        public object GetTournamentDetails(JToken request, string[] pathArgs)
        {
            JObject t = Tournament(request);
            if (t == null) return null;
            JArray entrants = Entrants(t);
            var left = entrants.Where(e => !Started(t) || Num(e["Chips"]) > 0).ToList();
            JToken next = ((JArray)t["BlindLevels"]).FirstOrDefault(l => (int)l["Level"] == (int)t["CurrentLevel"] + 1);
            return new JObject
            {
                ["Tournamentid"] = t["TourID"], ["TourName"] = t["TourName"], ["GameType"] = t["GameType"], ["ShowGameType"] = GameImage(t),
                ["Limit"] = t["Limit"], ["Status"] = t["Status"], ["StartAndTime"] = t["StartTime"], ["IsSTT"] = t["IsSTT"],
                ["IsPassword"] = ((string)t["Password"]).Length > 0,
                ["BuyIn"] = IsFreeroll(t) ? "FREEROLL" : AmountText(t["BuyIn"]) + "-" + AmountText(t["EntryFee"]) + (t["Bounty"].HasValues ? "-" + AmountText(t["Bounty"]["Fee"]) : ""),
                ["BuyInPts"] = BuyInPts(t), ["IsFreeRoll"] = IsFreeroll(t) ? "Y" : "N",
                ["TourneyChips"] = t["TourneyChips"], ["VipPoints"] = t["VipPoints"],
                ["IsAllowRegWithTournyChip"] = Num(t["TourneyChips"]) > 0, ["IsAllowRegWithVIPPoints"] = Num(t["VipPoints"]) > 0,
                ["AcceptTicket"] = t["AcceptTicket"], ["GenericTicket"] = t["GenericTicket"], ["SpecificTicket"] = t["SpecificTicket"],
                ["PrizePool"] = PrizePool(t), ["MinPlayers"] = t["MinPlayers"], ["MaxPlayers"] = t["MaxPlayers"],
                ["EntryRange"] = t["MinPlayers"] + " - " + t["MaxPlayers"], ["Entries"] = entrants.Count, ["RemainingPlayers"] = left.Count,
                ["MaxPerTable"] = t["MaxPerTable"], ["PlacesPaid"] = ((JArray)t["Payouts"]).Count, ["StartingChips"] = t["StartingChips"],
                ["AvgStack"] = left.Count == 0 ? Num(t["StartingChips"]) : Math.Round(left.Sum(e => Num(e["Chips"])) / left.Count),
                ["BlindUp"] = t["BlindUpMinutes"], ["LateRegLevel"] = t["LateRegLevel"], ["CurrentLevel"] = t["CurrentLevel"],
                ["NextLevel"] = next == null ? "" : Blinds(next) + (Num(next["Ante"]) > 0 ? " (" + AmountText(next["Ante"]) + ")" : ""),
                ["Break"] = Num(t["BreakEvery"]) > 0 ? t["BreakMinutes"] + " / " + t["BreakEvery"] + " min" : "",
                ["Rebuys"] = t["Rebuys"], ["RebuyFee"] = t["RebuyFee"], ["RebuyChips"] = t["RebuyChips"], ["RebuyThreshold"] = t["RebuyThreshold"],
                ["RebuyEndAfter"] = t["RebuyEndLevel"], ["IsTwiceRebuy"] = (bool)t["IsTwiceRebuy"] ? "Yes" : "No",
                ["AddOns"] = t["AddOns"], ["AddOnFee"] = t["AddOnFee"], ["AddOnChips"] = t["AddOnChips"], ["AddOnBonus"] = t["AddOnBonus"],
                ["ReEntry"] = t["ReEntries"], ["TotalBuyIn"] = entrants.Count + (int)t["ReEntriesTaken"],
                ["TotalRebuys"] = t["RebuysTaken"], ["TotalAddOns"] = t["AddOnsTaken"],
                ["IsBounty"] = t["Bounty"].HasValues, ["Bounty"] = t["Bounty"].HasValues ? Num(t["Bounty"]["Fee"]) : 0,
                ["Description"] = t["Description"]
            };
        }

        /// <summary>
        /// GetTournamentRegStatus, request {TourId, UserId}: TourRegData. REGALWD is "Y" while registration is open
        /// (registering, or running up to the late registration level), the player is not an entrant and a seat is left;
        /// MinLimit is the cash the registration takes (buy-in, fee and bounty); then the bounty.
        /// </summary>
        public object GetTournamentRegStatus(JToken request, string[] pathArgs)
        {
            JObject t = Tournament(request);
            if (t == null) return null;
            JArray entrants = Entrants(t);
            string userId = (string)request["UserId"];
            bool allowed = RegistrationOpen(t) && !entrants.Any(e => (string)e["UserId"] == userId) && entrants.Count < (int)t["MaxPlayers"];
            JToken bounty = t["Bounty"];
            string type = bounty.HasValues ? (string)bounty["Type"] : "";
            return new JObject
            {
                ["REGALWD"] = allowed ? "Y" : "N",
                ["MinLimit"] = AmountText(CashPrice(t)),
                ["BountyType"] = type,
                ["BountyFee"] = bounty.HasValues ? AmountText(bounty["Fee"]) : "",
                ["BountyPool"] = type == "KNOCKOUT" || type == "PROGRESSIVE" ? AmountText(Num(bounty["Fee"]) * entrants.Count) : "",
                ["BountyDesc"] = bounty.HasValues ? (string)bounty["Description"] : "",
                ["BountyPlayer"] = bounty.HasValues ? (string)bounty["Player"] : ""
            };
        }

        /// <summary>GetTournamentEntries, request {TourId, UserId}: the entrants, biggest stack first, ranked (Sr).</summary>
        public object GetTournamentEntries(JToken request, string[] pathArgs)
        {
            JObject t = Tournament(request);
            if (t == null) return new JArray();
            var entries = Entrants(t).OrderByDescending(e => Num(e["Chips"])).ThenByDescending(e => Num(e["Payout"])).ToList();
            return new JArray(entries.Select((e, i) => new JObject
            {
                ["UserId"] = e["UserId"], ["Players"] = e["Name"], ["ProfileImageURL"] = "", ["Chips"] = e["Chips"],
                ["TicketPayout"] = e["Payout"], ["Sr"] = i + 1, ["ShowTableId"] = e["TableId"],
                ["IsBounty"] = t["Bounty"].HasValues, ["Bounty"] = e["Bounty"]
            }));
        }

        /// <summary>
        /// GetTournamentTables, request {TourId, UserId}: the tables the entrants sit at, and whether the player sits there; the
        /// tournament's game (GameID as in seed/gametypes.json), minutes of a level and start time with each.
        /// </summary>
        public object GetTournamentTables(JToken request, string[] pathArgs)
        {
            JObject t = Tournament(request);
            if (t == null) return new JArray();
            string userId = (string)request["UserId"];
            var tables = Entrants(t).Where(e => (int)e["TableId"] > 0 && Num(e["Chips"]) > 0).GroupBy(e => (int)e["TableId"]).OrderBy(g => g.Key);
            return new JArray(tables.Select(g => new JObject
            {
                ["Tournamentid"] = t["TourID"], ["tableid"] = g.Key, ["TableID"] = g.Key.ToString(), ["TourName"] = t["TourName"],
                ["GameType"] = t["GameType"], ["Cnt"] = g.Count() + "/" + t["MaxPerTable"], ["TTChips"] = g.Sum(e => Num(e["Chips"])),
                ["CurrentLevel"] = "Level " + t["CurrentLevel"], ["IsPlayerSeated"] = g.Any(e => (string)e["UserId"] == userId),
                ["GameID"] = (string)t["GameType"] == "OH" ? "2" : "1", ["LevelTime"] = t["BlindUpMinutes"], ["StartDateTime"] = t["StartTime"]
            }));
        }

        /// <summary>GetTournamentPayouts, request {TourId}: each paid place's share of the prize pool and ticket.</summary>
        public object GetTournamentPayouts(JToken request, string[] pathArgs)
        {
            JObject t = Tournament(request);
            if (t == null) return new JArray();
            double pool = PrizePool(t);
            return new JArray(((JArray)t["Payouts"]).Select(p => new JObject
            {
                ["Rnk"] = p["Rank"], ["PayoutPercentage"] = AmountText(p["Percentage"]) + "%",
                ["Payout"] = Math.Round(pool * Num(p["Percentage"]) / 100, 2), ["TicketValue"] = p["Ticket"]
            }));
        }

        /// <summary>GetTournamentBlindStructure, request {TourId}: the levels, the one being played marked CurrentLevel.</summary>
        public object GetTournamentBlindStructure(JToken request, string[] pathArgs)
        {
            JObject t = Tournament(request);
            if (t == null) return new JArray();
            return new JArray(((JArray)t["BlindLevels"]).Select(l => new JObject
            {
                ["LevelNo"] = l["Level"], ["BBlinds"] = Blinds(l), ["Ante"] = l["Ante"], ["CurrentLevel"] = (int)l["Level"] == (int)t["CurrentLevel"]
            }));
        }

        #region Tournament helpers
        private JObject Tournament(JToken request)
        {
            string id = request is JObject r ? (string)r["TourId"] : null;
            return State.Table("tournaments").OfType<JObject>().FirstOrDefault(t => (string)t["TourID"] == id);
        }

        private static JArray Entrants(JObject t) => (JArray)t["Entrants"];

        private IEnumerable<JObject> Filtered(JToken request)
        {
            var r = request as JObject ?? new JObject();
            return State.Table("tournaments").OfType<JObject>().Where(t =>
                Allows(r["GameTableType"], (string)t["GameType"]) && Allows(r["GameSpeed"], (string)t["Speed"]) &&
                Allows(r["Limit"], (string)t["Limit"]) && Allows(r["TourStatus"], ((string)t["Status"]).ToUpperInvariant()) &&
                (!HasAny(r["TourType"]) || TourTypes(t).Intersect(r["TourType"].Values<string>()).Any()) &&
                (!IsTrue(r["PVT"]) || ((string)t["Password"]).Length > 0) &&
                (!IsTrue(r["LR"]) || RegistrationOpen(t)) &&
                (!IsTrue(r["HE"]) || Entrants(t).Count > 0) &&
                (!IsTrue(r["HF"]) || Entrants(t).Count < (int)t["MaxPlayers"]) &&
                (!IsTrue(r["isReEntryFlag"]) || (int)t["ReEntries"] > 0) &&
                (!IsTrue(r["IsDoubleUpFlag"]) || t.Value<bool?>("IsDoubleUp") == true));
        }

        private static bool HasAny(JToken list) => list is JArray a && a.Count > 0;

        private static bool Allows(JToken list, string value) => !HasAny(list) || list.Values<string>().Contains(value);

        private static bool IsTrue(JToken flag) => string.Equals((string)flag, "True", StringComparison.OrdinalIgnoreCase);

        private static IEnumerable<string> TourTypes(JObject t)
        {
            if (IsFreeroll(t)) yield return "FREEROLL";
            if (t["Bounty"].HasValues) yield return "BOUNTY";
            if ((int)t["Rebuys"] > 0) yield return "REBUY";
        }

        private static JObject LobbyItem(JObject t)
        {
            string speed = (string)t["Speed"];
            return new JObject
            {
                ["TourID"] = t["TourID"], ["TourName"] = t["TourName"], ["ColorCode"] = t["ColorCode"], ["HeaderImageURL"] = t["HeaderImageURL"],
                ["ShowGameType"] = GameImage(t), ["StartAndTime"] = t["StartTime"], ["Players"] = Entrants(t).Count + "/" + t["MaxPlayers"],
                ["Status"] = t["Status"], ["BuyInPts"] = BuyInPts(t), ["WinningAmt"] = PrizePool(t), ["ReBuys"] = t["Rebuys"], ["AddOns"] = t["AddOns"],
                ["IsSTT"] = t["IsSTT"], ["IsFast"] = speed == "FAST", ["IsTourbo"] = speed == "TURBO",
                ["IsPassword"] = ((string)t["Password"]).Length > 0, ["Password"] = t["Password"], ["IsReEntry"] = (int)t["ReEntries"] > 0,
                ["IsLateReg"] = (int)t["LateRegLevel"] > 0, ["IsBounty"] = t["Bounty"].HasValues, ["IsDoubleUp"] = t.Value<bool?>("IsDoubleUp") == true
            };
        }

        /// <summary>What registering with cash costs: the buy-in, the fee and the bounty, the parts of the details' BuyIn.</summary>
        private static double CashPrice(JObject t) => Num(t["BuyIn"]) + Num(t["EntryFee"]) + (t["Bounty"].HasValues ? Num(t["Bounty"]["Fee"]) : 0);

        private static bool IsFreeroll(JObject t) => Num(t["BuyIn"]) == 0 && Num(t["EntryFee"]) == 0;

        private static bool Started(JObject t) => (string)t["Status"] != "Registering";

        private static bool RegistrationOpen(JObject t) =>
            (string)t["Status"] == "Registering" || ((string)t["Status"] == "Running" && (int)t["CurrentLevel"] <= (int)t["LateRegLevel"]);

        private static double PrizePool(JObject t) =>
            Math.Max(Num(t["Guarantee"]), Entrants(t).Count * Num(t["BuyIn"]) + Num(t["RebuysTaken"]) * Num(t["RebuyFee"]) + Num(t["AddOnsTaken"]) * Num(t["AddOnFee"]));

        private static string BuyInPts(JObject t) => IsFreeroll(t) ? "Freeroll" : AmountText(t["BuyIn"]) + "+" + AmountText(t["EntryFee"]);

        private static string GameImage(JObject t) => (string)t["GameType"] == "OH" ? "GameTypeOmaha.png" : "GameTypeTexas.png";

        private static string Blinds(JToken level) => AmountText(level["SmallBlind"]) + "/" + AmountText(level["BigBlind"]);

        private static double Num(JToken value) => value == null || value.Type == JTokenType.Null ? 0 : (double)value;

        private static string AmountText(JToken value) => AmountText(Num(value));

        private static string AmountText(double value) => value.ToString("0.##", CultureInfo.InvariantCulture);
        #endregion
    }
}
