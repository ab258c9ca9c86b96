/*
 * Wraps one lobby table in a play-or-watch popup whose bindings read that table directly. Play and
 * Watch both go through Choose, which writes IsWatcher onto the table object, closes the popup and
 * only then raises the event. Cancel and the hardware back button share one path: it clears the
 * lobby view model's IsBusy, closes the popup, and raises the event with false.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using OBDAVEL.UtilityClasses;
using OBDAVEL.ViewModels.Lobby;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.Views.Lobby
{
    /// <summary>
    /// Asks how to open the tapped table: play at it or watch it. The choice is kept on the table
    /// (IsWatcher) and TableOptionSelected(true) lets the lobby hand the table on; Cancel or back
    /// raise TableOptionSelected(false).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GameTableOptions : PopupPage
    {
        private readonly GameLobbyViewModel vm;
        /// <summary>
        /// Because this is dynamic, IsWatcher is resolved at run time. An object without a settable
        /// IsWatcher throws in Choose, where the error is logged and the event is not raised.
        /// </summary>
        private readonly dynamic TableData;

        public event Action<bool> TableOptionSelected;

        public GameTableOptions(GameLobbyViewModel ObjVM, dynamic ObjTableData)
        {
            vm = ObjVM;
            TableData = ObjTableData;
            // The cast to object makes this an ordinary assignment rather than a dynamically
            // dispatched one.
            BindingContext = (object)ObjTableData;
            InitializeComponent();
        }

        private async void OnBtnPlay(VisualElement sender, TouchCompletedEventArgs args)
        {
            await Choose(false);
        }

        private async void OnBtnWatch(VisualElement sender, TouchCompletedEventArgs args)
        {
            await Choose(true);
        }

        private async Task Choose(bool IsWatcher)
        {
            try
            {
                TableData.IsWatcher = IsWatcher;
                // The popup is removed before the event fires, so a handler that opens another
                // page finds this one already gone.
                await Close();
                TableOptionSelected?.Invoke(true);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableOptions-Choose " + ex.Message.ToString());
            }
        }

        private async void OnBtnCancel(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // Only the cancel path clears IsBusy; choosing Play or Watch leaves it as it was.
                vm.IsBusy = false;
                await Close();
                TableOptionSelected?.Invoke(false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableOptions-OnBtnCancel " + ex.Message.ToString());
            }
        }

        private async Task Close()
        {
            // A second close, such as Cancel after back, does nothing because the page is no
            // longer on the stack.
            if (PopupNavigation.Instance.PopupStack.Contains(this))
                await PopupNavigation.Instance.RemovePageAsync(this);
        }

        protected override bool OnBackButtonPressed()
        {
            // Null arguments suit OnBtnCancel, which does not read them. Returning true stops the
            // platform's own back handling, so back closes the popup only through the cancel path.
            OnBtnCancel(this, null);
            return true;
        }
    }
}
