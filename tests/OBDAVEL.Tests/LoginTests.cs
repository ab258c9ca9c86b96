/*
 * Covers the login page and the pages reached from it: logging in, wrong or empty input, the
 * captcha, Remember Me, the password eye, registration, password reset, the forced update and
 * maintenance popups, leaving the app, and the trace log. Each test starts a fresh Harness.
 * Settings and environment variables are process-wide, so the tests that change them hand the
 * state on deliberately or clear it in finally. Server-side results are read from h.Server.State.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using OBDAVEL.UtilityClasses;
using OBDAVEL.Views.Lobby;
using Xamarin.Forms;
using Xunit;

namespace OBDAVEL.Tests
{
    public class LoginTests
    {
        [Fact]
        public void LoginOpensTheLobbyWithThePlayersData()
        {
            using var h = new Harness();
            h.Login("alice", "alice123");
            var vm = App.objMainUserViewModel;
            // The tuple compares all five profile values at once.
            Assert.Equal((101, 1, 2500d, 300d, 40d), (vm.UserId, vm.SkinID, vm.PlayerChip, vm.PlayerTourneyChips, vm.VIPChips));
            Assert.False(ModCommon.IsPlayMoneyUser);
            // App_Id stays empty while Remember Me is not ticked.
            Assert.Equal("", SettingsImplementationChanges.App_Id);
        }

        [Fact]
        public void WrongOrEmptyPasswordShowsTheServersMessageAndEnablesTheForm()
        {
            using var h = new Harness();
            h.Phone.Do("type Email alice");
            h.Phone.Do("type Password nope");
            h.Phone.Do("tap btnLogin");
            Assert.True(h.Phone.WaitFor("toast: Invalid user name or password"));
            // Typing nothing clears the password, so the next attempt goes out with an empty one.
            h.Phone.Do("type Password");
            h.Phone.Do("tap Password");
            Assert.True(h.Phone.WaitFor("toast: Please enter user name and password"));
            // After both failures the form is enabled again, and the app never reaches
            // MainTabPage.
            Assert.True(App.objMainUserViewModel.IsEnableLogin);
            Assert.IsNotType<MainTabPage>(Application.Current.MainPage);
        }

        [Fact]
        public void CaptchaBlocksLoginAndChangePasswordAnswersOnTheLoginPage()
        {
            using var h = new Harness();
            // The captcha is made visible directly on the view model, and with it unanswered the
            // login is blocked.
            App.objMainUserViewModel.IsCaptureVisible = true;
            h.Phone.Do("type Email alice");
            h.Phone.Do("tap btnLogin");
            Assert.True(h.Saw("toast: Please enter a valid captcha."));
            App.objMainUserViewModel.ChangePassword.Execute(null);
            // The reset answer appears on the login page through LoginChangePasswordMessage, with
            // the address masked.
            Assert.True(h.Phone.RunUntil(() => App.objMainUserViewModel.LoginChangePasswordMessage == "A link to reset your password has been sent to a****@example.com"));
        }

        [Fact]
        public void RememberMeFillsTheUserOnTheNextStart()
        {
            string file;
            // keepSettings leaves the settings file behind after this harness is disposed, so the
            // next harness can start from it.
            using (var first = new Harness(keepSettings: true))
            {
                first.Phone.Do("tap RemebrBtn");
                first.Login("alice", "alice123");
                Assert.NotEqual("", SettingsImplementationChanges.App_Id);
                file = first.SettingsFile;
            }
            using var h = new Harness(settingsFile: file);
            h.Phone.Do("show");
            Assert.Contains("  Email: alice", h.Phone.Lines);
            // "alice123" has 8 characters, so the remembered password shows as 8 asterisks.
            Assert.Contains("  Password: ********", h.Phone.Lines);
        }

        [Fact]
        public void EyeShowsAndHidesThePassword()
        {
            using var h = new Harness();
            h.Phone.Do("type Password secret");
            h.Phone.Do("tap EyeOn");
            h.Phone.Do("show");
            Assert.Contains("  Password: secret", h.Phone.Lines);
            h.Phone.Do("tap EyeOff");
            h.Phone.Do("show");
            // Hidden again, "secret" shows one asterisk per character, six in all.
            Assert.Contains("  Password: ******", h.Phone.Lines);
        }

        [Fact]
        public void RegisteredPlayerCanLogIn()
        {
            using var h = new Harness();
            h.Phone.Do("tap RegisterHere");
            Assert.True(h.Phone.WaitFor("page: IPhoneRegister"));
            h.Phone.Do("tap AcceptPrivacy");
            Assert.True(h.Phone.WaitFor("web: " + h.Server.BaseUrl + "APP/terms.asp"));
            h.Phone.Do("back");
            h.Phone.Do("type Email newbie");
            h.Phone.Do("type txt_Password newbie1");
            h.Phone.Do("tap AcceptBtn");
            h.Phone.Do("tap Btn_RegisterUser");
            Assert.True(h.Phone.WaitFor("page gone: IPhoneRegister"));
            Assert.True(h.Saw("toast: Welcome newbie, your account is ready: please log in"));
            // Login is tapped without typing, so registering must have filled the form with the
            // new account.
            h.Phone.Do("tap btnLogin");
            Assert.True(h.Phone.RunUntil(() => Application.Current.MainPage is MainTabPage));
            Assert.Equal(106, App.objMainUserViewModel.UserId);
        }

        [Fact]
        public void RegisteringATakenNameOrWithoutTermsIsRefused()
        {
            using var h = new Harness();
            h.Phone.Do("tap RegisterHere");
            h.Phone.Do("type Email Carol");
            h.Phone.Do("type txt_Password secret1");
            h.Phone.Do("tap Btn_RegisterUser");
            // With the terms unaccepted, the toast asks for them before the name is checked.
            Assert.True(h.Saw("toast: Please accept the Terms of Service."));
            h.Phone.Do("tap AcceptBtn");
            h.Phone.Do("tap Btn_RegisterUser");
            Assert.True(h.Phone.WaitFor("toast: The user name Carol is already taken"));
            Assert.Equal("IPhoneRegister", h.Phone.Top.GetType().Name);
            // Neither attempt added a player, so the server still holds 5.
            Assert.Equal(5, h.Server.State.Table("players").Count);
        }

        [Fact]
        public void ForgottenPasswordSendsTheResetLink()
        {
            using var h = new Harness();
            h.Phone.Do("tap ForgotPass");
            h.Phone.Do("type txtUserName nobody");
            h.Phone.Do("tap btnSubmit");
            Assert.True(h.Phone.WaitFor("toast: No account found for nobody"));
            // An unknown name keeps the page open.
            Assert.Equal("NewForgotPassword", h.Phone.Top.GetType().Name);
            h.Phone.Do("type txtUserName bob@example.com");
            h.Phone.Do("tap btnSubmit");
            Assert.True(h.Phone.WaitFor("page gone: NewForgotPassword"));
            Assert.True(h.Saw("toast: A link to reset your password has been sent to b**@example.com"));
            // A match by email records exactly one reset, for UserId 102.
            Assert.Equal("102", (string)h.Server.State.Table("passwordresets").Single()["UserId"]);
        }

        [Fact]
        public void OlderAppIsAskedToUpdate()
        {
            // The version is set before the harness starts, because the popup appears with no
            // action taken. The finally block clears it for the other tests.
            Environment.SetEnvironmentVariable("OBDAVEL_APP_VERSION", "0.9.5");
            try
            {
                using var h = new Harness();
                Assert.True(h.Phone.WaitFor("popup: UpdateAppVersion"));
                h.Phone.Do("show");
                Assert.Contains("  lblMessage: OBDAVEL has a new version,Please update it!", h.Phone.Lines);
                h.Phone.Do("tap ImgUpdate");
                Assert.True(h.Phone.WaitFor("closed"));
                // Updating closes the app and opens the package from the server's base URL.
                Assert.True(h.Saw("open: " + h.Server.BaseUrl + "obdavel.apk"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("OBDAVEL_APP_VERSION", null);
            }
        }

        [Fact]
        public void ServerUnderMaintenanceClosesTheApp()
        {
            // seed changes the server's settings before the app starts, so the maintenance flag is
            // on from the first request.
            using var h = new Harness(seed: state => state.Settings["Maintenance"] = "Y");
            Assert.True(h.Phone.WaitFor("popup: UpdateAppVersion"));
            h.Phone.Do("show");
            // The same UpdateAppVersion popup carries the maintenance message and its own button.
            Assert.Contains("  lblMessage: OBDAVEL is under maintanance!", h.Phone.Lines);
            h.Phone.Do("tap ImgMaintanance");
            Assert.True(h.Phone.WaitFor("closed"));
        }

        [Fact]
        public void BackOnLoginAsksBeforeLeaving()
        {
            using var h = new Harness();
            h.Phone.Do("back");
            Assert.True(h.Saw("popup: CloseApplicationPopup"));
            h.Phone.Do("tap ImgNo");
            Assert.True(h.Saw("popup gone: CloseApplicationPopup"));
            h.Phone.Do("back");
            h.Phone.Do("tap ImgYes");
            Assert.True(h.Phone.WaitFor("closed"));
            // Leaving also disconnects the socket client.
            Assert.False(App.objMainUserViewModel.objAsyncSocketClient.IsConnected);
        }

        [Fact]
        public void TraceLogReachesTheServer()
        {
            using var h = new Harness();
            h.Login("bob", "bob123");
            ModCommon.TraceLog("Error Probe-Method boom");
            // The log is read under State.Sync. The line is tab-separated: the log tag, the user
            // name, 1, and the message prefixed with "ANDROID- ".
            Assert.True(h.Phone.RunUntil(() => { lock (h.Server.State.Sync) return h.Server.State.Log.Contains("APPSERRORLOG\tbob\t1\tANDROID- Error Probe-Method boom"); }));
        }
    }
}
