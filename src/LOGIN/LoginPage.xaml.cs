/*
 * Code-behind for the login screen, driven by the shared App.objMainUserViewModel, which it binds
 * to and whose OpenGameLobby and InvalidLoginMsg events it handles. The constructor wires the
 * entry fields and starts CheckVersions, which loads defaults, connects the socket, reads the
 * version and then enables login. A login tap or the password Completed event runs the view
 * model's OpenLobby command, and the result comes back through those events. Success saves
 * credentials when remember-me is on and swaps MainPage to the lobby page passed in. Failure shows
 * a toast and resets the IsBusy, Tapped and IsEnableLogin flags.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using TouchEffect.EventArgs;
using OBDAVEL.LanguageHelpers;
using OBDAVEL.UtilityClasses;
using OBDAVEL.Views.CommanPages;
using Rg.Plugins.Popup.Services;
using OBDAVEL.Models;
using OBDAVEL.Views.IPhone;
using OBDAVEL.Views.Lobby;

namespace OBDAVEL.Views.LOGIN
{
    public partial class LoginPage : ContentPage
    {
        #region Global Variable
        /// <summary>
        /// Bindable so XAML can bind row sizes to it; it registers with a default of 80.0, and the
        /// constructor sets it to 80 again.
        /// </summary>
        public double RowHeight
        {
            get { return (double)GetValue(RowHeightProperty); }
            set { SetValue(RowHeightProperty, value); }
        }
        public static readonly BindableProperty RowHeightProperty =
            BindableProperty.Create("RowHeight", typeof(double), typeof(LoginPage), 80.0);

        /// <summary>
        /// Lobby page supplied by the caller and held until login succeeds, when OpenPokerGameLobby
        /// makes it the application's MainPage.
        /// </summary>
        private MainTabPage ObjMainLobby;
        #endregion

        #region LoginPage()
        public LoginPage(MainTabPage MainLobbyObj)
        {
            ObjMainLobby = MainLobbyObj;
            // Set before InitializeComponent so the XAML bindings resolve against the shared view
            // model as soon as they are created.
            this.BindingContext = App.objMainUserViewModel;
            RowHeight = 80;
            // The view model raises these events when a login attempt finishes; both handlers post
            // their work to the main thread themselves.
            App.objMainUserViewModel.OpenGameLobby += () => OpenPokerGameLobby();
            App.objMainUserViewModel.InvalidLoginMsg += (string Message) => OnInvalidLoginMsg(Message);
            InitializeComponent();
            // Email and Password are created by InitializeComponent, so these handlers can only be
            // attached after it has run.
            Email.Completed += (sender, e) => Password.Focus();
            // Pressing return in the password field runs the same OpenLobby command as the login
            // button, without its captcha check and without clearing IsEnableLogin first.
            Password.Completed += (sender, e) => { if (App.objMainUserViewModel != null) App.objMainUserViewModel.OpenLobby.Execute(null); };
            // Fire-and-forget: the constructor does not wait; a failure is logged and leaves the
            // login enabled, which connects again when tapped.
            CheckVersions();
        }
        #endregion

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // RemebrBtn and RemebrBtn1 are two overlapping images, and opacity chooses which one
            // shows; only the checked state is restored here, leaving the unchecked look to the
            // XAML.
            if (SettingsImplementationChanges.IsRememberMe)
            {
                RemebrBtn1.Opacity = 1;
                RemebrBtn.Opacity = 0;
            }
        }

        #region CheckVersions()
        /// <summary>
        /// The steps run in order: ConnectToSocket starts only after LoadDefaults completes. On iOS
        /// the register and forgot-password panel is hidden unless IsIOSApproved is set.
        /// </summary>
        public async void  CheckVersions()
        {
            try
            {
                App.objMainUserViewModel.GetMyIP();
                App.objMainUserViewModel.IsBusy = true;
                await ModCommon.LoadDefaults();
                App.objMainUserViewModel.ConnectToSocket();
                ModCommon.CurrentVersion = DependencyService.Get<AppVersionBuild>(DependencyFetchTarget.GlobalInstance).GetVersionNumber();
                App.objMainUserViewModel.GetVersion();
                if (Device.RuntimePlatform == "iOS" && !ModCommon.IsIOSApproved)
                    pnlRegisterandForgetpass.IsVisible = false;
                else
                    pnlRegisterandForgetpass.IsVisible = true;
                App.objMainUserViewModel.IsBusy = false;
                App.objMainUserViewModel.Tapped = false;
                App.objMainUserViewModel.IsEnableLogin = true;
            }
            catch (Exception e)
            {
                // Unlike the success path, Tapped is not reset here.
                App.objMainUserViewModel.IsBusy = false;
                App.objMainUserViewModel.IsEnableLogin = true;
                ModCommon.TraceLog("Error Login-CheckVersions " + e.Message);
            }
        }
        #endregion CheckVersions()

        #region OnTapPass()
        void OnTapPass(object sender, EventArgs args)
        {
            try
            {
                // EyeOn showing means the text is masked, so each tap flips between masked and
                // plain text and swaps the two icons to match.
                if (EyeOn.Opacity == 0)
                {
                    EyeOn.Opacity = 1;
                    EyeOff.Opacity = 0;
                    Password.IsPassword = true;
                }
                else
                {
                    EyeOn.Opacity = 0;
                    EyeOff.Opacity = 1;
                    Password.IsPassword = false;
                }
                // Moves the cursor to the end of the entered text after the toggle; a null
                // password leaves the cursor where it is.
                if (App.objMainUserViewModel.Password != null)
                    Password.CursorPosition = App.objMainUserViewModel.Password.Length + 1;
            }
            catch (Exception e) { ModCommon.TraceLog("Error Login-OnTapPass " + e.Message); }
        }
        #endregion OnTapPass()

        #region OpenPokerGameLobby()
        public void OpenPokerGameLobby()
        {
            try
            {
                // OpenGameLobby may be raised off the UI thread, so the page swap is posted to the
                // main thread. Credentials are saved before MainPage is replaced.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        SaveUserNamePassword();
                        Application.Current.MainPage = ObjMainLobby;
                    }
                    catch (Exception ex) { ModCommon.TraceLog("Error Login-OpenPokerGameLobby[INNER] " + ex.Message); }
                });
            }
            catch (Exception e) { ModCommon.TraceLog("Error Login-OpenPokerGameLobby " + e.Message); }
        }
        #endregion OpenPokerGameLobby()

        #region ForgetPassword_Tapped()
        void ForgetPassword_Tapped(Object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // Pushes the page only when it is not already the top modal, so repeated
                        // taps do not stack copies; the push is not awaited.
                        if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(NewForgotPassword))
                            Navigation.PushModalAsync(new NewForgotPassword());
                    }
                    catch (Exception ex) { ModCommon.TraceLog("Error Login-ForgetPassword_Tapped[INNER] " + ex.Message); }
                });
            }
            catch (Exception ex) { ModCommon.TraceLog("Error Login-ForgetPassword_Tapped " + ex.Message); }
        }
        #endregion ForgetPassword_Tapped()

        #region Register_Tapped()
        void Register_Tapped(Object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        if (Device.RuntimePlatform == "iOS" && !ModCommon.IsIOSApproved)
                        {
                            // The same top-of-stack check as the forgot-password handler prevents
                            // duplicate register pages.
                            if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(IPhoneRegister))
                                Navigation.PushModalAsync(new IPhoneRegister());
                        }
                        else
                        {
                            if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(IPhoneRegister))
                                Navigation.PushModalAsync(new IPhoneRegister());
                        }
                    }
                    catch (Exception ex) { ModCommon.TraceLog("Error Login-Register_Tapped[INNER] " + ex.Message); }
                });
            }
            catch (Exception ex) { ModCommon.TraceLog("Error Login-Register_Tapped " + ex.Message); }
        }
        #endregion Register_Tapped()

        #region SaveUserNamePassword()
        public void SaveUserNamePassword()
        {
            try
            {
                if (SettingsImplementationChanges.IsRememberMe)
                {
                    Encryption objEncryption = new Encryption();
                    SettingsImplementationChanges.App_Id = objEncryption.Encrypt(App.objMainUserViewModel.UserEmail +
                        "|" + App.objMainUserViewModel.Password + "|" + ModCommon.GetRandomString());
                }
                else
                {
                    SettingsImplementationChanges.App_Id = "";
                }
            }
            catch (Exception e) { ModCommon.TraceLog("Error Login-SaveUserNamePassword " + e.Message); }
        }
        #endregion SaveUserNamePassword()

        #region OnInvalidLoginMsg()
        /// <summary>
        /// Handler for InvalidLoginMsg. After the toast it resets the same three flags that
        /// OnDisappearing resets, so the login button works again for another attempt.
        /// </summary>
        public void OnInvalidLoginMsg(string ErrorMessage)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    CustomToast.ShortMessage(ErrorMessage);
                    App.objMainUserViewModel.IsBusy = false;
                    App.objMainUserViewModel.Tapped = false;
                    App.objMainUserViewModel.IsEnableLogin = true;
                }
                catch (Exception ex) { ModCommon.TraceLog("Error Login-OnInvalidLoginMsg " + ex.Message); }
            });
        }
        #endregion OnInvalidLoginMsg()

        #region OnRemebrBtnClick()
        void OnRemebrBtnClick(object sender, EventArgs e)
        {
            try
            {
                // Writes the setting as soon as it is tapped, but stored credentials only change
                // on the next successful login.
                if (RemebrBtn1.Opacity == 0)
                {
                    RemebrBtn1.Opacity = 1;
                    RemebrBtn.Opacity = 0;
                    SettingsImplementationChanges.IsRememberMe = true;
                }
                else
                {
                    RemebrBtn.Opacity = 1;
                    RemebrBtn1.Opacity = 0;
                    SettingsImplementationChanges.IsRememberMe = false;
                }
            }
            catch (Exception ex) { ModCommon.TraceLog("Error Login-OnRemebrBtnClick " + ex.Message); }
        }
        #endregion OnRemebrBtnClick()

        #region OnLogin_TouchCompleted()
        void OnLogin_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // While a captcha is shown, login is refused with a translated toast and the
                // command is not run.
                if (App.objMainUserViewModel.IsCaptureVisible)
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgValidCaptcha"));
                    return;
                }
                // IsEnableLogin is cleared before the command runs so repeated taps cannot start a
                // second attempt; OnInvalidLoginMsg or OnDisappearing sets it back. Unfocusing the
                // entries dismisses the keyboard.
                App.objMainUserViewModel.IsEnableLogin = false;
                App.objMainUserViewModel.OpenLobby.Execute(null);
                Email.Unfocus();
                Password.Unfocus();
            }
            catch (Exception ex) { ModCommon.TraceLog("Error LoginPage-OnLogin_TouchCompleted " + ex.Message); }
        }
        #endregion OnLogin_TouchCompleted()

        #region OnChangePassword_TouchCompleted()
        void OnChangePassword_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // Same pattern as the login tap but runs ChangePassword, with no captcha check.
                App.objMainUserViewModel.IsEnableLogin = false;
                App.objMainUserViewModel.ChangePassword.Execute(null);
                Email.Unfocus();
                Password.Unfocus();
            }
            catch (Exception ex) { ModCommon.TraceLog("OnChangePassword_TouchCompleted " + ex.Message); }
        }
        #endregion OnChangePassword_TouchCompleted()

        #region OnBackButtonPressed()
        protected override bool OnBackButtonPressed()
        {
            // The popup is posted to the main thread and awaited there; the method itself returns
            // at once.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    var page = new CloseApplicationPopup();
                    await PopupNavigation.Instance.PushAsync(page);
                }
                catch (Exception e) { ModCommon.TraceLog("Error Login-OnBackButtonPressed " + e.Message); }
            });
            // Returning true consumes the hardware back press, so the page stays and the
            // close-application popup decides what happens.
            return true;
        }
        #endregion OnBackButtonPressed()

        #region OnDisappearing()
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Clears the busy and tap state when the page leaves, so the flags do not stay in the
            // in-progress state if this page is shown again.
            App.objMainUserViewModel.IsBusy = false;
            App.objMainUserViewModel.Tapped = false;
            App.objMainUserViewModel.IsEnableLogin = true;
        }
        #endregion OnDisappearing()
    }
}
