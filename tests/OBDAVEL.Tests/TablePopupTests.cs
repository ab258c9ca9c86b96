/*
 * Tests popups and views used around the game table by pushing them directly onto the popup stack
 * or as modal pages, without a running table. The helpers run the queued UI work after each push,
 * capture only the lines of a single show, and reach views that have no name by invoking their tap
 * gesture through reflection. Results are checked through the printed screen, the string arrays
 * raised by each popup's PopupCommand event, the PopupClose callbacks and rows in the harness
 * server's tables. Grouped regions cover hand history, the hand replayer search, own and other
 * player profiles, exit and fold confirmations, the career list, chat cells and BaseGameTable's
 * event.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using OBDAVEL.CustomCells;
using OBDAVEL.UtilityClasses;
using OBDAVEL.Views.Career;
using OBDAVEL.Views.CocossharpGameTable.POPUPPAGES;
using OBDAVEL.Views.GameTables;
using OBDAVEL.Views.GameTables.SubViews;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace OBDAVEL.Tests
{
    public class TablePopupTests
    {
        #region Helpers
        /// <summary>Shows the popup as its owner (the game table) does, on the UI queue.</summary>
        static void Push(Harness h, PopupPage popup)
        {
            // PushAsync is not awaited; Pump runs the queued work so the popup is on screen before
            // the test's next command.
            PopupNavigation.Instance.PushAsync(popup);
            h.Phone.Pump();
        }

        static void PushPage(Harness h, Page page)
        {
            // Modal pages go on the current main page's navigation, then the UI queue is run the
            // same way as for popups.
            Application.Current.MainPage.Navigation.PushModalAsync(page);
            h.Phone.Pump();
        }

        /// <summary>The lines one "show" prints.</summary>
        static List<string> Show(Harness h)
        {
            // Counting the lines before the call lets the method return only what this show
            // printed, not older output.
            int from = h.Phone.Lines.Count;
            h.Phone.Do("show");
            return h.Phone.Lines.Skip(from).ToList();
        }

        /// <summary>Waits until "show" prints a line holding the text.</summary>
        static void Shows(Harness h, string text) =>
            Assert.True(h.Phone.RunUntil(() => Show(h).Any(l => l.Contains(text)), 5000), text + " not in:\n" + string.Join("\n", h.Phone.Lines.TakeLast(30)));

        /// <summary>What a finger does on a view without a name: its tap gesture.</summary>
        static void Tap(Harness h, View view)
        {
            // Takes the first tap recognizer on the view; First throws if the view has none.
            var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().First();
            // SendTapped is invoked through reflection with the view as sender, so the view's
            // Tapped handlers run as they would for a real tap; Pump then runs the UI work they
            // queue.
            typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(tap, new object[] { view });
            h.Phone.Pump();
        }

        /// <summary>
        /// Finds the first row holding both ids in the given server table, or null when there is
        /// none.
        /// </summary>
        static JObject Row(Harness h, string table, string userId, string playerId) =>
            h.Server.State.Table(table).OfType<JObject>().FirstOrDefault(r => (string)r["UserId"] == userId && (string)r["PlayerId"] == playerId);
        #endregion

        #region PlayerHandHistory
        [Fact]
        public void HandHistoryShowsLastHandThenListAndChosenHand()
        {
            using var h = new Harness();
            h.Login("alice", "alice123");
            Push(h, new PlayerHandHistory());
            // The popup opens on the latest hand, 5002, so the test waits until it is loaded
            // before reading the rest of the screen.
            Shows(h, "lblHandNumber: Hand ID: 5002");
            var screen = Show(h);
            Assert.Contains("  lblHandBlinds: Blinds:10/20", screen);
            Assert.Contains(screen, l => l.StartsWith("    [1] Flop | 180 | alice | 0 |") && l.EndsWith("bob | 180 | 940"));

            // Tapping the history image switches to the hand list, and the return image is then
            // labelled Last Hand.
            h.Phone.Do("tap OnClickHandHistoryImage");
            screen = Show(h);
            Assert.Contains("    [1] Hands ID: 5001 | alice", screen);
            Assert.Contains("  OnClickReturnImage: Last Hand", screen);

            // Row 1 of the list is hand 5001; choosing it shows that hand's rows, including its
            // showdown line.
            h.Phone.Do("tap HandHistoryListview 1");
            screen = Show(h);
            Assert.Contains("  lblHandNumber: Hand ID: 5001", screen);
            Assert.Contains("    [4] Showdown | Two Pair | 240 | alice | 240 | 1.1K", screen);

            h.Phone.Do("tap OnClickReturnImage");
            Assert.Contains("  lblHandNumber: Hand ID: 5002", Show(h));
            // Back closes the popup, and that closing is the last line printed.
            h.Phone.Do("back");
            Assert.Equal("popup gone: PlayerHandHistory", h.Phone.Lines.Last());
        }

        [Fact]
        public void HandHistoryOfPlayerWithoutHandsSaysSo()
        {
            using var h = new Harness();
            h.Login("carol", "carol123");
            Push(h, new PlayerHandHistory());
            // A player with no recorded hands gets only the empty message and none of the
            // hand-history screen.
            Shows(h, "lblNoHandsPlayed: No hands played yet");
            Assert.DoesNotContain(Show(h), l => l.Contains("Hand History"));
        }
        #endregion

        #region SelectHandForVisualizer
        [Fact]
        public void HandReplayerFindsWonHandsOfGameAndOpensChosenHand()
        {
            using var h = new Harness();
            h.Login("alice", "alice123");
            // A device whose dates are written with '-' still sends them as the service reads them.
            var culture = CultureInfo.CurrentCulture;
            // InvariantCulture is read-only, so a writable clone gets the '-' separator. The old
            // culture is restored before the push, so only the popup's constructor runs under the
            // changed culture.
            CultureInfo.CurrentCulture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator = "-";
            var popup = new SelectHandForVisualizer();
            CultureInfo.CurrentCulture = culture;
            Push(h, popup);
            // Searching before choosing a game type gives only a toast.
            h.Phone.Do("tap btnSearch");
            Assert.True(h.Saw("toast: Please select a game type."));

            h.Phone.Do("tap lblGameType");
            Shows(h, "[0] Texas Hold'em");
            h.Phone.Do("tap ListGameType 0");
            // The won-hands filter has no name, so it is found by the image file it shows while
            // off and tapped through its gesture.
            Tap(h, popup.Descendants().OfType<Image>().First(i => (i.Source as FileImageSource)?.File == "VisualizerBtnWonOff"));
            h.Phone.Do("tap btnSearch");
            Shows(h, "[0] 5001 | alice | 240");
            // With the won filter on, hand 5002 is left out of the results.
            Assert.DoesNotContain(Show(h), l => l.Contains("5002"));

            // Choosing a result closes the search popup and opens the replayer page on that hand.
            h.Phone.Do("tap HandDetailList 0");
            Assert.True(h.Phone.WaitFor("popup gone: SelectHandForVisualizer"));
            Assert.True(h.Saw("page: GameTableHandVisualizer"));
            var screen = Show(h);
            Assert.Contains("  lblHandID: Hand: 5001", screen);
            Assert.Contains("  lblWinner: Winners: alice", screen);
        }

        [Fact]
        public void HandReplayerKeepsDateRangeWithinSevenDays()
        {
            using var h = new Harness();
            h.Login("alice", "alice123");
            var popup = new SelectHandForVisualizer();
            Push(h, popup);
            var calendar = (XamForms.Controls.Calendar)OBDAVEL.Phone.Phone.Named(popup)["CalendarCtrl"];
            // Taps the unnamed tappable box in grid row 0, column 0 before dates are clicked on
            // the calendar.
            Tap(h, popup.Descendants().OfType<BoxView>().First(b => b.GestureRecognizers.Count > 0 && Grid.GetColumn(b) == 0 && Grid.GetRow(b) == 0));
            calendar.HandleDateClick(DateTime.Today.AddDays(-9));
            // A start date 9 days ago with an end date of today spans 10 days, which is over the
            // limit and is rejected.
            calendar.HandleDateClick(DateTime.Today);
            Assert.True(h.Saw("toast: You can't select more than 7 days."));
            // An end date 10 days ago comes before the start date 9 days ago and is rejected as
            // well.
            calendar.HandleDateClick(DateTime.Today.AddDays(-10));
            Assert.True(h.Saw("toast: End date can't be before the start date."));
            // An end date 3 days ago makes the range 9 to 3 days ago, 7 days counted inclusively,
            // which is accepted and shown as the to-date.
            calendar.HandleDateClick(DateTime.Today.AddDays(-3));
            h.Phone.Pump();
            Assert.Contains("  lblToDate: " + DateTime.Today.AddDays(-3).ToString("dd/MM/yyyy"), Show(h));

            // Alice's hold'em hands were played today and ten days ago: none in the range.
            h.Phone.Do("tap lblGameType");
            // The result of this wait is not checked; it only gives the game list time to fill
            // before row 0 is tapped.
            h.Phone.RunUntil(() => Show(h).Any(l => l.Contains("Texas")), 5000);
            h.Phone.Do("tap ListGameType 0");
            h.Phone.Do("tap btnSearch");
            Assert.True(h.Phone.WaitFor("toast: No data found."));
        }

        [Fact]
        public void HandReplayerFromTableSearchesThatSessionUntilFiltersComeBack()
        {
            using var h = new Harness();
            h.Login("alice", "alice123");
            var popup = new SelectHandForVisualizer();
            Push(h, popup);
            // Passes the command array a table would send, so the popup searches that session
            // without any filter choice.
            popup.GetVisualizerSessionData(new[] { "VISUALIZER", "11", "701", "1" });
            Shows(h, "[1] 5001 | alice | 240");
            // While session results are shown the search button is disabled.
            Assert.Contains("  btnSearch: button VisualizerBtnSearch.png (disabled)", Show(h));

            // EnableFilter turns the search button back on and clears the session results.
            popup.EnableFilter();
            h.Phone.Pump();
            var screen = Show(h);
            Assert.Contains("  btnSearch: button VisualizerBtnSearch.png", screen);
            Assert.DoesNotContain(screen, l => l.Contains("5001"));
        }
        #endregion

        #region Profiles and avatar
        [Fact]
        public void OwnProfileShowsCareerAndThrowsEmoji()
        {
            using var h = new Harness();
            h.Login("alice", "alice123");
            string[] command = null;
            bool closed = false;
            var popup = new ShowOwnProfileData { PlayerName = "alice", PlayerID = "101", objEmoji = 3 };
            popup.PopupCommand += c => command = c;
            popup.PopupClose += () => { closed = true; return Task.CompletedTask; };
            Push(h, popup);
            // The label "4" only appears once the profile data has loaded, so the other figures
            // can be read after it.
            Assert.True(h.Phone.RunUntil(() => popup.Descendants().OfType<Label>().Any(l => l.Text == "4")));
            var figures = popup.Descendants().OfType<Label>().Select(l => l.Text).ToList();
            Assert.Contains("3", figures);
            Assert.Contains("alice", figures);

            // Row 2 of the own-emoji list raises the Coin emoji command, and the popup then closes
            // itself through PopupClose.
            h.Phone.Do("tap OwnEmojiItemList 2");
            Assert.Equal(new[] { "EMOJI", "3", "Coin", "ISOWNEMOJI" }, command);
            Assert.True(closed);
            Assert.True(h.Saw("popup gone: ShowOwnProfileData"));
        }

        [Fact]
        public void RealMoneyPlayerSetsDefaultAvatarFromOwnProfile()
        {
            using var h = new Harness();
            h.Login("alice", "alice123");
            Push(h, new ShowOwnProfileData { PlayerName = "alice", PlayerID = "101" });
            h.Phone.Do("tap ImgPlayerAvatar");
            Assert.True(h.Saw("popup: SetPlayerAvatarPopup"));
            h.Phone.Do("tap DefaultAvatarList 2");
            // Choosing an avatar closes the picker and then the profile popup under it, so the
            // popup stack ends up empty.
            Assert.True(h.Phone.WaitFor("popup gone: SetPlayerAvatarPopup"));
            Assert.True(h.Phone.WaitFor("popup gone: ShowOwnProfileData"));
            Assert.Empty(PopupNavigation.Instance.PopupStack);
            Assert.Equal("Avatar3", App.objMainUserViewModel.ProfileImageSource);
            // The choice is stored both in the main view model and in this player's row of the
            // server's profiles table.
            Assert.Equal("Avatar3", (string)h.Server.State.Table("profiles").OfType<JObject>().Single(p => (string)p["UserId"] == "101")["Avatar"]);
        }

        [Fact]
        public void PlayMoneyPlayerCannotOpenAvatarPicker()
        {
            using var h = new Harness();
            h.Login("carol", "carol123");
            Push(h, new ShowOwnProfileData { PlayerName = "carol", PlayerID = "103" });
            // For this player the avatar tap opens no picker; no picker line is printed.
            h.Phone.Do("tap ImgPlayerAvatar");
            Assert.False(h.Saw("popup: SetPlayerAvatarPopup"));
        }

        [Fact]
        public void OtherProfileKeepsNoteMutesReportsAndReacts()
        {
            using var h = new Harness();
            h.Login("alice", "alice123");
            string[] command = null;
            var popup = new ShowOtherProfileData { PlayerName = "bob", PlayerID = "102" };
            popup.PopupCommand += c => command = c;
            Push(h, popup);
            // The "25 %" label shows that the other player's data has loaded before the note is
            // edited.
            Assert.True(h.Phone.RunUntil(() => popup.Descendants().OfType<Label>().Any(l => l.Text == "25 %")));

            h.Phone.Do("type ColorNote calls too much");
            // Tapping Tick3 saves the typed note with colour 3, stored under the viewer's id 101
            // and the target's id 102.
            h.Phone.Do("tap Tick3");
            Assert.True(h.Phone.WaitFor("toast: Note saved"));
            Assert.Equal("calls too much", (string)Row(h, "playernotes", "101", "102")["Note"]);
            Assert.Equal(3, (int)Row(h, "playernotes", "101", "102")["NoteColor"]);

            h.Phone.Do("tap chkMutePlayer");
            Assert.True(h.Phone.WaitFor("toast: Player muted"));
            h.Phone.Do("tap Report player");
            Assert.True(h.Phone.WaitFor("toast: Player reported"));
            // A second report of the same player is refused with its own toast.
            h.Phone.Do("tap Report player");
            Assert.True(h.Phone.WaitFor("toast: You have already reported this player"));

            // The reactions live in the first templated cell of EmojiItemList; its second cached
            // image sends the Heart reaction with the target's id.
            var reactions = ((ViewCell)((ListView)OBDAVEL.Phone.Phone.Named(popup)["EmojiItemList"]).TemplatedItems[0]).View;
            Tap(h, reactions.Descendants().OfType<ExtCachedImage>().ElementAt(1));
            Assert.Equal(new[] { "REACTION", "102", "Heart" }, command);
            h.Phone.Do("tap ImgClosePopup");
            Assert.True(h.Saw("popup gone: ShowOtherProfileData"));

            // Opened again, it shows what alice keeps on bob.
            popup = new ShowOtherProfileData { PlayerName = "bob", PlayerID = "102" };
            Push(h, popup);
            Shows(h, "ColorNote: calls too much");
            Assert.Contains("  Tick3: image IconTick3", Show(h));
            // The mute box is read back as checked when the popup is opened again.
            Assert.True(((CSTCheckBox)OBDAVEL.Phone.Phone.Named(popup)["chkMutePlayer"]).IsChecked);
        }
        #endregion

        #region Table exit, fold, close table
        [Fact]
        public void TableExitPopupExitsOrOnlyCloses()
        {
            using var h = new Harness();
            var commands = new List<string>();
            int closes = 0;
            // With IsInGame set, the popup warns about the running hand; exit sends EXITTABLE and
            // closes it once.
            var exit = new TableExitPopup { IsInGame = true };
            exit.PopupCommand += c => commands.Add(c[0]);
            exit.PopupClose += () => { closes++; return Task.CompletedTask; };
            Push(h, exit);
            Assert.Contains(Show(h), l => l.StartsWith("  TableExitMessage: You are in the middle of a hand."));
            h.Phone.Do("tap ImgExit");
            Assert.Equal(new[] { "EXITTABLE" }, commands);
            Assert.Equal(1, closes);

            // Without IsInGame the plain leave question is shown, and cancel only closes: no
            // command is added, the close count reaches 2 and the stack is empty.
            var cancel = new TableExitPopup();
            cancel.PopupCommand += c => commands.Add(c[0]);
            cancel.PopupClose += () => { closes++; return Task.CompletedTask; };
            Push(h, cancel);
            Assert.Contains("  TableExitMessage: Are you sure want to leave the table.", Show(h));
            h.Phone.Do("tap ImgCancel");
            Assert.Single(commands);
            Assert.Equal(2, closes);
            Assert.Empty(PopupNavigation.Instance.PopupStack);
        }

        [Fact]
        public void FoldCheckPopupFoldsOnlyOnConfirm()
        {
            using var h = new Harness();
            var commands = new List<string>();
            // Every button closes the popup, but across the three popups only the confirm button
            // sends FOLD.
            foreach (string button in new[] { "ImgCancel", "ImgClosePopup", "ImgConfirm" })
            {
                var fold = new FoldCheckPopup();
                fold.PopupCommand += c => commands.Add(c[0]);
                Push(h, fold);
                h.Phone.Do("tap " + button);
                Assert.Empty(PopupNavigation.Instance.PopupStack);
            }
            Assert.Equal(new[] { "FOLD" }, commands);
        }

        [Fact]
        public void CloseGameTableViewTellsTableToClose()
        {
            using var h = new Harness();
            string[] command = null;
            var view = new CloseGameTableView();
            view.PopupCommand += c => command = c;
            // CloseGameTableView is a view, not a popup, so it is hosted in a ContentPage pushed
            // modally.
            PushPage(h, new ContentPage { Content = view });
            Assert.Contains("  ServerConnectMessage: Couldn't connect to the server.", Show(h));
            // UpdateCloseTableStatus replaces the default connection message with the given text.
            view.UpdateCloseTableStatus("The table has been closed.");
            Assert.Contains("  ServerConnectMessage: The table has been closed.", Show(h));
            h.Phone.Do("tap ImgExit");
            Assert.Equal(new[] { "CLOSETABLE" }, command);
            // Exit sends CLOSETABLE and the view then hides itself.
            Assert.True(h.Phone.RunUntil(() => !view.IsVisible));
        }
        #endregion

        #region Career, chat cells, base table
        [Fact]
        public void CareerListsSessionsWithBalanceColouredBySign()
        {
            using var h = ProfileTests.OpenProfile();
            h.Phone.Do("tap btnCareer");
            string today = DateTime.Today.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            // Each career row prints date, an id, a count and the balance, newest first; the
            // session from ten days ago is still listed.
            Shows(h, "[0] " + today + " | 701 | 2 | 60");
            var screen = Show(h);
            Assert.Contains("    [1] " + DateTime.Today.AddDays(-2).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) + " | 703 | 1 | -150", screen);
            Assert.Contains("    [2] " + DateTime.Today.AddDays(-10).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) + " | 705 | 1 | 20", screen);
            var list = (ListView)OBDAVEL.Phone.Phone.Named(h.Phone.Top)["SessionListView"];
            // The balance is the fourth child label of a row's grid, and its text colour depends
            // on the sign: row 0 with 60 and row 1 with -150 use the two colours checked below.
            Color Balance(int row) => ((Label)((Grid)((ViewCell)list.TemplatedItems[row]).View).Children[3]).TextColor;
            Assert.Equal(Color.FromHex("#37c766"), Balance(0));
            Assert.Equal(Color.FromHex("#f3595b"), Balance(1));
            h.Phone.Do("tap btnBack");
            Assert.True(h.Saw("page gone: Career"));
        }

        [Fact]
        public void ChatCellsShowChatLines()
        {
            using var h = new Harness();
            // An anonymous object with the property names the cells bind to is enough for both
            // templates.
            var line = new { Text = "nice hand", ChatFontSize = 18.0, TimeNPlayerName = "10:12 bob", PlayerAvatar = "Avatar2" };
            var incoming = new ListView { StyleId = "Incoming", ItemTemplate = new DataTemplate(typeof(IncomingViewCell)), ItemsSource = new[] { line } };
            var outgoing = new ListView { StyleId = "Outgoing", ItemTemplate = new DataTemplate(typeof(OutgoingViewCell)), ItemsSource = new[] { line } };
            PushPage(h, new ContentPage { Content = new StackLayout { Children = { incoming, outgoing } } });
            var screen = Show(h);
            // The incoming and the outgoing list each print the same time, name and text line,
            // which gives a count of 2.
            Assert.Equal(2, screen.Count(l => l == "    [0] 10:12 bob | nice hand"));
            var cell = (ViewCell)incoming.TemplatedItems[0];
            // The cell uses the line's ChatFontSize for the message label and its PlayerAvatar for
            // the profile image.
            Assert.Equal(18.0, cell.View.Descendants().OfType<Label>().Single(l => l.Text == "nice hand").FontSize);
            Assert.Equal("Avatar2", ((FileImageSource)cell.View.Descendants().OfType<OBDAVEL.NativeControls.NativeProfileImage>().Single().Source).File);
        }

        [Fact]
        public void BaseGameTableHandsPlayerActionToItsPage()
        {
            // BaseGameTable is built without a harness; NotifyPlayerControl raises
            // UpdatePlayerControl with the seat, the command and the detail array unchanged.
            var table = new BaseGameTable(11, "Texas 10/20");
            CmdEventArgs got = null;
            table.UpdatePlayerControl += e => got = e;
            table.NotifyPlayerControl(4, "RAISE", new[] { "60", "880" });
            Assert.Equal(4, got.playerSeatNo);
            Assert.Equal("RAISE", got.command);
            Assert.Equal("880", got.objCommandDetails[1]);
        }
        #endregion
    }
}
