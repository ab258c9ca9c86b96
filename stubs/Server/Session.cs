// The game server stand-in: one client connection to the lobby socket.
using System;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json.Linq;

namespace OBDAVEL.Server
{
    public class Session
    {
        private readonly object writeLock = new object();

        public Session(GameServer server, TcpClient client)
        {
            Server = server;
            Client = client;
        }

        public GameServer Server { get; }
        public TcpClient Client { get; }

        /// <summary>The players.json entry this session logged in as, or null.</summary>
        public JObject Player { get; set; }

        /// <summary>Writes one line: the fields joined by tabs, then "\n".</summary>
        public void Send(params string[] fields)
        {
            byte[] data = Encoding.UTF8.GetBytes(string.Join("\t", fields) + "\n");
            lock (writeLock)
            {
                try { Client.GetStream().Write(data, 0, data.Length); }
                catch (Exception) { }
            }
        }

        public void Close()
        {
            try { Client.Close(); } catch (Exception) { }
        }
    }
}
