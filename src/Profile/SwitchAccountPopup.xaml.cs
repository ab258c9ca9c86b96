/*
 * Confirmation popup whose prompt depends on the string passed to the constructor. Tapping Yes
 * sends a logout, unsubscribes messages, closes the socket, then asks the platform to close the
 * app. No or close only pops the top popup. Disappearing clears the page content and resets
 * IsPageOpen.
 */
using OBDAVEL.Models;
using OBDAVEL.UtilityClasses;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using TouchEffect;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SwitchAccountPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        String message;
        public bool IsPageOpen = false;
        public SwitchAccountPopup(Object Message)
        {
            // The cast throws if Message is a non-string object. Null passes the cast and matches
            // neither prompt in OnAppearing.
            this.message = (string)Message;
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Any message other than these two keeps whatever AlertMessage text the XAML sets.
            if (this.message == "SETTINGS")
            {
                AlertMessage.Text = App.translateExtension.TranslateTextValue("AlertMessage");
            }
            else if (this.message == "LOGOUT")
            {
                if (SettingsImplementationChanges.Lang == "es")
                    AlertMessage.Text = "¿Realmente desea cerrar sesión?";
                else
                    AlertMessage.Text = "Do you really want to Logout?";
            }
        }
        private async void OnBtnYes(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Disabling Yes first stops repeated taps from starting a second logout while
                // SendLogout is still awaited.
                DisableButton(true);
                // Errors here are only logged, so the app still closes even if logout fails. A
                // throw in SendLogout skips the unsubscribe and socket close.
                try
                {
                    await App.objMainUserViewModel.SendLogout();
                    ModCommon.UnsubscribeMessage();
                    App.objMainUserViewModel.CloseSocketConnection();
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog(string.Format("ERROR SwitchAccountPopup OnBtnYes MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace));
                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    ICloseApplication closeApp = DependencyService.Get<ICloseApplication>();
                    // If no ICloseApplication implementation is registered, Get yields null and
                    // nothing closes.
                    closeApp?.closeApplication();
                });
                // This runs right after the close is queued on the main thread, not after it
                // completes.
                DisableButton(false);
            }
            catch (Exception ex) { }
        }
        private void OnBtnNo(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // The count check avoids popping when no popup is on the stack.
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    _ = Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex) { }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    _ = Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex) { }
        }

        public void DisableButton(bool IsDisable)
        {
            if (IsDisable)
            {
                ImgYes.IsEnabled = false;
            }
            else
            {
                ImgYes.IsEnabled = true;
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            Content = null;
            IsPageOpen = false;
        }
        protected override bool OnBackButtonPressed()
        {
            return false;
        }
    }
}
