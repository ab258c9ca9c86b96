/*
 * Shows the remember-me and lobby-hint switches, preloaded from SettingsImplementationChanges each
 * time the popup appears, and on the save touch writes both back, saves the remembered user, shows
 * a translated confirmation toast and closes the popup.
 */
using OBDAVEL.UtilityClasses;
using Rg.Plugins.Popup.Services;
using System;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.Views.Profile
{
    /// <summary>
    /// General settings: remember me (the saved login) and the lobby hints.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeneralSettingPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public bool IsPageOpen = false;

        public GeneralSettingPopupPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The switches are read on every appearance rather than in the constructor, so
            // reopening the popup shows values changed elsewhere in the meantime.
            SwRememberMe.IsToggled = SettingsImplementationChanges.IsRememberMe;
            SwLobbyHints.IsToggled = SettingsImplementationChanges.IsShowTourneyLobbyGestures;
        }

        /// <summary>
        /// Saves the switches; remember me keeps the logged-in player's credentials, as the login page does.
        /// </summary>
        private void Handle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            // An exception at any step skips the steps after it and is only logged, so the popup
            // then stays open with no toast.
            try
            {
                SettingsImplementationChanges.IsRememberMe = SwRememberMe.IsToggled;
                App.objMainUserViewModel.SaveRememberedUser();
                SettingsImplementationChanges.IsShowTourneyLobbyGestures = SwLobbyHints.IsToggled;
                CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgGeneralSettingSaved"));
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GeneralSetting-Handle_TouchCompleted " + ex.Message.ToString());
            }
        }

        #region Close Popup
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }

        public void ClosePopup()
        {
            // The popup is popped only when the stack holds at least one popup, so closing twice
            // (save, then the close button) never pops an empty stack; PopAsync removes the
            // topmost popup, which is this one only if nothing was pushed above it.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
        #endregion
    }
}
