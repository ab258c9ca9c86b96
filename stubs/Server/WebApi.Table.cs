// The game server stand-in, game table area of the web API: hand history and the hand replayer's search,
// career figures and sessions, notes, mute and report on other players, and the player's avatar.
// Hands are in seed/hands.json; each hand's day is DaysAgo days before the server's today.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace OBDAVEL.Server
{
    public partial class WebApi
    {
        private static string Id(JToken request, string name) => Lobby.Text(request?[name]);

        private static DateTime HandDate(JObject hand) =>
            DateTime.Today.AddDays(-(int)hand["DaysAgo"]).Add(TimeSpan.Parse((string)hand["Time"], CultureInfo.InvariantCulture));

        private static JObject Seat(JObject hand, string userId) =>
            hand["Players"].OfType<JObject>().FirstOrDefault(p => (string)p["UserId"] == userId);

        /// <summary>The player's hands, the last one first.</summary>
        private IEnumerable<JObject> HandsOf(string userId) =>
            State.Table("hands").OfType<JObject>().Where(h => Seat(h, userId) != null).OrderByDescending(HandDate);

        /// <summary>What the player won in the hand less what the player put in.</summary>
        private static decimal Net(JObject hand, string userId) =>
            hand["Rounds"].SelectMany(r => r["GHH"]).Where(a => (string)a["Userid"] == userId)
                .Sum(a => (string)a["ActionType"] == "WIN" ? (decimal)a["ActionAmount"] : -(decimal)a["ActionAmount"]);


        /// <summary>GetPlayerHandHistory {UserId}: the player's hands, each with its rounds and the players' actions.</summary>
        public object GetPlayerHandHistory(JToken request, string[] pathArgs)
        {
            string userId = Id(request, "UserId");
            return HandsOf(userId).Select(h => new JObject
            {
                ["HandNumber"] = h["HandID"],
                ["PlayerName"] = Seat(h, userId)["Nickname"],
                ["HHCurentHandStartDate"] = HandDate(h).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                ["HHCurentHandBlinds"] = h["Blinds"],
                ["HHTourId"] = (int)h["TourId"] > 0 ? Lobby.Text(h["TourId"]) : "-",
                ["HHCurentHandGameID"] = h["GameID"],
                ["MyCards"] = Seat(h, userId)["Cards"],
                ["OpenCards"] = h["Board"],
                ["ObjGamestatus"] = h["Rounds"]
            }).ToList();
        }

        /// <summary>
        /// GetHandVisualizerData {UserId, StartDate, EndDate (MM/dd/yyyy, end not included), GameId, TableId, SessionId, HandType ALL|WON|LOST}:
        /// the player's hands that match, with winner, pot and the winner's cards; no list when none matches.
        /// </summary>
        public object GetHandVisualizerData(JToken request, string[] pathArgs)
        {
            string userId = Id(request, "UserId"), handType = (string)request["HandType"];
            DateTime start = VisualizerDate(request["StartDate"]), end = VisualizerDate(request["EndDate"]);
            int gameId = (int)request["GameId"], tableId = (int)request["TableId"], sessionId = (int)request["SessionId"];
            var hands = HandsOf(userId).Where(h => HandDate(h) >= start && HandDate(h) < end && (int)h["GameID"] == gameId
                && (tableId == 0 || (int)h["TableId"] == tableId) && (sessionId == 0 || (int)Seat(h, userId)["SessionId"] == sessionId)
                && (handType == "WON" ? (string)h["WinnerId"] == userId : handType == "LOST" ? (string)h["WinnerId"] != userId : true))
                .Select(h => new JObject
                {
                    ["HandID"] = h["HandID"],
                    ["WinnerName"] = Seat(h, (string)h["WinnerId"])["Nickname"],
                    ["PotValue"] = h["Rounds"].Last["ActionAmount"],
                    ["WinnerCards"] = string.Join(",", new[] { (string)Seat(h, (string)h["WinnerId"])["Cards"], (string)h["Board"] }.Where(c => c.Length > 0))
                }).ToList();
            return new JObject { ["ObjVisualizerData"] = hands.Count > 0 ? new JArray(hands) : null };
        }

        /// <summary>A MM/dd/yyyy day, whatever separator the phone's culture put between its parts.</summary>
        private static DateTime VisualizerDate(JToken value) =>
            DateTime.ParseExact((string)value, "MM/dd/yyyy", CultureInfo.InvariantCulture);

        /// <summary>GetPlayerSessions {UserId}: the player's game sessions (day, number, hands, chips won or lost), the last one first.</summary>
        public object GetPlayerSessions(JToken request, string[] pathArgs)
        {
            string userId = Id(request, "UserId");
            return Sessions(userId).Select(s => new JObject
            {
                ["StartDate"] = s.Min(HandDate).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                ["Sessionid"] = s.Key,
                ["HandsCount"] = s.Count(),
                ["Balance"] = s.Sum(h => Net(h, userId))
            }).ToList();
        }

        private IEnumerable<IGrouping<int, JObject>> Sessions(string userId) =>
            HandsOf(userId).GroupBy(h => (int)Seat(h, userId)["SessionId"]);

        /// <summary>
        /// GetProfileDataOnTable {UserId, PlayerId}: the player's career figures (hands, sessions, sessions won and lost,
        /// VPIP: the share of hands in which the player put chips in before the flop of the player's own will), the
        /// player's avatar, and the note, colour and mute the asking player keeps on that player.
        /// </summary>
        public object GetProfileDataOnTable(JToken request, string[] pathArgs)
        {
            string userId = Id(request, "UserId"), playerId = Id(request, "PlayerId");
            JObject player = State.PlayerById(playerId);
            if (player == null) return null;
            var hands = HandsOf(playerId).ToList();
            var balances = Sessions(playerId).Select(s => s.Sum(h => Net(h, playerId))).ToList();
            int voluntary = hands.Count(h => h["Rounds"][0]["GHH"].Any(a => (string)a["Userid"] == playerId
                && new[] { "CALL", "BET", "RAISE", "ALLIN" }.Contains((string)a["ActionType"])));
            JObject note = Note(userId, playerId, false);
            return new JObject
            {
                ["UserName"] = player["UserName"],
                ["Avatar"] = AvatarOf(playerId),
                ["TotalHands"] = hands.Count,
                ["TotalGames"] = balances.Count,
                ["Winner"] = balances.Count(b => b > 0),
                ["Fish"] = balances.Count(b => b < 0),
                ["VPIP"] = hands.Count == 0 ? 0 : voluntary * 100 / hands.Count,
                ["Note"] = note?["Note"] ?? "",
                ["NoteColor"] = note?["NoteColor"] ?? 0,
                ["IsMuted"] = note?["IsMuted"] ?? false
            };
        }

        /// <summary>The note the one player keeps on the other (playernotes); made when asked to.</summary>
        private JObject Note(string userId, string playerId, bool make)
        {
            JArray notes = State.Table("playernotes");
            JObject note = notes.OfType<JObject>().FirstOrDefault(n => (string)n["UserId"] == userId && (string)n["PlayerId"] == playerId);
            if (note == null && make) notes.Add(note = new JObject { ["UserId"] = userId, ["PlayerId"] = playerId });
            return note;
        }

        private bool IsPlayer(string playerId) => State.PlayerById(playerId) != null;

        /// <summary>SavePlayerNote {UserId, PlayerId, Note, NoteColor 1..6}.</summary>
        public object SavePlayerNote(JToken request, string[] pathArgs)
        {
            string userId = Id(request, "UserId"), playerId = Id(request, "PlayerId");
            int color = (int?)request["NoteColor"] ?? 0;
            if (!IsPlayer(userId) || !IsPlayer(playerId) || userId == playerId) return Reply(false, "Unknown player");
            if (color < 1 || color > 6) return Reply(false, "Please pick a colour");
            JObject note = Note(userId, playerId, true);
            note["Note"] = (string)request["Note"] ?? "";
            note["NoteColor"] = color;
            return Reply(true, "Note saved");
        }

        /// <summary>MutePlayer {UserId, PlayerId, IsMuted}: the asking player no longer sees (or again sees) that player's chat.</summary>
        public object MutePlayer(JToken request, string[] pathArgs)
        {
            string userId = Id(request, "UserId"), playerId = Id(request, "PlayerId");
            if (!IsPlayer(userId) || !IsPlayer(playerId) || userId == playerId) return Reply(false, "Unknown player");
            bool muted = (bool)request["IsMuted"];
            Note(userId, playerId, true)["IsMuted"] = muted;
            return Reply(true, muted ? "Player muted" : "Player unmuted");
        }

        /// <summary>ReportPlayer {UserId, PlayerId}: one report by each player on another (playerreports).</summary>
        public object ReportPlayer(JToken request, string[] pathArgs)
        {
            string userId = Id(request, "UserId"), playerId = Id(request, "PlayerId");
            if (!IsPlayer(userId) || !IsPlayer(playerId) || userId == playerId) return Reply(false, "Unknown player");
            JArray reports = State.Table("playerreports");
            if (reports.OfType<JObject>().Any(r => (string)r["UserId"] == userId && (string)r["PlayerId"] == playerId))
                return Reply(false, "You have already reported this player");
            reports.Add(new JObject { ["UserId"] = userId, ["PlayerId"] = playerId, ["Date"] = DateTime.Now.ToString("s") });
            return Reply(true, "Player reported");
        }

        /// <summary>The player's picture (profiles); made when asked to.</summary>
        private JObject Profile(string userId, bool make)
        {
            JArray profiles = State.Table("profiles");
            JObject profile = profiles.OfType<JObject>().FirstOrDefault(p => (string)p["UserId"] == userId);
            if (profile == null && make) profiles.Add(profile = new JObject { ["UserId"] = userId });
            return profile;
        }

        /// <summary>The player's avatar: the one chosen, else the first default one.</summary>
        internal string AvatarOf(string userId) => (string)Profile(userId, false)?["Avatar"] ?? "Avatar1";

        /// <summary>SavePlayerAvatar {UserId, AvatarName}: one of the default avatars becomes the player's picture.</summary>
        public object SavePlayerAvatar(JToken request, string[] pathArgs)
        {
            string userId = Id(request, "UserId"), avatar = (string)request["AvatarName"];
            if (!IsPlayer(userId)) return Reply(false, "Unknown player");
            if (string.IsNullOrEmpty(avatar) || !avatar.StartsWith("Avatar")) return Reply(false, "Please pick an avatar");
            Profile(userId, true)["Avatar"] = avatar;
            return Reply(true, "Avatar saved");
        }

        /// <summary>UploadProfileImage {UserId, ImageData (base64)}: the picture becomes the player's, kept at its address.</summary>
        public object UploadProfileImage(JToken request, string[] pathArgs)
        {
            string userId = Id(request, "UserId");
            byte[] image;
            try { image = Convert.FromBase64String((string)request["ImageData"] ?? ""); }
            catch (FormatException) { image = new byte[0]; }
            if (!IsPlayer(userId)) return Reply(false, "Unknown player");
            if (image.Length == 0) return Reply(false, "The picture could not be read");
            JObject profile = Profile(userId, true);
            profile["Avatar"] = Server.BaseUrl + "ProfileImages/" + userId + ".png";
            profile["ImageSize"] = image.Length;
            JObject reply = Reply(true, "Picture saved");
            reply["ImageURL"] = profile["Avatar"];
            return reply;
        }
    }
}
