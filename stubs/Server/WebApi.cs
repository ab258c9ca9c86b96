// The game server stand-in: the operator's web API. Each area adds its methods in WebApi.<Area>.cs as
// public object Name(JToken request, string[] pathArgs), reached by POST {base}Name[/arg...].
using System.Net;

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
    }
}
