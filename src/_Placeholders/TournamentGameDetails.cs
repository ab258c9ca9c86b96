// Placeholder (compile only): the tournament details page, owned by the tournament lobby's issue.
namespace OBDAVEL.Views.GlobalTournaments
{
    public class TournamentGameDetails : Xamarin.Forms.ContentPage
    {
        public TournamentGameDetails(object TourID, bool IsFromLobby, object Password)
        {
        }
    }
}
