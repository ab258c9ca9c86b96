using Xamarin.Forms;

namespace OBDAVEL.NativeControls
{
    /// <summary>
    /// A list row whose selection look the platform renderer draws; otherwise a ViewCell.
    /// </summary>
    public class NativeViewCell : ViewCell
    {
    }
}
