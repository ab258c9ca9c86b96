/*
 * Holds the logged-in player for the whole app and speaks the lobby server's line protocol over
 * objAsyncSocketClient. Outgoing commands are tab-separated fields ending in a newline, and
 * incoming lines arrive split into fields at OnCommandReceived. Login is a round trip: OnOpenLobby
 * sends LOGIN, and the LOGINSUCCESS or LOGINFAILED reply either fills the player's data or reports
 * the error; a RUNNINGTOURNEYS request follows a success. Remember-me credentials, the version
 * check, logout with a bounded wait and the password reset through the web API are handled
 * alongside.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using OBDAVEL.Models;
using OBDAVEL.UtilityClasses;
using OBDAVEL.Views.CommanPages;
using OBDAVEL.Views.GlobalTournaments;
using OBDAVEL.WebCall;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace OBDAVEL.ViewModels
{
    /// <summary>
    /// The logged-in player and the lobby connection, shared by every page through
    /// App.objMainUserViewModel.
    /// </summary>
    public class MainUserViewModel : ChangePropertyClass
    {
        #region Events
        public event Action OpenGameLobby;
        public event Action<string> InvalidLoginMsg;
        public event Action<string> DisplayAdminMessages;
        #endregion

        /// <summary>
        /// A public field, and the only outlet: every command in this class goes out through its
        /// SendCommand.
        /// </summary>
        public AsyncSocketClient objAsyncSocketClient = new AsyncSocketClient();
        public ICommand OpenLobby { get; private set; }
        public ICommand ChangePassword { get; private set; }
        /// <summary>
        /// Replaced on each SendLogout and completed by a LOGOUTSUCCESS reply; null until the first
        /// logout.
        /// </summary>
        private TaskCompletionSource<bool> LogoutReply;

        #region Properties
        private bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value, "IsBusy"); }
        }

        private bool _tapped;
        public bool Tapped
        {
            get { return _tapped; }
            set { SetProperty(ref _tapped, value, "Tapped"); }
        }

        private bool _isEnableLogin;
        public bool IsEnableLogin
        {
            get { return _isEnableLogin; }
            set { SetProperty(ref _isEnableLogin, value, "IsEnableLogin"); }
        }

        private bool _isCaptureVisible;
        public bool IsCaptureVisible
        {
            get { return _isCaptureVisible; }
            set { SetProperty(ref _isCaptureVisible, value, "IsCaptureVisible"); }
        }

        private string _userEmail;
        public string UserEmail
        {
            get { return _userEmail; }
            set { SetProperty(ref _userEmail, value, "UserEmail"); }
        }

        private string _password;
        public string Password
        {
            get { return _password; }
            set { SetProperty(ref _password, value, "Password"); }
        }

        private string _loginChangePasswordMessage;
        public string LoginChangePasswordMessage
        {
            get { return _loginChangePasswordMessage; }
            set { SetProperty(ref _loginChangePasswordMessage, value, "LoginChangePasswordMessage"); }
        }

        public bool IsTourney { get; set; }
        public bool IsSitNGo { get; set; }
        public bool isBackBtnVisible { get; set; }
        public bool IsFreeChipPopupClosed { get; set; }

        private int _userId;
        public int UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value, "UserId"); }
        }

        private int _skinID;
        public int SkinID
        {
            get { return _skinID; }
            set { SetProperty(ref _skinID, value, "SkinID"); }
        }

        private double _playerChip;
        public double PlayerChip
        {
            get { return _playerChip; }
            set { SetProperty(ref _playerChip, value, "PlayerChip"); }
        }

        private double _playerTourneyChips;
        public double PlayerTourneyChips
        {
            get { return _playerTourneyChips; }
            set { SetProperty(ref _playerTourneyChips, value, "PlayerTourneyChips"); }
        }

        private double _vipChips;
        public double VIPChips
        {
            get { return _vipChips; }
            set { SetProperty(ref _vipChips, value, "VIPChips"); }
        }

        private string _profileImageSource;
        /// <summary>
        /// The player's picture: a default avatar's image name or an uploaded picture's address.
        /// </summary>
        public string ProfileImageSource
        {
            get { return _profileImageSource; }
            set { SetProperty(ref _profileImageSource, value, "ProfileImageSource"); }
        }

        private bool _isEmailVerified;
        public bool IsEmailVerified
        {
            get { return _isEmailVerified; }
            set { SetProperty(ref _isEmailVerified, value, "IsEmailVerified"); }
        }

        private string _userName;
        public string UserName
        {
            get { return _userName; }
            set { SetProperty(ref _userName, value, "UserName"); }
        }

        /// <summary>
        /// Starts as "DefaultAvatar" until a LOGINSUCCESS sets it, together with
        /// ProfileImageSource, from the same field.
        /// </summary>
        private string _avatarName = "DefaultAvatar";
        public string AvatarName
        {
            get { return _avatarName; }
            set { SetProperty(ref _avatarName, value, "AvatarName"); }
        }
        #endregion

        public MainUserViewModel()
        {
            OpenLobby = new Command(OnOpenLobby);
            ChangePassword = new Command(OnChangePassword);
            // Subscribed before anything connects, so replies reach this model from the first
            // connection on.
            objAsyncSocketClient.CommandReceived += OnCommandReceived;
            // Runs in the constructor, so the login fields are filled as soon as the shared model
            // exists.
            LoadRememberedUser();
        }

        #region LoadRememberedUser()
        /// <summary>
        /// While remember-me is on, the saved App_Id fills the user name and password.
        /// </summary>
        private void LoadRememberedUser()
        {
            try
            {
                if (SettingsImplementationChanges.IsRememberMe && !string.IsNullOrEmpty(SettingsImplementationChanges.App_Id))
                {
                    // App_Id holds "email|password|random", encrypted, and only the first two
                    // parts are read. A decrypted value without a '|' makes Saved[1] throw after
                    // UserEmail is set, and the catch logs it.
                    string[] Saved = new Encryption().Decrypt(SettingsImplementationChanges.App_Id).Split('|');
                    UserEmail = Saved[0];
                    Password = Saved[1];
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainUserViewModel-LoadRememberedUser " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// While remember-me is on, App_Id keeps the credentials, encrypted; otherwise it is cleared.
        /// </summary>
        public void SaveRememberedUser()
        {
            // A random string is appended as a third part, which LoadRememberedUser ignores. With
            // remember-me off, App_Id becomes empty and the next load skips it.
            SettingsImplementationChanges.App_Id = SettingsImplementationChanges.IsRememberMe ?
                new Encryption().Encrypt(UserEmail + "|" + Password + "|" + ModCommon.GetRandomString()) : "";
        }
        #endregion

        public async void GetMyIP()
        {
            await ModCommon.GetMyIPAddress();
        }

        public void ConnectToSocket()
        {
            try
            {
                // Connection errors are only logged, so callers get no signal of a failed connect.
                objAsyncSocketClient.Connect(ModCommon.IP_ADDRESS, ModCommon.PORT);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainUserViewModel-ConnectToSocket " + ex.Message.ToString());
            }
        }

        public void GetVersion()
        {
            // The answer comes back as a VERSION line, which OnVersion handles.
            objAsyncSocketClient.SendCommand.Execute("GETVERSION\t" + ModCommon.CurrentDevice + "\n");
        }

        #region OnOpenLobby()
        private void OnOpenLobby()
        {
            try
            {
                // IsBusy stays true until a reply arrives; in this class only LOGINFAILED clears
                // it.
                IsBusy = true;
                Tapped = true;
                // Connects only when no connection is open. LOGIN then carries e-mail, password,
                // IP address, device and app version in that field order, and the answer arrives
                // later in OnCommandReceived.
                if (!objAsyncSocketClient.IsConnected)
                    ConnectToSocket();
                objAsyncSocketClient.SendCommand.Execute(string.Format("LOGIN\t{0}\t{1}\t{2}\t{3}\t{4}\n",
                    UserEmail, Password, ModCommon.MyIPAddress, ModCommon.CurrentDevice, ModCommon.CurrentVersion));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainUserViewModel-OnOpenLobby " + ex.Message.ToString());
            }
        }
        #endregion

        #region OnChangePassword()
        /// <summary>
        /// Asks the server to reset the password of the user name typed on the login page; its
        /// answer shows on the login page.
        /// </summary>
        private async void OnChangePassword()
        {
            try
            {
                IsBusy = true;
                string Response = await WebServiceCall.GetDataFromAPI("ForgotPassword", new { UserName = UserEmail, SkinName = ModCommon.SkinName });
                // A reply that parses to null throws here and leaves LoginChangePasswordMessage
                // unchanged.
                LoginChangePasswordMessage = JsonConvert.DeserializeObject<StatusMessage>(Response).Message;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainUserViewModel-OnChangePassword " + ex.Message.ToString());
            }
            // Runs after success and failure alike, re-enabling the login form once the request
            // has finished.
            IsBusy = false;
            IsEnableLogin = true;
        }

        private class StatusMessage
        {
            public string Status { get; set; }
            public string Message { get; set; }
        }
        #endregion

        #region OnVersion()
        /// <summary>
        /// VERSION\t{android}\t{ios}\t{maintenance Y|N}: a server under maintenance, or an app
        /// older than the version of its platform, shows UpdateAppVersion.
        /// </summary>
        private void OnVersion(string[] Fields)
        {
            ModCommon.AndroidVersion = Fields[1];
            ModCommon.IOSVersion = Fields[2];
            ModCommon.IsVersionChecked = true;
            // Only the version for the running platform matters; any platform other than iOS
            // compares against the Android version.
            string ServerVersion = Device.RuntimePlatform == Device.iOS ? ModCommon.IOSVersion : ModCommon.AndroidVersion;
            string CallFrom = null;
            // Maintenance takes precedence over the version check. Otherwise versions are compared
            // part by part as numbers: current "1.2.9" against server "1.10.0" compares 2 < 10,
            // giving UPDATE. If either string fails to parse, no popup shows.
            if (Fields[3] == "Y")
                CallFrom = "MAINTANANCE";
            else if (Version.TryParse(ModCommon.CurrentVersion, out Version Current) && Version.TryParse(ServerVersion, out Version Latest) && Current < Latest)
                CallFrom = "UPDATE";
            if (CallFrom != null)
                PopupNavigation.Instance.PushAsync(new UpdateAppVersion(CallFrom));
        }
        #endregion

        public async Task SendLogout()
        {
            // A fresh source for each call keeps an earlier, already completed reply from ending
            // this wait.
            LogoutReply = new TaskCompletionSource<bool>();
            objAsyncSocketClient.SendCommand.Execute("LOGOUT\t" + UserEmail + "\n");
            // Returns on LOGOUTSUCCESS or after 3000 ms, whichever comes first, and does not tell
            // the caller which one happened.
            await Task.WhenAny(LogoutReply.Task, Task.Delay(3000));
        }

        public void CloseSocketConnection()
        {
            objAsyncSocketClient.Close();
        }

        #region OnCommandReceived()
        /// <summary>
        /// A line from the lobby server, split into its fields; the first names the command.
        /// </summary>
        public void OnCommandReceived(string[] Fields)
        {
            try
            {
                // Unknown commands match no case and are ignored. Any conversion or index error is
                // logged and skips the remaining steps of that case.
                switch (Fields[0])
                {
                    case "LOGINSUCCESS":
                        // Fields by position: 1 user id, 2 name, 3 skin, 4 to 6 chip balances, 7
                        // play-money flag, 9 e-mail verified, 10 avatar. Numbers parse with the
                        // invariant culture, so "1500.5" reads the same on a device whose locale
                        // uses a decimal comma.
                        UserId = Convert.ToInt32(Fields[1]);
                        UserName = Fields[2];
                        SkinID = Convert.ToInt32(Fields[3]);
                        PlayerChip = Convert.ToDouble(Fields[4], CultureInfo.InvariantCulture);
                        PlayerTourneyChips = Convert.ToDouble(Fields[5], CultureInfo.InvariantCulture);
                        VIPChips = Convert.ToDouble(Fields[6], CultureInfo.InvariantCulture);
                        ModCommon.IsPlayMoneyUser = Fields[7] == "Y";
                        IsEmailVerified = Fields[9] == "Y";
                        ProfileImageSource = AvatarName = Fields[10];
                        // The player is marked logged in and the lobby opened only after every
                        // field has parsed; the running-tournaments request comes last.
                        ModCommon.IsUserLogin = true;
                        OpenGameLobby?.Invoke();
                        MessagingCenter.Send((App)Application.Current, "LoadValuesAfterLogin");
                        objAsyncSocketClient.SendCommand.Execute("RUNNINGTOURNEYS\n");
                        break;
                    case "LOGINFAILED":
                        IsBusy = false;
                        InvalidLoginMsg?.Invoke(Fields[1]);
                        break;
                    case "CREDITINFO":
                        PlayerChip = Convert.ToDouble(Fields[1], CultureInfo.InvariantCulture);
                        PlayerTourneyChips = Convert.ToDouble(Fields[2], CultureInfo.InvariantCulture);
                        VIPChips = Convert.ToDouble(Fields[3], CultureInfo.InvariantCulture);
                        break;
                    case "VERSION":
                        OnVersion(Fields);
                        break;
                    case "LOGOUTSUCCESS":
                        // TrySetResult and ?. keep a duplicate reply, or a reply with no logout
                        // pending, from throwing.
                        LogoutReply?.TrySetResult(true);
                        break;
                    case "ADMINMESSAGE":
                        DisplayAdminMessages?.Invoke(Fields[1]);
                        break;
                    case "REGISTERPLAYER":
                        MessagingCenter.Send((App)Application.Current, "REGISTERPLAYER", Fields);
                        break;
                    case "RUNNINGTOURNEYS":
                        ShowRunningTourneys(Fields);
                        break;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainUserViewModel-OnCommandReceived " + ex.Message.ToString());
            }
        }
        #endregion

        /// <summary>
        /// The running tournaments the player sits out of (groups of id, name and game type image
        /// after the command): after login AutoPopupTournament offers to take him back to them.
        /// </summary>
        private async void ShowRunningTourneys(string[] Fields)
        {
            try
            {
                // Cleared first, so the list mirrors only the latest reply.
                ModCommon.RunningTourneyList.Clear();
                // Reads groups of three after the command name. For example, 7 fields give i = 1
                // and i = 4; a trailing incomplete group is skipped because i + 2 would pass the
                // end.
                for (int i = 1; i + 2 < Fields.Length; i += 3)
                    ModCommon.RunningTourneyList.Add(new AutoPopupTournamentClass { TournamentId = Fields[i], TournamentName = Fields[i + 1], TournamentGameType = Fields[i + 2] });
                // The popup is pushed only when none is already on the stack, so repeated replies
                // do not stack copies.
                if (ModCommon.RunningTourneyList.Count > 0 && !PopupNavigation.Instance.PopupStack.Any(p => p is AutoPopupTournament))
                    await PopupNavigation.Instance.PushAsync(new AutoPopupTournament());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainUserViewModel-ShowRunningTourneys " + ex.Message.ToString());
            }
        }
    }
}
