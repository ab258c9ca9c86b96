using Xamarin.Forms;

namespace OBDAVEL.NativeControls
{
    /// <summary>
    /// A player's picture, drawn round by the platform renderer.
    /// </summary>
    public class NativeProfileImage : Image
    {
    }
}
