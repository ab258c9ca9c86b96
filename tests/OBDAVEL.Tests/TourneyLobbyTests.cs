/*
 * Drives the tournament lobby through a Harness that logs in, switches tabs and taps named views,
 * then polls whichever list is visible until its tournament names match an expected ordered array.
 * Filters are static app state, so the constructor clears them before every test. LoggedIn waits
 * for the full list and lets the second load settle before a test starts. The tests check tabs,
 * home-page buttons, filter checkboxes, pull-to-refresh, rotation and row taps against the
 * tournaments the server returns.
 */
using System.Collections;
using System.Linq;
using Newtonsoft.Json.Linq;
using OBDAVEL.Models;
using OBDAVEL.UtilityClasses;
using OBDAVEL.Views.Lobby;
using Xamarin.Forms;
using Xunit;

namespace OBDAVEL.Tests
{
    public class TourneyLobbyTests
    {
        /// <summary>
        /// All holds every tournament in the order the lobby lists them, and Holdem and Omaha are
        /// ordered subsets of it, because Shows compares sequences rather than sets.
        /// </summary>
        static readonly string[] All = { "Sunday Hold'em Major", "Omaha Turbo Sprint", "Daily Freeroll", "Knockout Bounty Hunt", "Private Club Cup", "Hold'em Sit & Go 6-Max", "Omaha Heads-Up Sit & Go", "Weekly Omaha Championship" };
        static readonly string[] Holdem = { "Sunday Hold'em Major", "Daily Freeroll", "Knockout Bounty Hunt", "Private Club Cup", "Hold'em Sit & Go 6-Max" };
        static readonly string[] Omaha = { "Omaha Turbo Sprint", "Omaha Heads-Up Sit & Go", "Weekly Omaha Championship" };

        public TourneyLobbyTests()
        {
            // The filters are the app's static state: each test starts with none.
            TournamentFilters.ResetFilters();
        }

        /// <summary>
        /// Finds a view on the top page by its name and casts it to the type the caller asks for.
        /// </summary>
        static T View<T>(Harness h, string name) where T : Element => (T)OBDAVEL.Phone.Phone.Named(h.Phone.Top)[name];

        /// <summary>The tournaments the visible list or grid shows.</summary>
        static string[] Names(Harness h)
        {
            var list = View<ListView>(h, "TourneyList1");
            var grid = View<DLToolkit.Forms.Controls.FlowListView>(h, "TourneyList2");
            // In portrait the ListView is visible and supplies the items; once it is hidden after
            // a rotation, the FlowListView grid is read instead.
            IEnumerable items = list.IsVisible ? list.ItemsSource : grid.FlowItemsSource;
            // A null source gives an empty array, so Shows(h) with no names asserts that the lobby
            // is empty.
            return items == null ? new string[0] : items.Cast<MTTGameTable>().Select(t => t.TourName).ToArray();
        }

        /// <summary>
        /// Passes the same result that RunUntil returns, so an assertion fails if the names never
        /// match in this exact order.
        /// </summary>
        static bool Shows(Harness h, params string[] names) => h.Phone.RunUntil(() => Names(h).SequenceEqual(names));

        static Harness LoggedIn()
        {
            var h = new Harness();
            h.Login("alice", "alice123");
            h.Phone.Do("tab NewTourneyLobby");
            Assert.True(Shows(h, All), string.Join(", ", Names(h)));
            // The lobby loads the list twice as it appears: the later answer lands before a test goes on.
            h.Phone.RunUntil(() => false, 500);
            return h;
        }

        [Fact]
        public void ListComesFromTheServer()
        {
            using var h = LoggedIn();
            h.Phone.Do("show");
            // Each line from show carries the row index, status, buy-in as fee plus rake, and
            // entrants over capacity.
            Assert.Contains(h.Phone.Lines, l => l.Contains("[0] Sunday Hold'em Major") && l.Contains("Registering") && l.Contains("100+10") && l.Contains("4/500"));
            Assert.Contains(h.Phone.Lines, l => l.Contains("[2] Daily Freeroll") && l.Contains("Freeroll") && l.Contains("0/1000"));
        }

        [Fact]
        public void TabsShowTheirGameOnly()
        {
            using var h = LoggedIn();
            h.Phone.Do("tap BtnTexas");
            Assert.True(Shows(h, Holdem));
            // An opacity of 1 on the _Over image marks the selected tab.
            Assert.Equal(1, View<Image>(h, "BtnTexas_Over").Opacity);
            h.Phone.Do("tap BtnOmaha");
            Assert.True(Shows(h, Omaha));
            h.Phone.Do("tap BtnAllGames");
            Assert.True(Shows(h, All));
        }

        [Fact]
        public void ArrivingFromHomeButtonsPicksTheTab()
        {
            using var h = LoggedIn();
            h.Phone.Do("tab HomeLobby");
            h.Phone.Do("tap btnTournies");
            // The page lines are the failure message, so a failed navigation shows what was on
            // screen.
            Assert.True(h.Phone.RunUntil(() => h.Phone.Top is NewTourneyLobby), string.Join("\n", h.Phone.Lines));
            Assert.True(Shows(h, Omaha));
            h.Phone.Do("tab HomeLobby");
            h.Phone.Do("tap btnfreerolls");
            Assert.True(h.Phone.RunUntil(() => h.Phone.Top is NewTourneyLobby));
            // The btnTournies button opens the lobby on the Omaha tab, and btnfreerolls opens it
            // on the Hold'em tab.
            Assert.True(Shows(h, Holdem));
        }

        [Fact]
        public void FilterPanelNarrowsTheList()
        {
            using var h = LoggedIn();
            h.Phone.Do("tap BtnFilter");
            Assert.True(View<View>(h, "TourneyFilterOption").IsVisible);
            h.Phone.Do("tap ChkTURBO");
            h.Phone.Do("tap BtnFilter");
            Assert.False(View<View>(h, "TourneyFilterOption").IsVisible);
            Assert.True(Shows(h, "Omaha Turbo Sprint", "Omaha Heads-Up Sit & Go"));
            h.Phone.Do("tap BtnTexas");
            // The Turbo filter stays set after the tab changes, so on Hold'em it matches nothing
            // and the two narrow the list together.
            Assert.True(Shows(h));
        }

        [Fact]
        public void FilterResetShowsAllAgain()
        {
            using var h = LoggedIn();
            h.Phone.Do("tap BtnFilter");
            h.Phone.Do("tap ChkFREEROLL");
            h.Phone.Do("tap BtnFilter");
            Assert.True(Shows(h, "Daily Freeroll", "Hold'em Sit & Go 6-Max"));
            h.Phone.Do("tap BtnFilter");
            h.Phone.Do("tap BtnFilterReset");
            Assert.True(Shows(h, All));
            Assert.False(View<View>(h, "TourneyFilterOption").IsVisible);
            // Reset closes the panel and still shows the filter-applied toast.
            Assert.True(h.Saw("toast: Tournament filter applied."));
        }

        [Fact]
        public void TapOnTheListWhileFilteringAppliesTheFilter()
        {
            using var h = LoggedIn();
            h.Phone.Do("tap BtnFilter");
            h.Phone.Do("tap ChkCOMPLETED");
            // A row tap while the panel is open applies the filter instead of opening details, so
            // the page stays the lobby and its loader stops.
            h.Phone.Do("tap TourneyList1 0");
            Assert.True(Shows(h, "Weekly Omaha Championship"));
            Assert.IsType<NewTourneyLobby>(h.Phone.Top);
            Assert.False(View<ActivityIndicator>(h, "ActPageLoder").IsRunning);
        }

        [Fact]
        public void PullToRefreshReloads()
        {
            using var h = LoggedIn();
            // The server state is changed under its Sync lock. Adding one entrant to tournament
            // 1003 should move its Players from 0/1000 to 1/1000 after the reload.
            lock (h.Server.State.Sync)
            {
                var freeroll = h.Server.State.Table("tournaments").First(t => (int)t["TourID"] == 1003);
                ((JArray)freeroll["Entrants"]).Add(new JObject { ["UserId"] = "102", ["Name"] = "bob", ["Chips"] = 3000, ["TableId"] = 0, ["Bounty"] = 0, ["Payout"] = 0 });
            }
            var list = View<ListView>(h, "TourneyList1");
            ((IListViewController)list).SendRefreshing();
            Assert.True(h.Phone.RunUntil(() => list.ItemsSource.Cast<MTTGameTable>().Any(t => t.TourID == 1003 && t.Players == "1/1000")));
            Assert.False(list.IsRefreshing);
        }

        [Fact]
        public void RotatingSwitchesListAndGrid()
        {
            using var h = LoggedIn();
            h.Phone.Do("rotate");
            Assert.False(View<ListView>(h, "TourneyList1").IsVisible);
            Assert.True(Shows(h, All));
            h.Phone.Do("show");
            Assert.Contains(h.Phone.Lines, l => l.Contains("Knockout Bounty Hunt") && l.Contains("3/200"));
            // Index 3 is Knockout Bounty Hunt, the fourth name in All, and the grid opens its
            // details just as the list does.
            h.Phone.Do("tap TourneyList2 3");
            Assert.True(h.Phone.WaitFor("page: TournamentGameDetails"));
            h.Phone.Do("back");
            // Rotating a second time brings back the list with the full set of tournaments.
            h.Phone.Do("rotate");
            Assert.True(View<ListView>(h, "TourneyList1").IsVisible);
            Assert.True(Shows(h, All));
        }

        [Fact]
        public void TappingATournamentOpensItsDetails()
        {
            using var h = LoggedIn();
            h.Phone.Do("tap TourneyList1 3");
            Assert.True(h.Phone.WaitFor("page: TournamentGameDetails"));
            // The details label must show the tapped tournament's name, which ties the tapped row
            // to the page that opens.
            Assert.True(h.Phone.RunUntil(() => View<Label>(h, "lblGameDetail").Text == "Knockout Bounty Hunt"));
        }
    }
}
