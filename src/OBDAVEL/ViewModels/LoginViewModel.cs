/*
 * Drives the registration and e-mail binding forms. Each command checks its inputs, shows a toast
 * and returns early when something is missing; otherwise it posts to the web API and shows the
 * server's Message as a toast. ShowHideRegistrationLoader tells the page, by a key string, which
 * loader to show or hide, and is also reused with "EMAILVERIFIED" to signal a verified address. A
 * Status of "Y" is the only success case; on success the credentials or the verified flag are
 * written into the shared App.objMainUserViewModel.
 */
using System;
using System.Windows.Input;
using Newtonsoft.Json;
using OBDAVEL.UtilityClasses;
using OBDAVEL.WebCall;
using Xamarin.Forms;

namespace OBDAVEL.ViewModels
{
    /// <summary>
    /// Registration of a new player, and binding of the player's e-mail, through the web API.
    /// </summary>
    public class LoginViewModel : ChangePropertyClass
    {
        /// <summary>
        /// Raised only after the server accepts the registration and the credentials have been
        /// copied to the shared user model.
        /// </summary>
        public event Action RegisterSuccess;
        public event Action<string, bool> ShowHideRegistrationLoader;

        /// <summary>
        /// Built once in the constructor and bound by the page. OnVerifyAndBindMail has no command
        /// and is called directly.
        /// </summary>
        public ICommand RegisterUserIPhone { get; private set; }
        public ICommand SendEmailOTPEmailBinding { get; private set; }

        public string RegUserName { get; set; }
        public string RegPassword { get; set; }
        public bool IsAcceptPrivacyPolicy { get; set; }
        public string RegUserEmailId { get; set; }
        public string EmailOTP { get; set; }

        private bool _isEmailNotbind;
        public bool IsEmailNotbind
        {
            get { return _isEmailNotbind; }
            set { SetProperty(ref _isEmailNotbind, value, "IsEmailNotbind"); }
        }

        public LoginViewModel()
        {
            RegisterUserIPhone = new Command(OnRegisterUser);
            SendEmailOTPEmailBinding = new Command(OnSendEmailOTP);
        }

        #region OnRegisterUser()
        private async void OnRegisterUser()
        {
            try
            {
                // Whitespace-only values count as empty. The checks run in this order, so a
                // missing user name or password is reported before a missing privacy consent.
                if (string.IsNullOrWhiteSpace(RegUserName) || string.IsNullOrWhiteSpace(RegPassword))
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgEnterUserPass"));
                    return;
                }
                if (!IsAcceptPrivacyPolicy)
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgAcceptPrivacy"));
                    return;
                }
                ShowHideRegistrationLoader?.Invoke("REGISTERCLICK", true);
                string Response = await WebServiceCall.GetDataFromAPI("RegisterPlayer", new
                {
                    UserName = RegUserName,
                    Password = RegPassword,
                    SkinName = ModCommon.SkinName,
                    Device = ModCommon.CurrentDevice
                });
                // If the reply parses to null, the toast line below throws after the loader has
                // been hidden, and the catch logs the error.
                RegisterResult Result = JsonConvert.DeserializeObject<RegisterResult>(Response);
                ShowHideRegistrationLoader?.Invoke("REGISTERCLICK", false);
                CustomToast.ShortMessage(Result.Message);
                if (Result.Status == "Y")
                {
                    // The shared model holds the new credentials by the time RegisterSuccess
                    // fires.
                    App.objMainUserViewModel.UserEmail = RegUserName;
                    App.objMainUserViewModel.Password = RegPassword;
                    RegisterSuccess?.Invoke();
                }
            }
            catch (Exception ex)
            {
                // The loader is hidden here as well, so a failed request never leaves it spinning.
                // The error goes only to the trace log, not to the player.
                ShowHideRegistrationLoader?.Invoke("REGISTERCLICK", false);
                ModCommon.TraceLog("Error LoginViewModel-OnRegisterUser " + ex.Message.ToString());
            }
        }
        #endregion

        #region OnSendEmailOTP()
        /// <summary>
        /// Asks the server to mail a verification code to RegUserEmailId.
        /// </summary>
        private async void OnSendEmailOTP()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(RegUserEmailId))
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgEnterEmail"));
                    return;
                }
                ShowHideRegistrationLoader?.Invoke("SENDEMAILOTP", true);
                // The address is trimmed before sending, and the request is tied to the logged-in
                // player's UserId rather than to a new account.
                string Response = await WebServiceCall.GetDataFromAPI("SendEmailOTP", new
                {
                    UserId = App.objMainUserViewModel.UserId,
                    Email = RegUserEmailId.Trim()
                });
                RegisterResult Result = JsonConvert.DeserializeObject<RegisterResult>(Response);
                ShowHideRegistrationLoader?.Invoke("SENDEMAILOTP", false);
                CustomToast.ShortMessage(Result.Message);
            }
            catch (Exception ex)
            {
                ShowHideRegistrationLoader?.Invoke("SENDEMAILOTP", false);
                ModCommon.TraceLog("Error LoginViewModel-OnSendEmailOTP " + ex.Message.ToString());
            }
        }
        #endregion

        #region OnVerifyAndBindMail()
        /// <summary>
        /// Sends the code the player received; once the server accepts it the e-mail is verified.
        /// </summary>
        public async void OnVerifyAndBindMail()
        {
            try
            {
                // Both the address and the code must be non-blank. Unlike the other two commands,
                // no loader is shown while this request runs.
                if (string.IsNullOrWhiteSpace(RegUserEmailId) || string.IsNullOrWhiteSpace(EmailOTP))
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgEnterOTP"));
                    return;
                }
                string Response = await WebServiceCall.GetDataFromAPI("VerifyEmailOTP", new
                {
                    UserId = App.objMainUserViewModel.UserId,
                    Email = RegUserEmailId.Trim(),
                    OTP = EmailOTP.Trim()
                });
                RegisterResult Result = JsonConvert.DeserializeObject<RegisterResult>(Response);
                CustomToast.ShortMessage(Result.Message);
                if (Result.Status == "Y")
                {
                    // On acceptance, the shared model and this form both change state, and the
                    // loader event is reused with "EMAILVERIFIED" and true as a signal to the
                    // page.
                    App.objMainUserViewModel.IsEmailVerified = true;
                    IsEmailNotbind = false;
                    ShowHideRegistrationLoader?.Invoke("EMAILVERIFIED", true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LoginViewModel-OnVerifyAndBindMail " + ex.Message.ToString());
            }
        }
        #endregion

        /// <summary>
        /// The reply shape shared by the three calls. Status "Y" means accepted, and Message is
        /// shown as a toast whatever the status.
        /// </summary>
        private class RegisterResult
        {
            public string Status { get; set; }
            public string Message { get; set; }
        }
    }
}
