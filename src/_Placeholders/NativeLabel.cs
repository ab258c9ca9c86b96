// Placeholder (issue 5 owns NativeLabel: NewTourneyLobby.xaml uses it): compile-only.
using Xamarin.Forms;

namespace OBDAVEL.NativeControls
{
    public class NativeLabel : Label
    {
    }
}
