/*
 * Shows a popup with a tournament's bounty details. The constructor builds a TournamentViewModel
 * for the given tournament id and binds it. Each time the page appears, it fetches the
 * registration status asynchronously, copies the bounty fields into the view model, translates
 * known English phrases in the description, and shows either the pool labels or the player labels
 * depending on the bounty type. The close button or a touch pops the top popup, and disappearing
 * clears IsPageOpen.
 */
using OBDAVEL.UtilityClasses;
using OBDAVEL.ViewModels.Tournament;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;


namespace OBDAVEL.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BountyTournamentInfo : Rg.Plugins.Popup.Pages.PopupPage
    {
        TournamentViewModel tvm;
        public bool IsPageOpen;
        OBDAVEL.Models.TourRegData playerRegStatus = new Models.TourRegData();
        /// <summary>
        /// TourID is dynamic and goes through Convert.ToInt32, so a numeric string or number both
        /// work. Input that cannot be converted throws here, outside any try block.
        /// </summary>
        public BountyTournamentInfo(dynamic TourID)
        {
            tvm = new TournamentViewModel(0);
            tvm.TourID = Convert.ToInt32(TourID);
            // The binding context is set before InitializeComponent, so the XAML bindings resolve
            // against tvm from the start.
            BindingContext = tvm;
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                GetTourRegStatus(tvm.TourID);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error BountyTournamentInfo-OnAppearing " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// This is async void, so callers cannot await it. Failures, including a null BountyDesc,
        /// are caught and logged here, and the labels then keep whatever visibility they already
        /// had.
        /// </summary>
        public async void GetTourRegStatus(long TourID)
        {
            try
            {
                playerRegStatus = await tvm.GetTournamentRegStatus(TourID);
                tvm.BountyType = playerRegStatus.BountyType;
                tvm.BountyFees = playerRegStatus.BountyFee;
                tvm.BountyPool = playerRegStatus.BountyPool;
                // The replacements run in sequence on the server's English text. Each known phrase
                // is swapped for its translated resource, and any unmatched text passes through
                // unchanged.
                tvm.BountyDesc = playerRegStatus.BountyDesc.Replace("Progressive bounty at least", App.translateExtension.TranslateTextValue("BountyDis1")).Replace
                    ("will be awarded for each player you eliminate", App.translateExtension.TranslateTextValue("BountyDis2")).Replace("and remaining amount added to progresive bounty", App.translateExtension.TranslateTextValue("BountyDis3")).Replace
                    ("added to your own bounty", App.translateExtension.TranslateTextValue("BountyDis4")).Replace("Beat the pro player and win the bounty prize", App.translateExtension.TranslateTextValue("BountyDis5"));
                tvm.BountyPlayer = playerRegStatus.BountyPlayer;
                // The comparison is exact and case-sensitive. Any other value, including null,
                // shows the bounty-player labels instead.
                if (tvm.BountyType == "KNOCKOUT" || tvm.BountyType == "PROGRESSIVE")
                {
                    LblBountyPool.IsVisible = true;
                    LblBountyPoolTxt.IsVisible = true;
                }
                else
                {
                    LblBountyPlayer.IsVisible = true;
                    LblBountyPlayerTxt.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error BountyTournamentInfo-GetTourRegStatus " + ex.Message.ToString());
            }
        }

        #region Poup Event
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            // The guard skips PopAsync when no popup is on the stack. The pop itself is not
            // awaited.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
        }

        private void Handle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Language BountyTournamentInfo-Handle_TouchCompleted " + ex.Message.ToString());
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press to the default popup handling.
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
        #endregion
    }
}
