using System;
using System.Collections.Generic;
using OBDAVEL.UtilityClasses;
using OBDAVEL.ViewModels.Lobby;
using OBDAVEL.Views.Cashier;
using OBDAVEL.Views.Home;
using OBDAVEL.Views.Profile;
using Xamarin.Forms;

namespace OBDAVEL.Views.Lobby
{
    /// <summary>
    /// The page the login hands over to: the lobbies as its tabs. The messages the lobbies send
    /// switch the tab or open a page through App.HomePage.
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
            ModCommon.ImplemultiTable.UpdateMultiTable += GameLobbyViewModel.AddActiveTable;
            // One line a tab: the page and the message that selects it.
            AddTab(new HomeLobby(), "HOME");
            AddTab(new NewGameLobby(), "SETCASHGAMEPAGE");
            AddTab(new NewTourneyLobby(), "SETTURNIESPAGE");
            AddTab(new ActiveTablePage(), "ShowTableGameTable");
            SubscribeMessages();
        }

        #region AddTab()
        /// <summary>
        /// Adds the page as a tab; the message named SelectedBy switches to it.
        /// </summary>
        public void AddTab(Page TabPage, string SelectedBy)
        {
            Children.Add(TabPage);
            TabByMessage[SelectedBy] = TabPage;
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
        /// <summary>
        /// Opens the page over the tabs, once: a page of that type already on top is not opened
        /// again.
        /// </summary>
        private void OpenPage(Page ObjPage)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    INavigation HomePage = ((App)Application.Current).HomePage;
                    if (HomePage.ModalStack.Count == 0 || HomePage.ModalStack[HomePage.ModalStack.Count - 1].GetType() != ObjPage.GetType())
                        await HomePage.PushModalAsync(ObjPage);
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
