using OBDAVEL.UtilityClasses;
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
            Children.Add(new NewTourneyLobby());
        }
    }
}
