/*
 * Reads and writes the player's preferences in the device's persistent key-value store through the
 * Settings plugin. Every property goes to the store on each get and set, with no cached copy, so a
 * value written on one page is seen at once by every other. Each key is the property name written
 * as a string; changing a key string leaves the old stored value behind and brings back the
 * default.
 */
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
            // CrossSettings.Current is the platform's settings store; it is looked up on every
            // access rather than kept in a field.
            get { return CrossSettings.Current; }
        }

        public static string App_Id
        {
            // Before the first write GetValueOrDefault returns the default given here, an empty
            // string, so an empty App_Id means nothing has been stored yet.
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
            // The language falls back to "en" until one is saved.
            get { return AppSettings.GetValueOrDefault("Lang", "en"); }
            set { AppSettings.AddOrUpdateValue("Lang", value); }
        }

        public static string CARDDECK
        {
            // The deck is stored by name as free text; the default deck applies until another name
            // is saved.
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
            // An integer entry that reads 0 while nothing has been stored.
            get { return AppSettings.GetValueOrDefault("GiftVersionCode", 0); }
            set { AppSettings.AddOrUpdateValue("GiftVersionCode", value); }
        }

        public static bool IsShowTourneyLobbyGestures
        {
            // One of the few switches that defaults to true, so it reads as on until false is
            // saved.
            get { return AppSettings.GetValueOrDefault("IsShowTourneyLobbyGestures", true); }
            set { AppSettings.AddOrUpdateValue("IsShowTourneyLobbyGestures", value); }
        }

        public static string MaxVolume
        {
            // The volume is kept as a string, "1" by default; readers have to parse it themselves,
            // and a stored value that does not parse is not caught here.
            get { return AppSettings.GetValueOrDefault("MaxVolume", "1"); }
            set { AppSettings.AddOrUpdateValue("MaxVolume", value); }
        }

        public static bool IsMuteAll
        {
            get { return AppSettings.GetValueOrDefault("IsMuteAll", false); }
            set { AppSettings.AddOrUpdateValue("IsMuteAll", value); }
        }

        /// <summary>
        /// The per-event sound switches all default to false and are stored independently;
        /// IsMuteAll is a separate entry, and none of these setters changes any other.
        /// </summary>
        public static bool IsTurnEnd
        {
            get { return AppSettings.GetValueOrDefault("IsTurnEnd", false); }
            set { AppSettings.AddOrUpdateValue("IsTurnEnd", value); }
        }

        public static bool IsCardShuffle
        {
            get { return AppSettings.GetValueOrDefault("IsCardShuffle", false); }
            set { AppSettings.AddOrUpdateValue("IsCardShuffle", value); }
        }

        public static bool IsYourTurn
        {
            get { return AppSettings.GetValueOrDefault("IsYourTurn", false); }
            set { AppSettings.AddOrUpdateValue("IsYourTurn", value); }
        }

        public static bool IsPlayerFold
        {
            get { return AppSettings.GetValueOrDefault("IsPlayerFold", false); }
            set { AppSettings.AddOrUpdateValue("IsPlayerFold", value); }
        }

        public static bool IsPlayerBet
        {
            get { return AppSettings.GetValueOrDefault("IsPlayerBet", false); }
            set { AppSettings.AddOrUpdateValue("IsPlayerBet", value); }
        }

        public static bool IsPlayerCheck
        {
            get { return AppSettings.GetValueOrDefault("IsPlayerCheck", false); }
            set { AppSettings.AddOrUpdateValue("IsPlayerCheck", value); }
        }

        public static bool IsPlayerAllIn
        {
            get { return AppSettings.GetValueOrDefault("IsPlayerAllIn", false); }
            set { AppSettings.AddOrUpdateValue("IsPlayerAllIn", value); }
        }

        public static bool IsPlayerRaise
        {
            get { return AppSettings.GetValueOrDefault("IsPlayerRaise", false); }
            set { AppSettings.AddOrUpdateValue("IsPlayerRaise", value); }
        }

        public static bool IsCardDeal
        {
            get { return AppSettings.GetValueOrDefault("IsCardDeal", false); }
            set { AppSettings.AddOrUpdateValue("IsCardDeal", value); }
        }

        public static bool IsChipMove
        {
            get { return AppSettings.GetValueOrDefault("IsChipMove", false); }
            set { AppSettings.AddOrUpdateValue("IsChipMove", value); }
        }

        /// <summary>
        /// Chat colours are kept as hex strings such as "#FFD700"; no check is made here that a
        /// stored value is a valid colour.
        /// </summary>
        public static string DealerChatColor
        {
            get { return AppSettings.GetValueOrDefault("DealerChatColor", "#FFD700"); }
            set { AppSettings.AddOrUpdateValue("DealerChatColor", value); }
        }

        public static string PlayerChatColor
        {
            get { return AppSettings.GetValueOrDefault("PlayerChatColor", "#FFFFFF"); }
            set { AppSettings.AddOrUpdateValue("PlayerChatColor", value); }
        }

        public static string WinningTextColor
        {
            get { return AppSettings.GetValueOrDefault("WinningTextColor", "#00FF00"); }
            set { AppSettings.AddOrUpdateValue("WinningTextColor", value); }
        }

        /// <summary>
        /// The font size is stored by name, "Medium" until changed.
        /// </summary>
        public static string ChatFontSize
        {
            get { return AppSettings.GetValueOrDefault("ChatFontSize", "Medium"); }
            set { AppSettings.AddOrUpdateValue("ChatFontSize", value); }
        }

        public static bool IsDisableEmoticons
        {
            get { return AppSettings.GetValueOrDefault("IsDisableEmoticons", false); }
            set { AppSettings.AddOrUpdateValue("IsDisableEmoticons", value); }
        }

        /// <summary>
        /// Both bet presets default to "Disable" and are saved separately for before and after the
        /// flop.
        /// </summary>
        public static string PreFlopPreset
        {
            get { return AppSettings.GetValueOrDefault("PreFlopPreset", "Disable"); }
            set { AppSettings.AddOrUpdateValue("PreFlopPreset", value); }
        }

        public static string PostFlopPreset
        {
            get { return AppSettings.GetValueOrDefault("PostFlopPreset", "Disable"); }
            set { AppSettings.AddOrUpdateValue("PostFlopPreset", value); }
        }
    }
}
