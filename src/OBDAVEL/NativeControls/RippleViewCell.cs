using Xamarin.Forms;

namespace OBDAVEL.NativeControls
{
    /// <summary>
    /// List row that the platform renderer answers with a ripple when touched.
    /// </summary>
    public class RippleViewCell : ViewCell
    {
    }
}
