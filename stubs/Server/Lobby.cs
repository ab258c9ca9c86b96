// The game server stand-in: the operator's lobby server. Each area adds its commands in Lobby.<Area>.cs as
// public void On_COMMAND(Session session, string[] fields), fields[0] being the command.
namespace OBDAVEL.Server
{
    public partial class Lobby
    {
        public Lobby(GameServer server)
        {
            Server = server;
        }

        public GameServer Server { get; }
        public State State => Server.State;
    }
}
