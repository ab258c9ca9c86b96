// Placeholder (compile only): the profile page, owned by the profile issue.
namespace OBDAVEL.Views.Profile
{
    public class ProfilePage : Xamarin.Forms.ContentPage
    {
    }
}
