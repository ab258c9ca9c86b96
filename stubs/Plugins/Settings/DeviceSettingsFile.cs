// Stand-in for the device's settings storage behind Plugin.Settings:
// one JSON object in the file named by OBDAVEL_SETTINGS (default ~/.obdavel/settings.json), read again when that
// name changes (another device) and written at each change.
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Plugins
{
    internal static class DeviceSettingsFile
    {
        private static readonly object sync = new object();
        private static JObject values;
        private static string path;

        private static JObject Values
        {
            get
            {
                string current = Environment.GetEnvironmentVariable("OBDAVEL_SETTINGS");
                if (string.IsNullOrEmpty(current))
                    current = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".obdavel", "settings.json");
                if (values == null || current != path)
                {
                    path = current;
                    values = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
                }
                return values;
            }
        }

        public static T Get<T>(string key, T defaultValue)
        {
            lock (sync)
                return Values.TryGetValue(key, out JToken value) ? value.ToObject<T>() : defaultValue;
        }

        public static void Set<T>(string key, T value)
        {
            lock (sync)
            {
                JToken token = value == null ? JValue.CreateNull() : JToken.FromObject(value);
                if (Values.TryGetValue(key, out JToken old) && JToken.DeepEquals(old, token))
                    return;
                Values[key] = token;
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                File.WriteAllText(path, Values.ToString(Formatting.Indented));
            }
        }
    }
}
