using System;
using System.Collections.Generic;
using OBDAVEL.UtilityClasses;
using OBDAVEL.Views.Cashier;
using OBDAVEL.Views.Home;
using OBDAVEL.Views.Profile;
using Xamarin.Forms;

namespace OBDAVEL.Views.Lobby
{
    /// <summary>
    /// The page the login hands over to: the lobbies as its tabs. Each tab stands in a navigation
    /// page of its own, which App.HomePage pushes on; the messages the lobbies send switch the tab
    /// or open a page.
    /// </summary>
    public class MainTabPage : TabbedPage
    {
        /// <summary>
        /// The tab each message selects, by the message's name.
        /// </summary>
        private readonly Dictionary<string, Page> TabByMessage = new Dictionary<string, Page>();

        public MainTabPage()
        {
            ModCommon.ImplemultiTable = new ObjInvokeGameTable();
            // One line a tab: the page, its title, its icon and the message that selects it.
            AddTab(new HomeLobby(), "Home", "tab_home.png", "HOME");
            SubscribeMessages();
        }

        #region AddTab()
        /// <summary>
        /// Adds a tab holding the page; the message named SelectedBy (if any) switches to it.
        /// </summary>
        public void AddTab(Page TabPage, string Title, string Icon, string SelectedBy)
        {
            NavigationPage.SetHasNavigationBar(TabPage, false);
            NavigationPage Tab = new NavigationPage(TabPage) { Title = Title, IconImageSource = Icon };
            Children.Add(Tab);
            if (!string.IsNullOrEmpty(SelectedBy))
                TabByMessage[SelectedBy] = Tab;
        }
        #endregion

        #region SelectTab()
        /// <summary>
        /// Shows the tab the message selects; nothing when no tab answers to it.
        /// </summary>
        public void SelectTab(string Message)
        {
            try
            {
                if (TabByMessage.TryGetValue(Message, out Page Tab))
                    CurrentPage = Tab;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainTabPage-SelectTab " + ex.Message.ToString());
            }
        }
        #endregion

        #region SubscribeMessages()
        private void SubscribeMessages()
        {
            App ObjApp = (App)Application.Current;
            MessagingCenter.Subscribe<App>(ObjApp, "SETCASHGAMEPAGE", (sender) => SelectTab("SETCASHGAMEPAGE"));
            // HomeLobby sets IsTourney or IsSitNGo before this; the tournament lobby reads them.
            MessagingCenter.Subscribe<App>(ObjApp, "SETTURNIESPAGE", (sender) => SelectTab("SETTURNIESPAGE"));
            MessagingCenter.Subscribe<App>(ObjApp, "SETPROFILEPAGE", (sender) => OpenPage(new ProfilePage()));
            MessagingCenter.Subscribe<App>(ObjApp, "OpenCashierPage", (sender) => OpenPage(new CashierHomePage("DEPOSIT")));
            MessagingCenter.Subscribe<App>(ObjApp, "OpenBonusPage", (sender) => OpenPage(new CashierHomePage("BONUS")));
            // A table handed on from a lobby is listed on the active-tables tab.
            MessagingCenter.Subscribe<App, bool>(ObjApp, "ShowTableGameTable", (sender, IsShow) => { if (IsShow) SelectTab("ShowTableGameTable"); });
            MessagingCenter.Subscribe<App>(ObjApp, "AddGameLoadingPage", async (sender) => await ModCommon.ShowGamePageLoading());
            MessagingCenter.Subscribe<App>(ObjApp, "RemoveGameLoadingPage", async (sender) => await ModCommon.ClosePopupPage());
            MessagingCenter.Subscribe<App, string>(ObjApp, "CloseTableFromActiveList", (sender, TableID) => ModCommon.ActiveGameList.TryRemove(TableID, out int Removed));
        }
        #endregion

        #region OpenPage()
        private void OpenPage(Page ObjPage)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await ((App)Application.Current).HomePage.PushAsync(ObjPage);
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error MainTabPage-OpenPage " + ex.Message.ToString());
                }
            });
        }
        #endregion
    }
}
