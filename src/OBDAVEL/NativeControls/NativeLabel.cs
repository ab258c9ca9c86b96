using Xamarin.Forms;

namespace OBDAVEL.NativeControls
{
    /// <summary>
    /// Label whose text the platform renderer draws.
    /// </summary>
    public class NativeLabel : Label
    {
    }
}
