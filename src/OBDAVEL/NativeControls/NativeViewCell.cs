using Xamarin.Forms;

namespace OBDAVEL.NativeControls
{
    /// <summary>
    /// ViewCell whose platform renderer draws no selection highlight.
    /// </summary>
    public class NativeViewCell : ViewCell
    {
    }
}
