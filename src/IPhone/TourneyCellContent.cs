using Xamarin.Forms;

namespace OBDAVEL.Views.IPhone
{
    /// <summary>
    /// The content of a tournament row in the lobby's list template; the lobby shows its rows
    /// with its own row template (NewTourneyLobby.TourneyRowTemplate).
    /// </summary>
    public class TourneyCellContent : ContentView
    {
    }
}
