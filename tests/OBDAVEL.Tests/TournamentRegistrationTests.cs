/*
 * Covers the registration flow that starts from the details page's register control, plus the
 * tournament popups reached after login. Register can change the server state through an optional
 * callback before logging in. It then opens a lobby row and waits until either the
 * TournamentRegistration popup's view model has its playerRegStatus or a TournamentAlert appears.
 * Tests then tap payment labels and BtnOk and check the toasts, the user view model's balances and
 * the server's Entrants arrays. Later tests push info popups directly with PopupNavigation, and
 * SatOut marks carol as sitting out so that login raises AutoPopupTournament for rejoining her
 * tables.
 */
using System;
using System.Collections;
using System.Linq;
using Newtonsoft.Json.Linq;
using OBDAVEL.UtilityClasses;
using OBDAVEL.ViewModels.Tournament;
using OBDAVEL.Views.CocossharpGameTable.POPUPPAGES;
using OBDAVEL.Views.GlobalTournaments;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace OBDAVEL.Tests
{
    public class TournamentRegistrationTests
    {
        /// <summary>
        /// Runs before every test and clears the static filters and open-table list, so table
        /// limits and lobby rows start the same each time.
        /// </summary>
        public TournamentRegistrationTests()
        {
            TournamentFilters.ResetFilters();
            ModCommon.ActiveGameList.Clear();
        }

        static T View<T>(Harness h, string name) where T : Element => (T)OBDAVEL.Phone.Phone.Named(h.Phone.Top)[name];

        /// <summary>
        /// OfType&lt;JObject&gt; skips tokens that are not objects; First throws when no tournament
        /// has the id, which fails the test.
        /// </summary>
        static JObject Tournament(Harness h, int tourId) => h.Server.State.Table("tournaments").OfType<JObject>().First(t => (int)t["TourID"] == tourId);

        /// <summary>
        /// Looks for the user id in the tournament's Entrants array on the server, so it proves the
        /// registration reached the server rather than only the screen.
        /// </summary>
        static bool Entered(Harness h, int tourId, string userId) => ((JArray)Tournament(h, tourId)["Entrants"]).Any(e => (string)e["UserId"] == userId);

        /// <summary>
        /// Logs in (after the change to the server's state, if any), opens the details of the
        /// lobby's row (0 Sunday Major, 1 Omaha Turbo, 2 Daily Freeroll, 3 Knockout) and taps the
        /// register control; waits for the popup to have its registration status.
        /// </summary>
        static Harness Register(string user, int row, Action<Harness> before = null)
        {
            var h = new Harness();
            // Runs before Login so the client's first fetches already see the changed balances or
            // tournament fields.
            before?.Invoke(h);
            h.Login(user, user + "123");
            h.Phone.Do("tab NewTourneyLobby");
            Assert.True(h.Phone.RunUntil(() => View<ListView>(h, "TourneyList1").ItemsSource?.Cast<object>().Count() == 8));
            h.Phone.Do("tap TourneyList1 " + row);
            // A non-null BuyInTxt shows the details have loaded before the register control is
            // tapped.
            Assert.True(h.Phone.RunUntil(() => h.Phone.Top is TournamentGameDetails && View<Label>(h, "BuyInTxt").Text != null));
            h.Phone.Do("tap BtnRegister");
            // && binds tighter than ||, so this waits for either a registration popup whose status
            // has arrived or a confirm alert.
            Assert.True(h.Phone.RunUntil(() => h.Phone.Top is TournamentRegistration popup && ((TournamentViewModel)popup.BindingContext).playerRegStatus != null
                || h.Phone.Top is TournamentAlert));
            return h;
        }

        static void Shows(Harness h, params string[] lines)
        {
            h.Phone.Do("show");
            // The failure message lists every printed line so a wrong label is easy to spot.
            foreach (string line in lines)
                Assert.True(h.Saw(line), line + " not in:\n" + string.Join("\n", h.Phone.Lines));
        }

        #region Registration
        [Fact]
        public void RegistrationShowsBuyInBalancesAndWhatThePlayerCanPayWith()
        {
            using var h = Register("alice", 3);
            Assert.True(h.Saw("popup: TournamentRegistration"));
            // For row 3 the popup shows a price of 55 in tournament chips against alice's 2,500
            // cash, 300 tournament chips and 40 VIP points; VIP points and tickets are disabled
            // here.
            Shows(h, "  BuyInAmount: 55", "  CashAvailable: 2,500", "  TourneyChipsAmount: 55", "  TourneyChipsAvailable: 300", "  VIPPointsAmount: 0", "  VIPPointsAvailable: 40",
                "  LblPayCash: Pay with cash", "  LblTournyChips: Tournament chips", "  LblVIPPoints: VIP points (disabled)", "  LblUseTickets: Use ticket (disabled)",
                "  LblAvailableTicket: Do you wish to pay 50 + 5 + 25 for this event?");
        }

        [Fact]
        public void RegisterPaysFromTheChosenBalance()
        {
            using var h = Register("alice", 3);
            // Chooses tournament chips instead of paying with cash.
            h.Phone.Do("tap LblTournyChips");
            h.Phone.Do("tap BtnOk");
            Assert.True(h.Phone.WaitFor("toast: You are registered for Knockout Bounty Hunt."));
            Assert.True(h.Saw("popup gone: TournamentRegistration"));
            // 300 - 55 leaves 245 tournament chips, and the entries count reads 4 once the details
            // refresh.
            Assert.True(h.Phone.RunUntil(() => App.objMainUserViewModel.PlayerTourneyChips == 245 && View<Label>(h, "EntriesTxt").Text == "4"));
            // Cash stays at 2,500, so only the chosen balance was charged.
            Assert.Equal(2500, App.objMainUserViewModel.PlayerChip);
            Assert.True(Entered(h, 1004, "101"));
        }

        [Fact]
        public void CashPaysTheBuyInFeeAndBountyStated()
        {
            using var h = Register("alice", 3);
            // No payment label is tapped, so the test expects cash to be charged.
            h.Phone.Do("tap BtnOk");
            Assert.True(h.Phone.WaitFor("toast: You are registered for Knockout Bounty Hunt."));
            // 2,500 - 2,420 = 80, which is the 50 + 5 + 25 stated in the popup's question.
            Assert.True(h.Phone.RunUntil(() => App.objMainUserViewModel.PlayerChip == 2420));
        }

        [Fact]
        public void AlreadyRegisteredGetsTheToast()
        {
            // Row 0 already lists alice as an entrant.
            using var h = Register("alice", 0);
            h.Phone.Do("tap BtnOk");
            Assert.True(h.Phone.WaitFor("toast: You are already registered for this tournament."));
            // The popup stays on top after the refusal.
            Assert.IsType<TournamentRegistration>(h.Phone.Top);
        }

        [Fact]
        public void TicketListComesFromTheServerAndAChosenTicketPays()
        {
            using var h = Register("bob", 0);
            var picker = View<Picker>(h, "TicketPicker");
            // Waits for the picker to fill from the server with bob's 2 tickets.
            Assert.True(h.Phone.RunUntil(() => picker.Items.Count == 2));
            Shows(h, "  LblTicketName: TK-7001 | SUNDAY-MAJOR", "  LblAvailableTicket: Congratulations!!! You already have a ticket for this tournament.");
            Assert.Equal(1, View<Image>(h, "UseTicketsBtn2").Opacity);
            h.Phone.Do("tap LblTicketName");
            // Picks the second ticket; afterwards the server's tickets table shows the first still
            // Available and the second Used.
            h.Phone.Do("tap TicketPicker 1");
            h.Phone.Do("tap BtnOk");
            Assert.True(h.Phone.WaitFor("toast: You are registered for Sunday Hold'em Major."));
            Assert.True(Entered(h, 1001, "102"));
            Assert.Equal(new[] { "Available", "Used" }, h.Server.State.Table("tickets").Take(2).Select(k => (string)k["Status"]));
            // Bob's cash stays at 500 because the ticket paid.
            Assert.Equal(500, App.objMainUserViewModel.PlayerChip);
        }

        [Fact]
        public void FreerollWithAnotherWayInOpensAndRegisters()
        {
            // Giving the freeroll a VIP price brings up the full registration popup instead of the
            // alert; cash is shown as disabled.
            using var h = Register("alice", 2, s => { lock (s.Server.State.Sync) Tournament(s, 1003)["VipPoints"] = 10; });
            Shows(h, "  BuyInAmount: FREEROLL", "  LblVIPPoints: VIP points", "  LblPayCash: Pay with cash (disabled)");
            h.Phone.Do("tap BtnOk");
            Assert.True(h.Phone.WaitFor("toast: You are registered for Daily Freeroll."));
            Assert.True(Entered(h, 1003, "101"));
            // VIP chips stay at 40, so registering for the freeroll charged nothing.
            Assert.Equal(40, App.objMainUserViewModel.VIPChips);
        }

        [Fact]
        public void DepositOpensTheCashier()
        {
            using var h = Register("alice", 3);
            h.Phone.Do("tap BtnDeposit");
            // The printed lines are shown if the cashier page never appears.
            Assert.True(h.Phone.WaitFor("page: CashierHomePage"), string.Join("\n", h.Phone.Lines));
            Assert.True(h.Saw("popup gone: TournamentRegistration"));
        }

        [Fact]
        public void CancelAndCloseTellTheDetailsPage()
        {
            using var h = Register("alice", 3);
            int told = 0;
            ((TournamentRegistration)h.Phone.Top).TournyRegisterCommand += () => told++;
            h.Phone.Do("tap BtnCancel");
            Assert.True(h.Saw("popup gone: TournamentRegistration"));
            // Reopening creates a new popup instance, so the handler is attached again below.
            h.Phone.Do("tap BtnRegister");
            Assert.True(h.Phone.WaitFor("popup: TournamentRegistration"));
            ((TournamentRegistration)h.Phone.Top).TournyRegisterCommand += () => told++;
            h.Phone.Do("tap ImgClosePopup");
            Assert.Equal(2, told);
            Assert.IsType<TournamentGameDetails>(h.Phone.Top);
            // Tournament chips are still 300, so neither path paid anything.
            Assert.Equal(300, App.objMainUserViewModel.PlayerTourneyChips);
        }
        #endregion

        #region Payment options
        [Fact]
        public void ShortOfTheFeeCashIsNotOfferedAndOkGetsTheToast()
        {
            // 20 cash is below the 80 cash price, so cash is offered as disabled and only
            // tournament chips stay open.
            using var h = Register("alice", 3, s => { lock (s.Server.State.Sync) s.Server.State.FindPlayer("alice")["PlayerChip"] = 20; });
            Shows(h, "  LblPayCash: Pay with cash (disabled)", "  LblTournyChips: Tournament chips", "  LblAvailableTicket: You don't have enough balance.");
            h.Phone.Do("tap BtnOk");
            Assert.True(h.Phone.WaitFor("toast: You don't have enough balance."));
            // The refusal leaves no entry for alice on the server.
            Assert.False(Entered(h, 1004, "101"));
        }

        [Fact]
        public void VipPointsAreOfferedOnlyToWhoHasThem()
        {
            using (var h = Register("bob", 1))
            {
                // For row 1 bob's VIP point and tournament chip options both start disabled.
                Shows(h, "  LblVIPPoints: VIP points (disabled)", "  LblTournyChips: Tournament chips (disabled)");
                h.Phone.Do("tap LblVIPPoints");
                // The harness reports a tap on a disabled label as an error line instead of acting
                // on it.
                Assert.True(h.Saw("error: Label is disabled"));
            }
            using (var h = Register("bob", 1, s => { lock (s.Server.State.Sync) s.Server.State.FindPlayer("bob")["VIPChips"] = 50; }))
            {
                h.Phone.Do("tap LblVIPPoints");
                h.Phone.Do("tap BtnOk");
                Assert.True(h.Phone.WaitFor("toast: You are registered for Omaha Turbo Sprint."));
                // 50 - 10 means 40 VIP points paid for row 1, while cash stays at 500.
                Assert.True(h.Phone.RunUntil(() => App.objMainUserViewModel.VIPChips == 10));
                Assert.Equal(500, App.objMainUserViewModel.PlayerChip);
            }
        }

        [Fact]
        public void TicketsAcceptedButNoneOwnedGetsTheTicketToast()
        {
            // Marking every ticket Used leaves bob with no ticket for row 0, which accepts
            // tickets.
            using var h = Register("bob", 0, s => { lock (s.Server.State.Sync) foreach (var k in s.Server.State.Table("tickets")) k["Status"] = "Used"; });
            Assert.True(h.Phone.RunUntil(() => View<Label>(h, "LblAvailableTicket").Text == "You don't have a ticket for this tournament."));
            h.Phone.Do("tap LblUseTickets");
            h.Phone.Do("tap BtnOk");
            // Paying by ticket with none owned toasts the same message as the label, and no entry
            // is made.
            Assert.True(h.Phone.WaitFor("toast: You don't have a ticket for this tournament."));
            Assert.False(Entered(h, 1001, "102"));
        }
        #endregion

        [Fact]
        public void AlertConfirmsAFreerollOnce()
        {
            using var h = Register("alice", 2);
            // Row 2 brought up the alert, so Register returned without a registration popup.
            Assert.True(h.Saw("popup: TournamentAlert"));
            Shows(h, "  lblTourneyName: Daily Freeroll", "  AlertMessage: Do you want to register for this tournament?");
            // Repeats the confirm tap on each poll until the alert closes.
            Assert.True(h.Phone.RunUntil(() => { h.Phone.Do("tap BtnWithdrawMoney"); return h.Saw("popup gone: TournamentAlert"); }));
            Assert.True(h.Phone.WaitFor("toast: You are registered for Daily Freeroll."));
            Assert.True(Entered(h, 1003, "101"));
            h.Phone.Do("tap BtnRegister");
            // Confirming the same freeroll again gets the already-registered toast, and the alert
            // stays up.
            Assert.True(h.Phone.RunUntil(() => { h.Phone.Do("tap BtnWithdrawMoney"); return h.Saw("toast: You are already registered for this tournament."); }));
            Assert.IsType<TournamentAlert>(h.Phone.Top);
        }

        [Fact]
        public void LiveResultsShowChipsOrPayoutAndRefreshOnPull()
        {
            using var h = new Harness();
            h.Login("alice", "alice123");
            int closed = 0;
            // Pushed straight onto the popup stack with only a tournament id; the lobby is not
            // involved.
            var results = new RunningTourneyInfo { TourID = 1008 };
            // PopupClose returns a Task, so the counter hands back a completed one.
            results.PopupClose += () => { closed++; return System.Threading.Tasks.Task.CompletedTask; };
            PopupNavigation.Instance.PushAsync(results);
            Assert.True(h.Phone.RunUntil(() => (View<ListView>(h, "EntryListView").ItemsSource as IList)?.Count == 3));
            // Each row is a name, a chips or payout figure, and a place: alice shows 30,000 chips,
            // while cleo and dan show payouts.
            Shows(h, "    [0] alice | 30,000 | 1", "    [1] cleo | 27 | 2", "    [2] dan | 0 | 3");
            // Dan's new payout only shows after the pull refresh fetches again.
            lock (h.Server.State.Sync) ((JArray)Tournament(h, 1008)["Entrants"])[2]["Payout"] = 5;
            h.Phone.Do("pull EntryListView");
            Assert.True(h.Phone.RunUntil(() => { h.Phone.Do("show"); return h.Saw("    [2] dan | 5 | 3"); }));
            h.Phone.Do("back");
            Assert.True(h.Saw("popup gone: RunningTourneyInfo"));
            // Going back closes the popup and raises PopupClose exactly once.
            Assert.Equal(1, closed);
        }

        [Fact]
        public void TourneyInfoShowsTheFactsInTheLanguageSet()
        {
            using var h = new Harness();
            h.Login("alice", "alice123");
            PopupNavigation.Instance.PushAsync(new TourneyInfo { TourneyId = "1002", MyRank = "Rank 3" });
            // Waits for the 12 fact rows of tournament 1002; Prize Pool 160 matches the details
            // page of the same tournament.
            Assert.True(h.Phone.RunUntil(() => (View<ListView>(h, "TourneyInfoList").ItemsSource as IList)?.Count == 12));
            Shows(h, "    [0] Tournament ID :  | 1002", "    [1] Type :  | Omaha", "    [2] Limit :  | Pot Limit", "    [3] Action Time :  | 15 sec", "    [4] Time Bank :  | 45 sec",
                "    [5] My Position :  | 3", "    [6] Current Level :  | 50/100", "    [7] Next Level :  | 100/200", "    [8] Places Paid :  | 2", "    [9] Prize Pool :  | 160",
                "    [10] Highest Stack :  | 9000", "    [11] Average Stack :  | 6000");
            h.Phone.Do("back");
            // Lang is static and is set before the second push, so the new popup's row titles come
            // from the Spanish set.
            SettingsImplementationChanges.Lang = "es";
            PopupNavigation.Instance.PushAsync(new TourneyInfo { TourneyId = "1002", MyRank = "Rank 3" });
            Assert.True(h.Phone.RunUntil(() => { h.Phone.Do("show"); return h.Saw("    [4] Banco de tiempo :  | 45 sec"); }));
        }

        #region Running tournaments after login
        /// <summary>Carol sits out of both her running tournaments (1004 at table 1, 1007 at table 1) and logs in.</summary>
        static Harness SatOut()
        {
            var h = new Harness();
            // Flags user 103's entrant as sitting out in both tournaments before login; this is
            // what makes login show the rejoin popup.
            lock (h.Server.State.Sync)
                foreach (int id in new[] { 1004, 1007 })
                    ((JArray)Tournament(h, id)["Entrants"]).First(e => (string)e["UserId"] == "103")["SittingOut"] = true;
            h.Login("carol", "carol123");
            Assert.True(h.Phone.WaitFor("popup: AutoPopupTournament"));
            return h;
        }

        [Fact]
        public void RunningTournamentsAfterLoginTakeThePlayerBackToHisTables()
        {
            using var h = SatOut();
            Shows(h, "    [0] Knockout Bounty Hunt", "    [1] Omaha Heads-Up Sit & Go");
            var handed = new System.Collections.Generic.List<dynamic>();
            ModCommon.ImplemultiTable.UpdateMultiTable += table => handed.Add(table);
            h.Phone.Do("tap ImgJoin");
            // Joining with nothing selected only shows a toast.
            Assert.True(h.Saw("toast: Please select a tournament to join."));
            h.Phone.Do("tap ActiveTourneyList 0");
            h.Phone.Do("tap ActiveTourneyList 1");
            // Tapping a row toggles its check image in ModCommon.RunningTourneyList.
            Assert.Equal("Tourney_TickOn", ModCommon.RunningTourneyList[1].TournamentCheckBoxImage);
            h.Phone.Do("tap ImgJoin");
            Assert.True(h.Saw("popup gone: AutoPopupTournament"));
            Assert.True(h.Phone.RunUntil(() => handed.Count == 2));
            // The tables can be handed on in any order, so the keys are sorted before comparing.
            Assert.Equal(new[] { "1004-1", "1007-1" }, handed.Select(t => (int)t.Tournamentid + "-" + (int)t.tableid).OrderBy(k => k));
            // Rejoining clears SittingOut for user 103 in both tournaments on the server.
            Assert.All(new[] { 1004, 1007 }, id => Assert.False((bool)((JArray)Tournament(h, id)["Entrants"]).First(e => (string)e["UserId"] == "103")["SittingOut"]));
        }

        [Fact]
        public void JoinClosesItsLoadingPopupOnceTheTableIsHandedOn()
        {
            using var h = SatOut();
            h.Phone.Do("tap ActiveTourneyList 0");
            h.Phone.Do("tap ImgJoin");
            // The loading popup appears on join and goes away only after the table tab is shown.
            Assert.True(h.Phone.WaitFor("popup: GamePageLoadingPopup"));
            Assert.True(h.Phone.WaitFor("tab: ActiveTablePage"));
            Assert.True(h.Phone.WaitFor("popup gone: GamePageLoadingPopup"));
        }

        [Fact]
        public void JoinKeepsWithinTheOpenTableLimit()
        {
            using var h = SatOut();
            // Two open tables plus two selected tournaments would make 4, above the limit of 3.
            ModCommon.ActiveGameList["1-1"] = 1;
            ModCommon.ActiveGameList["1-2"] = 1;
            h.Phone.Do("tap ActiveTourneyList 0");
            h.Phone.Do("tap ActiveTourneyList 1");
            h.Phone.Do("tap ImgJoin");
            Assert.True(h.Saw("toast: You can play 3 tables at a time!!!"));
            Assert.IsType<AutoPopupTournament>(h.Phone.Top);
            // With one open table left, 1 + 2 = 3 fits, so the join goes ahead.
            ModCommon.ActiveGameList.TryRemove("1-2", out _);
            h.Phone.Do("tap ImgJoin");
            Assert.True(h.Saw("popup gone: AutoPopupTournament"));
        }

        [Fact]
        public void NoRunningTournamentNoPopup()
        {
            using var h = new Harness();
            h.Login("alice", "alice123");
            // Alice is not sitting out anywhere, so the popup must not appear before the 1000
            // timeout.
            Assert.False(h.Phone.WaitFor("popup: AutoPopupTournament", 1000));
        }
        #endregion
    }
}
