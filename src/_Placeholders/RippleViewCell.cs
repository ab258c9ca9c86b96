// Placeholder (issue 5 owns RippleViewCell: its tournament row templates use it): compile-only.
using Xamarin.Forms;

namespace OBDAVEL.NativeControls
{
    public class RippleViewCell : ViewCell
    {
    }
}
