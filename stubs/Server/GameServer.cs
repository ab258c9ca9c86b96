// The game server stand-in: the operator's web API (HTTP) and lobby server (TCP lines), both on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace OBDAVEL.Server
{
    public class GameServer : IDisposable
    {
        private HttpListener http;
        private TcpListener lobby;
        private readonly List<Session> sessions = new List<Session>();
        private volatile bool stopped;

        public string BaseUrl { get; private set; }
        public int LobbyPort { get; private set; }
        public State State { get; private set; }
        public WebApi Api { get; private set; }
        public Lobby Lobby { get; private set; }

        /// <summary>Where the server prints the mails it sends.</summary>
        public TextWriter Output { get; private set; }

        /// <summary>
        /// Starts both listeners with fresh state from the seed directory (default: seed/ beside the server); a port of 0
        /// picks a free one.
        /// </summary>
        public static GameServer Start(int httpPort = 0, int lobbyPort = 0, string seedDirectory = null, TextWriter output = null)
        {
            var server = new GameServer { State = State.Load(seedDirectory), Output = output ?? TextWriter.Null };
            server.Api = new WebApi(server);
            server.Lobby = new Lobby(server);
            server.lobby = new TcpListener(IPAddress.Loopback, lobbyPort);
            server.lobby.Start();
            server.LobbyPort = ((IPEndPoint)server.lobby.LocalEndpoint).Port;
            server.StartHttp(httpPort);
            Task.Run(server.AcceptLoop);
            Task.Run(server.HttpLoop);
            return server;
        }

        private void StartHttp(int port)
        {
            for (int attempt = 0; ; attempt++)
            {
                int p = port != 0 ? port : FreePort();
                var listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + p + "/");
                try { listener.Start(); }
                catch (HttpListenerException) when (port == 0 && attempt < 10) { listener.Close(); continue; }
                http = listener;
                BaseUrl = "http://127.0.0.1:" + p + "/";
                return;
            }
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>A mail to the address: printed on the server's output, as the mail server would deliver it.</summary>
        public void Mail(string to, string text)
        {
            Output.WriteLine("mail: to " + to + ": " + text);
        }

        public void Stop()
        {
            if (stopped) return;
            stopped = true;
            try { http?.Close(); } catch (Exception) { }
            try { lobby?.Stop(); } catch (Exception) { }
            foreach (Session s in Sessions) s.Close();
        }

        public void Dispose() => Stop();

        #region Lobby socket
        /// <summary>A snapshot of the connected lobby sessions.</summary>
        public IReadOnlyList<Session> Sessions
        {
            get { lock (sessions) return sessions.ToList(); }
        }

        /// <summary>The sessions logged in as the player with that UserId.</summary>
        public IEnumerable<Session> SessionsOf(string userId) =>
            Sessions.Where(s => s.Player != null && (string)s.Player["UserId"] == userId);

        /// <summary>Sends one line to each session of the player with that UserId.</summary>
        public void SendToPlayer(string userId, params string[] fields)
        {
            foreach (Session s in SessionsOf(userId)) s.Send(fields);
        }

        private async Task AcceptLoop()
        {
            while (!stopped)
            {
                TcpClient client;
                try { client = await lobby.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                var session = new Session(this, client);
                lock (sessions) sessions.Add(session);
                _ = Task.Run(() => ReadLoop(session));
            }
        }

        private void ReadLoop(Session session)
        {
            try
            {
                var reader = new StreamReader(session.Client.GetStream(), new UTF8Encoding(false));
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Length == 0) continue;
                    Dispatch(session, line.Split('\t'));
                }
            }
            catch (Exception) { }
            finally
            {
                lock (sessions) sessions.Remove(session);
                session.Close();
            }
        }

        /// <summary>Calls Lobby.On_COMMAND(session, fields) under State.Sync; unknown commands go to State.Log.</summary>
        public void Dispatch(Session session, string[] fields)
        {
            MethodInfo method = typeof(Lobby).GetMethod("On_" + fields[0], BindingFlags.Public | BindingFlags.Instance, null,
                new[] { typeof(Session), typeof(string[]) }, null);
            lock (State.Sync)
            {
                if (method == null) { State.AddLog("unknown command: " + string.Join("\t", fields)); return; }
                try { method.Invoke(Lobby, new object[] { session, fields }); }
                catch (TargetInvocationException ex) { State.AddLog("error in " + fields[0] + ": " + ex.InnerException?.Message); }
            }
        }
        #endregion

        #region Web API
        private async Task HttpLoop()
        {
            while (!stopped)
            {
                HttpListenerContext context;
                try { context = await http.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            int status = 200;
            string reply;
            try
            {
                string[] path = context.Request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                JToken request;
                if (string.IsNullOrWhiteSpace(body)) request = JValue.CreateNull();
                else
                {
                    try { request = JToken.Parse(body); }
                    catch (JsonReaderException) { request = new JValue(body); }
                }
                MethodInfo method = typeof(WebApi).GetMethod(path[0], BindingFlags.Public | BindingFlags.Instance, null,
                    new[] { typeof(JToken), typeof(string[]) }, null);
                if (path[0].Length == 0 || method == null || method.ReturnType != typeof(object))
                {
                    status = 404;
                    reply = "no such method: " + path[0];
                }
                else
                {
                    lock (State.Sync)
                    {
                        Api.Request = context.Request;
                        try { reply = JsonConvert.SerializeObject(method.Invoke(Api, new object[] { request, path.Skip(1).ToArray() })); }
                        finally { Api.Request = null; }
                    }
                }
            }
            catch (Exception ex)
            {
                status = 500;
                reply = (ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex).Message;
            }
            try
            {
                byte[] data = Encoding.UTF8.GetBytes(reply);
                context.Response.StatusCode = status;
                context.Response.ContentType = status == 200 ? "application/json; charset=utf-8" : "text/plain; charset=utf-8";
                context.Response.ContentLength64 = data.Length;
                context.Response.OutputStream.Write(data, 0, data.Length);
                context.Response.Close();
            }
            catch (Exception) { }
        }
        #endregion
    }
}
