/*
 * Sets up a popup page for a player's hand history: each constructor builds the XAML layout, then
 * runs the history load through the main UI thread dispatcher. Exceptions during setup, loading or
 * closing are written to the trace log and not rethrown. A back-button press and a tap outside the
 * popup both close it through ClosePopup.
 */
using OBDAVEL.UtilityClasses;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;
using Rg.Plugins.Popup.Pages;

namespace OBDAVEL.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerHandHistory : PopupPage, IDisposable
    {
        public PlayerHandHistory()
        {
            InitializeComponent();
            InitUI();
        }

        private void InitUI()
        {
            // The returned task is not awaited, so errors from loading are handled inside
            // InitUI_Service rather than by the constructor.
            Device.InvokeOnMainThreadAsync(() => InitUI_Service());
        }

        private void InitUI_Service()
        {
            try
            {
                GetHandHistory();
            }
            catch (Exception exp)
            {
                // The failure is logged with the method name and swallowed, leaving the page
                // without loaded history.
                ModCommon.TraceLog("Error PlayerHandHistory-InitUI_Service " + exp.Message.ToString());
            }
        }

        public PlayerHandHistory(int selectedIndex)
        {
            try
            {
                InitializeComponent();
                InitUI();

                // If InitializeComponent or InitUI throws, this assignment is skipped and the
                // error is only logged.
                SelectedIndex = selectedIndex;
            }
            catch (Exception exp)
            {
                ModCommon.TraceLog("Error PlayerHandHistory-Constructor " + exp.Message.ToString());
            }
        }

        protected override bool OnBackButtonPressed()
        {
            try
            {
                ClosePopup();
            }
            catch (Exception exp)
            {
                ModCommon.TraceLog("Error PlayerHandHistory-OnBackButtonPressed " + exp.Message.ToString());
            }
            // True marks the back press as handled: ClosePopup has already closed the page.
            return true;
        }

        protected override bool OnBackgroundClicked()
        {
            try
            {
                ClosePopup();
            }
            catch (Exception exp)
            {
                ModCommon.TraceLog("Error PlayerHandHistory-OnBackgroundClicked " + exp.Message.ToString());
            }
            // False keeps the popup plugin from closing the page itself, leaving that to ClosePopup.
            return false;
        }
   }
}
