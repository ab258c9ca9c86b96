/*
 * Covers the home page after login. It checks the banners and notices a real-money player sees and
 * a play-money player does not, the buttons that switch tabs or open the cashier, chip reloads,
 * logout, and the web pages built from the server's base URL. It also checks the MessagingCenter
 * messages that MainTabPage answers. alice is the real-money player here, and bob the play-money
 * one.
 */
using System;
using System.Linq;
using OBDAVEL.UtilityClasses;
using OBDAVEL.Views.CommanPages;
using OBDAVEL.Views.Lobby;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace OBDAVEL.Tests
{
    public class HomeTests
    {
        /// <summary>
        /// Each password is the user name plus "123". keepNotices is passed on to Login, and only
        /// the notices test sets it.
        /// </summary>
        static Harness LoggedIn(string user, bool keepNotices = false)
        {
            var h = new Harness();
            h.Login(user, user + "123", keepNotices);
            return h;
        }

        [Fact]
        public void RealMoneyHomeShowsBannerNoticesAndRewards()
        {
            using var h = LoggedIn("alice", keepNotices: true);
            Assert.True(h.Phone.WaitFor("popup: NotificationBaners"));
            Assert.True(h.Phone.RunUntil(() => ((ListView)Phone.Phone.Named(h.Phone.Top)["NotificationList"]).ItemsSource != null));
            h.Phone.Do("show");
            Assert.Contains("    [0] Deposit bonus | Your 20% deposit bonus is waiting in the cashier.", h.Phone.Lines);
            // Only two notices are listed.
            Assert.DoesNotContain(h.Phone.Lines, l => l.StartsWith("    [2]"));
            Assert.True(h.Saw("web: " + h.Server.BaseUrl + "APP/mobile/topbanner-android.asp"));
            h.Phone.Do("tap ImgClosePopup");
            h.Phone.Do("tap btnGift");
            Assert.True(h.Saw("web: " + h.Server.BaseUrl + "app/rewards.asp?uid=101"));
            // Opening the rewards page leaves GiftVersionCode at 3.
            Assert.Equal(3, SettingsImplementationChanges.GiftVersionCode);
        }

        [Fact]
        public void PlayMoneyHomeHasNoCashierNorNotices()
        {
            using var h = LoggedIn("bob");
            Assert.True(h.Phone.WaitFor("web: " + h.Server.BaseUrl + "APP/mobile/topbanner-ios.asp"));
            // A shorter wait of 3000 is enough to show that the popup never comes.
            Assert.False(h.Phone.WaitFor("popup: NotificationBaners", 3000));
            h.Phone.Do("show");
            Assert.DoesNotContain(h.Phone.Lines, l => l.StartsWith("  btnCashier") || l.StartsWith("  btnBonus"));
        }

        [Fact]
        public void HomeButtonsSwitchTabsAndOpenTheCashier()
        {
            using var h = LoggedIn("alice");
            var tabs = (MainTabPage)Application.Current.MainPage;
            h.Phone.Do("tap btnfreerolls");
            Assert.True(h.Phone.WaitFor("tab: NewTourneyLobby"));
            Assert.True(App.objMainUserViewModel.IsSitNGo);
            // Making the first child current again clears IsSitNGo.
            tabs.CurrentPage = tabs.Children[0];
            Assert.False(App.objMainUserViewModel.IsSitNGo);
            h.Phone.Do("tap btncashgames");
            Assert.True(h.Phone.WaitFor("tab: NewGameLobby"));
            tabs.CurrentPage = tabs.Children[0];
            h.Phone.Do("tap btnCashier");
            Assert.True(h.Phone.WaitFor("page: CashierHomePage"));
        }

        [Fact]
        public void ReloadChipsRefillsAPlayMoneyPlayer()
        {
            using var h = LoggedIn("bob");
            h.Phone.Do("tap btnMenu");
            h.Phone.Do("tap btnReloadChips");
            Assert.True(h.Phone.WaitFor("toast: Chips can only be reloaded when your balance is low."));
            // The test expects both the server's message and a balance of 10000 afterwards.
            Assert.True(h.Phone.RunUntil(() => App.objMainUserViewModel.PlayerChip == 10000));
        }

        [Fact]
        public void LogoutFromTheMenuEndsTheSession()
        {
            using var h = LoggedIn("bob");
            h.Phone.Do("tap btnMenu");
            h.Phone.Do("tap btnLogout");
            h.Phone.Do("show");
            Assert.Contains("  AlertMessage: Do you really want to Logout?", h.Phone.Lines);
            h.Phone.Do("tap ImgNo");
            // The logout question sits in SwitchAccountPopup, and No only closes it.
            Assert.True(h.Saw("popup gone: SwitchAccountPopup"));
            h.Phone.Do("tap btnMenu");
            h.Phone.Do("tap btnLogout");
            h.Phone.Do("tap ImgYes");
            Assert.True(h.Phone.WaitFor("closed"));
            // Yes closes the app, and the server drops the session.
            Assert.True(h.Phone.RunUntil(() => h.Server.Sessions.Count == 0));
        }

        [Fact]
        public void WebPagesLoadFromBaseUrl()
        {
            using var h = LoggedIn("bob");
            foreach (var page in new[] { "PrivacyPolicy APP/privacy.asp", "FairGaming app/fair-gaming.asp", "IOSPrivacyPolicy privacy.asp", "MyAccount myaccount/setSession2.asp?sid=" })
            {
                // Each entry holds a CallFrom value and the path it must load, separated by a
                // space.
                string[] callFromAndPath = page.Split(' ');
                PopupNavigation.Instance.PushAsync(new ProfileWebView(callFromAndPath[0]));
                Assert.True(h.Phone.WaitFor("web: " + h.Server.BaseUrl + callFromAndPath[1]));
                h.Phone.Do("tap ImgClosePopup");
            }
            // The MyAccount page is the last URL logged with "?sid=", and its token follows that
            // text.
            string sid = h.Phone.Lines.Last(l => l.Contains("?sid=")).Split("?sid=")[1];
            // Encryption is looked up by name in the app assembly, created by reflection and
            // called through dynamic.
            dynamic encryption = Activator.CreateInstance(typeof(App).Assembly.GetType("OBDAVEL.UtilityClasses.Encryption"));
            // The token decrypts to fields joined by '|', beginning with the user name and the
            // password.
            Assert.StartsWith("bob|bob123|1|0|", (string)encryption.Decrypt(sid));
            Application.Current.MainPage.Navigation.PushModalAsync(new ContentPage { Content = new AppBanners { CallFrom = "BottomBanner" } });
            Assert.True(h.Phone.WaitFor("web: " + h.Server.BaseUrl + "APP/mobile/bottombanner-ios.asp"));
        }

        [Fact]
        public void MainTabPageAnswersTheLobbysMessages()
        {
            using var h = LoggedIn("bob");
            var app = (App)Application.Current;
            // Every message is sent from the App instance. MainTabPage answers by opening a page
            // or popup, or by switching tabs.
            MessagingCenter.Send(app, "SETPROFILEPAGE");
            Assert.True(h.Phone.WaitFor("page: ProfilePage"));
            MessagingCenter.Send(app, "AddGameLoadingPage");
            Assert.True(h.Phone.WaitFor("popup: GamePageLoadingPopup"));
            MessagingCenter.Send(app, "RemoveGameLoadingPage");
            Assert.True(h.Phone.WaitFor("popup gone: GamePageLoadingPopup"));
            MessagingCenter.Send(app, "ShowTableGameTable", true);
            Assert.True(h.Saw("tab: ActiveTablePage"));
            ModCommon.ActiveGameList["7"] = 1;
            MessagingCenter.Send(app, "CloseTableFromActiveList", "7");
            // Closing from the active list removes that table's key.
            Assert.False(ModCommon.ActiveGameList.ContainsKey("7"));
        }
    }
}
