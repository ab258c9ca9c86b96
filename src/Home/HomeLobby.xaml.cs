/*
 * Code-behind for the main lobby page: it shows a banner web view, opens the cashier,
 * notification, gift, profile and tournament screens, and forwards the section buttons to the rest
 * of the app through MessagingCenter. Setup runs in two stages. The constructor builds the page
 * and subscribes to "LoadValuesAfterLogin", and that message sets the banner and, for real-money
 * users, loads the rewards data and shows notifications. The cashier, bell and gift handlers share
 * one busy flag, so only one of those screens can be opening at a time. The page also implements
 * the standard dispose pattern over a single SafeHandle.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using OBDAVEL.UtilityClasses;
using System.Net.Http;
using System.Net.Http.Headers;
using OBDAVEL.Models;
using OBDAVEL.Views.CommanPages;
using Rg.Plugins.Popup.Services;
using OBDAVEL.Views.Profile;
using OBDAVEL.Views.Cashier;
using OBDAVEL.ViewModels.Lobby;
using OBDAVEL.Views.GlobalTournaments;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
namespace OBDAVEL.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeLobby : ContentPage, IDisposable
    {
        #region Classlevel Variables Declartion

        /// <summary>
        /// Serves as the page's BindingContext and also supplies the rewards data fetched in
        /// GetRewardsDetails.
        /// </summary>
        GameLobbyViewModel vm = new GameLobbyViewModel();

        MTTTables MTTListObj;
        /// <summary>
        /// One flag is shared by OnOpenCashierTapped, OnBellTap and OnGiftTap, so a tap on any of
        /// them is ignored while another is still pushing its page. Every path resets it, including
        /// the catch blocks, so a failed push does not lock the buttons.
        /// </summary>
        bool IsClicked = false;

        Animation RequestAnimation = new Animation();
        /// <summary>
        /// These defaults are used by the gift popup until GetRewardsDetails replaces them with
        /// server values; RewardsVersion stays 0 until then.
        /// </summary>
        string RewardsURL = ModCommon.BaseURL + "app/rewards.asp";
        string RewardsTitle = "Rewards";
        private int RewardsVersion = 0;

        RewardDetails ObjRewardsData;
        UrlWebViewSource TopBannerSource;
        UrlWebViewSource BottomBannerSource;
        /// <summary>
        /// A blank page with a dark background, kept as an HTML source that can be assigned to the
        /// banner view.
        /// </summary>
        HtmlWebViewSource htmlSource;

        bool disposed = false;
        /// <summary>
        /// It wraps IntPtr.Zero with ownsHandle set to false, so disposing it releases no
        /// operating-system handle.
        /// </summary>
        SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);

        #endregion

        #region class Constructors

        /// <summary>
        /// The web view sources are created before InitializeComponent so they exist before any
        /// handler can assign them to the banner.
        /// </summary>
        public HomeLobby()
        {
            TopBannerSource = new UrlWebViewSource();
            BottomBannerSource = new UrlWebViewSource();
            htmlSource = new HtmlWebViewSource();
            htmlSource.Html = @"
                <!DOCTYPE html>
                <html>
                    <head>
                        <style>
                            body {
                                         margin:0;padding:0;font-size:20; text-align:justify;
                                         background-color: #0A0A0A;
                            }
                        </style>
                    </head>
                    <body>
                    </body>
                </html>";

            BindingContext = vm;
            InitializeComponent();
            // The menu closes itself once an entry is chosen.
            MenuOption.OnMenuClicked += (IsShow) => MenuOption.IsVisible = IsShow;
            // The handler runs each time the app sends this message. Rewards and notifications are
            // fetched only for real-money users; play-money users get just the banner setup.
            MessagingCenter.Subscribe<App>((App)Xamarin.Forms.Application.Current, "LoadValuesAfterLogin", (sender) =>
           {
               try
               {
                    // BaseURL is the server's only after login, so the default rewards page is
                    // taken from it here.
                    RewardsURL = ModCommon.BaseURL + "app/rewards.asp";
                    SetLeaderBoardPage();
                    if (!ModCommon.IsPlayMoneyUser)
                       {
                           GetRewardsDetails();
                           ShowNotifications();
                       }

                if (App.objMainUserViewModel != null)
                    App.objMainUserViewModel.DisplayAdminMessages += (obj) =>
                    {
                        DisplayAdminMSG(obj);
                    };
            }
               catch (Exception ex)
               {
                   ModCommon.TraceLog("Error HomePage MessagingCenter LoadValuesAfterLogin " + ex.Message.ToString());
               }
           });


        }
        #endregion
        #region Events

        #region ShowNotifications
        /// <summary>
        /// The popup push is queued on the UI thread, so this returns at once, and any push error
        /// is only logged there.
        /// </summary>
        void ShowNotifications()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await PopupNavigation.Instance.PushAsync(new NotificationBaners(),true);
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error HomePage-ShowNotifications " + ex.Message.ToString());
                }
            });
        }
        #endregion

        #region OnAppearing
        /// <summary>
        /// Both mode flags are cleared each time the lobby reappears, so a flag set by the
        /// freerolls or tournaments button does not carry over to the next visit. A null
        /// objMainUserViewModel throws here, and the exception is caught and logged.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                 App.objMainUserViewModel.IsTourney = false;
                 App.objMainUserViewModel.IsSitNGo = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage-OnAppearing " + ex.Message.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Chooses the top banner page by account type. Play-money users lose the cashier and bonus
        /// buttons and get the topbanner-ios page; other users get topbanner-android. Both URLs are
        /// built from the current BaseURL, which is why the method is called from the post-login
        /// message.
        /// </summary>
        public async void SetLeaderBoardPage()
        {
            try
            {

                OBDAVEL.UtilityClasses.Encryption encr = new Encryption();
                string sfeedData = "name=" + App.objMainUserViewModel.UserEmail + "&id=" + App.objMainUserViewModel.SkinID;
                string mgEncrypt = encr.Encrypt(sfeedData);

                CV_TopAdvertiseBanner.Source = htmlSource;

                if (ModCommon.IsPlayMoneyUser)
                {

                    btnCashier.IsVisible = false;
                    btnBonus.IsVisible = false;

                    TopBannerSource.Url = ModCommon.BaseURL + "APP/mobile/topbanner-ios.asp";


                    CV_TopAdvertiseBanner.Source = TopBannerSource;


                }
                else
                {
                    TopBannerSource.Url = ModCommon.BaseURL + "APP/mobile/topbanner-android.asp";
                    CV_TopAdvertiseBanner.Source = TopBannerSource;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage SetLeaderBoardPage " + ex.Message.ToString());
            }

        }
        /// <summary>
        /// Opens the deposit screen modally unless one is already on top. For example, an empty
        /// modal stack pushes it, while a CashierHomePage already on top pushes nothing.
        /// </summary>
        async void OnOpenCashierTapped(object sender, EventArgs args)
        {
            try
            {
                if (!IsClicked)
                {
                    IsClicked = true;
                    if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(CashierHomePage))
                    {
                        await Navigation.PushModalAsync(new CashierHomePage("DEPOSIT"));
                    }
                    IsClicked = false;
                }
            }
            catch (Exception ex)
            {
                IsClicked = false;
                ModCommon.TraceLog("Error HomePage OnOpenCashierTapped " + ex.Message.ToString());
            }
        }



        #region MENU BUTTON CLICK
        /// <summary>
        /// Flips the menu's visibility; the menu's own OnMenuClicked event can also set it
        /// directly.
        /// </summary>
        void OnMenuTap(object sender, EventArgs args)
        {
            try
            {
                MenuOption.IsVisible = !MenuOption.IsVisible;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage OnMenuTap " + ex.Message.ToString());
            }
        }
        #endregion

        #region NOTIFICATION BUTTON CLICKS

        /// <summary>
        /// Opens the same notification popup that ShowNotifications shows after login, guarded by
        /// the shared busy flag.
        /// </summary>
        async void OnBellTap(object sender, EventArgs args)
        {
            try
            {
                if (!IsClicked)
                {
                    IsClicked = true;
                    await PopupNavigation.Instance.PushAsync(new NotificationBaners(),true);
                    IsClicked = false;

                }
            }
            catch (Exception ex)
            {
                IsClicked = false;
                ModCommon.TraceLog("Error HomePage OnBellTap " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Opens the rewards popup with the current title and URL. Once the push finishes, the
        /// current RewardsVersion is stored in the settings as GiftVersionCode.
        /// </summary>
        async void OnGiftTap(object sender, EventArgs args)
        {
            try
            {
                if (!IsClicked)
                {
                    IsClicked = true;
                    await PopupNavigation.Instance.PushAsync(new GiftPopup(RewardsTitle, RewardsURL),true);
                    IsClicked = false;

                    SettingsImplementationChanges.GiftVersionCode = RewardsVersion;
                }
            }
            catch (Exception ex)
            {
                IsClicked = false;
                ModCommon.TraceLog("Error HomePage OnGiftTap " + ex.Message.ToString());
            }
        }
        #endregion
        /// <summary>
        /// A null item is ignored. The row is passed as dynamic, so TourID and Password are looked
        /// up at run time.
        /// </summary>
        async void Handle_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                    return;

                dynamic row = e.Item;
                // The returned Task is not awaited, so this handler finishes before the navigation
                // it queues.
                OpenTourneyLobby(row);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeLobby-Handle_ItemTapped " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Returns as soon as the navigation is queued on the UI thread, so the outer catch covers
        /// only the queuing. Errors during the push, including a row that lacks TourID or Password,
        /// reach the inner catch.
        /// </summary>
        public async Task OpenTourneyLobby(dynamic TournamentData)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // This check keeps repeated taps from stacking a second
                        // TournamentGameDetails on top of an identical one.
                        if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(TournamentGameDetails))
                        {
                            await Navigation.PushModalAsync(new TournamentGameDetails(TournamentData.TourID, true, TournamentData.Password));
                        }
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error HomeLobby-OpenTourneyLobby[INNER] " + ex.Message.ToString());
                    }
                });


            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeLobby OpenTourneyLobby" + ex.Message.ToString() + ex.StackTrace.ToString());
            }
        }
       
        #endregion
        #region BONUS BOX CLICK

        private async void Onbtn_BonusClick(object sender, EventArgs e)
        {
            try
            {
                // Each button gives a press pulse by shrinking to 60% and growing back, 100 ms
                // each way, about 200 ms in total, before its action runs.
                await btnBonus.ScaleTo(.6, 100);
                await btnBonus.ScaleTo(1, 100);
                if (ModCommon.IsPlayMoneyUser)
                {
                    // Play-money users get a translated "coming soon" toast in place of the bonus
                    // page.
                    CustomToast.LongMessage(App.translateExtension.TranslateTextValue("TMsgCommingSoon"));
                }
                else
                {
                    App.objMainUserViewModel.isBackBtnVisible = true;
                    // The page is not opened here; a subscriber to "OpenBonusPage" elsewhere
                    // handles that, after the back button has been marked visible.
                    MessagingCenter.Send<App>((App)Xamarin.Forms.Application.Current, "OpenBonusPage");

                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(ex.Message );
            }
      
        }
        #endregion
        #region Display Admin Messages
        /// <summary>
        /// Called from the DisplayAdminMessages subscription made after login; it shows the text as
        /// a short toast on the UI thread.
        /// </summary>
        void DisplayAdminMSG(string obj)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    CustomToast.ShortMessage(obj);
                }
                catch (Exception ex)
                {

                    ModCommon.TraceLog("Error HomeLobby DisplayAdminMSG" + ex.Message.ToString() + ex.StackTrace.ToString());
                }


            });

        }
        #endregion
        #region Get Gift Details
        /// <summary>
        /// To Access and Fetch Gift Related Details
        /// </summary>
        public async void GetRewardsDetails()
        {
            try
            {
                // Fields are replaced in order: title, link, then version. A null Version converts
                // to 0. A non-numeric Version throws, and the exception is logged after Title and
                // PageLink have already been replaced. A null result leaves all three defaults in
                // place.
                this.ObjRewardsData = await vm.GetRewardDetails();

                if (this.ObjRewardsData != null)
                {
                    this.RewardsTitle = this.ObjRewardsData.Title;

                    this.RewardsURL = this.ObjRewardsData.PageLink;

                    this.RewardsVersion = Convert.ToInt32(this.ObjRewardsData.Version);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeLobby-GetRewardsDetails " + ex.Message.ToString());
            }

        }

        #endregion
        public void PlayNewGiftAnimation()
        {
        }
        #region OLD_GIFT_ANIMTION

        internal Animation GiftAnimation()
        {
            Animation animation = new Animation();

            return animation;
        }
        #endregion

        /// <summary>
        /// Sets the back-button flag before opening ProfilePage modally. The push is not awaited,
        /// so only errors raised synchronously reach the catch.
        /// </summary>
        private void OnNickname_Tapped(object sender, EventArgs e)
        {
            try
            {
                App.objMainUserViewModel.isBackBtnVisible = true;
                this.Navigation.PushModalAsync(new ProfilePage());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeLobby-OnNickname_Tapped " + ex.Message.ToString());
            }
        }
          private async void Onbtn_cashgamesClick(object sender, EventArgs e)
        {
            try
            {
                await btncashgames.ScaleTo(.6, 100);
                await btncashgames.ScaleTo(1, 100);
                // The cash-games page is chosen by whatever subscribes to "SETCASHGAMEPAGE".
                MessagingCenter.Send<App>((App)Xamarin.Forms.Application.Current, "SETCASHGAMEPAGE");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(ex.Message);
            }

        }
        private async void Onbtn_freerollsClick(object sender, EventArgs e)
        {
            try
            {
                await btnfreerolls.ScaleTo(.6, 100);
                await btnfreerolls.ScaleTo(1, 100);
                // Freerolls and tournaments send the same "SETTURNIESPAGE" message, and the
                // IsSitNGo and IsTourney flags tell the receiver which one was picked. OnAppearing
                // clears both flags.
                App.objMainUserViewModel.IsSitNGo = true;
                MessagingCenter.Send<App>((App)Xamarin.Forms.Application.Current, "SETTURNIESPAGE");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(ex.Message);
            }

        }
        private async void Onbtn_cashierClick(object sender, EventArgs e)
        {
            try
            {
                await btnCashier.ScaleTo(.6, 100);
                await btnCashier.ScaleTo(1, 100);
                // This follows the bonus button's rule: play-money users get the "coming soon"
                // toast, and other users trigger "OpenCashierPage".
                if (ModCommon.IsPlayMoneyUser)
                {
                    CustomToast.LongMessage(App.translateExtension.TranslateTextValue("TMsgCommingSoon"));
                }
                else
                {
                    App.objMainUserViewModel.isBackBtnVisible = true;
                    MessagingCenter.Send<App>((App)Xamarin.Forms.Application.Current, "OpenCashierPage");
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(ex.Message);
            }

        }
        private async void Onbtn_TourniesClick(object sender, EventArgs e)
        {
            try
            {
                await btnTournies.ScaleTo(.6, 100);
                await btnTournies.ScaleTo(1, 100);
                // IsTourney is set before the message is sent, so the receiver reads it already
                // set.
                App.objMainUserViewModel.IsTourney = true;
                MessagingCenter.Send<App>((App)Xamarin.Forms.Application.Current, "SETTURNIESPAGE");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(ex.Message);
            }

        }

        /// <summary>
        /// The finalizer passes false, so the managed handle is not touched during finalization.
        /// </summary>
        ~HomeLobby()
        {
            Dispose(false);
        }

        /// <summary>
        /// Disposes the managed handle and then suppresses the finalizer, since nothing is left for
        /// it to clean up.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes every call after the first do nothing.
            if (disposed)
                return;

            if (disposing)
            {
                handle.Dispose();
            }

            disposed = true;
        }
    }

}
