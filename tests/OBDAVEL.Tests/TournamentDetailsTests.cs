/*
 * Drives the tournament details page end to end through a test Harness. Each test logs in and
 * opens a lobby row with Open, then taps named controls and checks either the text lines that
 * "show" prints or the state of named views. Tests change server data in h.Server.State under its
 * Sync lock with SetLevel, then poll with RunUntil to see whether the page picks the change up.
 * The constructor resets the static state in TournamentFilters and ModCommon.ActiveGameList before
 * every test.
 */
using System.Collections;
using System.Linq;
using Newtonsoft.Json.Linq;
using OBDAVEL.Models;
using OBDAVEL.UtilityClasses;
using OBDAVEL.Views.GlobalTournaments;
using Xamarin.Forms;
using Xunit;

namespace OBDAVEL.Tests
{
    public class TournamentDetailsTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this runs before each one. Clearing the
        /// static filters and the open-table list keeps one test's tables or filters from changing
        /// another test's table limit or lobby rows.
        /// </summary>
        public TournamentDetailsTests()
        {
            TournamentFilters.ResetFilters();
            ModCommon.ActiveGameList.Clear();
        }

        /// <summary>
        /// Casts the element found under that name on the top page to T, so asking for the wrong T
        /// throws an InvalidCastException instead of returning null.
        /// </summary>
        static T View<T>(Harness h, string name) where T : Element => (T)OBDAVEL.Phone.Phone.Named(h.Phone.Top)[name];

        /// <summary>Logs in and opens the details of the lobby's row (1: Omaha Turbo Sprint, 3: Knockout Bounty Hunt).</summary>
        static Harness Open(int row, string name)
        {
            var h = new Harness();
            h.Login("alice", "alice123");
            h.Phone.Do("tab NewTourneyLobby");
            // Waits for all 8 lobby rows so that the row index tapped next refers to a loaded
            // item.
            Assert.True(h.Phone.RunUntil(() => View<ListView>(h, "TourneyList1").ItemsSource?.Cast<object>().Count() == 8));
            h.Phone.Do("tap TourneyList1 " + row);
            // Succeeds only when the details page is on top and its title matches, so a stale page
            // or a different row fails the Assert.
            Assert.True(h.Phone.RunUntil(() => h.Phone.Top is TournamentGameDetails && View<Label>(h, "lblGameDetail").Text == name));
            return h;
        }

        static void SetLevel(Harness h, int tourId, int level)
        {
            // Writes under the same Sync object that other users of the server state can lock on;
            // First throws if no tournament has that TourID.
            lock (h.Server.State.Sync)
                h.Server.State.Table("tournaments").First(t => (int)t["TourID"] == tourId)["CurrentLevel"] = level;
        }

        /// <summary>
        /// An ItemsSource that is null or not an IList gives null, which never equals count, so the
        /// poll keeps waiting until it times out.
        /// </summary>
        static bool Rows(Harness h, string list, int count) => h.Phone.RunUntil(() => (View<ListView>(h, list).ItemsSource as IList)?.Count == count);

        [Fact]
        public void DetailsShowTheTournament()
        {
            using var h = Open(1, "Omaha Turbo Sprint");
            h.Phone.Do("show");
            foreach (string line in new[] { "  PricePoolTxt: 160", "  BuyInTxt: 20+2", "  EntriesTxt: 6", "  lblRemainPlayerTxt: 5", "  CLevelTxt: 2", "  NextLevelText: 100/200", "  RubyTxt: 3", "  BreakTxt: 5 / 60 min" })
                Assert.Contains(line, h.Phone.Lines);
            // Omaha Turbo Sprint is not a bounty event, so no IsBounty line may be printed.
            Assert.DoesNotContain(h.Phone.Lines, l => l.StartsWith("  IsBounty"));
        }

        [Fact]
        public void TabsShowEntriesTablesAndRewards()
        {
            using var h = Open(1, "Omaha Turbo Sprint");
            h.Phone.Do("tap ImgEntries");
            Assert.True(Rows(h, "EntryListView", 6));
            // Switching to the entries tab hides the details grid.
            Assert.False(View<Grid>(h, "DetailsGrid").IsVisible);
            h.Phone.Do("tap ImgTable");
            Assert.True(Rows(h, "TableListView", 2));
            h.Phone.Do("tap ImgRewards");
            Assert.True(Rows(h, "RewardListView", 2));
            h.Phone.Do("tap ImgEntries");
            h.Phone.Do("show");
            // The entry row is matched by its parts rather than as a whole line; chip counts print
            // with a thousands separator (9,000).
            Assert.Contains(h.Phone.Lines, l => l.StartsWith("    [0] vic") && l.Contains("Ranking: 1") && l.Contains("Table ID: 2") && l.Contains("Chips: 9,000"));
            h.Phone.Do("tap ImgTable");
            h.Phone.Do("show");
            Assert.Contains("    [0] 1 | 3/6 | 15500 | Level 2", h.Phone.Lines);
            h.Phone.Do("tap ImgRewards");
            h.Phone.Do("show");
            Assert.Contains("    [0] 1 | 65% | 104 | 0", h.Phone.Lines);
        }

        [Fact]
        public void RefreshesWhileOpenAndStopsWhenClosed()
        {
            using var h = Open(1, "Omaha Turbo Sprint");
            var level = View<Label>(h, "CLevelTxt");
            SetLevel(h, 1002, 3);
            // The 8000 timeout gives the page's repeated refresh time to fetch level 3 from the
            // server.
            Assert.True(h.Phone.RunUntil(() => level.Text == "3", 8000));
            h.Phone.Do("tap ImgClosePopup");
            Assert.True(h.Saw("page gone: TournamentGameDetails"));
            SetLevel(h, 1002, 4);
            // This wait is expected to time out, so its result is ignored. Once the page is gone
            // the label must not follow the server to level 4, which the next line checks by
            // expecting the label to still read 3.
            h.Phone.RunUntil(() => level.Text == "4", 6500);
            Assert.Equal("3", level.Text);
        }

        [Fact]
        public void BlindStructureMarksTheLevelAndFollowsIt()
        {
            using var h = Open(1, "Omaha Turbo Sprint");
            h.Phone.Do("tap BlindBoxview");
            Assert.True(h.Phone.WaitFor("popup: TournamentBStructure"));
            var levels = View<ListView>(h, "BlindstructListView");
            // Returns 0 when there is no source yet or no level is flagged current, which keeps
            // the poll waiting.
            int Current() => (levels.ItemsSource as TourneyTablesBlindStructure)?.FirstOrDefault(l => l.CurrentLevel)?.LevelNo ?? 0;
            Assert.True(h.Phone.RunUntil(() => Current() == 2));
            h.Phone.Do("show");
            // Row index 3 holds level 4, so levels are listed from level 1 upward.
            Assert.Contains("    [3] 4 | 200/400 | 50", h.Phone.Lines);
            SetLevel(h, 1002, 3);
            Assert.True(h.Phone.RunUntil(() => Current() == 3, 8000));
            h.Phone.Do("tap ImgClosePopup");
            Assert.True(h.Saw("popup gone: TournamentBStructure"));
        }

        [Fact]
        public void BountyRowShowsTheBounty()
        {
            using var h = Open(3, "Knockout Bounty Hunt");
            h.Phone.Do("tap BontyBoxview");
            Assert.True(h.Phone.WaitFor("popup: BountyTournamentInfo"));
            Assert.True(h.Phone.RunUntil(() => View<Label>(h, "LblBountyPoolTxt").IsVisible));
            h.Phone.Do("show");
            foreach (string line in new[] { "  LblBountyTypeTxt: KNOCKOUT", "  LblBountyFeesTxt: 25", "  LblBountyPoolTxt: 75", "  LblBountyDescriptionTxt: 25 will be awarded for each player you eliminate" })
                Assert.Contains(line, h.Phone.Lines);
            // A knockout bounty shows no player bounty lines.
            Assert.DoesNotContain(h.Phone.Lines, l => l.StartsWith("  LblBountyPlayer"));
            h.Phone.Do("tap lblOK");
            Assert.True(h.Saw("popup gone: BountyTournamentInfo"));
        }

        [Fact]
        public void TappingATableHandsItToTheGameTable()
        {
            using var h = Open(1, "Omaha Turbo Sprint");
            dynamic handed = null;
            bool shown = false;
            // Captures the table object the details page hands to the multi-table handler; its
            // Tournamentid and tableid are read dynamically below.
            ModCommon.ImplemultiTable.UpdateMultiTable += table => handed = table;
            MessagingCenter.Subscribe<App, bool>(this, "ShowTableGameTable", (sender, show) => shown = show);
            try
            {
                h.Phone.Do("tap ImgTable");
                Assert.True(Rows(h, "TableListView", 2));
                h.Phone.Do("tap TableListView 0");
                Assert.True(h.Phone.RunUntil(() => shown));
                Assert.True(h.Saw("page gone: TournamentGameDetails"));
                Assert.Equal(1002, (int)handed.Tournamentid);
                Assert.Equal(1, (int)handed.tableid);
            }
            finally
            {
                // MessagingCenter keeps subscriptions keyed by subscriber, so the finally removes
                // this one even when an Assert fails.
                MessagingCenter.Unsubscribe<App, bool>(this, "ShowTableGameTable");
            }
        }

        [Fact]
        public void OpenedTableShowsItsLevelTimeStartAndGameOnTheActiveTablesTab()
        {
            using var h = Open(1, "Omaha Turbo Sprint");
            h.Phone.Do("tap ImgTable");
            Assert.True(Rows(h, "TableListView", 2));
            h.Phone.Do("tap TableListView 0");
            Assert.True(h.Phone.WaitFor("tab: ActiveTablePage"));
            h.Phone.Do("show");
            // The row holds the name, the level duration and a start time; only the " Jun " part
            // of the time is checked.
            Assert.Contains(h.Phone.Lines, l => l.StartsWith("    [0] Omaha Turbo Sprint | 5 min | ") && l.Contains(" Jun "));
            // Opening table 1 of tournament 1002 stores the key "1002-1", tournament then table,
            // in the open-table list.
            Assert.Equal(2, ModCommon.ActiveGameList["1002-1"]);
        }

        [Fact]
        public void TableLimitRefusesAnotherTableButNotAnOpenOne()
        {
            using var h = Open(1, "Omaha Turbo Sprint");
            // Three other open tables fill the limit of 3 named in the toast.
            foreach (string table in new[] { "1-1", "1-2", "1-3" })
                ModCommon.ActiveGameList[table] = 1;
            h.Phone.Do("tap ImgTable");
            Assert.True(Rows(h, "TableListView", 2));
            h.Phone.Do("tap TableListView 0");
            Assert.True(h.Phone.WaitFor("toast: You can play 3 tables at a time!!!"));
            Assert.IsType<TournamentGameDetails>(h.Phone.Top);
            // After the refusal the list stays enabled so the player can try again.
            Assert.True(View<ListView>(h, "TableListView").IsEnabled);
            ModCommon.ActiveGameList.TryRemove("1-3", out _);
            // There are 3 entries again, but one of them is this very table. The tap goes through
            // because a table that is already open does not count as another one.
            ModCommon.ActiveGameList["1002-1"] = 1;
            h.Phone.Do("tap TableListView 0");
            Assert.True(h.Phone.WaitFor("page gone: TournamentGameDetails"));
        }
    }
}
