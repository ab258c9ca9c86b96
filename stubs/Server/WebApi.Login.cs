// The game server stand-in, login area of the web API: the client's settings and its address.
using System;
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
                Server.BaseUrl,                                // 5 UpdateURL
                Server.BaseUrl,                                // 6 BaseURL
                (string)settings["IOSApproved"] ?? "N",        // 7 IsIOSApproved
                "",                                            // 8
                (string)settings["PrintLogs"] ?? "N",          // 9 isPrintLogs
                Server.BaseUrl + "ios"                         // 10 IOSDownloadLink
            };
            return encryption.Encrypt(string.Join("|", fields));
        }

        /// <summary>GetMyIP: the caller's address as a JSON string.</summary>
        public object GetMyIP(JToken request, string[] pathArgs)
        {
            return Request.RemoteEndPoint.Address.ToString();
        }
    }
}
