using Xamarin.Forms;

namespace OBDAVEL.NativeControls
{
    /// <summary>
    /// List row drawn by the platform renderer without its selection highlight.
    /// </summary>
    public class NativeViewCell : ViewCell
    {
    }
}
