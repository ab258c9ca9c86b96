/*
 * Modal page that sends the typed user name or e-mail, trimmed, with the skin name to the
 * ForgotPassword web call. It shows the server's message as a toast and closes itself only when
 * the status is "Y". While the call runs, the submit button is disabled and the loader is shown;
 * the finally block restores both whatever the outcome.
 */
using System;
using Newtonsoft.Json;
using OBDAVEL.UtilityClasses;
using OBDAVEL.WebCall;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.Views.LOGIN
{
    /// <summary>
    /// Asks for the user name or e-mail and sends the forgotten-password request.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewForgotPassword : ContentPage
    {
        public NewForgotPassword()
        {
            InitializeComponent();
        }

        async void OnSubmit_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Whitespace-only input stops here with a toast. The return still passes through
                // finally, which just re-enables an already enabled button.
                if (string.IsNullOrWhiteSpace(txtUserName.Text))
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgEnterUserName"));
                    return;
                }
                // Disabling the button keeps a second tap from sending another request while this
                // one is pending.
                btnSubmit.IsEnabled = false;
                Loader.IsVisible = Loader.IsRunning = true;
                string Response = await WebServiceCall.GetDataFromAPI("ForgotPassword", new { UserName = txtUserName.Text.Trim(), SkinName = ModCommon.SkinName });
                // A response that is not JSON of this shape throws here or leaves Result null,
                // which throws on the next line; either way catch only logs it.
                ForgotPasswordResult Result = JsonConvert.DeserializeObject<ForgotPasswordResult>(Response);
                CustomToast.ShortMessage(Result.Message);
                // Any other status keeps the page open so the name can be corrected.
                if (Result.Status == "Y")
                    await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error NewForgotPassword-OnSubmit_Clicked " + ex.Message.ToString());
            }
            finally
            {
                btnSubmit.IsEnabled = true;
                Loader.IsVisible = Loader.IsRunning = false;
            }
        }

        void OnClose_Clicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }

        /// <summary>
        /// Holds the ForgotPassword response; only a Status of "Y" counts as success.
        /// </summary>
        private class ForgotPasswordResult
        {
            public string Status { get; set; }
            public string Message { get; set; }
        }
    }
}
