// The game server stand-in, the game types of the web API (seed/gamelist.json), which the game type lists show.
using Newtonsoft.Json.Linq;

namespace OBDAVEL.Server
{
    public partial class WebApi
    {
        /// <summary>GetGameList -> {ObjGameListDetails: [{GameID, DisplayString}]}.</summary>
        public object GetGameList(JToken request, string[] pathArgs)
        {
            return new JObject { ["ObjGameListDetails"] = new JArray(State.Table("gamelist")) };
        }
    }
}
