// The game server stand-in, login area of the web API: the client's settings and its address, registration,
// forgotten password.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using OBDAVEL.UtilityClasses;

namespace OBDAVEL.Server
{
    public partial class WebApi
    {
        /// <summary>
        /// GetClientDetails/{skin}, request {"ClientToken": Encrypt("1|skin|random")}. Answers the encrypted
        /// "|"-separated settings ModCommon.LoadDefaults reads, pointing at this server; "" for a bad token.
        /// </summary>
        public object GetClientDetails(JToken request, string[] pathArgs)
        {
            string skin = pathArgs.Length > 0 ? pathArgs[0] : "";
            string token = request is JObject obj ? (string)obj["ClientToken"] : null;
            var encryption = new Encryption();
            string[] parts;
            try { parts = encryption.Decrypt(token ?? "").Split('|'); }
            catch (Exception) { return ""; }
            if (parts.Length != 3 || parts[0] != "1" || parts[1] != skin || parts[2].Length == 0) return "";

            JObject settings = State.Settings;
            string[] fields =
            {
                "127.0.0.1",                                   // 0 lobby address
                Server.LobbyPort.ToString(),                   // 1 lobby port
                "",                                            // 2
                Server.BaseUrl,                                // 3 WebAPi
                "",                                            // 4
                Server.BaseUrl.TrimEnd('/'),                   // 5 UpdateURL (the app adds "/obdavel.apk")
                Server.BaseUrl,                                // 6 BaseURL
                (string)settings["IOSApproved"] ?? "N",        // 7 IsIOSApproved
                "",                                            // 8
                (string)settings["PrintLogs"] ?? "N",          // 9 isPrintLogs
                Server.BaseUrl + "ios"                         // 10 IOSDownloadLink
            };
            return encryption.Encrypt(string.Join("|", fields));
        }

        /// <summary>A text field of a JSON request object, trimmed; "" when missing.</summary>
        private static string LoginText(JToken request, string name) =>
            request is JObject obj && obj[name] != null && obj[name].Type != JTokenType.Null ? ((string)obj[name]).Trim() : "";

        /// <summary>
        /// RegisterPlayer {UserName, Password, SkinName, Device} -> {Status Y|N, Message}. A new play-money
        /// player of the skin, with the settings' RefillAmount as chips; a user name with "@" is also the e-mail.
        /// </summary>
        public object RegisterPlayer(JToken request, string[] pathArgs)
        {
            string user = LoginText(request, "UserName"), password = LoginText(request, "Password");
            JObject settings = State.Settings;
            if (!string.Equals(LoginText(request, "SkinName"), (string)settings["SkinName"], StringComparison.OrdinalIgnoreCase))
                return Reply(false, "Unknown skin");
            if (user.Length < 4 || user.Length > 30 || user.Any(char.IsWhiteSpace))
                return Reply(false, "The user name must have 4 to 30 characters and no spaces");
            if (password.Length < 6)
                return Reply(false, "The password must have at least 6 characters");
            if (State.FindPlayer(user) != null)
                return Reply(false, "The user name " + user + " is already taken");
            JArray players = State.Table("players");
            int userId = players.OfType<JObject>().Select(p => (int?)p["UserId"] ?? 0).DefaultIfEmpty(100).Max() + 1;
            players.Add(new JObject
            {
                ["UserId"] = userId.ToString(), ["UserName"] = user, ["Email"] = user.Contains("@") ? user : "",
                ["Password"] = password, ["SkinID"] = settings["SkinID"], ["PlayerChip"] = settings["RefillAmount"],
                ["PlayerTourneyChips"] = 0, ["VIPChips"] = 0, ["IsPlayMoney"] = true, ["IsEmailVerified"] = false,
                ["Blocked"] = false, ["Device"] = LoginText(request, "Device")
            });
            return Reply(true, "Welcome " + user + ", your account is ready: please log in");
        }

        /// <summary>
        /// ForgotPassword {UserName (or e-mail), SkinName} -> {Status Y|N, Message}. A known player with an
        /// e-mail gets a reset link there (its token kept in the table "passwordresets").
        /// </summary>
        public object ForgotPassword(JToken request, string[] pathArgs)
        {
            string user = LoginText(request, "UserName");
            JObject player = State.FindPlayer(user);
            if (player == null)
                return Reply(false, "No account found for " + user);
            if (Lobby.YN(player["Blocked"]) == "Y")
                return Reply(false, "Your account is blocked, please contact support");
            string email = (string)player["Email"] ?? "";
            int at = email.IndexOf('@');
            if (at < 1)
                return Reply(false, "No e-mail address is registered for this account, please contact support");
            string token = Guid.NewGuid().ToString("N");
            State.Table("passwordresets").Add(new JObject { ["UserId"] = player["UserId"], ["Email"] = email, ["Token"] = token, ["Time"] = DateTime.UtcNow });
            Server.Mail(email, "reset your password at " + Server.BaseUrl + "resetpassword?token=" + token);
            return Reply(true, "A link to reset your password has been sent to " + email[0] + new string('*', at - 1) + email.Substring(at));
        }

        /// <summary>GetMyIP: the caller's address as a JSON string.</summary>
        public object GetMyIP(JToken request, string[] pathArgs)
        {
            return Request.RemoteEndPoint.Address.ToString();
        }
    }
}
