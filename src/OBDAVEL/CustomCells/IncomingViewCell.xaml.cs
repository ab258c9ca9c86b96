/*
 * A list cell whose views are defined in its XAML markup, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.CustomCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncomingViewCell : ViewCell
    {
        public IncomingViewCell()
        {
            // Creates the XAML-defined views, which exist only after this call.
            InitializeComponent();
        }
    }
}
