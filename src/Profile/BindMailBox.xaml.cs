/*
 * Shows a popup page for binding and verifying the user's email, bound to its own LoginViewModel.
 * The constructor reads the app-wide user's verified flag to set the view model's not-bound state,
 * and widens the back label when the email is already verified. The view model then drives the
 * send-OTP loader through its ShowHideRegistrationLoader event. Touching the send button starts
 * verification in the view model, and closing pops the top popup and notifies PopupClose
 * listeners.
 */
using System;
using OBDAVEL.UtilityClasses;
using OBDAVEL.ViewModels;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace OBDAVEL.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BindMailBox
    {
        public event Views.CocossharpGameTable.POPUPPAGES.PopupCloseDelegate PopupClose;
        public bool IsPageOpen = false;
        /// <summary>
        /// Created with the page and used as its BindingContext, so each page instance has its own
        /// view model.
        /// </summary>
        LoginViewModel vm = new LoginViewModel();
        public BindMailBox()
        {
            // Set before InitializeComponent so the markup's bindings resolve against vm as the
            // controls load.
            BindingContext = vm;
            InitializeComponent();
            if (App.objMainUserViewModel.IsEmailVerified==false)
            {
                vm.IsEmailNotbind = true;
            }
            else
            {
                vm.IsEmailNotbind = false;
                ShowPageLoders("EMAILVERIFIED", true);
            }

            // The view model passes a loader name and a show flag, and these go to ShowPageLoders
            // unchanged.
            vm.ShowHideRegistrationLoader += (LoaderName, IsShow) =>
            {
                ShowPageLoders(LoaderName, IsShow);
            };

        }
        void CancelHandle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            ClosePopup();
        }
        void Handle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Exceptions thrown synchronously by the verify call are logged instead of
                // escaping the touch handler.
                vm.OnVerifyAndBindMail();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error BindMailBox Handle_TouchCompleted " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        void OnBtnClosePopup(System.Object sender, System.EventArgs args)
        {
            ClosePopup();
        }
        public void ClosePopup()
        {
            try
            {
                // Popping only when the stack has entries avoids popping when no popup is shown.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error BindMailBox ClosePopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        public async void ShowPageLoders(string LoderName, bool IsShow)
        {
            try
            {
                // Names other than these two are ignored. Showing also pulses the send button: it
                // scales to 0.95 over 100 ms, then back to 1 over 100 ms.
                if (LoderName == "SENDEMAILOTP")
                {
                    if (IsShow)
                    {
                        LoderEmailParentOTP.IsVisible = true;
                        PageEmailLoderOTP.IsRunning = true;
                        await Btn_SendEmailOTP.ScaleTo(0.95, 100);
                        await Btn_SendEmailOTP.ScaleTo(1, 100);
                    }
                    else
                    {
                        LoderEmailParentOTP.IsVisible = false;
                        PageEmailLoderOTP.IsRunning = false;

                    }
                }
                else if (LoderName == "EMAILVERIFIED")
                {
                    Grid.SetColumnSpan(LblBack, 2);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Register-ShowPageLoders " + ex.Message.ToString());
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled here, so default back handling runs.
            return false;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
            // Fires on every disappearance, after IsPageOpen is cleared, so handlers see the page
            // as closed.
            if (PopupClose != null)
            {
                PopupClose();
            }
            // Clearing Content detaches the controls, so a reshown instance would be empty.
            Content = null;
        }
    }
}
