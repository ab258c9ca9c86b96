/*
 * Confirms closing the app in a popup. Yes logs the user out, drops message subscriptions and the
 * socket connection, then asks a platform service to close the application. No or the close button
 * pops the top popup. The Yes image stays disabled while this runs, and when the popup disappears
 * it clears its open flag and releases its content.
 */
#pragma warning disable 1591

using System;
using OBDAVEL.UtilityClasses;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace OBDAVEL.Views.CommanPages {
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class CloseApplicationPopup : global::Rg.Plugins.Popup.Pages.PopupPage {
        
        /// <summary>
        /// Cleared in OnDisappearing, so a check of this flag sees the popup as gone.
        /// </summary>
        public bool IsPageOpen = false;

        public CloseApplicationPopup()
        {
            // Set before InitializeComponent so bindings in the XAML resolve against this page's
            // own members.
            this.BindingContext = this;
            InitializeComponent();
        }



        #region EVENTS




        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }
        #endregion //Events
        private async void OnBtnYes(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                DisableButton(true);
                // If logout, unsubscribing or socket shutdown throws, the error is only logged and
                // the app still goes on to close.
                try
                {
                    // Logout is awaited first, so it completes before the message subscriptions
                    // and the socket are torn down.
                    await App.objMainUserViewModel.SendLogout();
                    ModCommon.UnsubscribeMessage();
                    App.objMainUserViewModel.CloseSocketConnection();

                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog(String.Format("ERROR CloseApplicationPopup OnBtnYes MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace));
                }
                // With no ICloseApplication registered, nothing closes and the popup stays open
                // with Yes enabled again.
                var svc = DependencyService.Get<OBDAVEL.Models.ICloseApplication>();
                if (svc != null)
                {
                    svc.closeApplication();
                }
                DisableButton(false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CloseApplicationPopup OnBtnYes " + ex.Message.ToString());
            }
        }
        private void OnBtnNo(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            ClosePopup();
        }
        public void ClosePopup()
        {
            try
            {
                // Skips the pop when the popup stack is empty.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CloseApplicationPopup ClosePopup " + ex.Message.ToString());
            }
        }
        public void DisableButton(bool IsDisable)
        {
            try
            {
                if (IsDisable == true)
                {
                    ImgYes.IsEnabled = false;
                }
                else
                {
                    ImgYes.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CloseApplicationPopup DisableButton " + ex.Message.ToString());
            }
        }

        protected override bool OnBackButtonPressed()
        {
            return false;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
            // Dropping Content releases the page's visual tree once it is off screen.
            Content = null;
        }
    }
}

#pragma warning restore 1591
