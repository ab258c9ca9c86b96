// The game server stand-in, profile area of the web API: password change, e-mail binding, feedback and the game list.
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace OBDAVEL.Server
{
    public partial class WebApi
    {
        private static readonly Random CodeRandom = new Random();

        /// <summary>ChangePassword {UserId, OldPassword, NewPassword} -> {Status, Message}</summary>
        public object ChangePassword(JToken request, string[] pathArgs)
        {
            JObject player = State.PlayerById((request as JObject)?["UserId"]);
            string oldPassword = (string)request["OldPassword"] ?? "", newPassword = (string)request["NewPassword"] ?? "";
            if (player == null) return Reply(false, "Please login first");
            if ((string)player["Password"] != oldPassword) return Reply(false, "Your old password is wrong");
            if (newPassword.Length < 6) return Reply(false, "The new password must have at least 6 characters");
            if (newPassword == oldPassword) return Reply(false, "The new password must differ from the old one");
            player["Password"] = newPassword;
            return Reply(true, "Your password has been changed");
        }

        /// <summary>SendEmailOTP {UserId, Email}: mails a new 6-digit code to the address and keeps it for the player in emailcodes -> {Status, Message}</summary>
        public object SendEmailOTP(JToken request, string[] pathArgs)
        {
            JObject player = State.PlayerById((request as JObject)?["UserId"]);
            string email = ((string)request["Email"] ?? "").Trim();
            if (player == null) return Reply(false, "Please login first");
            int at = email.IndexOf('@');
            if (at < 1 || email.LastIndexOf('.') < at + 2 || email.EndsWith(".")) return Reply(false, "Please enter a valid e-mail address");
            if (State.Table("players").OfType<JObject>().Any(p => p != player && string.Equals((string)p["Email"], email, StringComparison.OrdinalIgnoreCase)))
                return Reply(false, "This e-mail address is already in use");
            JArray codes = State.Table("emailcodes");
            foreach (JToken old in codes.Where(c => Lobby.Text(c["UserId"]) == Lobby.Text(player["UserId"])).ToList()) old.Remove();
            string code = CodeRandom.Next(100000, 1000000).ToString(CultureInfo.InvariantCulture);
            codes.Add(new JObject { ["UserId"] = player["UserId"], ["Email"] = email, ["Code"] = code });
            Server.Mail(email, "your verification code is " + code);
            return Reply(true, "A verification code has been sent to " + email);
        }

        /// <summary>VerifyEmailOTP {UserId, Email, OTP}: the right code binds the e-mail and marks it verified -> {Status, Message}</summary>
        public object VerifyEmailOTP(JToken request, string[] pathArgs)
        {
            JObject player = State.PlayerById((request as JObject)?["UserId"]);
            if (player == null) return Reply(false, "Please login first");
            JToken code = State.Table("emailcodes").FirstOrDefault(c => Lobby.Text(c["UserId"]) == Lobby.Text(player["UserId"]));
            if (code == null || !string.Equals((string)code["Email"], ((string)request["Email"] ?? "").Trim(), StringComparison.OrdinalIgnoreCase))
                return Reply(false, "Please send a verification code to this e-mail address first");
            if ((string)code["Code"] != ((string)request["OTP"] ?? "").Trim()) return Reply(false, "Invalid verification code");
            player["Email"] = code["Email"];
            player["IsEmailVerified"] = true;
            code.Remove();
            return Reply(true, "Your e-mail has been verified");
        }

        /// <summary>SaveFeedback {UserId, FeedbackType B|S, Message (1..100 characters)} -> {Status, Message}</summary>
        public object SaveFeedback(JToken request, string[] pathArgs)
        {
            JObject player = State.PlayerById((request as JObject)?["UserId"]);
            string type = (string)request["FeedbackType"], message = ((string)request["Message"] ?? "").Trim();
            if (player == null) return Reply(false, "Please login first");
            if (type != "B" && type != "S") return Reply(false, "Please choose bug or suggestion");
            if (message.Length == 0) return Reply(false, "Please enter your feedback");
            if (message.Length > 100) return Reply(false, "Your feedback may have at most 100 characters");
            State.Table("feedback").Add(new JObject { ["UserId"] = player["UserId"], ["FeedbackType"] = type, ["Message"] = message,
                ["FeedbackDate"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) });
            return Reply(true, "Thank you for your feedback");
        }

        /// <summary>GetFeedbackList {UserId} -> [{FeedbackType, Message, FeedbackDate}], the player's own, newest first</summary>
        public object GetFeedbackList(JToken request, string[] pathArgs)
        {
            JObject player = State.PlayerById((request as JObject)?["UserId"]);
            if (player == null) return new JArray();
            return new JArray(State.Table("feedback").OfType<JObject>().Where(f => Lobby.Text(f["UserId"]) == Lobby.Text(player["UserId"]))
                .OrderByDescending(f => (string)f["FeedbackDate"], StringComparer.Ordinal)
                .Select(f => new JObject { ["FeedbackType"] = f["FeedbackType"], ["Message"] = f["Message"], ["FeedbackDate"] = f["FeedbackDate"] }));
        }

        /// <summary>GetGameList -> {ObjGameListDetails: [{GameID, DisplayString}]} from seed/gametypes.json</summary>
        public object GetGameList(JToken request, string[] pathArgs)
        {
            return new JObject { ["ObjGameListDetails"] = new JArray(State.Table("gametypes").Select(g => g.DeepClone())) };
        }
    }
}
