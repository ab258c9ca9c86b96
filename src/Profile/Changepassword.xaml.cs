/*
 * Password-change popup: it binds its fields to its own ProfilePageViewModel, runs ChangePassword
 * when the submit touch completes and closes itself only if that returns true.
 */
using OBDAVEL.UtilityClasses;
using OBDAVEL.ViewModels.Profile;
using Rg.Plugins.Popup.Services;
using System;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.Views.Profile
{
    /// <summary>
    /// Changes the player's password on the server: the old one and the new one.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Changepassword : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Only ever cleared here, in OnDisappearing; setting it true is left to whoever opens the
        /// popup.
        /// </summary>
        public bool IsPageOpen = false;
        /// <summary>
        /// Each popup creates its own view model, so typed passwords go away with the page.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();

        public Changepassword()
        {
            // Set before the layout is built so its bindings resolve against this view model from
            // the start.
            BindingContext = vm;
            InitializeComponent();
        }

        private async void Handle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // On failure the popup stays open; the view model has already shown the reason in
                // a toast.
                if (await vm.ChangePassword())
                {
                    ClosePopup();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Changepassword-Handle_TouchCompleted " + ex.Message.ToString());
            }
        }

        #region Close Popup
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }

        public void ClosePopup()
        {
            // Pops the top popup without awaiting, and only when the stack is not empty, so a
            // second close does not throw.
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
