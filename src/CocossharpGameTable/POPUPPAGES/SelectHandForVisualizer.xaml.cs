/*
 * Runs a popup where the user picks past hands by game type, a date range of at most seven days
 * and all, won or lost, loads the matching hands into a striped list, and opens a tapped hand in a
 * shared GameTableHandVisualizer page before closing itself. One calendar control serves both
 * dates: IsStartDateSelected decides whether a tapped day becomes the start or is checked as the
 * end, and the open and close handlers reset that flag. The shown dates, the month-first dates
 * kept for sending and the hand filter flags and button images all live on the view model.
 * GetVisualizerSessionData locks the filters and loads one table session's hands, and EnableFilter
 * undoes that.
 */
using OBDAVEL.UtilityClasses;
using OBDAVEL.ViewModels.CommanPages;
using Rg.Plugins.Popup.Services;
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace OBDAVEL.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectHandForVisualizer : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Binding context for the page, set before InitializeComponent so the XAML bindings
        /// resolve against it; every handler below reads and writes its filter, date and loader
        /// fields.
        /// </summary>
        CommonPagesViewModel vm = new CommonPagesViewModel();
        /// <summary>
        /// Captured once in the constructor, and GetVisualizerSessionData resets the dates to this
        /// value rather than to the current day.
        /// </summary>
        private DateTime TodaysDate;
        private DateTime MinimumDate;
        /// <summary>
        /// Today until a date is tapped, so an end date can be picked against it from the start.
        /// </summary>
        private DateTime StartDate = DateTime.Now.Date;
        /// <summary>
        /// Set only when a tapped end day passes the checks in StartDate_DateClicked; the other
        /// paths set the view model's end dates from StartDate instead.
        /// </summary>
        private DateTime EndDate = DateTime.Now.Date;
        public bool IsPageOpen;
        /// <summary>
        /// Created once in OnAppearing and reused for every tapped hand, so Handle_ItemTapped
        /// pushes and fills the same instance each time.
        /// </summary>
        private Views.GameTableVisualizer.GameTableHandVisualizer ObjVisualizerTable;
        private Models.HandVisualizerData ObjHandVisualizerData;
        /// <summary>
        /// True after GetVisualizerSessionData and false after EnableFilter; it is handed to the
        /// visualizer page as VisualizerOpenFromTable before each hand is shown.
        /// </summary>
        private bool OpenFromGameTable;
        /// <summary>
        /// Toggled on every cell appearance and never reset, so the stripe a cell gets follows the
        /// order in which cells appear, not its row index.
        /// </summary>
        private bool IsRowEven;
        /// <summary>
        /// Calendar mode flag: false means the next tapped day becomes the start date, true means
        /// it is checked and taken as the end date.
        /// </summary>
        private bool IsStartDateSelected;
        Models.HandVisualizerDataList HandDetails;
        public SelectHandForVisualizer()
        {
            try
            {
                BindingContext = vm;
                InitializeComponent();
                TodaysDate = DateTime.Now.Date;
                // Day and month are both 1 here, so the parsed value does not depend on which
                // field the current culture reads first.
                MinimumDate = DateTime.Parse("01-01-1900");
                // Days after today cannot be chosen, and StartDate_DateClicked also rejects any
                // tapped day later than the current moment.
                CalendarCtrl.MaxDate = TodaysDate;
                CalendarCtrl.MinDate = MinimumDate;

                vm.SelectedGameName = "Select Game Type";
                vm.MyAllHands = true;
                vm.MyWonHands = vm.MyLostHands = false;
                // Each button has a Spanish image variant with an "_es" suffix; only the All
                // button starts in its "On" state, matching MyAllHands being the one true flag.
                vm.AllHandsImageSource = SettingsImplementationChanges.Lang == "es" ? "VisualizerBtnAllOn_es" : "VisualizerBtnAllOn";
                vm.MyWonHandImageSource = SettingsImplementationChanges.Lang == "es" ? "VisualizerBtnWonOff_es" : "VisualizerBtnWonOff";
                vm.MyLostHandImageSource = SettingsImplementationChanges.Lang == "es" ? "VisualizerBtnLostOff_es" : "VisualizerBtnLostOff";

                vm.V_StartDate = TodaysDate.ToString("dd/MM/yyyy");
                vm.V_EndDate = TodaysDate.ToString("dd/MM/yyyy");
                vm.SendStartDate = TodaysDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                // The sent range starts today and ends tomorrow, covering just today. Display
                // strings are day-first in the device's date separator; sent strings are
                // month-first with '/'.
                vm.SendEndDate = TodaysDate.AddDays(1).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                // Filters start enabled; GetVisualizerSessionData turns them off while a table
                // session is shown.
                vm.EnableVisualizerFilters = true;
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Visualizer-OnConstractor" + Ex.Message.ToString());
            }
        }
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Only the first appearance creates the visualizer page; later appearances keep
                // the existing instance.
                if (ObjVisualizerTable == null)
                {
                    ObjVisualizerTable = new Views.GameTableVisualizer.GameTableHandVisualizer();
                }
            }
            catch (Exception Ex)
            {

            }
        }
        void Cell_OnAppearing(object sender, EventArgs e)
        {
            try
            {
                var cell = (ViewCell)sender;
                if (cell.View != null)
                {
                    // With the flag starting false, the first cell to appear is transparent, the
                    // second dark, and so on.
                    if (IsRowEven)
                    {
                        cell.View.BackgroundColor = Color.FromHex("#262632");
                    }
                    else
                    {
                        cell.View.BackgroundColor = Color.Transparent;
                    }
                }
                // The toggle happens even when the cell has no view, so such a cell still uses up
                // one stripe.
                IsRowEven = !IsRowEven;
            }
            catch (Exception Ex)
            {

            }
        }
        private void OnShowCalendar(object sender, EventArgs args)
        {
            try
            {
                if (CalendarCtrl.IsVisible)
                {
                    // The flag is also true when the calendar was opened for the end date, so
                    // closing it from either label in that mode resets the end to the start day,
                    // with the sent end one day later.
                    if (IsStartDateSelected)
                    {
                        vm.V_EndDate = StartDate.ToString("dd/MM/yyyy");
                        vm.SendEndDate = StartDate.AddDays(1).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                    }
                    HideCalendar();
                }
                else
                {
                    // Opening from the start label puts the calendar in start mode and highlights
                    // that label.
                    IsStartDateSelected = false;
                    lblFromDate.TextColor = Color.FromHex("#C4B042");
                    CalendarCtrl.IsVisible = true;
                    // Clearing the selection drops the highlight left from the last time the
                    // calendar was open.
                    CalendarCtrl.SelectedDate = null;
                }
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Visualizer-OnShowCalendar " + Ex.Message.ToString());
            }
        }
        private void OnShowCalendarForEndDate(object sender, EventArgs args)
        {
            try
            {
                if (CalendarCtrl.IsVisible)
                {
                    if (IsStartDateSelected)
                    {
                        vm.V_EndDate = StartDate.ToString("dd/MM/yyyy");
                        vm.SendEndDate = StartDate.AddDays(1).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                    }
                    HideCalendar();
                }
                else
                {
                    // End mode compares the tapped day with the current StartDate, which is today
                    // unless a start was picked before.
                    IsStartDateSelected = true;
                    lblToDate.TextColor = Color.FromHex("#C4B042");
                    CalendarCtrl.IsVisible = true;
                    CalendarCtrl.SelectedDate = null;
                }

            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Visualizer-OnShowCalendar " + Ex.Message.ToString());
            }
        }
        public void HideCalendar()
        {
            try
            {
                // Every close goes back to start mode and removes both label highlights.
                IsStartDateSelected = false;
                lblFromDate.TextColor = Color.White;
                lblToDate.TextColor = Color.White;
                CalendarCtrl.IsVisible = false;
                CalendarCtrl.SelectedDate = null;
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Visualizer-HideCalendar " + Ex.Message.ToString());
            }
        }
        private void StartDate_DateClicked(object sender, XamForms.Controls.DateTimeEventArgs e)
        {
            try
            {
                // In start mode the tapped day becomes the start and the calendar stays open, now
                // in end mode with the To label highlighted.
                if (!IsStartDateSelected)
                {
                    IsStartDateSelected = true;
                    StartDate = e.DateTime;
                    CalendarCtrl.SelectedDate = e.DateTime;
                    vm.V_StartDate = StartDate.ToString("dd/MM/yyyy");
                    vm.SendStartDate = StartDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                    lblFromDate.TextColor = Color.White;
                    lblToDate.TextColor = Color.FromHex("#C4B042");
                }
                else
                {
                    // DiffDates is start minus tapped in days. For a start on the 1st, tapping the
                    // 7th gives -6 and is accepted, tapping the 8th gives -7 and is rejected, and
                    // tapping any day before the 1st gives a positive value and is also rejected.
                    double DiffDates = (StartDate - e.DateTime).TotalDays;
                    double TodayDates = (DateTime.Now - e.DateTime).TotalDays;
                    // TodayDates is negative only for a tapped day later than now; that tap is
                    // ignored and the selection moves to the current date.
                    if (TodayDates >= 0)
                    {
                        // An end before the start is refused: the calendar's selection snaps back
                        // to the start day and a toast explains why.
                        if (DiffDates > 0)
                        {
                            CalendarCtrl.SelectedDate = StartDate;
                            CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgEnddategreater"));
                        }
                        else if (DiffDates < -6)
                        {
                            // More than six days after the start would make the range longer than
                            // seven days, counting both ends.
                            CalendarCtrl.SelectedDate = StartDate;
                            CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgCantSelMorethan7"));
                        }
                        else
                        {
                            EndDate = e.DateTime;
                            vm.V_EndDate = EndDate.ToString("dd/MM/yyyy");
                            // As with the start-up default, the sent end is the day after the
                            // chosen end so that the chosen day is fully covered.
                            vm.SendEndDate = EndDate.AddDays(1).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                            lblToDate.TextColor = Color.White;
                            // The calendar is hidden directly instead of through HideCalendar, so
                            // IsStartDateSelected stays true until one of the calendar open
                            // handlers resets it.
                            CalendarCtrl.IsVisible = false;
                        }
                    }
                    else
                    {
                        CalendarCtrl.SelectedDate = DateTime.Now;
                    }
                }
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Visualizer-StartDate_DateClicked " + Ex.Message.ToString());
            }
        }
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                ClosePopup();
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog(string.Format("Hand History OnBtnClosePopup() {0} {1}", Ex.Message, Ex.StackTrace));
            }
        }
        public void ClosePopup()
        {
            try
            {
                // Pops only when a popup is on the stack; the pop is started but not awaited.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog(string.Format("Hand History ClosePopup() {0} {1}", Ex.Message, Ex.StackTrace));
            }
        }
        private void OnClearCalender_Tapped(object sender, EventArgs e)
        {
            try
            {
                // As when the calendar is closed from a date: a start without an end is that day alone.
                if (IsStartDateSelected)
                {
                    vm.V_EndDate = StartDate.ToString("dd/MM/yyyy");
                    vm.SendEndDate = StartDate.AddDays(1).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                }
                HideCalendar();
            }
            catch (Exception Ex)
            {

            }
        }
        async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // A null item means nothing was tapped, so no page is pushed.
                if (e.Item == null)
                {
                    return;
                }
                // The navigation and page updates are posted to the main thread, and exceptions
                // there are logged by the inner handler, not the outer one.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        HandDetails = (Models.HandVisualizerDataList)e.Item;

                        // The visualizer is pushed only when it is not already the top modal page,
                        // so tapping a second hand refills the open page instead of stacking it
                        // twice.
                        if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(Views.GameTableVisualizer.GameTableHandVisualizer))
                            await Navigation.PushModalAsync(ObjVisualizerTable, false);

                        // The flag is set before VisualizerDetails so that the page already knows
                        // where it was opened from when it receives the hand.
                        ObjVisualizerTable.VisualizerOpenFromTable = OpenFromGameTable;
                        ObjVisualizerTable.VisualizerDetails(HandDetails);
                        // The popup closes after the hand is passed on, leaving the visualizer
                        // page on top.
                        ClosePopup();
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error Visualizer-Handle_ItemTapped[INNER] " + ex.Message.ToString());
                    }
                });
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Visualizer-Handle_ItemTapped " + Ex.Message.ToString());
            }
        }
        private void OnShowGameTypeList(object sender, EventArgs args)
        {
            try
            {
                if (!ObjGameTypeList.IsVisible)
                {
                    ObjGameTypeList.IsVisible = true;
                }
                else
                {
                    ObjGameTypeList.IsVisible = false;
                }
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog(string.Format("Hand Replayer OnShowGameTypeList() {0} {1}", Ex.Message, Ex.StackTrace));
            }
        }
        void ObjGameTypeList_OnSelectGameType(Models.GameList SelectedGame)
        {
            try
            {
                vm.SelectedGameName = SelectedGame.DisplayString;
                // SelectedGameId must end up positive for OnSearch_TouchCompleted to run a search.
                vm.SelectedGameId = Convert.ToInt32(SelectedGame.GameID);
                ObjGameTypeList.IsVisible = false;
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Visualizer-ObjGameTypeList_OnSelectGameType " + Ex.Message.ToString());
            }
        }
        public async void GetHandData()
        {
            try
            {
                bool IsDataExists = false;
                vm.IsShowLoader = true;
                // The list and the shared ModCommon copy are cleared before the request, so a null
                // result or an exception leaves both empty instead of showing old hands.
                HandDetailList.ItemsSource = null;
                ModCommon.ObjHandVisualizerList.Clear();
                ObjHandVisualizerData = await vm.GetHandVisualizerData();
                if (ObjHandVisualizerData != null && ObjHandVisualizerData.ObjVisualizerData != null)
                {
                    IsDataExists = true;
                    HandDetailList.ItemsSource = ObjHandVisualizerData.ObjVisualizerData;
                    // ToList gives the shared ModCommon field its own list, separate from the
                    // collection bound to HandDetailList.
                    ModCommon.ObjHandVisualizerList = ObjHandVisualizerData.ObjVisualizerData.ToList();
                }
                // A null response, or one without hand data, shows a "no data" toast; the loader
                // is turned off on every path, including the catch.
                if (!IsDataExists)
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgDataNotFound"));
                }
                vm.IsShowLoader = false;
            }
            catch (Exception Ex)
            {
                vm.IsShowLoader = false;
                ModCommon.TraceLog("Error Visualizer-GetHandData " + Ex.Message.ToString());
            }
        }
        private void OnSearch_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // No request is sent until a game type has been chosen; otherwise a toast asks for
                // one.
                if (vm.SelectedGameId > 0)
                {
                    GetHandData();
                }
                else
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgSelectGametype"));
                } 
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Visualizer-OnSearch_TouchCompleted " + Ex.Message.ToString());
            }
        }
        public void GetVisualizerSessionData(string[] ActiveTableDetails)
        {
            try
            {
                OpenFromGameTable = true;
                // Opening from a game table locks the filters, shows the placeholder game name and
                // resets the dates to TodaysDate before the session's hands are loaded.
                vm.EnableVisualizerFilters = false;
                vm.SelectedGameName = "Select Game Type";
                vm.V_StartDate = TodaysDate.ToString("dd/MM/yyyy");
                vm.V_EndDate = TodaysDate.ToString("dd/MM/yyyy");
                vm.SendStartDate = TodaysDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                vm.SendEndDate = TodaysDate.AddDays(1).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                HandDetailList.ItemsSource = null;
                ModCommon.ObjHandVisualizerList.Clear();
                ObjGameTypeList.IsVisible = false;
                CalendarCtrl.IsVisible = false;
                // Positions 1, 2 and 3 of the array supply the table, session and game ids; a
                // short array or a non-numeric entry throws here, is logged, and skips
                // GetHandData.
                vm.CurrentTableId = Convert.ToInt32(ActiveTableDetails[1]);
                vm.CurrentSessionId = Convert.ToInt32(ActiveTableDetails[2]);
                vm.SelectedGameId = Convert.ToInt32(ActiveTableDetails[3]);
                GetHandData();
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error HandVisualizer ClearDetails " + Ex.Message.ToString() + Ex.StackTrace);
            }
        }
        public void EnableFilter()
        {
            try
            {
                // Only a page left locked by GetVisualizerSessionData is reset; with filters
                // already on, the current list is kept.
                if (!vm.EnableVisualizerFilters)
                {
                    OpenFromGameTable = false;
                    HandDetailList.ItemsSource = null;
                    ModCommon.ObjHandVisualizerList.Clear();
                    vm.EnableVisualizerFilters = true;
                    // The table and session ids go back to zero; the game id, dates and hand
                    // filter stay as they were.
                    vm.CurrentTableId = 0;
                    vm.CurrentSessionId = 0;
                }
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error HandVisualizer EnableFilter " + Ex.Message.ToString() + Ex.StackTrace);
            }
        }
        void OnAllHandsTap(object sender, EventArgs args)
        {
            try
            {
                SetHandFilterType("ALL");
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog(string.Format("Hand Replayer OnAllHandsTap() {0} {1}", Ex.Message, Ex.StackTrace));
            }
        }
        void OnWonHandsTap(object sender, EventArgs args)
        {
            try
            {
                SetHandFilterType("WON");
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog(string.Format("Hand Replayer OnWonHandsTap() {0} {1}", Ex.Message, Ex.StackTrace));
            }
        }
        void OnLostHandsTap(object sender, EventArgs args)
        {
            try
            {
                SetHandFilterType("LOST");
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog(string.Format("Hand Replayer OnLostHandsTap() {0} {1}", Ex.Message, Ex.StackTrace));
            }
        }
        public void SetHandFilterType(string FilterType)
        {
            try
            {
                // Exactly one of the three view-model flags is true after a switch, with its image
                // set to "On" and the others to "Off"; tapping the active button or passing an
                // unknown string changes nothing.
                switch (FilterType)
                {
                    case "ALL":
                        if (!vm.MyAllHands)
                        {
                            vm.MyAllHands = true;
                            vm.MyWonHands = vm.MyLostHands = false;
                            vm.AllHandsImageSource = SettingsImplementationChanges.Lang == "es" ? "VisualizerBtnAllOn_es" : "VisualizerBtnAllOn";
                            vm.MyWonHandImageSource = SettingsImplementationChanges.Lang == "es" ? "VisualizerBtnWonOff_es" : "VisualizerBtnWonOff";
                            vm.MyLostHandImageSource = SettingsImplementationChanges.Lang == "es" ? "VisualizerBtnLostOff_es" : "VisualizerBtnLostOff";
                        }
                        break;
                    case "WON":
                        if (!vm.MyWonHands)
                        {
                            vm.MyWonHands = true;
                            vm.MyAllHands = vm.MyLostHands = false;
                            vm.MyWonHandImageSource = SettingsImplementationChanges.Lang == "es" ? "VisualizerBtnWonOn_es" : "VisualizerBtnWonOn";
                            vm.AllHandsImageSource = SettingsImplementationChanges.Lang == "es" ? "VisualizerBtnAllOff_es" : "VisualizerBtnAllOff";
                            vm.MyLostHandImageSource = SettingsImplementationChanges.Lang == "es" ? "VisualizerBtnLostOff_es" : "VisualizerBtnLostOff";
                        }
                        break;
                    case "LOST":
                        if (!vm.MyLostHands)
                        {
                            vm.MyLostHands = true;
                            vm.MyWonHands = vm.MyAllHands = false;
                            vm.MyLostHandImageSource = SettingsImplementationChanges.Lang == "es" ? "VisualizerBtnLostOn_es" : "VisualizerBtnLostOn";
                            vm.MyWonHandImageSource = SettingsImplementationChanges.Lang == "es" ? "VisualizerBtnWonOff_es" : "VisualizerBtnWonOff";
                            vm.AllHandsImageSource = SettingsImplementationChanges.Lang == "es" ? "VisualizerBtnAllOff_es" : "VisualizerBtnAllOff";
                        }
                        break;
                }
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog(string.Format("Hand Replayer SetHandFilterType() {0} {1}", Ex.Message, Ex.StackTrace));
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Cleared whenever the popup leaves the screen.
            IsPageOpen = false;
        }
    }
}
