/*
 * Shows a summary of a pending withdrawal and asks the player to confirm it. The data object
 * passed to the constructor is kept and written into the labels each time the page appears. Yes
 * closes the popup and raises PopupConfirm only when the eligible amount is above zero. No, the
 * close button and the back button raise PopupClose. When the page disappears, it drops its
 * content and clears IsPageOpen.
 */
using OBDAVEL.UtilityClasses;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using OBDAVEL.Views.CocossharpGameTable.POPUPPAGES;

namespace OBDAVEL.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WithdrawConfirmPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public bool IsPageOpen;
        /// <summary>
        /// Set only by the constructor and read by both ShowWithdrawDataList and OnBtnYes.
        /// </summary>
        Models.WithdrawConditionsData ObjWithdrawData;
        public event PopupCloseDelegate PopupConfirm;
        public event PopupCloseDelegate PopupClose;
        public WithdrawConfirmPopup(Models.WithdrawConditionsData ObjWithdraw)
        {
            InitializeComponent();
            ObjWithdrawData = ObjWithdraw;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Refills the labels on every appearance from the same stored data.
            ShowWithdrawDataList();
        }

        public void ShowWithdrawDataList()
        {
            try
            {
                lblWithdrawAmount.Text = "Withdraw Amount : " + ObjWithdrawData.WithdrawAmount;
                lblActualWithdrawAmount.Text = "Eligible Withdraw Amount: " + ObjWithdrawData.ActualWithdraw;
                lblWagerCharge.Text = "Wager Charge : " + ObjWithdrawData.WagerCharge;
                lblAccumWager.Text = "Accumulated Wager : " + ObjWithdrawData.AccumWagere;
                lblExpectedVIP.Text = "Expected VIP Point : " + ObjWithdrawData.ExpectedVIPPoint;
                lblAccumVIP.Text = "Accumulated VIP : " + ObjWithdrawData.AccumVIP;
                lblTDS.Text = "TDS Amount : " + ObjWithdrawData.TDSAmount;
                double Winnnings = Convert.ToDouble(ObjWithdrawData.TotalWithdrawal) - Convert.ToDouble(ObjWithdrawData.TotalDeposit);
                lblFormulaValues.Text = string.Format("{0} = {1} - {2} ", Winnnings, ObjWithdrawData.TotalWithdrawal, ObjWithdrawData.TotalDeposit);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowWithdrawDataList : " + ex.Message);
            }
        }
        private async void OnBtnYes(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // An eligible amount of zero or less shows a toast and leaves the popup open.
                // Otherwise the page is removed first, so PopupConfirm handlers run after it has
                // closed.
                if (Convert.ToDouble(ObjWithdrawData.ActualWithdraw) > 0)
                {
                    await ClosePopup();
                    PopupConfirm?.Invoke();
                }
                else
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgWithdrawAmtGreter0"));

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error WithdrawConfirmPopup OnBtnYes " + ex.Message.ToString());
            }
        }
        private async void OnBtnNo(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                await ClosePopup();
                PopupClose?.Invoke();

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error WithdrawConfirmPopup OnBtnNo " + ex.Message.ToString());
            }
        }
        private async void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                await ClosePopup();
                PopupClose?.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error WithdrawConfirmPopup OnBtnClosePopup " + ex.Message.ToString());
            }
        }
        public async Task ClosePopup()
        {
            try
            {
                // The stack check makes a repeat call a no-op once the page has already been
                // removed.
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Contains(this))
                {
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this, true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error WithdrawConfirmPopup-ClosePopup " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// PopupClose is raised without calling ClosePopup. Returning false leaves removal to the
        /// default back handling.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            
            if (PopupClose != null)
            {
                PopupClose();
            }
            return false;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
            // Detaches the view tree when the popup goes away, after IsPageOpen is reset.
            Content = null;
        }
    }
}
