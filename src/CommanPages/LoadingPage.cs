using Xamarin.Forms;

namespace OBDAVEL.Views.CommanPages
{
    /// <summary>
    /// The spinner laid over a page while its data loads; shown by making it visible.
    /// </summary>
    public class LoadingPage : ContentView
    {
        public LoadingPage()
        {
            BackgroundColor = Color.FromRgba(0, 0, 0, 0.4);
            var Spinner = new ActivityIndicator { Color = Color.White, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            Spinner.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsVisible", source: this));
            Content = Spinner;
        }
    }
}
