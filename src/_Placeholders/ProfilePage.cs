// Placeholder (issue 7 owns ProfilePage): compile-only.
using Xamarin.Forms;

namespace OBDAVEL.Views.Profile
{
    public class ProfilePage : ContentPage
    {
    }
}
