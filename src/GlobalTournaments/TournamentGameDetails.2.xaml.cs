using System;
using Xamarin.Forms;

namespace OBDAVEL.Views.GlobalTournaments
{
    public partial class TournamentGameDetails : ContentPage, IDisposable
    {
    }
}
