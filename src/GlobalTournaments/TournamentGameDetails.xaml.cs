/*
 * A tournament details page with four tabs: details, entries, tables and rewards. The constructor
 * builds a TournamentViewModel from the tournament id and makes it the binding context. It also
 * installs the row templates of the three lists. While the page is shown, two shared timers drive
 * it: one redraws the countdown to the start, the other refreshes the tournament and fetches the
 * list of the selected tab only. Tap handlers switch tabs, open a table, or push popups, checking
 * the stacks first so that repeated taps open nothing twice. EntryCellTemplate builds each entry
 * row in code and looks up converters on the page first, then in the application resources.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Microsoft.Win32.SafeHandles;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using OBDAVEL.LanguageHelpers;
using OBDAVEL.NativeControls;
using OBDAVEL.UtilityClasses;
using OBDAVEL.ViewModels.Tournament;

namespace OBDAVEL.Views.GlobalTournaments
{
    public partial class TournamentGameDetails : ContentPage, IDisposable
    {
        /// <summary>
        /// View model of the shown tournament, created once per page from the tournament id; it is
        /// the binding context and supplies every list.
        /// </summary>
        TournamentViewModel tvm;
        /// <summary>
        /// The password of a private tournament, as the lobby gives it, for its registration.
        /// </summary>
        public string TourPassword;
        /// <summary>
        /// Set by OnTable_Tapped before a table opens, so further taps are dropped; in this code it
        /// is cleared only when opening the table throws.
        /// </summary>
        bool IsTapped = false;
        /// <summary>
        /// One of "DETAILS", "ENTRIES", "TABLES" or "REWARDS"; it picks the list that
        /// LoadTournamentDetails fetches and is reapplied by OnAppearing, so the page reopens on
        /// the last tab.
        /// </summary>
        string SelectedTab = "DETAILS";
        /// <summary>
        /// Created lazily in OnAppearing; StopTournamentTimer releases it and sets it back to null
        /// so a later appearance creates a new one.
        /// </summary>
        SharedTimer TournamentTimer;
        SharedTimer TournamentLobbyRefreshTimer;
        /// <summary>
        /// State for the IDisposable pattern; the handle wraps IntPtr.Zero with ownsHandle false,
        /// so releasing it closes nothing.
        /// </summary>
        private bool disposed = false;
        SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);

        public TournamentGameDetails(object TourID, bool IsFromLobby, string Password)
        {
            // Convert.ToInt32 accepts any convertible id, e.g. the string "42" or a long 42 both
            // give 42; a null id gives 0 and a non-numeric string throws FormatException.
            tvm = new TournamentViewModel(Convert.ToInt32(TourID));
            TourPassword = Password;
            // The binding context is set before the components are built, so XAML bindings resolve
            // against the view model from the start.
            BindingContext = tvm;
            __InitComponentRuntime();
            // The rows of the three lists are built by the page's templates, which take their
            // converters from this page and the application.
            EntryListView.ItemTemplate = new DataTemplate(new EntryCellTemplate { parentValues = new object[] { this }, root = this }.LoadDataTemplate);
            // The tables list uses the page's own LoadDataTemplate method instead of a nested
            // template class.
            TableListView.ItemTemplate = new DataTemplate(LoadDataTemplate);
            RewardListView.ItemTemplate = new DataTemplate(new PayoutCellTemplate { parentValues = new object[] { this }, root = this }.LoadDataTemplate);
        }

        /// <summary>
        /// Loads the tournament and the open tab's list, then keeps them fresh every 5 seconds and
        /// counts down to the start every second while the page is open (OnDisappearing stops both).
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Recomputed on each appearance, so the invite icon shows only while the active
                // game list is not empty.
                ImgInviteFriends.IsVisible = ModCommon.ActiveGameList.Count > 0;
                // The tab is applied before loading so that LoadTournamentDetails fetches the list
                // of the restored tab.
                SetTab(SelectedTab);
                LoadTournamentDetails();
                // The null checks keep a page that appears again from starting a second timer of
                // either kind.
                if (TournamentTimer == null)
                    TournamentTimer = new SharedTimer(TimeSpan.FromSeconds(1), ShowTimeToStart).Start();
                if (TournamentLobbyRefreshTimer == null)
                    TournamentLobbyRefreshTimer = new SharedTimer(TimeSpan.FromSeconds(5), LoadTournamentDetails).Start();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameDetails-OnAppearing " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// async void, so nothing can await it and all errors are caught here; the 5-second timer
        /// and tab taps both call it, so loads may overlap and the last to finish sets the list.
        /// </summary>
        public async void LoadTournamentDetails()
        {
            try
            {
                await tvm.GetTournamentDetails();
                // The countdown is redrawn as soon as new details arrive instead of waiting for
                // the next one-second tick.
                ShowTimeToStart();
                // "DETAILS" has no case: it fetches no list beyond the details call above.
                switch (SelectedTab)
                {
                    case "ENTRIES":
                        EntryListView.ItemsSource = await tvm.BindEntryData();
                        break;
                    case "TABLES":
                        TableListView.ItemsSource = await tvm.GetTournamentTables();
                        break;
                    case "REWARDS":
                        RewardListView.ItemsSource = await tvm.GetTournamentPayouts();
                        break;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameDetails-LoadTournamentDetails " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Time left to the start of a tournament that has not started; empty once it has.
        /// </summary>
        private void ShowTimeToStart()
        {
            DateTime? StartTime = UTCDateTimeToDeviceDateTimeConverter.ToDeviceTime(tvm.TournamentDetail?.StartAndTime);
            // With no start time the span is zero, which blanks the text below.
            TimeSpan TimeLeft = StartTime == null ? TimeSpan.Zero : StartTime.Value - DateTime.Now;
            // Days are shown separately because "hh" covers only 0–23 hours; e.g. 2 days 3 h 4 min
            // 5 s left gives "2d 03:04:05", 45 minutes gives "00:45:00", and a past start gives
            // "".
            timer.Text = TimeLeft <= TimeSpan.Zero ? "" : (TimeLeft.Days > 0 ? TimeLeft.Days + "d " : "") + TimeLeft.ToString(@"hh\:mm\:ss");
        }

        /// <summary>
        /// Stops the countdown only; the 5-second refresh timer is untouched. Nulling the field
        /// lets OnAppearing recreate it.
        /// </summary>
        public void StopTournamentTimer()
        {
            if (TournamentTimer != null)
            {
                TournamentTimer.ReleaseMemory();
                TournamentTimer = null;
            }
        }

        #region Tabs
        /// <summary>
        /// Shows the section of the tab ("DETAILS", "ENTRIES", "TABLES" or "REWARDS") and lights
        /// its tab.
        /// </summary>
        public void SetTab(string Tab)
        {
            // The tab is stored first so the next load fetches its list; an unknown name hides all
            // four sections and lights no tab.
            SelectedTab = Tab;
            ShowSection(DetailsGrid, ImgDetails, ImgDetails1, Tab == "DETAILS");
            ShowSection(EntryGrid, ImgEntries, ImgEntries1, Tab == "ENTRIES");
            ShowSection(TableGrid, ImgTable, ImgTable1, Tab == "TABLES");
            ShowSection(RewardsGrid, ImgRewards, ImgRewards1, Tab == "REWARDS");
        }

        /// <summary>
        /// Each tab has an unlit and a lit image in the same place, and their opacities are swapped
        /// rather than their visibility.
        /// </summary>
        private static void ShowSection(Grid Section, Image TabOff, Image TabOn, bool IsSelected)
        {
            Section.IsVisible = IsSelected;
            TabOn.Opacity = IsSelected ? 1 : 0;
            TabOff.Opacity = IsSelected ? 0 : 1;
        }

        /// <summary>
        /// Loads right after switching so the new tab's list appears without waiting for the next
        /// 5-second refresh.
        /// </summary>
        private void OnTab(string Tab)
        {
            try
            {
                SetTab(Tab);
                LoadTournamentDetails();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameDetails-OnTab " + ex.Message.ToString());
            }
        }

        void OnDetailsTab_Tapped(object sender, EventArgs e)
        {
            OnTab("DETAILS");
        }

        void OnEntriesTab_Tapped(object sender, EventArgs e)
        {
            OnTab("ENTRIES");
        }

        void OnTableTab_Tapped(object sender, EventArgs e)
        {
            OnTab("TABLES");
        }

        void OnRewardsTab_Tapped(object sender, EventArgs e)
        {
            OnTab("REWARDS");
        }
        #endregion

        #region Events
        private async void OnTable_Tapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // A null item, or a second tap while a table is already opening, is ignored.
                if (e.Item == null || IsTapped)
                    return;
                IsTapped = true;
                // The view model's button flag is turned off for as long as the table is opening
                // and restored only if opening fails.
                tvm.IsEnableButton = false;
                await OpenGameTable(e.Item);
            }
            catch (Exception ex)
            {
                IsTapped = false;
                tvm.IsEnableButton = true;
                ModCommon.TraceLog("Error TournamentGameDetails-OnTable_Tapped " + ex.Message.ToString());
            }
        }

        private async void OnBountyInfo_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Pushes only when the top popup is not already a BountyTournamentInfo, so a
                // double tap opens one popup; only the top of the stack is checked.
                if (!(PopupNavigation.Instance.PopupStack.Count > 0 && PopupNavigation.Instance.PopupStack[PopupNavigation.Instance.PopupStack.Count - 1] is BountyTournamentInfo))
                    await PopupNavigation.Instance.PushAsync(new BountyTournamentInfo(tvm.TourID));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameDetails-OnBountyInfo_Tapped " + ex.Message.ToString());
            }
        }

        private async void OnBlindStructure_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The same top-of-stack check keeps repeated taps from stacking blind structure
                // popups.
                if (!(PopupNavigation.Instance.PopupStack.Count > 0 && PopupNavigation.Instance.PopupStack[PopupNavigation.Instance.PopupStack.Count - 1] is TournamentBStructure))
                    await PopupNavigation.Instance.PushAsync(new TournamentBStructure(tvm.TourID));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameDetails-OnBlindStructure_Tapped " + ex.Message.ToString());
            }
        }

        private async void OnBtnClosePopup(object sender, EventArgs e)
        {
            try
            {
                // Pops only when this page is the top modal, so a late or repeated tap cannot
                // close some other modal page.
                if (Navigation.ModalStack.Count > 0 && Navigation.ModalStack[Navigation.ModalStack.Count - 1] == this)
                    await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameDetails-OnBtnClosePopup " + ex.Message.ToString());
            }
        }
        #endregion

        private sealed partial class EntryCellTemplate
        {
            /// <summary>
            /// Elements searched in order by FindResource before the application resources; the
            /// constructor passes the page itself.
            /// </summary>
            internal object[] parentValues;
            internal TournamentGameDetails root;

            /// <summary>
            /// Called by the DataTemplate for every entry row; each call builds a fresh cell whose
            /// bindings resolve against that row's item.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var BG_PlayerAvatar = new Image();
                var gridCell = new Grid();
                var nativeViewCell = new NativeViewCell();
                // Colours are RGBA fractions from 0 to 1; this grey is shared by the detail
                // labels.
                var detailTextColor = new Color(0.6784313917160034, 0.686274528503418, 0.6823529601097107, 1.0);

                NameScope nameScope = new NameScope();
                // The avatar is registered under its name in the cell's own scope, so each cell
                // has its own "BG_PlayerAvatar".
                NameScope.SetNameScope(nativeViewCell, nameScope);
                ((INameScope)nameScope).RegisterName("BG_PlayerAvatar", BG_PlayerAvatar);
                if (BG_PlayerAvatar.StyleId == null)
                    BG_PlayerAvatar.StyleId = "BG_PlayerAvatar";

                gridCell.ColumnSpacing = 0;
                gridCell.RowSpacing = 0;
                gridCell.BackgroundColor = new Color(0.062745101749897, 0.06666667014360428, 0.09803921729326248, 1.0);
                gridCell.Margin = new Thickness(8, 6);
                gridCell.Padding = new Thickness(0);
                // Star widths 2, 15, 38, 44 and 1 total 100, so the avatar column gets 15 % and
                // the two text columns 38 % and 44 %, with thin outer gutters.
                gridCell.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                gridCell.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
                gridCell.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(38, GridUnitType.Star) });
                gridCell.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(44, GridUnitType.Star) });
                gridCell.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                // Fixed row heights of 70, 45, 45 and 12 make each row 172 units tall; the avatar
                // images span all four.
                gridCell.RowDefinitions.Add(new RowDefinition { Height = new GridLength(70) });
                gridCell.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
                gridCell.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
                gridCell.RowDefinitions.Add(new RowDefinition { Height = new GridLength(12) });

                Grid.SetRow(BG_PlayerAvatar, 0);
                Grid.SetRowSpan(BG_PlayerAvatar, 4);
                Grid.SetColumn(BG_PlayerAvatar, 1);
                BG_PlayerAvatar.Source = "AvatarBg";
                BG_PlayerAvatar.HorizontalOptions = LayoutOptions.CenterAndExpand;
                BG_PlayerAvatar.VerticalOptions = LayoutOptions.CenterAndExpand;
                gridCell.Children.Add(BG_PlayerAvatar);

                // Added after the background image in the same cell, so the profile picture is
                // drawn over it.
                var img_PlayerImageScreen = new NativeProfileImage();
                Grid.SetRow(img_PlayerImageScreen, 0);
                Grid.SetRowSpan(img_PlayerImageScreen, 4);
                Grid.SetColumn(img_PlayerImageScreen, 1);
                // If no resource has the key, FindResource returns null and the binding runs
                // without a converter.
                img_PlayerImageScreen.SetBinding(Image.SourceProperty, new Binding("ProfileImageURL", converter: (IValueConverter)FindResource("SetProfileImage")));
                gridCell.Children.Add(img_PlayerImageScreen);

                var lblPlayerName = new Label();
                Grid.SetRow(lblPlayerName, 0);
                Grid.SetColumn(lblPlayerName, 2);
                Grid.SetColumnSpan(lblPlayerName, 2);
                lblPlayerName.SetBinding(Label.TextProperty, new Binding("Players"));
                // The name colour comes from the chip count through the WinnerTextColor converter,
                // not from the name.
                lblPlayerName.SetBinding(Label.TextColorProperty, new Binding("Chips", converter: (IValueConverter)FindResource("WinnerTextColor")));
                lblPlayerName.HorizontalTextAlignment = TextAlignment.Start;
                lblPlayerName.VerticalTextAlignment = TextAlignment.End;
                lblPlayerName.FontSize = App.DefaultFontSize15;
                lblPlayerName.Margin = new Thickness(5, 0, 0, 0);
                lblPlayerName.LineBreakMode = LineBreakMode.NoWrap;
                gridCell.Children.Add(lblPlayerName);

                var lblTicketPayoutText = new Label();
                Grid.SetRow(lblTicketPayoutText, 0);
                Grid.SetColumn(lblTicketPayoutText, 3);
                lblTicketPayoutText.TextColor = detailTextColor;
                lblTicketPayoutText.FontSize = App.DefaultFontSize11;
                lblTicketPayoutText.VerticalTextAlignment = TextAlignment.End;
                lblTicketPayoutText.Margin = new Thickness(5, 0, 0, 0);
                lblTicketPayoutText.HorizontalTextAlignment = TextAlignment.Start;
                var formattedString4 = new FormattedString();
                var span4 = new Span();
                span4.Text = Translate("lblPayout");
                formattedString4.Spans.Add(span4);
                var span5 = new Span();
                // The bound value follows the translated label; e.g. a TicketPayout of 500 adds "
                // : 500".
                span5.SetBinding(Span.TextProperty, new Binding("TicketPayout", stringFormat: " : {0}"));
                formattedString4.Spans.Add(span5);
                lblTicketPayoutText.FormattedText = formattedString4;
                gridCell.Children.Add(lblTicketPayoutText);

                var lblPlayerPosition = new Label();
                Grid.SetRow(lblPlayerPosition, 1);
                Grid.SetColumn(lblPlayerPosition, 2);
                // This text is not translated; e.g. an Sr of 3 shows "Ranking: 3".
                lblPlayerPosition.SetBinding(Label.TextProperty, new Binding("Sr", stringFormat: "Ranking: {0}"));
                lblPlayerPosition.TextColor = detailTextColor;
                lblPlayerPosition.FontSize = App.DefaultFontSize11;
                lblPlayerPosition.HorizontalTextAlignment = TextAlignment.Start;
                lblPlayerPosition.VerticalTextAlignment = TextAlignment.Center;
                lblPlayerPosition.Margin = new Thickness(5, 0, 0, 0);
                gridCell.Children.Add(lblPlayerPosition);

                var lblTableIdText = new Label();
                Grid.SetRow(lblTableIdText, 1);
                Grid.SetColumn(lblTableIdText, 3);
                lblTableIdText.TextColor = detailTextColor;
                lblTableIdText.FontSize = App.DefaultFontSize11;
                lblTableIdText.HorizontalTextAlignment = TextAlignment.Start;
                lblTableIdText.VerticalTextAlignment = TextAlignment.Center;
                lblTableIdText.Margin = new Thickness(5, 0, 0, 0);
                var formattedString5 = new FormattedString();
                var span6 = new Span();
                span6.Text = Translate("lblTableId");
                formattedString5.Spans.Add(span6);
                var span7 = new Span();
                span7.SetBinding(Span.TextProperty, new Binding("ShowTableId", stringFormat: " {0}"));
                formattedString5.Spans.Add(span7);
                lblTableIdText.FormattedText = formattedString5;
                gridCell.Children.Add(lblTableIdText);

                var lblPlayerTopChips = new Label();
                Grid.SetRow(lblPlayerTopChips, 2);
                Grid.SetColumn(lblPlayerTopChips, 2);
                lblPlayerTopChips.TextColor = detailTextColor;
                lblPlayerTopChips.FontSize = App.DefaultFontSize11;
                lblPlayerTopChips.VerticalTextAlignment = TextAlignment.Center;
                lblPlayerTopChips.Margin = new Thickness(5, 0, 0, 0);
                var formattedString6 = new FormattedString();
                var span8 = new Span();
                span8.Text = Translate("RunningTourPChips");
                formattedString6.Spans.Add(span8);
                var span9 = new Span();
                // Chips go through CurrencyConverter with "WithoutSymbol" and then get the ": {0}"
                // format, so the number follows the translated caption.
                span9.SetBinding(Span.TextProperty, new Binding("Chips", converter: (IValueConverter)FindResource("CurrencyConverter"), converterParameter: "WithoutSymbol", stringFormat: ": {0}"));
                formattedString6.Spans.Add(span9);
                lblPlayerTopChips.FormattedText = formattedString6;
                gridCell.Children.Add(lblPlayerTopChips);

                var lblBounty = new Label();
                Grid.SetRow(lblBounty, 2);
                Grid.SetColumn(lblBounty, 3);
                lblBounty.TextColor = detailTextColor;
                lblBounty.FontSize = App.DefaultFontSize11;
                lblBounty.HorizontalTextAlignment = TextAlignment.Start;
                lblBounty.VerticalTextAlignment = TextAlignment.Center;
                lblBounty.Margin = new Thickness(5, 0, 0, 0);
                // The whole bounty label, caption included, is hidden for rows whose IsBounty is
                // false.
                lblBounty.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBounty"));
                var formattedString7 = new FormattedString();
                var span10 = new Span();
                span10.Text = Translate("IsBounty");
                formattedString7.Spans.Add(span10);
                var span11 = new Span();
                span11.SetBinding(Span.TextProperty, new Binding("Bounty", stringFormat: " {0}"));
                formattedString7.Spans.Add(span11);
                lblBounty.FormattedText = formattedString7;
                gridCell.Children.Add(lblBounty);

                nativeViewCell.View = gridCell;
                return nativeViewCell;
            }

            /// <summary>
            /// Returns the first match from the parents' own Resources, in order, then from the
            /// application resources, or null when no dictionary has the key.
            /// </summary>
            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                            return value;
                    }
                }
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;
                return null;
            }

            private static string Translate(string key)
            {
                // The extension is evaluated directly with a null service provider to give the
                // translated text for the key.
                return (string)new TranslateExtension { Text = key }.ProvideValue(null);
            }
        }
    }
}
