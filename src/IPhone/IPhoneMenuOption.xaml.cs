/*
 * Backs a menu view with two actions, each run on the main thread. Reload chips sends requests
 * through the app's shared socket client, and logout opens a popup; both then raise OnMenuClicked
 * with false.
 */
using System;
using OBDAVEL.UtilityClasses;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;

namespace OBDAVEL.Views.IPhone
{
    public partial class IPhoneMenuOption : ContentView
    {
        /// <summary>
        /// Raised with false after each action completes its work.
        /// </summary>
        public event GlobalMenunDelegate OnMenuClicked;

        public IPhoneMenuOption()
        {
            InitializeComponent();
        }

        void OnReloadChipsClick(object sender, EventArgs args)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Fields are tab-separated and the line is newline-terminated; the refill
                    // request is queued before the CREDITINFO request below.
                    App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("REFILLPLAYMONEY" + "\t" + App.objMainUserViewModel.UserEmail + "\t" + App.objMainUserViewModel.SkinID + "\n"));
                    App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("CREDITINFO" + "\n"));
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgChipsNotAvalible"));
                    OnMenuClicked(false);
                });
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error IPhoneMenuOption OnDashboardClick" + e.Message);
            }
        }

        void OnLogoutClick(object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // Awaiting the push means OnMenuClicked fires only after the popup is shown;
                    // if the push throws, the event is skipped and the error is logged.
                    await PopupNavigation.Instance.PushAsync(new OBDAVEL.Views.Profile.SwitchAccountPopup("LOGOUT"));
                    OnMenuClicked(false);                    
                }
                catch (Exception e)
                {
                    ModCommon.TraceLog("Error IPhoneMenuOption OnLogoutClick " + e.Message);
                }
            });
        }
    }
}
