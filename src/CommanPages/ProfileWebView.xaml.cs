/*
 * Shows a popup with a header label and a web view whose page is picked by the caller's key. The
 * constructor builds a dark blank HTML source and a URL source, then starts LoadContent without
 * waiting. LoadContent sets the header, shows the blank page for one second, and then swaps in the
 * live URL. Closing pops the popup stack, and disappearing drops the content and clears
 * IsPageOpen.
 */
using System;
using OBDAVEL.UtilityClasses;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using System.Threading.Tasks;

namespace OBDAVEL.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileWebView : Rg.Plugins.Popup.Pages.PopupPage
    {
        UrlWebViewSource liveSource;
        HtmlWebViewSource htmlSource;
        /// <summary>
        /// Reset to false in OnDisappearing; this class never sets it to true.
        /// </summary>
        public bool IsPageOpen;

        public ProfileWebView(string CallFrom)
        {
            InitializeComponent();
            liveSource = new UrlWebViewSource();
            htmlSource = new HtmlWebViewSource();
            htmlSource.Html = "<html><body bgcolor=\"#0A0A0A\"></body></html>";

            // LoadContent is async void, so the constructor returns before the live URL is set;
            // its errors are logged inside it rather than thrown here.
            LoadContent(CallFrom);
        }

        /// <summary>
        /// Each known key sets a translated or fixed header and a path under ModCommon.BaseURL. Any
        /// other value is used unchanged as the full URL under a "Sponsor" header.
        /// </summary>
        public async void LoadContent(string CallFrom)
        {
            try
            {
                if (CallFrom == "PrivacyPolicy")
                {
                    lblHeader.Text = App.translateExtension.TranslateTextValue("lblPrvcyPolicy");
                    liveSource.Url = ModCommon.BaseURL + "APP/privacy.asp";
                    // Every branch shows the dark blank page for one second before assigning
                    // liveSource.
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }
                else if (CallFrom == "FairGaming")
                {
                    lblHeader.Text = App.translateExtension.TranslateTextValue("lblFairGame");
                    liveSource.Url = ModCommon.BaseURL + "app/fair-gaming.asp";
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }
                else if (CallFrom == "MyAccount")
                {
                    lblHeader.Text = "My Account";
                    Encryption objEncryption = new Encryption();
                    // Joins the user's email, password, SkinID, a literal 0 and a random string
                    // with pipe separators. The random part makes the encrypted text differ
                    // between calls.
                    string LoginString = App.objMainUserViewModel.UserEmail + "|" + App.objMainUserViewModel.Password + "|" + App.objMainUserViewModel.SkinID + "|" + 0 + "|" + ModCommon.GetRandomString();
                    string LoginStringencode = objEncryption.Encrypt(LoginString);
                    // The encrypted text is appended as the sid query value without further
                    // encoding.
                    liveSource.Url = ModCommon.BaseURL + "myaccount/setSession2.asp?sid=" + LoginStringencode;
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }
                else if (CallFrom == "TermsOfServices")
                {
                    lblHeader.Text = App.translateExtension.TranslateTextValue("lblTermsServ");
                    liveSource.Url = ModCommon.BaseURL + "APP/terms.asp";
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }
                else if (CallFrom == "IOSPrivacyPolicy")
                {
                    lblHeader.Text = App.translateExtension.TranslateTextValue("lblPrvcyPolicy");
                    liveSource.Url = ModCommon.BaseURL + "privacy.asp";
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }
                else
                {
                    lblHeader.Text = "Sponsor";
                    liveSource.Url = CallFrom;
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ProfileWebView LoadContent " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // Pops only when the popup stack is non-empty, so a second close tap does nothing.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ProfileWebView OnBtnClosePopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        protected override bool OnBackButtonPressed()
        {

            // Returning false leaves the back press unhandled, so the default back behaviour runs.
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Setting Content to null drops the page's view tree, including the web view, once it
            // leaves the screen.
            Content = null;
            IsPageOpen = false;
        }
    }
}
