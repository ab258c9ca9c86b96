/*
 * Confirmation popup whose yes and no buttons both remove it from the popup stack, but only yes
 * then raises PopupClose so a subscriber can act on the confirmed close. ClosePopup removes the
 * page only when IsPageOpen is true and the page is still on the stack, and OnDisappearing clears
 * that flag so later closes do nothing.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClosePaymentGatewayPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        
        public ClosePaymentGatewayPopup()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Only ever cleared in this class; while it is false, ClosePopup leaves the page where it
        /// is.
        /// </summary>
        public bool IsPageOpen = false;
        public event OBDAVEL.Views.CocossharpGameTable.POPUPPAGES.PopupCloseDelegate PopupClose;
        private async void OnBtnYes(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Awaiting the removal first means PopupClose subscribers run after the popup is
                // gone.
                await ClosePopup();
                PopupClose?.Invoke();
            }
            catch (Exception ex)
            {
                // The error is logged rather than rethrown because no caller can catch an
                // exception escaping an async void handler.
                UtilityClasses.ModCommon.TraceLog("Error ClosePaymentGatewayPopup OnBtnYes " + ex.Message.ToString());
            }
        }

        private async void OnBtnNo(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                await ClosePopup();
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error ClosePaymentGatewayPopup OnBtnNo " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// No try block is needed here because ClosePopup catches and logs its own errors.
        /// </summary>
        private async void OnBtnClosePopup(object sender, EventArgs args)
        {
            await ClosePopup();
        }

        public async Task ClosePopup()
        {
            try
            {
                if (IsPageOpen)
                    if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Contains(this))
                    {
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this, true);
                    }
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error ClosePaymentGatewayPopup-ClosePopup " + ex.Message.ToString());
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled, so the default back handling runs.
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
            // Dropping Content releases the popup's visual tree once it is hidden.
            Content = null;
        }
    }
}
