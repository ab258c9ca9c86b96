using Xamarin.Forms;

namespace OBDAVEL.NativeControls
{
    /// <summary>
    /// A player's picture, which the platform renderer draws in a circle.
    /// </summary>
    public class NativeProfileImage : Image
    {
    }
}
