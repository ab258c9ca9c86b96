/*
 * Keeps the tournament lobby's filter state in static fields that the list request reads. Ticks
 * build up in the Ticked set, and only ApplyFilters copies them into the lists and flags, so ticks
 * with no ApplyFilters after them are not seen by the request.
 */
using System.Collections.Generic;
using System.Linq;

namespace OBDAVEL.UtilityClasses
{
    /// <summary>
    /// The tournament lobby's filters, sent with each GetTournamentList request. The game tab
    /// sets the game types at once; the filter panel ticks choices ("SPEED:TURBO", "PVT", ...),
    /// which ApplyFilters makes the filters.
    /// </summary>
    public static class TournamentFilters
    {
        public static string GameType;
        public static List<string> l_GameSpeed = new List<string>();
        public static List<string> l_LimitType = new List<string>();
        public static List<string> l_TourType = new List<string>();
        public static List<string> l_TourStatus = new List<string>();
        /// <summary>
        /// Starts with both game codes, the same state SetGameType restores.
        /// </summary>
        public static List<string> l_GameType = new List<string> { "TX", "OH" };
        public static bool b_PrivateTourn;
        public static bool b_LateRegistration;
        public static bool b_HideEmptyTourn;
        public static bool b_HideFullTourn;
        /// <summary>
        /// Being a set, ticking the same choice twice keeps one entry, and unticking an absent
        /// choice does nothing.
        /// </summary>
        public static readonly HashSet<string> Ticked = new HashSet<string>();

        public static void SetGameType()
        {
            l_GameType = new List<string> { "TX", "OH" };
        }

        public static void SetTexasTab()
        {
            l_GameType = new List<string> { "TX" };
        }

        public static void SetOmahaTab()
        {
            l_GameType = new List<string> { "OH" };
        }

        public static void Tick(string Choice, bool IsTicked)
        {
            if (IsTicked)
                Ticked.Add(Choice);
            else
                Ticked.Remove(Choice);
        }

        public static void ApplyFilters()
        {
            l_GameSpeed = Choices("SPEED:");
            l_LimitType = Choices("LIMIT:");
            l_TourType = Choices("TYPE:");
            l_TourStatus = Choices("STATUS:");
            b_PrivateTourn = Ticked.Contains("PVT");
            b_LateRegistration = Ticked.Contains("LR");
            b_HideEmptyTourn = Ticked.Contains("HE");
            b_HideFullTourn = Ticked.Contains("HF");
        }

        public static void ResetFilters()
        {
            // Clearing and reapplying empties all four lists and sets every flag false; the game
            // type list is left as it was.
            Ticked.Clear();
            ApplyFilters();
        }

        private static List<string> Choices(string Group)
        {
            // Keeps the ticked entries that carry the group prefix and strips it, so "SPEED:TURBO"
            // under "SPEED:" gives "TURBO"; entries of no group, such as "PVT", are read only as
            // flags.
            return Ticked.Where(x => x.StartsWith(Group)).Select(x => x.Substring(Group.Length)).ToList();
        }
    }
}
