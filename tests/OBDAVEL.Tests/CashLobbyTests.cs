/*
 * Drives the cash lobby through the harness's simulated phone and server, and checks what the
 * screen prints after each command. Lobby logs a player in and opens the lobby tab. Do sends a
 * command and then waits until the top page's loading indicator stops, so any read that follows
 * sees a finished load. Show returns only the lines that one new "show" adds to the phone's log.
 * Tables cuts each row down to its first table name, which is the text after "] " and before the
 * first " | ". Filter settings and open tables live in static state, so Reset clears them around
 * every test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using OBDAVEL.UtilityClasses;
using Xamarin.Forms;
using Xunit;

namespace OBDAVEL.Tests
{
    /// <summary>
    /// The cash lobby as a player uses it, and what the tests of the lobby share. The filters and
    /// the open tables are the app's process-wide state: each test starts and ends without them.
    /// </summary>
    public class CashLobbyTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the constructor and Dispose run Reset
        /// before and after every test. Filters left on by one test would otherwise hide tables in
        /// the next.
        /// </summary>
        public CashLobbyTests() { Reset(); }

        public void Dispose() { Reset(); }

        public static void Reset()
        {
            LobbyFilters.ResetFilters();
            LobbyFilters.b_HideFullTables = LobbyFilters.b_HideEmptyTables = false;
            // Opened tables stay in this shared dictionary. Clearing it keeps the three-table
            // limit from counting tables opened by earlier tests.
            ModCommon.ActiveGameList.Clear();
        }

        /// <summary>Logs alice in and waits for the cash lobby's tables.</summary>
        public static Harness Lobby()
        {
            var h = new Harness();
            h.Login("alice", "alice123");
            Do(h, "tab NewGameLobby");
            return h;
        }

        /// <summary>Runs the command, then waits while the page shown loads.</summary>
        public static void Do(Harness h, string command)
        {
            h.Phone.Do(command);
            // The loader is looked up by name on the top page. If that page has none,
            // GetValueOrDefault gives null, the pattern fails and the wait ends at once. The test
            // fails when RunUntil returns false.
            Assert.True(h.Phone.RunUntil(() => !(OBDAVEL.Phone.Phone.Named(h.Phone.Top).GetValueOrDefault("ActPageLoder") is ActivityIndicator busy && busy.IsRunning)));
        }

        /// <summary>What "show" prints now.</summary>
        public static string[] Show(Harness h)
        {
            // The log keeps every line printed so far, so the count taken before "show" marks
            // where this snapshot starts.
            int seen = h.Phone.Lines.Count;
            h.Phone.Do("show");
            return h.Phone.Lines.Skip(seen).ToArray();
        }

        /// <summary>The table names of the list shown.</summary>
        public static string[] Tables(Harness h) =>
            Show(h).Where(l => l.StartsWith("    [")).Select(l => l.Substring(l.IndexOf("] ") + 2).Split(" | ")[0]).ToArray();

        /// <summary>Taps the table at that row of the lobby list, then a button of GameTableOptions.</summary>
        public static void Open(Harness h, int row, string choice)
        {
            // Returning to the lobby tab first matters after a Play choice, which moves the app to
            // the active-table tab. Do also lets the list load before the row is tapped.
            Do(h, "tab NewGameLobby");
            h.Phone.Do("tap GameTableList " + row);
            Assert.True(h.Phone.WaitFor("popup: GameTableOptions"));
            h.Phone.Do("tap " + choice);
        }

        [Fact]
        public void TablesShowOnAppearing()
        {
            using var h = Lobby();
            Assert.Equal(12, Tables(h).Length);
            Assert.Contains("    [0] Texas Starter | 3/6 | 0 | 0.5/1 | 20/100", h.Phone.Lines);
        }

        [Fact]
        public void GameTabsShowOnlyThatGamesTables()
        {
            using var h = Lobby();
            Do(h, "tap BtnPLOGames");
            // Only the two Omaha tables remain, in server order, and the tab's button swaps to its
            // On image.
            Assert.Equal(new[] { "Omaha Four", "Omaha Big" }, Tables(h));
            Assert.Contains("  BtnPLOGames: image GameLobbyBtnPLOOn", h.Phone.Lines);
            Do(h, "tap BtnTexasGames");
            Assert.Equal(7, Tables(h).Count(t => t.StartsWith("Texas")));
            Assert.Single(Tables(h), t => t == "Texas Twice");
            Do(h, "tap Btn6CardsGames");
            Assert.Equal(new[] { "Six Card Omaha" }, Tables(h));
        }

        [Fact]
        public void PullingTheListReloadsTheTabShown()
        {
            using var h = Lobby();
            Do(h, "tap BtnPLOGames");
            // The row is added under State.Sync, the lock guarding the server's state. The
            // expected names show that GameID '2' places the new table in the PLO tab.
            lock (h.Server.State.Sync)
                h.Server.State.Table("tables").Add(JObject.Parse("{tableid: 20, TableName: 'Omaha New', GameID: '2', SmallBlind: 1, BigBlind: 2, MinBuyIn: 40, MaxBuyIn: 200, Maxplayers: 6, Players: 0, Waiting: 0, Password: '', IsGPSEnable: false, IsFast: false}"));
            Do(h, "pull GameTableList");
            Assert.Equal(new[] { "Omaha Four", "Omaha Big", "Omaha New" }, Tables(h));
            // The pull spinner must be switched off once the reload ends.
            Assert.False(((ListView)OBDAVEL.Phone.Phone.Named(h.Phone.Top)["GameTableList"]).IsRefreshing);
        }

        [Fact]
        public void FilterPanelAppliesOnCloseAndResets()
        {
            using var h = Lobby();
            Do(h, "tap BtnFilterGames");
            // Ticking a box only changes the panel's choice, so all 12 rows stay until the panel
            // closes.
            Do(h, "tap chkStakesHigh");
            Assert.Equal(12, Tables(h).Length);
            // Closing the panel applies the filter, and only the two high-stakes tables remain.
            Do(h, "tap BackgroungBG");
            Assert.Equal(new[] { "Texas High Roller", "Omaha Big" }, Tables(h));
            Assert.DoesNotContain(Show(h), l => l.StartsWith("  FilterOption"));
            Do(h, "tap BtnFilterGames");
            // Reset clears the boxes and applies at once. All 12 tables return, and the toast
            // reports the filter as applied.
            Do(h, "tap btnReset");
            Assert.True(h.Saw("toast: Lobby filter applied."));
            Assert.Equal(12, Tables(h).Length);
        }

        [Fact]
        public void FiltersCombineWithTheGameTab()
        {
            using var h = Lobby();
            Do(h, "tap BtnTexasGames");
            Do(h, "tap BtnFilterGames");
            Do(h, "tap chkSeats2");
            Do(h, "tap chkSeats6");
            Do(h, "tap chkStakesMedium");
            Do(h, "tap BackgroungBG");
            Assert.Equal(new[] { "Texas Heads-Up", "Texas Twice", "Texas Private" }, Tables(h));
            // The filter lives in LobbyFilters rather than in the tab. It survives the switch to
            // All, which also admits Six Card Omaha.
            Do(h, "tap BtnAllGames");
            Assert.Equal(new[] { "Texas Heads-Up", "Texas Twice", "Texas Private", "Six Card Omaha" }, Tables(h));
        }

        [Fact]
        public void HideFullAndHideEmptyApplyAtOnce()
        {
            using var h = Lobby();
            // The hide switches act without the filter panel. Texas Classic, a full table,
            // disappears on the first tap.
            Do(h, "tap Hide Full Tables");
            Assert.DoesNotContain("Texas Classic", Tables(h));
            Do(h, "tap Hide Empty Tables");
            Assert.Equal(9, Tables(h).Length);
            // A second tap turns Hide Full off and brings the full table back, while Hide Empty
            // stays on.
            Do(h, "tap Hide Full Tables");
            Assert.Contains("Texas Classic", Tables(h));
        }

        [Fact]
        public void NoTablesShowsTheNoDataIcon()
        {
            using var h = Lobby();
            Do(h, "tap Btn7CardsGames");
            // The 7-card tab has tables, so the no-data icon stays away until Hide Empty removes
            // every one of them.
            Assert.DoesNotContain(Show(h), l => l.StartsWith("  lblGameLobbyNoDataFound"));
            Do(h, "tap Hide Empty Tables");
            Assert.Empty(Tables(h));
            Assert.Contains("  lblGameLobbyNoDataFound: image NoDataFound.png", h.Phone.Lines);
        }

        [Fact]
        public void SortingByBuyInAndBlindsFlips()
        {
            using var h = Lobby();
            h.Phone.Do("tap lblSortBuyIn");
            // The Where keeps index 0 and indexes 9 to 11, which are the first row and the last
            // three of the 12. Ascending buy-in puts Texas Starter first and Texas High Roller
            // last.
            Assert.Equal(new[] { "Texas Starter", "Texas Heads-Up", "Omaha Big", "Texas High Roller" }, Tables(h).Where((t, i) => i == 0 || i >= 9));
            h.Phone.Do("tap lblSortBuyIn");
            Assert.Equal("Texas High Roller", Tables(h)[0]);
            h.Phone.Do("tap ListViewIcon");
            h.Phone.Do("tap lblSortBlinds");
            Assert.StartsWith("    [0] Texas Starter | Blinds: 0.5/1", Show(h).First(l => l.StartsWith("    [")));
            h.Phone.Do("tap lblSortBlinds");
            // After the view switch each grid row holds two tables. Descending blinds pair Texas
            // High Roller with Omaha Big, and amounts of 1000 and more print as 1K and 5K.
            Assert.StartsWith("    [0] Texas High Roller | Blinds: 25/50 | Buy-in: 1K/5K | 0/6 | Omaha Big", Show(h).First(l => l.StartsWith("    [")));
        }

        [Fact]
        public void ListAndGridSwitch()
        {
            using var h = Lobby();
            h.Phone.Do("tap ListViewIcon");
            string[] grid = Show(h);
            Assert.Contains("  GameTableList2: list", grid);
            Assert.DoesNotContain("  GameTableList: list", grid);
            // Twelve tables at two per row make six rows. Row [5] is the last and holds the
            // eleventh and twelfth tables.
            Assert.Contains("    [5] Six Card Omaha | Blinds: 2/4 | Buy-in: 80/400 | 3/6 | Seven Card Omaha | Blinds: 5/10 | Buy-in: 200/1K | 0/9", grid);
            h.Phone.Do("tap ClassicalViewIcon");
            Assert.Contains("  GameTableList: list", Show(h));
            // Tables reads only the first name of a row, so it counts 12 only in the classic list.
            Assert.Equal(12, Tables(h).Length);
        }

        [Fact]
        public void OpenTableLimitShowsItsToast()
        {
            using var h = Lobby();
            // Row 0's table is not among these keys, so opening it would make a fourth open table.
            foreach (string key in new[] { "8", "9", "12-3" }) ModCommon.ActiveGameList[key] = 1;
            h.Phone.Do("tap GameTableList 0");
            Assert.True(h.Saw("toast: You can play 3 tables at a time!!!"));
            Assert.False(h.Saw("popup: GameTableOptions"));
        }

        [Fact]
        public void TableAlreadyOpenPassesTheLimit()
        {
            using var h = Lobby();
            // Row 0's table is key "1". It is already one of the three, so it may be opened again.
            foreach (string key in new[] { "1", "9", "12-3" }) ModCommon.ActiveGameList[key] = 1;
            h.Phone.Do("tap GameTableList 0");
            Assert.True(h.Phone.WaitFor("popup: GameTableOptions"));
            Assert.False(h.Saw("toast: You can play 3 tables at a time!!!"));
        }

        [Fact]
        public void GPSTableAsksForTheLocation()
        {
            using var h = Lobby();
            try
            {
                // These variables belong to the whole process, so the finally block clears them
                // whatever the outcome.
                Environment.SetEnvironmentVariable("OBDAVEL_PERMISSION", "Denied");
                h.Phone.Do("tap GameTableList 5");
                Assert.True(h.Phone.WaitFor("popup: GPSPopup"));
                Assert.Contains("  lblGPSMessage: This table needs your location. Allow the app to use it in your settings.", Show(h));
                h.Phone.Do("tap ImgOK");
                Assert.True(h.Saw("popup gone: GPSPopup"));
                Environment.SetEnvironmentVariable("OBDAVEL_PERMISSION", "Granted");
                Environment.SetEnvironmentVariable("OBDAVEL_GPS", "unknown");
                Do(h, "tap GameTableList 5");
                Assert.False(h.Saw("popup: GameTableOptions"));
                Environment.SetEnvironmentVariable("OBDAVEL_GPS", "40.4168,-3.7038");
                h.Phone.Do("tap GameTableList 5");
                Assert.True(h.Phone.WaitFor("popup: GameTableOptions"));
                // The latitude is kept as the text before the comma of the position.
                Assert.Equal("40.4168", ModCommon.MYLATITUDE);
            }
            finally
            {
                Environment.SetEnvironmentVariable("OBDAVEL_PERMISSION", null);
                Environment.SetEnvironmentVariable("OBDAVEL_GPS", null);
            }
        }

        [Fact]
        public void PasswordTableLetsTheRightPasswordThrough()
        {
            using var h = Lobby();
            h.Phone.Do("tap GameTableList 6");
            Assert.True(h.Phone.WaitFor("popup: PasswordProtectedPanel"));
            h.Phone.Do("type Password secret");
            h.Phone.Do("tap ImgOK");
            Assert.True(h.Phone.WaitFor("popup: GameTableOptions"));
            Assert.Contains("  lblTableName: Texas Private", Show(h));
        }

        [Fact]
        public void PasswordTableRefusesAWrongPasswordAndCancels()
        {
            using var h = Lobby();
            h.Phone.Do("tap GameTableList 6");
            // The password differs only in case and is refused. The field is then emptied.
            h.Phone.Do("type Password Secret");
            h.Phone.Do("tap ImgOK");
            Assert.True(h.Saw("toast: Invalid password."));
            Assert.Contains("  Password: ", Show(h));
            h.Phone.Do("tap ImgCancel");
            Assert.True(h.Saw("popup gone: PasswordProtectedPanel"));
            h.Phone.Do("tap GameTableList 6");
            // The log holds two openings of the panel, so after Cancel the same table asks for the
            // password again.
            Assert.Equal(2, h.Phone.Lines.Count(l => l == "popup: PasswordProtectedPanel"));
        }

        [Fact]
        public void ChosenTableIsHandedOnAndListedAsActive()
        {
            using var h = Lobby();
            // Cancelling records no table.
            Open(h, 0, "ImgCancel");
            Assert.True(h.Saw("popup gone: GameTableOptions"));
            Assert.Empty(ModCommon.ActiveGameList);
            // Play moves to the active-table tab, which lists the table with its blinds, buy-in
            // and seats.
            Open(h, 0, "ImgPlay");
            Assert.True(h.Saw("tab: ActiveTablePage"));
            Assert.Contains("    [0] Texas Starter | Blinds : 0.5/1 | Buy-in: 20/100 | 3/6", Show(h));
            // Row 7 is Omaha Four, stored under key "8" beside key "1" from the table played.
            Open(h, 7, "ImgWatch");
            Assert.Equal(new[] { "1", "8" }, ModCommon.ActiveGameList.Keys.OrderBy(k => k));
            h.Phone.Do("tap lblWatcherTab");
            Assert.Contains("    [0] Omaha Four | Blinds : 1/2 | Buy-in: 40/200 | 4/6", Show(h));
        }
    }
}
