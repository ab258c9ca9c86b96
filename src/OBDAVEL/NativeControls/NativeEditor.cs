using Xamarin.Forms;

namespace OBDAVEL.NativeControls
{
    /// <summary>
    /// Editor whose platform renderer draws it without the native border.
    /// </summary>
    public class NativeEditor : Editor
    {
    }
}
