using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace OBDAVEL.UtilityClasses
{
    /// <summary>
    /// The player's settings, kept on the device across runs.
    /// </summary>
    public static class SettingsImplementationChanges
    {
        private static ISettings AppSettings
        {
            get { return CrossSettings.Current; }
        }

        public static string App_Id
        {
            get { return AppSettings.GetValueOrDefault("App_Id", ""); }
            set { AppSettings.AddOrUpdateValue("App_Id", value); }
        }

        public static bool IsRememberMe
        {
            get { return AppSettings.GetValueOrDefault("IsRememberMe", false); }
            set { AppSettings.AddOrUpdateValue("IsRememberMe", value); }
        }

        public static string Lang
        {
            get { return AppSettings.GetValueOrDefault("Lang", "en"); }
            set { AppSettings.AddOrUpdateValue("Lang", value); }
        }

        public static string CARDDECK
        {
            get { return AppSettings.GetValueOrDefault("CARDDECK", "facecards2"); }
            set { AppSettings.AddOrUpdateValue("CARDDECK", value); }
        }

        public static string TABLENAME
        {
            get { return AppSettings.GetValueOrDefault("TABLENAME", ""); }
            set { AppSettings.AddOrUpdateValue("TABLENAME", value); }
        }

        public static string BACKCARDNAME
        {
            get { return AppSettings.GetValueOrDefault("BACKCARDNAME", ""); }
            set { AppSettings.AddOrUpdateValue("BACKCARDNAME", value); }
        }

        public static int GiftVersionCode
        {
            get { return AppSettings.GetValueOrDefault("GiftVersionCode", 0); }
            set { AppSettings.AddOrUpdateValue("GiftVersionCode", value); }
        }

        public static bool IsShowTourneyLobbyGestures
        {
            get { return AppSettings.GetValueOrDefault("IsShowTourneyLobbyGestures", true); }
            set { AppSettings.AddOrUpdateValue("IsShowTourneyLobbyGestures", value); }
        }
    }
}
