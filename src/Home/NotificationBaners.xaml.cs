/*
 * Lists the player's notifications in a popup. A GameLobbyViewModel owned by the page is the
 * binding context. Each time the popup appears, the page fetches the notifications from that view
 * model and sets them as NotificationList's items. The close button removes this page from the
 * popup stack.
 */
using System;
using OBDAVEL.UtilityClasses;
using OBDAVEL.ViewModels.Lobby;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.Views.Home
{
    /// <summary>
    /// The notices the server has for the logged-in player.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationBaners : Rg.Plugins.Popup.Pages.PopupPage
    {
        GameLobbyViewModel vm = new GameLobbyViewModel();

        public NotificationBaners()
        {
            BindingContext = vm;
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // This runs on every appearing, so reopening the popup fetches the list again. A
                // failed fetch is only logged and leaves the previous items in place.
                NotificationList.ItemsSource = await vm.GetNotifications();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error NotificationBaners-OnAppearing " + ex.Message.ToString());
            }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    // Removes this page by reference rather than the topmost one, so a popup
                    // pushed above it stays open.
                    PopupNavigation.Instance.RemovePageAsync(this, true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error NotificationBaners-OnBtnClosePopup " + ex.Message.ToString());
            }
        }
    }
}
