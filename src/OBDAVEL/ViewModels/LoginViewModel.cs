using System;
using System.Windows.Input;
using Newtonsoft.Json;
using OBDAVEL.UtilityClasses;
using OBDAVEL.WebCall;
using Xamarin.Forms;

namespace OBDAVEL.ViewModels
{
    /// <summary>
    /// Registration of a new player through the web API.
    /// </summary>
    public class LoginViewModel : ChangePropertyClass
    {
        public event Action RegisterSuccess;
        public event Action<string, bool> ShowHideRegistrationLoader;

        public ICommand RegisterUserIPhone { get; private set; }

        public string RegUserName { get; set; }
        public string RegPassword { get; set; }
        public bool IsAcceptPrivacyPolicy { get; set; }

        public LoginViewModel()
        {
            RegisterUserIPhone = new Command(OnRegisterUser);
        }

        #region OnRegisterUser()
        private async void OnRegisterUser()
        {
            try
            {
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
                RegisterResult Result = JsonConvert.DeserializeObject<RegisterResult>(Response);
                ShowHideRegistrationLoader?.Invoke("REGISTERCLICK", false);
                CustomToast.ShortMessage(Result.Message);
                if (Result.Status == "Y")
                {
                    App.objMainUserViewModel.UserEmail = RegUserName;
                    App.objMainUserViewModel.Password = RegPassword;
                    RegisterSuccess?.Invoke();
                }
            }
            catch (Exception ex)
            {
                ShowHideRegistrationLoader?.Invoke("REGISTERCLICK", false);
                ModCommon.TraceLog("Error LoginViewModel-OnRegisterUser " + ex.Message.ToString());
            }
        }
        #endregion

        private class RegisterResult
        {
            public string Status { get; set; }
            public string Message { get; set; }
        }
    }
}
