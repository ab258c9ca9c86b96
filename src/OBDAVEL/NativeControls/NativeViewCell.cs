using Xamarin.Forms;

namespace OBDAVEL.NativeControls
{
    /// <summary>
    /// A list row whose highlight on selection the platform renderer takes away.
    /// </summary>
    public class NativeViewCell : ViewCell
    {
    }
}
