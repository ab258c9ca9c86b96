// Stand-in for Xamarin.Essentials (device part): Preferences, values kept on the device across runs,
// in the same settings file as Plugin.Settings.
using Plugins;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        public static bool ContainsKey(string key) => DeviceSettingsFile.Contains(key);

        public static bool Get(string key, bool defaultValue) => DeviceSettingsFile.Get(key, defaultValue);

        public static void Set(string key, bool value) => DeviceSettingsFile.Set(key, value);

        public static void Set(string key, string value) => DeviceSettingsFile.Set(key, value);
    }
}
