/*
 * Shows a white spinner centred in a popup that ignores background taps, and clears IsPageOpen
 * whenever the popup disappears.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace OBDAVEL.Views.CommanPages
{
    /// <summary>
    /// The spinner shown while a game table opens.
    /// </summary>
    public class GamePageLoadingPopup : PopupPage
    {
        public bool IsPageOpen = false;

        public GamePageLoadingPopup()
        {
            CloseWhenBackgroundIsClicked = false;
            Content = new ActivityIndicator { IsRunning = true, Color = Color.White, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Cleared after the base call, so IsPageOpen reads false once the popup has left the
            // screen.
            IsPageOpen = false;
        }
    }
}
