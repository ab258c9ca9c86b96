using System.Collections.Generic;

namespace OBDAVEL.UtilityClasses
{
    /// <summary>
    /// What the cash lobby asks the server for: the games of the tab shown, the stakes and table
    /// sizes of the filter panel, and the hide full / hide empty boxes. An empty list means any.
    /// </summary>
    public static class LobbyFilters
    {
        public static string GameType = "AT";
        public static List<string> l_GameType = new List<string>();
        public static List<string> l_Stakes = new List<string>();
        public static List<string> l_TableSize = new List<string>();
        public static bool b_HideFullTables = false;
        public static bool b_HideEmptyTables = false;

        /// <summary>
        /// Ticked in the filter panel; they count only once ApplyFilters takes them.
        /// </summary>
        public static List<string> Sel_Stakes = new List<string>();
        public static List<string> Sel_TableSize = new List<string>();

        #region Game tabs (game ids as in ModCommon.GetGameList)
        public static void SetGameType() { SetGames(); }
        public static void SetTexasTab() { SetGames("1", "13"); }
        public static void SetOmahaTab() { SetGames("2", "14"); }
        public static void SetOmahaHILOTab() { SetGames("3"); }
        public static void SetOmaha5CardTab() { SetGames("18", "19"); }
        public static void SetOmaha6CardTab() { SetGames("23", "24"); }
        public static void SetOmaha7CardTab() { SetGames("25", "26"); }

        private static void SetGames(params string[] GameIDs)
        {
            l_GameType = new List<string>(GameIDs);
        }
        #endregion

        public static void ApplyFilters()
        {
            l_Stakes = new List<string>(Sel_Stakes);
            l_TableSize = new List<string>(Sel_TableSize);
        }

        public static void ResetFilters()
        {
            Sel_Stakes.Clear();
            Sel_TableSize.Clear();
            ApplyFilters();
        }
    }
}
