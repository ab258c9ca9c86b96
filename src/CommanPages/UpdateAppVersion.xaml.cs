/*
 * A popup page shows either an update prompt or a maintenance notice, depending on the string
 * given to its constructor. Tapping update on Android opens an APK download link, logs the user
 * out, shuts the app and closes the socket. On iOS it opens the store link and re-enables the
 * button. Tapping maintenance runs the same logout and shutdown without opening a link. The
 * progress and download handlers update a progress bar and percentage label, and they re-enable
 * the update image through ShowActivityIndicator.
 */
using System;
using System.Diagnostics;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TouchEffect;
using TouchEffect.EventArgs;
using OBDAVEL.UtilityClasses;
using OBDAVEL.Models;

namespace OBDAVEL.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateAppVersion : PopupPage
    {
        /// <summary>
        /// Resolved only when not running on iOS, so it stays null on iOS.
        /// </summary>
        IDownloader downloader;
        bool IsDownloadComplete;
        int Percentage;
        /// <summary>
        /// Set only on non-iOS platforms; on iOS it keeps its empty default.
        /// </summary>
        string FromCall = "";
        /// <summary>
        /// Only "UPDATE" and "MAINTANANCE" change the view. Any other value leaves the XAML
        /// defaults. On iOS, "UPDATE" changes nothing unless ModCommon.IsIOSApproved is true.
        /// </summary>
        public UpdateAppVersion(string CallFrom)
        {
            if (Device.RuntimePlatform != "iOS")
            {
                downloader = DependencyService.Get<IDownloader>();
                FromCall = CallFrom;
            }
            // The named elements used below are created here, so this call must come before any of
            // them is touched.
            InitializeComponent();
            if (CallFrom == "UPDATE")
            {
                if (Device.RuntimePlatform != "iOS")
                {
                    lblMessage.Text = "OBDAVEL has a new version,Please update it!";
                    ImgUpdate.IsVisible = true;
                    DownloadProgressBar.IsVisible = true;
                    lblPercentage.IsVisible = true;
                }
                else if (ModCommon.IsIOSApproved)
                {
                    lblMessage.Text = "OBDAVEL has a new version,Please update it!";
                    ImgUpdate.IsVisible = true;
                }
            }
            else if (CallFrom == "MAINTANANCE")
            {
                lblMessage.Text = "OBDAVEL is under maintanance!";
                ImgMaintanance.IsVisible = true;
            }
        }
        async void OnBtnUpdatePopup(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                ShowActivityIndicator(true);
                // Disabled to block repeat taps; ShowActivityIndicator(false) turns it back on.
                ImgUpdate.IsEnabled = false;
                // On Android the order is: open the APK link, log out and unsubscribe, queue the
                // app close, then close the socket. A logout failure is only logged and does not
                // stop the shutdown.
                if (Device.RuntimePlatform == Device.Android)
                {
                    // Appends "/obdavel.apk" to ModCommon.UpdateURL to build the download address.
                    Uri uri = new Uri(ModCommon.UpdateURL + "/obdavel.apk");
                    openURL(uri.ToString());
                    try
                    {
                        await App.objMainUserViewModel.SendLogout();
                        ModCommon.UnsubscribeMessage();
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog(string.Format("ERROR UpdateAppVersion OnBtnYes MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace));
                    }
                    // The close is queued to the main thread. If no ICloseApplication
                    // implementation is registered, the app stays open.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        var closeApp = DependencyService.Get<ICloseApplication>();
                        if (closeApp != null)
                        {
                            closeApp.closeApplication();
                        }
                    });
                    // BeginInvokeOnMainThread does not wait, so this runs without waiting for the
                    // queued close.
                    App.objMainUserViewModel.CloseSocketConnection();

                }
                else if (Device.RuntimePlatform == Device.iOS)
                {
                    Uri uri = new Uri(ModCommon.IOSDownloadLink);
                    this.openURL(uri.ToString());
                    // The store opens outside the app, so the button works again on return.
                    ShowActivityIndicator(false);
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AppUpdate_OnBtnUpdatePopup" + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Same logout, unsubscribe, close and socket sequence as the Android update path, with no
        /// link opened.
        /// </summary>
        async void OnBtnMaintanance(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                {
                    try
                    {
                        await App.objMainUserViewModel.SendLogout();
                        ModCommon.UnsubscribeMessage();
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog(string.Format("ERROR UpdateAppVersion OnBtnYes MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace));
                    }
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        var closeApp = DependencyService.Get<ICloseApplication>();
                        if (closeApp != null)
                        {
                            closeApp.closeApplication();
                        }
                    });
                    App.objMainUserViewModel.CloseSocketConnection();

                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AppUpdate_OnBtnUpdatePopup" + ex.Message.ToString());
            }
        }

        void OnBtnCanclePopup(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // Pops only when a popup is on the stack. PopAsync is not awaited, so the handler
                // returns before the popup is gone.
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AppUpdate_OnBtnCanclePopup" + ex.Message.ToString());
            }
        }
        void openURL(string url)
        {
            try
            {
                // Any error from opening the URI is swallowed, so a failed open leaves the popup
                // shown with no message.
                Device.OpenUri(new Uri(url));
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Returning true consumes the hardware back press, so back cannot dismiss this popup.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// Saved or not, the only effect is re-enabling the update button.
        /// </summary>
        void OnFileDownloaded(object sender, DownloadEventArgs e)
        {
            if (e.FileSaved)
            {
                ShowActivityIndicator(false);
            }
            else
            {
                ShowActivityIndicator(false);
            }
        }
        void OnProgressValueChanged(object sender, ProgressEventArgs e)
        {
            try
            {

                DownloadProgressBar.Progress = e.ProgressP;
                // Example: ProgressP 0.456 gives 45.6, which Convert.ToInt32 rounds to 46, shown
                // as "46 %". Values of 1.0 or more are capped at 100, hide the update image and
                // set IsDownloadComplete.
                Percentage = Convert.ToInt32(e.ProgressP * 100);
                if (Percentage >= 100)
                {
                    ImgUpdate.IsVisible = false;
                    IsDownloadComplete = true;
                    Percentage = 100;
                }
                lblPercentage.Text = Percentage.ToString() + " %";
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Only false has an effect: it re-enables ImgUpdate. Passing true changes nothing.
        /// </summary>
        public void ShowActivityIndicator(bool IsShow)
        {
            try
            {
                if (!IsShow)
                {
                    ImgUpdate.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {

            }
        }


    }
}
