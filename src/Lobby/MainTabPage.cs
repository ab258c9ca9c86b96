using OBDAVEL.UtilityClasses;
using OBDAVEL.ViewModels.Lobby;
using Xamarin.Forms;

namespace OBDAVEL.Views.Lobby
{
    /// <summary>
    /// The page the login hands over to: the lobbies as its tabs.
    /// </summary>
    public class MainTabPage : TabbedPage
    {
        public MainTabPage()
        {
            ModCommon.ImplemultiTable = new ObjInvokeGameTable();
            ModCommon.ImplemultiTable.UpdateMultiTable += GameLobbyViewModel.AddActiveTable;
            ActiveTablePage ActiveTables = new ActiveTablePage();
            Children.Add(new NewGameLobby()); Children.Add(new NewTourneyLobby()); Children.Add(ActiveTables);
            MessagingCenter.Subscribe<App, bool>((App)Application.Current, "ShowTableGameTable", (sender, IsShow) => CurrentPage = ActiveTables);
        }
    }
}
