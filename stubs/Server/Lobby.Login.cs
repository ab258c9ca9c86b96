// The game server stand-in, login area of the lobby: login, logout, balances, play-money refill, version, error log.
using System;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace OBDAVEL.Server
{
    public partial class Lobby
    {
        /// <summary>A number or text field of a seed object as protocol text.</summary>
        public static string Text(JToken value) =>
            value is JValue v && v.Value != null ? Convert.ToString(v.Value, CultureInfo.InvariantCulture) : "";

        /// <summary>A seed flag (true/false or "Y"/"N") as Y or N.</summary>
        public static string YN(JToken value) =>
            value != null && (value.Type == JTokenType.Boolean ? (bool)value : string.Equals((string)value, "Y", StringComparison.OrdinalIgnoreCase)) ? "Y" : "N";

        private static string Field(string[] fields, int i) => i < fields.Length ? fields[i] : "";

        /// <summary>LOGIN\t{email-or-username}\t{password}\t{ip}\t{device}\t{version}</summary>
        public void On_LOGIN(Session session, string[] fields)
        {
            string user = Field(fields, 1).Trim(), password = Field(fields, 2);
            if (user.Length == 0 || password.Length == 0) { session.Send("LOGINFAILED", "Please enter user name and password"); return; }
            JObject player = State.FindPlayer(user);
            if (player == null || (string)player["Password"] != password) { session.Send("LOGINFAILED", "Invalid user name or password"); return; }
            if (YN(player["Blocked"]) == "Y") { session.Send("LOGINFAILED", "Your account is blocked, please contact support"); return; }
            session.Player = player;
            session.Send("LOGINSUCCESS", Text(player["UserId"]), Text(player["UserName"]), Text(player["SkinID"]),
                Text(player["PlayerChip"]), Text(player["PlayerTourneyChips"]), Text(player["VIPChips"]),
                YN(player["IsPlayMoney"]), Text(player["Email"]), YN(player["IsEmailVerified"]), Server.Api.AvatarOf(Text(player["UserId"])));
        }

        /// <summary>CREDITINFO -> CREDITINFO\t{PlayerChip}\t{PlayerTourneyChips}\t{VIPChips} (after login).</summary>
        public void On_CREDITINFO(Session session, string[] fields)
        {
            JObject player = session.Player;
            if (player == null) { State.AddLog("CREDITINFO before login"); return; }
            session.Send("CREDITINFO", Text(player["PlayerChip"]), Text(player["PlayerTourneyChips"]), Text(player["VIPChips"]));
        }

        /// <summary>REFILLPLAYMONEY\t{email}\t{SkinID}: tops a play-money player below the settings' RefillAmount up to it (no answer: the client asks CREDITINFO).</summary>
        public void On_REFILLPLAYMONEY(Session session, string[] fields)
        {
            JObject player = State.FindPlayer(Field(fields, 1));
            decimal amount = (decimal?)State.Settings["RefillAmount"] ?? 10000m;
            string reason = null;
            if (session.Player == null || player == null || !ReferenceEquals(player, session.Player)) reason = "Please login first";
            else if (Field(fields, 2) != Text(player["SkinID"])) reason = "Invalid skin";
            else if (YN(player["IsPlayMoney"]) != "Y") reason = "Refill is only for play money accounts";
            else if (((decimal?)player["PlayerChip"] ?? 0m) >= amount) reason = "You can refill only when your chips are below " + Text(amount);
            if (reason != null) { State.AddLog("REFILLPLAYMONEY refused: " + reason); return; }
            player["PlayerChip"] = amount;
        }

        /// <summary>LOGOUT[\t{email}] -> LOGOUTSUCCESS</summary>
        public void On_LOGOUT(Session session, string[] fields)
        {
            session.Player = null;
            session.Send("LOGOUTSUCCESS");
        }

        /// <summary>APPSERRORLOG\t{email}\t1\t{device}- {message}: kept in State.Log.</summary>
        public void On_APPSERRORLOG(Session session, string[] fields)
        {
            State.AddLog(string.Join("\t", fields));
        }

        /// <summary>GETVERSION\t{device} -> VERSION\t{AndroidVersion}\t{IOSVersion}\t{Maintenance Y|N}</summary>
        public void On_GETVERSION(Session session, string[] fields)
        {
            JObject settings = State.Settings;
            session.Send("VERSION", Text(settings["AndroidVersion"]), Text(settings["IOSVersion"]), YN(settings["Maintenance"]));
        }
    }
}
