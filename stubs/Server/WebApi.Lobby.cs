// The game server stand-in, cash lobby area of the web API: the ring tables of the lobby, filtered by the request.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace OBDAVEL.Server
{
    public partial class WebApi
    {
        /// <summary>
        /// GetLobbyTables, request {GameTableType: [game ids], Stakes: [LOW|MEDIUM|HIGH], TableSize: [seats],
        /// HF, HE: "True" hides full / empty tables}; an empty list means any. Answers {"RingGameTables": [...]}
        /// from seed/tables.json, the password of a private table with it (the client checks it).
        /// </summary>
        public object GetLobbyTables(JToken request, string[] pathArgs)
        {
            JObject filter = request as JObject ?? new JObject();
            string[] games = Values(filter["GameTableType"]), stakes = Values(filter["Stakes"]), sizes = Values(filter["TableSize"]);
            bool hideFull = string.Equals((string)filter["HF"], "True", StringComparison.OrdinalIgnoreCase);
            bool hideEmpty = string.Equals((string)filter["HE"], "True", StringComparison.OrdinalIgnoreCase);

            var tables = State.Table("tables").OfType<JObject>()
                .Where(t => games.Length == 0 || games.Contains(Lobby.Text(t["GameID"])))
                .Where(t => stakes.Length == 0 || stakes.Contains(Stake((double)t["BigBlind"])))
                .Where(t => sizes.Length == 0 || sizes.Contains(Lobby.Text(t["Maxplayers"])))
                .Where(t => !hideFull || (int)t["Players"] < (int)t["Maxplayers"])
                .Where(t => !hideEmpty || (int)t["Players"] > 0)
                .Select(t => new JObject
                {
                    ["tableid"] = t["tableid"],
                    ["TableName"] = t["TableName"],
                    ["GameID"] = t["GameID"],
                    ["Blinds"] = Lobby.Text(t["SmallBlind"]) + "/" + Lobby.Text(t["BigBlind"]),
                    ["BigBlind"] = t["BigBlind"],
                    ["MinMax"] = Lobby.Text(t["MinBuyIn"]) + "/" + Lobby.Text(t["MaxBuyIn"]),
                    ["Max_Limit"] = t["MaxBuyIn"],
                    ["Maxplayers"] = t["Maxplayers"],
                    ["AvlPlayers"] = t["Players"],
                    ["TotalPlayers"] = Lobby.Text(t["Players"]) + "/" + Lobby.Text(t["Maxplayers"]),
                    ["WaitingPlrs"] = t["Waiting"],
                    ["IsPassword"] = ((string)t["Password"] ?? "").Length > 0,
                    ["Password"] = t["Password"],
                    ["IsGPSEnable"] = t["IsGPSEnable"],
                    ["IsFast"] = t["IsFast"],
                    ["IsRITTable"] = new[] { "13", "14", "19", "24", "26" }.Contains(Lobby.Text(t["GameID"]))
                });
            return new JObject { ["RingGameTables"] = new JArray(tables) };
        }

        private static string[] Values(JToken list) =>
            list is JArray array ? array.Select(v => Lobby.Text(v)).ToArray() : new string[0];

        /// <summary>The stake of a table by its big blind: LOW up to 2, MEDIUM up to 10, HIGH above.</summary>
        private static string Stake(double bigBlind) => bigBlind <= 2 ? "LOW" : bigBlind <= 10 ? "MEDIUM" : "HIGH";
    }
}
