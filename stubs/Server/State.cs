// The game server stand-in's data: the seed tables (seed/*.json, one JSON array per file), loaded fresh at each start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace OBDAVEL.Server
{
    public class State
    {
        private readonly Dictionary<string, JArray> tables = new Dictionary<string, JArray>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Lock on this for every change; the web API and lobby handlers already run under it.</summary>
        public readonly object Sync = new object();

        /// <summary>Lines the server received and keeps: APPSERRORLOG lines, unknown commands, handler errors.</summary>
        public readonly List<string> Log = new List<string>();

        public static string SeedDirectory
        {
            get
            {
                string dir = Path.GetDirectoryName(typeof(State).Assembly.Location);
                if (string.IsNullOrEmpty(dir)) dir = AppContext.BaseDirectory;
                return Path.Combine(dir, "seed");
            }
        }

        public static State Load(string seedDirectory = null)
        {
            var state = new State();
            string dir = seedDirectory ?? SeedDirectory;
            if (Directory.Exists(dir))
                foreach (string file in Directory.GetFiles(dir, "*.json"))
                    state.tables[Path.GetFileNameWithoutExtension(file)] = JArray.Parse(File.ReadAllText(file));
            return state;
        }

        /// <summary>The table of that name (the seed file's name); an empty one is created if there is none.</summary>
        public JArray Table(string name)
        {
            lock (Sync)
            {
                if (!tables.TryGetValue(name, out JArray table)) tables[name] = table = new JArray();
                return table;
            }
        }

        /// <summary>The one object of seed/settings.json.</summary>
        public JObject Settings => Table("settings").OfType<JObject>().FirstOrDefault() ?? new JObject();

        /// <summary>The player whose UserName or Email is the given one (case-insensitive), or null.</summary>
        public JObject FindPlayer(string userNameOrEmail)
        {
            if (string.IsNullOrWhiteSpace(userNameOrEmail)) return null;
            return Table("players").OfType<JObject>().FirstOrDefault(p =>
                string.Equals((string)p["UserName"], userNameOrEmail.Trim(), StringComparison.OrdinalIgnoreCase) ||
                string.Equals((string)p["Email"], userNameOrEmail.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The player of that UserId, or null.</summary>
        public JObject PlayerById(JToken userId)
        {
            string id = Lobby.Text(userId);
            return id == "" ? null : Table("players").OfType<JObject>().FirstOrDefault(p => Lobby.Text(p["UserId"]) == id);
        }

        public void AddLog(string line)
        {
            lock (Sync) Log.Add(line);
        }
    }
}
