/*
 * Shows a web address inside a popup under a translated deposit header. The constructor builds two
 * sources, a dark blank HTML page and a URL source, and then calls LoadContent. LoadContent shows
 * the blank page first and switches to the live URL one second later. The close button removes the
 * top popup, and disappearing clears the page's content.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DepositWebView : Rg.Plugins.Popup.Pages.PopupPage
    {
        UrlWebViewSource liveSource;
        HtmlWebViewSource htmlSource;
        public bool IsPageOpen = false;
        /// <summary>
        /// Both sources are created before LoadContent runs, because LoadContent assigns into them.
        /// </summary>
        public DepositWebView(string CallFrom, string WebUrl = "")
        {
            InitializeComponent();
            liveSource = new UrlWebViewSource();
            htmlSource = new HtmlWebViewSource();
            htmlSource.Html = "<html><body bgcolor=\"#0A0A0A\"></body></html>";
            LoadContent(CallFrom, WebUrl);
        }

        public async void LoadContent(string CallFrom, string WebUrl = "")
        {
            try
            {
                // Only the exact value "DepositMoney" takes its URL from WebUrl; any other value
                // is loaded as the URL itself, and WebUrl is then ignored.
                if (CallFrom == "DepositMoney")
                {
                    lblHeader.Text = App.translateExtension.TranslateTextValue("lblDeposit");
                    liveSource.Url = WebUrl;
                    // The dark page fills the view for one second before the live page loads.
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }
                else
                {
                    lblHeader.Text = App.translateExtension.TranslateTextValue("lblDeposit");
                    liveSource.Url = CallFrom;
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }                
            }
            catch (Exception ex)
            {
                // As an async void method, errors are only logged here and never reach the caller.
                UtilityClasses.ModCommon.TraceLog("Error  DepositWebView LoadContent " + ex.Message.ToString() + ex.StackTrace);
            }

        }
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // PopAsync runs only when a popup is open, and it is not awaited.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error  DepositWebView OnBtnClosePopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Returning false leaves the back press unhandled by this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Once it has disappeared, this instance has no content to show again.
            this.Content = null;
            IsPageOpen = false;
        }
    }
}
