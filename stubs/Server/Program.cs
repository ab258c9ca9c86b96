// The game server stand-in: the operator's web API and lobby server on 127.0.0.1, run alone.
using System;
using System.Threading;

namespace OBDAVEL.Server
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int httpPort = 8080, lobbyPort = 9660;
            string seed = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--http-port" && i + 1 < args.Length) httpPort = int.Parse(args[++i]);
                else if (args[i] == "--lobby-port" && i + 1 < args.Length) lobbyPort = int.Parse(args[++i]);
                else if (args[i] == "--seed" && i + 1 < args.Length) seed = args[++i];
                else { Console.Error.WriteLine("usage: Server [--http-port N] [--lobby-port N] [--seed DIR]"); return 2; }
            }
            using (GameServer server = GameServer.Start(httpPort, lobbyPort, seed, Console.Out))
            {
                Console.WriteLine("server: " + server.BaseUrl + " lobby 127.0.0.1:" + server.LobbyPort);
                var done = new ManualResetEventSlim();
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
                done.Wait();
            }
            return 0;
        }
    }
}
