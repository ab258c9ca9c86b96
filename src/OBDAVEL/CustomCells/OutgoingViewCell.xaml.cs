/*
 * A Xamarin.Forms list cell whose views are defined in XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.CustomCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OutgoingViewCell : ViewCell
    {
        public OutgoingViewCell()
        {
            // Builds the views declared in the XAML; named elements exist only after this call.
            InitializeComponent();
        }
    }
}
