// The game server stand-in: the operator's web API. Each area adds its methods in WebApi.<Area>.cs as
// public object Name(JToken request, string[] pathArgs), reached by POST {base}Name[/arg...].
using System.Net;
using Newtonsoft.Json.Linq;

namespace OBDAVEL.Server
{
    public partial class WebApi
    {
        public WebApi(GameServer server)
        {
            Server = server;
        }

        public GameServer Server { get; }
        public State State => Server.State;

        /// <summary>The HTTP request being answered (set while a method runs).</summary>
        public HttpListenerRequest Request { get; internal set; }

        /// <summary>The {Status: Y|N, Message} answer most calls give.</summary>
        private static JObject Reply(bool ok, string message) => new JObject { ["Status"] = ok ? "Y" : "N", ["Message"] = message };
    }
}
