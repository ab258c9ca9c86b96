// Stand-in for Plugin.Settings: CrossSettings.Current, the app's settings kept on the device across runs.
using Plugin.Settings.Abstractions;
using Plugins;

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new DeviceSettings();

        private sealed class DeviceSettings : ISettings
        {
            /// <summary>
            /// Only string, bool and int values have overloads here; Plugin.Settings also stores
            /// types such as long, double and DateTime.
            /// </summary>
            public string GetValueOrDefault(string key, string defaultValue) => DeviceSettingsFile.Get(key, defaultValue);
            public bool GetValueOrDefault(string key, bool defaultValue) => DeviceSettingsFile.Get(key, defaultValue);
            public int GetValueOrDefault(string key, int defaultValue) => DeviceSettingsFile.Get(key, defaultValue);
            public void AddOrUpdateValue(string key, string value) => DeviceSettingsFile.Set(key, value);
            public void AddOrUpdateValue(string key, bool value) => DeviceSettingsFile.Set(key, value);
            public void AddOrUpdateValue(string key, int value) => DeviceSettingsFile.Set(key, value);
        }
    }
}
