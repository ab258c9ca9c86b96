/*
 * Shows a lobby of tournaments that the view model fetches, bound either to a row list or to a
 * card grid. The constructor sets up the templates and two refresh triggers: the view model's
 * UpdateMTTtables event and the app-wide "RefreshMTTList" message. OnAppearing picks a game tab
 * from the user's flags, and BtnTabActive sets the filter's game type and reloads. LoadLobbydata
 * stores the fetch result in ObjLobbyTables, and SetDataToList binds it to whichever list is
 * visible. A tap opens a details modal behind the IsTapped guard, and a rotate gesture swaps
 * between the row list and the card grid, rebinding from the cached result without fetching again.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using OBDAVEL.UtilityClasses;
using OBDAVEL.Views.GlobalTournaments;
using System.Threading.Tasks;
using OBDAVEL.Models;
using OBDAVEL.ViewModels.Tournament;

namespace OBDAVEL.Views.Lobby
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewTourneyLobby : ContentPage, IDisposable
    {
        /// <summary>
        /// Latest fetch result, shared by LoadLobbydata, which writes it, and SetDataToList, which
        /// reads it; a style swap rebinds from this cache instead of fetching.
        /// </summary>
        MTTTables ObjLobbyTables;
        SNGTables ObjLobbySNGTables;
        /// <summary>
        /// Formats each side of a "buy-in+fee" string with App.CustCultureInfo before it is shown
        /// in the row list.
        /// </summary>
        CurrencyConverter ObjCurrencyConverter = new CurrencyConverter();
        TourneyViewModel vm = new TourneyViewModel();
        /// <summary>
        /// Holds the 30-second refresh timer created in UpdateTournyList.
        /// </summary>
        SharedTimer TournamentListTimer;
        public NewTourneyLobby()
        {
            // Set before InitializeComponent so the XAML bindings resolve against vm as soon as
            // they are created.
            BindingContext = vm;
            InitializeComponent();
            // Rows and cards are built by the page's own templates, which take their converters
            // from this page's resources.
            TourneyList1.ItemTemplate = new DataTemplate(new TourneyRowTemplate { parentValues = new object[] { this } }.LoadDataTemplate);
            // The card grid takes a column template rather than an item template; both templates
            // get this page through parentValues.
            TourneyList2.FlowColumnTemplate = new DataTemplate(new TourneyCardTemplate { parentValues = new object[] { this } }.LoadDataTemplate);

            // A refresh raised by the view model reloads the whole list, not just the changed
            // rows.
            vm.UpdateMTTtables += () =>
            {
                LoadLobbydata();
            };

            InvalidateMeasure();

            // The "RefreshMTTList" message from the App switches back to the All tab, and that
            // switch reloads the data.
            MessagingCenter.Subscribe<App>(App.Current as App, "RefreshMTTList", (sender) =>
            {
                BtnTabActive("BtnAll");

            });
        }


        /// <summary>
        /// Guards OpenTourneyDetails against a second tap while the first one is still being
        /// handled.
        /// </summary>
        bool IsTapped = false;


        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                if (ImgNoDataFound.IsVisible)
                {
                    ImgNoDataFound.IsVisible = false;
                }
                // IsTourney selects the Omaha tab and IsSitNGo the Hold'em tab; with neither set,
                // All is used. Each choice sets the filter game type and triggers a reload.
                if (App.objMainUserViewModel.IsTourney)
                {
                    BtnTabActive("BtnOmaha");
                }
                else if (App.objMainUserViewModel.IsSitNGo)
                {
                    BtnTabActive("BtnHoldem");
                }
                else
                {
                    BtnTabActive("BtnAll");
                }
               
              LoadLobbydata();
                // A filter panel left open from an earlier visit is closed and its filters
                // applied, and the list is then reloaded so it matches them.
                if (TourneyFilterOption.IsVisible)
                {
                    TourneyFilterOption.IsVisible = false;
                    TournamentFilters.ApplyFilters();
                    FrameTourn.IsVisible = false;
                    this.LoadLobbydata();
                }
                // The swipe hint runs only once, because the flag is cleared at the end of this
                // block.
                if(SettingsImplementationChanges.IsShowTourneyLobbyGestures)
                {
                    vm.IsVisibleGestureAnimation = true;
                    // Runs at a 16 ms rate for 1000 ms per cycle; the repeat callback always
                    // returns true, so it loops until StopGestureAnimation aborts it by this same
                    // name.
                    IconSwipeDownGesture.Animate("ROTATESCROLLGESTURETOURNEYANIMATION", HandScrollGestureShake(), 16, 1000, Easing.Linear,
                    (tmpView, f) =>
                    {
                    }, () => true);
                    // Ends the looping hint about 6 seconds after the page appears.
                    Task.Delay(6000).ContinueWith((v) =>
                    {
                        StopGestureAnimation();
                    });
                    SettingsImplementationChanges.IsShowTourneyLobbyGestures = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error NewTourneyLobby-OnAppearing " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Over a 1000 ms cycle, the icon moves down 0→50 between 200 and 400 ms, then 50→100 until
        /// 700 ms, then back to 50 by 800 ms. A failure while building is logged, and whatever
        /// animation was built is still returned.
        /// </summary>
        internal Animation HandScrollGestureShake()
        {
            Animation figuresAnimation = new Animation();
            try
            {
                figuresAnimation.WithConcurrent((f) => IconSwipeDownGesture.TranslationY = f, 0, 50, Easing.Linear, 0.2, 0.4);
                figuresAnimation.WithConcurrent((f) => IconSwipeDownGesture.TranslationY = f, 50, 100, Easing.Linear, 0.4, 0.7);
                figuresAnimation.WithConcurrent((f) => IconSwipeDownGesture.TranslationY = f, 100, 50, Easing.Linear, 0.7, 0.8);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyLobby-HandScrollGestureShake " + ex.Message.ToString() + ex.StackTrace);
            }
            return figuresAnimation;
        }

        /// <summary>
        /// The name passed to AbortAnimation must match the one passed to Animate in OnAppearing;
        /// the hint is also hidden through vm.
        /// </summary>
        public void StopGestureAnimation()
        {
            try
            {
                IconSwipeDownGesture.AbortAnimation("ROTATESCROLLGESTURETOURNEYANIMATION");
                vm.IsVisibleGestureAnimation = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyLobby-StopGestureAnimation " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// Every 30 seconds the callback refetches through LoadLobbydata; the field keeps whatever
        /// Start returns.
        /// </summary>
        private void UpdateTournyList()
        {
            try
            {
                TournamentListTimer = new SharedTimer(TimeSpan.FromSeconds(30), () =>
                {
                    LoadLobbydata();
                }).Start();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Tournament-UpdateMTTListTimer " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Taps with no item are ignored; any error from opening details is logged rather than
        /// thrown.
        /// </summary>
        private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                    return;
                await this.OpenTourneyDetails(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyLobby-Handle_ItemTapped " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// TournamentData is dynamic, so TourID and Password are looked up at run time inside the
        /// main-thread lambda, and a missing member is caught and logged there.
        /// </summary>
        public async Task OpenTourneyDetails(dynamic TournamentData)
        {
            try
            {
                if (!IsTapped)
                {
                    IsTapped = true;
                    vm.IsBusy = true;
                    try
                    {
                        // While the filter panel is open, a tap on a tournament closes the panel
                        // and applies the filters instead of opening details; the list reloads
                        // with them, which also ends the busy state. IsTapped is cleared so the
                        // next tap is handled.
                        if (TourneyFilterOption.IsVisible)
                        {
                            TourneyFilterOption.IsVisible = false;
                            TournamentFilters.ApplyFilters();
                            FrameTourn.IsVisible = false;
                            IsTapped = false;
                            this.LoadLobbydata();
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                    // The push is only posted to the main thread, so IsTapped is cleared right
                    // after posting, not after the modal opens.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            // A details page is pushed only when the modal stack is empty or its
                            // top page is not already TournamentGameDetails; otherwise only the
                            // busy state is cleared.
                            if (this.Navigation.ModalStack.Count == 0 || this.Navigation.ModalStack[this.Navigation.ModalStack.Count - 1].GetType() != typeof(TournamentGameDetails))
                            {
                          
                                await Navigation.PushModalAsync(new TournamentGameDetails(TournamentData.TourID, true, TournamentData.Password));
                            }
                            vm.IsBusy = false;
                        }
                        catch (Exception ex)
                        {
                            vm.IsBusy = false;
                            ModCommon.TraceLog("Error TourneyLobby-OpenTourneyDetails[INNER] " + ex.Message.ToString());
                        }
                    });
                    IsTapped = false;
                }
            }
            catch (Exception ex)
            {
                IsTapped = false;
                vm.IsBusy = false;
                ModCommon.TraceLog("Error TourneyLobby-OpenTourneyDetails " + ex.Message.ToString());
            }

        }
        #region Change Event
        void OnAllTab_Tapped(object sender, EventArgs e)
        {
            BtnTabActive("BtnAll");
        }
        void OnBtnTexasTab_Tapped(object sender, EventArgs e)
        {
            BtnTabActive("BtnHoldem");
        }
        void OnBtnOmahaTab_Tapped(object sender, EventArgs e)
        {
            BtnTabActive("BtnOmaha");
        }
        /// <summary>
        /// Each tab uses a pair of overlaid buttons: the plain one goes to opacity 0 and the _Over
        /// one to 1 to mark it active. Hold'em maps to "TX", Omaha to "OH" and All to "AT". Any
        /// other name changes no button or filter but still reloads.
        /// </summary>
        public void BtnTabActive(string StrBtnName)
        {
            try
            {
                if (StrBtnName == "BtnHoldem")
                {

                    BtnTexas.Opacity = 0;
                    BtnTexas_Over.Opacity = 1;
                    BtnOmaha.Opacity = 1;
                    BtnOmaha_Over.Opacity = 0;
                    BtnAllGames.Opacity = 1;
                    BtnAllGames_Over.Opacity = 0;
                    TournamentFilters.GameType = "TX";
                    TournamentFilters.SetTexasTab();
                }
                else if (StrBtnName == "BtnOmaha")
                {
                    BtnOmaha.Opacity = 0;
                    BtnOmaha_Over.Opacity = 1;
                    BtnAllGames.Opacity = 1;
                    BtnAllGames_Over.Opacity = 0;
                    BtnTexas.Opacity = 1;
                    BtnTexas_Over.Opacity = 0;
                    TournamentFilters.GameType = "OH";
                    TournamentFilters.SetOmahaTab();
                }
                else if (StrBtnName == "BtnAll")
                {
                    BtnAllGames.Opacity = 0;
                    BtnAllGames_Over.Opacity = 1;
                    BtnTexas.Opacity = 1;
                    BtnTexas_Over.Opacity = 0;
                    BtnOmaha.Opacity = 1;
                    BtnOmaha_Over.Opacity = 0;
                    TournamentFilters.GameType = "AT";
                    TournamentFilters.SetGameType();
                }
                this.LoadLobbydata();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyLobby-BtnTabActive " + ex.Message.ToString());
            }

        }
        #endregion
        /// <summary>
        /// Because this is async void, callers cannot await it. When calls overlap, each one
        /// assigns ObjLobbyTables after its own fetch completes, and SetDataToList binds whatever
        /// is there at that moment.
        /// </summary>
        public async void LoadLobbydata()
        {
            try
            {
                if (ImgNoDataFound.IsVisible)
                {
                    ImgNoDataFound.IsVisible = false;
                }
                // The busy indicator covers the fetch and the binding, and is cleared when they end
                // or fail.
                vm.IsBusy = true;
                ObjLobbyTables = await vm.GetAllMTTTables();

                SetDataToList();
                
                vm.IsBusy = false;


            }
            catch (Exception ex)
            {
                vm.IsBusy = false;
                ModCommon.TraceLog("Error TourneyLobby-LoadLobbydata " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Only the visible list gets a source and the other is cleared. A null result or null
        /// MTTGameTables empties both lists and shows the no-data image.
        /// </summary>
        public void SetDataToList()
        {
            try
            {
                if (ObjLobbyTables != null)
                {
                    if (ObjLobbyTables.MTTGameTables != null)
                    {

                        if (TourneyList1.IsVisible)
                        {
                            foreach (var item in ObjLobbyTables.MTTGameTables)
                            {
                                // "freeroll" is matched case-insensitively and left as is. Other
                                // values split on '+', and each part is converted: "100+10"
                                // becomes the converted "100", then "+", then the converted "10".
                                // A value with no '+' throws on index 1, which is logged, and the
                                // lists keep their previous sources.
                                if (item.BuyInPts.ToLower() != "freeroll")
                                {
                                    string[] strArrayBuying;
                                    strArrayBuying = item.BuyInPts.Split('+');
                                    string CustomBuyIn = ObjCurrencyConverter.Convert(strArrayBuying[0], typeof(string), null, App.CustCultureInfo) as string;
                                    CustomBuyIn = CustomBuyIn + "+" + ObjCurrencyConverter.Convert(strArrayBuying[1], typeof(string), null, App.CustCultureInfo) as string;
                                    // The converted text is written back into the item itself, so
                                    // it replaces the raw value the row shows.
                                    item.BuyInPts = CustomBuyIn;
                                }
                            }
                            TourneyList1.ItemsSource = ObjLobbyTables.MTTGameTables;
                            TourneyList2.FlowItemsSource = null;
                        }
                        else
                        {
                            // The card grid is bound with the buy-in strings as they came from the
                            // fetch.
                            TourneyList2.FlowItemsSource = ObjLobbyTables.MTTGameTables;
                            TourneyList1.ItemsSource = null;
                        }
                        ImgNoDataFound.IsVisible = false;
                    }
                    else
                    {
                        TourneyList1.ItemsSource = null;
                        TourneyList2.FlowItemsSource = null;
                        ImgNoDataFound.IsVisible = true;

                    }
                }
                else
                {

                    TourneyList1.ItemsSource = null;
                    TourneyList2.FlowItemsSource = null;
                    ImgNoDataFound.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyLobby-SetDataToList " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// On show, the indicator starts before it becomes visible; on hide, it is hidden before it
        /// stops.
        /// </summary>
        public void ShowLoder(bool IsShow)
        {
            try
            {
                if (IsShow)
                {
                    ActPageLoder.IsRunning = true;
                    ActPageLoder.IsVisible = true;
                }
                else
                {
                    ActPageLoder.IsVisible = false;
                    ActPageLoder.IsRunning = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyLobby-ShowLoder " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Toggles the filter panel. Closing applies the filters and reloads; opening only shows
        /// the panel.
        /// </summary>
        private void OnBtnTourneyFilter_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (TourneyFilterOption.IsVisible)
                {
                    TourneyFilterOption.IsVisible = false;
                    TournamentFilters.ApplyFilters();
                    this.LoadLobbydata();
                }
                else
                {
                    TourneyFilterOption.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyLobby-OnBtnTourneyFilter_Tapped " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Closing the panel here reloads without calling ApplyFilters and shows a translated
        /// toast; opening only shows the panel.
        /// </summary>
        public void ItemClicked_Reset(object sender, EventArgs e)
        {
            try
            {
                if (TourneyFilterOption.IsVisible)
                {
                    TourneyFilterOption.IsVisible = false;
                    this.LoadLobbydata();
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgTourSettingSet"));
                }
                else
                {
                    TourneyFilterOption.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyLobby-ItemClicked_Reset " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// A rotate gesture from MR.Gestures on a cell toggles between the row list and the card
        /// grid.
        /// </summary>
        private void Cell_Rotated(object sender, MR.Gestures.RotateEventArgs e)
        {
            ChangeGameTableStyle();
        }

        /// <summary>
        /// Ignored while the filter panel is open. When neither list is visible, nothing is
        /// swapped, but the cached data is still rebound.
        /// </summary>
        public void ChangeGameTableStyle()
        {
            try
            {
                if (!TourneyFilterOption.IsVisible)
                {
                    if (TourneyList1.IsVisible)
                    {
                        TourneyList1.IsVisible = false;
                        TourneyList2.IsVisible = true;
                    }
                    else if (TourneyList2.IsVisible)
                    {
                        TourneyList2.IsVisible = false;
                        TourneyList1.IsVisible = true;
                    }
                    SetDataToList();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChangeGameTableStyle " + ex.Message.ToString());
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// Asks App subscribers to open the profile page through the "SETPROFILEPAGE" message.
        /// </summary>
        private void OnNickname_Tapped(object sender, EventArgs e)
        {
            try
            {
                MessagingCenter.Send(App.Current as App, "SETPROFILEPAGE");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Tourney-OnNickname_Tapped " + ex.Message.ToString());
            }
        }

        #region IDisposable Support  
        /// <summary>
        /// Once set, further Dispose calls return at once.
        /// </summary>
        private bool disposed = false;  // To detect redundant calls  
        /// <summary>
        /// Wraps IntPtr.Zero with ownsHandle false, so disposing it releases no operating-system
        /// handle.
        /// </summary>
        SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);
        
        /// <summary>
        /// The finalizer passes false, so the handle is left alone on that path.
        /// </summary>
        ~NewTourneyLobby()  
        {  
            this.Dispose(false);  
        }  
        /// <summary>
        /// After an explicit dispose, the finalizer no longer needs to run.
        /// </summary>
        public void Dispose()    
        {    
            this.Dispose(true);    
            GC.SuppressFinalize(this);    
        }  
        /// <summary>
        /// Only the explicit path (true) disposes the handle; both paths mark the object disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)  
        {  
            if (disposed)  
                return;  
            if (disposing) {  
                handle.Dispose();  
                
            }  
            disposed = true;  
        }  
        #endregion
    }
}
